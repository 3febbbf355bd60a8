/*
 * Tests the licensing side of the program: the product-key manager form, the About form, the
 * consent dialog, the licence check, key files, the installation ID and the product catalogue.
 * xUnit builds a new instance for every test, so the constructor's cleanup runs before each one.
 * Each test then puts its own inputs on disk: a saved inactive key, a catalogue cache or a
 * serialized licence. Forms are driven on an STA thread through TestSession.RunSta, with a
 * DialogAnswerer pressing dialog buttons and recording their text. Private members are reached by
 * reflection through Field and Invoke. The "UI" collection keeps these tests from running in
 * parallel with the other UI test classes, which share the same files and static state.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Adapa.WinForms;
using Galmevo.Protection;
using Galmevo.ShotPlus;
using Galmevo.ShotPlus.Forms;
using Galmevo.SPCommon.Cosmos;
using Galmevo.Utils;
using GalmevoProt;
using Xunit;

namespace ShotPlus.Tests
{
    [Collection("UI")]
    public class LicensingTests
    {
        /// <summary>
        /// Its product ID is SP6PRM, as the key-manager tests read it back, and SaveInactiveKey
        /// stores it as SP6PRM.dat.
        /// </summary>
        private const string PremiumKey = "SP6PRM-04000-00DNM";
        /// <summary>
        /// Its product, BLTDSK, is in the catalogue the add-key test writes, and that test asserts
        /// that no BLTDSK.dat appears.
        /// </summary>
        private const string DesktopKey = "BLTDSK-04000-056GC";

        public LicensingTests()
        {
            TestSession.Start();
            // Only install.dat survives, so no key saved by an earlier test is listed or read by
            // the next one.
            foreach (string file in Directory.GetFiles(TestSession.ProtectionFolder, "*.dat"))
            {
                if (Path.GetFileName(file) != "install.dat")
                {
                    File.Delete(file);
                }
            }
            // With the catalogue cache gone, the only products known are those a test writes with
            // WriteCatalogue.
            File.Delete(Path.Combine(AdapaWinUtils.AppDataFolder(new BDConfiguration().CONFIG_CACHE_FOLDER, false), BDConfiguration.CONFIG_CACHE_FILE));
            // The deleted flag is not checked, because the file is often already absent.
            CosmosLicenceMgr.DeleteLicenceFile(out bool deleted);
            // Legacy product-key mode is the default for every test; the About test switches it
            // off and then back on.
            CosmosLicenceMgr.UsingLegacyProductKey = true;
        }

        private static void SaveInactiveKey(string key)
        {
            // The key is parsed and saved without activation. GetStatus on the file reads
            // Inactive, and ValidActivation fails, as AKeyFileReadsBackAsSaved asserts.
            var installKey = new BDProductInstallKey { ProductKey = new ProductKey(key) };
            // The product ID is copied from the parsed key so that the file is named after it:
            // SP6PRM.dat for PremiumKey.
            installKey.ProductID = installKey.ProductKey.ProductID;
            // Any result from SaveFile other than 0 fails the calling test at this point.
            Assert.Equal(0, installKey.SaveFile());
        }

        /// <summary>
        /// The catalogue cache that the configuration service would have written, for the given products.
        /// </summary>
        private static void WriteCatalogue(params string[] productIds)
        {
            // Each ID becomes one Product element with an English description and InternalOnly set
            // to false. For example, "SP6PRM" gives the name "SP6PRM name" and the description
            // "SP6PRM description".
            string products = string.Concat(productIds.Select(id =>
                $"<Product><ID>{id}</ID><Name>{id} name</Name><Description lang='en'>{id} description</Description><InternalOnly>false</InternalOnly></Product>"));
            var config = new BDConfiguration();
            string folder = AdapaWinUtils.AppDataFolder(config.CONFIG_CACHE_FOLDER, false);
            // The XML is passed through PrefValidator.Confige before being written; it is not
            // stored as plain text.
            File.WriteAllText(Path.Combine(folder, BDConfiguration.CONFIG_CACHE_FILE),
                PrefValidator.Confige($"<Configuration><Production><Keys>{products}</Keys></Production></Configuration>"));
        }

        private static T Field<T>(object owner, string name)
        {
            // GetField returns null for a name that does not match a private instance field, so a
            // misspelt name fails with a NullReferenceException.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        private static void Invoke(object owner, string method, params object[] args)
        {
            // The handler gets exactly the arguments given. An exception it throws arrives wrapped
            // in a TargetInvocationException.
            owner.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, args);
        }

        [Fact]
        public void ProductKeyManagerListsKeysAndDeletesAnInvalidKeyFile()
        {
            SaveInactiveKey(PremiumKey);
            string badFile = Path.Combine(TestSession.ProtectionFolder, "BROKEN.dat");
            // Sixteen arbitrary bytes make a .dat file that the form cannot read as a key.
            File.WriteAllBytes(badFile, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 });

            TestSession.RunSta(() =>
            {
                // Every dialog is answered with OK, and its text is kept in dialogs.Messages.
                using (var dialogs = new DialogAnswerer(f => DialogAnswerer.Click(f, "OK")))
                using (var form = new frmProductKeyMgr())
                {
                    form.Show();
                    // Pumping messages lets the form's load run; the key files are read there.
                    Application.DoEvents();
                    var keys = (System.Collections.Generic.List<BDProductInstallKey>)Field<DevExpress.XtraGrid.GridControl>(form, "gridKeys").DataSource;
                    // Only the good key is listed, because the broken file is rejected while
                    // loading.
                    Assert.Equal(new[] { "SP6PRM" }, keys.Select(k => k.ProductID));
                    Assert.False(File.Exists(badFile));
                    // The rejected file is both deleted and named in a message.
                    Assert.Contains(dialogs.Messages, m => m.Contains("Invalid product key") && m.Contains("BROKEN.dat"));
                    form.Close();
                }
            });
        }

        [Fact]
        public void AddingAKeyReportsEachResult()
        {
            WriteCatalogue("SP6PRM", "BLTDSK");
            SaveInactiveKey(PremiumKey);
            TestSession.RunSta(() =>
            {
                using (var dialogs = new DialogAnswerer(f => DialogAnswerer.Click(f, "OK")))
                using (var form = new frmProductKeyMgr())
                {
                    form.Show();
                    Application.DoEvents();
                    var edit = Field<DevExpress.XtraEditors.TextEdit>(form, "editNewKey");
                    var add = Field<DevExpress.XtraEditors.SimpleButton>(form, "btnAddKey");
                    // The inputs are, in order: empty text, text not shaped like a key, a
                    // key-shaped string, the premium key that is already saved, and the desktop
                    // key.
                    foreach (string key in new[] { "", "NOT A KEY", "SP6XWEB2-04000-06WYR", PremiumKey, DesktopKey })
                    {
                        edit.Text = key;
                        add.PerformClick();
                    }
                    // Only messages equal to one of the resources stProductKeyMgr1 to
                    // stProductKeyMgr18 are kept. They must be exactly these five, one per input
                    // and in input order.
                    Assert.Equal(Properties.Strings(
                        "stProductKeyMgr1", "stProductKeyMgr4", "stProductKeyMgr13", "stProductKeyMgr3", "stProductKeyMgr10"),
                        dialogs.Messages.Where(m => Properties.Strings(Enumerable.Range(1, 18).Select(n => "stProductKeyMgr" + n).ToArray()).Contains(m)).ToArray());
                    Assert.False(File.Exists(Path.Combine(TestSession.ProtectionFolder, "BLTDSK.dat")));
                    form.Close();
                }
            });
        }

        [Fact]
        public void AKeyCanBeDeletedAndCopied()
        {
            SaveInactiveKey(PremiumKey);
            TestSession.RunSta(() =>
            {
                // Confirmations get Yes and every other dialog gets OK; Click returns false when a
                // form has no such button, so the chain moves on to the next.
                using (var dialogs = new DialogAnswerer(f => DialogAnswerer.Click(f, "Yes") || DialogAnswerer.Click(f, "OK")))
                using (var form = new frmProductKeyMgr())
                {
                    form.Show();
                    Application.DoEvents();
                    // The handler is called with 0 as its single argument, like the delete below,
                    // and acts on the one listed key.
                    Invoke(form, "CopyLicenceKey_Click", 0);
                    System.Threading.Thread.Sleep(500);
                    // The clipboard is read on this same STA thread, after a short pause.
                    Assert.Equal(PremiumKey, Clipboard.GetText());

                    Invoke(form, "DeleteLicense_Click", 0);
                    Assert.False(File.Exists(Path.Combine(TestSession.ProtectionFolder, "SP6PRM.dat")));
                    // The delete empties the key list held by the form's protection object as well
                    // as removing the file.
                    Assert.Empty(Field<System.Collections.Generic.List<BDProductInstallKey>>(Field<BDProtection>(form, "_protection"), "_ProductKeys"));
                    form.Close();
                }
            });
        }

        [Fact]
        public void AboutShowsTheLicenceHolderAndItsDates()
        {
            var expiry = DateTime.UtcNow.Date.AddDays(10);
            var licence = new CosmosLicence();
            licence.LicenseDetails.IssuedTo = "Jo Blaster";
            licence.LicenseDetails.SiteName = "North pit";
            licence.LicenseDetails.ExpiryDate = expiry;
            licence.LicenseDetails.SiteLicenseExpiryDate = expiry.AddDays(100);
            Directory.CreateDirectory(Path.GetDirectoryName(CosmosLicenceMgr.LicenceFile));
            // The licence is written with XmlSerializer straight to the path CosmosLicenceMgr
            // reads from.
            using (var stream = File.Create(CosmosLicenceMgr.LicenceFile))
            {
                new System.Xml.Serialization.XmlSerializer(typeof(CosmosLicence)).Serialize(stream, licence);
            }
            // With legacy mode off, the About form takes its details from this licence file.
            CosmosLicenceMgr.UsingLegacyProductKey = false;

            TestSession.RunSta(() =>
            {
                using (var form = new frmAbout())
                {
                    Assert.Equal("Jo Blaster", Field<Control>(form, "lblUserName").Text);
                    // The label named lblEmailAddress shows the site name.
                    Assert.Equal("North pit", Field<Control>(form, "lblEmailAddress").Text);
                    // StartsWith allows text after the date; "d" is the current culture's short
                    // date format.
                    Assert.StartsWith(expiry.ToString("d"), Field<Control>(form, "lblExpires").Text);
                    Assert.StartsWith(expiry.AddDays(100).ToString("d"), Field<Control>(form, "lblLicExpires").Text);
                }
            });
            CosmosLicenceMgr.UsingLegacyProductKey = true;
            // With legacy mode back on, the same licence file is ignored and the labels fall back
            // to the unknown-user and unknown-expiry strings.
            TestSession.RunSta(() =>
            {
                using (var form = new frmAbout())
                {
                    Assert.Equal(Properties.Strings("stUnknownUser")[0], Field<Control>(form, "lblUserName").Text);
                    Assert.Equal(Properties.Strings("stUnknownExpiryDate")[0], Field<Control>(form, "lblLicExpires").Text);
                }
            });
        }

        [Fact]
        public void ConsentIsAskedOnceForEachVersionOfItsText()
        {
            string file = Path.Combine(AppUtils.ExePath(), "CEIP", "CEIP.en.rtf");
            string original = File.ReadAllText(file);
            // Resetting CEIP/en/Crc to 0 makes the first call treat the current text as not yet
            // agreed to.
            AppUtils.UserData.SetInteger("CEIP/en/Crc", 0);
            try
            {
                TestSession.RunSta(() =>
                {
                    int shown = 0;
                    // Only the consent form has a CheckEdit. It is counted, ticked and continued,
                    // while every other form returns false and is left to the default handling.
                    Func<Form, bool> agree = f =>
                    {
                        var check = DialogAnswerer.AllControls(f).OfType<DevExpress.XtraEditors.CheckEdit>().FirstOrDefault();
                        if (check == null)
                        {
                            return false;
                        }
                        shown++;
                        check.Checked = true;
                        return DialogAnswerer.Click(f, "Continue");
                    };
                    using (new DialogAnswerer(agree))
                    {
                        Assert.True(frmCEIP.Execute(null));
                        Assert.True(frmCEIP.Execute(null));
                        // The second call returns true without showing the form again, so shown
                        // stays at 1.
                        Assert.Equal(1, shown);
                        Assert.True(AppUtils.UserData.asBool("AcceptedCEIP", false));

                        // Replacing every "}" with " Changed.}" alters the text, and the next call
                        // asks again.
                        File.WriteAllText(file, original.Replace("}", " Changed.}"));
                        Assert.True(frmCEIP.Execute(null));
                        Assert.Equal(2, shown);
                    }
                });
            }
            finally
            {
                // The consent text is put back even if an assertion fails, so later runs see the
                // shipped file.
                File.WriteAllText(file, original);
            }
        }

        [Fact]
        public void WithoutAnActivatedKeyTheLicenceCheckFails()
        {
            SaveInactiveKey(PremiumKey);
            TestSession.RunSta(() =>
            {
                using (var dialogs = new DialogAnswerer(f => DialogAnswerer.Click(f, "Close")))
                {
                    // An inactive key alone does not pass the check; exactly one dialog is raised
                    // and closed.
                    Assert.False(BDInterrogate.Interrogate(false));
                    Assert.Single(dialogs.Dialogs);
                }
            });
        }

        [Fact]
        public void AKeyFileReadsBackAsSaved()
        {
            SaveInactiveKey(PremiumKey);
            var key = new BDProductInstallKey(Path.Combine(TestSession.ProtectionFolder, "SP6PRM.dat"));
            Assert.Equal(PremiumKey, key.Key);
            Assert.Equal(BDProductInstallKeyStatus.Inactive, key.GetStatus());
            Assert.True(key.Valid());
            // The key was never activated, so it does not validate against this machine's
            // installation ID.
            Assert.False(key.ValidActivation(new BDInstallationID().ID));
        }

        [Fact]
        public void TheInstallationIdIsStableOnOneMachine()
        {
            var first = new BDInstallationID();
            var second = new BDInstallationID();
            // Two instances built separately must agree, so the ID does not depend on the
            // instance.
            Assert.Equal(first.ID, second.ID);
            Assert.True(second.Valid());
            // The ID must not be sixteen zero bytes.
            Assert.NotEqual(new byte[16], second.ID);
        }

        [Fact]
        public void TheCatalogueKeepsValidProductsInNameOrder()
        {
            var config = new BDConfiguration();
            // Loaded with language "de". C3 has no description and is dropped. The Beta section
            // and the XML comment are ignored, so X never appears.
            config.LoadFile(false, "de",
                "<Configuration><Production><Keys>" +
                "<Product><ID>B2</ID><Name>Zeta</Name><Description lang='en'>en text</Description><Regions><R>au</R></Regions></Product>" +
                "<Product><ID>A1</ID><Name>Alpha</Name><Description lang='de'>de text</Description><Enabled>false</Enabled></Product>" +
                "<Product><ID>C3</ID><Name>NoDescription</Name></Product>" +
                "<!-- comment --></Keys></Production><Beta><Keys><Product><ID>X</ID><Name>Beta</Name><Description>d</Description></Product></Keys></Beta></Configuration>");
            Assert.True(config.Valid);
            // A1 (Alpha) comes before B2 (Zeta): the order follows the names, not the XML order.
            // A1 is kept even though it is disabled.
            Assert.Equal(new[] { "A1", "B2" }, config.Keys.Select(k => k.ID));
            // GetKey matches "a1" to A1 regardless of case, and the German description is chosen
            // for "de".
            Assert.Equal("de text", config.GetKey("a1").Description);
            // B2 has only an English description, which is used for the "de" request.
            Assert.Equal("en text", config.GetKey("B2").Description);
            Assert.False(config.GetKey("A1").Enabled);
            // The region "au" listed for B2 matches "AU" regardless of case, and a region not
            // listed is refused.
            Assert.True(config.GetKey("B2").AllowedRegion("AU"));
            Assert.False(config.GetKey("B2").AllowedRegion("US"));
            // Assert.Throws needs the exact type System.Exception, raised for a configuration that
            // has no Production keys.
            Assert.Throws<Exception>(() => config.LoadFile(false, "en", "<Configuration/>"));
        }
    }

    /// <summary>
    /// Looks up each named string in the program's string resources, in order.
    /// ResourceManager.GetString gives null for a name that is missing.
    /// </summary>
    internal static class Properties
    {
        public static string[] Strings(params string[] names)
        {
            return names.Select(n => Galmevo.ShotPlus.Properties.StrResources.ResourceManager.GetString(n)).ToArray();
        }
    }
}
