/*
 * Stand-ins for the controls of ZendatixUtil, the maker's own utility library that no registry
 * serves: a text box, a button with the properties that the designers set, and a grid.
 */
using System.Windows.Forms;

namespace ZendatixUtil
{
    public class ZendatixTextBox : TextBox
    {
    }

    public class ZendatixButton : Button
    {
        public string ContextHelpID { get; set; } = "";
        public TextBox pubBijbehorendeTextBox { get; set; }
        public bool ZendatixVeld { get; set; }
    }

    /// <summary>
    /// Makes no columns of its own: the callers add theirs. A caller that wants the columns of its
    /// data source sets AutoGenerateColumns to true after DataSource, and then they are made.
    /// </summary>
    public class ZendatixDataGridView : DataGridView
    {
        public string pubSQLDGV { get; set; } = "";
        public bool pubColumnsReadOnly { get; set; } = true;

        public ZendatixDataGridView()
        {
            base.AutoGenerateColumns = false;
        }

        public new bool AutoGenerateColumns
        {
            get { return base.AutoGenerateColumns; }
            set
            {
                base.AutoGenerateColumns = value;
                if (value && DataSource != null && Columns.Count == 0)
                {
                    object bron = DataSource;
                    DataSource = null;
                    DataSource = bron;
                }
            }
        }
    }
}
