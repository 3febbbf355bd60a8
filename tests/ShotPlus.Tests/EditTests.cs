using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Adapa.WinForms;
using DevExpress.XtraBars;
using Galmevo.EVLibrary;
using Galmevo.ShotPlus;
using Galmevo.SPCommon;
using Xunit;

namespace ShotPlus.Tests
{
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
                var project = MainWindowTests.Field<SPBlast>(form, "_Project");
                for (int i = 0; i < holes; i++)
                {
                    SPHole.AddHole(project, new T3DVector(10 * i, 0, 100), new T3DVector(10 * i, 0, 90), null, Guid.NewGuid());
                }
                project.UndoManager.Clear();
                try
                {
                    test(form, project, project.Holes().Cast<SPHole>().ToArray());
                }
                finally
                {
                    project.IsDirty = false;
                }
            }, answer);
        }

        private static void Click(SPMainForm form, string item)
        {
            MainWindowTests.Field<BarItem>(form, item).PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// An answer for the dialog of the given type: fills it in, then presses its button.
        /// </summary>
        private static Func<Form, bool> Fill(string dialog, Action<Form> fill, string button = "OK")
        {
            return f =>
            {
                if (f.GetType().Name != dialog && f.Text != dialog)
                {
                    return false;
                }
                fill(f);
                return DialogAnswerer.Click(f, button);
            };
        }

        private static T Control<T>(Form form, int index = 0) where T : Control
        {
            return DialogAnswerer.AllControls(form).OfType<T>().ElementAt(index);
        }

        [Fact]
        public void PropertiesEditTheProjectHeaderAndSettings()
        {
            WithProject(0, (form, project, holes) =>
            {
                Click(form, "mnuEditProperties");
                Assert.Equal("Bench 4", project.FileHeader.Title);
                Assert.Equal(4.5, project.HoleSpacing);
            }, Fill("Edit blast properties", f =>
            {
                Control<TextBox>(f).Text = "Bench 4";
                Control<NumericUpDown>(f).Value = 4.5m;
            }));
        }

        [Fact]
        public void ProjectDataDialogsChangeTheProject()
        {
            Func<Form, bool> answer = Fill("frmDesignData", f => Control<CheckBox>(f).Checked = !Control<CheckBox>(f).Checked);
            answer += Fill("frmEditCostSchema", f => Control<NumericUpDown>(f).Value = 12.5m);
            answer += Fill("frmBlastOutcomesDlg", f => Control<TextBox>(f, 1).Text = "42");
            answer += Fill("frmRockResourceMgr", f => Control<DataGridView>(f).Rows.Add("Test granite", "2.7", "180", "60"));
            WithProject(0, (form, project, holes) =>
            {
                bool timing = project.SPDesignData.EBSStrataTiming;
                Click(form, "mnuEditDesignData");
                Assert.NotEqual(timing, project.SPDesignData.EBSStrataTiming);
                Click(form, "mnuEditResourceCostScheme");
                Assert.Equal(12.5, project.ResourceCostMgr.DrillingCostPerMetre);
                Click(form, "mnuEditBlastOutcomes");
                Assert.Equal("42", Galmevo.SPCommon.Forms.frmBlastOutcomesDlg.Read(project)["Flyrock"]);
                Click(form, "mnuToolsRockManager");
                var rocks = MainWindowTests.Field<Galmevo.RMLibrary.Classes.RMRockClassMgr>(form, "_RockClassMgr");
                Assert.Contains(rocks.RockClasses, r => r.Name == "Test granite" && r.Density == 2.7);
            }, f => answer.GetInvocationList().Cast<Func<Form, bool>>().Any(a => a(f)));
        }

        [Fact]
        public void AnUndoStepTakesBackAWholeTransactionAndANewChangeDropsTheRedo()
        {
            var project = new SPBlast(false);
            var undo = project.UndoManager;
            undo.BeginTransaction("Two holes");
            SPHole.AddHole(project, new T3DVector(0, 0, 0), new T3DVector(0, 0, -5), null, Guid.NewGuid());
            SPHole second = SPHole.AddHole(project, new T3DVector(5, 0, 0), new T3DVector(5, 0, -5), null, Guid.NewGuid());
            undo.CommitTransaction();
            double diameter = second.Diameter;
            undo.MarkForEditUndo(second);
            second.Diameter = 165;
            Assert.Equal(new[] { "Edit", "Two holes" }, undo.Last20UndoDescriptions());
            undo.Undo();
            Assert.Equal(diameter, second.Diameter);
            undo.Undo();
            Assert.Equal(0, project.HoleCount);
            undo.Redo();
            Assert.Equal(2, project.HoleCount);
            Assert.True(undo.CanRedo());
            SPHole.AddHole(project, new T3DVector(9, 0, 0), new T3DVector(9, 0, -5), null, Guid.NewGuid());
            Assert.False(undo.CanRedo());
        }

        [Fact]
        public void APreferenceStoreWritesEachChangeToItsFileAndReadsItBack()
        {
            string file = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".xml");
            var store = new PreferenceStore(file);
            store.SetValue("Units/Metric", false);
            store.NavigatePath("General").SetDouble("Spacing", 3.25);
            var again = new PreferenceStore(file);
            Assert.False(again.asBool("Units/Metric", true));
            Assert.Equal(3.25, again.asDouble("General/Spacing", 0));
            Assert.Equal("none", again.asString("General/Missing", "none"));
            File.Delete(file);
        }
    }
}
