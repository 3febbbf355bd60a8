// The project's file: its name, whether it is read-only, its thumbnail, and the crash recovery copy kept while it is open.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Adapa.WinForms;

namespace Galmevo.SPCommon
{
	public class FileSavedByAMoreRecentVersionException : Exception
	{
		public FileSavedByAMoreRecentVersionException(string versionThatSavedFile)
			: base(string.Format("The file was saved by a more recent version of the program ({0}).", versionThatSavedFile))
		{
			VersionThatSavedFile = versionThatSavedFile;
		}

		public string VersionThatSavedFile { get; }
	}

	public class DataFileMgr
	{
		/// <summary>
		/// Chosen on the first write and reused after that, so later writes overwrite the same
		/// copy; ClearRecoveryFile deletes it and resets this to null.
		/// </summary>
		private string _RecoveryFile;

		public DataFileMgr() => Filename = "";

		public string Filename { get; set; }

		public bool KeepRecovery { get; set; } = true;

		public bool ReadOnly { get; private set; }

		public Bitmap Thumbnail { get; set; }

		public static string RecoveryFolder => AppUtils.GetAppDataSubfolder("Recovery");

		/// <summary>
		/// False when Filename names no existing file, including the empty default.
		/// </summary>
		public void CheckReadOnly() => ReadOnly = File.Exists(Filename) && (File.GetAttributes(Filename) & FileAttributes.ReadOnly) != 0;

		public void WriteRecoveryFile(Action<string> write)
		{
			if (!KeepRecovery)
				return;
			if (_RecoveryFile == null)
			{
				string name = string.IsNullOrEmpty(Filename) ? "Untitled" : Path.GetFileNameWithoutExtension(Filename);
				// Built from the file name, or Untitled, plus an underscore and the first eight
				// hex digits of a new GUID, so two managers for one project never share a recovery
				// file.
				_RecoveryFile = Path.Combine(RecoveryFolder, name + "_" + Guid.NewGuid().ToString("N").Substring(0, 8) + SPBaseBlast.FILE_EXTENSION);
			}
			try
			{
				// Failures are logged and swallowed, so a failed recovery write never interrupts
				// the caller.
				write(_RecoveryFile);
			}
			catch (Exception ex)
			{
				AppUtils.LogError("Recovery file not written: " + ex.Message);
			}
		}

		public void ClearRecoveryFile()
		{
			if (_RecoveryFile != null)
			{
				RemoveRecoveryFile(_RecoveryFile);
				_RecoveryFile = null;
			}
		}

		public void CloseFile()
		{
			ClearRecoveryFile();
			Thumbnail = null;
		}

		/// <summary>
		/// Lists every recovery file in the folder, newest first, whichever session left it.
		/// </summary>
		public static List<string> CheckForRecovery() => Directory.GetFiles(RecoveryFolder, "*" + SPBaseBlast.FILE_EXTENSION).OrderByDescending(File.GetLastWriteTime).ToList();

		public static void RemoveRecoveryFile(string fileName)
		{
			try
			{
				// Only IOException is caught; other failures reach the caller.
				if (File.Exists(fileName))
					File.Delete(fileName);
			}
			catch (IOException ex)
			{
				AppUtils.LogError("Recovery file not removed: " + ex.Message);
			}
		}
	}
}
