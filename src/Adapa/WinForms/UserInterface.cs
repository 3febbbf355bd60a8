using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Adapa.WinForms
{
    /// <summary>
    /// A form that the translation check can show and hide.
    /// </summary>
    public interface IFormTranslationCheck
    {
        int GetNumTranslationViews();
        void ShowTranslationView(int view);
        void Hide();
        void Close();
        Point Location { get; set; }
    }

    public enum UIPrefsFormResize { FormPosition, SizeAndPosition, rfsXandY }

    /// <summary>
    /// Remembers a form's position (and size) in the user's preferences.
    /// </summary>
    public class UserInterfacePrefsMgr
    {
        private readonly Form _Form;
        private UIPrefsFormResize _Mode = UIPrefsFormResize.FormPosition;
        private bool _Remember;

        public UserInterfacePrefsMgr(Form form)
        {
            _Form = form;
        }

        private PreferenceStore Prefs { get { return AppUtils.UserData.NavigatePath("Forms/" + _Form.GetType().Name); } }

        public void RememberForm(UIPrefsFormResize mode)
        {
            _Mode = mode;
            _Remember = true;
            if (AppUtils.UserData == null || !AppUtils.UserData.Exists("Forms/" + _Form.GetType().Name + "/X"))
            {
                return;
            }
            PreferenceStore prefs = Prefs;
            var bounds = new Rectangle(prefs.asInteger("X", _Form.Left), prefs.asInteger("Y", _Form.Top), prefs.asInteger("Width", _Form.Width), prefs.asInteger("Height", _Form.Height));
            if (!Screen.AllScreens.Any(s => s.WorkingArea.IntersectsWith(bounds)))
            {
                return;
            }
            _Form.StartPosition = FormStartPosition.Manual;
            _Form.Location = bounds.Location;
            if (mode != UIPrefsFormResize.FormPosition)
            {
                _Form.Size = bounds.Size;
            }
        }

        public void RememberForm(bool sizeToo)
        {
            RememberForm(sizeToo ? UIPrefsFormResize.SizeAndPosition : UIPrefsFormResize.rfsXandY);
        }

        public void Save()
        {
            if (!_Remember || AppUtils.UserData == null || _Form.WindowState != FormWindowState.Normal)
            {
                return;
            }
            PreferenceStore prefs = Prefs;
            prefs.SetValue("X", _Form.Left);
            prefs.SetValue("Y", _Form.Top);
            prefs.SetValue("Width", _Form.Width);
            prefs.SetValue("Height", _Form.Height);
        }

        public static void ClearFormPositions()
        {
            AppUtils.UserData.NavigatePath("Forms").Clear();
        }
    }

    public class MessageBoxEnhButton
    {
        public MessageBoxEnhButton(string caption, int result, string hint, bool isDefault = false, bool isCancel = false)
        {
            Caption = caption;
            Result = result;
            Hint = hint;
            IsDefault = isDefault;
            IsCancel = isCancel;
        }

        public string Caption { get; }
        public int Result { get; }
        public string Hint { get; }
        public bool IsDefault { get; }
        public bool IsCancel { get; }
    }

    /// <summary>
    /// A message box with buttons of the caller's own; Show returns the Result of the button clicked, or that of
    /// the cancel button when the box is closed.
    /// </summary>
    public static class MessageBoxEnh
    {
        public static int Show(string text)
        {
            return Show(null, text, AppUtils.ApplicationName, null, MessageBoxIcon.Information, new MessageBoxEnhButton("OK", 1, "", true, true));
        }

        public static int Show(string text, string caption, string detail, MessageBoxIcon icon, params MessageBoxEnhButton[] buttons)
        {
            return Show(null, text, caption, detail, icon, buttons);
        }

        public static int Show(string text, string caption, bool topMost, string detail, MessageBoxIcon icon, params MessageBoxEnhButton[] buttons)
        {
            return Show(null, text, caption, detail, icon, buttons);
        }

        public static int Show(IWin32Window owner, string text, string caption, string detail, MessageBoxIcon icon, params MessageBoxEnhButton[] buttons)
        {
            using (var form = new Form())
            {
                form.Text = caption;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.StartPosition = FormStartPosition.CenterParent;
                form.ClientSize = new Size(460, 160);
                var label = new Label { Dock = DockStyle.Fill, Text = string.IsNullOrEmpty(detail) ? text : text + Environment.NewLine + Environment.NewLine + detail, Padding = new Padding(10) };
                var panel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 40 };
                var tips = new ToolTip();
                int result = buttons.Where(b => b.IsCancel).Select(b => b.Result).DefaultIfEmpty(0).First();
                foreach (MessageBoxEnhButton button in Enumerable.Reverse(buttons))
                {
                    var b = new Button { Text = button.Caption, AutoSize = true, Tag = button };
                    b.Click += (s, e) => { result = button.Result; form.DialogResult = DialogResult.OK; };
                    tips.SetToolTip(b, button.Hint);
                    panel.Controls.Add(b);
                    if (button.IsDefault)
                    {
                        form.AcceptButton = b;
                    }
                }
                form.Controls.Add(label);
                form.Controls.Add(panel);
                form.ShowDialog(owner);
                return result;
            }
        }
    }

    /// <summary>
    /// The language of the user interface, kept in the user's preferences.
    /// </summary>
    public static class LocalizationMgr
    {
        private static string _ApplicationName;

        public static void Initialize(string applicationName)
        {
            _ApplicationName = applicationName;
        }

        public static string CurrentCultureName
        {
            get { return Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName; }
        }

        public static string CurrentCultureDisplayName
        {
            get { return Thread.CurrentThread.CurrentUICulture.DisplayName; }
        }

        /// <summary>
        /// Sets the UI culture to the language of the preferences, where one is set.
        /// </summary>
        public static void SetLanguage()
        {
            string language = AppUtils.UserData.asString("General/Language", "");
            if (language != "")
            {
                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(language);
            }
        }
    }

    /// <summary>
    /// The display units (metric or imperial) of the user's preferences.
    /// </summary>
    public static class UnitsMgr
    {
        public static bool IsMetric { get; private set; } = true;

        public static void Initialize()
        {
            IsMetric = AppUtils.UserData.asBool("Units/Metric", true);
        }
    }

    /// <summary>
    /// The user's details, kept in the user's preferences.
    /// </summary>
    public static class UserProfile
    {
        private static string Get(string name)
        {
            return AppUtils.UserData == null ? "" : AppUtils.UserData.asString("UserProfile/" + name, "");
        }

        public static string FirstName { get { return Get("FirstName"); } set { AppUtils.UserData.SetValue("UserProfile/FirstName", value); } }
        public static string LastName { get { return Get("LastName"); } set { AppUtils.UserData.SetValue("UserProfile/LastName", value); } }
        public static string Email { get { return Get("Email"); } set { AppUtils.UserData.SetValue("UserProfile/Email", value); } }
        public static string Organisation { get { return Get("Organisation"); } set { AppUtils.UserData.SetValue("UserProfile/Organisation", value); } }
        public static string RegionCode { get { return Get("RegionCode"); } set { AppUtils.UserData.SetValue("UserProfile/RegionCode", value); } }
    }
}
