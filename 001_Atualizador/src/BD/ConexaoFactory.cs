namespace Atualizador.BD
{
    public static class ConexaoFactory
    {
        static ConexaoPostgres conexaoManager;
        static ConexaoFirebird conexaoPaf;

        public static ConexaoPostgres GetConexaoManager()
        {
            return conexaoManager;
        }

        public static ConexaoFirebird GetConexaoPaf()
        {
            return conexaoPaf;
        }

        public static void CriarConexao(string usuario, string senha, int porta, string caminhoInstalacao)
        {
            conexaoManager = new ConexaoPostgres(usuario, senha, porta, caminhoInstalacao);
        }

        public static void CriarConexao(string usuario, string senha, string caminhoBanco)
        {
            string stringConexaoPaf = GetStringConexaoPaf(usuario, senha, caminhoBanco);
            conexaoPaf = new ConexaoFirebird(stringConexaoPaf, caminhoBanco);
        }

        public static string GetStringConexaoPostgres(string usuario, string senha, int porta)
        {
            // Sets both the open timeout and the default command timeout to 60 seconds;
            // ConexaoPostgres.Executar overrides the command timeout on each command it creates.
            return string.Format("Server=127.0.0.1;port={0};Database=BDEvleVia;User Id={1};Password={2}; Timeout=60; CommandTimeout=60;", porta, usuario, senha);
        }

        private static string GetStringConexaoPaf(string usuario, string senha, string caminhoBanco)
        {
            return string.Format("User={0}; Password={1}; Database={2}; DataSource=127.0.0.1;Dialect=3", usuario, senha, caminhoBanco);
        }
    }
}
