/*
 * One tax's totals for surcharge, discount, cancellation, exempt, non-incident, substitution and
 * other amounts; MovimentoDiario keeps one instance each for ICMS and ISS.
 */
namespace DradaRen.Objetos
{
    public class TotaisImposto
    {
        public virtual decimal valorAcrescimo { get; set; }
        public virtual decimal valorDesconto { get; set; }
        public virtual decimal valorCancelamento { get; set; }
        public virtual decimal valorIsento { get; set; }
        public virtual decimal valorNaoIncidente{ get; set; }
        public virtual decimal valorSubstituicao { get; set; }
        public virtual decimal valorOutros { get; set; }
    }
}
