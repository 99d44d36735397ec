/*
 * Printer models; ELGIN_I9 carries a Description label, and default(TModelo) is the first model,
 * not NENHUM.
 */
using System.ComponentModel;

namespace QuadeNo.Objetos.Enums {
    public enum TModelo {
        BEMATECH_MP_100S_TH,
        BEMATECH_MP_4200_TH,
        DARUMA_MINI,
        DARUMA_DR800,
        [Description("ELGIN i9(USB)")] ELGIN_I9,
        EPSON_TM_T20,
        NENHUM
    }
}
