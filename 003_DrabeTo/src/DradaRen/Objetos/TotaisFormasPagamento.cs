/*
 * Decimal totals, one for each payment kind, plus change given (totalTroco) and a catch-all
 * totalOutros. Decimal properties default to 0, so any total never set reads as 0.
 */
namespace DradaRen.Objetos
{
    public class TotaisFormasPagamento
    {
        public decimal totalTroco { get; set; }
        public decimal totalDinheiro { get; set; }
        public decimal totalCheque { get; set; }
        public decimal totalCartaoCredito { get; set; }
        public decimal totalCartaoDebito { get; set; }
        public decimal totalCreditoLoja { get; set; }
        public decimal totalAlimentacao { get; set; }
        public decimal totalRefeicao { get; set; }
        public decimal totalPresente { get; set; }
        public decimal totalCombustivel { get; set; }
        public decimal totalOutros { get; set; }

    }
}
