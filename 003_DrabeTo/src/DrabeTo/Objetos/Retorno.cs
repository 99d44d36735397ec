using DrabeTo.Utils;

namespace DrabeTo.Objetos
{
    public class Retorno
    {
        public int codigo { get; set; }
        public string mensagem { get; set; }

        public Retorno()
        {
            codigo = Constantes.COD_SUCESSO;
            mensagem = string.Empty;
        }

        /// <summary>
        /// Realiza a atualizacao dos dados de retorno do resultado do retorno da impressão 
        /// </summary>
        /// <param name="codigo"></param>
        /// <param name="mensagem"></param>
        public void Atualizar(int codigo, string mensagem)
        {
            this.codigo = codigo;
            this.mensagem = mensagem;
        }

        /// <summary>
        /// Realiza a validação de sucesso na execução do método de impressão
        /// </summary>
        /// <returns></returns>
        public bool ValidarSucessoRetorno()
        {
            return ValidarSucessoRetorno(Constantes.COD_SUCESSO);
        }
        public bool ValidarSucessoRetorno(int codigoEsperado)
        {
            return codigoEsperado.Equals(codigo);
        }

    }
}
