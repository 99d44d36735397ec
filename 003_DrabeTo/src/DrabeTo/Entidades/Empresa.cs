/*
 * Holds a company's registration and address data and builds three read-only strings for printed
 * headers. The tax id and phone are formatted through Funcoes, and the address parts are joined
 * with the city's ToString.
 */
using DrabeTo.Utils;

namespace DrabeTo.Entidades
{
    public class Empresa
    {
        public string razaoSocial { get; set; }
        public string nomeFantasia { get; set; }
        public string telefone { get; set; }
        public string cnpj { get; set; }
        public string inscricaoEstadual { get; set; }
        public string inscricaoMunicipal { get; set; }
        public string endereco { get; set; }
        public string numero { get; set; }
        public string complemento { get; set; }
        public string bairro { get; set; }
        public Cidade cidade { get; set; }
        
        #region PROPRIEDADES_AUXILIARES

        public string identificacaoFormatada
        {
            get
            {
                // FormatarCPFCNPJ returns empty for a blank cnpj, formats a value of CNPJ length
                // as a CNPJ and formats any other value as a CPF.
                return string.Format("CNPJ: {0}   IE: {1}   IM: {2}", Funcoes.FormatarCPFCNPJ(cnpj), inscricaoEstadual, inscricaoMunicipal);
            }
        }

        public string telefoneFormatado
        {
            get
            {
                // Blank phones give "Telefone: " with nothing after it. For example, "1133334444"
                // becomes "(11)3333-4444" and "11999998888" becomes "(11)99999-8888".
                return string.Format("Telefone: {0}", Funcoes.FormatarTelefone(telefone));
            }
        }

        public string enderecoFormatado
        {
            get
            {
                // The optional parts are appended only when non-blank, in the order number,
                // bairro, complement. For example, "Rua A", "10" and "Centro" give "Rua A, 10,
                // Centro - Campinas-SP".
                string retorno = endereco;

                if (!string.IsNullOrWhiteSpace(numero))
                    retorno += string.Format(", {0}", numero);

                if (!string.IsNullOrWhiteSpace(bairro))
                    retorno += string.Format(", {0}", bairro);

                if (!string.IsNullOrWhiteSpace(complemento))
                    retorno += string.Format(", {0}", complemento);

                // The city suffix is always added, so a null city or a city without a name leaves
                // the text ending in " - ".
                retorno += string.Format(" - {0}", cidade?.ToString());
                return retorno;
            }
        }

        #endregion
    }
}
