/*
 * Compares the string resources of the invariant culture with those of the current UI language. It
 * lists every string that has no translation, or whose translation equals the original text, and
 * counts how many of all strings that is.
 */
using System.Collections;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;

namespace Galmevo.SPCommon.Forms
{
    // Help > Check translation: lists the program's strings that the current language does not translate.
    public class frmTranslationCheck : SPDialogBase
    {
        public frmTranslationCheck(ResourceManager resources, CultureInfo culture)
            : base("Check translation")
        {
            MakeCloseOnly();
            DataGridView grid = AddGrid(560, 320);
            grid.Columns.Add("Key", "String");
            grid.Columns.Add("Text", "Untranslated text");
            int total = 0;
            int missing = 0;
            ResourceSet neutral = resources.GetResourceSet(CultureInfo.InvariantCulture, true, true);
            // The translated set is looked up for the culture itself and then for its parent, with
            // no further fallback. For a neutral culture or the invariant culture none is read, so
            // every string is listed.
            ResourceSet translated = culture.IsNeutralCulture || culture.Equals(CultureInfo.InvariantCulture)
                ? null
                : resources.GetResourceSet(culture, true, false) ?? resources.GetResourceSet(culture.Parent, true, false);
            if (neutral != null)
            {
                foreach (DictionaryEntry entry in neutral)
                {
                    // Non-string resources such as images are skipped and not counted in the
                    // total.
                    if (!(entry.Value is string))
                        continue;
                    total++;
                    string key = (string)entry.Key;
                    string text = translated == null ? null : translated.GetString(key);
                    // A translation equal to the original text also counts as missing.
                    if (text == null || text == (string)entry.Value)
                    {
                        missing++;
                        grid.Rows.Add(key, entry.Value);
                    }
                }
            }
            AddText(string.Format("Language {0}: {1} of {2} strings are not translated.", culture.DisplayName, missing, total));
        }

        public static void Execute(IWin32Window owner)
        {
            using (frmTranslationCheck dlg = new frmTranslationCheck(Galmevo.ShotPlus.Properties.StrResources.ResourceManager, CultureInfo.CurrentUICulture))
            {
                dlg.ShowDialog(owner);
            }
        }
    }
}
