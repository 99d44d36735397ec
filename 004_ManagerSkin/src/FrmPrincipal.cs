/*
 * Collects the database folder, login and skin image folder from the form, checks that a Firebird
 * connection can be opened, then empties table EN0630 and refills it with one JPEG row per
 * resolution, color and file found on disk. btnExecutar_Click checks the inputs, then calls
 * ValidarConexaoFirebird and AtualizarImagens in that order. Every database step uses the
 * connection returned by ConexaoFactory.GetConexaoPaf, opened and closed around each statement.
 * Progress and missing files are appended to txbLog, while input and connection errors are shown
 * in a message box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;
using Atualizador.BD;
using Atualizador.Objetos;
using Atualizador.Objetos.Vos;
using Atualizador.Utils;

namespace ManagerSkin
{
    public partial class FrmPrincipal : Form
    {
        public FrmPrincipal()
        {
            InitializeComponent();
        }

        private void btnExecutar_Click(object sender, EventArgs e)
        {
            // Each check throws, so the first blank field stops the run before the database is
            // touched, and the catch below shows its message.
            try
            {
                txbLog.Clear();

                if (String.IsNullOrWhiteSpace(txbDiretorioBanco.Text))
                    throw new Exception("Diretório do QUADATOR.FDB não informado!");

                if (String.IsNullOrWhiteSpace(txbUsuarioBanco.Text))
                    throw new Exception("Usuário do banco não informado!");

                if (String.IsNullOrWhiteSpace(txbSenhaBanco.Text))
                    throw new Exception("Senha do banco não informada!");

                if (String.IsNullOrWhiteSpace(txbDiretorioImagens.Text))
                    throw new Exception("Diretório dde imagens não informado!");

                String caminhoBanco = this.ObterCaminhoBanco();

                // Opening and closing the connection once here makes a bad path or login fail
                // before DeletarImagensBanco empties the table.
                this.ValidarConexaoFirebird(caminhoBanco);
                this.AtualizarImagens();
            }
            catch (Exception ex)
            {
                this.ExibirMensagem(ex.Message);
            }
        }

        private void btnDiretorioBanco_Click(object sender, EventArgs e)
        {
            this.IniciarSelectorDiretorios("Selecione o diretório de armazenamento do QUADATOR.FDB");

            if (DialogResult.OK == fbdDiretorio.ShowDialog())
            {
                String caminhoArquivo = fbdDiretorio.SelectedPath;
                Funcoes.ValidarContraBarraDiretorio(ref caminhoArquivo);
                // QUADATOR.FDB is appended with no separator of its own. The box keeps only the folder
                // and is cleared when the file is absent, so Executar's blank-folder check then
                // stops the run.
                caminhoArquivo = String.Format("{0}QUADATOR.FDB", caminhoArquivo);

                if (!File.Exists(caminhoArquivo))
                {
                    this.ExibirMensagem(String.Format("Arquivo => {0} não encontrado!", caminhoArquivo));
                    txbDiretorioBanco.Clear();
                }
                else
                    txbDiretorioBanco.Text = fbdDiretorio.SelectedPath;
            }
        }

        private void btnDiretorioImagens_Click(object sender, EventArgs e)
        {
            this.IniciarSelectorDiretorios("Selecione o diretório de imagens");

            if (DialogResult.OK == fbdDiretorio.ShowDialog())
            {
                txbDiretorioImagens.Text = fbdDiretorio.SelectedPath;
            }
        }

        private void ExibirMensagem(String mensagem)
        {
            MessageBox.Show(mensagem);
        }

        private void IniciarSelectorDiretorios(String descricao)
        {
            fbdDiretorio.Description = descricao;
            fbdDiretorio.RootFolder = Environment.SpecialFolder.MyComputer;
            fbdDiretorio.SelectedPath = @"C:\QuadaTor\BD\";
        }

        private void ValidarConexaoFirebird(String caminhoBanco)
        {
            ConexaoFactory.CriarConexao(txbUsuarioBanco.Text, txbSenhaBanco.Text, caminhoBanco);
            ConexaoFactory.GetConexaoPaf().Abrir();
            ConexaoFactory.GetConexaoPaf().Fechar();
        }

        /// <summary>
        /// Builds the file path the same way as btnDiretorioBanco_Click, but from the trimmed box
        /// text, so a typed folder works too.
        /// </summary>
        private String ObterCaminhoBanco()
        {
            String caminhoBanco = txbDiretorioBanco.Text.Trim();
            Funcoes.ValidarContraBarraDiretorio(ref caminhoBanco);
            return String.Format("{0}QUADATOR.FDB", caminhoBanco).Replace('\\', Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Errors here are logged rather than shown. An exception ends all remaining loops, and
        /// rows already deleted or inserted stay as they are.
        /// </summary>
        private void AtualizarImagens()
        {
            try
            {
                AdicionarMensagemLog("Processo iniciado => Aguarde conclusão");
                this.DeletarImagensBanco();
                String caminhoImagens = txbDiretorioImagens.Text.Trim();
                Funcoes.ValidarContraBarraDiretorio(ref caminhoImagens);
                Skin skin = new Skin(chkInfoAdicional.Checked);

                foreach (ResolucaoSkin resolucao in skin.resolucoes)
                {
                    // A resolution whose folder is missing is skipped without a log line; only
                    // missing files inside an existing resolution folder are logged.
                    if (!Directory.Exists(String.Format("{0}{1}", caminhoImagens, resolucao.resolucao)))
                        continue;

                    foreach (CorSkin cor in skin.cores)
                    {
                        // The UNIVERSAL resolution uses its own file list, and every other
                        // resolution uses skin.arquivos; either list is repeated for every color.
                        List<ArquivoSkin> arquivos = Constantes.RESOLUCAO_UNIVERSAL.Equals(resolucao.resolucao) ? skin.arquivosUniversais : skin.arquivos;

                        foreach (ArquivoSkin arquivo in arquivos)
                        {
                            // For example, an images folder ending in \SKINS\ with resolution R,
                            // color C and file F gives ...\SKINS\R\C\F.
                            String caminhoArquivo = String.Format(@"{0}{1}\{2}\{3}", caminhoImagens, resolucao.resolucao, cor.cor, arquivo.arquivo);

                            if (!File.Exists(caminhoArquivo))
                            {
                                AdicionarMensagemLog(String.Format("Arquivo não encontrado => {0}", caminhoArquivo));
                                continue;
                            }

                            Image imagem = Image.FromFile(caminhoArquivo.Replace('\\', Path.DirectorySeparatorChar));
                            // The color, resolution and file ids fill the VALUES list in that
                            // column order. The image goes in as the @Imagem parameter, re-encoded
                            // as JPEG whatever its source format.
                            String insert = String.Format("INSERT INTO EN0630 VALUES ({0}, {1}, {2}, @Imagem)", cor.id, resolucao.id, arquivo.id);
                            ParametroImagem parametro = new ParametroImagem("@Imagem", Funcoes.ConvertImageToByteArray(imagem, ImageFormat.Jpeg));
                            imagem.Dispose();
                            ConexaoFactory.GetConexaoPaf().Abrir();
                            ConexaoFactory.GetConexaoPaf().Executar(insert, parametro);
                            ConexaoFactory.GetConexaoPaf().Fechar();
                        }
                    }
                }

                AdicionarMensagemLog(Environment.NewLine + "Imagens atualizadas com sucesso");
            }
            catch (Exception ex)
            {
                AdicionarMensagemLog(String.Format("Falha ao atualizar imagens => {0}", ex.Message));
            }
        }

        private void AdicionarMensagemLog(String conteudo)
        {
            txbLog.AppendText(conteudo + Environment.NewLine);
        }

        /// <summary>
        /// Removes every row of EN0630 with no filter, so each run rebuilds the table only from the
        /// files found afterwards.
        /// </summary>
        private void DeletarImagensBanco()
        {
            AdicionarMensagemLog("Excluindo imagens");
            String delete = "DELETE FROM EN0630";
            ConexaoFactory.GetConexaoPaf().Abrir();
            ConexaoFactory.GetConexaoPaf().Executar(delete, null);
            ConexaoFactory.GetConexaoPaf().Fechar();
        }
    }
}
