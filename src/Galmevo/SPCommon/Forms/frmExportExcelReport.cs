using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Galmevo.CommonDesign;

namespace Galmevo.SPCommon.Forms
{
    // File > Export > Load sheet: the holes in loading order with their decks (product, top, bottom, charge) as a CSV sheet that a spreadsheet opens.
    public class frmExportExcelReport : SPDialogBase
    {
        private readonly CheckBox _SelectedOnly;
        private readonly CheckBox _Decks;

        public frmExportExcelReport(bool anySelected)
            : base("Export load sheet")
        {
            _SelectedOnly = AddCheck("Selected holes only", anySelected);
            _Decks = AddCheck("One line per deck", true);
        }

        public static void Execute(IWin32Window owner, SPBlast project)
        {
            if (project == null)
                return;
            using (frmExportExcelReport dlg = new frmExportExcelReport(project.Holes().Any(h => h.Selected)))
            {
                if (!dlg.RunDialog(owner))
                    return;
                using (SaveFileDialog save = new SaveFileDialog { Filter = "CSV files (*.csv)|*.csv", DefaultExt = "csv" })
                {
                    if (save.ShowDialog(owner) != DialogResult.OK)
                        return;
                    StringBuilder sb = new StringBuilder("Order,Hole,Diameter,Length,Product,Top,Bottom,Charge (kg)\r\n");
                    var holes = project.Holes().Where(h => !dlg._SelectedOnly.Checked || h.Selected)
                        .OrderBy(h => (h as SPHole)?.LoadingOrder ?? 0).ThenBy(h => h.HoleID).ToList();
                    int order = 1;
                    foreach (BaseHole hole in holes)
                    {
                        string head = string.Format(CultureInfo.InvariantCulture, "{0},{1},{2:0},{3:0.00}", order++, hole.HoleID, hole.Diameter, hole.Length);
                        if (!dlg._Decks.Checked || hole.Loading.Decks.Count == 0)
                        {
                            sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0},,,,{1:0.0}", head, hole.Loading.ExplosiveMass(hole.Diameter)));
                            continue;
                        }
                        foreach (HoleLoadingDeck deck in hole.Loading.Decks)
                            sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0},{1},{2:0.00},{3:0.00},{4:0.0}", head, deck.Explosive?.Name, deck.Top, deck.Bottom, deck.Mass(hole.Diameter)));
                    }
                    File.WriteAllText(save.FileName, sb.ToString());
                }
            }
        }
    }
}
