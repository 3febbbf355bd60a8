/*
 * Registers a single General page with the application settings manager and seeds default user
 * settings. Instance returns one object held in a static field of a nested class, and the private
 * constructor stops other code from creating more. Initialize is meant to run once: it registers
 * that instance, then sets defaults for the General keys; afterwards CreateSettingsPage and
 * GetSettingPageNames serve that one page.
 */
using Adapa.WinForms;
using Galmevo.ShotPlus;
using Galmevo.ShotPlus.Forms;

namespace Galmevo.ShotPlus
{
	public class GeneralOptions : IModuleAppSettings
	{
		//	Static data
		public static string OPTION_PAGE_GENERAL = "General";

		#region Singleton implementation
		//----------------------------------------------------------------------

		/// <summary>Singleton object instance</summary>
		public static GeneralOptions Instance
		{
			get { return Nested.GeneralOptions; }
		}

		/// <summary>Static inner class to hold singleton</summary>
		class Nested
		{
			static internal readonly GeneralOptions GeneralOptions = new GeneralOptions();
		}

		// Prevent explicit instance initialisation and copying
		private GeneralOptions()
		{
		}

		//----------------------------------------------------------------------
		#endregion

		/// <summary>See <see cref="IModuleAppSettings.CreateSettingsPage(string)" /></summary>
		public IModuleAppSettingsPage CreateSettingsPage(string name)
		{
			// Only the exact General page name builds a control; any other name returns null.
			if (name == OPTION_PAGE_GENERAL)
				return new ucGeneralOptions();
			return null;
		}

		/// <summary>See <see cref="IModuleAppSettings.GetSettingPageNames()" /></summary>
		public ModuleAppSettingsItem[] GetSettingPageNames()
		{
			ModuleAppSettingsItem[] names = new ModuleAppSettingsItem[1];
			names[0].PageName = OPTION_PAGE_GENERAL;
			// No data container is attached to the page entry.
			names[0].DataContainer = null;
			return names;
		}

		// One time initialization
		public static void Initialize()
		{
			// Registration comes before the defaults, and both go through the singleton instance.
			AppSettingsMgr.RegisterModule(Instance);

			// Defaults are stored as the strings "true" or "false" under keys prefixed with the
			// page name.
			AppUtils.UserData.SetDefault("General/ShowProgramStartup", "true");
			AppUtils.UserData.SetDefault("General/ShowNewBlastAssistant", "true");
			AppUtils.UserData.SetDefault("General/SnapObjects", "true");
			AppUtils.UserData.SetDefault("General/BlackBackground", "false");
			AppUtils.UserData.SetDefault("General/ShowHints", "true");
			AppUtils.UserData.SetDefault("General/SnapSelectedOnly", "true");
		}
	}
}
