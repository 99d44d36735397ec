/*
 * Result object returned, as JSON, by every print entry point: a status code, a message and an
 * optional value.
 */
using QuadeNo.Utils;
using System;

namespace QuadeNo.Objetos
{
    public class Retorno
    {
        public int codigo { get; set; }
        public string mensagem { get; set; }
        public string valor { get; set; }
        public Retorno() 
        {
            // A new instance means success with empty text, so only failures have to be marked.
            codigo = Constantes.COD_SUCESSO;
            mensagem = String.Empty;
            valor = String.Empty;
        }

        /// <summary>
        /// Overwrites all three fields together; omitting valor resets it to an empty string.
        /// </summary>
        public void Atualizar(int codigo, string mensagem, string valor = "")
        {
            this.codigo = codigo;
            this.mensagem = mensagem;
            this.valor = valor;
        }

        public void AtualizarExcecao(Exception ex)
        {
            // Uses the inner exception's message when there is one, and clears any value set
            // earlier.
            codigo = Constantes.COD_EXCECAO;
            mensagem = Funcoes.GetDetalhamentoException(ex);
            valor = String.Empty;
        }
    }
}
