/*
 * Fills a two-column grid with figures that BlastFigures computes from the owner's holes, with
 * numbers formatted as text in the current culture.
 */
using System.Globalization;
using System.Linq;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Forms
{
    // Calculations > Dashboard: the key figures of the blast at a glance.
    public class frmDashboard : SPDataViewForm
    {
        public frmDashboard()
            : base("Dashboard")
        {
        }

        protected override void FillGrid(IEntityOwner owner)
        {
            BlastFigures f = new BlastFigures(owner.Entities().OfType<BaseHole>());
            SetColumns("Figure", "Value");
            AddRow("Holes", f.HoleCount);
            AddRow("Empty holes", f.Holes.Count(h => h.Loading.IsEmpty));
            AddRow("Drilled (m)", f.DrilledLength.ToString("0.0", CultureInfo.CurrentCulture));
            AddRow("Explosive (kg)", f.ExplosiveMass.ToString("0.0", CultureInfo.CurrentCulture));
            AddRow("Volume (m³)", f.Volume.ToString("0.0", CultureInfo.CurrentCulture));
            AddRow("Powder factor (kg/m³)", f.PowderFactor.ToString("0.000", CultureInfo.CurrentCulture));
            // The firing time is the span from the first firing to the last.
            AddRow("Firing time (ms)", (f.LastFiring - f.FirstFiring).ToString("0.0", CultureInfo.CurrentCulture));
            AddRow("Max charge per 8 ms (kg)", f.MaxInstantaneousCharge(BlastFigures.DefaultWindowMs).ToString("0.0", CultureInfo.CurrentCulture));
            // DefaultIfEmpty(0) gives 0 instead of throwing when there are no firing windows.
            AddRow("Max holes per 8 ms", f.FiringWindows(BlastFigures.DefaultWindowMs).Select(w => w.Item2).DefaultIfEmpty(0).Max());
        }
    }
}
