namespace QuadeNo.Objetos.Enums {
    public enum TViaImpressao {
        TODOS,
        CONSUMIDOR,
        ESTABELECIMENTO
    }
}
