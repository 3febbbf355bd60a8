/*
 * Asks for the properties given to holes an import creates. The values are remembered as
 * preferences and are returned as a new SPHole that carries them.
 */
using System.Windows.Forms;

namespace Galmevo.SPCommon.Forms
{
    // Asks for the properties that holes created by an import get: diameter, hole type and material type.
    public class frmDefaultHoleProps : SPDialogBase
    {
        private readonly NumericUpDown _Diameter;
        private readonly NumericUpDown _HoleType;
        private readonly NumericUpDown _Material;

        public frmDefaultHoleProps()
            : base("Hole properties")
        {
            // Each field starts from its saved preference; the first time, the diameter starts at
            // 102.
            _Diameter = AddNumber("Diameter (mm)", PrefDouble("DefaultHole/Diameter", 102.0), 1, 2000, 1);
            _HoleType = AddNumber("Hole type", PrefInteger("DefaultHole/HoleType", 0), 0, 1000, 0);
            _Material = AddNumber("Material type", PrefInteger("DefaultHole/Material", 0), 0, 1000, 0);
        }

        public static bool Execute(IWin32Window owner, out SPHole defaultHoleProps, bool askMaterial)
        {
            using (frmDefaultHoleProps dlg = new frmDefaultHoleProps())
            {
                // When material is not asked for, the field is greyed out and the returned hole's
                // MaterialType is left unset.
                dlg._Material.Enabled = askMaterial;
                // The out value is null whenever the dialog is cancelled.
                defaultHoleProps = null;
                if (!dlg.RunDialog(owner))
                    return false;
                defaultHoleProps = new SPHole { Diameter = (double)dlg._Diameter.Value, HoleType = (int)dlg._HoleType.Value };
                if (askMaterial)
                    defaultHoleProps.MaterialType = (int)dlg._Material.Value;
                // Preferences are saved only after OK, so the next import starts from these
                // values.
                SavePref("DefaultHole/Diameter", defaultHoleProps.Diameter);
                SavePref("DefaultHole/HoleType", defaultHoleProps.HoleType);
                SavePref("DefaultHole/Material", (int)dlg._Material.Value);
                return true;
            }
        }
    }
}
