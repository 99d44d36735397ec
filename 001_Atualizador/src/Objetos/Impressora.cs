namespace Atualizador.Objetos
{
    /// <summary>
    /// Entidade que realiza o mapeamento da tabela IMPRESSORA
    /// </summary>
    public class Impressora
    {
    }
}
