/*
 * Lists every PDV row from the PostgreSQL database with its equipment brand and model and its
 * invoice series, and writes a license string back to one PDV. Each method opens and closes the
 * shared connection.
 */
using Atualizador.BD;
using Atualizador.Objetos;
using Atualizador.Objetos.Enums;
using Atualizador.Utils;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Text;

namespace Atualizador.BD.Daos
{
    public class DaoPdv
    {
        public List<Pdv> Listar()
        {
            StringBuilder query = new StringBuilder();
            query.AppendLine("SELECT PDV.*,  ");
            query.AppendLine("       MARCA,  ");
            query.AppendLine("       MODELO, ");
            // COALESCE turns a missing series join into 0 for SERIE and for NUMERO.
            query.AppendLine("       COALESCE(SERIE, 0) SERIE, ");
            query.AppendLine("       COALESCE(NUMERO,0) NUMERO ");
            query.AppendLine("FROM PDV ");
            query.AppendLine("LEFT JOIN EQUIPAMENTO ON EQUIPAMENTO.ID = PDV.EQUIPAMENTO_ID ");
            query.AppendLine("LEFT JOIN SERIE_NOTA  ON SERIE_NOTA.ID  = PDV.SERIE_NOTA_ID  ");
            query.AppendLine("ORDER BY ID");

            ConexaoFactory.GetConexaoManager().Abrir();
            DbDataReader reader = ConexaoFactory.GetConexaoManager().Executar(query.ToString());

            List<Pdv> lista = new List<Pdv>();
            
            while (reader.Read())
            {
                // Each row becomes one Pdv in id order; an empty table gives an empty list.
                lista.Add(CarregarPdvReader(reader));
            }

            ConexaoFactory.GetConexaoManager().Fechar();
            return lista;
        }

        public void AtualizarDadosLicenca(int numeroPdv, string licenca)
        {
            // Quotes are doubled so the license stays one SQL literal, and null becomes an empty
            // string; numeroPdv is matched against PDV.ID.
            string query = string.Format("UPDATE PDV SET LICENCA = '{0}' WHERE ID = {1}", (licenca ?? "").Replace("'", "''"), numeroPdv);
            ConexaoFactory.GetConexaoManager().Abrir();            
            ConexaoFactory.GetConexaoManager().Salvar(query.ToString());
            ConexaoFactory.GetConexaoManager().Fechar();
        }

        private Pdv CarregarPdvReader(DbDataReader reader)
        {
            Pdv pdv = new Pdv();

            pdv.id = Convert.ToInt32(reader["id"]);

            // A null equipment id is not assigned, and brand and model are read below only when
            // equipamento.id ends up above zero.
            if (reader["equipamento_id"] != DBNull.Value)
            {
                pdv.equipamento.id = Convert.ToInt32(reader["equipamento_id"]);
            }
            
            // These columns are converted without a DBNull check, so a null in any of them throws
            // InvalidCastException.
            pdv.dataHoraInstalacao  = Convert.ToDateTime(reader["data_hora_instalacao"]);
            pdv.identificacaoAplicativo = reader["identificacao_aplicativo"].ToString();
            pdv.ccf = Convert.ToInt32(reader["ccf"]);
            pdv.cdc = Convert.ToInt32(reader["cdc"]);
            pdv.cer = Convert.ToInt32(reader["cer"]);
            pdv.cfc = Convert.ToInt32(reader["cfc"]);
            pdv.coo = Convert.ToInt32(reader["coo"]);
            pdv.cro = Convert.ToInt32(reader["cro"]);
            pdv.crz = Convert.ToInt32(reader["crz"]);
            pdv.gnf = Convert.ToInt32(reader["gnf"]);
            pdv.grg = Convert.ToInt32(reader["grg"]);
            pdv.gt  = Convert.ToDecimal(reader["gt"]);
            // The license text is stored exactly as read, in licencaCriptografada.
            pdv.licencaCriptografada = reader["licenca"].ToString();

            if (pdv.equipamento.id > 0)
            {
                pdv.equipamento.fabricante = reader["marca"].ToString();
                pdv.equipamento.modelo = reader["modelo"].ToString();
            }

            return pdv;
        }
    }
}
