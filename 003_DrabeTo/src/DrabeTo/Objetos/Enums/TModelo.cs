/*
 * Printer models ending with NENHUM; only ELGIN_I9 has a Description attribute with display text.
 */
using System.ComponentModel;

namespace DrabeTo.Objetos.Enums
{
    public enum TModelo
    {
        BEMATECH_MP_100S_TH,
        BEMATECH_MP_4200_TH,
        DARUMA_MINI,
        DARUMA_DR800,
        [Description("ELGIN i9(USB)")]
        ELGIN_I9,
        EPSON_TM_T20,
        NENHUM
    }
}
