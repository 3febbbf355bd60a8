/*
 * Binds the panel to a project and keeps the tool manager. The panel is disabled while no project
 * is given.
 */
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Forms
{
    public partial class ucFilterAndSearch
    {
        private ToolManager _ToolManager;

        public void Initialise(SPBlast project, ToolManager toolManager)
        {
            _ToolManager = toolManager;
            AttachProject(project);
            Enabled = project != null;
        }
    }
}
