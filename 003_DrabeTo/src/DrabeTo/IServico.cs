/*
 * WCF contract whose operations all return a string. The print and report operations each take
 * their whole input as one string, and the two Consultar operations take none, so client and
 * implementation must agree on the string format.
 */
using System.ServiceModel;

namespace DrabeTo
{
    [ServiceContract]
    public interface IServico
    {
        [OperationContract]
        string ImprimirVenda(string conteudo);

        [OperationContract]
        string ImprimirPreVenda(string conteudo);

        [OperationContract]
        string ImprimirCancelamento(string conteudo);

        [OperationContract]
        string ImprimirPaginaTeste(string conteudo);

        [OperationContract]
        string ImprimirComprovantePagamento(string conteudo);

        [OperationContract]
        string ImprimirRelatorioGerencial(string conteudo);

        [OperationContract]
        string EmitirRelatorioReducaoZ(string conteudo);

        [OperationContract]
        string ConsultarImpressorasCadastradas();

        [OperationContract]
        string ConsultarStatusDrabeTo();
    }
}
