/*
 * Reads and writes PARAMETRO rows (ID, VALOR) through the shared PostgreSQL connection, opening
 * and closing it around each call.
 */
using System;
using System.Text;
using Atualizador.Objetos;
using Atualizador.Excecoes;

namespace Atualizador.BD.Daos
{
    public class DaoParametroManager
    {
        public Parametro Obter(int id)
        {
            ConexaoFactory.GetConexaoManager().Abrir();
            StringBuilder query = new StringBuilder();
            Parametro parametro = new Parametro();

            query.AppendLine(string.Format("SELECT * FROM PARAMETRO WHERE ID = {0}", id));            
            var reader = ConexaoFactory.GetConexaoManager().Executar(query.ToString());

            // A missing id throws InexistenteException, which ParametroService.ObterVersao catches
            // in order to create the row.
            if (!reader.Read())
            {
                ConexaoFactory.GetConexaoManager().Fechar();
                throw new InexistenteException("Registro não encontrado");
            }

            parametro.id = Convert.ToInt32(reader["id"]);
            parametro.valor = reader["valor"].ToString();

            ConexaoFactory.GetConexaoManager().Fechar();
            return parametro;
        }

        public void Salvar(Parametro parametro, bool criar)
        {
            ConexaoFactory.GetConexaoManager().Abrir();
            StringBuilder query = new StringBuilder();
            // Single quotes are doubled so the value stays one SQL literal; for example, O'Brien
            // becomes O''Brien. Null is stored as an empty string.
            string valor = (parametro.valor ?? "").Replace("'", "''");

            // criar picks INSERT for a new id and UPDATE otherwise; an UPDATE on a missing id
            // changes no rows and does not throw.
            if (!criar)
            {
                query.AppendLine("UPDATE PARAMETRO ");
                query.AppendLine(string.Format("SET VALOR = '{0}' ", valor));
                query.AppendLine(string.Format("WHERE ID = {0}", parametro.id));
            }
            else
            {
                query.AppendLine("INSERT INTO PARAMETRO(ID, VALOR) VALUES (");
                query.AppendLine(string.Format("{0},", parametro.id));
                query.AppendLine(string.Format("'{0}')", valor));
            }
            
            ConexaoFactory.GetConexaoManager().Salvar(query.ToString());
            ConexaoFactory.GetConexaoManager().Fechar();
        }
    }
}
