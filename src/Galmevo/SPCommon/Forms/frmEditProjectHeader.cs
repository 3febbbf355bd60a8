/*
 * Collects project header text in a dialog and hands it back through ref parameters, leaving the
 * caller's values untouched on cancel. An empty author is prefilled with the Windows user name.
 * The template path can be typed or picked with Browse, and the OK handler refuses a non-empty
 * path to a file that does not exist. With hideTemplate the template row is removed and
 * templateFile comes back empty.
 */
using System.IO;
using System.Windows.Forms;

namespace Galmevo.SPCommon.Forms
{
    // Edits the title, description and author of a project and the mine, location, customer and comment of its blast; a new project may start from a template file.
    public class frmEditProjectHeader : SPDialogBase
    {
        private readonly TextBox _Title;
        private readonly TextBox _Description;
        private readonly TextBox _Author;
        private readonly TextBox _Mine;
        private readonly TextBox _Location;
        private readonly TextBox _Customer;
        private readonly TextBox _Comment;
        private readonly TextBox _Template;

        public frmEditProjectHeader(string title, string description, string author, string mine, string location, string customer, string comment, bool savingTemplate, bool hideTemplate)
            : base(savingTemplate ? "Save as template" : "Project details")
        {
            _Title = AddTextBox("Title", title);
            _Description = AddTextBox("Description", description);
            _Author = AddTextBox("Author", string.IsNullOrEmpty(author) ? System.Environment.UserName : author);
            _Mine = AddTextBox("Mine", mine);
            _Location = AddTextBox("Location", location);
            _Customer = AddTextBox("Customer", customer);
            // The comment box is multiline with a vertical scroll bar; a null comment becomes an
            // empty string.
            _Comment = AddField("Comment", new TextBox { Text = comment ?? "", Width = 240, Height = 60, Multiline = true, ScrollBars = ScrollBars.Vertical });
            _Template = AddTextBox("Start from template", "");
            Button browse = AddField("", new Button { Text = "Browse...", AutoSize = true });
            browse.Click += (s, e) => BrowseTemplate();
            if (hideTemplate)
            {
                // Removing the controls from their parent hides the row, but the fields remain, so
                // _Template.Text stays empty and Execute returns it as empty.
                _Template.Parent.Controls.Remove(_Template);
                browse.Parent.Controls.Remove(browse);
            }
            BtnOK.Click += (s, e) =>
            {
                if (_Template.Text.Length > 0 && !File.Exists(_Template.Text))
                {
                    MessageBox.Show(this, "The template file does not exist: " + _Template.Text, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Setting DialogResult back to None cancels the close that the OK click would
                    // cause, so the dialog stays open for the path to be corrected.
                    DialogResult = DialogResult.None;
                }
            };
        }

        private void BrowseTemplate()
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = "Templates (*.spf)|*.spf|All files (*.*)|*.*";
                // Opens in the templates folder with .spf files as the first filter.
                dlg.InitialDirectory = SPTemplateMgr.TemplatesFolder;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    _Template.Text = dlg.FileName;
            }
        }

        /// <summary>
        /// savingTemplate only changes the caption.
        /// </summary>
        public static bool Execute(IWin32Window owner, ref string title, ref string description, ref string author, ref string mine, ref string location, ref string customer, ref string comment, out string templateFile, bool savingTemplate = false, bool hideTemplate = false)
        {
            using (frmEditProjectHeader dlg = new frmEditProjectHeader(title, description, author, mine, location, customer, comment, savingTemplate, hideTemplate))
            {
                // Assigned before the dialog runs because an out parameter must be set on every
                // return, including cancel.
                templateFile = string.Empty;
                if (!dlg.RunDialog(owner))
                    return false;
                title = dlg._Title.Text;
                description = dlg._Description.Text;
                author = dlg._Author.Text;
                mine = dlg._Mine.Text;
                location = dlg._Location.Text;
                customer = dlg._Customer.Text;
                comment = dlg._Comment.Text;
                templateFile = dlg._Template.Text;
                return true;
            }
        }
    }
}
