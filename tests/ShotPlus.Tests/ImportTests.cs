/*
 * Drives the program's import commands end to end through its main window and checks what each
 * import leaves in a project. Every test writes small input files into a temporary folder. Import
 * then opens a fresh project, clicks an import menu item once per file and answers each dialog
 * that appears, filling in the file dialog from a queue of file names. After all the clicks, the
 * check callback receives the form, the project captured right after the new-project click, and
 * the messages the dialogs showed. Some tests feed files through the drag-and-drop handler or the
 * command line instead, and they restore the shared settings they change in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Galmevo.EVLibrary;
using Galmevo.ShotPlus;
using Galmevo.SPCommon;
using Galmevo.SPCommon.Forms;
using Xunit;

namespace ShotPlus.Tests
{
    /// <summary>
    /// xUnit does not run tests of the "UI" collection in parallel. That matters here because every
    /// test drives the one main window and changes shared program settings.
    /// </summary>
    [Collection("UI")]
    public class ImportTests
    {
        /// <summary>
        /// One folder per test run, made unique by a GUID so that separate runs never see each
        /// other's files. It is created when the class is first used. It must stay declared above
        /// Holes, because static initializers run in text order and Holes writes into it.
        /// </summary>
        private static readonly string Folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ImportTests-" + Guid.NewGuid().ToString("N"))).FullName;

        /// <summary>
        /// Writes text to a file in Folder and returns the file's full path, overwriting any file
        /// of the same name. '|' stands for a line break, so every file can be written as a single
        /// string literal; as a result, a literal '|' can never appear in the content.
        /// </summary>
        private static string Write(string name, string text)
        {
            string path = Path.Combine(Folder, name);
            File.WriteAllText(path, text.Replace("|", Environment.NewLine));
            return path;
        }

        /// <summary>
        /// Makes a new project, clicks the import item once a file ("item>file" for another item) and answers its file
        /// dialog with that file, and the other dialogs through answer (or OK, Keep view, then No); then checks the project.
        /// </summary>
        private static void Import(string item, Action<SPMainForm, SPBlast, List<string>> check, Func<Form, bool> answer, params string[] files)
        {
            // The queue holds only the file paths, in click order. The "item>" prefix just picks
            // the menu item, so Last() keeps whatever follows the last '>'.
            var queue = new Queue<string>(files.Select(f => f.Split('>').Last()));
            MainWindowTests.WithMainWindow((form, dialogs) =>
            {
                // Each test starts from a new, empty project so that holes and entities from
                // earlier tests cannot leak into its assertions.
                MainWindowTests.Field<BarButtonItem>(form, "mnuFileNew").PerformClick();
                // DoEvents runs the window messages the click queued, so the new project is in
                // place before _Project is read.
                Application.DoEvents();
                // The project is read only once. The checks use this same object after every
                // import, so the imports are expected to add to it rather than replace it.
                var project = MainWindowTests.Field<SPBlast>(form, "_Project");
                foreach (string file in files)
                {
                    // A file given as "item>path" clicks its own menu item; any other file clicks
                    // item. So item can be null only when every file carries its own prefix.
                    MainWindowTests.Field<BarButtonItem>(form, file.Contains(">") ? file.Split('>')[0] : item).PerformClick();
                    Application.DoEvents();
                }
                // The answerer below tries, in order: the file dialog while paths remain queued,
                // then the test's own answer, then the Keep view button, then No. The first that
                // returns true handles the form, so a test's answer only sees file dialogs once
                // the queue is empty.
                check(form, project, dialogs.Messages);
            }, f => (f.GetType().Name == "DialogForm" && queue.Count > 0 && OpenFile(f, queue.Dequeue())) || (answer != null && answer(f)) || DialogAnswerer.Click(f, "Keep view") || DialogAnswerer.Click(f, "No"));
        }

        /// <summary>
        /// Puts the file name into the dialog's name box and returns whether an Open button was
        /// found and clicked. The box is the first combo box that either has that name or is an
        /// editable drop-down. First throws if there is none, which fails the test.
        /// </summary>
        private static bool OpenFile(Form dialog, string fileName)
        {
            DialogAnswerer.AllControls(dialog).OfType<ComboBox>().First(c => c.Name == "fileNameComboBox" || c.DropDownStyle == ComboBoxStyle.DropDown).Text = fileName;
            return DialogAnswerer.Click(dialog, "Open");
        }

        /// <summary>
        /// A three-line sample used as the base project by several tests. A1 and A2 have angle 0,
        /// and their toes are expected to lie Length below the collar, so A2's toe Z is 50 − 12 =
        /// 38. A3 stops after Y and is rejected. The prefix makes it always go through the text
        /// import item.
        /// </summary>
        private static readonly string Holes = "mnuFileImportText>" + Write("holes.csv", "ID,X,Y,Z,Length,Angle,Bearing,Diameter|A1,100,200,50,10,0,0,0.1|A2,105,200,50,12,0,0,0.1|A3,,200");

        [Fact]
        public void TextImportAddsHolesAndRejectsALineWithoutItsColumns()
        {
            // item can be null here because Holes names its own menu item.
            Import(null, (form, project, messages) =>
            {
                Assert.Equal(new[] { "A1", "A2" }, project.Holes().Select(h => h.HoleID).OrderBy(s => s));
                Assert.Equal(38, project.FindHoleByID("A2").Toe.Z, 3);
                Assert.Contains(messages, m => m.Contains("2 holes imported, 1 lines rejected"));
            }, null, Holes);
        }

        [Fact]
        public void DxfImportReadsPointsLinesPolylinesCirclesTextAndFaces()
        {
            // One entity of each kind. The LINE and the LWPOLYLINE (flag 70 set to 1) are both
            // expected as polylines, the CIRCLE as a circle, the TEXT as text and the 3DFACE as a
            // surface.
            string file = Write("plan.dxf", "0|SECTION|2|ENTITIES|0|POINT|8|P|10|1|20|2|30|3|0|LINE|8|L|10|0|20|0|30|0|11|5|21|5|31|0"
                + "|0|LWPOLYLINE|8|L|70|1|10|0|20|0|10|1|20|0|10|1|20|1|0|CIRCLE|8|C|10|3|20|3|30|0|40|2|0|TEXT|8|T|10|4|20|4|30|0|40|1|1|Hello"
                + "|0|3DFACE|8|F|10|0|20|0|30|1|11|1|21|0|31|1|12|0|22|1|32|1|13|0|23|1|33|1|0|ENDSEC|0|EOF");
            Import("mnuFileImportDXF", (form, project, messages) =>
            {
                var entities = project.Entities().ToList();
                Assert.Single(entities.OfType<PointClass>());
                Assert.Equal(2, entities.OfType<PolylineClass>().Count());
                Assert.Single(entities.OfType<CircleClass>());
                Assert.Equal("Hello", entities.OfType<TextClass>().Single().Text);
                Assert.Single(entities.OfType<EVSurfaceClass>());
                // Both files are imported, yet exactly one undo step is expected: the good file
                // counts as one step and the unreadable file adds none.
                Assert.Single(project.UndoManager.Last20UndoDescriptions());
                // bad.dxf has "x1" where a number belongs, and the message must quote that text.
                Assert.Contains(messages, m => m.Contains("x1"));
            }, null, file, Write("bad.dxf", "0|SECTION|2|ENTITIES|0|POINT|10|x1|20|2|0|ENDSEC|0|EOF"));
        }
    

        [Fact]
        public void DxfPointsCloserThanTheChosenDistanceAreDropped()
        {
            // Points at X = 0, 0.4, 0.8, 1.2 and 1.6 along one line. With a minimum distance of 1,
            // 0 is kept and 0.4 and 0.8 are dropped as lying within 1 of it. 1.2 is kept, and 1.6
            // lies 0.4 from 1.2 and is dropped, leaving {0, 1.2}.
            string file = Write("close.dxf", "0|SECTION|2|ENTITIES" + string.Concat(new[] { 0, 0.4, 0.8, 1.2, 1.6 }.Select(x => "|0|POINT|10|" + x + "|20|0|30|0")) + "|0|ENDSEC|0|EOF");
            try
            {
                // The answer sets the dialog's first number box to 1 inside the condition itself.
                // The assignment yields 1, so "> 0" is always true and the chain goes on to click
                // OK.
                Import("mnuFileImportDXF", (form, project, messages) =>
                    Assert.Equal(new[] { 0, 1.2 }, project.Entities().OfType<PointClass>().Select(p => p.Coords.X)),
                    f => f.Text == "DXF import" && (DialogAnswerer.AllControls(f).OfType<NumericUpDown>().First().Value = 1) > 0 && DialogAnswerer.Click(f, "OK"), file);
            }
            finally
            {
                // The distance chosen in the dialog is stored in user data. It is set back to 0
                // even when the assertion fails, so that later DXF imports do not drop points too.
                Adapa.WinForms.AppUtils.UserData.SetValue("DXFImport/MinDist", 0.0);
            }
        }

        [Fact]
        public void DxfHoleTrackImportMakesAHoleOfEachSlopingLine()
        {
            // The first two lines slope (Z 90 to 100, and 100 to 88) and each becomes a hole with
            // its collar at the higher end. The third line stays at Z 5 throughout and makes no
            // hole.
            string file = Write("tracks.dxf", "0|SECTION|2|ENTITIES|0|LINE|8|H|10|10|20|10|30|90|11|10|21|10|31|100|0|LINE|8|H|10|15|20|10|30|100|11|16|21|10|31|88"
                + "|0|LINE|8|H|10|0|20|0|30|5|11|9|21|0|31|5|0|ENDSEC|0|EOF");
            Import("mnuFileImportDxfHoleTracks", (form, project, messages) =>
            {
                // Ordering by collar X (10, then 15) fixes which hole each assertion checks: hole
                // 0 has collar Z 100 and toe Z 90, and hole 1 has toe X 16.
                var holes = project.Holes().OrderBy(h => h.Coords.X).ToList();
                Assert.Equal(2, holes.Count);
                Assert.Equal(100, holes[0].Coords.Z, 3);
                Assert.Equal(90, holes[0].Toe.Z, 3);
                Assert.Equal(16, holes[1].Toe.X, 3);
                Assert.Single(project.UndoManager.Last20UndoDescriptions());
            }, null, file);
        }

        [Fact]
        public void SurpacStringImportMakesALineOfEachString()
        {
            // In each row a leading number names the string, and a row starting with 0 separates
            // strings. String 1 returns to its first point, so it is expected closed with 3
            // points. String 2 has two points, and its second point "300.0, 120.0" must give X
            // 120.
            string file = Write("pit.str", "pit,01-Jan-26,,|0, 0.000, 0.000, 0.000, 0.000, 0.000, 0.000|1, 200.0, 100.0, 50.0,|1, 200.0, 110.0, 50.0,|1, 210.0, 110.0, 50.0,|1, 200.0, 100.0, 50.0,"
                + "|0, 0.000, 0.000, 0.000,|2, 300.0, 100.0, 40.0,|2, 300.0, 120.0, 40.0,|0, 0.000, 0.000, 0.000, END");
            Import("mnuFileImportSurpac", (form, project, messages) =>
            {
                // Sorting by point count puts the two-point string first.
                var lines = project.Entities().OfType<PolylineClass>().OrderBy(l => l.CoordsList.Count).ToList();
                Assert.Equal(2, lines.Count);
                Assert.True(lines[1].IsClosed);
                Assert.Equal(3, lines[1].CoordsList.Count);
                Assert.Equal(120, lines[0].CoordsList[1].X, 3);
                Assert.Single(project.UndoManager.Last20UndoDescriptions());
                // empty.str holds only a closing row, so its import must report that the file
                // holds no strings.
                Assert.Contains(messages, m => m.Contains("The file holds no strings"));
            }, f => DialogAnswerer.Click(f, "Import"), file, Write("empty.str", "empty,01-Jan-26,,|0, 0.000, 0.000, 0.000, END"));
        }

        [Fact]
        public void SurpacDtmImportMakesASurfaceAndReportsAMissingStringFile()
        {
            // This is the string file the DTM names in its header. Its fourth point row, with Z
            // 13, is what Points[3] is expected to read.
            Write("dtm1.str", "dtm1,01-Jan-26,,|0, 0.000, 0.000, 0.000, 0.000, 0.000, 0.000|1, 0.0, 0.0, 10.0,|1, 0.0, 10.0, 11.0,|1, 10.0, 10.0, 12.0,|1, 10.0, 0.0, 13.0,|0, 0.000, 0.000, 0.000, END");
            // Two triangle rows over the four points of dtm1.str: (1, 2, 3) and (1, 3, 4).
            string dtm = Write("dtm1.dtm", "dtm1.str,01-Jan-26,,|0, 0.000, 0.000, 0.000, END|OBJECT, 1,|TRISOLATION, 1, neighbours=no,validated=true,closed=no|1, 1, 2, 3, 0, 0, 0,|2, 1, 3, 4, 0, 0, 0,|END");
            // lone.dtm names lone.str, which is never written, so its import must report that file
            // by name.
            string lone = Write("lone.dtm", "lone.str,01-Jan-26,,|1, 1, 2, 3, 0, 0, 0,");
            Import("mnuFileImportSurpacDtm", (form, project, messages) =>
            {
                var surface = project.Entities().OfType<SPSurfaceClass>().Single();
                Assert.Equal(2, surface.Delaunay.Triangles.Count);
                Assert.Equal(13, surface.Delaunay.Points[3].Z, 3);
                Assert.Contains(messages, m => m.Contains("lone.str"));
            }, null, dtm, lone);
        }

        [Fact]
        public void ObjImportMakesASurfaceOfTheFaces()
        {
            // A single four-sided face whose vertices are written as "vertex/texture" pairs. The
            // test expects the face split into two triangles and the surface named after the file
            // without its extension.
            string file = Write("mesh.obj", "# mesh|v 0 0 5|v 10 0 5|v 10 10 6|v 0 10 6|vt 0 0|f 1/1 2/1 3/1 4/1");
            Import("mnuFileImportObjFile", (form, project, messages) =>
            {
                var surface = project.Entities().OfType<SPSurfaceClass>().Single();
                Assert.Equal(2, surface.Delaunay.Triangles.Count);
                Assert.Equal("mesh", surface.Name);
                Assert.Single(project.UndoManager.Last20UndoDescriptions());
                // faceless.obj has a vertex row but no face rows.
                Assert.Contains(messages, m => m.Contains("faceless.obj holds no faces"));
            }, f => DialogAnswerer.Click(f, "Import"), file, Write("faceless.obj", "v 1 2 3"));
        }

        [Fact]
        public void BlastMetrixImportTurnsTheModelYUpIntoAnActualSurface()
        {
            // The vertices are written Y-up. The test expects each model (x, y, z) to land at Y −z
            // and Z y, so the third vertex (10, 6, −10) becomes Y 10 and Z 6, with ActualData set
            // on the surface.
            string file = Write("face.obj", "v 0 5 0|v 10 5 0|v 10 6 -10|v 0 6 -10|f 1 2 3 4");
            Import("mnuFileImportBlastMetrixObj", (form, project, messages) =>
            {
                var surface = project.Entities().OfType<SPSurfaceClass>().Single();
                Assert.True(surface.ActualData);
                Assert.Equal(10, surface.Delaunay.Points[2].Y, 3);
                Assert.Equal(6, surface.Delaunay.Points[2].Z, 3);
            }, ClickImport, file);
        }

        /// <summary>
        /// Builds a binary LAS point file in Folder from flat x, y, z triples of raw integers;
        /// BinaryWriter writes every value little-endian.
        /// </summary>
        private static string WriteLas(string name, params int[] xyz)
        {
            string path = Path.Combine(Folder, name);
            using (var w = new BinaryWriter(File.Create(path)))
            {
                w.Write("LASF".ToCharArray());
                w.Write(new byte[92]);
                // 227 equals the number of bytes written before the first point record: 4 + 92 + 4
                // + 4 + 1 + 2 + 4 + 20 + 48 + 48.
                w.Write(227u);
                w.Write(0u);
                w.Write((byte)0);
                // Each record below is three 4-byte integers plus 8 zero bytes, 20 bytes in all,
                // matching this value.
                w.Write((ushort)20);
                // Integer division turns nine values into 3 points.
                w.Write((uint)(xyz.Length / 3));
                w.Write(new byte[20]);
                // Scale factors of 0.01 for X, Y and Z, then offsets 1000, 2000 and 0. The import
                // is expected to compute raw × scale + offset.
                foreach (double v in new[] { 0.01, 0.01, 0.01, 1000, 2000, 0 })
                    w.Write(v);
                w.Write(new byte[48]);
                for (int i = 0; i < xyz.Length; i += 3)
                {
                    w.Write(xyz[i]);
                    w.Write(xyz[i + 1]);
                    w.Write(xyz[i + 2]);
                    w.Write(new byte[8]);
                }
            }
            return path;
        }

        [Fact]
        public void LasLidarImportReadsScaledPointsAndRejectsAFileThatIsNotLas()
        {
            // With those factors, point 1 reads X = 300 × 0.01 + 1000 = 1003 and point 2 reads Z =
            // 5200 × 0.01 + 0 = 52, the values checked below.
            string las = WriteLas("cloud.las", 100, 200, 5000, 300, 400, 5100, 500, 600, 5200);
            // Plain text without the binary header, which must be rejected with "Not a LAS file".
            string bad = Write("bad.las", "not a las file");
            Import("mnuFileImportLasLidarFiles", (form, project, messages) =>
            {
                var cloud = project.Entities().OfType<SPSurfaceClass>().Single();
                Assert.Equal(3, cloud.Delaunay.Points.Count);
                Assert.Equal(1003, cloud.Delaunay.Points[1].X, 3);
                Assert.Equal(52, cloud.Delaunay.Points[2].Z, 3);
                Assert.Contains(messages, m => m.Contains("Not a LAS file"));
            }, null, las, bad);
        }
    

        [Fact]
        public void InterceptsImportSetsTheStrataDepthsOfTheNamedHoles()
        {
            // A2 lists two depths out of order and A1 lists one, while B9 is not in the project.
            // The check expects the depths sorted ascending and the message to count the 2 of 3
            // named holes that were found.
            string file = Write("intercepts.csv", "A2,4.5,2.0|A1,3|B9,1");
            Import("mnuFileImportIntercepts", (form, project, messages) =>
            {
                Assert.Equal(new[] { 2.0, 4.5 }, project.FindHoleByID("A2").Intercepts);
                Assert.Equal(new[] { 3.0 }, project.FindHoleByID("A1").Intercepts);
                Assert.Contains(messages, m => m.Contains("Intercepts read for 2 of 3 holes"));
            }, null, Holes, file);
        }

        [Fact]
        public void IknImportSetsTheTimingPlanAndNamesTheMissingHoles()
        {
            // The second column is expected to become the hole's InitID and the third its
            // FiringTime. Z7 in the second file is not in the project and must be named in a
            // message.
            string plan = Write("plan.ikn", "IKN,1|A1,D1,25,1|A2,D2,50,1");
            string missing = Write("missing.ikn", "IKN,1|A1,D1,25,1|Z7,D2,50,1");
            Import("mnuFileImportIKN", (form, project, messages) =>
            {
                Assert.Equal(50, project.FindHoleByID("A2").FiringTime, 3);
                Assert.Equal("D1", ((SPHole)project.FindHoleByID("A1")).EBSInits.Single().InitID);
                Assert.Contains(messages, m => m.Contains("Z7"));
            }, null, Holes, plan, missing);
        }

        [Fact]
        public void XolImportAddsHolesAndPointsAndReportsABadFile()
        {
            // A hole at Z 30 with Depth 8 must get its toe at Z 22, and the Point element becomes
            // one point entity.
            string file = Write("plan.xol", "<Plan><Hole ID=\"X1\" X=\"10\" Y=\"20\" Z=\"30\" Depth=\"8\" Diameter=\"0.2\"/><Point X=\"1\" Y=\"2\" Z=\"3\"/></Plan>");
            // The cut-off XML must produce the only message, so importing the good file shows
            // none.
            string bad = Write("bad.xol", "<Plan><Hole");
            Import("mnuFileImportXolFile", (form, project, messages) =>
            {
                var hole = project.FindHoleByID("X1");
                Assert.Equal(22, hole.Toe.Z, 3);
                Assert.Single(project.Entities().OfType<PointClass>());
                Assert.Single(messages);
            }, null, file, bad);
        }

        [Fact]
        public void DeviShotBoretrakStringsMoveTheToesOfTheNearestHoles()
        {
            // The string's first point lies next to A1's collar (X 100, Y 200), and its last point
            // must move A1's toe to X 101. A2 keeps its toe Z of 38, and the string itself is kept
            // as one polyline.
            string file = Write("devi.str", "devi,01-Jan-26,,|0, 0.000, 0.000, 0.000, 0.000, 0.000, 0.000|1, 200.0, 100.2, 50.0,|1, 201.0, 101.0, 40.0,|0, 0.000, 0.000, 0.000, END");
            Import("mnuFileImportDeviShotBoretrakStrFile", (form, project, messages) =>
            {
                Assert.Equal(101, project.FindHoleByID("A1").Toe.X, 3);
                Assert.Equal(38, project.FindHoleByID("A2").Toe.Z, 3);
                Assert.Single(project.Entities().OfType<PolylineClass>());
                // nodevi.str has no string rows, which yields the second file's message.
                Assert.Contains(messages, m => m.Contains("The file holds no hole strings"));
            }, null, Holes, file, Write("nodevi.str", "nodevi,01-Jan-26,,|0, 0.000, 0.000, 0.000, END"));
        }
    

        /// <summary>
        /// A shared answer for option dialogs that only need their Import button pressed.
        /// </summary>
        private static readonly Func<Form, bool> ClickImport = f => DialogAnswerer.Click(f, "Import");

        [Fact]
        public void CBlastImportAddsHolesWithTheirDelays()
        {
            // Like the text import, with a Delay column expected to become FiringTime. C3 is short
            // and has "x" for X, so it is rejected.
            string file = Write("cblast.csv", "Hole,X,Y,Z,Length,Angle,Bearing,Diameter,Delay|C1,0,0,10,5,0,0,0.1,17|C2,4,0,10,5,0,0,0.1,42|C3,x,0");
            Import("mnuFileImportCBlast", (form, project, messages) =>
            {
                Assert.Equal(2, project.Holes().Count());
                Assert.Equal(42, project.FindHoleByID("C2").FiringTime, 3);
                Assert.Contains(messages, m => m.Contains("2 holes imported, 1 lines rejected"));
            }, ClickImport, file);
        }

        [Fact]
        public void CarlsonDrillLogAddsTheDrilledHoles()
        {
            // Each row gives the collar and the toe coordinates directly, so D2's toe Y is the 1
            // from its ToeY column. D3 is rejected.
            string file = Write("log.drl", "ID,X,Y,Z,ToeX,ToeY,ToeZ|D1,0,0,10,1,0,0|D2,5,0,10,5,1,1|D3,5");
            Import("mnuFileImportBoretrakCarlsonDRL", (form, project, messages) =>
            {
                Assert.Equal(1, project.FindHoleByID("D2").Toe.Y, 3);
                Assert.Contains(messages, m => m.Contains("2 holes imported, 1 lines rejected"));
            }, ClickImport, file);
        }

        [Fact]
        public void LasLogImportGivesTheNamedHoleItsProfileLog()
        {
            // A text LAS log for hole A1, taken from the WELL line. The depth rows are out of
            // order, and one value equals the NULL value −999.25. The check expects that row
            // skipped and the rest sorted by depth: 0.0→20, 0.5→40, 1.5→60.
            string file = Write("a1.las", "~Version|VERS. 2.0 :|~Well|WELL. A1 : hole|NULL. -999.25 :|~Curve|DEPT.M :|GR.API :|~A|0.5 40|1.0 -999.25|1.5 60|0.0 20");
            Import("mnuFileImportLasFiles", (form, project, messages) =>
            {
                Assert.Equal(new[] { 20.0, 40, 60 }, ((SPHole)project.FindHoleByID("A1")).SPGammaLog);
                Assert.Contains(messages, m => m.Contains("1 holes given profile logs"));
            }, ClickImport, Holes, file);
        }

        [Fact]
        public void IredesPlanImportAddsThePlannedHoles()
        {
            // A template for a StartPoint or EndPoint element; {0} is used as both the opening and
            // the closing tag name.
            string point = "<{0}><PointX>{1}</PointX><PointY>{2}</PointY><PointZ>{3}</PointZ></{0}>";
            // P3 has no points and is expected to be left out. P2's end point at X 6 must become
            // its toe.
            string file = Write("plan.xml", "<DrillPlan><Holes><Hole><HoleName>P1</HoleName><HoleDiameter>115</HoleDiameter>" + string.Format(point, "StartPoint", 1, 2, 30) + string.Format(point, "EndPoint", 1, 2, 20)
                + "</Hole><Hole><HoleName>P2</HoleName>" + string.Format(point, "StartPoint", 5, 2, 30) + string.Format(point, "EndPoint", 6, 2, 21) + "</Hole><Hole><HoleName>P3</HoleName></Hole></Holes></DrillPlan>");
            Import("mnuFileImportIredesPlanFile", (form, project, messages) =>
            {
                Assert.Equal(new[] { "P1", "P2" }, project.Holes().Select(h => h.HoleID).OrderBy(h => h));
                Assert.Equal(6, project.FindHoleByID("P2").Toe.X, 3);
                // bad.xml stops after an opening tag, so its import must say it cannot be read.
                Assert.Contains(messages, m => m.Contains("cannot be read"));
            }, ClickImport, file, Write("bad.xml", "<DrillPlan><Holes>"));
        }
    

        [Fact]
        public void DeviGyroSurveysMoveTheToesOfTheSurveyedHoles()
        {
            // Rows give hole, depth, azimuth and inclination. A1 ends at depth 10 with azimuth 90
            // and inclination 10, and the check expects the 10 m segment to use that end reading,
            // taking inclination from the vertical: toe X = 100 + 10·sin 10° = 101.736 and Z = 50
            // − 10·cos 10° = 40.152. Q9 is not in the project, hence "1 of 2 surveyed holes".
            string file = Write("gyro.csv", "ID,Depth,Azimuth,Inclination|A1,0,90,0|A1,10,90,10|Q9,1,2,3");
            Import("mnuFileImportDeviGyroBoretrakCsvFile", (form, project, messages) =>
            {
                Assert.Equal(101.736, project.FindHoleByID("A1").Toe.X, 3);
                Assert.Equal(40.152, project.FindHoleByID("A1").Toe.Z, 3);
                Assert.Equal(115, project.FindHoleByID("A2").Toe.X, 3);
                Assert.Contains(messages, m => m.Contains("1 of 2 surveyed holes"));
                // shot.csv goes through the DeviShot item. A2 at inclination 90 runs level toward
                // azimuth 90, so its toe sits at X 105 + 10 = 115, and this import counts 1 of 1.
                Assert.Contains(messages, m => m.Contains("1 of 1 surveyed holes"));
            }, ClickImport, Holes, file, "mnuFileImportDeviShotBoretrakCsvFile>" + Write("shot.csv", "ID,Depth,Azimuth,Inclination|A2,10,90,90"));
        }

        /// <summary>
        /// Simulates dropping one file on the main window by invoking its private DragDrop handler
        /// through reflection with a FileDrop data object. Invoke on a null method throws if the
        /// form has no such handler.
        /// </summary>
        private static void Drop(SPMainForm form, string file)
        {
            var data = new DataObject(DataFormats.FileDrop, new[] { file });
            form.GetType().GetMethod("frmMainForm_DragDrop", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(form, new object[] { form, new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy) });
        }

        [Fact]
        public void DroppedDxfAndIknFilesAreImported()
        {
            // Two points, both expected to be added. The IKN file dropped next must set A2's
            // firing time to 75.
            string file = Write("dropped.dxf", "0|SECTION|2|ENTITIES|0|POINT|10|1|20|2|30|3|0|POINT|10|4|20|5|30|6|0|ENDSEC|0|EOF");
            Import(null, (form, project, messages) =>
            {
                Drop(form, file);
                Drop(form, Write("dropped.ikn", "IKN,1|A2,D7,75,1"));
                Assert.Equal(2, project.Entities().OfType<PointClass>().Count());
                Assert.Equal(75, project.FindHoleByID("A2").FiringTime, 3);
            }, null, Holes);
        }

        [Fact]
        public void GeoTiffIsPlacedWhereItsTagsSay()
        {
            // Writes a small little-endian GeoTIFF by hand: a header, one directory of tag
            // entries, a block of double values, then the pixels.
            string tif = Path.Combine(Folder, "map.tif");
            using (var w = new BinaryWriter(File.Create(tif)))
            {
                // Tag, type (3 short, 4 long, 12 double) and values of a 4 x 2 grey picture, its pixel scale and tie point.
                var tags = new[] { new object[] { 256, 3, 4 }, new object[] { 257, 3, 2 }, new object[] { 258, 3, 8 }, new object[] { 259, 3, 1 }, new object[] { 262, 3, 1 }, new object[] { 273, 4, 218 },
                    new object[] { 277, 3, 1 }, new object[] { 278, 3, 2 }, new object[] { 279, 4, 8 }, new object[] { 33550, 12, 2.0, 2.0, 0.0 }, new object[] { 33922, 12, 0.0, 0.0, 0.0, 100.0, 200.0, 0.0 } };
                w.Write(new byte[] { 73, 73, 42, 0, 8, 0, 0, 0, 11, 0 });
                // This is the offset where the double values start: 10 header bytes (8 + 2), then
                // 11 entries of 12 bytes each (two ushorts and two ints), then the 4-byte end
                // marker, 146 in all. The scale's 3 doubles take 24 bytes and the tie point's 6
                // take 48, so the pixels start at 146 + 24 + 48 = 218, the value given to tag 273.
                int extra = 8 + 2 + 11 * 12 + 4;
                foreach (object[] t in tags)
                {
                    w.Write((ushort)(int)t[0]);
                    w.Write((ushort)(int)t[1]);
                    // The value count is everything in the row after the tag and the type.
                    w.Write(t.Length - 2);
                    // Doubles do not fit inside an entry, so the entry holds an offset into the
                    // value block and extra moves past them. Every other tag keeps its single
                    // value inline.
                    if ((int)t[1] == 12)
                    {
                        w.Write(extra);
                        extra += 8 * (t.Length - 2);
                    }
                    else
                        w.Write((int)t[2]);
                }
                w.Write(0);
                // Writes the doubles in tag order, matching the offsets handed out above.
                foreach (object v in tags.Where(t => (int)t[1] == 12).SelectMany(t => t.Skip(2)))
                    w.Write((double)v);
                // The 8 pixel bytes of the 4 × 2 picture, matching the byte count in tag 279.
                w.Write(new byte[] { 99, 99, 99, 99, 99, 99, 99, 99 });
            }
            // With a pixel size of 2 and the tie point putting the top-left corner at (100, 200),
            // the picture must span X 100 to 100 + 4 × 2 = 108 and Y 200 − 2 × 2 = 196 to 200.
            Import("mnuFileImportGeoTif", (form, project, messages) =>
            {
                var overlay = SPImageOverlays.For(project).Single();
                Assert.Equal(108, overlay.MaxX, 3);
                Assert.Equal(196, overlay.MinY, 3);
            }, f => DialogAnswerer.Click(f, "Add"), tif);
        }
        [Fact]
        public void ImageOverlayIsPlacedByItsWorldFileAndABadPictureIsReported()
        {
            string png = Path.Combine(Folder, "photo.png");
            using (var bitmap = new System.Drawing.Bitmap(4, 2))
                bitmap.Save(png, System.Drawing.Imaging.ImageFormat.Png);
            // A world file giving pixel sizes 2 and −2 with no rotation, and the centre of the
            // top-left pixel at (101, 199). The edges lie half a pixel further out, so the 4 × 2
            // picture spans X 100 to 108 and Y 196 to 200.
            Write("photo.pgw", "2|0|0|-2|101|199");
            Import("mnuFileImportImageOverlay", (form, project, messages) =>
            {
                var overlay = SPImageOverlays.For(project).Single();
                Assert.Equal(new[] { 100.0, 196, 108, 200 }, new[] { overlay.MinX, overlay.MinY, overlay.MaxX, overlay.MaxY });
                Assert.Contains(messages, m => m.Contains("is not a picture that can be read"));
            }, f => DialogAnswerer.Click(f, "Add"), png, Write("fake.png", "no picture"));
        }

        /// <summary>
        /// Wraps hole elements in a DrillLog document and saves it under a fresh GUID name, so
        /// several such files in one test never overwrite each other.
        /// </summary>
        private static string Iredes(string holes) => Write(Guid.NewGuid().ToString("N") + ".xml", "<DrillLog><Holes>" + holes + "</Holes></DrillLog>");

        [Fact]
        public void IredesQualityLogMovesTheHolesToTheirDrilledPositions()
        {
            // A1 was drilled from (101, 201, 50) to (102, 201, 41), so its collar must move from X
            // 100 to 101 and its toe to Z 41.
            string file = Iredes("<Hole><HoleName>A1</HoleName><StartPoint><PointX>101</PointX><PointY>201</PointY><PointZ>50</PointZ></StartPoint><EndPoint><PointX>102</PointX><PointY>201</PointY><PointZ>41</PointZ></EndPoint></Hole>");
            Import("mnuFileImportIredesQuality", (form, project, messages) =>
            {
                Assert.Equal(101, project.FindHoleByID("A1").Coords.X, 3);
                Assert.Equal(41, project.FindHoleByID("A1").Toe.Z, 3);
                Assert.Contains(messages, m => m.Contains("The IREDES file cannot be read"));
            }, ClickImport, Holes, file, Write("broken.xml", "<DrillLog>"));
        }

        [Fact]
        public void MwdLogsGiveTheHolesTheirEnergyLogs()
        {
            // A1's readings come in reverse depth order, and the check expects them sorted by
            // depth as [20, 30].
            string mwd = Iredes("<Hole><HoleName>A1</HoleName><MWD><Depth>2</Depth><Energy>30</Energy></MWD><MWD><Depth>1</Depth><Energy>20</Energy></MWD></Hole>");
            // This file goes through the Sandvik item. A2's SpecificEnergy checked below comes
            // from the text file imported after it.
            string sandvik = Iredes("<Hole><HoleName>A2</HoleName><Log><Depth>1</Depth><Penetration>7</Penetration></Log></Hole>");
            // Rows of hole, depth and energy. A2's depths are out of order, and Q1 is not in the
            // project, so it is counted as the one rejected line.
            string text = Write("mwd.csv", "ID,Depth,Energy|A2,1,5|A2,0.5,4|Q1,1,1");
            Import("mnuFileImportIredesMwd", (form, project, messages) =>
            {
                Assert.Equal(new[] { 20.0, 30 }, ((SPHole)project.FindHoleByID("A1")).SpecificEnergy);
                Assert.Equal(new[] { 4.0, 5 }, ((SPHole)project.FindHoleByID("A2")).SpecificEnergy);
                Assert.Contains(messages, m => m.Contains("Energy logs read for 1 holes, 1 lines rejected"));
            }, f => DialogAnswerer.Click(f, "Import") || DialogAnswerer.Click(f, "OK"), Holes, mwd, "mnuFileImportIredesSandvik>" + sandvik, "mnuFileImportMwdSingleFile>" + text);
        }

        [Fact]
        public void RhinoDataFromTheMenuOrDroppedMakesASurfaceAndABadFileIsReported()
        {
            string file = Write("rhino.xml", "<Rhino><Point X=\"0\" Y=\"0\" Z=\"1\"/><Point X=\"10\" Y=\"0\" Z=\"2\"/><Point X=\"0\" Y=\"10\" Z=\"3\"/><Point X=\"10\" Y=\"10\" Z=\"4\"/></Rhino>");
            string bad = Write("bad-rhino.xml", "<Rhino><Point X=\"a\" Y=\"0\" Z=\"1\"/></Rhino>");
            TestSession.StartProgram();
            // The licence variant is global state, so it is saved here and restored in finally so
            // that other tests see the earlier value.
            var variant = Galmevo.Utils.SPFeatures.Variant;
            // Rhino data is a feature of the Professional and Premium licences.
            Galmevo.Utils.SPFeatures.Variant = Galmevo.Utils.SPFeatures.SPVariant.Professional;
            try
            {
                // The file is imported once from the menu and then dropped, and the bad file is
                // dropped after it. The two surfaces are the menu copy and the dropped copy of the
                // same four points, each split into two triangles. The bad file's non-numeric X
                // must produce the "no Rhino data" message.
                Import("mnuFileImportRhinoData", (form, project, messages) =>
                {
                    Drop(form, file);
                    Drop(form, bad);
                    var surfaces = project.Entities().OfType<SPSurfaceClass>().ToList();
                    Assert.Equal(2, surfaces.Count);
                    Assert.Equal(2, surfaces[0].Delaunay.Triangles.Count);
                    Assert.Equal(4, surfaces[1].Delaunay.Points.Max(p => p.Z), 3);
                    Assert.Contains(messages, m => m.Contains("no Rhino data"));
                }, ClickImport, file);
            }
            finally
            {
                Galmevo.Utils.SPFeatures.Variant = variant;
            }
        }

        [Fact]
        public void AnIknFileNamedOnTheCommandLineOpensAsANewProject()
        {
            // Past the timing columns, each row adds four values. K1's 30 and 8 must give a toe Z
            // of 30 − 8 = 22.
            Write("start.ikn", "IKN,1|K1,D1,25,1,10,20,30,8|K2,D2,42,1,14,20,30,8");
            TestSession.StartProgram();
            // A name without a folder: under Linux a full path begins with '/', which the program takes for a switch.
            string folder = Environment.CurrentDirectory;
            // Changing the current directory lets the bare file name resolve to Folder. It is
            // restored in finally.
            Environment.CurrentDirectory = Folder;
            // CmdLineParams is set through reflection so the window opens start.ikn as it starts.
            // It is emptied afterwards so that later windows start without it.
            var args = typeof(Adapa.WinForms.AppUtils).GetProperty("CmdLineParams");
            args.SetValue(null, new[] { "start.ikn" });
            try
            {
                MainWindowTests.WithMainWindow((form, dialogs) =>
                {
                    var project = MainWindowTests.Field<SPBlast>(form, "_Project");
                    Assert.Equal(42, project.FindHoleByID("K2").FiringTime, 3);
                    Assert.Equal(22, project.FindHoleByID("K1").Toe.Z, 3);
                }, f => DialogAnswerer.Click(f, "No"));
            }
            finally
            {
                args.SetValue(null, new string[0]);
                Environment.CurrentDirectory = folder;
            }
        }
    }
}
