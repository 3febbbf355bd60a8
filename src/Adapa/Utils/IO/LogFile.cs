// The program's log files and their level, and the user's preference store.
using System.Diagnostics;
using System.IO;
using Adapa.WinForms;

namespace Adapa.Utils.IO
{
    /// <summary>
    /// The order matters: AppUtils filters with &gt;=. A diagnostic level of Debug or Detail lets
    /// Debug messages through, and any level but Error lets Info messages through.
    /// </summary>
    public enum LogLevel { Error, Info, Verbose, Debug, Detail }

    public class LogFile
    {
        public static LogFile Instance { get; } = new LogFile();

        /// <summary>
        /// Reads and writes AppUtils.DiagnosticLevel, so every caller shares one level.
        /// </summary>
        public LogLevel DiagnosticLevel
        {
            get { return AppUtils.DiagnosticLevel; }
            set { AppUtils.DiagnosticLevel = value; }
        }

        /// <summary>
        /// Verbose, Debug and Detail all go to LogDebug, so they appear only at Debug level or
        /// above; Error is always written.
        /// </summary>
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
            // A missing log file is created empty first, so it can be opened before anything was
            // logged. Appending empty text leaves an existing file unchanged.
            if (!Directory.Exists(path))
            {
                File.AppendAllText(path, "");
            }
            // Mono's shell execute does not reach the desktop's opener, so there the opener is run by its name.
            bool windows = System.Environment.OSVersion.Platform == System.PlatformID.Win32NT;
            // The path is quoted so that a path with spaces reaches xdg-open as one argument.
            // Process.Start can return null, hence the conditional Dispose.
            Process.Start(windows ? new ProcessStartInfo(path) { UseShellExecute = true } : new ProcessStartInfo("xdg-open", "\"" + path + "\"") { UseShellExecute = false })?.Dispose();
        }
    }

    public static class PreferenceMgr
    {
        public static PreferenceStore UserData { get { return AppUtils.UserData; } }

        /// <summary>
        /// Builds new stores, so a PreferenceStore taken from UserData earlier still points at the
        /// old one.
        /// </summary>
        public static void ReadStore()
        {
            AppUtils.ReadPreferences();
        }
    }
}
