/*
 * Exception type that carries only a message, for validation failures.
 */
using System;

namespace QuadeNo.Excecoes {
	
	public class ValidacaoException : Exception {

        public ValidacaoException(string mensagem) : base(mensagem) {
		}
    }
}
