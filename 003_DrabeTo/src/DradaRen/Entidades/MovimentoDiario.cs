using DradaRen.Objetos;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace DradaRen.Entidades
{
    public class MovimentoDiario
    {
        [JsonIgnore]
        public virtual int id { get; set; }

        public virtual DateTime dataAbertura { get; set; }
        public virtual DateTime? dataFechamento { get; set; }
        /// <summary>
        /// Atributo de informação TACM=11
        /// </summary>
        public virtual DateTime dataEmissao { get; set; }
        /// <summary>
        /// Atributo de informação TACM=13
        /// </summary>
        public virtual decimal gtInicial { get; set; }
        /// <summary>
        /// Atributo de informação TACM=14
        /// </summary>
        public virtual decimal gtFinal { get; set; }
        /// <summary>
        /// Atributo de informação TACM=18
        /// </summary>
        public virtual decimal vendaBruta { get; set; }
        /// <summary>
        /// Atributo de informação TACM=20
        /// </summary>
        public virtual decimal TotalVendaCancelado { get; set; }
        /// <summary>
        /// Informações dos Contadores. TACM=A01 a A15
        /// </summary>
        public virtual Contadores contadores { get; set; }
        /// <summary>
        /// Informações de Totais de ICMS. TACM = 53 a 59
        /// </summary>
        public virtual TotaisImposto icms { get; set; }
        /// <summary>
        /// Informações de Totais de ISS. TACM= 43 a 49
        /// </summary>
        public virtual TotaisImposto iss { get; set; }
        /// <summary>
        /// Informações das aliquotas com totais de imposto TACM=35 | 37 | 39
        /// </summary>
        public virtual List<AliquotaMovimentoDiario> aliquotas { get; set; }

        public MovimentoDiario()
        {
            Iniciar();
        }

        private void Iniciar()
        {
            contadores = new Contadores();
            icms = new TotaisImposto();
            iss = new TotaisImposto();
            aliquotas = new List<AliquotaMovimentoDiario>();
        }


        public override bool Equals(object obj)
        {
            MovimentoDiario c = obj as MovimentoDiario;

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
