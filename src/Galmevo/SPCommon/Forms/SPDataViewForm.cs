/*
 * Shows a read-only grid of project data, with a strip of Refresh, Copy and Export buttons above
 * it. Each subclass supplies FillGrid, which RefreshView calls after emptying the grid; FillGrid
 * declares columns with SetColumns and adds rows with AddRow. ToText turns the grid into plain
 * text. Copy passes it a tab and Export passes it a comma. DataViewer and Viewer both return the
 * form itself.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Forms
{
    // The frame of the floating tables (quantities, dashboard, costs ...): a grid filled from the project, refreshed whenever the project refreshes its views, with copy and export. Closing by the user hides the window, so the main window can show it again.
    public abstract class SPDataViewForm : SPViewForm, IBlastView
    {
        protected SPDataViewForm(string caption)
            : base(caption)
        {
            StartPosition = FormStartPosition.Manual;
            Size = new Size(480, 400);
            // Puts the window 60 px in from the right edge of the primary screen's working area
            // and 120 px below its top, clamped at 0 so a narrow screen still shows its left edge.
            Location = new Point(Math.Max(0, Screen.PrimaryScreen.WorkingArea.Right - Width - 60), Screen.PrimaryScreen.WorkingArea.Top + 120);
            Grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect
            };
            TopStrip = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(2) };
            Button refresh = new Button { Text = "Refresh", AutoSize = true };
            refresh.Click += (s, e) => RefreshView();
            Button copy = new Button { Text = "Copy", AutoSize = true };
            copy.Click += (s, e) => Clipboard.SetText(ToText("\t"));
            Button export = new Button { Text = "Export...", AutoSize = true };
            export.Click += (s, e) => ExportCsv();
            TopStrip.Controls.AddRange(new Control[] { refresh, copy, export });
            // The Fill grid is added before the top strip so the strip takes its band first and
            // the grid fills what is left; in the other order the strip would cover the top of the
            // grid.
            Controls.Add(Grid);
            Controls.Add(TopStrip);
        }

        protected DataGridView Grid { get; }

        protected FlowLayoutPanel TopStrip { get; }

        public SPDataViewForm DataViewer
        {
            get { return this; }
        }

        public SPDataViewForm Viewer
        {
            get { return this; }
        }

        public override void RefreshView()
        {
            Grid.SuspendLayout();
            // Columns are cleared as well as rows, so every FillGrid must declare its columns
            // again; with no DataOwner the grid stays empty.
            Grid.Rows.Clear();
            Grid.Columns.Clear();
            if (DataOwner != null)
                FillGrid(DataOwner);
            Grid.ResumeLayout();
        }

        protected abstract void FillGrid(IEntityOwner owner);

        /// <summary>
        /// Each column's name is its caption with the spaces removed, so "Toe X" gets the name
        /// "ToeX", and the header shows the caption unchanged.
        /// </summary>
        protected void SetColumns(params string[] captions)
        {
            foreach (string caption in captions)
                Grid.Columns.Add(caption.Replace(" ", ""), caption);
        }

        /// <summary>
        /// Values fill the cells in column order, so SetColumns must already have run in the same
        /// FillGrid.
        /// </summary>
        protected void AddRow(params object[] values)
        {
            Grid.Rows.Add(values);
        }

        /// <summary>
        /// Writes one header line and then one line per row, in column order, using
        /// Convert.ToString so that a null cell becomes empty; columns "Hole" and "Z" with "," give
        /// "Hole,Z". Cells are written as they stand, without quoting.
        /// </summary>
        public string ToText(string separator)
        {
            StringBuilder sb = new StringBuilder();
            for (int c = 0; c < Grid.Columns.Count; c++)
                sb.Append(c == 0 ? "" : separator).Append(Grid.Columns[c].HeaderText);
            sb.AppendLine();
            foreach (DataGridViewRow row in Grid.Rows)
            {
                for (int c = 0; c < Grid.Columns.Count; c++)
                    sb.Append(c == 0 ? "" : separator).Append(Convert.ToString(row.Cells[c].Value));
                sb.AppendLine();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Writes the comma-separated text to the chosen file; if the user cancels, nothing is
        /// written.
        /// </summary>
        private void ExportCsv()
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = "CSV files (*.csv)|*.csv|All files (*.*)|*.*";
                dlg.DefaultExt = "csv";
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    File.WriteAllText(dlg.FileName, ToText(","));
            }
        }
    }
}
