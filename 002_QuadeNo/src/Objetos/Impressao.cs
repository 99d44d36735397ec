/*
 * Defines the JSON payload that GerenciadorPdf deserializes: printer settings, the sale, store and
 * fiscal details, and the payment methods. The enum properties use StringEnumConverter, so the
 * JSON carries their names instead of numbers.
 */
using QuadeNo.Entidades;
using QuadeNo.Objetos.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace QuadeNo.Objetos
{
    public class DadosImpressora
    {
        // Campos são informados apenas quando for necessário uma definição específica
        public string porta { get; set; }
        /// <summary>
        /// Per the comment above, zero or null values mean no specific override was sent.
        /// </summary>
        public int numeroColunas { get; set; }
        public string fabricante { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public TModelo modelo { get; set; }
        public bool impressaoSpool { get; set; }
        public bool impressaoA4 { get; set; }
        /// <summary>
        /// Together with diretorioPdf, these flags choose the output target: spool, A4 or a PDF
        /// written to a directory.
        /// </summary>
        public bool impressaoPdf { get; set; }
        public string diretorioPdf { get; set; }
    }

    public class Detalhamento
    {
        public Empresa empresa { get; set; }
        /// <summary>
        /// urlSefazConsulta becomes the base of the NFC-e QR code URL in Funcoes.GerarQRCODENFCe.
        /// </summary>
        public string urlSefaz { get; set; }
        public string urlSefazConsulta { get; set; }
        public string numeroSerie { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public TSolucao tipoSolucao { get; set; }
        /// <summary>
        /// Appended, trimmed, to the emission timestamp in the QR code, so it must not be null when
        /// an NFC-e QR code is built.
        /// </summary>
        public string fusoHorario { get; set; }
    }

    public class Impressao
    {
        public int numeroPdv { get; set; }
        public DadosImpressora dadosImpressora { get; set; }
        public Venda venda { get; set; }
        public Detalhamento detalhamento { get; set; }
        public List<FormaPagamento> formasPagamento { get; set; }
        /// <summary>
        /// Flags that two copies of the document are wanted.
        /// </summary>
        public bool imprimeDuasVias { get; set; }
    }
}
