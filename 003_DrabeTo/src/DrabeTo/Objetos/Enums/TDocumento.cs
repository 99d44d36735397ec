/*
 * Document kinds; underlying values run from 0 to 5 in declared order.
 */
namespace DrabeTo.Objetos.Enums
{
    public enum TDocumento
    {
        CANCELAMENTO,
        COMPROVANTE_PAGAMENTO,
        RESUMO_DIARIO,
        RG,
        VENDA,
        PRE_VENDA
    }
}
