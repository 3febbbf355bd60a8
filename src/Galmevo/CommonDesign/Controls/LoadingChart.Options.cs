/*
 * Applies saved chart preferences: depths on the left, products, and strata lines at the stem,
 * then repaints.
 */
using Galmevo.SPCommon;

namespace Galmevo.CommonDesign.Controls
{
    public partial class LoadingChart
    {
        public void SetOptions(LoadingChartPrefs prefs)
        {
            // Null preferences leave every setting unchanged.
            if (prefs == null)
                return;
            DepthPosition = prefs.ShowDepths ? LoadDiaShowPosition.LHS : LoadDiaShowPosition.None;
            ShowExpl = prefs.ShowProducts;
            InterceptPosition = prefs.ShowStrata ? LoadDiaShowPosition.Stem : LoadDiaShowPosition.None;
            Invalidate();
        }
    }
}
