/*
 * Exercises the plan view's tools by clicking menu items and sending mouse and key events straight
 * to the OpenGL control, then checking the entities, hole values, view and status text they
 * produce. WithPlan opens each test with a new project: holes are placed from coordinate pairs,
 * undo is cleared, and the view is set to 10 pixels a metre. Dialogs are answered from title/value
 * pairs. World points become pixels through plan.WorldToScreen, and each event is followed by a
 * message pump, so tools finish their work before assertions run. Undo is checked after many tools
 * so that each tool's change is recorded as one undoable step.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.ShotPlus;
using Galmevo.SPCommon;
using Xunit;
using static ShotPlus.Tests.MainWindowTests;

namespace ShotPlus.Tests
{
    /// <summary>
    /// In the "UI" collection, so these tests never run alongside the other main-window tests.
    /// </summary>
    [Collection("UI")]
    public class ToolTests
    {
        // A new project with holes (x, y) at collar level 100, the plan view at 10 pixels a metre about the origin; a dialog
        // titled as an input is answered with the value after it (its box's text, or else the button to press).
        private static void WithPlan(double[] holes, Action<SPMainForm, SPBlast, EVOpenGLControl, DialogAnswerer> test, params string[] inputs)
        {
            WithMainWindow((form, dialogs) =>
            {
                Click(form, "mnuFileNew");
                var project = Field<SPBlast>(form, "_Project");
                // holes is a flat array of x, y pairs; each pair becomes a hole with its collar at
                // z 100 and its toe at z 90, straight below.
                for (int i = 0; i < holes.Length; i += 2)
                {
                    SPHole.AddHole(project, At(holes[i], holes[i + 1], 100), At(holes[i], holes[i + 1], 90), null, Guid.NewGuid());
                }
                // Clearing the undo history after placing the holes means a later Undo only
                // reverts what the tools did.
                project.UndoManager.Clear();
                EVOpenGLControl plan = Field<EVOpenGLControl>(form, "glControl1");
                // Scale 10 is ten pixels per metre, so a world point 1 m away is about 10 pixels
                // from another, which sets how near a click must be to pick or snap.
                plan.Viewport = new EVViewport { Scale = 10 };
                Pump();
                try
                {
                    test(form, project, plan, dialogs);
                }
                finally
                {
                    // The recovery file is cleared and the project marked clean, even when an
                    // assertion fails, so closing the window raises no save prompt and leaves no
                    // copy for the crash-recovery test.
                    project.DataFileMgr.ClearRecoveryFile();
                    project.IsDirty = false;
                }
            }, f =>
            {
                // inputs alternates titles and values. A dialog titled "Text" matches index 0 and
                // gets "Face" typed and OK pressed. A title that matches only a value, at an odd
                // index, or no entry at all, is left unanswered.
                int i = Array.IndexOf(inputs, f.Text);
                TextBox box = DialogAnswerer.AllControls(f).OfType<TextBox>().FirstOrDefault();
                if (i < 0 || i % 2 == 1 || box == null)
                {
                    // A matched dialog without a text box gets the value as the caption of the
                    // button to press, as with "Edit" answered by "Cancel".
                    return i >= 0 && i % 2 == 0 && DialogAnswerer.Click(f, inputs[i + 1]);
                }
                box.Text = inputs[i + 1];
                return DialogAnswerer.Click(f, "OK");
            });
        }

        /// <summary>
        /// Like ProjectFileTests.Click but pumps more, since tools can queue several rounds of
        /// work.
        /// </summary>
        private static void Click(SPMainForm form, string item)
        {
            Field<BarItem>(form, item).PerformClick();
            Pump();
        }

        private static void Pump()
        {
            // Five rounds of DoEvents let messages posted by handlers that were themselves run
            // from the queue also be processed.
            for (int i = 0; i < 5; i++)
            {
                Application.DoEvents();
            }
        }

        // Sends a mouse event to the plan view at a world point or a pixel, as the control gets it from the window system.
        private static void Mouse(EVOpenGLControl plan, string evt, double x, double y, MouseButtons button = MouseButtons.Left) => Mouse(plan, evt, Point.Round(plan.WorldToScreen(x, y)), button);

        /// <summary>
        /// Calls Control's protected On&lt;evt&gt; method by reflection, so the control runs its
        /// own mouse handling without a real cursor.
        /// </summary>
        private static void Mouse(EVOpenGLControl plan, string evt, Point p, MouseButtons button = MouseButtons.Left)
        {
            // Only "MouseDoubleClick" reports a click count of 2; every other event reports 1.
            typeof(Control).GetMethod("On" + evt, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(plan, new object[] { new MouseEventArgs(button, evt == "MouseDoubleClick" ? 2 : 1, p.X, p.Y, 0) });
            Pump();
        }

        // Clicks the plan view at each world point (x, y) in turn.
        private static void ClickAt(EVOpenGLControl plan, params double[] xy)
        {
            // Each pair is a down and up at the same pixel, which the tools treat as a click.
            for (int i = 0; i < xy.Length; i += 2)
            {
                Mouse(plan, "MouseDown", xy[i], xy[i + 1]);
                Mouse(plan, "MouseUp", xy[i], xy[i + 1]);
            }
        }

        // Drags the mouse between two world points, as placed on the view before the drag.
        private static void Drag(EVOpenGLControl plan, double x1, double y1, double x2, double y2)
        {
            // Both pixels are worked out before the first event, so a tool that moves the view
            // during the drag, such as pan, still gets the pixels the drag started with.
            Point a = Point.Round(plan.WorldToScreen(x1, y1)), b = Point.Round(plan.WorldToScreen(x2, y2));
            Mouse(plan, "MouseDown", a);
            // A move through the midpoint comes before the final move, so the tool sees the drag
            // in progress and not a jump straight to its end.
            Mouse(plan, "MouseMove", new Point((a.X + b.X) / 2, (a.Y + b.Y) / 2));
            Mouse(plan, "MouseMove", b);
            Mouse(plan, "MouseUp", b);
        }

        private static T3DVector At(double x, double y, double z = 0) => new T3DVector(x, y, z);

        /// <summary>
        /// Points within 1 cm count as equal, which absorbs rounding of world points to whole
        /// pixels.
        /// </summary>
        private static void Near(T3DVector expected, T3DVector actual) => Assert.True(expected.MagnOfDifference(actual) < 0.01, "expected " + expected + ", got " + actual);

        private static T[] All<T>(SPBlast project) => project.Entities().OfType<T>().ToArray();

        /// <summary>
        /// Rounds to 3 decimal places so values derived through pixel positions or square roots
        /// compare exactly.
        /// </summary>
        private static double[] R(System.Collections.Generic.IEnumerable<double> values) => values.Select(v => Math.Round(v, 3)).ToArray();

        /// <summary>
        /// The status bar caption where the measuring and survey tools write their results.
        /// </summary>
        private static string Status(SPMainForm form) => Field<BarStaticItem>(form, "barStatusLabel").Caption;

        [Fact]
        public void DrawingToolsAddPointsTextLinesCirclesArrowsDimensionsAndNorthPoints()
        {
            WithPlan(new double[0], (form, project, plan, dialogs) =>
            {
                Click(form, "mnuPointTool");
                ClickAt(plan, 1, 2);
                Near(At(1, 2), All<PointClass>(project).Single().Coords);
                Click(form, "mnuTextTool");
                ClickAt(plan, -5, 5);
                // The text tool's input dialog, titled "Text", is answered with "Face".
                Assert.Equal("Face", All<TextClass>(project).Single().Text);
                Click(form, "mnuPolyLineTool");
                ClickAt(plan, 0, 10, 10, 10, 10, 0);
                // A double click ends the polyline; the two polylines each keep exactly three
                // corners.
                Mouse(plan, "MouseDoubleClick", 10, 0);
                Click(form, "mnuPolyGonTool");
                ClickAt(plan, -10, -2, -2, -2, -2, -8);
                Mouse(plan, "MouseDoubleClick", -2, -8);
                PolylineClass[] lines = All<PolylineClass>(project);
                Assert.Equal(new[] { PolylineClassType.Open, PolylineClassType.Closed }, lines.Select(l => l.PolylineType).ToArray());
                Assert.Equal(new[] { 3, 3 }, lines.Select(l => l.Count));
                Click(form, "mnuCircleTool");
                // Dragging from (-10, -10) to (-7, -6) spans 3 by 4 metres, so the radius is 5.
                Drag(plan, -10, -10, -7, -6);
                Assert.Equal(5.0, All<CircleClass>(project).Single().Radius, 2);
                Click(form, "mnuArrowTool");
                ClickAt(plan, 12, -12, 16, -12);
                // The arrow ends at the second clicked point, (16, -12).
                Assert.Contains(All<PolylineClass>(project), l => l.Name == "Arrow" && l.CoordsList[1].PlanDistance(At(16, -12)) < 0.01);
                Click(form, "mnuMeasureTool");
                ClickAt(plan, 0, 0, 3, 4);
                // From (0, 0) to (3, 4) is 5 m, as the status reports.
                Assert.StartsWith("5.00 m", Status(form));
                Click(form, "mnuDimensionTool");
                ClickAt(plan, 0, -15, 6, -15);
                // The dimension between x 0 and x 6 is labelled "6.00".
                Assert.Contains(All<TextClass>(project), t => t.Text == "6.00");
                Click(form, "mnuNorthPointTool");
                ClickAt(plan, 15, 15);
                Near(At(15, 15), All<NorthPointClass>(project).Single().Coords);
                Click(form, "mnuEditUndo");
                // One undo removes the north point that was added last.
                Assert.Empty(All<NorthPointClass>(project));
            }, "Text", "Face");
        }

        [Fact]
        public void HoleToolsAddHolesDummiesAndLeadInsAndLabelLoadAndMarkOutHoles()
        {
            WithPlan(new[] { 0.0, 0, 5, 0 }, (form, project, plan, dialogs) =>
            {
                SPHole[] holes = All<SPHole>(project);
                Click(form, "mnuHoleTool");
                ClickAt(plan, 0, 5);
                SPHole added = All<SPHole>(project).Last();
                // With holes 1 and 2 present, the added hole is labelled "3".
                Assert.Equal("3", added.HoleID);
                Assert.Equal(project.DefaultHoleLength, added.Length, 6);
                Click(form, "mnuDummyTool");
                ClickAt(plan, 5, 5);
                Near(At(5, 5), All<SPDummyHole>(project).Single().Coords);
                Click(form, "mnuLeadinTool");
                ClickAt(plan, -8, 0, 0.2, 0);
                // The lead-in's second click at (0.2, 0) lands near hole 1, and its end is placed
                // exactly on that hole's collar.
                Near(holes[0].Coords, All<BaseLeadin>(project).Single().End);
                Click(form, "mnuHoleLabelTool");
                ClickAt(plan, 5, 0);
                // The label dialog, titled "Hole label", is answered with "B7".
                Assert.Equal("B7", holes[1].HoleID);
                Click(form, "mnuInHoleDetLoadingTool");
                ClickAt(plan, 0, 0);
                Assert.Single(holes[0].EBSInits);
                Click(form, "mnuMarkOutTool");
                ClickAt(plan, 5, 0);
                Assert.True((holes[1].State & SPHoleState.Drilled) != 0);
                // Marking out shows the hole's east, north and RL, here the collar at (5, 0, 100).
                Assert.Contains("E 5.00 N 0.00 RL 100.00", Status(form));
                // Three holes now share label "1"; relabelling must make every label distinct
                // while hole 1 keeps "1".
                added.HoleID = holes[1].HoleID = "1";
                Click(form, "mnuToolsRelabelDuplicates");
                string[] ids = project.Holes().Select(h => h.HoleID).ToArray();
                Assert.Equal(ids.Distinct().Count(), ids.Length);
                Assert.Equal("1", holes[0].HoleID);
                Click(form, "mnuEditUndo");
                // Undo restores both relabelled holes to "1".
                Assert.Equal(new[] { "1", "1" }, new[] { added.HoleID, holes[1].HoleID });
            }, "Hole label", "B7");
        }

        [Fact]
        public void TimingToolsTieHolesAndSetFiringTimes()
        {
            WithPlan(new[] { 0.0, 0, 5, 0, 10, 0, 0, -4, 5, -4, 10, -4 }, (form, project, plan, dialogs) =>
            {
                SPHole[] holes = All<SPHole>(project);
                Click(form, "mnuTieTool");
                // Dragging from one hole to another ties them; the later drag, 0 to 5, is the last
                // tie.
                Drag(plan, 5, 0, 10, 0);
                Drag(plan, 0, 0, 5, 0);
                SPTie tie = All<SPTie>(project).Last();
                Assert.Equal(new[] { holes[0].ID, holes[1].ID }, new[] { tie.FromHole, tie.ToHole });
                // The chain 1 → 2 → 3 gives times 0, delay and twice the delay.
                Assert.Equal(new[] { 0, tie.Delay, 2 * tie.Delay }, holes.Take(3).Select(h => h.FiringTime));
                Click(form, "mnuEditUndo");
                // Undo removes only the last tie, leaving hole 1 at 0 and hole 3 one delay after
                // hole 2.
                Assert.Equal(new[] { 0, 0, tie.Delay }, holes.Take(3).Select(h => h.FiringTime));
                Click(form, "mnuEBSOpeningPtTool");
                ClickAt(plan, 0, 0);
                // From the opening point at hole (0, 0), time is 8 per metre of plan distance.
                // Hole (0, -4) is 4 m away and gets 32; hole (5, -4) is √41 m away and gets 8√41;
                // hole (10, -4) gets 8√116.
                Assert.Equal(R(new[] { 0.0, 40, 80, 32, 8 * Math.Sqrt(41), 8 * Math.Sqrt(116) }), R(holes.Select(h => h.FiringTime)));
                Click(form, "mnuEncodingPathTool");
                ClickAt(plan, 10, -4, 5, -4, 0, -4);
                // The encoding path starts at (10, -4) with 0 and adds 25 for each following hole.
                Assert.Equal(new[] { 50.0, 25, 0 }, holes.Skip(3).Select(h => h.FiringTime).ToArray());
                Click(form, "mnuEBSTimeSetTool");
                ClickAt(plan, 10, 0);
                // The set-time dialog, titled "3", is answered with 300.
                Assert.Equal(300.0, holes[2].FiringTime);
                Click(form, "mnuEBSVeeSetTool");
                ClickAt(plan, 0, 0, 10, 0);
                // The vee set between holes (0, 0) and (10, 0) brings the first row back to 0, 40
                // and 80, with the second row still at 50, 25 and 0.
                Assert.Equal(R(new[] { 0.0, 40, 80, 50, 25, 0 }), R(holes.Select(h => h.FiringTime)));
                for (int r = 0; r < 2; r++)
                {
                    var row = new SPRow();
                    row.HoleIDs.AddRange(holes.Skip(3 * r).Take(3).Select(h => h.ID));
                    // One row per three holes, and an EBS initiator in every hole, give the EBS
                    // set tools something to program.
                    project.AddEntity(row, false);
                }
                Array.ForEach(holes, h => h.EBSInits.Add(new SPEBSInit()));
                Field<Galmevo.SPCommon.Forms.ucEBSToolBar>(form, "ucEBSTool1").StartDelay = 100;
                Click(form, "mnuEBSSetTool");
                Drag(plan, 10, -4, 0, -4);
                ClickAt(plan, 10, 0);
                // With a start delay of 100, the dragged second row gets 100, 125 and 150 from
                // (10, -4) back to (0, -4), then the clicked hole gets 175; holes 1 and 2 keep -1.
                Assert.Equal(new[] { -1.0, -1, 175, 150, 125, 100 }, holes.Select(h => h.EBSInits.Single().ProgramTime));
                Click(form, "mnuEBSRowSetTool");
                Drag(plan, 10, -4, 10, 0);
                // The row set dragged from the second row to the first gives the first row 200 to
                // 250 and the second row 100 to 150, in x order.
                Assert.Equal(new[] { 200.0, 225, 250, 100, 125, 150 }, holes.Select(h => h.EBSInits.Single().ProgramTime));
                Click(form, "mnuEditUndo");
                // Undo brings back the firing times from before the row set.
                Assert.Equal(R(new[] { 0.0, 40, 175, 150, 125, 100 }), R(holes.Select(h => h.FiringTime)));
            }, "3", "300");
        }

        [Fact]
        public void LayoutToolsLayRowsPatternsAndFillsAtTheDesignSpacing()
        {
            WithPlan(new double[0], (form, project, plan, dialogs) =>
            {
                project.HoleSpacing = 4;
                Click(form, "mnuRowTool");
                ClickAt(plan, -15, 10, -3, 10);
                SPRow row = All<SPRow>(project).Single();
                // A row from x -15 to -3 is 12 m, so four holes 4 m apart.
                Assert.Equal(R(new[] { -15.0, -11, -7, -3 }), R(row.Holes.Select(h => h.Coords.X)));
                Click(form, "mnuPatternTool");
                ClickAt(plan, 0, -2, 8, -2);
                Assert.Equal(4, All<SPRow>(project).Length);
                // The pattern lays three rows of three holes with the middle row shifted by 2 m,
                // half the spacing, and the rows step 4 m down from y -2.
                Assert.Equal(R(new[] { 0.0, 4, 8, 2, 6, 10, 0, 4, 8 }), R(All<SPHole>(project).Skip(4).Select(h => h.Coords.X)));
                Assert.Equal(R(new[] { -2.0, -6, -10 }), R(All<SPRow>(project).Skip(1).Select(r => r.Holes.First().Coords.Y)));
                Click(form, "mnuEditUndo");
                Assert.Equal(4, All<SPHole>(project).Length);
                // The second row hole is moved off the line, to (-12, 12), to see packing put it
                // back at (-11, 10).
                BaseNode moved = row.Holes.ElementAt(1);
                moved.Coords = At(-12, 12);
                Click(form, "mnuPackRowsTool");
                ClickAt(plan, -15, 10);
                Near(At(-11, 10), moved.Coords);
                Click(form, "mnuBaselineTool");
                ClickAt(plan, -15, 14, -3, 14);
                Near(At(-3, 14), All<SPBaseline>(project).Single().End);
                Click(form, "mnuPolyGonTool");
                ClickAt(plan, -20, -20, -11, -20, -11, -15, -20, -15);
                Mouse(plan, "MouseDoubleClick", -20, -15);
                Click(form, "mnuFillPolygonWizard");
                ClickAt(plan, -16, -17);
                // The 9 by 5 m polygon is filled with two holes, at x -18 and -14.
                Assert.Equal(R(new[] { -18.0, -14 }), R(All<SPHole>(project).Skip(4).Select(h => h.Coords.X)));
                Click(form, "mnuPolyLineTool");
                ClickAt(plan, 10, 10, 18, 10);
                Mouse(plan, "MouseDoubleClick", 18, 10);
                ClickAt(plan, 10, 5, 18, 5);
                Mouse(plan, "MouseDoubleClick", 18, 5);
                Click(form, "mnuToolsDrillBetweenLinesTool");
                // Clicking between the lines at y 10 and y 5 drills holes at 4 m steps with
                // collars on the first line and toes on the second.
                ClickAt(plan, 13, 10.5, 13, 4.5);
                SPHole[] between = All<SPHole>(project).Skip(6).ToArray();
                Assert.Equal(R(new[] { 10.0, 14, 18 }), R(between.Select(h => h.Coords.X)));
                Assert.All(between, h => Near(At(h.Coords.X, 5), h.Toe));
                Click(form, "mnuOptimizeTool");
                // Nine holes in all, from the row, the fill and the lines, are given loading
                // orders 1 to 9.
                Assert.Equal(Enumerable.Range(1, 9), All<SPHole>(project).Select(h => h.LoadingOrder).OrderBy(o => o));
                Click(form, "mnuEditUndo");
                Assert.All(All<SPHole>(project), h => Assert.Equal(0, h.LoadingOrder));
            });
        }

        [Fact]
        public void SurveyToolsAddStationsGradePegsAndMonitorPointsAndMeasureVolumes()
        {
            WithPlan(new[] { 2.0, 2, 6, 2 }, (form, project, plan, dialogs) =>
            {
                Click(form, "mnuSurveyPtTool");
                ClickAt(plan, -10, 10);
                Assert.Equal("STN9", All<SPSurveyStationClass>(project).Single().Name);
                Click(form, "mnuGradePegTool");
                ClickAt(plan, -10, 5);
                // The grade peg dialog value 95.5 becomes the point's z.
                Near(At(-10, 5, 95.5), All<PointClass>(project).Single().Coords);
                Click(form, "mnuMonitorPtTool");
                ClickAt(plan, 15, 15);
                Near(At(15, 15), All<SPMonitorPointClass>(project).Single(p => p.Name == "House").Coords);
                Click(form, "mnuPolyGonTool");
                ClickAt(plan, 0, 0, 10, 0, 10, 5, 0, 5);
                Mouse(plan, "MouseDoubleClick", 0, 5);
                Click(form, "mnuVolumeTool");
                ClickAt(plan, 4, 1);
                // The 10 by 5 polygon has an area of 50 m², and both holes lie inside it.
                Assert.Equal("Area 50.0 m², volume 500 m³ (2 holes)", Status(form));
                Click(form, "mnuHoleMeasureTool");
                ClickAt(plan, 2, 2, 6, 2);
                Assert.StartsWith("1 - 2: plan 4.00 m", Status(form));
                // A surface at z 100 along y -30 and z 110 along y 30 is added directly, so at y 0
                // it reads 105.
                project.AddEntity(new EVSurfaceClass { Name = "Topo", Delaunay = new EVDelaunay(new[] { At(-30, -30, 100), At(30, -30, 100), At(30, 30, 110), At(-30, 30, 110) }) }, false);
                Click(form, "mnuSurfaceManager");
                ClickAt(plan, -20, 0);
                Assert.EndsWith("RL 105.00", Status(form));
                // Clicking in the surface manager also selects the surface.
                Assert.IsType<EVSurfaceClass>(project.Selected().Single());
                SPHole hole = All<SPHole>(project)[1];
                Click(form, "mnuBoreTrackTool");
                ClickAt(plan, 6, 2);
                PolylineClass track = All<PolylineClass>(project).Single(l => l.PolylineType == PolylineClassType.pctHoleTrack);
                Near(hole.Toe, track.CoordsList[1]);
                Click(form, "mnuLaserWizard");
                ClickAt(plan, 6, 2);
                // The laser pick-up value "6.5,2.5,101" moves the collar there, and the toe
                // follows to stay 10 m below.
                Near(At(6.5, 2.5, 101), hole.Coords);
                Near(At(6.5, 2.5, 91), hole.Toe);
                Click(form, "mnuGammaProfileTool");
                ClickAt(plan, 6.5, 2.5);
                // The profile log dialog is given two lines, 10 and 20, which become the hole's
                // gamma log; undo empties it.
                Assert.Equal(new[] { 10.0, 20 }, hole.SPGammaLog);
                Click(form, "mnuEditUndo");
                Assert.Empty(hole.SPGammaLog);
                Click(form, "mnuPolyLineTool");
                ClickAt(plan, -10, -10, 10, -10);
                Mouse(plan, "MouseDoubleClick", 10, -10);
                Click(form, "mnuToolsSurfacesBatterTool");
                ClickAt(plan, 0, -12);
                PolylineClass toe = All<PolylineClass>(project).Last();
                Near(At(-10, -12, -2), toe.CoordsList[0]);
                Near(At(10, -12, -2), toe.CoordsList[1]);
            }, "Survey station", "STN9", "Grade peg", "95.5", "Monitor point", "House", "Laser pick-up", "6.5,2.5,101", "Profile log of hole 2", "10\r\n20", "Batter", "45,2");
        }

        [Fact]
        public void SelectToolPicksByClickAndBoxAndItsMenuActsOnTheSelectionAndListsRecentTools()
        {
            WithPlan(new[] { 0.0, 0, 5, 0, 10, 0 }, (form, project, plan, dialogs) =>
            {
                SPHole[] holes = All<SPHole>(project);
                Click(form, "mnuPolyLineTool");
                ClickAt(plan, 0, 8, 10, 8);
                Mouse(plan, "MouseDoubleClick", 10, 8);
                Click(form, "mnuToolsHolesCheckForDuplicates");
                // These two tools are used before switching to select, so they are what the menu's
                // recent-tool entries list.
                Click(form, "mnuToolsDrillBetweenLinesTool");
                Click(form, "mnuEVSelectTool");
                ClickAt(plan, 5, 0);
                Assert.Equal(new BaseEntity[] { holes[1] }, project.Selected().ToArray());
                Drag(plan, -2, -2, 7, 2);
                // The box from (-2, -2) to (7, 2) takes the holes at x 0 and 5 but not 10.
                Assert.Equal(new BaseEntity[] { holes[0], holes[1] }, project.Selected().ToArray());
                ClickAt(plan, 3, 8);
                Assert.IsType<PolylineClass>(project.Selected().Single());
                var menu = Field<PopupMenu>(form, "popupMenuTools");
                Mouse(plan, "MouseDown", 3, 8, MouseButtons.Right);
                Mouse(plan, "MouseUp", 3, 8, MouseButtons.Right);
                // The popup is hidden at once so it does not stay open; its item links are read
                // afterwards.
                menu.HidePopup();
                BarItem[] items = menu.ItemLinks.Cast<BarItemLink>().Select(l => l.Item).ToArray();
                var midpoint = Field<BarButtonItem>(form, "mnuCreateMidPoint");
                Assert.Contains(midpoint, items);
                Assert.Equal(BarItemVisibility.Always, midpoint.Visibility);
                // With a polyline selected, the midpoint action is shown and the set-horizon
                // action is hidden.
                Assert.Equal(BarItemVisibility.Never, Field<BarButtonItem>(form, "mnuSetHorizon").Visibility);
                Assert.Same(Field<BarItem>(form, "mnuToolsHolesCheckForDuplicates"), items.Last());
                midpoint.PerformClick();
                // The midpoint of the line from (0, 8) to (10, 8) is (5, 8).
                Near(At(5, 8), All<PointClass>(project).Single().Coords);
                items[items.Length - 2].PerformClick();
                // The next-to-last menu item reselects the drill-between-lines tool, leaving its
                // button down.
                Assert.True(Field<BarButtonItem>(form, "mnuToolsDrillBetweenLinesTool").Down);
            });
        }

        [Fact]
        public void ViewToolsZoomPanRotateAndUndoTheirChanges()
        {
            WithPlan(new[] { 30.0, 30, 50, 40 }, (form, project, plan, dialogs) =>
            {
                Func<double[]> view = () => new[] { plan.Viewport.CentreX, plan.Viewport.CentreY, plan.Viewport.Scale, plan.Viewport.UpAngle };
                double[] start = view();
                Click(form, "mnuZoomTool");
                Drag(plan, -30, -25, 50, 25);
                // The box from (-30, -25) to (50, 25) is 80 by 50 m and centred on (10, 0); the
                // scale fits it to the client area with a 0.9 margin.
                Assert.Equal(R(new[] { 10, 0, 0.9 * Math.Min(plan.ClientSize.Width / 80.0, plan.ClientSize.Height / 50.0), Math.PI / 2 }), R(view()));
                Click(form, "mnuUndoZoomTool");
                Assert.Equal(R(start), R(view()));
                Click(form, "mnuZoomInTool");
                // Zoom in multiplies the scale by 1.25, from 10 to 12.5, and zoom out divides it
                // back.
                Assert.Equal(12.5, plan.Viewport.Scale, 6);
                Click(form, "mnuZoomOutTool");
                Assert.Equal(10.0, plan.Viewport.Scale, 6);
                Click(form, "mnuUndoZoomTool");
                // Two undos are needed here, one for the zoom out and one for the zoom in.
                Click(form, "mnuUndoZoomTool");
                Assert.Equal(R(start), R(view()));
                Click(form, "mnuPanTool");
                Drag(plan, 0, 0, 4, -3);
                // Dragging 4 m east and 3 m south moves the centre by the opposite amount, to (-4,
                // 3).
                Assert.Equal(R(new[] { -4, 3, 10, Math.PI / 2 }), R(view()));
                Click(form, "mnuZoomAllTool");
                Assert.True(plan.ClientRectangle.Contains(Point.Round(plan.WorldToScreen(30, 30))) && plan.ClientRectangle.Contains(Point.Round(plan.WorldToScreen(50, 40))));
                // Zoom all centres on (40, 35), halfway between the two holes.
                Assert.Equal(R(new[] { 40.0, 35 }), R(view().Take(2)));
                Click(form, "mnuRotateViewsTool");
                Drag(plan, 40, 35, 45, 35);
                Assert.NotEqual(Math.PI / 2, plan.Viewport.UpAngle, 3);
                Click(form, "mnuNorthTool");
                Assert.Equal(Math.PI / 2, plan.Viewport.UpAngle, 6);
                Click(form, "mnuUndoZoomTool");
                // Undo after the north tool brings back the rotated view.
                Assert.NotEqual(Math.PI / 2, plan.Viewport.UpAngle, 3);
            });
        }

        [Fact]
        public void HoleToolsEditLoadingOpenSectionsAndEditors()
        {
            WithPlan(new[] { 0.0, 0, 5, 0 }, (form, project, plan, dialogs) =>
            {
                Click(form, "mnuLoadingTool");
                ClickAt(plan, 5, 0);
                HoleLoadingDeck deck = All<SPHole>(project)[1].Loading.Decks.Single();
                // The "Loading: top,bottom,product" answer "2.5,10,ANFO" becomes the deck's top,
                // bottom and explosive.
                Assert.Equal(new object[] { 2.5, 10.0, "ANFO" }, new object[] { deck.Top, deck.Bottom, deck.Explosive.RID });
                Click(form, "mnuToolsCrossSection");
                ClickAt(plan, -5, 0, 10, 0);
                Assert.True(Field<Form>(form, "_SectionView").Visible);
                Click(form, "mnuProfileTool");
                ClickAt(plan, 5, 0);
                Assert.Contains(dialogs.Dialogs, d => d.Text == "Edit");
            }, "Edit", "Cancel", "Loading: top,bottom,product", "2.5,10,ANFO");
        }

        [Fact]
        public void PointsSnapToTheNearestObjectPointOrGridNodeAsTheSnapOptionSays()
        {
            WithPlan(new[] { 0.0, 0 }, (form, project, plan, dialogs) =>
            {
                var snap = Field<RadioGroup>(form, "radioSnapToOptions");
                Click(form, "mnuPointTool");
                try
                {
                    ClickAt(plan, 0.3, 0.2, 2, 2);
                    snap.SelectedIndex = 2;
                    ClickAt(plan, 13, 8);
                    snap.SelectedIndex = 0;
                    ClickAt(plan, 0.3, 0.2);
                }
                finally
                {
                    // Option 1 is put back even on failure, since the setting outlives this test.
                    snap.SelectedIndex = 1;
                }
                T3DVector[] points = All<PointClass>(project).Select(p => p.Coords).ToArray();
                // Under option 1 the click at (0.3, 0.2) snaps to the hole collar, taking its z of
                // 100, while (2, 2), with nothing near, stays as clicked.
                Near(At(0, 0, 100), points[0]);
                Near(At(2, 2), points[1]);
                // Under option 2 the click at (13, 8) lands on the grid node (10, 10).
                Near(At(10, 10), points[2]);
                Near(At(0.3, 0.2), points[3]);
                Click(form, "mnuPolyLineTool");
                ClickAt(plan, 5, 5);
                Mouse(plan, "MouseMove", 8, 5);
                ClickAt(plan, 8.3, 5.2);
                Mouse(plan, "MouseDoubleClick", 8.3, 5.2);
                // The second corner keeps the clicked point (8.3, 5.2) even after the cursor has
                // moved over (8, 5).
                Near(At(8.3, 5.2), All<PolylineClass>(project).Single().CoordsList[1]);
            });
        }

        [Fact]
        public void APolylineEndsOnEnterEscapeDropsItAndAPolygonNeedsThreeCorners()
        {
            WithPlan(new double[0], (form, project, plan, dialogs) =>
            {
                // Key presses go through Control's protected OnKeyDown, invoked by reflection on
                // the plan view.
                Action<Keys> key = k => typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(plan, new object[] { new KeyEventArgs(k) });
                Click(form, "mnuPolyLineTool");
                ClickAt(plan, 0, 0, 5, 0);
                key(Keys.Escape);
                ClickAt(plan, 0, 5, 5, 5, 5, 10);
                key(Keys.Enter);
                // The surviving polyline is the one begun at (0, 5), ended by Enter.
                Near(At(0, 5), All<PolylineClass>(project).Single().CoordsList[0]);
                Click(form, "mnuPolyGonTool");
                ClickAt(plan, -10, -10, -5, -10);
                Mouse(plan, "MouseDoubleClick", -5, -10);
                // The two-corner polygon added nothing, so only the Enter-ended polyline exists.
                Assert.Single(All<PolylineClass>(project));
                Assert.Single(project.UndoManager.Last20UndoDescriptions());
            });
        }
    }
}
