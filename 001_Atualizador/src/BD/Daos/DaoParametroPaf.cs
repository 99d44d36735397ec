/*
 * Reads one parameter from the Firebird table EN0600 by reading its value column as bytes, and
 * returns the first line of text.
 */
using System.Text;
using Atualizador.Objetos;
using Atualizador.Excecoes;
using System.Data.Common;
using System.IO;
using System.Data;

namespace Atualizador.BD.Daos
{
    public class DaoParametroPaf
    {
        public Parametro Obter(int id)
        {
            ConexaoFactory.GetConexaoPaf().Abrir();
            Parametro parametro = new Parametro();

            string sql = string.Format("SELECT A0600_02 FROM EN0600 WHERE A0600_01 = {0}", id);
            var reader = ConexaoFactory.GetConexaoPaf().Executar(sql);

            if (!reader.Read())
            {
                ConexaoFactory.GetConexaoPaf().Fechar();
                throw new InexistenteException("Registro não encontrado");
            }

            // GetBytes with a null buffer returns the field's total length, which sizes the array
            // before the second call copies the bytes.
            byte[] valueAsBytes = new byte[reader.GetBytes(0, 0, null, 0, int.MaxValue)];
            reader.GetBytes(0, 0, valueAsBytes, 0, valueAsBytes.Length);
            StreamReader streamReader = new StreamReader(new MemoryStream(valueAsBytes));

            parametro.id = id;
            // Only the first line is kept, decoded by StreamReader's default UTF-8 handling.
            parametro.valor = streamReader.ReadLine();

            ConexaoFactory.GetConexaoPaf().Fechar();
            return parametro;
        }
    }
}
