using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Adapa.WinForms
{
    // The base of every message that NotificationMgr hands to its observers.
    public class NotificationMessage
    {
    }

    public interface INotifyObserver
    {
        void Notification(NotificationMessage anObject);
    }

    // The settings were changed.
    public class NotifyPreferencesUpdated : NotificationMessage
    {
    }

    // A message for the user that the main window shows as a pop-up.
    public class NotificationInformDave : NotificationMessage
    {
        public NotificationInformDave(string informMessage)
        {
            InformMessage = informMessage;
        }

        public string InformMessage { get; }
    }

    // Hands notifications to the registered observers: Send at once, Post later on the UI thread.
    public static class NotificationMgr
    {
        private static readonly List<INotifyObserver> _Observers = new List<INotifyObserver>();
        private static ISynchronizeInvoke _Synchronizer;

        public static void Initialize(ISynchronizeInvoke synchronizer)
        {
            _Synchronizer = synchronizer;
        }

        // Ends the delivery of notifications: every observer is dropped and nothing more is posted to the UI thread.
        public static void ShutDown()
        {
            lock (_Observers)
            {
                _Observers.Clear();
            }
            _Synchronizer = null;
        }

        public static void RegisterObserver(INotifyObserver observer)
        {
            lock (_Observers)
            {
                if (observer != null && !_Observers.Contains(observer))
                {
                    _Observers.Add(observer);
                }
            }
        }

        public static void UnRegisterObserver(INotifyObserver observer)
        {
            lock (_Observers)
            {
                _Observers.Remove(observer);
            }
        }

        public static void SendNotification(NotificationMessage message)
        {
            INotifyObserver[] observers;
            lock (_Observers)
            {
                observers = _Observers.ToArray();
            }
            foreach (INotifyObserver observer in observers)
            {
                observer.Notification(message);
            }
        }

        public static void PostNotification(NotificationMessage message)
        {
            var control = _Synchronizer as System.Windows.Forms.Control;
            if (_Synchronizer != null && (control == null || control.IsHandleCreated && !control.IsDisposed))
            {
                _Synchronizer.BeginInvoke(new Action<NotificationMessage>(SendNotification), new object[] { message });
            }
            else
            {
                SendNotification(message);
            }
        }
    }
}
