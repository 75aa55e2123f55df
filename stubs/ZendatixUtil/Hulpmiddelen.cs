/*
 * Stand-ins for the small helpers of ZendatixUtil, the maker's utility library that no registry
 * serves: its settings (Program), the folder check (Computer) and the mail to the maker (EMail),
 * which only writes a trace line, as there is no mail server here.
 */
using System.Diagnostics;
using System.IO;

namespace ZendatixUtil
{
    public static class Program
    {
        /// <summary>Set for the maker's staff: they also see the programmer's debug messages.</summary>
        public static bool ZendatixMedewerker = false;
        /// <summary>The standard width of a grid column, in characters.</summary>
        public static int ZendatixBreedte = 10;
    }

    public static class Computer
    {
        /// <summary>True when the folder exists or can be made; otherwise shows the message.</summary>
        public static bool BestaatMyFiles(string Map, string Melding)
        {
            try
            {
                Directory.CreateDirectory(Map);
                return true;
            }
            catch
            {
                ZendatixMessageBoxNew.Show(Melding);
                return false;
            }
        }
    }

    public static class EMail
    {
        public static void MailToZendatixSync(string Onderwerp, string Bericht)
        {
            Trace.WriteLine("Mail aan Zendatix (niet verzonden, geen mailserver): " + Onderwerp + "\r\n" + Bericht);
        }
    }
}
