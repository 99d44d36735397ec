/*
 * Convenio kinds declared as ECF, NFCE, NFE, SAT, so their integer values run from 0 to 3.
 */
namespace Atualizador.Objetos.Enums
{
    public enum TConvenio
    {
        ECF,
        NFCE,
        NFE,
        SAT
    }
}
