/*
 * Registers with NotificationMgr on construction and unregisters on disposal, so Notification
 * reaches the form for its whole life. Setting DataOwner calls RefreshView, and Project reads the
 * same owner. Subclasses override Notification and RefreshView.
 */
using System.Windows.Forms;
using Adapa.WinForms;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Forms
{
    // The frame of every floating view window: it hears the notifications while it lives, and closing by the user hides it, so the main window can show it again.
    public class SPViewForm : Form, INotifyObserver
    {
        private IEntityOwner _DataOwner;

        public SPViewForm(string caption)
        {
            Text = caption;
            ShowInTaskbar = false;
            NotificationMgr.RegisterObserver(this);
        }

        public virtual void Notification(NotificationMessage anObject)
        {
        }

        public virtual IEntityOwner DataOwner
        {
            get { return _DataOwner; }
            set
            {
                _DataOwner = value;
                // Every assignment redraws through the override, even when the value is null or
                // unchanged, so a RefreshView override must cope with a null owner.
                RefreshView();
            }
        }

        public SPBaseBlast Project
        {
            get { return DataOwner as SPBaseBlast; }
        }

        public void AttachProject(SPBaseBlast project)
        {
            DataOwner = project;
        }

        public virtual void RefreshView()
        {
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // Cancelling keeps the form and its observer registration, so it can be shown
                // again. Other close reasons fall through and really close it.
                e.Cancel = true;
                Hide();
                return;
            }
            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            // This pairs with the registration in the constructor, so a disposed form gets no
            // further notifications.
            if (disposing)
                NotificationMgr.UnRegisterObserver(this);
            base.Dispose(disposing);
        }
    }
}
