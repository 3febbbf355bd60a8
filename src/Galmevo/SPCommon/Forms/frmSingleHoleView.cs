/*
 * Shows one hole's loading chart in a small window. A hole under the mouse is shown at once, while
 * refreshes and selection changes show the first selected hole.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Adapa.WinForms;
using Galmevo.CommonDesign;
using Galmevo.CommonDesign.Controls;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Forms
{
    // View > Collar and initiation diagram: the loading chart of the hole under the mouse, or else of the first selected hole.
    public class frmSingleHoleView : SPViewForm, IBlastView
    {
        private readonly LoadingChart _Chart;

        public frmSingleHoleView()
            : base("Hole loading")
        {
            Size = new Size(300, 460);
            StartPosition = FormStartPosition.CenterParent;
            _Chart = new LoadingChart { Dock = DockStyle.Fill, ShowDiameter = true, ShowWater = true };
            Controls.Add(_Chart);
        }

        public frmSingleHoleView DataViewer
        {
            get { return this; }
        }

        public override void RefreshView()
        {
            // FirstOrDefault gives null when no hole is selected, and the null-conditional gives
            // null when there is no data owner.
            BaseHole hole = DataOwner?.Entities().OfType<BaseHole>().FirstOrDefault(h => h.Selected);
            // With no selection the chart keeps its hole. The exception is when that hole is no
            // longer among the owner's entities: hole is then null and the chart is cleared. With
            // no data owner the chart is left as it is.
            if (hole != null || (_Chart.Loading != null && DataOwner != null && !DataOwner.Entities().Contains(_Chart.Loading)))
                _Chart.Loading = hole;
            _Chart.Invalidate();
        }

        public override void Notification(NotificationMessage anObject)
        {
            NotifyMouseOverHole over = anObject as NotifyMouseOverHole;
            // Mouse-over messages are ignored while the form is hidden or disposed. Messages
            // without a hole fall through to the selection check.
            if (over != null && over._Hole != null && !IsDisposed && Visible)
            {
                _Chart.Loading = over._Hole;
                return;
            }
            if (anObject is NotificationSelectionChanged && !IsDisposed)
                RefreshView();
        }
    }
}
