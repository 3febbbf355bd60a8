/*
 * Fills the report grid with one row per hole of the entity owner, sorted by hole ID, and ignores
 * entities that are not holes. The base form calls FillGrid. Numbers are formatted in the user's
 * culture: delay and charge to one decimal, length to two.
 */
using System.Globalization;
using System.Linq;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Forms
{
    // Calculations > Field report: each hole as loaded in the field: its delay, charge, decks and whether it is empty.
    public class frmEBSFieldReport : SPDataViewForm
    {
        public frmEBSFieldReport()
            : base("Field report")
        {
        }

        protected override void FillGrid(IEntityOwner owner)
        {
            SetColumns("Hole", "Delay (ms)", "Length (m)", "Charge (kg)", "Decks", "Status");
            foreach (BaseHole hole in owner.Entities().OfType<BaseHole>().OrderBy(h => h.HoleID))
            {
                double charge = hole.Loading.ExplosiveMass(hole.Diameter);
                AddRow(hole.HoleID, hole.FiringTime.ToString("0.0", CultureInfo.CurrentCulture), hole.Length.ToString("0.00", CultureInfo.CurrentCulture),
                    charge.ToString("0.0", CultureInfo.CurrentCulture), hole.Loading.Decks.Count,
                    hole.Loading.IsEmpty ? "Empty" : hole.Loading.ManuallyEditted ? "Loaded (edited)" : "Loaded");
            }
        }
    }
}
