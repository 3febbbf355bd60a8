/*
 * Reuses the find dialog but changes what is matched. Find next goes through the project's search
 * for the field chosen by the mode, and Find all tests every initiator of each hole against that
 * same field. The mode is set by the Show overload before the base Show opens the window, and it
 * stays until the next call.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Galmevo.CommonDesign;

namespace Galmevo.SPCommon.Forms
{
    // The modeless find dialog for electronic initiators: finds holes by the ID of an initiator, of a wireless booster or of a wireless receiver (the mode).
    public class frmFindHoleByEBSInitIDDlg : frmFindHoleByIDDlg
    {
        private FindHoleMode _Mode = FindHoleMode.ByEBSInitID;

        public frmFindHoleByEBSInitIDDlg()
        {
            Text = "Find hole by initiator ID";
        }

        public FindHoleMode Mode
        {
            get { return _Mode; }
        }

        public void Show(IWin32Window owner, SPBlast project, FindHoleMode mode, FindHoleResultDelegate afterFind, Tuple<string, bool> initialCriteria)
        {
            _Mode = mode;
            // The mode is set first, so a search started right after the window appears already
            // uses it.
            Show(owner, project, afterFind, initialCriteria);
        }

        protected override Tuple<int, int> FindNextCore(string criteria, bool wildcards)
        {
            switch (_Mode)
            {
                case FindHoleMode.ByWirelessBoosterID:
                    return Project.FindNextMatchingHoleByWirelessBoosterID(criteria, wildcards, true);
                case FindHoleMode.ByWirelessDrxID:
                    return Project.FindNextMatchingHoleByWirelessDrxID(criteria, wildcards, true);
                default:
                    return Project.FindNextMatchingHoleByEBSInitID(criteria, wildcards, true);
            }
        }

        protected override Func<BaseHole, bool> AllMatcher(string criteria, bool wildcards)
        {
            // Copied into a local so the matcher keeps the mode it was built with, even if Show
            // changes _Mode later.
            FindHoleMode mode = _Mode;
            return h =>
            {
                SPHole hole = h as SPHole;
                // Holes that are not SPHole never match; a hole matches when any one of its
                // initiators does.
                if (hole == null)
                    return false;
                switch (mode)
                {
                    case FindHoleMode.ByWirelessBoosterID:
                        return hole.EBSInits.Any(i => Matches(i.WirelessBoosterID, criteria, wildcards));
                    case FindHoleMode.ByWirelessDrxID:
                        return hole.EBSInits.Any(i => Matches(i.WirelessDrxID, criteria, wildcards));
                    default:
                        return hole.EBSInits.Any(i => Matches(i.InitID, criteria, wildcards));
                }
            };
        }
    }
}
