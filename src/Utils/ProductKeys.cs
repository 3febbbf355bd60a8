/*
 * Stores a product's licence state on disk and exchanges it with the activation web service.
 * BDProductInstallKey holds a product key, an activation request built from the machine's install
 * ID and a day count, and the activation key that comes back from the service or is typed in.
 * Activate, or GenerateRequestCode followed by ActivateProductKey, fills these in; Valid and
 * CheckLicence judge them; Release and Clear wipe them. LoadFile and SaveFile move the parts
 * through an AES-encrypted file named after the product ID, and both methods take the same named
 * system-wide mutex. BDProductKey describes a catalogue entry read from XML, and its Download asks
 * a BDProtection to activate it and shows a message for the returned error code.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Adapa.WinForms;
using Adapa.Utils;
using Galmevo.Protection;
using DevExpress.XtraEditors;


namespace Galmevo.Utils
{
    // === Class BDProductInstallKey =====================

    public class BDProductInstallKey
    {
        /// <summary>
        /// First uint of every decrypted key file. SaveFile writes it first, and LoadFile compares
        /// it to tell a correctly decrypted file from one decrypted with the wrong key or a corrupt
        /// one.
        /// </summary>
        public const uint APPL_SIGNATURE = 1004107682;
        /// <summary>
        /// Upper-case identifier that is also the base name of the .dat and .xdt files in the
        /// Protection app-data folder, so changing it points LoadFile, SaveFile and Delete at
        /// different files.
        /// </summary>
        private string _ProductID;
        private int _InstallDate;
        private DateTime _LastTimeStamp;
        
        private bool _RegisteredTrial;
        private string _ProductOptions;
        private string _Name;
        /// <summary>
        /// Set by CheckLicence, ActivateProductKey, Activate and Release. LoadFile does not restore
        /// it, so after loading it stays as it was until CheckLicence runs.
        /// </summary>
        private BDProductInstallKeyStatus _Status;

        public string ProductID
        {
            get { return _ProductID; }
            set { _ProductID = value; }
        }

        public string StatusStr
        {
            get { return GetStatusStr(); }
        }

        public string Key
        {
            get { return GetKeyStr(); }
        }

        public int InstallDate
        {
            get { return _InstallDate; }
            set { _InstallDate = value; }
        }
        
        public ProductKey ProductKey
        {
            get { return _ProductKey; }
            set { _ProductKey = value; }
        }        
        
        public ActivationKey ActivationKey
        {
            get { return _ActivationKey; }
            set { _ActivationKey = value; }
        }

        public DateTime LastTimeStamp
        {
            get { return _LastTimeStamp; }
            set { _LastTimeStamp = value; }
        }

        public ActivationRequest NewActivateReq
        {
            get { return _NewActivateReq; }
            set { _NewActivateReq = value; }
        }

        public ActivationRequest ActivationRequest
        {
            get { return _ActivationRequest; }
            set { _ActivationRequest = value; }
        }

        public bool RegisteredTrial
        {
            get { return _RegisteredTrial; }
            set { _RegisteredTrial = value; }
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public BDProductInstallKeyStatus Status
        {
            get { return _Status; }
            set { _Status = value; }
        }

        public string ProductOptions
        {
            get { return _ProductOptions; }
            set { _ProductOptions = value; }
        }

        /// <summary>
        /// Null-conditional access, so this yields null rather than throwing if ActivationKey has
        /// been set to null.
        /// </summary>
        public DateTime? ExpiryDate => _ActivationKey?.ExpiryDate;

        // Product key data
        private ProductKey  _ProductKey = new ProductKey();
        /// <summary>
        /// These initializers run before either constructor body, so the file constructor's
        /// LoadFile can assign into the data arrays of objects that already exist.
        /// </summary>
        private ActivationKey _ActivationKey=new ActivationKey();
        private ActivationRequest _NewActivateReq = new ActivationRequest();
        private ActivationRequest _ActivationRequest = new ActivationRequest();

        // === Constructors ====
        public BDProductInstallKey()
        {
            // Every key part is Reset and the status starts as Inactive, so an in-memory key
            // starts with no activation.
            _Name = "";
            _ProductID = "";
            _InstallDate = 0;
            _ProductKey.Reset();
            _NewActivateReq.Reset();
            _ActivationKey.Reset();
            _ActivationRequest.Reset();
            _ProductOptions = "";
            _RegisteredTrial = false;
            _Status = BDProductInstallKeyStatus.Inactive;
        }
        public BDProductInstallKey(string file)
        {
            // The product ID comes from the file name alone: "C:\\data\\abc12.dat" gives "ABC12".
            // The folder and extension are ignored, because LoadFile rebuilds both paths itself.
            _ProductID = System.IO.Path.GetFileNameWithoutExtension(file).ToUpper();
            // The return code is discarded. A missing file leaves reset defaults, and a lock or
            // read failure leaves the freshly constructed parts. Name and Status are not set by
            // this constructor.
            LoadFile();
        }

        // === Functions ===
        public bool Valid()
        {
            // Structural checks only, applied to each of the three parts in turn; the first
            // failure short-circuits. Nothing here ties the key to this machine or the current
            // date.
            if (_ProductKey.Valid() == false) return false;
            if (_ActivationRequest.Valid() == false) return false;
            if (_ActivationKey.Valid() == false) return false;
            return true;
        }

        public bool ValidActivation(byte[] installID)
        {
            if (_ProductKey.Valid() == false) return false;
            if (_ActivationRequest.Valid() == false) return false;
            if (_ActivationKey.Valid() == false) return false;
            // Runs the same structural checks, then also binds the activation key to the given
            // install ID, the stored product key and request, and the current time.
            return _ActivationKey.Valid(installID, _ProductKey, _ActivationRequest, DateTime.Now);
        }

        public int Release(BDProtection protection)
        {
            // The status is shown before the blocking web call. Returns 10 when
            // CheckServiceException recognises a connection problem, 2 for any other exception,
            // and otherwise the server's code.
            AppUtils.ShowConnectionStatus(ServerConnectionStatus.Contacting);
            AppUtils.ShowStatusMessage("Attemptiong to release " + _ProductID);
            // Pumps pending UI messages so that the status text above is painted before the thread
            // blocks on the web service.
            Application.DoEvents();




            int activationError = 0;
            try
            {
                AppUtils.LogInfo("Releasing product key: " + _ProductID);
                AppUtils.LogDebug("Attempting to ReleaseProductKey " + BDServiceConnector.WebService.Url);
                activationError = BDServiceConnector.WebService.ReleaseProductKey(
                    Environment.MachineName,
                    UserProfile.Email,
                    _ProductKey.ToString(),
                    protection.InstallID.ToString()
                    );
                AppUtils.LogInfo("Returned response code " + activationError.ToString());
            }
            catch (Exception e)
            {
                // CheckServiceException supplies a user-facing message for exceptions it
                // recognises. Those map to 10, which Download reports as a communication error.
                if (InternetConnection.CheckServiceException(e, out string message))
                {
                    AppUtils.ShowStatusMessage(message);
                    AppUtils.ShowConnectionStatus(ServerConnectionStatus.Error);
                    return 10;
                }

                AppUtils.LogError(string.Format("Unable to release key {0} {1}", ((object) _ProductKey).ToString(), e.Message));
                AppUtils.ShowConnectionStatus(ServerConnectionStatus.Error);
                AppUtils.ShowStatusMessage("Error releasing key " + _ProductID);
                AppUtils.LogError(string.Format("Unable to activate key {0} {1}", ((object) _ProductKey).ToString(), e.Message));
                
                return 2;
            }

            AppUtils.ShowConnectionStatus(ServerConnectionStatus.Connected);
            AppUtils.ShowStatusMessage("Successfully released");

            AppUtils.LogInfo("Clearing activation request " + _ProductKey.ToString());
            // Clear local activation data
            _ActivationRequest.Reset();
            _NewActivateReq.Reset();
            _ActivationKey.Reset();
            SaveFile();
            _Status = BDProductInstallKeyStatus.Inactive;

            // Passes the server's code through unchanged; 0 means the release succeeded.
            return activationError;
        }

        public int GenerateRequestCode(BDProtection protection)
        {
            int activationError = 0;
            try
            {
                AppUtils.ShowConnectionStatus(ServerConnectionStatus.Contacting);
                AppUtils.ShowStatusMessage("Attempting to activate " + _ProductID);
                Application.DoEvents();
                               
                // Get the request                
                ActivationRequest activeReq = new ActivationRequest();
                // The request's first 16 bytes are the machine's install ID, copied from
                // protection.InstallID.ID.
                Buffer.BlockCopy(protection.InstallID.ID, 0, activeReq.data, 0, 16);
                // Day count since CopyProtection.BaseDate; for example, 1000 days after it gives
                // RequestSeq = 1000. The ushort cast keeps only the low 16 bits of larger counts.
                activeReq.RequestSeq = (ushort)DateTime.Now.Subtract(CopyProtection.BaseDate).Days;
                // The CRC covers the first 18 bytes of data, so it has to be computed after the ID
                // and RequestSeq are set.
                activeReq.CRC = CopyProtection.CRC16Blk(activeReq.data, 18);
                // Replaces the stored request and clears the pending one. ActivateProductKey later
                // copies this request's RequestSeq into the activation key.
                _ActivationRequest = activeReq;
                _NewActivateReq.Reset();              
            }
            catch (Exception e)
            {
                AppUtils.LogError(e.ToString());
                // 11 is the generic failure code, which Download reports as an unknown error.
                // Nothing is saved to disk here.
                return 11;
            }
            return activationError;
        }

        public int ActivateProductKey(string activationKey)
        {
            _NewActivateReq.Reset();
            // Offline path: the typed text is decoded into the 20-byte activation key block in
            // place.
            CopyProtection.DecodeBlock(20, ref _ActivationKey.data, activationKey);
            // Requires a request from GenerateRequestCode or LoadFile; with a reset request the
            // first-activation day becomes whatever Reset left there.
            _ActivationKey.FirstActivation = _ActivationRequest.RequestSeq;
            // Uses the structural Valid, not ValidActivation, so the install ID and date are not
            // checked at this point.
            if (Valid())
            {
                // The file is saved before the status is set, and SaveFile's return code is not
                // checked.
                SaveFile();
                _Status = BDProductInstallKeyStatus.Activated;
                AppUtils.ShowStatusMessage("Successful activation");
                return 0;
            }
            else
            {
                AppUtils.LogError("Key not valid");
                AppUtils.ShowStatusMessage("Key not valid");
                return 12;
            }
        }

        /// <summary>
        /// This function combines the activation request code and product key to get an activation key from the
        /// activation web service
        /// </summary>
        /// <param name="protection"></param>
        /// <returns></returns>
        public int Activate(BDProtection protection)
        {
            int activationError = 0;
            string returnkey;

            try
            {
                AppUtils.ShowConnectionStatus(ServerConnectionStatus.Contacting);
                AppUtils.ShowStatusMessage("Attemptiong to activate " + _ProductID);
                Application.DoEvents();
                // Get the request                
                ActivationRequest activeReq = new ActivationRequest();
                
                // Builds the request in the same way as GenerateRequestCode: install ID, day
                // count, then the CRC over 18 bytes.
                Buffer.BlockCopy(protection.InstallID.ID, 0, activeReq.data, 0, 16);
                activeReq.RequestSeq = (ushort)DateTime.Now.Subtract(CopyProtection.BaseDate).Days;
                activeReq.CRC = CopyProtection.CRC16Blk(activeReq.data, 18);
                _ActivationRequest = activeReq;
                _NewActivateReq.Reset();

                // Call web service activate 
                AppUtils.LogInfo("Activating product key: " + _ProductID);
                AppUtils.LogDebug("Attempting to ActivateKey " + BDServiceConnector.WebService.Url);
                // Sends the user profile fields with the product key and request strings. The
                // service's code is returned, and the encoded activation key comes back in
                // returnkey.
                activationError = BDServiceConnector.WebService.ActivateKey(
                    Environment.MachineName, 
                    UserProfile.Email, 
                    UserProfile.FirstName, 
                    UserProfile.LastName,
                    UserProfile.Organisation,
                    UserProfile.RegionCode,
                    _ProductKey.ToString(), 
                    _ActivationRequest.ToString(), out returnkey);
            }
            catch (Exception e)
            {
                if (InternetConnection.CheckServiceException(e, out string message))
                {
                    AppUtils.ShowStatusMessage(message);
                    AppUtils.ShowConnectionStatus(ServerConnectionStatus.Error);
                    return 10;
                }
                AppUtils.ShowConnectionStatus(ServerConnectionStatus.Error);
                AppUtils.ShowStatusMessage("Error activating key " + _ProductID);                
                AppUtils.LogError(string.Format("Unable to activate key {0} {1}", ((object) _ProductKey).ToString(), e.Message));
                
                // Non-connection exceptions, including any thrown while building the request,
                // return 11 before any state is saved.
                return 11;
            }

            AppUtils.ShowConnectionStatus(ServerConnectionStatus.Connected);
            AppUtils.ShowStatusMessage("Activating...");
            AppUtils.LogInfo("Returned response " + returnkey + "code " + activationError.ToString());

            // The server's 0 is the only code that leads to decoding; any other value is passed
            // straight to the caller.
            if (activationError == 0)
            {
                _NewActivateReq.Reset();
                // The server's reply is decoded into the activation key exactly as
                // ActivateProductKey does with typed text.
                CopyProtection.DecodeBlock(20, ref _ActivationKey.data, returnkey);
                _ActivationKey.FirstActivation = _ActivationRequest.RequestSeq;
                if (Valid())
                {
                    SaveFile();
                    _Status = BDProductInstallKeyStatus.Activated;
                    AppUtils.ShowStatusMessage("Successful activation");
                    return 0;
                }
                else
                {
                    AppUtils.LogError("Key not valid");
                    AppUtils.ShowStatusMessage("Key not valid");
                    return 12;
                }
            }
            else
            {
                AppUtils.ShowStatusMessage("Invalid server response");
                // Nonzero server codes reach Download, which maps codes 1 to 15 to messages; for
                // example, 7 reports that the activation limit has been reached.
                return activationError;
            }
        }

        /// <summary>
        /// Wipes the activation parts but keeps the product key and Status, then saves, so the file
        /// remains with zeroed activation data. Always returns true, whatever SaveFile reports.
        /// </summary>
        public bool Clear()
        {
            AppUtils.LogInfo("Clearing product key: " + _ProductID);
            _NewActivateReq.Reset();
            _ActivationRequest.Reset();
            _ActivationKey.Reset();
            SaveFile();
            return true;
        }

        public void Delete()
        {
            AppUtils.LogInfo("Deleting product key: " + _ProductID);
            // Deletes both the older .dat file and the newer .xdt file. In-memory fields and
            // Status are left as they are.
            string file = AdapaWinUtils.AppDataFolder("Protection", false) + "\\" + _ProductID + ".dat";
            if (System.IO.File.Exists(file))
                System.IO.File.Delete(file);

            file = AdapaWinUtils.AppDataFolder("Protection", false) + "\\" + _ProductID + ".xdt";
            if (System.IO.File.Exists(file))
                System.IO.File.Delete(file);
        }

        /// <summary>
        /// Return codes are: 5 when the app-data folder path fails, 1 when the lock or read fails,
        /// 4 on a signature mismatch, and 0 on success or when no file exists. Decoding errors are
        /// not caught and propagate to the caller.
        /// </summary>
        public int LoadFile()
        {
            string file;
            string newFile;
            bool oldFile = true;
            try
            {
                // Valid file name
                file = AdapaWinUtils.AppDataFolder("Protection", false) + "\\" + _ProductID + ".dat";
                newFile = AdapaWinUtils.AppDataFolder("Protection", false) + "\\" + _ProductID + ".xdt";
            }
            catch (Exception)
            {
                return 5;
            }

            // With neither file present, the parts are reset and 0 is returned, so a missing file
            // is treated as an unactivated product rather than an error.
            if (System.IO.File.Exists(file) == false && System.IO.File.Exists(newFile) == false)
            {
                // File doesn't exist initialise product defaults
                _ProductKey.Reset();
                _ActivationKey.Reset();
                _NewActivateReq.Reset();
                _ActivationRequest.Reset();
                _ProductOptions = "";
                _RegisteredTrial = false;
                return 0;
            }

            // When both files exist, .xdt wins, and oldFile = false selects the other AES key for
            // decryption.
            if (System.IO.File.Exists(newFile))
            {
                file = newFile;
                oldFile = false;
            }

            // File exists
            System.IO.MemoryStream key_stream = new System.IO.MemoryStream();


            // Copy protection file exclusion
            using (Mutex key_mutex = new Mutex(false, @"Global\{32619020-339B-4096-A8D1-2DEE829DC6F6}"))
            {
                bool LoadLock = false;
                try
                {
                    try
                    {
                        // Waits up to 30 seconds for the mutex that SaveFile also takes, so a read
                        // never overlaps a write from this or another process.
                        LoadLock = key_mutex.WaitOne(TimeSpan.FromSeconds(30), false);
                    }
                    catch (AbandonedMutexException)
                    {
                        AppUtils.LogError(@"Global\{32619020-339B-4096-A8D1-2DEE829DC6F6} mutex abandoned");
                        // An AbandonedMutexException from WaitOne means the calling thread now
                        // owns the mutex, so the load goes ahead and the release below still
                        // applies.
                        LoadLock = true;
                    }
                    if (!LoadLock)
                    {
                        AppUtils.LogError(
                            "CopyProtection read application file aborted by access by another app");
                        return 1;
                    }

                    try
                    {
                        // FileShare.Read lets other readers open the file at the same time while
                        // blocking writers.
                        using (System.IO.FileStream folderFile = new System.IO.FileStream(file, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
                        {
                            try
                            {
                                folderFile.Position = 0;
                                // The whole file is copied into memory so that the mutex is held
                                // only for file I/O; decryption happens after the lock is
                                // released.
                                Utilities.CopyStream(folderFile, key_stream);
                                key_stream.Position = 0;
                            }
                            finally
                            {
                                folderFile.Close();
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        AppUtils.LogError(string.Format("Error reading product key {0} exception {1}", file, e.ToString()));
                        return 1;
                    }
                }
                finally
                {
                    // Releases only when ownership was gained, because ReleaseMutex throws if the
                    // calling thread does not own the mutex.
                    if (LoadLock)
                    {
                        key_mutex.ReleaseMutex();
                    }
                }
            }


            // Decode
            System.IO.BinaryReader f2 = null;
            
            try
            {
                // The key depends on which file was chosen: true for .dat and false for .xdt.
                // SaveFile always encrypts with the true key.
                Adapa.Utils.Aes ac = new Adapa.Utils.Aes(Aes.KeySize.Key256, BDInstallationID.AesKey(oldFile));
                System.IO.MemoryStream sa = new System.IO.MemoryStream();
                ac.InvCipherStream(key_stream, sa);
                sa.Position = 0;
                f2 = new System.IO.BinaryReader(sa);
                uint readsig = f2.ReadUInt32();

                // On a mismatch the key parts are reset in memory and 4 is returned. The file on
                // disk is left in place.
                if (readsig != APPL_SIGNATURE)
                {
                    _ProductKey.Reset();
                    _ActivationKey.Reset();
                    _NewActivateReq.Reset();
                    _ActivationRequest.Reset();
                    _RegisteredTrial = false;
                    AppUtils.LogError(string.Format("Invalid decoded key cleared {0}", file));
                    return 4;
                }

                // Layout after the signature: an int version, 14 product-key bytes, three 20-byte
                // blocks (activation key, request, pending request), then a trial flag.
                int fileVersion = f2.ReadInt32();
                _ProductKey.data = f2.ReadBytes(14);
                AppUtils.LogDebug("Product key: " + _ProductKey.ToString());
                _ActivationKey.data = f2.ReadBytes(20);
                AppUtils.LogDebug("Product key: " + _ProductKey.ToString());
                _ActivationRequest.data = f2.ReadBytes(20);
                AppUtils.LogDebug("Product key: " + _ProductKey.ToString());
                _NewActivateReq.data = f2.ReadBytes(20);
                AppUtils.LogDebug("Product key: " + _ProductKey.ToString());
                _RegisteredTrial = f2.ReadBoolean();
                AppUtils.LogDebug("Trial: " + (RegisteredTrial ? "true" : "false"));
           
                // Versions 2 and 3 add an int character count followed by the options characters.
                // For other versions, options are empty.
                if (fileVersion == 2 || fileVersion == 3)
                {
                    int options = f2.ReadInt32();
                    if (options == 0)
                    {
                        _ProductOptions = "";
                    }
                    else
                    {
                        // ReadChars counts characters, not bytes, which matches SaveFile writing
                        // the string's Length and then its char array.
                        char[] buffer = f2.ReadChars(options);
                        _ProductOptions = new string(buffer);
                    }
                }
                else
                {
                    _ProductOptions = "";
                }

                // Only version 3 stores a 16-bit first-activation day. All other versions set it
                // to 0.
                if (fileVersion == 3)
                {
                    int fa = f2.ReadInt16();
                    _ActivationKey.FirstActivation = (ushort)fa;
                }
                else
                {
                    _ActivationKey.FirstActivation = 0;
                }
            }
            finally
            {
                if (f2 != null)
                {
                    f2.Close();
                }
            }

            return 0;
        }

        /// <summary>
        /// Save the product activation file.
        /// </summary>
        /// <returns></returns>
        public int SaveFile()
        {
            // Check valid key
            if (CopyProtection.CheckForZero(_ProductKey.data, 14))
            {
                return 0;
            }

            string file;
            try
            {
                // The extension is added only when the file is opened, and it is always .dat.
                file = AdapaWinUtils.AppDataFolder("Protection", false) + "\\" + _ProductID;
            }
            catch (Exception)
            {
                return 5;
            }

            // Copy protection file exclusion
            using (Mutex key_mutex = new Mutex(false, @"Global\{32619020-339B-4096-A8D1-2DEE829DC6F6}"))
            {
                bool SaveLock = false;

                try
                {
                    try
                    {
                        // Same mutex and 30-second wait as LoadFile. A timeout returns 1 and
                        // nothing is written.
                        SaveLock = key_mutex.WaitOne(TimeSpan.FromSeconds(30), false);
                    }
                    catch (AbandonedMutexException)
                    {
                        AppUtils.LogError(@"Global\{32619020-339B-4096-A8D1-2DEE829DC6F6} mutex abandoned");
                        SaveLock = true;
                    }

                    if (!SaveLock)
                    {
                        AppUtils.LogError("CopyProtection write application data aborted by access by another app");
                        return 1;
                    }

                    // Get encrypted data
                    System.IO.MemoryStream sb = new System.IO.MemoryStream();
                    System.IO.BinaryWriter f = new System.IO.BinaryWriter(sb);
                    // Writes the same field order that LoadFile reads: signature, version, the
                    // four key blocks and the trial flag.
                    f.Write(APPL_SIGNATURE);
                    // The version number stored in the file, which LoadFile uses to decide which
                    // trailing fields to read.
                    int fileVersion = 2; // file format version
                    f.Write(fileVersion);
                    
                    f.Write(_ProductKey.data);
                    f.Write(_ActivationKey.data);
                    f.Write(_ActivationRequest.data);
                    f.Write(_NewActivateReq.data);              
                    f.Write(_RegisteredTrial);

                    int len;
                    // A null or empty options string is written as length 0, which LoadFile reads
                    // back as "".
                    if (_ProductOptions == null || _ProductOptions == "")
                    {
                        len = 0;
                        f.Write(len);
                    }
                    else
                    {
                        len = _ProductOptions.Length;
                        f.Write(len);
                        char[] buffer = _ProductOptions.ToCharArray();
                        f.Write(buffer);
                    }

                    // Written after the options. LoadFile reads this value back only from files
                    // marked version 3.
                    f.Write(_ActivationKey.FirstActivation);
                    
                    sb.Position = 0;
                    // The whole serialized buffer is encrypted in memory before the file is
                    // opened, so the file is only ever written with complete encrypted data.
                    Adapa.Utils.Aes aes_cipher = new Adapa.Utils.Aes(Aes.KeySize.Key256, BDInstallationID.AesKey(true));
                    System.IO.MemoryStream outputstream = new System.IO.MemoryStream();
                    aes_cipher.CipherStream(sb, outputstream);
                    outputstream.Position = 0;

                    try
                    {
                        // FileMode.Create overwrites any existing .dat file, and FileShare.None
                        // keeps other handles out during the write.
                        using (System.IO.FileStream file_write = new System.IO.FileStream(file + ".dat", System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None))
                        {
                            try
                            {
                                outputstream.WriteTo(file_write);
                            }
                            finally
                            {
                                file_write.Close();
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        AppUtils.LogError(string.Format("Error writing product key {0} exception {1}", file, e.ToString()));
                        // Write failures are logged and return 4, and the mutex is still released
                        // in the finally block.
                        return 4;
                    }

                    return 0;
                }
                finally
                {
                    if (SaveLock)
                    {
                        key_mutex.ReleaseMutex();
                    }
                }
            }
        }

        public BDProductInstallKeyStatus GetStatus()
        {
            return _Status;
        }

        public override string ToString()
        {
            // Key is the product key text, so this shows the product key and the status text.
            return string.Format("BDProductInstallKey {0} {1}", Key, GetStatusStr());
        }

        public void CheckLicence(BDInstallationID installID)
        {
            // An all-zero activation block counts as never activated and gives Inactive, before
            // any validity check runs.
            if (CopyProtection.CheckForZero(_ActivationKey.data, 20))
            {
                _Status = BDProductInstallKeyStatus.Inactive;
                return;
            }

            // Checks against this machine's install ID and the current time; a pass gives
            // Activated.
            if (_ActivationKey.Valid(installID.ID, _ProductKey, _ActivationRequest, DateTime.Now))
            {
                _Status = BDProductInstallKeyStatus.Activated;
                return;
            }

            // Any non-zero activation key that fails the check is treated as Expired. Revoked is
            // never set by this method.
            _Status = BDProductInstallKeyStatus.Expired;
        }

        private string GetStatusStr()
        {
            switch (_Status)
            {
                case BDProductInstallKeyStatus.Activated:
                    return "*Activated*";
                case BDProductInstallKeyStatus.Inactive:
                    return "Inactive";
                case BDProductInstallKeyStatus.Revoked:
                    return "Revoked";
                case BDProductInstallKeyStatus.Expired:
                    return "Expired";
                // Unlisted enum values read as "Inactive", the same as the Inactive status.
                default:
                    return "Inactive";
            }
        }

        public string DebugMsg()
        {            
            string msg = GetStatusStr() + " ";
            // The status text, followed by the activation key's own debug text.
            msg += _ActivationKey.DebugMsg();                    
            return msg;
        }

        private string GetKeyStr()
        {
            return _ProductKey.ToString();
        }
    }

    // === Class BDProductKey =====================
    public class BDProductKey
    {
        private string _ID;
        private string _Name;
        private string _Description;
        /// <summary>
        /// In the constructor this defaults to true, so a key counts as internal-only until Load
        /// says otherwise.
        /// </summary>
        private bool _InternalOnly;
        private string _Parent;
        private bool _Enabled;
        private bool _AllowTrial;
        /// <summary>
        /// Null until Load runs. AllowedRegion treats null as allowing every region.
        /// </summary>
        private string[] _RestrictedRegions;

        public string ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        public bool InternalOnly
        {
            get { return _InternalOnly; }
            set { _InternalOnly = value; }
        }

        public string Parent
        {
            get { return _Parent; }
            set { _Parent = value; }
        }

        public bool Enabled
        {
            get { return _Enabled; }
            set { _Enabled = value; }
        }

        public bool AllowTrial
        {
            get { return _AllowTrial; }
            set { _AllowTrial = value; }
        }

        public string[] RestrictedRegions
        {
            get { return _RestrictedRegions; }
            set { _RestrictedRegions = value; }
        }

        // === Constructors ===
        public BDProductKey()
        {
            _ID = "";
            _Name = "";
            _Description = "";
            _InternalOnly = true;
            _Parent = "";
            _Enabled = false;
            // These defaults differ from Load's: Load defaults AllowTrial and Enabled to true when
            // their elements are missing.
            _AllowTrial = false;
        }

        public bool Download(BDProtection protection, string description)
        {
            int errorCode;
            // Internal-only keys require Authenticate to return a non-empty string. Otherwise code
            // 15 is reported and the server is never contacted.
            if ((_InternalOnly) && BDProtection.Authenticate() == "")
            {
                AppUtils.LogDebug("BDProductKey.Download() Only authenticated users can activate internal software");
                errorCode = 15;
            }
            else
            {
                // Any other key goes to BDProtection.ActivateProduct with its ID, and that call's
                // error code is used.
                errorCode = protection.ActivateProduct(this._ID, description);
            }

            // Shows a message box for codes 1 to 15. Code 0 and any unlisted code show nothing.
            switch (errorCode)
            {
                case 1:
                    XtraMessageBox.Show("Internal error please contact support and reference to error log");
                    break;
                case 2:
                    XtraMessageBox.Show("Unknown product key type. This key is likely obsolete.");
                    break;
                case 3:
                    XtraMessageBox.Show("This key has already been activated on this machine");
                    break;
                case 4:
                    XtraMessageBox.Show("Invalid product key. Please check your key and re-enter");
                    break;
                case 5:
                    XtraMessageBox.Show("Server error the activation request is invalid");
                    break;
                case 6:
                    XtraMessageBox.Show("There is a significant difference between the server date and your machine date");
                    break;
                case 7:
                    XtraMessageBox.Show("This key has reached its activation limit");
                    break;
                case 8:
                    XtraMessageBox.Show("Server error");
                    break;
                case 9:
                    XtraMessageBox.Show("This key is a single use key and has been already used once");
                    break;
                case 10:
                    XtraMessageBox.Show("Communication error with server");
                    break;
                case 11:
                    XtraMessageBox.Show("Unknown error please check the application log for further information");
                    break;
                case 12:
                    XtraMessageBox.Show("The activation has failed");
                    break;
                case 13:
                    XtraMessageBox.Show("The entered product is not supported by the Blaster's Desktop or is a beta only key for use with the beta version of the desktop");
                    break;
                case 14:
                    XtraMessageBox.Show("The entered key is only available to Galmevo internal users");
                    break;
                case 15:
                    XtraMessageBox.Show("You could not be authenticated via the Galmevo internal network to activate this software");
                    break;
            }

            // Only 0 counts as a successful download.
            return errorCode == 0;
        }

        private string GetXmlString(XmlNode node, string name, string defaultValue)
        {
            // The XmlNode indexer returns the first child element with that name, or null when
            // there is none, which triggers the default.
            if (node[name] == null)
                return defaultValue;

            return node[name].InnerText;
        }

        private string GetXmlStringLocalized(XmlNode node, string name, string defaultValue, string culture)
        {
            // Picks the Description element whose lang attribute matches the culture; for example,
            // "de" falls back to "en" when there is no German element, and then to the default.
            XmlNodeList nodelist = node.SelectNodes(name + "[@lang='" + culture + "']");
            if (nodelist.Count == 0)
                nodelist = node.SelectNodes(name + "[@lang='en']");

            if (nodelist.Count == 0)
                return defaultValue;

            return nodelist[0].InnerText;
        }

        private bool GetXmlBool(XmlNode node, string name, bool defaultValue)
        {
            if (node[name] == null)
                return defaultValue;

            // XmlConvert accepts "true", "false", "1" and "0"; any other text throws
            // FormatException.
            return XmlConvert.ToBoolean(node[name].InnerText);
        }

        private DateTime GetXmlDateTime(XmlNode node, string name, DateTime defaultValue)
        {
            if (node[name] == null)
                return defaultValue;

            // The XML date-time text is converted to local time.
            return XmlConvert.ToDateTime(node[name].InnerText, XmlDateTimeSerializationMode.Local);
        }

        public void Load(XmlNode node, string culture)
        {
            _ID = GetXmlString(node, "ID", "");
            _Name = GetXmlString(node, "Name", "");
            _Description = GetXmlStringLocalized(node, "Description", "", culture);
            // A missing InternalOnly element keeps the key internal-only.
            _InternalOnly = GetXmlBool(node, "InternalOnly", true);
            _Parent = GetXmlString(node, "ParentKey", "");
            _AllowTrial = GetXmlBool(node, "AllowTrial", true);
            _Enabled = GetXmlBool(node, "Enabled", true);

            // Each child of Regions is one region code, upper-cased so that AllowedRegion can
            // match case-insensitively.
            XmlNode restricted = node["Regions"];
            int n = 0;
            if (restricted != null)
                n = restricted.ChildNodes.Count;

            // Always allocated, even when empty, so after Load, AllowedRegion admits only listed
            // regions, and none at all when Regions is absent.
            _RestrictedRegions = new string[n];
            for (int i = 0; i < n; i++)
                _RestrictedRegions[i] = restricted.ChildNodes[i].InnerText.ToUpper();
        }

        public bool AllowedRegion(string region)
        {
            if (_RestrictedRegions == null)
                return true;

            // region must not be null. For example, "gb" matches the stored "GB".
            return Array.IndexOf(_RestrictedRegions, region.ToUpper()) > -1;
        }

        public bool Valid()
        {
            // A key needs a non-empty ID, Name and Description. Description may be empty when Load
            // found no matching language.
            return !(string.IsNullOrEmpty(_ID)
                     || string.IsNullOrEmpty(_Name)
                     || string.IsNullOrEmpty(_Description));
        }

        public override string ToString()
        {
            return string.Format("BDProductKey {0}, {1}, Internal {2}, Parent key = '{3}'", _ID, _Name, _InternalOnly, _Parent);
        }

        public override bool Equals(object obj)
        {
            BDProductKey key = obj as BDProductKey;
            // IDs are compared case-insensitively, so "ab1" equals "AB1".
            return key != null && key._ID.ToLower() == this._ID.ToLower();
        }

        public override int GetHashCode()
        {
            // Hashes the lower-cased ID so that keys equal under Equals share a hash code.
            return _ID.ToLower().GetHashCode();
        }
    }
}
