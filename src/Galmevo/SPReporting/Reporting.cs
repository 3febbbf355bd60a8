// Sets up the user's report folder with the report layouts shipped in the program's Reports folder.
using System.IO;
using Adapa.WinForms;

namespace Galmevo.SPReporting
{
    public static class Reporting
    {
        public static void Initialize()
        {
            string folder = AppUtils.GetAppDataSubfolder("Reports");
            string shipped = Path.Combine(AppUtils.ExePath(), "Reports");
            foreach (string file in Directory.Exists(shipped) ? Directory.GetFiles(shipped) : new string[0])
            {
                if (!File.Exists(Path.Combine(folder, Path.GetFileName(file))))
                {
                    File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
                }
            }
        }
    }
}
