/*
 * UI tests that drive the main window through its menu items, panels and mouse events and check
 * the effects on the plan view, the floating views and the project. Each test runs inside
 * WithMainWindow, builds the same 24-hole blast with MakeBlast and then acts through private
 * fields reached by reflection. Pump runs after each action so that queued messages and
 * notifications are handled before the assertions read state. The NoSave handler answers the
 * message box that comes up as the window closes.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Adapa.WinForms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.ShotPlus;
using Galmevo.SPCommon;
using Galmevo.SPCommon.Forms;
using Xunit;
using static ShotPlus.Tests.MainWindowTests;

namespace ShotPlus.Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel with each other, so these tests take
    /// turns with the window, the message loop and shared state such as
    /// FloatingWindowManager.Windows.
    /// </summary>
    [Collection("UI")]
    public class ViewTests
    {
        /// <summary>
        /// A new project with a 6 x 4 pattern of 12 m holes at collar level 50, the main view zoomed to it.
        /// </summary>
        private static SPBlast MakeBlast(SPMainForm form)
        {
            // The project is read only after File New, so every test starts from a fresh _Project.
            Click(form, "mnuFileNew");
            var project = Field<SPBlast>(form, "_Project");
            for (int r = 0; r < 4; r++)
            {
                // Holes are added row by row, and the tests rely on the IDs following that order:
                // hole "1" is at 100,200 and hole "2" is at 104,200.
                for (int c = 0; c < 6; c++)
                {
                    // Each toe lies 1 m east of and 12 m below its collar, so at elevation 44 a
                    // hole is halfway down, at X + 0.5.
                    SPHole.AddHole(project, new T3DVector(100 + c * 4, 200 + r * 3.5, 50), new T3DVector(100 + c * 4 + 1, 200 + r * 3.5, 38), null, Guid.NewGuid()).Diameter = 102;
                }
            }
            // The views are refreshed before Zoom All so that the zoom extents include the new
            // holes.
            project.RefreshViews();
            Click(form, "mnuZoomAllTool");
            return project;
        }

        private static bool NoSave(Form dialog)
        {
            // The && stops here for any dialog without message text, so only message boxes get a
            // "No".
            return DialogAnswerer.MessageText(dialog) != null && DialogAnswerer.Click(dialog, "No");
        }

        private static void Click(SPMainForm form, string item)
        {
            Field<BarItem>(form, item).PerformClick();
            // Without the pump, redraws and handlers queued by the click would not have run yet
            // when the caller asserts.
            Pump();
        }

        private static void Pump()
        {
            // Ten rounds of DoEvents with 10 ms sleeps give work posted during an earlier round
            // about 100 ms to run.
            for (int i = 0; i < 10; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        private static EVOpenGLControl Plan(SPMainForm form)
        {
            return Field<EVOpenGLControl>(form, "glControl1");
        }

        private static T View<T>(Form form) where T : Form
        {
            // The lookup searches the non-public instance fields of the form's runtime type. The
            // type must match exactly, and Single throws unless there is exactly one such field.
            return (T)form.GetType().GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Single(f => f.FieldType == typeof(T)).GetValue(form);
        }

        private static bool Shows(EVOpenGLControl view, T3DVector p)
        {
            // Only X and Y are projected, so Z is ignored. The screen point is rounded to the
            // nearest pixel and must lie inside the control's client area.
            return view.ClientRectangle.Contains(Point.Round(view.WorldToScreen(p.X, p.Y)));
        }

        [Fact]
        public void TheViewCommandsChangeThePlanView()
        {
            WithMainWindow((form, dialogs) =>
            {
                SPBlast project = MakeBlast(form);
                EVOpenGLControl plan = Plan(form);
                // After MakeBlast zooms to all, every collar must fall inside the plan view.
                Assert.All(project.Holes(), h => Assert.True(Shows(plan, h.Coords)));
                double scale = plan.Viewport.Scale;
                Click(form, "mnuZoomInTool");
                Assert.True(plan.Viewport.Scale > scale);
                Click(form, "mnuUndoZoomTool");
                // Scales are compared to 6 decimal places, so Undo Zoom must restore the scale
                // from before the zoom-in.
                Assert.Equal(scale, plan.Viewport.Scale, 6);

                Click(form, "mnuViewCollarsOnly");
                Assert.True(plan.CollarsOnly);
                Assert.False(plan.ShowHoleLabels);
                Click(form, "mnuReverseDrawOrder");
                Assert.True(plan.ReverseDrawOrder);
                Assert.True(plan.ShowGrid);
                Click(form, "mnuViewGrid");
                Assert.False(plan.ShowGrid);
                // The enum value is used as the index, so the radio items must follow
                // EVGridDimension order. The test expects a spacing choice to turn the grid back
                // on after it was hidden.
                Field<RadioGroup>(form, "radioGridSpacing").SelectedIndex = (int)EVGridDimension.Spacing5;
                Assert.True(plan.ShowGrid && plan.GridObject.GridDimension == EVGridDimension.Spacing5);
                float font = plan.FontScale;
                // Invoking the protected OnClick raises the button's Click handlers directly.
                Field<Button>(form, "btnTextLarger").GetType().GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(Field<Button>(form, "btnTextLarger"), new object[] { EventArgs.Empty });
                Assert.True(plan.FontScale > font);
                // Index 2 of the snap options is expected to turn on snap to grid.
                Field<RadioGroup>(form, "radioSnapToOptions").SelectedIndex = 2;
                Assert.True(plan.SnapToGrid);

                var ctrl1 = new KeyEventArgs(Keys.Control | Keys.D1);
                // The test expects the first Ctrl+1 to remember the current view and the second to
                // go back to it. The zoom-out in between proves the scale really changed.
                typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(form, new object[] { ctrl1 });
                Click(form, "mnuZoomOutTool");
                Assert.NotEqual(scale, plan.Viewport.Scale, 6);
                typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(form, new object[] { ctrl1 });
                Assert.Equal(scale, plan.Viewport.Scale, 6);

                // The slice direction is set to π/6 (30°), and Set Blast Orientation should copy
                // it into the project's bearing.
                plan.SetViewPlanSliceDir(Math.PI / 6);
                Click(form, "mnuViewSetBlastOrientation");
                Assert.True(project.UseBlastBearing);
                Assert.Equal(Math.PI / 6, project.BlastBearing, 6);
                Click(form, "mnuNorthTool");
                Click(form, "mnuViewBlastView");
                // Going from north-up to blast view should turn the view so that its up angle is
                // π/2 − π/6 = π/3.
                Assert.Equal(Math.PI / 2 - Math.PI / 6, plan.Viewport.UpAngle, 6);
            }, NoSave);
        }

        [Fact]
        public void ThePanelsShowTheProjectAndChangeThePlanView()
        {
            WithMainWindow((form, dialogs) =>
            {
                SPBlast project = MakeBlast(form);
                EVOpenGLControl plan = Plan(form);

                Click(form, "mnuViewLayerManager");
                var layers = Field<Control>(form, "frmLayerManager1");
                Assert.True(layers.Visible);
                DataGridView grid = DialogAnswerer.AllControls(layers).OfType<DataGridView>().Single();
                // Single finds exactly one layer row whose Name cell is "Holes". Its count should
                // be all 24 holes.
                DataGridViewRow holesRow = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["Name"].Value == "Holes");
                Assert.Equal(24, Convert.ToInt32(holesRow.Cells["Count"].Value));
                // Clearing the Visible cell should drop every hole from the plan view at once, and
                // View All should bring all 24 back.
                holesRow.Cells["Visible"].Value = false;
                Assert.DoesNotContain(plan.ViewObjects, e => e is BaseHole);
                Click(form, "mnuViewAll");
                Assert.Equal(24, plan.ViewObjects.OfType<BaseHole>().Count());

                Click(form, "mnuViewVisibilityManager");
                var visibility = Field<Control>(form, "ucViewCustomData2");
                Assert.True(visibility.Visible);
                CheckBox ids = DialogAnswerer.AllControls(visibility).OfType<CheckBox>().Single(c => c.Text == "Hole IDs");
                Assert.True(ids.Checked);
                ids.Checked = false;
                Assert.False(plan.ShowHoleLabels);

                Click(form, "mnuViewFilterAndSearch");
                var filter = Field<ucFilterAndSearch>(form, "ucFilterAndSearch1");
                Assert.True(filter.Visible);
                // No hole in a new project is drilled, so "drawn but not drilled" matches and
                // selects all 24.
                filter.Request = NotificationFindHolesRequestType.DrawnButNotDrilled;
                filter.Find();
                Pump();
                Assert.Equal(24, project.Holes().Count(h => h.Selected));
                Assert.Contains(DialogAnswerer.AllControls(filter).OfType<Label>(), l => l.Text == "24 of 24 holes selected");
                // After the selection, the visibility panel's grid is expected to list one row per
                // selected hole.
                Assert.Equal(24, DialogAnswerer.AllControls(visibility).OfType<DataGridView>().Single().Rows.Count);

                Click(form, "mnuViewBullseye");
                Click(form, "mnuViewWindowManager");
                var windows = Field<Control>(form, "ucFloatingWindowManager1");
                Assert.True(windows.Visible);
                // The item is matched by reference, so the window manager must tag its list entry
                // with the bullseye form itself.
                Assert.Contains(DialogAnswerer.AllControls(windows).OfType<ListView>().Single().Items.Cast<ListViewItem>(), i => i.Tag == View<frmBullseyeView>(form));
            }, NoSave);
        }

        [Fact]
        public void ShowTheSelectedHolesOnlyLeavesTheOtherHolesOutOfThePlanView()
        {
            WithMainWindow((form, dialogs) =>
            {
                SPBlast project = MakeBlast(form);
                EVOpenGLControl plan = Plan(form);
                // Assert.Equal compares sequences in order, so the plan must list the four
                // selected holes in the order Holes() returned them.
                BaseHole[] selected = project.Holes().Take(4).ToArray();
                project.SelectRange(selected);
                Click(form, "mnuViewFilterAndSearch");
                CheckBox only = DialogAnswerer.AllControls(Field<ucFilterAndSearch>(form, "ucFilterAndSearch1")).OfType<CheckBox>().Single();
                only.Checked = true;
                Pump();
                Assert.Equal(selected, plan.ViewObjects.OfType<BaseHole>());
                only.Checked = false;
                Pump();
                Assert.Equal(24, plan.ViewObjects.OfType<BaseHole>().Count());
                // The button is expected to toggle the same selected-only filter as the check box.
                Click(form, "btnFilterSelected");
                Assert.Equal(selected, plan.ViewObjects.OfType<BaseHole>());
                Click(form, "btnFilterSelected");
                Assert.Equal(24, plan.ViewObjects.OfType<BaseHole>().Count());
            }, NoSave);
        }

        [Fact]
        public void EachFloatingViewOpensOnTheProjectAndReopensAfterClosing()
        {
            WithMainWindow((form, dialogs) =>
            {
                SPBlast project = MakeBlast(form);
                // Each entry pairs a menu item with the private field of the view it opens,
                // written as "menu:field".
                string[] items = { "mnuViewOverviewWindow:_OverviewWindow", "mnuViewFlyThru:_FlyThroughView", "mnuViewBullseye:_BullseyeView", "mnuCalculationsExceptions:_AnalyticsView",
                    "mnuFrontRowTool:_RowView", "mnuViewHorizontalSlice:_HorizontalSliceView", "mnuViewRowCheckView:_RowCheckView", "mnuViewSectionView:_SectionView",
                    "mnuViewLoading:_LoadingWindow", "mnuViewVolumeOverview:_VolumeOverview", "mnuTableView:_HoleTableViewWindow" };
                foreach (string item in items.Select(i => i.Split(':')[0]))
                {
                    Click(form, item);
                    // The ":" in the prefix keeps one menu name from matching another that it
                    // starts.
                    Form view = Field<Form>(form, items.Single(i => i.StartsWith(item + ":")).Split(':')[1]);
                    Assert.True(view != null && view.Visible && FloatingWindowManager.Windows.Contains(view), item);
                    // Closing and reopening must bring back the same form undisposed, so closing
                    // these views only hides them.
                    view.Close();
                    Pump();
                    Assert.False(view.Visible, item);
                    Click(form, item);
                    Assert.True(view.Visible && !view.IsDisposed, item);
                }

                ListBox exceptions = DialogAnswerer.AllControls(View<frmAnalyticsView>(form)).OfType<ListBox>().Single();
                // None of the holes has a loading, so the analytics view should list one "no
                // explosive" line for each of IDs 1 to 24.
                Assert.Equal(Enumerable.Range(1, 24).Select(i => i + ": no explosive"), exceptions.Items.Cast<object>().Select(i => i.ToString()));
                DataGridView table = DialogAnswerer.AllControls(View<frmHoleTableView>(form)).OfType<DataGridView>().Single();
                Assert.Equal(Enumerable.Range(1, 24).Select(i => i.ToString()), table.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value));
                // The Z cell is edited as text. With Z set to 55, the collar rises 5 m, and the
                // test expects the toe to move with it, from 38 to 43, keeping the 12 m length.
                table.Rows[0].Cells["Z"].Value = "55";
                Assert.Equal(55, project.FindHoleByID("1").Coords.Z, 6);
                Assert.Equal(43, project.FindHoleByID("1").Toe.Z, 6);

                project.Holes().First().Selected = true;
                // Changing Selected alone is not enough. The posted notification and one DoEvents
                // should make the single-hole view chart hole 1.
                NotificationMgr.PostNotification(new NotificationSelectionChanged());
                Application.DoEvents();
                Assert.Same(project.Holes().First(), DialogAnswerer.AllControls(View<frmSingleHoleView>(form)).OfType<Galmevo.CommonDesign.Controls.LoadingChart>().Single().Loading);
            }, NoSave);
        }

        [Fact]
        public void TheOverviewDrawsTheWholeBlastWithTheMainViewsWindow()
        {
            WithMainWindow((form, dialogs) =>
            {
                SPBlast project = MakeBlast(form);
                EVOpenGLControl plan = Plan(form);
                Click(form, "mnuZoomInTool");
                Click(form, "mnuZoomInTool");
                Click(form, "mnuViewOverviewWindow");
                // The main view is zoomed in twice first, so its area is smaller than the blast
                // and the overview has to fit the whole blast on its own.
                EVOpenGLControl overview = View<frmOverviewWindow>(form).Viewer;
                Assert.All(project.Holes(), h => Assert.True(Shows(overview, h.Coords)));
                // Screen 0,0 is the main view's top-left corner in world coordinates, and the
                // overview must show it too.
                PointF corner = plan.ScreenToWorldF(0, 0);
                Assert.True(Shows(overview, new T3DVector(corner.X, corner.Y, 0)));
            }, NoSave);
        }

        private static void Mouse(EVOpenGLControl plan, string evt, T3DVector at)
        {
            // The world point goes to screen pixels, rounded like in Shows, so the event lands on
            // the hole under the given coordinates.
            PointF p = plan.WorldToScreen(at.X, at.Y);
            // Mouse events are raised through the protected OnMouse* methods of the control as
            // left-button single clicks with no wheel delta.
            typeof(Control).GetMethod("On" + evt, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(plan, new object[] { new MouseEventArgs(MouseButtons.Left, 1, (int)Math.Round(p.X), (int)Math.Round(p.Y), 0) });
            Pump();
        }

        [Fact]
        public void TheEbsHoleViewAndTheEncodingPathBarFollowTheirTools()
        {
            WithMainWindow((form, dialogs) =>
            {
                SPBlast project = MakeBlast(form);
                EVOpenGLControl plan = Plan(form);
                BaseHole first = project.FindHoleByID("1"), second = project.FindHoleByID("2");
                var holeView = Field<DevExpress.XtraBars.Docking.DockPanel>(form, "dockEBSHoleView");
                // The hole-view dock panel should only be visible while the EBS set tool is
                // active.
                Click(form, "mnuEBSSetTool");
                Assert.Equal(DevExpress.XtraBars.Docking.DockVisibility.Visible, holeView.Visibility);
                // Just moving the mouse over hole 2 should load it into the chart.
                Mouse(plan, "MouseMove", second.Coords);
                Assert.Same(second, Field<Galmevo.CommonDesign.Controls.LoadingChart>(form, "loadingChart1").Loading);
                Click(form, "mnuEVSelectTool");
                Assert.Equal(DevExpress.XtraBars.Docking.DockVisibility.Hidden, holeView.Visibility);

                Click(form, "mnuEncodingPathTool");
                var bar = Field<ucEncodingPathBar>(form, "ucEncodingPathBar1");
                Assert.Equal(DevExpress.XtraBars.Docking.DockVisibility.Visible, Field<DevExpress.XtraBars.Docking.DockPanel>(form, "dockEncodingPath").Visibility);
                // Clicking holes 1 and then 2 along the encoding path should give them firing
                // times 0 and 25 ms and make hole 2 the second charge.
                foreach (BaseHole hole in new[] { first, second })
                {
                    Mouse(plan, "MouseDown", hole.Coords);
                    Mouse(plan, "MouseUp", hole.Coords);
                }
                Assert.Equal(new[] { 0.0, 25.0 }, new[] { first.FiringTime, second.FiringTime });
                Assert.Equal(2, bar.ChargeNum);
                Assert.Contains(DialogAnswerer.AllControls(bar).OfType<Label>(), l => l.Text == "Logger 0, charge 2: hole 2 at 25 ms");
            }, NoSave);
        }

        [Fact]
        public void TheTieToolConnectsHolesWithTheDelayPickedInTheISPalette()
        {
            WithMainWindow((form, dialogs) =>
            {
                var library = Galmevo.RMLibrary.RMLibraryMgr.GetDataInterface();
                // Two connectors are saved so that picking "42 ms" can be told apart from the
                // other 17 ms choice.
                library.Save(new Galmevo.RMLibrary.RMResource[] { new Galmevo.RMLibrary.ISResource("TLD17", "17 ms") { Delay = 17 }, new Galmevo.RMLibrary.ISResource("TLD42", "42 ms") { Delay = 42 } });
                try
                {
                    SPBlast project = MakeBlast(form);
                    Click(form, "mnuTieTool");
                    var palette = Field<ucISPalette>(form, "ucISPalette1");
                    Assert.True(palette.Visible);
                    DialogAnswerer.AllControls(palette).OfType<RadioButton>().Single(b => b.Text == "42 ms").Checked = true;
                    foreach (string id in new[] { "1", "2" })
                    {
                        Mouse(Plan(form), "MouseDown", project.FindHoleByID(id).Coords);
                        Mouse(Plan(form), "MouseUp", project.FindHoleByID(id).Coords);
                    }
                    // Two clicks should make exactly one tie carrying the picked 42 ms delay, and
                    // hole 2 should then fire at 42 ms.
                    Assert.Equal(42, project.Entities().OfType<SPTie>().Single().Delay);
                    Assert.Equal(42, project.FindHoleByID("2").FiringTime);
                }
                finally
                {
                    // The library file and cache are reset even when an assertion fails, so the
                    // two connectors don't leak into other tests.
                    System.IO.File.Delete(library.LibraryFile);
                    library.RefreshCache();
                }
            }, NoSave);
        }

        [Fact]
        public void TheSlicesDrawTheHolesTheyCut()
        {
            WithMainWindow((form, dialogs) =>
            {
                SPBlast project = MakeBlast(form);
                Click(form, "mnuViewHorizontalSlice");
                var slice = View<frmHorizontalSliceView>(form);
                slice.Elevation = 44;
                // Hole 1 runs from 100,200,50 to 101,200,38: it crosses elevation 44 halfway down.
                Assert.True(Shows(slice.Viewer, new T3DVector(100.5, 200, 44)));

                // The section line runs along Y = 200, the first row of collars, from X 98 to 124.
                // That spans the collars at X 100 to 120.
                NotificationMgr.PostNotification(new NotifyShowSection(new PolylineClass(PolylineClassType.Line, new[] { new T3DVector(98, 200, 0), new T3DVector(124, 200, 0) }.ToList(), null)));
                Pump();
                var section = View<frmSectionView>(form);
                Assert.True(section.Visible);
                // The label is expected to report 12 holes, more than the 6 collars on the line
                // itself.
                Assert.Contains(DialogAnswerer.AllControls(section).OfType<Label>(), l => l.Text.StartsWith("12 holes within"));
            }, NoSave);
        }
    }
}
