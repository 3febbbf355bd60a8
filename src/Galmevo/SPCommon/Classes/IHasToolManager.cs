// What gives access to the plan view's tools (the main window).
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Classes
{
	public interface IHasToolManager
	{
		ToolManager GetToolManager();
	}
}
