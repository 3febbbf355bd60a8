// The "General" page of the program settings: start-up, snapping, display and alert preferences.
using System.Collections.Generic;
using System.Windows.Forms;
using Adapa.WinForms;

namespace Galmevo.ShotPlus.Forms
{
    // One check box per general preference (General/... in the user's preferences); SaveSettings writes them.
    public class ucGeneralOptions : UserControl, IModuleAppSettingsPage
    {
        /// <summary>
        /// Keyed by the preference name without the General/ prefix. SaveSettings expects the keys
        /// MouseWheelZoom and Full3DRotate to be present.
        /// </summary>
        private readonly Dictionary<string, CheckBox> _Options = new Dictionary<string, CheckBox>();

        public ucGeneralOptions()
        {
            var layout = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true, Padding = new Padding(8) };
            Controls.Add(layout);
            // Each default is used only while the preference has never been stored.
            Add(layout, "ShowProgramStartup", "Show the start-up window", true);
            Add(layout, "ShowNewBlastAssistant", "Show the new blast assistant", true);
            Add(layout, "SnapObjects", "Snap to objects", true);
            Add(layout, "SnapSelectedOnly", "Snap to selected objects only", true);
            Add(layout, "BlackBackground", "Black background", false);
            Add(layout, "ShowHints", "Show hints", true);
            Add(layout, "ShowAlerts", "Show alerts", true);
            Add(layout, "MouseWheelZoom", "Reverse the mouse wheel zoom", false);
            Add(layout, "Full3DRotate", "Full 3D rotation", true);
            Add(layout, "UseSound", "Sound effects", true);
        }

        /// <summary>
        /// Reads the stored value into a new check box. A repeated name replaces the earlier entry
        /// in the dictionary, but both boxes stay on the page.
        /// </summary>
        private void Add(FlowLayoutPanel layout, string name, string caption, bool defaultValue)
        {
            var box = new CheckBox { Name = "chk" + name, Text = caption, AutoSize = true, Checked = AppUtils.UserData.asBool("General/" + name, defaultValue) };
            _Options[name] = box;
            layout.Controls.Add(box);
        }

        public void SaveSettings()
        {
            // Every box is written back, whether or not it was changed.
            foreach (KeyValuePair<string, CheckBox> option in _Options)
            {
                AppUtils.UserData.SetValue("General/" + option.Key, option.Value.Checked);
            }
            // These two are also copied into AppUtils properties; the other preferences are only
            // written to the user data.
            AppUtils.ReverseMouseWheelZoom = _Options["MouseWheelZoom"].Checked;
            AppUtils.Full3DRotate = _Options["Full3DRotate"].Checked;
        }
    }
}
