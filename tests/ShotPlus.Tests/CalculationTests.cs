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
            MainWindowTests.WithMainWindow((form, dialogs) => test(form), f => (answer != null && answer(f)) || DialogAnswerer.MessageText(f) == "Wish to save" && DialogAnswerer.Click(f, "No"));
        }

        private static SPBlast NewBlast(SPMainForm form)
        {
            MainWindowTests.Field<BarButtonItem>(form, "mnuFileNew").PerformClick();
            SPBlast p = MainWindowTests.Field<SPBlast>(form, "_Project");
            var anfo = new ExplResource("ANFO", "ANFO") { Density = 1.0 };
            for (int i = 0; i < 2; i++)
            {
                SPHole h = SPHole.AddHole(p, new T3DVector(4 * i, 0, 100), new T3DVector(4 * i, 0, 90), null, Guid.NewGuid());
                h.Diameter = 100;
                h.Loading.Decks.Add(new HoleLoadingDeck(anfo, 3, 10));
                h.FiringTime = 5 * i;
            }
            p.AddEntity(new SPMonitorPointClass { Name = "M1", Coords = new T3DVector(100, 0, 100) });
            return p;
        }

        private static T Click<T>(SPMainForm form, string item, string window) where T : class
        {
            MainWindowTests.Field<BarButtonItem>(form, item).PerformClick();
            Application.DoEvents();
            T w = MainWindowTests.Field<T>(form, window);
            Assert.NotNull(w);
            Assert.True(((Form)(object)w).Visible);
            return w;
        }

        private static string Cell(Form f, int row, int col)
        {
            return Convert.ToString(DialogAnswerer.AllControls(f).OfType<DataGridView>().First().Rows[row].Cells[col].Value);
        }

        private static string Row(Form f, string first)
        {
            DataGridView g = DialogAnswerer.AllControls(f).OfType<DataGridView>().First();
            DataGridViewRow r = g.Rows.Cast<DataGridViewRow>().First(x => Convert.ToString(x.Cells[0].Value) == first);
            return string.Join("|", r.Cells.Cast<DataGridViewCell>().Skip(1).Select(c => Convert.ToString(c.Value)));
        }

        private static string Status(Form f)
        {
            return DialogAnswerer.AllControls(f).OfType<Label>().Last(l => l.Dock == DockStyle.Bottom).Text;
        }

        [Fact]
        public void BurdenReliefShowsMsPerMetreToTheHoleFiredBeforeAndFollowsTheTiming()
        {
            Run(form =>
            {
                SPBlast p = NewBlast(form);
                var w = Click<frmTimingCalculation>(form, "mnuCalculationsBurdenRelief", "_BurdenReliefWindow");
                Assert.Equal("Burden relief 1.3 to 1.3 ms/m, average 1.3 ms/m", Status(w)); // 5 ms / 4 m
                p.Holes().Last().FiringTime = 42;
                p.RefreshViews();
                Application.DoEvents();
                Assert.Equal("Burden relief 10.5 to 10.5 ms/m, average 10.5 ms/m", Status(w));
            });
        }

        [Fact]
        public void AngleOfInitiationAndFirstMovementPointAwayFromTheFirstHole()
        {
            Run(form =>
            {
                NewBlast(form);
                var a = Click<frmTimingCalculation>(form, "mnuCalculationsAngleInitiation", "_TimingContourWindow");
                var m = Click<frmTimingCalculation>(form, "mnuCalculationsFirstMovement", "_FirstMovementWindow");
                var results = frmTimingCalculation.Calculate(a.DataOwner.Entities().OfType<BaseHole>().ToList());
                Assert.Equal(frmTimingCalculation.TimingCalculationMode.FirstMovement, m.Mode);
                Assert.True(double.IsNaN(results[0].InitiationDirection));
                Assert.Equal(0.0, results[1].InitiationDirection, 6);
                Assert.Equal(0.0, results[1].Direction, 6);
            });
        }

        [Fact]
        public void VisualiseTimingCountsTheHolesFiredByTheSliderTime()
        {
            Run(form =>
            {
                NewBlast(form);
                var w = Click<frmVisualiseTiming>(form, "mnuCalculationsVisualize", "_VisualiseTimingWindow");
                DialogAnswerer.AllControls(w).OfType<TrackBar>().First().Value = 0;
                Assert.Equal("0.0 ms: 1 of 2 holes fired", Status(w));
                DialogAnswerer.AllControls(w).OfType<TrackBar>().First().Value = 1000;
                Assert.Equal("5.0 ms: 2 of 2 holes fired", Status(w));
            });
        }

        [Fact]
        public void TimeEnvelopeMarksTheWindowWithTwoHoles()
        {
            Run(form =>
            {
                NewBlast(form);
                var w = Click<frmTimingOverlap>(form, "mnuCalculationsTimeEnvelope", "_TimingOverlapWindow");
                Assert.Equal("2|110.0|Yes", Row(w, "0.0"));
                Assert.Equal("1|55.0|", Row(w, "5.0"));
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
                Assert.Equal("110.0|kg (14.0 m)", Row(q, "ANFO"));
                Assert.Equal("320.0|m³", Row(q, "Volume")); // 2 x 4 m x 4 m x 10 m
                Assert.Equal("0.344|kg/m³", Row(q, "Powder factor"));
                Assert.Equal("110.0", Row(d, "Max charge per 8 ms (kg)"));
                p.Holes().Last().FiringTime = 20;
                p.RefreshViews();
                Application.DoEvents();
                Assert.Equal("55.0", Row(d, "Max charge per 8 ms (kg)"));
            });
        }

        [Fact]
        public void ProjectCostsPriceDrillingAndExplosive()
        {
            Run(form =>
            {
                SPBlast p = NewBlast(form);
                p.ResourceCostMgr.DrillingCostPerMetre = 10;
                p.ResourceCostMgr.ProductCosts["ANFO"] = 2;
                var w = Click<frmProjectCosts>(form, "mnuCalculationsProjectCosts", "_ProjectCostsWindow");
                Assert.Equal("20.00|10.00|200.00", Row(w, "Drilling (m)"));
                Assert.Equal("109.96|2.00|219.91", Row(w, "ANFO (kg)"));
                Assert.Equal("||419.91", Row(w, "Total"));
            });
        }

        [Fact]
        public void FiringSummaryAndFieldReportListTheHoles()
        {
            Run(form =>
            {
                NewBlast(form);
                var s = Click<Form>(form, "mnuCalculationsLoggers", "_EBSFiringSummaryWindow");
                var r = Click<Form>(form, "mnuCalculationsFieldReport", "_EBSFieldReportWindow");
                Assert.Equal("2|5.0|5.0|1", Row(s, "2"));
                Assert.Equal("5.0|10.00|55.0|1|Loaded", Row(r, "2"));
            });
        }

        private static string RunPrediction(string item)
        {
            string result = null;
            string file = Path.Combine(Path.GetTempPath(), "calc-" + Guid.NewGuid().ToString("N") + ".spf");
            Run(form =>
            {
                NewBlast(form);
                MainWindowTests.Field<BarButtonItem>(form, item).PerformClick();
                Assert.True(File.Exists(file));
            }, f =>
            {
                if (f.GetType().Name == "DialogForm")
                {
                    DialogAnswerer.AllControls(f).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                    return DialogAnswerer.Click(f, "Save");
                }
                if (!(f is frmLocalPredictionBase))
                    return false;
                DataGridView g = DialogAnswerer.AllControls(f).OfType<DataGridView>().First();
                result = f.ClientSize.Width < g.Right ? "clipped" : string.Join("|", g.Rows.Cast<DataGridViewRow>().Where(x => x.Index == (g.Rows.Count > 1 ? 4 : 0)).SelectMany(x => x.Cells.Cast<DataGridViewCell>()).Select(c => Convert.ToString(c.Value)));
                return DialogAnswerer.Click(f, "Close");
            });
            return result;
        }

        [Fact]
        public void VibrationPredictionAtTheMonitorPointUsesTheChargeFiringTogether()
        {
            // 1140 x (96 / sqrt(109.956))^-1.6 = 1140 x 9.155^-1.6 = 32.98 mm/s
            Assert.Equal("M1|32.98|10.0", RunPrediction("mnuCalculationsEnvironmentalVibrationPrediction"));
        }

        [Fact]
        public void VibrationAnalysisAndTheMswModelPredictAtTheMonitorPoint()
        {
            string msw = null;
            Run(form =>
            {
                NewBlast(form);
                var w = Click<Form>(form, "mnuToolsVibrationAnalysis", "_VibrationTraceWindow");
                Assert.Equal("0.0|2|110.0|96.0|32.98|10.0", Row(w, "M1"));
                MainWindowTests.Field<BarButtonItem>(form, "mnuCalculationsMSWVibrationModel").PerformClick();
            }, f =>
            {
                if (f.GetType().Name != "frmMSWCalc")
                    return false;
                msw = string.Join("|", Enumerable.Range(0, 4).Select(c => Cell(f, 0, c)));
                return DialogAnswerer.Click(f, "OK");
            });
            Assert.Equal("M1|96.0|32.98|10.0", msw);
        }

        [Fact]
        public void AutoModelFitsTheSiteLawAndTheScaleLawCalculatorWorksOutChargeAndDistance()
        {
            SPBlast p = null;
            string result = null;
            Run(form =>
            {
                p = NewBlast(form);
                MainWindowTests.Field<BarButtonItem>(form, "mnuCalculationsMSWAutoVibrationModel").PerformClick();
                MainWindowTests.Field<BarButtonItem>(form, "mnuCalculationsMSWScaleLawCalculator").PerformClick();
            }, f =>
            {
                if (f.GetType().Name == "frmMSWMainForm")
                {
                    result = string.Join("\n", DialogAnswerer.AllControls(f).OfType<Label>().Select(l => l.Text).Where(t => t.StartsWith("PPV at")));
                    return DialogAnswerer.Click(f, "Close");
                }
                if (f.GetType().Name != "frmMSWAutoCalc")
                    return false;
                DataGridView g = DialogAnswerer.AllControls(f).OfType<DataGridView>().First();
                foreach (double[] e in new[] { new[] { 100.0, 100, 31.6228 }, new[] { 400.0, 100, 3.95285 } }) // 1000 x (D / sqrt 100)^-1.5
                {
                    DataGridViewRow row = g.Rows[g.Rows.Add()];
                    for (int c = 0; c < 3; c++)
                        row.Cells[c].Value = e[c].ToString();
                }
                return DialogAnswerer.Click(f, "Use");
            });
            Assert.Equal(1000, p.MSWModel.K, 0);
            Assert.Equal(1.5, p.MSWModel.B, 4);
            // 1140 x (500 / sqrt 100)^-1.6 = 2.18 mm/s; (500 / (10 / 1140)^(-1 / 1.6))^2 = 671.1 kg; sqrt 100 x (10 / 1140)^(-1 / 1.6) = 193.0 m
            Assert.Equal("PPV at 500.0 m from 100.0 kg: 2.18 mm/s\nLargest charge for 10.0 mm/s at 500.0 m: 671.1 kg\n10.0 mm/s is reached at 193.0 m from 100.0 kg", result);
        }

        [Fact]
        public void FragmentationMapGivesTheKuzRamMeanSize()
        {
            string status = null;
            Run(form =>
            {
                NewBlast(form);
                MainWindowTests.Field<BarButtonItem>(form, "mnuCalculationsFragmentationMap").PerformClick();
            }, f =>
            {
                if (!(f is frmFragmentationMap))
                    return false;
                status = Status(f);
                f.Close();
                return true;
            });
            // 7 x (54.978 / 160)^-0.8 x 54.978^(1/6) x (115 / 100)^(19/30) = 7 x 2.350 x 1.950 x 1.093 = 35.1 cm
            Assert.Equal("Mean fragment size 35.1 to 35.1 cm, average 35.1 cm over 2 holes", status);
        }

        [Fact]
        public void TheFormulasGiveTheHandWorkedFigures()
        {
            Assert.Equal(32.98, BlastFigures.PeakParticleVelocity(1140, 1.6, 96, 2 * Charge), 2);
            Assert.Equal(35.1, frmFragmentationMap.KuzRamX50(7, Charge / 160, Charge, 100), 1);
            double k, b;
            Assert.True(Galmevo.SPCommon.MSW.frmMSWAutoCalc.FitSiteLaw(new[] { new[] { 100.0, 100, 1140 * Math.Pow(10, -1.6) }, new[] { 400.0, 100, 1140 * Math.Pow(40, -1.6) } }, out k, out b));
            Assert.Equal(1140, k, 6);
            Assert.Equal(1.6, b, 6);
        }
    }
}
