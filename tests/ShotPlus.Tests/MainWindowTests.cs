/*
 * Opens the real main window for UI tests and checks that a menu click reaches its handler.
 * WithMainWindow starts the program, shows the window on an STA thread and pumps messages while
 * start-up dialogs are answered. It then runs the test and afterwards exits through the File menu.
 * Field reads a public or private instance field by name, for other test classes too.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Adapa.WinForms;
using DevExpress.XtraBars;
using Galmevo.ShotPlus;
using Xunit;

namespace ShotPlus.Tests
{
    [Collection("UI")]
    public class MainWindowTests
    {
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(owner);
        }

        /// <summary>
        /// Opens the main window behind the licence check, answering its start-up dialogs, runs the test and closes it.
        /// </summary>
        internal static void WithMainWindow(Action<SPMainForm, DialogAnswerer> test, Func<Form, bool> answer = null)
        {
            TestSession.StartProgram();
            TestSession.RunSta(() =>
            {
                // The test's own answer is tried first, then OK, Continue and Accept, and finally
                // Close on the start-up form.
                using (var dialogs = new DialogAnswerer(f => (answer != null && answer(f)) || DialogAnswerer.Click(f, "OK") || DialogAnswerer.Click(f, "Continue") || DialogAnswerer.Click(f, "Accept") || f.GetType().Name == "frmProgramStartup" && DialogAnswerer.Click(f, "Close")))
                {
                    var form = new SPMainForm();
                    AppUtils.MainForm = form;
                    form.Show();
                    // Twenty pumps give the start-up dialogs time to appear and be answered before
                    // the test runs.
                    for (int i = 0; i < 20; i++)
                    {
                        Application.DoEvents();
                    }
                    try
                    {
                        test(form, dialogs);
                    }
                    finally
                    {
                        // Exits through the menu unless the test already closed the window, then
                        // clears AppUtils.MainForm for the next test.
                        if (!form.IsDisposed)
                        {
                            Field<BarButtonItem>(form, "mnuFileExit").PerformClick();
                            Application.DoEvents();
                        }
                        AppUtils.MainForm = null;
                    }
                }
            });
        }

        [Fact]
        public void TheMainWindowOpensAndAMenuClickReachesItsHandler()
        {
            WithMainWindow((form, dialogs) =>
            {
                var menu = form.MainMenuStrip;
                Assert.NotNull(menu);
                Assert.Contains(menu.Items.Cast<ToolStripItem>(), item => item.Text == "File");
                Assert.Null(Field<object>(form, "_Project"));

                Field<BarButtonItem>(form, "mnuFileNew").PerformClick();
                Application.DoEvents();
                Assert.NotNull(Field<object>(form, "_Project"));

                Field<BarButtonItem>(form, "mnuFileExit").PerformClick();
                Application.DoEvents();
                Assert.True(form.IsDisposed || !form.Visible);
            });
        }
    }
}
