/*
 * Drives a Daruma printer through DarumaFrameWork.dll by overriding the Impressora hooks. Text,
 * bold, barcodes, QR codes and the paper cut are all sent as tag markup through
 * iImprimirTexto_DUAL_DarumaFramework, so the formatting lives in the strings built here rather
 * than in separate native settings. Every native call made here is checked by AnalisarRetorno,
 * which accepts only 1 and turns other statuses into ValidacaoException with a specific message.
 * Unlike the Bematech version, content passes through unwrapped. The DANFE heading and the item
 * identification lines are overridden to span two lines.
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
    public class Daruma : Impressora
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Native entry points of DarumaFrameWork.dll, each returning an int status code.
        /// </summary>
        [DllImport("DarumaFrameWork.dll")]
        public static extern int regPortaComunicacao_DUAL_DarumaFramework(string porta);
        [DllImport("DarumaFrameWork.dll")]
        public static extern int rStatusImpressora_DUAL_DarumaFramework();
        [DllImport("DarumaFrameWork.dll")]
        public static extern int iAutenticarDocumento_DUAL_DarumaFramework(string stTexto, string stLocal, string stTimeOut);
        [DllImport("DarumaFrameWork.dll")]
        public static extern int iImprimirTexto_DUAL_DarumaFramework(string conteudo, int tamanho);
        [DllImport("DarumaFrameWork.dll")]
        public static extern int eDefinirProduto_Daruma(string sProduto);

        /// <summary>
        /// Status 1 is the only success. Listed negative codes get their own message, such as -50
        /// off-line, -51 out of paper and -52 initialising. Any unlisted value, including 0,
        /// becomes a communication error.
        /// </summary>
        protected override void AnalisarRetorno(int retorno)
        {
            switch (retorno)
            {
                case -27:
                    throw new ValidacaoException("Erro não indentificado");
                case -99:
                    throw new ValidacaoException("Parâmetro inválido");
                case -1:
                    throw new ValidacaoException("Erro de atualização de chave");
                case -4:
                    throw new ValidacaoException("Chave não encontrada");
                case -2:
                    throw new ValidacaoException("Linhas e colunas inválidas");
                case -50:
                    throw new ValidacaoException("Impressora OFF-LINE");
                case -51:
                    throw new ValidacaoException("Impressora sem papel");
                case -52:
                    throw new ValidacaoException("Impressora inicializando");
                case 1:
                    break;
                default:
                    throw new ValidacaoException("Erro de comunicação");
            }
        }

        protected override void ConfigurarImpressora(DadosImpressora impressora)
        {
            // Registers the port first and then queries printer status, so an off-line, paperless
            // or initialising printer makes configuration throw.
            AbrirPorta(impressora.porta);

            AnalisarRetorno(rStatusImpressora_DUAL_DarumaFramework());
        }

        protected override void CortarPapel()
        {
            // configuracaoCorte is sent before avancoCorte; both go through the text call, and
            // each status is checked before the next step.
            string configuracaoCorte = "<confgui>P</confgui>";
            string avancoCorte = "<sl>01</sl><gui></gui>";
            AnalisarRetorno(iImprimirTexto_DUAL_DarumaFramework(configuracaoCorte, 0));
            AnalisarRetorno(iImprimirTexto_DUAL_DarumaFramework(avancoCorte, 0));
        }

        protected override void AbrirPorta(string porta)
        {
            AnalisarRetorno(regPortaComunicacao_DUAL_DarumaFramework(porta));
        }

        protected override void FecharPorta()
        {
            // Closing goes through eDefinirProduto_Daruma, whose status is checked by
            // AnalisarRetorno like every other call here.
            AnalisarRetorno(eDefinirProduto_Daruma(""));
        }

        protected override string FormatarConteudo(string conteudo)
        {
            // Returns text unchanged: no wrapping or CRLF is added, unlike the Bematech version.
            return conteudo;

        }

        protected override string FormatarInformacaoTributos()
        {
            // Same tax line as the Bematech version with a shorter label, left-aligned to
            // colunasDocumento.
            return Funcoes.AlinharEsquerda(string.Format("Valor aprox trib- Fed {0} Est {1} Mun {2}", Funcoes.FormatarValorMonetario(totalTributosFederal, false),
                        Funcoes.FormatarValorMonetario(totalTributosEstadual, false), Funcoes.FormatarValorMonetario(totalTributosMunicipal, false)), colunasDocumento, false);
        }

        protected override string FormatarValoresItem(Entidades.VendaItem item, decimal totalTributos)
        {
            // Widths 19 + 10 + 14 + 14 give 57 characters. Quantity takes three decimals and an x
            // suffix, right-aligned in 19; unit is centred in 10, unit price centred in 14, and
            // valorBruto right-aligned in 14.
            var quantidade = string.Format("{0}x", item.quantidade.ToString("0.000")).PadLeft(19);
            var unidade = Funcoes.FormatarLinha(item.unidade, TAlinhamento.CENTRALIZADO, 10, false);
            var valorUnitario = Funcoes.FormatarLinha(Funcoes.FormatarValorMonetario(item.valorUnitario, false), TAlinhamento.CENTRALIZADO, 14, false);
            var valorTotal = Funcoes.FormatarLinha(Funcoes.FormatarValorMonetario(item.valorBruto, false), TAlinhamento.DIREITA, 14, false);
            return string.Format("{0}{1}{2}{3}", quantidade, unidade, valorUnitario, valorTotal);
        }


        protected override void ImprimirCabecalhoItens()
        {
            Imprimir("Código    Descrição      Qtde    UN  Vl Unit     Vl Total", true);
        }

        protected override void ImprimirTexto(string conteudo, bool negrito)
        {
            // The content is wrapped in <c> first and, when bold, the result is wrapped in <b>, so
            // a bold Total is sent as <b><c>Total</c></b>.
            conteudo = string.Format("<c>{0}</c>", conteudo);
            if (negrito)
                conteudo = string.Format("<b>{0}</b>", conteudo);

            AnalisarRetorno(iImprimirTexto_DUAL_DarumaFramework(conteudo, 0));
        }

        protected override void ImprimirCodigoBarras(string conteudo)
        {
            // CODE128 is selected by wrapping the content in <code128> tags and sending it as
            // text.
            conteudo = string.Format("<code128>{0}</code128>", conteudo);
            AnalisarRetorno(iImprimirTexto_DUAL_DarumaFramework(conteudo, 0));
        }

        protected override void ImprimirQRCODE(string conteudo, int tamanho, int alinhamento)
        {
            // The QR markup is fixed apart from the content: an <l></l> tag, then the qrcode
            // element with lmodulo 1, enclosed in <ce>.
            conteudo = string.Format("<l></l><ce><qrcode>{0}<lmodulo>1</lmodulo></qrcode></ce>", conteudo);

            AnalisarRetorno(iImprimirTexto_DUAL_DarumaFramework(conteudo, 0));
        }

        protected override string ObterInformacaoDanfe()
        {
            // Builds the heading as two separate lines, each centred to colunasDocumento, then
            // concatenates them.
            return (Funcoes.Centralizar("Documento Auxiliar da Nota Fiscal de", colunasDocumento, false)) +
                         Funcoes.Centralizar("Consumidor Eletrônica", colunasDocumento, false);
        }

        protected override string ObterDadosItem(Entidades.VendaItem item, bool itemHomologacao)
        {
            // In homologation, the description is replaced by two left-aligned lines: the code
            // followed by NOTA FISCAL EMITIDA EM AMBIENTE DE, then HOMOLOGACAO - SEM VALOR FISCAL.
            // Otherwise the result is one line, such as 123 - ARROZ for code 123 and description
            // ARROZ.
            return (itemHomologacao) ?
  Funcoes.AlinharEsquerda(string.Format("{0} - NOTA FISCAL EMITIDA EM AMBIENTE DE", item.codigo), colunasDocumento, false) +
    Funcoes.AlinharEsquerda("HOMOLOGACAO - SEM VALOR FISCAL", colunasDocumento, false) :
    Funcoes.AlinharEsquerda(string.Format("{0} - {1}", item.codigo, item.descricao), colunasDocumento, false);
        }
    }
}
