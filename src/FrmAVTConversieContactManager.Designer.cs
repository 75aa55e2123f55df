using System.Windows.Forms;
using Edneeis.Controls;

namespace VelmeVo
{
    partial class frmAVTConversieContactManager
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
            dgvAdminList = new ZendatixUtil.ZendatixDataGridView();
            knAccountView = new ZendatixUtil.ZendatixButton();
            toolTip1 = new System.Windows.Forms.ToolTip(components);
            knSluiten = new ZendatixUtil.ZendatixButton();
            tbGebruiker = new ZendatixUtil.ZendatixTextBox();
            tbWachtwoord = new ZendatixUtil.ZendatixTextBox();
            ((System.ComponentModel.ISupportInitialize)dgvAdminList).BeginInit();
            SuspendLayout();
            // 
            // dgvAdminList
            // 
            dgvAdminList.AllowUserToAddRows = false;
            dgvAdminList.AllowUserToDeleteRows = false;
            dgvAdminList.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            dgvAdminList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvAdminList.Location = new System.Drawing.Point(21, 58);
            dgvAdminList.Name = "dgvAdminList";
            dgvAdminList.ReadOnly = true;
            dgvAdminList.Size = new System.Drawing.Size(259, 198);
            dgvAdminList.TabIndex = 0;
            dgvAdminList.CellClick += dgvAdminList_CellClick;
            // 
            // knAccountView
            // 
            knAccountView.Location = new System.Drawing.Point(22, 14);
            knAccountView.Name = "knAccountView";
            knAccountView.Size = new System.Drawing.Size(85, 23);
            knAccountView.TabIndex = 1;
            knAccountView.Text = "AccountView";
            toolTip1.SetToolTip(knAccountView, "Leg contact met AccountView en haal een lijst met administraties op");
            knAccountView.UseVisualStyleBackColor = true;
            knAccountView.Click += knAccountView_Click;
            // 
            // knSluiten
            // 
            knSluiten.Location = new System.Drawing.Point(113, 14);
            knSluiten.Name = "knSluiten";
            knSluiten.Size = new System.Drawing.Size(75, 23);
            knSluiten.TabIndex = 2;
            knSluiten.Text = "Sluiten";
            knSluiten.UseVisualStyleBackColor = true;
            knSluiten.Click += knSluiten_Click;
            // 
            // tbGebruiker
            // 
            tbGebruiker.Location = new System.Drawing.Point(194, 1);
            tbGebruiker.Name = "tbGebruiker";
            tbGebruiker.Size = new System.Drawing.Size(100, 20);
            tbGebruiker.TabIndex = 3;
            tbGebruiker.Visible = false;
            // 
            // tbWachtwoord
            // 
            tbWachtwoord.Location = new System.Drawing.Point(194, 27);
            tbWachtwoord.Name = "tbWachtwoord";
            tbWachtwoord.Size = new System.Drawing.Size(100, 20);
            tbWachtwoord.TabIndex = 4;
            tbWachtwoord.Visible = false;
            // 
            // frmAVTConversieContactManager
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(292, 280);
            Controls.Add(tbWachtwoord);
            Controls.Add(tbGebruiker);
            Controls.Add(knSluiten);
            Controls.Add(knAccountView);
            Controls.Add(dgvAdminList);
            Name = "frmAVTConversieContactManager";
            Text = "frmAVTConversie";
            Load += frmAVTConversie_Load;
            ((System.ComponentModel.ISupportInitialize)dgvAdminList).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private ZendatixUtil.ZendatixDataGridView dgvAdminList;
        private ZendatixUtil.ZendatixButton knAccountView;
        private ToolTip toolTip1;
        private ZendatixUtil.ZendatixButton knSluiten;
        private ZendatixUtil.ZendatixTextBox tbGebruiker;
        private ZendatixUtil.ZendatixTextBox tbWachtwoord;
    }
}
