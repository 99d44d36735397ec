using Atualizador.Objetos.Enums;

namespace Atualizador.Objetos
{
    /// <summary>
    /// Entidade que trata os retornos referentes as ações das classes do AutoSemPapel
    /// </summary>
    public class Retorno
    {
        /// <summary>
        /// Código de retorno da chamada: 1 indica normal, -1 alerta de erro informe de erro grave.
        /// </summary>
        public int codigo;
        /// <summary>
        /// Descrição do retorno
        /// </summary>
        public string mensagem;
        /// <summary>
        /// Valor referente ao retorno, por exemplo: {"valor": "30.2"}. Pode ser qualquer outro tipo de Json
        /// </summary>
        public string valor;

        /// <summary>
        /// Construtor do objeto
        /// </summary>
        public Retorno(int codigo) => this.codigo = codigo;

        /// <summary>
        /// Função que atualiza os atributos da classe retorno para contornar o problema de objetos ilegíveis
        /// </summary>
        /// <param name="codigo">Código do retorno da chamada, pode ser 1, que significa sucesso ou -1, que significa falha</param>
        /// <param name="mensagem">Mensagem de retorno que será exibido ao front</param>
        /// <param name="valor">Parâmetro de retorno da função que será tratado no backfront do back</param>
        public void AtualizaRetorno(int codigo, string mensagem, string valor = "")
        {
            this.codigo = codigo;
            this.mensagem = mensagem;
            this.valor = valor;
        }

        /// <summary>
        /// Método que verifica através do inteiro que se a ação foi executada com sucesso
        /// </summary>
        /// <returns>Retorna true caso a chamada tenha sido realizada com sucesso</returns>
        public bool ValidarSucessoRetorno()
        {
            return codigo == Utils.Constantes.COD_SUCESSO;
        }
    }
}
