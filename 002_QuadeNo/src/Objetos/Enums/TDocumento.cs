/*
 * Kinds of tax document, valued 0 to 4 in declared order.
 */
namespace QuadeNo.Objetos.Enums {
    public enum TDocumento {
        CANCELAMENTO,
        COMPROVANTE_PAGAMENTO,
        RESUMO_DIARIO,
        RG,
        VENDA,
    }
}
