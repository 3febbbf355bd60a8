/*
 * Works the site law three ways from five inputs and shows all three answers in one label. The
 * answers are recomputed on every input change, and once at construction so the text is there when
 * the form opens. The form has only a close button and stores nothing.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Galmevo.SPCommon.Forms;
using Galmevo.SPCommon.Vibration;

namespace Galmevo.SPCommon.MSWSiteLawCalc
{
    // Calculations > Scale law calculator: with the site law K and B, works out the PPV at a distance from a charge, the largest charge allowed at a distance for a PPV limit, and the distance at which a charge reaches the limit.
    public class frmMSWMainForm : SPDialogBase
    {
        private readonly NumericUpDown _K;
        private readonly NumericUpDown _B;
        private readonly NumericUpDown _Distance;
        private readonly NumericUpDown _Charge;
        private readonly NumericUpDown _Limit;
        private readonly Label _Result;

        public frmMSWMainForm()
            : base("Scale law calculator")
        {
            MakeCloseOnly();
            _K = AddNumber("Site constant K", 1140, 0.01, 100000, 2);
            _B = AddNumber("Site exponent B", 1.6, 0.01, 10, 3);
            _Distance = AddNumber("Distance (m)", 500, 0.1, 100000, 1);
            _Charge = AddNumber("Charge firing together (kg)", 100, 0.01, 1000000, 2);
            _Limit = AddNumber("PPV limit (mm/s)", 10, 0.01, 1000, 2);
            _Result = AddText("");
            EventHandler recalc = (s, e) => Recalculate();
            foreach (NumericUpDown n in new[] { _K, _B, _Distance, _Charge, _Limit })
                n.ValueChanged += recalc;
            Recalculate();
        }

        private void Recalculate()
        {
            SPMSWModel model = new SPMSWModel { K = (double)_K.Value, B = (double)_B.Value };
            double distance = (double)_Distance.Value, charge = (double)_Charge.Value, limit = (double)_Limit.Value;
            double ppv = model.PPV(distance, charge);
            // Inverts the law PPV = K (D / sqrt W)^-B: the scaled distance for the limit is (limit
            // / K)^(-1/B), and W is (D / that)^2. Example with K 1140, B 1.6, a limit of 10 and D
            // of 500: the scaled distance is about 19.3, so W is about 671 kg.
            double maxCharge = Math.Pow(distance / Math.Pow(limit / model.K, -1.0 / model.B), 2.0);
            double safeDistance = model.DistanceFor(limit, charge);
            _Result.Text = string.Format(CultureInfo.CurrentCulture,
                "PPV at {0:0.0} m from {1:0.0} kg: {2:0.00} mm/s\nLargest charge for {3:0.0} mm/s at {0:0.0} m: {4:0.0} kg\n{3:0.0} mm/s is reached at {5:0.0} m from {1:0.0} kg",
                distance, charge, ppv, limit, maxCharge, safeDistance);
        }

        /// <summary>
        /// Uses ShowDialog directly, as nothing is read back from the form.
        /// </summary>
        public static void Execute(IWin32Window owner)
        {
            using (frmMSWMainForm dlg = new frmMSWMainForm())
                dlg.ShowDialog(owner);
        }
    }
}
