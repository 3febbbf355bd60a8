using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Adapa.WinForms
{
    /// <summary>
    /// The base of every message that NotificationMgr hands to its observers.
    /// </summary>
    public class NotificationMessage
    {
    }

    public interface INotifyObserver
    {
        void Notification(NotificationMessage anObject);
    }

    /// <summary>
    /// The settings were changed.
    /// </summary>
    public class NotifyPreferencesUpdated : NotificationMessage
    {
    }

    /// <summary>
    /// A message for the user that the main window shows as a pop-up.
    /// </summary>
    public class NotificationInformDave : NotificationMessage
    {
        public NotificationInformDave(string informMessage)
        {
            InformMessage = informMessage;
        }

        public string InformMessage { get; }
    }

    /// <summary>
    /// Hands notifications to the registered observers: Send at once, Post later on the UI thread.
    /// </summary>
    public static class NotificationMgr
    {
        private static readonly List<INotifyObserver> _Observers = new List<INotifyObserver>();
        private static ISynchronizeInvoke _Synchronizer;

        public static void Initialize(ISynchronizeInvoke synchronizer)
        {
            _Synchronizer = synchronizer;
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
