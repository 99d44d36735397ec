using DrabeTo.Utils;

namespace DrabeTo.Entidades
{
    /// <summary>
    /// Informações de identificação do cliente
    /// </summary>
    public class VendaCliente
    {
        /// <summary>
        /// Cpf ou cnpj do cliente
        /// </summary>
        public string cpfCnpj { get; set; }
        /// <summary>
        /// Nome
        /// </summary>
        public string nomeRazao { get; set; }
        /// <summary>
        /// Endereço
        /// </summary>
        public string endereco { get; set; }
        /// <summary>
        /// Número da residencia
        /// </summary>
        public string numero { get; set; }
        /// <summary>
        /// Complemento do endereço
        /// </summary>
        public string complemento { get; set; }
        /// <summary>
        /// Bairro
        /// </summary>
        public string bairro { get; set; }
        /// <summary>
        /// Cidade
        /// </summary>
        public Cidade cidade { get; set; }
        /// <summary>
        /// Retorna a identificação formatada
        /// </summary>
        public string identificacaoFormatada
        {
            get
            {
                if (string.IsNullOrWhiteSpace(cpfCnpj))
                    return "CONSUMIDOR NÃO IDENTIFICADO";

                return string.Format("{0} : {1} {2}", (Constantes.TAMANHO_CNPJ.Equals(cpfCnpj?.Length)) ? "CNPJ" : "CPF",
                    Funcoes.FormatarCPFCNPJ(cpfCnpj),
                    (string.IsNullOrWhiteSpace(nomeRazao)) ? "" : string.Format("   Nome: {0}", nomeRazao));
            }
        }
        /// <summary>
        /// Retorna endereco formatado
        /// </summary>
        public string enderecoFormatado
        {
            get
            {
                if (string.IsNullOrWhiteSpace(cpfCnpj) || string.IsNullOrWhiteSpace(endereco))
                    return string.Empty;

                var retorno = endereco;

                if (!string.IsNullOrWhiteSpace(numero))
                    retorno += string.Format(", {0}", numero);

                if (!string.IsNullOrWhiteSpace(bairro))
                    retorno += string.Format(", {0}", bairro);

                if (!string.IsNullOrWhiteSpace(complemento))
                    retorno += string.Format(", {0}", complemento);

                if (!string.IsNullOrWhiteSpace(cidade?.ToString()))
                    retorno += string.Format(" - {0}", cidade?.ToString());

                return retorno;
            }
        }
    }
}
