/*
 * Dialogs that move whole plans and holes between the project and the cloud plan store behind
 * CloudPlans: export, import, plan management and moving holes. The project is tied to a cloud
 * plan through BlastHeader.CosmosSettings. Its PlanID decides which plan an export overwrites,
 * whether an import may delete holes, and which plan is left out of the move targets. The three
 * picking dialogs share frmPickCloudPlan, whose list holds the PlanInfo objects themselves. The
 * async commands sign in first and return false when there is no project or the sign-in fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Galmevo.SPCommon.Forms
{
    // BlastIQ > Export drill plan: sends the project to the cloud as a plan of a site, and links the project to it.
    public class frmExportPlan2 : SPDialogBase
    {
        private readonly TextBox _Name;
        private readonly TextBox _Site;

        public frmExportPlan2(SPBlast project)
            : base("Export plan to BlastIQ")
        {
            CosmosSettings settings = project.BlastHeader.CosmosSettings;
            // The default name is the linked plan's name, else the project title, else the file
            // name without extension, which is empty for an unsaved project.
            _Name = AddTextBox("Plan name", settings?.PlanName ?? (string.IsNullOrWhiteSpace(project.FileHeader.Title) ? System.IO.Path.GetFileNameWithoutExtension(project.FileName ?? "") : project.FileHeader.Title));
            _Site = AddTextBox("Site", settings?.SiteName ?? project.BlastHeader.Location);
            BtnOK.Text = "Export";
        }

        public static async Task<bool> ExecuteAsync(IWin32Window owner, SPBlast project)
        {
            if (project == null || !await CloudPlans.SignInAsync(owner))
                return false;
            using (frmExportPlan2 dlg = new frmExportPlan2(project))
            {
                if (!dlg.RunDialog(owner) || string.IsNullOrWhiteSpace(dlg._Name.Text))
                    return false;
                CosmosSettings settings = project.BlastHeader.CosmosSettings ?? new CosmosSettings();
                // A PlanID is created once and then kept, so exporting again overwrites the same
                // cloud plan.
                if (settings.PlanID == Guid.Empty)
                    settings.PlanID = Guid.NewGuid();
                // The site ID is looked up again when it is missing or when the trimmed name
                // differs from the stored one under ordinal comparison. SiteId's own lookup
                // ignores case, so renaming "North" to "north" still finds the ID the existing
                // plans use.
                if (settings.SiteID == Guid.Empty || settings.SiteName != dlg._Site.Text.Trim())
                    settings.SiteID = SiteId(dlg._Site.Text.Trim());
                settings.PlanName = dlg._Name.Text.Trim();
                settings.SiteName = dlg._Site.Text.Trim();
                project.BlastHeader.CosmosSettings = settings;
                // Holes without a cloud Guid get one before saving, and the settings were assigned
                // just above, so the saved copy carries both the link and every hole's ID.
                foreach (SPHole hole in project.Holes().OfType<SPHole>().Where(h => !h.CosmosGuid.HasValue))
                    hole.CosmosGuid = Guid.NewGuid();
                CloudPlans.Save(new CloudPlans.PlanInfo { ID = settings.PlanID, Name = settings.PlanName, SiteID = settings.SiteID, SiteName = settings.SiteName, Uploaded = DateTime.Now }, project.SaveFileShort());
                // Marked dirty because the link and the hole Guids changed the local project too.
                project.IsDirty = true;
                MessageBox.Show(owner, "The plan " + settings.PlanName + " was exported.", dlg.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return true;
            }
        }

        internal static Guid SiteId(string siteName)
        {
            // Reuses the site ID of any stored plan with the same site name, compared without
            // case; otherwise a new Guid starts a new site.
            CloudPlans.PlanInfo same = CloudPlans.List().FirstOrDefault(p => string.Equals(p.SiteName, siteName, StringComparison.OrdinalIgnoreCase) && p.SiteID != Guid.Empty);
            return same != null ? same.SiteID : Guid.NewGuid();
        }
    }

    // The list of the cloud's plans to pick from.
    public class frmPickCloudPlan : SPDialogBase
    {
        protected readonly ListBox List;

        public frmPickCloudPlan(string caption, List<CloudPlans.PlanInfo> plans)
            : base(caption)
        {
            List = AddRow(new ListBox { Width = 420, Height = 220 });
            // The items are the PlanInfo objects, shown through their ToString, and SelectedPlan
            // casts them back.
            List.Items.AddRange(plans.Cast<object>().ToArray());
            if (plans.Count > 0)
                List.SelectedIndex = 0;
            // A double-click accepts even with nothing selected, so callers also test SelectedPlan
            // for null.
            List.DoubleClick += (s, e) => DialogResult = DialogResult.OK;
            BtnOK.Enabled = plans.Count > 0;
        }

        public CloudPlans.PlanInfo SelectedPlan
        {
            get { return List.SelectedItem as CloudPlans.PlanInfo; }
        }
    }

    // BlastIQ > Import drill plan: adds the entities of a plan of the cloud to the project (as one undoable step).
    public class frmImportPlan2 : frmPickCloudPlan
    {
        public frmImportPlan2(List<CloudPlans.PlanInfo> plans)
            : base("Import plan from BlastIQ", plans)
        {
            BtnOK.Text = "Import";
        }

        public static async Task<bool> ExecuteAsync(IWin32Window owner, SPBlast project)
        {
            if (project == null || !await CloudPlans.SignInAsync(owner))
                return false;
            using (frmImportPlan2 dlg = new frmImportPlan2(CloudPlans.List()))
            {
                if (!dlg.RunDialog(owner) || dlg.SelectedPlan == null)
                    return false;
                SPBlast plan = CloudPlans.Read(dlg.SelectedPlan.ID);
                NotifyHolesImported result = Import(project, plan, dlg.SelectedPlan);
                project.RefreshViews();
                Adapa.WinForms.NotificationMgr.SendNotification(result);
                return result.AnyChanges();
            }
        }

        // Holes of the plan whose ID the project has take the plan's geometry, the others are added; a project linked to the plan loses the holes the plan no longer has.
        public static NotifyHolesImported Import(SPBlast project, SPBlast plan, CloudPlans.PlanInfo info)
        {
            NotifyHolesImported result = new NotifyHolesImported();
            // Decided before anything changes: only a project already linked to this plan loses
            // the holes the plan no longer has.
            bool linked = project.BlastHeader.CosmosSettings?.PlanID == info.ID;
            project.UndoManager.BeginTransaction("Import plan " + info.Name);
            SPBlast added = new SPBlast(false);
            foreach (Galmevo.EVLibrary.BaseEntity entity in plan.Entities())
            {
                // An entity that is not a hole has no match, so it is always added, while
                // HolesAdded counts only holes.
                Galmevo.CommonDesign.BaseHole hole = entity as Galmevo.CommonDesign.BaseHole, mine = hole == null ? null : project.FindHoleByID(hole.HoleID);
                if (mine == null)
                {
                    added.AddEntity(entity, false);
                    result.HolesAdded += hole == null ? 0 : 1;
                }
                else if (mine.Coords.MagnOfDifference(hole.Coords) > 1e-6 || mine.Toe.MagnOfDifference(hole.Toe) > 1e-6 || mine.Diameter != hole.Diameter)
                {
                    // A matched hole is changed only when its collar or toe moved more than 1e-6
                    // or its diameter differs; an identical hole counts as neither added nor
                    // modified. Collar, toe and diameter are the only properties taken from the
                    // plan.
                    project.UndoManager.MarkForEditUndo(mine);
                    mine.Coords = hole.Coords.Clone();
                    mine.Toe = hole.Toe.Clone();
                    mine.Diameter = hole.Diameter;
                    mine.InvalidateDisplay();
                    result.HolesModified++;
                }
            }
            // New entities are gathered in a scratch SPBlast and merged in one call, and only when
            // there is something to add.
            if (added.Entities().Any())
                project.Merge(added);
            if (linked)
            {
                // The list is copied with ToList because RemoveEntity changes the project's holes
                // inside the loop. Holes just merged exist in the plan, so they are never removed
                // here.
                foreach (Galmevo.CommonDesign.BaseHole mine in project.Holes().Where(h => plan.FindHoleByID(h.HoleID) == null).ToList())
                {
                    project.UndoManager.MarkForDeleteUndo(mine);
                    project.RemoveEntity(mine);
                    result.HolesRemoved++;
                }
            }
            project.UndoManager.CommitTransaction();
            // A project without settings takes the plan's settings; a project that has settings
            // keeps its own.
            if (project.BlastHeader.CosmosSettings == null)
                project.BlastHeader.CosmosSettings = plan.BlastHeader.CosmosSettings;
            project.SetModified();
            return result;
        }
    }

    // BlastIQ > Blast management: the plans in the cloud; plans can be deleted, and the project linked to one.
    public class frmBlastManagement : frmPickCloudPlan
    {
        private readonly SPBlast _Project;
        private bool _Linked;

        public frmBlastManagement(SPBlast project, List<CloudPlans.PlanInfo> plans)
            : base("Blast management", plans)
        {
            _Project = project;
            MakeCloseOnly();
            FlowLayoutPanel buttons = AddRow(new FlowLayoutPanel { AutoSize = true });
            Button link = new Button { Text = "Link project to plan", AutoSize = true };
            link.Click += (s, e) => Link();
            Button delete = new Button { Text = "Delete plan", AutoSize = true };
            delete.Click += (s, e) => DeletePlan();
            buttons.Controls.AddRange(new Control[] { link, delete });
        }

        private void Link()
        {
            CloudPlans.PlanInfo plan = SelectedPlan;
            if (plan == null)
                return;
            // Replaces the settings wholesale with the picked plan's IDs and names, keeping only
            // the AVM domain already chosen.
            _Project.BlastHeader.CosmosSettings = new CosmosSettings { PlanID = plan.ID, PlanName = plan.Name, SiteID = plan.SiteID, SiteName = plan.SiteName, AvmDomainID = _Project.BlastHeader.CosmosSettings?.AvmDomainID };
            _Project.IsDirty = true;
            // ExecuteAsync returns this flag, so the caller learns whether the project's link
            // changed.
            _Linked = true;
        }

        private void DeletePlan()
        {
            CloudPlans.PlanInfo plan = SelectedPlan;
            if (plan == null || MessageBox.Show(this, "Delete the plan " + plan.Name + " from BlastIQ?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            CloudPlans.Delete(plan.ID);
            // The plan is also removed from the list, so it cannot be picked again after deletion.
            List.Items.Remove(plan);
        }

        public static async Task<bool> ExecuteAsync(IWin32Window owner, SPBlast project)
        {
            if (project == null || !await CloudPlans.SignInAsync(owner))
                return false;
            using (frmBlastManagement dlg = new frmBlastManagement(project, CloudPlans.List()))
            {
                dlg.ShowDialog(owner);
                return dlg._Linked;
            }
        }
    }

    // BlastIQ > Move holes between plans: moves the selected holes of the project into another plan of the cloud (removed here, added there).
    public class frmMoveHolesBetweenPlansWizard2 : frmPickCloudPlan
    {
        public frmMoveHolesBetweenPlansWizard2(List<CloudPlans.PlanInfo> plans, int holes)
            : base("Move holes to another plan", plans)
        {
            AddText(holes + " selected holes will be moved to the plan picked.");
            BtnOK.Text = "Move";
            // OK needs both a plan to pick, as set by the base, and at least one selected hole.
            BtnOK.Enabled = BtnOK.Enabled && holes > 0;
        }

        public static bool Execute(IWin32Window owner, SPBlast project)
        {
            if (project == null)
                return false;
            List<Galmevo.CommonDesign.BaseHole> holes = project.Holes().Where(h => h.Selected).ToList();
            Guid current = project.BlastHeader.CosmosSettings?.PlanID ?? Guid.Empty;
            // The project's own plan is left out of the targets.
            using (frmMoveHolesBetweenPlansWizard2 dlg = new frmMoveHolesBetweenPlansWizard2(CloudPlans.List().Where(p => p.ID != current).ToList(), holes.Count))
            {
                if (!dlg.RunDialog(owner) || dlg.SelectedPlan == null)
                    return false;
                SPBlast target = CloudPlans.Read(dlg.SelectedPlan.ID);
                SPBlast moving = new SPBlast(false);
                foreach (Galmevo.CommonDesign.BaseHole hole in holes)
                    moving.AddEntity(hole.Clone(), false);
                target.Merge(moving);
                CloudPlans.Save(dlg.SelectedPlan, target.SaveFileShort());
                // The target plan was saved before this point, and the holes are then removed
                // locally as one undoable step.
                project.UndoManager.BeginTransaction("Move holes to plan " + dlg.SelectedPlan.Name);
                foreach (Galmevo.CommonDesign.BaseHole hole in holes)
                {
                    project.UndoManager.MarkForDeleteUndo(hole);
                    project.RemoveEntity(hole);
                }
                project.UndoManager.CommitTransaction();
                project.SetModified();
                project.RefreshViews();
                return true;
            }
        }
    }
}
