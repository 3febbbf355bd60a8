// The splash window shown while the program starts: its name, version and the current start-up step.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Galmevo.ShotPlus.Forms
{
    // The splash screen. AppUtils.SplashStatus sets its Text, which it shows as the status line.
    public class frmSPSplash : Form
    {
        private readonly Label lblTitle;
        private readonly Label lblVersion;
        private readonly Label lblStatus;

        public frmSPSplash()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            ClientSize = new Size(460, 240);
            // The form has no border, so OnPaint draws a one-pixel white frame around this blue
            // background.
            BackColor = Color.FromArgb(0, 84, 147);
            ForeColor = Color.White;

            lblTitle = new Label { Text = Application.ProductName, Font = new Font(Font.FontFamily, 26f, FontStyle.Bold), AutoSize = false, Bounds = new Rectangle(20, 50, 420, 56), TextAlign = ContentAlignment.MiddleLeft };
            // ProductVersion must parse as a Version with at least three parts, or this line
            // throws; ToString(3) keeps major, minor and build.
            lblVersion = new Label { Text = "Version " + new Version(Application.ProductVersion).ToString(3), AutoSize = false, Bounds = new Rectangle(22, 110, 420, 24) };
            lblStatus = new Label { Name = "lblStatus", AutoSize = false, Bounds = new Rectangle(22, 200, 420, 24) };
            Controls.Add(lblTitle);
            Controls.Add(lblVersion);
            Controls.Add(lblStatus);
        }

        /// <summary>
        /// The form has no caption bar, so every change to Text is copied into the status label,
        /// where it appears.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            lblStatus.Text = Text;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Width and height minus one keep the right and bottom edges of the frame inside the
            // client area.
            e.Graphics.DrawRectangle(Pens.White, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
        }
    }
}
