/*
 * Handles three kinds of UI work on the main form. Hole-find requests either go to the interactive
 * menu handlers, with the visibility filter switched off for the duration, or are answered at once
 * by selecting every hole that matches a predicate and redrawing the GL view. The snap-options
 * popup and radio group are kept in step with the "General/SnapObjects" user setting and the
 * control's grid state. After a Cosmos import, project data is invalidated and refreshed, a
 * summary of the changes is shown, and the user may be offered rule reapplication before a last
 * view refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Galmevo.SPCommon;
using Galmevo.SPCommon.Classes;
using Galmevo.ShotPlus.Properties;
using DevExpress.XtraEditors;

using System.ComponentModel;
using Adapa.WinForms;

namespace Galmevo.ShotPlus {
    //-------------------------------------------------------------------------
    public partial class SPMainForm : XtraForm, ISynchronizeInvoke, INotifyObserver, IProgressStatusControl, IHasToolManager {

        #region HANDLERS...

        // PRIVATE HANDLERS -----------------------------------------------

        private void FindHoles(NotificationFindHolesRequestType type, int arg) {
            // Types for which IsFind returns true take the interactive branch below. Every other
            // type falls to the immediate branch, and a type that neither switch lists does
            // nothing.
            if (IsFind(type)) {

                // Specifying the filter can only be based on the whole hole collection. So temporarily disable the filter for this interactive Find
                bool filterState = _Project.HoleVisibilityMgr.FilterSelected;
                // The earlier filter state is saved first and written back after the switch, so an
                // interactive find searches every hole and the user's filter setting still
                // survives it.
                _Project.HoleVisibilityMgr.FilterSelected = false;

                //for those find operations that can be performed interactively, do them so here:
                switch (type) {
                    case NotificationFindHolesRequestType.Next:
                        // Each interactive case calls the matching menu click handler directly,
                        // with ucFilterAndSearch1 as the sender and null event args, so it runs
                        // the same way as a menu click.
                        mnuToolsHolesFindHolesNext_ItemClick(ucFilterAndSearch1, null);
                        break;
                    case NotificationFindHolesRequestType.ByHoleID:
                        mnuToolsHolesFindHolesByID_ItemClick(ucFilterAndSearch1, null);
                        break;
                    case NotificationFindHolesRequestType.ByInitID:
                        mnuToolsHolesFindHolesByEBSInitID_ItemClick(ucFilterAndSearch1, null);
                        break;
                    case NotificationFindHolesRequestType.ByHardIndex:
                        mnuToolsHolesFindHolesWirelessDrxID_ItemClick(ucFilterAndSearch1, null);
                        break;
                    case NotificationFindHolesRequestType.ByHardBoosterIndex:
                        mnuToolsHolesFindHolesWirelessBoosterID_ItemClick(ucFilterAndSearch1, null);
                        break;
                    case NotificationFindHolesRequestType.Empty:
                        mnuToolsHolesFindHolesEmpty_ItemClick(ucFilterAndSearch1, null);
                        break;
                    case NotificationFindHolesRequestType.WithChargingData:
                        mnuToolsHolesFindHolesWithChargingData_ItemClick(ucFilterAndSearch1, null);
                        break;
                    case NotificationFindHolesRequestType.Misfires:
                        mnuToolsHolesFindHolesMisfires_ItemClick(ucFilterAndSearch1, null);
                        break;
                    case NotificationFindHolesRequestType.UnprogrammedInits:
                        mnuToolsHolesFindHolesUnprogrammedEBSInits_ItemClick(ucFilterAndSearch1, null);
                        break;
                    case NotificationFindHolesRequestType.WithoutInit:
                        mnuToolsHolesFindHolesNoInitiators_ItemClick(ucFilterAndSearch1, null);
                        break;
                }

                //restore the filter:
                _Project.HoleVisibilityMgr.FilterSelected = filterState;

            } else {

                //for those finds that can be performed immediaetely, do that here
                switch (type) {
                    case NotificationFindHolesRequestType.Manual:
                        // Every immediate case follows one pattern: FindMatchingHoles runs a
                        // predicate, SelectRange selects the result with the same flag arguments,
                        // and RefreshViewImmediate redraws the GL control so the new selection
                        // shows at once.
                        _Project.SelectRange(_Project.FindMatchingHoles(x => { return x.Loading.ManuallyEditted; }), true, true);
                        this.glControl1.RefreshViewImmediate();
                        break;
                    case NotificationFindHolesRequestType.WithPostLoadGamma:
                        // When SPGammaLog is null, the ?. gives a null count, and null > 0 is
                        // false, so holes without a log are left out.
                        _Project.SelectRange(_Project.FindMatchingHoles(x => { return (x as SPHole).SPGammaLog?.Count > 0; }), true, true);
                        this.glControl1.RefreshViewImmediate();
                        break;
                    case NotificationFindHolesRequestType.WithPostLoadTemperature:
                        // A hole is selected only when Temperature has a value other than -300.0.
                        // For example, 12.5 is selected, while null and -300.0 are not.
                        _Project.SelectRange(_Project.FindMatchingHoles(x => { var t = x.Temperature; return t != null && t != -300.0; }), true, true);
                        this.glControl1.RefreshViewImmediate();
                        break;
                    case NotificationFindHolesRequestType.ReadyForFillIn:
                        _Project.SelectRange(_Project.FindMatchingHoles(x => { return (x as SPHole).HoleStateIsDrilled; }), true, true);
                        this.glControl1.RefreshViewImmediate();
                        break;
                    case NotificationFindHolesRequestType.DrawnButNotDrilled:
                        _Project.SelectRange(_Project.FindMatchingHoles(x => { return (x as SPHole).HoleStateIsNotDrilled; }), true, true);
                        this.glControl1.RefreshViewImmediate();
                        break;
                    case NotificationFindHolesRequestType.AbandonedHoles:
                        _Project.SelectRange(_Project.FindMatchingHoles(x => { return (x as SPHole).HoleStateIsAbandoned; }), true, true);
                        this.glControl1.RefreshViewImmediate();
                        break;
                    case NotificationFindHolesRequestType.PotentialMisfires:
                        _Project.SelectRange(_Project.FindMatchingHoles(x => { return (x as SPHole).HoleStateIsPotentialMisfire; }), true, true);
                        this.glControl1.RefreshViewImmediate();
                        break;
                    case NotificationFindHolesRequestType.RockDipped:
                        // Most cases from here on test a HoleStateIs… flag on the SPHole cast of
                        // the hole, and only the flag differs between them.
                        _Project.SelectRange(_Project.FindMatchingHoles(x => { return (x as SPHole).HoleStateIsDipped; }), true, true);
                        this.glControl1.RefreshViewImmediate();
                        break;
                    case NotificationFindHolesRequestType.RedrillRequired:
                        _Project.SelectRange(_Project.FindMatchingHoles(x => { return (x as SPHole).HoleStateIsRedrillRequired; }), true, true);
                        this.glControl1.RefreshViewImmediate();
                        break;
                    case NotificationFindHolesRequestType.Redrilled:
                        _Project.SelectRange(_Project.FindMatchingHoles(x => { return (x as SPHole).HoleStateIsRedrilled; }), true, true);
                        this.glControl1.RefreshViewImmediate();
                        break;
                    case NotificationFindHolesRequestType.RedrillHoles:
                        // Selects holes whose RedrillOf link is set, which is a different test
                        // from the Redrilled and RedrillRequired state flags above.
                        _Project.SelectRange(_Project.FindMatchingHoles(x => { return (x as SPHole).RedrillOf != null; }), true, true);
                        this.glControl1.RefreshViewImmediate();
                        break;
                    case NotificationFindHolesRequestType.BackfillRequired:
                        _Project.SelectRange(_Project.FindMatchingHoles(x => { return (x as SPHole).HoleStateIsBackfillRequired; }), true, true);
                        this.glControl1.RefreshViewImmediate();
                        break;
                    case NotificationFindHolesRequestType.Backfilled:
                        _Project.SelectRange(_Project.FindMatchingHoles(x => { return (x as SPHole).HoleStateIsBackfilled; }), true, true);
                        this.glControl1.RefreshViewImmediate();
                        break;
                    case NotificationFindHolesRequestType.PartiallyLoaded:
                        _Project.SelectRange(_Project.FindMatchingHoles(x => { return (x as SPHole).HoleStateIsPartiallyLoaded; }), true, true);
                        this.glControl1.RefreshViewImmediate();
                        break;
                    case NotificationFindHolesRequestType.FullyLoaded:
                        _Project.SelectRange(_Project.FindMatchingHoles(x => { return (x as SPHole).HoleStateIsFullyLoaded; }), true, true);
                        this.glControl1.RefreshViewImmediate();
                        break;
                    case NotificationFindHolesRequestType.Stemmed:
                        _Project.SelectRange(_Project.FindMatchingHoles(x => { return (x as SPHole).HoleStateIsStemmed; }), true, true);
                        this.glControl1.RefreshViewImmediate();
                        break;
                    case NotificationFindHolesRequestType.Wet:
                        _Project.SelectRange(_Project.FindMatchingHoles(x => { return (x as SPHole).HoleStateIsWet; }), true, true);
                        this.glControl1.RefreshViewImmediate();
                        break;
                    case NotificationFindHolesRequestType.HorizonIntercepts:
                        // The integer argument of the request is passed to ContainsHorizon, so the
                        // caller must send the horizon to test in arg.
                        _Project.SelectRange(_Project.FindMatchingHoles(x => { return (x as SPHole).ContainsHorizon(arg); }), true, true);
                        this.glControl1.RefreshViewImmediate();
                        break;
                    case NotificationFindHolesRequestType.HasCosmosMeas:
                        // The test goes through CosmosMeasurements without a null check, and only
                        // its AddedByCosmos flag decides the match.
                        _Project.SelectRange(_Project.FindMatchingHoles(x => { return (x as SPHole).CosmosMeasurements.AddedByCosmos; }), true, true);
                        this.glControl1.RefreshViewImmediate();
                        break;
                    case NotificationFindHolesRequestType.InPolygon:
                        // Unlike the other cases, no predicate is used here: holes come from the
                        // selected polygons, and SelectRange gets null as its third argument.
                        _Project.SelectRange(_Project.FindHolesWithinSelectedPolygons(true), true, null);
                        this.glControl1.RefreshViewImmediate();
                        break;
                    case NotificationFindHolesRequestType.HasCosmosIntercepts:
                        _Project.SelectRange(_Project.FindMatchingHoles(x => { return (x as SPHole).HasCosmosIntercepts; }), true, true);
                        this.glControl1.RefreshViewImmediate();
                        break;
                    case NotificationFindHolesRequestType.ByHoleType:
                        // In this case arg carries the hole type; matching uses plain integer
                        // equality, so only holes with exactly that type value are selected.
                        _Project.SelectRange(_Project.FindMatchingHoles(x => { return (x as SPHole).HoleType == arg; }), true, true);
                        this.glControl1.RefreshViewImmediate();
                        break;
                    case NotificationFindHolesRequestType.ByMaterialType:
                        // In the same way, arg is compared with MaterialType here.
                        _Project.SelectRange(_Project.FindMatchingHoles(x => { return (x as SPHole).MaterialType == arg; }), true, true);
                        this.glControl1.RefreshViewImmediate();
                        break;
                    case NotificationFindHolesRequestType.IncompleteActuals:
                        // The IncompleteActuals property of each SPHole is the whole test, and the
                        // last switch case ends here.
                        _Project.SelectRange(_Project.FindMatchingHoles(x => { return (x as SPHole).IncompleteActuals; }), true, true);
                        this.glControl1.RefreshViewImmediate();
                        break;
                }
            }
        }
        #endregion
        #region HANDLERS...

        // PRIVATE HANDLERS -----------------------------------------------
        private void popupControlContainer3_Popup(object sender, EventArgs e) {
            // The setting defaults to true when absent. The radio indices are 0 for no snapping, 1
            // for snap to objects and 2 for snap to grid. Object snapping takes priority, so index
            // 2 shows only when object snapping is off and the control snaps to grid.
            bool snapToObjects = AppUtils.UserData.NavigatePath("").asBool("General/SnapObjects", true);
            if (snapToObjects) {
                // Index 1 is chosen even if glControl1.SnapToGrid is also set, because the
                // object-snap setting is checked first.
                radioSnapToOptions.SelectedIndex = 1;
            } else {
                if (glControl1.SnapToGrid) {
                    // Index 2 is reached only when object snapping is off and the GL control is
                    // snapping to grid.
                    radioSnapToOptions.SelectedIndex = 2;
                } else {
                    // Index 0 is the fall-through when neither object nor grid snapping is on.
                    radioSnapToOptions.SelectedIndex = 0;
                }
            }
        }

        private void radioSnapToOptions_SelectedIndexChanged(object sender, EventArgs e) {
            // Each index writes the object-snap setting and the grid-snap flag as a pair, so the
            // two modes are never on together.
            switch (radioSnapToOptions.SelectedIndex) {
                case 0:
                    // For no snapping, both modes are turned off, and the grid's hole visibility
                    // is set again from the current ShowGrid value so the two stay in step.
                    AppUtils.UserData.NavigatePath("").SetValue("General/SnapObjects", false);
                    glControl1.SnapToGrid = false;
                    _Project.HoleVisibilityMgr.SetVisible(SPHoleVisibilityType.hvtGrid, glControl1.ShowGrid);
                    break;
                case 1:
                    // For object snapping, grid snap is switched off, and grid display is left as
                    // it is.
                    AppUtils.UserData.NavigatePath("").SetValue("General/SnapObjects", true);
                    glControl1.SnapToGrid = false;
                    break;
                case 2:
                    AppUtils.UserData.NavigatePath("").SetValue("General/SnapObjects", false);
                    // For grid snapping, a hidden grid is made visible, and the visibility manager
                    // is updated to match, so the user can see the points being snapped to.
                    glControl1.SnapToGrid = true;
                    if (!glControl1.ShowGrid) {
                        glControl1.ShowGrid = true;
                        _Project.HoleVisibilityMgr.SetVisible(SPHoleVisibilityType.hvtGrid, glControl1.ShowGrid);
                    }
                    break;
            }
            // The notification is posted after every branch so observers reread the preferences,
            // and then UpdateEnableState refreshes the enabled state of the controls.
            NotificationMgr.PostNotification(new NotifyPreferencesUpdated());
            UpdateEnableState();
        }
        #endregion

        #region Import from Cosmos
        /// <summary>
        /// Unpacks a combined Cosmos import notification into the full overload, so both entry
        /// points share one code path.
        /// </summary>
        private void CosmosImport(NotifyCosmosImport result) {
            CosmosImport(result.HolesImported, result.RulesImported, result.HoleTypesModified, result.TolerancesChanged, result.HasEmptyHoleType, result.HasEmptyMaterialType);
        }

        /// <summary>
        /// For a holes-only import, the full overload gets no rule result, zero modified hole
        /// types, no tolerance change and null empty-type lists.
        /// </summary>
        private void CosmosImport(NotifyHolesImported holeImportResult) {
            CosmosImport(holeImportResult, null, 0, false, null, null);
        }

        private void CosmosImport(NotifyHolesImported holeImportResult, NotifyLoadingRulesImported ruleImportResult, int holeTypesModified, bool tolerancesImported, List<string> hasEmptyHoleType, List<string> hasEmptyMaterialType) {
            //reset the 'All Data' visibility in case it has been turned off:
            _Project.LayerManager.LayerByID(2).Visible = true;
            // Whether the strata surface was already invalid is read before the full invalidation.
            // If it was valid, its flag is cleared again afterwards, so INVLD_ALL marks everything
            // else without newly invalidating the strata surface.
            bool wasInvalidated = _Project.LayerManager.DataState.IsInvalid(SPInvalidationSet.INVLD_STRATA_SURF);
            _Project.Invalidate(SPInvalidationSet.INVLD_ALL);
            if (!wasInvalidated) {
                _Project.LayerManager.DataState.Clear(SPInvalidationSet.INVLD_STRATA_SURF);
            }

            // Views are refreshed before any message box opens, so the imported data is already
            // drawn while the modal dialogs wait for the user.
            _Project.RefreshViews();

            //display the results to the user:
            List<string> summaryLines = new List<string>();

            // Comparing with true turns a null result into false, so the branches below can read
            // holeImportResult only after holesChanged is known to be true.
            bool holesChanged = holeImportResult?.AnyChanges() == true;
            bool rulesChanged = ruleImportResult?.AnyChanges() == true;
            bool hasInvalidPropValue = false;

            // The summary gets one line per nonzero count. If nothing changed at all, it holds
            // only the no-changes line.
            if (holesChanged || rulesChanged || holeTypesModified > 0 || tolerancesImported) {
                //holes Modified
                if (holesChanged) {
                    if (holeImportResult.HolesAdded > 0) {
                        summaryLines.Add(string.Format(StrResources.stCosmosHolesAdded, holeImportResult.HolesAdded));

                        // Collar-elevation warnings are reported only inside the holes-added
                        // branch, so they appear only when holes were added.
                        if (holeImportResult.HolesMissingCollarZDraped > 0 ||
                            holeImportResult.HolesMissingCollarZPlane > 0 ||
                            holeImportResult.HolesMissingCollarZNoElevation > 0) {

                            // This single space gives a blank separator line between the added
                            // count and the collar warnings in the joined message.
                            summaryLines.Add(" ");
                            // The header gives the total of the three categories. For example, 2
                            // draped, 1 on a plane and 0 with no elevation gives 3 here, then one
                            // line for 2 and one for 1, and the zero category is skipped.
                            summaryLines.Add($"{holeImportResult.HolesMissingCollarZDraped + holeImportResult.HolesMissingCollarZPlane + holeImportResult.HolesMissingCollarZNoElevation} {StrResources.stCosmosImportHolesMissingCollarZ0}");

                            if (holeImportResult.HolesMissingCollarZDraped > 0) {
                                summaryLines.Add($"{holeImportResult.HolesMissingCollarZDraped} {StrResources.stCosmosImportHolesMissingCollarZ1}");
                            }

                            if (holeImportResult.HolesMissingCollarZPlane > 0) {
                                summaryLines.Add($"{holeImportResult.HolesMissingCollarZPlane} {StrResources.stCosmosImportHolesMissingCollarZ2}");
                            }

                            if (holeImportResult.HolesMissingCollarZNoElevation > 0) {
                                summaryLines.Add($"{holeImportResult.HolesMissingCollarZNoElevation} {StrResources.stCosmosImportHolesMissingCollarZ3}");
                            }

                            // A closing line ends the collar-elevation block whenever any of its
                            // three counts is above zero.
                            summaryLines.Add(StrResources.stCosmosImportHolesMissingCollarZ4);
                        }
                    }
                    if (holeImportResult.HolesRemoved > 0) {
                        summaryLines.Add(string.Format(StrResources.stCosmosHolesRemoved, holeImportResult.HolesRemoved));
                    }
                    if (holeImportResult.HolesModified > 0) {
                        summaryLines.Add(string.Format(StrResources.stCosmosHolesModified, holeImportResult.HolesModified));
                    }
                    if (holeImportResult.HolesGivenInvalidPropertyValues > 0) {
                        // This flag alone decides whether the summary box shows as a warning or as
                        // information.
                        hasInvalidPropValue = true;
                        summaryLines.Add(string.Format(StrResources.stCosmosHolesGivenInvalidPropertyValues, holeImportResult.HolesGivenInvalidPropertyValues));
                    }
                }

                //hole types modified
                if (holeTypesModified > 0) {
                    // The hole-type count comes from the caller and is reported even when neither
                    // holes nor rules changed.
                    summaryLines.Add(string.Format(StrResources.stHoleTypesModified, holeTypesModified));
                }

                //rules modified
                if (rulesChanged) {
                    if (ruleImportResult.RulesAdded > 0) {
                        // Loading-rule counts are read only once rulesChanged is true, which also
                        // proves ruleImportResult is not null.
                        summaryLines.Add(string.Format(StrResources.stLoadingRulesAdded, ruleImportResult.RulesAdded));
                    }
                    if (ruleImportResult.RulesRemoved > 0) {
                        summaryLines.Add(string.Format(StrResources.stLoadingRulesRemoved, ruleImportResult.RulesRemoved));
                    }
                    if (ruleImportResult.RulesModified > 0) {
                        summaryLines.Add(string.Format(StrResources.stLoadingRulesModified, ruleImportResult.RulesModified));
                    }
                }

                //tolerances modified
                if (tolerancesImported) {
                    // Tolerances give a single fixed line because only a bool is passed in, not a
                    // count.
                    summaryLines.Add(StrResources.stTolerancesModified);
                }

            } else {
                // Reached when there are no hole or rule changes, no modified hole types and no
                // tolerance import, so the user still sees an outcome.
                summaryLines.Add(StrResources.stNoChanges);
            }

            //if the imports resulted in all the holes in the Project being added (indicating this is a new Project), do a Zoom All
            if (holesChanged && holeImportResult.HolesAdded > 0 && _Project.HoleCount == holeImportResult.HolesAdded) {                
                // Zooms to fit only when every hole now in the project was added by this import.
                // For example, with 40 added and 40 in the project the view zooms, but with 40
                // added and 100 in the project it does not.
                glControl1.ZoomAll();
            }

            if (hasInvalidPropValue) {
                // Lines are joined with Environment.NewLine into one box, shown as a warning when
                // any hole got invalid property values.
                DevExpress.XtraEditors.XtraMessageBox.Show(GetXtraMessageBoxArgsWarning(string.Join(Environment.NewLine, summaryLines), StrResources.stImportResults));
            } else {
                DevExpress.XtraEditors.XtraMessageBox.Show(GetXtraMessageBoxArgsInformation(string.Join(Environment.NewLine, summaryLines), StrResources.stImportResults));
            }
            
            #region Prompt the user to reapply the rule on changed or new measurements
            // This block runs only when holes changed and the design data says to reapply rules.
            // Holes that received measurements lead to a yes/no prompt to reapply. If no hole
            // received measurements but some missed them, the user is only informed.
            if (holesChanged && _Project.SPDesignData.ReapplyRule) {
                if (holeImportResult.HolesReceiveMeasurement.Count > 0) {
                    if (DevExpress.XtraEditors.XtraMessageBox.Show(GetXtraMessageBoxArgsInformation(StrResources.stCosmosImportHolesNewMeasurements, MessageBoxButtons.YesNo)) == DialogResult.Yes) {
                        // Reapplication goes through the project and gets the whole hole import
                        // result, which holds the measured-hole lists.
                        _Project.ReapplyRulesCosmosNewMeasurements(holeImportResult);
                    }
                } else if (holeImportResult.HolesNotReceiveMeasurement.Count > 0) {
                    DevExpress.XtraEditors.XtraMessageBox.Show(GetXtraMessageBoxArgsInformation(StrResources.stCosmosImportHolesNoNewMeasurements));
                }
            } else if (holesChanged && _Project.SPDesignData.ReapplyRule && holeImportResult.HolesExportedAsManuallyLoaded > 0) {
                DevExpress.XtraEditors.XtraMessageBox.Show(GetXtraMessageBoxArgsInformation(StrResources.stCosmosImportHolesWithManuallyLoadedTrue));
            }

            // This check is separate from the block above, so after the measurement prompt the
            // user can get a second yes/no prompt for holes that have rules disabled.
            if (holesChanged && _Project.SPDesignData.ReapplyRule && holeImportResult.HolesWithDisableRulesTrue > 0) {
                if (DevExpress.XtraEditors.XtraMessageBox.Show(GetXtraMessageBoxArgsInformation(StrResources.stCosmosImportHolesWithDisableRulesTrue, MessageBoxButtons.YesNo)) == DialogResult.Yes) {
                    _Project.ReapplyRulesCosmosDisableRules(holeImportResult);
                }
            } 
            #endregion

            //resend any notifications which  would have been suppressed earlier:
            _Project.RefreshViews();
        }
        #endregion
    }
}
