using System.Windows.Forms;
using ZendatixUtil;

namespace VelmeVo
{
    partial class FrmAVStandaard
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
            ttZendatix = new ToolTip(components);
            SuspendLayout();
            // 
            // FrmAVStandaard
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1122, 512);
            Name = "FrmAVStandaard";
            Text = "FrmAVStandaard";
            ResumeLayout(false);
        }

        #endregion

        protected ToolTip ttZendatix;
    }
}
