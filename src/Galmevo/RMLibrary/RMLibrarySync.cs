// Keeping the user's product library up to date from the machine's shared library folder, and the product selector's preference names.
using System;
using System.IO;
using Adapa.WinForms;

namespace Galmevo.RMLibrary
{
	public class ResourceSynchronise
	{
		/// <summary>
		/// Copies each .xml file under the machine's Resources folder, subfolders included, to the
		/// same relative path under the user's folder. A file is copied when the user has no copy
		/// or the machine's copy was written later in UTC. Returns the number copied, or 0 when the
		/// machine folder is absent.
		/// </summary>
		public int PerformSynchronise()
		{
			string shared = Path.Combine(AppUtils.MachineAppDataFolder(), "Resources");
			string user = Path.Combine(AppUtils.AppDataFolder(), "Resources");
			if (!Directory.Exists(shared))
				return 0;
			int count = 0;
			foreach (string source in Directory.GetFiles(shared, "*.xml", SearchOption.AllDirectories))
			{
				// The shared root is cut off to give the relative part. For example,
				// shared\Region\products.xml becomes user\Region\products.xml.
				string target = Path.Combine(user, source.Substring(shared.Length).TrimStart(Path.DirectorySeparatorChar));
				try
				{
					if (!File.Exists(target) || File.GetLastWriteTimeUtc(source) > File.GetLastWriteTimeUtc(target))
					{
						Directory.CreateDirectory(Path.GetDirectoryName(target));
						File.Copy(source, target, true);
						count++;
					}
				}
				catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
				{
					// A file that fails to copy is logged, skipped and not counted, and the
					// remaining files are still processed.
					AppUtils.LogError("Resource library not synchronised: " + ex.Message);
				}
			}
			AppUtils.LogInfo("Resource libraries synchronised: " + count);
			return count;
		}
	}

	public static class RMSelectorMgr
	{
		public const string PREF_INHOLEWASTE = "InholeWaste";
		public const string PREF_MAXPRIMERSTANDOFF = "MaxPrimerStandoff";
		public const string PREF_SURFACEMINTAIL = "SurfaceMinTail";
		public const string PREF_SURFACEWASTE = "SurfaceWaste";
		public const string PREF_USEPILLOWDECKS = "UsePillowDecks";
	}
}
