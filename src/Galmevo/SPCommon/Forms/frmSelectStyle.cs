/*
 * Shows a dialog with one list of look-and-feel styles and one of skin names, both starting on the
 * current values. On OK the choice is written to the given look-and-feel and to the global
 * default, stored as preferences, and every open form is repainted. Cancel leaves everything
 * unchanged.
 */
using System.Windows.Forms;
using DevExpress.LookAndFeel;

namespace Galmevo.SPCommon.Forms
{
    // Help > Select visual style: picks the look-and-feel style and skin of the program, kept in the user settings.
    public class frmSelectStyle : SPDialogBase
    {
        private static readonly string[] Skins = { "Office 2016 Colorful", "Office 2016 White", "Office 2016 Black", "Visual Studio 2013 Light", "Visual Studio 2013 Dark", "DevExpress Style" };

        private readonly ComboBox _Style;
        private readonly ComboBox _Skin;

        public frmSelectStyle(UserLookAndFeel lookAndFeel)
            : base("Visual style")
        {
            _Style = AddChoice("Style", new object[] { LookAndFeelStyle.Flat, LookAndFeelStyle.UltraFlat, LookAndFeelStyle.Style3D, LookAndFeelStyle.Office2003, LookAndFeelStyle.Skin }, (int)lookAndFeel.Style);
            // IndexOf gives -1 when the current skin is not one of Skins, for example a skin set
            // elsewhere. In that case the dialog starts on the first entry.
            int skin = System.Array.IndexOf(Skins, lookAndFeel.SkinName);
            _Skin = AddChoice("Skin", Skins, skin < 0 ? 0 : skin);
        }

        public static bool Execute(IWin32Window owner, DefaultLookAndFeel defaultLookAndFeel)
        {
            // With no DefaultLookAndFeel component the global default is edited directly, so the
            // two writes below then set the same object twice.
            UserLookAndFeel lookAndFeel = defaultLookAndFeel != null ? defaultLookAndFeel.LookAndFeel : UserLookAndFeel.Default;
            using (frmSelectStyle dlg = new frmSelectStyle(lookAndFeel))
            {
                if (!dlg.RunDialog(owner))
                    return false;
                lookAndFeel.Style = (LookAndFeelStyle)dlg._Style.SelectedItem;
                lookAndFeel.SkinName = (string)dlg._Skin.SelectedItem;
                // Setting the global default as well keeps it equal to the chosen values when a
                // separate DefaultLookAndFeel was passed.
                UserLookAndFeel.Default.Style = lookAndFeel.Style;
                UserLookAndFeel.Default.SkinName = lookAndFeel.SkinName;
                // The style is stored by its enum name and the skin by its display name.
                SavePref("General/LookAndFeelStyle", lookAndFeel.Style.ToString());
                SavePref("General/SkinName", lookAndFeel.SkinName);
                // Invalidate(true) also repaints child controls, so every open window redraws with
                // the new look.
                foreach (Form form in Application.OpenForms)
                    form.Invalidate(true);
                return true;
            }
        }
    }
}
