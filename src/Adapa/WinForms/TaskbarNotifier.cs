// A pop-up that shows a title and a message above a point for a while, then hides.
using System.Drawing;
using System.Windows.Forms;

namespace Adapa.WinForms
{
    public class TaskbarNotifier : Form
    {
        private readonly Timer _Timer = new Timer();
        private Bitmap _Background;
        private Point _ClosePosition;
        private string _Title = "", _Content = "";

        public TaskbarNotifier()
        {
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.Manual;
            BackColor = SystemColors.Info;
            Size = new Size(320, 130);
            // Inside the class Close names the new Close below, so a tick stops the timer and
            // hides the form rather than disposing it, and the same instance can be shown again.
            _Timer.Tick += (s, e) => Close();
        }

        /// <summary>
        /// Lets the pop-up appear without taking the focus from the window the user is working in.
        /// </summary>
        protected override bool ShowWithoutActivation { get { return true; } }
        public Rectangle TitleRectangle { get; set; } = new Rectangle(10, 8, 300, 24);
        public Rectangle ContentRectangle { get; set; } = new Rectangle(10, 36, 300, 80);
        public bool CloseClickable { get; set; }

        public void SetBackgroundBitmap(Bitmap background, Color? transparencyColor)
        {
            _Background = background;
            if (background != null)
            {
                // The form takes the bitmap's size; TitleRectangle and ContentRectangle keep their
                // own values.
                Size = background.Size;
            }
        }

        public void SetCloseBitmap(Color color, Point position)
        {
            _ClosePosition = position;
        }

        // Shows the texts with the bottom right corner at position for showTime + stayTime + hideTime ms.
        public void Show(string title, string content, int showTime, int stayTime, int hideTime, Point position)
        {
            _Title = title ?? "";
            _Content = content ?? "";
            // Puts the bottom right corner at position: at the 320 by 130 default size, (1920,
            // 1040) gives a Location of (1600, 910).
            Location = new Point(position.X - Width, position.Y - Height);
            // The three times only add up to one interval, for example 500 + 3000 + 500 gives 4000
            // ms with the form shown in full throughout.
            _Timer.Interval = showTime + stayTime + hideTime;
            Show();
            // Repaints because the texts may change while the pop-up is already on screen.
            Invalidate();
            _Timer.Start();
        }

        /// <summary>
        /// Replaces Form.Close only for calls through a TaskbarNotifier reference; a call through a
        /// Form reference still reaches Form.Close.
        /// </summary>
        public new void Close()
        {
            _Timer.Stop();
            Hide();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (_Background != null)
            {
                e.Graphics.DrawImage(_Background, 0, 0, _Background.Width, _Background.Height);
            }
            TextRenderer.DrawText(e.Graphics, _Title, new Font(Font, FontStyle.Bold), TitleRectangle, ForeColor, TextFormatFlags.WordBreak);
            TextRenderer.DrawText(e.Graphics, _Content, Font, ContentRectangle, ForeColor, TextFormatFlags.WordBreak);
            if (CloseClickable)
            {
                TextRenderer.DrawText(e.Graphics, "x", Font, _ClosePosition, ForeColor);
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            // The hit box is 16 by 16 pixels from _ClosePosition, the point where OnPaint draws
            // the "x".
            if (CloseClickable && new Rectangle(_ClosePosition, new Size(16, 16)).Contains(e.Location))
            {
                Close();
            }
        }
    }
}
