/*
 * Static helpers for printing fiscal documents: formatting of documents, phones, money and
 * decimals; building the SAT QR code text and the NFC-e consultation URL with its SHA-1 hash;
 * rendering QR and Code 128 bitmaps through ZXing; and directory helpers. Decimal formatting goes
 * through FormatarDecimal, which truncates extra digits instead of rounding. The QR code builders
 * read from Venda and Impressao, so their fields must be filled before these calls.
 */
using System;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using QuadeNo.Entidades;
using QuadeNo.Objetos;
using ZXing;
using ZXing.Common;
using Image = System.Drawing.Image;

namespace QuadeNo.Utils
{
    public static class Funcoes
    {
        public static string FormatarTelefone(string telefone)
        {
            // The second Insert uses the original length on the already longer string, which
            // places the dash before the last four digits. Example: "1133334444" becomes
            // "11)33334444", then "11)3333-4444", and finally "(11)3333-4444"; "11999998888" gives
            // "(11)99999-8888".
            return !string.IsNullOrWhiteSpace(telefone)
                ? $"({telefone.Insert(2, ")").Insert(telefone.Length - 3, "-")}"
                : "";
        }

        private static string FormatarCNPJ(string cnpj)
        {
            // Converting to a number drops leading zeros and the zero-padded mask restores them.
            // Example: "01234567000189" gives "01.234.567/0001-89". Non-digit characters throw
            // FormatException.
            return Convert.ToUInt64(cnpj).ToString(@"00\.000\.000\/0000\-00");
        }

        private static string FormatarCPF(string cpf)
        {
            return Convert.ToUInt64(cpf).ToString(@"000\.000\.000\-00");
        }

        /// <summary>
        /// Blank input gives an empty string. A length equal to TAMANHO_CNPJ uses the CNPJ mask,
        /// and any other length uses the CPF mask.
        /// </summary>
        public static string FormatarCPFCNPJ(string cpfCnpj)
        {
            if (string.IsNullOrWhiteSpace(cpfCnpj))
            {
                return string.Empty;
            }

            if (Constantes.TAMANHO_CNPJ.Equals(cpfCnpj?.Length))
            {
                return FormatarCNPJ(cpfCnpj);
            }

            return FormatarCPF(cpfCnpj);
        }

        public static string FormatarValorMonetario(decimal valor, bool utilizarSepararMilhares = false)
        {
            // The pt-BR currency format is used regardless of the machine's culture.
            string valorFormatado = $"{valor.ToString("C", CultureInfo.GetCultureInfo("pt-BR"))}";
            if (!utilizarSepararMilhares)
            {
                // Without thousands separators, "R$ 1.234,56" becomes "R$ 1234,56"; the comma
                // decimal separator is kept.
                valorFormatado = valorFormatado.Replace(".", "");
            }

            return valorFormatado;
        }

        public static decimal CalcularTotaisTributos(decimal valorItem, decimal valorTipoTributo)
        {
            // The rate is a percentage. Example: 200.00 at 4.5 gives 9.00, truncated by
            // FormatarDecimal to the configured number of decimals.
            return FormatarDecimal(valorItem * (valorTipoTributo / 100m), Constantes.NUMERO_DECIMAIS_VALOR);
        }

        /// <summary>
        /// Truncates toward zero through string manipulation in the current culture: 12.3456 with 2
        /// decimals gives 12.34, and -1.239 gives -1.23. Whole numbers are padded with zeros. On
        /// any conversion error, the input is returned unchanged.
        /// </summary>
        public static decimal FormatarDecimal(decimal valor, int numeroDecimais = 2)
        {
            try
            {
                CultureInfo culture = CultureInfo.CurrentCulture;
                char separadorDecimal = Convert.ToChar(culture.NumberFormat.CurrencyDecimalSeparator);
                string[] partesValor = valor.ToString(culture).Split(separadorDecimal);

                string valorFormatado = partesValor[0] + separadorDecimal;
                if (partesValor.Length > 1)
                {
                    // Pads short fractions and cuts long ones, so "5" becomes "50" and "3456"
                    // becomes "34" for two decimals.
                    valorFormatado += partesValor[1].PadRight(numeroDecimais, '0').Substring(0, numeroDecimais);
                }
                else
                {
                    valorFormatado += "0".PadRight(numeroDecimais, '0');
                }

                return Convert.ToDecimal(valorFormatado);
            }
            catch (Exception)
            {
                return valor;
            }
        }

        /// <summary>
        /// Emits each character's code as uppercase hex with no separators or padding, so "20"
        /// becomes "3230". Null input gives an empty string. Callers lowercase the result.
        /// </summary>
        public static string ConverteStringParaHexadecimal(string conteudo, bool dataHora = true)
        {
            string valor = string.Empty;
            char[] caracteres = (conteudo ?? string.Empty).ToCharArray();
            foreach (char caracter in caracteres)
            {
                int valorConvertido = Convert.ToInt32(caracter);
                valor += $"{valorConvertido:X}";
            }

            // Data/Hora no hexadecimal não pode passar de 50 caracteres (validação SEFAZ).
            if (dataHora)
            {
                valor = valor.Substring(0, valor.Length > 50 ? 50 : valor.Length);
            }

            return valor;
        }

        public static string FormatarDecimalEUA(decimal valor, int numeroDecimais = 2)
        {
            // Example: 2 decimals give the mask "0.00", so 1234.5 formats as "1234.50", with a dot
            // and no thousands separator.
            string mascara = "0.".PadRight(numeroDecimais + 2, '0'); //Adiciona 2 pois tem o 0. que é obrigatório não ser informado como casa decimal.
            return FormatarDecimal(valor, numeroDecimais).ToString(mascara, CultureInfo.CreateSpecificCulture("en-US"));
        }

        /// <summary>
        /// Returns whether the directory exists after the attempt, and false when any exception
        /// occurs, such as an invalid path or missing permission.
        /// </summary>
        public static bool CriarDiretorio(string diretorio)
        {
            try
            {
                if (!Directory.Exists(diretorio))
                {
                    Directory.CreateDirectory(diretorio);
                }

                return Directory.Exists(diretorio);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static string ObterDiretorioLocal()
        {
            string diretorioPadrao = AppDomain.CurrentDomain.BaseDirectory;
            ValidarContraBarraDiretorio(ref diretorioPadrao);
            return diretorioPadrao;
        }

        public static void ValidarContraBarraDiretorio(ref string diretorio)
        {
            // Blank input falls back to the C: drive root. Any other path gets a trailing
            // backslash if it lacks one, so file names can be concatenated directly.
            diretorio = string.IsNullOrWhiteSpace(diretorio) ? "C:\\" : diretorio;
            if (!"\\".Equals(diretorio.Substring(diretorio.Length - 1, 1)))
            {
                diretorio = $"{diretorio}\\";
            }
        }

        /// <summary>
        /// Espaço a cada 4 digitos da chave de acesso.
        /// </summary>
        /// <param name="chaveAutorizacao">Chave de acesso somente com dígitos</param>
        /// <returns>Chave de acesso formatada com espaço a cada 4 dígitos</returns>
        public static string FormatarChaveAutorizacao(string chaveAutorizacao)
        {
            string chaveFormatada = string.Empty;
            if (!string.IsNullOrWhiteSpace(chaveAutorizacao))
            {
                int posicao = 0;
                // Reads exactly 44 characters as 11 groups of 4. A shorter non-blank key throws
                // ArgumentOutOfRangeException, and characters past the 44th are ignored. The
                // result keeps a trailing space.
                for (int i = 0; i < 11; i++)
                {
                    chaveFormatada += $"{chaveAutorizacao.Substring(posicao, 4)} ";
                    posicao += 4;
                }

                return chaveFormatada;
            }
            else
            {
                return string.Empty;
            }
        }

        public static string GerarHashQRCODENFCe(string conteudo)
        {
            // SHA-1 over the bytes in the system default encoding. BitConverter.ToString gives
            // uppercase pairs joined by hyphens, which GerarQRCODENFCe removes.
            using (SHA1CryptoServiceProvider cryptoTransformSHA1 = new SHA1CryptoServiceProvider())
                return BitConverter.ToString(cryptoTransformSHA1.ComputeHash(Encoding.Default.GetBytes(conteudo)));
        }

        public static string GetDetalhamentoException(System.Exception ex)
        {
            // Prefers the inner exception's message when it is not blank, and otherwise uses the
            // outer message.
            return string.IsNullOrWhiteSpace(ex?.InnerException?.Message) ? ex.Message : ex?.InnerException?.Message;
        }

        public static string GerarCodigoBarrasSAT(string chaveAutorizacao)
        {
            string codigoBarrasFormatado = string.Empty;

            // A space goes before every fourth character, and Trim removes the leading one.
            // Example: "12345678" becomes " 1234 5678", then "1234 5678".
            for (int i = 0; i < chaveAutorizacao.Length; i++)
            {
                if (i % 4 == 0)
                {
                    codigoBarrasFormatado += " ";
                }

                codigoBarrasFormatado += $"{chaveAutorizacao[i]}";
            }

            return codigoBarrasFormatado.Trim();
        }

        public static string GerarQRCODESAT(Venda venda)
        {
            // Pipe-separated content: key, emission time, net total with a dot decimal, customer
            // document (empty when absent) and QR signature. The total comes from totalLiquido,
            // not from valorTotalAutorizado.
            string conteudo = $"{venda?.chaveAutorizacao ?? string.Empty}|" +
                              $"{venda.dataHoraEmissao.ToString(Constantes.FORMATO_DATA_HORA_SAT)}|" +
                              $"{FormatarDecimalEUA(venda.totalLiquido, Constantes.NUMERO_DECIMAIS_VALOR)}|";

            conteudo += $"{venda.cliente?.cpfCnpj ?? string.Empty}|{venda.assinaturaQrCode}";
            return conteudo;
        }

        public static System.Drawing.Bitmap GerarImagemQRCode(int width, int height, string conteudo)
        {
            try
            {
                BarcodeWriter barcode = new BarcodeWriter();
                EncodingOptions options = new EncodingOptions
                {
                    Width = width,
                    Height = height,
                    Margin = 0
                };
                barcode.Options = options;
                barcode.Format = BarcodeFormat.QR_CODE;
                // The using disposes ZXing's bitmap after it has been copied into a new bitmap of
                // exactly width by height. The caller owns the returned bitmap.
                using (System.Drawing.Bitmap imagem = barcode.Write(conteudo))
                    return new System.Drawing.Bitmap(imagem, width, height);
            }
            catch
            {
                throw;
            }
        }

        public static string ConvertImageToBase64(Image image)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                // Stored as BMP before the Base64 encoding, whatever the source image's format.
                image.Save(memoryStream, System.Drawing.Imaging.ImageFormat.Bmp);
                return System.Convert.ToBase64String(memoryStream.ToArray());
            }
        }

        public static string GerarQRCODENFCe(Impressao impressao)
        {
            // The same parameter string is built twice. Only the plain one appears in the URL,
            // while the hash covers that string with the CSC appended, so the CSC never travels in
            // the URL.
            string valorQRCodeSemCSC = GerarUrlQRCODENFCe(impressao.venda, impressao.venda.ambienteEmissao, impressao.detalhamento.fusoHorario);
            string valorQRCodeComCSC = GerarUrlQRCODENFCe(impressao.venda, impressao.venda.ambienteEmissao, impressao.detalhamento.fusoHorario, true);

            string url = $"{impressao.detalhamento.urlSefazConsulta}?{valorQRCodeSemCSC}" +
                         $"&cHashQRCode={GerarHashQRCODENFCe(valorQRCodeComCSC).Replace("-", "")}";
            return url;
        }

        private static string GerarUrlQRCODENFCe(Venda venda, int ambienteEmissao, string fusoHorario, bool incluiCSC = false)
        {
            // Parameter order matters, because the hash is computed over exactly this text.
            string url = $"chNFe={venda?.chaveAutorizacao ?? string.Empty}&" +
                         $"nVersao={Constantes.VERSAO_QR_CODE}&" +
                         $"tpAmb={ambienteEmissao}";

            // cDest is added only for an identified customer.
            if (!string.IsNullOrWhiteSpace(venda.cliente?.cpfCnpj))
            {
                url += $"&cDest={venda.cliente.cpfCnpj}";
            }

            // The emission time plus the trimmed time zone is hex-encoded and truncated to 50
            // characters, then lowercased. Totals use dots and the configured decimals.
            url += $"&dhEmi={ConverteStringParaHexadecimal($"{venda.dataHoraEmissao:yyyy-MM-ddTHH:mm:ss}{fusoHorario.Trim()}")?.ToLower()}" +
                   $"&vNF={FormatarDecimalEUA(venda.valorTotalAutorizado, Constantes.NUMERO_DECIMAIS_VALOR)}" +
                   $"&vICMS={FormatarDecimalEUA(venda.valorICMS, Constantes.NUMERO_DECIMAIS_VALOR)}";

            // The digest value is hex-encoded without truncation, since dataHora is false.
            url += $"&digVal={ConverteStringParaHexadecimal(venda.digitValue, false)?.ToLower()}" +
                        $"&cIdToken={venda.token}";

            // The CSC is appended with no separator, and only for the string that gets hashed.
            return incluiCSC ? url + $"{venda.csc}" : url;
        }

        public static System.Drawing.Bitmap GerarImagemCodigoBarras(int width, int height, string conteudo)
        {
            try
            {
                // PureBarcode renders bars only, without the encoded text printed below them.
                EncodingOptions options = new EncodingOptions
                {
                    Width = width,
                    Height = height,
                    Margin = 0,
                    PureBarcode = true
                };

                BarcodeWriter barcode = new BarcodeWriter();
                barcode.Options = options;
                barcode.Format = BarcodeFormat.CODE_128;

                // Same ownership as the QR code: the intermediate bitmap is disposed and a resized
                // copy is returned.
                using (System.Drawing.Bitmap imagem = barcode.Write(conteudo))
                    return new System.Drawing.Bitmap(imagem, width, height);
            }
            catch
            {
                throw;
            }
        }
    }
}
