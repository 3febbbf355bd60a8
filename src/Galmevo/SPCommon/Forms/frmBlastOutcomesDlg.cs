/*
 * Records what a blast produced, in a flat XML file per blast named by the blast's GUID under the
 * BlastOutcomes app-data folder. Read turns that file into a key-to-text dictionary, or an empty
 * one when there is no file yet. The constructor fills the controls from that dictionary, and
 * Execute writes all eight keys back after OK.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Adapa.WinForms;

namespace Galmevo.SPCommon.Forms
{
    // Edit > Blast outcomes: what the blast gave (when fired, fragmentation, flyrock, vibration and airblast measured, muckpile, comments), kept per blast (by its ID) in the user's BlastOutcomes folder.
    public class frmBlastOutcomesDlg : SPDialogBase
    {
        /// <summary>
        /// The empty first entry means "not rated" and is what unknown or missing values show.
        /// </summary>
        private static readonly string[] Ratings = { "", "Good", "Fair", "Poor" };

        private readonly DateTimePicker _Fired;
        private readonly ComboBox _Fragmentation;
        private readonly TextBox _MeanSize;
        private readonly TextBox _Flyrock;
        private readonly TextBox _Vibration;
        private readonly TextBox _Airblast;
        private readonly ComboBox _Muckpile;
        private readonly TextBox _Comments;

        public frmBlastOutcomesDlg(Dictionary<string, string> outcomes)
            : base("Blast outcomes")
        {
            // Missing keys read as empty text.
            Func<string, string> get = key => outcomes.TryGetValue(key, out string v) ? v : "";
            DateTime fired;
            _Fired = AddField("Fired", new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm", Width = 200, ShowCheckBox = true });
            // The Fired box is ticked only when the stored text parses as a date. Otherwise the
            // picker keeps its own default value, unticked.
            _Fired.Checked = DateTime.TryParse(get("Fired"), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out fired);
            if (_Fired.Checked)
                _Fired.Value = fired;
            // Unknown rating text gives IndexOf −1, which Math.Max turns into 0, the empty choice.
            _Fragmentation = AddChoice("Fragmentation", Ratings, Math.Max(0, Array.IndexOf(Ratings, get("Fragmentation"))));
            _MeanSize = AddTextBox("Mean fragment size (cm)", get("MeanSize"));
            _Flyrock = AddTextBox("Furthest flyrock (m)", get("Flyrock"));
            _Vibration = AddTextBox("Vibration measured (mm/s)", get("Vibration"));
            _Airblast = AddTextBox("Airblast measured (dB)", get("Airblast"));
            _Muckpile = AddChoice("Muckpile", Ratings, Math.Max(0, Array.IndexOf(Ratings, get("Muckpile"))));
            _Comments = AddField("Comments", new TextBox { Multiline = true, Width = 300, Height = 80, ScrollBars = ScrollBars.Vertical, Text = get("Comments") });
        }

        /// <summary>
        /// One file per blast, named by its GUID in "D" form.
        /// </summary>
        private static string FileOf(SPBaseBlast project)
        {
            return Path.Combine(AppUtils.GetAppDataSubfolder("BlastOutcomes"), project.BlastHeader.Guid.ToString("D") + ".xml");
        }

        public static Dictionary<string, string> Read(SPBaseBlast project)
        {
            string file = FileOf(project);
            if (!File.Exists(file))
                return new Dictionary<string, string>();
            // Each child element's local name becomes a key and its text the value. Names must be
            // unique, since ToDictionary throws on a repeated key.
            return XElement.Load(file).Elements().ToDictionary(e => e.Name.LocalName, e => e.Value);
        }

        public static bool Execute(IWin32Window owner, SPBlast project)
        {
            if (project == null)
                return false;
            using (frmBlastOutcomesDlg dlg = new frmBlastOutcomesDlg(Read(project)))
            {
                if (!dlg.RunDialog(owner))
                    return false;
                Dictionary<string, string> outcomes = new Dictionary<string, string>
                {
                    { "Fired", dlg._Fired.Checked ? dlg._Fired.Value.ToString("s", System.Globalization.CultureInfo.InvariantCulture) : "" },
                    { "Fragmentation", (string)dlg._Fragmentation.SelectedItem },
                    { "MeanSize", dlg._MeanSize.Text },
                    { "Flyrock", dlg._Flyrock.Text },
                    { "Vibration", dlg._Vibration.Text },
                    { "Airblast", dlg._Airblast.Text },
                    { "Muckpile", (string)dlg._Muckpile.SelectedItem },
                    { "Comments", dlg._Comments.Text }
                };
                // The whole file is rewritten each time, with the blast GUID as an attribute.
                // Measurements are stored exactly as typed.
                new XElement("BlastOutcomes", new XAttribute("Blast", project.BlastHeader.Guid), outcomes.Select(o => new XElement(o.Key, o.Value))).Save(FileOf(project));
                return true;
            }
        }
    }
}
