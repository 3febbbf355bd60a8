// The descriptive header of a project file.
using System;

namespace Galmevo.Utils
{
	public class FileHeader
	{
		/// <summary>
		/// The defaults are the current OS user as author and the version of the assembly
		/// containing FileHeader. Created and Modified start at the same local time.
		/// </summary>
		public FileHeader()
		{
			Title = "";
			Author = Environment.UserName;
			Description = "";
			ApplicationVersion = typeof(FileHeader).Assembly.GetName().Version.ToString();
			Created = DateTime.Now;
			Modified = Created;
		}

		public string Title { get; set; }

		public string Author { get; set; }

		public string Description { get; set; }

		public string ApplicationVersion { get; set; }

		public DateTime Created { get; set; }

		public DateTime Modified { get; set; }

		/// <summary>
		/// Copies all six values, timestamps included, so the target takes the source's dates
		/// rather than keeping its own. A null source throws.
		/// </summary>
		public void AssignData(FileHeader source)
		{
			Title = source.Title;
			Author = source.Author;
			Description = source.Description;
			ApplicationVersion = source.ApplicationVersion;
			Created = source.Created;
			Modified = source.Modified;
		}
	}
}
