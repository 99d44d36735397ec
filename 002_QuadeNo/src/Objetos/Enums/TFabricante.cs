/*
 * Receipt-printer makes, spelled the same as the maker string constants.
 */
namespace QuadeNo.Objetos.Enums {
    public enum TFabricante {
        BEMATECH,
        DARUMA,
        ELGIN,
        EPSON
    }
}
