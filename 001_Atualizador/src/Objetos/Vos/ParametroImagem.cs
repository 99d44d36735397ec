namespace Atualizador.Objetos.Vos
{
    /// <summary>
    /// Entidade que realiza o mapeamento da entidade no envio das imagens dde pagamento em NFCE
    /// </summary>
    public class ParametroImagem
    {
        #region Construtores
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="nome">nome da imagem</param>
        /// <param name="imagem">path da imagem</param>
        public ParametroImagem(string nome, byte[] imagem)
        {
            this.nome = nome;
            this.imagem = imagem;
        }
        #endregion

        #region Propriedades
        /// <summary>
        /// Nome do arquivo enviado
        /// </summary>
        public string nome { get; set; }

        /// <summary>
        /// Imagem em formato de bytes
        /// </summary>
        public byte[] imagem { get; set; }
        #endregion
    }
}
