/*
 * Runs an update of the installed modules from one form: both buttons first check the text boxes
 * in order and focus the first empty or invalid one, then ConexaoFactory builds a PostgreSQL
 * connection for the Manager and a database-file connection for QuadaTor, which later steps read
 * back through its getters. An update reads the target version, checks QuadaTor.exe against the
 * database when that module is checked, renews each PDV's licence over HTTP, backs up both
 * databases and the checked modules' files, then runs each checked module's steps in a fixed
 * order. Any exception that escapes ends the run and is shown as an error.
 */
using Atualizador.BD;
using Atualizador.BD.Servicos;
using Atualizador.Objetos;
using Atualizador.Objetos.Atualizacoes;
using Atualizador.Objetos.Retornos;
using Atualizador.Utils;

using MetroFramework.Controls;
using MetroFramework.Forms;

using Newtonsoft.Json;

using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace Atualizador.Formularios
{
    /// <summary>
    /// Janela principal do atualizador: valida os dados de conexão, renova as licenças e atualiza os módulos selecionados
    /// </summary>
    public partial class frmAtualizador : MetroForm
    {
        public frmAtualizador()
        {
            InitializeComponent();
            // The caption is "Atualizador " followed by whatever Funcoes.ObterVersaoAtualizador
            // returns.
            Text = string.Format("Atualizador {0}", Funcoes.ObterVersaoAtualizador());
        }

        /// <summary>
        /// Only proves that both connections open and close; nothing is read or written, and a
        /// failure is shown with its full detail.
        /// </summary>
        private void btnTestarConexao_Click(object sender, EventArgs e)
        {
            if (!ValidarCampos())
                return;

            try
            {
                Conectar();
                Funcoes.ExibirMensagemSucesso(this, Mensagem.MSG_SUCC_CONEXAO_REALIZADA);
            }
            catch (Exception ex)
            {
                Funcoes.ExibirMensagemErro(this, Funcoes.GetDetalhamentoException(ex));
            }
        }

        private void btnAtualizar_Click(object sender, EventArgs e)
        {
            if (!ValidarCampos())
                return;

            // At least one of the three module boxes must be checked; the log box does not count.
            if (!chkIDManager.Checked && !chkDrabeTo.Checked && !chkQuadaTor.Checked)
            {
                Funcoes.ExibirMensagemErro(this, Mensagem.MSG_ERRO_NENHUM_MODULO_SELECIONADO);
                return;
            }

            string diretorioAplicacao = Funcoes.GetTexto(txtDiretorioAplicacao);
            if (!Directory.Exists(diretorioAplicacao))
            {
                Funcoes.ExibirMensagemComFoco(this, Mensagem.MSG_ERRO_DIRETORIO_INSTALACAO_INVALIDO, txtDiretorioAplicacao);
                return;
            }

            // Passed by ref so the path can be adjusted in place; later steps append file names
            // straight onto it, as in diretorioAplicacao + "QuadaTor.exe".
            Funcoes.ValidarContraBarraDiretorio(ref diretorioAplicacao);

            try
            {
                Atualizar(diretorioAplicacao);
            }
            catch (Exception ex)
            {
                Funcoes.ExibirMensagemErro(this, Funcoes.GetDetalhamentoException(ex));
            }
        }

        private bool ValidarCampos()
        {
            // The && chain stops at the first failing field, so only that field's message is shown
            // and focused; the port passes only when GetTextoNumerico reads it above zero, and the
            // QuadaTor database path reuses the directory message.
            return ValidarCampo(Funcoes.GetTextoNumerico(txtPortaManager) > 0, txtPortaManager, Mensagem.MSG_ERRO_PORTA_NAO_INFORMADA)
                && ValidarCampo(txtUsuarioManager, Mensagem.MSG_ERRO_USUARIO_NAO_INFORMADO)
                && ValidarCampo(txtSenhaManager, Mensagem.MSG_ERRO_SENHA_NAO_INFORMADA)
                && ValidarCampo(txtDiretorioPostgres, Mensagem.MSG_ERRO_DIRETORIO_NAO_INFORMADO)
                && ValidarCampo(txtBancoQuadator, Mensagem.MSG_ERRO_DIRETORIO_NAO_INFORMADO)
                && ValidarCampo(txtUsuarioQuadator, Mensagem.MSG_ERRO_USUARIO_NAO_INFORMADO)
                && ValidarCampo(txtSenhaQuadator, Mensagem.MSG_ERRO_SENHA_NAO_INFORMADA)
                && ValidarCampo(txtDiretorioAplicacao, Mensagem.MSG_ERRO_DIRETORIO_NAO_INFORMADO);
        }

        private bool ValidarCampo(MetroTextBox campo, string mensagem)
        {
            return ValidarCampo(!string.IsNullOrEmpty(Funcoes.GetTexto(campo)), campo, mensagem);
        }

        private bool ValidarCampo(bool valido, MetroTextBox campo, string mensagem)
        {
            // Shows the message and focuses the field only when the condition is false; the
            // condition is returned unchanged.
            if (!valido)
                Funcoes.ExibirMensagemComFoco(this, mensagem, campo);

            return valido;
        }

        /// <summary>
        /// Cria as conexões do Manager e do QuadaTor e abre e fecha cada uma
        /// </summary>
        private void Conectar()
        {
            // The Manager connection takes user, password, port and PostgreSQL directory, the
            // QuadaTor one user, password and database path; ConexaoFactory keeps both, so this
            // must run before any GetConexaoManager or GetConexaoPaf call.
            ConexaoFactory.CriarConexao(Funcoes.GetTexto(txtUsuarioManager), Funcoes.GetTexto(txtSenhaManager), Funcoes.GetTextoNumerico(txtPortaManager), Funcoes.GetTexto(txtDiretorioPostgres));
            ConexaoFactory.CriarConexao(Funcoes.GetTexto(txtUsuarioQuadator), Funcoes.GetTexto(txtSenhaQuadator), Funcoes.GetTexto(txtBancoQuadator));

            // Opening and closing at once only turns bad credentials or paths into an exception
            // before any work starts.
            ConexaoFactory.GetConexaoManager().Abrir();
            ConexaoFactory.GetConexaoManager().Fechar();
            ConexaoFactory.GetConexaoPaf().Abrir();
            ConexaoFactory.GetConexaoPaf().Fechar();
        }

        private void Atualizar(string diretorioAplicacao)
        {
            Conectar();

            ParametroService parametroService = new ParametroService();
            bool convenioNfe = false;
            // ValidarConvenioECF fills convenioNfe through ref; the value only reaches the
            // QuadaTor file update.
            parametroService.ValidarConvenioECF(ref convenioNfe);

            string versao = parametroService.ObterVersao().valor;

            if (chkQuadaTor.Checked)
            {
                // The shortened version stored in the database must equal the version of
                // QuadaTor.exe in the application directory, or the run stops before licences,
                // backups or files are touched.
                string versaoPaf = Funcoes.ObterVersaoResumida(parametroService.Obter(Constantes.PARAMETRO_PAF_VERSAO, false).valor);
                if (!versaoPaf.Equals(Funcoes.ObterVersaoApp(diretorioAplicacao + "QuadaTor.exe", false)))
                {
                    Funcoes.ExibirMensagemErro(this, Mensagem.MSG_ERRO_VERSAO_BD_DIFERE_APP);
                    return;
                }
            }

            // Licences are renewed before any backup; a false result has already shown its own
            // message.
            if (!RenovarLicencas(diretorioAplicacao))
                return;

            bool habilitarLog = chkHabilitarLog.Checked;
            AtualizacaoManager manager = new AtualizacaoManager(diretorioAplicacao) { habilitarLog = habilitarLog };
            AtualizacaoPrinter printer = new AtualizacaoPrinter(diretorioAplicacao) { habilitarLog = habilitarLog };
            AtualizacaoQuadator quadator = new AtualizacaoQuadator(diretorioAplicacao) { habilitarLog = habilitarLog };

            // Both databases are backed up whatever boxes are checked, then only the checked
            // modules' files; an exception here ends the run before any module changes.
            ConexaoFactory.GetConexaoManager().GerarBackup();
            ConexaoFactory.GetConexaoPaf().GerarBackup();
            if (chkIDManager.Checked) manager.RealizarBackup(versao);
            if (chkDrabeTo.Checked) printer.RealizarBackup(versao);
            if (chkQuadaTor.Checked) quadator.RealizarBackup(versao);
            Funcoes.ExibirMensagemSucesso(this, Mensagem.MSG_SUCC_BACKUP_REALIZADO);

            if (chkIDManager.Checked)
            {
                // Files are replaced before the scripts run, the XML configuration is rewritten
                // with the form's port, password and user, and the Windows service is published
                // before it is started.
                Executar(Mensagem.MSG_ERRO_MOVER_ARQUIVOS_IDMANAGER, () =>
                {
                    manager.AtualizarArquivos(versao, habilitarLog);
                    manager.ExecutarScripts(versao);
                    manager.AtualizarXMLConfiguracao(versao, Funcoes.GetTextoNumerico(txtPortaManager).ToString(), Funcoes.GetTexto(txtSenhaManager), Funcoes.GetTexto(txtUsuarioManager));
                    manager.PublicarServicoWindows();
                    manager.IniciarServicoWindows();
                });
                Funcoes.ExibirMensagemSucesso(this, Mensagem.MSG_SUCC_IDMANAGER_MOVIDO);
            }

            if (chkDrabeTo.Checked)
            {
                Executar(Mensagem.MSG_ERRO_MOVER_ARQUIVOS_DRABETO, () =>
                {
                    printer.GerenciarRegistros();
                    printer.AtualizarArquivos(versao, habilitarLog);
                    printer.PublicarServicoWindows();
                    printer.IniciarServicoWindows();
                });
                Funcoes.ExibirMensagemSucesso(this, Mensagem.MSG_SUCC_DRABETO_MOVIDO);
            }

            if (chkQuadaTor.Checked)
            {
                // These steps are not wrapped by Executar, so an error reaches the caller with its
                // own message, and no success message follows for this module.
                quadator.AtualizarArquivos(versao, convenioNfe, habilitarLog);
                quadator.ExecutarScripts(versao);
                quadator.AtualizarSkinsQuadator(versao);
                quadator.AtualizarIni();
                quadator.ReiniciarFirebird();
            }
        }

        private void Executar(string mensagemErro, Action etapas)
        {
            try
            {
                etapas();
            }
            catch (Exception ex)
            {
                // Prefixes the module's message to the error text, e.g. "X. Y"; the new exception
                // carries only this text, not the original exception.
                throw new Exception(string.Format("{0}. {1}", mensagemErro, ex.Message));
            }
        }

        /// <summary>
        /// Pede ao serviço de licença uma licença nova para cada PDV e grava as que ele conceder
        /// </summary>
        /// <returns>false quando a empresa não tem PDV ou o serviço recusa uma licença</returns>
        private bool RenovarLicencas(string diretorioAplicacao)
        {
            // One licence is requested per PDV, all for the same company.
            Empresa empresa = new EmpresaService().Obter();
            List<Pdv> pdvs = new PdvService().Listar();

            if (pdvs.Count == 0)
            {
                Funcoes.ExibirMensagemErro(this, Mensagem.MSG_ERRO_EMPRESA_SEM_PDV);
                return false;
            }

            // Read from the application directory joined with Constantes.NOME_ID_MANAGER; supplies
            // the solution type and the licence service's host and port.
            Configuracao configuracao = new Configuracao(diretorioAplicacao + Constantes.NOME_ID_MANAGER);
            int numeroConcentrador = new ParametroService().Obter(Constantes.PARAMETRO_NUMERO_PDV_CONCENTRADOR, true).GetValorInteiro();

            foreach (Pdv pdv in pdvs)
            {
                RetornoLicenca retorno = SolicitarLicenca(new Licenca(empresa, pdv, configuracao.tipoSolucao, numeroConcentrador), configuracao);

                // The first refused licence stops the loop; licences already saved for earlier
                // PDVs stay saved.
                if (!retorno.ValidarAtualizacao())
                {
                    Funcoes.ExibirMensagemErro(this, string.Format("{0} {1}", retorno.mensagem, retorno.detalhamento));
                    return false;
                }

                new PdvService().AtualizarLicenca(pdv.id, retorno.licenca);
            }

            Funcoes.ExibirMensagemSucesso(this, Mensagem.MSG_SUCC_LICENCA_ATUALIZADA);
            return true;
        }

        private RetornoLicenca SolicitarLicenca(Licenca licenca, Configuracao configuracao)
        {
            using (WebClient cliente = new WebClient())
            {
                cliente.Encoding = Encoding.UTF8;
                cliente.Headers[HttpRequestHeader.ContentType] = "application/json";
                string resposta = cliente.UploadString(string.Format("http://{0}:{1}/", configuracao.servicoLicencaIp, configuracao.servicoLicencaPorta), JsonConvert.SerializeObject(licenca));
                return JsonConvert.DeserializeObject<RetornoLicenca>(resposta);
            }
        }
    }
}
