/*
 * Asks for polygon expansion settings, starting from the values last confirmed and saving them
 * again only on OK. Distance ranges from -10000 to 10000 with two decimals; corner points range
 * from 1 to 90.
 */
using System.Windows.Forms;

namespace Galmevo.SPCommon.Forms
{
    // Asks how far to expand the selected polygons, how many points round each corner, and whether the result is drawn as lines.
    public class frmExpandPolygonDlg : SPDialogBase
    {
        private readonly NumericUpDown _Distance;
        private readonly NumericUpDown _Points;
        private readonly CheckBox _AsLines;

        public frmExpandPolygonDlg()
            : base("Expand polygon")
        {
            _Distance = AddNumber("Expand by (negative shrinks)", PrefDouble("ExpandPolygon/Distance", 5.0), -10000, 10000, 2);
            _Points = AddNumber("Points on each corner arc", PrefInteger("ExpandPolygon/Points", 8), 1, 90, 0);
            _AsLines = AddCheck("Create as lines instead of polygons", PrefBool("ExpandPolygon/AsLines", false));
        }

        public static bool Execute(IWin32Window owner, out double distance, out int numCirclePoints, out bool generateAsLines)
        {
            using (frmExpandPolygonDlg dlg = new frmExpandPolygonDlg())
            {
                // The out values are read from the controls whether or not OK was pressed, because
                // out parameters must be set. On cancel they therefore hold the dialog's values,
                // which are not saved as preferences.
                bool ok = dlg.RunDialog(owner);
                distance = (double)dlg._Distance.Value;
                numCirclePoints = (int)dlg._Points.Value;
                generateAsLines = dlg._AsLines.Checked;
                if (ok)
                {
                    SavePref("ExpandPolygon/Distance", distance);
                    SavePref("ExpandPolygon/Points", numCirclePoints);
                    SavePref("ExpandPolygon/AsLines", generateAsLines);
                }
                return ok;
            }
        }
    }
}
