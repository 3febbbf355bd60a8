/*
 * Drives the main window through its File menu and checks how projects are created, saved, opened,
 * merged, templated, recovered and read back. Each test clicks a menu item found by its field
 * name. MainWindowTests.WithMainWindow hands every dialog the window shows to a callback. Answer
 * builds that callback: it fills the project header dialog, types the next queued path into file
 * dialogs and presses a queued button on message boxes. Fixture files are written outside the
 * window by MakeFile into one temporary folder. Reflection reaches private members such as
 * _Project, _MRUFiles and the drag-drop handler, so renaming those breaks these tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Galmevo.EVLibrary;
using Galmevo.ShotPlus;
using Galmevo.SPCommon;
using Xunit;

namespace ShotPlus.Tests
{
    /// <summary>
    /// Sharing the "UI" collection with the other window tests means xUnit runs none of them in
    /// parallel with each other, so they never compete for the one main window.
    /// </summary>
    [Collection("UI")]
    public class ProjectFileTests
    {
        /// <summary>
        /// Created once, when the class is first used, under a GUID-named folder so concurrent or
        /// repeated runs never share fixture files; nothing here deletes it.
        /// </summary>
        private static readonly string Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "SPFiles-" + Guid.NewGuid().ToString("N"))).FullName;

        /// <summary>
        /// Reads a member of owner by name through MainWindowTests.Field; every private control and
        /// the current project are reached this way.
        /// </summary>
        private static T F<T>(object owner, string name) => MainWindowTests.Field<T>(owner, name);

        /// <summary>
        /// Answer takes one path from this queue for each file dialog, in the order the dialogs
        /// appear, so a test that opens two dialogs queues two paths.
        /// </summary>
        private static Queue<string> Files(params string[] files) => new Queue<string>(files);

        /// <summary>
        /// The window's current project; it becomes null once the project is closed, which the
        /// close tests assert.
        /// </summary>
        private static SPBlast Project(SPMainForm form) => F<SPBlast>(form, "_Project");

        private static void Click(SPMainForm form, string item)
        {
            // PerformClick runs the same handler as a user click on the menu item.
            F<BarItem>(form, item).PerformClick();
            // Pumps queued messages once so work the handler posted has run before the caller
            // asserts.
            Application.DoEvents();
        }

        /// <summary>
        /// Answers the project header dialog with a title (and a template), and a file dialog with the next file name.
        /// </summary>
        private static Func<Form, bool> Answer(Queue<string> files, string title = "Test blast", string template = "", params string[] replies)
        {
            // Message boxes take these replies in order; once they run out, every further message
            // box gets "No".
            var answers = new Queue<string>(replies);
            return f =>
            {
                // The header dialog is recognised by its type name and always confirmed with OK
                // after its title and template boxes are filled.
                if (f.GetType().Name == "frmEditProjectHeader")
                {
                    F<TextBox>(f, "_Title").Text = title;
                    F<TextBox>(f, "_Template").Text = template;
                    return DialogAnswerer.Click(f, "OK");
                }
                // A file dialog's window keeps the FileDialog in a private "owner" field; forms
                // without that field give null here and fall through to the message-box branch.
                FieldInfo owner = f.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance);
                var dialog = owner?.GetValue(f) as FileDialog;
                if (dialog == null || files.Count == 0)
                {
                    // Returns false for a form with no message text, and for a message box without
                    // the button named.
                    return DialogAnswerer.MessageText(f) != null && DialogAnswerer.Click(f, answers.Count > 0 ? answers.Dequeue() : "No");
                }
                // Reads FileDialog's private controls so a path can be typed into the name box and
                // confirmed with the open/save button, as a user would.
                Func<string, object> field = name => typeof(FileDialog).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                ((ComboBox)field("fileNameComboBox")).Text = files.Dequeue();
                ((Button)field("openSaveButton")).PerformClick();
                // Reports the file dialog as answered once its button has been pressed.
                return true;
            };
        }

        /// <summary>
        /// Adds three holes along y = 10, 4 m apart from x. For x = 1000 they sit at 1000, 1004 and
        /// 1008. Each runs from z 100 down to 88, so it is 12 m long. It then adds a closed
        /// three-corner polyline named "Bounds".
        /// </summary>
        private static void AddData(SPBaseBlast project, double x)
        {
            for (int i = 0; i < 3; i++)
            {
                // Each hole gets a new GUID so holes from repeated calls never share an ID, even
                // when their hole labels clash.
                var hole = SPHole.AddHole(project, new T3DVector(x + 4 * i, 10, 100), new T3DVector(x + 4 * i, 10, 88), null, Guid.NewGuid());
                hole.Diameter = 115;
            }
            // The Bounds polyline has three corners; the open and merge tests count these
            // polylines to see that entities survive a save or a merge.
            var polygon = new PolylineClass(PolylineClassType.Closed, new[] { new T3DVector(x - 2, 8, 100), new T3DVector(x + 10, 8, 100), new T3DVector(x + 10, 12, 100) }, null) { Name = "Bounds" };
            project.AddEntity(polygon);
        }

        /// <summary>
        /// Builds and saves a project without the main window, giving the window tests a ready file
        /// to open, merge, recover or drop.
        /// </summary>
        private static string MakeFile(string name, double x)
        {
            string path = Path.Combine(Folder, name);
            var project = new SPBlast(false);
            AddData(project, x);
            project.DataFileMgr.Filename = path;
            project.SaveFile();
            return path;
        }

        [Fact]
        public void NewProjectIsSavedClosedAndOpenedWithItsData()
        {
            string path = Path.Combine(Folder, "new.spf");
            // The path is queued twice because Save As and then Open each show a file dialog.
            var files = Files(path, path);
            MainWindowTests.WithMainWindow((form, dialogs) =>
            {
                Click(form, "mnuFileNew");
                Assert.Equal("Test blast", Project(form).FileHeader.Title);
                AddData(Project(form), 1000);
                // Only the first hole changes, but every hole ends up 12 m long because AddData
                // already made them 12 m. The maximum angle of 10 comes from this hole alone.
                Project(form).Holes().First().SetGeometry(12, 10, 0);
                Click(form, "mnuFileSaveAs");
                Assert.True(File.Exists(path));
                Assert.False(Project(form).IsDirty);
                Assert.Contains("new.spf", form.Text);
                // After a save the status bar's modified caption is empty.
                Assert.Equal("", F<BarStaticItem>(form, "barStaticItemModified").Caption);

                Click(form, "mnuFileClose");
                Assert.Null(Project(form));
                Click(form, "mnuFileOpen");
                SPBlast project = Project(form);
                Assert.Equal(path, project.FileName);
                Assert.Equal("Test blast", project.FileHeader.Title);
                // Hole labels are sorted before comparing because the order they come back in is
                // not asserted.
                Assert.Equal(new[] { "1", "2", "3" }, project.Holes().Select(h => h.HoleID).OrderBy(s => s));
                Assert.All(project.Holes(), h => Assert.Equal(12, h.Length, 9));
                Assert.Equal(10, project.Holes().Max(h => h.Angle), 9);
                Assert.Equal(3, project.Entities().OfType<PolylineClass>().Single(p => p.Name == "Bounds").Count);
                // The reopened project must also be the plan view's data owner, not just the
                // form's.
                Assert.Same(project, F<EVOpenGLControl>(form, "glControl1").DataOwner);
            }, Answer(files));
        }

        [Fact]
        public void MergeAddsAnotherProjectInOneUndoStep()
        {
            // The other file's holes sit at x = 2000, so any hole with that x came from the merge.
            string other = MakeFile("merge-other.spf", 2000);
            var files = Files(other);
            MainWindowTests.WithMainWindow((form, dialogs) =>
            {
                Click(form, "mnuFileNew");
                AddData(Project(form), 1000);
                // Clearing the undo history leaves only the merge's steps to undo below.
                Project(form).UndoManager.Clear();
                Click(form, "mnuFileMerge");
                SPBlast project = Project(form);
                Assert.Equal(6, project.HoleCount);
                Assert.Equal(Galmevo.ShotPlus.Properties.StrResources.stModified, F<BarStaticItem>(form, "barStaticItemModified").Caption);
                Assert.Contains(project.Holes(), h => h.Coords.X == 2000);
                Assert.Equal(2, project.Entities().OfType<PolylineClass>().Count());
                Assert.Contains(dialogs.Dialogs, d => d.GetType().Name == "frmRelabelSpecificDuplicatesDlg");
                // After the merge all six holes have distinct labels.
                Assert.Equal(6, project.Holes().Select(h => h.HoleID).Distinct().Count());
                // The first undo reverts the relabelling: six holes remain but only three distinct
                // labels.
                project.UndoManager.Undo();
                Assert.Equal(3, project.Holes().Select(h => h.HoleID).Distinct().Count());
                // The next step to undo is the merge itself, named by the stMergeFile resource;
                // undoing it removes all three merged holes.
                Assert.StartsWith(Galmevo.ShotPlus.Properties.StrResources.stMergeFile, project.UndoManager.NextUndoDescription());
                project.UndoManager.Undo();
                Assert.Equal(3, project.HoleCount);
                Assert.DoesNotContain(project.Holes(), h => h.Coords.X == 2000);
            }, Answer(files));
        }

        [Fact]
        public void SavedTemplateStartsANewProject()
        {
            // A random suffix keeps this template apart from templates left by earlier runs in the
            // shared templates folder.
            string title = "Template " + Guid.NewGuid().ToString("N").Substring(0, 6);
            // TestSession.StartProgram runs before the templates folder path is read.
            TestSession.StartProgram();
            string template = Path.Combine(SPTemplateMgr.TemplatesFolder, title + SPTemplateMgr.FILE_EXT);
            MainWindowTests.WithMainWindow((form, dialogs) =>
            {
                Click(form, "mnuFileNew");
                AddData(Project(form), 1000);
                Click(form, "mnuFileSaveAsTemplate");
                Assert.True(File.Exists(template));
                Assert.Contains(template, SPTemplateMgr.Templates());
            }, Answer(Files(), title));
            MainWindowTests.WithMainWindow((form, dialogs) =>
            {
                Click(form, "mnuFileNewFromTemplate");
                SPBlast project = Project(form);
                // The header dialog here sets both the new title and the template path to start
                // from.
                Assert.Equal("From template", project.FileHeader.Title);
                Assert.Equal(3, project.HoleCount);
                Assert.Single(project.Entities().OfType<PolylineClass>());
                // A project started from a template has no file name until it is saved.
                Assert.Equal("", project.FileName);
            }, Answer(Files(), "From template", template));
        }

        [Fact]
        public void RecentFilesAreNewestFirstPrunedAndOpened()
        {
            string a = MakeFile("recent-a.spf", 10), b = MakeFile("recent-b.spf", 20);
            var files = Files(a, b);
            MainWindowTests.WithMainWindow((form, dialogs) =>
            {
                var mru = F<List<string>>(form, "_MRUFiles");
                var list = F<BarListItem>(form, "mnuFileRecentFiles");
                Click(form, "mnuFileOpen");
                Click(form, "mnuFileOpen");
                // Opening a then b puts b first.
                Assert.Equal(new[] { b, a }, mru.Take(2));
                Assert.Equal(mru.Count, list.Strings.Count);

                File.Delete(b);
                // The list's protected OnGetItemData is invoked by reflection; afterwards the
                // deleted file is gone from both the MRU list and the menu strings.
                list.GetType().GetMethod("OnGetItemData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, null);
                Assert.DoesNotContain(b, mru);
                Assert.Equal(mru.Count, list.Strings.Count);
                Assert.Contains("recent-a", list.Strings[0]);
                // Clicking entry 0, now recent-a, reopens that file.
                list.GetType().GetMethod("OnListItemClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { 0 });
                Application.DoEvents();
                Assert.Equal(a, Project(form).FileName);
            }, Answer(files));
        }

        [Fact]
        public void ReadOnlyFileCannotBeSaved()
        {
            string path = MakeFile("readonly.spf", 10);
            File.SetAttributes(path, FileAttributes.ReadOnly);
            MainWindowTests.WithMainWindow((form, dialogs) =>
            {
                Click(form, "mnuFileOpen");
                Assert.True(Project(form).Readonly);
                Assert.False(F<BarItem>(form, "mnuFileSave").Enabled);
                Assert.Throws<UnauthorizedAccessException>(() => Project(form).SaveFile());
                Assert.Single(dialogs.Messages);
            }, Answer(Files(path)));
            // The attribute is cleared so the fixture file can be written again.
            File.SetAttributes(path, FileAttributes.Normal);
        }

        [Fact]
        public void ClosingAModifiedProjectAsksToSave()
        {
            string path = MakeFile("modified.spf", 10);
            MainWindowTests.WithMainWindow((form, dialogs) =>
            {
                Click(form, "mnuFileOpen");
                Assert.False(Project(form).IsDirty);
                // The project is modified here and then explicitly marked modified before closing.
                Project(form).Delete(false);
                AddData(Project(form), 50);
                Project(form).SetModified();
                Click(form, "mnuFileClose");
                // The prompt is found by the word save in either case.
                Assert.Contains(dialogs.Messages, m => m.Contains("save") || m.Contains("Save"));
                Assert.Null(Project(form));
            }, Answer(Files(path), replies: "Yes"));
            var saved = new SPBlast(false);
            saved.DataFileMgr.Filename = path;
            saved.ReadFile(true, false);
            Assert.Equal(6, saved.HoleCount);
        }
        [Fact]
        public void ExitAsksToSaveAndCancelKeepsTheWindowOpen()
        {
            MainWindowTests.WithMainWindow((form, dialogs) =>
            {
                Click(form, "mnuFileNew");
                AddData(Project(form), 0);
                Click(form, "mnuFileExit");
                Assert.Contains(dialogs.Messages, m => m == Galmevo.ShotPlus.Properties.StrResources.stWishToSave);
                Assert.False(form.IsDisposed);
                Assert.Equal(3, Project(form).HoleCount);
            }, Answer(Files(), replies: "Cancel"));
        }

        [Fact]
        public void EditTemplatesAddsTheCurrentProject()
        {
            string name = "Edited " + Guid.NewGuid().ToString("N").Substring(0, 6);
            bool added = false;
            MainWindowTests.WithMainWindow((form, dialogs) =>
            {
                Click(form, "mnuFileNew");
                AddData(Project(form), 0);
                Click(form, "mnuEditTemplates");
                Assert.Contains(Path.Combine(SPTemplateMgr.TemplatesFolder, name + SPTemplateMgr.FILE_EXT), SPTemplateMgr.Templates());
            }, f =>
            {
                if (f.GetType().Name == "frmTemplateList")
                {
                    var list = DialogAnswerer.AllControls(f).OfType<ListBox>().Single();
                    // The callback can be called for this dialog more than once, so the flag makes
                    // sure Add is pressed only the first time.
                    if (!added)
                    {
                        added = true;
                        // BeginInvoke queues the click, so Add, which opens its own name dialog,
                        // runs from the list dialog's message loop after this callback returns.
                        f.BeginInvoke(new Action(() => DialogAnswerer.Click(f, "Add current project...")));
                    }
                    // Close is pressed only once the list contains the new name; until then this
                    // returns false.
                    return list.Items.Contains(name) && DialogAnswerer.Click(f, "Close");
                }
                // The name prompt is recognised by its title and answered with the new template
                // name.
                if (f.Text == "Template name")
                {
                    DialogAnswerer.AllControls(f).OfType<TextBox>().Single().Text = name;
                    return DialogAnswerer.Click(f, "OK");
                }
                // Any other dialog falls back to the default answers with no files queued.
                return Answer(Files())(f);
            });
        }

        [Fact]
        public void CrashRecoveryOffersTheLastCopyAtStart()
        {
            TestSession.StartProgram();
            // The copy's name and extension follow the recovery file pattern so the start-up check
            // finds it.
            string copy = Path.Combine(DataFileMgr.RecoveryFolder, "crashed_1234" + SPBaseBlast.FILE_EXTENSION);
            File.Copy(MakeFile("crashed.spf", 500), copy);
            MainWindowTests.WithMainWindow((form, dialogs) =>
            {
                SPBlast project = Project(form);
                Assert.Equal(3, project.HoleCount);
                Assert.Equal("", project.FileName);
                Assert.True(project.IsDirty);
                Assert.False(File.Exists(copy));
            }, Answer(Files(), replies: "Yes"));
        }

        [Fact]
        public void ADroppedProjectFileIsOpened()
        {
            string path = MakeFile("dropped.spf", 700);
            MainWindowTests.WithMainWindow((form, dialogs) =>
            {
                // The drop data carries the path in the FileDrop format, as a drag from a file
                // manager would.
                var data = new DataObject(DataFormats.FileDrop, new[] { path });
                // The private drop handler is invoked by reflection with the form as sender.
                typeof(SPMainForm).GetMethod("frmMainForm_DragDrop", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(form, new object[] { form, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) });
                Assert.Equal(path, Project(form).FileName);
                Assert.Contains(Project(form).Holes(), h => h.Coords.X == 700);
            }, Answer(Files()));
        }

        [Fact]
        public void AProjectNamedOnTheCommandLineIsOpenedAtStart()
        {
            TestSession.StartProgram();
            string path = MakeFile("command-line.spf", 300);
            // The path is made relative to the current directory, so resolving it depends on the
            // working directory the program uses.
            string relative = new Uri(Environment.CurrentDirectory + "/").MakeRelativeUri(new Uri(path)).ToString();
            // CmdLineParams is a static property, so the value set here persists for later tests
            // unless reset.
            PropertyInfo args = typeof(Adapa.WinForms.AppUtils).GetProperty("CmdLineParams");
            args.SetValue(null, new[] { "-log", relative });
            try
            {
                MainWindowTests.WithMainWindow((form, dialogs) =>
                {
                    Assert.Equal(Path.GetFullPath(path), Path.GetFullPath(Project(form).FileName));
                    Assert.Contains(Project(form).Holes(), h => h.Coords.X == 300);
                    Assert.DoesNotContain(dialogs.Dialogs, d => d.GetType().Name == "frmProgramStartup");
                }, Answer(Files()));
            }
            finally
            {
                // The arguments are cleared even on failure so later tests start without a
                // command-line project.
                args.SetValue(null, new string[0]);
            }
        }

        [Fact]
        public void TheLayerAndHorizonCombosSetTheDefaultLayerAndTheActiveHorizon()
        {
            string path = MakeFile("horizons.spf", 0);
            var project = new SPBlast(false);
            project.DataFileMgr.Filename = path;
            // The fixture is reread and changed outside the window so the window opens a file that
            // already has the horizon "Coal".
            project.ReadFile(false, false);
            project.SPDefaultValues.HorizonNames.Add("Coal");
            project.SPDesignData.EBSStrataTiming = true;
            project.SaveFile();
            MainWindowTests.WithMainWindow((form, dialogs) =>
            {
                Click(form, "mnuFileOpen");
                var layers = F<DevExpress.XtraEditors.Repository.RepositoryItemComboBox>(form, "repositoryItemComboLayers").Items.Cast<object>().ToList();
                F<BarEditItem>(form, "barLayerCombo").EditValue = layers.Single(l => l.ToString() == "Points");
                Assert.Equal("Points", Project(form).LayerManager.DefaultLayer.Name);
                var horizons = F<DevExpress.XtraEditors.Repository.RepositoryItemComboBox>(form, "repositoryItemComboHorizons").Items.Cast<object>().ToList();
                // The combo lists two entries before the project's horizons, so "Coal" is at index
                // 2.
                Assert.Equal(new[] { "All horizons", "All", "Coal" }, horizons.Select(h => h.ToString()));
                F<BarEditItem>(form, "barHorizonSelect").EditValue = horizons[2];
                // Choosing index 2 sets both the active horizon and the horizon calculation mask
                // to 2.
                Assert.Equal(2, Project(form).ActiveHorizon);
                Assert.Equal(2, Project(form).HorizonCalculationMask);
            }, Answer(Files(path)));
        }

        [Fact]
        public void ReadingASavedProjectAndSavingItAgainGivesTheSameFile()
        {
            var project = new SPBlast(false);
            AddData(project, 0);
            SPHole hole = project.Holes().OfType<SPHole>().First();
            hole.State = SPHoleState.Drilled | SPHoleState.Wet;
            hole.FiringTime = 42;
            hole.Intercepts.AddRange(new[] { 2.5, 6.0 });
            hole.Loading.Decks.Add(new Galmevo.CommonDesign.HoleLoadingDeck(null, 0, 3));
            hole.EBSInits.Add(new SPEBSInit { InitID = "ABC123", Depth = 11, ProgramTime = 42 });
            hole.MakeSnapshot(HoleUpdateSource.usUser, null, null, "Dipped");
            // The dummy hole counts among project.Holes(), so the row built below holds four
            // holes: three from AddData and this one.
            project.AddEntity(new SPDummyHole { Coords = new T3DVector(5, 5, 100), Toe = new T3DVector(5, 5, 90), HoleID = "D1" });
            project.AddEntity(new PointClass(new T3DVector(1, 2, 3), null) { Name = "P" });
            project.AddEntity(new TextClass { Coords = new T3DVector(1, 1, 0), Text = "Note" });
            project.AddEntity(new CircleClass(new T3DVector(0, 0, 0), 4, null));
            project.AddEntity(new SPSurfaceClass { Name = "Topo", Delaunay = new EVDelaunay(new[] { new T3DVector(0, 0, 1), new T3DVector(10, 0, 2), new T3DVector(0, 10, 3), new T3DVector(10, 10, 4) }) });
            project.AddEntity(new SPMonitorPointClass { Coords = new T3DVector(100, 100, 0), Name = "House", PPVLimit = 5 });
            var row = new SPRow { Name = "Row 1" };
            row.HoleIDs.AddRange(project.Holes().Select(h => h.ID));
            project.AddEntity(row);
            project.Groups.Add(new SPGroup("G") { Members = { hole.ID } });
            project.BlastHeader.Mine = "North pit";
            // Hiding the text layer checks that layer visibility is part of what round-trips.
            project.LayerManager.LayerByID(SPBaseBlast.LAYER_TEXT).Visible = false;
            string path = Path.Combine(Folder, "roundtrip.spf");
            project.DataFileMgr.Filename = path;
            project.SaveFile();

            var read = new SPBlast(false);
            read.DataFileMgr.Filename = path;
            read.ReadFile(true, false);
            // Comparing the UTF-8 text of the two short saves makes any lost or reordered field
            // show as a text difference.
            Assert.Equal(System.Text.Encoding.UTF8.GetString(project.SaveFileShort()), System.Text.Encoding.UTF8.GetString(read.SaveFileShort()));
            SPHole back = (SPHole)read.FindHoleByID(hole.HoleID);
            Assert.Equal("Dipped", back.Snapshots.Single().Description);
            Assert.Equal(4, read.Rows.Single().Holes.Count());
            Assert.Equal("North pit", read.BlastHeader.Mine);
            // A file written by the current version must not be flagged as the old format.
            Assert.False(read.OldFileFormat);
        }

        [Fact]
        public void AFileFromANewerVersionIsRefused()
        {
            string path = Path.Combine(Folder, "newer.spf");
            // The file holds only the root element, so the refusal happens from the version check
            // alone.
            File.WriteAllText(path, "<SPProject Version=\"" + (SPBaseBlast.FILE_FORMAT_VERSION + 1) + "\" />");
            var project = new SPBlast(false);
            project.DataFileMgr.Filename = path;
            Assert.Throws<FileSavedByAMoreRecentVersionException>(() => project.ReadFile(true, true));
        }
    }
}
