/*
 * Serves the printing operations as calls that take a JSON string and return one. Each print
 * method deserializes an Impressao and calls CriarImpressao, which picks and configures a printer
 * backend and stores it in the shared impressao field. The method then hands the document to one
 * of that backend's queue methods. Exceptions raised while parsing, choosing the printer or
 * queuing are caught and mapped into a Retorno: ValidacaoException becomes COD_ERRO and anything
 * else COD_EXCECAO, and the Retorno is serialized back. The printer listing first copies the
 * current user's printer registry values into the .DEFAULT user hive, and CriarVendaTeste supplies
 * the fixed sale for the test page.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DrabeTo.Entidades;
using DrabeTo.Excecoes;
using DrabeTo.Impressoes;
using DrabeTo.Objetos;
using Microsoft.Win32;
using Newtonsoft.Json;
using DrabeTo.Utils;
using DrabeTo.Objetos.Enums;
using log4net;

namespace DrabeTo
{
	public class Servico : IServico
	{
		/// <summary>
		/// Backend for the current request. CriarImpressao overwrites it on every call, so each
		/// public method must call CriarImpressao before touching this field.
		/// </summary>
		private ImpressaoBase impressao;
		private static readonly ILog log = LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );

		/// <summary>
		/// Builds the fixed homologation sale used by the test page. 2 units at 10.00 give 20.00,
		/// which matches totalItensVenda, valorTotalAutorizado and the single cash payment of 20.00
		/// with no change.
		/// </summary>
		private Venda CriarVendaTeste()
		{
			Venda venda = new Venda();
			venda.itens = new List<VendaItem>();
			venda.financeiro = new List<VendaFinanceiro>();
			venda.ambienteEmissao = Constantes.AMBIENTE_HOMOLOGACAO;

			VendaItem item = new VendaItem();
			item.codigo = "123456789";
			item.descricao = "Produto de Teste";
			item.quantidade = 2.000M;
			item.unidade = "UN";
			item.valorUnitario = 10.00M;
			item.valorDesconto = 0.00M;
			item.valorOutrasDespesas = 0.00M;
			item.valorTributosServico = 0.00M;
			item.totalRateioAcrescimo = 0.00M;
			item.totalRateioDesconto = 0.00M;
			item.tributoEstadual = 0.00M;
			item.tributoFederal = 0.00M;
			item.tributoMunicipal = 0.00M;
			venda.itens.Add( item );

			FormaPagamento formaPagamento = new FormaPagamento();
			formaPagamento.id = 1;
			formaPagamento.descricao = "DINHEIRO";
			formaPagamento.tipo = new TipoFormaPagamento( "01", "Dinheiro" );

			VendaFinanceiro financeiro = new VendaFinanceiro();
			financeiro.formaPagamento = formaPagamento;
			financeiro.troco = false;
			financeiro.valor = 20.00M;
			venda.financeiro.Add( financeiro );

			venda.serieDocumento = new SerieDocumento();
			venda.serieDocumento.serie = 1;
			venda.serieDocumento.numero = 9999;

			venda.totalItensVenda = 20.00M;
			venda.valorAcrescimo = 0.00M;
			venda.valorDesconto = 0.00M;
			venda.nomeOperador = "EMPRESA EXEMPLO";
			venda.valorTotalAutorizado = 20.00M;
			venda.chaveAutorizacao = "99999999999999999999999999999999999999999999";
			venda.token = "000001";
			// The test sale is stamped with the moment it is built.
			venda.dataHoraEmissao = DateTime.Now;
			venda.formaEmissao = Constantes.FORMA_EMISSAO_NORMAL;

			return venda;
		}

		private Impressao CriarImpressao()
		{
			DadosImpressora dadosImpressora = new DadosImpressora();
			dadosImpressora.fabricante = TFabricante.BEMATECH.ToString();
			dadosImpressora.modelo = TModelo.BEMATECH_MP_4200_TH;
			dadosImpressora.porta = "COM9";
			dadosImpressora.numeroColunas = 67;

			Venda v = new Venda();

			v.cliente = new VendaCliente();
			v.cliente.cpfCnpj = "11444777000161";
			v.cliente.endereco = "Rua Exemplo n100 Centro";
			v.cliente.nomeRazao = "Cliente Exemplo";
			v.cliente.bairro = "Centro";
			v.cliente.numero = "100";
			v.cliente.cidade = new Cidade();
			v.cliente.cidade.nome = "Maringá";
			v.cliente.cidade.uf = "PR";

			v.chaveAutorizacao = "41150911222333000181650050000007381000007384";
			v.protocoloAutorizacao = "141150000302422";
			v.dataHoraEmissao = new DateTime( 2015, 9, 3, 9, 36, 25 );
			v.mensagemDav = "DAV: 0000000012345";
			v.csc = "CSC_PLACEHOLDER";
			v.dataAutorizacaoXml = "2015-09-02T16:06:49-03:00";
			v.digitValue = "GbHMS+wv1hjVM82ds7oWvVm2OXo=";
			v.assinaturaQrCode =
				"Rl6Y38EIEEOqDHHBFSy/H+6az6NSMBJgj1zGjn4XfD1HTrFtITurxIaWvhwOws4BZByswvqOqQlCa6toP6m24uv4QGTRwaY2inmzP2+KHabnudac3yhOfPhs8OFI7sCV5wNVf/hARfKf8U1zVw6OKuNJbQCwhym/V8th76nnRdTWUZOEiVMN2y9isxlZLbA8783oL1Hs18IFTnmtXDlDmd1fYBaxE+n4eQQJQ1xh8hw3r+eEbQD4w5nYbDAnOUTUsMzfna/BMxnVtnSmq97bMqU8hE8dJYAdH/8yuvLLuKNZqeK3eOBitGrYTI4Os67VrtzQYK8NT6B0td3iUsuPDA==";
			v.token = "000001";
			v.valorTotalAutorizado = 55.00M;
			v.totalItensVenda = 56.00M;
			v.valorDesconto = 1.00M;
			v.nomeOperador = "SUPORTE";
			v.nomeVendedor = "VENDEDOR EXEMPLO";
			v.fonteTributos = "IBPT";
			v.numeroCFe = 789654;
			v.ambienteEmissao = Constantes.AMBIENTE_HOMOLOGACAO;

			VendaItem item;

			item = new VendaItem();
			item.descricao = "PRODUTO ISENTO";
			item.codigo = "89102";
			item.tributoEstadual = System.Decimal.One;
			item.tributoFederal = System.Decimal.One;
			item.tributoMunicipal = System.Decimal.One;
			item.valorDesconto = System.Decimal.One;
			item.valorOutrasDespesas = System.Decimal.Zero;
			item.valorUnitario = 20;
			item.quantidade = 2;
			item.totalRateioDesconto = 2.30M;
			item.unidade = "UND";

			VendaItem itemTributado;

			itemTributado = new VendaItem();
			itemTributado.valorOutrasDespesas = System.Decimal.Zero;
			itemTributado.valorUnitario = 40;
			itemTributado.valorDesconto = 3;
			itemTributado.quantidade = 3;
			itemTributado.totalRateioDesconto = 6.70M;
			itemTributado.unidade = "PACOTE";
			itemTributado.descricao = "PRODUTO TRIB 07% SAT";
			itemTributado.codigo = "89102";
			v.itens = new List<VendaItem>();
			v.itens.Add( item );
			v.itens.Add( itemTributado );

			FormaPagamento formaPagamento = new FormaPagamento();
			formaPagamento.descricao = "CHEQUE";
			formaPagamento.tipo = new TipoFormaPagamento( "02", "Cheque" );

			FormaPagamento formaPagamentoDinheiro = new FormaPagamento();
			formaPagamentoDinheiro.descricao = "DINHEIRO";
			formaPagamentoDinheiro.tipo = new TipoFormaPagamento( "01", "Dinheiro" );

			VendaFinanceiro financeiro = new VendaFinanceiro();
			financeiro.formaPagamento = formaPagamento;
			financeiro.valor = 3000;

			VendaFinanceiro financeiroDinheiro = new VendaFinanceiro();
			financeiroDinheiro.formaPagamento = formaPagamentoDinheiro;
			financeiroDinheiro.valor = 750;
			v.financeiro = new List<VendaFinanceiro>();
			v.financeiro.Add( financeiro );
			v.financeiro.Add( financeiroDinheiro );

			Detalhamento d = new Detalhamento();
			d.urlSefaz = "http://www.fazenda.pr.gov.br/";
			d.urlSefazConsulta = "http://www.dfeportal.fazenda.pr.gov.br/dfe-portal/rest/servico/consultaNFCe";
			d.numeroSerie = "900003726";

			d.empresa = new Empresa();
			d.empresa.cnpj = "11222333000181";
			d.empresa.inscricaoEstadual = "1234567890";
			d.empresa.inscricaoMunicipal = "123456";
			d.empresa.endereco = "Avenida Exemplo, 100 Sala 10 Maringá-PR";
			d.empresa.razaoSocial = "EMPRESA EXEMPLO LTDA";
			d.empresa.nomeFantasia = "EMPRESA EXEMPLO";

			d.tipoSolucao = TSolucao.NFCE;
			d.fusoHorario = "-03:00";

			d.documentoVinculado = new DocumentoVinculado();

			d.documentoVinculado.formaPagamento = "CARTÃO DÉBITO EMPRESA EXEMPLO";
			d.documentoVinculado.cdc = 10;
			d.documentoVinculado.quantidadeParcelas = 7;
			d.documentoVinculado.valorPagamento = 20.00M;
			d.documentoVinculado.conteudoImpressao = new List<string>();
			d.documentoVinculado.conteudoImpressao.Add( "   CIELO" );
			d.documentoVinculado.conteudoImpressao.Add( "   ELO CREDITO" );
			d.documentoVinculado.conteudoImpressao.Add( "  " );
			d.documentoVinculado.conteudoImpressao.Add( "  000000******0000-01/20" );

			Impressao documento = new Impressao();
			documento.venda = v;
			documento.detalhamento = d;

			documento.dadosImpressora = dadosImpressora;

			documento.venda.serieDocumento = new SerieDocumento();
			documento.venda.serieDocumento.serie = 5;
			documento.venda.serieDocumento.numero = 738;

			return documento;
		}

		private Impressao CriarImpressaoRG()
		{
			Impressao documento = new Impressao();

			documento.dadosImpressora = new DadosImpressora();
			documento.dadosImpressora.fabricante = TFabricante.ELGIN.ToString();
			documento.dadosImpressora.fabricante = TFabricante.EPSON.ToString();
			documento.dadosImpressora.modelo = TModelo.DARUMA_MINI;
			documento.dadosImpressora.modelo = TModelo.ELGIN_I9;
			documento.dadosImpressora.modelo = TModelo.EPSON_TM_T20;
			documento.dadosImpressora.porta = @"USB";
			documento.dadosImpressora.numeroColunas = 64;

			documento.detalhamento = new Detalhamento();
			documento.detalhamento.documentoVinculado = new DocumentoVinculado();

			documento.detalhamento.empresa = new Empresa();
			documento.detalhamento.empresa.cnpj = "11222333000181";
			documento.detalhamento.empresa.inscricaoEstadual = "1234567890";
			documento.detalhamento.empresa.inscricaoMunicipal = "123456";
			documento.detalhamento.empresa.endereco = "Avenida Exemplo, Sala 10";
			documento.detalhamento.empresa.razaoSocial = "EMPRESA EXEMPLO LTDA";
			documento.detalhamento.empresa.numero = "100";
			documento.detalhamento.empresa.bairro = "Centro";
			documento.detalhamento.empresa.nomeFantasia = "EMPRESA EXEMPLO";
			documento.detalhamento.empresa.cidade = new Cidade();
			documento.detalhamento.empresa.cidade.nome = "Maringá";
			documento.detalhamento.empresa.cidade.uf = "PR";

			documento.detalhamento.documentoVinculado.cer = 5;
			documento.detalhamento.documentoVinculado.coo = 3626;
			documento.detalhamento.documentoVinculado.gnf = 1329;
			documento.detalhamento.documentoVinculado.grg = 500;
			documento.detalhamento.documentoVinculado.emissao = DateTime.Now;
			documento.detalhamento.documentoVinculado.tituloRelatorio = "ESTORNO COMPROVANTE PAGAMENTO";

			documento.detalhamento.documentoVinculado.registros = new List<RegistroImpressao>();
			documento.detalhamento.documentoVinculado.registros.Add( new RegistroImpressao( "CPF/CNPJ: 111.444.777-35" ) );
			documento.detalhamento.documentoVinculado.registros.Add( new RegistroImpressao( " CLIENTE: CLIENTE EXEMPLO" ) );
			documento.detalhamento.documentoVinculado.registros.Add( new RegistroImpressao( "ENDEREÇO: MARINGÁ-PR" ) );
			documento.detalhamento.documentoVinculado.registros.Add( new RegistroImpressao( "" ) );
			documento.detalhamento.documentoVinculado.registros.Add( new RegistroImpressao( "", "RELAÇÃO DE PARCELAS", "" ) );
			documento.detalhamento.documentoVinculado.registros.Add( new RegistroImpressao( "PARCELA: 1", "VENCIMENTO:21/11/2015 R$", "40,00" ) );
			documento.detalhamento.documentoVinculado.registros.Add( new RegistroImpressao( "PARCELA: 2", "VENCIMENTO:21/12/2015 R$", "35,00" ) );
			documento.detalhamento.documentoVinculado.registros.Add( new RegistroImpressao( "" ) );
			documento.detalhamento.documentoVinculado.registros.Add( new RegistroImpressao( "", "CONFISSÃO DE DÍVIDA", "" ) );
			documento.detalhamento.documentoVinculado.registros.Add( new RegistroImpressao( "Confesso que devo, pagarei assim que puder" ) );
			documento.detalhamento.documentoVinculado.registros.Add( new RegistroImpressao( "Ciente, assino:___________________" ) );
			return documento;
		}

		/// <summary>
		/// Picks the backend from impressaoSpool and impressaoA4, then configures it with the same
		/// data. Traced case by case: spool false uses the manufacturer DLL and ignores
		/// impressaoA4; spool true with A4 true gives A4; spool true with A4 false gives Spooler. A
		/// null argument raises ValidacaoException, which the callers report as COD_ERRO.
		/// </summary>
		private void CriarImpressao( DadosImpressora impressora )
		{
			if( impressora == null )
			{
				throw new ValidacaoException( "Dados da impressora não informados" );
			}

			if( !impressora.impressaoSpool )
			{
				this.impressao = this.GetImpressoraDll( impressora.fabricante );
			}
			else if( impressora.impressaoA4 )
			{
				this.impressao = new A4();
			}
			else if( impressora.impressaoSpool )
			{
				this.impressao = new Spooler();
			}

			this.impressao.Configurar( impressora );
		}

		/// <summary>
		/// Matches the fabricante string against the Constantes names. An unknown value raises
		/// ValidacaoException, and so does null, because a string switch sends null to default.
		/// </summary>
		private ImpressaoBase GetImpressoraDll( string impressora )
		{
			switch( impressora )
			{
				case Constantes.BEMATECH:
					return new Bematech();
				case Constantes.DARUMA:
					return new Daruma();
				case Constantes.ELGIN:
					return new Elgin();
				case Constantes.EPSON:
					return new Epson();
				default:
					throw new ValidacaoException( "Fabricante inválido" );
			}
		}

		/// <summary>
		/// Parses the sale with MaxDepth raised to Int32.MaxValue, so nesting depth does not stop
		/// deserialization. The sale is then queued either directly or through the contingency
		/// path.
		/// </summary>
		public string ImprimirVenda( string conteudo )
		{
			log.Info( "inicio" );
			Retorno ret = new Retorno();

			try
			{
				JsonSerializerSettings configuracao = new JsonSerializerSettings();
				configuracao.MaxDepth = Int32.MaxValue;
				// A body of "null" yields a null documento, and the NullReferenceException on the
				// next line is returned as COD_EXCECAO.
				Impressao documento = JsonConvert.DeserializeObject<Impressao>( conteudo, configuracao );
				// Two copies are off here whatever the JSON sent; only the contingency path can
				// turn them back on.
				documento.imprimeDuasVias = false;

				// Must run before the branch, because both paths enqueue through this.impressao. A
				// missing venda fails at the branch and is returned as COD_EXCECAO.
				this.CriarImpressao( documento.dadosImpressora );

				if( documento.venda.emitidoContingencia )
				{
					ImprimirVendaEmitidaContingencia( documento );
				}
				else
				{
					this.impressao.AdicionarVendaFila( documento );
				}
			}
			catch( ValidacaoException e )
			{
				// A validation failure returns COD_ERRO with its message and any other exception
				// returns COD_EXCECAO. A call that succeeds returns the Retorno as constructed.
				ret.Atualizar( Constantes.COD_ERRO, e.Message );
			}
			catch( Exception e )
			{
				ret.Atualizar( Constantes.COD_EXCECAO, e.Message );
			}

			return JsonConvert.SerializeObject( ret );
		}

		/// <summary>
		/// Follows the ImprimirVenda flow, except that imprimeDuasVias keeps whatever the JSON sent
		/// and the document always goes to the pre-sale queue.
		/// </summary>
		public string ImprimirPreVenda( string conteudo )
		{
			log.Info( "inicio" );
			Retorno ret = new Retorno();

			try
			{
				JsonSerializerSettings configuracao = new JsonSerializerSettings();
				configuracao.MaxDepth = Int32.MaxValue;
				Impressao documento = JsonConvert.DeserializeObject<Impressao>( conteudo, configuracao );

				this.CriarImpressao( documento.dadosImpressora );

				this.impressao.AdicionarPreVendaFila( documento );
			}
			catch( ValidacaoException e )
			{
				ret.Atualizar( Constantes.COD_ERRO, e.Message );
			}
			catch( Exception e )
			{
				ret.Atualizar( Constantes.COD_EXCECAO, e.Message );
			}

			return JsonConvert.SerializeObject( ret );
		}

		private void ImprimirVendaEmitidaContingencia( Impressao documento )
		{
			log.Info( "inicio" );

			documento.imprimeDuasVias = ( TViaImpressao.TODOS.Equals( documento.venda.viaImpressao ) );

			this.impressao.AdicionarVendaFila( documento );
		}

		/// <summary>
		/// Same flow as ImprimirVenda, but with default serializer settings rather than the raised
		/// MaxDepth of the sale and pre-sale calls.
		/// </summary>
		public string ImprimirCancelamento( string conteudo )
		{
			log.Info( "inicio" );
			Retorno ret = new Retorno();

			try
			{
				Impressao documento = JsonConvert.DeserializeObject<Impressao>( conteudo );

				this.CriarImpressao( documento.dadosImpressora );

				this.impressao.AdicionarCancelamentoFila( documento );
			}
			catch( ValidacaoException e )
			{
				ret.Atualizar( Constantes.COD_ERRO, e.Message );
			}
			catch( Exception e )
			{
				ret.Atualizar( Constantes.COD_EXCECAO, e.Message );
			}

			return JsonConvert.SerializeObject( ret );
		}

		/// <summary>
		/// Keeps the printer data from the JSON but replaces any sale with CriarVendaTeste and
		/// forces an NFCE layout at -03:00. The JSON must carry detalhamento, or setting
		/// fusoHorario throws and the call returns COD_EXCECAO. Unlike the other calls, this one
		/// also logs both kinds of error.
		/// </summary>
		public string ImprimirPaginaTeste( string conteudo )
		{
			log.Info( "inicio" );
			Retorno ret = new Retorno();

			try
			{
				Impressao documento = JsonConvert.DeserializeObject<Impressao>( conteudo );

				this.CriarImpressao( documento.dadosImpressora );

				documento.venda = this.CriarVendaTeste();

				documento.detalhamento.fusoHorario = "-03:00";
				documento.detalhamento.tipoSolucao = TSolucao.NFCE;

				this.impressao.AdicionarVendaFila( documento );
			}
			catch( ValidacaoException e )
			{
				log.Error( e );
				ret.Atualizar( Constantes.COD_ERRO, e.Message );
			}
			catch( Exception e )
			{
				log.Error( e );
				ret.Atualizar( Constantes.COD_EXCECAO, e.Message );
			}

			return JsonConvert.SerializeObject( ret );
		}

		/// <summary>
		/// Queues the daily summary on the backend chosen from dadosImpressora, with the same
		/// parsing and error mapping as ImprimirCancelamento.
		/// </summary>
		public string EmitirRelatorioReducaoZ( string conteudo )
		{
			log.Info( "inicio" );
			Retorno ret = new Retorno();

			try
			{
				Impressao documento = JsonConvert.DeserializeObject<Impressao>( conteudo );

				this.CriarImpressao( documento.dadosImpressora );

				this.impressao.AdicionarResumoDiarioFila( documento );
			}
			catch( ValidacaoException e )
			{
				ret.Atualizar( Constantes.COD_ERRO, e.Message );
			}
			catch( Exception e )
			{
				ret.Atualizar( Constantes.COD_EXCECAO, e.Message );
			}

			return JsonConvert.SerializeObject( ret );
		}

		/// <summary>
		/// Queues the payment receipt, with the same parsing and error mapping as
		/// ImprimirCancelamento.
		/// </summary>
		public string ImprimirComprovantePagamento( string conteudo )
		{
			log.Info( "inicio" );
			Retorno ret = new Retorno();

			try
			{
				Impressao documento = JsonConvert.DeserializeObject<Impressao>( conteudo );

				this.CriarImpressao( documento.dadosImpressora );

				this.impressao.AdicionarComprovantePagamentoFila( documento );
			}
			catch( ValidacaoException e )
			{
				ret.Atualizar( Constantes.COD_ERRO, e.Message );
			}
			catch( Exception e )
			{
				ret.Atualizar( Constantes.COD_EXCECAO, e.Message );
			}

			return JsonConvert.SerializeObject( ret );
		}

		/// <summary>
		/// Queues the management report the same way as the other queue calls.
		/// </summary>
		public string ImprimirRelatorioGerencial( string conteudo )
		{
			log.Info( "inicio" );
			Retorno ret = new Retorno();

			try
			{
				Impressao documento = JsonConvert.DeserializeObject<Impressao>( conteudo );

				this.CriarImpressao( documento.dadosImpressora );
				this.impressao.AdicionarRelatorioGerencialFila( documento );
			}
			catch( ValidacaoException e )
			{
				ret.Atualizar( Constantes.COD_ERRO, e.Message );
			}
			catch( Exception e )
			{
				ret.Atualizar( Constantes.COD_EXCECAO, e.Message );
			}

			return JsonConvert.SerializeObject( ret );
		}

		/// <summary>
		/// Copies the current user's printer registry values into .DEFAULT before building the
		/// list. A failed copy is only written to the console, and the list is still serialized and
		/// returned.
		/// </summary>
		public string ConsultarImpressorasCadastradas()
		{
			this.GerenciarRegistros();

			return JsonConvert.SerializeObject( Funcoes.CarregarListaDeImpressoras() );
		}

		/// <summary>
		/// Answers with a default Retorno and touches no printer, so any reply shows the host is
		/// up.
		/// </summary>
		public string ConsultarStatusDrabeTo()
		{
			return ( JsonConvert.SerializeObject( new Retorno() ) );
		}

		/// <summary>
		/// CreateSubKey opens each .DEFAULT destination and creates it if absent, while OpenSubKey
		/// returns null for a missing source. AtualizarRegistro then fails for that pair alone, and
		/// the remaining pairs are still copied.
		/// </summary>
		private void GerenciarRegistros()
		{
			try
			{
				log.Info( "inicio" );

				RegistryKey destinoDispositivos = Registry.Users.CreateSubKey( @".DEFAULT\Software\Microsoft\Windows NT\CurrentVersion\Devices" );
				RegistryKey destinoPortas = Registry.Users.CreateSubKey( @".DEFAULT\Software\Microsoft\Windows NT\CurrentVersion\PrinterPorts" );
				RegistryKey destinoWindows = Registry.Users.CreateSubKey( @".DEFAULT\Software\Microsoft\Windows NT\CurrentVersion\Windows" );
				RegistryKey destinoConexoes = Registry.Users.CreateSubKey( @".DEFAULT\Printers\Connections" );

				RegistryKey origemDispositivos = Registry.CurrentUser.OpenSubKey( @"Software\Microsoft\Windows NT\CurrentVersion\Devices" );
				RegistryKey origemPortas = Registry.CurrentUser.OpenSubKey( @"Software\Microsoft\Windows NT\CurrentVersion\PrinterPorts" );
				RegistryKey origemWindows = Registry.CurrentUser.OpenSubKey( @"Software\Microsoft\Windows NT\CurrentVersion\Windows" );
				RegistryKey origemConexoes = Registry.CurrentUser.OpenSubKey( @"Printers\Connections" );

				this.AtualizarRegistro( origemDispositivos, destinoDispositivos );
				this.AtualizarRegistro( origemPortas, destinoPortas );
				this.AtualizarRegistro( origemWindows, destinoWindows );
				this.AtualizarRegistro( origemConexoes, destinoConexoes );
			}
			catch( Exception ex )
			{
				System.Console.WriteLine( string.Format( "Falha ao AtualizarRegistro {0}", ex.Message ) );
			}
		}

		/// <summary>
		/// Copies every value of origem onto destino under the same name, overwriting values
		/// already there; subkeys are not copied. Failures are written to the console and are not
		/// rethrown.
		/// </summary>
		private void AtualizarRegistro( RegistryKey origem, RegistryKey destino )
		{
			try
			{
				foreach( var chave in origem.GetValueNames() )
				{
					destino.SetValue( chave, origem.GetValue( chave ) );
				}
				destino.Close();
			}
			catch( Exception ex )
			{
				System.Console.WriteLine( string.Format( "Falha ao AtualizarRegistro {0}", ex.Message ) );
			}
		}
	}
}
