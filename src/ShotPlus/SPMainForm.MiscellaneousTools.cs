/*
 * Handles the main form's menu, toolbar and button events for imports, exports, calculations, tool
 * windows, moving hole label text, and Cosmos logout and environment choice. Many handlers return
 * early when _Project is null, call into the project, then invalidate part of it through an
 * SPInvalidationSet flag and call RefreshViews so attached views redraw. Tool windows such as the
 * vibration trace and project costs windows are created on first use, stored in form fields,
 * attached to the project as views, and only re-shown on later clicks. Import and calculation
 * handlers call SetModified after their dialogs, and two snapshot helpers scale the glControl1
 * bitmap to 1000 pixels wide.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using Galmevo.EVLibrary;
using Galmevo.SPCommon;
using Galmevo.SPCommon.Classes;
using Galmevo.Utils;
using Galmevo.SPCommon.Forms;
using Galmevo.SPCommon.Vibration;
using Galmevo.SPCommon.Imports.OBJ;
using Adapa.WinForms;
using Cosmos.Authentication;
using Galmevo.EVLibrary.FileImport3D;
using Galmevo.SPCommon.Exports;

namespace Galmevo.ShotPlus
{
  public partial class SPMainForm : XtraForm, INotifyObserver, IProgressStatusControl, IHasToolManager
  {
    /// <summary>
    /// Builds four intermediate polygons between the BlastBounds polyline on the terrain layer and
    /// the BlastBounds polyline on the layer with ID 89, and adds them to the default layer. Every
    /// early return happens before BeginTransaction, so a missing layer, missing polyline or empty
    /// coordinate list never leaves a transaction open.
    /// </summary>
    private void mnuTBTestMethod_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (_Project == null)
        return;

      var terrain = _Project.LayerManager.LayerByID(SPBaseBlast.LAYER_TERRAIN) as BaseLayer;
      if (terrain == null)
        return;

      var damageLine = _Project.LayerManager.LayerByID(89) as BaseLayer;
      if (damageLine == null)
        return;

      var testPolyline = terrain.Entities.OfType<PolylineClass>().FirstOrDefault(x => x.PolylineType == PolylineClassType.BlastBounds);
      var testPolyline2 = damageLine.Entities.OfType<PolylineClass>().FirstOrDefault(x => x.PolylineType == PolylineClassType.BlastBounds);
      if (testPolyline == null || testPolyline2 == null || testPolyline.CoordsList == null || testPolyline2.CoordsList == null
          || !testPolyline.CoordsList.Any() || !testPolyline2.CoordsList.Any())
        return;

      // The transaction groups all the added polylines so that one undo removes the whole batch;
      // CommitTransaction must follow the loop.
      _Project.UndoManager.BeginTransaction("Interpolate polygons");
      // The polygon level is taken as the mean Z of its vertices. FirstOrDefault returns null when
      // a layer has no BlastBounds polyline, and that case returns above.
      var plevel1 = testPolyline.CoordsList.Average(x => x.Z);
      var plevel2 = testPolyline2.CoordsList.Average(x => x.Z);

      var polyMaker = new PolygonSliceInterpolate();
      polyMaker.AddPolygonSlice(plevel1, testPolyline.CoordsList);
      polyMaker.AddPolygonSlice(plevel2, testPolyline2.CoordsList);

      // i takes 0.2, 0.4, 0.6 and 0.8; the accumulated 0.8000000000000002 still passes the test
      // and the next value, about 1.0, fails it, so exactly four slices are made. With plevel1 =
      // 100 and plevel2 = 80 the levels are 84, 88, 92 and 96, so the first slice lies nearest the
      // second polygon.
      for (var i = 0.2; i < 0.99; i += 0.2)
      {
        var newPoly = new PolylineClass(_Project.LayerManager.DefaultLayer, polyMaker.GetInterpolatedSlice(plevel1 * i + plevel2 * (1 - i)));
        _Project.AddEntity(newPoly);
        // Each new polyline is registered with the open transaction so that undo can remove it.
        _Project.UndoManager.MarkForAddUndo(newPoly);
      }
      _Project.UndoManager.CommitTransaction();
      _Project.Invalidate(SPInvalidationSet.INVLD_LAYERPROPS);

      _Project.RefreshViews();
    }

    // "Import 3D OBJ File"
    private void mnuFileImportObjFile_ItemClick(object sender, ItemClickEventArgs e)
    {
      // SetModified runs after the dialog returns, whatever the user did in it.
      frmImportObjFile.Execute(this, _Project);
      SetModified();
    }

    private void mnuFileImportBlastMetrixObj_ItemClick(object sender, ItemClickEventArgs e)
    {
      frmImportBlastMetrixObj.Execute(this, _Project);
      SetModified();
    }

    private void mnuFileImportLasLidarFiles_ItemClick(object sender, ItemClickEventArgs e)
    {
      SPImportLasFile.Execute(this, _Project, "");
      SetModified();
    }

    /// <summary>
    /// Runs on the BackgroundWorker thread. It creates a FontEdit, sets its name between BeginInit
    /// and EndInit on its properties, and disposes it at once, so nothing is handed back to the UI
    /// thread. The log lines here and in RunWorkerCompleted bracket this work.
    /// </summary>
    private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
    {
      AppUtils.LogInfo("Started loading fonts");
      using (var fontEdit1 = new FontEdit())
      {
        ((ISupportInitialize)fontEdit1.Properties).BeginInit();
        fontEdit1.Name = "fontEdit1";
        ((ISupportInitialize)fontEdit1.Properties).EndInit();
      }
    }

    private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      AppUtils.LogInfo("Finished loading fonts");
    }

    //Corrects the slice directions of all selected holes.
    private void mnuToolsHolesCorrectSliceDirection_ItemClick(object sender, ItemClickEventArgs e)
    {
      _Project.CorrectSliceDirectionOfSelected();
    }

    private void mnuFileExportLoadSheet_ItemClick(object sender, ItemClickEventArgs e)
    {
      // The holes' loading order is set before the report dialog opens, so the export runs after
      // the order is assigned.
      _Project.SetHolesLoadingOrder();
      frmExportExcelReport.Execute(this, _Project);
    }

    private void mnuSnapToObject_ItemClick(object sender, ItemClickEventArgs e)
    {
    }

    //Improves the slice arcs to curves in all selected surfaces.
    private void mnuToolsSurfacesImproveSurface_ItemClick(object sender, ItemClickEventArgs e)
    {
      _Project.ImproveSurfaceGeometry();
      _Project.RefreshViews();
    }

    private void barDoNothing_ItemClick(object sender, ItemClickEventArgs e)
    {
      //Do nothing.
    }

    /// <summary>
    /// Each text button adjusts the hole labels through HoleVisibilityMgr and redraws immediately.
    /// Up decrements the Y offset and Down increments it, while Left increments the X offset and
    /// Right decrements it. Each does nothing when there is no project.
    /// </summary>
    private void btnTextUp_Click(object sender, EventArgs e)
    {
      if (_Project != null)
      {
        _Project.HoleVisibilityMgr.DecYoffset();
        glControl1.RefreshViewImmediate();
      }
    }
    private void btnTextLeft_Click(object sender, EventArgs e)
    {
      if (_Project != null)
      {
        _Project.HoleVisibilityMgr.IncXoffset();
        glControl1.RefreshViewImmediate();
      }
    }
    private void btnTextRight_Click(object sender, EventArgs e)
    {
      if (_Project != null)
      {
        _Project.HoleVisibilityMgr.DecXoffset();
        glControl1.RefreshViewImmediate();
      }
    }
    private void btnTextDown_Click(object sender, EventArgs e)
    {
      if (_Project != null)
      {
        _Project.HoleVisibilityMgr.IncYoffset();
        glControl1.RefreshViewImmediate();
      }
    }
    private void btnTextCWise_Click(object sender, EventArgs e)
    {
      if (_Project != null)
      {
        _Project.HoleVisibilityMgr.IncAngle();
        glControl1.RefreshViewImmediate();
      }
    }
    private void btnTextAntiCWise_Click(object sender, EventArgs e)
    {
      if (_Project != null)
      {
        _Project.HoleVisibilityMgr.DecAngle();
        glControl1.RefreshViewImmediate();
      }
    }
    /// <summary>
    /// Font size changes go straight to glControl1, so unlike the other text buttons these work
    /// without a project.
    /// </summary>
    private void btnTextSmaller_Click(object sender, EventArgs e)
    {
      glControl1.DecreaseFontSize();
    }

    private void btnTextLarger_Click(object sender, EventArgs e)
    {
      glControl1.IncreaseFontSize();
    }
    private void btnTextReset_Click(object sender, EventArgs e)
    {
      if (_Project != null)
      {
        _Project.HoleVisibilityMgr.ResetText();
        glControl1.RefreshViewImmediate();
      }
    }

    private void mnuToolsGeneralPolygonArea_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (_Project == null)
        return;

      double area;
      // The message appears only when Calculate3DPolygonArea returns true. The area is shown with
      // one decimal place in the current area units.
      if (_Project.Calculate3DPolygonArea(out area))
        XtraMessageBox.Show(this, string.Format(Properties.StrResources.st3DPolygonArea, UnitsMgr.DisplayStrWithUnits(area, UnitType.UT_AREA, "f1")));
    }

    private void mnuToolsEBSEditIncrements_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (_Project == null)
        return;

      _Project.AdjustHoleIncrements();
    }

    private void mnuFileImportXolFile_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (_Project == null)
        return;

      using (OpenFileDialog fdlg = new OpenFileDialog())
      {
        fdlg.DefaultExt = "xol";
        fdlg.Filter = Properties.StrResources.stXolFileFilter;
        fdlg.FilterIndex = 0;

        if (fdlg.ShowDialog() == DialogResult.OK)
        {
          // After the import the view zooms to all entities and is invalidated, so the imported
          // data is redrawn in view.
          _Project.ImportXol(fdlg.FileName);
          glControl1.ZoomAll();
          glControl1.Invalidate();
        }
      }
    }

    private void mnuFileMineSight3D_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (_Project == null)
        return;
      using (SaveFileDialog fdlg = new SaveFileDialog())
      {
        fdlg.DefaultExt = "txt";
        fdlg.Filter = Utilities.BuildFilterAllFiles(Properties.StrResources.stMineSightFiles, "*.txt");
        if (fdlg.ShowDialog(this) == DialogResult.OK)
        {
          _Project.ExportMineSight3D(fdlg.FileName);
        }
      }
    }

    /// <summary>
    /// Returns null when exception is null.
    /// </summary>
    string GetCosmosLoginErrorMessage(Exception exception)
    {
      string error = null;
      if (exception != null)
      {
        // Nested AggregateException wrappers are removed until the code reaches an exception that
        // is not an aggregate, or one with no inner exception. For example, an AggregateException
        // holding another AggregateException that holds a CosmosUnreachableException yields
        // stCosmosUnreachable. Any other innermost type yields stCosmosLoginFailed.
        while (exception is AggregateException && exception.InnerException != null)
          exception = exception.InnerException;

        error = exception is CosmosUnreachableException ?
        Properties.StrResources.stCosmosUnreachable : Properties.StrResources.stCosmosLoginFailed;
      }

      return error;
    }


    //Called when the user wants to log off from Cosmos
    private async void mnuToolsBlisLogoff_ItemClick(object sender, ItemClickEventArgs e)
    {
      // The handler is async void, so any exception from Logout is caught and logged here rather
      // than escaping the handler.
      try
      {
        await CosmosAuthenticator.Instance.Logout();
      }
      catch (Exception exception)
      {
        AppUtils.LogError("Cosmos/BlastIQ Classic logout failed.", exception);
      }
    }

    /// <summary>
    /// Only polylines, points, texts and circles count as exportable. Other selected entities raise
    /// a warning that names the last one found, but the export still goes ahead.
    /// </summary>
    private void mnuBlisExportOverlay_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (_Project == null)
        return;
      int numSelected = 0, numNotSelected = 0;
      BaseEntity lastNonExported = null;
      foreach (BaseEntity entity in _Project.Selected())
      {
        if ((entity is PolylineClass) || (entity is PointClass) || (entity is TextClass) || (entity is CircleClass))
          numSelected++;
        else
        {
          numNotSelected++;
          lastNonExported = entity;
        }
      }
      if (numSelected == 0)
      {
        XtraMessageBox.Show(this, Properties.StrResources.stOverlayNoneSelected,
          Properties.StrResources.stOverlayExport, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return;
      }
      // lastNonExported is assigned every time numNotSelected is incremented, so it is non-null
      // whenever this branch runs.
      if (numNotSelected > 0)
      {
        XtraMessageBox.Show(this, string.Format(Properties.StrResources.stOverlayBadExport,
          lastNonExported.GetStatusString()),
          Properties.StrResources.stOverlayExport, MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
      if (saveBLISOverlayDialog.ShowDialog(this) == DialogResult.OK)
      {
        _Project.ExportBlisOverlay(saveBLISOverlayDialog.FileName);
      }
    }

    /// <summary>
    /// Unlike the overlay export, any selected entity that is not a monitor point, point or survey
    /// station cancels the POI export after the warning. An export needs every selected entity to
    /// be one of those three types.
    /// </summary>
    private void mnuBlisExportPOI_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (_Project == null)
        return;

      int numSelected = 0, numNotSelected = 0;
      foreach (BaseEntity entity in _Project.Selected())
      {
        if ((entity is SPMonitorPointClass) || (entity is PointClass) || (entity is SPSurveyStationClass))
          numSelected++;
        else
          numNotSelected++;
      }
      if (numSelected == 0)
      {
        XtraMessageBox.Show(this, Properties.StrResources.stPOINoneSelected,
          Properties.StrResources.stPOIExport, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return;
      }
      if (numNotSelected > 0)
      {
        XtraMessageBox.Show(this, Properties.StrResources.stPOIBadExport,
          Properties.StrResources.stPOIExport, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return;
      }
      if (saveBLISPOIDialog.ShowDialog(this) == DialogResult.OK)
      {
        _Project.ExportBlisPOI(saveBLISPOIDialog.FileName);
      }
    }

    private void barStandardButtons_VisibleChanged(object sender, EventArgs e)
    {
      // Check if wwe shoudl set the visiblity for the toolbar.

      if (!_UserSetBarVisibility)
        return;

      var bar = sender as Bar;

      if (bar == null)
        return;

      if (_BarVisibility.ContainsKey(bar))
        _BarVisibility[bar] = bar.Visible;

    }

    private void mnuToolRelabelDupl_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (_Project == null)
        return;

      // Relabelling is skipped while _RelabelDuplTool is non-null.
      if (_RelabelDuplTool != null)
        return;

      _Project.RelabelHoles();
      _Project.RefreshViews();
    }

    private void mnuToolsVibrationAnalysis_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (_Project == null)
        return;

      // The first click creates the window and wires it up in this order: set its owner, set
      // glControl1 as its parent window, show it, register it with FloatingWindowManager, attach
      // its DataViewer to the project, and set its DataOwner. It then invalidates timing and
      // refreshes the views. Later clicks only re-show the window if it is hidden.
      if (_VibrationTraceWindow == null)
      {
        _VibrationTraceWindow = new frmVibrationTraceSwift();
        _VibrationTraceWindow.Owner = this;
        _VibrationTraceWindow._ParentWindow = this.glControl1;
        _VibrationTraceWindow.Show(this);
        FloatingWindowManager.AddWindow(_VibrationTraceWindow);
        _Project.AttachView(_VibrationTraceWindow.DataViewer);
        _VibrationTraceWindow.DataOwner = _Project;
        _Project.Invalidate(SPInvalidationSet.INVLD_TIMING);
        _Project.RefreshViews();
      }
      else if (!_VibrationTraceWindow.Visible)
        _VibrationTraceWindow.Show(this);
    }

    private void mnuEditResourceCostScheme_ItemClick(object sender, ItemClickEventArgs e)
    {
      // Quantities are invalidated and views refreshed only when the cost scheme editor returns
      // true.
      if (frmEditCostSchema.Execute(this, _Project.ResourceCostMgr))
      {
        _Project.Invalidate(SPInvalidationSet.INVLD_QUANTITIES);
        _Project.RefreshViews();
      }
    }

    private void mnuCalculationsProjectCosts_ItemClick(object sender, ItemClickEventArgs e)
    {
      // Follows the same create-once pattern as the vibration window, but sets DataOwner before
      // the window is shown and invalidates quantities instead of timing.
      if (_ProjectCostsWindow == null)
      {
        _ProjectCostsWindow = new frmProjectCosts();
        _ProjectCostsWindow.Owner = this;
        _ProjectCostsWindow.DataOwner = _Project;
        _ProjectCostsWindow.Show(this);
        FloatingWindowManager.AddWindow(_ProjectCostsWindow);
        _Project.AttachView(_ProjectCostsWindow.DataViewer);
        _Project.Invalidate(SPInvalidationSet.INVLD_QUANTITIES);
        _Project.RefreshViews();
      }
      else if (!_ProjectCostsWindow.Visible)
        _ProjectCostsWindow.Show(this);
    }

    private void mnuToolsGeneralMarkClearanceZone_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (_Project == null)
        return;

      // Launches mnuFlyrockCalculatorTool
      _ToolManager.ClickButton(this, new ItemClickEventArgs(mnuFlyrockCalculatorTool, null));

      // The exclusion zone mode notification is posted after the tool manager has launched the
      // flyrock calculator tool.
      NotificationMgr.PostNotification(new NotificationExclusionZoneMode(ExclusionZoneModes.AddClearanceRange));
    }

    private void mnuToolsGeneralCreateBlastBounds_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (_Project == null)
        return;

      // The blast bounds form is created once, with the project that is current at that time, and
      // reused on later clicks.
      if (_BlastBoundsTool == null)
        _BlastBoundsTool = new frmMakeBlastBounds(_Project);

      _BlastBoundsTool.Show(this);
    }

    private byte[] GetScreenSnapShot()
    {
      // The default snapshot is 1000 pixels wide.
      return GetScreenSnapShot(1000, 600);
    }

    private byte[] GetScreenSnapShot(int width, int defaultHeight)
    {
      using (var ms = new MemoryStream())
      {
        using (var bitmap = glControl1.GetScreenBitmap())
        {
          var finalWidth = width;
          // The height keeps glControl1's aspect ratio: for an 800 by 500 control, 1000 * 500 /
          // 800.0 = 625. Dividing as double avoids integer truncation before Convert.ToInt32
          // rounds, and a zero control width falls back to the form's own Height, which also
          // avoids dividing by zero.
          var finalHeight = glControl1.Width == 0 ? Height : Convert.ToInt32(width * glControl1.Height / (double)glControl1.Width);

          using (var result = new Bitmap(finalWidth, finalHeight))
          {
            using (var g = Graphics.FromImage(result))
            {
              // Draw the bitmap smaller into the new bitmap
              g.DrawImage(bitmap, new RectangleF(0, 0, result.Width, result.Height), new RectangleF(0, 0, bitmap.Width, bitmap.Height), GraphicsUnit.Pixel);

              // The image is saved as JPEG into the memory stream.
              result.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
            }
          }
        }
        // ToArray still works after the bitmaps are disposed, because the encoded bytes are
        // already held in the memory stream.
        return ms.ToArray();
      }
    }

    /// <summary>
    /// Uses the same 1000-pixel-wide, aspect-preserving scaling as GetScreenSnapShot, but writes
    /// the result to filename as a BMP.
    /// </summary>
    private void SaveScreenBitmapToFile(string filename)
    {
      int width = 1000;
      using (Bitmap bitmap = glControl1.GetScreenBitmap())
      {
        int finalWidth = width;
        int finalHeight = glControl1.Width == 0 ? Height : Convert.ToInt32(width * glControl1.Height / (double)glControl1.Width);

        using (Bitmap result = new Bitmap(finalWidth, finalHeight))
        using (Graphics g = Graphics.FromImage(result))
        {
          // Draw the bitmap smaller into the new bitmap
          g.DrawImage(bitmap, new RectangleF(0, 0, result.Width, result.Height), new RectangleF(0, 0, bitmap.Width, bitmap.Height), GraphicsUnit.Pixel);

          result.Save(filename, System.Drawing.Imaging.ImageFormat.Bmp);
        }
      }
    }

    private void mnuCalculationsMSWVibrationModel_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (_Project == null)
        return;

      var project = _Project;

      // The MSW calculator form is cached on the project and reused. Monitor points are copied
      // into its _Monitors list only when the form is first created; on reuse, that loop does not
      // run again.
      if (project.frmMSWCalc != null)
      {
        project.frmMSWCalc.ShowDialog(this);
      }
      else
      {
        project.frmMSWCalc = new Galmevo.SPCommon.MSW.frmMSWCalc();
        // A model is created only when the project has none, and the form is given that same
        // object.
        if (project.MSWModel == null)
          project.MSWModel = new SPMSWModel();
        project.frmMSWCalc._MSW = project.MSWModel;
        foreach (var mp in project.MonitorPoints)
          project.frmMSWCalc._Monitors.Add(mp);
        project.frmMSWCalc._Filename = project.FileName;
        project.frmMSWCalc._Blast = project;
        project.frmMSWCalc.ShowDialog(this);
        project.SetModified();
      }

      // Both paths then mark the form modified and update menu enable states, whatever the dialog
      // result.
      SetModified();
      UpdateEnableState();
    }

    private void mnuCalculationsMSWAutoVibrationModel_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (_Project == null)
        return;

      // The form is marked modified and enable states are updated unconditionally after the
      // dialog.
      Galmevo.SPCommon.MSW.frmMSWAutoCalc.Execute(this, _Project);
      SetModified();
      UpdateEnableState();
    }

    private void mnuCalculationsMSWScaleLawCalculator_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (_Project == null)
        return;

      // The scale law calculator is not given the project, yet the handler still needs one to run.
      Galmevo.SPCommon.MSWSiteLawCalc.frmMSWMainForm.Execute(this);
      SetModified();
      UpdateEnableState();
    }

    private void mnuFileExportEls_ItemClick(object sender, ItemClickEventArgs e)
    {
      using (SaveFileDialog fdlg = new SaveFileDialog())
      {

        fdlg.DefaultExt = "TXT";
        fdlg.Filter = Utilities.BuildFilterAllFiles(Properties.StrResources.stElsFilesFilter, "*.TXT");
        fdlg.FileName = "";
        // A cancelled dialog returns without exporting.
        if (fdlg.ShowDialog(this) != DialogResult.OK)
          return;

        int count;
        // count receives the number reported by Export, and the message shows it with the file
        // name only, without its folder.
        SPExportELSFile.Export(fdlg.FileName, _Project, out count);

        XtraMessageBox.Show(this, string.Format(Properties.StrResources.stElsExportResult, Path.GetFileName(fdlg.FileName), count));
      }
    }

    private void mnuFragmentationMap_ItemClick(object sender, ItemClickEventArgs e)
    {
      if (_Project == null)
        return;

      // The selection is cleared before and after the fragmentation map dialog. Then the whole
      // project is invalidated and the views refreshed.
      _Project.SelectNone();

      frmFragmentationMap.Execute(this, _Project, _RockClassMgr);

      _Project.SelectNone();
      _Project.Invalidate(SPInvalidationSet.INVLD_ALL);
      _Project.RefreshViews();
    }

    private void dockEBSHoleView_ClosedPanel(object sender, DockPanelEventArgs e)
    {
      // Clears the EBS tool's hole view flag once its dock panel is closed.
      ucEBSTool1.DisplayHoleView = false;
    }

    // "Resource Manager"
    private void mnuToolsRockManager_ItemClick(object sender, ItemClickEventArgs e)
    {
      frmRockResourceMgr.Execute(this, false, _RockClassMgr);
    }

    private void CopyLegacyTemplates()
    {
      // ApplicationName is switched to "ShotPlus5" only to resolve the old Templates folder, then
      // restored before the current folder is resolved. The restore must come first, or both paths
      // would resolve to the same old folder.
      var currAppName = AppUtils.ApplicationName;
      // on shotpliuz 6.16.2 we renamed our application, to fix issues with non static templates.
      AppUtils.ApplicationName = "ShotPlus5";
      var oldFolderPath = AppUtils.GetAppDataSubfolder("Templates");
      AppUtils.ApplicationName = currAppName;
      var currentFolderPath = AppUtils.GetAppDataSubfolder("Templates");
      var legacyFiles = Directory.GetFiles(oldFolderPath);
      foreach (var oldFile in legacyFiles)
      {
        // A file is moved only when no file of that name exists in the current folder, so existing
        // templates are kept and the old copy stays where it was. A failure on one file is
        // swallowed, and the remaining files are still tried.
        try
        {
          var newFileDest = Path.Combine(currentFolderPath, Path.GetFileName(oldFile));
          if (!File.Exists(newFileDest))
          {
            File.Move(oldFile, newFileDest);
          }
        }
        catch (Exception)
        {
          // ignored
        }
      }
    }

    private void mnuViewPlanView_ItemClick(object sender, ItemClickEventArgs e)
    {
      // Switches the view to plan skew and redraws at once.
      glControl1.SetViewPlanSkew();
      glControl1.RefreshViewImmediate();
    }

    private void mnuCosmosEnvironment_CheckedChanged(object sender, ItemClickEventArgs e)
    {
      try
      {
        // The checks run in the order Development, Local, Test, Production, so the first checked
        // item wins; with none checked, the setting is left unchanged. Any failure is shown with
        // the full exception text.
        if (mnuCheckCosmosDevelopmentEnvironment.Checked)
          CosmosConfiguration.ChangeEnvironmentSetting(CosmosEnvironment.Development);
        else if (mnuCheckCosmosLocalEnvironment.Checked)
          CosmosConfiguration.ChangeEnvironmentSetting(CosmosEnvironment.Local);
        else if (mnuCheckCosmosTestEnvironment.Checked)
          CosmosConfiguration.ChangeEnvironmentSetting(CosmosEnvironment.Test);
        else if (mnuCheckCosmosProductionEnvironment.Checked)
          CosmosConfiguration.ChangeEnvironmentSetting(CosmosEnvironment.Production);
      }
      catch (Exception ex)
      {
        XtraMessageBox.Show(this, $"{Properties.StrResources.stAnErrorHasOccured} {ex}", Properties.StrResources.stError,
          MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    }
  }
}
