/*
 * Holds the issuing store's registration and address data and derives the header lines of the
 * printed receipt. The CNPJ and telephone go through the shared formatters in Funcoes. The address
 * line is assembled from its optional parts and the city label of Cidade.
 */
using QuadeNo.Utils;

namespace QuadeNo.Entidades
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
        // Representação da identificação da loja
        public string identificacaoFormatada => $"CNPJ: {Funcoes.FormatarCPFCNPJ(cnpj)}   IE: {inscricaoEstadual}   IM: {inscricaoMunicipal}";
        //Recupera o Telefone formatado conforme regra de negócio
        public string telefoneFormatado => $"Telefone: {Funcoes.FormatarTelefone(telefone)}";
        //Recupera o endereço formatado conforme regra de negócio
        public string enderecoFormatado
        {
            get
            {
                // The street is always the start, even when blank. Each optional part is added
                // only when it is not blank, in the order number, district, complement.
                string enderecoFormatado = endereco;
                if (!string.IsNullOrWhiteSpace(numero))
                {
                    enderecoFormatado += $", {numero}";
                }
                if (!string.IsNullOrWhiteSpace(bairro))
                {
                    enderecoFormatado += $", {bairro}";
                }
                if (!string.IsNullOrWhiteSpace(complemento))
                {
                    enderecoFormatado += $", {complemento}";
                }

                // The separator is always appended, so a null city or a city with a blank name
                // leaves the line ending in " - ". Example: "Rua A, 10, Centro - Curitiba-PR".
                enderecoFormatado += $" - {cidade?.ToString()}";

                return enderecoFormatado;
            }
        }
    }
}
