/*
 * Maps the licensed program variant, held in one mutable static, onto on/off feature gates. Each
 * gate recomputes from Variant on every read, so setting Variant once after licensing switches all
 * features together. The gates fall into three tiers: any non-Standard variant, only Enterprise or
 * SPFull, and AdvBlastSurvey, which adds Professional to the top tier.
 */
using Adapa.WinForms;

namespace Galmevo.Utils
{
    public enum BDAlertType { NewMessage, Warning, Error }

    public enum BDProductInstallKeyStatus { Inactive, Activated, Revoked, Expired }

    /// <summary>
    /// The program variant that the licence grants, and the features that it turns on.
    /// </summary>
    public static class SPFeatures
    {
        /// <summary>
        /// Galmevo is an alias of Professional, so both have value 2 and compare equal. Enterprise
        /// continues at 3 and SPFull at 4.
        /// </summary>
        public enum SPVariant { Standard, Premium, Professional, Galmevo = Professional, Enterprise, SPFull }

        public static SPVariant Variant { get; set; } = SPVariant.Standard;

        private static bool Full { get { return Variant == SPVariant.SPFull || Variant == SPVariant.Enterprise; } }

        private static bool AtLeastPremium { get { return Variant != SPVariant.Standard; } }

        public static string AppDisplayName { get { return AppUtils.ApplicationName + " " + Variant; } }

        /// <summary>
        /// The licensing system: false uses the legacy product keys.
        /// </summary>
        public static bool UseBlastIQLicence { get { return AppUtils.UserData != null && AppUtils.UserData.asBool("Licence/UseBlastIQLicence", false); } }

        /// <summary>
        /// True only for Standard, the exact opposite of AtLeastPremium.
        /// </summary>
        public static bool PyrotechnicsOnly { get { return Variant == SPVariant.Standard; } }
        public static bool StrataBlasting { get { return AtLeastPremium; } }
        public static bool AllowWebGen100 { get { return Full; } }
        public static bool AllowWebGen200 { get { return Full; } }
        public static bool Allow24Intercepts { get { return Full; } }
        public static bool AllowAvmOnline { get { return AtLeastPremium; } }
        public static bool AllowMonteCarlo { get { return Full; } }
        public static bool AllowDragonDet { get { return Full; } }
        public static bool AllowLoggerII { get { return Full; } }
        public static bool AllowGalmevoInternal { get { return Full; } }
        public static bool BlastSurvey { get { return AtLeastPremium; } }
        /// <summary>
        /// A Premium licence gets StrataBlasting but not this, while Professional or Galmevo get
        /// this but not AllowMonteCarlo.
        /// </summary>
        public static bool AdvBlastSurvey { get { return Full || Variant == SPVariant.Professional; } }
        public static bool VibrationModel { get { return AtLeastPremium; } }
        public static bool UseMWD { get { return AtLeastPremium; } }
        public static bool UseBML { get { return Full; } }
        public static bool LaserSurvey { get { return AtLeastPremium; } }
        public static bool AdvLoadingRules { get { return AtLeastPremium; } }
        public static bool AdvHoleLayout { get { return AtLeastPremium; } }
        public static bool UseHorizons { get { return AtLeastPremium; } }
        public static bool ResourceUpdate { get { return AtLeastPremium; } }
        public static bool ReportMgr { get { return AtLeastPremium; } }
        public static bool DesignReports { get { return AtLeastPremium; } }

        /// <summary>
        /// The add-ons of the BlastIQ licence, comma separated.
        /// </summary>
        public static string CosmosFeatures { get; set; } = "";
    }
}
