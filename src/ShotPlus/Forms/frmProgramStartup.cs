// The start-up choice: a new blast, a blast opened from a file, or one of the recent files.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Adapa.WinForms;
using Galmevo.ShotPlus.Properties;

namespace Galmevo.ShotPlus.Forms
{
    // Asks what to start with. ExecuteDialog returns "&lt;new&gt;" for a new blast, the name of the file to open, or "" for nothing; the check box turns the dialog off for later starts.
    public class frmProgramStartup : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Returned in place of a file name so callers can tell a new blast from a file; angle
        /// brackets cannot appear in a Windows file name.
        /// </summary>
        public const string NEW_FILE = "<new>";

        private readonly ListBox lstRecent;
        private readonly CheckBox chkShowAtStartup;
        /// <summary>
        /// Stays empty when the dialog is closed with Close or Escape, which tells the caller that
        /// nothing was chosen.
        /// </summary>
        private string _Result = "";

        public frmProgramStartup()
        {
            Text = Application.ProductName;
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(520, 320);

            var btnNew = new Button { Text = "New blast", Bounds = new Rectangle(12, 12, 150, 32) };
            var btnOpen = new Button { Text = "Open blast...", Bounds = new Rectangle(12, 52, 150, 32) };
            // Its Cancel result closes the dialog without calling Finish.
            var btnClose = new Button { Text = "Close", Bounds = new Rectangle(12, 92, 150, 32), DialogResult = DialogResult.Cancel };
            var lblRecent = new Label { Text = "Recent files", Bounds = new Rectangle(176, 12, 330, 18) };
            lstRecent = new ListBox { Bounds = new Rectangle(176, 32, 330, 240), HorizontalScrollbar = true };
            chkShowAtStartup = new CheckBox { Text = "Show this window at start-up", Bounds = new Rectangle(12, 284, 300, 24), Checked = true };

            // Finish sets DialogResult, and setting it closes the modal dialog.
            btnNew.Click += (s, e) => Finish(NEW_FILE);
            btnOpen.Click += (s, e) => OpenFile();
            lstRecent.DoubleClick += (s, e) =>
            {
                // Ignored when no item is selected.
                if (lstRecent.SelectedItem != null)
                {
                    Finish((string)lstRecent.SelectedItem);
                }
            };
            Controls.AddRange(new Control[] { btnNew, btnOpen, btnClose, lblRecent, lstRecent, chkShowAtStartup });
            CancelButton = btnClose;

            // The recent files are kept oldest first; the list shows the newest first.
            foreach (string file in Enumerable.Reverse(AppUtils.UserData.asStringArray("Files/MainFileMRU")).Where(f => f != null && File.Exists(f)))
            {
                lstRecent.Items.Add(file);
            }
        }

        private void OpenFile()
        {
            using (var dialog = new OpenFileDialog())
            {
                dialog.DefaultExt = "spf";
                dialog.Filter = StrResources.stShotplusfilter;
                // The dialog starts in the folder of the last used file; when no path is stored,
                // the dialog's default folder is used.
                string last = AppUtils.UserData.asString("Files/LastFilePath", "");
                if (last != "")
                {
                    dialog.InitialDirectory = Path.GetDirectoryName(last);
                }
                // Cancelling the file dialog leaves the start-up dialog open.
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    Finish(dialog.FileName);
                }
            }
        }

        private void Finish(string result)
        {
            _Result = result;
            DialogResult = DialogResult.OK;
        }

        public static string ExecuteDialog()
        {
            using (var form = new frmProgramStartup())
            {
                // The splash is hidden before the modal dialog is shown, so it does not stay on
                // top of it.
                AppUtils.HideSplashFormImmediate();
                form.ShowDialog(AppUtils.MainForm);
                // The check box state is saved however the dialog was closed, including with
                // Close.
                AppUtils.UserData.SetValue("General/ShowProgramStartup", form.chkShowAtStartup.Checked);
                // The form is not disposed until the using block ends, so its fields can still be
                // read after ShowDialog returns.
                return form._Result;
            }
        }
    }
}
