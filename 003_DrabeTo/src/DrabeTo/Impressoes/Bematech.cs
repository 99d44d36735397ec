/*
 * Drives a Bematech receipt printer through native functions imported from MP2032.dll by
 * overriding the device hooks of Impressora. Most hooks wrap one or two native calls and pass the
 * integer result to AnalisarRetorno. AnalisarRetorno accepts only 1 and throws ValidacaoException
 * otherwise, so a failing call stops the operation. FormatarConteudo hard-wraps text into lines of
 * colunasDocumento characters. Item value lines and the tax line are laid out to fixed widths.
 */
using DrabeTo.Excecoes;
using DrabeTo.Objetos;
using DrabeTo.Objetos.Enums;
using DrabeTo.Utils;
using log4net;
using System.Reflection;
using System.Runtime.InteropServices;

namespace DrabeTo.Impressoes
{
    public class Bematech : Impressora
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Native entry points of MP2032.dll; each returns an int status that the overrides below
        /// check through AnalisarRetorno.
        /// </summary>
        [DllImport("MP2032.dll")]
        public static extern int AcionaGuilhotina(int corteParcial);
        [DllImport("MP2032.dll")]
        public static extern int ConfiguraModeloImpressora(int modelo);
        [DllImport("MP2032.dll")]
        public static extern int ConfiguraTaxaSerial(int taxaBits);
        [DllImport("MP2032.dll")]
        public static extern int IniciaPorta(string porta);
        [DllImport("MP2032.dll")]
        public static extern int FechaPorta();
        [DllImport("MP2032.dll")]
        public static extern int FormataTX(string conteudo, int TipoLetra, int italico, int sublinhado, int expandido, int negrito);
        [DllImport("MP2032.dll")]
        public static extern int ConfiguraCodigoBarras(int altura, int largura, int posicao, int fonteCondensado, int margem);
        [DllImport("MP2032.dll")]
        public static extern int ImprimeCodigoBarrasCODE128(string conteudo);
        [DllImport("MP2032.dll")]
        public static extern int ImprimeCodigoQRCODE(int nivelRestauracao, int tamanhoModulo, int impressaoReduzida, int versaoCodigo,
            int tipoDadoImpressao, string conteudoQRCode);

        /// <summary>
        /// Maps a native status to success or ValidacaoException: 1 is the only success value, -2
        /// reports an invalid parameter, and every other value, including 0, is reported as a
        /// communication error.
        /// </summary>
        protected override void AnalisarRetorno(int retorno)
        {
            switch (retorno)
            {
                case -2:
                    throw new ValidacaoException("Parâmetro Inválido");
                case 1:
                    break;
                default:
                    throw new ValidacaoException("Erro de comunicação");
            }
        }

        protected override void ConfigurarImpressora(DadosImpressora impressora)
        {
            // The model code comes from GetModelo, which throws for anything but
            // BEMATECH_MP_4200_TH, so configuring any other model fails before the serial rate is
            // set; the rate itself is fixed at 115200.
            AnalisarRetorno(ConfiguraModeloImpressora(GetModelo(impressora.modelo))); //bematech
            ConfiguraTaxaSerial(115200);
        }

        protected override void CortarPapel()
        {
            // Cuts using the setting held in Constantes.CORTE_PARCIAL.
            AnalisarRetorno(AcionaGuilhotina(Constantes.CORTE_PARCIAL));
        }

        protected override void FecharPorta()
        {
            AnalisarRetorno(FechaPorta());
        }

        protected override void AbrirPorta(string porta)
        {
            AnalisarRetorno(IniciaPorta(porta));
        }

        /// <summary>
        /// Breaks text at colunasDocumento characters, ending each line with CRLF. With 48 columns,
        /// a 100-character string yields lines of 48, 48 and 4 characters. Null, empty or
        /// whitespace-only text skips the loop and comes back as that text plus one CRLF.
        /// </summary>
        protected override string FormatarConteudo(string conteudo)
        {
            string retorno = string.Empty;

            while (!string.IsNullOrWhiteSpace(conteudo))
            {
                if (conteudo.Length <= colunasDocumento)
                    break;

                retorno += conteudo.Substring(0, colunasDocumento) + "\r\n";
                conteudo = conteudo.Substring(colunasDocumento, (conteudo.Length) - colunasDocumento);
            }

            retorno += conteudo + "\r\n";
            return retorno;
        }

        protected override string FormatarInformacaoTributos()
        {
            // Builds one line with the federal, state and municipal tax totals held in the base
            // class fields, left-aligned to colunasDocumento.
            return Funcoes.AlinharEsquerda(string.Format("Valor aprox tributos - Fed {0} Est {1} Mun {2}", Funcoes.FormatarValorMonetario(totalTributosFederal, false),
                            Funcoes.FormatarValorMonetario(totalTributosEstadual, false), Funcoes.FormatarValorMonetario(totalTributosMunicipal, false)), colunasDocumento, false);
        }

        protected override string FormatarValoresItem(Entidades.VendaItem item, decimal totalTributos)
        {
            // Widths 17 + 8 + 20 + 18 give 63 characters per value line. Quantity takes three
            // decimals and an x suffix, right-aligned in 17; for example, 2.5 becomes the six
            // characters 2.500x (with the current culture's separator) after 11 spaces. Unit is
            // centred in 8, unit price centred in 20, and valorBruto right-aligned in 18.
            var quantidade = string.Format("{0}x", item.quantidade.ToString("0.000")).PadLeft(17);
            var unidade = Funcoes.FormatarLinha(item.unidade, TAlinhamento.CENTRALIZADO, 8, false);
            var valorUnitario = Funcoes.FormatarLinha(Funcoes.FormatarValorMonetario(item.valorUnitario, false), TAlinhamento.CENTRALIZADO, 20, false);
            var valorTotal = Funcoes.FormatarLinha(Funcoes.FormatarValorMonetario(item.valorBruto, false), TAlinhamento.DIREITA, 18, false);
            return string.Format("{0}{1}{2}{3}", quantidade, unidade, valorUnitario, valorTotal);
        }

        protected override void ImprimirCabecalhoItens()
        {
            Imprimir("Código      Descrição       Qtde    UN    Vl Unit       Vl Total", true);
        }

        protected override void ImprimirCodigoBarras(string conteudo)
        {
            // Configuration must precede the CODE128 print: it passes height 70 and
            // Constantes.ALINHAMENTO_CODIGO_BARRAS as the margin argument.
            AnalisarRetorno(ConfiguraCodigoBarras(70, 0, 0, 1, Constantes.ALINHAMENTO_CODIGO_BARRAS));
            AnalisarRetorno(ImprimeCodigoBarrasCODE128(conteudo));
        }

        protected override void ImprimirQRCODE(string conteudo, int tamanho, int alinhamento)
        {
            // The QR code reuses ConfiguraCodigoBarras to apply the caller's alinhamento in the
            // margin argument. It then prints with the caller's module size and the Constantes
            // values for the level, version and data type.
            AnalisarRetorno(ConfiguraCodigoBarras(70, 0, 0, 1, alinhamento));
            AnalisarRetorno(ImprimeCodigoQRCODE(Constantes.NIVEL_RESTAURACAO, tamanho, 0, Constantes.VERSAO_CODIGO, Constantes.TIPO_DADOS, conteudo));
        }

        protected override void ImprimirTexto(string conteudo, bool negrito)
        {
            // Prints with font type 1 and no italic, underline or expansion; only bold follows the
            // negrito argument.
            AnalisarRetorno(FormataTX(conteudo, 1, 0, 0, 0, negrito ? 1 : 0));
        }

        /// <summary>
        /// Only BEMATECH_MP_4200_TH is accepted, mapped to code 7 for ConfiguraModeloImpressora;
        /// any other TModelo throws ValidacaoException naming the model.
        /// </summary>
        private int GetModelo(TModelo modelo)
        {
            if (modelo == TModelo.BEMATECH_MP_4200_TH)
                return 7;
            else throw new ValidacaoException(string.Format("O modelo {0} é inválido para Bematech", modelo.ToString()));
        }
    }
}
