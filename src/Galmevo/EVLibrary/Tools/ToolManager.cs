// The interactive tools of the plan view: the tool manager that binds each tool to its toolbar button, and the base tools.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Adapa.WinForms;
using DevExpress.XtraBars;

namespace Galmevo.EVLibrary
{
	/// <summary>
	/// The surface that tools work through. It covers zooming and panning, converting pixels to
	/// world units, snapping and hit-testing, and ExtraObjects, the temporary entities a tool shows
	/// while it works. BaseTool.Reset empties ExtraObjects.
	/// </summary>
	public interface IEditView
	{
		void ZoomAll();

		void ZoomIn();

		void ZoomOut();

		bool PopTransformer();

		void PushTransformer();

		void Pan(int dxPixels, int dyPixels);

		void RefreshViewImmediate();

		void InvalidateView();

		double PixelsToWorld(double pixels);

		T3DVector ScreenToWorldVector(Point pixel);

		T3DVector SnapPoint(Point pixel);

		BaseEntity EntityAt(Point pixel, int tolerancePixels);

		List<BaseEntity> EntitiesIn(Rectangle pixels);

		List<BaseEntity> ExtraObjects { get; }

		Cursor ViewCursor { get; set; }
	}

	/// <summary>
	/// ToolManager.ClickButton treats a tool as one of three kinds. A one-shot tool runs OneShot
	/// and never becomes current. A view tool toggles on over the current tool. Any other tool
	/// replaces the current tool. Mouse and key events reach only the manager's ActiveTool, which
	/// is the view tool while one is on.
	/// </summary>
	public abstract class BaseTool
	{
		protected BaseTool(BarButtonItem button) => Button = button;

		public BarButtonItem Button { get; }

		public ToolManager Manager { get; internal set; }

		public virtual bool IsViewTool => false;

		public virtual bool IsOneShot => false;

		public virtual bool NeedsProject => true;

		protected IEditView View => Manager?.EditView;

		protected IEntityOwner Owner => Manager?.EntityOwner;

		public virtual void Activate() { }

		/// <summary>
		/// Leaving a tool always resets it, so its overlay entities do not stay in the view once
		/// another tool takes over.
		/// </summary>
		public virtual void Deactivate() => Reset();

		public virtual void Reset() => View?.ExtraObjects.Clear();

		public virtual bool FinishEdit() => true;

		public virtual void OneShot() { }

		public virtual void MouseDown(IEditView view, MouseEventArgs e) { }

		public virtual void MouseMove(IEditView view, MouseEventArgs e) { }

		public virtual void MouseUp(IEditView view, MouseEventArgs e) { }

		public virtual void MouseDoubleClick(IEditView view, MouseEventArgs e) { }

		public virtual void KeyDown(IEditView view, KeyEventArgs e)
		{
			// Escape drops the work in progress and redraws at once, so the cleared overlay
			// vanishes without waiting for the next paint.
			if (e.KeyCode == Keys.Escape)
			{
				Reset();
				view.RefreshViewImmediate();
			}
		}

		public virtual void PopulateMenu(BarManager manager, PopupMenu menu) { }

		public virtual void ViewportChanged(IEditView view) { }
	}

	public class ToolManager : INotifyObserver
	{
		private readonly List<BaseTool> _Tools = new List<BaseTool>();
		private BaseTool _CurrentTool;
		private BaseTool _CurrentViewTool;
		private IEntityOwner _EntityOwner;
		/// <summary>
		/// This is the master switch set by SetEnableAllTools. While it is false, every button is
		/// disabled and ClickButton ignores clicks, whatever the project state.
		/// </summary>
		private bool _Enabled = true;

		public BarManager _BarManager;

		public PopupMenu ContextMenu { get; set; }

		public IEditView EditView { get; set; }

		public IEnumerable<BaseTool> Tools => _Tools;

		public IEntityOwner EntityOwner
		{
			get { return _EntityOwner; }
			set
			{
				// Tools are reset before the owner changes, so none keeps overlays or partial
				// input from the previous project. SetStates then enables or disables the tools
				// that need a project.
				foreach (BaseTool t in _Tools)
					t.Reset();
				_EntityOwner = value;
				SetStates();
			}
		}

		public BaseTool DefaultTool { get; set; }

		public BaseTool CurrentTool
		{
			get { return _CurrentTool; }
			set
			{
				// Choosing the tool that is already current only re-syncs the buttons. The tool is
				// not deactivated and reactivated, so it keeps its work.
				if (_CurrentTool == value)
				{
					SetStates();
					return;
				}
				_CurrentTool?.Deactivate();
				// Setting null falls back to DefaultTool. The old tool is deactivated before the
				// new one is activated, and the context menu is rebuilt for the new tool.
				_CurrentTool = value ?? DefaultTool;
				_CurrentTool?.Activate();
				SetStates();
				RepopulateMenu();
			}
		}

		public BaseTool CurrentViewTool
		{
			get { return _CurrentViewTool; }
			set
			{
				_CurrentViewTool?.Deactivate();
				_CurrentViewTool = value;
				_CurrentViewTool?.Activate();
				SetStates();
			}
		}

		public BaseTool ActiveTool => _CurrentViewTool ?? _CurrentTool;

		public void AddTool(BaseTool tool)
		{
			tool.Manager = this;
			_Tools.Add(tool);
			if (tool.Button != null)
				tool.Button.ItemClick += ClickButton;
		}

		public BaseTool ToolFromButton(BarItem button) => _Tools.FirstOrDefault(t => t.Button == button);

		public BaseTool ToolFromType(Type type) => _Tools.FirstOrDefault(t => type != null && type.IsInstanceOfType(t));

		public void ClickButton(object sender, ItemClickEventArgs e)
		{
			BaseTool tool = ToolFromButton(e.Item);
			// A rejected click still calls SetStates, so the clicked button returns to the state
			// the tools call for.
			if (tool == null || !_Enabled || (tool.NeedsProject && _EntityOwner == null))
			{
				SetStates();
				return;
			}
			if (tool.IsOneShot)
			{
				tool.OneShot();
				SetStates();
			}
			else if (tool.IsViewTool)
				CurrentViewTool = CurrentViewTool == tool ? null : tool;
			else
			{
				// Switching to an ordinary tool first turns off any view tool, which would
				// otherwise keep taking the events.
				CurrentViewTool = null;
				CurrentTool = tool;
			}
		}

		public void SetEnableAllTools(bool enabled)
		{
			_Enabled = enabled;
			SetStates();
		}

		public void SetStates()
		{
			foreach (BaseTool t in _Tools.Where(t => t.Button != null))
			{
				// With the manager enabled and a project open, every button is enabled. With no
				// project, only tools whose NeedsProject is false stay enabled. One-shot buttons
				// are never shown held down.
				t.Button.Enabled = _Enabled && (!t.NeedsProject || _EntityOwner != null);
				if (!t.IsOneShot)
					t.Button.Down = t == _CurrentTool || t == _CurrentViewTool;
			}
		}

		public void RepopulateMenu()
		{
			if (ContextMenu == null)
				return;
			ContextMenu.ClearLinks();
			_CurrentTool?.PopulateMenu(_BarManager ?? ContextMenu.Manager, ContextMenu);
		}

		/// <summary>
		/// All stops at the first tool whose FinishEdit returns false, so later tools are not
		/// asked.
		/// </summary>
		public bool FinishAllEdits() => _Tools.All(t => t.FinishEdit());

		public void ClearProject()
		{
			// The owner is cleared first, which resets every tool. Then the view tool is turned
			// off and the default tool put back.
			EntityOwner = null;
			CurrentViewTool = null;
			CurrentTool = DefaultTool;
		}

		public void Notification(NotificationMessage anObject)
		{
			if (anObject is NotifyPreferencesUpdated)
			{
				foreach (BaseTool t in _Tools)
					t.Reset();
			}
			else if (anObject is SPCommon.NotificationSelectionChanged)
				RepopulateMenu();
		}

		public void ViewportChanged(EVOpenGLControl view) => ActiveTool?.ViewportChanged(view);

		public void MouseDown(IEditView view, MouseEventArgs e)
		{
			// A right click opens the context menu instead of reaching a tool. If a view tool is
			// on, the view tool gets the click instead.
			if (e.Button == MouseButtons.Right && _CurrentViewTool == null && ContextMenu != null)
			{
				RepopulateMenu();
				ContextMenu.ShowPopup(Control.MousePosition);
				return;
			}
			ActiveTool?.MouseDown(view, e);
		}

		public void MouseMove(IEditView view, MouseEventArgs e) => ActiveTool?.MouseMove(view, e);

		public void MouseUp(IEditView view, MouseEventArgs e) => ActiveTool?.MouseUp(view, e);

		public void MouseDoubleClick(IEditView view, MouseEventArgs e) => ActiveTool?.MouseDoubleClick(view, e);

		public void KeyDown(IEditView view, KeyEventArgs e) => ActiveTool?.KeyDown(view, e);
	}
}
