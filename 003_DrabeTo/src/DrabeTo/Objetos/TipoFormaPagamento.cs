/*
 * A payment type identified by id, shown as "id-descricao" and compared by id alone.
 */
using DrabeTo.Entidades;
using System;

namespace DrabeTo.Objetos
{
    public class TipoFormaPagamento
    {
        public virtual string id { get; set; }
        public virtual string descricao { get; set; }

        public TipoFormaPagamento()
        {
        }

        public TipoFormaPagamento(string id, string descricao)
        {
            this.id = id;
            this.descricao = descricao;
        }

        public override string ToString()
        {
            return $"{id}-{descricao}";
        }

        /// <summary>
        /// Equals and GetHashCode use only id, so two instances with the same id and different
        /// descriptions count as equal. A null id throws in both.
        /// </summary>
        public override bool Equals(object obj)
        {
            var pagamento = obj as TipoFormaPagamento;

            return pagamento != null && pagamento.id.Equals(id);
        }

        public override int GetHashCode()
        {
            return id.GetHashCode();
        }
    }
}
