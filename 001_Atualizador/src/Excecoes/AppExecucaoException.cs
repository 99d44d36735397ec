/*
 * Exception types that carry only a message, so catch blocks can tell kinds of failure apart, such
 * as a missing row (InexistenteException) or bad connection data (AutenticacaoException).
 */
using System;


namespace Atualizador.Excecoes
{
    public class AppExecucaoException : Exception
    {
        public AppExecucaoException(string mensagem) : base(mensagem) { }
    }

    public class DiretorioException : Exception
    {
        public DiretorioException(string mensagem) : base(mensagem) { }
    }

    public class InexistenteException : Exception
    {
        public InexistenteException(string mensagem = "Registro não encontrado") : base(mensagem) { }
    }

    /// <summary>
    /// ValidacaoException is internal and visible only within this assembly.
    /// </summary>
    class ValidacaoException : Exception
    {
        public ValidacaoException(string mensagem) : base(mensagem) { }
    }

    public class AutenticacaoException : Exception
    {
        public AutenticacaoException(string mensagem) : base(mensagem) { }
    }
}
