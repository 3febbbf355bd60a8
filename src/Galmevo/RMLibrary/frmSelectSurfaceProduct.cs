/*
 * Execute builds the dialog, runs it through RunDialog and reads the chosen resource back out of
 * the list. The constructor only fills and formats that list.
 */
using System.Linq;
using System.Windows.Forms;
using Galmevo.SPCommon.Forms;

namespace Galmevo.RMLibrary
{
    // Picks a product of the pick lists for surface use: an initiation product (or, unless pyrotechnics only, an explosive); returns its ID and name.
    public class frmSelectSurfaceProduct : SPDialogBase
    {
        private readonly ListBox _List;

        public frmSelectSurfaceProduct(RMPickLists pickLists, bool explosivesToo, bool pyrotechnicsOnly)
            : base("Select product")
        {
            _List = AddRow(new ListBox { Width = 320, Height = 220 });
            if (pickLists != null)
            {
                // Initiation products are listed first. Explosives follow only when asked for and
                // the list is not limited to pyrotechnics.
                _List.Items.AddRange(pickLists.Initiation.Cast<object>().ToArray());
                if (explosivesToo && !pyrotechnicsOnly)
                    _List.Items.AddRange(pickLists.Explosives.Cast<object>().ToArray());
            }
            // Each item shows its name followed by its RID in brackets.
            _List.Format += (s, e) => e.Value = ((RMResource)e.ListItem).Name + " (" + ((RMResource)e.ListItem).RID + ")";
            if (_List.Items.Count > 0)
                _List.SelectedIndex = 0;
            _List.DoubleClick += (s, e) => DialogResult = DialogResult.OK;
        }

        public static bool Execute(IWin32Window owner, RMPickLists pickLists, bool explosivesToo, bool pyrotechnicsOnly, out string selected)
        {
            using (frmSelectSurfaceProduct dlg = new frmSelectSurfaceProduct(pickLists, explosivesToo, pyrotechnicsOnly))
            {
                selected = "";
                // Cancelling, or confirming with nothing selected, returns false and leaves
                // selected empty. Otherwise a product with RID "X1" and name "Det" gives "X1:
                // Det".
                if (!dlg.RunDialog(owner))
                    return false;
                RMResource product = dlg._List.SelectedItem as RMResource;
                if (product != null)
                    selected = product.RID + ": " + product.Name;
                return product != null;
            }
        }
    }
}
