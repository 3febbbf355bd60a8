// Small helpers of the program: file dialog filters, stream copies, and whether the BDesktop program runs.
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Galmevo.Utils
{
    public static class Utilities
    {
        public const string BDESKTOP_PROCESS = "BDesktop";

        public static void CopyStream(Stream source, Stream destination)
        {
            source.CopyTo(destination);
        }

        // A file dialog filter of one entry: "description (patterns)|patterns".
        public static string BuildFilter(string description, params string[] patterns)
        {
            string list = string.Join(";", patterns);
            return description + " (" + list + ")|" + list;
        }

        // A file dialog filter of the given entry followed by all files.
        public static string BuildFilterAllFiles(string description, params string[] patterns)
        {
            return BuildFilter(description, patterns) + "|All files (*.*)|*.*";
        }

        // True while the BDesktop program runs on this machine (it keeps the resources up to date itself).
        public static bool CheckBDIsRunning()
        {
            Process[] processes = Process.GetProcessesByName(BDESKTOP_PROCESS);
            bool running = processes.Any();
            foreach (Process process in processes)
            {
                process.Dispose();
            }
            return running;
        }
    }
}
