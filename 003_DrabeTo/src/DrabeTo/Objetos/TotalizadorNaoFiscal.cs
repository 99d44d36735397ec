/*
 * A non-fiscal totalizer with numeric id and description, written as "id;descricao".
 */
namespace DrabeTo.Objetos
{
    public class TotalizadorNaoFiscal
    {
        public int id { get; set; }
        public string descricao { get; set; }

        public TotalizadorNaoFiscal()
        {

        }

        /// <summary>
        /// id stays 0 here, so ToString gives "0;descricao".
        /// </summary>
        public TotalizadorNaoFiscal(string descricao)
        {
            this.descricao = descricao;
        }

        public override string ToString()
        {
            return id.ToString() + ";" + descricao;
        }
    }
}
