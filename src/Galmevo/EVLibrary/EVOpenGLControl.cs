// Stand-in for the 3D renderer: a plain control that draws the project in plan with GDI+ and maps the mouse to world coordinates.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using OpenTK.Graphics;

namespace Galmevo.EVLibrary
{
    // How the grid is drawn.
    public enum EVGridMode
    {
        /// <summary>
        /// With Lines, DrawGrid draws two segments from every grid node, to the nodes one spacing
        /// further along X and Y, so the lines run up to one spacing past the view edges; with Dots
        /// it fills a 1.5-pixel square at each node.
        /// </summary>
        Lines,
        Dots
    }

    // Grid spacing, in the order of the grid spacing radio group.
    public enum EVGridDimension
    {
        /// <summary>
        /// Automatic lets EVGrid.Spacing derive the step from the visible width; every other value
        /// fixes the spacing whatever the zoom.
        /// </summary>
        Automatic,
        Spacing1,
        Spacing5,
        Spacing10,
        Spacing50,
        Spacing100
    }

    /// <summary>
    /// Raised inside Render after the data is drawn and before the north arrow, while
    /// CurrentGraphics is set, so handlers can add overlays with DrawLineWorld and the other world
    /// drawing methods.
    /// </summary>
    public delegate void AfterRenderDelegate(EVOpenGLControl glControl);

    public delegate void ViewportChangedDelegate(EVOpenGLControl glControl);

    // The plan grid of a view.
    public class EVGrid
    {
        public EVGridDimension GridDimension { get; set; } = EVGridDimension.Automatic;

        /// <summary>
        /// A fixed dimension ignores the width. Automatic aims for about ten lines across and
        /// rounds to a 1-2-5 step: for width 730, raw is 73, power is 10 and step 7.3, so it
        /// returns 50; for width 150, raw is 15 and step 1.5, so it returns 10.
        /// </summary>
        public double Spacing(double visibleWidth)
        {
            switch (GridDimension)
            {
                case EVGridDimension.Spacing1: return 1.0;
                case EVGridDimension.Spacing5: return 5.0;
                case EVGridDimension.Spacing10: return 10.0;
                case EVGridDimension.Spacing50: return 50.0;
                case EVGridDimension.Spacing100: return 100.0;
            }
            // Log10 of zero, a negative, NaN or infinity gives no usable power of ten, so such
            // widths fall back to a spacing of 10.
            if (visibleWidth <= 0.0 || double.IsNaN(visibleWidth) || double.IsInfinity(visibleWidth))
                return 10.0;
            double raw = visibleWidth / 10.0;
            double power = Math.Pow(10.0, Math.Floor(Math.Log10(raw)));
            double step = raw / power;
            if (step < 2.0)
                return power;
            if (step < 5.0)
                return 2.0 * power;
            return 5.0 * power;
        }
    }

    // The view of a plan control: the world point at the centre, the scale (pixels per world unit) and the rotation of the up direction.
    [Serializable]
    public class EVViewport
    {
        public double CentreX { get; set; }
        public double CentreY { get; set; }
        /// <summary>
        /// Pixels per world unit. ScreenToWorld treats a value of zero or less as 1, and
        /// PixelsToWorld returns pixels unchanged for it.
        /// </summary>
        public double Scale { get; set; } = 1.0;
        /// <summary>
        /// At pi/2, WorldToScreen rotates by pi/2 - UpAngle = 0, so world +Y points up the screen.
        /// </summary>
        public double UpAngle { get; set; } = Math.PI / 2.0;
        /// <summary>
        /// Kept with the other values so that undo, saved views and ResetView carry it along.
        /// </summary>
        public bool Perspective { get; set; }

        /// <summary>
        /// The getter gives a unit vector in the XY plane. The setter keeps only the direction of X
        /// and Y: (0,1,0) gives pi/2 and (1,0,0) gives 0, which puts +X up. A null vector or one
        /// with zero X and Y leaves the angle unchanged.
        /// </summary>
        public T3DVector EyeUpVector
        {
            get { return new T3DVector(Math.Cos(UpAngle), Math.Sin(UpAngle), 0.0); }
            set
            {
                if (value != null && (value.X != 0.0 || value.Y != 0.0))
                    UpAngle = Math.Atan2(value.Y, value.X);
            }
        }

        /// <summary>
        /// Copies all five values into this instance. The control changes its single viewport in
        /// place this way, so a reference taken from Viewport keeps following the view. Null is
        /// ignored.
        /// </summary>
        public void AssignData(EVViewport other)
        {
            if (other == null)
                return;
            CentreX = other.CentreX;
            CentreY = other.CentreY;
            Scale = other.Scale;
            UpAngle = other.UpAngle;
            Perspective = other.Perspective;
        }

        /// <summary>
        /// Gives an independent copy, so later changes to the live viewport do not alter entries on
        /// the undo stack or among the saved views.
        /// </summary>
        public EVViewport Clone()
        {
            EVViewport copy = new EVViewport();
            copy.AssignData(this);
            return copy;
        }
    }

    public partial class EVOpenGLControl : UserControl
    {
        /// <summary>
        /// DataExceedance reports data once any extent coordinate has an absolute value above
        /// FenceLimit + FencePadding, that is 10,000,001 world units.
        /// </summary>
        private const double FencePadding = 1.0;
        private const double FenceLimit = 1.0e7;

        /// <summary>
        /// Undo stack of earlier views. ZoomIn, ZoomOut and restoring a saved view push onto it;
        /// wheel zoom, panning and ZoomToBox do not. ResetView clears it.
        /// </summary>
        private readonly Stack<EVViewport> _Transformers = new Stack<EVViewport>();
        /// <summary>
        /// The first SetViewByIndex call for an index stores the current view under it; later calls
        /// with that index restore it.
        /// </summary>
        private readonly Dictionary<int, EVViewport> _SavedViews = new Dictionary<int, EVViewport>();
        /// <summary>
        /// Replaced only by ResetView. A reference taken from Viewport before ResetView no longer
        /// follows the view afterwards.
        /// </summary>
        private EVViewport _Viewport = new EVViewport();
        private bool _BlackBackground;
        /// <summary>
        /// Reset on every pan step in OnMouseMove, so Pan always receives the movement since the
        /// previous mouse event, not since the press.
        /// </summary>
        private Point _MouseDownPoint;
        private bool _Panning;
        /// <summary>
        /// Kept between 0.2 and 10 by steps of 1.2. It scales the grid labels and DrawTextWorld
        /// text.
        /// </summary>
        private float _FontScale = 1.0f;
        /// <summary>
        /// Set only while Render runs and cleared in its finally block. The Draw*World methods do
        /// nothing while it is null.
        /// </summary>
        private Graphics _Graphics;

        public event AfterRenderDelegate AfterRender;

        /// <summary>
        /// Raised by OnViewportChanged. Setting the viewport, zooming, panning, rotating, undo and
        /// restoring a saved view raise it. SetupViewport, font changes and ZoomAll with no data do
        /// not raise it.
        /// </summary>
        public event ViewportChangedDelegate _ViewportChanged;

        public EVOpenGLControl()
        {
            // All drawing happens in OnPaint. Double buffering keeps the repaint on each pan step
            // from flickering. ResizeRedraw repaints everything on resize, because the
            // world-to-screen mapping is centred on ClientSize.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            BackColor = Color.White;
            GridObject = new EVGrid();
            ViewCursor = Cursors.Default;
        }

        public bool AllowTabSelected { get; set; }
        public EVGridMode GridMode { get; set; }
        public bool ShowAxes { get; set; }
        public bool ShowGrid { get; set; }
        public bool ShowGridLabels { get; set; }
        public bool SnapToGrid { get; set; }
        public bool VSync { get; set; }
        public bool ReverseDrawOrder { get; set; }

        public bool ShowHoleLabels { get; set; } = true;

        public bool CollarsOnly { get; set; }
        public string UniqueID { get; set; }
        /// <summary>
        /// ZoomToBox widens any box side shorter than this to this size, so a single point or a
        /// zero-width box cannot give an infinite scale.
        /// </summary>
        public float MinimumZoomSize { get; set; } = 1.0f;
        public EVGrid GridObject { get; private set; }

        // The OpenGL context that the program's OpenGL queries run against, made once on a hidden window (the view itself draws with GDI+); null where OpenGL is missing.
        public IGraphicsContext Context
        {
            get { return _GLContext; }
        }

        /// <summary>
        /// Static, so the one hidden window and its context are shared by every control in the
        /// program.
        /// </summary>
        private static IGraphicsContext _GLContext;
        private static OpenTK.NativeWindow _GLWindow;

        protected override void OnLoad(EventArgs e)
        {
            // The window is stored before the context is made. A failure while making the context
            // is therefore not retried by later controls; only a failure to create the window
            // itself leaves _GLWindow null for the next OnLoad.
            if (_GLWindow == null)
            {
                try
                {
                    _GLWindow = new OpenTK.NativeWindow();
                    GraphicsContext context = new GraphicsContext(GraphicsMode.Default, _GLWindow.WindowInfo);
                    // The context is made current on this thread before LoadAll, so the GL entry
                    // points are resolved through it.
                    context.MakeCurrent(_GLWindow.WindowInfo);
                    context.LoadAll();
                    _GLContext = context;
                }
                catch (Exception ex)
                {
                    // The failure is logged and the control continues. It draws with GDI+ in any
                    // case, and Context stays null.
                    Adapa.WinForms.AppUtils.LogError("No OpenGL context: " + ex.Message);
                    // Without OpenGL, OpenTK's entry points are loaded with a glGetString that answers NULL, as GL does with no context.
                    if (!_NoGLLoaded)
                    {
                        // The resolver answers only glGetString, with the pointer to _NoGetString,
                        // and IntPtr.Zero for every other name. _NoGLLoaded makes this happen once
                        // for all controls.
                        var handle = new OpenTK.ContextHandle(new IntPtr(1));
                        new GraphicsContext(handle, name => name == "glGetString" ? System.Runtime.InteropServices.Marshal.GetFunctionPointerForDelegate(_NoGetString) : IntPtr.Zero, () => handle).LoadAll();
                        _NoGLLoaded = true;
                    }
                }
            }
            base.OnLoad(e);
        }

        [System.Runtime.InteropServices.UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
        private delegate IntPtr GetStringProc(int name);
        /// <summary>
        /// Held in a static readonly field so the delegate stays reachable and the function pointer
        /// given to native code remains valid for the life of the program.
        /// </summary>
        private static readonly GetStringProc _NoGetString = name => IntPtr.Zero;
        private static bool _NoGLLoaded;
        public object TextureProvider { get; set; }

        public Cursor ViewCursor
        {
            get { return Cursor; }
            // Null restores the default cursor instead of clearing it.
            set { Cursor = value ?? Cursors.Default; }
        }

        public bool Perspective
        {
            get { return _Viewport.Perspective; }
            set { _Viewport.Perspective = value; }
        }

        public EVViewport Viewport
        {
            get { return _Viewport; }
            // Copies into the live instance and raises _ViewportChanged but does not invalidate,
            // so the caller must repaint. Changes made directly through the getter's object raise
            // no event.
            set
            {
                _Viewport.AssignData(value);
                OnViewportChanged();
            }
        }

        public bool BlackBackground
        {
            get { return _BlackBackground; }
            set
            {
                _BlackBackground = value;
                // The background and foreground are always opposites, and DrawColor follows the
                // same choice for axis text.
                BackColor = value ? Color.Black : Color.White;
                ForeColor = value ? Color.White : Color.Black;
                Invalidate();
            }
        }

        public Color DrawColor
        {
            get { return _BlackBackground ? Color.White : Color.Black; }
        }

        public float FontScale
        {
            get { return _FontScale; }
        }

        public Graphics CurrentGraphics
        {
            get { return _Graphics; }
        }

        /// <summary>
        /// Single precision. For large survey coordinates, MouseWorldX and MouseWorldY keep the
        /// full double values.
        /// </summary>
        public PointF MouseWorld { get; private set; }

        public double MouseWorldX { get; private set; }

        public double MouseWorldY { get; private set; }

        /// <summary>
        /// Called on every mouse event before the base handler, so MouseDown, MouseMove and similar
        /// handlers read the position of that event.
        /// </summary>
        private void SetMouse(double px, double py)
        {
            double[] w = ScreenToWorld(px, py);
            MouseWorldX = w[0];
            MouseWorldY = w[1];
            MouseWorld = new PointF((float)w[0], (float)w[1]);
        }

        /// <summary>
        /// Moves the view centre to the origin, rotates by pi/2 - UpAngle so the up direction maps
        /// to screen up, scales, and flips Y because screen Y grows downward. With client 400x300,
        /// centre (100,50), Scale 2 and UpAngle pi/2, world (110,60) gives dx = dy = 10 and maps to
        /// (220,130).
        /// </summary>
        public PointF WorldToScreen(double x, double y)
        {
            double dx = x - _Viewport.CentreX;
            double dy = y - _Viewport.CentreY;
            double rot = Math.PI / 2.0 - _Viewport.UpAngle;
            double rx = dx * Math.Cos(rot) - dy * Math.Sin(rot);
            double ry = dx * Math.Sin(rot) + dy * Math.Cos(rot);
            return new PointF((float)(ClientSize.Width / 2.0 + rx * _Viewport.Scale), (float)(ClientSize.Height / 2.0 - ry * _Viewport.Scale));
        }

        public PointF ScreenToWorldF(float px, float py)
        {
            double[] w = ScreenToWorld(px, py);
            return new PointF((float)w[0], (float)w[1]);
        }

        /// <summary>
        /// The exact inverse of WorldToScreen: undo the centring and Y flip, divide by the scale,
        /// rotate back, then add the centre. Pixel (220,130) in the same view gives rx = 10 and ry
        /// = 10, which is world (110,60).
        /// </summary>
        public double[] ScreenToWorld(double px, double py)
        {
            double scale = _Viewport.Scale <= 0.0 ? 1.0 : _Viewport.Scale;
            double rx = (px - ClientSize.Width / 2.0) / scale;
            double ry = (ClientSize.Height / 2.0 - py) / scale;
            double rot = -(Math.PI / 2.0 - _Viewport.UpAngle);
            double dx = rx * Math.Cos(rot) - ry * Math.Sin(rot);
            double dy = rx * Math.Sin(rot) + ry * Math.Cos(rot);
            return new double[] { _Viewport.CentreX + dx, _Viewport.CentreY + dy };
        }

        public double PixelsToWorld(double pixels)
        {
            return _Viewport.Scale <= 0.0 ? pixels : pixels / _Viewport.Scale;
        }

        /// <summary>
        /// Boxes with NaN X values or with min above max are ignored. The box is measured in screen
        /// orientation, because under rotation its screen footprint is the sum of projected sides,
        /// and it is then fitted with a 10% margin. For box 100x50, no rotation and client 400x300,
        /// scale = 0.9 * min(4,6) = 3.6. Nothing is pushed for undo.
        /// </summary>
        public void ZoomToBox(double minX, double minY, double maxX, double maxY)
        {
            if (double.IsNaN(minX) || double.IsNaN(maxX) || minX > maxX || minY > maxY)
                return;
            double width = Math.Max(maxX - minX, MinimumZoomSize);
            double height = Math.Max(maxY - minY, MinimumZoomSize);
            double rot = Math.PI / 2.0 - _Viewport.UpAngle;
            double w = Math.Abs(width * Math.Cos(rot)) + Math.Abs(height * Math.Sin(rot));
            double h = Math.Abs(width * Math.Sin(rot)) + Math.Abs(height * Math.Cos(rot));
            // At least one pixel, so a minimised client still gives a positive scale.
            double cw = Math.Max(ClientSize.Width, 1);
            double ch = Math.Max(ClientSize.Height, 1);
            _Viewport.CentreX = (minX + maxX) / 2.0;
            _Viewport.CentreY = (minY + maxY) / 2.0;
            _Viewport.Scale = 0.9 * Math.Min(cw / w, ch / h);
            OnViewportChanged();
            Invalidate();
        }

        /// <summary>
        /// With no data extents the view is left as it is and only repainted.
        /// </summary>
        public void ZoomAll()
        {
            double minX, minY, maxX, maxY;
            if (GetExtents(out minX, out minY, out maxX, out maxY))
                ZoomToBox(minX, minY, maxX, maxY);
            else
                Invalidate();
        }

        public void CentreOn(double x, double y)
        {
            _Viewport.CentreX = x;
            _Viewport.CentreY = y;
            OnViewportChanged();
            Invalidate();
        }

        /// <summary>
        /// Keeps the world point under the pixel fixed. It records that point, changes the scale,
        /// finds where the pixel now lands, and shifts the centre by the difference. A factor of
        /// zero or less is ignored.
        /// </summary>
        public void ZoomAt(double factor, Point pixel)
        {
            if (factor <= 0.0)
                return;
            double[] before = ScreenToWorld(pixel.X, pixel.Y);
            _Viewport.Scale *= factor;
            double[] after = ScreenToWorld(pixel.X, pixel.Y);
            _Viewport.CentreX += before[0] - after[0];
            _Viewport.CentreY += before[1] - after[1];
            OnViewportChanged();
            Invalidate();
        }

        /// <summary>
        /// The view is pushed before zooming, so PopTransformer undoes the step. ZoomOut's 0.8
        /// exactly reverses ZoomIn's 1.25.
        /// </summary>
        public void ZoomIn()
        {
            PushTransformer();
            ZoomAt(1.25, new Point(ClientSize.Width / 2, ClientSize.Height / 2));
        }

        public void ZoomOut()
        {
            PushTransformer();
            ZoomAt(0.8, new Point(ClientSize.Width / 2, ClientSize.Height / 2));
        }

        /// <summary>
        /// Two ScreenToWorld calls turn the pixel movement into a world movement, with rotation and
        /// scale included. Subtracting it from the centre makes the content follow the mouse:
        /// dragging 10 pixels right at Scale 2 with no rotation moves the centre 5 units left.
        /// </summary>
        public void Pan(int dxPixels, int dyPixels)
        {
            double[] a = ScreenToWorld(0, 0);
            double[] b = ScreenToWorld(dxPixels, dyPixels);
            _Viewport.CentreX -= b[0] - a[0];
            _Viewport.CentreY -= b[1] - a[1];
            OnViewportChanged();
            Invalidate();
        }

        public void PushTransformer()
        {
            _Transformers.Push(_Viewport.Clone());
        }

        /// <summary>
        /// Returns false and changes nothing when the stack is empty.
        /// </summary>
        public bool PopTransformer()
        {
            if (_Transformers.Count == 0)
                return false;
            _Viewport.AssignData(_Transformers.Pop());
            OnViewportChanged();
            Invalidate();
            return true;
        }

        /// <summary>
        /// The bearing is in radians, clockwise from +Y. Bearing 0 gives UpAngle pi/2, with +Y up;
        /// bearing pi/2 gives UpAngle 0, with +X up.
        /// </summary>
        public void SetViewPlanSliceDir(double bearing)
        {
            _Viewport.UpAngle = Math.PI / 2.0 - bearing;
            _Viewport.Perspective = false;
            OnViewportChanged();
            Invalidate();
        }

        public void SetViewPlanDown()
        {
            SetViewPlanSliceDir(0.0);
        }

        /// <summary>
        /// Clears only the perspective flag; the centre, scale and rotation are kept.
        /// </summary>
        public void SetViewPlanSkew()
        {
            _Viewport.Perspective = false;
            OnViewportChanged();
            Invalidate();
        }

        public void SetViewByIndex(int index)
        {
            EVViewport saved;
            if (_SavedViews.TryGetValue(index, out saved))
            {
                PushTransformer();
                _Viewport.AssignData(saved);
                OnViewportChanged();
                Invalidate();
            }
            else
            {
                // An index with no stored view records the current view instead of changing it.
                _SavedViews[index] = _Viewport.Clone();
            }
        }


        /// <summary>
        /// Discards the undo history and replaces the viewport instance, so an earlier reference
        /// from Viewport is detached. With no data, ZoomAll leaves the defaults: centre (0,0),
        /// scale 1, +Y up.
        /// </summary>
        public void ResetView(bool perspective)
        {
            _Transformers.Clear();
            _Viewport = new EVViewport();
            _Viewport.Perspective = perspective;
            ZoomAll();
        }

        public void IncreaseFontSize()
        {
            _FontScale = Math.Min(_FontScale * 1.2f, 10.0f);
            Invalidate();
        }

        public void DecreaseFontSize()
        {
            _FontScale = Math.Max(_FontScale / 1.2f, 0.2f);
            Invalidate();
        }

        /// <summary>
        /// Cancels any pan in progress and sets the mouse world position from the current cursor,
        /// so MouseWorld is valid before the next mouse event.
        /// </summary>
        public void InitialiseMouseReference()
        {
            _Panning = false;
            Point p = PointToClient(MousePosition);
            SetMouse(p.X, p.Y);
        }

        public void ProjectionChanged()
        {
            OnViewportChanged();
            Invalidate();
        }

        /// <summary>
        /// Repairs a scale that is zero, negative or NaN to 1, then repaints. It raises no view
        /// change event.
        /// </summary>
        public void SetupViewport()
        {
            if (_Viewport.Scale <= 0.0 || double.IsNaN(_Viewport.Scale))
                _Viewport.Scale = 1.0;
            Invalidate();
        }

        /// <summary>
        /// Only raises the view change event; ResizeRedraw already handles the repaint.
        /// </summary>
        public void ResizeWindow()
        {
            OnViewportChanged();
        }

        public void InvalidateView()
        {
            Invalidate();
        }

        /// <summary>
        /// Update paints the invalidated area at once instead of waiting for the message loop.
        /// </summary>
        public void RefreshViewImmediate()
        {
            Invalidate();
            Update();
        }

        public void RefreshViewImmediate(object source)
        {
            RefreshViewImmediate();
        }

        /// <summary>
        /// Paints any pending invalid area now, but only once a handle exists and the control is
        /// visible. It invalidates nothing itself.
        /// </summary>
        public void DoPaint()
        {
            if (IsHandleCreated && Visible)
                Update();
        }

        protected virtual void OnViewportChanged()
        {
            _ViewportChanged?.Invoke(this);
        }

        /// <summary>
        /// Draws through the same Render as the screen, so AfterRender handlers also draw into the
        /// image. The size is at least 1x1 because a zero-sized Bitmap cannot be made. The caller
        /// owns the bitmap.
        /// </summary>
        public Bitmap GetScreenBitmap()
        {
            int w = Math.Max(ClientSize.Width, 1);
            int h = Math.Max(ClientSize.Height, 1);
            Bitmap bitmap = new Bitmap(w, h);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                Render(g, new Rectangle(0, 0, w, h));
            }
            return bitmap;
        }

        public Bitmap GetThumbnail()
        {
            using (Bitmap full = GetScreenBitmap())
            {
                int w = 128;
                // The width is fixed at 128 and the aspect ratio kept with integer arithmetic: an
                // 800x600 view gives 600 * 128 / 800 = 96 rows.
                int h = Math.Max(1, full.Height * w / Math.Max(full.Width, 1));
                Bitmap thumb = new Bitmap(w, h);
                using (Graphics g = Graphics.FromImage(thumb))
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.DrawImage(full, new Rectangle(0, 0, w, h));
                }
                return thumb;
            }
        }

        public void CopyToClipboard()
        {
            // Not disposed: the clipboard may read the image after this call returns.
            Clipboard.SetImage(GetScreenBitmap());
        }

        /// <summary>
        /// The grid is drawn in the source control's own pixel coordinates, then scaled and shifted
        /// so its client area fills rect. The saved state undoes the clip and transforms for the
        /// caller.
        /// </summary>
        public void PrintGrid(Graphics gr, RectangleF rect, EVOpenGLControl view)
        {
            EVOpenGLControl source = view ?? this;
            GraphicsState state = gr.Save();
            gr.SetClip(rect);
            float sx = rect.Width / Math.Max(source.ClientSize.Width, 1);
            float sy = rect.Height / Math.Max(source.ClientSize.Height, 1);
            gr.TranslateTransform(rect.X, rect.Y);
            gr.ScaleTransform(sx, sy);
            source.DrawGrid(gr, Color.Gray, true);
            gr.Restore(state);
        }

        public void PrintAxes(Graphics gr, RectangleF rect, bool blackAndWhite, int logoHeight, bool showNorth)
        {
            // The arrow is one twelfth of the smaller side of rect, set one and a half sizes in
            // from the right edge and below logoHeight.
            float size = Math.Min(rect.Width, rect.Height) / 12f;
            PointF centre = new PointF(rect.Right - size * 1.5f, rect.Top + logoHeight + size * 1.5f);
            DrawNorthArrow(gr, centre, size, blackAndWhite ? Color.Black : Color.Red, Color.Black, showNorth);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Render(e.Graphics, ClientRectangle);
            base.OnPaint(e);
        }

        /// <summary>
        /// Order matters: fill the back colour, the background hook, the grid, the data,
        /// AfterRender overlays, then the north arrow on top. _Graphics is cleared even if drawing
        /// throws, so the world drawing methods cannot reach a disposed Graphics later.
        /// </summary>
        protected virtual void Render(Graphics g, Rectangle bounds)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            using (SolidBrush back = new SolidBrush(BackColor))
            {
                g.FillRectangle(back, bounds);
            }
            _Graphics = g;
            try
            {
                DrawBackgroundCore(g);
                if (ShowGrid)
                    DrawGrid(g, _BlackBackground ? Color.FromArgb(70, 70, 70) : Color.FromArgb(215, 215, 215), ShowGridLabels);
                DrawData(g);
                AfterRender?.Invoke(this);
                if (ShowAxes)
                    DrawNorthArrow(g, new PointF(bounds.Right - 40, bounds.Bottom - 40), 25f, Color.Red, DrawColor, true);
            }
            finally
            {
                _Graphics = null;
            }
        }

        partial void DrawDataCore(Graphics g);

        partial void DrawBackgroundCore(Graphics g);

        partial void GetExtentsCore(ref bool found, ref double minX, ref double minY, ref double maxX, ref double maxY);

        private void DrawData(Graphics g)
        {
            DrawDataCore(g);
        }

        /// <summary>
        /// The bounds start inverted, maxima at MinValue and minima at MaxValue, so the hook can
        /// widen them with Min and Max. The result is false unless the hook sets found.
        /// </summary>
        public bool GetExtents(out double minX, out double minY, out double maxX, out double maxY)
        {
            bool found = false;
            minX = minY = double.MaxValue;
            maxX = maxY = double.MinValue;
            GetExtentsCore(ref found, ref minX, ref minY, ref maxX, ref maxY);
            return found;
        }

        public bool DataExceedance
        {
            get
            {
                double minX, minY, maxX, maxY;
                if (!GetExtents(out minX, out minY, out maxX, out maxY))
                    return false;
                return Math.Abs(minX) > FenceLimit + FencePadding || Math.Abs(maxX) > FenceLimit + FencePadding
                       || Math.Abs(minY) > FenceLimit + FencePadding || Math.Abs(maxY) > FenceLimit + FencePadding;
            }
        }

        /// <summary>
        /// The world bounds come from all four client corners, because a rotated view covers a
        /// rotated rectangle. Each loop starts at the multiple of the spacing at or below the
        /// minimum: spacing 10 with minX -23 starts at -30.
        /// </summary>
        private void DrawGrid(Graphics g, Color color, bool labels)
        {
            int w = Math.Max(ClientSize.Width, 1);
            int h = Math.Max(ClientSize.Height, 1);
            double[][] corners =
            {
                ScreenToWorld(0, 0), ScreenToWorld(w, 0), ScreenToWorld(0, h), ScreenToWorld(w, h)
            };
            double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
            foreach (double[] c in corners)
            {
                minX = Math.Min(minX, c[0]);
                maxX = Math.Max(maxX, c[0]);
                minY = Math.Min(minY, c[1]);
                maxY = Math.Max(maxY, c[1]);
            }
            double spacing = GridObject.Spacing(maxX - minX);
            // Skips drawing when more than 400 lines would be needed along either axis, for
            // example a fixed 1-unit spacing on a view thousands of units wide.
            if ((maxX - minX) / spacing > 400 || (maxY - minY) / spacing > 400)
                return;
            using (Pen pen = new Pen(color))
            using (SolidBrush brush = new SolidBrush(color))
            using (Font font = new Font(Font.FontFamily, 7f * _FontScale))
            {
                for (double x = Math.Floor(minX / spacing) * spacing; x <= maxX; x += spacing)
                {
                    for (double y = Math.Floor(minY / spacing) * spacing; y <= maxY; y += spacing)
                    {
                        PointF p = WorldToScreen(x, y);
                        if (GridMode == EVGridMode.Dots)
                        {
                            g.FillRectangle(brush, p.X, p.Y, 1.5f, 1.5f);
                        }
                        else
                        {
                            PointF px = WorldToScreen(x + spacing, y);
                            PointF py = WorldToScreen(x, y + spacing);
                            g.DrawLine(pen, p, px);
                            g.DrawLine(pen, p, py);
                        }
                    }
                }
                if (labels)
                {
                    for (double x = Math.Floor(minX / spacing) * spacing; x <= maxX; x += spacing)
                    {
                        PointF p = WorldToScreen(x, minY);
                        // X labels follow the bottom-most world Y, clamped to the client height. Y
                        // labels follow the left-most world X, kept at x 0 or more.
                        g.DrawString(x.ToString("0.##"), font, brush, p.X + 2, Math.Min(p.Y, h) - 14);
                    }
                    for (double y = Math.Floor(minY / spacing) * spacing; y <= maxY; y += spacing)
                    {
                        PointF p = WorldToScreen(minX, y);
                        g.DrawString(y.ToString("0.##"), font, brush, Math.Max(p.X, 0) + 2, p.Y + 2);
                    }
                }
            }
        }

        /// <summary>
        /// Finds the screen direction of world +Y by mapping the view centre and a point 100
        /// pixels' worth north of it. The arrow is drawn through centre along that angle, so it
        /// stays correct under any rotation, and the N is placed 8 pixels beyond the tip.
        /// </summary>
        private void DrawNorthArrow(Graphics g, PointF centre, float size, Color arrowColor, Color textColor, bool showNorth)
        {
            PointF a = WorldToScreen(_Viewport.CentreX, _Viewport.CentreY);
            PointF b = WorldToScreen(_Viewport.CentreX, _Viewport.CentreY + PixelsToWorld(100));
            double angle = Math.Atan2(b.Y - a.Y, b.X - a.X);
            PointF tip = new PointF(centre.X + (float)(Math.Cos(angle) * size), centre.Y + (float)(Math.Sin(angle) * size));
            PointF tail = new PointF(centre.X - (float)(Math.Cos(angle) * size), centre.Y - (float)(Math.Sin(angle) * size));
            using (Pen pen = new Pen(arrowColor, 2f))
            {
                pen.CustomEndCap = new AdjustableArrowCap(4f, 5f);
                g.DrawLine(pen, tail, tip);
            }
            if (showNorth)
            {
                using (Font font = new Font(Font.FontFamily, 9f, FontStyle.Bold))
                using (SolidBrush brush = new SolidBrush(textColor))
                {
                    g.DrawString("N", font, brush, tip.X - 5f + (float)(Math.Cos(angle) * 8), tip.Y - 7f + (float)(Math.Sin(angle) * 8));
                }
            }
        }

        public void DrawLineWorld(double x1, double y1, double x2, double y2, Color color, float width)
        {
            if (_Graphics == null)
                return;
            using (Pen pen = new Pen(color, width))
            {
                _Graphics.DrawLine(pen, WorldToScreen(x1, y1), WorldToScreen(x2, y2));
            }
        }

        public void DrawPolylineWorld(IList<PointF> points, Color color, float width, DashStyle style, bool closed)
        {
            // Fewer than two points are skipped. Closed draws the segment back to the first point
            // as well.
            if (_Graphics == null || points == null || points.Count < 2)
                return;
            PointF[] screen = new PointF[points.Count];
            for (int i = 0; i < points.Count; i++)
                screen[i] = WorldToScreen(points[i].X, points[i].Y);
            using (Pen pen = new Pen(color, width))
            {
                pen.DashStyle = style;
                if (closed)
                    _Graphics.DrawPolygon(pen, screen);
                else
                    _Graphics.DrawLines(pen, screen);
            }
        }

        public void DrawCircleWorld(double x, double y, double radius, Color color, bool filled)
        {
            if (_Graphics == null)
                return;
            PointF p = WorldToScreen(x, y);
            // At least 2 pixels, so small circles stay visible at any zoom.
            float r = Math.Max(2f, (float)(radius * _Viewport.Scale));
            if (filled)
            {
                using (SolidBrush brush = new SolidBrush(color))
                {
                    _Graphics.FillEllipse(brush, p.X - r, p.Y - r, 2 * r, 2 * r);
                }
            }
            else
            {
                using (Pen pen = new Pen(color))
                {
                    _Graphics.DrawEllipse(pen, p.X - r, p.Y - r, 2 * r, 2 * r);
                }
            }
        }

        public void DrawTextWorld(string text, double x, double y, Color color, float size, float offsetX, float offsetY)
        {
            if (_Graphics == null || string.IsNullOrEmpty(text))
                return;
            PointF p = WorldToScreen(x, y);
            // The size is scaled by FontScale and kept at 1 point or more. The offsets are in
            // pixels from the mapped point.
            using (Font font = new Font(Font.FontFamily, Math.Max(1f, size * _FontScale)))
            using (SolidBrush brush = new SolidBrush(color))
            {
                _Graphics.DrawString(text, font, brush, p.X + offsetX, p.Y + offsetY);
            }
        }


        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Taking focus lets key presses reach OnKeyDown and the tool hook.
            Focus();
            _MouseDownPoint = e.Location;
            // Only the middle button pans; the other buttons are left to the tool hooks.
            _Panning = e.Button == MouseButtons.Middle;
            SetMouse(e.X, e.Y);
            base.OnMouseDown(e);
            // Tool hooks run after the base handler, so MouseDown event subscribers see the event
            // first.
            ToolMouseDownCore(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            SetMouse(e.X, e.Y);
            if (_Panning)
            {
                Pan(e.X - _MouseDownPoint.X, e.Y - _MouseDownPoint.Y);
                _MouseDownPoint = e.Location;
            }
            base.OnMouseMove(e);
            ToolMouseMoveCore(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            SetMouse(e.X, e.Y);
            // Any button release ends a pan.
            _Panning = false;
            base.OnMouseUp(e);
            ToolMouseUpCore(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // Each notch zooms by 1.2 or 1/1.2 about the cursor without pushing undo, so wheel
            // zoom is not undone by PopTransformer.
            ZoomAt(e.Delta > 0 ? 1.2 : 1.0 / 1.2, e.Location);
            base.OnMouseWheel(e);
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            SetMouse(e.X, e.Y);
            base.OnMouseDoubleClick(e);
            ToolMouseDoubleClickCore(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            ToolKeyDownCore(e);
        }

        partial void ToolMouseDownCore(MouseEventArgs e);
        partial void ToolMouseMoveCore(MouseEventArgs e);
        partial void ToolMouseUpCore(MouseEventArgs e);
        partial void ToolMouseDoubleClickCore(MouseEventArgs e);
        partial void ToolKeyDownCore(KeyEventArgs e);
    }
}
