using Atualizador.Objetos.Enums;

namespace Atualizador.Objetos
{
    /// <summary>
    /// Entidade que realiza o mapeamento da tabela PARAMETRO
    /// </summary>
    public class Parametro
    {
        #region Propriedades

        /// <summary>
        /// Id do parâmetro
        /// </summary>
        public int id { get; set; }

        /// <summary>
        /// Valor do parâmetro
        /// </summary>
        public string valor { get; set; }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public Parametro()
        {

        }

        /// <summary>
        /// Método construtor da classe parametro, usado para atribuição da mesma
        /// </summary>
        /// <param name="id">Id que indica o parametro para buscar o valor</param>
        /// <param name="valor">Valor que retornar a partir da busca da classe</param>
        public Parametro(int id, string valor = "")
        {
            this.id = id;
            this.valor = valor;
        }

        /// <summary>
        /// Retornar o valor como inteiro
        /// </summary>
        /// <param name="valorDefault">Valor default para o erro em caso de não ser convertido</param>
        public int GetValorInteiro(int valorDefault = 0)
        {
            return int.TryParse(valor, out int retorno) ? retorno : valorDefault;
        }

        /// <summary>
        /// Pega o valor booleando
        /// </summary>
        /// <param name="valorComparacao">Valor para comparar SIM ou NAO</param>
        /// <returns>Valor encontrado ou false</returns>
        public bool GetValorBooleano(string valorComparacao = "S")
        {
            return valorComparacao.Equals(valor);
        }
    }
}
