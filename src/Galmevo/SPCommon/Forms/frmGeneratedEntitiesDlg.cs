/*
 * Lets the user choose the target layer and returns it through out parameters. currentLayer true
 * with no layer means use the current layer; otherwise newLayer is an existing layer or a newly
 * added one. Cancel also leaves currentLayer true and newLayer null, but the method returns false.
 */
using System.Linq;
using System.Windows.Forms;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Forms
{
    // Asks which layer the entities a command generates go on: the current layer, an existing one, or a new one named here.
    public class frmGeneratedEntitiesDlg : SPDialogBase
    {
        private readonly RadioButton _Current;
        private readonly RadioButton _Existing;
        private readonly ComboBox _Layers;
        private readonly TextBox _NewName;
        private readonly BaseLayerManager _LayerManager;

        public frmGeneratedEntitiesDlg(BaseLayerManager layerManager)
            : base("Generated entities")
        {
            _LayerManager = layerManager;
            _Current = AddRadio("Put them on the current layer", true);
            _Existing = AddRadio("Put them on this layer:", false);
            _Layers = AddChoice("Layer", layerManager == null ? new object[0] : layerManager.Layers.Cast<object>().ToArray(), 0);
            // The third radio button is not kept; when neither kept button is checked, the
            // new-layer choice applies.
            AddRadio("Put them on a new layer:", false);
            _NewName = AddTextBox("New layer", "Generated");
        }

        public static bool Execute(IWin32Window owner, BaseLayerManager layerManager, out ILayer newLayer, out bool currentLayer)
        {
            using (frmGeneratedEntitiesDlg dlg = new frmGeneratedEntitiesDlg(layerManager))
            {
                newLayer = null;
                currentLayer = true;
                if (!dlg.RunDialog(owner))
                    return false;
                // Without a layer manager, the choice falls back to the current layer whatever was
                // picked.
                if (dlg._Current.Checked || layerManager == null)
                    return true;
                currentLayer = false;
                if (dlg._Existing.Checked)
                {
                    newLayer = dlg._Layers.SelectedItem as ILayer ?? layerManager.DefaultLayer;
                    return true;
                }
                string name = string.IsNullOrWhiteSpace(dlg._NewName.Text) ? "Generated" : dlg._NewName.Text.Trim();
                // A name that exactly matches an existing layer, case-sensitive, reuses that layer
                // instead of adding a duplicate.
                newLayer = layerManager.Layers.FirstOrDefault(l => l.Name == name);
                if (newLayer == null)
                {
                    // The new ID is one past the highest existing ID, or 1 when there are no
                    // layers; IDs 1, 2 and 5 give 6.
                    int id = layerManager.Layers.Select(l => l.ID).DefaultIfEmpty(0).Max() + 1;
                    newLayer = layerManager.AddLayer(id, name, System.Drawing.Color.DarkMagenta);
                }
                return true;
            }
        }
    }
}
