using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Adapa.WinForms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
#if _USE_REPORTS
#endif
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.ShotPlus.Properties;
using Galmevo.SPCommon;
using Galmevo.SPCommon.Classes;
using Galmevo.SPCommon.Forms;
using Galmevo.Utils;

namespace Galmevo.ShotPlus
{
    public partial class SPMainForm : XtraForm, System.ComponentModel.ISynchronizeInvoke, INotifyObserver, IProgressStatusControl, IHasToolManager
    {

        private void ProcessIsolatedData()
        {
            if (glControl1.ViewObjects.Count == 0 || _Project == null)
                return;
            if (frmProcessIsolatedData.Execute(this, glControl1, _Project))
            {
                UndoStateChanged();
                SetModified();
                UpdateEnableState();
            }
        }

        private void mnuCalculationsVisualize_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null)
                return;
            if (_VisualiseTimingWindow == null)
            {
                _VisualiseTimingWindow = new SPCommon.Forms.frmVisualiseTiming();
                _VisualiseTimingWindow.Owner = this;
                _VisualiseTimingWindow._ParentWindow = this.glControl1;
                _VisualiseTimingWindow.Show(this);
                FloatingWindowManager.AddWindow(_VisualiseTimingWindow);
                _Project.AttachView(_VisualiseTimingWindow.Viewer);
                _VisualiseTimingWindow.DataOwner = _Project;
                _VisualiseTimingWindow.InitialiseView();
                _Project.Invalidate(SPInvalidationSet.INVLD_TIMING);
                _Project.RefreshViews();
                _VisualiseTimingWindow.ZoomAll();
                _VisualiseTimingWindow.InvalidateView();
                NotificationMgr.PostNotification(new NotifyImmediateRefreshGLControl(_VisualiseTimingWindow.Viewer));
            }
            else
                if (!_VisualiseTimingWindow.Visible)
                    _VisualiseTimingWindow.Show(this);
        }

        private void mnuCalculationsBurdenRelief_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null)
                return;
            if (_BurdenReliefWindow == null)
            {
                _BurdenReliefWindow = new frmTimingCalculation(frmTimingCalculation.TimingCalculationMode.BurdenRelief);
                _BurdenReliefWindow.Owner = this;
                _BurdenReliefWindow._ParentWindow = this.glControl1;
                _BurdenReliefWindow.Show(this);
                FloatingWindowManager.AddWindow(_BurdenReliefWindow);
                _Project.AttachView(_BurdenReliefWindow.Viewer);
                _BurdenReliefWindow.DataOwner = _Project;
                _BurdenReliefWindow.InitialiseView();
                _Project.Invalidate(SPInvalidationSet.INVLD_TIMING);
                _Project.RefreshViews();
                _BurdenReliefWindow.ZoomAll();
                _BurdenReliefWindow.InvalidateView();
                NotificationMgr.PostNotification(new NotifyImmediateRefreshGLControl(                    _BurdenReliefWindow.Viewer));
            }
            else
                if (!_BurdenReliefWindow.Visible)
                    _BurdenReliefWindow.Show(this);

        }

        private void mnuCalculationsAngleInitiation_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null)
                return;
            if (_TimingContourWindow == null)
            {
                _TimingContourWindow = new frmTimingCalculation(frmTimingCalculation.TimingCalculationMode.AngleInitiation);
                _TimingContourWindow.Owner = this;
                _TimingContourWindow._ParentWindow = this.glControl1;
                _TimingContourWindow.Show(this);
                FloatingWindowManager.AddWindow(_TimingContourWindow);
                _Project.AttachView(_TimingContourWindow.Viewer);
                _TimingContourWindow.DataOwner = _Project;
                _TimingContourWindow.InitialiseView();
                _Project.Invalidate(SPInvalidationSet.INVLD_TIMING);
                _Project.RefreshViews();
                _TimingContourWindow.ZoomAll();
                _TimingContourWindow.InvalidateView();
                NotificationMgr.PostNotification(new NotifyImmediateRefreshGLControl(_TimingContourWindow.Viewer));
            }
            else
                if(!_TimingContourWindow.Visible)
                    _TimingContourWindow.Show(this);
        }

        private void mnuCalculationsFirstMovement_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null)
                return;
            if (_FirstMovementWindow == null)
            {
                _FirstMovementWindow = new frmTimingCalculation(frmTimingCalculation.TimingCalculationMode.FirstMovement);
                _FirstMovementWindow.Owner = this;
                _FirstMovementWindow._ParentWindow = this.glControl1;
                _FirstMovementWindow.Show(this);
                FloatingWindowManager.AddWindow(_FirstMovementWindow);
                _Project.AttachView(_FirstMovementWindow.Viewer);
                _FirstMovementWindow.DataOwner = _Project;
                _FirstMovementWindow.InitialiseView();
                _Project.Invalidate(SPInvalidationSet.INVLD_TIMING);
                _FirstMovementWindow.ZoomAll();
                _Project.RefreshViews();
                NotificationMgr.PostNotification(new NotifyImmediateRefreshGLControl(_FirstMovementWindow.Viewer));
            }
            else
                if (!_FirstMovementWindow.Visible)
                    _FirstMovementWindow.Show(this);
        }

        private void mnuCalculationsQuantities_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null)
                return;
            if (_QuantitiesCalculationWindow == null)
            {
                _QuantitiesCalculationWindow = new frmQuantitiesCalculation();
                _QuantitiesCalculationWindow.Owner = this;
                _QuantitiesCalculationWindow.Show(this);
                FloatingWindowManager.AddWindow(_QuantitiesCalculationWindow);
                _Project.AttachView(_QuantitiesCalculationWindow.DataViewer);
                _QuantitiesCalculationWindow.DataOwner = _Project;
                _Project.Invalidate(SPInvalidationSet.INVLD_QUANTITIES);
                _Project.RefreshViews();
            }
            else
                if (!_QuantitiesCalculationWindow.Visible)
                    _QuantitiesCalculationWindow.Show(this);
        }

        private void mnuCalculationsDashboard_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null)
                return;
            if (_DashboardCalculationWindow == null)
            {
                _DashboardCalculationWindow = new frmDashboard();
                _DashboardCalculationWindow.Owner = this;
                _DashboardCalculationWindow.Show(this);
                FloatingWindowManager.AddWindow(_DashboardCalculationWindow);
                _Project.AttachView(_DashboardCalculationWindow.DataViewer);
                _DashboardCalculationWindow.DataOwner = _Project;
                _Project.Invalidate(SPInvalidationSet.INVLD_QUANTITIES);
                _Project.RefreshViews();
            }
            else
                if (!_DashboardCalculationWindow.Visible)
                    _DashboardCalculationWindow.Show(this);
        }

        private void mnuCalculationsTimeEnvelope_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null)
                return;
            if (_TimingOverlapWindow == null)
            {
                _TimingOverlapWindow = new frmTimingOverlap();
                _TimingOverlapWindow.Owner = this;
                FloatingWindowManager.AddWindow(_TimingOverlapWindow);
                _Project.AttachView(_TimingOverlapWindow.DataViewer);
                _TimingOverlapWindow.Show(this);
                _Project.Invalidate(SPInvalidationSet.INVLD_QUANTITIES);
                _Project.RefreshViews();
            }
            else
                if (!_TimingOverlapWindow.Visible)
                    _TimingOverlapWindow.Show(this);
        }

        private void mnuCalculationsLoggers_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null) return;
            _Project.ValidateEBS();
            if (_Project.SPDefaultValues.EBSBlasterModel == CDDefinitions.EBSBlasterType.ikon ||
                    _Project.SPDefaultValues.EBSBlasterModel == CDDefinitions.EBSBlasterType.iKonNew)
            {
                List<EncoderInfo> encoders = _Project.GetEncoderInfo();
                List<string> itemsUnsigned = new List<string>();
                foreach (EncoderInfo encoder in encoders)
                {
                    if (encoder != null)
                    {
                        foreach (EncoderInitPoint initPoint in _Project.EncoderInitPoints(encoder))
                        {
                            if (initPoint.InitPt.ProgramTime < 0.0)
                            {
                                itemsUnsigned.Add(_Project.GIDName + (encoder.EncoderId + 1).ToString());
                                break;
                            }
                        }
                    }
                }

                if (itemsUnsigned.Count > 0)
                    if (XtraMessageBox.Show(ParentForm,
                                string.Format(StrResources.stGIDsHasNoDelay, string.Join(",", itemsUnsigned),
                                        _Project.GIDName),
                                string.Format(StrResources.strGIDDelays, _Project.GIDName), MessageBoxButtons.OKCancel,
                                MessageBoxIcon.Warning) == DialogResult.Cancel)
                    {
                        return;
                    }
            }

            if (_Project.SPDefaultValues.IsDragonDet() && _Project.Leadins.Count > 0)
            {
                foreach (BaseLeadin leadin in _Project.Leadins)
                {
                    if (leadin is SPEBSLeadin)
                    {
                        string badDragonIds;
                        if ((leadin as SPEBSLeadin).ValidEBSIds(out badDragonIds)) break;
                        MessageBoxEnh.Show(string.Format(StrResources.stBadDragonIds, badDragonIds));
                        return;
                    }
                }
            }

            if (CheckForDuplicateIDs() && !_Project.SPDefaultValues.IsUnitronic() && !_Project.SPDefaultValues.IsDragonDet())
            {
                if (_Project.SPDesignData.SupportIkonReload || SPFeatures.AllowLoggerII)
                {
                    if (MessageBox.Show(this, StrResources.stPlanHasDuplIds, StrResources.stDuplIds, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        Refresh();
                        Application.DoEvents();
                        frmRelabelDuplsDlg.Execute(this, _Project);
                        if (_EBSFiringSummaryWindow != null)
                            _EBSFiringSummaryWindow._ShownOnce = true;
                    }
                }
            }
            Refresh();
            Application.DoEvents();
            if (!IsDisposed)
            {
                if (_EBSFiringSummaryWindow == null)
                {
                    if (_Project != null)
                    {
                        _EBSFiringSummaryWindow = new frmEBSFiringSummary();
                        _EBSFiringSummaryWindow.Owner = this;
                        _Project.AttachView(_EBSFiringSummaryWindow.Viewer);
                        _EBSFiringSummaryWindow.Show(this);
                        FloatingWindowManager.AddWindow(_EBSFiringSummaryWindow);
                    }
                }
                else
                    if (!_EBSFiringSummaryWindow.Visible)
                    _EBSFiringSummaryWindow.Show(this);

            }
        }

        private void mnuCalculationsFieldReport_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null)
                return;

            if (_EBSFieldReportWindow == null)
            {
                if (_Project != null)
                {
                    _EBSFieldReportWindow = new frmEBSFieldReport();
                    _EBSFieldReportWindow.Owner = this;
                    _Project.AttachView(_EBSFieldReportWindow.Viewer);
                    _EBSFieldReportWindow.Show(this);
                    FloatingWindowManager.AddWindow(_EBSFieldReportWindow);
                }
            }
            else
            if (!_EBSFieldReportWindow.Visible)
                _EBSFieldReportWindow.Show(this);

        }

        private void mnuToolsTiesShowPalette_ItemClick(object sender, ItemClickEventArgs e)
        {
            ucISPalette1.Sync(BlastContext.Context.Resources);
            dockISPalette.Visibility = DockVisibility.Visible;
        }

        //---- tools rtns
        private void mnuToolsTiesFlipTies_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Project.FlipSelectedTies();
            _Project.RefreshViews();
        }

        private void mnuToolsTiesDeleteTieUp_ItemClick(object sender, ItemClickEventArgs e)
        {
            bool allTies;
            if (frmAllOrSelectedDlg.Execute(this, out allTies, StrResources.stDeleteTieUpSelection, StrResources.stTies))
            {
                _Project.DeleteTieUp(allTies);
                _Project.RefreshViews();
                SetStatus(StrResources.stAfterDeleteTieUp);
            }
        }

        private void mnuToolsProductsReadFreshData_ItemClick(object sender, ItemClickEventArgs e)
        {
            BlastContext.Context.Resources.RefreshResources();
            BlastContext.Context.Resources.UpdateResources();
            BlastContext.Context.PickLists.InvalidateLists();
        }

        private void mnuToolsProductsRefreshProductList_ItemClick(object sender, ItemClickEventArgs e)
        {
            RMLibrary.RMLibraryMgr.Instance.DatabaseInterface.RefreshCache();
            BlastContext.Context.PickLists.InvalidateLists();
        }

        private void GenerateTestCube()
        {
            PolylineClass p;

            p = new PolylineClass(PolylineClassType.Polygon);
            p.Layer = _Project.LayerManager.DefaultLayer;
            p.CoordsList.Add(new T3DVector(-100, -100, -100));
            p.CoordsList.Add(new T3DVector(-100, +100, -100));
            p.CoordsList.Add(new T3DVector(+100, +100, -100));
            p.CoordsList.Add(new T3DVector(+100, -100, -100));
            _Project.AddEntity(p, false);

            p = new PolylineClass(PolylineClassType.Polygon);
            p.Layer = _Project.LayerManager.DefaultLayer;
            p.CoordsList.Add(new T3DVector(-100, -100, +100));
            p.CoordsList.Add(new T3DVector(-100, +100, +100));
            p.CoordsList.Add(new T3DVector(+100, +100, +100));
            p.CoordsList.Add(new T3DVector(+100, -100, +100));
            _Project.AddEntity(p, false);

            p = new PolylineClass(PolylineClassType.Polygon);
            p.Layer = _Project.LayerManager.DefaultLayer;
            p.CoordsList.Add(new T3DVector(-100, -100, 000));
            p.CoordsList.Add(new T3DVector(-100, +100, 000));
            p.CoordsList.Add(new T3DVector(+100, +100, 000));
            p.CoordsList.Add(new T3DVector(+100, -100, 000));
            _Project.AddEntity(p, false);

            p = new PolylineClass(PolylineClassType.Polygon);
            p.Layer = _Project.LayerManager.DefaultLayer;
            p.CoordsList.Add(new T3DVector(-100, 0, -100));
            p.CoordsList.Add(new T3DVector(-100, 0, +100));
            p.CoordsList.Add(new T3DVector(+100, 0, +100));
            p.CoordsList.Add(new T3DVector(+100, 0, -100));
            _Project.AddEntity(p, false);

            p = new PolylineClass(PolylineClassType.Polygon);
            p.Layer = _Project.LayerManager.DefaultLayer;
            p.CoordsList.Add(new T3DVector(0, -100, -100));
            p.CoordsList.Add(new T3DVector(0, -100, +100));
            p.CoordsList.Add(new T3DVector(0, +100, +100));
            p.CoordsList.Add(new T3DVector(0, +100, -100));
            _Project.AddEntity(p, false);

            p = new PolylineClass(PolylineClassType.Line);
            p.Layer = _Project.LayerManager.DefaultLayer;
            p.CoordsList.Add(new T3DVector(-100, -100, +100));
            p.CoordsList.Add(new T3DVector(-100, -100, -100));
            _Project.AddEntity(p, false);

            p = new PolylineClass(PolylineClassType.Line);
            p.Layer = _Project.LayerManager.DefaultLayer;
            p.CoordsList.Add(new T3DVector(-100, +100, +100));
            p.CoordsList.Add(new T3DVector(-100, +100, -100));
            _Project.AddEntity(p, false);

            p = new PolylineClass(PolylineClassType.Line);
            p.Layer = _Project.LayerManager.DefaultLayer;
            p.CoordsList.Add(new T3DVector(+100, +100, +100));
            p.CoordsList.Add(new T3DVector(+100, +100, -100));
            _Project.AddEntity(p, false);

            p = new PolylineClass(PolylineClassType.Line);
            p.Layer = _Project.LayerManager.DefaultLayer;
            p.CoordsList.Add(new T3DVector(+100, -100, +100));
            p.CoordsList.Add(new T3DVector(+100, -100, -100));
            _Project.AddEntity(p, false);
        }

        private void mnuTestEBSHoleView_ItemClick(object sender, ItemClickEventArgs e)
        {
            dockEBSHoleView.Visibility = DockVisibility.Visible;
        }

        private void barButtonItem4_ItemClick(object sender, ItemClickEventArgs e)
        {
            string retStr;
            RMLibrary.frmSelectSurfaceProduct.Execute(this, _Project.PickLists, false, SPFeatures.PyrotechnicsOnly, out retStr);
            XtraMessageBox.Show(this, retStr);
        }

        private void mnuTestReport_ItemClick(object sender, ItemClickEventArgs e)
        {
        }
    }
}
