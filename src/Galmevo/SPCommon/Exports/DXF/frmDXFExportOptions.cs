/*
 * Asks which items to export, which DXF version to write and how surfaces are written, starting
 * from the choices saved last time. Execute always fills its out values from the combos, but it
 * saves the chosen positions as preferences only when the user confirms.
 */
using System.Windows.Forms;
using Galmevo.SPCommon.Forms;

namespace Galmevo.SPCommon.Exports.DXF
{
    // Options of a DXF export: which items (all, visible, selected), the DXF version, and whether surfaces are written as faces or as their outlines.
    public class frmDXFExportOptions : SPDialogBase
    {
        private readonly ComboBox _Selection;
        private readonly ComboBox _Format;
        private readonly ComboBox _Mode;

        public frmDXFExportOptions()
            : base("DXF export")
        {
            // The saved preferences hold list positions, not enum values, so with this order index
            // 1 means Visible; reordering a list changes what a saved value selects.
            _Selection = AddChoice("Items", new object[] { ItemSelection.All, ItemSelection.Visible, ItemSelection.Selected }, PrefInteger("DXFExport/Selection", 0));
            _Format = AddChoice("DXF version", new object[] { SPDxfWriter.DxfExportFormat.R12, SPDxfWriter.DxfExportFormat.R2000 }, PrefInteger("DXFExport/Format", 0));
            _Mode = AddChoice("Surfaces as", new object[] { SPDxfWriter.SurfaceExportMode.Faces, SPDxfWriter.SurfaceExportMode.Outline }, PrefInteger("DXFExport/Mode", 0));
        }

        public static bool Execute(IWin32Window owner, out ItemSelection selection, out SPDxfWriter.DxfExportFormat format, out SPDxfWriter.SurfaceExportMode mode)
        {
            using (frmDXFExportOptions dlg = new frmDXFExportOptions())
            {
                // The out values are read even after a cancel, because C# requires them to be set
                // on every path.
                bool ok = dlg.RunDialog(owner);
                selection = (ItemSelection)dlg._Selection.SelectedItem;
                format = (SPDxfWriter.DxfExportFormat)dlg._Format.SelectedItem;
                mode = (SPDxfWriter.SurfaceExportMode)dlg._Mode.SelectedItem;
                if (ok)
                {
                    SavePref("DXFExport/Selection", dlg._Selection.SelectedIndex);
                    SavePref("DXFExport/Format", dlg._Format.SelectedIndex);
                    SavePref("DXFExport/Mode", dlg._Mode.SelectedIndex);
                }
                return ok;
            }
        }
    }
}
