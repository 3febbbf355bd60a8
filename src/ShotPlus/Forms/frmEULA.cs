// The end-user licence agreement, which the user accepts once per text before the program is used.
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Adapa.Utils;
using Adapa.WinForms;

namespace Galmevo.ShotPlus.Forms
{
    /// <summary>
    /// Shows the agreement (EULA\EULA.&lt;language&gt;.rtf beside the program, else the English one) until the user
    /// accepts it; an accepted text (by its checksum) is not asked for again. Without an agreement file there is
    /// nothing to accept.
    /// </summary>
    public class frmEULA : DevExpress.XtraEditors.XtraForm
    {
        private readonly RichTextBox richText;
        private readonly Button btnAccept;
        private readonly Button btnDecline;

        public frmEULA()
        {
            Text = "Licence agreement";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(640, 480);
            MinimizeBox = false;
            richText = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true, BackColor = SystemColors.Window };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 40 };
            btnDecline = new Button { Text = "Decline", AutoSize = true, DialogResult = DialogResult.Cancel };
            btnAccept = new Button { Text = "Accept", AutoSize = true, DialogResult = DialogResult.OK };
            buttons.Controls.Add(btnDecline);
            buttons.Controls.Add(btnAccept);
            Controls.Add(richText);
            Controls.Add(buttons);
            AcceptButton = btnAccept;
            CancelButton = btnDecline;
        }

        private static string AgreementFile(out string culture)
        {
            culture = LocalizationMgr.CurrentCultureName;
            string file = AppUtils.ExePath() + "EULA\\EULA." + culture + ".rtf";
            if (!File.Exists(file))
            {
                culture = "en";
                file = AppUtils.ExePath() + "EULA\\EULA.en.rtf";
            }
            return file;
        }

        // True when the user has accepted the agreement, now or before.
        public static bool Execute(IWin32Window owner)
        {
            string file = AgreementFile(out string culture);
            if (!File.Exists(file))
            {
                return true;
            }
            using (var form = new frmEULA())
            {
                form.richText.LoadFile(file);
                int crc = (int)Crc32.Compute(Encoding.ASCII.GetBytes(form.richText.Text));
                if (crc == AppUtils.UserData.asInteger("EULA/" + culture + "/Crc", 0))
                {
                    return true;
                }
                AppUtils.HideSplashFormImmediate();
                if (form.ShowDialog(owner) != DialogResult.OK)
                {
                    return false;
                }
                AppUtils.UserData.SetInteger("EULA/" + culture + "/Crc", crc);
                return true;
            }
        }
    }
}
