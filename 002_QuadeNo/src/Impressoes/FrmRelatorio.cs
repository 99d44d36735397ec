/*
 * Fills an embedded Report Viewer layout with sale data and either prints it or saves it as a PDF
 * file. Each public Imprimir* method first resets the tax totals and builds the PDF file name. It
 * then binds the sale's company, sale, customer, item and payment objects to the binding sources,
 * picks the layout, sets its parameters and calls Imprimir. The result is a Retorno that holds
 * either the file name or the caught exception. The data must be bound before the parameters are
 * set, because CalcularValorTributos fills the totals that the parameter methods read.
 */
using QuadeNo.Entidades;
using QuadeNo.Objetos;
using QuadeNo.Objetos.Enums;
using QuadeNo.Utils;
using log4net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Reporting.WinForms;

namespace QuadeNo.Impressoes
{
	public class FrmRelatorio : Form
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Running approximate tax totals for each level of government. CalcularValorTributos adds
		/// to them for each item, FormatarTributos prints them, and IniciarValoresTributos sets
		/// them to zero.
		/// </summary>
		private decimal totalTributosEstadual;
		private decimal totalTributosFederal;
		private decimal totalTributosMunicipal;

		/// <summary>
		/// Sum of the gross values of items that are not cancelled, and sum of net minus gross for
		/// items whose value was changed; the SAT sale layout receives both as parameters.
		/// </summary>
		private decimal valorBrutoItens;
		private decimal valorAlteracaoItens;

		/// <summary>
		/// Each Imprimir* method sets this to a bare file name. GerarPDF puts the output directory
		/// in front of it, so in PDF mode the value returned in Retorno.valor is the full path.
		/// </summary>
		private String nomeArquivoPdf;

		public FrmRelatorio()
		{
			InitializeComponent();
		}

		#region Métodos e Eventos

		private void FrmRelatorio_Load(object sender, EventArgs e)
		{
			this.reportViewer.RefreshReport();
		}

		/// <summary>
		/// Prints a SAT sale coupon. The coupon number is padded to ten digits, so 123 gives
		/// SAT_0000000123.PDF. Exceptions are caught and stored in the returned Retorno instead of
		/// being thrown.
		/// </summary>
		public Retorno ImprimirSat(Impressao impressao)
		{
			Retorno retorno = new Retorno();
			try
			{
				IniciarValoresTributos();
				this.valorBrutoItens = 0;
				this.valorAlteracaoItens = 0;
				this.nomeArquivoPdf = $"SAT_{impressao.venda.numeroCFe.ToString().PadLeft(10, '0')}.PDF";

				// Passing true leaves item descriptions unchanged even when the sale was issued in
				// the test environment.
				DefinirDataSources(impressao, true);
				DefinirParametrosSat(impressao);
				this.Imprimir(impressao.dadosImpressora);
				retorno.valor = this.nomeArquivoPdf;

			}
			catch (Exception e)
			{
				retorno.AtualizarExcecao(e);
			}

			return retorno;
		}

		/// <summary>
		/// Prints a SAT cancellation coupon. It binds the same data but uses the cancellation
		/// layout, which receives only the serial number, QR code and bar code.
		/// </summary>
		public Retorno ImprimirCancelamentoSat(Impressao impressao)
		{
			Retorno retorno = new Retorno();
			try
			{
				this.nomeArquivoPdf = $"SAT_CANC_{impressao.venda.numeroCFe.ToString().PadLeft(10, '0')}.PDF";

				DefinirDataSources(impressao, true);
				DefinirParametrosSat(impressao, true);
				this.Imprimir(impressao.dadosImpressora);
				retorno.valor = this.nomeArquivoPdf;

			}
			catch (Exception e)
			{
				retorno.AtualizarExcecao(e);
			}

			return retorno;
		}

		/// <summary>
		/// Chooses the SAT sale or cancellation layout and sets its parameters. The QR code and bar
		/// code are drawn as images from the sale data and passed to the report as Base64 strings.
		/// The sale branch reads totals that DefinirDataSources has just filled.
		/// </summary>
		private void DefinirParametrosSat(Impressao impressao, Boolean cancelamento = false)
		{
			String codigoBarrasNumerico = Funcoes.GerarCodigoBarrasSAT(impressao.venda?.chaveAutorizacao);

			String qrCode = Funcoes.ConvertImageToBase64(Funcoes.GerarImagemQRCode(200, 200, Funcoes.GerarQRCODESAT(impressao.venda)));
			String codigoBarras = Funcoes.ConvertImageToBase64(Funcoes.GerarImagemCodigoBarras(280, 33, impressao.venda?.chaveAutorizacao ?? String.Empty));
			String numeroSerie = impressao.detalhamento.numeroSerie;

			if (cancelamento)
			{
				// The layout is chosen before any SetParameters call, so the parameter names refer
				// to this layout.
				this.reportViewer.LocalReport.ReportEmbeddedResource = "DrabeTo.Impressoes.RltCancelamentoSat.rdlc";
				reportViewer.LocalReport.SetParameters(new ReportParameter("numeroSerie", numeroSerie));
			}
			else
			{
				this.reportViewer.LocalReport.ReportEmbeddedResource = "DrabeTo.Impressoes.RltVendaSat.rdlc";
				reportViewer.LocalReport.SetParameters(new ReportParameter("mensagemTributos", FormatarTributos()));
				reportViewer.LocalReport.SetParameters(new ReportParameter("totalBrutoItens", this.valorBrutoItens.ToString("0.00")));
				reportViewer.LocalReport.SetParameters(new ReportParameter("totalAlteracaoItem", this.valorAlteracaoItens.ToString("0.00")));
				reportViewer.LocalReport.SetParameters(new ReportParameter("totalAlteracaoSubtotal", impressao.venda.totalAlteracaoSubtotal.ToString("0.00")));
                
                reportViewer.LocalReport.SetParameters(new ReportParameter("numeroSerie", impressao?.detalhamento?.numeroSerie));
                reportViewer.LocalReport.SetParameters(new ReportParameter("chaveAutorizacaoFormatada", codigoBarrasNumerico));
            }
			reportViewer.LocalReport.SetParameters(new ReportParameter("qrCode", qrCode));
			reportViewer.LocalReport.SetParameters(new ReportParameter("barCode", codigoBarras));
		}

		/// <summary>
		/// Prints a pre-sale slip. Any copy other than ESTABELECIMENTO counts as the customer copy,
		/// which decides both the file name and the viaConsumidor flag. For example, the customer
		/// copy of document 45 gives PV_CLIENTE_0000000045.PDF. With imprimeDuasVias set, one
		/// layout that holds both copies is used.
		/// </summary>
		public Retorno ImprimirPreVenda(Impressao impressao)
		{
			Retorno retorno = new Retorno();
			try
			{
				IniciarValoresTributos();
				Boolean viaCliente = !TViaImpressao.ESTABELECIMENTO.Equals(impressao.venda.viaImpressao);
				this.nomeArquivoPdf = $"PV_{(viaCliente ? "CLIENTE" : "ESTABELECIMENTO")}_{impressao.venda.serieDocumento.numero.ToString().PadLeft(10, '0')}.PDF";

				DefinirDataSources(impressao, false);

				if (impressao.imprimeDuasVias)
				{
					DefinirParametrosPreVendaDuasVias(impressao, viaCliente);
				}
				else
				{
					DefinirParametrosPreVenda(impressao, viaCliente);
				}

				this.Imprimir(impressao.dadosImpressora);
				retorno.valor = this.nomeArquivoPdf;

			}
			catch (Exception e)
			{
				retorno.AtualizarExcecao(e);
			}

			return retorno;
		}

		private void DefinirParametrosPreVenda(Impressao impressao, Boolean viaCliente)
		{
			this.reportViewer.LocalReport.ReportEmbeddedResource = "DrabeTo.Impressoes.RltPreVenda.rdlc";
			reportViewer.LocalReport.SetParameters(new ReportParameter("viaConsumidor", viaCliente ? "true" : "false"));
		}

		/// <summary>
		/// Uses the two-copy layout, whose subreports receive their data from
		/// ProcessarSubreport.
		/// </summary>
		private void DefinirParametrosPreVendaDuasVias(Impressao impressao, Boolean viaCliente)
		{
			this.reportViewer.LocalReport.ReportEmbeddedResource = "DrabeTo.Impressoes.RltPreVendaDuasVias.rdlc";
			reportViewer.LocalReport.SetParameters(new ReportParameter("viaConsumidor", viaCliente ? "true" : "false"));

			//Recuperando uma referencia o subreport;
			this.reportViewer.LocalReport.SubreportProcessing -= new SubreportProcessingEventHandler(ProcessarSubreport);
			this.reportViewer.LocalReport.SubreportProcessing += new SubreportProcessingEventHandler(ProcessarSubreport);
		}

		/// <summary>
		/// Supplies each subreport with the five datasets it requests by name, taken from the
		/// form's binding sources.
		/// </summary>
		private void ProcessarSubreport(object sender, SubreportProcessingEventArgs e)
		{
			e.DataSources.Add(new ReportDataSource("EmpresaDataSet", this.EmpresaBindingSource));
			e.DataSources.Add(new ReportDataSource("ItemDataSet", this.VendaItemBindingSource));
			e.DataSources.Add(new ReportDataSource("VendaDataSet", this.VendaBindingSource));
			e.DataSources.Add(new ReportDataSource("FinanceiroDataSet", this.FinanceiroBindingSource));
			e.DataSources.Add(new ReportDataSource("ClienteDataSet", this.ClienteBindingSource));
		}

		/// <summary>
		/// Prints an NFC-e. In the test environment the customer name is replaced with a notice
		/// that the document has no fiscal value. With imprimeDuasVias set, the method clears the
		/// flag and calls itself again as the establishment copy. The first copy's Retorno is
		/// returned, or the establishment copy's when that one fails.
		/// </summary>
		public Retorno ImprimirNfce(Impressao impressao)
		{
			Retorno retorno = new Retorno();
			try
			{
				IniciarValoresTributos();
				Boolean viaCliente = !TViaImpressao.ESTABELECIMENTO.Equals(impressao.venda.viaImpressao);
				this.nomeArquivoPdf = $"NFCE_{(viaCliente ? "CLIENTE" : "ESTABELECIMENTO")}_{impressao.venda.serieDocumento.numero.ToString().PadLeft(10, '0')}.PDF";

				// This changes the caller's customer object, so the notice also appears on the
				// second copy.
				if (Constantes.AMBIENTE_HOMOLOGACAO.Equals(impressao.venda.ambienteEmissao) && impressao.venda.cliente != null)
				{
					impressao.venda.cliente.nomeRazao = Constantes.RAZAO_CLIENTE_HOMOLOGACAO_NFE;
				}

				log.Info("impressao......");
				DefinirDataSources(impressao, false);
				DefinirParametrosNfce(impressao, viaCliente);
				this.Imprimir(impressao.dadosImpressora);

				retorno.valor = this.nomeArquivoPdf;

				if (impressao.imprimeDuasVias)
				{
					// The flag is cleared before the recursive call, so the recursion stops after
					// one extra copy.
					impressao.imprimeDuasVias = false;
					impressao.venda.viaImpressao = TViaImpressao.ESTABELECIMENTO;
					Retorno retornoEstabelecimento = this.ImprimirNfce(impressao);
					if (retornoEstabelecimento.codigo != Constantes.COD_SUCESSO)
						retorno = retornoEstabelecimento;
				}

			}
			catch (Exception e)
			{
				log.Info(e.Message);
				log.Info(e.InnerException);
				retorno.AtualizarExcecao(e);
			}

			return retorno;
		}

		/// <summary>
		/// Follows the same flow as ImprimirNfce for a cancelled NFC-e, using the cancellation
		/// layout and a NFCE_CANC_ file name.
		/// </summary>
		public Retorno ImprimirCancelamentoNfce(Impressao impressao)
		{
			Retorno retorno = new Retorno();
			try
			{
				IniciarValoresTributos();
				Boolean viaCliente = !TViaImpressao.ESTABELECIMENTO.Equals(impressao.venda.viaImpressao);
				this.nomeArquivoPdf = $"NFCE_CANC_{(viaCliente ? "CLIENTE" : "ESTABELECIMENTO")}_{impressao.venda.serieDocumento.numero.ToString().PadLeft(10, '0')}.PDF";

				if (Constantes.AMBIENTE_HOMOLOGACAO.Equals(impressao.venda.ambienteEmissao) && impressao.venda.cliente != null)
				{
					impressao.venda.cliente.nomeRazao = Constantes.RAZAO_CLIENTE_HOMOLOGACAO_NFE;
				}

				DefinirDataSources(impressao, false);
				DefinirParametrosNfceCancelamento(impressao, viaCliente);
				this.Imprimir(impressao.dadosImpressora);
				retorno.valor = this.nomeArquivoPdf;

				if (impressao.imprimeDuasVias)
				{
					impressao.imprimeDuasVias = false;
					impressao.venda.viaImpressao = TViaImpressao.ESTABELECIMENTO;
					this.ImprimirCancelamentoNfce(impressao);
				}

			}
			catch (Exception e)
			{
				retorno.AtualizarExcecao(e);
			}

			return retorno;
		}

		/// <summary>
		/// The QR code content is built from the whole Impressao. The line for exempted ICMS is
		/// sent only when that value is above zero; otherwise an empty string is sent.
		/// </summary>
		private void DefinirParametrosNfce(Impressao impressao, Boolean viaCliente)
		{
			String qrCodeNfce = Funcoes.ConvertImageToBase64(Funcoes.GerarImagemQRCode(140, 140, Funcoes.GerarQRCODENFCe(impressao)));

			this.reportViewer.LocalReport.ReportEmbeddedResource = "DrabeTo.Impressoes.RltVendaNfce.rdlc";
			reportViewer.LocalReport.SetParameters(new ReportParameter("urlSefaz", impressao.detalhamento.urlSefaz));
			reportViewer.LocalReport.SetParameters(new ReportParameter("viaConsumidor", viaCliente ? "true" : "false"));
			reportViewer.LocalReport.SetParameters(new ReportParameter("qrCode", qrCodeNfce));
			reportViewer.LocalReport.SetParameters(new ReportParameter("mensagemTributos", FormatarTributos()));
			reportViewer.LocalReport.SetParameters(new ReportParameter("valorDesonerado", impressao.venda.valorDesonerado > 0 ? $"Valor total ICMS desonerado:  {Funcoes.FormatarValorMonetario(impressao.venda.valorDesonerado, false)}" : ""));
		}

		private void DefinirParametrosNfceCancelamento(Impressao impressao, Boolean viaCliente)
		{
			String qrCodeNfce = Funcoes.ConvertImageToBase64(Funcoes.GerarImagemQRCode(140, 140, Funcoes.GerarQRCODENFCe(impressao)));

			this.reportViewer.LocalReport.ReportEmbeddedResource = "DrabeTo.Impressoes.RltCancelamento.rdlc";
			reportViewer.LocalReport.SetParameters(new ReportParameter("urlSefaz", impressao.detalhamento.urlSefaz));
			reportViewer.LocalReport.SetParameters(new ReportParameter("viaConsumidor", viaCliente ? "true" : "false"));
			reportViewer.LocalReport.SetParameters(new ReportParameter("qrCode", qrCodeNfce));
		}

		private String FormatarTributos() => $"Valor aproximado dos tributos - Federal: {Funcoes.FormatarValorMonetario(this.totalTributosFederal, false)}   " +
											    $"Estadual: {Funcoes.FormatarValorMonetario(this.totalTributosEstadual, false)}   " +
											    $"Municipal: {Funcoes.FormatarValorMonetario(this.totalTributosMunicipal, false)}";

		/// <summary>
		/// Returns only the items that are not cancelled and, along the way, updates the running
		/// totals. Each tax is computed from the item value after apportionment and the item's rate
		/// for that level of government. The three taxes are also stored together in
		/// item.totalTributos. An item with gross value 10.00 and net value 8.00 adds -2.00 to
		/// valorAlteracaoItens. Items are changed in place.
		/// </summary>
		private List<VendaItem> CalcularValorTributos(List<VendaItem> itensVenda, Boolean homologacao = false)
		{
			List<VendaItem> listaItensVenda = new List<VendaItem>();
			Int32 posicao = 0;
			foreach (var item in itensVenda)
			{
				if (!item.cancelado)
				{
					// posicao increases only inside this branch, so only the first item that is
					// kept gets the test-environment notice.
					if (posicao.Equals(0) & homologacao)
					{
						item.descricao = "NOTA FISCAL EMITIDA EM AMBIENTE DE HOMOLOGACAO - SEM VALOR FISCAL";
						posicao++;
					}

					if (item.PossuiAlteracaoValor())
					{
						this.valorAlteracaoItens += (item.valorLiquido - item.valorBruto);
					}

					this.valorBrutoItens += item.valorBruto;

					this.totalTributosEstadual += Funcoes.CalcularTotaisTributos(item.GetValorComRateio(), item.tributoEstadual);
					this.totalTributosFederal += Funcoes.CalcularTotaisTributos(item.GetValorComRateio(), item.tributoFederal);
					this.totalTributosMunicipal += Funcoes.CalcularTotaisTributos(item.GetValorComRateio(), item.tributoMunicipal);
					item.totalTributos = Funcoes.CalcularTotaisTributos(item.GetValorComRateio(), item.tributoEstadual)
										+ Funcoes.CalcularTotaisTributos(item.GetValorComRateio(), item.tributoFederal)
										+ Funcoes.CalcularTotaisTributos(item.GetValorComRateio(), item.tributoMunicipal);
					listaItensVenda.Add(item);
				}
			}

			return listaItensVenda;
		}

		/// <summary>
		/// Binds the sale's objects to the binding sources that the layouts read. A missing
		/// customer is replaced with an empty VendaCliente. The items pass through
		/// CalcularValorTributos here, and the test-environment notice on items applies only to
		/// documents that are not SAT.
		/// </summary>
		private void DefinirDataSources(Impressao impressao, Boolean documentoSat)
		{
			EmpresaBindingSource.DataSource = impressao.detalhamento.empresa;
			VendaBindingSource.DataSource = impressao.venda;
			ClienteBindingSource.DataSource = impressao.venda?.cliente ?? new VendaCliente();
			VendaItemBindingSource.DataSource = CalcularValorTributos(impressao.venda.itens, impressao.venda.emitidoHomologacao && !documentoSat);
			FinanceiroBindingSource.DataSource = impressao.venda.financeiro;
		}

		/// <summary>
		/// Resets only the three tax totals; the item value totals are set in other places.
		/// </summary>
		private void IniciarValoresTributos()
		{
			this.totalTributosEstadual = 0;
			this.totalTributosFederal = 0;
			this.totalTributosMunicipal = 0;
		}

	/// <summary>
	/// Refreshes the report so the current layout and data are processed. It then either writes a
	/// PDF and returns, or prints through ReportPrintDocument using the printer's fabricante.
	/// </summary>
	public void Imprimir(DadosImpressora impressora)
	{
		this.reportViewer.RefreshReport();
		log.Info("      this.reportViewer.RefreshReport();");

		if (impressora.impressaoPdf)
		{
			this.GerarPDF(impressora.diretorioPdf);
			return;
		}

		ReportPrintDocument printDocument = new ReportPrintDocument(this.reportViewer.LocalReport, impressora.fabricante);
		printDocument.Print();

		
	}

		/// <summary>
		/// Renders the loaded report as PDF bytes and writes them to a file, overwriting any
		/// existing file with the same name. If the configured directory cannot be created, the
		/// directory from Funcoes.ObterDiretorioLocal is used. Exceptions are logged and
		/// rethrown.
		/// </summary>
		private void GerarPDF(String diretorioPdf)
		{
			try
			{
                if (!Funcoes.CriarDiretorio(diretorioPdf))
                {
                    diretorioPdf = Funcoes.ObterDiretorioLocal();
                }

                // The directory is passed by ref so it can be adjusted before the file name is
                // appended directly to it.
                Funcoes.ValidarContraBarraDiretorio(ref diretorioPdf);
                nomeArquivoPdf = diretorioPdf + nomeArquivoPdf;

				Byte[] bytes = this.reportViewer.LocalReport.Render(
				"Pdf", null, out String mimeType, out String encoding, out String filenameExtension,
				out String[] streamids, out Warning[] warnings);
				FileStream fs = new FileStream(nomeArquivoPdf, FileMode.Create);
				fs.Write(bytes, 0, bytes.Length);
				fs.Close();
			}
			catch (Exception e)
			{
				log.Info(e);
				throw;
			}
	}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Microsoft.Reporting.WinForms.ReportDataSource reportDataSource1 = new Microsoft.Reporting.WinForms.ReportDataSource();
			Microsoft.Reporting.WinForms.ReportDataSource reportDataSource2 = new Microsoft.Reporting.WinForms.ReportDataSource();
			Microsoft.Reporting.WinForms.ReportDataSource reportDataSource3 = new Microsoft.Reporting.WinForms.ReportDataSource();
			Microsoft.Reporting.WinForms.ReportDataSource reportDataSource4 = new Microsoft.Reporting.WinForms.ReportDataSource();
			Microsoft.Reporting.WinForms.ReportDataSource reportDataSource5 = new Microsoft.Reporting.WinForms.ReportDataSource();
			this.EmpresaBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.VendaBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.FinanceiroBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.ClienteBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.ItemBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.reportViewer = new Microsoft.Reporting.WinForms.ReportViewer();
			this.VendaFinanceiroBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.VendaItemBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.VendaClienteBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.SerieDocumentoBindingSource = new System.Windows.Forms.BindingSource(this.components);
			((System.ComponentModel.ISupportInitialize)(this.EmpresaBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.VendaBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.FinanceiroBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ClienteBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ItemBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.VendaFinanceiroBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.VendaItemBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.VendaClienteBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.SerieDocumentoBindingSource)).BeginInit();
			this.SuspendLayout();
			// 
			// EmpresaBindingSource
			// 
			this.EmpresaBindingSource.DataSource = typeof(QuadeNo.Entidades.Empresa);
			// 
			// VendaBindingSource
			// 
			this.VendaBindingSource.DataSource = typeof(QuadeNo.Entidades.Venda);
			// 
			// FinanceiroBindingSource
			// 
			this.FinanceiroBindingSource.DataSource = typeof(QuadeNo.Entidades.VendaFinanceiro);
			// 
			// ClienteBindingSource
			// 
			this.ClienteBindingSource.DataMember = "Cliente";
			// 
			// ItemBindingSource
			// 
			this.ItemBindingSource.DataMember = "Item";
			// 
			// reportViewer
			// 
			this.reportViewer.Dock = System.Windows.Forms.DockStyle.Fill;
			reportDataSource1.Name = "EmpresaDataSet";
			reportDataSource1.Value = this.EmpresaBindingSource;
			reportDataSource2.Name = "ItemDataSet";
			reportDataSource2.Value = this.VendaItemBindingSource;
			reportDataSource3.Name = "VendaDataSet";
			reportDataSource3.Value = this.VendaBindingSource;
			reportDataSource4.Name = "FinanceiroDataSet";
			reportDataSource4.Value = this.FinanceiroBindingSource;
			reportDataSource5.Name = "ClienteDataSet";
			reportDataSource5.Value = this.ClienteBindingSource;
			this.reportViewer.LocalReport.DataSources.Add(reportDataSource1);
			this.reportViewer.LocalReport.DataSources.Add(reportDataSource2);
			this.reportViewer.LocalReport.DataSources.Add(reportDataSource3);
			this.reportViewer.LocalReport.DataSources.Add(reportDataSource4);
			this.reportViewer.LocalReport.DataSources.Add(reportDataSource5);
			this.reportViewer.LocalReport.ReportEmbeddedResource = "DrabeTo.Impressoes.RltVendaSat.rdlc";
			this.reportViewer.Location = new System.Drawing.Point(0, 0);
			this.reportViewer.Name = "reportViewer";
			this.reportViewer.Size = new System.Drawing.Size(703, 300);
			this.reportViewer.TabIndex = 1;
			// 
			// VendaItemBindingSource
			// 
			this.VendaItemBindingSource.DataSource = typeof(QuadeNo.Entidades.VendaItem);
			// 
			// VendaClienteBindingSource
			// 
			this.VendaClienteBindingSource.DataSource = typeof(QuadeNo.Entidades.VendaCliente);
			// 
			// SerieDocumentoBindingSource
			// 
			this.SerieDocumentoBindingSource.DataSource = typeof(QuadeNo.Entidades.SerieDocumento);
			// 
			// FrmRelatorio
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(703, 300);
			this.Controls.Add(this.reportViewer);
			this.Name = "FrmRelatorio";
			this.Text = "FrmRelatorio";
			this.Load += new System.EventHandler(this.FrmRelatorio_Load);
			((System.ComponentModel.ISupportInitialize)(this.EmpresaBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.VendaBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.FinanceiroBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ClienteBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ItemBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.VendaFinanceiroBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.VendaItemBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.VendaClienteBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.SerieDocumentoBindingSource)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private IContainer components;
		private ReportViewer reportViewer;
		private BindingSource EmpresaBindingSource;
		/// <summary>
		/// Holds the filtered item list for the ItemDataSet of the main report and of its subreports.
		/// </summary>
		private BindingSource VendaItemBindingSource;
		private BindingSource VendaBindingSource;
		private BindingSource VendaFinanceiroBindingSource;
		private BindingSource SerieDocumentoBindingSource;
		private BindingSource VendaClienteBindingSource;
		private BindingSource ItemBindingSource;
		private BindingSource FinanceiroBindingSource;
		private BindingSource ClienteBindingSource;

		#endregion

	}
}
