/*
 * Base form that holds the login name, the password fields and protected handles for the
 * connection and administration, for forms derived from it.
 */
using System.Windows.Forms;
using ZendatixUtil;

namespace VelmeVo
{
    public partial class FrmAVStandaard : Form
    {
        public string formAVGebruiker = "";       
        public string formAVWachtwoord = "";
        public bool formIsAVSolo = false;
        protected AccountView oAV;
        protected object AV;
        protected object Admin;

        public FrmAVStandaard()
        {
            InitializeComponent();
        }
    }
  
  
}
