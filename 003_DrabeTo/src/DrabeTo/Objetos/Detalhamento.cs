/*
 * Groups the issuing company, SEFAZ URLs, serial number, solution type, time zone and linked
 * document for one print.
 */
using DrabeTo.Entidades;
using DrabeTo.Objetos.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DrabeTo.Objetos
{
    public class Detalhamento
    {
        public Empresa empresa { get; set; }
        public string urlSefaz { get; set; }
        /// <summary>
        /// Funcoes puts this base before "?p=" when it builds the NFC-e QR code text.
        /// </summary>
        public string urlSefazConsulta { get; set; }
        public string numeroSerie { get; set; }
        /// <summary>
        /// tipoSolucao is serialized as its enum name.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]
        public TSolucao tipoSolucao { get; set; }
        public string fusoHorario { get; set; }
        public DocumentoVinculado documentoVinculado { get; set; }
    }
}
