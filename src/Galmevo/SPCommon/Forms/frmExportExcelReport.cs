/*
 * Asks whether to export only the selected holes and whether to split each hole into deck lines,
 * then asks for a file name and writes one worksheet. Holes are sorted by loading order, then by
 * hole ID, with holes that are not SPHole counting as order 0. The Order column numbers them 1, 2,
 * 3 in that sequence, so it is a rank rather than the stored loading order. Cancelling either
 * dialog returns without writing anything.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;
using Galmevo.CommonDesign;

namespace Galmevo.SPCommon.Forms
{
    // File > Export > Load sheet: the holes in loading order with their decks (product, top, bottom, charge) as an Excel workbook (.xlsx, written by ClosedXML).
    public class frmExportExcelReport : SPDialogBase
    {
        private readonly CheckBox _SelectedOnly;
        private readonly CheckBox _Decks;

        public frmExportExcelReport(bool anySelected)
            : base("Export load sheet")
        {
            // Selected holes only starts ticked only when some hole is selected.
            _SelectedOnly = AddCheck("Selected holes only", anySelected);
            _Decks = AddCheck("One line per deck", true);
        }

        /// <summary>
        /// Writes the values across one row starting at column 1; a null leaves its cell blank,
        /// which the whole-hole rows use for the deck columns.
        /// </summary>
        private static void Row(IXLWorksheet sheet, int row, params object[] values)
        {
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] != null)
                    sheet.Cell(row, i + 1).Value = XLCellValue.FromObject(values[i]);
            }
        }

        public static void Execute(IWin32Window owner, SPBlast project)
        {
            if (project == null)
                return;
            using (frmExportExcelReport dlg = new frmExportExcelReport(project.Holes().Any(h => h.Selected)))
            {
                if (!dlg.RunDialog(owner))
                    return;
                using (SaveFileDialog save = new SaveFileDialog { Filter = "Excel workbooks (*.xlsx)|*.xlsx", DefaultExt = "xlsx" })
                {
                    if (save.ShowDialog(owner) != DialogResult.OK)
                        return;
                    using (XLWorkbook book = new XLWorkbook())
                    {
                        IXLWorksheet sheet = book.Worksheets.Add("Load sheet");
                        int row = 1;
                        Row(sheet, row++, "Order", "Hole", "Diameter", "Length", "Product", "Top", "Bottom", "Charge (kg)");
                        var holes = project.Holes().Where(h => !dlg._SelectedOnly.Checked || h.Selected)
                            .OrderBy(h => (h as SPHole)?.LoadingOrder ?? 0).ThenBy(h => h.HoleID).ToList();
                        int order = 1;
                        foreach (BaseHole hole in holes)
                        {
                            // A hole with no decks still gets one line with its total charge, even
                            // in deck mode. When decks are split, each deck line repeats the
                            // hole's order, ID, diameter and length.
                            if (!dlg._Decks.Checked || hole.Loading.Decks.Count == 0)
                                Row(sheet, row++, order, hole.HoleID, hole.Diameter, Math.Round(hole.Length, 2), null, null, null, Math.Round(hole.Loading.ExplosiveMass(hole.Diameter), 1));
                            else
                            {
                                foreach (HoleLoadingDeck deck in hole.Loading.Decks)
                                    Row(sheet, row++, order, hole.HoleID, hole.Diameter, Math.Round(hole.Length, 2), deck.Explosive?.Name, deck.Top, deck.Bottom, Math.Round(deck.Mass(hole.Diameter), 1));
                            }
                            order++;
                        }
                        sheet.Row(1).Style.Font.Bold = true;
                        book.SaveAs(save.FileName);
                    }
                }
            }
        }
    }
}
