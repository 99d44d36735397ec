/*
 * Tax rate whose equality and hash use only id, so two rates with the same id match whatever their
 * valor.
 */
using System;

namespace DradaRen.Objetos
{
    public class Aliquota
    {
        public virtual int id { get; set; }
        public virtual decimal valor { get; set; }
        public virtual bool servico { get; set; }

        public override string ToString()
        {
            // id 3, valor 7.00 and servico true give "3;7.00;1", with the decimal separator
            // following the current culture.
            return String.Format("{0};{1};{2}", this.id, this.valor, this.servico ? 1 : 0);
        }


        public override bool Equals(object obj)
        {
            Aliquota c = obj as Aliquota;

            if (c != null)
            {
                return c.id == id;
            }
            return false;
        }

        public override int GetHashCode()
        {
            return id.GetHashCode();
        }
    }
}
