/*
 * StrataExportDlg first asks whether to export only the selected holes and then asks for a CSV
 * file. It writes the Header line and then calls WriteHole for each hole that has intercepts, in
 * HoleID order, and reports how many holes it wrote. The two subclasses differ only in their
 * header and line format. Each Execute opens the dialog with the checkbox ticked when any hole is
 * selected.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Forms
{
    // The common steps of the strata exports: pick the holes and the file, write the text.
    public abstract class StrataExportDlg : SPDialogBase
    {
        protected readonly CheckBox SelectedOnly;

        protected StrataExportDlg(string caption, bool anySelected)
            : base(caption)
        {
            AddText("Writes one line per stratum intercept of each hole.");
            SelectedOnly = AddCheck("Selected holes only", anySelected);
        }

        protected abstract void WriteHole(StringBuilder sb, BaseHole hole);

        protected abstract string Header { get; }

        protected void Export(IWin32Window owner, SPBlast project)
        {
            // Cancelling either the dialog or the file picker ends the export without writing
            // anything.
            if (!RunDialog(owner))
                return;
            using (SaveFileDialog save = new SaveFileDialog { Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*", DefaultExt = "csv" })
            {
                if (save.ShowDialog(owner) != DialogResult.OK)
                    return;
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(Header);
                int count = 0;
                // Skips holes without intercepts, applies the selected-only filter when it is
                // ticked, and sorts by HoleID so the output order is stable.
                foreach (BaseHole hole in project.Holes().Where(h => h.HasIntercepts() && (!SelectedOnly.Checked || h.Selected)).OrderBy(h => h.HoleID))
                {
                    WriteHole(sb, hole);
                    count++;
                }
                // Writes the whole text at once, replacing any existing file.
                File.WriteAllText(save.FileName, sb.ToString());
                MessageBox.Show(owner, count + " holes with strata written to " + save.FileName, Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Uses the invariant culture so the decimal separator is always '.' and never clashes with
        /// the commas; 1234.5678 gives "1234.568" and 2 gives "2".
        /// </summary>
        protected static string N(double value)
        {
            return value.ToString("0.###", CultureInfo.InvariantCulture);
        }
    }

    // File > Export > Strata positions: the position (X, Y, Z) where each hole meets each stratum.
    public class frmExportStrataIntercepts : StrataExportDlg
    {
        public frmExportStrataIntercepts(bool anySelected)
            : base("Export strata positions", anySelected)
        {
        }

        protected override string Header
        {
            get { return "Hole,Horizon,Depth,X,Y,Z"; }
        }

        protected override void WriteHole(StringBuilder sb, BaseHole hole)
        {
            // Writes one line per intercept; Horizon is the intercept's 1-based position in the
            // list, and X, Y and Z are the point PointAtDepth returns for that depth. For example,
            // hole H1 with intercepts 3.2 and 7.5 gives lines beginning "H1,1,3.2" and "H1,2,7.5".
            for (int i = 0; i < hole.Intercepts.Count; i++)
            {
                T3DVector p = hole.PointAtDepth(hole.Intercepts[i]);
                sb.AppendLine(string.Join(",", hole.HoleID, (i + 1).ToString(CultureInfo.InvariantCulture), N(hole.Intercepts[i]), N(p.X), N(p.Y), N(p.Z)));
            }
        }

        public static void Execute(IWin32Window owner, SPBlast project)
        {
            // A null project does nothing.
            if (project == null)
                return;
            using (frmExportStrataIntercepts dlg = new frmExportStrataIntercepts(project.Holes().Any(h => h.Selected)))
                dlg.Export(owner, project);
        }
    }

    // File > Export > Strata depths: each hole with the depth of each stratum along it, one hole a line.
    public class frmExportStrataDepths : StrataExportDlg
    {
        public frmExportStrataDepths(bool anySelected)
            : base("Export strata depths", anySelected)
        {
        }

        protected override string Header
        {
            get { return "Hole,X,Y,Z,Depths..."; }
        }

        protected override void WriteHole(StringBuilder sb, BaseHole hole)
        {
            // Writes one line per hole whose length depends on its number of intercepts; for
            // example, "H1,100,200,50,3.2,7.5". The header's single "Depths..." column heads all
            // of the depth fields.
            sb.AppendLine(string.Join(",", new[] { hole.HoleID, N(hole.Coords.X), N(hole.Coords.Y), N(hole.Coords.Z) }.Concat(hole.Intercepts.Select(N))));
        }

        public static void Execute(IWin32Window owner, SPBlast project)
        {
            if (project == null)
                return;
            using (frmExportStrataDepths dlg = new frmExportStrataDepths(project.Holes().Any(h => h.Selected)))
                dlg.Export(owner, project);
        }
    }
}
