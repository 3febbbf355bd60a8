// Catches unhandled exceptions: logs them, passes them to Program.ReportException and tells the user.
using System;
using System.Windows.Forms;
using Adapa.WinForms;

namespace SHOTPlus
{
    public static class ErrorReporting
    {
        /// <summary>
        /// Added in front of every logged error; until Initialize runs it is empty, so the log line
        /// starts with the message text.
        /// </summary>
        private static string _Application = "";

        /// <summary>
        /// Call once at start-up, because each call adds another pair of handlers and each
        /// exception would then be reported once per call.
        /// </summary>
        public static void Initialize(string applicationName, string version)
        {
            _Application = applicationName + " " + version;
            Application.ThreadException += (s, e) => Report(e.Exception);
            // ExceptionObject need not be an Exception; the as cast then passes null, and the ?.
            // on Message keeps the message box from failing on it.
            AppDomain.CurrentDomain.UnhandledException += (s, e) => Report(e.ExceptionObject as Exception);
        }

        public static void Report(Exception exception)
        {
            AppUtils.LogError(_Application + " unhandled exception: " + exception);
            // If the report fails, the failure is only logged, so the user still sees the message
            // box.
            try
            {
                Galmevo.ShotPlus.Program.ReportException(exception);
            }
            catch (Exception e)
            {
                AppUtils.LogError("Error report failed: " + e);
            }
            MessageBox.Show(AppUtils.MainForm, exception?.Message + Environment.NewLine + AppUtils.ErrorEmail, Adapa.WinForms.Properties.StrResources.stUnhandledException, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
