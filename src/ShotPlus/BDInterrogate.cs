/*
 * Checks the user's licence either through CosmosLicenceMgr or through the legacy product-key
 * protection dialog, and sets the shared SPFeatures.Variant from the product ID the dialog settles
 * on. Interrogate first asks the licence manager to verify unless UsingLegacyProductKey is set;
 * only other outcomes, or the legacy flag, reach the dialog. SelectLicencingSystem lets the user
 * pick a system, sets that shared flag accordingly, and on the key path calls Interrogate.
 * CheckForProductKey repeats the same dialog setup but calls the dialog's CheckForProductKey
 * instead of CheckProtection, and hands the licence-request flag back to its caller.
 */
using System.Windows.Forms;
using Adapa.WinForms;
using Galmevo.Utils;
using Galmevo.Utils.Forms;
using Galmevo.ShotPlus.Properties;
using Galmevo.SPCommon.Cosmos;
using Cosmos.Authentication;

namespace Galmevo.ShotPlus
{
	/// <summary>
	/// Run the BlackDog Splash Screen and Product Key interrogation
	/// </summary>
	class BDInterrogate
	{
		/// <summary>
		/// Present the user with a choice of BlackDog splash screen or new Licencing System
		/// Pick different dialogs depending on the Licence type for the product
		/// </summary>
		public static bool Interrogate(bool noSplash)
		{
			// If we're using the legacy product key, now check for a licence system.  If we're using the licence system, then we no longer check for the old product key in the BlackDog DLL.
			if (!CosmosLicenceMgr.UsingLegacyProductKey)
			{
				// Verify the licence and request a licence from the server if necessary
				CosmosLicenceResult res = CosmosLicenceMgr.VerifyLicence();
				// NoLicence, CheckInFailure and NotLoggedIn all return true here without showing
				// the dialog, as does IndividualLicence below; any other result falls through to
				// the dialog.
				if (res.VerificationResult == CosmosLicenceResult.CosmosLicenceVerifyResult.NoLicence ||
					res.VerificationResult == CosmosLicenceResult.CosmosLicenceVerifyResult.CheckInFailure ||
					res.VerificationResult == CosmosLicenceResult.CosmosLicenceVerifyResult.NotLoggedIn)
				{
					return true;
				}
				// No valid licence found.  Show dialog for individual products, i.e. products that pick up their own licences.
				else if (res.VerificationResult == CosmosLicenceResult.CosmosLicenceVerifyResult.IndividualLicence)
				{
					return true;
				}
			}
			// Otherwise let the interrogation proceed as per usual (with Blastiq licencing)

			bool bTestingOn = (AppUtils.AppTestConfiguration == AppUtils.TestConfiguration.TestSystem);

			// Display the interrogation dialog, interrogating for the SP variant e
			frmProtectionDlg dlgProtection = new frmProtectionDlg();
			// No trial is offered: the period is zero and TrialProductID is cleared in both
			// branches below.
			dlgProtection.TrialPeriod = 0;
			dlgProtection.NoSplashForm = noSplash;

			using (dlgProtection)
			{
				// The test-system configuration uses the IDs ending in A; either way the dialog
				// starts at the premium ID and searches all three variants.
				if (bTestingOn)
				{
					dlgProtection.ProductID = "SP6PRMA";
					dlgProtection.SearchIDs = new string[] { "SP6ORIA", "SP6PRMA", "SP6STDA" };
					dlgProtection.TrialProductID = "";
				}
				else
				{
					dlgProtection.ProductID = "SP6PRM";
					dlgProtection.SearchIDs = new string[] { "SP6ORI", "SP6PRM", "SP6STD" };
					dlgProtection.TrialProductID = "";
				}

				bool bRequestLicence;
				// A false result ends the method with false before the variant is touched, and
				// bRequestLicence is only acted on after success.
				if (!dlgProtection.CheckProtection(out bRequestLicence, false))
				{
					return false;
				}

				// The previous variant is kept so that a change can be detected once the mapping
				// below has run.
				SPFeatures.SPVariant variantOld = SPFeatures.Variant;
				// The dialog's ProductID decides the variant: for example SP6ORIA gives
				// Professional, SP6PRM gives Premium, and anything else, including SP6STD, gives
				// Standard.
				if (dlgProtection.ProductID == "SP6ORI" || dlgProtection.ProductID == "SP6ORIA")
				{
					SPFeatures.Variant = SPFeatures.SPVariant.Professional;
				}
				else if (dlgProtection.ProductID == "SP6PRM" || dlgProtection.ProductID == "SP6PRMA")
				{
					SPFeatures.Variant = SPFeatures.SPVariant.Premium;
				}
				else
				{
					SPFeatures.Variant = SPFeatures.SPVariant.Standard;
				}

				// If the request fails, UsingLegacyProductKey is left unchanged and the method
				// still returns true.
				if (bRequestLicence)
				{
					if (CosmosLicenceMgr.RequestLicence())
					{
						CosmosLicenceMgr.UsingLegacyProductKey = false;
					}
				}

				if (variantOld != SPFeatures.Variant)
				{
					// Applying for an online lience does send a notification.  But we don't get one if BlackDog is selected, so start it manually.
					NotificationMgr.PostNotification(new NotificationLicenceChanged());
				}

				return true;
			}
		}

		/// <summary>
		/// Allow the user to select between BlastIQ licencing or Product Key licencing
		/// </summary>
		public static bool SelectLicencingSystem()
		{
			// The buttons return ids 1 and 2; any answer other than 1 takes the product-key path.
			int ans = MessageBoxEnh.Show(StrResources.stPickLicenceSystem, StrResources.stPickLicenceSystemCaption, null, MessageBoxIcon.Asterisk,
				new MessageBoxEnhButton(StrResources.stBlastIQLicence, 1, StrResources.stBlastIQLicenceHint, true, false),
				new MessageBoxEnhButton(StrResources.stProductKey, 2, StrResources.stProductKeyHint, false, true));
			if (ans == 1)
			{
				// The flag is cleared before the request, so it stays false even when
				// RequestLicence fails and false is returned.
				CosmosLicenceMgr.UsingLegacyProductKey = false;
				if (!CosmosLicenceMgr.RequestLicence())
				{
					return false;
				}
			}
			else
			{
				CosmosLicenceMgr.UsingLegacyProductKey = true;
				// If we have a local licence then it won't display the dialog, so we can use the autoinstall.  Otherwise, we won't auto-install a licence, and the user must enter it.
				if (BDProtection.Authenticate() != "" && !SPFeatures.UseBlastIQLicence)
				{
					BDProtection bdProt = new BDProtection();
					bdProt.AutoActivateProduct("SP6ORI");
				}
				// UsingLegacyProductKey was just set to true, so Interrogate skips server
				// verification and goes straight to the protection dialog.
				if (!Interrogate(false))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Present the user with a BlackDog splash screen to check if
		/// they have a product key, but without attempting online registration.
		/// This is used at startup, where we check the key before retrieving the database
		/// </summary>
		/// <returns></returns>
		public static bool CheckForProductKey(bool noSplash, out bool requestBlastIqLicence)
		{
			bool bTestingOn = (AppUtils.AppTestConfiguration == AppUtils.TestConfiguration.TestSystem);

			// Cleared up front so the caller sees false unless the dialog reports a request.
			requestBlastIqLicence = false;

			frmProtectionDlg dlgProtection = new frmProtectionDlg();
			dlgProtection.TrialPeriod = 0;
			dlgProtection.NoSplashForm = noSplash;
			using (dlgProtection)
			{
				if (bTestingOn)
				{
					dlgProtection.ProductID = "SP6PRMA";
					dlgProtection.SearchIDs = new string[] { "SP6ORIA", "SP6PRMA", "SP6STDA" };
					dlgProtection.TrialProductID = "";
				}
				else
				{
					dlgProtection.ProductID = "SP6PRM";
					dlgProtection.SearchIDs = new string[] { "SP6ORI", "SP6PRM", "SP6STD" };
					dlgProtection.TrialProductID = "";
				}

				// On failure the variant is left as it was, and the out flag holds whatever the
				// dialog set.
				if (!dlgProtection.CheckForProductKey(out requestBlastIqLicence, false))
				{
					// The result here needs to be different, because we don't want to quit after a 
					// first-time failure, we want to activate.  If we've already gone through a
					// first activation, then we should quit if failure.
					return false;
				}

				// Same mapping as in Interrogate, but no change notification is posted from this
				// method.
				if (dlgProtection.ProductID == "SP6ORI" || dlgProtection.ProductID == "SP6ORIA")
				{
					SPFeatures.Variant = SPFeatures.SPVariant.Professional;
				}
				else if (dlgProtection.ProductID == "SP6PRM" || dlgProtection.ProductID == "SP6PRMA")
				{
					SPFeatures.Variant = SPFeatures.SPVariant.Premium;
				}
				else
				{
					SPFeatures.Variant = SPFeatures.SPVariant.Standard;
				}

				// A successful request switches the shared flag off the legacy key; a failed one
				// leaves it as it was.
				if (requestBlastIqLicence)
				{
					if (CosmosLicenceMgr.RequestLicence())
					{
						CosmosLicenceMgr.UsingLegacyProductKey = false;
					}
				}

				return true;
			}
		}
	}
}
