/*
 * Asks the AccountView user name and password. OK puts them in pubAVGebruiker and pubAVWachtwoord
 * and, when a calling form is given, also in that form's tbGebruiker and tbWachtwoord boxes, and
 * then closes the dialog.
 */
using System;
using System.Windows.Forms;

using ZendatixUtil;

namespace VelmeVo
{
    public class FrmAVAanlog : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label label1;
        private Label label2;
        private ZendatixTextBox tbGebruiker;
        private ZendatixTextBox tbWachtwoord;
        private ZendatixButton knOK;

        public string pubAVGebruiker = "";
        public string pubAVWachtwoord = "";
        public Form AanroependFormulier;

        public FrmAVAanlog()
        {
            InitializeComponent();
        }

        private void knOK_Click(object sender, EventArgs e)
        {
            pubAVGebruiker = tbGebruiker.Text;
            pubAVWachtwoord = tbWachtwoord.Text;
            if (AanroependFormulier != null)
            {
                AanroependFormulier.Controls["tbGebruiker"].Text = pubAVGebruiker;
                AanroependFormulier.Controls["tbWachtwoord"].Text = pubAVWachtwoord;
            }
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tbGebruiker = new ZendatixUtil.ZendatixTextBox();
            this.tbWachtwoord = new ZendatixUtil.ZendatixTextBox();
            this.knOK = new ZendatixUtil.ZendatixButton();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Text = "Gebruikersnaam";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 41);
            this.label2.Name = "label2";
            this.label2.Text = "Wachtwoord";
            // 
            // tbGebruiker
            // 
            this.tbGebruiker.Location = new System.Drawing.Point(110, 12);
            this.tbGebruiker.Name = "tbGebruiker";
            this.tbGebruiker.Size = new System.Drawing.Size(150, 20);
            this.tbGebruiker.TabIndex = 0;
            // 
            // tbWachtwoord
            // 
            this.tbWachtwoord.Location = new System.Drawing.Point(110, 38);
            this.tbWachtwoord.Name = "tbWachtwoord";
            this.tbWachtwoord.Size = new System.Drawing.Size(150, 20);
            this.tbWachtwoord.TabIndex = 1;
            this.tbWachtwoord.UseSystemPasswordChar = true;
            // 
            // knOK
            // 
            this.knOK.Location = new System.Drawing.Point(185, 70);
            this.knOK.Name = "knOK";
            this.knOK.Size = new System.Drawing.Size(75, 23);
            this.knOK.TabIndex = 2;
            this.knOK.Text = "OK";
            this.knOK.UseVisualStyleBackColor = true;
            this.knOK.Click += new System.EventHandler(this.knOK_Click);
            // 
            // FrmAVAanlog
            // 
            this.AcceptButton = this.knOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(274, 105);
            this.Controls.Add(this.knOK);
            this.Controls.Add(this.tbWachtwoord);
            this.Controls.Add(this.tbGebruiker);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FrmAVAanlog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Aanmelden bij AccountView";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
