using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Adapa.Utils.IO;
using Adapa.WinForms;
using DevExpress.XtraBars;
using Galmevo.Protection;
using Galmevo.ShotPlus;
using Galmevo.SPCommon.Cosmos;
using Galmevo.Utils;
using GalmevoProt;
using Xunit;

namespace ShotPlus.Tests
{
    [Collection("UI")]
    public class HelpTests
    {
        public HelpTests()
        {
            TestSession.StartProgram();
            CosmosLicenceMgr.DeleteLicenceFile(out bool deleted);
        }

        private static void Click(SPMainForm form, string item)
        {
            MainWindowTests.Field<BarItem>(form, item).PerformClick();
            Application.DoEvents();
        }

        /// <summary>
        /// Answers the sign-in dialog with a user, and a message box with OK; collects every text that a dialog shows.
        /// </summary>
        private static Func<Form, bool> SignInAnd(List<string> texts, params string[] buttons)
        {
            return f =>
            {
                texts.AddRange(DialogAnswerer.AllControls(f).OfType<Label>().Select(l => l.Text).Concat(new[] { DialogAnswerer.MessageText(f) ?? "" }));
                if (f.Text == "Sign in")
                {
                    DialogAnswerer.AllControls(f).OfType<TextBox>().ToList().ForEach(t => t.Text = "jo");
                    return DialogAnswerer.Click(f, "Sign in");
                }
                return buttons.Any(b => DialogAnswerer.Click(f, b));
            };
        }

        private static void WriteLicence()
        {
            var licence = new CosmosLicence();
            licence.LicenseDetails.IssuedTo = "Jo Blaster";
            licence.LicenseDetails.ExpiryDate = DateTime.UtcNow.Date.AddDays(100);
            licence.LicenseDetails.SiteLicenseExpiryDate = DateTime.UtcNow.Date.AddDays(200);
            Directory.CreateDirectory(Path.GetDirectoryName(CosmosLicenceMgr.LicenceFile));
            using (var stream = File.Create(CosmosLicenceMgr.LicenceFile))
            {
                new System.Xml.Serialization.XmlSerializer(typeof(CosmosLicence)).Serialize(stream, licence);
            }
        }

        [Fact]
        public void AboutShowsTheLicenceAndItsRenewalAndReleaseAreRefused()
        {
            WriteLicence();
            var texts = new List<string>();
            Func<Form, bool> others = SignInAnd(texts, "Yes", "OK");
            MainWindowTests.WithMainWindow((form, dialogs) =>
            {
                Click(form, "mnuHelpAbout");
                Assert.Contains("Jo Blaster", texts);
                Assert.Contains(dialogs.Messages, m => m.StartsWith("The licence could not be renewed"));
                Assert.Contains(Galmevo.ShotPlus.Properties.StrResources.stReleaseLicenceFailed, dialogs.Messages);
                Assert.True(File.Exists(CosmosLicenceMgr.LicenceFile));
                Assert.True(form.Visible);
            }, f =>
            {
                if (f.GetType().Name != "frmAbout")
                {
                    return others(f);
                }
                texts.AddRange(DialogAnswerer.AllControls(f).OfType<Label>().Select(l => l.Text));
                f.BeginInvoke((Action)(() =>
                {
                    DialogAnswerer.Click(f, "Renew");
                    DialogAnswerer.Click(f, "Delete licence");
                    var wait = new Timer { Interval = 200 };
                    wait.Tick += (s, e) =>
                    {
                        if (texts.Contains(Galmevo.ShotPlus.Properties.StrResources.stReleaseLicenceFailed))
                        {
                            wait.Dispose();
                            DialogAnswerer.Click(f, "OK");
                        }
                    };
                    wait.Start();
                }));
                return true;
            });
        }

        [Fact]
        public void FeaturesPostsItsUpdateMessageToTheMainWindowWhenADesktopKeyIsActivated()
        {
            var config = new BDConfiguration();
            File.WriteAllText(Path.Combine(AdapaWinUtils.AppDataFolder(config.CONFIG_CACHE_FOLDER, false), BDConfiguration.CONFIG_CACHE_FILE), PrefValidator.Confige(
                "<Configuration><Production><Keys><Product><ID>BLTDSK</ID><Name>Desktop</Name><Description lang='en'>Desktop</Description><InternalOnly>false</InternalOnly></Product></Keys></Production></Configuration>"));
            var key = new BDProductInstallKey { ProductKey = new ProductKey("BLTDSK-04000-056GC") };
            key.ProductID = key.ProductKey.ProductID;
            Assert.Equal(0, key.SaveFile());
            var received = new List<int>();
            try
            {
                MainWindowTests.WithMainWindow((form, dialogs) =>
                {
                    form.WindowTarget = new RecordingTarget(form.WindowTarget, received);
                    Click(form, "mnuHelpFetures");
                    Assert.Contains(SPMainForm.WMUSER_UPDATECONFIG, received);
                    Assert.Contains(dialogs.Messages, m => Properties.Strings(Enumerable.Range(1, 15).Select(n => "stProductKeyMgrResult" + n).ToArray()).Contains(m));
                    Assert.NotEqual(BDProductInstallKeyStatus.Activated, new BDProductInstallKey("BLTDSK").GetStatus());
                }, f =>
                {
                    if (f.GetType().Name != "frmProductKeyMgr")
                    {
                        return false;
                    }
                    f.BeginInvoke((Action)(() =>
                    {
                        f.GetType().GetMethod("ActivateOrReleaseLicense_Click", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(f, new object[] { 0 });
                        f.Close();
                    }));
                    return true;
                });
            }
            finally
            {
                File.Delete(Path.Combine(TestSession.ProtectionFolder, "BLTDSK.dat"));
            }
        }

        private sealed class RecordingTarget : IWindowTarget
        {
            private readonly IWindowTarget _Target;
            private readonly List<int> _Received;

            public RecordingTarget(IWindowTarget target, List<int> received)
            {
                _Target = target;
                _Received = received;
            }

            public void OnHandleChange(IntPtr newHandle)
            {
                _Target.OnHandleChange(newHandle);
            }

            public void OnMessage(ref Message m)
            {
                _Received.Add(m.Msg);
                _Target.OnMessage(ref m);
            }
        }

        [Fact]
        public void ActivationFindsNoKeyAndTheBlastIqLicenceRequestIsRefused()
        {
            var texts = new List<string>();
            MainWindowTests.WithMainWindow((form, dialogs) =>
            {
                Click(form, "mnuHelpActivation");
                Assert.Contains(texts, t => t.StartsWith("No activated product key was found for this program (SP6PRM, SP6STD)"));
                Assert.Contains(dialogs.Messages, m => m.StartsWith("The licence request was refused"));
                Click(form, "mnuHelpRequestBlastiqLicence");
                Assert.Equal(2, dialogs.Messages.Count(m => m.StartsWith("The licence request was refused")));
                Assert.False(File.Exists(CosmosLicenceMgr.LicenceFile));
            }, SignInAnd(texts, "Request BlastIQ licence..."));
        }

        [Fact]
        public void AnotherInstancesForceCloseAsksToSaveAndClosesTheWindow()
        {
            MainWindowTests.WithMainWindow((form, dialogs) =>
            {
                Click(form, "mnuFileNew");
                MainWindowTests.Field<Galmevo.SPCommon.SPBlast>(form, "_Project").IsDirty = true;
                SPMainForm.PostMessage(form.Handle, SPMainForm.WMAPP_FORCECLOSE, IntPtr.Zero, IntPtr.Zero);
                for (int i = 0; i < 60 && !form.IsDisposed; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                }
                Assert.Contains(Galmevo.ShotPlus.Properties.StrResources.stForceConfirm, dialogs.Messages);
                Assert.True(form.IsDisposed);
            }, f => DialogAnswerer.Click(f, "No"));
        }

        [Fact]
        public void TheHourlyCheckWithoutAValidLicenceOffersToSaveAndClosesTheProgram()
        {
            var texts = new List<string>();
            MainWindowTests.WithMainWindow((form, dialogs) =>
            {
                Click(form, "mnuFileNew");
                MainWindowTests.Field<Galmevo.SPCommon.SPBlast>(form, "_Project").IsDirty = true;
                CosmosLicenceMgr.UsingLegacyProductKey = true;
                try
                {
                    form.GetType().GetField("_LastLicenceRevocationCheck", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(form, DateTime.Now.AddHours(-2));
                    MainWindowTests.Field<Timer>(form, "timerLicenceRevocation").Interval = 100;
                    for (int i = 0; i < 100 && !form.IsDisposed; i++)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(50);
                    }
                }
                finally
                {
                    CosmosLicenceMgr.UsingLegacyProductKey = false;
                }
                Assert.Contains(texts, t => t.StartsWith(Galmevo.ShotPlus.Properties.StrResources.stActivationRevoked.Split('{')[0]));
                Assert.Contains(Galmevo.ShotPlus.Properties.StrResources.stWishToSave, dialogs.Messages);
                Assert.True(form.IsDisposed);
            }, SignInAnd(texts, "Close", "No"));
        }

        [Fact]
        public void CheckForUpdatesRunsTheUpdaterWithTheProxyOfTheSettings()
        {
            string updater = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Updater.exe");
            string arguments = Path.Combine(Path.GetTempPath(), "updater-" + Guid.NewGuid().ToString("N"));
            InternetConnection.Instance.ProxyCredentials = new ProxyCredentials { ProxyAccessType = ProxyCredentialType.Custom, ProxyHost = "proxy.local", ProxyPort = 3128, ProxyAccessType2 = ProxyCredentialType2.Custom, ProxyUser = "jo", ProxyPassword = "pw" };
            try
            {
                MainWindowTests.WithMainWindow((form, dialogs) =>
                {
                    Click(form, "mnuHelpCheckForUpdates");
                    Assert.Contains(dialogs.Messages, m => m.StartsWith("No updater is installed"));

                    File.WriteAllText(updater, "#!/bin/sh\necho \"$@\" > '" + arguments + "'\n");
                    System.Diagnostics.Process.Start("chmod", "+x " + updater).WaitForExit();
                    Click(form, "mnuHelpCheckForUpdates");
                    Assert.Equal("-proxy proxy.local:3128 -proxyuser jo -proxypassword pw", File.ReadAllText(arguments).Trim());
                    Assert.DoesNotContain("-proxypassword", File.ReadAllText(AppUtils.LogFileName));
                });
            }
            finally
            {
                File.Delete(updater);
                File.Delete(arguments);
                InternetConnection.Instance.ProxyCredentials = new ProxyCredentials();
            }
        }

        [Fact]
        public void TheLogItemsSwitchDebugLoggingAndOpenTheLogs()
        {
            MainWindowTests.WithMainWindow((form, dialogs) =>
            {
                File.Delete(TestSession.OpenedList);
                Click(form, "mnuHelpLogfileDebug");
                AppUtils.LogDebug("First debug line");
                Click(form, "mnuHelpLogfileDebug");
                AppUtils.LogDebug("Second debug line");
                string log = File.ReadAllText(AppUtils.LogFileName);
                Assert.Contains("DEBUG First debug line", log);
                Assert.DoesNotContain("Second debug line", log);

                foreach (string item in new[] { "mnuHelpLogfileOpen", "mnuHelpLogfileFind", "mnuHelpSessionLog" })
                {
                    Click(form, item);
                }
                for (int i = 0; i < 50 && (!File.Exists(TestSession.OpenedList) || File.ReadAllLines(TestSession.OpenedList).Length < 3); i++)
                {
                    System.Threading.Thread.Sleep(100);
                }
                string[] opened = File.ReadAllLines(TestSession.OpenedList);
                Assert.Equal(new[] { AppUtils.LogFileName, AppUtils.AppDataFolder(), AppUtils.SessionLogFileName }.OrderBy(p => p), opened.OrderBy(p => p));
            });
        }

        [Fact]
        public void TheDiagnosticItemsShowTheirDialogs()
        {
            var shown = new List<string>();
            MainWindowTests.WithMainWindow((form, dialogs) =>
            {
                Click(form, "mnuFileNew");
                shown.Clear();
                foreach (string item in new[] { "mnuHelpSelectVisualStyle", "mnuHelpCheckTranslation", "mnuHelpRestoreLayout", "mnuHelpFindMissingObjects", "mnuHelpOpenGLConsole" })
                {
                    Click(form, item);
                }
                Assert.Equal(new[] { "frmSelectStyle", "frmTranslationCheck" }, shown);
                Assert.Contains(Application.OpenForms.Cast<Form>(), f => f.Visible && f.Text == "OpenGL console");
                Assert.Equal("Test exception", Assert.Throws<Exception>(() => Click(form, "mnuHelpTestException")).Message);
            }, f =>
            {
                shown.Add(f.GetType().Name);
                return DialogAnswerer.Click(f, "Close") || DialogAnswerer.Click(f, "Cancel");
            });
        }

        [Fact]
        public void ConsentLeftClearAtTheFirstStartStaysOffAtTheNext()
        {
            AppUtils.UserData.SetInteger("CEIP/en/Crc", 0);
            int asked = 0;
            for (int start = 0; start < 2; start++)
            {
                MainWindowTests.WithMainWindow((form, dialogs) =>
                {
                    Assert.False(SHOTPlus.Services.AnalyticsService.Instance.Enabled);
                    asked += dialogs.Dialogs.Count(f => f is Galmevo.ShotPlus.Forms.frmCEIP);
                });
            }
            Assert.Equal(1, asked);
        }

        [Fact]
        public void AtFirstStartTheAgreementAndConsentAreAskedBeforeTheStartupDialogAndTheUpdateIsTracked()
        {
            AppUtils.UserData.SetInteger("EULA/en/Crc", 0);
            AppUtils.UserData.SetInteger("CEIP/en/Crc", 0);
            AppUtils.UserData.SetValue("LastRun/Version", new Version(0, 1));
            var shown = new List<string>();
            string agreement = null;
            MainWindowTests.WithMainWindow((form, dialogs) =>
            {
                Assert.Equal(new[] { "frmEULA", "frmCEIP", "frmProgramStartup" }, shown.Distinct());
                Assert.StartsWith("End-user licence agreement", agreement);
                Assert.True(SHOTPlus.Services.AnalyticsService.Instance.Enabled);
                Assert.Contains("Telemetry Event ApplicationUpdated", File.ReadAllText(AppUtils.LogFileName));
                Assert.Contains("PreviousApplicationVersion=0.1", File.ReadAllText(AppUtils.LogFileName));
                Assert.True(new Version(AppUtils.UserData.asString("LastRun/Version", "")) > new Version(0, 1));
            }, f =>
            {
                shown.Add(f.GetType().Name);
                agreement = agreement ?? DialogAnswerer.AllControls(f).OfType<RichTextBox>().FirstOrDefault()?.Text;
                DialogAnswerer.AllControls(f).OfType<DevExpress.XtraEditors.CheckEdit>().ToList().ForEach(c => c.Checked = true);
                return DialogAnswerer.Click(f, "Accept");
            });
        }
    }
}
