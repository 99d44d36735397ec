using DrabeTo.Entidades;
using DrabeTo.Objetos;
using DrabeTo.Objetos.Enums;
using MessagingToolkit.QRCode.Codec;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using ZXing;
using ZXing.Common;
using ZXing.QrCode.Internal;
using static MessagingToolkit.QRCode.Codec.QRCodeEncoder;

namespace DrabeTo.Utils
{
    public static class Funcoes
    {
        /// <summary>
        /// Recebe um número de telefone e realizada a formatação para padrão brasileiro
        /// </summary>
        /// <param name="telefone"></param>
        /// <returns></returns>
        public static string FormatarTelefone(string telefone)
        {
            return string.IsNullOrWhiteSpace(telefone) ? "" :
                   "(" + telefone.Insert(2, ")").Insert(telefone.Length - 3, "-");
        }
       
        /// <summary>
        /// Recebe um número de CNPJ e realizada a formatação para o padrão brasileiro
        /// </summary>
        /// <param name="cnpj"></param>
        /// <returns></returns>
        public static string FormatarCNPJ(string cnpj)
        {
           return Convert.ToUInt64(cnpj).ToString(@"00\.000\.000\/0000\-00");
        }
        /// <summary>
        /// Recebe um número de CPF e realizada a formatação para o padrão brasileiro
        /// </summary>
        /// <param name="cpf"></param>
        /// <returns></returns>
        public static string FormatarCPF(string cpf)
        {
            return Convert.ToUInt64(cpf).ToString(@"000\.000\.000\-00");
        }
        /// <summary>
        /// Obtém o endereço IP do computador que está executando a aplicação
        /// Planejado para ser utilizado em cenários que possuem multiplas configurações de IP no mesmo Host
        /// </summary>
        /// <returns></returns>
        public static string GetIPLocal()
        {
            string retorno = string.Empty;
            string ipServico = ConfigurationManager.AppSettings["ipServico"];
            foreach (IPAddress item in Dns.GetHostEntry(Dns.GetHostName()).AddressList)
            {
                if (AddressFamily.InterNetwork.Equals(item.AddressFamily))
                {
                    if (!Constantes.IP_LOCAL.Equals(ipServico) && ipServico == item.ToString())
                        return item.ToString();

                    if (string.IsNullOrWhiteSpace(retorno)&& item.ToString().StartsWith("192.168"))
                        retorno = item.ToString();
                }
            }
            if (!string.IsNullOrWhiteSpace(retorno)) return retorno;
            return Constantes.IP_LOCAL;
        }
        /// <summary>
        /// Formata um determinado Cpf ou Cnpj
        /// </summary>
        /// <param name="cpfCnpj"></param>
        /// <returns></returns>
        public static string FormatarCPFCNPJ(string cpfCnpj)
        {
            if (string.IsNullOrWhiteSpace(cpfCnpj)) return string.Empty;
            return Constantes.TAMANHO_CNPJ.Equals(cpfCnpj?.Length)
                ? FormatarCNPJ(cpfCnpj)
                : FormatarCPF(cpfCnpj);
        }
        /// <summary>
        /// Formata um valor decimal como moeda no formato brasileiro
        /// </summary>
        /// <param name="valor"></param>
        /// <param name="utilizarSepararMilhares"></param>
        /// <returns></returns>
        public static string FormatarValorMonetario(this decimal valor, bool utilizarSepararMilhares = false)
        {
            string valorMoeda = string.Format(CultureInfo.GetCultureInfo("pt-BR"), "{0:C}", valor);
            if (!utilizarSepararMilhares)
                valorMoeda = valorMoeda.Replace(".", "");
            return valorMoeda;
        }
        /// <summary>
        /// Calcula o imposto que foi cobrado em um item dentro de um documento fiscal
        /// </summary>
        /// <param name="valorItem"></param>
        /// <param name="valorTipoTributo"></param>
        /// <returns></returns>
        public static decimal CalcularTotaisTributos(decimal valorItem, decimal valorTipoTributo)
        {
            return FormatarDecimal(valorItem * (valorTipoTributo / 100), Constantes.NUMERO_DECIMAIS_VALOR);
        }
        /// <summary>
        /// Retorna a versão atual do aplicativo em execução
        /// </summary>
        /// <returns></returns>
        public static string ObterVersaoAplicativo()
        {
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
        /// <summary>
        /// Realiza a formatação de um decimal de acordo com número de casas informado
        /// </summary>
        /// <param name="valor"></param>
        /// <param name="numeroDecimais"></param>
        /// <returns></returns>
        public static decimal FormatarDecimal(decimal valor, int numeroDecimais = 2)
        {
            try
            {
                CultureInfo cultura = CultureInfo.CurrentCulture;
                char separadorDecimais = Convert.ToChar(cultura.NumberFormat.CurrencyDecimalSeparator);
                string[] separaPorDecimais = valor.ToString(cultura).Split(separadorDecimais);
                string valorPadrao = separaPorDecimais[0] + separadorDecimais;
                if (separaPorDecimais.Length > 1)

                    valorPadrao += separaPorDecimais[1].PadRight(numeroDecimais, '0').Substring(0, numeroDecimais);
                else
                    valorPadrao += "0".PadRight(numeroDecimais, '0');
                return Convert.ToDecimal(valorPadrao);
            }
            catch (Exception)
            {
                return valor;
            }
        }
        /// <summary>
        /// Realiza a conversão de string para hexadecimal
        /// </summary>
        /// <param name="conteudo"></param>
        /// <param name="dataHora"></param>
        /// <returns></returns>
        public static string ConverteStringParaHexadecimal(string conteudo, bool dataHora = true)
        {
            string retorno = string.Empty;
            foreach (char item in (conteudo ?? string.Empty).ToCharArray())
            {
                int valor = Convert.ToInt32(item);
                retorno += $"{valor:X}";
            }
            if (dataHora)

                retorno = retorno.Substring(0, retorno.Length > 50 ? 50 : retorno.Length);
            return retorno;
        }
        /// <summary>
        /// Formata um valor decimal para o padrão americano (utilizado no SAT).
        /// </summary>
        /// <param name="valor"></param>
        /// <param name="numeroDecimais"></param>
        /// <returns></returns>
        public static string FormatarDecimalEUA(decimal valor, int numeroDecimais = 2)
        {
            string formato = "0.".PadRight(numeroDecimais + 2, '0');
            return FormatarDecimal(valor, numeroDecimais).ToString(formato, CultureInfo.CreateSpecificCulture("en-US"));
        }
        /// <summary>
        /// Consulta o atributo Descrição de um Enum
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static string GetDescricaoEnum(this Enum item)
        {
            Type type = item.GetType();
            object[] list = type.GetField(item.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
            return null != list && 0 < list.Length ? ((DescriptionAttribute)list[0]).Description : item.ToString();
        }
        /// <summary>
        /// cria diretorio caso não exista
        /// </summary>
        /// <param name="diretorio"></param>
        /// <returns></returns>
        public static bool CriarDiretorio(string diretorio)
        {
            try
            {
                if (!Directory.Exists(diretorio)) Directory.CreateDirectory(diretorio);
                return true;
            }
            catch (Exception) { return false; }
        }
        /// <summary>
        /// Obtém o diretório padrão do executavél da aplicação
        /// </summary>
        /// <returns></returns>
        public static string ObterDiretorioLocal()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            ValidarContraBarraDiretorio(ref dir);
            return dir;
        }
        /// <summary>
        /// Valida e atualiza se a raiz do diretório possui a barra ao final de acordo com o configurado no ponteiro
        /// </summary>
        /// <param name="diretorio"></param>
        /// <returns></returns>
        public static void ValidarContraBarraDiretorio(ref string diretorio)
        {
            diretorio = (string.IsNullOrWhiteSpace(diretorio)) ? @"C:\" : diretorio;
            if (!@"\".Equals(diretorio.Substring((diretorio.Length - 1), 1)))
                diretorio += @"\";
        }
        /// <summary>
        /// Este método realiza a formatação de uma linha de forma ESQUERDA, CENTRAL e DIREITA
        /// </summary>
        /// <param name="valorEsquerda"></param>
        /// <param name="valorCentro"></param>
        /// <param name="valorDireita"></param>
        /// <param name="colunasDocumento"></param>
        /// <param name="quebraLinha"></param>
        /// <returns></returns>
        public static string FormatarLinha(string valorEsquerda, string valorCentro, string valorDireita, int colunasDocumento, bool quebraLinha = false)
        {
            valorCentro = Centralizar(valorCentro, colunasDocumento);
            string linha = valorEsquerda
                         + valorCentro.Substring(valorEsquerda.Length, colunasDocumento - valorEsquerda.Length - valorDireita.Length)
                         + valorDireita;
            return quebraLinha ? linha + "\r\n" : linha;
        }
        /// <summary>
        /// Este método realiza a formatação de uma linha de forma ESQUERDA e DIREITA
        /// </summary>
        /// <param name="valorEsquerda"></param>
        /// <param name="valorDireita"></param>
        /// <param name="colunasDocumento"></param>
        /// <param name="quebraLinha"></param>
        /// <returns></returns>
        public static string FormatarLinha(string valorEsquerda, string valorDireita, int colunasDocumento, bool quebraLinha = false)
        {
            string linha = valorEsquerda + valorDireita.PadLeft(colunasDocumento - valorEsquerda.Length);
            return quebraLinha ? linha + "\r\n" : linha;
        }
        /// <summary>
        /// Este método realiza a formatação de uma linha de forma autonoma se baseando nas colunas do documento
        /// </summary>
        /// <param name="linha"></param>
        /// <param name="alinhamento"></param>
        /// <param name="numeroColunas"></param>
        /// <param name="quebraLinha"></param>
        /// <returns></returns>
        public static string FormatarLinha(this string linha, TAlinhamento alinhamento, int numeroColunas, bool quebraLinha = false)
        {
            if (numeroColunas.Equals(linha.Length))
                return $"{linha}{(quebraLinha ? "\r\n" : string.Empty)}";
            else if (linha.Length < numeroColunas)
            {
                switch (alinhamento)
                {
                    case TAlinhamento.DIREITA:
                        return $"{linha.PadLeft(numeroColunas)}{(quebraLinha ? "\r\n" : string.Empty)}";
                    case TAlinhamento.ESQUERDA:
                        return $"{linha.PadRight(numeroColunas)}{(quebraLinha ? "\r\n" : string.Empty)}";
                    case TAlinhamento.CENTRALIZADO:
                    default:
                        int espacoDisponivel = numeroColunas - linha.Length;
                        int espacosNecessarios = 0;
                        if (espacoDisponivel > 0)
                        {
                            int metade = espacoDisponivel / 2;
                            espacosNecessarios = espacoDisponivel - metade  + linha.Length;
                        }
                        return $"{linha.PadLeft(espacosNecessarios).PadRight(numeroColunas)}{(quebraLinha ? "\r\n" : string.Empty)}";
                }
            }  else
            {
                linha = $"{linha.Substring(0, numeroColunas)}{(quebraLinha ? "\r\n" : string.Empty)}{ FormatarLinha(linha.Substring(numeroColunas, (linha.Length - numeroColunas)), alinhamento, numeroColunas, quebraLinha) }";
                return linha;
            }
        }
        /// <summary>
        /// Este método realiza a formatação de uma linha de forma CENTRAL
        /// </summary>
        /// <param name="linha"></param>
        /// <param name="colunasDocumento"></param>
        /// <param name="quebraLinha"></param>
        /// <returns></returns>
        public static string Centralizar(string linha, int colunasDocumento, bool quebraLinha = false)
        {
            return FormatarLinha(linha, TAlinhamento.CENTRALIZADO, colunasDocumento, quebraLinha);
        }
        /// <summary>
        /// Este método realiza a formatação de uma linha de forma DIREITA
        /// </summary>
        /// <param name="linha"></param>
        /// <param name="colunasDocumento"></param>
        /// <param name="quebraLinha"></param>
        /// <returns></returns>
        public static string AlinharDireita(string linha, int colunasDocumento, bool quebraLinha = false)
        {
            return FormatarLinha(linha, TAlinhamento.DIREITA, colunasDocumento, quebraLinha);
        }
        /// <summary>
        /// Este método realiza a formatação de uma linha de forma ESQUERDA
        /// </summary>
        /// <param name="linha"></param>
        /// <param name="colunasDocumento"></param>
        /// <param name="quebraLinha"></param>
        /// <returns></returns>
        public static string AlinharEsquerda(this string linha, int colunasDocumento, bool quebraLinha = false)
        {
            return FormatarLinha(linha, TAlinhamento.ESQUERDA, colunasDocumento, quebraLinha);
        }
        /// <summary>
        /// Obtém a linha a ser impressa que representa um tracejado
        /// </summary>
        /// <param name="colunasDocumento"></param>
        /// <param name="quebraLinha"></param>
        /// <returns></returns>
        public static string GetLinhaTracejada(int colunasDocumento, bool quebraLinha = false)
        {
            return $"{".".PadLeft(colunasDocumento, '.')}{(quebraLinha ? "\r\n" : string.Empty)}";
        }
        /// <summary>
        /// Obtém a aviso de cancelamento do documento a ser apresentado no mesmo
        /// </summary>
        /// <param name="colunasDocumento"></param>
        /// <param name="quebraLinha"></param>
        /// <returns></returns>
        public static string ObterInformacaoDanfeCancelamento(int colunasDocumento, bool quebraLinha = false)
        {
            return GetLinhaTracejada(colunasDocumento, quebraLinha)
                     + Centralizar("DOCUMENTO CANCELADO PELO EMITENTE", colunasDocumento, quebraLinha)
                     + GetLinhaTracejada(colunasDocumento, quebraLinha);
        }
        public static void ObterInformacaoDanfeCancelamento(int colunasDocumento, ref List<RegistroImpressaoSpool> conteudoImpressao, bool quebraLinha = false)
        {
           
            var fonte = new Font("Lucida Console", 6.5F, FontStyle.Regular);
            conteudoImpressao.Add(new RegistroImpressaoSpool(GetLinhaTracejada(50, quebraLinha), fonte));
            conteudoImpressao.Add(new RegistroImpressaoSpool(Centralizar("DOCUMENTO CANCELADO PELO EMITENTE", 80, quebraLinha)));
            conteudoImpressao.Add(new RegistroImpressaoSpool(GetLinhaTracejada(50, quebraLinha), fonte));
        }
        /// <summary>
        /// Valida a impressão do documento está centralizada
        /// </summary>
        /// <param name="linha"></param>
        /// <returns></returns>
        public static bool CentralizarLinha(string linha)
        {
            try
            {
                char espaco = ' ';
                return espaco.Equals(linha[0]);
            }
            catch (Exception) { return false; }
        }
        /// <summary>
        /// Formata a chave de autorizacao inserindo o espaço a cada quatro caracteres
        /// </summary>
        /// <param name="chaveAutorizacao"></param>
        /// <returns></returns>
        public static string FormatarChaveAutorizacao(string chaveAutorizacao)
        {
            string retorno = string.Empty;
            if (!string.IsNullOrWhiteSpace(chaveAutorizacao))
            {
                int inicio = 0;
                for (int i = 0; i < 11; i++)
                {
                    retorno += $"{chaveAutorizacao.Substring(inicio, 4)} ";
                    inicio += 4;
                }
                return retorno;
            }
            return string.Empty;
        }
        /// <summary>
        /// Conforme especificado em Nota Técnica do contigência online
        /// a Hash do QRcode é representada em SHA1
        /// </summary>
        /// <param name="conteudo"></param>
        /// <returns></returns>
        public static string GerarHashQRCODENFCe(string conteudo)
        {
            SHA1CryptoServiceProvider sha1Cripto = new SHA1CryptoServiceProvider();
            return BitConverter.ToString(sha1Cripto.ComputeHash(Encoding.Default.GetBytes(conteudo)));
        }
        /// <summary>
        /// Obtém o valor total vendido da determinada forma de pagamento
        /// </summary>
        /// <param name="pagamento"></param>
        /// <param name="impressao"></param>
        /// <returns></returns>
        public static string GetValorTotalTipoPagamento(FormaPagamento pagamento, Impressao impressao)
        {
            decimal retorno = 0;
            foreach (var item in impressao?.totais?.totaisFormasPagamento ?? new List<VendaFinanceiro>())
            {
                if (pagamento.id.Equals(item.formaPagamento.id))
                    retorno += item.valor;
            }
            return FormatarDecimal(retorno).ToString();
        }
        /// <summary>
        /// Obtém o detalhamento da exception para ser utilizado em log
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        public static string GetDetalhamentoException(Exception ex)
        {
            return string.IsNullOrWhiteSpace(ex?.InnerException?.Message) ? ex.Message : ex?.InnerException?.Message;
        }
        /// <summary>
        /// Realiza a formatação e obtém o identificador do documento a ser utilizado na impressora 
        /// </summary>
        /// <param name="venda"></param>
        /// <param name="tipoSolucao"></param>
        /// <returns></returns>
        public static string ObterDescricaoDocumento(Venda venda, TSolucao tipoSolucao)
        {
            switch (tipoSolucao)
            {
                case TSolucao.SAT:
                    return $"CFE:{venda.numeroCFe}";
                case TSolucao.NFE:
                    return $"NFE:{venda.serieDocumento?.numero}";
                default: //NFCE
                    return $"NFCE:{venda.serieDocumento?.numero}";
            }
        }

        /// <summary>
        /// Realiza a geração da linha do codigo de barras do SAT, onde é inserido um espaço a cada quatro digitos
        /// </summary>
        /// <param name="chaveAutorizacao"></param>
        /// <returns></returns>
        public static string GerarCodigoBarrasSAT(string chaveAutorizacao)
        {
            string codigoBarras = string.Empty;
            for (int i = 0; i < chaveAutorizacao.Length; i++)
            {
                if (i % 4 == 0)
                    codigoBarras += " ";
                codigoBarras += chaveAutorizacao[i].ToString();
            }
            return codigoBarras.Trim();
        }
        /// <summary>
        /// Obtém o conteúdo do QRcode do cupom SAT
        /// </summary>
        /// <param name="venda"></param>
        /// <returns></returns>
        public static string GerarQRCODESAT(Venda venda)
        {
            return $"{venda?.chaveAutorizacao ?? string.Empty}|{venda.dataHoraEmissao.ToString(Constantes.FORMATO_DATA_HORA_SAT)}|{FormatarDecimalEUA(venda.totalLiquido)}|" +
                         $"{venda.cliente?.cpfCnpj ?? string.Empty}|{venda.assinaturaQrCode}";
        }
        /// <summary>
        /// Obtém uma lista de impressoras instaladas na estação
        /// </summary>
        /// <returns></returns>
        public static List<string> CarregarListaDeImpressoras()
        {
            List<string> impressoras = new List<string>();
            foreach (var item in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
            {
                impressoras.Add(item.ToString());
            }
            return impressoras;
        }
        /// <summary>
        /// Obtém o BITMAP a ser utilizado na impressão do QRCode
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static Bitmap GerarImagemQRCode(int width, int height, int versaoQRCode, string conteudo)
        {
            try
            {
                //Gravação de QRCODE
                QRCodeEncoder encoder = new QRCodeEncoder(); 
                encoder.QRCodeBackgroundColor = Color.White;
                encoder.QRCodeForegroundColor = Color.Black;
                encoder.CharacterSet = "UTF-8";
                encoder.QRCodeEncodeMode =  ENCODE_MODE.BYTE;
                encoder.QRCodeScale = 2;
                encoder.QRCodeVersion = versaoQRCode;
                encoder.QRCodeErrorCorrect = ERROR_CORRECTION.M;
                return encoder.Encode(conteudo);
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Converte uma imagem para Base64 no formato BMP
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>

        public static string ConvertImageToBase64(Image image)
        {
            using (var stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Bmp);
                return Convert.ToBase64String(stream.ToArray());
            }
        }
        /// <summary>
        /// Realiza a montagem do texto do QRCODE de acordo com os parâmetros da SEFAZ
        /// </summary>
        /// <param name="impressao"></param>
        /// <returns></returns>
        public static string GerarQRCODENFCe(Impressao impressao)
        {
            return impressao.venda.emitidoContingencia ? GerarQRCODENFCeContingencia(impressao) : GerarQRCODENFCeOnline(impressao);
        }
        private static string GerarQRCODENFCeContingencia(Impressao impressao)
        {
            string urlSefaz = impressao.detalhamento.urlSefazConsulta;
            string qrCode = GerarUrlQRCODENFCeContingencia(impressao.venda);
            return $"{urlSefaz}?p={qrCode}";
        }
        private static string GerarUrlQRCODENFCeContingencia(Venda venda)
        {
            try
            {
                string chave = venda.chaveAutorizacao.Replace("NFe", string.Empty);
                //DIA EM DOIS DIGITOS
                string diaEmissao = venda.dataHoraEmissao.Day.ToString("00");
                //TOTAL AUTORIZADO FORMATADO NO MODELO AMERICANO
                string totalFormatado = Funcoes.FormatarDecimalEUA(venda.valorTotalAutorizado);
                string digestValue = Funcoes.ConverteStringParaHexadecimalQrCode(venda.digitValue, true);
               
                string url = $"{(chave ?? string.Empty)}|{Constantes.VERSAO_QR_CODE}|{venda.ambienteEmissao}|{diaEmissao}|{totalFormatado}|{digestValue}|{int.Parse(venda.token)}";
                string hashSha1 = CalcularSHA1($"{url}{venda.csc}", Encoding.ASCII);
                url += $"|{hashSha1}";
                return url;
            }
            catch
            {
                throw;
            }
        }
        public static string ConverteStringParaHexadecimalQrCode(string conteudo, bool digest)
        {
            string retorno = string.Empty;
            foreach (char item in (conteudo ?? string.Empty).ToCharArray())
            {
                int valor = Convert.ToInt32(item);
                retorno += $"{(digest ? valor : item):X}";
            }
            if (!digest)
                retorno = retorno.Substring(0, retorno.Length > 40 ? 40 : retorno.Length);
            return retorno;
        }
        private static string GerarQRCODENFCeOnline(Impressao impressao)
        {
            string urlSefaz = impressao.detalhamento.urlSefazConsulta;
            string qrCode = GerarUrlQRCODENFCe(impressao.venda);
            return $"{urlSefaz}?p={qrCode}";
        }
        /// <summary>
        /// Realiza a comparação dos dados de emissão para gerar o token a ser utilizado no QRCode
        /// </summary>
        /// <param name="venda"></param>
        /// <returns></returns>
        private static string GerarUrlQRCODENFCe(Venda venda)
        {

            string chave = venda.chaveAutorizacao.Replace("NFe", string.Empty);
            //FORMATAÇÃO CONFORME DOCUMENTO TÉCNICO
            string url = $"{(chave ?? string.Empty)}|{Constantes.VERSAO_QR_CODE}|{venda.ambienteEmissao}|{int.Parse(venda.token)}";
            string hashSha1 = CalcularSHA1($"{url}{venda.csc}", Encoding.ASCII);
            url += $"|{hashSha1}";
            return url;
        }
        /// <summary>
        /// Efetua o cálculo da codificação SHA1 da string
        /// </summary>
        /// <param name="text"></param>
        /// <param name="enc"></param>
        /// <returns></returns>
        public static string CalcularSHA1(string text, Encoding enc)
        {
            try
            {
                byte[] bytes = enc.GetBytes(text);
                SHA1CryptoServiceProvider sha1Cripto = new SHA1CryptoServiceProvider();
                return BitConverter.ToString(sha1Cripto.ComputeHash(bytes)).Replace("-", "");
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Obtém o BITMAP a ser utilizado na impressão do código de barras
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static Bitmap GerarImagemCodigoBarras(int width, int height, string conteudo)
        {
            try
            {
                //Gravação de código de barras
                EncodingOptions encodingOptions = new EncodingOptions { Width = width, Height = height, Margin = 0, PureBarcode = true };
               
                var write = new BarcodeWriter();
                write.Options = encodingOptions;
                write.Format = BarcodeFormat.CODE_128;
                return new Bitmap(write.Write(conteudo), width, height);
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Inicia o processo de cria das variáveis de ambiente do log
        /// </summary>
        public static void ConfigurarLog()
        {
            log4net.GlobalContext.Properties["LogName"] = ConfigurationManager.AppSettings["diretorioLog"];
            log4net.GlobalContext.Properties["Version"] = ObterVersaoAplicativo();
            log4net.Config.XmlConfigurator.Configure();
        }
    }
}
