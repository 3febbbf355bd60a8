/*
 * Lists the explosives and initiation products of the pick lists with tick boxes, and stores the
 * ticked set as the project's product inclusions. Every product starts ticked. Execute changes
 * nothing and returns false when the dialog is cancelled, when pick lists or the resource manager
 * are missing, or when every product is left ticked. Otherwise it records the change in one undo
 * transaction and then invalidates the pick lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Galmevo.RMLibrary;

namespace Galmevo.SPCommon.Forms
{
    // Edit > Resource availability: which products of the library the project may use; unticked products are left out of the pick lists.
    public class frmNewProductAvailableDlg : SPDialogBase
    {
        /// <summary>
        /// Bit flags that can be combined; here only Usage_NewHoleParameters and Usage_FiringSystem
        /// affect the list, by adding a kind label to the product names.
        /// </summary>
        [Flags]
        public enum ShowTypes
        {
            None = 0,
            Usage_NewHoleParameters = 1,
            Usage_UseInEmulsionTransfer = 2,
            Usage_LimitPrimLength = 4,
            Usage_FiringSystem = 8,
            Usage_ProductTiming = 16
        }

        private readonly CheckedListBox _Products;
        private readonly RMPickLists _PickLists;

        public frmNewProductAvailableDlg(RMPickLists pickLists, ShowTypes showTypes)
            : base("Resource availability")
        {
            _PickLists = pickLists;
            AddText("Tick the products the project may use.");
            _Products = AddRow(new CheckedListBox { Width = 360, Height = 260, CheckOnClick = true });
            if (pickLists != null)
            {
                foreach (RMResource product in pickLists.Explosives.Cast<RMResource>().Concat(pickLists.Initiation))
                    _Products.Items.Add(new ProductItem(product, showTypes), true);
            }
        }

        /// <summary>
        /// Item in the checked list; the list shows its ToString text and keeps the product for
        /// reading the RID back.
        /// </summary>
        private class ProductItem
        {
            public ProductItem(RMResource product, ShowTypes types)
            {
                Product = product;
                // Products of type ISResource are labelled "initiation" when Usage_FiringSystem is
                // set, all others "explosive" when Usage_NewHoleParameters is set; otherwise the
                // label is empty.
                Kind = product is ISResource
                    ? ((types & ShowTypes.Usage_FiringSystem) != 0 ? "initiation" : "")
                    : ((types & ShowTypes.Usage_NewHoleParameters) != 0 ? "explosive" : "");
            }

            public RMResource Product { get; }

            public string Kind { get; }

            public override string ToString()
            {
                // With an empty label only the name is shown, for example "Name" rather than "Name
                // ()".
                return Kind.Length == 0 ? Product.Name : Product.Name + " (" + Kind + ")";
            }
        }

        public static bool Execute(IWin32Window owner, RMPickLists pickLists, ShowTypes showTypes)
        {
            using (frmNewProductAvailableDlg dlg = new frmNewProductAvailableDlg(pickLists, showTypes))
            {
                // The resource manager is read from the current context; without it there is
                // nowhere to store the inclusions.
                RMResourceMgr resources = Galmevo.CommonDesign.BlastContext.Context?.Resources;
                if (!dlg.RunDialog(owner) || pickLists == null || resources == null)
                    return false;
                List<string> all = new List<string>();
                List<string> included = new List<string>();
                for (int i = 0; i < dlg._Products.Items.Count; i++)
                {
                    string rid = ((ProductItem)dlg._Products.Items[i]).Product.RID;
                    all.Add(rid);
                    if (dlg._Products.GetItemChecked(i))
                        included.Add(rid);
                }
                // When every product is still ticked, no product is excluded, so nothing is
                // changed.
                if (included.Count == all.Count)
                    return false;
                SPBaseBlast project = Galmevo.CommonDesign.BlastContext.Context;
                // The project may be absent; the inclusions are still set, but with no undo
                // record.
                project?.UndoManager.BeginTransaction("Resource availability");
                project?.MarkForDataUndo();
                // Both the full list and the ticked list are passed, so the unticked products are
                // the ones left out.
                resources.Exclusions.SetInclusions(all, included);
                project?.UndoManager.CommitTransaction();
                // Pick lists are rebuilt after the change so they leave out the unticked products.
                pickLists.InvalidateLists();
                return true;
            }
        }
    }
}
