/*
 * Holds the program-wide state and services as static members: the program's name and
 * configuration, the preference stores, folders, log files, the splash screen and status output.
 * Start must run first. It records the name and configuration, reads the preference stores, and
 * only then sets the diagnostic level and writes a session line. Every folder and log path is
 * built from ApplicationName on each call and its folder is created on the way, so changing the
 * name changes where files go. Log lines are appended under one lock; Info and Debug lines are
 * filtered by DiagnosticLevel, errors never are.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Adapa.Utils;
using Adapa.Utils.IO;

namespace Adapa.WinForms
{
    /// <summary>
    /// Passed unchanged by ShowConnectionStatus to ConnectionStatusChanged subscribers.
    /// </summary>
    public enum ServerConnectionStatus { None, Connect, Contacting, Connected, ConnectError, Error }

    // Implemented by the main window: shows status text and progress.
    public interface IProgressStatusControl
    {
        void SetProgress(double progress);
        void SetStatus(string status);
        void SetStatusSimple(string status);
    }

    // Application services: start-up, folders, logging, preference stores, splash screen and status.
    public static class AppUtils
    {
        /// <summary>
        /// Start sets the diagnostic level to Info for Release and to Debug for every other value.
        /// </summary>
        public enum CompileConfiguration { Debug, Release, Development, PD }

        public enum TestConfiguration { None, Official, Alpha, Beta, TestSystem, Development, Production }

        /// <summary>
        /// One lock for both log files, so lines written from different threads of this process do
        /// not interleave.
        /// </summary>
        private static readonly object _LogLock = new object();
        /// <summary>
        /// Set by ShowSplashScreen; the other splash members do nothing while it is null or
        /// disposed.
        /// </summary>
        private static Form _SplashForm;
        private static string _SplashStatus = "";

        /// <summary>
        /// Folder and log file names are built from this value on every call.
        /// </summary>
        public static string ApplicationName { get; set; } = "Adapa";
        public static CompileConfiguration AppCompileConfiguration { get; private set; } = CompileConfiguration.Release;
        public static TestConfiguration AppTestConfiguration { get; private set; } = TestConfiguration.None;
        public static string[] CmdLineParams { get; private set; } = new string[0];
        public static bool UseAppVersion { get; set; } = true;
        /// <summary>
        /// {0} is replaced by ApplicationName, so "{0} Projects" with "Adapa" gives an "Adapa
        /// Projects" folder under Documents.
        /// </summary>
        public static string UserDocFolderFormat { get; set; } = "{0}";
        public static string ErrorEmail { get; set; } = "";
        public static Form MainForm { get; set; }
        public static LogLevel DiagnosticLevel { get; set; } = LogLevel.Info;
        /// <summary>
        /// Null until ReadPreferences runs; while it is null, the connector and internet settings
        /// return their defaults.
        /// </summary>
        public static PreferenceStore UserData { get; private set; }
        public static PreferenceStore MachineData { get; private set; }

        // View preferences that the plan view reads: the mouse wheel zooms the other way round, and the view rotates in 3D.
        public static bool ReverseMouseWheelZoom { get; set; }
        public static bool Full3DRotate { get; set; } = true;

        /// <summary>
        /// A null args becomes an empty array. The level is set after the preferences are read, so
        /// no stored value overrides it.
        /// </summary>
        public static void Start(string[] args, string applicationName, CompileConfiguration configuration, TestConfiguration testConfiguration)
        {
            ApplicationName = applicationName;
            CmdLineParams = args ?? new string[0];
            AppCompileConfiguration = configuration;
            AppTestConfiguration = testConfiguration;
            ReadPreferences();
            DiagnosticLevel = configuration == CompileConfiguration.Release ? LogLevel.Info : LogLevel.Debug;
            LogSession("Session started " + DateTime.Now + " " + applicationName + " " + string.Join(" ", CmdLineParams));
        }

        // Reads the user's and the machine's preferences from their files.
        public static void ReadPreferences()
        {
            // Both stores are replaced by new objects, read from UserData.xml in the user's folder
            // and MachineData.xml in the machine folder.
            UserData = new PreferenceStore(Path.Combine(AppDataFolder(), "UserData.xml"));
            MachineData = new PreferenceStore(Path.Combine(MachineAppDataFolder(), "MachineData.xml"));
        }

        public static void SavePreferences()
        {
            // Does nothing for a store that was never read.
            UserData?.Save();
            MachineData?.Save();
        }

        // The user's folder for this program's read/write data.
        public static string AppDataFolder()
        {
            // The folder is created if missing, on every call.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ApplicationName);
            Directory.CreateDirectory(folder);
            return folder;
        }

        // The folder for data shared by every user of this machine.
        public static string MachineAppDataFolder()
        {
            string root = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string folder = Path.Combine(root, ApplicationName);
            try
            {
                // Only a denied create leads to the fallback below the user's folder; a folder
                // that already exists is used as it is.
                Directory.CreateDirectory(folder);
            }
            catch (UnauthorizedAccessException)
            {
                folder = Path.Combine(AppDataFolder(), "Machine");
                Directory.CreateDirectory(folder);
            }
            return folder;
        }

        public static string GetAppDataSubfolder(string name)
        {
            // name is a folder below the user's application data folder, created if missing.
            string folder = Path.Combine(AppDataFolder(), name);
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string CheckMachineAppDataFolder(string name, bool roaming = false)
        {
            // Without roaming the folder goes below the machine folder; with roaming it goes below
            // the user's folder.
            string folder = AdapaWinUtils.AppDataFolder(name, roaming);
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string UserDocFolder()
        {
            // The folder is not created here; MakeUserDocFolder does that.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), string.Format(UserDocFolderFormat, ApplicationName));
        }

        public static void MakeUserDocFolder()
        {
            Directory.CreateDirectory(UserDocFolder());
        }

        // Copies the example files shipped beside the program into the user's document folder, once.
        public static void CopyExampleFiles()
        {
            string source = Path.Combine(ExePath(), "Examples");
            if (!Directory.Exists(source))
            {
                return;
            }
            string target = Path.Combine(UserDocFolder(), "Examples");
            Directory.CreateDirectory(target);
            // Only files directly in Examples are copied, not subfolders. An existing file is
            // never overwritten, so user edits stay, but a file the user deleted is copied again
            // on the next call.
            foreach (string file in Directory.GetFiles(source))
            {
                string destination = Path.Combine(target, Path.GetFileName(file));
                if (!File.Exists(destination))
                {
                    File.Copy(file, destination);
                }
            }
        }

        // The program's folder, with a trailing delimiter.
        public static string ExePath()
        {
            // The helper adds the separator if BaseDirectory lacks it, so callers can append a
            // file name directly.
            return AdapaUtils.IncludeTrailingPathDelimiter(AppDomain.CurrentDomain.BaseDirectory);
        }

        public static string LogFileName
        {
            // Example: with ApplicationName "Adapa" this is Adapa.log in the user's application
            // data folder, and the session log is Adapa.session.log.
            get { return Path.Combine(AppDataFolder(), ApplicationName + ".log"); }
        }

        public static string SessionLogFileName
        {
            get { return Path.Combine(AppDataFolder(), ApplicationName + ".session.log"); }
        }

        private static void Log(string level, string message, string file = null)
        {
            lock (_LogLock)
            {
                try
                {
                    // Each line holds the local time as yyyy-MM-dd HH:mm:ss, the level and the
                    // message. An IOException, such as a file held by another process, drops the
                    // line; other exceptions reach the caller.
                    File.AppendAllText(file ?? LogFileName, string.Format("{0:yyyy-MM-dd HH:mm:ss} {1} {2}{3}", DateTime.Now, level, message, Environment.NewLine));
                }
                catch (IOException)
                {
                }
            }
        }

        /// <summary>
        /// Written only while DiagnosticLevel is Debug or Detail.
        /// </summary>
        public static void LogDebug(string message)
        {
            if (DiagnosticLevel >= LogLevel.Debug)
            {
                Log("DEBUG", message);
            }
        }

        public static void LogInfo(string message)
        {
            if (DiagnosticLevel >= LogLevel.Info)
            {
                // The level text is padded to five characters, like DEBUG and ERROR, so messages
                // line up.
                Log("INFO ", message);
            }
        }

        public static void LogError(string message)
        {
            // Errors ignore DiagnosticLevel.
            Log("ERROR", message);
        }

        public static void LogError(string message, Exception exception)
        {
            Log("ERROR", message + " " + exception);
        }

        public static void LogException(Exception exception, bool show = false)
        {
            // The log gets the full exception text with its stack; the message box shows only
            // Message.
            Log("ERROR", exception.ToString());
            if (show)
            {
                MessageBox.Show(exception.Message, ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public static void LogSession(string message)
        {
            // Session lines go to their own file with an empty level and ignore DiagnosticLevel.
            Log("", message, SessionLogFileName);
        }

        public static void ShowStatusMessage(string message)
        {
            (MainForm as IProgressStatusControl)?.SetStatusSimple(message);
        }

        public static event EventHandler<ServerConnectionStatus> ConnectionStatusChanged;

        public static void ShowConnectionStatus(ServerConnectionStatus status)
        {
            LogDebug("Connection status " + status);
            // The sender is null because the event is static.
            ConnectionStatusChanged?.Invoke(null, status);
        }

        public static void ShowSplashScreen(Form splash)
        {
            _SplashForm = splash;
            _SplashForm.Show();
            // Refresh paints the form at once, before the message loop gets to it during start-up.
            _SplashForm.Refresh();
        }

        public static void ReShowSplashForm()
        {
            if (_SplashForm != null && !_SplashForm.IsDisposed)
            {
                _SplashForm.Show();
                _SplashForm.BringToFront();
                _SplashForm.Refresh();
            }
        }

        public static void HideSplashFormImmediate()
        {
            if (_SplashForm != null && !_SplashForm.IsDisposed)
            {
                // The form is only hidden, not closed, so ReShowSplashForm can show it again.
                _SplashForm.Hide();
            }
        }

        // The status line of the splash screen: its Text, where a splash form shows its status there.
        public static string SplashStatus
        {
            get { return _SplashStatus; }
            set
            {
                // The value is kept and logged at Debug level even when no splash form is shown.
                _SplashStatus = value;
                LogDebug(value);
                if (_SplashForm != null && !_SplashForm.IsDisposed)
                {
                    _SplashForm.Text = value;
                    _SplashForm.Refresh();
                }
            }
        }
    }

    public static class AdapaWinUtils
    {
        // Moves the window that holds control (a floating panel's own window) so that it lies wholly on a screen.
        public static void MakeFullyVisible(this Control control)
        {
            Control window = control.TopLevelControl ?? control;
            // Screen.FromRectangle picks the screen that holds most of the window.
            Rectangle area = Screen.FromRectangle(window.Bounds).WorkingArea;
            // The size is first cut to the working area, then the position is clamped. Example: on
            // an area from 0 to 1920, a 600-wide window at X = 1700 moves to X = max(0, min(1700,
            // 1920 - 600)) = 1320.
            var bounds = new Rectangle(window.Location, new Size(Math.Min(window.Width, area.Width), Math.Min(window.Height, area.Height)));
            bounds.X = Math.Max(area.Left, Math.Min(bounds.X, area.Right - bounds.Width));
            bounds.Y = Math.Max(area.Top, Math.Min(bounds.Y, area.Bottom - bounds.Height));
            window.Bounds = bounds;
        }

        // A subfolder of the machine's (or, with roaming, the user's) application data folder.
        public static string AppDataFolder(string subFolder, bool roaming)
        {
            string root = roaming ? AppUtils.AppDataFolder() : AppUtils.MachineAppDataFolder();
            // Backslashes in subFolder become the platform's separator, so "Cache\Maps" gives two
            // nested folders on every platform.
            string folder = Path.Combine(root, subFolder.Replace('\\', Path.DirectorySeparatorChar));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
