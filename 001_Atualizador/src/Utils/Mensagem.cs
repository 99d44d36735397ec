/*
 * User-facing texts kept as compile-time constants: MSG_ERRO_ for failures shown or put into
 * exceptions, and MSG_SUCC_ for success notices. Because they are const, each assembly that uses
 * them copies the values in at compile time.
 */
namespace Atualizador.Utils
{
    public static class Mensagem
    {
        /// <summary>
        /// ConexaoPostgres.GerarBackup puts this text before ". Erro:" and the inner failure
        /// message.
        /// </summary>
        public const string MSG_ERRO_BACKUP_MANAGER = "Não foi possível realizar o backup do banco do Manager";
        public const string MSG_ERRO_MOVER_ARQUIVOS_IDMANAGER = "Não foi possível atualizar os arquivos do IDManager";
        public const string MSG_ERRO_MOVER_ARQUIVOS_DRABETO = "Não foi possível atualizar os arquivos do DrabeTo";
        /// <summary>
        /// Both connection wrappers use this when the server rejects the credentials.
        /// </summary>
        public const string MSG_ERRO_DADOS_INVALIDOS_BD = "Dados para conexão inválidos!";
        /// <summary>
        /// ConexaoFirebird.Abrir throws this when the Firebird error code marks an invalid database
        /// path.
        /// </summary>
        public const string MSG_ERRO_CAMINHO_INVALIDO_BD_QUADATOR = "Caminho do banco de dados do QUADATOR inválido!";
        public const string MSG_ERRO_USUARIO_NAO_INFORMADO = "Usuário não informado!";
        public const string MSG_ERRO_SENHA_NAO_INFORMADA = "Senha não informada!";
        public const string MSG_ERRO_DIRETORIO_NAO_INFORMADO = "Diretório não informado!";
        public const string MSG_ERRO_PORTA_NAO_INFORMADA = "Porta não informada!";
        public const string MSG_ERRO_NENHUM_MODULO_SELECIONADO = "Senhuma aplicação selecionada para atualização!";
        /// <summary>
        /// ParametroService.ValidarConvenioECF throws this when the ECF flag is set.
        /// </summary>
        public const string MSG_ERRO_CONVENIO_ECF = "Atualização não permitida. O sistema QuadaTor instalado é PAF-ECF.";
        public const string MSG_ERRO_EMPRESA_SEM_PDV = "Empresa não possui PDV(s) cadastrado(s)!";
        public const string MSG_ERRO_VERSAO_BD_DIFERE_APP = "A versão do banco do Quadator difere da aplicação!";
        public const string MSG_ERRO_DIRETORIO_INSTALACAO_INVALIDO = "Diretório inválido para instalação dos aplicativos!";
        public const string MSG_SUCC_BACKUP_REALIZADO = "Backup realizado com sucesso.";
        public const string MSG_SUCC_ARQUIVOS_MOVIDOS = "Os arquivos de impressão e web service do manager foram movidos com sucesso.";
        public const string MSG_SUCC_IDMANAGER_MOVIDO = "IDManager atualizado com sucesso.";
        public const string MSG_SUCC_DRABETO_MOVIDO = "DrabeTo atualizado com sucesso.";
        public const string MSG_SUCC_LICENCA_ATUALIZADA = "Licenças atualizadas com sucesso.";
        public const string MSG_SUCC_CONEXAO_REALIZADA = "Conexão realizada com sucesso.";
    }
}
