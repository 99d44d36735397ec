/*
 * Solution options in declaration order 0 to 3, where NENHUM takes the value 3.
 */
namespace Atualizador.Objetos
{
    public enum TSolucao
    {
        SAT,
        NFCE,
        NFE,
        NENHUM
    }
}
