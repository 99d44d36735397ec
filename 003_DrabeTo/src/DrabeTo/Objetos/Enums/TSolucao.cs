/*
 * Fiscal solution kinds; FrmImpressao places the image differently for SAT.
 */
namespace DrabeTo.Objetos.Enums
{
    public enum TSolucao
    {
        SAT,
        NFCE,
        NFE
    }
}
