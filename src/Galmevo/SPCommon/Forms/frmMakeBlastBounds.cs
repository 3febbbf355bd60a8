/*
 * Builds a blast bounds polyline from the convex hull of the collars of all holes, or of the
 * selected holes, with each corner pushed out so every edge lies the chosen distance beyond the
 * collars. The new polyline is added in one undo transaction, and the dialog stays open for more
 * runs. ForceClose is the only way to really close it; a user close just hides it.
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
    // Tools > General > Create blast bounds: the outline round the collars of all (or the selected) holes, pushed out by a distance, added as the blast bounds polygon.
    public class frmMakeBlastBounds : SPDialogBase
    {
        private readonly SPBlast _Project;
        private readonly NumericUpDown _Offset;
        private readonly CheckBox _SelectedOnly;
        /// <summary>
        /// Set only by ForceClose, so that OnFormClosing lets the close go ahead.
        /// </summary>
        private bool _ForceClose;

        public frmMakeBlastBounds(SPBlast project)
            : base("Create blast bounds")
        {
            _Project = project;
            _Offset = AddNumber("Distance beyond the collars (m)", PrefDouble("BlastBounds/Offset", 2.0), 0, 1000, 2);
            _SelectedOnly = AddCheck("Round the selected holes only", false);
            BtnOK.Text = "Create";
            BtnOK.DialogResult = DialogResult.None;
            BtnOK.Click += (s, e) => Create();
            BtnCancel.Text = "Close";
            BtnCancel.DialogResult = DialogResult.None;
            BtnCancel.Click += (s, e) => Hide();
        }

        /// <summary>
        /// For each vertex the unit normals of the incoming and outgoing edges, each turned to the
        /// right of travel, are summed; on an anticlockwise hull this points outward along the
        /// bisector. cosHalf is the cosine of half the turn, and dividing the distance by it keeps
        /// both offset edges exactly that distance away. At a square corner ln is √2, cosHalf about
        /// 0.707, and the point moves 1.414 × distance. Z is kept from the vertex.
        /// </summary>
        public static List<T3DVector> Offset(List<T3DVector> hull, double distance)
        {
            List<T3DVector> result = new List<T3DVector>();
            int n = hull.Count;
            for (int i = 0; i < n; i++)
            {
                T3DVector prev = hull[(i + n - 1) % n], p = hull[i], next = hull[(i + 1) % n];
                double e1x = p.X - prev.X, e1y = p.Y - prev.Y, e2x = next.X - p.X, e2y = next.Y - p.Y;
                double l1 = Math.Sqrt(e1x * e1x + e1y * e1y), l2 = Math.Sqrt(e2x * e2x + e2y * e2y);
                // A vertex repeated next to itself has no edge direction and is dropped.
                if (l1 == 0.0 || l2 == 0.0)
                    continue;
                double nx = e1y / l1 + e2y / l2, ny = -e1x / l1 - e2x / l2;
                double ln = Math.Sqrt(nx * nx + ny * ny);
                double cosHalf = ln / 2.0;
                // Turns so sharp that cosHalf falls below 0.1 would push the point out by more
                // than ten times the distance, so those vertices are left out; the result can
                // therefore have fewer points than the hull.
                if (ln == 0.0 || cosHalf < 0.1)
                    continue;
                result.Add(new T3DVector(p.X + nx / ln * distance / cosHalf, p.Y + ny / ln * distance / cosHalf, p.Z));
            }
            return result;
        }

        private void Create()
        {
            List<BaseHole> holes = _Project.Holes().Where(h => !_SelectedOnly.Checked || h.Selected).ToList();
            List<T3DVector> hull = frmVolumeOverview.ConvexHull(holes.Select(h => h.Coords));
            // Fewer than three hull points means fewer than three holes, or collars in a line,
            // which enclose no area.
            if (hull.Count < 3)
            {
                MessageBox.Show(this, "At least three holes, not in a line, are needed.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The distance is saved only once a polygon can be built.
            SavePref("BlastBounds/Offset", (double)_Offset.Value);
            PolylineClass bounds = new PolylineClass(PolylineClassType.BlastBounds, Offset(hull, (double)_Offset.Value), _Project.LayerManager.LayerByID(SPBaseBlast.LAYER_LINES)) { Name = "Blast bounds" };
            // Adding the polygon inside a transaction lets a single undo remove it.
            _Project.UndoManager.BeginTransaction("Create blast bounds");
            _Project.AddEntity(bounds);
            _Project.UndoManager.CommitTransaction();
            _Project.SetModified();
            _Project.RefreshViews();
            StatusText = string.Format(CultureInfo.CurrentCulture, "Blast bounds of {0} points added.", bounds.Count);
        }

        private string StatusText
        {
            // The title bar shows the result of the last Create.
            set { Text = "Create blast bounds - " + value; }
        }

        public void ForceClose()
        {
            _ForceClose = true;
            Close();
        }

        /// <summary>
        /// A user close hides the dialog unless ForceClose started it; other close reasons always
        /// go through.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!_ForceClose && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
                return;
            }
            base.OnFormClosing(e);
        }
    }
}
