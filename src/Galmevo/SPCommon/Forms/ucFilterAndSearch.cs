/*
 * Posts find, filter and invert requests to the notification manager and shows how many of the
 * project's holes are selected. Find sends the request type picked in the list with the
 * whole-number value from the value box. Selection-changed and owner-refreshed notifications make
 * RefreshView recount. The panel registers as an observer when constructed and unregisters on
 * disposal. It saves and restores the request and value as a layout string.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Adapa.WinForms;
using Galmevo.CommonDesign;

namespace Galmevo.SPCommon.Forms
{
    // The Filter and Search panel: asks the main window to find holes of a kind (posting a find request), shows only the selected holes or inverts the selection, and shows the count found.
    public partial class ucFilterAndSearch : UserControl, IBlastView, INotifyObserver
    {
        private readonly ComboBox _Request;
        private readonly NumericUpDown _Argument;
        private readonly CheckBox _FilterSelected;
        private readonly Label _Count;
        /// <summary>
        /// Project whose holes are counted; when it is null, the count is left empty.
        /// </summary>
        private SPBaseBlast _Project;

        public ucFilterAndSearch()
        {
            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            _Request = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
            // The list offers every request type except those whose names end in FindRequest. The
            // first remaining type is picked if there is one.
            _Request.Items.AddRange(Enum.GetValues(typeof(NotificationFindHolesRequestType)).Cast<object>().Where(t => !t.ToString().EndsWith("FindRequest")).ToArray());
            if (_Request.Items.Count > 0)
                _Request.SelectedIndex = 0;
            _Argument = new NumericUpDown { Minimum = 0, Maximum = 10000, Width = 80 };
            Button find = new Button { Text = "Find", AutoSize = true };
            find.Click += (s, e) => Find();
            _FilterSelected = new CheckBox { Text = "Show the selected holes only", AutoSize = true };
            // Each tick or untick posts the new state at once, so the filter follows the box with
            // no separate apply step.
            _FilterSelected.CheckedChanged += (s, e) => NotificationMgr.PostNotification(new NotificationFilterSelected(_FilterSelected.Checked));
            Button invert = new Button { Text = "Invert selection", AutoSize = true };
            invert.Click += (s, e) => NotificationMgr.PostNotification(new NotificationInvertSelected());
            _Count = new Label { AutoSize = true };

            table.Controls.Add(new Label { Text = "Find", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            table.Controls.Add(_Request, 1, 0);
            table.Controls.Add(new Label { Text = "Value", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            table.Controls.Add(_Argument, 1, 1);
            table.Controls.Add(find, 1, 2);
            table.Controls.Add(_FilterSelected, 0, 3);
            table.SetColumnSpan(_FilterSelected, 2);
            table.Controls.Add(invert, 1, 4);
            table.Controls.Add(_Count, 0, 5);
            table.SetColumnSpan(_Count, 2);
            Controls.Add(table);
            Size = new Size(240, 200);
            NotificationMgr.RegisterObserver(this);
        }

        public NotificationFindHolesRequestType Request
        {
            // With nothing selected, the enum's default value is returned instead of the cast
            // throwing.
            get { return _Request.SelectedItem is NotificationFindHolesRequestType ? (NotificationFindHolesRequestType)_Request.SelectedItem : default(NotificationFindHolesRequestType); }
            set { _Request.SelectedItem = value; }
        }

        public void Find()
        {
            // The value box has no decimal places, so the int cast keeps its whole value, 0 to
            // 10000.
            NotificationMgr.PostNotification(new NotificationFindHolesRequest(Request, (int)_Argument.Value));
        }

        public void AttachProject(SPBaseBlast project)
        {
            _Project = project;
            RefreshView();
        }

        public void RefreshView()
        {
            if (_Project == null)
            {
                _Count.Text = "";
                return;
            }
            // Makes two passes over the entities: all holes, then the selected ones. The result
            // reads, for example, "3 of 40 holes selected".
            int holes = _Project.Entities().OfType<BaseHole>().Count();
            int selected = _Project.Entities().OfType<BaseHole>().Count(h => h.Selected);
            _Count.Text = string.Format(CultureInfo.CurrentCulture, "{0} of {1} holes selected", selected, holes);
        }

        public void Notification(NotificationMessage anObject)
        {
            // Only selection changes and owner refreshes trigger a recount, and a disposed panel
            // ignores them.
            if ((anObject is NotificationSelectionChanged || anObject is NotifyOwnerRefreshed) && !IsDisposed)
                RefreshView();
        }

        public string GetLayoutString()
        {
            // The format is the request name, a semicolon and the value; for example, value 25
            // ends the string in ";25". Invariant culture keeps the number readable under any
            // locale.
            return string.Format(CultureInfo.InvariantCulture, "{0};{1}", Request, (int)_Argument.Value);
        }

        public void SetLayoutString(string layout)
        {
            if (string.IsNullOrEmpty(layout))
                return;
            string[] parts = layout.Split(';');
            NotificationFindHolesRequestType request;
            // Each part is applied only if it parses, so a damaged string leaves the current
            // settings in place. The value is clamped to 0–10000; for example, 25000 becomes
            // 10000.
            if (parts.Length > 0 && Enum.TryParse(parts[0], out request))
                Request = request;
            int argument;
            if (parts.Length > 1 && int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out argument))
                _Argument.Value = Math.Max(_Argument.Minimum, Math.Min(_Argument.Maximum, argument));
        }

        protected override void Dispose(bool disposing)
        {
            // Matches the registration in the constructor, so the manager stops delivering to a
            // disposed panel.
            if (disposing)
                NotificationMgr.UnRegisterObserver(this);
            base.Dispose(disposing);
        }
    }
}
