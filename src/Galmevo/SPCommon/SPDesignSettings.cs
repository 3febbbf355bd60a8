// The design settings pages of the settings dialog: new holes and lines, and the loading rules' defaults, kept in the user's preferences.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Adapa.WinForms;

namespace Galmevo.SPCommon
{
	/// <summary>
	/// Builds a settings page from a list of numeric preferences, each tuple being (preference key,
	/// label, default value, upper limit). Every entry becomes a labelled box whose lower limit is
	/// always zero, and SaveSettings later writes every box back under its key.
	/// </summary>
	public class PreferenceNumbersPage : UserControl, IModuleAppSettingsPage
	{
		/// <summary>
		/// Keeps each preference key with its box, in construction order, so SaveSettings can store
		/// the values without the original field list.
		/// </summary>
		private readonly List<Tuple<string, NumericUpDown>> _Fields = new List<Tuple<string, NumericUpDown>>();

		public PreferenceNumbersPage(IEnumerable<Tuple<string, string, double, double>> fields)
		{
			// Lays out two columns: labels in a fixed 200-pixel column, boxes in the rest.
			// AutoScroll lets a long list scroll.
			var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200));
			layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			foreach (Tuple<string, string, double, double> f in fields)
			{
				// The box accepts only 0 to Item4, so a preference can never be saved as negative
				// or above its limit.
				var box = new NumericUpDown { DecimalPlaces = 2, Minimum = 0, Maximum = (decimal)f.Item4, Width = 100 };
				// Item3 is the fallback both for asDouble and when UserData is null. The result is
				// clamped into 0..Item4 before assignment, because NumericUpDown throws when Value
				// is set outside Minimum..Maximum. Example: a stored hole spacing of 150 with
				// limit 100 shows as 100.
				box.Value = (decimal)Math.Max(0.0, Math.Min(f.Item4, AppUtils.UserData?.asDouble(f.Item1, f.Item3) ?? f.Item3));
				// Label first, then box, so the two-column table fills each row as label and
				// value.
				layout.Controls.Add(new Label { Text = f.Item2, AutoSize = true, Anchor = AnchorStyles.Left });
				layout.Controls.Add(box);
				_Fields.Add(Tuple.Create(f.Item1, box));
			}
			Controls.Add(layout);
		}

		/// <summary>
		/// When UserData is null nothing is stored, but the notification is still posted.
		/// </summary>
		public void SaveSettings()
		{
			foreach (Tuple<string, NumericUpDown> f in _Fields)
				AppUtils.UserData?.SetDouble(f.Item1, (double)f.Item2.Value);
			NotificationMgr.PostNotification(new NotifyPreferencesUpdated());
		}
	}

	public class SPDesignSettings : IModuleAppSettings
	{
		public const string OPTION_PAGE = "Design";

		public IModuleAppSettingsPage CreateSettingsPage(string name)
		{
			// Any page name other than OPTION_PAGE yields null.
			if (name != OPTION_PAGE)
				return null;
			// Each entry is (key, label, default, maximum). Example: hole spacing starts at 3.0 m
			// and cannot exceed 100.
			return new PreferenceNumbersPage(new[]
			{
				Tuple.Create("SPDesign/HoleSpacing", "Hole spacing (m)", 3.0, 100.0),
				Tuple.Create("SPDesign/HoleLength", "Hole length (m)", 10.0, 500.0),
				Tuple.Create("AutoConnectDist", "Connection distance (m)", 1.0, 100.0),
				Tuple.Create("SPDesign/ContourInterval", "Contour interval (m)", 1.0, 500.0),
			});
		}

		public ModuleAppSettingsItem[] GetSettingPageNames()
		{
			return new[] { new ModuleAppSettingsItem { PageName = OPTION_PAGE } };
		}
	}

	public class OldHoleLoadingRulesSettings : IModuleAppSettings
	{
		public const string OPTION_PAGE = "Loading rules";

		public IModuleAppSettingsPage CreateSettingsPage(string name)
		{
			if (name != OPTION_PAGE)
				return null;
			// Density starts at 0.85 and is capped at 2.0. Like every page built this way, it
			// cannot go below 0.
			return new PreferenceNumbersPage(new[]
			{
				Tuple.Create("LoadingRules/Stemming", "Stemming (m)", 2.5, 50.0),
				Tuple.Create("LoadingRules/Density", "Product density (g/cc)", 0.85, 2.0),
			});
		}

		public ModuleAppSettingsItem[] GetSettingPageNames()
		{
			return new[] { new ModuleAppSettingsItem { PageName = OPTION_PAGE } };
		}
	}
}
