/*
 * Describes a payment type by id and description. Equality and hashing use only the id, so two
 * instances with the same id and different descriptions count as the same type.
 */
namespace QuadeNo.Objetos
{
    /// <summary>
    /// Classe que representa os tipos de formas de pagamento existentes
    /// </summary>
    public class TipoFormaPagamento
    {
        public virtual string id { get; set; }
        public virtual string descricao { get; set; }

        public TipoFormaPagamento() { }

        public TipoFormaPagamento(string id, string descricao)
        {
            this.id = id;
            this.descricao = descricao;
        }

        public override string ToString()
        {
            // Example: id "01" and description "Dinheiro" give "01-Dinheiro".
            return $"{id}-{descricao}";
        }

        public override bool Equals(object obj)
        {
            // The description is ignored. A null id on this instance or on the compared one throws
            // NullReferenceException.
            return obj is TipoFormaPagamento documento && documento.id.Equals(id);
        }

        public override int GetHashCode()
        {
            // Hashes only the id to stay consistent with Equals. A null id throws.
            return id.GetHashCode();
        }
    }
}
