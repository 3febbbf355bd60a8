/*
 * Shows the project's holes in an OpenGL view, coloured and labelled by their estimated mean
 * fragment size. Recalculate fills _X50, _Min and _Max, and HoleColor and DrawLabels read them at
 * render time. It runs on load and whenever the rock factor or RWS changes. Picking a rock class
 * only sets the rock factor, whose ValueChanged event then triggers the recalculation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;
using Galmevo.RMLibrary.Classes;

namespace Galmevo.SPCommon.Forms
{
    // Calculations > Fragmentation map: the mean fragment size of each hole by the Kuz-Ram relation, x50 (cm) = A * K^-0.8 * Q^(1/6) * (115 / RWS)^(19/30), with K the powder factor of the hole (its charge over the rock it breaks: its spacing times its burden times the bench height) and Q its charge; the holes are coloured from fine (blue) to coarse (red).
    public class frmFragmentationMap : Form
    {
        private readonly SPBlast _Project;
        private readonly EVOpenGLControl _View;
        private readonly NumericUpDown _RockFactor;
        private readonly NumericUpDown _Rws;
        private readonly ComboBox _Rock;
        private readonly Label _Status;
        /// <summary>
        /// Holds only holes whose size could be computed; holes without an entry are drawn grey and
        /// unlabelled.
        /// </summary>
        private readonly Dictionary<BaseHole, double> _X50 = new Dictionary<BaseHole, double>();
        /// <summary>
        /// Smallest and largest x50 of the last recalculation, both 0 when there are none; together
        /// they span the colour ramp.
        /// </summary>
        private double _Min, _Max;

        public frmFragmentationMap(SPBlast project, RMRockClassMgr rocks)
        {
            _Project = project;
            Text = "Fragmentation map";
            Size = new Size(620, 520);
            StartPosition = FormStartPosition.CenterParent;
            FlowLayoutPanel strip = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            _Rock = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 140 };
            _Rock.Items.Add("(no rock class)");
            if (rocks != null)
                _Rock.Items.AddRange(rocks.RockClasses.Cast<object>().ToArray());
            _Rock.SelectedIndex = 0;
            _Rock.Format += (s, e) => { if (e.ListItem is RMRockClass) e.Value = ((RMRockClass)e.ListItem).Name; };
            _RockFactor = new NumericUpDown { Minimum = 0.5m, Maximum = 22m, DecimalPlaces = 1, Value = 7m, Width = 60 };
            _Rws = new NumericUpDown { Minimum = 10m, Maximum = 200m, Value = 100m, Width = 60 };
            strip.Controls.Add(new Label { Text = "Rock", AutoSize = true, Margin = new Padding(6, 7, 0, 0) });
            strip.Controls.Add(_Rock);
            strip.Controls.Add(new Label { Text = "Rock factor A", AutoSize = true, Margin = new Padding(6, 7, 0, 0) });
            strip.Controls.Add(_RockFactor);
            strip.Controls.Add(new Label { Text = "RWS (ANFO = 100)", AutoSize = true, Margin = new Padding(6, 7, 0, 0) });
            strip.Controls.Add(_Rws);
            _Status = new Label { Dock = DockStyle.Bottom, Height = 20 };
            _View = new EVOpenGLControl { Dock = DockStyle.Fill, DataOwner = project, EntityFilter = e => e is BaseHole, EntityColorOverride = HoleColor };
            _View.AfterRender += DrawLabels;
            Controls.Add(_View);
            Controls.Add(strip);
            Controls.Add(_Status);
            _Rock.SelectedIndexChanged += (s, e) =>
            {
                RMRockClass rock = _Rock.SelectedItem as RMRockClass;
                if (rock != null && rock.CompressiveStrength > 0.0)
                    _RockFactor.Value = (decimal)Math.Max(0.5, Math.Min(22.0, 0.7 * Math.Sqrt(rock.CompressiveStrength)));
            };
            EventHandler recalc = (s, e) => Recalculate();
            _RockFactor.ValueChanged += recalc;
            _Rws.ValueChanged += recalc;
            Load += (s, e) =>
            {
                Recalculate();
                _View.ZoomAll();
            };
        }

        public static double KuzRamX50(double rockFactor, double powderFactor, double charge, double rws)
        {
            // NaN marks a hole as not computable whenever the powder factor, charge or RWS is not
            // positive.
            if (powderFactor <= 0.0 || charge <= 0.0 || rws <= 0.0)
                return double.NaN;
            // Example: A = 7, K = 1, Q = 100 and RWS = 115 give 7 * 1 * 100^(1/6) * 1 = 7 * 2.154,
            // about 15.1 cm.
            return rockFactor * Math.Pow(powderFactor, -0.8) * Math.Pow(charge, 1.0 / 6.0) * Math.Pow(115.0 / rws, 19.0 / 30.0);
        }

        private void Recalculate()
        {
            _X50.Clear();
            List<BaseHole> holes = _Project.Holes().ToList();
            foreach (BaseHole hole in holes)
            {
                // Rock volume is the hole's area from BlastFigures times the vertical
                // collar-to-toe distance; the absolute value makes the order of the Z values
                // irrelevant. A zero volume gives a powder factor of 0, which KuzRamX50 turns into
                // NaN, so that hole is left out.
                double volume = BlastFigures.HoleArea(hole, holes) * Math.Abs(hole.Coords.Z - hole.Toe.Z);
                double charge = hole.Loading.ExplosiveMass(hole.Diameter);
                double x50 = KuzRamX50((double)_RockFactor.Value, volume > 0.0 ? charge / volume : 0.0, charge, (double)_Rws.Value);
                if (!double.IsNaN(x50))
                    _X50[hole] = x50;
            }
            // Min, Max and Average are called only on a non-empty collection, since LINQ throws on
            // an empty one.
            _Min = _X50.Count == 0 ? 0.0 : _X50.Values.Min();
            _Max = _X50.Count == 0 ? 0.0 : _X50.Values.Max();
            _Status.Text = _X50.Count == 0
                ? "No loaded holes to work on."
                : string.Format(CultureInfo.CurrentCulture, "Mean fragment size {0:0.0} to {1:0.0} cm, average {2:0.0} cm over {3} holes", _Min, _Max, _X50.Values.Average(), _X50.Count);
            _View.InvalidateView();
        }

        private Color? HoleColor(BaseEntity entity)
        {
            double x50;
            if (!(entity is BaseHole) || !_X50.TryGetValue((BaseHole)entity, out x50))
                return Color.LightGray;
            // Scales the size to 0..1 within the range; example: min 10, max 30 and x50 25 give
            // 0.75. When all holes share one size, 0.5 is used to avoid dividing by zero.
            return SPFloatingViewForm.RampColor(_Max > _Min ? (x50 - _Min) / (_Max - _Min) : 0.5);
        }

        private void DrawLabels(EVOpenGLControl view)
        {
            foreach (KeyValuePair<BaseHole, double> pair in _X50)
                view.DrawTextWorld(pair.Value.ToString("0", CultureInfo.CurrentCulture), pair.Key.Coords.X, pair.Key.Coords.Y, view.DrawColor, 7f, 5f, 2f);
        }

        public static void Execute(IWin32Window owner, SPBlast project, RMRockClassMgr rocks)
        {
            if (project == null)
                return;
            using (frmFragmentationMap dlg = new frmFragmentationMap(project, rocks))
                dlg.ShowDialog(owner);
        }
    }
}
