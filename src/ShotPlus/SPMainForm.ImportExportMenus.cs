/*
 * Import and export commands for the main form's File menu. Export handlers ask for a target file
 * with a SaveFileDialog and then pass the current `_Project` to a writer, or hand the project to a
 * dedicated export dialog. Import handlers pick a file, or open an import dialog, then bring the
 * form up to date by refreshing views, marking the project modified and updating undo or enable
 * state. DXF import shares two fields with `ImportDxfPointFilter`: `ImportDXF` stores the minimum
 * point spacing in `_DxfImportMinDist`, and the filter keeps the last kept point in
 * `_DxfImportLastPoint` while the reader calls it point by point. Several handlers return at once
 * when no project is loaded.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Adapa.WinForms;



using Galmevo.EVLibrary;
using Galmevo.ShotPlus.Properties;
using Galmevo.SPCommon;
using Galmevo.SPCommon.Exports.DXF;
using Galmevo.SPCommon.Exports.KML;
using Galmevo.SPCommon.Exports.ProfileLogs;
using Galmevo.SPCommon.Forms;
using Galmevo.SPCommon.Imports;
using Galmevo.SPCommon.Imports.DeviGyro;
using Galmevo.SPCommon.Imports.DXF;
using Galmevo.SPCommon.Imports.LAS;
using Galmevo.SPCommon.Imports.MWD;
using Galmevo.SPCommon.Imports.Rhino;
using Galmevo.SPCommon.IREDES;
using Galmevo.Utils;


namespace Galmevo.ShotPlus
{
    partial class SPMainForm
    {

        /// <summary>
        /// Stops when no project is loaded. When the project has no spatial transform, or an
        /// invalid one, it shows a message and stops before any dialog opens.
        /// </summary>
        private void mnuFileExportKml_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_Project == null)
                return;

            if (_Project.SpatialTransform == null || !_Project.SpatialTransform.IsValid)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(StrResources.stNoValidSiteTransform);
                return;
            }

            ItemSelection selection;
            // The selection dialog starts on SelectedItems when anything is selected and on
            // AllItems when SelectionCount is 0. Cancelling it ends the export before a file is
            // chosen.
            if (!frmAllOrVisibleOrSelectedDlg.Execute(this, out selection, null, null, _Project.SelectionCount == 0 ? ItemSelection.AllItems : ItemSelection.SelectedItems))
                return;

            using (SaveFileDialog dlgFile = new SaveFileDialog())
            {
                // A single filter entry covers both .kml and .kmz. When the user types no
                // extension, the dialog appends the default "kml".
                dlgFile.Filter = Utils.Utilities.BuildFilter(StrResources.stKmlFiles, "*.kml", "*.kmz");
                dlgFile.DefaultExt = "kml";

                if (dlgFile.ShowDialog(this) == DialogResult.OK)
                {
                    KmlFiles.Export(dlgFile.FileName, _Project, selection);
                }
            }
        }
        /// <summary>
        /// Hands the project straight to the text export dialog; this handler does nothing else.
        /// </summary>
        private void mnuFileExportText_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            frmTextExportDialog.Execute(this, _Project);
        }

        /// <summary>
        /// The target file is chosen before the export options, so cancelling either dialog ends
        /// the command without writing anything.
        /// </summary>
        private void mnuFileExportDXF_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            string fileName;
            using (SaveFileDialog saveDlg = new SaveFileDialog())
            {
                saveDlg.Title = StrResources.stDXFExportCaption;
                saveDlg.DefaultExt = "DXF";
                saveDlg.Filter = Utils.Utilities.BuildFilter(StrResources.stDXFExportDXFFiles, "*.dxf");
                saveDlg.FilterIndex = 0;
                if (saveDlg.ShowDialog() == DialogResult.Cancel)
                    return;
                fileName = saveDlg.FileName;
            }

            ItemSelection selection;
            SPDxfWriter.DxfExportFormat format;
            SPDxfWriter.SurfaceExportMode mode;
            if (frmDXFExportOptions.Execute(this, out selection, out format, out mode))
            {
                // Entities matching the chosen selection are gathered into a list. The first
                // NorthPointClass in the project, or null when there is none, goes to the writer.
                // The writer reports how many entities it wrote, and that count goes into the
                // result message.
                SPDxfWriter.WriteDXF(fileName, _Project.EntitiesOfType(selection).ToList(), format, mode, out int entityCount, _Project.Entities().OfType<NorthPointClass>().FirstOrDefault());
                _Project.RefreshViews();
                DevExpress.XtraEditors.XtraMessageBox.Show(this, string.Format(StrResources.stDXFExportResult, fileName, entityCount.ToString()));
            }
        }

        private void mnuFileExportStrataPositions_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_Project == null)
                return;
            frmExportStrataIntercepts.Execute(this, _Project);
        }

        private void mnuFileExportStrataDepths_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_Project == null)
                return;
            frmExportStrataDepths.Execute(this, _Project);
        }

        /// <summary>
        /// Writes the timing linked list as text to a user-chosen file. The format number goes
        /// straight to WriteTimingLinkedList; the menu handlers below pass 1 for cosines and 2 for
        /// extended cosines. Both out values returned by that call are discarded.
        /// </summary>
        private void ExportLinkedList(int format)
        {
            string fileName;
            using (SaveFileDialog saveDlg = new SaveFileDialog())
            {
                saveDlg.DefaultExt = "TXT";
                saveDlg.Filter = Utils.Utilities.BuildFilterAllFiles(StrResources.stExportTextFiles, "*.csv", "*.txt");
                saveDlg.CheckFileExists = false;
                saveDlg.CheckPathExists = true;
                saveDlg.OverwritePrompt = true;
                saveDlg.Title = StrResources.stSaveTextFile;
                if (saveDlg.ShowDialog() != DialogResult.OK)
                    return;

                fileName = saveDlg.FileName;
            }

            try
            {
                //Generate the export text
                string uploadText = _Project.WriteTimingLinkedList(out var _, out var _, true, format, true);

                //Write text to output file, overwrite any existing content
                File.WriteAllText(fileName, uploadText);
                // The success message has two lines: the export text, then the unit system in use,
                // taken from UnitsMgr.IsMetric. The status bar then shows the same export text.
                DevExpress.XtraEditors.XtraMessageBox.Show(this, string.Join(Environment.NewLine,
                    StrResources.stAfterLinkedExport,
                        UnitsMgr.IsMetric ? StrResources.stUnitsUsedMetric : StrResources.stUnitsUsedImperial));
                SetStatus(StrResources.stAfterLinkedExport);
            }
            catch (Exception ex)
            {
                // Any exception from building the text or writing the file is reported to the user
                // with its message. Nothing is logged.
                DevExpress.XtraEditors.XtraMessageBox.Show(this, string.Join(Environment.NewLine,
                    StrResources.stAnErrorHasOccured, ex.Message));
            }
        }

        private void mnuFileExportFiringDataCosines_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ExportLinkedList(1);
        }

        private void mnuFileExportFiringExtendedCosines_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ExportLinkedList(2);
        }

        /// <summary>
        /// Exports the quantities list as CSV. The project fills a quantities object, and that
        /// object writes itself to a new file stream.
        /// </summary>
        private void mnuFileExportQuantities_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            string fileName;
            using (SaveFileDialog saveDlg = new SaveFileDialog())
            {
                saveDlg.DefaultExt = "CSV";
                saveDlg.Filter = Utils.Utilities.BuildFilterAllFiles(StrResources.stExportTextFiles, "*.csv");
                saveDlg.CheckFileExists = false;
                saveDlg.CheckPathExists = true;
                saveDlg.OverwritePrompt = true;
                saveDlg.Title = StrResources.stExportQuantitiesFile;
                if (saveDlg.ShowDialog() != DialogResult.OK)
                    return;

                fileName = saveDlg.FileName;
            }

            try
            {
                _Project.ExportQuantitiesList(out var quantities);
                // FileMode.Create truncates a file that already exists. The save dialog has
                // already asked the user to confirm the overwrite.
                using (FileStream exportFile = new FileStream(fileName, FileMode.Create))
                {
                    quantities.WriteTo(exportFile);
                    exportFile.Close();
                }
                // The status bar reuses the linked-list export text.
                SetStatus(StrResources.stAfterLinkedExport);
            }
            catch (Exception)
            {
                // The exception detail is dropped here; the user sees only the generic
                // cannot-create-file message.
                DevExpress.XtraEditors.XtraMessageBox.Show(this, StrResources.stUnableToCreateExportFile);
            }
        }

        /// <summary>
        /// Follows the same steps as the quantities export, but the content comes from
        /// WriteDeckTable.
        /// </summary>
        private void mnuFileExportDeckTable_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            string fileName;
            using (SaveFileDialog saveDlg = new SaveFileDialog())
            {
                saveDlg.DefaultExt = "CSV";
                saveDlg.Filter = Utils.Utilities.BuildFilterAllFiles(StrResources.stExportTextFiles, "*.csv");
                saveDlg.CheckFileExists = false;
                saveDlg.CheckPathExists = true;
                saveDlg.OverwritePrompt = true;
                saveDlg.Title = StrResources.stExportDeckTableFile;
                if (saveDlg.ShowDialog() != DialogResult.OK)
                    return;

                fileName = saveDlg.FileName;
            }

            try
            {
                _Project.WriteDeckTable(out var quantities);
                using (FileStream exportFile = new FileStream(fileName, FileMode.Create))
                {
                    quantities.WriteTo(exportFile);
                    exportFile.Close();
                }
                SetStatus(StrResources.stAfterLinkedExport);
            }
            catch (Exception)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(this, StrResources.stUnableToCreateExportFile);
            }
        }

        private void mnuFileExportSurpac_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_Project == null)
                return;
            frmExportSurpacDlg.Execute(this, _Project);
        }

        /// <summary>
        /// Runs each time the Export menu opens, so the profile-log item reflects the current
        /// project. A hole whose SPGammaLog is null counts as having zero entries. Holes that are
        /// not SPHole are ignored.
        /// </summary>
        private void mnuFileExport_Popup(object sender, EventArgs e)
        {
            // Only allow exporting profile logs if any hole in the project has profile logs
            mnuFileExportProfileLogs.Enabled = _Project != null &&
                                               _Project.Holes().OfType<SPHole>().Any(x => (x.SPGammaLog?.Count ?? 0) > 0);
        }

        private void mnuFileExportProfileLogs_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_Project == null)
                return;
            // The dialog is shown modeless and owned by this form, so the handler returns while
            // the dialog stays open.
            var frm = new frmExportProfileLogsDlg(_Project);
            frm.Show(this);
        }
        private void mnuFileImportImageOverlay_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            frmAddImageClassDlg.Execute(this, _Project);
        }

        private void mnuFileImportGeoTif_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            frmAddGeoTiffDlg.Execute(this, _Project);
        }

        private void mnuFileImportText_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            frmTextImportDialog.Execute(this, _Project);
        }

        private void mnuFileImportDXF_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            using (OpenFileDialog openDlg = new OpenFileDialog())
            {
                openDlg.Title = StrResources.stDXFImportCaption;
                openDlg.DefaultExt = "DXF";
                openDlg.Filter = Utils.Utilities.BuildFilter(StrResources.stDXFExportDXFFiles, "*.dxf");
                openDlg.FilterIndex = 0;
                if (openDlg.ShowDialog() != DialogResult.OK)
                    return;
                ImportDXF(openDlg.FileName);
            }
        }
        /// <summary>
        /// Thins imported DXF points by distance. While no point has been kept, the incoming point
        /// is kept and remembered. After that, a point is kept only if its distance from the last
        /// kept point is at least `_DxfImportMinDist`. Example with a spacing of 0.5 and points at
        /// 0, 0.3, 0.6 and 0.7 along a line: 0 is kept; 0.3 is dropped (0.3 &lt; 0.5); 0.6 is kept
        /// (0.6 from 0); 0.7 is dropped (0.1 from 0.6).
        /// </summary>
        private bool ImportDxfPointFilter(T3DVector p)
        {
            if (_DxfImportLastPoint == null)
            {
                _DxfImportLastPoint = p;
                return true;
            }

            // A dropped point does not update `_DxfImportLastPoint`, so spacing is always measured
            // from the last kept point rather than from the previous point.
            if (p.MagnOfDifference(_DxfImportLastPoint) < _DxfImportMinDist)
                return false;
            _DxfImportLastPoint = p;
            return true;
        }

        /// <summary>
        /// Imports a DXF file into the project using options the user picks, then reports how many
        /// entities were read, imported and warned about, and offers a zoom.
        /// </summary>
        private void ImportDXF(string fileName)
        {
            int countWarnings = 0;
            int importedEntityCount = 0;
            int entityCount;
            int readEntityCount = 0;
            string log;

            // Count the entities before the import; an empty project is zoomed to all afterwards
            entityCount = _Project.GetCount();

            // The finally block restores the cursor on every exit from the try block, including
            // the early return when the options dialog is cancelled.
            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            try
            {
                _Project.SelectNone();
                // Returning here also skips everything after the finally block, so a cancelled
                // import neither refreshes the views nor shows a result message.
                if (!frmDXFImportOptions.Execute(this, out var layersOnly, out var minDist, out var use3d, out var showLog))
                    return;
                // Stored in a field because ImportDxfPointFilter reads it during the read, when
                // the reader calls the filter.
                _DxfImportMinDist = minDist;

                if (layersOnly)
                {
                    SPDxfReader.ReadDXF(fileName, _Project, use3d, showLog,
                        (_DxfImportMinDist == 0) ? null : new SPDxfReader.DxfPointFilter(ImportDxfPointFilter), out importedEntityCount,
                        out readEntityCount, out countWarnings);
                }
                else // layers and colours
                {
                    SPnetDxfReader.ReadDXF(fileName, _Project, use3d, showLog,
                        (_DxfImportMinDist == 0) ? null : new SPDxfReader.DxfPointFilter(ImportDxfPointFilter), out importedEntityCount,
                        out readEntityCount, out countWarnings, out log);
                    // A non-empty log is shown as a warning before the import counts are reported.
                    if (log != "")
                        DevExpress.XtraEditors.XtraMessageBox.Show(log, StrResources.stWarning);
                }

                // After large imports (more than 1000 entities) the selection is cleared again;
                // exactly 1000 leaves it as it is.
                if (importedEntityCount > 1000)
                    _Project.SelectNone();
                // The form is marked modified only when at least one entity was actually imported.
                if (importedEntityCount > 0)
                    SetModified();
            }
            catch (Exception ex)
            {
                // The full exception text goes to the log file, while the user sees only its
                // message. Execution then carries on to the refresh and the result dialog, which
                // shows whatever counts the import had reached.
                Adapa.Utils.IO.LogFile.Add(Adapa.Utils.IO.LogLevel.Error, "Error reading DXF " + ex.ToString());
                DevExpress.XtraEditors.XtraMessageBox.Show(this,
                    string.Join(Environment.NewLine, StrResources.stErrorReadDXF, ex.Message),
                    StrResources.stError);
            }
            finally
            {
                Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
            _Project.RefreshViews();

            // If before the import we had 0 entities in the project then we should default to a ZoomAll after import
            // For any other case we should post a dialog giving the option to zoom all or keep the current perspective
            if (entityCount == 0)
            {
                // When the project was empty before the import, the result is shown as a plain
                // message and the view always zooms to everything.
                DevExpress.XtraEditors.XtraMessageBox.Show(this, string.Format(StrResources.stDXFImportResult, Path.GetFileName(fileName), readEntityCount.ToString(), importedEntityCount.ToString(), countWarnings.ToString()));
                glControl1.ZoomAll();
                return;
            }
            else
            {
                // For a project that already had entities, the user chooses: Zoom All returns 1
                // and Keep View returns 2. Only 1 changes the view.
                if (MessageBoxEnh.Show(this,
                    string.Format(StrResources.stDXFImportResult, Path.GetFileName(fileName), readEntityCount.ToString(),
                    importedEntityCount.ToString(), countWarnings.ToString()), StrResources.stDXFImportCaption, null, MessageBoxIcon.Exclamation, new MessageBoxEnhButton(StrResources.stZoomAll, 1, ""), new MessageBoxEnhButton(StrResources.stKeepView, 2, "", true)) == 1)
                    glControl1.ZoomAll();
            }
        }

        /// <summary>
        /// Creates holes from hole-track lines in a DXF file. The file is first read into a
        /// temporary SmallEntityOwner rather than into the project, so only the qualifying lines
        /// produce anything in the project.
        /// </summary>
        private void mnuFileImportDxfHoleTracks_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            string fileName;
            using (OpenFileDialog openDlg = new OpenFileDialog())
            {
                openDlg.Title = StrResources.stDXFImportCaption;
                openDlg.DefaultExt = "DXF";
                openDlg.Filter = Utils.Utilities.BuildFilter(StrResources.stDXFExportDXFFiles, "*.dxf");
                openDlg.FilterIndex = 0;
                if (openDlg.ShowDialog() != DialogResult.OK)
                    return;
                fileName = openDlg.FileName;
            }

            // Default hole properties are gathered before the file is read; cancelling that dialog
            // ends the command.
            if (!frmDefaultHoleProps.Execute(this, out var defaultHoleProps, false))
                return;

            var entityCount = _Project.GetCount();
            var tempOwner = new SmallEntityOwner();

            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            try
            {
                // A read failure is logged and reported, and the command returns before any undo
                // transaction is opened, so the project is unchanged.
                SPDxfReader.ReadDXF(fileName, tempOwner, out _, out _, out var _);
            }
            catch (Exception ex)
            {
                Adapa.Utils.IO.LogFile.Add(Adapa.Utils.IO.LogLevel.Error, "Error reading DXF " + ex.ToString());
                DevExpress.XtraEditors.XtraMessageBox.Show(this, StrResources.stErrorReadDXF);
                return;
            }
            finally
            {
                Cursor.Current = System.Windows.Forms.Cursors.Default;
            }

            var holesCreated = 0;

            // All holes from one file are added inside a single undo transaction, so one undo
            // removes them all.
            _Project.UndoManager.BeginTransaction(StrResources.stImportDxfHoles);
            foreach (var item in tempOwner.Entities())
            {
                // Only polylines of the hole-track type with exactly two coordinates become holes;
                // every other entity read from the file is ignored.
                if (item is PolylineClass holeTrack && holeTrack.PolylineType == PolylineClassType.pctHoleTrack && holeTrack.CoordsList.Count == 2)
                {
                    var startP = holeTrack.CoordsList[0];
                    var endP = holeTrack.CoordsList[1];
                    // The higher point becomes the start of the hole. Example: start Z 100 and end
                    // Z 120 are swapped, so the hole runs from Z 120 down to Z 100. Equal Z values
                    // also swap the two points.
                    if (startP.Z <= endP.Z)
                    {
                        var tempP = startP;
                        startP = endP;
                        endP = tempP;
                    }

                    // Each hole gets a new Guid.
                    var h = SPHole.AddHole(_Project, startP, endP, defaultHoleProps, Guid.NewGuid());

                    // The loading template from the default properties is applied after the hole
                    // exists, because it is given the new hole as its target.
                    h.Loading.AssignTemplate(defaultHoleProps.Loading, h);
                    // This allows the intially created deck positions to be merged into existing deck boundaries
                    h.MakeSnapshot(HoleUpdateSource.usDXF, null, null, "DXF");
                    holesCreated++;
                }
            }

            // If no holes have been added, don't commit the undo transaction
            if (holesCreated == 0)
            {
                _Project.UndoManager.AbortTransaction();
                return;
            }

            _Project.UndoManager.CommitTransaction(); 

            // Zooms to everything only when the project had no entities before the import.
            if (entityCount == 0)
                glControl1.ZoomAll();

            _Project.IsDirty = true;
            _Project.RefreshViews();
            SetModified();
            UpdateEnableState();
        }
        /// <summary>
        /// Imports CBlast CSV data. The file is picked first, and the import dialog then works on
        /// that file against the project.
        /// </summary>
        private void mnuFileImportCBlast_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_Project == null)
                return;
            using (OpenFileDialog dlgFile = new OpenFileDialog())
            {
                dlgFile.DefaultExt = "CSV";
                dlgFile.Filter = Utils.Utilities.BuildFilterAllFiles(StrResources.stCBlastFiles, "*.CSV");
                dlgFile.FileName = "";
                if (dlgFile.ShowDialog(this) != DialogResult.OK)
                    return;
                if (frmImportCBlast.Execute(this, dlgFile.FileName, _Project))
                {
                    // After a successful import, timing data is invalidated before the views are
                    // redrawn.
                    _Project.Invalidate(SPInvalidationSet.INVLD_TIMING);
                    _Project.RefreshViews();
                    SetModified();
                    UpdateEnableState();
                }
            }
        }

        /// <summary>
        /// Opens the full Surpac import dialog. When the dialog succeeds and asks for a refresh,
        /// the view zooms to everything and repaints. SetModified runs whatever the dialog returns.
        /// </summary>
        private void mnuFileImportSurpacFull_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_Project == null)
                return;
            if (frmSurpacImportDialog.Execute(this, _Project, out var forceRefresh))
            {
                if (forceRefresh)
                {
                    glControl1.ZoomAll();
                    glControl1.Invalidate();
                }
            }
            SetModified();
        }

        private void mnuFileImportSurpacDtm_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ImportSurpacDTM();
        }

        private void mnuFileImportLasFiles_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_Project == null)
                return;
            frmImportLasFiles.Execute(this, _Project);
        }

        private void mnuFileImportIredesPlanFile_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_Project == null)
                return;
            frmImportIredesPlan.Execute(this, _Project);
            // Undo state is updated after the dialog closes, whatever its outcome.
            UndoStateChanged();
        }

        private void mnuFileImportIredesQuality_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_Project == null)
                return;
            frmImportIredesQuality.Execute(this, _Project);
            UndoStateChanged();
        }

        private void mnuFileImportIredesMwd_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_Project == null)
                return;
            frmImportMWDData.Execute(this, _Project);
        }

        private void mnuFileImportIredesSandvik_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_Project == null)
                return;
            frmImportIredesMWDDataDlg.Execute(this, _Project);
        }

        private void mnuFileImportMwdSingleFile_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_Project == null)
                return;
            frmTextImportDialog.ExecuteMeasureWhileDrilling(this, _Project);
        }

        /// <summary>
        /// Reads a DeviShot Surpac STR file. The file dialog opens in `_LastFilePath`, and that
        /// path is updated only when a file is chosen.
        /// </summary>
        private void mnuFileImportDeviShotBoretrakStrFile_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_Project == null)
                return;
            var fileName = "";
            using (OpenFileDialog dlgFile = new OpenFileDialog())
            {
                dlgFile.Filter = Utils.Utilities.BuildFilter(StrResources.stDeviShotSurpacFiles, "*.str");
                dlgFile.InitialDirectory = _LastFilePath;
                if (dlgFile.ShowDialog(this) == DialogResult.OK)
                {
                    fileName = dlgFile.FileName;
                    _LastFilePath = Path.GetDirectoryName(dlgFile.FileName);
                }
                else
                    return;
            }

            // When parsing fails, the reader's error text is shown and nothing is added to the
            // project.
            if (!SPSurpacFiles.ImportDeviShotFile(fileName, out var gyroList, out var errorMessage))
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(errorMessage);
                return;
            }
            _Project.ImportDeviShotSurpacBoretrakStrings(gyroList);
            UndoStateChanged();
        }

        private void mnuFileImportDeviShotBoretrakCsvFile_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_Project == null)
                return;
            // The same import dialog serves both DeviShot and DeviGyro CSV files; the string
            // argument selects which one.
            frmImportDeviGyroFiles.Execute(this, _Project, "DeviShot");
            UndoStateChanged();
        }

        private void mnuFileImportDeviGyroBoretrakCsvFile_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_Project == null)
                return;
            frmImportDeviGyroFiles.Execute(this, _Project, "DeviGyro");
            UndoStateChanged();
        }

        private void mnuFileImportBoretrakCarlsonDRL_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (_Project == null)
                return;
            Galmevo.SPCommon.Imports.Carlson.frmImportCarlsonFiles.Execute(this, _Project);
            UndoStateChanged();
        }

        private void mnuFileImportRhinoData_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // When the Rhino import dialog reports success, the views are refreshed and the
            // modified and undo states are updated.
            if (frmImportRhinoData.Execute(this, _Project))
            {
                _Project.RefreshViews();
                SetModified();
                UndoStateChanged();
            }
        }

        /// <summary>
        /// Imports Rhino data from a known file name. The file is parsed first as a check: a null
        /// result shows the data error message, and the import dialog is not opened.
        /// </summary>
        private void ImportRhinoData(string filename)
        {
            var rd = Galmevo.SPCommon.Imports.Rhino.RhinoData.FromFile(filename);
            if (rd is null)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(StrResources.stRhinoFileDataError);
                return;
            }
            if (frmImportRhinoData.Execute(this, _Project, filename))
            {
                _Project.RefreshViews();
                SetModified();
                UndoStateChanged();
            }
        }

        /// <summary>
        /// Imports a Surpac DTM file. The last folder used is stored in user data under
        /// "SurpacImport/LastFolder", which ImportSurpacStr shares, so both imports open in the
        /// same folder.
        /// </summary>
        private void ImportSurpacDTM()
        {
            string fileName;
            using (OpenFileDialog dlgFile = new OpenFileDialog())
            {
                dlgFile.DefaultExt = "dtm";
                dlgFile.Filter = Utils.Utilities.BuildFilterAllFiles(StrResources.stStrFiles, "*.dtm");
                dlgFile.InitialDirectory = Adapa.WinForms.AppUtils.UserData.asString("SurpacImport/LastFolder", "");
                dlgFile.FilterIndex = 0;
                if (dlgFile.ShowDialog(this) != DialogResult.OK)
                    return;
                Adapa.WinForms.AppUtils.UserData.SetValue("SurpacImport/LastFolder", Path.GetDirectoryName(dlgFile.FileName));
                fileName = dlgFile.FileName;
            }
            var surpacImporter = new SPSurpacFiles();
            // On success the view zooms to everything, the project is marked dirty and modified,
            // and the views and undo state are refreshed. On failure the importer's error text is
            // shown in an error box.
            if (surpacImporter.ImportDTMFile(fileName, _Project, out var errorMsg))
            {
                glControl1.ZoomAll();
                _Project.IsDirty = true;
                _Project.SetModified();
                _Project.RefreshViews();
                UndoStateChanged();
            }
            else
                DevExpress.XtraEditors.XtraMessageBox.Show(errorMsg, StrResources.stError, MessageBoxButtons.OK, MessageBoxIcon.Error);

            // Runs after both success and failure, but not when the file dialog is cancelled.
            ProcessIsolatedData();
            UpdateEnableState();
        }

        /// <summary>
        /// Imports a Surpac STR file with the same steps as ImportSurpacDTM, except that it calls
        /// ImportFile and shows failures in a plain message box.
        /// </summary>
        private void ImportSurpacStr()
        {
            string fileName;
            using (OpenFileDialog dlgFile = new OpenFileDialog())
            {
                dlgFile.DefaultExt = "str";
                dlgFile.Filter = Utils.Utilities.BuildFilterAllFiles(StrResources.stStrFiles, "*.str");
                dlgFile.InitialDirectory = Adapa.WinForms.AppUtils.UserData.asString("SurpacImport/LastFolder", "");
                dlgFile.FilterIndex = 0;
                if (dlgFile.ShowDialog(this) != DialogResult.OK)
                    return;
                Adapa.WinForms.AppUtils.UserData.SetValue("SurpacImport/LastFolder", Path.GetDirectoryName(dlgFile.FileName));
                fileName = dlgFile.FileName;
            }
            var surpacImporter = new SPSurpacFiles();
            if (surpacImporter.ImportFile(fileName, _Project, out var errorMsg))
            {
                glControl1.ZoomAll();
                _Project.IsDirty = true;
                _Project.SetModified();
                _Project.RefreshViews();
                UndoStateChanged();
            }
            else
                DevExpress.XtraEditors.XtraMessageBox.Show(errorMsg);

            // As in the DTM import, this runs after any attempted import, whether or not it
            // succeeded.
            ProcessIsolatedData();
            UpdateEnableState();
        }
    }
}
