using Atualizador.Utils;
using Newtonsoft.Json;
using System;

namespace Atualizador.Objetos
{
    /// <summary>
    /// Entidade que realiza o mapeamento da licença de uso para um pdv
    /// </summary>
    public class Licenca
    {
        /// <summary>
        /// Versão atual da implementação da licença para importadora
        /// </summary>
        private const int VERSAO_LICENCA = 4;

        #region Propriedades
        /// <summary>
        /// Contrutor
        /// </summary>
        public Licenca()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="empresa">Empresa que faz parte da licença</param>
        /// <param name="pdv">Qual pdv será aplicado a licença</param>
        /// <param name="tipoSolucao">Qual a solução utilizada para tipo de usuario</param>
        /// <param name="numeroConcentrador">Número do PDV concentrador para restaurante</param>
        public Licenca(Empresa empresa, Pdv pdv, TSolucao tipoSolucao, int numeroConcentrador)
        {
            this.empresa = empresa;
            this.pdv = pdv;
            this.numeroPdvConcentrador = numeroConcentrador;

            numeroSerie = Funcoes.GetNumeroSerieFormatado(pdv.id, empresa.cnpj);
            versaoApp = Funcoes.ObterVersaoAtualizador();
            convenio = GetConvenio(tipoSolucao);

            ValidarEquipamento(tipoSolucao);
        }

        /// <summary>
        /// Validar o Equipamento para criação da licença
        /// </summary>
        /// <param name="tipoSolucao">Solução utilizada: SAT ou NFCE</param>
        private void ValidarEquipamento(TSolucao tipoSolucao)
        {
            if (TSolucao.SAT.Equals(tipoSolucao))
            {
                return;
            }

            pdv.equipamento = new Equipamento();

            pdv.equipamento.fabricante = TSat.EVLEVIA.ToString();
            pdv.equipamento.modelo = "SERVICE";
        }

        /// <summary>
        /// Empresa vinculada a licença
        /// </summary>
        public Empresa empresa { get; set; }

        /// <summary>
        /// Pdv vinculado a licença
        /// </summary>
        public Pdv pdv { get; set; }

        /// <summary>
        /// Número de série do terminal
        /// </summary>
        public string numeroSerie { get; set; }

        /// <summary>
        /// Data de expiração da licença
        /// </summary>
        public DateTime expiracao { get; set; }

        /// <summary>
        /// Módulos que estão habilitados para uma empresa
        /// </summary>
        public Modulos modulos { get; set; }

        /// <summary>
        /// Tipo de quadator utilizado
        /// </summary>
        public string convenio { get; set; }

        /// <summary>
        /// Versão atual do aplicativo
        /// </summary>
        public string versaoApp { get; set; }

        /// <summary>
        /// Versão atual do layout
        /// </summary>
        public string versaoLayout { get; set; }

        /// <summary>
        /// Versão atual do aplicativo
        /// </summary>
        public int versaoLicenca
        {
            get
            {
                return VERSAO_LICENCA;
            }
        }

        /// <summary>
        /// Número do pdv concentrador
        /// </summary>
        public int numeroPdvConcentrador { get; set; }
        #endregion

        #region Métodos Privados
        /// <summary>
        /// Retorna o tipo de convenio utilizado
        /// </summary>
        /// <param name="tipoSolucao">Tipo de solução utilizada do QUADATOR</param>
        /// <returns>string</returns>
        private string GetConvenio(TSolucao tipoSolucao)
        {
            switch (tipoSolucao)
            {
                case TSolucao.NFCE: return "C";
                case TSolucao.NFE: return "N";
                default: return "S";
            }
        }
        #endregion
    }
}
