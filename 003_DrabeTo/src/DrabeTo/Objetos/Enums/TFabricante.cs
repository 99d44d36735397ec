/*
 * Printer makers, values 0 to 3; the names equal the maker strings in Constantes.
 */
namespace DrabeTo.Objetos.Enums
{
    public enum TFabricante
    {
        BEMATECH,
        DARUMA,
        ELGIN,
        EPSON
    }
}
