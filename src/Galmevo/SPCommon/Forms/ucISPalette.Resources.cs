/*
 * Fills the palette from the project's initiation products. When the resource manager has none, it
 * falls back to the pick list's initiation entries. Products are ordered by delay, then name, and
 * each is captioned by its name, or by its delay when unnamed.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Galmevo.RMLibrary;

namespace Galmevo.SPCommon.Forms
{
    public partial class ucISPalette
    {
        private RMResourceMgr _Resources;
        private RMPickLists _PickLists;

        public void Initialize(RMResourceMgr resources, RMPickLists pickLists)
        {
            _Resources = resources;
            _PickLists = pickLists;
            // The palette is filled at once, so it reflects the given resources without a separate
            // Sync call.
            Sync(resources);
        }

        public ISResource SelectedResource
        {
            get { return SelectedItem as ISResource; }
        }

        public void Sync(RMResourceMgr resources)
        {
            // A null argument keeps the manager given earlier, so Sync(null) just refills from it.
            if (resources != null)
                _Resources = resources;
            IEnumerable<ISResource> products = _Resources == null ? Enumerable.Empty<ISResource>() : _Resources.OfType<ISResource>();
            if (!products.Any() && _PickLists != null)
                products = _PickLists.Initiation;
            // For example, an unnamed product with delay 25 is captioned "25 ms".
            SetItems(products.OrderBy(p => p.Delay).ThenBy(p => p.Name)
                .Select(p => new KeyValuePair<string, object>(string.IsNullOrEmpty(p.Name) ? p.Delay.ToString("0", CultureInfo.CurrentCulture) + " ms" : p.Name, p)));
        }
    }
}
