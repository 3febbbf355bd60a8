/*
 * Handles the main form's menu and keyboard commands for blast-plan hole tools, hole and deck
 * history exports, survey and surface geometry, rows, environmental predictions and view
 * orientation. Most handlers pass straight through to the shared _Project object or the glControl1
 * view, sometimes after a dialog that gathers options first. The form-level state they share is
 * _Project, glControl1, _FileName and the single reusable _HoleTableViewWindow. Handlers that
 * change the plan's file or orientation then update the caption and the modified and enable
 * states. The environmental handlers first require a saved file and then set the project's horizon
 * scope before opening their calculation form. Two private helpers at the end build test output
 * and a test surface from code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Adapa.WinForms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Galmevo.EVLibrary;
using Galmevo.Protection;
using Galmevo.ShotPlus.Properties;
using Galmevo.SPCommon;
using Galmevo.SPCommon.Forms;
using Galmevo.Utils;

namespace Galmevo.ShotPlus
{
    public partial class SPMainForm : XtraForm, ISynchronizeInvoke, INotifyObserver, IProgressStatusControl, global::Galmevo.SPCommon.Classes.IHasToolManager
    {
        private void mnuBlastiqMoveHoles_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The licence check runs before the selection test, so a revoked licence is checked
            // even when nothing is selected.
            CheckLicenceNotRevoked();
            // Ensure there are holes to move
            if (!_Project.Selected().OfType<SPHole>().Any())
            {
                XtraMessageBox.Show(this, StrResources.stBlastIQMoveHolesNothingSelected, StrResources.stWarning);
                return;
            }

            frmMoveHolesBetweenPlansWizard2.Execute(this, _Project);
            // After the wizard closes, the form's own filename is refreshed from the project's
            // data file manager, and the caption, modified flag and menu enable state are rebuilt
            // in that order.
            _FileName = _Project.DataFileMgr.Filename;
            SetFormCaption();
            SetModified();
            UpdateEnableState();
        }

        private void mnuBlastIQExportHoleHistories_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Hole histories are keyed by the Cosmos site and plan, so a missing settings object
            // or an empty GUID for either ID stops the command before any import or file prompt.
            if (_Project?.BlastHeader?.CosmosSettings == null ||
                _Project.BlastHeader.CosmosSettings.SiteID == Guid.Empty ||
                _Project.BlastHeader.CosmosSettings.PlanID == Guid.Empty)
            {
                XtraMessageBox.Show(StrResources.stCosmosHoleMeasurementHistoryEmpty);
                return;
            }

            // Loads the hole measurement histories into the project through the import form; a
            // false result only raises a message box here.
            if (!frmImportHoleHistories.Execute(this, this._Project))
            {
                XtraMessageBox.Show(StrResources.stCosmosHoleMeasurementException);
            }

            using var saveFileDialog = new SaveFileDialog
            {
                Filter = Utilities.BuildFilter(StrResources.stCsvFiles, "*.csv"),
                DefaultExt = "csv"
            };

            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                // The export writes CSV to the path chosen in the save dialog; cancelling the
                // dialog writes nothing.
                _Project.ExportHoleHistories(saveFileDialog.FileName);
            }
        }

        private void mnuBlastIQExportDeckHistories_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Same Cosmos site and plan guard as the hole-history export, applied here to deck
            // histories.
            if (_Project?.BlastHeader?.CosmosSettings == null ||
                _Project.BlastHeader.CosmosSettings.SiteID == Guid.Empty ||
                _Project.BlastHeader.CosmosSettings.PlanID == Guid.Empty)
            {
                XtraMessageBox.Show(StrResources.stCosmosHoleMeasurementHistoryEmpty);
                return;
            }

            // Deck histories are imported through their own form before export; a false result
            // shows the same exception message used for holes.
            if (!frmImportDeckHistories.Execute(this, this._Project))
            {
                XtraMessageBox.Show(StrResources.stCosmosHoleMeasurementException);
            }

            using var saveFileDialog = new SaveFileDialog
            {
                Filter = Utilities.BuildFilter(StrResources.stCsvFiles, "*.csv"),
                DefaultExt = "csv"
            };

            if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                _Project.ExportDeckHistories(saveFileDialog.FileName);
            }
        }

        private async void mnuBlastIQImportFiredHolePositions_ItemClick(object sender, ItemClickEventArgs e)
        {
            CheckLicenceNotRevoked();
            // The import form runs asynchronously and the handler awaits the continuation, not the
            // import task itself. Because the continuation reads t.Exception first, a faulted
            // import is observed there, so the awaited task completes without rethrowing into this
            // async void handler.
            await frmImportHolePositions2.ExecuteAsync(this, _Project).ContinueWith(
                t =>
                {
                    if (t.Exception == null)
                    {
                        // The view zooms to fit all entities only when the import completed
                        // without an exception and returned true.
                        if (t.Result)
                        {
                            // The continuation runs on the UI thread because ContinueWith
                            // is given the UI synchronization context scheduler.
                            glControl1.ZoomAll();
                        }
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void mnuToolsSurveyStations_ItemClick(object sender, ItemClickEventArgs e)
        {
            frmSurveyStationsManager.Execute(this, _Project);
        }

        private void mnuTextBigger_ItemClick(object sender, ItemClickEventArgs e)
        {
            glControl1.IncreaseFontSize();
        }
        /// <summary>
        /// Ctrl with a top-row digit 1 to 5 selects the matching stored view index in the 3D
        /// control. Digits without Ctrl, numeric keypad keys and every other key fall through with
        /// no effect.
        /// </summary>
        private void frmMainForm_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.D1:
                    if (e.Control)
                    {
                        glControl1.SetViewByIndex(1);
                    }
                    break;
                case Keys.D2:
                    if (e.Control)
                    {
                        glControl1.SetViewByIndex(2);
                    }
                    break;
                case Keys.D3:
                    if (e.Control)
                    {
                        glControl1.SetViewByIndex(3);
                    }
                    break;
                case Keys.D4:
                    if (e.Control)
                    {
                        glControl1.SetViewByIndex(4);
                    }
                    break;
                case Keys.D5:
                    if (e.Control)
                    {
                        glControl1.SetViewByIndex(5);
                    }
                    break;
            }
        }

        #region Table View
        /// <summary>
        /// Keeps one hole table window per form. The first call creates it, attaches it to the
        /// project as a view and registers it with the floating window manager; later calls reuse
        /// the same instance.
        /// </summary>
        private void mnuTableView_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_HoleTableViewWindow == null)
            {
                // With no project loaded and no existing window, the command does nothing.
                if (_Project != null)
                {
                    // DipView is forced false both on creation and on reuse, so this command
                    // always shows the table in its non-dip mode even if the same window was last
                    // shown in dip mode.
                    _HoleTableViewWindow = new frmHoleTableView
                    {
                        Owner = this,
                        DipView = false
                    };
                    _Project.AttachView(_HoleTableViewWindow);
                    _HoleTableViewWindow.Show(this);
                    // Read-only mode is applied only at creation, from the project's Readonly flag
                    // at that moment.
                    if (_Project.Readonly)
                    {
                        _HoleTableViewWindow.SetReadOnlyMode();
                    }

                    // A selection-changed notification is sent after the window is shown, on both
                    // the create and the reuse path, so the table is refreshed against the current
                    // selection.
                    NotificationMgr.SendNotification(new NotificationSelectionChanged());
                    FloatingWindowManager.AddWindow(_HoleTableViewWindow);
                }
            }
            else
            {
                _HoleTableViewWindow.DipView = false;
                if (!_HoleTableViewWindow.Visible)
                {
                    _HoleTableViewWindow.Show(this);
                }

                NotificationMgr.SendNotification(new NotificationSelectionChanged());
            }
        }
        #endregion

        private void mnuToolsSurveyCentreGravityPolygons_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The dialog returns whether to process all polygons or only the selected ones;
            // cancelling adds nothing.
            if (frmAllOrSelectedDlg.Execute(this, out var doAll, StrResources.stAllOrSelectedPolygons, StrResources.stPolygons, false))
            {
                _Project.AddCentreOfGravity(doAll);
            }
        }
        private void mnuToolsSurveyClipPolylineInsidePolygon_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The clip uses the view's current transform, so the result depends on how the scene
            // is oriented on screen when the command runs.
            _Project.ClipPolylinesToPolygon(glControl1.GetTransform());
        }
        private void mnuToolsSurfaceCreateSurface_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The plain surface uses an unconstrained Delaunay build, while the breakline command
            // uses the constrained build; both pass true.
            _Project.BuildSimpleDelaunay(true);
        }
        private void mnuToolsSurfaceCreateBreaklines_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Project.BuildConstrainedDelaunay(true);
        }
        private void mnuToolsSurfaceCreatePointSet_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Project.BuildPointCloud();
        }
        private void mnuToolsConvertCreateContours_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Project.CreateContours();
        }
        private void mnuToolsSurfaceCreateSegmentPoints_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Project.CreateSegmentPoints();
        }
        private void mnuToolsSurfacesExpandSurface_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Project.ExpandSurface();
        }
        private void mnuToolsConvertExpandSurface_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Project.ExpandSurfaceToPolygon();
        }
        private void mnuToolsConvertSimplifySurface_ItemClick(object sender, ItemClickEventArgs e)
        {
            // This and the smoothing variant below call the same method and differ only in the
            // second argument, false here and true there.
            _Project.SimplifySurface(true, false);
        }
        private void mnuToolsSurfaceSimplifyWithSmoothing_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Project.SimplifySurface(true, true);
        }
        private void mnuToolsSurfaceDecimateSurface_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Project.DecimateSurface();
        }
        private void mnuToolsSurfaceMoveOntoSurface_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Project.DrapeObjectOnSurface();
        }
        private void mnuToolsSurfaceClipSurfaceToPolygon_ItemClick(object sender, ItemClickEventArgs e)
        {
            ILayer newLayer;
            // The dialog picks the layer that will receive the generated surface and whether to
            // use the current layer; cancelling leaves the project unchanged.
            if (!frmGeneratedEntitiesDlg.Execute(this, _Project.LayerManager, out newLayer, out bool currentLayer))
            {
                return;
            }

            // The first argument is fixed at false, and the layer choice from the dialog is passed
            // through unchanged.
            _Project.CreateNewSurfaceInsidePolygon(false, newLayer, currentLayer);
        }
        private void mnuToolsSurfaceMinimum_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Project.FindSurfaceMinimum();
        }
        private void mnuToolsSurfaceMaximum_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Project.FindSurfaceMaximum();
        }
        private void mnuToolsConvertCreateIntersectionLineAndSurface_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Project.CreateLineSurfaceIntercept();
        }
        private void mnuToolsSurfaceIntersectionGradePegSurface_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Project.FindIntersectionGradePegWithSurface();
        }
        private void mnuToolsSurfaceIntersectionTwoSurfaces_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Project.FindInterceptMultipleSurfaces();
        }

        /// <summary>
        /// Two intersection commands exist: the one above handles multiple surfaces, and this one
        /// passes true to the two-surface variant.
        /// </summary>
        private void mnuToolsCreateIntersectionTwoSurfaces2_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Project.FindInterceptTwoSurfaces(true);
        }
        private void mnuToolsSurfaceBenchLayoutPolyline_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Project.CreateSurfaceBenchLayoutPolyline();
        }
        private void mnuToolsProjectLineToSurface_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Project.ProjectPolylineToSurface();
        }

        #region Calculations
        #region Vibration
        /// <summary>
        /// Vibration, airblast prediction and the two map commands share one preamble. An unsaved
        /// project (empty FileName) prompts a save; cancelling Save As ends the command.
        /// </summary>
        private void mnuCalculationsEnvironmentalVibrationPrediction_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project.FileName == "")
            {
                XtraMessageBox.Show(this, StrResources.stYouMustSave);
                if (!DoFileSaveAs())
                {
                    return;
                }
            }

            // Checked again after the save prompt, so the command still stops if Save As reported
            // success but the project still has no filename.
            if (_Project.FileName == "")
            {
                return;
            }

            // With strata blasting enabled and a non-zero active horizon, the calculation is
            // limited to that horizon and the user is warned. Otherwise LinkListHorizon is reset
            // to 0, so a value left by an earlier run does not carry over.
            if (SPFeatures.StrataBlasting && _Project.ActiveHorizon != 0)
            {
                _Project.LinkListHorizon = _Project.ActiveHorizon;
                XtraMessageBox.Show(this, StrResources.stVibSingleHorizonWarning);
            }
            else
            {
                _Project.LinkListHorizon = 0;
            }
            // A product-key check on the copy protection object decides the option flag passed to
            // the prediction form; only this vibration prediction command passes such a flag.
            CopyProtection protection = new CopyProtection();
            bool bOpt = protection.CheckProductKey("SP5XADRS");
            frmLocalVibrationPrediction.Execute(this, _Project, bOpt);
        }

        /// <summary>
        /// Uses the same save and horizon preamble as the vibration prediction, but opens the map
        /// form without the product-key flag.
        /// </summary>
        private void mnuCalculationsEnvironmentalVibrationMap_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project.FileName == "")
            {
                XtraMessageBox.Show(this, StrResources.stYouMustSave);
                if (!DoFileSaveAs())
                {
                    return;
                }
            }

            if (_Project.FileName == "")
            {
                return;
            }

            if (SPFeatures.StrataBlasting && _Project.ActiveHorizon != 0)
            {
                _Project.LinkListHorizon = _Project.ActiveHorizon;
                XtraMessageBox.Show(this, StrResources.stVibSingleHorizonWarning);
            }
            else
            {
                _Project.LinkListHorizon = 0;
            }
            frmLocalVibrationMap.Execute(this, _Project);
        }
        #endregion

        #region Airblast
        /// <summary>
        /// Airblast prediction repeats the vibration preamble: a saved file is required and the
        /// horizon scope is set before the form opens.
        /// </summary>
        private void mnuCalculationsEnvironmentalAirblastPrediction_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project.FileName == "")
            {
                XtraMessageBox.Show(this, StrResources.stYouMustSave);
                if (!DoFileSaveAs())
                {
                    return;
                }
            }

            if (_Project.FileName == "")
            {
                return;
            }
            if (SPFeatures.StrataBlasting && _Project.ActiveHorizon != 0)
            {
                _Project.LinkListHorizon = _Project.ActiveHorizon;
                XtraMessageBox.Show(this, StrResources.stVibSingleHorizonWarning);
            }
            else
            {
                _Project.LinkListHorizon = 0;
            }
            frmLocalAirblastPrediction.Execute(this, _Project);
        }

        /// <summary>
        /// Airblast map follows the same save and horizon steps before opening its form.
        /// </summary>
        private void mnuCalculationsEnvironmentalAirblastMap_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project.FileName == "")
            {
                XtraMessageBox.Show(this, StrResources.stYouMustSave);
                if (!DoFileSaveAs())
                {
                    return;
                }
            }

            if (_Project.FileName == "")
            {
                return;
            }
            if (SPFeatures.StrataBlasting && _Project.ActiveHorizon != 0)
            {
                _Project.LinkListHorizon = _Project.ActiveHorizon;
                XtraMessageBox.Show(this, StrResources.stVibSingleHorizonWarning);
            }
            else
            {
                _Project.LinkListHorizon = 0;
            }
            frmLocalAirblastMap.Execute(this, _Project);
        }
        #endregion
        #endregion

        /// <summary>
        /// The row commands are null-guarded and refresh all project views after each edit, so row
        /// changes appear at once in every attached view.
        /// </summary>
        private void mnuToolsRowsAddHolesToRow_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project != null)
            {
                _Project.AddHolesToRow();
                _Project.RefreshViews();
            }
        }

        private void mnuToolsRowsCreateRow_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project != null)
            {
                _Project.CreateRow();
                _Project.RefreshViews();
            }
        }

        private void mnuToolsRowsDetachHoles_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project != null)
            {
                _Project.DetachHolesFromRow();
                _Project.RefreshViews();
            }
        }
        private void mnuToolsGeneralExpandPolygon_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The dialog supplies the expansion factor, the number of points used for circular
            // corners and whether to produce lines; the project changes only when the dialog is
            // confirmed.
            if (frmExpandPolygonDlg.Execute(this, out var dFactor, out var iNumCirclePoints, out var bGenerateAsLines))
            {
                _Project.ExpandPolygon(dFactor, iNumCirclePoints, bGenerateAsLines);
            }
        }
        private void mnuToolsGeneralMoveCopyEntities_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The dialog returns a direction and whether copies are made instead of moving the
            // originals.
            if (frmMoveCopyEntitiesDlg.Execute(this, out var Direction, out var bDoCopies))
            {
                _Project.MoveCopyEntities(Direction, bDoCopies);
            }
        }
        private void mnuToolsGeneralBulkEdit_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The form is passed as owner for the bulk coordinate editor that the project opens.
            _Project.EditBulkCoordinates(this);
        }
        private void mnuToolsExtendLineToIntersection_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Project.ExtendLineToIntersection();
        }
        private void mnuViewSetBlastOrientation_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null)
            {
                return;
            }
            // Converts the view's up vector from a mathematical angle, measured anticlockwise from
            // +X, into a bearing measured clockwise from +Y. For example, an up vector of (0,1)
            // gives π/2 − π/2 = 0, and an up vector of (1,0) gives π/2 − 0 = π/2.
            _Project.BlastBearing = Math.PI / 2d
                                    - Math.Atan2(glControl1.Viewport.EyeUpVector.Y, glControl1.Viewport.EyeUpVector.X);
            // Both the project dirty flag and the form's modified state are set, so the new
            // bearing is treated as an unsaved change.
            _Project.IsDirty = true;
            SetModified();
        }
        /// <summary>
        /// Picks the slice direction in priority order: the stored blast bearing if enabled, else a
        /// baseline, else 0. Each branch pushes the transformer, sets the direction and redraws
        /// immediately.
        /// </summary>
        private void mnuViewBlastView_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null)
            {
                return;
            }
            if (_Project.UseBlastBearing)
            {
                glControl1.PushTransformer();
                glControl1.SetViewPlanSliceDir(_Project.BlastBearing);
                glControl1.RefreshViewImmediate();
            }
            else if (_Project.Baselines.Count > 0)
            {
                // The first selected baseline is used; with none selected the first baseline in
                // the list is used. The view looks at right angles to it, so a baseline angle of 0
                // gives a slice direction of π/2.
                var selectedBaseLine = _Project.Baselines.FirstOrDefault(x => x.Selected) ??
                                        _Project.Baselines[0];
                glControl1.PushTransformer();
                glControl1.SetViewPlanSliceDir(selectedBaseLine.HorizontalAngle + Math.PI / 2d);
                glControl1.RefreshViewImmediate();
            }
            else
            {
                glControl1.PushTransformer();
                glControl1.SetViewPlanSliceDir(0d);
                glControl1.RefreshViewImmediate();
            }
        }

        private void mnuFileImportIntercepts_ItemClick(object sender, ItemClickEventArgs e)
        {
            using var dlg = new OpenFileDialog
            {
                Title = StrResources.stStrataImportCaption,
                DefaultExt = "CSV",
                Filter = Utilities.BuildFilter(StrResources.stStrataImportFiles, "*.csv"),
                FilterIndex = 0
            };

            // Cancelling the open dialog ends the command before anything is imported.
            if (dlg.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            _Project.ImportIntercepts(
                this,
                dlg.FileName
            );

            // After the import, the user chooses whether strata surfaces are built from the
            // intercepts now; answering No leaves only the imported intercepts.
            if (XtraMessageBox.Show(StrResources.stImportInterceptsAutoCreate,
                    StrResources.stConfirmation,
                    MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                _Project.CreateStrataSurfaces();
            }
        }

        private void mnuFileExportIredes_ItemClick(object sender, ItemClickEventArgs e)
        {
            frmExportIredes.Execute(this, _Project);
        }

        /// <summary>
        /// Builds clipboard text comparing one selected polyline before and after several
        /// simplifications. Returns silently with no project or no polyline in the selection; the
        /// project entities themselves are not modified.
        /// </summary>
        private void TestPolylineSimplification()
        {
            if (_Project == null)
            {
                return;
            }

            // Find first selected Polyline
            PolylineClass SourcePolyline = null;
            foreach (var E in _Project.Selected())
            {
                if (E is PolylineClass)
                {
                    SourcePolyline = E as PolylineClass;
                }
            }

            if (SourcePolyline == null)
            {
                return;
            }

            // Create temp Polyline
            var TempPolyline =
                new EVPolyline(SourcePolyline.PolylineType == PolylineClassType.Single,
                    SourcePolyline.CoordsList);
            var OriginalPolyline = (EVPolyline)TempPolyline.Clone();

            var sb = new System.Text.StringBuilder();

            // Raw output
            sb.AppendLine(TempPolyline.CopyTextSpecial(1));
            sb.AppendLine();

            // Perpendicular Distance Simplification
            TempPolyline = new EVPolyline(SourcePolyline.PolylineType == PolylineClassType.Single,
                OriginalPolyline.CoordsList);
            // Each pass uses a perpendicular-distance tolerance of 0.1; the later passes add a
            // second argument of 5 and then 10. The number passed to CopyTextSpecial differs for
            // each block (1 to 4).
            TempPolyline.SimplifyPerpendicularDistance(0.1);
            sb.AppendLine(TempPolyline.CopyTextSpecial(2));
            sb.AppendLine();

            // Perpendicular Distance Simplification Plus Smooth
            TempPolyline = new EVPolyline(SourcePolyline.PolylineType == PolylineClassType.Single,
                OriginalPolyline.CoordsList);
            TempPolyline.SimplifyPerpendicularDistance(0.1, 5);
            sb.AppendLine(TempPolyline.CopyTextSpecial(3));
            sb.AppendLine();

            // Perpendicular Distance Simplification Plus Smooth
            TempPolyline = new EVPolyline(SourcePolyline.PolylineType == PolylineClassType.Single,
                OriginalPolyline.CoordsList);
            TempPolyline.SimplifyPerpendicularDistance(0.1, 10);
            sb.AppendLine(TempPolyline.CopyTextSpecial(4));
            sb.AppendLine();

            Clipboard.SetText(sb.ToString());
        }

        /// <summary>
        /// Adds a radius-10 lower hemisphere to the default layer as a surface of rings of points
        /// triangulated by a rotated Delaunay build. The surface is flagged ActualData false, and
        /// the views are refreshed afterwards.
        /// </summary>
        private void MakeHemisphere()
        {
            double Radius = 10;

            List<T3DVector> Points = new List<T3DVector>();
            // The lowest point, directly under the origin at z = −10, is added separately because
            // the ring loop starts above radius 0.
            Points.Add(new T3DVector(0, 0, -Radius));

            double TwoPi = Math.PI * 2;

            // Angular spacing starts at 2π/8 (45°, giving 8 points on the first ring).
            double DeltaRadians = TwoPi / 8;
            double StartRadians = 0;
            // Ring radii step by Radius/15, about 0.667 for radius 10. Because the step is
            // accumulated in floating point, whether the outermost ring at exactly 10 is reached
            // depends on rounding.
            for (double RingRadius = Radius / 15; RingRadius <= Radius; RingRadius += Radius / 15)
            {
                for (double Radians = StartRadians; Radians < TwoPi + StartRadians; Radians += DeltaRadians)
                {
                    double x = RingRadius * Math.Cos(Radians);
                    double y = RingRadius * Math.Sin(Radians);
                    // z is the negative square root of R² − x² − y², giving the lower half of the
                    // sphere. Math.Max(0, …) keeps rounding on the outer ring from producing a
                    // negative value and NaN.
                    Points.Add(new T3DVector(x, y, -Math.Sqrt(Math.Max(0, Radius * Radius - x * x - y * y))));
                }

                // The spacing halves after each ring while it exceeds π/30 (6°): 45° → 22.5° →
                // 11.25° → 5.625°. Rings therefore hold 8, 16, 32 and then 64 points from the
                // fourth ring on, keeping point density similar as circumference grows.
                if (DeltaRadians > Math.PI / 30)
                {
                    DeltaRadians /= 2;
                }

                // Each ring's start angle turns by a further 2π/20 (18°), so points on
                // neighbouring rings are staggered and do not line up radially.
                StartRadians += Math.PI * 2 / 20;
            }

            var NewDelaunay = new EVRotatedDelaunay(Points, new T3DVector(0, 0, 5), new T3DVector(0, 0, 0),
                new T3DVector(0, 1, 0), false);
            var Surface = new SPSurfaceClass(_Project.LayerManager.DefaultLayer) { Delaunay = NewDelaunay, ActualData = false };

            _Project.AddEntity(Surface);
            _Project.RefreshViews();
        }
    }
}
