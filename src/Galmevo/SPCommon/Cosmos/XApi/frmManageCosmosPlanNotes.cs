/*
 * Shows the plan's notes from the cloud project service and posts one new note typed by the user.
 * ExecuteAsync needs a linked plan and a successful sign-in before it reads the notes and runs the
 * dialog. It posts the trimmed text only after the dialog closes with OK and text that isn't
 * blank.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Cosmos.Products.Contracts;
using Galmevo.SPCommon.Forms;

namespace Galmevo.SPCommon.Cosmos.XApi
{
    // BlastIQ > Plan notes: the notes of the plan in the cloud, newest last, and a box to add one.
    public class frmManageCosmosPlanNotes : SPDialogBase
    {
        private readonly TextBox _New;

        public frmManageCosmosPlanNotes(CosmosSettings settings, SPProjectNote[] notes)
            : base("Plan notes")
        {
            AddText("Site: " + settings.SiteName + "    Plan: " + settings.PlanName);
            TextBox history = AddRow(new TextBox { Multiline = true, ReadOnly = true, Width = 460, Height = 200, ScrollBars = ScrollBars.Vertical });
            // Notes are separated by a blank line; a note without a user shows an empty author,
            // and times are converted to local time.
            history.Text = string.Join(Environment.NewLine + Environment.NewLine,
                notes.Select(n => (n.User?.AccountName ?? "") + ", " + n.CreatedTimestamp.ToLocalTime() + Environment.NewLine + n.Content));
            _New = AddField("New note", new TextBox { Multiline = true, Width = 380, Height = 70, ScrollBars = ScrollBars.Vertical });
            BtnOK.Text = "Add note";
            // With no accept button, Enter in the multiline box starts a new line instead of
            // adding the note.
            AcceptButton = null;
        }

        public static async Task<bool> ExecuteAsync(IWin32Window owner, SPBlast project)
        {
            CosmosSettings settings = project?.BlastHeader.CosmosSettings;
            if (settings == null || settings.PlanID == Guid.Empty || !await CloudPlans.SignInAsync(owner))
                return false;
            // A null answer is treated as no notes.
            SPProjectNote[] notes = await CosmosClientFactory.Instance.ProjectService.ReadNotesAsync(settings.PlanID) ?? new SPProjectNote[0];
            string text;
            using (frmManageCosmosPlanNotes dlg = new frmManageCosmosPlanNotes(settings, notes))
            {
                if (!dlg.RunDialog(owner) || string.IsNullOrWhiteSpace(dlg._New.Text))
                    return false;
                text = dlg._New.Text.Trim();
            }
            await CosmosClientFactory.Instance.ProjectService.PostNoteAsync(settings.PlanID, text);
            return true;
        }
    }
}
