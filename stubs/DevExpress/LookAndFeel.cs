// Stand-in for the DevExpress library built on WinForms: look-and-feel settings and the painters they choose (DevExpress.LookAndFeel).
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

        public UserLookAndFeel ActiveLookAndFeel => this == _default ? this : _default;

        public ActiveLookAndFeelStyle ActiveStyle => (ActiveLookAndFeelStyle)ActiveLookAndFeel.Style;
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
