// Stand-in for the 3D renderer: the part of the plan control that hands the mouse and keys to the current tool.
using System.Windows.Forms;
using Adapa.WinForms;
using Galmevo.CommonDesign;
using Galmevo.SPCommon;

namespace Galmevo.EVLibrary;

public partial class EVOpenGLControl : IEditView
{
	public ToolManager ToolManager { get; set; }

	partial void ToolMouseDownCore(MouseEventArgs e)
	{
		ToolManager?.MouseDown(this, e);
	}

	private BaseHole _HoleUnderMouse;

	partial void ToolMouseMoveCore(MouseEventArgs e)
	{
		ToolManager?.MouseMove(this, e);
		if (ToolManager == null)
			return;
		BaseHole hole = EntityAt(e.Location, 6) as BaseHole;
		NotificationMgr.PostNotification(new NotifyMouseRealCoords(MouseWorldX, MouseWorldY, hole != null ? hole.Coords.Z : 0.0));
		if (hole != _HoleUnderMouse)
		{
			_HoleUnderMouse = hole;
			NotificationMgr.PostNotification(new NotifyMouseOverHole(hole));
		}
	}

	partial void ToolMouseUpCore(MouseEventArgs e)
	{
		ToolManager?.MouseUp(this, e);
	}

	partial void ToolMouseDoubleClickCore(MouseEventArgs e)
	{
		ToolManager?.MouseDoubleClick(this, e);
	}

	partial void ToolKeyDownCore(KeyEventArgs e)
	{
		ToolManager?.KeyDown(this, e);
	}
}
