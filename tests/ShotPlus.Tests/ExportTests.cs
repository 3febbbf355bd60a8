/*
 * Exports a generated six-hole project through each export, print and report menu item, then
 * checks the written file, the preview pages, or the project after importing it back. WithProject
 * builds the project in a fresh main window and installs Answer, which types _File into file
 * dialogs, copies the pages of print previews into _Pages, and presses Preview, Keep view or No
 * elsewhere. Export sets _File, fires the menu item and returns the file's text; if nothing was
 * written, it fails and reports the dialogs, messages and caught errors it saw. Holes and Lines
 * turn projects into sorted strings, so a reimport can be compared with the original, and Inked
 * measures how much of a page area is drawn on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.XtraBars;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary;
using Galmevo.ShotPlus;
using Galmevo.SPCommon;
using Xunit;

namespace ShotPlus.Tests
{
    /// <summary>
    /// Shares the "UI" collection with the other window tests, so xUnit runs them one at a time.
    /// </summary>
    [Collection("UI")]
    public class ExportTests
    {
        /// <summary>
        /// One temporary directory, made unique by a GUID, is shared by every test here; tests that
        /// use the same file name write to the same file.
        /// </summary>
        private static readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ShotPlusExport-" + Guid.NewGuid().ToString("N"))).FullName;
        /// <summary>
        /// Numbers in the expected text are formatted invariantly, with a dot as the decimal
        /// separator.
        /// </summary>
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>
        /// Path typed into the next file dialog.
        /// </summary>
        private string _File;
        /// <summary>
        /// xUnit makes a new instance for each test, so the captured pages and the other fields
        /// start empty every time.
        /// </summary>
        private readonly List<Bitmap> _Pages = new List<Bitmap>();
        private DialogAnswerer _Dialogs;
        /// <summary>
        /// Set once a report editor has been told to preview, so Preview is not clicked again on
        /// later ticks.
        /// </summary>
        private bool _Previewing;
        private string _Preview;
        /// <summary>
        /// Messages of exceptions thrown on the UI thread, reported when an export writes nothing.
        /// </summary>
        private readonly List<string> _Errors = new List<string>();

        /// <summary>
        /// Answers a file dialog with the test's file, keeps the pages of a print preview and closes it, and answers other dialogs as a user would.
        /// </summary>
        private bool Answer(Form f)
        {
            if (f.GetType().Name == "DialogForm")
            {
                // The file name box is the plain editable ComboBox; the exact type check skips
                // derived combo boxes. Returning false while it is missing, or while the dialog is
                // not shown, lets a later tick try again.
                ComboBox name = DialogAnswerer.AllControls(f).OfType<ComboBox>().FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                if (name == null || f.IsDisposed || !f.Visible)
                {
                    return false;
                }
                name.Text = _File;
                // Save is tried first; an import dialog has Open instead.
                return DialogAnswerer.Click(f, "Save") || DialogAnswerer.Click(f, "Open");
            }
            if (f.Text == "Report editor")
            {
                // Its Preview button opens another modal window, which the answering timer can only see once this tick has returned.
                if (_Pages.Count == 0 && !_Previewing)
                    f.BeginInvoke(new Action(() => DialogAnswerer.Click(f, "Preview")));
                _Previewing = true;
                // The editor stays open, answering false, until the preview has added pages; then
                // it is closed.
                return _Pages.Count > 0 && DialogAnswerer.Click(f, "Close");
            }
            if (f.Text.StartsWith("Print preview"))
            {
                _Preview = f.Text;
                // new Bitmap copies each image, so the pages stay usable after the preview is
                // closed.
                _Pages.AddRange(DialogAnswerer.AllControls(f).OfType<PictureBox>().Select(p => new Bitmap(p.Image)));
                return DialogAnswerer.Click(f, "Close");
            }
            // For any other dialog, the first of Preview, Keep view and No that can be clicked is
            // pressed.
            return DialogAnswerer.Click(f, "Preview") || DialogAnswerer.Click(f, "Keep view") || DialogAnswerer.Click(f, "No");
        }

        /// <summary>
        /// Opens the main window with a new project of six loaded and timed holes in two rows, an open line and a closed polygon.
        /// </summary>
        private void WithProject(Action<SPMainForm, SPBlast> test)
        {
            MainWindowTests.WithMainWindow((form, dialogs) =>
            {
                _Dialogs = dialogs;
                // Mono's X11 layer now and then throws inside a dialog's message loop; without a handler it ends the application.
                Application.ThreadException += (s, e) => _Errors.Add(e.Exception.Message);
                Click(form, "mnuFileNew");
                SPBlast p = Project(form);
                // The 0.8 density is 800 kg/m³ in the charge mass worked out below.
                var anfo = new ExplResource("ANFO", "ANFO") { Density = 0.8 };
                for (int i = 0; i < 6; i++)
                {
                    // Holes 0 to 5 form two rows of three: x = 100, 104 and 108, with y = 200 for
                    // i < 3 and y = 205 for i ≥ 3. For example, i = 4 gives (104, 205, 50), the
                    // hole the export checks expect as "5".
                    var collar = new T3DVector(100 + 4 * (i % 3), 200 + 5 * (i / 3), 50);
                    // The toe lies straight below the collar at z 40, so each hole is 10 long.
                    SPHole h = SPHole.AddHole(p, collar, new T3DVector(collar.X, collar.Y, 40), null, Guid.NewGuid());
                    h.Diameter = 102;
                    // Firing times run 0, 25 … 125 in hole order; hole i = 4 fires at 100.
                    h.FiringTime = 25 * i;
                    // An intercept 4 below the collar, at z 46, is what the strata exports report.
                    h.Intercepts.Add(4);
                    // One ANFO deck from 3 to 10, 7 long.
                    h.Loading.Decks.Add(new HoleLoadingDeck(anfo, 3, 10));
                }
                // One open three-point line and one closed three-point polygon, both on the lines
                // layer; they are the two polylines expected in the DXF and KML output.
                p.AddEntity(new PolylineClass(PolylineClassType.Open, new[] { new T3DVector(95, 195, 50), new T3DVector(115, 195, 50), new T3DVector(115, 210, 50) }, p.LayerManager.LayerByID(SPBaseBlast.LAYER_LINES)), false);
                p.AddEntity(new PolylineClass(PolylineClassType.Closed, new[] { new T3DVector(90, 190, 50), new T3DVector(120, 190, 50), new T3DVector(120, 215, 50) }, p.LayerManager.LayerByID(SPBaseBlast.LAYER_LINES)), false);
                test(form, p);
            }, Answer);
        }

        private static SPBlast Project(SPMainForm form) => MainWindowTests.Field<SPBlast>(form, "_Project");

        private static void Click(SPMainForm form, string item)
        {
            MainWindowTests.Field<BarItem>(form, item).PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// Sorting by HoleID makes the comparison independent of the order in which holes come back
        /// after an import.
        /// </summary>
        private static string[] Holes(SPBaseBlast p) => p.Holes().OrderBy(h => h.HoleID).Select(h => string.Join(" ", h.HoleID, h.Coords, h.Toe)).ToArray();

        /// <summary>
        /// Hole tracks are left out, so only the drawn lines count; each line becomes its closed
        /// flag and coordinates, and the list is sorted.
        /// </summary>
        private static string[] Lines(SPBaseBlast p) => p.Entities().OfType<PolylineClass>().Where(l => l.PolylineType != PolylineClassType.pctHoleTrack).Select(l => l.IsClosed + " " + string.Join(" ", l.CoordsList)).OrderBy(s => s).ToArray();

        private string Export(SPMainForm form, string item, string name)
        {
            _File = Path.Combine(Dir, name);
            Click(form, item);
            // The failure message lists whether the form was disposed, every dialog seen, and the
            // collected messages and errors.
            Assert.True(File.Exists(_File), item + " wrote no file: " + form.IsDisposed + " " + string.Join(" | ", _Dialogs.Dialogs.Select(d => d.GetType().Name + " " + d.Text)) + string.Join(" | ", _Dialogs.Messages.Concat(_Errors)));
            return File.ReadAllText(_File);
        }

        [Fact]
        public void TextExportImportsAgainIntoAnEqualProject()
        {
            WithProject((form, p) =>
            {
                string text = Export(form, "mnuFileExportText", "holes.csv");
                Assert.StartsWith("ID,X,Y,Z,Length,Angle,Bearing,Diameter", text);
                string[] holes = Holes(p);
                // A new project before the import makes the imported holes the only ones.
                Click(form, "mnuFileNew");
                Assert.Empty(Project(form).Holes());
                Click(form, "mnuFileImportText");
                Assert.Equal(holes, Holes(Project(form)));
                Assert.All(Project(form).Holes(), h => Assert.Equal(102, h.Diameter));
            });
        }

        [Fact]
        public void DxfExportWritesHolesAndLinesAndImportsAgainAsTheSameHoles()
        {
            WithProject((form, p) =>
            {
                string dxf = Export(form, "mnuFileExportDXF", "plan.dxf");
                Assert.Contains("ENTITIES", dxf);
                // Splitting on the POLYLINE marker gives one more piece than there are markers, so
                // this counts the two drawn lines.
                Assert.Equal(2, dxf.Split(new[] { "\r\nPOLYLINE\r\n" }, StringSplitOptions.None).Length - 1);
                string[] holes = Holes(p), lines = Lines(p);
                Click(form, "mnuFileNew");
                // The hole tracks import must restore the holes, and the plain DXF import the
                // lines.
                Click(form, "mnuFileImportDxfHoleTracks");
                Assert.Equal(holes, Holes(Project(form)));
                Click(form, "mnuFileImportDXF");
                Assert.Equal(lines, Lines(Project(form)));
            });
        }

        [Fact]
        public void QuantitiesAndDeckTableListEachHolesCharge()
        {
            WithProject((form, p) =>
            {
                // Charge per hole: a diameter of 102 mm gives a radius of 0.051 m, the deck is 10
                // − 3 = 7 m long and the density is 800 kg/m³, so π·0.051²·7·800 ≈ 45.759 kg.
                string mass = (Math.PI * 0.051 * 0.051 * 7 * 800).ToString("0.###", Inv);
                string[] quantities = Export(form, "mnuFileExportQuantities", "quantities.csv").Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                // A header, six hole rows and a total row; the total's length of 60 is 6 × 10.
                Assert.Equal(8, quantities.Length);
                Assert.Equal("1,102,10," + mass + ",ANFO", quantities[1]);
                Assert.StartsWith("Total,,60,", quantities[7]);
                string[] decks = Export(form, "mnuFileExportDeckTable", "decks.csv").Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                Assert.Equal("HoleID,Deck,Top,Bottom,Product,Mass", decks[0]);
                // The deck table has one row per hole: deck 1, top 3, bottom 10, ANFO and the same
                // mass.
                Assert.Equal(p.Holes().Select(h => h.HoleID + ",1,3,10,ANFO," + mass), decks.Skip(1));
            });
        }

        [Fact]
        public void KmlExportNeedsTheSiteTransformAndPlacesEachItemThroughIt()
        {
            WithProject((form, p) =>
            {
                _File = Path.Combine(Dir, "plan.kml");
                Click(form, "mnuFileExportKml");
                // Without a valid site transform, the KML export writes no file.
                Assert.False(File.Exists(_File));
                SPSpatialTransform t = p.SpatialTransform;
                // The transform ties a latitude and longitude to the grid point (100, 200), near
                // the first hole.
                t.OriginLatitude = -31.95;
                t.OriginLongitude = 115.86;
                t.OriginX = 100;
                t.OriginY = 200;
                t.IsValid = true;
                XDocument kml = XDocument.Parse(Export(form, "mnuFileExportKml", "plan.kml"));
                XNamespace ns = "http://www.opengis.net/kml/2.2";
                List<XElement> marks = kml.Descendants(ns + "Placemark").ToList();
                // Eight placemarks: the six holes and the two lines, both of which appear as
                // LineString.
                Assert.Equal(8, marks.Count);
                Assert.Equal(2, marks.Count(m => m.Element(ns + "LineString") != null));
                double lat, lon;
                t.ToLatLon(104, 205, out lat, out lon);
                // Hole 5's expected coordinates come from the same transform, written as
                // longitude, latitude and elevation 50.
                Assert.Equal(string.Format(Inv, "{0:0.0000000},{1:0.0000000},50.00", lon, lat), marks.Single(m => (string)m.Element(ns + "name") == "5").Descendants(ns + "coordinates").Single().Value);
                string kmz = Export(form, "mnuFileExportKml", "plan.kmz");
                // A KMZ file is a zip archive, which begins with "PK".
                Assert.StartsWith("PK", kmz);
                Assert.Equal(8, kmz.Split(new[] { "<Placemark>" }, StringSplitOptions.None).Length - 1);
            });
        }

        /// <summary>
        /// Each row names a menu item, a file name and text expected in the file, mostly about hole
        /// 5 at (104, 205) with collar z 50, toe z 40 and diameter 102; the strata positions row
        /// places its intercept at z 46, 4 below the collar.
        /// </summary>
        [Theory]
        [InlineData("mnuFileExportEls", "els.csv", "5,104.000,205.000,50.000,10.00,102,0.0,0.0,45.8")]
        [InlineData("mnuFileExportLeica", "set-out.map", "5,104.000,205.000,50.000")]
        [InlineData("mnuFileMineSight3D", "ms3d.txt", "5 104 205 50 104 205 40 102")]
        [InlineData("mnuFileExportSurpac", "holes.str", "2, 205.000, 104.000, 40.000, 5")]
        [InlineData("mnuFileExportIredes", "plan.xml", "<HoleName>5</HoleName>")]
        [InlineData("mnuFileExportFiringDataCosines", "firing.csv", "4,75,5\n5,100,6\n")]
        [InlineData("mnuFileExportFiringExtendedCosines", "firing.txt", "5\t100\t6")]
        [InlineData("mnuFileExportStrataDepths", "depths.csv", "5,104,205,50,4")]
        [InlineData("mnuFileExportStrataPositions", "positions.csv", "5,1,4,104,205,46")]
        public void EachExportWritesTheHolesInItsFormat(string item, string name, string expected)
        {
            WithProject((form, p) => Assert.Contains(expected, Export(form, item, name)));
        }

        [Fact]
        public void LoadSheetIsAnExcelWorkbookOfTheDecks()
        {
            WithProject((form, p) =>
            {
                Export(form, "mnuFileExportLoadSheet", "load.xlsx");
                using (var book = new ClosedXML.Excel.XLWorkbook(_File))
                {
                    var sheet = book.Worksheet(1);
                    Assert.Equal("Charge (kg)", sheet.Cell(1, 8).GetString());
                    // A header in row 1 and one row per hole in rows 2 to 7; row 6 is the fifth
                    // hole.
                    Assert.Equal(7, sheet.LastRowUsed().RowNumber());
                    Assert.Equal("ANFO", sheet.Cell(6, 5).GetString());
                    // The charge cell holds the 45.76 kg deck mass shown to one decimal.
                    Assert.Equal(45.8, sheet.Cell(6, 8).GetDouble(), 3);
                }
            });
        }

        [Fact]
        public void ProfileLogsAreWrittenForTheHolesThatHaveThem()
        {
            WithProject((form, p) =>
            {
                ((SPHole)p.FindHoleByID("2")).SPGammaLog.AddRange(new[] { 40.0, 55 });
                // Only hole 2 has a gamma log, so only its two values appear in the file.
                _File = Path.Combine(Dir, "logs.csv");
                Click(form, "mnuFileExportProfileLogs");
                // The export dialog is found among the open forms and its button pressed directly;
                // the file dialog it raises is answered with _File.
                Assert.True(DialogAnswerer.Click(Application.OpenForms.Cast<Form>().Single(f => f.Text == "Export profile logs"), "Export..."));
                Assert.Equal("Hole,Index,Value|2,0,40|2,1,55|", File.ReadAllText(_File).Replace(Environment.NewLine, "|"));
            });
        }

        [Fact]
        public void OverlayOfTheSelectedItemsImportsAgainAndPointsOfInterestListTheSelectedPoints()
        {
            WithProject((form, p) =>
            {
                var point = new PointClass(new T3DVector(7, 8, 9), p.LayerManager.LayerByID(SPBaseBlast.LAYER_POINTS)) { Name = "Gate" };
                p.AddEntity(point, false);
                p.AddEntity(new PointClass(new T3DVector(1, 1, 1), p.LayerManager.LayerByID(SPBaseBlast.LAYER_POINTS)), false);
                point.Selected = true;
                // Only the selected point is listed, so the unnamed point at (1,1,1) is left out.
                Assert.Equal("Name,X,Y,Z|Gate,7,8,9|", Export(form, "mnuBlastIQQuarryExportPOI", "poi.oly").Replace(Environment.NewLine, "|"));
                foreach (PolylineClass line in p.Entities().OfType<PolylineClass>())
                    line.Selected = true;
                p.Holes().First().Selected = true;
                // The lines, the named point and one hole are selected; the reimport below must
                // return the lines and the point but no holes.
                Export(form, "mnuBlastIQQuarryUploadOverlay", "overlay.xol");
                string[] lines = Lines(p);
                Click(form, "mnuFileNew");
                Click(form, "mnuFileImportXolFile");
                Assert.Equal(lines, Lines(Project(form)));
                Assert.Equal("Gate", Project(form).Entities().OfType<PointClass>().Single().Name);
                Assert.Empty(Project(form).Holes());
            });
        }

        [Fact]
        public void PrintPlanPreviewsThePlanAtItsScale()
        {
            WithProject((form, p) =>
            {
                p.FileHeader.Title = "North pit 12";
                // Zooming to all first makes the whole plan appear in the printed view.
                Click(form, "mnuZoomAllTool");
                Click(form, "mnuFilePrintView");
                Bitmap page = Assert.Single(_Pages);
                Assert.Equal("Print preview: Blast plan", _Preview);
                // The two strips near the top left, for the heading and the project's title, must
                // each have more than 10 dark samples.
                Assert.True(Inked(page, new Rectangle(50, 50, 100, 18)) > 10 && Inked(page, new Rectangle(100, 68, 100, 14)) > 10, "the title and the project's title are not drawn");
                // The plan page is printed in landscape.
                Assert.True(page.Width > page.Height);
                Assert.True(Inked(page, new Rectangle(page.Width / 2 - 100, page.Height / 2 - 100, 200, 200)) > 50, "the plan is not drawn at the page's centre");
            });
        }

        [Fact]
        public void PrintReportsPreviewsTheChosenReport()
        {
            WithProject((form, p) =>
            {
                Click(form, "mnuPrintReports");
                Bitmap page = Assert.Single(_Pages);
                Assert.True(Inked(page, new Rectangle(0, page.Height / 8, page.Width, page.Height / 4)) > 500, "the report's table is not drawn");
            });
        }

        [Fact]
        public void ReportDesignerBlastReportAndPrintManagerToolsPreviewTheProject()
        {
            WithProject((form, p) =>
            {
                Click(form, "mnuToolsReportDesigner");
                Bitmap page = Assert.Single(_Pages);
                Assert.True(Inked(page, new Rectangle(0, page.Height * 7 / 16, page.Width, page.Height / 8)) > 500, "the report's table is not drawn");
                // The blast report adds a second captured page.
                Click(form, "mnuBlastIqBlastReport");
                Assert.Equal(2, _Pages.Count);
                Click(form, "mnuPrintMgrTool");
                var view = MainWindowTests.Field<Control>(form, "glControl1");
                // The print manager tool acts on a click in the view; OnMouseDown and OnMouseUp
                // are protected, so they are invoked by reflection at (20, 20).
                foreach (string handler in new[] { "OnMouseDown", "OnMouseUp" })
                    view.GetType().GetMethod(handler, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(view, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 20, 20, 0) });
                Assert.Equal(3, _Pages.Count);
            });
        }

        /// <summary>
        /// Samples every second pixel in both directions and counts those darker than 0.8
        /// brightness; a 200 × 200 area gives at most 100 × 100 = 10,000 samples. The area must lie
        /// inside the bitmap, or GetPixel throws.
        /// </summary>
        private static int Inked(Bitmap page, Rectangle area)
        {
            int count = 0;
            for (int x = area.Left; x < area.Right; x += 2)
            {
                for (int y = area.Top; y < area.Bottom; y += 2)
                {
                    if (page.GetPixel(x, y).GetBrightness() < 0.8f)
                        count++;
                }
            }
            return count;
        }
    }
}
