/*
 * Totals for summary prints: amounts per payment method, movement sales totals, the
 * TotalSangriaSuprimento total and non-fiscal totalizers.
 */
using DrabeTo.Entidades;
using DradaRen.Objetos;
using System.Collections.Generic;

namespace DrabeTo.Objetos
{
    public class Totais
    {
        public List<VendaFinanceiro> totaisFormasPagamento { get; set; }
        public TotaisVendasMovimentoDiario totaisVendasMovimento { get; set; }
        public TotalSangriaSuprimento totalSangriaSuprimento { get; set; }
        public List<TotalizadorNaoFiscal> totaisNaoFiscais { get; set; }
    }
}
