/*
 * Holds the customer identified on the sale and builds the customer lines of the receipt. An empty
 * document shows an anonymous-consumer text, and a document whose length matches the CNPJ size is
 * labelled as a CNPJ, otherwise as a CPF. The address line is printed only for an identified
 * customer with a street.
 */
using QuadeNo.Utils;

namespace QuadeNo.Entidades
{
    /// <summary>
    /// Cliente identificado na venda
    /// </summary>
    public class VendaCliente
    {
        public string cpfCnpj { get; set; }
        public string nomeRazao { get; set; }
        public string endereco { get; set; }
        public string numero { get; set; }
        public string complemento { get; set; }
        public string bairro { get; set; }
        public Cidade cidade { get; set; }
        //Formatação da exibição
        public string identificacaoFormatada
        {
            get
            {
                // A blank document short-circuits, so the formatter is never called with empty
                // input.
                if (string.IsNullOrWhiteSpace(cpfCnpj))
                {
                    return "CONSUMIDOR NÃO IDENTIFICADO";
                }
                // The name is appended after three spaces only when present; without it the result
                // ends in a space. Example: an 11-digit CPF gives "CPF : 123.456.789-01 ".
                return $"{(Constantes.TAMANHO_CNPJ.Equals(cpfCnpj?.Length) ? "CNPJ" : "CPF")} : {Funcoes.FormatarCPFCNPJ(cpfCnpj)} {(string.IsNullOrWhiteSpace(nomeRazao) ? "" : $"   Nome: {nomeRazao}")}";
            }
        }
        public string enderecoFormatado
        {
            get
            {
                // No address is printed for an anonymous customer, even if address fields were
                // filled.
                if (string.IsNullOrWhiteSpace(cpfCnpj) || string.IsNullOrWhiteSpace(endereco))
                {
                    return string.Empty;
                }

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
                // Unlike the store address, the city separator is added only when Cidade.ToString
                // yields text, so a missing city leaves no trailing dash.
                if (!string.IsNullOrWhiteSpace(cidade?.ToString()))
                {
                    enderecoFormatado += $" - {cidade?.ToString()}";
                }

                return enderecoFormatado;
            }
        }
    }
}
