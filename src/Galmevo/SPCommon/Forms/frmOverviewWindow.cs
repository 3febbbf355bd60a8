/*
 * Shows the whole project in a small floating view with the main view's visible area drawn as a
 * red outline. SetViewportProperties records the main view's four screen corners in world
 * coordinates and refreshes, so the overview zooms to the union of the data extents and that area.
 * A left click centres the parent window on the clicked world point.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Forms
{
    // View > Overview: the whole project with the part that the main view shows outlined; a click centres the main view there.
    public class frmOverviewWindow : SPFloatingViewForm
    {
        /// <summary>
        /// World corners of the main view's client area, in the order top-left, top-right,
        /// bottom-right, bottom-left; null until SetViewportProperties has run.
        /// </summary>
        private PointF[] _MainViewCorners;

        public frmOverviewWindow()
            : base("Overview")
        {
            Size = new Size(300, 260);
            Viewer.ShowAxes = false;
            Viewer.MouseClick += Viewer_MouseClick;
        }

        public void SetViewportProperties(EVOpenGLControl mainView)
        {
            if (mainView == null || mainView.IsDisposed)
                return;
            Size s = mainView.ClientSize;
            _MainViewCorners = new[]
            {
                mainView.ScreenToWorldF(0, 0), mainView.ScreenToWorldF(s.Width, 0),
                mainView.ScreenToWorldF(s.Width, s.Height), mainView.ScreenToWorldF(0, s.Height)
            };
            // The first call takes the data from the main view; later calls only refresh.
            if (DataOwner == null && mainView.DataOwner != null)
                DataOwner = mainView.DataOwner;
            else
                RefreshView();
        }

        public override void RefreshView()
        {
            double minX, minY, maxX, maxY;
            // With no data extents the box starts empty, so the main view corners alone set it.
            if (!Viewer.GetExtents(out minX, out minY, out maxX, out maxY))
            {
                minX = minY = double.MaxValue;
                maxX = maxY = double.MinValue;
            }
            foreach (PointF p in _MainViewCorners ?? new PointF[0])
            {
                minX = Math.Min(minX, p.X);
                minY = Math.Min(minY, p.Y);
                maxX = Math.Max(maxX, p.X);
                maxY = Math.Max(maxY, p.Y);
            }
            // The box stays empty, and no zoom happens, only when there are neither data extents
            // nor corners.
            if (minX <= maxX)
                Viewer.ZoomToBox(minX, minY, maxX, maxY);
            Viewer.InvalidateView();
        }

        private void Viewer_MouseClick(object sender, MouseEventArgs e)
        {
            // Only left clicks move the main view, and only when there is a parent window.
            if (_ParentWindow == null || e.Button != MouseButtons.Left)
                return;
            double[] w = Viewer.ScreenToWorld(e.X, e.Y);
            _ParentWindow.CentreOn(w[0], w[1]);
        }

        protected override void DrawOverlay(EVOpenGLControl view)
        {
            if (_MainViewCorners == null)
                return;
            // The last argument closes the four corners into a polygon.
            view.DrawPolylineWorld(_MainViewCorners, Color.Red, 2f, System.Drawing.Drawing2D.DashStyle.Solid, true);
        }
    }
}
