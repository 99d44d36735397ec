/*
 * SAT device makers, with integer values 0 to 4 in declaration order.
 */
namespace Atualizador.Objetos
{
    public enum TSat
    {
        BEMATECH,
        DIMEP, 
        ELGIN,
        TANCA,
        EVLEVIA
    }
}
