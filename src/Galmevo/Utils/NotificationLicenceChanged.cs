// The message that tells the windows that the licence (product keys or BlastIQ licence) has changed.
using Adapa.WinForms;

namespace Galmevo.Utils
{
    public class NotificationLicenceChanged : NotificationMessage
    {
    }
}
