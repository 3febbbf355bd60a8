// The project that is open: what dialogs and tools read the current project's settings and resources from.
using Galmevo.SPCommon;

namespace Galmevo.CommonDesign
{
	public static class BlastContext
	{
		public static SPBaseBlast Context { get; set; }
	}
}
