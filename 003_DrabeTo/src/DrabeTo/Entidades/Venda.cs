using DrabeTo.Objetos.Enums;
using DrabeTo.Utils;
using System;
using System.Collections.Generic;

namespace DrabeTo.Entidades
{
    /// <summary>
    /// Informações da venda
    /// </summary>
    public class Venda
    {
        /// <summary>
        /// Valor de acréscimo em reais
        /// </summary>
        public decimal valorAcrescimo { get; set; }
        /// <summary>
        /// Valor de desconto em reais
        /// </summary>
        public decimal valorDesconto { get; set; }
        /// <summary>
        /// Valor total dos itens
        /// </summary>
        public decimal totalItensVenda { get; set; }
        /// <summary>
        /// Valor líquido (Valor dos itens + acréscimo - desconto)
        /// </summary>
        public decimal totalLiquido { get { return totalItensVenda + valorAcrescimo - valorDesconto - totalDescontoPromocional; } }
        /// <summary>
        /// Valor total do acréscimo ou do desconto
        /// </summary>
        public decimal totalAlteracaoSubtotal
        {
            get
            {
                return (valorAcrescimo > 0) ? valorAcrescimo : 0 - valorDesconto - totalDescontoPromocional;
            }
        }
        /// <summary>
        /// Valor autorizado
        /// </summary>
        public decimal valorTotalAutorizado { get; set; }
        /// <summary>
        /// Valor de desconto promocional
        /// </summary>
        public decimal totalDescontoPromocional { get; set; }
        /// <summary>
        /// Indica se existe rateio na venda (acréscimo ou desconto)
        /// </summary>
        public bool possuiRateio { get { return (valorAcrescimo > 0) || (valorDesconto > 0) || totalDescontoPromocional > 0; } }
        /// <summary>
        /// Informa a quantidade de itens válido desconsiderando os cancelados
        /// </summary>
        public int quantidadeItens
        {
            get
            {
                int retorno = 0;

                if (itens != null)
                {
                    foreach (var item in itens)
                    {
                        if (!item.cancelado)
                            retorno++;
                    }
                }

                return retorno;
            }
        }
        /// <summary>
        /// Série do documento fiscal
        /// </summary>
        public SerieDocumento serieDocumento { get; set; }
        /// <summary>
        /// Informações de identificação do cliente
        /// </summary>
        public VendaCliente cliente { get; set; }
        /// <summary>
        /// Valor de ICMS
        /// </summary>
        public decimal valorICMS { get; set; }
        /// <summary>
        /// Valor de ICMS desonerado
        /// </summary>
        public decimal valorDesonerado { get; set; }
        /// <summary>
        /// Nome do operador do Caixa
        /// </summary>
        public string nomeOperador { get; set; }
        /// <summary>
        /// Nome do outro operador (Vendedor)
        /// </summary>
        public string nomeVendedor { get; set; }
        /// <summary>
        /// Lista de produtos
        /// </summary>
        public List<VendaItem> itens { get; set; }
        /// <summary>
        /// Lista de formas de pagamento da venda
        /// </summary>
        public List<VendaFinanceiro> financeiro { get; set; }
        /// <summary>
        /// Origem da tabela do IBPT (Esse: 16.4%, Federal: 15,48% e Estatudal: 18,86%; Fonte: IBPT Empresômetro, 4599D3, 08/11/2018'),
        /// </summary>
        public string fonteTributos { get; set; }
        /// <summary>
        /// Chave de autorização da SEFAZ
        /// </summary>
        public string chaveAutorizacao { get; set; }
        /// <summary>
        /// Chave de cancelamento gerado pela SEFAZ
        /// </summary>
        public string chaveCancelamento { get; set; }
        /// <summary>
        /// Protocolo de autorização
        /// </summary>
        public string protocoloAutorizacao { get; set; }
        /// <summary>
        /// Protocolo de retorno do cancelamento
        /// </summary>
        public string protocoloCancelamento { get; set; }
        /// <summary>
        /// Mensagem a ser impressa no DAV
        /// </summary>
        public string mensagemDav { get; set; }
        /// <summary>
        /// Mensagem a ser impressa no PV
        /// </summary>
        public string mensagemPv { get; set; }
        /// <summary>
        /// Data e hora da recepção do xml pela SEFAZ
        /// </summary>
        public string dataAutorizacaoXml { get; set; }
        /// <summary>
        /// Data e hora da emissão da venda
        /// </summary>
        public DateTime dataHoraEmissao { get; set; }
        /// <summary>
        /// Número do CFe
        /// </summary>
        public long numeroCFe { get; set; }
        /// <summary>
        /// Número do CFe-S
        /// </summary>
        public long numeroCfeCancelamento { get; set; }
        /// <summary>
        /// Assinatura CFe SAT
        /// </summary>
        public string digitValue { get; set; }
        /// <summary>
        /// Token enviado pelo IDValida
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// Código de segurança
        /// </summary>
        public string csc { get; set; }
        /// <summary>
        /// Assinatura QRCodr
        /// </summary>
        public string assinaturaQrCode { get; set; }
        /// <summary>
        /// Ambiente de emissão (1 - Produção e 2 - Homologação)
        /// </summary>
        public int ambienteEmissao { get; set; }
        /// <summary>
        /// Forma de emissão (1-Normal, 2-Autorização SAT Pendente, 3-Emissão em contingência SAT, 4-Emissão em contingência offline SAT, 5-Emissão em contingência off-line DAV-EPC, 6-Emissão em contingência off-line FS-DA)
        /// </summary>
        public int formaEmissao { get; set; }
        /// <summary>
        /// Indica se o DAV foi impresso ou foi reimpresso
        /// </summary>
        public TViaImpressao viaImpressao { get; set; }
        /// <summary>
        /// Identificação do campo de observação ao fisco
        /// </summary>
        public string identificacaoObservacaoFisco { get; set; }
        /// <summary>
        /// Conteúdo do campo de observação ao fisco
        /// </summary>
        public string conteudoObservacaoFisco { get; set; }
        /// <summary>
        /// Observação livre
        /// </summary>
        public string observacao { get; set; }
        /// <summary>
        /// Observação a ser apresentada no DAV ou no PV 
        /// </summary>
        public string observacaoDavPv { get; set; }
        /// <summary>
        /// Informa se a venda foi emitida em ambiente de homologação
        /// </summary>
        public bool emitidoHomologacao { get { return Constantes.AMBIENTE_HOMOLOGACAO.Equals(ambienteEmissao); } }
        /// <summary>
        /// Indica se a venda foi emitida em contingencia offline 
        /// </summary>
        public bool emitidoContingencia { get { return !Constantes.FORMA_EMISSAO_NORMAL.Equals(formaEmissao); } }
        /// <summary>
        /// Retorna  número da série do documento formatado
        /// </summary>
        public string serieDocumentoFormatada
        {
            get
            {
                return string.Format("NFC-e nº: {0} Série: {1} Emissão: {2}",
                    serieDocumento.numero.ToString().PadLeft(9, '0'), serieDocumento.serie, dataHoraEmissao.ToString(Constantes.FORMATO_DATA_HORA_TRACO));
            }
        }
        /// <summary>
        /// Retorna a data de autorização formatada
        /// </summary>
        public string dataAutorizacaoFormatada
        {
            get
            {
                return string.Format("Data de autorização: {0}", Convert.ToDateTime(dataAutorizacaoXml).ToString(Constantes.FORMATO_DATA_HORA_TRACO));
            }
        }
        /// <summary>
        /// Retorna o número de protocolo formatado
        /// </summary>
        public string protocoloFormatado
        {
            get
            {
                return string.Format("Protocolo de autorização {0} - {1}", protocoloAutorizacao, dataHoraEmissao.ToString(Constantes.FORMATO_DATA_HORA_TRACO));
            }
        }
        /// <summary>
        /// Retorna o número de protocolo de cancelamento
        /// </summary>
        public string protocoloCancelamentoFormatado
        {
            get
            {
                return string.Format("Protocolo de Cancelamento {0} - {1}", protocoloCancelamento, dataHoraEmissao.ToString(Constantes.FORMATO_DATA_HORA_TRACO));
            }
        }
        /// <summary>
        /// Chave de autenticação formatada
        /// </summary>
        public string chaveAutorizacaoFormatada
        {
            get
            {
                return Funcoes.FormatarChaveAutorizacao(chaveAutorizacao);
            }
        }
    }
}
