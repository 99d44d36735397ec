/*
 * One print request as queued through TipoImpressao: PDV number, printer settings, sale,
 * detailing, daily movement, totals, payment methods and two-copy flag.
 */
using DrabeTo.Entidades;
using System.Collections.Generic;

namespace DrabeTo.Objetos
{
    public class Impressao
    {
        public int numeroPdv { get; set; }
        public DadosImpressora dadosImpressora { get; set; }
        public Venda venda { get; set; }
        public Detalhamento detalhamento { get; set; }
        public DradaRen.Entidades.MovimentoDiario movimentoDiario { get; set; }
        /// <summary>
        /// GetValorTotalTipoPagamento sums from here and treats a null totais as zero.
        /// </summary>
        public Totais totais { get; set; }
        public List<FormaPagamento> formasPagamento { get; set; }
        public bool imprimeDuasVias { get; set; }
    }
}
