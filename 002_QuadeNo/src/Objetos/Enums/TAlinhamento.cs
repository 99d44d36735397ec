/*
 * Text alignment options; DIREITA is 0, which makes it the enum's default value.
 */
namespace QuadeNo.Objetos.Enums {
    public enum TAlinhamento {
        DIREITA,
        ESQUERDA,
        CENTRALIZADO
    }
}
