/*
 * Edits a cost table made of a drilling rate and a map from product ID to cost. The grid lists
 * every product ID known either to the active project's resources or to the existing cost map, so
 * stored costs for products no longer present stay editable. On OK the map is rebuilt from the
 * grid rows inside one undo transaction of the active project, when there is one.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Galmevo.SPCommon.Forms
{
    // Edit > Resource cost scheme: the cost of each product (per kg or unit, by product ID) and of drilling (per metre).
    public class frmEditCostSchema : SPDialogBase
    {
        private readonly DataGridView _Grid;
        private readonly NumericUpDown _Drilling;

        public frmEditCostSchema(ResourceCostMgr costs, IEnumerable<string> productIds)
            : base("Resource costs")
        {
            _Drilling = AddNumber("Drilling cost per metre", costs.DrillingCostPerMetre, 0, 1.0e6, 2);
            _Grid = AddGrid(360, 220);
            _Grid.Columns.Add("Product", "Product ID");
            _Grid.Columns.Add("Cost", "Cost per kg / unit");
            // An ID present in both sources appears once; an ID with no stored cost shows 0
            // because TryGetValue leaves cost at its default.
            foreach (string rid in productIds.Concat(costs.ProductCosts.Keys).Distinct().OrderBy(r => r))
            {
                double cost;
                costs.ProductCosts.TryGetValue(rid, out cost);
                _Grid.Rows.Add(rid, cost.ToString("0.##", CultureInfo.CurrentCulture));
            }
            // The extra blank row lets the user type product IDs that are not listed.
            _Grid.AllowUserToAddRows = true;
        }

        public static bool Execute(IWin32Window owner, ResourceCostMgr costs)
        {
            if (costs == null)
                return false;
            IEnumerable<string> rids = Galmevo.CommonDesign.BlastContext.Context == null
                ? Enumerable.Empty<string>()
                : Galmevo.CommonDesign.BlastContext.Context.Resources.Select(r => r.RID);
            using (frmEditCostSchema dlg = new frmEditCostSchema(costs, rids))
            {
                if (!dlg.RunDialog(owner))
                    return false;
                SPBaseBlast project = Galmevo.CommonDesign.BlastContext.Context;
                project?.UndoManager.BeginTransaction("Resource costs");
                project?.MarkForDataUndo();
                costs.DrillingCostPerMetre = (double)dlg._Drilling.Value;
                // Clear then refill: rows with a blank ID, an unparsable cost or a cost of exactly
                // zero are dropped, so setting a cost to 0 removes that product from the map.
                costs.ProductCosts.Clear();
                foreach (DataGridViewRow row in dlg._Grid.Rows)
                {
                    string rid = row.Cells[0].Value as string;
                    double cost;
                    // Convert.ToString turns a null cell, such as the empty new row, into an empty
                    // string, which fails to parse and skips the row; IDs are trimmed, so " A "
                    // and "A" share a key and the later row wins.
                    if (!string.IsNullOrWhiteSpace(rid) && double.TryParse(System.Convert.ToString(row.Cells[1].Value), NumberStyles.Float, CultureInfo.CurrentCulture, out cost) && cost != 0.0)
                        costs.ProductCosts[rid.Trim()] = cost;
                }
                project?.UndoManager.CommitTransaction();
                return true;
            }
        }
    }
}
