/*
 * Static entry points that take the print request as JSON and return the outcome as a JSON
 * Retorno. Each one deserializes an Impressao, creates an FrmRelatorio and calls the print method
 * that matches the document: sale, pre-sale or cancellation. For sales and cancellations, a flag
 * picks the SAT or the NFC-e layout. Any exception is converted into the returned object, so
 * callers always receive JSON and never an exception.
 */
using QuadeNo.Impressoes;
using QuadeNo.Objetos;
using Newtonsoft.Json;

namespace QuadeNo
{
    public class GerenciadorPdf
    {
        public static string ImprimirVenda(string jsonDadosImpressao, bool solucaoTipoSat)
        {
            // Starts as success. It is replaced by the report's result, or marked with the
            // exception code if deserialization or printing throws.
            Retorno retorno = new Retorno();
            try
            {
                // MaxDepth is raised to int.MaxValue so that deeply nested payloads are not
                // rejected by Newtonsoft's depth limit.
                Impressao impressao = JsonConvert.DeserializeObject<Impressao>(jsonDadosImpressao,
                    new JsonSerializerSettings {MaxDepth = int.MaxValue});
                FrmRelatorio frm = new FrmRelatorio();
                // true selects the SAT layout and false the NFC-e layout.
                retorno = solucaoTipoSat ? frm.ImprimirSat(impressao) : frm.ImprimirNfce(impressao);
            }
            catch (System.Exception e)
            {
                retorno.AtualizarExcecao(e);
            }

            // The serialized Retorno carries codigo, mensagem and valor in both the success and
            // the failure paths.
            return JsonConvert.SerializeObject(retorno);
        }

        public static string ImprimirPreVenda(string jsonDadosImpressao)
        {
            Retorno retorno = new Retorno();
            try
            {
                Impressao impressao = JsonConvert.DeserializeObject<Impressao>(jsonDadosImpressao,
                    new JsonSerializerSettings {MaxDepth = int.MaxValue});
                FrmRelatorio frm = new FrmRelatorio();
                // Pre-sale printing has one layout, so no SAT/NFC-e flag is taken.
                retorno = frm.ImprimirPreVenda(impressao);
            }
            catch (System.Exception e)
            {
                retorno.AtualizarExcecao(e);
            }

            return JsonConvert.SerializeObject(retorno);
        }

        public static string ImprimirCancelamento(string jsonDadosImpressao, bool solucaoTipoSat)
        {
            Retorno retorno = new Retorno();
            try
            {
                Impressao impressao = JsonConvert.DeserializeObject<Impressao>(jsonDadosImpressao,
                    new JsonSerializerSettings {MaxDepth = int.MaxValue});
                FrmRelatorio frm = new FrmRelatorio();
                // Same SAT/NFC-e choice as ImprimirVenda, applied to cancellation receipts.
                retorno = solucaoTipoSat
                    ? frm.ImprimirCancelamentoSat(impressao)
                    : frm.ImprimirCancelamentoNfce(impressao);
            }
            catch (System.Exception e)
            {
                retorno.AtualizarExcecao(e);
            }

            return JsonConvert.SerializeObject(retorno);
        }
    }
}
