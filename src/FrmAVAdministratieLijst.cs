/*
 * Shows a list of administrations in the inherited selection grid and records the one the user
 * picks. The caller fills pubdtAdministratieLijst before the grid is loaded. VulDGVAsync binds
 * that table and adds a code column, a description column and a choose-button column. A click on
 * that button copies the row's ADM_CODE into pubAdministratieCode, which the caller reads
 * afterwards.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;
using ZendatixUtil;

namespace VelmeVo
{
	public class FrmAVAdministratieLijst : FrmZendatixSelect
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Filled by the caller; while it has no columns, VulDGVAsync leaves the grid untouched.
		/// </summary>
		public DataTable pubdtAdministratieLijst = new DataTable();
		/// <summary>
		/// Stays empty until a Kies button is clicked; a later click overwrites an earlier choice.
		/// </summary>
		public String pubAdministratieCode = "";

		public FrmAVAdministratieLijst()
		{
			InitializeComponent();
		}

		protected override async Task VulDGVAsync()
		{
			await Task.Delay(1);

			if (pubdtAdministratieLijst.Columns.Count > 0)
			{
				// Clears the existing columns so that a repeated fill starts from an empty column
				// set before the three columns are added.
				this.dgvSelect.Columns.Clear();
				this.dgvSelect.DataSource = pubdtAdministratieLijst;
				Formulieren.AddTekstKolom(this.dgvSelect, "ADM_CODE", "CODE", "ADM_CODE", 10, 0, "", "L", false, true);
				Formulieren.AddTekstKolom(this.dgvSelect, "ADM_DESC", "Omschrijving", "ADM_DESC", 50, 0, "", "L", false, true);
				Formulieren.AddButtonKolom(dgvSelect, "knKies", "Kies", 5, @"Kies deze administratie");
			}
		}

		protected override void dgvSelect_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex == -1 || e.ColumnIndex == -1) { return; }   // Headerregel overgeslagen.

			string sKolom = this.dgvSelect.Columns[e.ColumnIndex].Name;

			switch (sKolom)
			{
				case "knKies":
					// Reads the ADM_CODE cell of the clicked row, so the bound table must contain
					// that column.
					pubAdministratieCode = dgvSelect.Rows[e.RowIndex].Cells["ADM_CODE"].Value.ToString();
					break;
				default:
					break;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Text = "FrmAVAdministratieLijst";
		}
	}
}
