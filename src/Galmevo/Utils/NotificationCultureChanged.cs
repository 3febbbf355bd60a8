// The message that the user interface's language changed.
using Adapa.WinForms;

namespace Galmevo.Utils
{
	public class NotificationCultureChanged : NotificationMessage
	{
	}
}
