/*
 * Holds state shared by all forms: one AccountView helper, the open connection and administration
 * handles, and the login details that are asked for once and then reused.
 */
using System;
using System.Windows.Forms;
using ZendatixUtil;

namespace VelmeVo
{
    public static class Program
    {
        public static object AV;
        public static object Admin;
        public static string AVGebruiker = "";
        public static string AVWachtwoord = "";
        public static string ZendatixWachtWoord = "CHANGE_ME";
        public static bool ZendatixMedewerker = false;
        public static bool ShowDebugMessages = false;
        public static string AVAdministratie = "";
        public static AccountView oAV = new AccountView();

        /// <summary>
        /// Starts the screen whose class name is the first argument.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            string[] Schermen = { "FrmAVOpenItem", "FrmAVVerslag9", "frmAVTConversieContactManager", "FrmAVElectronischFactureren", "FrmAVPaymentCondition" };
            if (args.Length == 0 || Array.IndexOf(Schermen, args[0]) == -1)
            {
                Console.WriteLine("Gebruik: VelmeVo.exe <scherm>, met als scherm een van: " + string.Join(", ", Schermen));
                return 1;
            }
            Application.EnableVisualStyles();
            Application.Run((Form)Activator.CreateInstance(Type.GetType("VelmeVo." + args[0])));
            return 0;
        }
    }
}
