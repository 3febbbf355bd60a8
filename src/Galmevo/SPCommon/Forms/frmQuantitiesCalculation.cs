/*
 * Fills a three-column grid (item, quantity, unit) with the figures that BlastFigures derives from
 * the owner's holes, all formatted in the current culture. The rows run from hole count and
 * drilled length, then one row per product, then explosive mass, area, bench height, volume and
 * powder factor.
 */
using System.Globalization;
using System.Linq;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Forms
{
    // Calculations > Quantities: holes, drilling, explosive per product, volume and powder factor of the project.
    public class frmQuantitiesCalculation : SPDataViewForm
    {
        public frmQuantitiesCalculation()
            : base("Quantities")
        {
        }

        protected override void FillGrid(IEntityOwner owner)
        {
            BlastFigures f = new BlastFigures(owner.Entities().OfType<BaseHole>());
            SetColumns("Item", "Quantity", "Unit");
            AddRow("Holes", f.HoleCount.ToString(CultureInfo.CurrentCulture), "");
            AddRow("Drilled length", f.DrilledLength.ToString("0.0", CultureInfo.CurrentCulture), "m");
            // Each product tuple holds a name, a mass in kg and a length in m. The length goes
            // into the unit column so that the quantity column holds only masses.
            foreach (var product in f.ProductTotals())
                AddRow(product.Item1, product.Item2.ToString("0.0", CultureInfo.CurrentCulture), "kg (" + product.Item3.ToString("0.0", CultureInfo.CurrentCulture) + " m)");
            AddRow("Explosive", f.ExplosiveMass.ToString("0.0", CultureInfo.CurrentCulture), "kg");
            AddRow("Area", f.Area.ToString("0.0", CultureInfo.CurrentCulture), "m²");
            AddRow("Bench height", f.BenchHeight.ToString("0.00", CultureInfo.CurrentCulture), "m");
            AddRow("Volume", f.Volume.ToString("0.0", CultureInfo.CurrentCulture), "m³");
            AddRow("Powder factor", f.PowderFactor.ToString("0.000", CultureInfo.CurrentCulture), "kg/m³");
        }
    }
}
