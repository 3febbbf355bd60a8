/*
 * Drives the loading, initiation and tie-timing commands of the main window the way a user would,
 * by clicking its bar items, then checks the holes, the hole table and the undo stack. WithProject
 * builds the setup every window test shares. It opens the main window through
 * MainWindowTests.WithMainWindow, saves a two-item library, creates a new project with a row of
 * holes and clears the undo history. Once the test ends it discards the recovery data, the dirty
 * flag and the library file. Dialogs raised by commands are answered by functions built with Fill
 * and Typed, and the recorder is kept in _Dialogs so that test bodies can read the messages. The
 * last two tests call SPBlast directly, without the window.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Galmevo.ShotPlus;
using Galmevo.SPCommon;
using Xunit;

namespace ShotPlus.Tests
{
    [Collection("UI")]
    public class LoadingTests
    {
        // A 10 m hole of 100 mm with 7 m of a product of density 1.2 holds pi x 0.05^2 x 7 x 1200 = 65.973 kg.
        private const double Charge = 65.973;

        /// <summary>
        /// Set by every WithProject run to that window's recorder, and read by test bodies for
        /// messages and dialogs. It is meaningful only during that run.
        /// </summary>
        private static DialogAnswerer _Dialogs;

        // The main window with a new project of 10 m holes of 100 mm, 5 m apart, hole i of type i % 2, and a library holding the
        // emulsion EMUL (1.2 g/cc) and a 42 ms surface delay; leaves nothing to save or recover, nor the library, behind.
        private static void WithProject(int holes, Action<SPMainForm, SPBlast, SPHole[]> test, Func<Form, bool> answer = null)
        {
            MainWindowTests.WithMainWindow((form, dialogs) =>
            {
                _Dialogs = dialogs;
                RMXMLInterface library = RMLibraryMgr.GetDataInterface();
                // The project loads its products and delays from this library, so EMUL and TLD42
                // must exist before the new project is made.
                library.Save(new RMResource[] { new ExplResource("EMUL", "Emulsion") { Density = 1.2 }, new ISResource("TLD42", "42 ms") { Delay = 42 } });
                Click(form, "mnuFileNew");
                var project = MainWindowTests.Field<SPBlast>(form, "_Project");
                for (int i = 0; i < holes; i++)
                {
                    // The collar is at (5i, 0, 100) and the toe is 10 m below it; for example, i =
                    // 2 puts the hole at x = 10.
                    SPHole h = SPHole.AddHole(project, new T3DVector(5 * i, 0, 100), new T3DVector(5 * i, 0, 90), null, Guid.NewGuid());
                    h.Diameter = 100;
                    // Even holes are type 0 and odd holes are type 1, so rules for type 1 match
                    // only holes[1] in a two-hole project.
                    h.HoleType = i % 2;
                }
                // Adding the holes must not count as an undo step; tests check CanUndo and the
                // exact undo descriptions.
                project.UndoManager.Clear();
                try
                {
                    test(form, project, project.Holes().Cast<SPHole>().ToArray());
                }
                finally
                {
                    // With the recovery file cleared and the project clean, Exit closes without a
                    // save prompt. Deleting the library file and refreshing the cache leaves no
                    // library for the next test.
                    project.DataFileMgr.ClearRecoveryFile();
                    project.IsDirty = false;
                    File.Delete(library.LibraryFile);
                    library.RefreshCache();
                }
            }, answer);
        }

        private static void Click(SPMainForm form, string item)
        {
            MainWindowTests.Field<BarItem>(form, item).PerformClick();
            // Pumping once lets the work the click queues run before the test looks at its result.
            Application.DoEvents();
        }

        private static SPLoadingRule Rule(int holeType, string rid, double stemming)
        {
            // The rule density is 0.8, but the charge expected after applying rules uses the
            // library's 1.2, so the loaded mass follows the library product named by ProductRID.
            return new SPLoadingRule { HoleType = holeType, ProductRID = rid, ProductName = rid, ProductDensity = 0.8, Stemming = stemming };
        }

        private static string Decks(SPHole h)
        {
            // Gives "" for a hole with no decks. A 3 m stemming over emulsion reads "STEMMING
            // 0-3;EMUL 3-10".
            return string.Join(";", h.Loading.Decks.Select(d => d.Explosive.RID + " " + d.Top + "-" + d.Bottom));
        }

        // An answer for the dialog with the given title: fills it in, then presses OK.
        private static Func<Form, bool> Fill(string title, Action<Form> fill)
        {
            // Returns false for any other title so that the remaining answers can try the form.
            // Filled runs the fill before OK is pressed.
            return f => f.Text == title && DialogAnswerer.Click(Filled(f, fill), "OK");
        }

        private static Form Filled(Form f, Action<Form> fill)
        {
            fill(f);
            return f;
        }

        private static Func<Form, bool> Typed(string text)
        {
            // Matches a prompt with no message text and exactly one TextBox, types the text into
            // it and presses OK, using the form's own title for Fill.
            return f => DialogAnswerer.MessageText(f) == null && DialogAnswerer.AllControls(f).OfType<TextBox>().Count() == 1
                && Fill(f.Text, g => DialogAnswerer.AllControls(g).OfType<TextBox>().First().Text = text)(f);
        }

        // A column of the hole table (View > Table), opened at the first call.
        private static string[] Table(SPMainForm form, string column)
        {
            // The table window field stays null until the first call opens it; later calls reuse
            // the open window.
            if (MainWindowTests.Field<Form>(form, "_HoleTableViewWindow") == null)
            {
                Click(form, "mnuTableView");
            }
            DataGridView grid = DialogAnswerer.AllControls(MainWindowTests.Field<Form>(form, "_HoleTableViewWindow")).OfType<DataGridView>().Single();
            // Convert.ToString turns an empty cell into "".
            return grid.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[column].Value)).ToArray();
        }

        [Fact]
        public void ApplyRulesFillsTheMatchedHolesWithTheLibraryProductAsOneUndoStep()
        {
            WithProject(2, (form, project, holes) =>
            {
                // The rule is for type 1, so only holes[1] is loaded.
                project.LoadingRules.Rules.Add(Rule(1, "EMUL", 3));
                Assert.Equal(new[] { "0.0", "0.0" }, Table(form, "Charge"));
                Click(form, "mnuToolsAutoLoadingApply");
                Assert.Equal(new[] { "0.0", "66.0" }, Table(form, "Charge"));
                Assert.Equal("", Decks(holes[0]));
                // 3 m of stemming from the collar, then emulsion to the 10 m toe: 7 m of product,
                // which gives Charge.
                Assert.Equal("STEMMING 0-3;EMUL 3-10", Decks(holes[1]));
                Assert.Equal(Charge, holes[1].Loading.ExplosiveMass(holes[1].Diameter), 3);
                // The whole application is one undo step, and a single undo empties the deck.
                Assert.Equal(new[] { "Apply loading rules" }, project.UndoManager.Last20UndoDescriptions());
                Click(form, "mnuEditUndo");
                Assert.Equal("", Decks(holes[1]));
            });
        }

        [Fact]
        public void ApplyToSelectedHolesLoadsOnlyTheSelection()
        {
            WithProject(3, (form, project, holes) =>
            {
                // A rule with hole type -1 applies to a hole of any type; here it reaches
                // holes[2], which is type 0.
                project.LoadingRules.Rules.Add(Rule(-1, "EMUL", 2));
                project.SelectRange(new[] { holes[2] });
                Click(form, "btnApplyHoles");
                // Only the selected hole is loaded, even though the rule matches every hole.
                Assert.Equal(new[] { "", "", "STEMMING 0-2;EMUL 2-10" }, holes.Select(Decks));
            });
        }

        [Fact]
        public void ReapplyLoadingReloadsManualHolesOnlyWhenAskedAndReports()
        {
            // The answer reads check each time it runs, so setting it between clicks changes how
            // the dialog is filled.
            bool check = false;
            Func<Form, bool> answer = Fill("Reapply loading rules", f => DialogAnswerer.AllControls(f).OfType<CheckBox>().First().Checked = check);
            WithProject(2, (form, project, holes) =>
            {
                project.LoadingRules.Rules.Add(Rule(0, "EMUL", 4));
                holes[0].Loading.Decks.Add(new HoleLoadingDeck(new ExplResource("ANFO", "ANFO"), 5, 10));
                holes[0].Loading.ManuallyEditted = true;
                // With the box unchecked, the manually edited hole keeps its ANFO deck. holes[1],
                // of type 1, has no matching rule.
                Click(form, "mnuToolsLoadingReapply");
                Assert.Equal(string.Format(Galmevo.ShotPlus.Properties.StrResources.stApplyRulesResult, 1, 0, 2), _Dialogs.Messages.Last());
                Assert.Equal("ANFO 5-10", Decks(holes[0]));
                Assert.Equal("", Decks(holes[1]));
                _Dialogs.Messages.Clear();
                check = true;
                Click(form, "mnuToolsLoadingReapply");
                // With the box checked, the manual hole is reloaded by the type 0 rule, and the
                // result text changes from 1, 0, 2 to 1, 1, 1.
                Assert.Equal(string.Format(Galmevo.ShotPlus.Properties.StrResources.stApplyRulesResult, 1, 1, 1), _Dialogs.Messages.Last());
                Assert.Equal("STEMMING 0-4;EMUL 4-10", Decks(holes[0]));
                // Reloading by rule clears the manual flag.
                Assert.False(holes[0].Loading.ManuallyEditted);
            }, answer);
        }

        [Fact]
        public void EditRulesAndTheLegacyRulesDialogWriteTheRulesAndClearRulesEmptiesThem()
        {
            string sample = null;
            Func<Form, bool> answer = Fill("Loading rules", f =>
            {
                DataGridView grid = DialogAnswerer.AllControls(f).OfType<DataGridView>().First();
                // Both commands open a "Loading rules" dialog. The first sees a grid with one row
                // and adds the EMUL rule; the second sees more rows and adds a catch-all ANFO
                // rule.
                grid.Rows.Add(grid.Rows.Count == 1 ? new object[] { 1, "EMUL", "Emulsion", "1.2", "3" } : new object[] { -1, "ANFO", "ANFO", "0.8", "2" });
                grid.Rows[0].Cells[4].Value = "3";
                // Keeps the first sample label found, the one starting "A ", so the second dialog
                // does not overwrite it.
                sample = sample ?? DialogAnswerer.AllControls(f).OfType<Label>().Select(l => l.Text).FirstOrDefault(t => t.StartsWith("A "));
            });
            WithProject(2, (form, project, holes) =>
            {
                Click(form, "mnuToolsAutoloadingEdit");
                Click(form, "mnuLoadingRules");
                // The sample works the first rule on a 10 m, 100 mm hole with no water: 3 m of
                // stemming leaves 7 m at 1.2, which is Charge to one decimal.
                Assert.Equal("A 10.0 m hole of 100 mm (0.0 m of water) gets " + Charge.ToString("0.0") + " kg.", sample);
                Assert.Equal(new[] { "1 EMUL 1.2 3", "-1 ANFO 0.8 2" }, project.LoadingRules.Rules.Select(r => r.HoleType + " " + r.ProductRID + " " + r.ProductDensity + " " + r.Stemming));
                // holes[1] is type 1 and gets the type 1 rule; holes[0] is type 0 and falls to the
                // -1 rule.
                Assert.Same(project.LoadingRules.Rules[0], project.LoadingRules.RuleFor(holes[1]));
                Assert.Same(project.LoadingRules.Rules[1], project.LoadingRules.RuleFor(holes[0]));
                Click(form, "mnuToolsAutoloadingClear");
                Assert.Empty(project.LoadingRules.Rules);
            }, answer);
        }

        [Fact]
        public void WithNoRulesAndNoSelectedTiesApplyAndFlipChangeNothing()
        {
            WithProject(2, (form, project, holes) =>
            {
                // With no ties selected, flip must leave this time alone.
                holes[1].FiringTime = 9;
                Click(form, "mnuToolsAutoLoadingApply");
                Click(form, "mnuToolsTiesFlipTies");
                Assert.All(holes, h => Assert.Empty(h.Loading.Decks));
                Assert.Equal(9, holes[1].FiringTime);
                // Commands that change nothing add no undo step.
                Assert.False(project.UndoManager.CanUndo());
            });
        }

        [Fact]
        public void ApplyInitiationRulesGivesEachHoleADetonatorProgrammedAtItsFiringTime()
        {
            WithProject(2, (form, project, holes) =>
            {
                holes[1].FiringTime = 42;
                Click(form, "mnuToolsApplyInitRules");
                // Each 10 m hole gets one detonator at a depth of 9.5, programmed at its firing
                // time: 0 and 42.
                Assert.Equal(new[] { "9.5 0", "9.5 42" }, holes.Select(h => string.Join(",", h.EBSInits.Select(i => i.Depth + " " + i.ProgramTime))));
                Click(form, "mnuEditUndo");
                Assert.All(holes, h => Assert.Empty(h.EBSInits));
            });
        }

        [Fact]
        public void AddSubtractTimeAndAdjustIntervalsTakeTheMillisecondsTyped()
        {
            // Captured by the answer. Rebuilding the Typed answer on every call (f =>
            // Typed(typed)(f)) makes each prompt get the current value.
            string typed = "10";
            WithProject(3, (form, project, holes) =>
            {
                holes[1].FiringTime = 5;
                holes[2].FiringTime = 30;
                holes[2].EBSInits.Add(new SPEBSInit { ProgramTime = 30 });
                Click(form, "mnuToolsTiesAddSubtractTime");
                // Adding 10 moves 0, 5 and 30 to 10, 15 and 40, and the programmed detonator moves
                // with its hole from 30 to 40.
                Assert.Equal(new[] { 10.0, 15, 40 }, holes.Select(h => h.FiringTime));
                Assert.Equal(40, holes[2].EBSInits[0].ProgramTime);
                typed = "17";
                Click(form, "mnuToolsEBSAdjustIntervals");
                // With 17, each step after the first hole becomes 17: 10, 27 (10 + 17) and 44 (27
                // + 17). The detonator follows to 44.
                Assert.Equal(new[] { 10.0, 27, 44 }, holes.Select(h => h.FiringTime));
                Assert.Equal(44, holes[2].EBSInits[0].ProgramTime);
                Click(form, "mnuEditUndo");
                // One undo reverts only the interval adjustment and leaves the earlier add.
                Assert.Equal(new[] { 10.0, 15, 40 }, holes.Select(h => h.FiringTime));
            }, f => Typed(typed)(f));
        }

        [Fact]
        public void EditIncrementsSpacesTheTimesEvenlyBetweenTheFirstAndLast()
        {
            WithProject(3, (form, project, holes) =>
            {
                holes[1].FiringTime = 80;
                holes[2].FiringTime = 100;
                Click(form, "mnuToolsEBSEditIncrements");
                // The first time (0) and last time (100) are kept, and the middle time is spaced
                // evenly between them: 50.
                Assert.Equal(new[] { 0.0, 50, 100 }, holes.Select(h => h.FiringTime));
                Click(form, "mnuToolsEBSOptions");
                Assert.Contains(_Dialogs.Dialogs, d => d.Text == "EBS options");
            });
        }

        [Fact]
        public void ConvertPyroReprogramDeprogramAndClearFlagsWorkOnTheDetonators()
        {
            WithProject(2, (form, project, holes) =>
            {
                holes[1].FiringTime = 25;
                Click(form, "mnuToolsTiesConvertPyroToEBS");
                // Conversion gives each hole one detonator programmed at its firing time.
                Assert.Equal(new[] { 0.0, 25 }, holes.Select(h => h.EBSInits.Single().ProgramTime));
                holes[1].EBSInits[0].ProgramTime = 60;
                holes[1].EBSInits[0].Fired = false;
                Click(form, "mnuToolsTiesDeprogramManuallySetHoles");
                // Only the hole changed by hand (programmed at 60, not fired) is deprogrammed to
                // -1.
                Assert.Equal(new[] { 0.0, -1 }, holes.Select(h => h.EBSInits.Single().ProgramTime));
                Click(form, "mnuToolsTiesReprogramEBS");
                // Reprogramming restores each detonator to its hole's firing time: 25, not the 60
                // set by hand.
                Assert.Equal(new[] { 0.0, 25 }, holes.Select(h => h.EBSInits.Single().ProgramTime));
                Click(form, "mnuToolsEBSDeprogramEBS");
                Assert.Equal(new[] { -1.0, -1 }, holes.Select(h => h.EBSInits.Single().ProgramTime));
                holes[0].EBSInits[0].Fired = false;
                Click(form, "mnuToolsEBSCLearFlags");
                // Clearing flags leaves every detonator with Fired true, including the one set to
                // false just before.
                Assert.All(holes, h => Assert.True(h.EBSInits.Single().Fired));
                // Each of the five commands added one undo step.
                Assert.Equal(5, project.UndoManager.Last20UndoDescriptions().Count());
            });
        }

        [Fact]
        public void FlipTiesRetimesTheHolesDownTheTiesAndDeleteTieUpRemovesThem()
        {
            WithProject(3, (form, project, holes) =>
            {
                // Two ties meet at holes[1]: 25 ms from holes[0] and 42 ms from holes[2]. Only the
                // first is selected below.
                var ties = new[] { new SPTie { FromHole = holes[0].ID, ToHole = holes[1].ID, Delay = 25 }, new SPTie { FromHole = holes[2].ID, ToHole = holes[1].ID, Delay = 42 } };
                foreach (SPTie t in ties)
                {
                    project.AddEntity(t, false);
                }
                holes[2].FiringTime = 100;
                project.SelectRange(new[] { ties[0] });
                Assert.Equal(new[] { "0", "0", "100" }, Table(form, "Time"));
                Click(form, "mnuToolsTiesFlipTies");
                // Flipping the selected tie makes holes[2] the start. It fires at 100, holes[1] at
                // 100 + 42 = 142, and holes[0] at 142 + 25 = 167 along the reversed tie.
                Assert.Equal(new[] { 167.0, 142, 100 }, holes.Select(h => h.FiringTime));
                Assert.Equal(new[] { "167", "142", "100" }, Table(form, "Time"));
                Assert.Equal(new[] { "Flip ties" }, project.UndoManager.Last20UndoDescriptions());
                Click(form, "mnuEditUndo");
                // Undo puts the tie back in its original direction and restores the times.
                Assert.Equal(holes[0].ID, ties[0].FromHole);
                Assert.Equal(new[] { 0.0, 0, 100 }, holes.Select(h => h.FiringTime));
                Click(form, "mnuToolsTiesDeleteTieUp");
                Assert.Empty(project.Entities().OfType<SPTie>());
            }, Fill(Galmevo.ShotPlus.Properties.StrResources.stDeleteTieUpSelection, f => DialogAnswerer.AllControls(f).OfType<RadioButton>().First().Checked = true));
        }

        [Fact]
        public void TheTiePaletteListsTheLibraryDelays()
        {
            WithProject(0, (form, project, holes) =>
            {
                // With no holes, the palette still lists the library's one delay, which is
                // selected by default.
                Click(form, "mnuToolsTiesShowPalette");
                var palette = MainWindowTests.Field<Galmevo.SPCommon.Forms.ucISPalette>(form, "ucISPalette1");
                Assert.True(palette.Visible);
                Assert.Equal("42 ms", palette.SelectedCaption);
                Assert.Equal(42, palette.SelectedResource.Delay);
            });
        }

        [Fact]
        public void FiringTimesTakeTheEarliestPathAlongTheTiesFromTheStartHoles()
        {
            // Only hole 0 has a time, 10, and it is the only start. Hole 4 has no ties.
            var h = Enumerable.Range(0, 5).Select(i => new SPHole { FiringTime = i == 0 ? 10 : 0 }).ToArray();
            Func<int, int, double, SPTie> tie = (a, b, d) => new SPTie { FromHole = h[a].ID, ToHole = h[b].ID, Delay = d };
            var times = SPBlast.TieTimes(h, new[] { tie(0, 1, 25), tie(1, 2, 25), tie(0, 3, 67), tie(3, 2, 17), tie(2, 3, 9) });
            // The earliest arrival wins. Hole 1 is 10 + 25 = 35 and hole 2 is 35 + 25 = 60, since
            // the path through hole 3 would give 94. Hole 3 is 60 + 9 = 69, which is earlier than
            // 10 + 67 = 77.
            Assert.Equal(new[] { 10.0, 35, 60, 69 }, Enumerable.Range(0, 4).Select(i => times[h[i].ID]));
            // A hole that no tie reaches gets no entry at all.
            Assert.False(times.ContainsKey(h[4].ID));
        }

        [Fact]
        public void EBSValidationFindsDuplicateDetonatorIDsAndTheEncodersListTheirInitPoints()
        {
            TestSession.Start();
            var project = new SPBlast(false);
            // With no window open, recovery is turned off so the project leaves no recovery file
            // behind.
            project.DataFileMgr.KeepRecovery = false;
            // "D1" and "d1" differ only in case and are counted as one duplicate, reported as
            // "D1".
            string[] ids = { "D1", "d1", "D2" };
            for (int i = 0; i < 3; i++)
            {
                SPHole h = SPHole.AddHole(project, new T3DVector(5 * i, 0, 100), new T3DVector(5 * i, 0, 90), null, Guid.NewGuid());
                // i / 2 puts holes 0 and 1 on encoder 0 and hole 2 on encoder 1; the program times
                // are 0, 10 and 20.
                h.EBSInits.Add(new SPEBSInit { InitID = ids[i], Encoder = i / 2, ProgramTime = 10 * i });
            }
            Assert.Equal(1, project.ValidateEBS());
            Assert.Equal(new[] { "D1" }, project.EBSErrors);
            Assert.Equal(new[] { 0, 1 }, project.GetEncoderInfo().Select(e => e.EncoderId));
            // Encoder 0 lists the points of holes 0 and 1, with times 0 and 10.
            Assert.Equal(new[] { 0.0, 10 }, project.EncoderInitPoints(new EncoderInfo(0)).Select(p => p.InitPt.ProgramTime));
        }
    }
}
