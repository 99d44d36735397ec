/*
 * Printer settings sent with a print request: port, column count, maker, model, the spool, A4 and
 * PDF output flags, paper advance and the PDF folder.
 */
using DrabeTo.Objetos.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DrabeTo.Objetos
{
    public class DadosImpressora
    {
        public string porta { get; set; }
        public int numeroColunas { get; set; }
        public string fabricante { get; set; }
        /// <summary>
        /// StringEnumConverter makes Json.NET write and read modelo as the enum member name rather
        /// than its number.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public TModelo modelo { get; set; }
        public bool impressaoSpool { get; set; }
        public bool impressaoA4 { get; set; }
        public bool impressaoPdf { get; set; }
        public bool avancarPapel { get; set; }
        public string diretorioPdf { get; set; }
    }
}
