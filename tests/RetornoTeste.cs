/*
 * Checks Retorno's success rule and how Licenca chooses the equipment and serial number for each
 * solution type.
 */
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

        [Fact]
        public void LicencaForaDoSatUsaOEquipamentoDeServico()
        {
            var empresa = new Empresa { cnpj = "11222333000181" };
            var pdv = new Pdv { id = 3, equipamento = new Equipamento { fabricante = "BEMATECH", modelo = "SAT GO" } };

            // A SAT licence keeps the PDV's own equipment.
            Assert.Equal("BEMATECH", new Licenca(empresa, pdv, TSolucao.SAT, 0).pdv.equipamento.fabricante);

            Licenca licenca = new Licenca(empresa, pdv, TSolucao.NFCE, 0);
            Assert.Equal("EVLEVIA", licenca.pdv.equipamento.fabricante);
            Assert.Equal("SERVICE", licenca.pdv.equipamento.modelo);
            // The expected serial reads as ID, then the pdv id 3 as 0003, then the company CNPJ.
            Assert.Equal("ID000311222333000181", licenca.numeroSerie);
        }
    }
}
