// A description of the machine and the runtime for the session log.
using System;
using System.Globalization;
using System.Windows.Forms;

namespace SHOTPlus.Shared
{
    public static class SystemInfo
    {
        /// <summary>
        /// Builds five labelled lines. The screen size is that of the primary monitor only, and the
        /// UI culture is listed separately because it can differ from the formatting culture.
        /// </summary>
        public static string Get()
        {
            return string.Join(Environment.NewLine,
                "OS: " + Environment.OSVersion + (Environment.Is64BitOperatingSystem ? " 64-bit" : " 32-bit"),
                "Runtime: " + System.Runtime.InteropServices.RuntimeInformation.FrameworkDescription,
                "Machine: " + Environment.MachineName + ", processors: " + Environment.ProcessorCount,
                "Screen: " + Screen.PrimaryScreen.Bounds.Size,
                "Culture: " + CultureInfo.CurrentCulture.Name + ", UI " + CultureInfo.CurrentUICulture.Name);
        }
    }
}
