/*
 * Picks the PostgreSQL or the Firebird parameter DAO, and builds the database version parameter
 * from the newest sale when its row is missing.
 */
using Atualizador.BD;
using Atualizador.BD.Daos;
using Atualizador.Excecoes;
using Atualizador.Objetos;
using Atualizador.Utils;

namespace Atualizador.BD.Servicos
{
    public class ParametroService
    {
        public Parametro Obter(int id, bool parametroManager)
        {
            if (parametroManager)
            {
                return new DaoParametroManager().Obter(id);
            }
            else
            {
                return new DaoParametroPaf().Obter(id);
            }
        }

        public Parametro ObterVersao()
        {
            Parametro versao = new Parametro(Constantes.PARAMETRO_VERSAO_BANCO, "");

            try
            {
                // If the version row is missing, the version comes from the newest sale, is
                // inserted, and is then read back. ObterVersaoApp has already shortened it, and it
                // is shortened again below.
                versao = Obter(Constantes.PARAMETRO_VERSAO_BANCO, true);
            }
            catch (InexistenteException)
            {
                versao.valor = new VendaService().ObterVersaoApp();
                Salvar(versao, true);
                versao = Obter(Constantes.PARAMETRO_VERSAO_BANCO, true);
            }

            versao.valor = Funcoes.ObterVersaoResumida(versao.valor);
            return versao;
        }

        public void Salvar(Parametro parametro, bool criar = false)
        {
            new DaoParametroManager().Salvar(parametro, criar);
        }

        public void ValidarConvenioECF(ref bool convenioNfe)
        {
            Parametro parametro = Obter(Constantes.PARAMETRO_PAF_CONVENIO, false);
            // Both flags come from the Firebird convenio parameter; convenioNfe is written for the
            // caller even when the ECF check then throws.
            convenioNfe = parametro.GetValorBooleano(Constantes.CONVENIO_NFE);
            bool convenioECF = parametro.GetValorBooleano(Constantes.CONVENIO_ECF);

            if (convenioECF)
            {
                throw new ValidacaoException(Mensagem.MSG_ERRO_CONVENIO_ECF);
            }
        }
    }
}
