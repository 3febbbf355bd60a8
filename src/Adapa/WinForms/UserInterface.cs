/*
 * Shared helpers for the WinForms user interface, each keeping its state in the preference store
 * AppUtils.UserData: form bounds under Forms/<form class name>, the UI language under
 * General/Language, display units under Units and the user's details under UserProfile. UnitsMgr
 * holds values in metric units, and its Convert and ConvertExternal multiply or divide by one
 * factor chosen from IsMetric; UIEditControlsMgr.ShowCoords uses them to show coordinates.
 * UnitsMgr.Initialize and LocalizationMgr.SetLanguage copy stored settings into static state and
 * the current thread, so later changes to the store are not seen until they run again.
 * MessageBoxEnh builds a modal dialog from caller-given buttons, and Hourglass sets the wait
 * cursor for the span of a using block.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace Adapa.WinForms
{
    // A form that the translation check can show and hide.
    public interface IFormTranslationCheck
    {
        int GetNumTranslationViews();
        void ShowTranslationView(int view);
        void Hide();
        void Close();
        Point Location { get; set; }
    }

    /// <summary>
    /// Any value other than FormPosition makes RememberForm restore the size as well, so rfsXandY,
    /// which RememberForm(false) passes, also restores it.
    /// </summary>
    public enum UIPrefsFormResize { FormPosition, SizeAndPosition, rfsXandY }

    // Remembers a form's position (and size) in the user's preferences.
    public class UserInterfacePrefsMgr
    {
        private readonly Form _Form;
        private UIPrefsFormResize _Mode = UIPrefsFormResize.FormPosition;
        private bool _Remember;

        public UserInterfacePrefsMgr(Form form)
        {
            _Form = form;
        }

        /// <summary>
        /// The key is the form's class name, so all instances of one form class share one stored
        /// position.
        /// </summary>
        private PreferenceStore Prefs { get { return AppUtils.UserData.NavigatePath("Forms/" + _Form.GetType().Name); } }

        public void RememberForm(UIPrefsFormResize mode)
        {
            _Mode = mode;
            // Set before the checks below, so Save still writes the bounds on the first run, when
            // nothing is stored yet.
            _Remember = true;
            if (AppUtils.UserData == null || !AppUtils.UserData.Exists("Forms/" + _Form.GetType().Name + "/X"))
            {
                return;
            }
            PreferenceStore prefs = Prefs;
            // Any key that is missing falls back to the form's current value.
            var bounds = new Rectangle(prefs.asInteger("X", _Form.Left), prefs.asInteger("Y", _Form.Top), prefs.asInteger("Width", _Form.Width), prefs.asInteger("Height", _Form.Height));
            // A rectangle that meets no screen's working area, for example after a monitor has
            // been removed, is ignored so the form cannot open out of sight.
            if (!Screen.AllScreens.Any(s => s.WorkingArea.IntersectsWith(bounds)))
            {
                return;
            }
            // Without Manual the form would apply its own StartPosition when shown and the
            // restored Location would not be kept.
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
            // Bounds are stored only in the Normal state, since a minimized or maximized window's
            // Left, Top, Width and Height are not its restored bounds.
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
            // Clears the entries of every form at once.
            AppUtils.UserData.NavigatePath("Forms").Clear();
        }
    }

    public class MessageBoxEnhButton
    {
        public MessageBoxEnhButton(string caption, int result, string hint = "", bool isDefault = false, bool isCancel = false)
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

    // A message box with buttons of the caller's own; Show returns the Result of the button clicked, or that of the cancel button when the box is closed.
    public static class MessageBoxEnh
    {
        public static int Show(string text)
        {
            // A single OK button that is both default and cancel, so the result is 1 however the
            // box is closed.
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
                // Closing the dialog without a button returns this starting value: the Result of
                // the first button marked IsCancel, or 0 when none is.
                int result = buttons.Where(b => b.IsCancel).Select(b => b.Result).DefaultIfEmpty(0).First();
                // The panel flows right to left, so adding the buttons in reverse keeps the
                // caller's order: for A, B, C, C goes rightmost and A leftmost, reading A B C.
                foreach (MessageBoxEnhButton button in Enumerable.Reverse(buttons))
                {
                    var b = new Button { Text = button.Caption, AutoSize = true, Tag = button };
                    // Setting DialogResult ends ShowDialog, after which result holds this button's
                    // value.
                    b.Click += (s, e) => { result = button.Result; form.DialogResult = DialogResult.OK; };
                    tips.SetToolTip(b, button.Hint);
                    panel.Controls.Add(b);
                    if (button.IsDefault)
                    {
                        // With several default buttons the last one assigned wins, which in this
                        // reversed loop is the earliest in the array.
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

    // The language of the user interface, kept in the user's preferences.
    public static class LocalizationMgr
    {
        private static string _ApplicationName;

        public static void Initialize(string applicationName)
        {
            _ApplicationName = applicationName;
        }

        // The language of the user interface; setting it keeps it in the preferences.
        public static string CurrentCultureName
        {
            // Returns only the two-letter language, so after setting "de-DE" this reads "de".
            get { return Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName; }
            set
            {
                // GetCultureInfo throws for an unknown name before the preference is written, so a
                // bad name is never stored; only the calling thread's UI culture changes.
                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(value);
                AppUtils.UserData.SetValue("General/Language", value);
            }
        }

        // Applies the resources again to every control inside control, each under its name.
        public static void RefreshControlResources(ComponentResourceManager resources, Control control)
        {
            // Walks the tree depth first; controls with no Name get no resources but their
            // children are still visited, and control itself is not refreshed.
            foreach (Control child in control.Controls)
            {
                if (!string.IsNullOrEmpty(child.Name))
                {
                    resources.ApplyResources(child, child.Name);
                }
                RefreshControlResources(resources, child);
            }
        }

        public static string CurrentCultureDisplayName
        {
            get { return Thread.CurrentThread.CurrentUICulture.DisplayName; }
        }

        // Sets the UI culture to the language of the preferences, where one is set.
        public static void SetLanguage()
        {
            string language = AppUtils.UserData.asString("General/Language", "");
            // An empty stored value leaves the thread's current UI culture as it is.
            if (language != "")
            {
                Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(language);
            }
        }
    }

    // The kinds of quantity that UnitsMgr converts; the names after the first of each kind are other names of it.
    public enum UnitType
    {
        Length,
        /// <summary>
        /// These aliases equal Length, so wherever a method tests for Area they are all treated as
        /// lengths.
        /// </summary>
        utDistance = Length,
        Metres = Length,
        Metric = Length,
        Area,
        UT_AREA = Area
    }

    // The display units (metric or imperial) of the user's preferences. Values are held in metric units and converted for display.
    public static class UnitsMgr
    {
        /// <summary>
        /// About 3.28084 feet per metre, from the 0.3048 m foot.
        /// </summary>
        private const double FeetPerMetre = 1.0 / 0.3048;

        public static bool IsMetric { get; private set; } = true;

        // Imperial lengths are shown in feet and inches.
        public static bool ImperialFeetAndInches { get; private set; }

        public static void Initialize()
        {
            IsMetric = AppUtils.UserData.asBool("Units/Metric", true);
            ImperialFeetAndInches = AppUtils.UserData.asBool("Units/ImperialFeetAndInches", false);
        }

        public static void SetUnits(bool metric)
        {
            IsMetric = metric;
            AppUtils.UserData.SetValue("Units/Metric", metric);
        }

        public static void SetImperialFeetAndInches(bool feetAndInches)
        {
            ImperialFeetAndInches = feetAndInches;
            AppUtils.UserData.SetValue("Units/ImperialFeetAndInches", feetAndInches);
        }

        private static double Factor(UnitType type)
        {
            if (IsMetric)
            {
                return 1.0;
            }
            // Area uses the square of the length factor, about 10.7639, so 10 m² shows as about
            // 107.64 ft²; in metric mode every factor is 1.
            return type == UnitType.Area ? FeetPerMetre * FeetPerMetre : FeetPerMetre;
        }

        // A metric value in the display units.
        public static double Convert(double value, UnitType type)
        {
            // For imperial lengths 10 m becomes about 32.81 ft.
            return value * Factor(type);
        }

        // A value in the display units back in metric units.
        public static double ConvertExternal(double value, UnitType type)
        {
            // The inverse of Convert, so ConvertExternal(Convert(v, t), t) gives v back up to
            // rounding.
            return value / Factor(type);
        }

        public static string UnitsName(UnitType type)
        {
            if (type == UnitType.Area)
            {
                return IsMetric ? "m²" : "ft²";
            }
            return IsMetric ? "m" : "ft";
        }

        // A metric value shown in the display units with the units' name.
        public static string DisplayStrWithUnits(double value, UnitType type, string format)
        {
            double converted = Convert(value, type);
            if (!IsMetric && ImperialFeetAndInches && type == UnitType.Length)
            {
                // Example: 2 m is 6.5617 ft, so feet is 6 and inches 0.5617 × 12 = 6.74, shown as
                // 6' 6.7"; truncation and Abs keep the sign on the feet only, so -2 m gives -6'
                // 6.7".
                double feet = Math.Truncate(converted);
                double inches = Math.Abs(converted - feet) * 12.0;
                return string.Format("{0}' {1:f1}\"", feet, inches);
            }
            // Areas never use feet and inches; format goes to double.ToString, where a null format
            // gives the general format.
            return converted.ToString(format) + " " + UnitsName(type);
        }
    }

    // Named classes of numeric edit fields (decimals, range, step), and the display of coordinates.
    public static class UIEditControlsMgr
    {
        public class NumEditUIClass
        {
            public int MetricDecimals;
            public int ImperialDecimals;
            public double Minimum;
            public double Maximum;
            public double Increment;
            public bool ConvertUnits;
        }

        private static readonly Dictionary<string, NumEditUIClass> _NumEditClasses = new Dictionary<string, NumEditUIClass>();

        public static void AddNumEditUIClass(string name, int metricDecimals, int imperialDecimals, double minimum, double maximum, double increment, bool convertUnits)
        {
            // A name that is already registered is replaced, not added twice.
            _NumEditClasses[name] = new NumEditUIClass
            {
                MetricDecimals = metricDecimals,
                ImperialDecimals = imperialDecimals,
                Minimum = minimum,
                Maximum = maximum,
                Increment = increment,
                ConvertUnits = convertUnits
            };
        }

        // The coordinates in the display units as text, also shown in target where one is given.
        public static string ShowCoords(Control target, double x, double y, double z)
        {
            // Built first with two decimals in metres or decimal feet; replaced below when feet
            // and inches are set.
            string text = string.Format("X: {0:f2}  Y: {1:f2}  Z: {2:f2} {3}", UnitsMgr.Convert(x, UnitType.Length), UnitsMgr.Convert(y, UnitType.Length), UnitsMgr.Convert(z, UnitType.Length), UnitsMgr.UnitsName(UnitType.Length));
            if (!UnitsMgr.IsMetric && UnitsMgr.ImperialFeetAndInches)
            {
                // The null format is unused here, since this branch of DisplayStrWithUnits does
                // not read it.
                text = string.Format("X: {0}  Y: {1}  Z: {2}", UnitsMgr.DisplayStrWithUnits(x, UnitType.Length, null), UnitsMgr.DisplayStrWithUnits(y, UnitType.Length, null), UnitsMgr.DisplayStrWithUnits(z, UnitType.Length, null));
            }
            if (target != null)
            {
                target.Text = text;
            }
            return text;
        }
    }

    // Shows the wait cursor until disposed.
    public sealed class Hourglass : IDisposable
    {
        private readonly Cursor _Previous;

        public Hourglass()
        {
            // Saves the cursor shown now so Dispose can put it back, which suits a using block
            // around slow work.
            _Previous = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            Cursor.Current = _Previous;
        }
    }

    // The user's details, kept in the user's preferences.
    public static class UserProfile
    {
        private static string Get(string name)
        {
            // Reads "" when no preference store exists or the entry is missing.
            return AppUtils.UserData == null ? "" : AppUtils.UserData.asString("UserProfile/" + name, "");
        }

        public static string FirstName { get { return Get("FirstName"); } set { AppUtils.UserData.SetValue("UserProfile/FirstName", value); } }
        public static string LastName { get { return Get("LastName"); } set { AppUtils.UserData.SetValue("UserProfile/LastName", value); } }
        public static string Email { get { return Get("Email"); } set { AppUtils.UserData.SetValue("UserProfile/Email", value); } }
        public static string Organisation { get { return Get("Organisation"); } set { AppUtils.UserData.SetValue("UserProfile/Organisation", value); } }
        public static string RegionCode { get { return Get("RegionCode"); } set { AppUtils.UserData.SetValue("UserProfile/RegionCode", value); } }
    }
}
