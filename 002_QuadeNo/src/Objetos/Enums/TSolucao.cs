/*
 * Tax-solution types; SAT is 0 and so the default value.
 */
namespace QuadeNo.Objetos.Enums {
    public enum TSolucao {
        SAT,
        NFCE,
        NFE
    }
}
