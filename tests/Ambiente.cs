/*
 * Setup helpers for the tests. The static constructor runs stubs/windows/preparar.sh once, before
 * any member is first used. It also puts stubs/windows/bin ahead of PATH, so programs started
 * later by the tests or by the code under test are looked up there first. CriarBancoManager drops
 * and rebuilds BDEvleVia from the shipped script plus the given SQL. CriarBancoQuadator creates a
 * Firebird file, runs its script, then runs extra statements. The Consultar methods open a fresh,
 * unpooled connection per call and return one scalar.
 */
using System;
using System.Diagnostics;
using System.IO;
using FirebirdSql.Data.FirebirdClient;
using FirebirdSql.Data.Isql;
using Npgsql;

namespace Testes
{
    /// <summary>
    /// The servers that .ci/servicos.sh starts, and databases built from the shipped schema scripts.
    /// </summary>
    public static class Ambiente
    {
        /// <summary>
        /// Goes three levels up from the build output folder: a BaseDirectory of
        /// /repo/tests/bin/Debug/ gives /repo, from which the scripts and stubs folders are found.
        /// </summary>
        public static readonly string Raiz = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", ".."));
        public const string SenhaPostgres = "postgres";
        public const string SenhaFirebird = "masterkey";

        /// <summary>
        /// Runs once per process, before the first use of any member, so every helper and test
        /// already sees the prepared tools; prepending with ':' uses the Unix PATH separator.
        /// </summary>
        static Ambiente()
        {
            string ferramentas = Path.Combine(Raiz, "stubs", "windows");
            Executar("sh", Path.Combine(ferramentas, "preparar.sh"));
            Environment.SetEnvironmentVariable("PATH", Path.Combine(ferramentas, "bin") + ":" + Environment.GetEnvironmentVariable("PATH"));
        }

        /// <summary>
        /// Reads all standard output before WaitForExit, so a child that fills the pipe cannot
        /// block waiting for a reader; standard error is not redirected and the exit code is not
        /// checked.
        /// </summary>
        public static string Executar(string programa, string argumentos)
        {
            var info = new ProcessStartInfo(programa, argumentos) { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process processo = Process.Start(info))
            {
                string saida = processo.StandardOutput.ReadToEnd();
                processo.WaitForExit();
                return saida;
            }
        }

        /// <summary>A new folder that the Firebird server (another user) can write in.</summary>
        public static string CriarPasta()
        {
            // Something like "testes-" plus the first 8 of the 32 hex digits of a GUID in "N"
            // format, e.g. testes-1a2b3c4d.
            string pasta = Path.Combine(Path.GetTempPath(), "testes-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(pasta);
            Executar("chmod", "777 " + pasta);
            return pasta;
        }

        /// <summary>BDEvleVia from its schema script, with one company, the given PDVs and the given SQL.</summary>
        public static void CriarBancoManager(string dados)
        {
            // Connects to the postgres database, because a database cannot be dropped by a session
            // attached to it; FORCE ends other sessions that would otherwise block the drop.
            using (var conexao = new NpgsqlConnection(StringPostgres("postgres")))
            {
                conexao.Open();
                new NpgsqlCommand("DROP DATABASE IF EXISTS \"BDEvleVia\" WITH (FORCE)", conexao).ExecuteNonQuery();
                new NpgsqlCommand("CREATE DATABASE \"BDEvleVia\"", conexao).ExecuteNonQuery();
            }

            using (var conexao = new NpgsqlConnection(StringPostgres("BDEvleVia")))
            {
                conexao.Open();
                // The whole schema script goes as one command text, which Npgsql sends as several
                // statements.
                new NpgsqlCommand(File.ReadAllText(Path.Combine(Raiz, "001_Atualizador", "banco", "BDEvleVia.sql")), conexao).ExecuteNonQuery();
                new NpgsqlCommand(dados, conexao).ExecuteNonQuery();
            }

            // Clears whatever connection pools Npgsql holds in this process, so none keeps a
            // session on the rebuilt database.
            NpgsqlConnection.ClearAllPools();
        }

        private static string StringPostgres(string banco)
        {
            // Pooling=false makes each disposed connection really close, so a later DROP DATABASE
            // meets no idle session left by these helpers.
            return "Host=127.0.0.1;Username=postgres;Password=" + SenhaPostgres + ";Database=" + banco + ";Pooling=false";
        }

        /// <summary>
        /// ExecuteScalar gives the first column of the first row; a SQL NULL comes back as
        /// DBNull.Value, which the tests compare against.
        /// </summary>
        public static object ConsultarManager(string sql)
        {
            using (var conexao = new NpgsqlConnection(StringPostgres("BDEvleVia")))
            {
                conexao.Open();
                return new NpgsqlCommand(sql, conexao).ExecuteScalar();
            }
        }

        public static string StringFirebird(string banco)
        {
            // The database is a file path on the local server, e.g.
            // /tmp/testes-1a2b3c4d/QUADATOR.FDB.
            return string.Format("User=SYSDBA;Password={0};Database={1};DataSource=127.0.0.1;Pooling=false", SenhaFirebird, banco);
        }

        /// <summary>QUADATOR.FDB in the folder, from its schema script, then the given statements.</summary>
        public static string CriarBancoQuadator(string pasta, params string[] comandos)
        {
            string banco = Path.Combine(pasta, "QUADATOR.FDB");
            // overwrite: true replaces a file left by an earlier call in the same folder.
            FbConnection.CreateDatabase(StringFirebird(banco), overwrite: true);
            using (var conexao = new FbConnection(StringFirebird(banco)))
            {
                conexao.Open();
                // Parse splits the script into separate statements and the batch runs them in
                // order; only afterwards are the extra statements run, one command each, so they
                // can rely on the schema.
                var script = new FbScript(File.ReadAllText(Path.Combine(Raiz, "001_Atualizador", "banco", "QUADATOR.sql")));
                script.Parse();
                var lote = new FbBatchExecution(conexao);
                lote.AppendSqlStatements(script);
                lote.Execute();
                foreach (string comando in comandos)
                    new FbCommand(comando, conexao).ExecuteNonQuery();
            }
            return banco;
        }

        public static object ConsultarQuadator(string banco, string sql)
        {
            using (var conexao = new FbConnection(StringFirebird(banco)))
            {
                conexao.Open();
                return new FbCommand(sql, conexao).ExecuteScalar();
            }
        }
    }
}
