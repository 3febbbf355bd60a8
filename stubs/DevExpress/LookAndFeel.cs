// Stand-in for the DevExpress library built on WinForms: look-and-feel settings, the painters they choose and skin registration (DevExpress.LookAndFeel, DevExpress.UserSkins).
using System.ComponentModel;
using DevExpress.XtraEditors.Drawing;

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle
    {
        Flat,
        UltraFlat,
        Style3D,
        Office2003,
        Skin
    }

    /// <summary>
    /// The style in force; same order as LookAndFeelStyle.
    /// </summary>
    public enum ActiveLookAndFeelStyle
    {
        Flat,
        UltraFlat,
        Style3D,
        Office2003,
        Skin
    }

    /// <summary>
    /// Look-and-feel settings. A control's own settings defer to the application's Default.
    /// </summary>
    public class UserLookAndFeel
    {
        private static readonly UserLookAndFeel _default = new UserLookAndFeel();

        public static UserLookAndFeel Default => _default;

        public LookAndFeelStyle Style { get; set; } = LookAndFeelStyle.Skin;

        /// <summary>
        /// The name of the skin chosen; controls are drawn by WinForms whatever it is.
        /// </summary>
        public string SkinName { get; set; } = "";

        public UserLookAndFeel ActiveLookAndFeel => this == _default ? this : _default;

        public ActiveLookAndFeelStyle ActiveStyle => (ActiveLookAndFeelStyle)ActiveLookAndFeel.Style;
    }

    /// <summary>
    /// The application's look and feel as a component of a form: its LookAndFeel is the Default.
    /// </summary>
    public class DefaultLookAndFeel : Component
    {
        public DefaultLookAndFeel()
        {
        }

        public DefaultLookAndFeel(IContainer container)
        {
            container.Add(this);
        }

        public UserLookAndFeel LookAndFeel => UserLookAndFeel.Default;
    }

    /// <summary>
    /// The painters of one style.
    /// </summary>
    public class BaseLookAndFeelPainters
    {
        public BaseLookAndFeelPainters(ActiveLookAndFeelStyle style)
        {
            Button = new EditorButtonPainter(style == ActiveLookAndFeelStyle.Flat || style == ActiveLookAndFeelStyle.UltraFlat);
        }

        public EditorButtonPainter Button { get; }
    }

    public static class LookAndFeelPainterHelper
    {
        public static BaseLookAndFeelPainters GetPainter(ActiveLookAndFeelStyle style)
        {
            return new BaseLookAndFeelPainters(style);
        }
    }
}

namespace DevExpress.UserSkins
{
    public static class BonusSkins
    {
        /// <summary>
        /// Makes the extra skins available. The stand-in draws every control with WinForms, so
        /// no skin has anything to load.
        /// </summary>
        public static void Register()
        {
        }
    }
}
