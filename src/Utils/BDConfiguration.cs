/*
 * Keeps the list of product keys parsed from an XML configuration that is cached as a file in an
 * app-data folder. ReadCachedFile loads that file when the beta/culture constructor runs.
 * UpdateCachedFile fetches fresh XML from the web service, writes it to a temporary file, swaps it
 * in under the cache name and parses it. Both paths pass the text through PrefValidator.Configd
 * before LoadFile, which refills Keys from the Production tree and, for beta, the Beta tree, then
 * sorts the keys by Name. CompareVersions is a standalone helper for dotted version strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using Adapa.Utils;
using Adapa.WinForms;
using Galmevo.Utils;
using GalmevoProt;

namespace Galmevo.Utils
{
	public class BDConfiguration
	{
		public const string CONFIG_CACHE_FILE = "BlastersDesktop.config";
		public const string CONFIG_CACHE_TEMP = "BlastersDesktop.temp";

		private const string CONFIGURATION_NODENAME = "Configuration";
		private const string SOFTWARE_NODENAME = "Installs";	//Legacy Value
		private const string KEYS_NODENAME = "Keys";

		private List<BDProductKey> _Keys;
		private bool _Valid;
		private bool _Beta;
		private string _Culture;
		private string _DataFolder;

		public List<BDProductKey> Keys { get { return _Keys; } }
		public bool Valid { get { return _Valid; } }
		public string CONFIG_CACHE_FOLDER = "Shotplus5Beta\\Config";

		public BDConfiguration()
		{
			_Keys = new List<BDProductKey>();
			_Valid = false;
			// Development builds use the beta folder and all other builds use Shotplus5\Config,
			// overriding the field initializer.
			CONFIG_CACHE_FOLDER = Adapa.WinForms.AppUtils.AppCompileConfiguration == Adapa.WinForms.AppUtils.CompileConfiguration.Development ?
												"Shotplus5Beta\\Config" : "Shotplus5\\Config";
			// The trailing delimiter lets the file names below be appended directly.
			_DataFolder = AdapaUtils.IncludeTrailingPathDelimiter(AdapaWinUtils.AppDataFolder(CONFIG_CACHE_FOLDER, false));
		}


		public BDConfiguration(bool beta, string culture)
			: this()
		{
			_Beta = beta;
			_Culture = culture;
			// _Beta and _Culture must be set before this call, because LoadFile reads them.
			ReadCachedFile();
		}
		
		public void ReadCachedFile()
		{
			string cacheFile = _DataFolder + CONFIG_CACHE_FILE;
			if (File.Exists(cacheFile))
			{
				using (StreamReader sr = new StreamReader(cacheFile, Encoding.UTF8))
				{
					try
					{
						string configXml = sr.ReadToEnd();
						// The cache holds the text exactly as the service returned it; Configd is
						// applied each time it is read.
						configXml = PrefValidator.Configd(configXml);
						LoadFile(_Beta, _Culture, configXml);
					}
					catch (Exception e)
					{
						// A parse failure is logged rather than thrown, leaving Valid false.
						AppUtils.LogError(string.Format("Error reading cached config file {0}: {1}", cacheFile, e.Message));
					}
					sr.Close();
				}
			}
		}
		
		public void UpdateCachedFile()
		{
			string cacheFile = _DataFolder + CONFIG_CACHE_FILE;
			string tempFile = _DataFolder + CONFIG_CACHE_TEMP;
			lock ("ConfigUpdate")
			{
				string signature = "APPCONFIG";
				// The command text is passed through Confige before it is sent.
				signature = PrefValidator.Confige(signature);
				string configXml;
				// Nothing is written or reloaded unless the call returns 0, so on failure the old
				// cache and Keys stay as they were.
				if (BDServiceConnector.WebService.Command(System.Environment.MachineName, UserProfile.Email, signature, out configXml) == 0)
				{
					if (!Directory.Exists(_DataFolder))
					{
						Directory.CreateDirectory(_DataFolder);
					}
					using (StreamWriter sw = new StreamWriter(tempFile, false, Encoding.UTF8))
					{
						sw.Write(configXml);
						sw.Close();
						if (File.Exists(cacheFile))
						{
							File.Delete(cacheFile);
						}
						// The old cache is deleted only after the temporary file has been fully
						// written, so a failed write leaves the previous cache in place.
						File.Move(tempFile, cacheFile);
						configXml = PrefValidator.Configd(configXml);
						LoadFile(_Beta, _Culture, configXml);
					}
				}
			}
		}

		public void LoadFile(bool beta, string culture, string xmlUtf8)
		{
			// Valid is cleared first so that any exception below leaves it false.
			_Valid = false;
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xmlUtf8);

			if (doc[CONFIGURATION_NODENAME] == null || doc[CONFIGURATION_NODENAME]["Production"] == null)
			{
				throw new Exception("Invalid configuration file - production node mising");
			}
			// Keys is cleared only after the Production check passes, so XML without that node
			// keeps the previous keys.
			_Keys.Clear();
			LoadTree(doc[CONFIGURATION_NODENAME]["Production"], culture);
			if (beta)
			{
				if (doc[CONFIGURATION_NODENAME] == null || doc[CONFIGURATION_NODENAME]["Beta"] == null)
				{
					throw new Exception("Invalid configuration file - production node mising");
				}
				// Beta keys are appended after production keys without removing entries that share
				// an ID, and both sets are sorted together.
				LoadTree(doc[CONFIGURATION_NODENAME]["Beta"], culture);
			}
			_Keys.Sort(new DynamicComparer<BDProductKey>("Name ASC"));
			_Valid = true;
		}


		private void LoadTree(XmlNode config, string culture)
		{
			if (config[KEYS_NODENAME] == null)
			{
				throw new Exception("Invalid configuration file - Keys node missing");
			}
			XmlNode keys = config[KEYS_NODENAME];

			AppUtils.LogDebug("Loading key configuration");

			foreach (XmlNode node in keys.ChildNodes)
			{
				if (node.NodeType != XmlNodeType.Comment && node.NodeType != XmlNodeType.Whitespace )
				{
					if (node.Name == "Product")
					{
						BDProductKey key = new BDProductKey();
						key.Load(node, culture);
						// Only Product elements whose key reports Valid are kept; other elements
						// are skipped silently.
						if (key.Valid())
						{
							_Keys.Add(key);
							AppUtils.LogDebug(string.Format("Valid key {0} {1} Internal {2}", key.ID, key.Name, key.InternalOnly));
						}
					}
				}
			}
		}


		public BDProductKey GetKey(string id)
		{
			foreach (BDProductKey key in _Keys)
			{
				// Matches case-insensitively and returns the first match in Name order, or null
				// when no key matches.
				if (key.ID.ToLower() == id.ToLower())
				{
					return key;
				}
			}
			return null;
		}


		public static int CompareVersions(string version1, string version2)
		{
			string v1 = version1.Trim();
			string v2 = version2.Trim();
			if (v1 == v2)
			{
				return 0;
			}
			else if (v1 != "" && v2 == "")
			{
				return 1;
			}
			else if (v2 != "" && v1 == "")
			{
				return -1;
			}
			else
			{
				System.Version version1Number;
				try
				{
					version1Number = new System.Version(v1);
				}
				catch (Exception)
				{
					version1Number = new System.Version("0.0.0.0");
				}
				System.Version version2Number;
				try
				{
					version2Number = new System.Version(v2);
				}
				catch (Exception)
				{
					version2Number = new System.Version("0.0.0.0");
				}
				return version1Number.CompareTo(version2Number);
			}
		}
	}
}
