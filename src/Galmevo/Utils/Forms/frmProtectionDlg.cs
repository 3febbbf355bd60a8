using System.Linq;
using System.Windows.Forms;
using Adapa.WinForms;
using DevExpress.XtraEditors;
using Galmevo.ShotPlus.Forms;

namespace Galmevo.Utils.Forms
{
    /// <summary>
    /// The licence check of the legacy product keys: it looks for the search IDs among the activated product keys,
    /// and where none is activated offers the product key manager.
    /// </summary>
    public class frmProtectionDlg : XtraForm
    {
        public string ProductID { get; set; } = "";
        public string[] SearchIDs { get; set; } = new string[0];
        public string TrialProductID { get; set; } = "";
        public int TrialPeriod { get; set; }
        public bool NoSplashForm { get; set; }

        private readonly LabelControl _Message = new LabelControl();
        private readonly FlowLayoutPanel _Buttons;

        /// <summary>Set by ShowStatus when the user asked for a BlastIQ licence instead.</summary>
        public bool RequestBlastIqLicence { get; private set; }

        public frmProtectionDlg()
        {
            Text = "Activation";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new System.Drawing.Size(440, 140);
            _Message.Dock = DockStyle.Fill;
            _Message.Padding = new Padding(12);
            var buttons = _Buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 40 };
            var close = new SimpleButton { Name = "btnClose", Text = "Close", DialogResult = DialogResult.Cancel };
            var keys = new SimpleButton { Name = "btnProductKeys", Text = "Product keys...", DialogResult = DialogResult.Retry, AutoSize = true };
            buttons.Controls.Add(close);
            buttons.Controls.Add(keys);
            Controls.Add(_Message);
            Controls.Add(buttons);
            AcceptButton = keys;
            CancelButton = close;
        }

        /// <summary>
        /// The first search ID that has an activated product key on this installation, or null.
        /// </summary>
        private string FindActivatedProduct()
        {
            var protection = new BDProtection();
            return SearchIDs.FirstOrDefault(id =>
            {
                BDProductInstallKey key = protection.GetProduct(id);
                return key != null && key.ValidActivation(protection.InstallID.ID);
            });
        }

        /// <summary>
        /// True where a product of SearchIDs is activated (ProductID then names it); otherwise the user may open the
        /// product key manager and try again, or close, which fails the check.
        /// </summary>
        public bool CheckProtection(out bool requestLicence, bool showSuccess)
        {
            requestLicence = false;
            while (true)
            {
                string found = FindActivatedProduct();
                if (found != null)
                {
                    ProductID = found;
                    AppUtils.LogInfo("Product key found for " + found);
                    return true;
                }
                AppUtils.LogInfo("No activated product key for " + string.Join(",", SearchIDs));
                if (!NoSplashForm)
                {
                    AppUtils.HideSplashFormImmediate();
                }
                _Message.Text = "No activated product key was found for this program (" + string.Join(", ", SearchIDs)
                                + "). Add and activate a product key, or close the program.";
                if (ShowDialog(AppUtils.MainForm) != DialogResult.Retry)
                {
                    return false;
                }
                frmProductKeyMgr.Execute(this, out bool terminate);
            }
        }

        /// <summary>
        /// Help > Activation: shows which product of SearchIDs is activated, if any; the user may open the product key
        /// manager, or ask for a BlastIQ licence instead (RequestBlastIqLicence).
        /// </summary>
        public void ShowStatus()
        {
            RequestBlastIqLicence = false;
            var request = new SimpleButton { Name = "btnRequestLicence", Text = "Request BlastIQ licence...", DialogResult = DialogResult.Yes, AutoSize = true };
            _Buttons.Controls.Add(request);
            try
            {
                while (true)
                {
                    string found = FindActivatedProduct();
                    _Message.Text = found != null
                        ? "The product key of " + found + " is activated on this installation."
                        : "No activated product key was found for this program (" + string.Join(", ", SearchIDs) + ").";
                    DialogResult result = ShowDialog(AppUtils.MainForm);
                    if (result == DialogResult.Retry)
                    {
                        frmProductKeyMgr.Execute(this, out bool terminate);
                        continue;
                    }
                    RequestBlastIqLicence = result == DialogResult.Yes;
                    return;
                }
            }
            finally
            {
                _Buttons.Controls.Remove(request);
                request.Dispose();
            }
        }

        public bool CheckForProductKey(out bool requestBlastIqLicence, bool showSuccess)
        {
            return CheckProtection(out requestBlastIqLicence, showSuccess);
        }
    }
}
