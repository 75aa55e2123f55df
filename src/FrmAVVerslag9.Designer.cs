using Edneeis.Controls;
using ZendatixUtil;

namespace VelmeVo
{
    partial class FrmAVVerslag9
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
            components = new System.ComponentModel.Container();
            label1 = new System.Windows.Forms.Label();
            tbAdministratie = new ZendatixUtil.ZendatixTextBox();
            tbVerslag = new ZendatixTextBox();
            label2 = new System.Windows.Forms.Label();
            tbLocatie = new ZendatixTextBox();
            label3 = new System.Windows.Forms.Label();
            knLocatie = new ZendatixButton();
            toolTip1 = new System.Windows.Forms.ToolTip(components);
            knExport = new ZendatixButton();
            knSluiten = new ZendatixButton();
            knOphalen = new ZendatixButton();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(24, 41);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(66, 13);
            label1.TabIndex = 0;
            label1.Text = "Administratie";
            // 
            // tbAdministratie
            // 
            tbAdministratie.Location = new System.Drawing.Point(122, 34);
            tbAdministratie.Name = "tbAdministratie";
            tbAdministratie.Size = new System.Drawing.Size(170, 20);
            tbAdministratie.TabIndex = 1;
            // 
            // tbVerslag
            // 
            tbVerslag.Location = new System.Drawing.Point(122, 60);
            tbVerslag.Name = "tbVerslag";
            tbVerslag.Size = new System.Drawing.Size(170, 20);
            tbVerslag.TabIndex = 3;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(24, 67);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(42, 13);
            label2.TabIndex = 2;
            label2.Text = "Verslag";
            // 
            // tbLocatie
            // 
            tbLocatie.Location = new System.Drawing.Point(122, 86);
            tbLocatie.Name = "tbLocatie";
            tbLocatie.Size = new System.Drawing.Size(170, 20);
            tbLocatie.TabIndex = 5;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(24, 93);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(42, 13);
            label3.TabIndex = 4;
            label3.Text = "Locatie";
            // 
            // knLocatie
            // 
            knLocatie.Location = new System.Drawing.Point(298, 84);
            knLocatie.Name = "knLocatie";
            knLocatie.Size = new System.Drawing.Size(30, 23);
            knLocatie.TabIndex = 6;
            knLocatie.Text = "...";
            toolTip1.SetToolTip(knLocatie, "Blader naar de directory");
            knLocatie.UseVisualStyleBackColor = true;
            knLocatie.Click += knLocatie_Click;
            // 
            // knExport
            // 
            knExport.Location = new System.Drawing.Point(217, 124);
            knExport.Name = "knExport";
            knExport.Size = new System.Drawing.Size(75, 23);
            knExport.TabIndex = 7;
            knExport.Text = "Export";
            knExport.UseVisualStyleBackColor = true;
            knExport.Click += knExport_Click;
            // 
            // knSluiten
            // 
            knSluiten.Location = new System.Drawing.Point(122, 124);
            knSluiten.Name = "knSluiten";
            knSluiten.Size = new System.Drawing.Size(75, 23);
            knSluiten.TabIndex = 8;
            knSluiten.Text = "Sluiten";
            knSluiten.UseVisualStyleBackColor = true;
            knSluiten.Click += knSluiten_Click;
            // 
            // knOphalen
            // 
            knOphalen.Location = new System.Drawing.Point(298, 59);
            knOphalen.Name = "knOphalen";
            knOphalen.Size = new System.Drawing.Size(30, 23);
            knOphalen.TabIndex = 9;
            knOphalen.Text = "Oph";
            toolTip1.SetToolTip(knOphalen, "Ophalen van lijst met verslagen in geselecteerde administratie");
            knOphalen.UseVisualStyleBackColor = true;
            knOphalen.Click += knOphalen_Click;
            // 
            // FrmAVVerslag9
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(610, 389);
            Controls.Add(knOphalen);
            Controls.Add(knSluiten);
            Controls.Add(knExport);
            Controls.Add(knLocatie);
            Controls.Add(tbLocatie);
            Controls.Add(label3);
            Controls.Add(tbVerslag);
            Controls.Add(label2);
            Controls.Add(tbAdministratie);
            Controls.Add(label1);
            Name = "FrmAVVerslag9";
            Text = "FrmAVVerslag9";
            Shown += FrmAVVerslag9_Shown;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private ZendatixTextBox tbAdministratie;
        private ZendatixTextBox tbVerslag;
        private System.Windows.Forms.Label label2;
        private ZendatixTextBox tbLocatie;
        private System.Windows.Forms.Label label3;
        private ZendatixButton knLocatie;
        private System.Windows.Forms.ToolTip toolTip1;
        private ZendatixButton knExport;
        private ZendatixButton knSluiten;
        private ZendatixButton knOphalen;
    }
}
