/*
 * Drives the program's calculation windows through the main window and checks the figures they
 * show against values worked by hand. Each test starts a project from the File New item and builds
 * holes directly in the project object. It then opens a window by clicking its menu item, reads
 * the grid or the bottom status label, changes the project with Later and reads again, to show
 * that an open window recalculates. Windows shown as dialogs are read inside the answer function
 * that Run hands to the main-window harness, so their results are gathered into locals and
 * asserted after Run returns. The UI collection keeps these tests from running in parallel with
 * the other tests in that collection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.IO;
using System.Linq;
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
    [Collection("UI")]
    public class CalculationTests
    {
        // Two 10 m holes of 100 mm, 4 m apart, each with 7 m of explosive of density 1.0 (7.854 kg/m: 54.978 kg), fired at 0 and 5 ms; a monitor point 96 m east of the second.
        private const double Charge = 54.978;

        // Leaving the main window, the test's project is not saved.
        private static void Run(Action<SPMainForm> test, Func<Form, bool> answer = null)
        {
            // The test's own answer is tried first. Otherwise only the prompt asking to save is
            // answered, with No, and any other dialog gets false from here.
            MainWindowTests.WithMainWindow((form, dialogs) => test(form), f => (answer != null && answer(f)) || DialogAnswerer.MessageText(f) == Galmevo.ShotPlus.Properties.StrResources.stWishToSave && DialogAnswerer.Click(f, "No"));
        }

        /// <summary>
        /// Builds the two-hole project of the note above on the project that the New item leaves in
        /// the main window's private _Project field.
        /// </summary>
        private static SPBlast NewBlast(SPMainForm form)
        {
            Item(form, "mnuFileNew");
            SPBlast p = MainWindowTests.Field<SPBlast>(form, "_Project");
            // Density 1.0 makes a 100 mm hole hold 7.854 kg per metre: pi x 0.05² m² x 1000 kg/m³.
            var anfo = new ExplResource("ANFO", "ANFO") { Density = 1.0 };
            for (int i = 0; i < 2; i++)
            {
                // The collar at 100 and the toe at 90 give each hole 10 m. The first hole is at x
                // 0 and the second at x 4, which the burden-relief and angle tests read as 4 m due
                // east.
                SPHole h = SPHole.AddHole(p, new T3DVector(4 * i, 0, 100), new T3DVector(4 * i, 0, 90), null, Guid.NewGuid());
                h.Diameter = 100;
                // The deck runs from 3 m to 10 m down the hole, so 7 m of charge sits under 3 m of
                // stemming and each hole holds 54.978 kg.
                h.Loading.Decks.Add(new HoleLoadingDeck(anfo, 3, 10));
                // Hole 0 fires at 0 ms and hole 1 at 5 ms, close enough to share the 8 ms window
                // that the dashboard reports.
                h.FiringTime = 5 * i;
            }
            // At x 100 the point is 96 m from the second hole and 100 m from the first.
            p.AddEntity(new SPMonitorPointClass { Name = "M1", Coords = new T3DVector(100, 0, 100) });
            return p;
        }

        /// <summary>
        /// Bar items are reached through the form's private fields and clicked as a user would, so
        /// the menu's own handler runs.
        /// </summary>
        private static void Item(SPMainForm form, string item) => MainWindowTests.Field<BarButtonItem>(form, item).PerformClick();

        /// <summary>
        /// Clicks the item and pumps messages so the window can show, then fetches the window from
        /// the main form's field of that name. The cast through object lets T be any window type
        /// while still checking that it is a visible Form.
        /// </summary>
        private static T Click<T>(SPMainForm form, string item, string window) where T : class
        {
            Item(form, item);
            Application.DoEvents();
            T w = MainWindowTests.Field<T>(form, window);
            Assert.NotNull(w);
            Assert.True(((Form)(object)w).Visible);
            return w;
        }

        private static DataGridView Grid(Form f) => DialogAnswerer.AllControls(f).OfType<DataGridView>().First();

        private static string Cell(Form f, int row, int col) => Convert.ToString(Grid(f).Rows[row].Cells[col].Value);

        /// <summary>
        /// Finds the row whose first cell holds the text and joins the remaining cells with |, so
        /// an empty cell shows as nothing between bars, as in ||419.91. First throws when no row
        /// matches.
        /// </summary>
        private static string Row(Form f, string first) => string.Join("|", Grid(f).Rows.Cast<DataGridViewRow>().First(x => Convert.ToString(x.Cells[0].Value) == first).Cells.Cast<DataGridViewCell>().Skip(1).Select(c => c.Value));

        /// <summary>
        /// The status line is taken as the last label docked to the bottom of the window.
        /// </summary>
        private static string Status(Form f) => DialogAnswerer.AllControls(f).OfType<Label>().Last(l => l.Dock == DockStyle.Bottom).Text;

        // The project changes (by default the second hole fires at 20 ms, on its own); the open windows follow.
        private static void Later(SPBlast p, Action<BaseHole> change = null)
        {
            (change ?? (h => h.FiringTime = 20))(p.Holes().Last());
            // RefreshViews has the open windows recalculate, and DoEvents lets them update before
            // the next assertion reads them.
            p.RefreshViews();
            Application.DoEvents();
        }

        [Fact]
        public void BurdenReliefShowsMsPerMetreToTheHoleFiredBeforeAndFollowsTheTiming()
        {
            Run(form =>
            {
                SPBlast p = NewBlast(form);
                var w = Click<frmTimingCalculation>(form, "mnuCalculationsBurdenRelief", "_BurdenReliefWindow");
                Assert.Equal("Burden relief 1.3 to 1.3 ms/m, average 1.3 ms/m", Status(w)); // 5 ms / 4 m
                Later(p);
                // 20 ms over the same 4 m gives 5.0 ms/m.
                Assert.Equal("Burden relief 5.0 to 5.0 ms/m, average 5.0 ms/m", Status(w));
            });
        }

        [Fact]
        public void AngleOfInitiationAndFirstMovementPointAwayFromTheFirstHole()
        {
            Run(form =>
            {
                SPBlast p = NewBlast(form);
                var a = Click<frmTimingCalculation>(form, "mnuCalculationsAngleInitiation", "_TimingContourWindow");
                var m = Click<frmTimingCalculation>(form, "mnuCalculationsFirstMovement", "_FirstMovementWindow");
                // Only the second hole has a hole fired before it, hence over 1 holes. It lies due
                // east of the first, so the angle is 0°.
                Assert.Equal("Angle of initiation: 0° on average over 1 holes (east 0°, north 90°)", Status(a));
                Assert.Equal("First movement: 0° on average over 1 holes (east 0°, north 90°)", Status(m));
                Later(p, h => h.Coords = new T3DVector(0, 4, 100)); // now north of the first hole
                // (0, 4) is straight north of (0, 0), so both windows turn to 90°.
                Assert.Equal("Angle of initiation: 90° on average over 1 holes (east 0°, north 90°)", Status(a));
                Assert.Equal("First movement: 90° on average over 1 holes (east 0°, north 90°)", Status(m));
            });
        }

        [Fact]
        public void VisualiseTimingCountsTheHolesFiredByTheSliderTime()
        {
            Run(form =>
            {
                SPBlast p = NewBlast(form);
                var w = Click<frmVisualiseTiming>(form, "mnuCalculationsVisualize", "_VisualiseTimingWindow");
                TrackBar slider = DialogAnswerer.AllControls(w).OfType<TrackBar>().First();
                // At 0 only the hole fired at 0 ms has gone.
                slider.Value = 0;
                Assert.Equal("0.0 ms: 1 of 2 holes fired", Status(w));
                // At 1000 the time reads the last firing time, 5 ms, and both holes have fired.
                slider.Value = 1000;
                Assert.Equal("5.0 ms: 2 of 2 holes fired", Status(w));
                Later(p);
                // With the second hole moved to 20 ms, the same slider position now reads 20 ms,
                // so the position follows the latest firing time.
                Assert.Equal("20.0 ms: 2 of 2 holes fired", Status(w));
            });
        }

        [Fact]
        public void TimeEnvelopeMarksTheWindowWithTwoHoles()
        {
            Run(form =>
            {
                SPBlast p = NewBlast(form);
                var w = Click<frmTimingOverlap>(form, "mnuCalculationsTimeEnvelope", "_TimingOverlapWindow");
                // The window starting at 0 ms takes in both holes, 2 x 54.978 = 110.0 kg, and it
                // alone is marked in the last column.
                Assert.Equal("2|110.0|Yes", Row(w, "0.0"));
                // The window starting at 5 ms holds only the second hole's 55.0 kg and is not
                // marked.
                Assert.Equal("1|55.0|", Row(w, "5.0"));
                Later(p);
                // Once the second hole fires at 20 ms, the window at 0 ms holds the first hole
                // alone.
                Assert.Equal("1|55.0|", Row(w, "0.0"));
            });
        }

        [Fact]
        public void QuantitiesAndDashboardShowExplosiveVolumeAndPowderFactor()
        {
            Run(form =>
            {
                SPBlast p = NewBlast(form);
                var q = Click<frmQuantitiesCalculation>(form, "mnuCalculationsQuantities", "_QuantitiesCalculationWindow");
                var d = Click<frmDashboard>(form, "mnuCalculationsDashboard", "_DashboardCalculationWindow");
                Assert.Equal("20.0|m", Row(q, "Drilled length"));
                // 2 x 7 m of ANFO gives 2 x 54.978 kg.
                Assert.Equal("110.0|kg (14.0 m)", Row(q, "ANFO"));
                Assert.Equal("320.0|m³", Row(q, "Volume")); // 2 x 4 m x 4 m x 10 m
                // 110 / 320 = 0.344 kg/m³.
                Assert.Equal("0.344|kg/m³", Row(q, "Powder factor"));
                // The holes fire at 0 and 5 ms, within 8 ms of each other, so the largest charge
                // is both together.
                Assert.Equal("110.0", Row(d, "Max charge per 8 ms (kg)"));
                Later(p, h => h.Loading.Decks[0].Top = 5); // 5 m of the second hole's charge: 54.978 + 39.270 kg
                Assert.Equal("94.2", Row(d, "Max charge per 8 ms (kg)"));
                // The second hole's deck is now 5 m long, giving 7 + 5 = 12 m.
                Assert.Equal("94.2|kg (12.0 m)", Row(q, "ANFO"));
            });
        }

        [Fact]
        public void QuantitiesAndTheFragmentationMapTakeSpacingTimesBurdenOnARectangularPattern()
        {
            // The fragmentation map comes up as a dialog, so its status is read inside the answer
            // and checked after Run.
            string status = null;
            Run(form =>
            {
                Item(form, "mnuFileNew");
                SPBlast p = MainWindowTests.Field<SPBlast>(form, "_Project");
                var anfo = new ExplResource("ANFO", "ANFO") { Density = 1.0 };
                for (int i = 0; i < 12; i++) // 3 rows 4 m apart of 4 holes 5 m apart, 11 m deep
                {
                    // i % 4 walks x through 0, 5, 10 and 15, and i / 4 walks y through 0, 4 and 8.
                    // The collar at 100 and the toe at 89 make each hole 11 m.
                    SPHole h = SPHole.AddHole(p, new T3DVector(5 * (i % 4), 4 * (i / 4), 100), new T3DVector(5 * (i % 4), 4 * (i / 4), 89), null, Guid.NewGuid());
                    h.Diameter = 100;
                    h.Loading.Decks.Add(new HoleLoadingDeck(anfo, 3, 10));
                }
                var q = Click<frmQuantitiesCalculation>(form, "mnuCalculationsQuantities", "_QuantitiesCalculationWindow");
                Assert.Equal("2640.0|m³", Row(q, "Volume")); // 12 x 4 m x 5 m x 11 m
                Assert.Equal("0.250|kg/m³", Row(q, "Powder factor")); // 12 x 54.978 kg
                Item(form, "mnuCalculationsFragmentationMap");
            }, f =>
            {
                // Returning false hands every other dialog, such as the save prompt, on to the
                // save answer in Run.
                if (!(f is frmFragmentationMap))
                    return false;
                status = Status(f);
                // Closing the map returns control to the test, and returning true tells the
                // harness it was answered.
                f.Close();
                return true;
            });
            // 7 x (54.978 / 220)^-0.8 x 54.978^(1/6) x (115 / 100)^(19/30) = 45.2 cm
            Assert.Equal("Mean fragment size 45.2 to 45.2 cm, average 45.2 cm over 12 holes", status);
        }

        [Fact]
        public void ProjectCostsPriceDrillingAndExplosive()
        {
            Run(form =>
            {
                SPBlast p = NewBlast(form);
                // Prices are set on the project before the window opens, so the first rows use 10
                // per metre and 2 per kilogram.
                p.ResourceCostMgr.DrillingCostPerMetre = 10;
                p.ResourceCostMgr.ProductCosts["ANFO"] = 2;
                var w = Click<frmProjectCosts>(form, "mnuCalculationsProjectCosts", "_ProjectCostsWindow");
                // 20 m x 10.00 = 200.00.
                Assert.Equal("20.00|10.00|200.00", Row(w, "Drilling (m)"));
                // 109.956 kg shows as 109.96 and costs 219.91.
                Assert.Equal("109.96|2.00|219.91", Row(w, "ANFO (kg)"));
                // 200.00 + 219.91 = 419.91.
                Assert.Equal("||419.91", Row(w, "Total"));
                // The price rises to 3 and Later refreshes the window: 109.956 x 3 = 329.87, plus
                // 200.00 for drilling, makes 529.87.
                p.ResourceCostMgr.ProductCosts["ANFO"] = 3;
                Later(p);
                Assert.Equal("||529.87", Row(w, "Total"));
            });
        }

        [Fact]
        public void FiringSummaryAndFieldReportListTheHoles()
        {
            // Set by the answer when the duplicate-ID prompt appears, which shows that the loggers
            // item checked the IDs.
            bool asked = false;
            Run(form =>
            {
                SPBlast p = NewBlast(form);
                var s = Click<Form>(form, "mnuCalculationsLoggers", "_EBSFiringSummaryWindow");
                var r = Click<Form>(form, "mnuCalculationsFieldReport", "_EBSFieldReportWindow");
                // The second hole's row shows its 5 ms firing time.
                Assert.Equal("2|5.0|5.0|1", Row(s, "2"));
                // 55.0 kg is the hole's 54.978 kg charge.
                Assert.Equal("5.0|10.00|55.0|1|Loaded", Row(r, "2"));
                Later(p);
                Assert.Equal("2|20.0|20.0|1", Row(s, "2"));
                Assert.Equal("20.0|10.00|55.0|1|Loaded", Row(r, "2"));
                p.Holes().Last().HoleID = "1"; // the loggers' check of duplicate IDs offers to relabel them
                // Using the loggers item again runs the duplicate check on the ID that both holes
                // now share.
                Item(form, "mnuCalculationsLoggers");
                Assert.True(asked);
            }, f => DialogAnswerer.MessageText(f) == Galmevo.ShotPlus.Properties.StrResources.stPlanHasDuplIds && (asked = DialogAnswerer.Click(f, "No")));
        }

        // Opens the window from the item on the saved project, and again after Later; gives the monitor point's row, or on a map the cell 100 m east of the holes' centre.
        private static string Predict(string item)
        {
            // Gets one entry each time a prediction window appears, so the two openings give two
            // entries.
            var result = new List<string>();
            // A unique temporary .spf path, deleted once Run has finished.
            string file = Path.Combine(Path.GetTempPath(), "calc-" + Guid.NewGuid().ToString("N") + ".spf");
            Run(form =>
            {
                SPBlast p = NewBlast(form);
                // The private file name is set so the save item has a path for the project.
                typeof(SPMainForm).GetField("_FileName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, file);
                Item(form, "mnuFileSave");
                Item(form, item);
                // Later moves the second hole to 20 ms, so the second opening sees each hole
                // alone.
                Later(p);
                Item(form, item);
            }, f =>
            {
                // Prediction windows share frmLocalPredictionBase, and anything else goes on to
                // the save answer in Run.
                if (!(f is frmLocalPredictionBase))
                    return false;
                DataGridView g = Grid(f);
                // A grid that reaches past the window's client width is recorded as clipped, so
                // the assertion fails on layout. A map has many rows and gives the cell at row 4,
                // column 6. A single row is the monitor point, with all its cells joined by |.
                result.Add(f.ClientSize.Width < g.Right ? "clipped" : g.Rows.Count > 1 ? Cell(f, 4, 6) : string.Join("|", g.Rows[0].Cells.Cast<DataGridViewCell>().Select(c => c.Value)));
                // Clicking Close both dismisses the window and reports it answered.
                return DialogAnswerer.Click(f, "Close");
            });
            File.Delete(file);
            return string.Join(" then ", result);
        }

        [Fact]
        public void VibrationPredictionAtTheMonitorPointUsesTheChargeFiringTogether()
        {
            // 1140 x (96 / sqrt(109.956))^-1.6 = 1140 x 9.155^-1.6 = 32.98 mm/s; alone, 1140 x (96 / sqrt(54.978))^-1.6 = 18.94 mm/s
            Assert.Equal("M1|32.98|10.0 then M1|18.94|10.0", Predict("mnuCalculationsEnvironmentalVibrationPrediction"));
        }

        [Fact]
        public void AirblastPredictionUsesTheCubeRootScaledDistance()
        {
            // 516 x (96 / 109.956^(1/3))^-1.45 = 516 x 20.041^-1.45 = 6.683 kPa: 20 log10(6.683e3 / 20e-6) = 170.48 dB(L); alone 167.57 dB(L)
            Assert.Equal("M1|170.48 then M1|167.57", Predict("mnuCalculationsEnvironmentalAirblastPrediction"));
        }

        [Fact]
        public void VibrationAndAirblastMapsPredictRoundTheBlast()
        {
            // At (102, 0), 98 m from the second hole: 1140 x (98 / sqrt(109.956))^-1.6 = 31.9 mm/s, then 18.3; 516 x (98 / 109.956^(1/3))^-1.45 = 170.2 dB(L), then 167.3
            Assert.Equal("31.9 then 18.3", Predict("mnuCalculationsEnvironmentalVibrationMap"));
            // The airblast map is read at the same cell, with the cube-root scaled distance.
            Assert.Equal("170.2 then 167.3", Predict("mnuCalculationsEnvironmentalAirblastMap"));
        }

        [Fact]
        public void VibrationAnalysisAndTheMswModelPredictAtTheMonitorPoint()
        {
            // Filled by the timer, with one row for each time the model window shows.
            var msw = new List<string>();
            // The model's window is kept and shown again: the answerer would know it, so a timer of the test answers it.
            var timer = new Timer { Interval = 300 };
            // Each tick looks for a visible model window and keeps ticking until it finds one.
            timer.Tick += (s, e) =>
            {
                Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.GetType().Name == "frmMSWCalc" && x.Visible);
                if (f == null)
                    return;
                // Stopping before answering keeps one reading per start, and the test restarts the
                // timer for the second showing.
                timer.Stop();
                // Row 0 of the model window is the monitor point.
                msw.Add(string.Join("|", Enumerable.Range(0, 4).Select(c => Cell(f, 0, c))));
                DialogAnswerer.Click(f, "OK");
            };
            Run(form =>
            {
                SPBlast p = NewBlast(form);
                var w = Click<Form>(form, "mnuToolsVibrationAnalysis", "_VibrationTraceWindow");
                // Both holes fire together in the first window: 2 holes, 110.0 kg, 96.0 m and
                // 32.98 mm/s.
                Assert.Equal("0.0|2|110.0|96.0|32.98|10.0", Row(w, "M1"));
                timer.Start();
                Item(form, "mnuCalculationsMSWVibrationModel");
                Later(p);
                // With the second hole at 20 ms, the window at 0 ms holds the first hole alone,
                // 100.0 m away: 1140 x (100 / sqrt(54.978))^-1.6 = 1140 x 13.487^-1.6 = 17.74
                // mm/s.
                Assert.Equal("0.0|1|55.0|100.0|17.74|10.0", Row(w, "M1"));
                timer.Start();
                Item(form, "mnuCalculationsMSWVibrationModel");
                // The timer belongs to the test and is disposed before the main window closes.
                timer.Dispose();
            }, f => f.GetType().Name == "frmMSWCalc");
            // The model window still measures 96.0 m, and after the change it gives the
            // single-hole 18.94 mm/s.
            Assert.Equal(new[] { "M1|96.0|32.98|10.0", "M1|96.0|18.94|10.0" }, msw);
        }

        [Fact]
        public void AutoModelFitsTheSiteLawAndTheScaleLawCalculatorWorksOutChargeAndDistance()
        {
            // Captured so that the fitted model can be checked after Run.
            SPBlast p = null;
            string result = null;
            Run(form =>
            {
                p = NewBlast(form);
                Item(form, "mnuCalculationsMSWAutoVibrationModel");
                Item(form, "mnuCalculationsMSWScaleLawCalculator");
            }, f =>
            {
                if (f.GetType().Name == "frmMSWMainForm")
                {
                    // Lines two and three of the expected text don't start with PPV at, so they
                    // come inside the text of a label that does.
                    result = string.Join("\n", DialogAnswerer.AllControls(f).OfType<Label>().Select(l => l.Text).Where(t => t.StartsWith("PPV at")));
                    return DialogAnswerer.Click(f, "Close");
                }
                if (f.GetType().Name != "frmMSWAutoCalc")
                    return false;
                // Each row is a distance, a charge and a measured PPV, exact for K 1000 and B 1.5.
                // 100 m from 100 kg scales to 10, and 1000 x 10^-1.5 = 31.6228. 400 m scales to 40
                // and gives 3.95285.
                DataGridView g = Grid(f);
                foreach (double[] e in new[] { new[] { 100.0, 100, 31.6228 }, new[] { 400.0, 100, 3.95285 } }) // 1000 x (D / sqrt 100)^-1.5
                {
                    // Rows.Add returns the index of the new row.
                    DataGridViewRow row = g.Rows[g.Rows.Add()];
                    for (int c = 0; c < 3; c++)
                        row.Cells[c].Value = e[c].ToString();
                }
                // Use adopts the fit as the project's model.
                return DialogAnswerer.Click(f, "Use");
            });
            // K is checked to the nearest unit and B to 4 decimals.
            Assert.Equal(1000, p.MSWModel.K, 0);
            Assert.Equal(1.5, p.MSWModel.B, 4);
            // 1140 x (500 / sqrt 100)^-1.6 = 2.18 mm/s; (500 / (10 / 1140)^(-1 / 1.6))^2 = 671.1 kg; sqrt 100 x (10 / 1140)^(-1 / 1.6) = 193.0 m
            Assert.Equal("PPV at 500.0 m from 100.0 kg: 2.18 mm/s\nLargest charge for 10.0 mm/s at 500.0 m: 671.1 kg\n10.0 mm/s is reached at 193.0 m from 100.0 kg", result);
        }

        [Fact]
        public void FragmentationMapGivesTheKuzRamMeanSize()
        {
            // One status for each opening of the map.
            var status = new List<string>();
            Run(form =>
            {
                SPBlast p = NewBlast(form);
                Item(form, "mnuCalculationsFragmentationMap");
                // Moving the second hole to x 5 widens the spacing from 4 m to 5 m.
                p.Holes().Last().Coords = new T3DVector(5, 0, 100);
                // The map is opened again rather than refreshed, so it reads the moved hole
                // afresh.
                Item(form, "mnuCalculationsFragmentationMap");
            }, f =>
            {
                if (!(f is frmFragmentationMap))
                    return false;
                status.Add(Status(f));
                f.Close();
                return true;
            });
            // 7 x (54.978 / 160)^-0.8 x 54.978^(1/6) x (115 / 100)^(19/30) = 7 x 2.350 x 1.950 x 1.093 = 35.1 cm; 5 m apart, (54.978 / 250)^-0.8: 50.1 cm
            Assert.Equal(new[] { "Mean fragment size 35.1 to 35.1 cm, average 35.1 cm over 2 holes", "Mean fragment size 50.1 to 50.1 cm, average 50.1 cm over 2 holes" }, status);
        }

        [Fact]
        public void FlyrockToolGivesTheRangeOfThePickedHole()
        {
            var messages = new List<string>();
            Run(form =>
            {
                SPBlast p = NewBlast(form);
                // The plan view is the OpenGL control held in the main form's glControl1 field.
                var plan = MainWindowTests.Field<EVOpenGLControl>(form, "glControl1");
                // Zooming to a 40 m box round the origin puts the first hole, at (0, 0), on screen
                // so that it can be picked.
                plan.ZoomToBox(-20, -20, 20, 20);
                Item(form, "mnuFlyrockCalculatorTool");
                Application.DoEvents();
                // Screen position of the first hole's collar.
                PointF at = plan.WorldToScreen(0, 0);
                // OnMouseDown is protected, so it is called by reflection with a left click at
                // that point, which is how the flyrock tool picks a hole.
                Action pick = () => typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(plan, new object[] { new MouseEventArgs(MouseButtons.Left, 1, (int)at.X, (int)at.Y, 0) });
                pick();
                // Moving the first deck's top to 2 m cuts the stemming to 2 m before the second
                // pick.
                p.Holes().First().Loading.Decks[0].Top = 2;
                pick();
            }, f =>
            {
                // Messages about flyrock are recorded, and returning false leaves each one to
                // Run's save answer and then to the harness.
                if (DialogAnswerer.MessageText(f)?.Contains("flyrock") == true)
                    messages.Add(DialogAnswerer.MessageText(f));
                return false;
            });
            // 13.5^2 / 9.81 x (sqrt(7.854 kg/m) / 3 m of stemming)^2.6 = 15.6 m; under 2 m of stemming 44.7 m
            Assert.Equal(new[] { "Hole 1: flyrock range 16 m", "Hole 1: flyrock range 45 m" }, messages);
        }
    }
}
