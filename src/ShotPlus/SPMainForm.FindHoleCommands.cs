/*
 * Handles the main form's hole-finding, hole-tool, conversion and target-radius menu commands by
 * passing each one to the current project and then refreshing. Some find commands open a reusable,
 * modeless search dialog that reports back through one of the AfterFindMatching callbacks. Others
 * run a project-wide search directly and report a count. Both routes end in AfterFindHole, which
 * zooms to a single selected hole and posts a status message. Each route stores the mode, the
 * criteria text and the wildcard flag in lastFindHoleCriteria, and Find Next reads that field to
 * repeat the last search in the same mode. The target-radius spin edit saves its value and shows
 * the radius briefly; a one-shot timer then clears it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Adapa.WinForms;
using Adapa.Utils.IO;

using Galmevo.EVLibrary;
using Galmevo.SPCommon;

using Galmevo.SPCommon.Forms;
using Galmevo.ShotPlus.Properties;

using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using Galmevo.SPCommon.Classes;
using Galmevo.CommonDesign;

namespace Galmevo.ShotPlus
{
    public partial class SPMainForm : XtraForm, ISynchronizeInvoke, INotifyObserver, IProgressStatusControl, IHasToolManager
    {
        #region *** NOTE FIND HOLES ***

        /// <summary>
        /// Opens the find-by-hole-ID dialog and does nothing without a project. The dialog is
        /// created once and recreated only after it has been disposed, so repeated clicks reuse the
        /// same instance.
        /// </summary>
        private void mnuToolsHolesFindHolesByID_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null) return;

            if ((findByHoleIDDialog == null) || (findByHoleIDDialog.IsDisposed))
            {
                findByHoleIDDialog = new frmFindHoleByIDDlg();
            }

            // If the dialog is already showing, the click neither moves it nor gives it new
            // initial criteria.
            if (!findByHoleIDDialog.Visible)
            {
                findByHoleIDDialog.StartPosition = FormStartPosition.Manual;
                // Puts the dialog's right edge at 95% of the 3D view's width and its top at 5% of
                // the view's height, then maps that point to screen coordinates. For a view at
                // (0,0) sized 1000x600 and a dialog 300 wide, the client point is (950 - 300, 30)
                // = (650, 30).
                findByHoleIDDialog.Location = PointToScreen(new Point(glControl1.Location.X + ((glControl1.Width * 95) / 100) - findByHoleIDDialog.Width,
                                                                    glControl1.Location.Y + ((glControl1.Height * 5) / 100)));
                Tuple<string, bool> initialCriteria = null;
                // The last criteria prefill the dialog only if the previous search was by hole ID
                // and no hole is selected. Otherwise the dialog opens with null criteria.
                if ((lastFindHoleCriteria != null) && (lastFindHoleCriteria.Item1 == FindHoleMode.ByID) &&
                    (_Project.Selected().OfType<SPHole>().Any() != true))
                    initialCriteria = new Tuple<string, bool>(lastFindHoleCriteria.Item2, lastFindHoleCriteria.Item3);

                // The dialog reports its results through AfterFindMatchingHoleByID, and that
                // callback is what records the criteria for Find Next.
                findByHoleIDDialog.Show(this, _Project, AfterFindMatchingHoleByID, initialCriteria);
            }

        }

        /// <summary>
        /// Opens the shared ID-search dialog in EBSInit mode. The same instance also serves the
        /// wireless DRX and booster searches; each command passes its own mode and callback to
        /// Show.
        /// </summary>
        private void mnuToolsHolesFindHolesByEBSInitID_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project != null)
            {
                if ((findByEBSInitIDDialog == null) || (findByEBSInitIDDialog.IsDisposed))
                {
                    findByEBSInitIDDialog = new frmFindHoleByEBSInitIDDlg();
                }

                if (!findByEBSInitIDDialog.Visible)
                {
                    findByEBSInitIDDialog.StartPosition = FormStartPosition.Manual;
                    // Centres the dialog over the main form using the form's own position and
                    // size. For example, a form at X=100 with width 1200 and a dialog 400 wide
                    // gives X = 100 + (1200 - 400) / 2 = 500.
                    findByEBSInitIDDialog.Location = new Point(Location.X + ((Width - findByEBSInitIDDialog.Width)) / 2,
                                                                    Location.Y + ((Height - findByEBSInitIDDialog.Height)) / 2);
                    Tuple<string, bool> initialCriteria = null;
                    if ((lastFindHoleCriteria != null) && (lastFindHoleCriteria.Item1 == FindHoleMode.ByEBSInitID) &&
                        (_Project.Selected().OfType<SPHole>().Any() != true))
                        initialCriteria = new Tuple<string, bool>(lastFindHoleCriteria.Item2, lastFindHoleCriteria.Item3);

                    findByEBSInitIDDialog.Show(this, _Project, FindHoleMode.ByEBSInitID, AfterFindMatchingHoleByEBSInitID, initialCriteria);
                }
            }
        }
        /// <summary>
        /// Opens the shared dialog for wireless DRX IDs. It follows the same create, place and
        /// prefill steps as the EBSInit command, using the DRX mode and callback.
        /// </summary>
        private void mnuToolsHolesFindHolesWirelessDrxID_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null) return;

            if ((findByEBSInitIDDialog == null) || (findByEBSInitIDDialog.IsDisposed))
            {
                findByEBSInitIDDialog = new frmFindHoleByEBSInitIDDlg();
            }
            // The title is set before the visibility check, so it changes even when the dialog is
            // already open and the click otherwise does nothing.
            findByEBSInitIDDialog.Text = StrResources.stFindByWirelessDrxID;
            if (!findByEBSInitIDDialog.Visible)
            {
                findByEBSInitIDDialog.StartPosition = FormStartPosition.Manual;
                findByEBSInitIDDialog.Location = new Point(Location.X + ((Width - findByEBSInitIDDialog.Width)) / 2,
                                                                Location.Y + ((Height - findByEBSInitIDDialog.Height)) / 2);

                Tuple<string, bool> initialCriteria = null;
                if ((lastFindHoleCriteria != null) && (lastFindHoleCriteria.Item1 == FindHoleMode.ByWirelessDrxID) &&
                    (_Project.Selected().OfType<SPHole>().Any() != true))
                    initialCriteria = new Tuple<string, bool>(lastFindHoleCriteria.Item2, lastFindHoleCriteria.Item3);

                findByEBSInitIDDialog.Show(this, _Project, FindHoleMode.ByWirelessDrxID, AfterFindMatchingHoleByWirelessDrxID, initialCriteria);
            }


        }

        /// <summary>
        /// Follows the same flow as the DRX command, but with the title, prefill mode and callback
        /// for wireless booster IDs.
        /// </summary>
        private void mnuToolsHolesFindHolesWirelessBoosterID_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null) return;

            if ((findByEBSInitIDDialog == null) || (findByEBSInitIDDialog.IsDisposed))
            {
                findByEBSInitIDDialog = new frmFindHoleByEBSInitIDDlg();
            }
            findByEBSInitIDDialog.Text = StrResources.stFindByWirelessBoosterID;
            if (!findByEBSInitIDDialog.Visible)
            {
                findByEBSInitIDDialog.StartPosition = FormStartPosition.Manual;
                findByEBSInitIDDialog.Location = new Point(Location.X + ((Width - findByEBSInitIDDialog.Width)) / 2,
                                                                Location.Y + ((Height - findByEBSInitIDDialog.Height)) / 2);

                Tuple<string, bool> initialCriteria = null;
                if ((lastFindHoleCriteria != null) && (lastFindHoleCriteria.Item1 == FindHoleMode.ByWirelessBoosterID) &&
                    (_Project.Selected().OfType<SPHole>().Any() != true))
                    initialCriteria = new Tuple<string, bool>(lastFindHoleCriteria.Item2, lastFindHoleCriteria.Item3);

                findByEBSInitIDDialog.Show(this, _Project, FindHoleMode.ByWirelessBoosterID, AfterFindMatchingHoleByWirelessBoosterID, initialCriteria);
            }


        }
        /// <summary>
        /// Runs the project-wide empty-hole search and reports the count it returns. Passing the
        /// AllEmpty mode to AfterFindHole stores that mode with no criteria text, so a later Find
        /// Next steps to the next empty hole.
        /// </summary>
        private void mnuToolsHolesFindHolesEmpty_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null) return;

            // The returned count is the only value placed into the status message.
            int numHoles = _Project.FindAllEmptyHoles(true);
            string message = string.Format(StrResources.stAfterFindAllEmptyHoles, numHoles);
            // This stores the mode before the view refresh below, so Find Next works even if the
            // refresh fails to show anything new.
            AfterFindHole(FindHoleMode.AllEmpty, message);

            //Refresh glControl
            glControl1.RefreshViewImmediate(null);
        }

        /// <summary>
        /// Uses the same count, record and refresh pattern as the empty-hole command, for holes
        /// with charging data.
        /// </summary>
        private void mnuToolsHolesFindHolesWithChargingData_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null) return;

            int numHoles = _Project.FindAllHolesWithChargingData(true);
            string message = string.Format(StrResources.stAfterFindAllHolesWithChargingData, numHoles);
            AfterFindHole(FindHoleMode.AllHolesWithChargingData, message);

            //Refresh glControl
            glControl1.RefreshViewImmediate(null);
        }

        /// <summary>
        /// Uses the same pattern for misfired holes.
        /// </summary>
        private void mnuToolsHolesFindHolesMisfires_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null) return;

            int numHoles = _Project.FindAllMisfiredHoles(true);
            string message = string.Format(StrResources.stAfterFindAllMisfires, numHoles);
            AfterFindHole(FindHoleMode.AllMisfires, message);

            //Refresh glControl
            glControl1.RefreshViewImmediate(null);
        }

        /// <summary>
        /// Uses the same pattern for holes with unprogrammed EBSInits.
        /// </summary>
        private void mnuToolsHolesFindHolesUnprogrammedEBSInits_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null) return;

            int numHoles = _Project.FindAllHolesWithUnprogrammedEBSInits(true);
            string message = string.Format(StrResources.stAfterFindAllHolesWithUnprogrammedEBSInits, numHoles);
            AfterFindHole(FindHoleMode.AllHolesWithUnprogrammedEBSInits, message);

            //Refresh glControl
            glControl1.RefreshViewImmediate(null);
        }

        /// <summary>
        /// Uses the same pattern for holes with no initiators.
        /// </summary>
        private void mnuToolsHolesFindHolesNoInitiators_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null) return;

            int numHoles = _Project.FindAllHolesNoInitiators(true);
            string message = string.Format(StrResources.stAfterFindAllHolesNoInitiators, numHoles);
            AfterFindHole(FindHoleMode.AllHolesNoInitiators, message);

            //Refresh glControl
            glControl1.RefreshViewImmediate(null);
        }
        /// <summary>
        /// Repeats the last search by branching on the mode stored in lastFindHoleCriteria. The
        /// ID-based modes reuse the stored criteria text and wildcard flag; the project-wide modes
        /// call the matching FindNext method, which takes no criteria. A stored mode that matches
        /// no branch does nothing.
        /// </summary>
        private void mnuToolsHolesFindHolesNext_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project != null)
            {
                // if no previous 'Find Holes' execution has been made, treat this as a first-time 'Find Hole By ID'
                // action -- show the Find dialog
                if (lastFindHoleCriteria == null)
                {
                    // With no stored criteria there is nothing to repeat, so the click falls back
                    // to opening the find-by-ID dialog.
                    mnuToolsHolesFindHolesByID_ItemClick(sender, e);
                    return;
                }

                // The true passed to each FindNext call below matches the true passed by the Find
                // All commands above.
                if (lastFindHoleCriteria.Item1 == FindHoleMode.ByID)
                {
                    // find the next matching hole and zoom to it
                    var results = _Project.FindNextMatchingHoleByID(lastFindHoleCriteria.Item2,
                        lastFindHoleCriteria.Item3, true);
                    // The result tuple is unpacked crosswise: Item2 becomes the match count and
                    // Item1 the match index. Calling the same callback the dialog uses stores the
                    // criteria again and builds the status message.
                    AfterFindMatchingHoleByID(lastFindHoleCriteria.Item2,
                        lastFindHoleCriteria.Item3, results.Item2, results.Item1);
                }
                else if (lastFindHoleCriteria.Item1 == FindHoleMode.ByEBSInitID)
                {
                    // find the next matching connector and zoom to it
                    var results = _Project.FindNextMatchingHoleByEBSInitID(lastFindHoleCriteria.Item2,
                        lastFindHoleCriteria.Item3, true, FindHoleMode.ByEBSInitID);
                    // EBSInit results are handled the same way; its FindNext call also takes the
                    // mode, while the wireless calls below do not.
                    AfterFindMatchingHoleByEBSInitID(lastFindHoleCriteria.Item2,
                        lastFindHoleCriteria.Item3, results.Item2, results.Item1);
                }
                else if (lastFindHoleCriteria.Item1 == FindHoleMode.ByWirelessBoosterID)
                {
                    // find the next matching connector and zoom to it
                    var results = _Project.FindNextMatchingHoleByWirelessBoosterID(lastFindHoleCriteria.Item2,
                        lastFindHoleCriteria.Item3, true);
                    AfterFindMatchingHoleByWirelessBoosterID(lastFindHoleCriteria.Item2,
                        lastFindHoleCriteria.Item3, results.Item2, results.Item1);
                }
                else if (lastFindHoleCriteria.Item1 == FindHoleMode.ByWirelessDrxID)
                {
                    // find the next matching connector and zoom to it
                    var results = _Project.FindNextMatchingHoleByWirelessDrxID(lastFindHoleCriteria.Item2,
                        lastFindHoleCriteria.Item3, true);
                    AfterFindMatchingHoleByWirelessDrxID(lastFindHoleCriteria.Item2,
                        lastFindHoleCriteria.Item3, results.Item2, results.Item1);
                }
                else if (lastFindHoleCriteria.Item1 == FindHoleMode.AllEmpty)
                {
                    // find the next empty hole and zoom to it
                    var results = _Project.FindNextEmptyHole(true);
                    // A positive count gives the "next" message built from Item1 and the count. A
                    // count of zero falls back to the find-all message, which reports zero. For
                    // example, results (3, 12) format 3 and 12, and (x, 0) formats only 0.
                    string message = results.Item2 > 0
                        ? string.Format(StrResources.stAfterFindNextEmptyHole, results.Item1, results.Item2)
                        : string.Format(StrResources.stAfterFindAllEmptyHoles, results.Item2);
                    AfterFindHole(FindHoleMode.AllEmpty, message);
                }
                else if (lastFindHoleCriteria.Item1 == FindHoleMode.AllHolesWithChargingData)
                {
                    // find the next hole with charging data and zoom to it
                    var results = _Project.FindNextHoleWithChargingData(true);
                    // The message is chosen by count in the same way for holes with charging data.
                    string message = results.Item2 > 0
                        ? string.Format(StrResources.stAfterFindNextHoleWithChargingData, results.Item1, results.Item2)
                        : string.Format(StrResources.stAfterFindAllHolesWithChargingData, results.Item2);
                    AfterFindHole(FindHoleMode.AllHolesWithChargingData, message);
                }
                else if (lastFindHoleCriteria.Item1 == FindHoleMode.AllMisfires)
                {
                    // find the next misfired hole and zoom to it
                    var results = _Project.FindNextMisfiredHole(true);
                    // The message is chosen the same way for misfires.
                    string message = results.Item2 > 0
                        ? string.Format(StrResources.stAfterFindNextMisfire, results.Item1, results.Item2)
                        : string.Format(StrResources.stAfterFindAllMisfires, results.Item2);
                    AfterFindHole(FindHoleMode.AllMisfires, message);
                }
                else if (lastFindHoleCriteria.Item1 == FindHoleMode.AllHolesWithUnprogrammedEBSInits)
                {
                    // find the next hole with unprogrammed EBSInits and zoom to it
                    var results = _Project.FindNextHoleWithUnprogrammedEBSInits(true);
                    // The message is chosen the same way for unprogrammed EBSInits.
                    string message = results.Item2 > 0
                        ? string.Format(StrResources.stAfterFindNextHoleWithUnprogrammedEBSInits, results.Item1, results.Item2)
                        : string.Format(StrResources.stAfterFindAllHolesWithUnprogrammedEBSInits, results.Item2);
                    AfterFindHole(FindHoleMode.AllHolesWithUnprogrammedEBSInits, message);
                }
                else if (lastFindHoleCriteria.Item1 == FindHoleMode.AllHolesNoInitiators)
                {
                    // find the next hole with no initiators and zoom to it
                    var results = _Project.FindNextHoleWithNoInitiators(true);
                    // The message is chosen the same way for holes with no initiators.
                    string message = results.Item2 > 0
                        ? string.Format(StrResources.stAfterFindNextHoleNoInitiators, results.Item1, results.Item2)
                        : string.Format(StrResources.stAfterFindAllHolesNoInitiators, results.Item2);
                    AfterFindHole(FindHoleMode.AllHolesNoInitiators, message);
                }
            }
        }

        /// <summary>
        /// Shared final step of every find. It zooms to a hole's coordinates only when exactly one
        /// SPHole is selected; with zero or several selected holes the camera stays where it is.
        /// </summary>
        private void AfterFindHole(string message = null)
        {
            //If there's only one hole selected then zoom to it
            var selectedHoles = _Project.Selected().OfType<SPHole>();
            if (selectedHoles.Count() == 1)
            {
                glControl1.ZoomTo(selectedHoles.First().Coords);
                glControl1.Refresh();
            }

            // A null, empty or whitespace message leaves the status bar unchanged.
            if (!string.IsNullOrWhiteSpace(message))
                SetStatus(message);
            // The view is refreshed even when no zoom happened, so a changed selection is drawn.
            glControl1.Refresh();
        }

        /// <summary>
        /// Records a project-wide mode with null criteria text and wildcards off. Find Next uses
        /// only the mode to choose its FindNext call.
        /// </summary>
        private void AfterFindHole(FindHoleMode mode, string message = null)
        {
            lastFindHoleCriteria = new Tuple<FindHoleMode, string, bool>(mode, null, false);
            AfterFindHole(message);
        }

        /// <summary>
        /// Callback for ID searches, called both by the dialog and by Find Next. It stores the
        /// criteria first so the next Find Next repeats this search.
        /// </summary>
        private void AfterFindMatchingHoleByID(string criteria, bool wildcardsAllowed,
            int numMatches, int? matchIndex = null)
        {
            lastFindHoleCriteria = new Tuple<FindHoleMode, string, bool>(FindHoleMode.ByID,
                criteria, wildcardsAllowed);
            // The next-match message needs both an index and at least one match. A call without an
            // index (the default null) or with zero matches reports the total instead. For
            // example, index 2 with count 5 gives the next-match text, and count 0 gives the
            // all-matches text with 0.
            string message = (matchIndex.HasValue && (numMatches > 0))
                ? string.Format(StrResources.stAfterFindNextMatchingHoleByID, matchIndex, numMatches, criteria)
                : string.Format(StrResources.stAfterFindAllMatchingHolesByID, numMatches, criteria);
            AfterFindHole(message);
        }

        private void AfterFindMatchingHoleByEBSInitID(string criteria, bool wildcardsAllowed,
           int numMatches, int? matchIndex = null)
        {
            // Same as the hole-ID callback, but it records the EBSInitID mode and uses the EBSInit
            // message resources.
            lastFindHoleCriteria = new Tuple<FindHoleMode, string, bool>(FindHoleMode.ByEBSInitID,
                criteria, wildcardsAllowed);
            string message = (matchIndex.HasValue && (numMatches > 0))
                ? string.Format(StrResources.stAfterFindNextMatchingHoleByEBSInitID, matchIndex, numMatches, criteria)
                : string.Format(StrResources.stAfterFindAllMatchingHolesByEBSInitID, numMatches, criteria);
            AfterFindHole(message);
        }

        private void AfterFindMatchingHoleByWirelessDrxID(string criteria, bool wildcardsAllowed,
         int numMatches, int? matchIndex = null)
        {
            // Same as the hole-ID callback, for wireless DRX IDs.
            lastFindHoleCriteria = new Tuple<FindHoleMode, string, bool>(FindHoleMode.ByWirelessDrxID,
                criteria, wildcardsAllowed);
            string message = (matchIndex.HasValue && (numMatches > 0))
                ? string.Format(StrResources.stAfterFindNextMatchingHoleByWirelessDrxID, matchIndex, numMatches, criteria)
                : string.Format(StrResources.stAfterFindAllMatchingHolesByWirelessDrxID, numMatches, criteria);
            AfterFindHole(message);
        }

        private void AfterFindMatchingHoleByWirelessBoosterID(string criteria, bool wildcardsAllowed,
           int numMatches, int? matchIndex = null)
        {
            // Same as the hole-ID callback, for wireless booster IDs.
            lastFindHoleCriteria = new Tuple<FindHoleMode, string, bool>(FindHoleMode.ByWirelessBoosterID,
                criteria, wildcardsAllowed);
            string message = (matchIndex.HasValue && (numMatches > 0))
                ? string.Format(StrResources.stAfterFindNextMatchingHoleByWirelessBoosterID, matchIndex, numMatches, criteria)
                : string.Format(StrResources.stAfterFindAllMatchingHolesByWirelessBoosterID, numMatches, criteria);
            AfterFindHole(message);
        }
        #endregion

        /// <summary>
        /// Each of the following tool commands calls one project operation and then RefreshViews so
        /// the result is drawn.
        /// </summary>
        private void mnuToolsHolesMoveToSelectedPoints_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Project.MoveSelectedHolesToPoints();
            _Project.RefreshViews();
        }

        private void mnuToolsHolesCreatePointsAtGrade_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The false here and the true in the Boretrak variant below are the only difference
            // between the two grade-point commands.
            _Project.CreatePointsAtGrade(false);
            _Project.RefreshViews();
        }

        private void mnuToolsHolesCreatePointsAtChargeToe_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Project.CreatePointsAtChargeToe();
            _Project.RefreshViews();
        }

        private void mnuToolsHolesCreatePointsAtToe_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Project.CreatePointsAtToeEx();
            _Project.RefreshViews();
        }
        private void mnuToolsHolesCreatePointsAtGradeWithBoretrak_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Project.CreatePointsAtGrade(true);
            _Project.RefreshViews();
        }

        private void mnuToolsHolesCreatePolylineOfBoretrak_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Project.CreatePolylinesOfBoretraks();
            _Project.RefreshViews();
        }

        private void mnuToolsHolesClearIntercepts_ItemClick(object sender, ItemClickEventArgs e)
        {
            bool allOrSelected;

            // The project call runs only when Execute returns true; allOrSelected then carries the
            // scope the user chose.
            if (frmAllOrSelectedDlg.Execute(this, out allOrSelected,
                StrResources.stClearIntercepts, StrResources.stHoles, false))
            {
                // The first argument separates this command from Clear All Intercepts, which
                // passes false.
                _Project.ClearIntercepts(true, allOrSelected);
            }
            // Views are refreshed whether or not the dialog was confirmed.
            _Project.RefreshViews();
        }

        private void mnuToolsHolesClearAllIntercepts_ItemClick(object sender, ItemClickEventArgs e)
        {
            bool allOrSelected = false;
            if (frmAllOrSelectedDlg.Execute(this, out allOrSelected,
                StrResources.stClearAllIntercepts, StrResources.stHoles, false))
            {
                _Project.ClearIntercepts(false, allOrSelected);
            }
            _Project.RefreshViews();
        }

        private void mnuToolsHolesSetTopIntercept_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Unlike most commands here, this one checks for a project first and does not call
            // RefreshViews afterwards.
            if (_Project == null) return;

            _Project.SetTopIntercept();
        }

        private void mnuToolsHolesSetHorizon_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null) return;

            _Project.SetHorizon();
        }

        private void mnuToolsHolesButtCheck_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null) return;

            // The butt-check form is built once, bound to this form, the project and the 3D view;
            // later clicks only show the same instance again.
            if (_ButtCheckTool == null)
            {
                _ButtCheckTool = new frmHolesButtCheck(this, _Project, glControl1);
            }

            _ButtCheckTool.Show();
        }

        private void mnuToolsCreatePolylineMidpoint_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (_Project == null) return;

            _Project.CreateMidpoints();
        }

        private void mnuToolsMWDClearEnergy_ItemClick(object sender, ItemClickEventArgs e)
        {
            bool allOrSelected;

            // Uses the same confirm-then-act pattern as clearing intercepts, and the refresh also
            // runs without confirmation.
            if (frmAllOrSelectedDlg.Execute(this, out allOrSelected,
                StrResources.stClearSpecificEnergy, StrResources.stHoles, false))
            {
                _Project.ClearSpecificEnergy(allOrSelected);
            }
            _Project.RefreshViews();
        }

        /// <summary>
        /// The dummy-to-hole and hole-to-dummy commands are a pair: they call ConvertToHole and
        /// ConvertToDummy.
        /// </summary>
        private void mnuToolsConvertDummyHolesToHoles_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Project.ConvertToHole();
            _Project.RefreshViews();
        }

        private void mnuToolsConvertHolesToDummyHoles_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Project.ConvertToDummy();
            _Project.RefreshViews();
        }

        private void mnuToolsConvertObjectToPoint_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Project.ConvertToPoints(true);
            _Project.RefreshViews();
        }

        private void mnuToolsConvertSelectedToGroup_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Project.GroupPoints(true);
            _Project.RefreshViews();
        }

        private void mnuToolsConvertSelectedToPolyline_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The polyline and polygon commands differ only in the PolylineClassType passed to
            // FormPolyline.
            _Project.FormPolyline(PolylineClassType.Polyline, true);
            _Project.RefreshViews();
        }

        private void mnuToolsConvertSelectedToPolygon_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Project.FormPolyline(PolylineClassType.Polygon, true);
            _Project.RefreshViews();
        }

        private void mnuToolsConvertCirclesToPolygons_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Project.ConvertCirclesToPolygons(true);
            _Project.RefreshViews();
        }

        private void mnuToolsConvertToPolylines_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Project.ConvertPolygonsToPolylines();
            _Project.RefreshViews();
        }

        private void mnuToolsConvertToPolygons_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Project.ConvertPolylinesToPolygons();
            _Project.RefreshViews();
        }

        private void mnuConvertPtsMonitorPts_ItemClick(object sender, ItemClickEventArgs e)
        {
            _Project.ConvertPointsToMonitoring();
            _Project.RefreshViews();
        }

        #region Target Radius
        /// <summary>
        /// Shows the current auto-connect distance as the hole target radius for a short time, and
        /// does nothing without a blast context.
        /// </summary>
        private void barButtonTargetRadius_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (BlastContext.Context == null)
                return;

            BlastContext.Context.HoleTargetRadius = BlastContext.Context.SPDefaultValues.AutoConnectDist;

            // Disabling and then enabling the WinForms timer restarts its interval, so repeated
            // clicks extend the display instead of letting an earlier countdown end it early.
            timerHoleSearchRadius.Enabled = false;
            timerHoleSearchRadius.Enabled = true;

            // Requests a redraw so the new radius appears.
            glControl1.InvalidateView();
        }

        /// <summary>
        /// Saves the spin edit's radius, adjusts its step size and hint, and briefly shows the
        /// radius in the view.
        /// </summary>
        private void spinTargetRadius_EditValueChanged(object sender, EventArgs e)
        {
            // Ignored until the form has finished loading, so values set during start-up are not
            // written back to the context or preferences.
            if (!_FormLoaded)
                return;

            // The spin value is in display units. ConvertExternal turns it into the internal
            // length unit, and any result below 0.05 is raised to 0.05, so a converted 0 is stored
            // as 0.05.
            var dist = UnitsMgr.ConvertExternal((double)spinTargetRadius.Value, UnitType.Length);
            dist = Math.Max(dist, 0.05);

            if (BlastContext.Context != null)
            {
                BlastContext.Context.SPDefaultValues.AutoConnectDist = dist;
            }

            // The value is saved to user preferences under AutoConnectDist even when there is no
            // blast context.
            PreferenceMgr.UserData.SetDouble("AutoConnectDist", dist);

            // The step size grows with the radius: below 2 it is 0.10, from 2 up to but not
            // including 5 it is 0.20, and 5 or more gives 0.50. The thresholds test the
            // internal-unit distance. For example, 3.0 gives a step of 0.20.
            if (dist < 2.0)
            {
                spinTargetRadius.Properties.Increment = 0.10m;
            }
            else if (dist < 5.0)
            {
                spinTargetRadius.Properties.Increment = 0.20m;
            }
            else
            {
                spinTargetRadius.Properties.Increment = 0.50m;
            }
            // Two decimals are used only for a step under 0.10, otherwise one. The hint shows the
            // internal distance in that format, so 3.0 appears as "3.0".
            var valueStr = (spinTargetRadius.Properties.Increment < 0.10m) ? "F2" : "F1";
            barButtonTargetRadius.Hint = string.Format(StrResources.stTargetRadiusHint, dist.ToString(valueStr));

            // Shows the new radius at once and restarts the one-shot timer, as the toolbar button
            // does.
            if (BlastContext.Context != null)
            {
                BlastContext.Context.HoleTargetRadius = dist;
                glControl1.InvalidateView();

                timerHoleSearchRadius.Enabled = false;
                timerHoleSearchRadius.Enabled = true;
            }
        }

        /// <summary>
        /// One-shot timer: it clears the shown radius by setting it to zero, redraws, and then
        /// disables itself so it fires once per restart.
        /// </summary>
        private void timerHoleSearchRadius_Tick(object sender, EventArgs e)
        {
            if (BlastContext.Context != null)
            {
                BlastContext.Context.HoleTargetRadius = 0.0;
                glControl1.InvalidateView();
            }

            timerHoleSearchRadius.Enabled = false;
        }
        #endregion
    }
}
