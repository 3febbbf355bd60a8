// Stand-in for the 3D renderer: the part of the plan control that hands the mouse and keys to the current tool.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Adapa.WinForms;
using Galmevo.CommonDesign;
using Galmevo.SPCommon;

namespace Galmevo.EVLibrary
{
	public partial class EVOpenGLControl : IEditView
	{
		public ToolManager ToolManager { get; set; }

		// The world point a tool takes at a pixel: the nearest grid node with grid snapping, else the nearest point of a shown entity (not a preview) within 6 pixels with object snapping.
		public T3DVector SnapPoint(Point pixel)
		{
			T3DVector p = ScreenToWorldVector(pixel);
			if (SnapToGrid)
			{
				double[] xs = new[] { ScreenToWorld(0, 0), ScreenToWorld(ClientSize.Width, 0), ScreenToWorld(0, ClientSize.Height), ScreenToWorld(ClientSize.Width, ClientSize.Height) }.Select(c => c[0]).ToArray();
				double step = GridObject.Spacing(xs.Max() - xs.Min());
				return new T3DVector(Math.Round(p.X / step) * step, Math.Round(p.Y / step) * step, 0.0);
			}
			if (!AppUtils.UserData.NavigatePath("").asBool("General/SnapObjects", true))
				return p;
			T3DVector best = null;
			double bestDistance = 6.0;
			foreach (T3DVector q in ViewObjects.Except(ExtraObjects).SelectMany(e => e.GetPoints()).Where(q => q != null))
			{
				PointF s = WorldToScreen(q.X, q.Y);
				double d = Math.Sqrt((s.X - pixel.X) * (s.X - pixel.X) + (s.Y - pixel.Y) * (s.Y - pixel.Y));
				if (d < bestDistance)
				{
					bestDistance = d;
					best = q;
				}
			}
			return best?.Clone() ?? p;
		}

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
}
