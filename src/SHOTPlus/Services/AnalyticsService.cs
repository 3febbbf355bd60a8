// Stand-in for the telemetry service: each event is written to the log; nothing is sent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Adapa.WinForms;

namespace SHOTPlus.Services
{
    /// <summary>
    /// Single shared instance; every Track call passes the consent check in Enabled and then writes
    /// one info line to the log.
    /// </summary>
    public class AnalyticsService
    {
        public static AnalyticsService Instance { get; } = new AnalyticsService();

        /// <summary>
        /// Written into each logged event as it is; null until something sets it.
        /// </summary>
        public string UserID { get; set; }

        // The session of this run of the program.
        public string SessionID { get; } = Guid.NewGuid().ToString();

        // The user's consent (customer experience programme): without it nothing is tracked.
        public bool Enabled
        {
            // A value set through the setter wins. Otherwise consent is read from the stored user
            // data on every call, and it counts as false while no user data is loaded.
            get { return _Enabled ?? (AppUtils.UserData != null && AppUtils.UserData.asBool("AcceptedCEIP", false)); }
            set { _Enabled = value; }
        }

        /// <summary>
        /// Null means no value has been set, so Enabled falls back to the stored consent.
        /// </summary>
        private bool? _Enabled;

        private void Track(string name, IDictionary<string, string> properties)
        {
            if (Enabled)
            {
                // Properties are written as key=value pairs joined by commas; a null dictionary
                // leaves the line ending after the session id.
                AppUtils.LogInfo("Telemetry " + name + " user " + UserID + " session " + SessionID + " " + string.Join(", ", (properties ?? new Dictionary<string, string>()).Select(p => p.Key + "=" + p.Value)));
            }
        }

        public void TrackFormView(Form form)
        {
            // Only the form's runtime type name is recorded.
            Track("FormView", new Dictionary<string, string> { { "Form", form.GetType().Name } });
        }

        public void TrackEvent(string name, IDictionary<string, string> properties = null, IDictionary<string, double> metrics = null)
        {
            // The properties are copied into a new dictionary, so merging the metrics never alters
            // the caller's dictionary.
            var all = new Dictionary<string, string>(properties ?? new Dictionary<string, string>());
            foreach (var metric in metrics ?? new Dictionary<string, double>())
            {
                // Metrics use the invariant culture, so 2.5 is logged as 2.5 in any locale; a
                // metric replaces a property that has the same key.
                all[metric.Key] = metric.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            Track("Event " + name, all);
        }

        // A click on a menu or toolbar item of form.
        public void TrackItemClick(Form form, string itemName, Type itemType)
        {
            Track("ItemClick", new Dictionary<string, string> { { "Form", form.GetType().Name }, { "Item", itemName }, { "ItemType", itemType.Name } });
        }

        public void TrackSystemInfo()
        {
            Track("SystemInfo", new Dictionary<string, string>
            {
                { "OS", Environment.OSVersion.ToString() },
                { "Runtime", System.Runtime.InteropServices.RuntimeInformation.FrameworkDescription },
                { "Processors", Environment.ProcessorCount.ToString() },
                { "Culture", System.Globalization.CultureInfo.CurrentCulture.Name }
            });
        }

        public void TrackException(Exception exception, IDictionary<string, string> properties = null)
        {
            // The exception's type name and message go into the event name; its stack trace is not
            // logged.
            Track("Exception " + exception.GetType().Name + ": " + exception.Message, properties);
        }

        public void TrackCEIPAgreement(bool accepted, string culture, int crc)
        {
            // Goes straight to the log without Track, so it is written even when Enabled is false.
            AppUtils.LogInfo(string.Format("Telemetry CEIP agreement {0} culture {1} crc {2}", accepted, culture, crc));
        }

        /// <summary>
        /// Track writes each event straight away, so this method has nothing to do.
        /// </summary>
        public void FlushAndSleep()
        {
        }
    }
}
