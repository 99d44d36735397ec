// Stand-in for Microsoft.Reporting.WinForms (the Report Viewer renderer). It does not lay out RDL:
// it reads the embedded .rdlc for its parameters, data sets, fields and subreports (with the
// parameters that the layout hands each subreport), and renders them as lines of text, to PDF or
// to a PNG image.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Microsoft.Reporting.WinForms
{
    public class ReportViewer : Control
    {
        public LocalReport LocalReport { get; } = new LocalReport();

        /// <summary>
        /// Does nothing here, whereas the Report Viewer control processes the report and displays
        /// it.
        /// </summary>
        public void RefreshReport()
        {
        }
    }

    public class ReportDataSource
    {
        public ReportDataSource()
        {
        }

        public ReportDataSource(string name, object dataSourceValue)
        {
            Name = name;
            Value = dataSourceValue;
        }

        public string Name { get; set; }
        public object Value { get; set; }
    }

    public class ReportParameter
    {
        public ReportParameter(string name, string value)
        {
            Name = name;
            Values = new List<string> { value };
        }

        public string Name { get; set; }
        public List<string> Values { get; }
    }

    public class Warning
    {
        public string Message { get; set; }
    }

    public class LocalProcessingException : Exception
    {
        public LocalProcessingException(string message, Exception inner = null) : base(message, inner) { }
    }

    public class SubreportProcessingEventArgs : EventArgs
    {
        public SubreportProcessingEventArgs(string reportPath, IList<string> dataSourceNames)
        {
            ReportPath = reportPath;
            DataSourceNames = dataSourceNames;
        }

        public string ReportPath { get; }
        public IList<string> DataSourceNames { get; }
        public Collection<ReportDataSource> DataSources { get; } = new Collection<ReportDataSource>();
    }

    public delegate void SubreportProcessingEventHandler(object sender, SubreportProcessingEventArgs e);

    public class LocalReport
    {
        private string recurso;
        private Assembly assembly;
        private XElement definicao;
        private readonly Dictionary<string, string> parametros = new Dictionary<string, string>();

        public Collection<ReportDataSource> DataSources { get; } = new Collection<ReportDataSource>();

        public event SubreportProcessingEventHandler SubreportProcessing;

        public string ReportEmbeddedResource
        {
            get { return recurso; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                assembly = Assembly.GetCallingAssembly();
                recurso = value;
                definicao = null;
                parametros.Clear();
            }
        }

        public void SetParameters(ReportParameter parameter)
        {
            SetParameters(new[] { parameter });
        }

        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            List<string> declarados = Elementos(Definicao(), "ReportParameter").Select(p => (string)p.Attribute("Name")).ToList();
            foreach (ReportParameter parametro in parameters)
            {
                if (!declarados.Contains(parametro.Name))
                    throw new LocalProcessingException(string.Format("An attempt was made to set a report parameter '{0}' that is not defined in this report.", parametro.Name));

                parametros[parametro.Name] = parametro.Values.FirstOrDefault();
            }
        }

        /// <summary>
        /// deviceInfo is ignored, warnings and streams always come back empty, and the output is
        /// plain text lines taken from the definition rather than the laid-out report that Report
        /// Viewer renders from the RDL.
        /// </summary>
        public byte[] Render(string format, string deviceInfo, out string mimeType, out string encoding, out string fileNameExtension, out string[] streams, out Warning[] warnings)
        {
            List<string> linhas = GerarLinhas();
            encoding = null;
            streams = new string[0];
            warnings = new Warning[0];

            if ("PDF".Equals(format, StringComparison.OrdinalIgnoreCase))
            {
                mimeType = "application/pdf";
                fileNameExtension = "pdf";
                return Pdf.Gerar(linhas);
            }

            // Image comes out as PNG here; Report Viewer's Image renderer gives TIFF unless
            // deviceInfo asks for another format.
            if ("IMAGE".Equals(format, StringComparison.OrdinalIgnoreCase))
            {
                mimeType = "image/png";
                fileNameExtension = "png";
                return GerarImagem(linhas);
            }

            // Any format other than PDF or Image throws here, while Report Viewer also renders
            // Word and Excel output.
            throw new LocalProcessingException(string.Format("The rendering extension '{0}' is not supported.", format));
        }

        private XElement Definicao()
        {
            return definicao ?? (definicao = Carregar(recurso));
        }

        private XElement Carregar(string nome)
        {
            Stream stream = string.IsNullOrEmpty(nome) || assembly == null ? null : assembly.GetManifestResourceStream(nome);
            if (stream == null)
                throw new LocalProcessingException(string.Format("An error occurred during local report processing. The report definition for report '{0}' has not been specified.", nome));

            using (stream)
                return XElement.Load(stream);
        }

        private static IEnumerable<XElement> Elementos(XElement raiz, string nome)
        {
            return raiz.Descendants().Where(e => e.Name.LocalName == nome);
        }

        private static string Valor(XElement elemento, string nome)
        {
            return elemento.Elements().Where(e => e.Name.LocalName == nome).Select(e => e.Value).FirstOrDefault();
        }

        private List<string> GerarLinhas()
        {
            XElement raiz = Definicao();
            var linhas = new List<string> { Path.GetFileNameWithoutExtension(recurso).Split('.').Last() };

            AdicionarParametros(raiz, parametros, linhas);
            AdicionarDataSets(raiz, DataSources, linhas);

            foreach (XElement subrelatorio in Elementos(raiz, "Subreport"))
            {
                string nome = Valor(subrelatorio, "ReportName");
                XElement definicaoSub = Carregar(recurso.Substring(0, recurso.LastIndexOf('.', recurso.Length - 6) + 1) + nome + ".rdlc");
                var args = new SubreportProcessingEventArgs(nome, Elementos(definicaoSub, "DataSet").Select(d => (string)d.Attribute("Name")).ToList());
                SubreportProcessing?.Invoke(this, args);
                linhas.Add(string.Empty);
                linhas.Add(nome);
                AdicionarParametros(definicaoSub, Elementos(subrelatorio, "Parameter").ToDictionary(p => (string)p.Attribute("Name"), p => Valor(p, "Value")), linhas);
                AdicionarDataSets(definicaoSub, args.DataSources, linhas);
            }

            return linhas;
        }

        private static void AdicionarParametros(XElement raiz, IDictionary<string, string> valores, List<string> linhas)
        {
            foreach (XElement parametro in Elementos(raiz, "ReportParameter"))
            {
                string nome = (string)parametro.Attribute("Name");
                string valor;
                valores.TryGetValue(nome, out valor);
                linhas.Add(string.Format("{0}: {1}", Valor(parametro, "Prompt") ?? nome, DescreverValor(valor)));
            }
        }

        private static void AdicionarDataSets(XElement raiz, IEnumerable<ReportDataSource> fontes, List<string> linhas)
        {
            foreach (XElement dataSet in Elementos(raiz, "DataSet"))
            {
                string nome = (string)dataSet.Attribute("Name");
                ReportDataSource fonte = fontes.FirstOrDefault(f => f.Name == nome);
                if (fonte == null)
                    throw new LocalProcessingException(string.Format("A data source instance has not been supplied for the data source '{0}'.", nome));

                List<string> campos = Elementos(dataSet, "Field").Select(f => Valor(f, "DataField")).ToList();
                foreach (object linha in Linhas(fonte.Value))
                {
                    PropertyDescriptorCollection propriedades = TypeDescriptor.GetProperties(linha);
                    linhas.AddRange(campos.Select(c => string.Format("{0}: {1}", c, propriedades[c]?.GetValue(linha))));
                    linhas.Add(string.Empty);
                }
            }
        }

        private static IEnumerable Linhas(object valor)
        {
            if (valor is BindingSource fonte)
                return fonte.List;
            if (valor is IEnumerable lista && !(valor is string))
                return lista;
            return valor == null ? new object[0] : new[] { valor };
        }

        private static string DescreverValor(string valor)
        {
            if (valor == null || valor.Length < 200)
                return valor;

            try
            {
                using (Image imagem = Image.FromStream(new MemoryStream(Convert.FromBase64String(valor))))
                    return string.Format("[imagem {0}x{1}]", imagem.Width, imagem.Height);
            }
            catch (Exception)
            {
                return valor;
            }
        }

        private static byte[] GerarImagem(List<string> linhas)
        {
            using (Font fonte = new Font(FontFamily.GenericMonospace, 9))
            using (Bitmap imagem = new Bitmap(850, 20 + linhas.Count * 16))
            using (Graphics g = Graphics.FromImage(imagem))
            using (MemoryStream saida = new MemoryStream())
            {
                g.Clear(Color.White);
                for (int i = 0; i < linhas.Count; i++)
                    g.DrawString(linhas[i], fonte, Brushes.Black, 10, 10 + i * 16);

                imagem.Save(saida, ImageFormat.Png);
                return saida.ToArray();
            }
        }
    }

    internal static class Pdf
    {
        private const int LinhasPagina = 70;
        private const int Colunas = 110;

        public static byte[] Gerar(List<string> linhas)
        {
            List<string> quebradas = linhas.SelectMany(l => Quebrar(l ?? string.Empty)).ToList();
            int paginas = Math.Max(1, (quebradas.Count + LinhasPagina - 1) / LinhasPagina);
            var objetos = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [" + string.Join(" ", Enumerable.Range(0, paginas).Select(p => (4 + p * 2) + " 0 R")) + "] /Count " + paginas + " >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Courier /Encoding /WinAnsiEncoding >>"
            };

            for (int p = 0; p < paginas; p++)
            {
                var conteudo = new StringBuilder("BT /F1 8 Tf 10 TL 30 810 Td\n");
                foreach (string linha in quebradas.Skip(p * LinhasPagina).Take(LinhasPagina))
                    conteudo.Append("(").Append(linha.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") ' \n");
                conteudo.Append("ET");

                objetos.Add(string.Format("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents {0} 0 R >>", 5 + p * 2));
                objetos.Add(string.Format("<< /Length {0} >>\nstream\n{1}\nendstream", Latin(conteudo.ToString()).Length, conteudo));
            }

            var pdf = new StringBuilder("%PDF-1.4\n");
            var posicoes = new List<int>();
            for (int i = 0; i < objetos.Count; i++)
            {
                posicoes.Add(Latin(pdf.ToString()).Length);
                pdf.AppendFormat("{0} 0 obj\n{1}\nendobj\n", i + 1, objetos[i]);
            }

            int xref = Latin(pdf.ToString()).Length;
            pdf.AppendFormat("xref\n0 {0}\n0000000000 65535 f \n", objetos.Count + 1);
            foreach (int posicao in posicoes)
                pdf.AppendFormat("{0:D10} 00000 n \n", posicao);
            pdf.AppendFormat("trailer\n<< /Size {0} /Root 1 0 R >>\nstartxref\n{1}\n%%EOF\n", objetos.Count + 1, xref);
            return Latin(pdf.ToString());
        }

        private static IEnumerable<string> Quebrar(string linha)
        {
            do
            {
                yield return linha.Substring(0, Math.Min(Colunas, linha.Length));
                linha = linha.Length > Colunas ? linha.Substring(Colunas) : string.Empty;
            }
            while (linha.Length > 0);
        }

        private static byte[] Latin(string texto)
        {
            return Encoding.GetEncoding(1252).GetBytes(texto);
        }
    }
}
