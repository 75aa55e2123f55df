/*
 * Holds state shared by all forms: one AccountView helper, the open connection and administration
 * handles, and the login details that are asked for once and then reused.
 */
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
    }
}
