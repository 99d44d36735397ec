namespace Atualizador.Objetos
{
    /// <summary>
    /// Entidade que armazena dados de conexão para o atualizador
    /// </summary>
    public class Conexao
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="porta">string - porta para conexão</param>
        /// <param name="usuario">string - usuário para conexão</param>
        /// <param name="senha">string - senha para conexão</param>
        /// <param name="diretorioInstalacao">string - diretório de instalação do banco de dados</param>
        /// <param name="bancoQuadator">string - diretório do banco de dados quadator</param>
        public Conexao(string porta, string usuario, string senha, string diretorioInstalacao, string bancoQuadator = "")
        {
            this.porta = porta;
            this.usuario = usuario;
            this.senha = senha;
            this.bancoQuadator = bancoQuadator;
            this.diretorioInstalacao = diretorioInstalacao;
        }

        /// <summary>
        /// Porta para conexão com o Banco de Dados
        /// </summary>
        public string porta { get; set; }

        /// <summary>
        /// Usuário de acesso ao Banco de Dados
        /// </summary>
        public string usuario { get; set; }

        /// <summary>
        /// Senha de acesso ao Banco de Dados
        /// </summary>
        public string senha { get; set; }

        /// <summary>
        /// Nome do arquivo do Banco de Dados do Quadator
        /// </summary>
        public string bancoQuadator { get; set; }

        /// <summary>
        /// Diretório de instalação da ferramenta Quadator
        /// </summary>
        public string diretorioInstalacao { get; set; }

        /// <summary>
        /// Endereço de IP ou de registro DNS da máquina que está rodando o servidor do Banco de Dados
        /// Por padrão será preenchido com “127.0.0.1”
        /// </summary>
        public string server = "127.0.0.1";

        /// <summary>
        /// String de conexão
        /// </summary>
        public string connection { get; set; }
    }
}
