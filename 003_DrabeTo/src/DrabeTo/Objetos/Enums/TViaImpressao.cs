/*
 * Which receipt copy to print: all, consumer or establishment.
 */
namespace DrabeTo.Objetos.Enums
{
    public enum TViaImpressao
    {
        TODOS,
        CONSUMIDOR,
        ESTABELECIMENTO
    }
}
