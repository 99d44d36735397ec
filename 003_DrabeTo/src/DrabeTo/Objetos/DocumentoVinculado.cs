/*
 * Data for a linked document: issue time, the counters cer, coo, grg, gnf and cdc, report title,
 * rows, payment method, amount, installments and prepared print lines.
 */
using System;
using System.Collections.Generic;

namespace DrabeTo.Objetos
{
    public class DocumentoVinculado
    {
        public DateTime emissao { get; set; }
        public int cer { get; set; }
        public int coo { get; set; }
        public int grg { get; set; }
        public int gnf { get; set; }
        public string tituloRelatorio { get; set; }
        public List<RegistroImpressao> registros { get; set; }
        public string formaPagamento { get; set; }
        public decimal valorPagamento { get; set; }
        public int quantidadeParcelas { get; set;  }
        public int cdc { get; set; }
        public List<string> conteudoImpressao { get; set; }
    }
}
