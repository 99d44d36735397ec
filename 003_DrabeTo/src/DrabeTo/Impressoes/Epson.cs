/*
 * Drives a receipt printer through functions of InterfaceEpsonNF.dll, declared here by P/Invoke.
 * Every call's integer result goes through AnalisarRetorno, so any result other than 1 throws
 * ValidacaoException and stops the operation at that call. AbrirPorta opens the port named by the
 * caller and FecharPorta closes it. ConfigurarImpressora does nothing, so the port calls are the
 * only setup. Line, item and tax formatting is the same as in Elgin.
 */
using DrabeTo.Entidades;
using DrabeTo.Excecoes;
using DrabeTo.Objetos;
using DrabeTo.Objetos.Enums;
using DrabeTo.Utils;
using System.Runtime.InteropServices;

namespace DrabeTo.Impressoes
{
    public class Epson : Impressora
    {
        /// <summary>
        /// These declarations use the default DllImport string marshalling, so text reaches the DLL
        /// as ANSI bytes in the system code page.
        /// </summary>
        [DllImport("InterfaceEpsonNF.dll")]
        public static extern int AcionaGuilhotina(int corteParcial);

        [DllImport("InterfaceEpsonNF.dll")]
        public static extern int IniciaPorta(string porta);

        [DllImport("InterfaceEpsonNF.dll")]
        public static extern int ConfiguraCodigoBarras(
            int altura,
            int largura,
            int posicao,
            int fonteCondensado,
            int margem);

        [DllImport("InterfaceEpsonNF.dll")]
        public static extern int FechaPorta();

        [DllImport("InterfaceEpsonNF.dll")]
        public static extern int FormataTX(
            string conteudo,
            int TipoLetra,
            int italico,
            int sublinhado,
            int expandido,
            int negrito);

        [DllImport("InterfaceEpsonNF.dll")]
        public static extern int ImprimeCodigoBarrasCODE128(string conteudo);

        [DllImport("InterfaceEpsonNF.dll")]
        public static extern int ImprimeCodigoQRCODE(
             int nivelRestauracao,
             int tamanhoModulo,
             int impressaoReduzida,
             int versaoCodigo,
             int tipoDadoImpressao,
             string conteudoQRCode);

        /// <summary>
        /// 1 is the only success value, so a 0 from IniciaPorta, for example, throws. The exception
        /// carries only the fixed message, not the returned code.
        /// </summary>
        protected override void AnalisarRetorno(int retorno)
        {
            if (retorno != 1)
            {
                throw new ValidacaoException("Erro de comunicação");
            }
        }

        protected override void ConfigurarImpressora(DadosImpressora impressora)
        {
        }

        protected override void CortarPapel()
        {
            AnalisarRetorno(Epson.AcionaGuilhotina(Constantes.CORTE_PARCIAL));
        }

        protected override void AbrirPorta(string porta)
        {
            AnalisarRetorno(Epson.IniciaPorta(porta));
        }

        protected override void FecharPorta()
        {
            AnalisarRetorno(Epson.FechaPorta());
        }

        /// <summary>
        /// Same chunking as Elgin: pieces of colunasDocumento characters, each ending in \r\n. Null
        /// or whitespace-only content becomes a bare line end.
        /// </summary>
        protected override string FormatarConteudo(string conteudo)
        {
            string novoConteudo = string.Empty;

            while (!string.IsNullOrWhiteSpace(conteudo))
            {
                if (conteudo.Length <= colunasDocumento) break;
                novoConteudo += conteudo.Substring(0, colunasDocumento) + "\r\n";
                conteudo = conteudo.Substring(colunasDocumento, (conteudo.Length - colunasDocumento));
            }
            novoConteudo += conteudo + "\r\n";

            return novoConteudo;
        }

        protected override string FormatarInformacaoTributos()
        {
            return string.Format("Valor aprox tributos-Fed {0} Est {1} Mun{2}",
                totalTributosFederal.FormatarValorMonetario(),
                totalTributosEstadual.FormatarValorMonetario(),
                totalTributosMunicipal.FormatarValorMonetario())
                .AlinharEsquerda(colunasDocumento);
        }

        /// <summary>
        /// Quantity 1.5 becomes "1.500x" (culture-dependent separator) padded to 16, followed by
        /// fields of 8, 20 and 20 for unit, unit price and gross value.
        /// </summary>
        protected override string FormatarValoresItem(VendaItem item, decimal totalTributos)
        {
            var valorQuantidade = string.Format("{0}x", item.quantidade.ToString("0.000")).PadLeft(16);

            var valorUnidade = item.unidade.FormatarLinha(TAlinhamento.CENTRALIZADO, 8);

            var valorUnitario = item.valorUnitario.FormatarValorMonetario().FormatarLinha(TAlinhamento.CENTRALIZADO, 20);

            var valorFinal = item.valorBruto.FormatarValorMonetario().FormatarLinha(TAlinhamento.DIREITA, 20);

            return string.Format("{0}{1}{2}{3}",
                valorQuantidade,
                valorUnidade,
                valorUnitario,
                valorFinal);
        }

        protected override void ImprimirCabecalhoItens()
        {
            Imprimir("Código       Descrição       Qtde     UN   Vl Unit      Vl Total", true);
        }

        protected override void ImprimirCodigoBarras(string conteudo)
        {
            // Barcode settings go out before every barcode, with height 70 and margem 10. If the
            // settings call fails, the print call is never reached.
            AnalisarRetorno(Epson.ConfiguraCodigoBarras(70, 0, 0, 1, Constantes.ALINHAMENTO_CODIGO_BARRAS));

            AnalisarRetorno(Epson.ImprimeCodigoBarrasCODE128(conteudo));
        }

        protected override void ImprimirQRCODE(string conteudo, int tamanho, int alinhamento)
        {
            // alinhamento is passed as the margem argument of the barcode settings. tamanho is
            // then reduced by one for the module size, so tamanho 4 sends 3.
            AnalisarRetorno(Epson.ConfiguraCodigoBarras(70, 0, 0, 1, alinhamento));

            AnalisarRetorno(Epson.ImprimeCodigoQRCODE(Constantes.NIVEL_RESTAURACAO, tamanho - 1, 0, Constantes.VERSAO_CODIGO, Constantes.TIPO_DADOS, conteudo));
        }

        protected override void ImprimirTexto(string conteudo, bool negrito)
        {
            // Only the bold flag varies. TipoLetra is always 1, and italic, underline and expanded
            // are always 0.
            AnalisarRetorno(Epson.FormataTX(conteudo, 1, 0, 0, 0, negrito ? 1 : 0));
        }
    }
}
