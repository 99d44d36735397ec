/*
 * Exception that carries only a message; it adds nothing to the base Exception.
 */
namespace DrabeTo.Excecoes
{
    using System;

    public class ValidacaoException : Exception
    {
        public ValidacaoException(string mensagem)
            : base(mensagem) { }
    }
}
