// The project templates: files in the user's Templates folder that new projects start from.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Adapa.WinForms;

namespace Galmevo.SPCommon
{
	public static class SPTemplateMgr
	{
		public const string FILE_EXT = ".spf";

		public static string TemplatesFolder => AppUtils.GetAppDataSubfolder("Templates");

		public static List<string> Templates() => Directory.GetFiles(TemplatesFolder, "*" + FILE_EXT).OrderBy(Path.GetFileNameWithoutExtension).ToList();

		public static void Delete(string templateFile)
		{
			if (File.Exists(templateFile))
				File.Delete(templateFile);
		}
	}
}
