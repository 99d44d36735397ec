/*
 * Wraps one FbConnection to a local Firebird database, built for the factory's Paf slot. Callers
 * open it, run a query through Executar or Salvar, then call Fechar, which closes the last reader
 * and the connection. The reader field keeps only the most recent result, so each Executar
 * replaces what Fechar will close. Two known Firebird open errors become AutenticacaoException,
 * and GerarBackup writes a .fbk file through the Firebird services API using the stored connection
 * string.
 */
using System.Data;
using System;
using FirebirdSql.Data.FirebirdClient;
using Atualizador.Excecoes;
using FirebirdSql.Data.Isql;
using FirebirdSql.Data.Services;
using System.Data.Common;
using Atualizador.Utils;
using Atualizador.Objetos.Vos;

namespace Atualizador.BD
{
    public class ConexaoFirebird : IConexao
    {
        private FbConnection conexao;
        private FbDataReader reader;
        private string conexaoString;
        private string caminhoBanco;


        public ConexaoFirebird(string conexaoString, string caminhoBanco)
        {            
            this.conexaoString = conexaoString;
            this.caminhoBanco = caminhoBanco;
            conexao = new FbConnection(conexaoString);
        }

        public void Abrir()
        {
            try
            {
                conexao.Open();
            }
            catch (FbException e)
            {
                // FbException.ErrorCode is compared with constants for bad credentials and for a
                // bad database path; any other code is rethrown.
                if (Constantes.COD_EX_USUARIO_SENHA_INVALIDOS_FIREBIRD.Equals(e.ErrorCode))
                {
                    throw new AutenticacaoException(Mensagem.MSG_ERRO_DADOS_INVALIDOS_BD);
                }
                else if (Constantes.COD_EX_CAMINHO_BANCO_INVALIDO_FIREBIRD.Equals(e.ErrorCode))
                {
                    throw new AutenticacaoException(Mensagem.MSG_ERRO_CAMINHO_INVALIDO_BD_QUADATOR);
                }
                else
                {
                    throw e;
                }
            }
        }

        public DbDataReader Executar(string query, object parametro = null)
        {           
            FbCommand command = new FbCommand(query);
            command.Connection = conexao;

            if (parametro != null)
            {        
                // A non-null parametro must be a ParametroImagem, or the cast throws
                // InvalidCastException; its bytes are bound under the parameter's own name.
                ParametroImagem parametroImagem = (ParametroImagem)parametro;
                command.Parameters.Add(parametroImagem.nome, SqlDbType.Image).Value = parametroImagem.imagem;
            }

            command.CommandText = query;

            // Text containing EXECUTE BLOCK is split into statements and run as a batch, so no new
            // reader is made and the reader field from an earlier call is returned.
            if (query.Contains("EXECUTE BLOCK"))
            {
                FbScript script = new FbScript(query);
                script.Parse();

                FbBatchExecution fbBatchExecution = new FbBatchExecution(conexao);

                foreach (FbStatement statement in script.Results)
                {
                    fbBatchExecution.Statements.Add(statement);
                }

                fbBatchExecution.Execute(true);
            }
            else
            {
                reader = command.ExecuteReader();
            }
            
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
            FbCommand command = new FbCommand(query);
            command.Connection = conexao;
            command.CommandText = query;
            command.ExecuteNonQuery();
        }

        public void GerarBackup()
        {
            try
            {
                string diretorio = Funcoes.ObterDiretorioBackup(false);
                Funcoes.CriarDiretorio(diretorio);

                FbBackup backup = new FbBackup();
                backup.ConnectionString = conexaoString;
                // The backup file sits inside the backup directory, and backslashes are swapped
                // for the platform separator so the path uses the local form.
                backup.BackupFiles.Add(new FbBackupFile(string.Format(@"{0}QUADATOR.fbk", diretorio).Replace('\\', System.IO.Path.DirectorySeparatorChar), null));
                backup.Verbose = true;
                backup.Options = FbBackupFlags.IgnoreLimbo;
                backup.Execute();
            }
            catch (Exception e)
            {
                // Any failure, including creating the directory, is rethrown as a plain Exception
                // that keeps only the inner message.
                throw new Exception(string.Format("Não foi possível realizar o backup do banco do Quadator. Erro: {0}", e.Message));
            }
        }

        public string GetCaminhoQuadator()
        {
            // Takes the folder that Funcoes.ObterDiretorio gives for the database file and removes
            // every "\BD"; for example, "C:\App\BD" becomes "C:\App".
            return Funcoes.ObterDiretorio(caminhoBanco).Replace(@"\BD", "");
        }       
    }
}
