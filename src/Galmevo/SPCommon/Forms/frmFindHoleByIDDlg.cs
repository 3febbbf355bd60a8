/*
 * A modeless search window whose OK and Cancel buttons are repurposed: OK runs Find next, and
 * Cancel calls Close instead of returning a dialog result. Show stores the project and the
 * callback before the window appears. Each search refreshes the views and reports through the
 * callback. Subclasses change what is searched by overriding FindNextCore and AllMatcher, while
 * Matches is the shared text test.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Galmevo.CommonDesign;
using Galmevo.EVLibrary;

namespace Galmevo.SPCommon.Forms
{
    // Reports a find: the text searched, whether wildcards were on, the number of matches and which one was selected (null: all were).
    public delegate void FindHoleResultDelegate(string criteria, bool wildcardsAllowed, int numMatches, int? matchIndex);

    // The modeless find dialog: a text to look for, with * and ? wildcards; Find next selects the next matching hole, Find all selects every one.
    public class frmFindHoleByIDDlg : SPDialogBase
    {
        private readonly TextBox _Criteria;
        private readonly CheckBox _Wildcards;
        private readonly Button _FindAll;
        private SPBlast _Project;
        private FindHoleResultDelegate _AfterFind;

        public frmFindHoleByIDDlg()
            : base("Find hole by ID")
        {
            _Criteria = AddTextBox("Find", "");
            _Wildcards = AddCheck("Allow wildcards (* and ?)", true);
            BtnOK.Text = "Find next";
            // DialogResult None on both buttons stops a click from closing the window, so it stays
            // open between searches.
            BtnOK.DialogResult = DialogResult.None;
            BtnOK.Click += (s, e) => FindNext();
            BtnCancel.Text = "Close";
            BtnCancel.DialogResult = DialogResult.None;
            BtnCancel.Click += (s, e) => Close();
            _FindAll = AddRow(new Button { Text = "Find all", AutoSize = true });
            _FindAll.Click += (s, e) => FindAll();
        }

        protected SPBlast Project
        {
            get { return _Project; }
        }

        public void Show(IWin32Window owner, SPBlast project, FindHoleResultDelegate afterFind, Tuple<string, bool> initialCriteria)
        {
            _Project = project;
            _AfterFind = afterFind;
            if (initialCriteria != null)
            {
                _Criteria.Text = initialCriteria.Item1 ?? "";
                _Wildcards.Checked = initialCriteria.Item2;
            }
            Show(owner);
            _Criteria.Focus();
        }

        public static bool Matches(string text, string criteria, bool wildcards)
        {
            // Null text or criteria count as empty; both sides are trimmed and case is ignored.
            text = text ?? "";
            criteria = criteria ?? "";
            if (!wildcards)
                return string.Equals(text.Trim(), criteria.Trim(), StringComparison.OrdinalIgnoreCase);
            // The criteria are escaped so regex characters match literally, then the escaped \*
            // and \? become .* and ., anchored to the whole text. Example: A1* becomes ^A1.*$,
            // which matches A1, A12 and a1 but not BA1.
            string pattern = "^" + Regex.Escape(criteria.Trim()).Replace("\\*", ".*").Replace("\\?", ".") + "$";
            return Regex.IsMatch(text.Trim(), pattern, RegexOptions.IgnoreCase);
        }

        protected virtual Tuple<int, int> FindNextCore(string criteria, bool wildcards)
        {
            // The returned pair is read by FindNext as the index of the match followed by the
            // number of matches.
            return _Project.FindNextMatchingHoleByID(criteria, wildcards, true);
        }

        protected virtual Func<BaseHole, bool> AllMatcher(string criteria, bool wildcards)
        {
            return h => Matches(h.HoleID, criteria, wildcards);
        }

        private void FindNext()
        {
            // Does nothing until Show has supplied a project.
            if (_Project == null)
                return;
            Tuple<int, int> result = FindNextCore(_Criteria.Text, _Wildcards.Checked);
            _Project.RefreshViews();
            _AfterFind?.Invoke(_Criteria.Text, _Wildcards.Checked, result.Item2, result.Item1);
        }

        private void FindAll()
        {
            if (_Project == null)
                return;
            Func<BaseHole, bool> match = AllMatcher(_Criteria.Text, _Wildcards.Checked);
            var holes = _Project.FindMatchingHoles(match).Cast<BaseEntity>().ToList();
            // Every matching hole is selected in one call, and the callback gets the count with no
            // single index.
            _Project.SelectRange(holes, true, true);
            _Project.RefreshViews();
            _AfterFind?.Invoke(_Criteria.Text, _Wildcards.Checked, holes.Count, null);
        }
    }
}
