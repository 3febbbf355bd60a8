/*
 * Asks for the columns, delimiter and header line and saves them as preferences. It then asks for
 * a file, writes the chosen holes through HoleTextFile sorted by hole ID, and reports how many
 * were written.
 */
using System.Linq;
using System.Windows.Forms;

namespace Galmevo.SPCommon.Forms
{
    // File > Export > Text: writes the holes (all or the selected ones) as delimited text in the columns chosen.
    public class frmTextExportDialog : SPDialogBase
    {
        private readonly TextBox _Columns;
        private readonly ComboBox _Delimiter;
        private readonly CheckBox _Header;
        private readonly CheckBox _SelectedOnly;

        public frmTextExportDialog(bool anySelected)
            : base("Export text")
        {
            // Columns, delimiter and header start from the last export's preferences. The
            // selected-only box starts checked only when some hole is selected.
            _Columns = AddTextBox("Columns", PrefString("TextExport/Columns", HoleTextFile.DefaultColumns));
            AddText("Columns from: " + string.Join(", ", HoleTextFile.AllColumns));
            _Delimiter = AddChoice("Delimiter", HoleTextFile.DelimiterNames, PrefInteger("TextExport/Delimiter", 0));
            _Header = AddCheck("Write a header line", PrefBool("TextExport/Header", true));
            _SelectedOnly = AddCheck("Selected holes only", anySelected);
        }

        public static void Execute(IWin32Window owner, SPBlast project)
        {
            if (project == null)
                return;
            using (frmTextExportDialog dlg = new frmTextExportDialog(project.Holes().Any(h => h.Selected)))
            {
                if (!dlg.RunDialog(owner))
                    return;
                // The settings are saved as soon as the dialog is accepted, so they are kept even
                // if the file dialog is then cancelled.
                SavePref("TextExport/Columns", dlg._Columns.Text);
                SavePref("TextExport/Delimiter", dlg._Delimiter.SelectedIndex);
                SavePref("TextExport/Header", dlg._Header.Checked);
                using (SaveFileDialog save = new SaveFileDialog { Filter = "Text files (*.csv;*.txt)|*.csv;*.txt|All files (*.*)|*.*", DefaultExt = "csv" })
                {
                    if (save.ShowDialog(owner) != DialogResult.OK)
                        return;
                    // With the box unchecked every hole passes the filter.
                    var holes = project.Holes().Where(h => !dlg._SelectedOnly.Checked || h.Selected).OrderBy(h => h.HoleID);
                    // The columns text is parsed by HoleTextFile.ParseColumns, and DelimiterOf
                    // turns the delimiter index into a character.
                    int count = HoleTextFile.Write(save.FileName, holes, HoleTextFile.ParseColumns(dlg._Columns.Text), HoleTextFile.DelimiterOf(dlg._Delimiter.SelectedIndex), dlg._Header.Checked);
                    MessageBox.Show(owner, count + " holes written to " + save.FileName, "Export text", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }
    }
}
