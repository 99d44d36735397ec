namespace Atualizador.Formularios
{
    partial class frmAtualizador
    {
        /// <summary>
        /// Variável de designer necessária.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Limpar os recursos que estão sendo usados.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Código gerado pelo Windows Form Designer

        private void InitializeComponent()
        {
            this.lblPortaManager = new System.Windows.Forms.Label();
            this.txtPortaManager = new MetroFramework.Controls.MetroTextBox();
            this.lblUsuarioManager = new System.Windows.Forms.Label();
            this.txtUsuarioManager = new MetroFramework.Controls.MetroTextBox();
            this.lblSenhaManager = new System.Windows.Forms.Label();
            this.txtSenhaManager = new MetroFramework.Controls.MetroTextBox();
            this.lblDiretorioPostgres = new System.Windows.Forms.Label();
            this.txtDiretorioPostgres = new MetroFramework.Controls.MetroTextBox();
            this.lblBancoQuadator = new System.Windows.Forms.Label();
            this.txtBancoQuadator = new MetroFramework.Controls.MetroTextBox();
            this.lblUsuarioQuadator = new System.Windows.Forms.Label();
            this.txtUsuarioQuadator = new MetroFramework.Controls.MetroTextBox();
            this.lblSenhaQuadator = new System.Windows.Forms.Label();
            this.txtSenhaQuadator = new MetroFramework.Controls.MetroTextBox();
            this.lblDiretorioAplicacao = new System.Windows.Forms.Label();
            this.txtDiretorioAplicacao = new MetroFramework.Controls.MetroTextBox();
            this.chkIDManager = new System.Windows.Forms.CheckBox();
            this.chkDrabeTo = new System.Windows.Forms.CheckBox();
            this.chkQuadaTor = new System.Windows.Forms.CheckBox();
            this.chkHabilitarLog = new System.Windows.Forms.CheckBox();
            this.btnTestarConexao = new System.Windows.Forms.Button();
            this.btnAtualizar = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblPortaManager
            // 
            this.lblPortaManager.AutoSize = true;
            this.lblPortaManager.Location = new System.Drawing.Point(20, 20);
            this.lblPortaManager.Name = "lblPortaManager";
            this.lblPortaManager.Text = "Porta do Manager (PostgreSQL)";
            // 
            // txtPortaManager
            // 
            this.txtPortaManager.Location = new System.Drawing.Point(260, 17);
            this.txtPortaManager.Name = "txtPortaManager";
            this.txtPortaManager.Size = new System.Drawing.Size(300, 20);
            this.txtPortaManager.TabIndex = 0;
            this.txtPortaManager.Text = "5432";
            // 
            // lblUsuarioManager
            // 
            this.lblUsuarioManager.AutoSize = true;
            this.lblUsuarioManager.Location = new System.Drawing.Point(20, 50);
            this.lblUsuarioManager.Name = "lblUsuarioManager";
            this.lblUsuarioManager.Text = "Usuário do Manager";
            // 
            // txtUsuarioManager
            // 
            this.txtUsuarioManager.Location = new System.Drawing.Point(260, 47);
            this.txtUsuarioManager.Name = "txtUsuarioManager";
            this.txtUsuarioManager.Size = new System.Drawing.Size(300, 20);
            this.txtUsuarioManager.TabIndex = 1;
            this.txtUsuarioManager.Text = "postgres";
            // 
            // lblSenhaManager
            // 
            this.lblSenhaManager.AutoSize = true;
            this.lblSenhaManager.Location = new System.Drawing.Point(20, 80);
            this.lblSenhaManager.Name = "lblSenhaManager";
            this.lblSenhaManager.Text = "Senha do Manager";
            // 
            // txtSenhaManager
            // 
            this.txtSenhaManager.Location = new System.Drawing.Point(260, 77);
            this.txtSenhaManager.Name = "txtSenhaManager";
            this.txtSenhaManager.Size = new System.Drawing.Size(300, 20);
            this.txtSenhaManager.TabIndex = 2;
            this.txtSenhaManager.UseSystemPasswordChar = true;
            // 
            // lblDiretorioPostgres
            // 
            this.lblDiretorioPostgres.AutoSize = true;
            this.lblDiretorioPostgres.Location = new System.Drawing.Point(20, 110);
            this.lblDiretorioPostgres.Name = "lblDiretorioPostgres";
            this.lblDiretorioPostgres.Text = "Diretório de instalação do PostgreSQL";
            // 
            // txtDiretorioPostgres
            // 
            this.txtDiretorioPostgres.Location = new System.Drawing.Point(260, 107);
            this.txtDiretorioPostgres.Name = "txtDiretorioPostgres";
            this.txtDiretorioPostgres.Size = new System.Drawing.Size(300, 20);
            this.txtDiretorioPostgres.TabIndex = 3;
            // 
            // lblBancoQuadator
            // 
            this.lblBancoQuadator.AutoSize = true;
            this.lblBancoQuadator.Location = new System.Drawing.Point(20, 140);
            this.lblBancoQuadator.Name = "lblBancoQuadator";
            this.lblBancoQuadator.Text = "Banco do QuadaTor (QUADATOR.FDB)";
            // 
            // txtBancoQuadator
            // 
            this.txtBancoQuadator.Location = new System.Drawing.Point(260, 137);
            this.txtBancoQuadator.Name = "txtBancoQuadator";
            this.txtBancoQuadator.Size = new System.Drawing.Size(300, 20);
            this.txtBancoQuadator.TabIndex = 4;
            this.txtBancoQuadator.Text = "C:\\QuadaTor\\BD\\QUADATOR.FDB";
            // 
            // lblUsuarioQuadator
            // 
            this.lblUsuarioQuadator.AutoSize = true;
            this.lblUsuarioQuadator.Location = new System.Drawing.Point(20, 170);
            this.lblUsuarioQuadator.Name = "lblUsuarioQuadator";
            this.lblUsuarioQuadator.Text = "Usuário do QuadaTor";
            // 
            // txtUsuarioQuadator
            // 
            this.txtUsuarioQuadator.Location = new System.Drawing.Point(260, 167);
            this.txtUsuarioQuadator.Name = "txtUsuarioQuadator";
            this.txtUsuarioQuadator.Size = new System.Drawing.Size(300, 20);
            this.txtUsuarioQuadator.TabIndex = 5;
            this.txtUsuarioQuadator.Text = "SYSDBA";
            // 
            // lblSenhaQuadator
            // 
            this.lblSenhaQuadator.AutoSize = true;
            this.lblSenhaQuadator.Location = new System.Drawing.Point(20, 200);
            this.lblSenhaQuadator.Name = "lblSenhaQuadator";
            this.lblSenhaQuadator.Text = "Senha do QuadaTor";
            // 
            // txtSenhaQuadator
            // 
            this.txtSenhaQuadator.Location = new System.Drawing.Point(260, 197);
            this.txtSenhaQuadator.Name = "txtSenhaQuadator";
            this.txtSenhaQuadator.Size = new System.Drawing.Size(300, 20);
            this.txtSenhaQuadator.TabIndex = 6;
            this.txtSenhaQuadator.UseSystemPasswordChar = true;
            // 
            // lblDiretorioAplicacao
            // 
            this.lblDiretorioAplicacao.AutoSize = true;
            this.lblDiretorioAplicacao.Location = new System.Drawing.Point(20, 230);
            this.lblDiretorioAplicacao.Name = "lblDiretorioAplicacao";
            this.lblDiretorioAplicacao.Text = "Diretório dos aplicativos";
            // 
            // txtDiretorioAplicacao
            // 
            this.txtDiretorioAplicacao.Location = new System.Drawing.Point(260, 227);
            this.txtDiretorioAplicacao.Name = "txtDiretorioAplicacao";
            this.txtDiretorioAplicacao.Size = new System.Drawing.Size(300, 20);
            this.txtDiretorioAplicacao.TabIndex = 7;
            this.txtDiretorioAplicacao.Text = "C:\\QuadaTor\\";
            // 
            // chkIDManager
            // 
            this.chkIDManager.AutoSize = true;
            this.chkIDManager.Location = new System.Drawing.Point(20, 260);
            this.chkIDManager.Name = "chkIDManager";
            this.chkIDManager.TabIndex = 8;
            this.chkIDManager.Text = "IDManager";
            // 
            // chkDrabeTo
            // 
            this.chkDrabeTo.AutoSize = true;
            this.chkDrabeTo.Location = new System.Drawing.Point(150, 260);
            this.chkDrabeTo.Name = "chkDrabeTo";
            this.chkDrabeTo.TabIndex = 9;
            this.chkDrabeTo.Text = "DrabeTo";
            // 
            // chkQuadaTor
            // 
            this.chkQuadaTor.AutoSize = true;
            this.chkQuadaTor.Location = new System.Drawing.Point(280, 260);
            this.chkQuadaTor.Name = "chkQuadaTor";
            this.chkQuadaTor.TabIndex = 10;
            this.chkQuadaTor.Text = "QuadaTor";
            // 
            // chkHabilitarLog
            // 
            this.chkHabilitarLog.AutoSize = true;
            this.chkHabilitarLog.Location = new System.Drawing.Point(410, 260);
            this.chkHabilitarLog.Name = "chkHabilitarLog";
            this.chkHabilitarLog.TabIndex = 11;
            this.chkHabilitarLog.Text = "Habilitar log";
            // 
            // btnTestarConexao
            // 
            this.btnTestarConexao.Location = new System.Drawing.Point(260, 300);
            this.btnTestarConexao.Name = "btnTestarConexao";
            this.btnTestarConexao.Size = new System.Drawing.Size(140, 28);
            this.btnTestarConexao.TabIndex = 12;
            this.btnTestarConexao.Text = "Testar conexão";
            this.btnTestarConexao.Click += new System.EventHandler(this.btnTestarConexao_Click);
            // 
            // btnAtualizar
            // 
            this.btnAtualizar.Location = new System.Drawing.Point(420, 300);
            this.btnAtualizar.Name = "btnAtualizar";
            this.btnAtualizar.Size = new System.Drawing.Size(140, 28);
            this.btnAtualizar.TabIndex = 13;
            this.btnAtualizar.Text = "Atualizar";
            this.btnAtualizar.Click += new System.EventHandler(this.btnAtualizar_Click);
            // 
            // frmAtualizador
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(590, 350);
            this.Controls.Add(this.lblPortaManager);
            this.Controls.Add(this.txtPortaManager);
            this.Controls.Add(this.lblUsuarioManager);
            this.Controls.Add(this.txtUsuarioManager);
            this.Controls.Add(this.lblSenhaManager);
            this.Controls.Add(this.txtSenhaManager);
            this.Controls.Add(this.lblDiretorioPostgres);
            this.Controls.Add(this.txtDiretorioPostgres);
            this.Controls.Add(this.lblBancoQuadator);
            this.Controls.Add(this.txtBancoQuadator);
            this.Controls.Add(this.lblUsuarioQuadator);
            this.Controls.Add(this.txtUsuarioQuadator);
            this.Controls.Add(this.lblSenhaQuadator);
            this.Controls.Add(this.txtSenhaQuadator);
            this.Controls.Add(this.lblDiretorioAplicacao);
            this.Controls.Add(this.txtDiretorioAplicacao);
            this.Controls.Add(this.chkIDManager);
            this.Controls.Add(this.chkDrabeTo);
            this.Controls.Add(this.chkQuadaTor);
            this.Controls.Add(this.chkHabilitarLog);
            this.Controls.Add(this.btnTestarConexao);
            this.Controls.Add(this.btnAtualizar);
            this.Name = "frmAtualizador";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblPortaManager;
        private MetroFramework.Controls.MetroTextBox txtPortaManager;
        private System.Windows.Forms.Label lblUsuarioManager;
        private MetroFramework.Controls.MetroTextBox txtUsuarioManager;
        private System.Windows.Forms.Label lblSenhaManager;
        private MetroFramework.Controls.MetroTextBox txtSenhaManager;
        private System.Windows.Forms.Label lblDiretorioPostgres;
        private MetroFramework.Controls.MetroTextBox txtDiretorioPostgres;
        private System.Windows.Forms.Label lblBancoQuadator;
        private MetroFramework.Controls.MetroTextBox txtBancoQuadator;
        private System.Windows.Forms.Label lblUsuarioQuadator;
        private MetroFramework.Controls.MetroTextBox txtUsuarioQuadator;
        private System.Windows.Forms.Label lblSenhaQuadator;
        private MetroFramework.Controls.MetroTextBox txtSenhaQuadator;
        private System.Windows.Forms.Label lblDiretorioAplicacao;
        private MetroFramework.Controls.MetroTextBox txtDiretorioAplicacao;
        private System.Windows.Forms.CheckBox chkIDManager;
        private System.Windows.Forms.CheckBox chkDrabeTo;
        private System.Windows.Forms.CheckBox chkQuadaTor;
        private System.Windows.Forms.CheckBox chkHabilitarLog;
        private System.Windows.Forms.Button btnTestarConexao;
        private System.Windows.Forms.Button btnAtualizar;
    }
}
