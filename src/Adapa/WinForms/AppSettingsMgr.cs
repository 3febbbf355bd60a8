/*
 * Collects the modules that offer settings pages and shows their pages in one modal dialog, with a
 * page list on the left and the selected page on the right. Each module lists its pages by name.
 * Pages with a DataContainer edit data of the open project and are shown apart from the program's
 * own settings. A page is created only when first selected and is kept for the rest of the dialog,
 * so edits survive switching pages. SaveSettings runs only after OK, and only on pages that were
 * created. The web service connector is registered from the start; it keeps its values in the user
 * preference store and the internet settings through InternetConnection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Adapa.WinForms
{
    // A settings page that a module shows in the settings dialog; the page is a Control.
    public interface IModuleAppSettingsPage
    {
        /// <summary>
        /// Called only after the user presses OK, and only on pages opened in that dialog; a page
        /// never selected is neither created nor saved.
        /// </summary>
        void SaveSettings();
    }

    public struct ModuleAppSettingsItem
    {
        /// <summary>
        /// Shown in the page list and passed back to CreateSettingsPage. A name listed twice shows
        /// twice, but both entries open the page of the module listed last.
        /// </summary>
        public string PageName;
        /// <summary>
        /// Only whether it is null is read here: null marks a program settings page, anything else
        /// a page for project data.
        /// </summary>
        public object DataContainer;
    }

    // A module with settings pages.
    public interface IModuleAppSettings
    {
        IModuleAppSettingsPage CreateSettingsPage(string name);
        ModuleAppSettingsItem[] GetSettingPageNames();
    }

    // Keeps the registered modules and shows their pages in one settings dialog.
    public static class AppSettingsMgr
    {
        /// <summary>
        /// Starts with the web service connector, so its page is in the dialog without a call to
        /// RegisterModule.
        /// </summary>
        private static readonly List<IModuleAppSettings> _Modules = new List<IModuleAppSettings> { WebServiceConnector.Instance };

        /// <summary>
        /// A module already in the list, by Equals, is ignored; pages are listed in registration
        /// order.
        /// </summary>
        public static void RegisterModule(IModuleAppSettings module)
        {
            if (!_Modules.Contains(module))
            {
                _Modules.Add(module);
            }
        }

        // Drops the modules whose pages edit data of the open project (pages with a DataContainer).
        public static void DeRegisterDataModules()
        {
            // A module with even one data page is removed as a whole, its program pages with it.
            _Modules.RemoveAll(m => m.GetSettingPageNames().Any(p => p.DataContainer != null));
        }

        // Shows the program's settings pages.
        public static DialogResult EditSettings(string caption, bool isDefaultSettings = false, string startPage = null)
        {
            return EditPages(caption, startPage, false);
        }

        // Shows the pages that edit data of the open project.
        public static DialogResult EditDataCaption(string caption)
        {
            return EditPages(caption, null, true);
        }

        private static DialogResult EditPages(string caption, string startPage, bool dataPages)
        {
            using (var form = new Form())
            {
                form.Text = caption;
                form.ClientSize = new Size(640, 420);
                form.StartPosition = FormStartPosition.CenterParent;
                var list = new ListBox { Dock = DockStyle.Left, Width = 160 };
                var host = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
                var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
                buttons.Controls.Add(cancel);
                buttons.Controls.Add(ok);
                // The Fill host is added first because WinForms docks the last added control
                // first. The button bar then spans the bottom, the list takes the left of what
                // remains and the host fills the rest.
                form.Controls.Add(host);
                form.Controls.Add(list);
                form.Controls.Add(buttons);
                // Enter presses OK and Escape presses Cancel, and each button's DialogResult
                // closes the dialog with that result.
                form.AcceptButton = ok;
                form.CancelButton = cancel;

                // Maps each page name to its module and its page; the page stays null until first
                // selected.
                var pages = new Dictionary<string, Tuple<IModuleAppSettings, IModuleAppSettingsPage>>();
                foreach (IModuleAppSettings module in _Modules)
                {
                    // Takes only program pages or only data pages, depending on dataPages.
                    foreach (ModuleAppSettingsItem item in module.GetSettingPageNames().Where(p => (p.DataContainer != null) == dataPages))
                    {
                        pages[item.PageName] = Tuple.Create<IModuleAppSettings, IModuleAppSettingsPage>(module, null);
                        list.Items.Add(item.PageName);
                    }
                }
                list.SelectedIndexChanged += (s, e) =>
                {
                    string name = (string)list.SelectedItem;
                    var entry = pages[name];
                    // The page is made on first selection and stored back, so returning to it
                    // shows the same instance with its edits.
                    if (entry.Item2 == null)
                    {
                        entry = Tuple.Create(entry.Item1, entry.Item1.CreateSettingsPage(name));
                        pages[name] = entry;
                    }
                    // Clear only detaches the previous page without disposing it, which keeps its
                    // state. If CreateSettingsPage returns null or something that is not a
                    // Control, the host stays empty and the next selection asks the module again.
                    host.Controls.Clear();
                    if (entry.Item2 is Control page)
                    {
                        page.Dock = DockStyle.Fill;
                        host.Controls.Add(page);
                    }
                };
                // A start page that is not listed gives -1, which Math.Max turns into the first
                // page.
                int start = startPage == null ? -1 : list.Items.IndexOf(startPage);
                // With no pages, the list stays unselected and the dialog opens empty.
                if (list.Items.Count > 0)
                {
                    list.SelectedIndex = Math.Max(0, start);
                }

                DialogResult result = form.ShowDialog(AppUtils.MainForm);
                if (result == DialogResult.OK)
                {
                    // Pages that were never opened are skipped, and their stored values stay as
                    // they were.
                    foreach (var entry in pages.Values.Where(p => p.Item2 != null))
                    {
                        entry.Item2.SaveSettings();
                    }
                }
                return result;
            }
        }
    }

    // The server of the program's web services and the internet settings, with their settings page.
    public class WebServiceConnector : IModuleAppSettings
    {
        /// <summary>
        /// The single page name of this module, used in the list and matched in CreateSettingsPage.
        /// </summary>
        public const string OPTION_PAGE = "WebServiceConnector";

        private static readonly WebServiceConnector _Instance = new WebServiceConnector();

        public static WebServiceConnector Instance { get { return _Instance; } }

        /// <summary>
        /// The WebServiceConnector node of the user store, looked up on each access so it follows a
        /// store that ReadPreferences replaced.
        /// </summary>
        private PreferenceStore Prefs { get { return AppUtils.UserData.NavigatePath("WebServiceConnector"); } }

        public string ServerAddress
        {
            get
            {
                // The DesktopServer application setting is the default, and it is returned until
                // the user store is read. After that, a stored Server value overrides it. The
                // setter needs the user store to have been read.
                string server = Galmevo.ShotPlus.Properties.Settings.Default.DesktopServer;
                return AppUtils.UserData == null ? server : Prefs.asString("Server", server);
            }
            set { Prefs.SetValue("Server", value); }
        }

        public bool UseHttps
        {
            // False before the user store is read and while nothing is stored.
            get { return AppUtils.UserData != null && Prefs.asBool("UseHttps", false); }
            set { Prefs.SetValue("UseHttps", value); }
        }

        public IModuleAppSettingsPage CreateSettingsPage(string name)
        {
            return name == OPTION_PAGE ? new WebServiceConnectorPage() : null;
        }

        /// <summary>
        /// One program page without a DataContainer, so DeRegisterDataModules never removes this
        /// module.
        /// </summary>
        public ModuleAppSettingsItem[] GetSettingPageNames()
        {
            return new[] { new ModuleAppSettingsItem { PageName = OPTION_PAGE } };
        }

        private class WebServiceConnectorPage : UserControl, IModuleAppSettingsPage
        {
            private readonly TextBox _Server = new TextBox();
            private readonly CheckBox _UseHttps = new CheckBox { Text = "Use HTTPS" };
            private readonly CheckBox _UseInternet = new CheckBox { Text = "Use the internet" };
            private readonly ComboBox _ProxyType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            private readonly ComboBox _ProxyLogin = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            private readonly TextBox _ProxyHost = new TextBox();
            /// <summary>
            /// Ports range from 0 to 65535; a stored port outside that range makes setting Value in
            /// the constructor throw.
            /// </summary>
            private readonly NumericUpDown _ProxyPort = new NumericUpDown { Maximum = 65535 };
            private readonly TextBox _ProxyUser = new TextBox();
            private readonly TextBox _ProxyPassword = new TextBox { UseSystemPasswordChar = true };

            public WebServiceConnectorPage()
            {
                var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
                layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120));
                layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
                AddRow(layout, "Server", _Server);
                AddRow(layout, "", _UseHttps);
                AddRow(layout, "", _UseInternet);
                AddRow(layout, "Proxy", _ProxyType);
                AddRow(layout, "Proxy host", _ProxyHost);
                AddRow(layout, "Proxy port", _ProxyPort);
                AddRow(layout, "Proxy login", _ProxyLogin);
                AddRow(layout, "User", _ProxyUser);
                AddRow(layout, "Password", _ProxyPassword);
                Controls.Add(layout);

                // The combo items are enum names, so the selection is set from ToString and
                // SaveSettings turns it back with Enum.Parse.
                _ProxyType.Items.AddRange(Enum.GetNames(typeof(ProxyCredentialType)));
                _ProxyLogin.Items.AddRange(Enum.GetNames(typeof(ProxyCredentialType2)));
                ProxyCredentials credentials = InternetConnection.Instance.ProxyCredentials;
                // The page starts with the values now in effect, read from the connector and from
                // InternetConnection.
                _Server.Text = Instance.ServerAddress;
                _UseHttps.Checked = Instance.UseHttps;
                _UseInternet.Checked = InternetConnection.Instance.UseInternet;
                _ProxyType.SelectedItem = credentials.ProxyAccessType.ToString();
                _ProxyLogin.SelectedItem = credentials.ProxyAccessType2.ToString();
                _ProxyHost.Text = credentials.ProxyHost;
                _ProxyPort.Value = credentials.ProxyPort;
                _ProxyUser.Text = credentials.ProxyUser;
                _ProxyPassword.Text = credentials.ProxyPassword;
            }

            /// <summary>
            /// The table fills its two columns left to right, so each call adds one row of caption
            /// and control. An empty caption keeps a check box in the control column.
            /// </summary>
            private static void AddRow(TableLayoutPanel layout, string caption, Control control)
            {
                control.Dock = DockStyle.Fill;
                layout.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
                layout.Controls.Add(control);
            }

            public void SaveSettings()
            {
                // Server and proxy host are trimmed; user and password are stored as typed. The
                // proxy settings are written as one new ProxyCredentials.
                Instance.ServerAddress = _Server.Text.Trim();
                Instance.UseHttps = _UseHttps.Checked;
                InternetConnection.Instance.UseInternet = _UseInternet.Checked;
                InternetConnection.Instance.ProxyCredentials = new ProxyCredentials
                {
                    ProxyAccessType = (ProxyCredentialType)Enum.Parse(typeof(ProxyCredentialType), (string)_ProxyType.SelectedItem),
                    ProxyAccessType2 = (ProxyCredentialType2)Enum.Parse(typeof(ProxyCredentialType2), (string)_ProxyLogin.SelectedItem),
                    ProxyHost = _ProxyHost.Text.Trim(),
                    ProxyPort = (int)_ProxyPort.Value,
                    ProxyUser = _ProxyUser.Text,
                    ProxyPassword = _ProxyPassword.Text
                };
            }
        }
    }
}
