/*
 * Maintains an installation identity stored as an AES-encrypted binary file in the Protection
 * app-data folder, and derives a 16-byte ID from it. The constructor loads and rewrites that file
 * when it exists and otherwise creates a new GUID and saves. LoadFile and SaveFile each take a
 * named global mutex, wait up to 30 seconds for it, and report problems as numeric return codes
 * instead of throwing. The file holds a signature, version 1, the GUID bytes, an OLE Automation
 * timestamp and a length-prefixed install-date list. A successful SaveFile ends in
 * SetInstallationID, which hashes the SID fragments, the GUID and the machine name into ID.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Security.Cryptography;
using System.Threading;
using System.Text;
using System.Security.Principal;
using Adapa.Utils;
using Adapa.WinForms;
using Aes = Adapa.Utils.Aes;

namespace Galmevo.Utils
{
	public class BDInstallationID
	{
		public const uint INST_SIGNATURE = 0xE7AC17BA;	//3886815162
		public const string COPYPROT_MUTEX = @"Global\{32619020-339B-4096-A8D1-2DEE829DC6F6}";
		public const string COPYPROT_FOLDER = "Protection";
		public const string INSTALL_FILENAME = @"install.dat";
		public const string INSTALL_FILENAME2 = @"install.xdt";

		private byte[] _ID;
		public Guid _InstallGUID;
		public DateTime _LastTimeStamp;
		/// <summary>
		/// Persisted as the text of the list; LoadFile clears it when it finds damaged or duplicate
		/// entries.
		/// </summary>
		public StringList _InstallDates;

		public byte[] ID { get { return _ID; } set { _ID = value; } }


		public BDInstallationID()
		{
			_ID = new byte[16];
			_InstallDates = new StringList("");
			_InstallGUID = Guid.Empty;
			_LastTimeStamp = DateTime.Now;
			if (File.Exists(InstallFile()) || File.Exists(InstallFile2()))
			{
				Update();
			}
			else
			{
				New();
				SaveFile();
			}
		}


		public void New()
		{
			// Delete removes only install.dat before a fresh GUID is generated.
			Delete();
			_InstallGUID = Guid.NewGuid();
			_LastTimeStamp = DateTime.Now;
			SaveFile();
		}


		public bool Update()
		{
			// LoadFile's return code is not checked: whatever it leaves in the fields, including a
			// GUID newly generated after a bad signature, is written back with the current time.
			// The result is true only when SaveFile returns 0.
			LoadFile();
			_LastTimeStamp = DateTime.Now;
			return SaveFile() == 0;
		}


		public bool Delete()
		{
			string fileName = InstallFile();
			if (File.Exists(fileName))
			{
				File.Delete(fileName);
			}
			return true;
		}

		public int LoadFile()
		{
			MemoryStream stream1 = new MemoryStream();
            bool mutexGot = false;
			using (Mutex mut = new Mutex(false, COPYPROT_MUTEX)) //mutex only prevents this app modifying the installation file
			{
				try
				{
					mutexGot = false;
					try
					{
						// Waits up to 30 seconds. An abandoned mutex is logged and treated as
						// acquired. The method returns 1 when the mutex is not obtained or the
						// file cannot be read, 2 on a bad signature, 3 on an unknown version and 0
						// otherwise.
						mutexGot = mut.WaitOne(TimeSpan.FromSeconds(30.0), false);
					}
					catch (AbandonedMutexException)
					{
						AppUtils.LogError(COPYPROT_MUTEX + " mutex abandoned");
						mutexGot = true;
					}
					if (!mutexGot)
					{
						AppUtils.LogError("CopyProtection read installation file aborted by access by another app");
						return 1; //aborted
					}

					string fileName = InstallFile();
					bool newAesKey = true;
					try
					{
						using ( FileStream fs = new FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
						{
							try
							{
								fs.Position = 0;
								Utilities.CopyStream(fs, stream1);
								stream1.Position = 0;
							}
							finally
							{
								fs.Close();
							}
						}
					}
					catch (Exception x)
					{
						AppUtils.LogError("CopyProtection unable to read installation file " + x.Message);
						return 1; //aborted
					}
					AppUtils.LogInfo("Reading install file " + fileName);

					// decrypt the file
					Aes bdaes = new Aes(Aes.KeySize.Key256, AesKey(newAesKey));
					// Decrypts with AesKey(true), the same key form SaveFile encrypts with.
					MemoryStream stream2 = new MemoryStream();
					bdaes.InvCipherStream(stream1, (Stream) stream2);
					stream2.Position = 0;

					// read the file contents
					BinaryReader rdr = new BinaryReader(stream2);
					uint header = rdr.ReadUInt32();
					if (header != INST_SIGNATURE)	//bad signatuire
					{
						// After a bad signature only the GUID and timestamp are replaced in
						// memory; the install dates are left as they were.
						_InstallGUID = Guid.NewGuid();
						_LastTimeStamp = DateTime.Now;
						AppUtils.LogError("Warning new install ID created");
						return 2; 
					}
					int version = rdr.ReadInt32();
					if (version != 1)	//bad version
					{
						return 3;
					}
					byte[] buffer1 = new byte[16];
					buffer1 = rdr.ReadBytes(16);
					_InstallGUID = new Guid(buffer1);
					double timeStamp = rdr.ReadDouble();
					_LastTimeStamp = DateTime.FromOADate(timeStamp);
					// A stored time earlier than now is replaced by now, so only a future
					// timestamp survives. A stamp for tomorrow is kept, and one from yesterday
					// becomes now.
					if (DateTime.Now.CompareTo(_LastTimeStamp) > 0)
					{
						_LastTimeStamp = DateTime.Now;
					}
					int size = rdr.ReadInt32();
					// Reads size characters with the reader's default UTF-8 decoding, which
					// matches how SaveFile writes the char array.
					_InstallDates.Text = new string(rdr.ReadChars(size));
					
					//check for damaged strings
					bool fix = false;
					// Each entry is trimmed in place. An entry that contains a semicolon, or one
					// whose name IndexOfName finds at a different index (the duplicate case),
					// clears the whole list at the first hit.
					for (int n = 0; n < _InstallDates.Length; n++)
					{
						string ss = _InstallDates.ByIndex(n).Trim();
						_InstallDates.ReplaceString(n, ss);
						if (ss.IndexOf(";") != -1)
						{
							fix = true;
							break;		//corrupt
						}
						else if (_InstallDates.IndexOfName(StringList.NameFromString(ss)) != n)
						{
							fix = true; //duplicate
							break;
						}
					}
					if (fix)
					{
						_InstallDates.Clear();
					}
				}
				finally
				{
                    // The mutex is released only when it was obtained, which includes the
                    // abandoned case.
                    if (mutexGot)
                    {
                        mut.ReleaseMutex();
                    }
				}
			}
			return 0;

		}


		public override string ToString()
		{
			string result;
			Galmevo.Protection.CopyProtection.EncodeBlock(16, 4, _ID, out result);
			return result;
		}

		
		public static string InstallFile()
		{
			return AdapaWinUtils.AppDataFolder(COPYPROT_FOLDER, false) + "\\" + INSTALL_FILENAME;
		}

		public static string InstallFile2()
		{
			return AdapaWinUtils.AppDataFolder(COPYPROT_FOLDER, false) + "\\" + INSTALL_FILENAME2;
		}

		//IMPORTANT NOTE: installation file is not valid unless GUID is valid
		public int SaveFile()
		{
			using (Mutex mut = new Mutex(false, COPYPROT_MUTEX)) //mutex only prevents this app modifying the installation file
			{
                bool mutexGot = false;
                try
                {
                    try
                    {
					 	mutexGot = mut.WaitOne(TimeSpan.FromSeconds(30.0), false);
				    }
				    catch (AbandonedMutexException)
				    {
					    AppUtils.LogError(COPYPROT_MUTEX + " mutex abandoned");
					    mutexGot = true;
				    }

                    if (!mutexGot)
                    {
                        AppUtils.LogError("CopyProtection save installation file aborted by access by another app");
                        return 1; //aborted
                    }

                    // Makes sure the Protection folder exists before install.dat is written.
                    AppUtils.CheckMachineAppDataFolder(COPYPROT_FOLDER, false);

                    MemoryStream stream1 = new MemoryStream();
                    BinaryWriter wtr = new BinaryWriter(stream1);
                    // Written in the exact order LoadFile reads: signature, version, 16 GUID
                    // bytes, timestamp, character count, characters.
                    wtr.Write(INST_SIGNATURE);
                    int version = 1;
                    wtr.Write(version);
                    byte[] buffer1 = _InstallGUID.ToByteArray();
                    wtr.Write(buffer1);
                    double timeStamp = _LastTimeStamp.ToOADate();
                    wtr.Write(timeStamp);
                    string s = _InstallDates.Text;
                    int size = s.Length;
                    wtr.Write(size);
                    // An empty list writes only a zero count, which LoadFile reads back as an
                    // empty string.
                    if (size > 0)
                    {
                        wtr.Write(s.ToCharArray());
                    }
                    stream1.Position = 0;

                    // encrypt the file
                    Aes bdaes = new Aes(Aes.KeySize.Key256, AesKey(true));
                    MemoryStream stream2 = new MemoryStream();
                    bdaes.CipherStream(stream1, (Stream)stream2);
                    stream2.Position = 0;

                    // write file to disk
                    string fileName = InstallFile();
                    AppUtils.LogInfo("Writing install file " + fileName);
                    try
                    {
                        // FileMode.Create truncates any existing file, and FileShare.None keeps
                        // other handles out while it is written.
                        using (FileStream fs = new FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None))
                        {
                            try
                            {
                                stream2.WriteTo(fs);
                            }
                            finally
                            {
                                fs.Close();
                            }
                        }
                    }
                    catch (Exception x)
                    {
                        AppUtils.LogError("CopyProtection unable to write installation file " + x.Message);
                        // A write failure returns 4 before SetInstallationID runs, so ID is not
                        // refreshed.
                        return 4;
                    }
                    SetInstallationID();
				}
				finally
				{
                    if (mutexGot)
                    {
                        mut.ReleaseMutex();
                    }
                }
			}
			return 0;
		
		}

		
		public void SetInstallationID()
		{
			// instalation ID is generated from machine SID GUID and MachineName
			MD5 md = MD5.Create();
			// Hashes the SID fragments, then the uppercase GUID in braces, then the machine name,
			// so changing any of the three changes ID. The string is turned into bytes with
			// Encoding.Default, so the bytes depend on the platform's default encoding, and the 16
			// MD5 bytes fill _ID exactly.
			string s = GetSIDString() + "{" + _InstallGUID.ToString().ToUpper() + "}" + Environment.MachineName;
			byte[] ba = md.ComputeHash(Encoding.Default.GetBytes(s));
			Buffer.BlockCopy(ba, 0, _ID, 0, 16);
		}


		public bool Valid()
		{
			// Returns false when the timestamp is more than two days ahead of now, so a stamp at
			// now plus three days fails, or when the GUID is empty.
			if (_LastTimeStamp.CompareTo(DateTime.Now.AddDays(2)) > 0)
			{
				return false;
			}
			if (_InstallGUID.Equals(Guid.Empty))
			{
				return false;
			}
			return true;
		}

		public static string GetSIDString()
		{
			string s = WinSID.GetProcessSIDString(Process.GetCurrentProcess().Handle);
			string[] sa = s.Split(new char[] {'-'});
			// Joins the fifth to seventh dash-separated parts with no separator, so
			// S-1-5-21-A-B-C-1001 gives "ABC". A SID with fewer than seven parts throws.
			return sa[4] + sa[5] + sa[6];
		}
	
		
		public static string GetHardDiskSerial()
		{
			ManagementClass mcPhysicalMedia = new ManagementClass("Win32_PhysicalMedia");
			ManagementObjectCollection mocPhysDisks = mcPhysicalMedia.GetInstances();
			foreach (ManagementObject mo in mocPhysDisks)
			{
				// Returns the serial of the first non-removable physical medium, or "" when there
				// is none.
				if (!Convert.ToBoolean(mo["Removable"]))
				{
					return Convert.ToString(mo["SerialNumber"]);
				}
			}
			return "";
		}


		public static string GetWindowsLicence()
		{
		    string serialNumber = "";
		    ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem");
		    IEnumerable<ManagementObject> items = searcher.Get().Cast<ManagementObject>();
		    // Returns the SerialNumber of the first operating-system instance, or "" when the
		    // query returns none.
		    foreach(ManagementObject queryObj in searcher.Get())
		    {
                serialNumber = queryObj["SerialNumber"].ToString();
                break;
            }
		    return serialNumber;
		}

		
		public static byte[] AesKey( bool oldFile )
		{
			// For old files the key is up to 16 characters of the machine name, then the SID
			// string, then 31 spaces. The padding means the source has at least 32 characters
			// whenever the name and SID string together have at least one character.
			string key = Environment.MachineName.Substring(0, Math.Min(Environment.MachineName.Length, 16)) + GetSIDString() + "                               ";

			if( !oldFile )
			{
				// The 32 digits appended here guarantee at least 32 characters whatever the
				// machine name and licence serial are.
				key = Environment.MachineName  + GetWindowsLicence() + "12345678901234567890123456789012";
			}

			byte[] result = new byte[32];
			for ( int n = 0 ; n < 32 ; n++)
			{
				// Only the low byte of each UTF-16 character is kept, so characters above U+00FF
				// lose their high byte.
				result[n] = (byte)key[n];
			}
			AppUtils.LogDebug(string.Format("AesKey: oldfile {0}", oldFile ));
			return result;
		}
	}
}
