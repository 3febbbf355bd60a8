/*
 * Lists each firing window from BlastFigures.FiringWindows with its start time, hole count and
 * charge, and marks windows that have more holes than allowed. Changing either number in the top
 * strip refreshes the list.
 */
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Forms
{
    // Calculations > Time envelope: for each firing time, the holes and charge that fire within the time window after it; the windows over the limit of holes are marked.
    public class frmTimingOverlap : SPDataViewForm
    {
        private readonly NumericUpDown _Window;
        private readonly NumericUpDown _MaxHoles;

        public frmTimingOverlap()
            : base("Time envelope")
        {
            TopStrip.Controls.Add(new Label { Text = "Window (ms)", AutoSize = true, Margin = new Padding(6, 7, 0, 0) });
            _Window = new NumericUpDown { Minimum = 1, Maximum = 1000, Value = (decimal)BlastFigures.DefaultWindowMs, Width = 60 };
            TopStrip.Controls.Add(_Window);
            TopStrip.Controls.Add(new Label { Text = "Holes allowed", AutoSize = true, Margin = new Padding(6, 7, 0, 0) });
            // The holes-allowed limit starts at 1, so at first any window with two or more holes
            // is marked.
            _MaxHoles = new NumericUpDown { Minimum = 1, Maximum = 1000, Value = 1, Width = 60 };
            TopStrip.Controls.Add(_MaxHoles);
            _Window.ValueChanged += (s, e) => RefreshView();
            _MaxHoles.ValueChanged += (s, e) => RefreshView();
        }

        protected override void FillGrid(IEntityOwner owner)
        {
            BlastFigures f = new BlastFigures(owner.Entities().OfType<BaseHole>());
            SetColumns("From (ms)", "Holes", "Charge (kg)", "Over limit");
            // Item1 is the window's start in ms, Item2 the hole count and Item3 the charge in kg.
            // The count is compared with the limit; for example, 3 holes against a limit of 2
            // gives Yes.
            foreach (var w in f.FiringWindows((double)_Window.Value))
                AddRow(w.Item1.ToString("0.0", CultureInfo.CurrentCulture), w.Item2, w.Item3.ToString("0.0", CultureInfo.CurrentCulture), w.Item2 > _MaxHoles.Value ? "Yes" : "");
        }
    }
}
