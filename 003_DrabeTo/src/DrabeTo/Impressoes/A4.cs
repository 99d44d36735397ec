/*
 * Sends print jobs to the GerenciadorPdf component instead of driving a device directly. Each
 * print method serializes the whole Impressao to JSON with Newtonsoft, passes it to the matching
 * GerenciadorPdf call and hands the JSON reply to ValidarRetorno. For sales and cancellations, a
 * SAT flag is derived from impressao.detalhamento.tipoSolucao. The static Gerenciador.imprimindo
 * flag is raised before each call and lowered afterwards, including in the catch block. Configurar
 * starts Gerenciador monitoring.
 */
using QuadeNo;
using DrabeTo.Objetos;
using DrabeTo.Objetos.Enums;
using DrabeTo.Utils;
using log4net;
using Newtonsoft.Json;
using System;
using System.Reflection;

namespace DrabeTo.Impressoes
{
    public class A4 : ImpressaoBase
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private string nomeImpressora;
        private TSolucao tipoSolucao;

        /// <summary>
        /// Starts Gerenciador monitoring and keeps dados.fabricante in nomeImpressora, which this
        /// class only logs.
        /// </summary>
        public override void Configurar(DadosImpressora dados)
        {
            Gerenciador.IniciarMonitoramento();
            nomeImpressora = dados.fabricante;
            log.Info(string.Format("Impressora => {0}", nomeImpressora));
        }

        /// <summary>
        /// Returns this instance itself as the printer to use.
        /// </summary>
        public override ImpressaoBase GetImpressora()
        {
            return this;
        }
        public override void ImprimirCancelamento(Impressao impressao)
        {
            try
            {
                log.Info("Inicio");
                // imprimindo stays true only while GerenciadorPdf works; it is cleared after the
                // call and again in the catch block, so a thrown exception cannot leave it set.
                Gerenciador.imprimindo = true;
                // Cancellation computes the SAT flag straight from
                // impressao.detalhamento.tipoSolucao without storing it in tipoSolucao.
                ValidarRetorno(GerenciadorPdf.ImprimirCancelamento(JsonConvert.SerializeObject(impressao), TSolucao.SAT.Equals(impressao.detalhamento.tipoSolucao)));
                Gerenciador.imprimindo = false;
                log.Info("Fim");
            }
            catch (Exception ex)
            {
                // Exceptions end here: they are logged, not rethrown.
                log.Error(ex);
                Gerenciador.imprimindo = false;
            }
        }
        public override void ImprimirComprovantePagamento(Impressao impressao)
        {
            log.Info("Não implementado");
            Gerenciador.imprimindo = false;
            throw new NotImplementedException();
        }
        public override void ImprimirRelatorioGerencial(Impressao impressao)
        {
            log.Info("Não implementado");
            Gerenciador.imprimindo = false;
            throw new NotImplementedException();

        }
        public override void ImprimirResumoDiario(Impressao impressao)
        {
            log.Info("Não implementado");
            Gerenciador.imprimindo = false;
            throw new NotImplementedException();
        }
        public override void ImprimirVenda(Impressao impressao)
        {
            try
            {
                log.Info("Inicio");
                Gerenciador.imprimindo = true;
                // tipoSolucao is stored before the call and passed on as a SAT flag that is true
                // only for TSolucao.SAT.
                tipoSolucao = impressao.detalhamento.tipoSolucao;
                ValidarRetorno(GerenciadorPdf.ImprimirVenda(JsonConvert.SerializeObject(impressao), TSolucao.SAT.Equals(tipoSolucao)));
                Gerenciador.imprimindo = false;
                log.Info("Fim");
            }
            catch (Exception ex)
            {
                log.Error(ex);
                Gerenciador.imprimindo = false;
            }
        }
        public override void ImprimirPreVenda(Impressao impressao)
        {
            try
            {
                log.Info("Inicio");
                Gerenciador.imprimindo = true;
                tipoSolucao = impressao.detalhamento.tipoSolucao;
                // Pre-sale printing sends only the serialized job, with no SAT flag.
                ValidarRetorno(GerenciadorPdf.ImprimirPreVenda(JsonConvert.SerializeObject(impressao)));
                Gerenciador.imprimindo = false;
                log.Info("Fim");
            }
            catch (Exception ex)
            {
                log.Error(ex);
                Gerenciador.imprimindo = false;
            }
        }

        /// <summary>
        /// Parses the JSON reply into Retorno and logs its mensagem when ValidarSucessoRetorno
        /// fails; it does not throw, so the caller goes on to clear imprimindo and log Fim.
        /// </summary>
        private void ValidarRetorno(string jsonRetorno)
        {
            var retorno = JsonConvert.DeserializeObject<Retorno>(jsonRetorno);
            if (!retorno.ValidarSucessoRetorno())
            {
                log.Error(string.Format("Falha no processamento no GerenciadorPdf, {0}", retorno.mensagem));
            }
        }
    }
}
