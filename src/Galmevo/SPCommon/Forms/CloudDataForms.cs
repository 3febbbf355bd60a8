/*
 * Dialogs that pull data for the linked plan from the cloud: the site's product list, the drilled
 * hole positions, and the hole and deck history records. Each reads what the project's
 * CosmosSettings identify, either the site ID or the plan ID, and shows it for confirmation. The
 * data is applied only after OK. The two history imports share CloudHistoryImport, which locates
 * the plan's CSV in the Histories cloud folder, reads its rows and builds the preview grid. Both
 * append snapshots to the matching SPHole's Snapshots.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Cosmos.Products.Contracts;
using Galmevo.CommonDesign;
using Galmevo.RMLibrary;
using Galmevo.SPCommon.Blis;

namespace Galmevo.SPCommon.Forms
{
    // BlastIQ > Set site and resources: the products the plan's site uses; the ticked ones are returned as the products the project may use.
    public class frmGetAvailableResourcesFromCosmos : SPDialogBase
    {
        public enum DownloadOptions
        {
            AllProducts,
            OnlyExplosiveInventory
        }

        private readonly CheckedListBox _Products;

        /// <summary>
        /// DownloadOptions only picks the caption; the list shown is whatever product list is
        /// passed in.
        /// </summary>
        public frmGetAvailableResourcesFromCosmos(List<SiteProduct> products, DownloadOptions options, string siteName)
            : base(options == DownloadOptions.OnlyExplosiveInventory ? "Explosive inventory of the site" : "Products of the site")
        {
            // Every product starts ticked and sorted by name, and OK is disabled when the site
            // lists none.
            AddText(products.Count == 0 ? "The site " + siteName + " lists no products." : "Products of the site " + siteName + ":");
            _Products = AddRow(new CheckedListBox { Width = 380, Height = 220, CheckOnClick = true });
            foreach (SiteProduct product in products.OrderBy(p => p.Name))
                _Products.Items.Add(product.Code + ": " + product.Name, true);
            BtnOK.Enabled = products.Count > 0;
        }

        public static async Task<Tuple<bool, List<string>>> ExecuteAsync(IWin32Window owner, SPBlast project, DownloadOptions options)
        {
            CosmosSettings settings = project?.BlastHeader.CosmosSettings;
            // A project never exported to a site has no SiteID, so the user is told to export
            // first and the call returns (false, empty list).
            if (settings == null || settings.SiteID == Guid.Empty)
            {
                MessageBox.Show(owner, "Export the plan to a BlastIQ site first.", "BlastIQ", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return Tuple.Create(false, new List<string>());
            }
            if (!await CloudPlans.SignInAsync(owner))
                return Tuple.Create(false, new List<string>());
            List<SiteProduct> products = await CosmosClientFactory.Instance.ProductService.ReadSiteProductsAsync(settings.SiteID);
            using (frmGetAvailableResourcesFromCosmos dlg = new frmGetAvailableResourcesFromCosmos(products, options, settings.SiteName))
            {
                if (!dlg.RunDialog(owner))
                    return Tuple.Create(false, new List<string>());
                List<string> codes = new List<string>();
                for (int i = 0; i < dlg._Products.Items.Count; i++)
                {
                    if (dlg._Products.GetItemChecked(i))
                        codes.Add(((string)dlg._Products.Items[i]).Split(':')[0].Trim());
                }
                return Tuple.Create(true, codes);
            }
        }
    }

    // BlastIQ > Import fired hole positions: the positions the holes were actually drilled at, as the plan's position file in the cloud gives them (hole ID, X, Y, Z, toe X, Y, Z a line); the holes of the project are moved there.
    public class frmImportHolePositions2 : SPImportPreviewDlg
    {
        public frmImportHolePositions2()
            : base("Import hole positions from BlastIQ")
        {
        }

        public static string PositionsFile(Guid planId)
        {
            // There is one file per plan, named by the plan ID in D format (hyphenated, no
            // braces).
            return Path.Combine(SPBlisInterfaceMgr.CloudFolder("HolePositions"), planId.ToString("D") + ".csv");
        }

        public static async Task<bool> ExecuteAsync(IWin32Window owner, SPBlast project)
        {
            CosmosSettings settings = project?.BlastHeader.CosmosSettings;
            if (settings == null || settings.PlanID == Guid.Empty || !await CloudPlans.SignInAsync(owner))
                return false;
            string file = PositionsFile(settings.PlanID);
            if (!File.Exists(file))
            {
                MessageBox.Show(owner, "BlastIQ has no hole positions for the plan " + settings.PlanName + ".", "BlastIQ", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            int rejected;
            // Records with no ID, or whose ID names no hole of the project, are dropped before the
            // preview, so only holes the project already has are passed on.
            List<HoleTextFile.HoleRecord> holes = HoleTextFile.Read(file, HoleTextFile.ParseColumns("ID,X,Y,Z,ToeX,ToeY,ToeZ"), ',', 1, out rejected)
                .Where(r => r.ID != null && project.FindHoleByID(r.ID) != null).ToList();
            using (frmImportHolePositions2 dlg = new frmImportHolePositions2())
            {
                if (!dlg.PreviewHoles(owner, file, holes))
                    return false;
            }
            // The import counts as done only when AddToProject reports at least one hole.
            return HoleTextFile.AddToProject(project, holes, null) > 0;
        }
    }

    // The common steps of the history imports: the plan's history file in the cloud, read as CSV lines after a header.
    public abstract class CloudHistoryImport : SPDialogBase
    {
        protected CloudHistoryImport(string caption, string file, List<string[]> rows, string[] columns)
            : base(caption)
        {
            // The count is of every row read, although the grid shows only the first 1000; the
            // import itself uses every row.
            AddText(rows.Count + " records read from " + file + ".");
            DataGridView grid = AddGrid(520, 220);
            grid.ReadOnly = true;
            foreach (string c in columns)
                grid.Columns.Add(c, c);
            foreach (string[] row in rows.Take(1000))
                grid.Rows.Add(row.Take(columns.Length).Cast<object>().ToArray());
            BtnOK.Text = "Import";
            BtnOK.Enabled = rows.Count > 0;
        }

        protected static List<string[]> ReadRows(string file, int columns)
        {
            // Skips the header line, splits on plain commas with no quoting, and drops lines with
            // fewer fields than the caller needs, so indexing up to columns−1 cannot go out of
            // range.
            return File.ReadLines(file).Skip(1).Select(l => l.Split(',')).Where(f => f.Length >= columns).ToList();
        }

        protected static string HistoryFile(SPBlast project, string kind)
        {
            CosmosSettings settings = project.BlastHeader.CosmosSettings;
            Guid plan = settings == null ? Guid.Empty : settings.PlanID;
            // The name is the plan ID followed by the kind, as in "<plan>-holes.csv".
            return Path.Combine(SPBlisInterfaceMgr.CloudFolder("Histories"), plan.ToString("D") + "-" + kind + ".csv");
        }

        protected static DateTime Time(string text)
        {
            DateTime time;
            // A time that cannot be parsed falls back to the current time instead of failing the
            // import; a parsed time with no zone is taken as local.
            return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out time) ? time : DateTime.Now;
        }
    }

    // BlastIQ > Import hole histories: adds the history records of the plan's holes (time, source, description) to the holes' histories.
    public class frmImportHoleHistories : CloudHistoryImport
    {
        public frmImportHoleHistories(string file, List<string[]> rows)
            : base("Import hole histories", file, rows, new[] { "HoleID", "Time", "Source", "Description" })
        {
        }

        public static bool Execute(IWin32Window owner, SPBlast project)
        {
            if (project == null)
                return false;
            string file = HistoryFile(project, "holes");
            if (!File.Exists(file))
            {
                MessageBox.Show(owner, "BlastIQ has no hole histories for this plan.", "BlastIQ", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            List<string[]> rows = ReadRows(file, 4);
            using (frmImportHoleHistories dlg = new frmImportHoleHistories(file, rows))
            {
                if (!dlg.RunDialog(owner))
                    return false;
            }
            int count = 0;
            foreach (string[] row in rows)
            {
                // Rows for holes the project lacks are skipped, and the count is of snapshots
                // added, not of distinct holes.
                SPHole hole = project.FindHoleByID(row[0].Trim()) as SPHole;
                if (hole == null)
                    continue;
                // The snapshot stores the hole's present XML as its State, with the record's time
                // and description, and is marked as coming from the cloud.
                hole.Snapshots.Add(new SPHoleSnapshot { Time = Time(row[1]), Source = HoleUpdateSource.usCosmos, Description = row[3], State = hole.ToXml() });
                count++;
            }
            if (count > 0)
                project.SetModified();
            return count > 0;
        }
    }

    // BlastIQ > Import deck histories: the decks each hole had at each recorded time, added to the holes' histories.
    public class frmImportDeckHistories : CloudHistoryImport
    {
        public frmImportDeckHistories(string file, List<string[]> rows)
            : base("Import deck histories", file, rows, new[] { "HoleID", "Time", "Deck", "Top", "Bottom", "Product" })
        {
        }

        public static bool Execute(IWin32Window owner, SPBlast project)
        {
            if (project == null)
                return false;
            string file = HistoryFile(project, "decks");
            if (!File.Exists(file))
            {
                MessageBox.Show(owner, "BlastIQ has no deck histories for this plan.", "BlastIQ", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            List<string[]> rows = ReadRows(file, 6);
            using (frmImportDeckHistories dlg = new frmImportDeckHistories(file, rows))
            {
                if (!dlg.RunDialog(owner))
                    return false;
            }
            int count = 0;
            // Rows are grouped by trimmed hole ID and time, and anonymous-type keys compare by
            // value, so all decks of one hole at one time make a single snapshot.
            foreach (var group in rows.GroupBy(r => new { Hole = r[0].Trim(), Time = r[1].Trim() }))
            {
                SPHole hole = project.FindHoleByID(group.Key.Hole) as SPHole;
                if (hole == null)
                    continue;
                SPHole then = new SPHole();
                // The hole is copied through XML, so clearing the copy's decks leaves the live
                // hole's loading untouched.
                then.ReadXml(hole.ToXml());
                then.Loading.Decks.Clear();
                foreach (string[] deck in group)
                {
                    double top, bottom;
                    if (!double.TryParse(deck[3], NumberStyles.Float, CultureInfo.InvariantCulture, out top) || !double.TryParse(deck[4], NumberStyles.Float, CultureInfo.InvariantCulture, out bottom))
                        continue;
                    string name = deck[5].Trim();
                    // The product is matched by exact name among the project's explosives; an
                    // unknown name gets a new resource built from that name.
                    ExplResource product = project.PickLists.Explosives.FirstOrDefault(p => p.Name == name) ?? new ExplResource(name, name);
                    then.Loading.Decks.Add(new HoleLoadingDeck(product, top, bottom));
                }
                hole.Snapshots.Add(new SPHoleSnapshot { Time = Time(group.Key.Time), Source = HoleUpdateSource.usCosmos, Description = "Decks from BlastIQ", State = then.ToXml() });
                count++;
            }
            if (count > 0)
                project.SetModified();
            return count > 0;
        }
    }
}
