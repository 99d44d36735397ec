/*
 * Horizontal alignment: right (0), left (1) or centered (2).
 */
namespace DrabeTo.Objetos.Enums
{
    public enum TAlinhamento
    {
        DIREITA,
        ESQUERDA,
        CENTRALIZADO
    }
}
