/*
 * Customises a report built by frmSelectReportDlg.Build and previews it. Each preview saves the
 * table, title and notes as preferences, replaces the title, adds the notes as header lines and
 * can attach a copy of the plan bitmap. The dialog stays open after each preview, so the settings
 * can be changed and previewed again.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Galmevo.SPCommon.Forms
{
    // Print > Report editor: composes a report from one of the project's tables, a title, notes and the picture of the plan, and previews it.
    public class frmReportEditorDlg : SPDialogBase
    {
        private readonly SPBlast _Project;
        private readonly ComboBox _Report;
        private readonly TextBox _Title;
        private readonly TextBox _Notes;
        private readonly CheckBox _Picture;

        public frmReportEditorDlg(SPBlast project)
            : base("Report editor")
        {
            _Project = project;
            // The choices are in the same order as Build's report indexes, because the selected
            // index is passed straight to it.
            _Report = AddChoice("Table", new object[] { "Hole table", "Loading", "Firing times", "Quantities" }, PrefInteger("ReportEditor/Table", 0));
            _Title = AddTextBox("Title", PrefString("ReportEditor/Title", project.FileHeader.Title));
            _Notes = AddField("Notes", new TextBox { Multiline = true, Width = 300, Height = 90, ScrollBars = ScrollBars.Vertical, Text = PrefString("ReportEditor/Notes", "") });
            // The picture option can be ticked only when the bitmap file exists at the moment the
            // dialog opens.
            bool hasPicture = !string.IsNullOrEmpty(project.MainWindowBitmapFilename) && File.Exists(project.MainWindowBitmapFilename);
            _Picture = AddCheck("Include the picture of the plan", hasPicture);
            _Picture.Enabled = hasPicture;
            BtnOK.Text = "Preview";
            // DialogResult.None keeps the form open when Preview is clicked, so only Close ends
            // the dialog.
            BtnOK.DialogResult = DialogResult.None;
            BtnOK.Click += (s, e) => Preview();
            BtnCancel.Text = "Close";
        }

        private void Preview()
        {
            SavePref("ReportEditor/Table", _Report.SelectedIndex);
            SavePref("ReportEditor/Title", _Title.Text);
            SavePref("ReportEditor/Notes", _Notes.Text);
            // Math.Max turns an index of -1 (no selection) into 0, the hole table.
            SPTextReport report = frmSelectReportDlg.Build(_Project, Math.Max(0, _Report.SelectedIndex));
            if (_Title.Text.Length > 0)
                report.Title = _Title.Text;
            // Each line of the notes becomes its own header line, blank lines included.
            foreach (string line in _Notes.Lines)
                report.Header.Add(line);
            Image picture = null;
            try
            {
                if (_Picture.Checked)
                {
                    // The loaded image is copied into a new Bitmap and disposed at once, so the
                    // file is not held open. The copy is disposed in finally once ShowPreview
                    // returns.
                    using (Image file = Image.FromFile(_Project.MainWindowBitmapFilename))
                        picture = new Bitmap(file);
                }
                report.Picture = picture;
                report.ShowPreview(this);
            }
            finally
            {
                picture?.Dispose();
            }
        }

        public static void Execute(IWin32Window owner, SPBlast project)
        {
            if (project == null)
                return;
            using (frmReportEditorDlg dlg = new frmReportEditorDlg(project))
                dlg.ShowDialog(owner);
        }
    }
}
