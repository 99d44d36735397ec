using Atualizador.Objetos.Enums;

namespace Atualizador.Objetos.Vos
{
    /// <summary>
    /// Entidade que realiza o mapeamento do convenio
    /// </summary>
    public class ConvenioVO
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ConvenioVO()
        {

        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="convenio">Convenio que será utilizado</param>
        /// <param name="versao">Versão do convenio que será utilizado</param>
        public ConvenioVO(TConvenio convenio, string versao)
        {
            this.convenio = convenio;
            this.versao = versao;
        }

        /// <summary>
        /// Mapeamento do convenio
        /// </summary>
        public TConvenio convenio { get; set; }

        /// <summary>
        /// Versão do convenio
        /// </summary>
        public string versao { get; set; }
    }
}
