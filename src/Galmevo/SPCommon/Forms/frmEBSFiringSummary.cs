using System.Globalization;
using System.Linq;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Forms
{
    // Calculations > Loggers (firing summary): every hole in firing order with its delay, the interval after the previous hole and the number of holes firing at the same time.
    public class frmEBSFiringSummary : SPDataViewForm
    {
        public bool _ShownOnce;

        public frmEBSFiringSummary()
            : base("Firing summary")
        {
        }

        protected override void FillGrid(IEntityOwner owner)
        {
            SetColumns("Order", "Hole", "Delay (ms)", "Interval (ms)", "Firing together");
            var holes = owner.Entities().OfType<BaseHole>().OrderBy(h => h.FiringTime).ThenBy(h => h.HoleID).ToList();
            double? previous = null;
            int order = 1;
            foreach (BaseHole hole in holes)
            {
                int together = holes.Count(h => h.FiringTime == hole.FiringTime);
                AddRow(order++, hole.HoleID, hole.FiringTime.ToString("0.0", CultureInfo.CurrentCulture),
                    previous.HasValue ? (hole.FiringTime - previous.Value).ToString("0.0", CultureInfo.CurrentCulture) : "", together);
                previous = hole.FiringTime;
            }
        }
    }
}
