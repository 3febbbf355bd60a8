/*
 * Handles the main form's menu and toolbar actions for EBS timing tools, the report designer,
 * toolbar layout upgrades, the recent-tools list, IKN timing import, Leica hole export and the
 * cloud plan features (drill plan export and import, resources, notes, blast properties). Most
 * handlers stop early when no project is open, hand the work to a project helper or a modal
 * dialog, and then refresh the views. Every bar click passes through barManager1_ItemClick, which
 * feeds AddRecentTools; that method keeps _RecentTools ordered most recent first and capped at
 * MAX_RECENT_TOOLS. Async cloud handlers await a dialog task through ContinueWith and use
 * BeginInvoke to get back onto the form's thread before they touch the UI or the project.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Adapa.WinForms;
using Cosmos.Products.Contracts;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Galmevo.ShotPlus.Properties;
using Galmevo.SPCommon;
using Galmevo.SPCommon.Exports;
using Galmevo.SPCommon.Forms;
using Galmevo.SPCommon.Imports;
using Galmevo.Utils;
using SHOTPlus.Services;
using Cursor = System.Windows.Forms.Cursor;
using Cursors = System.Windows.Forms.Cursors;

namespace Galmevo.ShotPlus
{
    public partial class SPMainForm
    {
        /// <summary>
        /// Fills the project with a dense test scene and then draws it once. It adds 10,000 points,
        /// 2,000 square polygons and 1,000 text entities.
        /// </summary>
        private void TestScalePrinting()
        {
            //testing scale printing
            for (double i = 0.0; i < 100.0; i++)
            {
                for (double j = 0.0; j < 100.0; j++)
                {
                    // Points lie on a 100 by 100 grid with unit spacing at elevation 0, on the
                    // layer whose ID is 21.
                    var pt = new PointClass(new T3DVector(i, j, 00.0), _Project.LayerManager.LayerByID(21));
                    _Project.AddEntity(pt, false);
                    pt.InvalidateDisplay();
                }
            }
            //lines
            for (double i = 0.0; i < 100.0; i++)
            {
                for (double j = 0.0; j < 20.0; j++)
                {
                    var line = new PolylineClass(PolylineClassType.Polygon);
                    line.Layer = _Project.LayerManager.LayerByID(20);
                    // Square j is pushed out by j on every side. For j = 2 the corners run from
                    // (-2,-2) to (102,102), and i sets the elevation, so 20 nested squares are
                    // stacked at each of 100 heights.
                    line.CoordsList.Add(new T3DVector(0.0 - j, 0.0 - j, i));
                    line.CoordsList.Add(new T3DVector(100.0 + j, 0.0 - j, i));
                    line.CoordsList.Add(new T3DVector(100.0 + j, 100.0 + j, i));
                    line.CoordsList.Add(new T3DVector(0.0 - j, 100.0 + j, i));
                    _Project.AddEntity(line, false);
                    line.InvalidateDisplay();
                }
            }
            //text
            var normal = new T3DVector(0, 1, 0);
            var direction = new T3DVector(0, 0, 1);
            // i is an int here, unlike the loops above, so the label reads "text 5" and not a
            // formatted double.
            for (var i = 0; i < 100; i++)
            {
                for (double j = 0.0; j < 10.0; j++)
                {
                    // All labels sit at x = 120 with y = i, and ten copies are stacked along z,
                    // one for each j.
                    var txt = new TextClass(new T3DVector(120, i, j), direction, normal, _Project.LayerManager.LayerByID(SPBaseBlast.LAYER_TEXT));
                    txt.Text = "text " + i;
                    _Project.AddEntity(txt, false);
                    txt.InvalidateDisplay();
                }
            }

            // One refresh after every entity is added, so the views are not redrawn for each
            // entity.
            _Project.RefreshViews();
            glControl1.ZoomAll();
        }

        private void mnuToolsEBSDeprogramEBS_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null)
            {
                return;
            }

            // The EBS handlers below share one pattern: leave if no project is open, let the
            // project's EBSUtils do the work with this form as owner, then refresh the views so
            // changed holes redraw.
            _Project.EBSUtils.DeProgramEBS2(this);
            _Project.RefreshViews();
        }

        private void mnuToolsTiesDeprogramManuallySetHoles_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null)
            {
                return;
            }

            // Calls DeProgramEBS with false, which is not the DeProgramEBS2 call used by the
            // deprogram menu above.
            _Project.EBSUtils.DeProgramEBS(this, false);
            _Project.RefreshViews();
        }

        private void mnuToolsEBSCLearFlags_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null)
            {
                return;
            }

            _Project.EBSUtils.ClearIkonFlags(this, true);
            _Project.RefreshViews();
        }

        private void mnuToolsTiesConvertPyroToEBS_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null)
            {
                return;
            }

            _Project.EBSUtils.ConvertPyro(this);
            _Project.RefreshViews();
        }

        private void mnuToolsTiesAddSubtractTime_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null)
            {
                return;
            }

            _Project.EBSUtils.AddSubtractTime(this);
            _Project.RefreshViews();
        }

        private void mnuToolsTiesReprogramEBS_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null)
            {
                return;
            }

            _Project.EBSUtils.ReApplyTools(this);
            _Project.RefreshViews();
        }

        private void mnuToolsEBSOptions_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null)
            {
                return;
            }

            _Project.EBSUtils.EditEBSOptions(this);
            _Project.RefreshViews();
        }

        private void mnuToolsEBSAdjustIntervals_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null)
            {
                return;
            }

            _Project.EBSUtils.AdjustIntervals(this);
            _Project.RefreshViews();
        }

        private void mnuToolsReportDesigner_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null)
            {
                return;
            }

            //capture a jpg of the mainwindow
            var mainWindowBitmapFilename = Path.ChangeExtension(Path.GetTempFileName(), "jpg");
            try
            {
                SaveScreenBitmapToFile(mainWindowBitmapFilename);
                AppUtils.LogInfo("Saving screen bitmap: " + mainWindowBitmapFilename);
            }
            catch (Exception ex)
            {
                AppUtils.LogError(@"Error saving screen bitmap: " + ex.Message);
                // If the capture fails, the report editor still opens, but it receives an empty
                // filename and no image.
                mainWindowBitmapFilename = "";
            }

            //call the frmReportEditorDlg
            try
            {
                _Project.MainWindowBitmapFilename = mainWindowBitmapFilename;
                frmReportEditorDlg.Execute(this, _Project);
            }
            finally
            {
                // Runs even if the editor throws, so the screenshot exists only while the report
                // editor is open.
                SafeDelete(mainWindowBitmapFilename);
            }
        }

        /// <summary>
        /// Searches the links in order and returns the first one bound to the item, or null if none
        /// is. The static Equals also handles a link whose Item is null.
        /// </summary>
        private BarItemLink GetItemLink(BarItemLinkCollection links, BarItem item)
        {
            foreach (BarItemLink link in links)
            {
                if (Equals(link.Item, item))
                {
                    return link;
                }
            }
            return null;
        }

        /// <summary>
        /// Does nothing when the item has no link in the collection.
        /// </summary>
        private void RemoveBarItemIfExists(BarItemLinkCollection links, BarItem item)
        {
            var link = GetItemLink(links, item);
            if (link != null)
            {
                links.Remove(link);
            }
        }

        /// <summary>
        /// Adds the item at the front only when it is missing, so running an upgrade more than once
        /// does not create duplicate buttons.
        /// </summary>
        private void EnsureBarItemExists(BarItemLinkCollection links, BarItem item)
        {
            if (GetItemLink(links, item) == null)
                links.Insert(0, item);
        }

        /// <summary>
        /// Runs when a saved toolbar layout is older than the form's current layout. Each block
        /// tests the current LayoutVersion, so one event runs at most one block. Blocks that also
        /// test PreviousVersion apply only when upgrading from the version just before; the others
        /// apply from any older version.
        /// </summary>
        private void barManager1_LayoutUpgrade(object sender, LayoutUpgradeEventArgs e)
        {
            if (barManager1.LayoutVersion == "2")
            {
                mnuHelp.ItemLinks.Add(mnuHelpCheckTranslation);
            }
            if (barManager1.LayoutVersion == "3")
            {
                if (e.PreviousVersion == "2")
                {
                    mnuHelp.ItemLinks.Insert(0, mnuHelpContents);
                }
            }

            if (barManager1.LayoutVersion == "4")
            {
                if (e.PreviousVersion == "3")
                {
                    barViewTools.ItemLinks.Add(mnuSnapToObject);
                }
            }

            if (barManager1.LayoutVersion == "6")
            {
                if (e.PreviousVersion == "5")
                {
                    if (GetItemLink(barViewTools.ItemLinks, barLegendEdit) == null)
                    {
                        // Index 13 places the legend button at that position in the view toolbar,
                        // and only if it is not already there.
                        barViewTools.ItemLinks.Insert(13, barLegendEdit);
                    }
                }
            }

            if (barManager1.LayoutVersion == "7")
            {
                if (e.PreviousVersion == "6")
                {
                    if (GetItemLink(barBlastDesignTools.ItemLinks, mnuFillPolygonWizard) == null)
                    {
                        barBlastDesignTools.ItemLinks.Insert(12, mnuFillPolygonWizard);
                    }
                }
            }

            if (barManager1.LayoutVersion == "8")
            {
                var recorderBar = barManager1.Bars["AVI recorder"];
                if (recorderBar != null)
                {
                    // Removes the bar stored under the name "AVI recorder" if the saved layout
                    // still contains it.
                    barManager1.Bars.RemoveAt(barManager1.Bars.IndexOf(recorderBar));
                }

                // The items are copied to a list first, then their image-list indices are cleared,
                // so each keeps only its Glyph image.
                var itemsWithGlyph = barManager1.Items.OfType<BarItem>().Where(x => x.Glyph != null).ToList();
                foreach (var barItem in itemsWithGlyph)
                {
                    barItem.ImageIndex = barItem.ImageIndexDisabled = -1;
                }
            }

            if (barManager1.LayoutVersion == "9")
            {
                EnsureBarItemExists(barBlastIqTools.ItemLinks, mnuCosmosExportDrillPlan);
                EnsureBarItemExists(barBlastIqTools.ItemLinks, mnuCosmosImportDrillPlan);
            }

            if (barManager1.LayoutVersion == "10")
            {
                // The filter and search panel is docked on the right but starts auto-hidden.
                dockManager1.AddPanel(DockingStyle.Right, dockFilterAndSearch);
                dockFilterAndSearch.Visibility = DockVisibility.AutoHide;
                EnsureBarItemExists(barViewTools.ItemLinks, mnuViewGrid);
            }

            if (barManager1.LayoutVersion == "11")
            {
                EnsureBarItemExists(barSurveyTools.ItemLinks, mnuGammaProfileTool);
            }
            
            if (barManager1.LayoutVersion == "12")
            {
                EnsureBarItemExists(barBlastDesignTools.ItemLinks, mnuVolumeOverviewTool);
            }

            if (barManager1.LayoutVersion == "13")
            {
                EnsureBarItemExists(barLoadingTools.ItemLinks, mnuEncodingPathTool);
                // The encoding path button is added to the toolbar but never shown, and its
                // top-docked panel starts hidden.
                mnuEncodingPathTool.Visibility = BarItemVisibility.Never;
                dockManager1.AddPanel(DockingStyle.Top, dockEncodingPath);
                dockEncodingPath.Visibility = DockVisibility.Hidden;
            }

            if (barManager1.LayoutVersion == "14")
            {
                EnsureBarItemExists(barStandardButtons.ItemLinks, mnuFilePrintView);
                EnsureBarItemExists(barStandardButtons.ItemLinks, mnuPrintMgrTool);
            }

            if (barManager1.LayoutVersion == "16")
            {
                EnsureBarItemExists(barStatus.ItemLinks, mnuVolumeCalculatorMode3);
                // Removes the old standalone bar after its item has been added to the status bar.
                var oldBar = barManager1.Bars["mnuVolumeCalculator"];
                if (oldBar != null)
                {
                    barManager1.Bars.RemoveAt(barManager1.Bars.IndexOf(oldBar));
                }
            }
        }

        private void barManager1_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The exact type check leaves out subclasses of BarButtonItem, and unnamed items are
            // neither tracked nor logged.
            if (e.Item.GetType() == typeof(BarButtonItem) && !string.IsNullOrEmpty(e.Item.Name))
            {
                AnalyticsService.Instance.TrackItemClick(this, e.Item.Name, typeof(DevExpress.XtraBars.BarButtonItem));

                AppUtils.LogSession(e.Item.Name);
                // Only buttons whose Tag is the string "Tool" go into the recent tools list.
                if ((string)e.Item.Tag == "Tool")
                {
                    AddRecentTools((BarButtonItem)e.Item);
                }
            }
        }

        private void mnuEditBlastOutcomes_ItemClick(object sender, ItemClickEventArgs e)
        {
            frmBlastOutcomesDlg.Execute(this, _Project);
            _Project.RefreshViews();
            SetModified();
        }

        /// <summary>
        /// Example with a limit of 3: [A,B,C] plus D gives [D,A,B], and then B gives [B,D,A].
        /// Clicking the tool that is already first changes nothing and does not repopulate.
        /// </summary>
        private void AddRecentTools(BarButtonItem item)
        {
            var shouldRepopulate = false;
            if (!_RecentTools.Contains(item))
            {
                _RecentTools.Insert(0, item);
                if (_RecentTools.Count > MAX_RECENT_TOOLS)
                {
                    _RecentTools.RemoveAt(_RecentTools.Count - 1);
                }

                shouldRepopulate = true;
            }
            else
            {
                var idx = _RecentTools.IndexOf(item);
                if (idx > 0)
                {
                    _RecentTools.RemoveAt(idx);
                    _RecentTools.Insert(0, item);
                    shouldRepopulate = true;
                }
            }

            // The menu is rebuilt only while the select tool is active. Otherwise the new order
            // shows the next time the select tool is the current tool.
            if (shouldRepopulate && _ToolManager.CurrentTool == _SelectTool)
            {
                _ToolManager.RepopulateMenu();
            }
        }

        /// <summary>
        /// Returns true only after a successful import. A null or blank filename returns false with
        /// no message, and each handled failure shows its own message and also returns false.
        /// </summary>
        private bool ImportIKN(string filename)
        {
            filename = filename?.Trim();
            if (!string.IsNullOrEmpty(filename))
            {
                // The title of every failure message box is the import failed text formatted with
                // an empty string.
                var failed = string.Format(Galmevo.ShotPlus.Properties.StrResources.stImportFailed, string.Empty);
                Cursor.Current = Cursors.WaitCursor;
                try
                {
                    ikonTimingPlanFileV1Importer.ImportFromIKNFile(filename);

                    // After import, device numbers and timing differences are made visible so the
                    // imported timing can be seen at once.
                    _Project.HoleVisibilityMgr.SetVisible(SPHoleVisibilityType.DeviceNumber, true);
                    _Project.HoleVisibilityMgr.SetVisible(SPHoleVisibilityType.TimingDifference, true);
                    _Project.RefreshViews();
                    return true;
                }
                catch (FileNotFoundException ex)
                {
                    // A missing file is reported with its path but is not logged or tracked.
                    XtraMessageBox.Show(this, string.Format(Galmevo.ShotPlus.Properties.StrResources.stFileNotFound, filename),
                                    failed, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (InvalidOperationException ex)
                {
                    AppUtils.LogInfo($@"Unable to import IKN file: {ex}");
                    AnalyticsService.Instance.TrackException(ex);
                    var suffix = ".";
                    XtraMessageBox.Show(this, string.Format(Galmevo.ShotPlus.Properties.StrResources.stInvalidIKNFile, suffix),
                                    failed, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (MissingResourceException ex)
                {
                    // Lists every missing resource name, joined with commas, in the message.
                    XtraMessageBox.Show(this,
                        string.Format(Galmevo.ShotPlus.Properties.StrResources.stImportFailedDueToMissingResources, string.Join(", ", ex.ResourceNames)),
                        failed, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (InsufficientLoggersSupportedByBlasterTypeException ex)
                {
                    XtraMessageBox.Show(this,
                        Galmevo.ShotPlus.Properties.StrResources.stImportFailedDueToBlasterType,
                        failed, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                catch (Exception ex)
                {
                    AppUtils.LogInfo($@"Unable to import IKN file: {ex}");
                    AnalyticsService.Instance.TrackException(ex);
                    var suffix = ".";
                    XtraMessageBox.Show(this, string.Format(Galmevo.ShotPlus.Properties.StrResources.stImportFailed, suffix),
                                    failed, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    // The wait cursor is reset whether the import succeeds or fails.
                    Cursor.Current = Cursors.Default;
                }
            }

            return false;
        }

        private void mnuFileImportIKN_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (var iknFileDialog = new OpenFileDialog())
            {
                iknFileDialog.DefaultExt = @"IKN";
                iknFileDialog.Filter = Utilities.BuildFilter(Galmevo.ShotPlus.Properties.StrResources.stIKNFiles, "*.IKN");
                if (iknFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // The result is ignored because ImportIKN already tells the user about any
                    // failure.
                    this.ImportIKN(iknFileDialog.FileName);
                }
            }
        }

        private void ExportLeica()
        {
            // Asks whether to export all holes or only the selected ones; the answer comes back
            // through all.
            frmAllOrSelectedDlg.Execute(this, out bool all, string.Format(Galmevo.ShotPlus.Properties.StrResources.stAllOrSelected,
                Galmevo.ShotPlus.Properties.StrResources.stExportAsAction, Galmevo.ShotPlus.Properties.StrResources.stHolesWithPlural), Galmevo.ShotPlus.Properties.StrResources.stHoles, true);
            var holes = all
                ? _Project.Holes().OfType<SPHole>()
                : _Project.Selected().OfType<SPHole>();
            // Materialises the holes once, so the emptiness check and the export do not run the
            // query twice.
            var holesToExport = holes as SPHole[] ?? holes.ToArray();
            if (holesToExport.Any())
            {
                try
                {
                    using (var saveFileDialog = new SaveFileDialog())
                    {
                        saveFileDialog.DefaultExt = @"map";
                        // Suggests the project's file name, without its extension, as the default
                        // name for the .map file.
                        saveFileDialog.FileName = Path.GetFileNameWithoutExtension(_Project.FileName);
                        saveFileDialog.Filter = Utilities.BuildFilter(Galmevo.ShotPlus.Properties.StrResources.stLeicaFiles, "*.map");
                        if (saveFileDialog.ShowDialog() == DialogResult.OK)
                        {
                            // The exporter returns the number of holes written, and that count is
                            // shown to the user.
                            var exportCount = SPLeicaExporter.ExportToCsv(saveFileDialog.FileName, holesToExport);
                            XtraMessageBox.Show(this, string.Format(Galmevo.ShotPlus.Properties.StrResources.stHolesExported, exportCount),
                                             Galmevo.ShotPlus.Properties.StrResources.stExportResults, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                    }
                }
                catch (Exception ex)
                {
                    var message = string.Format(Galmevo.ShotPlus.Properties.StrResources.stExportFailedWithMessageCheckTheLogForMoreInformation, ex.Message);
                    XtraMessageBox.Show(this, message, Galmevo.ShotPlus.Properties.StrResources.stError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                XtraMessageBox.Show(this, Galmevo.ShotPlus.Properties.StrResources.stNoItemsSelected,
                                 Galmevo.ShotPlus.Properties.StrResources.stExportResults, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void mnuFileExportLeica_ItemClick(object sender, ItemClickEventArgs e)
        {
            ExportLeica();
        }

        private async void mnuCosmosExportDrillPlan_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null)
            {
                return;
            }

            // Checks run in order: open project, licence, saved file, then hole IDs. A failed
            // check shows a warning and stops before anything is sent.
            CheckLicenceNotRevoked();
            
            if (string.IsNullOrWhiteSpace(_FileName))
            {
                XtraMessageBox.Show(Galmevo.ShotPlus.Properties.StrResources.stCosmosExportMustSave,
                                 Galmevo.ShotPlus.Properties.StrResources.stWarning);
                return;
            }

            //check for blank hole id's
            if (_Project.Holes().Any(x => string.IsNullOrWhiteSpace(x.HoleID)))
            {
                XtraMessageBox.Show(Galmevo.ShotPlus.Properties.StrResources.stCosmosExportHolesWithNoId,
                                 Galmevo.ShotPlus.Properties.StrResources.stWarning);
                return;
            }

            // The export dialog opens only when CheckSave returns more than 1.
            if (CheckSave(null) > 1)
            {
                // The empty continuation always completes normally, so a fault in the dialog task
                // is not rethrown into this async void handler.
                await frmExportPlan2.ExecuteAsync(this, _Project).ContinueWith(t => { });
            }
        }

        private async void mnuCosmosImportDrillPlan_ItemClick(object sender, ItemClickEventArgs e)
        {
            CheckLicenceNotRevoked();

            // The continuation may run away from the UI thread, so BeginInvoke sends
            // UndoStateChanged back to the form. Result is read only when the task did not fault.
            await frmImportPlan2.ExecuteAsync(this, _Project).ContinueWith(t =>
            {
                if (t.Exception == null && t.Result)
                {
                    BeginInvoke(new Action(UndoStateChanged));
                }
            });
        }

        private void mnuBlastIqBlastReport_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

        private async void mnuBlastIQSetSiteAndResources_ItemClick(object sender, ItemClickEventArgs e)
        {
            CheckLicenceNotRevoked();

            // The dialog result pairs a success flag with the list of resource IDs to include.
            // That list goes to LoadSchemeFromCosmos on the form's thread.
            await frmGetAvailableResourcesFromCosmos.ExecuteAsync(this, _Project, frmGetAvailableResourcesFromCosmos.DownloadOptions.OnlyExplosiveInventory).ContinueWith(t =>
            {
                if (t.Exception == null && t.Result.Item1)
                {
                    BeginInvoke(new Action<List<string>>(LoadSchemeFromCosmos), t.Result.Item2);
                }
            });
        }

        /// <summary>
        /// Builds the candidate explosive and interconnect IDs from the library pick lists plus the
        /// resources already in the blast context. It then resets the project's exclusions from
        /// those candidates and the downloaded inclusion list.
        /// </summary>
        private void LoadSchemeFromCosmos(List<string> inclusionList)
        {
            // GroupBy removes duplicate IDs and keeps the first one seen. For example, a library
            // list [E1,E2] and context resources [E2,AIR] give [E1,E2], because the air resource
            // is dropped.
            var explosivesListToUse = RMLibraryMgr.GetDataInterface()
                .GetExplPickListData(BlastContext.Context.Resources.Source)
                .Concat(BlastContext.Context.Resources.OfType<ExplResource>())
                .GroupBy(x => x.GetRID())
                .Where(x => !string.Equals(x.Key, ExplResource.RID_AIR))
                .Select(x => x.First().GetRID())
                .ToList();
            var interconnectsListToUse = RMLibraryMgr.GetDataInterface()
                .GetISPickListData(BlastContext.Context.Resources.Source)
                .Concat(BlastContext.Context.Resources.OfType<ISResource>())
                .GroupBy(x => x.GetRID())
                .Select(x => x.First().GetRID())
                .ToList();

            var exclusions = _Project.Resources.Exclusions;
            // Exclusions are cleared first, so earlier choices do not carry over into the new set.
            exclusions.Clear();
            exclusions.SetInclusions(explosivesListToUse.Concat(interconnectsListToUse).ToList(), inclusionList);
        }

        private async void mnuBlastIQPlanNotes_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null)
            {
                return;
            }

            CheckLicenceNotRevoked();

            // Notes need only a plan ID, while blast properties below need both a site ID and a
            // plan ID.
            if (_Project.BlastHeader.CosmosSettings == null
                || _Project.BlastHeader.CosmosSettings.PlanID == Guid.Empty)
            {
                XtraMessageBox.Show(Galmevo.ShotPlus.Properties.StrResources.stBlastIQMissingIdentifiers);
                return;
            }

            var id = _Project.BlastHeader.CosmosSettings.PlanID;
            var notes = await CosmosClientFactory.Instance.ProjectService.ReadNotesAsync(id);
            var account = await CosmosClientFactory.Instance.UserService.ReadUserCurrentAccountAsync();

            using (var dlg = new OptionsDlg())
            {
                dlg.DisplayMemo = true;
                dlg.AdditionalInformation = this.GetSiteAndPlanInformationForNotes();
                // Each note becomes "account, local time", then its content on the next line.
                // Notes are separated by line breaks, and a null note list gives an empty history.
                dlg.History = string.Join(Environment.NewLine, (notes ?? new SPProjectNote[0]).Select(x => $"{x.User?.AccountName}, {x.CreatedTimestamp.ToLocalTime()}{Environment.NewLine}{x.Content}"));
                dlg.Value = "";
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    var message = dlg.Value;
                    // A blank or whitespace-only entry is not posted.
                    if (!string.IsNullOrWhiteSpace(message))
                    {
                        await CosmosClientFactory.Instance.ProjectService.PostNoteAsync(id, message);
                    }
                }
            }
        }

        private string GetSiteAndPlanInformationForNotes()
        {
            // The cloud site and plan that the notes belong to, one per line.
            var settings = _Project.BlastHeader.CosmosSettings;
            // Reads CosmosSettings without a null check, so it depends on the caller having
            // already checked that the settings exist.
            return $"{settings.SiteName}{Environment.NewLine}{settings.PlanName}";
        }

        private async void mnuBlastIQBlastProperties_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null)
            {
                return;
            }

            CheckLicenceNotRevoked();

            // Both IDs are needed; if either is missing, the user sees a warning and no dialog
            // opens.
            if (_Project.BlastHeader.CosmosSettings == null 
                || _Project.BlastHeader.CosmosSettings.SiteID == Guid.Empty
                || _Project.BlastHeader.CosmosSettings.PlanID == Guid.Empty)
            {
                XtraMessageBox.Show(Galmevo.ShotPlus.Properties.StrResources.stBlastIQMissingIdentifiers);
                return;
            }

        // On success the undo state is refreshed on the form's thread, as in the import handler.
        await frmBlastManagement.ExecuteAsync(this, _Project).ContinueWith(t =>
            {
                if (t.Exception == null && t.Result)
                {
                    BeginInvoke(new Action(UndoStateChanged));
                }
            });
        }
    }
}
