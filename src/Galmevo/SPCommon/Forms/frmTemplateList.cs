/*
 * Manages the template files of one extension in a folder. The list shows the file names without
 * extension, sorted, and is rebuilt from disk after every add, rename or delete. Adding saves the
 * open project as a new template under a name the user types, renaming moves the file, and
 * deleting removes it after a confirmation. The dialog has only a close button and returns
 * nothing.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Adapa.WinForms;

namespace Galmevo.SPCommon.Forms
{
    // Edit > Templates: the project templates kept in the user's Templates folder; the current project can be added as one, and templates renamed or deleted.
    public class frmTemplateList : SPDialogBase
    {
        private readonly ListBox _List;
        private readonly string _Folder;
        private readonly string _Extension;
        private readonly SPBlast _Project;

        public frmTemplateList(string folder, string extension, SPBlast project)
            : base("Templates")
        {
            _Folder = folder;
            // A leading dot is dropped so that PathOf and Fill put exactly one dot before the
            // extension, whether the caller passes ".ext" or "ext".
            _Extension = extension.TrimStart('.');
            _Project = project;
            MakeCloseOnly();
            _List = AddRow(new ListBox { Width = 360, Height = 220 });
            FlowLayoutPanel buttons = AddRow(new FlowLayoutPanel { AutoSize = true });
            // The add button is disabled when no project is open, so AddCurrent always has a
            // project.
            Button add = new Button { Text = "Add current project...", AutoSize = true, Enabled = project != null };
            add.Click += (s, e) => AddCurrent();
            Button rename = new Button { Text = "Rename...", AutoSize = true };
            rename.Click += (s, e) => RenameSelected();
            Button delete = new Button { Text = "Delete", AutoSize = true };
            delete.Click += (s, e) => DeleteSelected();
            buttons.Controls.AddRange(new Control[] { add, rename, delete });
            Fill();
        }

        private void Fill()
        {
            _List.Items.Clear();
            // A missing folder gives an empty list. The folder is only created when the first
            // template is saved.
            if (Directory.Exists(_Folder))
                _List.Items.AddRange(Directory.GetFiles(_Folder, "*." + _Extension).Select(Path.GetFileNameWithoutExtension).OrderBy(n => n).Cast<object>().ToArray());
        }

        private string PathOf(string name)
        {
            // For example the name "Bench" with extension "ext" gives Bench.ext inside the folder.
            return Path.Combine(_Folder, name + "." + _Extension);
        }

        /// <summary>
        /// Asks for a name in a small modal form and returns it trimmed. It returns null when the
        /// user cancels, leaves the box blank, or types a character not allowed in file names.
        /// </summary>
        private static string AskName(IWin32Window owner, string caption, string value)
        {
            using (Form ask = new Form { Text = caption, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, ClientSize = new System.Drawing.Size(300, 70), MinimizeBox = false, MaximizeBox = false })
            {
                TextBox box = new TextBox { Text = value, Left = 8, Top = 8, Width = 284 };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 136, Top = 38 };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 216, Top = 38 };
                ask.Controls.AddRange(new Control[] { box, ok, cancel });
                ask.AcceptButton = ok;
                ask.CancelButton = cancel;
                string name = ask.ShowDialog(owner) == DialogResult.OK ? box.Text.Trim() : null;
                return string.IsNullOrEmpty(name) || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 ? null : name;
            }
        }

        private void AddCurrent()
        {
            // The project title is offered as the starting name.
            string name = AskName(this, "Template name", _Project.FileHeader.Title);
            if (name == null)
                return;
            Directory.CreateDirectory(_Folder);
            _Project.SaveTemplate(PathOf(name));
            Fill();
        }

        private void RenameSelected()
        {
            string old = _List.SelectedItem as string;
            if (old == null)
                return;
            string name = AskName(this, "Rename template", old);
            // Nothing happens when the name is unchanged or another template already has it, so a
            // rename never replaces a file.
            if (name == null || name == old || File.Exists(PathOf(name)))
                return;
            File.Move(PathOf(old), PathOf(name));
            Fill();
        }

        private void DeleteSelected()
        {
            string name = _List.SelectedItem as string;
            // Without a selection, or without a Yes answer, nothing is deleted.
            if (name == null || MessageBox.Show(this, "Delete the template " + name + "?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            File.Delete(PathOf(name));
            Fill();
        }

        public static void Execute(IWin32Window owner, string extension, SPBlast project)
        {
            // The folder is the Templates subfolder returned by AppUtils.GetAppDataSubfolder.
            using (frmTemplateList dlg = new frmTemplateList(AppUtils.GetAppDataSubfolder("Templates"), extension, project))
                dlg.ShowDialog(owner);
        }
    }
}
