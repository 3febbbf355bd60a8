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
    public class frmSingleHoleView : Form, IBlastView, INotifyObserver
    {
        private readonly LoadingChart _Chart;
        private IEntityOwner _DataOwner;

        public frmSingleHoleView()
        {
            Text = "Hole loading";
            ShowInTaskbar = false;
            Size = new Size(300, 460);
            StartPosition = FormStartPosition.CenterParent;
            _Chart = new LoadingChart { Dock = DockStyle.Fill, ShowDiameter = true, ShowWater = true };
            Controls.Add(_Chart);
            NotificationMgr.RegisterObserver(this);
        }

        public frmSingleHoleView DataViewer
        {
            get { return this; }
        }

        public IEntityOwner DataOwner
        {
            get { return _DataOwner; }
            set
            {
                _DataOwner = value;
                RefreshView();
            }
        }

        public void AttachProject(SPBaseBlast project)
        {
            DataOwner = project;
        }

        public void RefreshView()
        {
            BaseHole hole = _DataOwner?.Entities().OfType<BaseHole>().FirstOrDefault(h => h.Selected);
            if (hole != null || (_Chart.Loading != null && _DataOwner != null && !_DataOwner.Entities().Contains(_Chart.Loading)))
                _Chart.Loading = hole;
            _Chart.Invalidate();
        }

        public void Notification(NotificationMessage anObject)
        {
            NotifyMouseOverHole over = anObject as NotifyMouseOverHole;
            if (over != null && over._Hole != null && !IsDisposed && Visible)
            {
                _Chart.Loading = over._Hole;
                return;
            }
            if (anObject is NotificationSelectionChanged && !IsDisposed)
                RefreshView();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
                return;
            }
            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                NotificationMgr.UnRegisterObserver(this);
            base.Dispose(disposing);
        }
    }
}
