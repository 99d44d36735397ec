namespace ManagerSkin
{
    partial class FrmPrincipal
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.txbDiretorioBanco = new System.Windows.Forms.TextBox();
            this.txbUsuarioBanco = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txbSenhaBanco = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txbDiretorioImagens = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.btnExecutar = new System.Windows.Forms.Button();
            this.chkInfoAdicional = new System.Windows.Forms.CheckBox();
            this.fbdDiretorio = new System.Windows.Forms.FolderBrowserDialog();
            this.btnDiretorioBanco = new System.Windows.Forms.Button();
            this.btnDiretorioImagens = new System.Windows.Forms.Button();
            this.txbLog = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(79, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Diretório do BD";
            // 
            // txbDiretorioBanco
            // 
            this.txbDiretorioBanco.Location = new System.Drawing.Point(15, 25);
            this.txbDiretorioBanco.Name = "txbDiretorioBanco";
            this.txbDiretorioBanco.Size = new System.Drawing.Size(280, 20);
            this.txbDiretorioBanco.TabIndex = 1;
            this.txbDiretorioBanco.Text = "C:\\QuadaTor\\BD";
            // 
            // txbUsuarioBanco
            // 
            this.txbUsuarioBanco.Location = new System.Drawing.Point(15, 76);
            this.txbUsuarioBanco.Name = "txbUsuarioBanco";
            this.txbUsuarioBanco.Size = new System.Drawing.Size(137, 20);
            this.txbUsuarioBanco.TabIndex = 3;
            this.txbUsuarioBanco.Text = "SYSDBA";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 60);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(61, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Usuário BD";
            // 
            // txbSenhaBanco
            // 
            this.txbSenhaBanco.Location = new System.Drawing.Point(158, 76);
            this.txbSenhaBanco.MaxLength = 8;
            this.txbSenhaBanco.Name = "txbSenhaBanco";
            this.txbSenhaBanco.Size = new System.Drawing.Size(137, 20);
            this.txbSenhaBanco.TabIndex = 5;
            this.txbSenhaBanco.Text = "masterkey";
            this.txbSenhaBanco.UseSystemPasswordChar = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(155, 60);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Senha BD";
            // 
            // txbDiretorioImagens
            // 
            this.txbDiretorioImagens.Location = new System.Drawing.Point(15, 119);
            this.txbDiretorioImagens.Name = "txbDiretorioImagens";
            this.txbDiretorioImagens.Size = new System.Drawing.Size(280, 20);
            this.txbDiretorioImagens.TabIndex = 7;
            this.txbDiretorioImagens.Text = "C:\\QuadaTor\\BD\\SKINS";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 103);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(108, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Diretório das imagens";
            // 
            // btnExecutar
            // 
            this.btnExecutar.Location = new System.Drawing.Point(237, 323);
            this.btnExecutar.Name = "btnExecutar";
            this.btnExecutar.Size = new System.Drawing.Size(75, 23);
            this.btnExecutar.TabIndex = 8;
            this.btnExecutar.Text = "Executar";
            this.btnExecutar.UseVisualStyleBackColor = true;
            this.btnExecutar.Click += new System.EventHandler(this.btnExecutar_Click);
            // 
            // chkInfoAdicional
            // 
            this.chkInfoAdicional.AutoSize = true;
            this.chkInfoAdicional.Checked = true;
            this.chkInfoAdicional.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkInfoAdicional.Location = new System.Drawing.Point(15, 151);
            this.chkInfoAdicional.Name = "chkInfoAdicional";
            this.chkInfoAdicional.Size = new System.Drawing.Size(227, 17);
            this.chkInfoAdicional.TabIndex = 9;
            this.chkInfoAdicional.Text = "Versão com tela de informações adicionais";
            this.chkInfoAdicional.UseVisualStyleBackColor = true;
            // 
            // btnDiretorioBanco
            // 
            this.btnDiretorioBanco.Location = new System.Drawing.Point(298, 22);
            this.btnDiretorioBanco.Name = "btnDiretorioBanco";
            this.btnDiretorioBanco.Size = new System.Drawing.Size(19, 23);
            this.btnDiretorioBanco.TabIndex = 10;
            this.btnDiretorioBanco.UseVisualStyleBackColor = true;
            this.btnDiretorioBanco.Click += new System.EventHandler(this.btnDiretorioBanco_Click);
            // 
            // btnDiretorioImagens
            // 
            this.btnDiretorioImagens.Location = new System.Drawing.Point(298, 116);
            this.btnDiretorioImagens.Name = "btnDiretorioImagens";
            this.btnDiretorioImagens.Size = new System.Drawing.Size(19, 23);
            this.btnDiretorioImagens.TabIndex = 11;
            this.btnDiretorioImagens.UseVisualStyleBackColor = true;
            this.btnDiretorioImagens.Click += new System.EventHandler(this.btnDiretorioImagens_Click);
            // 
            // txbLog
            // 
            this.txbLog.Location = new System.Drawing.Point(15, 196);
            this.txbLog.Multiline = true;
            this.txbLog.Name = "txbLog";
            this.txbLog.Size = new System.Drawing.Size(297, 121);
            this.txbLog.TabIndex = 13;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 180);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(100, 13);
            this.label5.TabIndex = 12;
            this.label5.Text = "Log processamento";
            // 
            // FrmPrincipal
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(324, 356);
            this.Controls.Add(this.txbLog);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.btnDiretorioImagens);
            this.Controls.Add(this.btnDiretorioBanco);
            this.Controls.Add(this.chkInfoAdicional);
            this.Controls.Add(this.btnExecutar);
            this.Controls.Add(this.txbDiretorioImagens);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txbSenhaBanco);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txbUsuarioBanco);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txbDiretorioBanco);
            this.Controls.Add(this.label1);
            this.Name = "FrmPrincipal";
            this.Text = "ManagerSkin";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txbDiretorioBanco;
        private System.Windows.Forms.TextBox txbUsuarioBanco;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txbSenhaBanco;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txbDiretorioImagens;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnExecutar;
        private System.Windows.Forms.CheckBox chkInfoAdicional;
        private System.Windows.Forms.FolderBrowserDialog fbdDiretorio;
        private System.Windows.Forms.Button btnDiretorioBanco;
        private System.Windows.Forms.Button btnDiretorioImagens;
        private System.Windows.Forms.TextBox txbLog;
        private System.Windows.Forms.Label label5;
    }
}
