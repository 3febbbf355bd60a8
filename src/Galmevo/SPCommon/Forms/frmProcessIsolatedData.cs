/*
 * Finds entities whose first point lies beyond a fixed coordinate fence, or far outside the spread
 * of the others, and lets the user delete the ticked ones in one undo transaction before zooming
 * the view to what is left. Spread is measured per axis around the median, so a few far-off items
 * cannot shift the reference point. List entries and the isolated list share indexes, which is how
 * ticked rows are mapped back to entities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Forms
{
    // Help > Find missing objects: lists the items lying far from the rest of the project (beyond the view's data fence, or far outside the spread of the others), which make the plan zoom out to nothing; the user can delete them or zoom to the rest.
    public class frmProcessIsolatedData : SPDialogBase
    {
        /// <summary>
        /// Coordinates beyond ±1e7 on X or Y always count as isolated.
        /// </summary>
        private const double FenceLimit = 1.0e7;
        private readonly CheckedListBox _List;
        private readonly List<BaseEntity> _Isolated;

        public frmProcessIsolatedData(List<BaseEntity> isolated)
            : base("Isolated data")
        {
            _Isolated = isolated;
            AddText(isolated.Count + " items lie far away from the rest of the project. Ticked items are deleted.");
            _List = AddRow(new CheckedListBox { Width = 420, Height = 220, CheckOnClick = true });
            foreach (BaseEntity entity in isolated)
                _List.Items.Add(entity.GetStatusString(), true);
            BtnOK.Text = "Delete ticked";
        }

        public static List<BaseEntity> FindIsolated(IList<BaseEntity> entities)
        {
            // Each entity is placed at its first non-null point; entities without one are never
            // reported.
            List<Tuple<BaseEntity, T3DVector>> placed = entities.Select(e => Tuple.Create(e, e.GetPoints().FirstOrDefault(p => p != null))).Where(t => t.Item2 != null).ToList();
            if (placed.Count == 0)
                return new List<BaseEntity>();
            List<double> xs = placed.Select(t => t.Item2.X).OrderBy(v => v).ToList();
            List<double> ys = placed.Select(t => t.Item2.Y).OrderBy(v => v).ToList();
            // The median of each axis, taken as the middle element of the sorted values.
            double mx = xs[xs.Count / 2], my = ys[ys.Count / 2];
            // The interquartile range, with a floor of 100 so that tightly grouped data does not
            // flag close neighbours. Quartiles 1000 and 1050 give 50, raised to 100; with a median
            // of 1020, a point at 3500 is 2480 away, more than 2000, and is reported.
            double spreadX = Math.Max(xs[(xs.Count * 3) / 4] - xs[xs.Count / 4], 100.0);
            double spreadY = Math.Max(ys[(ys.Count * 3) / 4] - ys[ys.Count / 4], 100.0);
            return placed.Where(t => Math.Abs(t.Item2.X) > FenceLimit || Math.Abs(t.Item2.Y) > FenceLimit
                                     || Math.Abs(t.Item2.X - mx) > 20.0 * spreadX || Math.Abs(t.Item2.Y - my) > 20.0 * spreadY)
                .Select(t => t.Item1).ToList();
        }

        public static bool Execute(IWin32Window owner, EVOpenGLControl view, SPBlast project)
        {
            if (project == null)
                return false;
            List<BaseEntity> isolated = FindIsolated(project.Entities().ToList());
            if (isolated.Count == 0)
            {
                MessageBox.Show(owner, "No isolated data was found.", "Isolated data", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            using (frmProcessIsolatedData dlg = new frmProcessIsolatedData(isolated))
            {
                // Cancelling deletes nothing.
                if (!dlg.RunDialog(owner))
                    return false;
                List<BaseEntity> delete = new List<BaseEntity>();
                for (int i = 0; i < dlg._List.Items.Count; i++)
                {
                    if (dlg._List.GetItemChecked(i))
                        delete.Add(isolated[i]);
                }
                if (delete.Count == 0)
                    return false;
                project.UndoManager.BeginTransaction("Delete isolated data");
                foreach (BaseEntity entity in delete)
                {
                    // Each entity is marked for undo before it is removed, so one undo restores
                    // them all.
                    project.UndoManager.MarkForDeleteUndo(entity);
                    project.RemoveEntity(entity);
                }
                project.UndoManager.CommitTransaction();
                project.RefreshViews();
                // With the far items gone, zooming to everything fits the remaining data.
                view?.ZoomAll();
                return true;
            }
        }
    }
}
