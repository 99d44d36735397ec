using Atualizador.Objetos;
using Xunit;

namespace Testes
{
    public class RetornoTeste
    {
        [Fact]
        public void SucessoSoComCodigoUm()
        {
            Assert.True(new Retorno(1).ValidarSucessoRetorno());
            Assert.False(new Retorno(2).ValidarSucessoRetorno());
        }
    }
}
