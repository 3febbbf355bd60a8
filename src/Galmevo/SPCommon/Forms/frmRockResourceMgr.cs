/*
 * Shows the rock classes of an RMRockClassMgr in a grid, with up to three decimals in the current
 * culture. When the dialog is confirmed and not read-only, the list is rebuilt from the grid rows
 * and UpdateLibrary is called. Read-only mode shows the same grid, but with no adding or deleting
 * and no write-back.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Galmevo.RMLibrary.Classes;

namespace Galmevo.SPCommon.Forms
{
    // Tools > Rock manager: the rock classes of the library (name, density, compressive strength, Young's modulus), kept in the rock library file.
    public class frmRockResourceMgr : SPDialogBase
    {
        private readonly DataGridView _Grid;

        public frmRockResourceMgr(RMRockClassMgr rocks, bool readOnly)
            : base("Rock classes")
        {
            _Grid = AddGrid(480, 240);
            _Grid.ReadOnly = readOnly;
            _Grid.Columns.Add("Name", "Name");
            _Grid.Columns.Add("Density", "Density (t/m³)");
            _Grid.Columns.Add("UCS", "Compressive strength (MPa)");
            _Grid.Columns.Add("E", "Young's modulus (GPa)");
            foreach (RMRockClass rock in rocks.RockClasses)
                _Grid.Rows.Add(rock.Name, F(rock.Density), F(rock.CompressiveStrength), F(rock.YoungsModulus));
            if (readOnly)
                MakeCloseOnly();
            _Grid.AllowUserToAddRows = !readOnly;
            _Grid.AllowUserToDeleteRows = !readOnly;
        }

        private static string F(double value)
        {
            return value.ToString("0.###", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Empty or unparsable cells become 0.0 instead of failing, so a blank density is stored as
        /// zero.
        /// </summary>
        private static double P(object value)
        {
            double v;
            return double.TryParse(Convert.ToString(value), NumberStyles.Float, CultureInfo.CurrentCulture, out v) ? v : 0.0;
        }

        public static bool Execute(IWin32Window owner, bool readOnly, RMRockClassMgr rocks)
        {
            if (rocks == null)
                return false;
            using (frmRockResourceMgr dlg = new frmRockResourceMgr(rocks, readOnly))
            {
                // Read-only mode never writes back, even when RunDialog returns true.
                if (!dlg.RunDialog(owner) || readOnly)
                    return false;
                // The list is cleared and refilled in grid order. Deleted rows are gone, and every
                // class is a new RMRockClass that carries only the four grid values.
                rocks.RockClasses.Clear();
                foreach (DataGridViewRow row in dlg._Grid.Rows)
                {
                    string name = Convert.ToString(row.Cells[0].Value);
                    // The new-row placeholder and rows with a blank name are skipped. Names are
                    // trimmed, and repeated names are kept.
                    if (row.IsNewRow || string.IsNullOrWhiteSpace(name))
                        continue;
                    rocks.RockClasses.Add(new RMRockClass { Name = name.Trim(), Density = P(row.Cells[1].Value), CompressiveStrength = P(row.Cells[2].Value), YoungsModulus = P(row.Cells[3].Value) });
                }
                rocks.UpdateLibrary();
                return true;
            }
        }
    }
}
