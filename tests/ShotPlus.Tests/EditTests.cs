/*
 * Drives the main window's Edit, Select, Options, language and unit menus against small generated
 * projects, and checks each change on the project, its undo list and the preference store.
 * WithProject opens the window, starts a new project with holes laid out in a line, and hands the
 * form, project and holes to the test. Click fires a menu item and pumps messages, so any modal
 * dialog it raised is answered and closed before the assertions run. Dialog answers come from
 * Fill, which matches a dialog by type name or caption, sets its controls through Control and
 * presses a button. The last test works on an SPBlast and its UndoManager directly, without the
 * window.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Adapa.WinForms;
using DevExpress.XtraBars;
using Galmevo.EVLibrary;
using Galmevo.ShotPlus;
using Galmevo.SPCommon;
using Xunit;

namespace ShotPlus.Tests
{
    /// <summary>
    /// Sharing the "UI" collection makes xUnit run these tests one at a time with the other window
    /// tests, never alongside them.
    /// </summary>
    [Collection("UI")]
    public class EditTests
    {
        /// <summary>
        /// Opens the main window with a new project of holes 10 m apart, runs the test, and leaves nothing to save.
        /// </summary>
        private static void WithProject(int holes, Action<SPMainForm, SPBlast, SPHole[]> test, Func<Form, bool> answer = null)
        {
            MainWindowTests.WithMainWindow((form, dialogs) =>
            {
                Click(form, "mnuFileNew");
                // The project is read from the form's private field, so the holes added below
                // belong to the same project the menu commands act on.
                var project = MainWindowTests.Field<SPBlast>(form, "_Project");
                for (int i = 0; i < holes; i++)
                {
                    // Hole i has its collar at (10·i, 0, 100) and its toe 10 below at (10·i, 0,
                    // 90); for three holes the collars sit at x = 0, 10 and 20.
                    SPHole.AddHole(project, new T3DVector(10 * i, 0, 100), new T3DVector(10 * i, 0, 90), null, Guid.NewGuid());
                }
                // Clearing the undo list makes the setup itself not undoable, so the first Undo in
                // a test takes back the command under test, and CanUndo starts false.
                project.UndoManager.Clear();
                try
                {
                    test(form, project, project.Holes().Cast<SPHole>().ToArray());
                }
                finally
                {
                    // Reset in finally, so even a failed assertion leaves a project that closing
                    // the window will not offer to save.
                    project.IsDirty = false;
                }
            }, answer);
        }

        private static void Click(SPMainForm form, string item)
        {
            MainWindowTests.Field<BarItem>(form, item).PerformClick();
            // PerformClick may open a modal dialog; DoEvents lets queued messages and the dialog
            // answering run before the caller's next line.
            Application.DoEvents();
        }

        /// <summary>
        /// An answer for the dialog of the given type: fills it in, then presses its button.
        /// </summary>
        private static Func<Form, bool> Fill(string dialog, Action<Form> fill, string button = "OK")
        {
            return f =>
            {
                // Returning false for any other dialog leaves the form to the next answerer in a
                // combined answer.
                if (f.GetType().Name != dialog && f.Text != dialog)
                {
                    return false;
                }
                fill(f);
                // The answer's result is whatever DialogAnswerer.Click reports for the named
                // button.
                return DialogAnswerer.Click(f, button);
            };
        }

        private static T Control<T>(Form form, int index = 0) where T : Control
        {
            // Controls of type T are counted in the order AllControls yields them; ElementAt
            // throws when there are fewer than index + 1.
            return DialogAnswerer.AllControls(form).OfType<T>().ElementAt(index);
        }

        [Fact]
        public void PropertiesEditTheProjectHeaderAndSettings()
        {
            WithProject(0, (form, project, holes) =>
            {
                string title = project.FileHeader.Title;
                Click(form, "mnuEditProperties");
                Assert.Equal("Bench 4", project.FileHeader.Title);
                Assert.Equal(4.5, project.HoleSpacing);
                // The dialog's first text box holds the title and its first spin box the hole
                // spacing; one Undo must revert both, so the dialog's changes form a single undo
                // step.
                Click(form, "mnuEditUndo");
                Assert.Equal(title, project.FileHeader.Title);
                Assert.NotEqual(4.5, project.HoleSpacing);
                Click(form, "mnuEditRedo");
                Assert.Equal("Bench 4", project.FileHeader.Title);
            }, Fill("Edit blast properties", f =>
            {
                Control<TextBox>(f).Text = "Bench 4";
                Control<NumericUpDown>(f).Value = 4.5m;
            }));
        }

        [Fact]
        public void ProjectDataDialogsChangeTheProject()
        {
            // Each dialog gets its own answerer, and += combines all five into one multicast
            // delegate.
            Func<Form, bool> answer = Fill("frmDesignData", f => Control<CheckBox>(f).Checked = !Control<CheckBox>(f).Checked);
            answer += Fill("frmEditCostSchema", f => Control<NumericUpDown>(f).Value = 12.5m);
            answer += Fill("frmBlastOutcomesDlg", f => Control<TextBox>(f, 1).Text = "42");
            answer += Fill("frmNewProductAvailableDlg", f => Control<CheckedListBox>(f).SetItemChecked(0, false));
            answer += Fill("frmRockResourceMgr", f => Control<DataGridView>(f).Rows.Add("Test granite", "2.7", "180", "60"));
            // Invoking the multicast delegate directly would return only the last answerer's
            // result, so the answer passed below walks its invocation list and stops at the first
            // answerer that recognised the dialog.
            WithProject(0, (form, project, holes) =>
            {
                bool timing = project.SPDesignData.EBSStrataTiming;
                Click(form, "mnuEditDesignData");
                // The answer flips the design data dialog's first check box, so the value must
                // differ from the saved one.
                Assert.NotEqual(timing, project.SPDesignData.EBSStrataTiming);
                Click(form, "mnuEditResourceCostScheme");
                Assert.Equal(12.5, project.ResourceCostMgr.DrillingCostPerMetre);
                // The two Undos take back the cost scheme first and then the design data, newest
                // first; the single Redo then reapplies only the design data change.
                Click(form, "mnuEditUndo");
                Click(form, "mnuEditUndo");
                Assert.Equal(timing, project.SPDesignData.EBSStrataTiming);
                Assert.NotEqual(12.5, project.ResourceCostMgr.DrillingCostPerMetre);
                Click(form, "mnuEditRedo");
                Assert.NotEqual(timing, project.SPDesignData.EBSStrataTiming);
                // A new resource is added and the pick lists are invalidated so that the
                // availability dialog lists it; clearing the first entry of its checked list gives
                // exactly one exclusion.
                project.Resources.Add(new Galmevo.RMLibrary.ExplResource("EMUL", "Emulsion"));
                project.PickLists.InvalidateLists();
                Click(form, "mnuEditResourceAvailability");
                Assert.Single(project.Resources.Exclusions.Excluded);
                Click(form, "mnuEditUndo");
                Assert.Empty(project.Resources.Exclusions.Excluded);
                Click(form, "mnuEditBlastOutcomes");
                // The value typed in the outcomes dialog's second text box is expected back under
                // the "Flyrock" key.
                Assert.Equal("42", Galmevo.SPCommon.Forms.frmBlastOutcomesDlg.Read(project)["Flyrock"]);
                Click(form, "mnuToolsRockManager");
                var rocks = MainWindowTests.Field<Galmevo.RMLibrary.Classes.RMRockClassMgr>(form, "_RockClassMgr");
                // The answer adds a grid row of name, density and two further columns; only the
                // name and density are checked here.
                Assert.Contains(rocks.RockClasses, r => r.Name == "Test granite" && r.Density == 2.7);
            }, f => answer.GetInvocationList().Cast<Func<Form, bool>>().Any(a => a(f)));
        }

        [Fact]
        public void DeleteAsksAboutLoadedHolesAndTheUndoListStepsBackSeveralChanges()
        {
            WithProject(3, (form, project, holes) =>
            {
                // Only hole 0 is loaded, so deleting holes 0 and 1 raises the loaded-holes prompt
                // with a count of 1; the answer presses No, and the assertion expects the loaded
                // hole to stay while hole 1 is removed.
                holes[0].State = SPHoleState.FullyLoaded;
                project.SelectRange(holes.Take(2));
                Click(form, "mnuEditDelete");
                Assert.Equal(new[] { holes[0], holes[2] }, project.Holes());
                project.SelectRange(new[] { holes[2] });
                // No loaded hole is selected this time, so this delete raises no prompt.
                Click(form, "mnuEditDelete");
                Assert.Equal(new[] { holes[0] }, project.Holes());

                // The toolbar's Undo split button is found by its text; its drop-down lists one
                // entry per undo step, newest first.
                ToolStripSplitButton undo = DialogAnswerer.AllControls(form).OfType<ToolStrip>()
                    .SelectMany(s => s.Items.OfType<ToolStripSplitButton>()).First(b => b.Text == "Undo");
                undo.ShowDropDown();
                Application.DoEvents();
                Assert.Equal(2, undo.DropDownItems.Count);
                // Clicking the second, older entry undoes both deletions at once, bringing back
                // all three holes.
                undo.DropDownItems[1].PerformClick();
                Assert.Equal(3, project.HoleCount);
            }, f => DialogAnswerer.MessageText(f) == string.Format(Galmevo.ShotPlus.Properties.StrResources.stConfirmRemoveWithLoadedHoles, 1) && DialogAnswerer.Click(f, "No"));
        }

        [Fact]
        public void SelectLikeExactlyInvertAllAndNone()
        {
            WithProject(4, (form, project, holes) =>
            {
                // Holes 2 and 3 share a diameter of 200 but differ in HoleType, so Select like
                // takes both and Select exactly takes only hole 2.
                holes[2].Diameter = holes[3].Diameter = 200;
                holes[3].HoleType = 1;
                project.SelectRange(new[] { holes[2] });
                Click(form, "mnuEditSelectLike");
                Assert.Equal(new[] { holes[2], holes[3] }, project.Selected());
                project.SelectRange(new[] { holes[2] });
                Click(form, "mnuEditSelectExactly");
                Assert.Equal(new[] { holes[2] }, project.Selected());
                // Inverting a selection of {2} gives the other three holes, in hole order.
                Click(form, "mnuEditSelectInvert");
                Assert.Equal(new[] { holes[0], holes[1], holes[3] }, project.Selected());
                Click(form, "mnuEditSelectAll");
                Assert.Equal(4, project.SelectionCount);
                Click(form, "mnuEditSelectNone");
                Assert.Equal(0, project.SelectionCount);
            });
        }

        [Fact]
        public void EditChangesTheSelectedHoleAndUndoRestoresIt()
        {
            WithProject(2, (form, project, holes) =>
            {
                // Starting at 200 gives Undo a value distinct from the dialog's 150 to restore.
                holes[1].Diameter = 200;
                project.SelectRange(new[] { holes[1] });
                // The Edit dialog is answered by writing Diameter on the hole its property grid
                // shows.
                Click(form, "mnuEditEdit");
                Assert.Equal(150, holes[1].Diameter);
                Click(form, "mnuEditUndo");
                Assert.Equal(200, holes[1].Diameter);
                Click(form, "mnuEditRedo");
                Assert.Equal(150, holes[1].Diameter);
            }, Fill("Edit", f => ((SPHole)Control<PropertyGrid>(f).SelectedObject).Diameter = 150));
        }

        [Fact]
        public void BulkEditMovesTheSelectedHolesAndUndoMovesThemBack()
        {
            WithProject(2, (form, project, holes) =>
            {
                // Bulk edit takes one coordinate line per selected hole, in hole order.
                project.SelectRange(holes);
                Click(form, "mnuToolsGeneralBulkEdit");
                // Hole 0 is given its own coordinates and stays put; hole 1 moves from (10,0,100)
                // to (15,5,101), an offset of (5,5,1), and its toe moves by the same offset from
                // (10,0,90) to (15,5,91).
                Assert.Equal("0,0,100", holes[0].Coords.ToString());
                Assert.Equal("15,5,101", holes[1].Coords.ToString());
                Assert.Equal("15,5,91", holes[1].Toe.ToString());
                Click(form, "mnuEditUndo");
                Assert.Equal("10,0,100", holes[1].Coords.ToString());
            }, Fill("Coordinates", f => Control<TextBox>(f).Text = "0,0,100\n15,5,101"));
        }

        [Fact]
        public void BulkEditRejectsALineWithTooFewNumbers()
        {
            WithProject(1, (form, project, holes) =>
            {
                project.SelectRange(holes);
                Click(form, "mnuToolsGeneralBulkEdit");
                // A line with a single number is refused: the hole keeps its coordinates and
                // nothing reaches the undo list.
                Assert.Equal("0,0,100", holes[0].Coords.ToString());
                Assert.False(project.UndoManager.CanUndo());
            }, Fill("Coordinates", f => Control<TextBox>(f).Text = "5"));
        }

        [Fact]
        public void OptionsPagesKeepTheirSettingsInThePreferenceStore()
        {
            // The program is started first so the preference store is loaded before the current
            // values are read; they are written back at the end of the test.
            TestSession.StartProgram();
            bool before = AppUtils.UserData.asBool("General/BlackBackground", false);
            double spacing = AppUtils.UserData.asDouble("SPDesign/HoleSpacing", 3.0);
            WithProject(0, (form, project, holes) =>
            {
                Click(form, "mnuEditOptions");
                Assert.Equal(!before, AppUtils.UserData.asBool("General/BlackBackground", false));
                // The GL view's background must follow the changed preference.
                Assert.Equal(!before, MainWindowTests.Field<EVOpenGLControl>(form, "glControl1").BlackBackground);
                Assert.Equal(spacing + 1, AppUtils.UserData.asDouble("SPDesign/HoleSpacing", 0));
            }, Fill("Edit program settings", f =>
            {
                ListBox pages = Control<ListBox>(f);
                // The page names are compared without "BDServiceConnector" and without repeats, in
                // their listed order.
                Assert.Equal(new[] { "WebServiceConnector", "General", "Design", "Loading rules" }, pages.Items.Cast<string>().Where(p => p != "BDServiceConnector").Distinct());
                pages.SelectedItem = "General";
                CheckBox black = DialogAnswerer.AllControls(f).OfType<CheckBox>().First(c => c.Name == "chkBlackBackground");
                black.Checked = !black.Checked;
                pages.SelectedItem = "Design";
                // On the Design page the first spin box holds the hole spacing preference, raised
                // here by 1.
                Control<NumericUpDown>(f).Value += 1;
            }));
            AppUtils.UserData.SetValue("General/BlackBackground", before);
            AppUtils.UserData.SetDouble("SPDesign/HoleSpacing", spacing);
        }

        [Fact]
        public void LanguageAndDisplayUnitsAreShownKeptAndReadBackAtTheNextStart()
        {
            WithProject(0, (form, project, holes) =>
            {
                var radius = MainWindowTests.Field<DevExpress.XtraEditors.SpinEdit>(form, "spinTargetRadius");
                // The target radius is kept in metres before the units change.
                double metres = (double)radius.Value;
                try
                {
                    Click(form, "mnuLanguageFrench");
                    Click(form, "mnuDisplayUnitsImperial");
                    // At 0.3048 m per foot, a radius of 3 m should read about 9.84 in feet; the
                    // comparison uses two decimals.
                    Assert.Equal(metres / 0.3048, (double)radius.Value, 2);
                    var view = MainWindowTests.Field<EVOpenGLControl>(form, "glControl1");
                    // OnMouseMove is protected, so it is invoked by reflection to make the view
                    // update the location label for the point (20, 20).
                    typeof(Control).GetMethod("OnMouseMove", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { new MouseEventArgs(MouseButtons.None, 0, 20, 20, 0) });
                    Application.DoEvents();
                    Assert.EndsWith(" ft", MainWindowTests.Field<BarStaticItem>(form, "barLocationLabel").Caption);
                    Click(form, "mnuDisplayUnitsImperialFeetAndInches");
                    typeof(Control).GetMethod("OnMouseMove", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { new MouseEventArgs(MouseButtons.None, 0, 20, 20, 0) });
                    Application.DoEvents();
                    // In feet and inches the label reads like X: 12' 3.5"  Y: …, with an optional
                    // minus sign before the feet.
                    Assert.Matches("^X: -?\\d+' [\\d.]+\"  Y: ", MainWindowTests.Field<BarStaticItem>(form, "barLocationLabel").Caption);
                    Click(form, "mnuDisplayUnitsImperialFeetAndInches");
                    // Rereading the store and reinitialising the units reproduce a program start;
                    // imperial units and French must have been written to the preferences.
                    Adapa.Utils.IO.PreferenceMgr.ReadStore();
                    UnitsMgr.Initialize();
                    Assert.False(UnitsMgr.IsMetric);
                    Assert.Equal("fr", AppUtils.UserData.asString("General/Language", ""));
                }
                finally
                {
                    // Restored in finally so that later tests in the collection start in English
                    // and metric.
                    Click(form, "mnuLanguageEnglish");
                    Click(form, "mnuDisplayUnitsMetric");
                }
                Assert.True(UnitsMgr.IsMetric);
                // Back in metric, the radius returns to its value in metres.
                Assert.Equal(metres, (double)radius.Value, 2);
            });
        }

        [Fact]
        public void CutAndPasteMoveHolesThroughTheClipboard()
        {
            WithProject(3, (form, project, holes) =>
            {
                project.SelectRange(new[] { holes[1] });
                Click(form, "mnuEditCut");
                Assert.Equal(new[] { holes[0], holes[2] }, project.Holes());
                Assert.True(MainWindowTests.Field<BarItem>(form, "mnuEditPaste").Enabled);
                Click(form, "mnuEditPaste");
                // The pasted hole is appended at the cut hole's coordinates, (10,0,100).
                Assert.Equal("10,0,100", project.Holes().Last().Coords.ToString());
                Assert.Equal(3, project.HoleCount);
                Click(form, "mnuEditUndo");
                Assert.Equal(2, project.HoleCount);
            });
        }

        [Fact]
        public void CopyImagePutsThePlanViewOnTheClipboard()
        {
            WithProject(3, (form, project, holes) =>
            {
                // Putting text on the clipboard first removes any image left by another test, so
                // the assertion depends only on this command.
                Clipboard.SetText("text");
                Assert.False(Clipboard.ContainsImage());
                Click(form, "mnuEditCopyImage");
                Assert.True(Clipboard.ContainsImage());
            });
        }

        [Fact]
        public void AnUndoStepTakesBackAWholeTransactionAndANewChangeDropsTheRedo()
        {
            var project = new SPBlast(false);
            var undo = project.UndoManager;
            // The transaction groups both AddHole calls into one undo step named "Two holes".
            undo.BeginTransaction("Two holes");
            SPHole.AddHole(project, new T3DVector(0, 0, 0), new T3DVector(0, 0, -5), null, Guid.NewGuid());
            SPHole second = SPHole.AddHole(project, new T3DVector(5, 0, 0), new T3DVector(5, 0, -5), null, Guid.NewGuid());
            undo.CommitTransaction();
            double diameter = second.Diameter;
            // MarkForEditUndo records the hole before the change, giving an "Edit" step that
            // restores the old diameter.
            undo.MarkForEditUndo(second);
            second.Diameter = 165;
            // Descriptions come newest first.
            Assert.Equal(new[] { "Edit", "Two holes" }, undo.Last20UndoDescriptions());
            undo.Undo();
            Assert.Equal(diameter, second.Diameter);
            // The second Undo removes both holes at once, as one transaction.
            undo.Undo();
            Assert.Equal(0, project.HoleCount);
            undo.Redo();
            Assert.Equal(2, project.HoleCount);
            Assert.True(undo.CanRedo());
            // A new change after Redo drops whatever could still be redone.
            SPHole.AddHole(project, new T3DVector(9, 0, 0), new T3DVector(9, 0, -5), null, Guid.NewGuid());
            Assert.False(undo.CanRedo());
            // Closes the data file the project opened.
            project.DataFileMgr.CloseFile();
        }
    }
}
