/*
 * Reads the company row from the PostgreSQL database, joined with its city by IBGE code, and maps
 * it to an Empresa. The shared connection is opened here and closed on both the not-found path and
 * the success path.
 */
using Atualizador.BD;
using Atualizador.Excecoes;
using Atualizador.Objetos;
using Atualizador.Utils;
using System;
using System.Data.Common;
using System.Text;

namespace Atualizador.BD.Daos
{
    public class DaoEmpresa
    {
        public Empresa Obter()
        {
            StringBuilder query = new StringBuilder();
            query.AppendLine("SELECT EMPRESA.*, ");
            query.AppendLine("       CIDADE.NOME CIDADE, ");
            query.AppendLine("       CIDADE.UF   UF ");
            query.AppendLine("FROM EMPRESA ");
            // The LEFT JOIN keeps the company row when no city matches, and CIDADE and UF then
            // come back null.
            query.AppendLine("LEFT JOIN CIDADE ON CIDADE.CODIGO_IBGE = EMPRESA.CIDADE_CODIGO_IBGE ");
            // LIMIT 1 without ORDER BY takes whichever row the server returns first if there are
            // several.
            query.AppendLine("LIMIT 1");

            ConexaoFactory.GetConexaoManager().Abrir();
            DbDataReader reader = ConexaoFactory.GetConexaoManager().Executar(query.ToString());

            if (!reader.Read())
            {
                ConexaoFactory.GetConexaoManager().Fechar();
                // The connection is closed before throwing because the caller never receives this
                // reader.
                throw new InexistenteException("Empresa não cadastrada!");
            }

            Empresa empresa = CarregarEmpresaReader(reader);
            ConexaoFactory.GetConexaoManager().Fechar();

            return empresa;
        }

        private Empresa CarregarEmpresaReader(DbDataReader reader)
        {
            Empresa empresa = new Empresa();
            empresa.id = Convert.ToInt32(reader["id"]);
            empresa.cnpj = reader["cnpj"].ToString();
            empresa.razaoSocial = reader["razao_social"].ToString();
            empresa.inscricaoEstadual = reader["inscricao_estadual"].ToString();
            empresa.inscricaoMunicipal = reader["inscricao_municipal"].ToString();
            // Convert.ToBoolean and Convert.ToInt32 throw InvalidCastException on DBNull, so these
            // columns and the ones below must be non-null.
            empresa.utilizaDescontoIss = Convert.ToBoolean(reader["utiliza_desconto_iss"]);
            empresa.realizaTruncamento = Convert.ToBoolean(reader["realiza_truncamento"]);
            empresa.diretorioXml = reader["diretorio_xml"].ToString();
            empresa.nomeFantasia = reader["nome_fantasia"].ToString();
            empresa.endereco = reader["endereco"].ToString();
            empresa.numero = reader["numero"].ToString();
            empresa.complemento = reader["complemento"].ToString();
            empresa.bairro = reader["bairro"].ToString();
            empresa.telefone = reader["telefone"].ToString();
            empresa.cep = reader["cep"].ToString();

            // Only a non-null city code fills empresa.cidade; otherwise the cidade fields are left
            // as they are.
            if(reader["cidade_codigo_ibge"] != DBNull.Value)
            {
                empresa.cidade.codigoIbge = Convert.ToInt32(reader["cidade_codigo_ibge"]);
                empresa.cidade.nome = reader["cidade"].ToString();
                empresa.cidade.uf = reader["uf"].ToString();
            }

            empresa.numeroSessao = Convert.ToInt32(reader["numero_sessao"]);
            empresa.codigoRegimeTributario = Convert.ToInt32(reader["crt"]);

            return empresa;
        }
    }
}
