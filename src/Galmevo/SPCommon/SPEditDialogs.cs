// Plain editing dialogs of the project model: a property grid for entities and settings, a text box for bulk coordinates.
using System.Drawing;
using System.Windows.Forms;

namespace Galmevo.SPCommon
{
	/// <summary>
	/// Modal dialogs share the frame built by NewDialog and dispose it when they return.
	/// </summary>
	public static class SPEditDialogs
	{
		/// <summary>
		/// Several objects are shown together in one PropertyGrid. It returns true only on OK, but
		/// PropertyGrid writes each edit straight into the objects, so Cancel does not undo them.
		/// </summary>
		public static bool EditObject(IWin32Window owner, string title, params object[] items)
		{
			using (var form = NewDialog(title))
			{
				var grid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObjects = items };
				form.Controls.Add(grid);
				// Bringing the filled control to the front makes it dock last, filling the space
				// left above the bottom button panel instead of lying under it.
				grid.BringToFront();
				return form.ShowDialog(owner) == DialogResult.OK;
			}
		}

		/// <summary>
		/// Returns null on Cancel, so callers can tell a cancel from text that was cleared.
		/// </summary>
		public static string EditText(IWin32Window owner, string title, string text)
		{
			using (var form = NewDialog(title))
			{
				// Monospace font and no wrapping keep columns of coordinates aligned.
				var box = new TextBox { Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = false, Text = text, Font = new Font(FontFamily.GenericMonospace, 9f) };
				form.Controls.Add(box);
				box.BringToFront();
				return form.ShowDialog(owner) == DialogResult.OK ? box.Text : null;
			}
		}

		/// <summary>
		/// Returns the chosen index, or -1 for an empty list or Cancel. The first item is
		/// preselected, so OK without clicking returns 0.
		/// </summary>
		public static int Choose(IWin32Window owner, string title, System.Collections.Generic.IList<string> items)
		{
			if (items.Count == 0)
				return -1;
			using (var form = NewDialog(title))
			{
				var list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
				foreach (string item in items)
					list.Items.Add(item);
				list.SelectedIndex = 0;
				// Setting DialogResult on a modal form closes it, so a double-click acts as OK.
				list.DoubleClick += (s, e) => form.DialogResult = DialogResult.OK;
				form.Controls.Add(list);
				list.BringToFront();
				return form.ShowDialog(owner) == DialogResult.OK ? list.SelectedIndex : -1;
			}
		}

		/// <summary>
		/// Builds a form holding only the OK/Cancel panel; the caller adds its content and brings
		/// it to front. AcceptButton and CancelButton make Enter and Escape close the form with OK
		/// or Cancel.
		/// </summary>
		private static Form NewDialog(string title)
		{
			var form = new Form { Text = title, Size = new Size(480, 520), StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false };
			// With right-to-left flow, Cancel (added first) sits at the right edge and OK to its
			// left.
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
			var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
			var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			form.Controls.Add(buttons);
			form.AcceptButton = ok;
			form.CancelButton = cancel;
			return form;
		}
	}
}
