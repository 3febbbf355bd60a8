/*
 * UI tests that drive the main window's hole, row, product, find and survey tools through their
 * real menu items and check the project that results. Run makes a fresh project through the New
 * menu item, adds evenly spaced vertical holes, hands them to the test body and answers each modal
 * dialog with the test's answer functions, falling back to declining the save prompt. Click,
 * RightClick and ClickAt stand in for the user and pump the message loop, so handlers and dialogs
 * have finished before an assertion runs. Choose and Fill build the answer functions, and Do lets
 * their side effects sit inside a chain of boolean conditions.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Galmevo.ShotPlus;
using Galmevo.SPCommon;
using Galmevo.SPCommon.Forms;
using Xunit;

namespace ShotPlus.Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel, so they take turns with the shared main
    /// window and Application.OpenForms.
    /// </summary>
    [Collection("UI")]
    public class HoleToolsTests
    {
        // A new project with holes H1, H2 ... from z 100 to 90 at x = 0, 10, 20 ...; the answers are tried in turn; it is left unsaved, with no recovery copy.
        private static void Run(int holes, Action<SPMainForm, SPBlast, SPHole[]> test, params Func<Form, bool>[] answers)
        {
            // The answer function returns true when it handled a form. Any stops at the first
            // answer that accepts it. Because && binds tighter than ||, the save prompt is
            // answered No only when no answer took the form.
            MainWindowTests.WithMainWindow((form, dialogs) =>
            {
                // The project field is read only after New, so p is the fresh blast that the holes
                // go into.
                Click(form, "mnuFileNew");
                var p = MainWindowTests.Field<SPBlast>(form, "_Project");
                for (int i = 0; i < holes; i++)
                {
                    // Hole i sits at x = 10 * i with its collar at z 100 and its toe at z 90. For
                    // example, i = 2 gives a hole at x 20 named "H3".
                    Hole(p, 10 * i, 0, 90).HoleID = "H" + (i + 1);
                }
                // The tests index this array in the order of p.Holes(), so holes[0] is H1.
                test(form, p, p.Holes().Cast<SPHole>().ToArray());
            }, f => answers.Any(a => a(f)) || DialogAnswerer.MessageText(f) == Galmevo.ShotPlus.Properties.StrResources.stWishToSave && DialogAnswerer.Click(f, "No"));
        }

        /// <summary>
        /// Collar and toe share x and y, so each hole is vertical. The collar is always at z 100
        /// and only the toe depth varies.
        /// </summary>
        private static SPHole Hole(SPBlast p, double x, double y, double toe) => SPHole.AddHole(p, new T3DVector(x, y, 100), new T3DVector(x, y, toe), null, Guid.NewGuid());

        // Selects the items given, when any, and clicks the menu item.
        private static void Click(SPMainForm form, string item, params BaseEntity[] selection)
        {
            // With no items given, the current selection is kept. Tests rely on this, either after
            // p.SelectNone() or to reuse the selection of an earlier click.
            if (selection.Length > 0)
            {
                MainWindowTests.Field<SPBlast>(form, "_Project").SelectRange(selection);
            }
            // PerformClick raises the item's click as the menu would. DoEvents then lets the
            // posted messages and the dialogs it opens run before the caller asserts.
            MainWindowTests.Field<BarItem>(form, item).PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// Returning the entity lets a test create it, add it and pass it as the selection in one
        /// expression.
        /// </summary>
        private static T Add<T>(SPBlast p, T entity) where T : BaseEntity
        {
            p.AddEntity(entity);
            return entity;
        }

        /// <summary>
        /// The numbers are flat x, y pairs, all at z 100, and an odd trailing value is dropped by
        /// the integer division. For example, 0, 50, 9, 50 gives (0,50,100) and (9,50,100).
        /// </summary>
        private static PolylineClass Line(SPBlast p, PolylineClassType type, params double[] xy) =>
            Add(p, new PolylineClass(type, Enumerable.Range(0, xy.Length / 2).Select(i => new T3DVector(xy[2 * i], xy[2 * i + 1], 100)), null));

        // Answers an all-or-selected dialog with the choice whose caption starts with the words given.
        private static Func<Form, bool> Choose(Func<string> words) => f => f.Modal && DialogAnswerer.AllControls(f).OfType<RadioButton>().Any()
            && Do(() => DialogAnswerer.AllControls(f).OfType<RadioButton>().First(r => r.Text.StartsWith(words())).Checked = true) && DialogAnswerer.Click(f, "OK");

        /// <summary>
        /// The dialog is matched by its type name or by its caption. Do turns the fill into true,
        /// so OK is clicked only after the fields are set.
        /// </summary>
        private static Func<Form, bool> Fill(string dialog, Action<Form> fill) => f => (f.GetType().Name == dialog || f.Text == dialog) && Do(() => fill(f)) && DialogAnswerer.Click(f, "OK");

        /// <summary>
        /// Lets a statement take part in an &amp;&amp; chain. It always runs the action and always
        /// returns true.
        /// </summary>
        private static bool Do(Action action)
        {
            action();
            return true;
        }

        /// <summary>
        /// Finds the newest visible form of that type, such as a modeless find dialog. Last throws
        /// when none is open, which fails the test.
        /// </summary>
        private static Form Open(string type) => Application.OpenForms.Cast<Form>().Last(f => f.GetType().Name == type && f.Visible);

        /// <summary>
        /// Writes into the first text box and optionally clicks a button. The form is returned so
        /// that calls can be chained on one dialog.
        /// </summary>
        private static Form Type(Form f, string text, string button = null)
        {
            DialogAnswerer.AllControls(f).OfType<TextBox>().First().Text = text;
            if (button != null)
            {
                DialogAnswerer.Click(f, button);
                Application.DoEvents();
            }
            return f;
        }

        /// <summary>
        /// The IDs of the selected holes, in the order that Selected yields them.
        /// </summary>
        private static string[] Found(SPBlast p) => p.Selected<SPHole>().Select(h => h.HoleID).ToArray();

        // Presses a mouse button on the plan view at a point of the plan.
        private static void ClickAt(SPMainForm form, double x, double y, MouseButtons button = MouseButtons.Left)
        {
            // WorldToScreen maps the plan point to a pixel of the view, so the click lands where
            // that point is drawn.
            var view = MainWindowTests.Field<EVOpenGLControl>(form, "glControl1");
            System.Drawing.PointF at = view.WorldToScreen(x, y);
            // OnMouseDown is protected, so reflection calls it directly with one click and no
            // wheel delta, and no real mouse input is needed.
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { new MouseEventArgs(button, 1, (int)at.X, (int)at.Y, 0) });
            Application.DoEvents();
        }

        // Whether the plan view draws the target ring (its blue) at the plan point x, y.
        private static bool RingShown(EVOpenGLControl view, double x, double y)
        {
            // Zooming to a fixed box around the origin makes the pixel position of the sampled
            // point repeatable.
            view.ZoomToBox(-5, -5, 5, 5);
            using (var bitmap = new System.Drawing.Bitmap(view.Width, view.Height))
            {
                view.DrawToBitmap(bitmap, new System.Drawing.Rectangle(0, 0, view.Width, view.Height));
                System.Drawing.PointF at = view.WorldToScreen(x, y);
                // Samples nine pixels in a column, from four above the point to four below it. Any
                // strongly blue pixel with little red counts, so a thin ring that passes just off
                // the exact pixel is still found.
                return Enumerable.Range(-4, 9).Select(d => bitmap.GetPixel((int)at.X, (int)at.Y + d)).Any(c => c.B > 200 && c.R < 120);
            }
        }

        // Right-clicks the plan view and clicks the shown item of its menu with the caption given.
        private static void RightClick(SPMainForm form, string caption, params BaseEntity[] selection)
        {
            // The selection is always replaced here, even when no items are given.
            MainWindowTests.Field<SPBlast>(form, "_Project").SelectRange(selection);
            // The right click at the origin opens the tools popup, whose items depend on the
            // selection.
            ClickAt(form, 0, 0, MouseButtons.Right);
            var menu = MainWindowTests.Field<PopupMenu>(form, "popupMenuTools");
            // Single throws unless exactly one visible, enabled item has the caption, so a hidden
            // or disabled item fails the test.
            BarItem item = menu.ItemLinks.Cast<BarItemLink>().Select(l => l.Item).Single(i => i.Caption == caption && i.Visibility == BarItemVisibility.Always && i.Enabled);
            // The popup is closed before the click so that it is not left open over the view.
            menu.HidePopup();
            item.PerformClick();
        }

        [Fact]
        public void HolesAreAddedAtPointsAlongAPolylineAndFromLines()
        {
            Run(0, (form, p, none) =>
            {
                // With no point selected, the tool adds no hole.
                Click(form, "mnuToolsHolesAddAtPoints");
                Assert.Equal(0, p.HoleCount);
                Click(form, "mnuToolsHolesAddAtPoints", Add(p, new PointClass(new T3DVector(1, 2, 100), null)));
                // The hole is put below the selected point at (1,2), and its toe ends at z 90.
                Assert.Equal("1,2,90", p.Holes().Single().Toe.ToString());
                Click(form, "mnuToolsHolesAddAlongPolyline", Line(p, PolylineClassType.Open, 0, 50, 9, 50));
                // The line along y 50 is 9 long and gets holes at x 0, 3, 6 and 9.
                Assert.Equal(new[] { 0.0, 3, 6, 9 }, p.Holes().Where(h => h.Coords.Y == 50).Select(h => h.Coords.X));
                Click(form, "mnuToolsHolesCreateFromLines", Add(p, new PolylineClass(PolylineClassType.Open, new[] { new T3DVector(4, 4, 80), new T3DVector(5, 4, 100) }, null)));
                // The line runs from (4,4,80) up to (5,4,100), and the hole's collar is at the
                // higher end with its toe at the lower one.
                Assert.Equal("5,4,100 4,4,80", p.Holes().Select(h => h.Coords + " " + h.Toe).Last());
            });
        }

        [Fact]
        public void HolesMoveToPointsThoseOutsideAPolygonAreDeletedAndALockedLayerKeepsThemUnselected()
        {
            Run(3, (form, p, holes) =>
            {
                // Selecting hole H1 together with the point moves H1 over the point, so its toe
                // ends at (1,1,90).
                Click(form, "mnuToolsHolesMoveToSelectedPoints", holes[0], Add(p, new PointClass(new T3DVector(1, 1, 100), null)));
                Assert.Equal("1,1,90", holes[0].Toe.ToString());
                p.SelectNone();
                // Nothing is selected, so no polygon is given and all three holes remain.
                Click(form, "mnuToolsHolesDeleteOutsidePolygon");
                Assert.Equal(3, p.HoleCount);
                // The polygon spans x -5 to 15, which holds H1 at x 0 and H2 at x 10 but not H3 at
                // x 20, so only H3 is deleted.
                Click(form, "mnuToolsHolesDeleteOutsidePolygon", Line(p, PolylineClassType.Closed, -5, -5, 15, -5, 15, 5, -5, 5));
                Assert.Equal(new[] { "H1", "H2" }, p.Holes().Select(h => h.HoleID));
                // After this item, select all picks no hole. After mnuLockHolesTool it picks both
                // remaining holes.
                Click(form, "mnuUnlockHoles");
                p.SelectAll();
                Assert.Empty(Found(p));
                Click(form, "mnuLockHolesTool");
                p.SelectAll();
                Assert.Equal(2, Found(p).Length);
            });
        }

        [Fact]
        public void PointsAreMadeAtGradeChargeToeAndToePolylinesAlongTheBoretracksAndProfileLogsAreEditedAndCleared()
        {
            Run(2, (form, p, holes) =>
            {
                // The Design snapshot is taken while the hole is still vertical, before its toe is
                // moved.
                holes[0].Snapshots.Add(new SPHoleSnapshot { Description = "Design", State = holes[0].ToXml() });
                holes[0].Toe = new T3DVector(0, 10, 90);
                // Both holes get a subdrill of 1, so their grade lies 1 above the toe at z 91.
                holes[0].Subdrill = holes[1].Subdrill = 1;
                // The deck runs from 3 to 8 below the collar, so the bottom of the charge is at z
                // 92.
                holes[1].Loading.Decks.Add(new HoleLoadingDeck(new ExplResource("ANFO", "ANFO"), 3, 8));
                Click(form, "mnuToolsHolesCreatePointsAtGrade");
                Click(form, "mnuToolsHolesCreatePointsAtGradeWithBoretrak");
                Click(form, "mnuToolsHolesCreatePointsAtChargeToe");
                Click(form, "mnuToolsHolesCreatePointsAtToe", holes[1]);
                Func<string, string> points = id => string.Join(" ", p.Entities().OfType<PointClass>().Where(x => x.Name == id).Select(x => x.Coords));
                // H1 runs from (0,0,100) to (0,10,90), 14.142 long. Going 1 back from the toe
                // along that track gives (0, 9.293, 90.707), while the plain grade point stays
                // vertical at (0,0,91).
                Assert.Equal("0,0,91 0,9.293,90.707", points("H1"));
                // H2 gets grade, boretrak grade, charge toe at z 92, and a toe point because it
                // alone was selected for the last tool.
                Assert.Equal("10,0,91 10,0,91 10,0,92 10,0,90", points("H2"));
                Click(form, "mnuToolsHolesCreatePolylineOfBoretrak");
                // H2 is still selected from the toe tool, so only its polyline is made, and the
                // line's second point is its toe.
                Assert.Equal("H2:10,0,90", p.Entities().OfType<PolylineClass>().Select(l => l.Name + ":" + l.CoordsList[1]).Single());
                p.SelectNone();
                // With no hole selected the tool changes nothing. With H2 selected, the Fill
                // answer types one value per line, which gives [10, 35].
                Click(form, "mnuToolsHolesGammaProfileLogging");
                Click(form, "mnuToolsHolesGammaProfileLogging", holes[1]);
                Assert.Equal(new[] { 10.0, 35 }, holes[1].SPGammaLog);
                holes[0].SPGammaLog.Add(5);
                Click(form, "mnuToolsHolesClearProfileLogging");
                DialogAnswerer.Click(Open("frmClearProfileLogsDlg"), "Clear");
                // H2 is still selected, so clearing empties only its log and H1 keeps its single
                // value.
                Assert.Equal("1 0", holes[0].SPGammaLog.Count + " " + holes[1].SPGammaLog.Count);
            }, Fill("frmGammaLogDlg", f => Type(f, "10\r\n35")));
        }

        [Fact]
        public void HolesAreEmptiedLoadedConcatenatedAndGivenALoadingFactor()
        {
            // The closure reads choice when a dialog shows, so setting it later in the test
            // changes the answer to the next dialog.
            string choice = "Selected";
            Run(3, (form, p, holes) =>
            {
                // With "Selected", only H1 receives the Emulsion deck from 2 to 9, which the Fill
                // answer types in.
                Click(form, "mnuToolsHolesEditLoading", holes[0]);
                Assert.Equal("Emulsion", holes[0].Loading.Decks.Single().Explosive.Name);
                Assert.Empty(holes[1].Loading.Decks);
                choice = "All";
                // With "All", every hole gets the factor that the third answer types in.
                Click(form, "mnuToolsHolesSetLoadingF");
                Assert.All(holes, h => Assert.Equal(0.8, h.LoadingFactor));
                holes[1].Loading.Decks.Add(new HoleLoadingDeck(new ExplResource("ANFO", "ANFO"), 3, 8));
                Click(form, "mnuToolsHolesEmpty");
                Assert.Empty(holes[1].Loading.Decks);
                Assert.Single(holes[0].Loading.Decks);
                Assert.Equal(Galmevo.ShotPlus.Properties.StrResources.stAfterEmpty, form.GetStatus());
                // The new hole has the same collar as H3 but ends at z 80. After concatenating,
                // the count stays 3 and H3's toe drops to z 80.
                Hole(p, 20, 0, 80);
                Click(form, "mnuToolHolesConcatenate");
                Assert.Equal(3, p.HoleCount);
                Assert.Equal(80, holes[2].Toe.Z);
            }, Choose(() => choice), Fill("Loading: top,bottom,product", f => Type(f, "2,9,Emulsion")),
                f => f.Text == "Loading factor" && DialogAnswerer.AllControls(f).OfType<TextBox>().Any() && Type(f, "0.8", "OK") != null);
        }

        [Fact]
        public void ActualsAreClearedTheDesignTrackIsResetAndSliceDirectionsFollowTheBlastBearing()
        {
            Run(2, (form, p, holes) =>
            {
                foreach (SPHole h in holes)
                {
                    // Each hole saves its vertical design before it is marked drilled and its toe
                    // is moved.
                    h.Snapshots.Add(new SPHoleSnapshot { Description = "Design", State = h.ToXml() });
                    h.State = SPHoleState.Drilled;
                    // The toe moves 2 toward -x and up to z 91. H1's toe ends at (-2,0,91) and
                    // H2's at (8,0,91).
                    h.Toe = new T3DVector(h.Toe.X - 2, 0, 91);
                }
                Click(form, "mnuToolsHolesResetDesignTrack", holes[0]);
                // Resetting restores H1's toe and state from its Design snapshot.
                Assert.Equal("0,0,90 None", holes[0].Toe + " " + holes[0].State);
                Click(form, "mnuToolsClearActuals");
                Form dialog = Open("frmClearActualOptionsDlg");
                // The last option is cleared before Clear. H2 then loses both its drilled state
                // and its snapshots.
                DialogAnswerer.AllControls(dialog).OfType<CheckBox>().Last().Checked = false;
                DialogAnswerer.Click(dialog, "Clear");
                Assert.Equal(SPHoleState.None, holes[1].State);
                Assert.Empty(holes[1].Snapshots);
                p.BlastBearing = 0;
                Click(form, "mnuToolsHolesCorrectSliceDirection", holes[1]);
                // With the bearing at 0, H2's toe offset of -2 from its collar at x 10 is turned
                // to +2, which gives x 12.
                Assert.Equal("12,0,91", holes[1].Toe.ToString());
            }, Choose(() => "Selected"));
        }

        [Fact]
        public void InterceptsAndSpecificEnergyAreClearedAndTheRightClickMenuSetsTheTopInterceptHorizonAndMidpoint()
        {
            string choice = "All";
            Run(3, (form, p, holes) =>
            {
                holes[0].Intercepts.AddRange(new[] { 2.0, 5 });
                holes[1].Intercepts.Add(4);
                holes[1].HasCosmosIntercepts = true;
                Click(form, "mnuToolsHolesClearIntercepts");
                // Clearing intercepts empties H1, while H2, flagged with Cosmos intercepts, keeps
                // its one. The next item clears those too.
                Assert.Equal("0 1", holes[0].Intercepts.Count + " " + holes[1].Intercepts.Count);
                Click(form, "mnuToolsHolesClearAllIntercepts");
                Assert.Empty(holes[1].Intercepts);
                p.ActiveHorizon = 2;
                holes[2].Intercepts.Add(3);
                RightClick(form, "Set top intercept", holes[1], holes[2]);
                // Both selected holes are left with the single intercept 0.
                Assert.All(holes.Skip(1), h => Assert.Equal(new[] { 0.0 }, h.Intercepts));
                RightClick(form, "Set horizon", holes[0]);
                // The horizon given is the project's ActiveHorizon, set to 2 above.
                Assert.Equal(2, holes[0].Horizon);
                RightClick(form, "Create midpoint", Line(p, PolylineClassType.Open, 0, 20, 8, 30));
                // The midpoint of (0,20) and (8,30) is (4,25), and the point is made at z 100.
                Assert.Equal("4,25,100", p.Entities().OfType<PointClass>().Single().Coords.ToString());
                holes[0].SpecificEnergy.Add(12);
                holes[1].SpecificEnergy.Add(14);
                choice = "Selected";
                Click(form, "mnuToolsMWDClearEnergy", holes[1]);
                // With "Selected", only H2's specific energy is cleared.
                Assert.Equal("1 0", holes[0].SpecificEnergy.Count + " " + holes[1].SpecificEnergy.Count);
            }, Choose(() => choice));
        }

        [Fact]
        public void DuplicatesAreSelectedAndRelabelledAndAButtCheckFindsHolesPassingNearAToe()
        {
            Run(3, (form, p, holes) =>
            {
                // The twin stands 0.2 from H2 and has the same ID. The Fill answer sets the
                // tolerance to 0.5, so the twin is caught.
                SPHole twin = Hole(p, 10.2, 0, 95);
                twin.HoleID = "H2";
                Click(form, "mnuToolsHolesCheckForDuplicates");
                Assert.Equal(new[] { twin }, p.Selected<SPHole>());
                Assert.Equal(string.Format(Galmevo.ShotPlus.Properties.StrResources.stAfterCheckDuplicateHoles, 1), form.GetStatus());
                Click(form, "mnuToolsRelabelDuplicates");
                // Relabelling keeps H1 to H3 and gives the twin the ID "1".
                Assert.Equal("H1 H2 H3 1", string.Join(" ", p.Holes().Select(h => h.HoleID)));
                // H3's toe is put at (10.5,0,97). H2's track passes 0.5 from it and the twin's
                // passes 0.3 from it, so the check selects both.
                holes[2].Toe = new T3DVector(10.5, 0, 97);
                Click(form, "mnuToolsHolesButtCheck");
                DialogAnswerer.Click(Open("frmHolesButtCheck"), "Check");
                Assert.Equal(new[] { holes[1], twin }, p.Selected<SPHole>());
                DialogAnswerer.Click(Open("frmHolesButtCheck"), "Close");
            }, Fill("frmSelectDuplicateHolesDlg", f => DialogAnswerer.AllControls(f).OfType<NumericUpDown>().First().Value = 0.5m));
        }

        [Fact]
        public void FindByIdSelectsEachMatchInTurnOrAllOfThem()
        {
            Run(3, (form, p, holes) =>
            {
                holes[2].HoleID = "X3";
                Click(form, "mnuToolsHolesFindHolesByID");
                // "h?" matches H1 and H2 regardless of case but not X3, and the first find reports
                // match 1 of 2.
                Form dialog = Type(Open("frmFindHoleByIDDlg"), "h?", "Find next");
                Assert.Equal(string.Format(Galmevo.ShotPlus.Properties.StrResources.stAfterFindNextMatchingHoleByID, 1, 2, "h?") + " H1", form.GetStatus() + " " + Found(p).Single());
                // The menu's Find next continues the search that the dialog started.
                Click(form, "mnuToolsHolesFindHolesNext");
                Assert.Equal(new[] { "H2" }, Found(p));
                Type(dialog, "*", "Find all");
                Assert.Equal(string.Format(Galmevo.ShotPlus.Properties.StrResources.stAfterFindAllMatchingHolesByID, 3, "*"), form.GetStatus());
                // An empty pattern with Find next reports the find-all status with 0 matches.
                Type(dialog, "", "Find next");
                Assert.Equal(string.Format(Galmevo.ShotPlus.Properties.StrResources.stAfterFindAllMatchingHolesByID, 0, ""), form.GetStatus());
                DialogAnswerer.Click(dialog, "Close");
            });
        }

        [Fact]
        public void HolesAreFoundByStateAndFindNextStepsThroughThem()
        {
            Run(4, (form, p, holes) =>
            {
                Click(form, "mnuToolsHolesFindHolesMisfires");
                Assert.Equal(string.Format(Galmevo.ShotPlus.Properties.StrResources.stAfterFindAllMisfires, 0), form.GetStatus());
                holes[0].Loading.Decks.Add(new HoleLoadingDeck(new ExplResource("ANFO", "ANFO"), 3, 8));
                holes[0].State = SPHoleState.FullyLoaded;
                // H2 shares H1's deck object, and its initiator is marked not fired.
                holes[1].Loading.Decks.Add(holes[0].Loading.Decks[0]);
                holes[1].EBSInits.Add(new SPEBSInit { InitID = "A2", Fired = false });
                holes[2].State = SPHoleState.Misfire;
                holes[3].EBSInits.Add(new SPEBSInit { InitID = "A1", ProgramTime = 25 });
                Click(form, "mnuToolsHolesFindHolesEmpty");
                // H3 and H4 have no decks, so they are the empty holes.
                Assert.Equal(string.Format(Galmevo.ShotPlus.Properties.StrResources.stAfterFindAllEmptyHoles, 2) + " H3,H4", form.GetStatus() + " " + string.Join(",", Found(p)));
                Click(form, "mnuToolsHolesFindHolesNext");
                // Find next moves to the first of the two empty holes found.
                Assert.Equal(string.Format(Galmevo.ShotPlus.Properties.StrResources.stAfterFindNextEmptyHole, 1, 2), form.GetStatus());
                Click(form, "mnuToolsHolesFindHolesWithChargingData");
                Assert.Equal(new[] { "H1" }, Found(p));
                Click(form, "mnuToolsHolesFindHolesMisfires");
                // H2 counts because of its unfired initiator and H3 because of its Misfire state.
                Assert.Equal(new[] { "H2", "H3" }, Found(p));
                Click(form, "mnuToolsHolesFindHolesUnprogrammedEBSInits");
                // H4's initiator has a program time of 25, so only H2's is unprogrammed.
                Assert.Equal(new[] { "H2" }, Found(p));
            });
        }

        [Fact]
        public void FindByInitiatorIdAndTheFilterAndSearchRequestsOpenTheFindDialogsOrSelectAtOnce()
        {
            Run(3, (form, p, holes) =>
            {
                holes[0].EBSInits.Add(new SPEBSInit { InitID = "0A-77", WirelessBoosterID = "B5" });
                holes[2].EBSInits.Add(new SPEBSInit { InitID = "0A-78", WirelessDrxID = "D9" });
                Click(form, "mnuToolsHolesFindHolesByEBSInitID");
                // "0a-7*" matches both initiator IDs regardless of case.
                DialogAnswerer.Click(Type(Open("frmFindHoleByEBSInitIDDlg"), "0a-7*", "Find all"), "Close");
                Assert.Equal(new[] { "H1", "H3" }, Found(p));
                var search = MainWindowTests.Field<ucFilterAndSearch>(form, "ucFilterAndSearch1");
                // Sets the request type and runs the search. When text is given, it answers the ID
                // dialog that opens. It returns the IDs that end up selected.
                Func<NotificationFindHolesRequestType, string, string> request = (type, text) =>
                {
                    search.Request = type;
                    search.Find();
                    Application.DoEvents();
                    if (text != null)
                    {
                        DialogAnswerer.Click(Type(Application.OpenForms.OfType<frmFindHoleByIDDlg>().Last(f => f.Visible), text, "Find next"), "Close");
                    }
                    return string.Join(",", Found(p));
                };
                Assert.Equal("H2", request(NotificationFindHolesRequestType.WithoutInit, null));
                Assert.Equal(string.Format(Galmevo.ShotPlus.Properties.StrResources.stAfterFindAllHolesNoInitiators, 1), form.GetStatus());
                // The booster request finds the hole by WirelessBoosterID, in any case, and the
                // hard index request finds it by WirelessDrxID.
                Assert.Equal("H1", request(NotificationFindHolesRequestType.ByHardBoosterIndex, "b5"));
                Assert.Equal("H3", request(NotificationFindHolesRequestType.ByHardIndex, "D9"));
                Assert.Equal("H2", request(NotificationFindHolesRequestType.ByHoleID, "H2"));
                // No hole has decks, so the Empty request selects all three.
                Assert.Equal("H1,H2,H3", request(NotificationFindHolesRequestType.Empty, null));
                Assert.False(p.HoleVisibilityMgr.FilterSelected);
            });
        }

        [Fact]
        public void FilterAndSearchOffersOnlyTheRequestsTheMainWindowFinds()
        {
            Run(0, (form, p, holes) =>
            {
                Click(form, "mnuViewFilterAndSearch");
                ComboBox requests = DialogAnswerer.AllControls(MainWindowTests.Field<ucFilterAndSearch>(form, "ucFilterAndSearch1")).OfType<ComboBox>().Single();
                // The combo offers the request types in declaration order, up to but not including
                // NewHoleFindRequest.
                Assert.Equal(Enum.GetValues(typeof(NotificationFindHolesRequestType)).Cast<NotificationFindHolesRequestType>().TakeWhile(t => t != NotificationFindHolesRequestType.NewHoleFindRequest), requests.Items.Cast<NotificationFindHolesRequestType>());
            });
        }

        [Fact]
        public void RowsAreCreatedAddedToAndHolesDetached()
        {
            Run(4, (form, p, holes) =>
            {
                Click(form, "mnuToolsRowsCreateRow", holes[0]);
                // One selected hole does not make a row.
                Assert.Empty(p.Rows);
                Click(form, "mnuToolsRowsCreateRow", holes[2], holes[0], holes[1]);
                SPRow row = p.Rows.Single();
                Func<string> ids = () => string.Join(",", row.Holes.Cast<BaseHole>().Select(h => h.HoleID));
                // The holes were selected as H3, H1, H2, yet the row lists them as H1, H2, H3.
                Assert.Equal("H1,H2,H3", ids());
                // The row and the new hole are selected together, so H4 joins that row.
                Click(form, "mnuToolsRowsAddHolesToRow", row, holes[3]);
                Assert.Same(row, holes[3].Row);
                Click(form, "mnuToolsRowsDetachHoles", holes[1]);
                Assert.Equal("H1,H3,H4", ids());
                Assert.Null(holes[1].Row);
            });
        }

        [Fact]
        public void TheProductListIsReReadAndTheProjectAndItsDecksTakeTheFreshProductData()
        {
            Run(1, (form, p, holes) =>
            {
                p.Resources.Add(new ExplResource("ANFO", "ANFO") { Density = 0.8 });
                holes[0].Loading.Decks.Add(new HoleLoadingDeck((ExplResource)p.Resources.Find("ANFO"), 2, 10));
                // The test overwrites the library file that the data interface reads, creating its
                // folder when it is missing.
                string library = RMLibraryMgr.GetDataInterface().LibraryFile;
                Directory.CreateDirectory(Path.GetDirectoryName(library));
                File.WriteAllText(library, "<Products><ExplResource RID=\"ANFO\" Name=\"ANFO\" Density=\"0.85\"/><ExplResource RID=\"EMX\" Name=\"Emulsion X\"/></Products>");
                try
                {
                    Click(form, "mnuToolsProductsRefreshProductList");
                    Assert.Contains(p.PickLists.Explosives, r => r.Name == "Emulsion X");
                    Click(form, "mnuToolsProductsReadFreshData");
                    // The project had ANFO at 0.8. Reading fresh data replaces the deck's
                    // explosive data with the file's 0.85.
                    Assert.Equal(0.85, holes[0].Loading.Decks[0].Explosive.Density);
                }
                finally
                {
                    // The file is deleted and the list read again, so later tests do not see these
                    // products.
                    File.Delete(library);
                    Click(form, "mnuToolsProductsRefreshProductList");
                }
            });
        }

        [Fact]
        public void SurveyStationsAreEditedTheAssessmentReportsTheDeviationsAndTheTargetRingShowsForAWhile()
        {
            // The Fill answer for the assessment stores its report text here for the assertion.
            string report = null;
            Run(2, (form, p, holes) =>
            {
                Func<string> stations = () => string.Join(" ", p.Entities().OfType<SPSurveyStationClass>().Select(x => x.Name + ":" + x.Coords.X));
                Add(p, new SPSurveyStationClass { Name = "S1", Coords = new T3DVector(1, 2, 3) });
                Click(form, "mnuToolsSurveyStations");
                // The Fill answer renames S1 and moves it to x 5, then adds S2 at x 40.
                Assert.Equal("S1 moved:5 S2:40", stations());
                p.UndoManager.Undo();
                // A single undo reverts both stations, so the whole edit is one undo step.
                Assert.Equal("S1:1", stations());
                foreach (SPHole h in holes)
                {
                    h.Snapshots.Add(new SPHoleSnapshot { Description = "Design", State = h.ToXml() });
                }
                // H1's collar moves 0.3 in y and H2's toe moves 0.5 in y from their designs. These
                // are the two deviations the report lists.
                holes[0].Coords = new T3DVector(0, 0.3, 100);
                holes[1].Toe = new T3DVector(10, 0.5, 90);
                Click(form, "mnuToolsSurveyAssessment");
                // The two clicks mark the corners (-5,-5) and (15,5), a box around both holes.
                ClickAt(form, -5, -5);
                ClickAt(form, 15, 5);
                Assert.Contains("H1\t0.30\t0.00\r\nH2\t0.00\t0.50\r\nMean", report);
                var view = MainWindowTests.Field<EVOpenGLControl>(form, "glControl1");
                // Samples the view at a point on the ring, at the ring's radius from H1.
                Func<bool> ring = () => RingShown(view, 0, p.SPDefaultValues.AutoConnectDist);
                Assert.True(p.HoleTargetRadius == 0 && !ring());
                Click(form, "barButtonTargetRadius");
                Assert.Equal(p.SPDefaultValues.AutoConnectDist, p.HoleTargetRadius);
                Assert.True(ring());
                // Polls for up to 5 seconds, sleeping 50 ms and pumping messages so the view's
                // timer can run, until the radius returns to 0.
                for (DateTime end = DateTime.Now.AddSeconds(5); p.HoleTargetRadius > 0 && DateTime.Now < end; System.Threading.Thread.Sleep(50))
                {
                    Application.DoEvents();
                }
                Assert.True(p.HoleTargetRadius == 0 && !ring());
            }, Fill("Survey assessment", f => report = DialogAnswerer.AllControls(f).OfType<TextBox>().First().Text), Fill("frmSurveyStationsManager", f =>
            {
                DataGridView grid = DialogAnswerer.AllControls(f).OfType<DataGridView>().First();
                grid.Rows[0].SetValues("S1 moved", "5", "2", "3");
                grid.Rows.Add("S2", "40", "50", "60");
            }));
        }
    }
}
