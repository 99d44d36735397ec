/*
 * Prints a LocalReport on a named printer through System.Drawing.Printing. The report is rendered
 * once as an image in OnBeginPrint, and each page draws the next slice of it, scaled to the page's
 * margin width, until the whole image has been printed.
 */
using Microsoft.Reporting.WinForms;
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;

namespace QuadeNo.Impressoes
{
	public class ReportPrintDocument : PrintDocument
	{
		private readonly LocalReport relatorio;
		private Image imagem;
		private int topo;

		public ReportPrintDocument(LocalReport relatorio, string impressora)
		{
			this.relatorio = relatorio;
			this.PrinterSettings.PrinterName = impressora;
		}

		protected override void OnBeginPrint(PrintEventArgs e)
		{
			base.OnBeginPrint(e);
			Byte[] bytes = this.relatorio.Render("Image", null, out String mimeType, out String encoding, out String extensao, out String[] streams, out Warning[] warnings);
			this.imagem = Image.FromStream(new MemoryStream(bytes));
			this.topo = 0;
		}

		protected override void OnPrintPage(PrintPageEventArgs e)
		{
			base.OnPrintPage(e);
			Rectangle area = e.MarginBounds;
			float escala = (float)area.Width / this.imagem.Width;
			int alturaFatia = Math.Min((int)(area.Height / escala), this.imagem.Height - this.topo);

			// Mono's printing surface misplaces a source rectangle given in pixels, so the slice is
			// cut out first and drawn whole into the margins.
			using (Bitmap fatia = ((Bitmap)this.imagem).Clone(new Rectangle(0, this.topo, this.imagem.Width, alturaFatia), this.imagem.PixelFormat))
				e.Graphics.DrawImage(fatia, new RectangleF(area.Left, area.Top, area.Width, alturaFatia * escala));

			this.topo += alturaFatia;
			e.HasMorePages = this.topo < this.imagem.Height;
		}

		protected override void OnEndPrint(PrintEventArgs e)
		{
			base.OnEndPrint(e);
			this.imagem?.Dispose();
		}
	}
}
