/*
 * Finds every hole whose collar-to-toe segment passes within a user-set distance of another hole's
 * toe, lists each such pair, and selects the affected holes in the project. The dialog is reused:
 * Check runs without closing it, and Close or the window's close box only hide it. Picking a row
 * zooms the plan view to that hole's collar.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Forms
{
    // Tools > Holes > Butt check: finds holes whose path passes closer than a distance to the toe of another hole (a butt left in the ground), lists them and selects them in the plan.
    public class frmHolesButtCheck : SPDialogBase
    {
        private readonly SPBlast _Project;
        private readonly EVOpenGLControl _View;
        private readonly NumericUpDown _Distance;
        private readonly DataGridView _Grid;

        public frmHolesButtCheck(IWin32Window owner, SPBlast project, EVOpenGLControl view)
            : base("Butt check")
        {
            _Project = project;
            _View = view;
            // The distance last used in a check is restored from preferences, within 0.01 to 100
            // m.
            _Distance = AddNumber("Closer than (m)", PrefDouble("ButtCheck/Distance", 1.0), 0.01, 100, 2);
            _Grid = AddGrid(380, 200);
            _Grid.ReadOnly = true;
            _Grid.Columns.Add("Hole", "Hole");
            _Grid.Columns.Add("Butt", "Toe of hole");
            _Grid.Columns.Add("Distance", "Distance (m)");
            _Grid.SelectionChanged += (s, e) => ZoomToRow();
            BtnOK.Text = "Check";
            // DialogResult.None keeps the buttons from closing the dialog; their click handlers do
            // the work instead.
            BtnOK.DialogResult = DialogResult.None;
            BtnOK.Click += (s, e) => Check();
            BtnCancel.Text = "Close";
            BtnCancel.DialogResult = DialogResult.None;
            BtnCancel.Click += (s, e) => Hide();
        }

        /// <summary>
        /// Projects p onto the line through a and b and clamps the parameter t to [0, 1], so the
        /// nearest point lies on the segment. For a=(0,0,0), b=(0,0,-10), p=(0.5,0,-4): t=0.4,
        /// nearest point (0,0,-4), distance 0.5. If a and b coincide, the distance to a is
        /// returned.
        /// </summary>
        public static double DistanceToSegment(T3DVector p, T3DVector a, T3DVector b)
        {
            T3DVector ab = b - a;
            double len2 = ab.X * ab.X + ab.Y * ab.Y + ab.Z * ab.Z;
            double t = len2 == 0.0 ? 0.0 : Math.Max(0.0, Math.Min(1.0, ((p.X - a.X) * ab.X + (p.Y - a.Y) * ab.Y + (p.Z - a.Z) * ab.Z) / len2));
            return p.MagnOfDifference(a + ab * t);
        }

        private void Check()
        {
            double limit = (double)_Distance.Value;
            SavePref("ButtCheck/Distance", limit);
            // Every ordered pair of holes is tested, so the work grows with the square of the hole
            // count.
            List<BaseHole> holes = _Project.Holes().ToList();
            _Grid.Rows.Clear();
            HashSet<BaseEntity> found = new HashSet<BaseEntity>();
            foreach (BaseHole hole in holes)
            {
                foreach (BaseHole other in holes)
                {
                    // A hole is never tested against its own toe, which always lies on its own
                    // segment.
                    if (other == hole)
                        continue;
                    double d = DistanceToSegment(other.Toe, hole.Coords, hole.Toe);
                    if (d < limit)
                    {
                        // A hole close to several toes gets one row for each, but it enters the
                        // found set only once.
                        int row = _Grid.Rows.Add(hole.HoleID, other.HoleID, d.ToString("0.00", CultureInfo.CurrentCulture));
                        _Grid.Rows[row].Tag = hole;
                        found.Add(hole);
                    }
                }
            }
            // The holes found replace the current selection in the plan.
            _Project.SelectRange(found, true, true);
            _Project.RefreshViews();
            Text = "Butt check - " + found.Count + " holes";
        }

        private void ZoomToRow()
        {
            BaseHole hole = _Grid.CurrentRow?.Tag as BaseHole;
            if (hole != null)
                _View?.ZoomTo(hole.Coords);
        }

        /// <summary>
        /// A user close only hides the dialog, so its distance and result list remain for the next
        /// opening; other close reasons let the form close.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
                return;
            }
            base.OnFormClosing(e);
        }
    }
}
