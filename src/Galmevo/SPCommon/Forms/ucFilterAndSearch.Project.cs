using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Forms
{
    public partial class ucFilterAndSearch
    {
        private ToolManager _ToolManager;

        /// <summary>Works on a project with its tools; null, null when no project is open.</summary>
        public void Initialise(SPBlast project, ToolManager toolManager)
        {
            _ToolManager = toolManager;
            AttachProject(project);
            Enabled = project != null;
        }
    }
}
