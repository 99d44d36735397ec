namespace Atualizador.Objetos
{
    /// <summary>
    /// Entidade de mapeamento da tabela SerieDocumento
    /// </summary>
    public class SerieDocumento
    {
    }
}
