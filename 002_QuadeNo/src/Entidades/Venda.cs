/*
 * Models a completed sale for receipt printing: header values, items, payments and the fiscal
 * authorization data. The derived properties compute totals and counts and build the formatted
 * text lines of the NFC-e or SAT layout. Several formatters dereference serieDocumento or parse
 * dataAutorizacaoXml, so those need valid values before the printed lines are read.
 */
using System;
using System.Collections.Generic;
using QuadeNo.Objetos.Enums;
using QuadeNo.Utils;

namespace QuadeNo.Entidades
{
    /// <summary>
    /// Modelo de objeto com os dados da venda efetuada
    /// </summary>
    public class Venda
    {
        public decimal valorAcrescimo { get; set; }
        public decimal totalItensVenda { get; set; }
        public decimal valorTotalAutorizado { get; set; }
        public decimal totalDescontoPromocional { get; set; }
        public decimal valorICMS { get; set; }
        public decimal valorDesonerado { get; set; }
        public string nomeOperador { get; set; }
        public string nomeVendedor { get; set; }
        public string fonteTributos { get; set; }
        public string chaveAutorizacao { get; set; }
        public string chaveCancelamento { get; set; }
        public string protocoloAutorizacao { get; set; }
        public string protocoloCancelamento { get; set; }
        public string mensagemDav { get; set; }
        public string mensagemPv { get; set; }
        public string dataAutorizacaoXml { get; set; }
        public string digitValue { get; set; }
        public string token { get; set; }
        public string csc { get; set; }
        public string assinaturaQrCode { get; set; }
        public DateTime dataHoraEmissao { get; set; }
        public long numeroCFe { get; set; }
        public long numeroCfeCancelamento { get; set; }
        public int ambienteEmissao { get; set; }
        public int formaEmissao { get; set; }
        public TViaImpressao viaImpressao { get; set; }
        public string identificacaoObservacaoFisco { get; set; }
        public string conteudoObservacaoFisco { get; set; }
        public string observacao { get; set; }
        public string observacaoDavPv { get; set; }
        public SerieDocumento serieDocumento { get; set; }
        public VendaCliente cliente { get; set; }
        public List<VendaItem> itens { get; set; }
        public List<VendaFinanceiro> financeiro { get; set; }
        //Campos de controle interno
        public decimal valorDesconto { get; set; }
        /// <summary>
        /// Example: items 100.00, surcharge 5.00, manual discount 10.00, promotion 3.00 gives
        /// 92.00.
        /// </summary>
        public decimal totalLiquido => totalItensVenda + valorAcrescimo - valorDesconto - totalDescontoPromocional;
        /// <summary>
        /// Returns the signed change applied to the subtotal: a positive surcharge, or a negative
        /// sum of discounts. When a surcharge is present, the discounts are left out of this value.
        /// </summary>
        public decimal totalAlteracaoSubtotal
        {
            get
            {
                if (this.valorAcrescimo > 0) //Se igual a zero o totalização da venda é sempre o desconto informado manualmente e promoção
                {
                    return this.valorAcrescimo;
                }
                // Example: discount 10.00 and promotion 3.00 with no surcharge returns -13.00.
                return 0 - this.valorDesconto - this.totalDescontoPromocional;
            }
        }
        /// <summary>
        /// True when any subtotal change exists that has to be spread across the items.
        /// </summary>
        public bool possuiRateio => this.valorAcrescimo > 0 || this.valorDesconto > 0 || this.totalDescontoPromocional > 0;
        public int quantidadeItens
        {
            get
            {
                // Counts only items that are not cancelled. A null item list counts as zero.
                int quantidadeItens = 0;
                if (itens != null)
                {
                    foreach (VendaItem item in itens)
                    {
                        if (!item.cancelado)
                        {
                            quantidadeItens++;
                        }
                    }
                }

                return quantidadeItens;
            }
        }
        // Emissão em homologação informa ao cliente a partir da impressão
        public bool emitidoHomologacao => Constantes.AMBIENTE_HOMOLOGACAO.Equals(ambienteEmissao);
        // Emissão em contingência
        public bool emitidoContingencia => !Constantes.FORMA_EMISSAO_NORMAL.Equals(formaEmissao);
        // Serie Documento Formatada - Retorno: NFC-e nº: xxxx   Série: x   Emissão: dd/mm/yyyy - HH:mm:ss
        public string serieDocumentoFormatada => $"NFC-e nº: {serieDocumento.numero.ToString().PadLeft(9, '0')}   Série: {serieDocumento.serie}   Emissão: {dataHoraEmissao.ToString(Constantes.FORMATO_DATA_HORA_TRACO)}";
        // Número do documento apenas - xxxxxx
        public string numeroDocumento => serieDocumento.numero.ToString();
        //Data de autorização do documento fiscal
        public string dataAutorizacaoFormatada => $"Data de autorização: {Convert.ToDateTime(dataAutorizacaoXml).ToString(Constantes.FORMATO_DATA_HORA_TRACO)}";
        //Retorno do protocolo da Sefaz - Protocolo de autorização 12345678 – 01/01/2017 12:00:00
        public string protocoloFormatado => $"Protocolo de autorização {protocoloAutorizacao} - {dataHoraEmissao.ToString(Constantes.FORMATO_DATA_HORA_TRACO)}";
        //Retorno do protocolo da Sefaz de cancelamento - Protocolo de Cancelamento 12345678 – 01/01/2017 12:00:00
        public string protocoloCancelamentoFormatado => $"Protocolo de Cancelamento {protocoloCancelamento} - {dataHoraEmissao.ToString(Constantes.FORMATO_DATA_HORA_TRACO)}"; 
        //Formatar Retorno formatado
        public string chaveAutorizacaoFormatada => Funcoes.FormatarChaveAutorizacao(chaveAutorizacao);
    }
}
