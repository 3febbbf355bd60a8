/*
 * Supplies part of the main form: a lookup of a hole by its ID through the current project, a
 * ribbon handler that opens the plan-notes dialog for a project linked to BlastIQ, and nested
 * builders that record user-preference values as analytics properties. The click handler checks
 * the licence and that the project's Cosmos settings have non-empty site and plan IDs before it
 * opens the dialog. The undo state is refreshed only when the dialog reports a change. Each
 * builder method reads one preference path and adds it under a "UserData/" key.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using Adapa.Utils.IO;
using Adapa.WinForms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Galmevo.CommonDesign;
using Galmevo.SPCommon.Classes;
using Galmevo.ShotPlus.Properties;

namespace Galmevo.ShotPlus
{
    public partial class SPMainForm : XtraForm, ISynchronizeInvoke, INotifyObserver, IProgressStatusControl, IHasToolManager
    {
        private BaseHole FindHoleById(string holeId) {
            return _Project.FindHoleByID(holeId);
        }

        private void OnPlanNotesTaskCompleted(System.Threading.Tasks.Task<bool> t) {
            if (t.Exception == null && t.Result) {
                UndoStateChanged();
            }
        }

        /// <summary>
        /// Being an async void event handler, an exception thrown after the first await cannot be
        /// caught by the caller.
        /// </summary>
        private async void barbtnCosmosViewInBlastIQ_ItemClick(object sender, ItemClickEventArgs e) {

            if (_Project != null) {

                CheckLicenceNotRevoked();

                // Both identifiers are required: a missing settings object, or either GUID left as
                // Guid.Empty, shows the message and stops before the dialog opens.
                if (_Project.BlastHeader.CosmosSettings == null || _Project.BlastHeader.CosmosSettings?.SiteID == Guid.Empty || _Project.BlastHeader.CosmosSettings?.PlanID == Guid.Empty) {
                    XtraMessageBox.Show(StrResources.stBlastIQMissingIdentifiers);
                    return;
                }

                // Completion is checked in OnPlanNotesTaskCompleted, which ContinueWith runs on the UI
                // thread, so a faulted dialog task does not rethrow here; only a clean true result
                // marks the design changed for undo.
                await Galmevo.SPCommon.Cosmos.XApi.frmManageCosmosPlanNotes.ExecuteAsync(this, _Project).ContinueWith(OnPlanNotesTaskCompleted, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        /// <summary>
        /// Closing TClass over Enum lets AddEnum accept only enum types, since its TEnum must be
        /// both a struct and an Enum.
        /// </summary>
        private class SettingsAnalyticsDataBuilder : SettingsAnalyticsDataBuilderBase<Enum> {
            public SettingsAnalyticsDataBuilder() {
            }

            public void AddUserDataBool(params string[] path) {
                // For example, ("Display", "ShowGrid") becomes "Display/ShowGrid" and is stored as
                // "UserData/Display/ShowGrid". An empty path gives an empty name, and it adds
                // nothing.
                string name = string.Join("/", path);
                if (!string.IsNullOrEmpty(name) && PreferenceMgr.UserData.DoesPathExist(name)) {
                    string value = PreferenceMgr.UserData.asBool(name).ToString();
                    this.Properties.Add("UserData/" + name, value);
                }
            }

            public void AddUserDataDouble(params string[] path) {
                string name = string.Join("/", path);
                if (!string.IsNullOrEmpty(name) && PreferenceMgr.UserData.DoesPathExist(name)) {
                    string value = PreferenceMgr.UserData.asDouble(name).ToString();
                    this.Properties.Add("UserData/" + name, value);
                }
            }

            public void AddUserDataInteger(params string[] path) {
                string name = string.Join("/", path);
                if (!string.IsNullOrEmpty(name) && PreferenceMgr.UserData.DoesPathExist(name)) {
                    string value = PreferenceMgr.UserData.asInteger(name).ToString();
                    this.Properties.Add("UserData/" + name, value);
                }
            }
        }
        private abstract class SettingsAnalyticsDataBuilderBase<TClass>
            : SHOTPlus.Utils.AnalyticsDataBuilder
            where TClass : class {
            protected SettingsAnalyticsDataBuilderBase() {
            }

            public void AddEnum<TEnum>(params string[] path) where TEnum : struct, TClass {
                string name = string.Join("/", path);
                if (!string.IsNullOrEmpty(name) && PreferenceMgr.UserData.DoesPathExist(name)) {
                    Type type = typeof(TEnum);
                    // The value is prefixed with the enum type's name, giving text in the form
                    // "TypeName.Member".
                    string value = $"{type.Name}.{PreferenceMgr.UserData.asEnum(name, type)}";
                    this.Properties.Add($"UserData/{name}", value);
                }
            }
        }
    }
}
