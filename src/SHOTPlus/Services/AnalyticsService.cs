// Stand-in for the telemetry service: each event is written to the log; nothing is sent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Adapa.WinForms;

namespace SHOTPlus.Services
{
    public class AnalyticsService
    {
        public static AnalyticsService Instance { get; } = new AnalyticsService();

        public string UserID { get; set; }

        /// <summary>
        /// The user's consent (customer experience programme): without it nothing is tracked.
        /// </summary>
        public bool Enabled
        {
            get { return AppUtils.UserData != null && AppUtils.UserData.asBool("AcceptedCEIP", false); }
        }

        private void Track(string name, IDictionary<string, string> properties)
        {
            if (Enabled)
            {
                AppUtils.LogInfo("Telemetry " + name + " user " + UserID + " " + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)));
            }
        }

        public void TrackFormView(Form form)
        {
            Track("FormView", new Dictionary<string, string> { { "Form", form.GetType().Name } });
        }

        public void TrackException(Exception exception, IDictionary<string, string> properties)
        {
            Track("Exception " + exception.GetType().Name + ": " + exception.Message, properties);
        }

        public void TrackCEIPAgreement(bool accepted, string culture, int crc)
        {
            AppUtils.LogInfo(string.Format("Telemetry CEIP agreement {0} culture {1} crc {2}", accepted, culture, crc));
        }

        public void FlushAndSleep()
        {
        }
    }
}
