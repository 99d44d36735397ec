using Atualizador.Objetos;
using Atualizador.Objetos.Enums;
using Atualizador.Utils;
using Newtonsoft.Json;
using System;

namespace Atualizador.Objetos.Retornos
{
    /// <summary>
    /// Retorno de licença realizado para uso do PDV
    /// </summary>
    public class RetornoLicenca
    {
        #region Propriedades
        /// <summary>
        /// Id da licença
        /// </summary>
        public int id { get; set; }
        
        /// <summary>
        /// Mensagem de retorno
        /// </summary>
        public string mensagem { get; set; }

        /// <summary>
        ///  Detalhamento do erro
        /// </summary>
        public string detalhamento { get; set; }

        /// <summary>
        /// Licenca criptografada
        /// </summary>
        public string licenca { get; set; }
        #endregion
        #region Métodos

        /// <summary>
        /// Converte uma string Geztada no Json de Licença do Pdv
        /// </summary>
        /// <returns>Instancia do objeto Licenca</returns>
        public Licenca GetLicenca() {
            try
            {
                return JsonConvert.DeserializeObject<Licenca>(Criptografia.Descriptografar(this.licenca));
            }catch(Exception)
            {
                return new Licenca();
            }
        }

        /// <summary>
        /// Validar Aplicaçao
        /// </summary>
        /// <returns>Retorno atualicação licença</returns>
        public bool ValidarAtualizacao()
        {
            return 1.Equals(id);
        }
        #endregion
    }
}
