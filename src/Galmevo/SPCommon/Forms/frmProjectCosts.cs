/*
 * Fills a cost table from the project's holes: drilled length at the drilling cost per metre, then
 * the total mass of each product across all decks at that product's cost, and a total row.
 * Products are grouped by RID and ordered by name.
 */
using System.Globalization;
using System.Linq;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Forms
{
    // Calculations > Project costs: drilling and each product at the costs of the project's cost scheme, and the total.
    public class frmProjectCosts : SPDataViewForm
    {
        public frmProjectCosts()
            : base("Project costs")
        {
        }

        protected override void FillGrid(IEntityOwner owner)
        {
            SetColumns("Item", "Quantity", "Unit cost", "Cost");
            // Owners that are not SPBlast use a new ResourceCostMgr instead of the project's
            // costs.
            ResourceCostMgr costs = (owner as SPBlast)?.ResourceCostMgr ?? new ResourceCostMgr();
            var holes = owner.Entities().OfType<BaseHole>().ToList();
            double drilled = holes.Sum(h => h.Length);
            double total = drilled * costs.DrillingCostPerMetre;
            AddRow("Drilling (m)", F(drilled), F(costs.DrillingCostPerMetre), F(drilled * costs.DrillingCostPerMetre));
            // Each deck's mass is computed with its own hole's diameter; decks without an
            // explosive are skipped.
            var products = holes.SelectMany(h => h.Loading.Decks.Where(d => d.Explosive != null).Select(d => new { d.Explosive.RID, d.Explosive.Name, Mass = d.Mass(h.Diameter) }))
                .GroupBy(p => p.RID).OrderBy(g => g.First().Name);
            foreach (var product in products)
            {
                double mass = product.Sum(p => p.Mass);
                // The cost comes from CostOf for the total mass, and the unit cost column is read
                // separately from ProductCosts.
                double cost = costs.CostOf(product.Key, mass);
                double unit;
                // A product missing from ProductCosts leaves unit at 0, so its unit cost shows
                // 0.00.
                costs.ProductCosts.TryGetValue(product.Key, out unit);
                total += cost;
                AddRow(product.First().Name + " (kg)", F(mass), F(unit), F(cost));
            }
            // The total is the drilling cost plus the cost of every product.
            AddRow("Total", "", "", F(total));
        }

        private static string F(double value)
        {
            return value.ToString("0.00", CultureInfo.CurrentCulture);
        }
    }
}
