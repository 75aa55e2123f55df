using System;
using ZendatixUtil;

namespace VelmeVo
{
    public partial class FrmAVPaymentCondition : FrmAVContactProperties
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

      
        public FrmAVPaymentCondition()
        {
            InitializeComponent();
        }
        private void FrmAVPaymentCondition_Load(object sender, EventArgs e)
        {
        }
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
            ((System.ComponentModel.ISupportInitialize)dtData).BeginInit();
            ((System.ComponentModel.ISupportInitialize)_bindingSource).BeginInit();
            gbActief.SuspendLayout();
            SuspendLayout();
            // 
            // knZendatixVervers
            // 
            ttZendatix.SetToolTip(knZendatixVervers, "Haal opnieuw gegevens uit database op");
            // 
            // knZendatixNieuw
            // 
            knZendatixNieuw.BackColor = System.Drawing.Color.Yellow;
            knZendatixNieuw.Text = "AccountView";
            ttZendatix.SetToolTip(knZendatixNieuw, "Maak verbinding met AccountView");
            knZendatixNieuw.UseVisualStyleBackColor = false;
            // 
            // FrmAVPaymentCondition
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1356, 602);
            Name = "FrmAVPaymentCondition";
            Text = "FrmAVPaymentCondition";
            Load += FrmAVPaymentCondition_Load;
            ((System.ComponentModel.ISupportInitialize)dtData).EndInit();
            ((System.ComponentModel.ISupportInitialize)_bindingSource).EndInit();
            gbActief.ResumeLayout(false);
            gbActief.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
