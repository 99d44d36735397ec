/*
 * Drives a receipt printer by writing raw byte tables and code-page 860 text to a printer
 * addressed by name through RawPrinterHelper. ConfigurarImpressora must run first: it stores the name
 * that every later send uses, then sends the Reiniciar table. The formatting overrides build item
 * lines, tax text and wrapped content as strings. The print overrides turn text, barcodes, QR
 * codes and cuts into separate sends. The port and return-code overrides do nothing here.
 */
using DrabeTo.Entidades;
using DrabeTo.Objetos;
using DrabeTo.Objetos.Enums;
using DrabeTo.Utils;
using System.Linq;
using System.Text;
using QuadeNo.Impressoes;

namespace DrabeTo.Impressoes
{
    public class Elgin : Impressora
    {
        private string nomeImpressora { get; set; }

        private byte[] IntToByte(int[] data)
        {
            return data.Select(x => (byte)x).ToArray();
        }

        private void Reiniciar()
        {
            RawPrinterHelper.SendBytesToPrinter(nomeImpressora, IntToByte(new int[] { 27, 64 }));
        }

        private void Centralizar()
        {
            RawPrinterHelper.SendBytesToPrinter(nomeImpressora, IntToByte(new int[] { 27, 97, 01 }));
        }

        /// <summary>
        /// Sends the one-byte table once per requested line, each as its own send; a count of zero
        /// or less sends nothing.
        /// </summary>
        private void PularLinhas(int numeroLinhas)
        {
            var x = new int[] { 10 };

            for (int i = 1; i <= numeroLinhas; i++)
            {
                RawPrinterHelper.SendBytesToPrinter(nomeImpressora, IntToByte(x));
            }
        }

        /// <summary>
        /// The third byte is 9 when negrito is set and 1 otherwise. ImprimirTexto calls this before
        /// every piece of text, so each call sets its own style instead of keeping the previous
        /// one.
        /// </summary>
        private void DefinirFonte(bool negrito)
        {
            RawPrinterHelper.SendBytesToPrinter(nomeImpressora, IntToByte(new int[] { 27, 33, negrito ? 9 : 1 }));
        }

        protected override void AnalisarRetorno(int retorno)
        {
        }

        /// <summary>
        /// The printer name comes from the description of the modelo enum, not from a port. It must
        /// be set before anything else is sent, since every send addresses nomeImpressora.
        /// </summary>
        protected override void ConfigurarImpressora(DadosImpressora impressora)
        {
            nomeImpressora = impressora.modelo.GetDescricaoEnum();
            Reiniciar();
        }

        /// <summary>
        /// Four feeds go out ahead of the cut table, so the cut follows the last printed line.
        /// </summary>
        protected override void CortarPapel()
        {
            PularLinhas(4);

            RawPrinterHelper.SendBytesToPrinter(nomeImpressora, IntToByte(new int[] { 29, 86, 0 }));
        }

        protected override void FecharPorta()
        {
        }

        protected override void AbrirPorta(string porta)
        {
        }

        /// <summary>
        /// Splits content into chunks of colunasDocumento characters, each ending in \r\n. For
        /// example, with 48 columns a 100-character string becomes 48, 48 and 4 characters on three
        /// lines. A string that fits, or one that is null or whitespace-only, skips the loop and is
        /// appended once with \r\n, so null yields just \r\n.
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
        /// The quantity gets three decimals under the current culture plus an x, padded left to 16;
        /// for example, 2 gives "2.000x" after ten spaces. Then come the unit centred in 8, the
        /// unit price centred in 20 and the gross value right-aligned in 20.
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

        /// <summary>
        /// The last header byte is conteudo.Length, and the text follows in a separate send. The
        /// header must therefore go out first.
        /// </summary>
        protected override void ImprimirCodigoBarras(string conteudo)
        {
            RawPrinterHelper.SendBytesToPrinter(nomeImpressora, IntToByte(new int[] { 29, 107, 73, conteudo.Length }));

            RawPrinterHelper.SendStringToPrinter(nomeImpressora, conteudo);
        }

        protected override void ImprimirQRCODE(string conteudo, int tamanho, int alinhamento)
        {
            PularLinhas(1);

            // In each block, the two bytes after the first three give the count of bytes that
            // follow, low byte first. For the store block that count is the three fixed bytes plus
            // the content: 300 characters give 303, sent as 47 and 1 (47 + 1×256).
            var tamanhoArmazenamento = conteudo.Length + 3;

            byte tamanhoByteBaixo = (byte)(tamanhoArmazenamento & 255);

            byte tamanhoByteAlto = (byte)((tamanhoArmazenamento >> 8) & 255);

            Reiniciar();

            Centralizar();

            RawPrinterHelper.SendBytesToPrinter(nomeImpressora, IntToByte(new int[]{ 
                0X1D,
                0X4C,
                0,
                0
            }));

            RawPrinterHelper.SendBytesToPrinter(nomeImpressora, IntToByte(new int[]
            {
                0X1D,
                0X28,
                0X6B,
                4,
                0,
                0X31,
                0X41,
                0X32,
                0X00
            }));

            RawPrinterHelper.SendBytesToPrinter(nomeImpressora, IntToByte(new int[]
            {
                0X1D,
                0X28,
                0X6B,
                0X03, 0X00, 0X31, 0X43, 0X04
            }));

            RawPrinterHelper.SendBytesToPrinter(nomeImpressora, IntToByte(new int[]
            {
                0X1D,
                0X28,
                0X6B,
                0X03,
                0X00,
                0X31,
                0X45,
                0X30
            }));


            RawPrinterHelper.SendBytesToPrinter(nomeImpressora, IntToByte(new int[]
            {
                0X1D,
                0X28,
                0X6B,
                tamanhoByteBaixo,
                tamanhoByteAlto,
                0X31,
                0X50,
                0X30
            }));

            // The content must follow the store header directly, since that header's count
            // includes these characters.
            RawPrinterHelper.SendStringToPrinter(nomeImpressora, conteudo);


            RawPrinterHelper.SendBytesToPrinter(nomeImpressora, IntToByte(new int[]
            {
                0X1D,
                0X28,
                0X6B,
                0X03,
                0X00,
                0X31,
                0X51,
                0X30
            }));

            PularLinhas(1);
        }

        /// <summary>
        /// Code page 860 turns the Portuguese characters of receipt text into single bytes. The
        /// font table is sent first so the style applies to this text.
        /// </summary>
        protected override void ImprimirTexto(string conteudo, bool negrito)
        {
            DefinirFonte(negrito);

            var encoding = Encoding.GetEncoding(860);

            RawPrinterHelper.SendBytesToPrinter(nomeImpressora, encoding.GetBytes(conteudo));
        }
    }
}
