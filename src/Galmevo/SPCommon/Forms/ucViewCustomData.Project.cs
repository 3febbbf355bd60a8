/*
 * Wires the table to the selection: double-clicking a row selects the hole whose ID is in that
 * row's first cell. It then refreshes the project's views and the edit view.
 */
using System.Windows.Forms;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Forms
{
    public partial class ucViewCustomData
    {
        private ToolManager _ToolManager;

        public void Initialise(SPBlast project, ToolManager toolManager)
        {
            _ToolManager = toolManager;
            // Removing the handler before adding it keeps one handler however often Initialise
            // runs, so each double-click is handled once.
            _Grid.CellDoubleClick -= Grid_CellDoubleClick;
            _Grid.CellDoubleClick += Grid_CellDoubleClick;
            AttachProject(project);
        }

        private void Grid_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks arrive with row index -1 and are ignored. So are IDs that match no
            // hole.
            if (e.RowIndex < 0 || _Project == null)
                return;
            string id = System.Convert.ToString(_Grid.Rows[e.RowIndex].Cells[0].Value);
            BaseHole hole = _Project.FindHoleByID(id);
            if (hole == null)
                return;
            _Project.SelectRange(new BaseEntity[] { hole }, true, true);
            _Project.RefreshViews();
            // Either the tool manager or its edit view may be absent; the immediate refresh is
            // then skipped.
            _ToolManager?.EditView?.RefreshViewImmediate();
        }
    }
}
