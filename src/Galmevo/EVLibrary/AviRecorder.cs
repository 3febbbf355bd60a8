// The recorder of the plan view's frames (for fly-through videos): one per program, made at start.
using System.IO;
using Adapa.WinForms;

namespace Galmevo.EVLibrary
{
	public class AviRecorder
	{
		private AviRecorder(bool recording)
		{
			Recording = recording;
			FramesFolder = AppUtils.GetAppDataSubfolder("Recordings");
		}

		public static AviRecorder Instance { get; private set; }

		public bool Recording { get; set; }

		public string FramesFolder { get; }

		public static void Initialize(bool recording)
		{
			if (Instance == null)
				Instance = new AviRecorder(recording);
			else
				Instance.Recording = recording;
			Directory.CreateDirectory(Instance.FramesFolder);
		}
	}
}
