/*
 * Returns VERSAO_APP from the VENDA row with the highest ID, or throws InexistenteException after
 * closing the connection when the table is empty.
 */
using Atualizador.Excecoes;
using Atualizador.Utils;
using System.Data.Common;

namespace Atualizador.BD.Daos
{
    public class DaoVenda
    {
        public string ObterVersao()
        {            
            ConexaoFactory.GetConexaoManager().Abrir();

            DbDataReader reader = ConexaoFactory.GetConexaoManager().Executar("SELECT VERSAO_APP FROM VENDA ORDER BY ID DESC LIMIT 1");

            if (!reader.Read())
            {
                ConexaoFactory.GetConexaoManager().Fechar();
                throw new InexistenteException("Registro não encontrado");
            }

            // A null VERSAO_APP turns into an empty string through DBNull.ToString.
            string versao = reader["versao_app"].ToString();
            ConexaoFactory.GetConexaoManager().Fechar();

            return versao;
        }
    }
}
