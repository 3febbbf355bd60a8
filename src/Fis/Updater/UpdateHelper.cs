// Stand-in for the updater, another program: found only when Updater.exe lies beside ShotPlus.exe (or in path).
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Adapa.WinForms;

namespace Fis.Updater
{
    public class UpdateCheckResult
    {
        public bool UpdateAvailable { get; set; }
    }

    // A check runs the updater with -uj; its exit code 1 means that an update is available.
    public static class UpdateHelper
    {
        /// <summary>
        /// A null path means the application's base directory.
        /// </summary>
        private static string FileName(string path)
        {
            return Path.Combine(path ?? AppDomain.CurrentDomain.BaseDirectory, "Updater.exe");
        }

        public static bool IsUpdaterPresent(string path = null)
        {
            return File.Exists(FileName(path));
        }

        private static Process Start(string arguments, string proxyServer, uint? proxyPort, string proxyUser, string proxyPassword, string path)
        {
            // Logged before the proxy arguments are added, so the proxy user and password do not
            // reach the log.
            AppUtils.LogInfo("Running the updater " + FileName(path) + " " + arguments);
            if (!string.IsNullOrEmpty(proxyServer))
            {
                // For example server "p" with port 8080 gives -proxy "p:8080"; without a port only
                // the server name is passed.
                arguments += " -proxy \"" + proxyServer + (proxyPort.HasValue ? ":" + proxyPort : "") + "\" -proxyuser \"" + proxyUser + "\" -proxypassword \"" + proxyPassword + "\"";
            }
            // Returns null when Updater.exe is missing, and every caller allows for null.
            return IsUpdaterPresent(path) ? Process.Start(new ProcessStartInfo(FileName(path), arguments) { UseShellExecute = false }) : null;
        }

        public static Task<UpdateCheckResult> CheckForUpdatesNewAsync(int timeout, string proxyServer, uint? proxyPort, string proxyUser, string proxyPassword, string path = null)
        {
            return Task.Run(() =>
            {
                try
                {
                    using (Process process = Start("-uj", proxyServer, proxyPort, proxyUser, proxyPassword, path))
                    {
                        // A missing updater, a run still going after timeout milliseconds, or any
                        // exit code but 1 all give false.
                        return new UpdateCheckResult { UpdateAvailable = process != null && process.WaitForExit(timeout) && process.ExitCode == 1 };
                    }
                }
                catch (Exception ex) when (ex is System.ComponentModel.Win32Exception || ex is IOException)
                {
                    // Only these two exception types become a "no update" result; any other
                    // exception faults the returned task.
                    AppUtils.LogError("The updater could not be run: " + ex.Message);
                    return new UpdateCheckResult();
                }
            });
        }

        public static void RunUpdater(bool hideCancelButton, bool checkOnly, string proxyServer, uint? proxyPort, string proxyUser, string proxyPassword, string path = null)
        {
            if (!IsUpdaterPresent(path))
            {
                System.Windows.Forms.MessageBox.Show("No updater is installed: " + FileName(path) + " is not there, so updates cannot be looked for.", AppUtils.ApplicationName);
                return;
            }
            // Both flags give "-nocancel -checkonly"; neither gives an empty argument string.
            using (Process process = Start((hideCancelButton ? "-nocancel " : "") + (checkOnly ? "-checkonly" : ""), proxyServer, proxyPort, proxyUser, proxyPassword, path))
            {
                // Blocks the calling thread until the updater exits.
                process?.WaitForExit();
            }
        }

        public static void RunUpdaterAsync(bool hideCancelButton, bool checkOnly, string proxyServer, uint? proxyPort, string proxyUser, string proxyPassword, string path = null)
        {
            // Starts the updater without waiting; Dispose only releases the Process object, so the
            // updater keeps running, and a missing updater is skipped silently.
            Start((hideCancelButton ? "-nocancel " : "") + (checkOnly ? "-checkonly" : ""), proxyServer, proxyPort, proxyUser, proxyPassword, path)?.Dispose();
        }
    }
}
