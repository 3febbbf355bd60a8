// Collects the properties of a telemetry event as invariant text; null values add nothing.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace SHOTPlus.Utils
{
    public class AnalyticsDataBuilder
    {
        /// <summary>
        /// Protected so that subclasses can add entries directly; ToDictionary hands out a copy, so
        /// callers cannot change it.
        /// </summary>
        protected IDictionary<string, string> Properties { get; } = new Dictionary<string, string>();

        public void Add(string name, object value)
        {
            if (value != null)
            {
                Properties[name] = Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        public void AddAmountOfBytes(string name, long bytes)
        {
            // Integer division truncates: 1,572,864 bytes gives 1 MB, 1023 bytes gives 0 KB, and a
            // negative count always takes the KB branch.
            Properties[name] = bytes < 1024 * 1024 ? (bytes / 1024) + " KB" : (bytes / (1024 * 1024)) + " MB";
        }

        public IDictionary<string, string> ToDictionary()
        {
            return new Dictionary<string, string>(Properties);
        }
    }
}
