/*
 * Finds holes with data problems and shows them beside a plan viewer. FindExceptions maps each
 * problem hole to a comma-separated list of its problems. RefreshView stores that map in
 * _Exceptions, rebuilds the list from it, and then refreshes the base view. The viewer's colour
 * override reads the same map, so the red marks and the list always come from the same refresh.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Galmevo.CommonDesign;

namespace Galmevo.SPCommon.Forms
{
    // Calculations > Exceptions: lists the holes that need attention (no ID, repeated ID, no length, no explosive) and marks them in red in the plan.
    public class frmAnalyticsView : SPFloatingViewForm
    {
        private readonly ListBox _List;
        /// <summary>
        /// Filled by RefreshView, and read both by the list and by the viewer's colour override.
        /// </summary>
        private readonly Dictionary<BaseHole, string> _Exceptions = new Dictionary<BaseHole, string>();

        public frmAnalyticsView()
            : base("Exceptions")
        {
            _List = new ListBox { Dock = DockStyle.Right, Width = 190 };
            // Choosing an entry zooms the plan to that hole's collar.
            _List.SelectedIndexChanged += (s, e) =>
            {
                BaseHole hole = (_List.SelectedItem as ExceptionItem)?.Hole;
                if (hole != null)
                    Viewer.ZoomTo(hole.Coords);
            };
            Controls.Add(_List);
            _List.BringToFront();
            Viewer.BringToFront();
            // Holes in the map are drawn red, and returning null leaves every other entity in its
            // normal colour.
            Viewer.EntityColorOverride = e => e is BaseHole && _Exceptions.ContainsKey((BaseHole)e) ? Color.Red : (Color?)null;
        }

        private class ExceptionItem
        {
            public BaseHole Hole;
            public string Text;

            public override string ToString()
            {
                return Text;
            }
        }

        /// <summary>
        /// IDs are compared after trimming, so "A1" and " A1" count as repeated. A blank ID reports
        /// "no ID" only, never "repeated ID" as well. A hole with no ID and zero length gives "no
        /// ID, no length", and holes with no problems are left out.
        /// </summary>
        public static Dictionary<BaseHole, string> FindExceptions(IEnumerable<BaseHole> holes)
        {
            List<BaseHole> list = holes.ToList();
            HashSet<string> repeated = new HashSet<string>(list.Where(h => !string.IsNullOrWhiteSpace(h.HoleID)).GroupBy(h => h.HoleID.Trim()).Where(g => g.Count() > 1).Select(g => g.Key));
            Dictionary<BaseHole, string> result = new Dictionary<BaseHole, string>();
            foreach (BaseHole hole in list)
            {
                List<string> problems = new List<string>();
                if (string.IsNullOrWhiteSpace(hole.HoleID))
                    problems.Add("no ID");
                else if (repeated.Contains(hole.HoleID.Trim()))
                    problems.Add("repeated ID");
                if (hole.Length <= 0.0)
                    problems.Add("no length");
                if (hole.Loading.IsEmpty)
                    problems.Add("no explosive");
                if (problems.Count > 0)
                    result[hole] = string.Join(", ", problems);
            }
            return result;
        }

        public override void RefreshView()
        {
            _Exceptions.Clear();
            if (DataOwner != null)
            {
                foreach (KeyValuePair<BaseHole, string> pair in FindExceptions(DataOwner.Entities().OfType<BaseHole>()))
                    _Exceptions[pair.Key] = pair.Value;
            }
            _List.BeginUpdate();
            _List.Items.Clear();
            // Sorting by ID length and then by ID puts, for example, H2 before H10.
            foreach (KeyValuePair<BaseHole, string> pair in _Exceptions.OrderBy(p => (p.Key.HoleID ?? "").Length).ThenBy(p => p.Key.HoleID))
                _List.Items.Add(new ExceptionItem { Hole = pair.Key, Text = (string.IsNullOrEmpty(pair.Key.HoleID) ? "?" : pair.Key.HoleID) + ": " + pair.Value });
            _List.EndUpdate();
            StatusLabel.Text = _Exceptions.Count + " holes with exceptions";
            base.RefreshView();
        }
    }
}
