// The program's log files and their level, and the user's preference store.
using System.Diagnostics;
using System.IO;
using Adapa.WinForms;

namespace Adapa.Utils.IO
{
    public enum LogLevel { Error, Info, Debug, Detail, Verbose }

    public class LogFile
    {
        public static LogFile Instance { get; } = new LogFile();

        public LogLevel DiagnosticLevel
        {
            get { return AppUtils.DiagnosticLevel; }
            set { AppUtils.DiagnosticLevel = value; }
        }

        public static void Add(LogLevel level, string message)
        {
            if (level == LogLevel.Error)
            {
                AppUtils.LogError(message);
            }
            else if (level == LogLevel.Info)
            {
                AppUtils.LogInfo(message);
            }
            else
            {
                AppUtils.LogDebug(message);
            }
        }

        public void OpenFile()
        {
            Open(AppUtils.LogFileName);
        }

        public void OpenSessionFile()
        {
            Open(AppUtils.SessionLogFileName);
        }

        public void OpenFolder()
        {
            Open(AppUtils.AppDataFolder());
        }

        private static void Open(string path)
        {
            if (!Directory.Exists(path))
            {
                File.AppendAllText(path, "");
            }
            Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
        }
    }

    public static class PreferenceMgr
    {
        public static PreferenceStore UserData { get { return AppUtils.UserData; } }

        public static void ReadStore()
        {
            AppUtils.ReadPreferences();
        }
    }
}
