/*
 * Exercises the program's cloud menus from end to end. Each test builds and saves a project,
 * usually exports it as a cloud plan, and seeds the cloud's data folder with the files a feature
 * reads. It then clicks a menu item and checks the project or the files written back. Dialogs
 * raised along the way are answered by the function given to Run, which signs in first, then tries
 * the test's own answer, then Export and then No. Answers that open further dialogs are deferred
 * with BeginInvoke, and because cloud work can finish after the click, Click pumps messages for a
 * fixed time and Until pumps until a condition holds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cosmos.Authentication;
using DevExpress.XtraBars;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.ShotPlus;
using Galmevo.ShotPlus.Properties;
using Galmevo.SPCommon;
using Galmevo.SPCommon.Forms;
using Galmevo.RMLibrary;
using Galmevo.SPCommon.Blis;
using Cosmos.Products.Contracts;
using Xunit;

namespace ShotPlus.Tests
{
    [Collection("UI")]
    public class CloudTests
    {
        /// <summary>
        /// One folder for the whole run, shared by every test in the class, for saved projects and
        /// written files.
        /// </summary>
        private static readonly string Folder = Path.Combine(Path.GetTempPath(), "CloudTests-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Null when no control has the name, which lets SignIn tell the sign-in form from any
        /// other dialog.
        /// </summary>
        private static Control Named(Form f, string name) => DialogAnswerer.AllControls(f).FirstOrDefault(c => c.Name == name);

        /// <summary>
        /// Fills the sign-in form with the fixed user planner, whose name the notes test expects
        /// back. It returns false on any form without a user box.
        /// </summary>
        private static bool SignIn(Form f, string password = "secret")
        {
            if (Named(f, "txtUser") == null)
                return false;
            Named(f, "txtUser").Text = "planner";
            Named(f, "txtPassword").Text = password;
            ((Button)Named(f, "btnSignIn")).PerformClick();
            return true;
        }

        // Types the file name into a common file dialog and accepts it.
        private static bool SaveTo(Form f, string file)
        {
            // Only the common file dialog's form type has DialogForm in its name. The box chosen
            // is an editable ComboBox of exactly that type, not a subclass or a drop-down list.
            // The file name is set in it, then Save or Open is clicked, whichever the dialog has.
            if (!f.GetType().Name.Contains("DialogForm"))
                return false;
            // The name is typed once the dialog has filled itself in, which may put the program's own name in the box.
            return Later(f, () => (DialogAnswerer.AllControls(f).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle != ComboBoxStyle.DropDownList).Text = file) != null
                && (DialogAnswerer.Click(f, "Save") || DialogAnswerer.Click(f, "Open")));
        }

        // Picks the first list entry that starts with the text, then clicks the button.
        private static bool Pick(Form f, string text, string button)
        {
            // Takes the first list box on the form. A form without one, or whose list has no entry
            // starting with the text, gets false so that the next answer is tried.
            ListBox list = DialogAnswerer.AllControls(f).OfType<ListBox>().FirstOrDefault();
            int i = list == null ? -1 : list.Items.Cast<object>().ToList().FindIndex(o => o.ToString().StartsWith(text));
            if (i < 0)
                return false;
            list.SelectedIndex = i;
            return DialogAnswerer.Click(f, button);
        }

        // Answers a dialog outside the answerer's timer, for an answer that opens another dialog.
        private static bool Later(Form f, Func<bool> answer)
        {
            // The answer runs later on the form's thread, from its message queue, and true is
            // returned at once so the dialog counts as handled. The answer's own result is
            // discarded.
            f.BeginInvoke(answer);
            return true;
        }

        private static void Pump(int ms = 1500)
        {
            // Pumps for the whole period even when the work finishes early.
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < ms)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        // Pumps the window's messages until the work that a click started asynchronously is done.
        private static void Until(Func<bool> done)
        {
            var watch = Stopwatch.StartNew();
            // Gives up after 30 seconds without failing, and the test's own assertion then reports
            // the missing result.
            while (!done() && watch.ElapsedMilliseconds < 30000)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        private static void Click(SPMainForm form, string item, int ms = 1500)
        {
            // BarItem lets the same helper click any kind of bar item, including the environment
            // check items.
            MainWindowTests.Field<BarItem>(form, item).PerformClick();
            Pump(ms);
        }

        // Puts a file into the cloud stand-in's data, as BlastIQ would hold it.
        private static string Cloud(string file, string text = "")
        {
            // The path is relative to the cloud service's data folder and is created along with
            // its directories. An empty text writes an empty file.
            file = Path.Combine(ProjectService.DataFolder, file);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, text);
            return file;
        }

        private static void Run(Action<SPMainForm, DialogAnswerer> test, Func<Form, bool> answer = null)
        {
            // Sign-in comes first, so any sign-in form is filled before the test's answer runs. &&
            // binds tighter than ||, so the test's answer is tried only when one is given, then
            // Export, then No for anything left.
            MainWindowTests.WithMainWindow(test, f => SignIn(f) || answer != null && answer(f) || DialogAnswerer.Click(f, "Export") || DialogAnswerer.Click(f, "No"));
        }

        // A new project of a row of holes loaded with ANFO from the product library, saved under the given name, with no one signed in to the cloud.
        private static SPBlast NewProject(SPMainForm form, string name, int holes)
        {
            // Short pumps of 100 ms are used for these items.
            Click(form, "mnuToolsBlisLogoff", 100);
            Click(form, "mnuFileNew", 100);
            RMXMLInterface library = RMLibraryMgr.GetDataInterface();
            // ANFO and HEAVY are added to the product library only when ANFO is missing, so
            // repeated tests don't add them twice. HEAVY is the product that the site test expects
            // to be excluded.
            if (!library.AllResources().Any(r => r.RID == "ANFO"))
                library.Save(library.AllResources().Concat(new[] { new ExplResource("ANFO", "ANFO") { Density = 0.85 }, new ExplResource("HEAVY", "Heavy ANFO") }).ToList());
            SPBlast project = MainWindowTests.Field<SPBlast>(form, "_Project");
            // The project's own pick list supplies the explosive, so the deck uses the library's
            // ANFO.
            var anfo = project.PickLists.Explosives.First(r => r.RID == "ANFO");
            // Holes lie 10 m apart along x, each 10 m deep with ANFO from 3 m to 10 m.
            for (int i = 0; i < holes; i++)
                SPHole.AddHole(project, new T3DVector(10 * i, 0, 100), new T3DVector(10 * i, 0, 90), null, Guid.NewGuid()).Loading.Decks.Add(new HoleLoadingDeck(anfo, 3, 10));
            Directory.CreateDirectory(Folder);
            // Setting the private file name lets Save write into Folder under the project's name.
            typeof(SPMainForm).GetField("_FileName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, Path.Combine(Folder, name + ".spf"));
            Click(form, "mnuFileSave", 100);
            return project;
        }

        private static SPBlast Exported(SPMainForm form, string name, int holes)
        {
            SPBlast project = NewProject(form, name, holes);
            // Export uses the default 1500 ms pump, and Run clicks the Export button of its
            // dialog.
            Click(form, "mnuCosmosExportDrillPlan");
            // A plan ID other than Guid.Empty shows that the export linked the project to a cloud
            // plan.
            Assert.NotEqual(Guid.Empty, project.BlastHeader.CosmosSettings.PlanID);
            return project;
        }

        [Fact]
        public void ExportedPlanImportsIntoAnotherProject()
        {
            Run((form, dialogs) =>
            {
                Exported(form, "RoundTrip", 3);
                // A second, empty project receives the imported plan.
                SPBlast second = NewProject(form, "second", 0);
                Click(form, "mnuCosmosImportDrillPlan");
                Assert.Equal(3, second.HoleCount);
                // dialogs.Messages gathers the message texts the answerer saw, here the
                // holes-added notice formatted with 3.
                Assert.Contains(string.Format(StrResources.stCosmosHolesAdded, 3), dialogs.Messages);
            }, f => Pick(f, "RoundTrip", "Import"));
        }

        [Fact]
        public void TheEnvironmentSwitchKeepsTheChoice()
        {
            Run((form, dialogs) =>
            {
                Click(form, "mnuCheckCosmosTestEnvironment");
                // The check items set a shared configuration value, which is read back directly.
                Assert.Equal(CosmosEnvironment.Test, CosmosConfiguration.Environment);
                Click(form, "mnuCheckCosmosProductionEnvironment");
                Assert.Equal(CosmosEnvironment.Production, CosmosConfiguration.Environment);
            });
        }

        [Fact]
        public void BlastPropertiesDeletesAPlan()
        {
            Run((form, dialogs) =>
            {
                Exported(form, "Doomed", 1);
                Click(form, "mnuBlastIQBlastProperties");
                // CloudPlans.List reads the plans now in the cloud, and Doomed must be gone from
                // them.
                Assert.DoesNotContain(CloudPlans.List(), p => p.Name == "Doomed");
            }, f => f is frmBlastManagement ? Later(f, () => Pick(f, "Doomed", "Delete plan") && DialogAnswerer.Click(f, "Close")) : DialogAnswerer.Click(f, "Yes"));
        }

        [Fact]
        public void MoveHolesSendsTheSelectedHolesToAnotherPlan()
        {
            Run((form, dialogs) =>
            {
                Exported(form, "Target", 1);
                SPBlast source = Exported(form, "Source", 3);
                // Two of Source's three holes are selected for the move.
                source.SelectRange(source.Holes().Take(2));
                Click(form, "mnuBlastiqMoveHoles");
                Assert.Equal(1, source.HoleCount);
                // Target started with one hole and now has three.
                Assert.Equal(3, CloudPlans.Read(CloudPlans.List().First(p => p.Name == "Target").ID).HoleCount);
            }, f => Pick(f, "Target", "Move"));
        }

        private static Guid Domain(string name)
        {
            Guid id = Guid.NewGuid();
            // The domain file carries K 800, B 1.5 and a three-point boundary, which the select
            // and upload tests read back.
            Cloud("Avm/Domains/" + id + ".xml", "<Domain GlobalID='" + id + "' Name='" + name + "' K='800' B='1.5'><Boundary>0,0,0;100,0,0;100,100,0</Boundary></Domain>");
            return id;
        }

        private static void Products(Guid site, params string[] codes)
        {
            // Each code becomes a product with a new ID and the same name.
            var products = codes.Select(c => new SiteProduct { Id = Guid.NewGuid(), Code = c, Name = c }).ToList();
            // The list is written with XmlSerializer to the site's Products.xml, which the loading
            // and resources items read.
            using (var stream = File.Create(Cloud("Sites/" + site + "/Products.xml")))
                new System.Xml.Serialization.XmlSerializer(products.GetType()).Serialize(stream, products);
        }

        /// <summary>
        /// Joins the first column of every grid row with spaces, so a job ID can be found with
        /// Contains.
        /// </summary>
        private static string Listed(Form f) => string.Join(" ", DialogAnswerer.AllControls(f).OfType<DataGridView>().First().Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value));

        /// <summary>
        /// Joins every job.xml under the jobs folder, in any subfolder, so a test can look for a
        /// domain ID or a file name.
        /// </summary>
        private static string Jobs() => string.Join("\n", Directory.GetFiles(frmAvmJobStatus.JobsFolder, "job.xml", SearchOption.AllDirectories).Select(File.ReadAllText));

        [Fact]
        public void EditActualLoadingChangesADeck()
        {
            Run((form, dialogs) =>
            {
                SPBlast project = Exported(form, "Loading", 2);
                Products(project.BlastHeader.CosmosSettings.SiteID, "ANFO");
                Click(form, "mnuBlastIQEditActualLoading");
                // The message list is the failure text, showing why the deck did not change.
                Assert.True(project.Holes().First().Loading.Decks[0].Top == 4.5, string.Join("|", dialogs.Messages));
            }, f => f is Galmevo.SPCommon.Cosmos.XApi.frmHoleLoadingTable && Later(f, () => (DialogAnswerer.AllControls(f).OfType<DataGridView>().First().Rows[0].Cells["Top"].Value = 4.5.ToString()) != null && DialogAnswerer.Click(f, "OK")));
        }

        [Fact]
        public void SiteAndResourcesLeaveOutWhatTheSiteLacks()
        {
            Run((form, dialogs) =>
            {
                SPBlast project = Exported(form, "Resources", 1);
                Products(project.BlastHeader.CosmosSettings.SiteID, "ANFO");
                Click(form, "mnuBlastIQSetSiteAndResources");
                // The site offers only ANFO, so HEAVY, which the library holds, is excluded.
                Assert.True(project.Resources.Exclusions.IsExcluded("HEAVY"));
                Assert.False(project.Resources.Exclusions.IsExcluded("ANFO"));
            });
        }

        [Fact]
        public void HoleHistoriesAreFetchedAndWritten()
        {
            // The answer saves the fetched history here.
            string file = Path.Combine(Folder, "holes.csv");
            Run((form, dialogs) =>
            {
                SPBlast project = Exported(form, "HoleHistory", 2);
                // The history file is keyed by the plan ID and names the first hole, so the export
                // finds a row to write.
                Cloud("Histories/" + project.BlastHeader.CosmosSettings.PlanID + "-holes.csv", "HoleID,Time,Source,Description\n" + project.Holes().First().HoleID + ",2026-03-01 08:00,Drill,Redrilled\n");
                Click(form, "mnuBlastIQExportHoleHistories");
                Assert.Contains("Redrilled", File.ReadAllText(file));
            }, f => DialogAnswerer.Click(f, "Import") || SaveTo(f, file));
        }

        [Fact]
        public void DeckHistoriesAreFetchedAndWritten()
        {
            string file = Path.Combine(Folder, "decks.csv");
            Run((form, dialogs) =>
            {
                SPBlast project = Exported(form, "DeckHistory", 1);
                Cloud("Histories/" + project.BlastHeader.CosmosSettings.PlanID + "-decks.csv", "HoleID,Time,Deck,Top,Bottom,Product\n" + project.Holes().First().HoleID + ",2026-03-01 08:00,1,2.5,9,Emulsion\n");
                Click(form, "mnuBlastIQExportDeckHistories");
                Assert.Contains("Emulsion", File.ReadAllText(file));
            }, f => DialogAnswerer.Click(f, "Import") || SaveTo(f, file));
        }

        [Fact]
        public void FiredHolePositionsMoveTheHoles()
        {
            Run((form, dialogs) =>
            {
                SPBlast project = Exported(form, "Fired", 2);
                var hole = project.Holes().First();
                // Moves the first hole's collar and toe to x 1.5, y 2.
                Cloud("HolePositions/" + project.BlastHeader.CosmosSettings.PlanID + ".csv", "ID,X,Y,Z,ToeX,ToeY,ToeZ\n" + hole.HoleID + ",1.5,2,100,1.5,2,89\n");
                Click(form, "mnuBlastIQImportFiredHolePositions");
                Assert.Equal(1.5, hole.Coords.X);
                // Moving a hole neither adds nor removes any.
                Assert.Equal(2, project.HoleCount);
            }, f => DialogAnswerer.Click(f, "Import"));
        }

        [Fact]
        public void PlanNotesAreAdded()
        {
            Run((form, dialogs) =>
            {
                SPBlast project = Exported(form, "Notes", 1);
                // Declared before it is assigned so that the lambda can call itself on submenus.
                Func<ToolStripItemCollection, IEnumerable<ToolStripItem>> all = null;
                all = items => items.Cast<ToolStripItem>().SelectMany(i => new[] { i }.Concat(i is ToolStripDropDownItem d ? all(d.DropDownItems) : new ToolStripItem[0]));
                all(form.MainMenuStrip.Items).First(i => i.Text == "View plan notes in BlastIQ").PerformClick(); // in the BlastIQ menu
                Pump();
                // .Result waits on the cloud call from the test thread.
                var notes = CosmosClientFactory.Instance.ProjectService.ReadNotesAsync(project.BlastHeader.CosmosSettings.PlanID).Result;
                Assert.Equal("Charge after rain", notes.Single().Content);
                // The note carries the user that SignIn entered.
                Assert.Equal("planner", notes.Single().User.AccountName);
            }, f => f.Text == "Plan notes" && Later(f, () => (DialogAnswerer.AllControls(f).OfType<TextBox>().Last().Text = "Charge after rain") != null && DialogAnswerer.Click(f, "Add note")));
        }

        [Fact]
        public void AvmItemsShowForTheProfessionalVariant()
        {
            // StartProgram runs first, and the variant is then switched before the main window is
            // made.
            TestSession.StartProgram();
            var variant = Galmevo.Utils.SPFeatures.Variant;
            Galmevo.Utils.SPFeatures.Variant = Galmevo.Utils.SPFeatures.SPVariant.Professional;
            try
            {
                MainWindowTests.WithMainWindow((form, dialogs) => Assert.Equal(BarItemVisibility.Always, MainWindowTests.Field<BarItem>(form, "mnuBlastIQAvmSubmitJob").Visibility));
            }
            finally
            {
                // The variant is restored even when the assertion fails, so later tests see the
                // one they started with.
                Galmevo.Utils.SPFeatures.Variant = variant;
            }
        }

        [Fact]
        public void AvmSelectDomainTakesItsSiteLaw()
        {
            Run((form, dialogs) =>
            {
                Guid id = Domain("North wall");
                SPBlast project = Exported(form, "AvmDomain", 1);
                Click(form, "mnuBlastIQAvmSelectDomain");
                Assert.Equal(id, project.BlastHeader.CosmosSettings.AvmDomainID);
                // The domain file's K of 800 becomes the project's site law.
                Assert.Equal(800, project.MSWModel.K);
            }, f => Pick(f, "North wall", "OK"));
        }

        [Fact]
        public void AvmSubmitJobWritesTheJob()
        {
            Run((form, dialogs) =>
            {
                SPBlast project = Exported(form, "AvmJob", 2);
                Guid domain = Guid.NewGuid();
                // The ID set here must appear in the written job.
                project.BlastHeader.CosmosSettings.AvmDomainID = domain;
                project.AddEntity(new SPMonitorPointClass { Coords = new T3DVector(300, 0, 100), Name = "House" });
                Click(form, "mnuBlastIQAvmSubmitJob");
                Assert.Contains(domain.ToString(), Jobs());
                // The confirmation ends in submitted., whatever job ID comes before it.
                Assert.Contains(dialogs.Messages, m => m.EndsWith(" submitted."));
            }, f => DialogAnswerer.Click(f, "Submit"));
        }

        [Fact]
        public void AvmJobQueueListsTheJobs()
        {
            string listed = null;
            Run((form, dialogs) =>
            {
                SPBlast project = Exported(form, "AvmQueue", 1);
                // A job is submitted directly through the server manager so that the queue has one
                // to list.
                string job = new SPAvmServerMgr(null).SubmitJob(project, "queued.spf", new byte[1], null);
                Click(form, "mnuBlastIQAvmJobQueue");
                Assert.Contains(job, listed);
            }, f => f is frmCosmosAvmJobStatus && Later(f, () => (listed = Listed(f)) != null && DialogAnswerer.Click(f, "Close")));
        }

        [Fact]
        public void QuarryBlastFileGoesUpAndComesBack()
        {
            string back = Path.Combine(Folder, "back.spf");
            Run((form, dialogs) =>
            {
                NewProject(form, "QuarryUp", 3);
                // The upload runs asynchronously, and Until waits up to 30 s for the file to reach
                // the cloud's BlastFiles folder.
                Click(form, "mnuBlastIQQuarryUploadBlastFile", 100);
                Until(() => File.Exists(Path.Combine(ProjectService.DataFolder, "BlastFiles", "QuarryUp.spf")));
                NewProject(form, "QuarryDown", 0);
                Click(form, "mnuBlastIQQuarryDownloadBlastFile", 100);
                // The download replaces the main window's project, so the field is read again
                // rather than the old object.
                Until(() => MainWindowTests.Field<SPBlast>(form, "_Project").HoleCount == 3);
                Assert.Equal(3, MainWindowTests.Field<SPBlast>(form, "_Project").HoleCount);
                Assert.True(File.Exists(back));
            }, f => Pick(f, "QuarryUp", "OK") || SaveTo(f, back));
        }

        [Fact]
        public void QuarrySelectDomainSetsTheVibrationTemplate()
        {
            Run((form, dialogs) =>
            {
                Guid id = Domain("South wall");
                SPBlast project = NewProject(form, "QuarryDomain", 1);
                Click(form, "mnuBlastIQQuarrySelectDomain");
                // Choosing a domain stores its ID as the project's vibration template.
                Assert.Equal(id, project.BlastHeader.VibTemplateGuid);
            }, f => Pick(f, "South wall", "OK"));
        }

        [Fact]
        public void QuarrySubmitAvmJobAsksForADomainFirst()
        {
            Run((form, dialogs) =>
            {
                Guid id = Domain("East wall");
                NewProject(form, "QuarryJob", 2);
                // A longer pump covers the domain prompt and the submission that follows it.
                Click(form, "mnuBlastIQQuarrySubmitAvmJob", 3000);
                // The project has no domain yet, so the must-select message appears before the
                // pick list.
                Assert.Contains(StrResources.stAvmYouMustSelectDomain, dialogs.Messages);
                Assert.Contains("QuarryJob.spf", Jobs());
            }, f => Pick(f, "East wall", "OK"));
        }

        [Fact]
        public void QuarryJobStatusListsTheJobsOfASite()
        {
            string listed = null;
            Run((form, dialogs) =>
            {
                // One site is placed in the cloud, and the answer picks it before the status
                // window lists its jobs.
                Cloud("Avm/Sites.xml", "<Sites><Site GlobalID='" + Guid.NewGuid() + "' Name='Hill quarry'/></Sites>");
                string job = new SPAvmServerMgr(null).SubmitJob(NewProject(form, "QuarryStatus", 1), "status.spf", new byte[1], null);
                Click(form, "mnuBlastIQQuarryAvmJobStatus", 3000);
                Assert.Contains(job, listed);
            }, f => Pick(f, "Hill quarry", "OK") || f is frmAvmJobStatus && Later(f, () => (listed = Listed(f)) != null && DialogAnswerer.Click(f, "Close")));
        }

        [Fact]
        public void QuarryDomainBoundaryIsUploaded()
        {
            Run((form, dialogs) =>
            {
                Guid id = Domain("West wall");
                NewProject(form, "QuarryBoundary", 3);
                Click(form, "mnuBlastIQQuarryUploadDomainBoundary", 3000);
                // Reads back the domain file's boundary. It started with three points, so more
                // than three shows that the upload replaced it.
                string boundary = System.Xml.Linq.XElement.Load(Path.Combine(ProjectService.DataFolder, "Avm", "Domains", id + ".xml")).Element("Boundary").Value;
                Assert.True(boundary.Split(';').Length > 3);
            }, f => Pick(f, "West wall", "OK"));
        }

        [Fact]
        public void ImportIntoTheLinkedProjectMovesChangedHolesAndDropsRemovedOnes()
        {
            Run((form, dialogs) =>
            {
                SPBlast project = Exported(form, "Linked", 3);
                // The plan is read back from the cloud and changed there: the last hole is removed
                // and the first is moved to (5, 5).
                CloudPlans.PlanInfo info = CloudPlans.List().First(p => p.ID == project.BlastHeader.CosmosSettings.PlanID);
                SPBlast plan = CloudPlans.Read(info.ID);
                plan.RemoveEntity(plan.Holes().Last());
                plan.Holes().First().Coords = new T3DVector(5, 5, 100);
                // Import is called directly, without a dialog, and compares the linked project
                // with the changed plan.
                NotifyHolesImported result = frmImportPlan2.Import(project, plan, info);
                // No hole is added, the first hole is modified and the third is removed.
                Assert.Equal(new[] { 0, 1, 1 }, new[] { result.HolesAdded, result.HolesModified, result.HolesRemoved });
                Assert.Equal(5, project.Holes().First().Coords.X);
                Assert.Equal(2, project.HoleCount);
            });
        }
}
}
