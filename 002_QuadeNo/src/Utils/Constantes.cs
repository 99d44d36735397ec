/*
 * Shared numeric and text constants for formatting, printer setup, result codes and payment types.
 * They are all compile-time constants, so a changed value only reaches an assembly that uses it
 * once that assembly is rebuilt.
 */
namespace QuadeNo.Utils {
    public static class Constantes {
        public const int TAMANHO_CNPJ = 14;
        public const int NUMERO_DECIMAIS_VALOR = 2;
        public const int AMBIENTE_HOMOLOGACAO = 2;
        public const int FORMA_EMISSAO_NORMAL = 1;
        public const int ALINHAMENTO_CODIGO_BARRAS = 10;
        public const int ALINHAMENTO_QR_CODE_NFCE = 191;
        public const int ALINHAMENTO_QR_CODE_SAT = 140;
        public const int TAMANHO_MODULO_QR_CODE_NFCE = 4;
        public const int TAMANHO_MODULO_QR_CODE_SAT = 5;
        public const int NIVEL_RESTAURACAO = 1;
        public const int VERSAO_CODIGO = 10;
        public const int TIPO_DADOS = 1;
        public const int LARGURA_IMPRESSAO = 80;
        public const int CORTE_PARCIAL = 0;
        /// <summary>
        /// Carriage return plus line feed, so each break adds two characters, not one, to any
        /// computed text length.
        /// </summary>
        public const string QUEBRA = "\r\n";
        public const int NUMERO_LINHAS_TRACEJADO_SPOOL = 56;
        public const string VERSAO_QR_CODE = "100";
        /// <summary>
        /// HH is the 24-hour clock, so afternoon times print as 13 to 23.
        /// </summary>
        public const string FORMATO_DATA_HORA = "dd/MM/yyyy HH:mm:ss";
        public const string FORMATO_DATA_HORA_TRACO = "dd/MM/yyyy - HH:mm:ss";
        /// <summary>
        /// Yields a 14-digit string with no separators, from year down to second.
        /// </summary>
        public const string FORMATO_DATA_HORA_SAT = "yyyyMMddHHmmss";
        public const string RAZAO_CLIENTE_HOMOLOGACAO_NFE = "NF-E EMITIDA EM AMBIENTE DE HOMOLOGACAO - SEM VALOR FISCAL";
        /// <summary>
        /// Only success is positive: exception is -1, error is 0 and success is 1.
        /// </summary>
        public const int COD_EXCECAO = -1;
        public const int COD_ERRO = 0;
        public const int COD_SUCESSO = 1;
        public const string IP_LOCAL = "127.0.0.1";
        /// <summary>
        /// Payment type codes are two-character strings and must be compared as text, since "01"
        /// and "1" differ.
        /// </summary>
        public const string FORMA_PAGAMENTO_TIPO_TROCO = "00";
        public const string FORMA_PAGAMENTO_TIPO_DINHEIRO = "01";
        public const string FORMA_PAGAMENTO_TIPO_CHEQUE = "02";
        public const string FORMA_PAGAMENTO_TIPO_CARTAO_CREDITO = "03";
        public const string FORMA_PAGAMENTO_TIPO_CARTAO_DEBITO = "04";
        public const string FORMA_PAGAMENTO_TIPO_CREDITO_LOJA = "05";
        public const string FORMA_PAGAMENTO_TIPO_VALE_ALIMENTACAO = "10";
        public const string FORMA_PAGAMENTO_TIPO_VALE_REFEICAO = "11";
        public const string FORMA_PAGAMENTO_TIPO_VALE_PRESENTE = "12";
        public const string FORMA_PAGAMENTO_TIPO_VALE_COMBUSTIVEL = "13";
        public const string FORMA_PAGAMENTO_TIPO_OUTROS = "99";
        /// <summary>
        /// Maker names are spelled exactly like the TFabricante members, so an enum value's
        /// ToString() matches them.
        /// </summary>
        public const string BEMATECH = "BEMATECH";
        public const string DARUMA = "DARUMA";
        public const string ELGIN = "ELGIN";
        public const string EPSON = "EPSON";
        public const string MSG_ERRO_IMPRESSAO_CANCELAMENTO_NFE = "Impressão de cancelamento permitido apenas para SAT";
    }
}
