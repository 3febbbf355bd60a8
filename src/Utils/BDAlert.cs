/*
 * Holds one alert: its type, title, message, an optional subject object and the local time it was
 * created, which both constructors stamp.
 */
using System;

namespace Galmevo.Utils
{
	public class BDAlert
	{
		public DateTime TimeStamp { get; set; }
		public BDAlertType AlertType { get; set; }
		public string Title { get; set; }
		public string Message { get; set; }
		public object Subject { get; set; }

		public BDAlert()
		{
			TimeStamp = DateTime.Now;
		}

		public BDAlert( BDAlertType alertType, string title, string message, object subject = null )
		{
			AlertType = alertType;
			Title = title;
			Message = message;
			Subject = subject;
			TimeStamp = DateTime.Now;
		}
		
		public override string ToString()
		{
			// Uses the short date and time pattern of the current culture and leaves out the
			// title.
			return TimeStamp.ToString("g") + ": " +Message;
		}
	}
}
