/*
 * Shows one editable grid row per loading deck of the chosen holes and writes the edited rows back
 * to those decks. The constructor fills the grid and tags each row with its hole and deck. Execute
 * takes the selected holes, or all holes when none are selected, and runs the dialog. It then
 * walks the rows inside a single undo transaction, skipping rows that don't parse or haven't
 * changed and clamping depths to the hole.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Galmevo.CommonDesign;
using Galmevo.RMLibrary;
using Galmevo.SPCommon.Forms;

namespace Galmevo.SPCommon.Cosmos.XApi
{
    // BlastIQ > Edit actual loading: every deck of the selected holes (or all holes) as loaded: product, top and bottom depth; edits change the holes' loading, as one undoable step.
    public class frmHoleLoadingTable : SPDialogBase
    {
        private readonly DataGridView _Grid;
        private readonly List<ExplResource> _Products;

        public frmHoleLoadingTable(IEnumerable<BaseHole> holes, List<ExplResource> products)
            : base("Actual loading")
        {
            _Products = products;
            _Grid = AddGrid(520, 300);
            _Grid.Columns.Add("Hole", "Hole");
            _Grid.Columns["Hole"].ReadOnly = true;
            DataGridViewComboBoxColumn product = new DataGridViewComboBoxColumn { Name = "Product", HeaderText = "Product", FlatStyle = FlatStyle.Flat };
            // Distinct names only, so a product isn't listed twice.
            product.Items.AddRange(products.Select(p => p.Name).Distinct().Cast<object>().ToArray());
            _Grid.Columns.Add(product);
            _Grid.Columns.Add("Top", "Top (m)");
            _Grid.Columns.Add("Bottom", "Bottom (m)");
            foreach (BaseHole hole in holes)
            {
                foreach (HoleLoadingDeck deck in hole.Loading.Decks)
                {
                    string name = deck.Explosive?.Name;
                    // An explosive that is missing from the project list is added so the combo
                    // cell can hold its value; an unloaded deck gives a null name and an empty
                    // cell.
                    if (name != null && !product.Items.Contains(name))
                        product.Items.Add(name);
                    int row = _Grid.Rows.Add(hole.HoleID, name, F(deck.Top), F(deck.Bottom));
                    // The tag ties the row to its hole and deck for Execute to read back.
                    _Grid.Rows[row].Tag = Tuple.Create(hole, deck);
                }
            }
        }

        private static string F(double value)
        {
            // Shows up to three decimals in the current culture, the same culture Execute parses
            // with: 2.5 shows as 2.5 and 1.23456 as 1.235.
            return value.ToString("0.###", CultureInfo.CurrentCulture);
        }

        public static bool Execute(IWin32Window owner, SPBlast project)
        {
            if (project == null)
                return false;
            List<BaseHole> holes = project.Holes().Where(h => h.Selected).ToList();
            if (holes.Count == 0)
                holes = project.Holes().ToList();
            using (frmHoleLoadingTable dlg = new frmHoleLoadingTable(holes.OrderBy(h => h.HoleID), project.PickLists.Explosives))
            {
                if (!dlg.RunDialog(owner))
                    return false;
                bool changed = false;
                project.UndoManager.BeginTransaction("Edit actual loading");
                foreach (DataGridViewRow row in dlg._Grid.Rows)
                {
                    Tuple<BaseHole, HoleLoadingDeck> item = row.Tag as Tuple<BaseHole, HoleLoadingDeck>;
                    if (item == null)
                        continue;
                    double top, bottom;
                    // A row whose depth doesn't parse is skipped, and its deck is left as it was.
                    if (!double.TryParse(Convert.ToString(row.Cells["Top"].Value), NumberStyles.Float, CultureInfo.CurrentCulture, out top)
                        || !double.TryParse(Convert.ToString(row.Cells["Bottom"].Value), NumberStyles.Float, CultureInfo.CurrentCulture, out bottom))
                        continue;
                    string name = Convert.ToString(row.Cells["Product"].Value);
                    // A blank or unknown product name keeps the deck's current explosive; with
                    // duplicate names, the first match wins.
                    ExplResource explosive = dlg._Products.FirstOrDefault(p => p.Name == name) ?? item.Item2.Explosive;
                    // Unchanged rows are skipped, so they are neither marked for undo nor flagged
                    // as manually edited.
                    if (top == item.Item2.Top && bottom == item.Item2.Bottom && explosive == item.Item2.Explosive)
                        continue;
                    project.UndoManager.MarkForEditUndo(item.Item1);
                    // Swapped depths are put back in order and clamped to the hole: top 12 and
                    // bottom 3 on a hole of length 10 give top 3 and bottom 10.
                    item.Item2.Top = Math.Max(0.0, Math.Min(top, bottom));
                    item.Item2.Bottom = Math.Min(item.Item1.Length, Math.Max(top, bottom));
                    item.Item2.Explosive = explosive;
                    item.Item1.Loading.ManuallyEditted = true;
                    item.Item1.InvalidateDisplay();
                    changed = true;
                }
                // Committed even when nothing changed, to close the transaction begun above.
                project.UndoManager.CommitTransaction();
                if (changed)
                {
                    project.SetModified();
                    project.RefreshViews();
                }
                return changed;
            }
        }
    }
}
