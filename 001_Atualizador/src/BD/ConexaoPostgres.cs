/*
 * Wraps one NpgsqlConnection to the local PostgreSQL database for the factory's Manager slot, and
 * keeps the user, password, port and install folder for backups. Abrir does nothing when the
 * connection is already open. Executar stores its reader so that Fechar can close it, and Salvar
 * just goes through Executar. GerarBackup runs pg_dump from the install folder's bin directory.
 */
using FirebirdSql.Data.FirebirdClient;
using Npgsql;
using System;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;
using Atualizador.Excecoes;
using System.Diagnostics;

namespace Atualizador.BD
{
    public class ConexaoPostgres : IConexao
    {
        private NpgsqlConnection conexao;
        private NpgsqlDataReader reader;
        private string caminhoInstalacao;
        private string usuario;
        private string senha;
        private int porta;

        public ConexaoPostgres(string usuario, string senha, int porta, string caminhoInstalacao)
        {
            this.usuario = usuario;
            this.senha = senha;
            this.porta = porta;
            this.caminhoInstalacao = caminhoInstalacao;
            conexao = new NpgsqlConnection(ConexaoFactory.GetStringConexaoPostgres(usuario, senha, porta));
        }

        public void Abrir()
        {
            try
            {
                // Skipping Open on an open connection lets code call Abrir again on the shared
                // connection without Npgsql throwing InvalidOperationException.
                if (!ConnectionState.Open.Equals(conexao.State))
                {
                    conexao.Open();
                }
            }
            catch (NpgsqlException e)
            {
                // Only PostgresException carries a SqlState; for any other NpgsqlException the
                // null-conditional gives null, so control moves on to the port check and then to
                // the rethrow.
                if (Utils.Constantes.COD_EX_USUARIO_SENHA_INVALIDOS_POSTGRES.Equals((e as PostgresException)?.SqlState))
                {
                    throw new AutenticacaoException(Utils.Mensagem.MSG_ERRO_DADOS_INVALIDOS_BD);
                }
                else if (Utils.Constantes.COD_EX_PORTA_INVALIDA.Equals(e.ErrorCode))
                {
                    throw new AutenticacaoException("Porta para conexão inválida!");
                }
                else
                {
                    throw e;
                }
            }
        }

        public DbDataReader Executar(string query, object parametro = null)
        {
            NpgsqlCommand command = new NpgsqlCommand(query);
            command.Connection = conexao;
            command.CommandText = query;
            // 200 seconds replaces the 60-second CommandTimeout from the connection string.
            command.CommandTimeout = 200;
            reader = command.ExecuteReader();

            return reader;
        }

        public void Fechar()
        {
            if ((reader != null) && (!reader.IsClosed))
            {
                reader.Close();
            }

            conexao.Close();
        }

        public void Salvar(string query)
        {
            // The statement runs through ExecuteReader and its reader stays open until Fechar.
            // Npgsql allows one open reader per connection, so Fechar must come before the next
            // command.
            Executar(query);
        }

        public void GerarBackup()
        {
            try
            {
                string diretorio = Utils.Funcoes.ObterDiretorioBackup(true);
                Utils.Funcoes.CriarDiretorio(diretorio);
                // pg_dump reads its password from PGPASSWORD and so runs without a prompt; the
                // variable is set on this process, and the child process inherits it.
                Environment.SetEnvironmentVariable("PGPASSWORD", senha);

                string arquivoBackup = string.Format(@"{0}MANAGER.backup", diretorio);
                // Double quotes are removed because the user name is wrapped in quotes on the
                // command line.
                string usuarioArgumento = (usuario ?? "").Replace("\"", "");
                // -b adds large objects, -v is verbose, -Z3 sets compression level 3, -Fc picks
                // the custom format, and -f names the output; host, user, port and database name
                // follow.
                string argumentosBackup = string.Format(@"-bv -Z3 -f ""{0}"" -Fc -h {1} -U ""{2}"" -p {3} BDEvleVia", arquivoBackup, Utils.Constantes.IP_LOCAL, usuarioArgumento, porta);

                Process processoBackup = new Process()
                {
                    StartInfo =
                    {
                        FileName = string.Format(@"{0}\bin\pg_dump.exe", caminhoInstalacao),
                        WindowStyle = ProcessWindowStyle.Hidden,
                        Arguments = argumentosBackup
                    }
                };

                processoBackup.Start();
                processoBackup.WaitForExit();
                // A non-zero exit code becomes an exception, which the catch below wraps with the
                // Manager backup message.
                if (processoBackup.ExitCode != 0)
                {
                    throw new Exception(string.Format("pg_dump terminou com o código {0}", processoBackup.ExitCode));
                }
                processoBackup.Close();
            }
            catch(Exception e)
            {
                throw new Exception(string.Format("{0}. Erro: {1}", Utils.Mensagem.MSG_ERRO_BACKUP_MANAGER, e.Message));
            }
        }
    }
}
