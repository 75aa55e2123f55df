/*
 * Stand-in for Edneeis.Controls.MultiColumnComboBox, an outside control that no registry serves.
 * A ComboBox whose drop-down shows several columns of its bound rows side by side at the given
 * widths; a width of 0 hides that column. Selection works as in any ComboBox.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Edneeis.Controls
{
    public class MultiColumnComboBox : ComboBox
    {
        internal string[] KolomNamen = new string[0];
        internal int[] KolomBreedtes = new int[0];

        public MultiColumnComboBox()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0 && Items[e.Index] is DataRowView rij)
            {
                bool inLijst = (e.State & DrawItemState.ComboBoxEdit) == 0;
                int x = e.Bounds.Left;
                for (int i = 0; i < KolomNamen.Length; i++)
                {
                    if (KolomBreedtes[i] == 0) { continue; }
                    if (!inLijst && KolomNamen[i].ToUpper() != DisplayMember.ToUpper()) { continue; }
                    Rectangle vak = new Rectangle(x, e.Bounds.Top, inLijst ? KolomBreedtes[i] : e.Bounds.Width, e.Bounds.Height);
                    TextRenderer.DrawText(e.Graphics, rij[KolomNamen[i]].ToString(), e.Font, vak, e.ForeColor, TextFormatFlags.Left);
                    x += KolomBreedtes[i];
                }
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }
}
