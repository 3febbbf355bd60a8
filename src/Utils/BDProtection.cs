/*
 * Manages the product licence keys stored as .dat files in the application's Protection data
 * folder, together with the installation identity they are checked against. The constructor loads
 * and checks every key file other than install.dat through CheckKeys, deleting any that fail.
 * Other methods add keys from typed strings, download keys from the desktop web service, activate
 * them, and revalidate them with the server. BDValid gates much of this on the desktop product
 * key: ActivateProduct, GetAvailableKeys and the admin and beta checks depend on it. Most
 * operations report an integer error code, with 0 meaning success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Diagnostics;
using System.Security.Cryptography;
using Adapa.WinForms;
using Adapa.Utils;
using DevExpress.XtraEditors;
using DevExpress.Data.Extensions;
using System.Windows.Forms;
using Galmevo.Protection;



namespace Galmevo.Utils
{
  public class BDProtection
  {
    /// <summary>
    /// Private helper that wraps the call to the authentication web service.
    /// </summary>
    private class Authenticator
    {
      /// <summary>
      /// Points an AuthService client at the given host, choosing https or http from the shared
      /// WebServiceConnector setting, and asks for a pass key for this machine and the user's
      /// email. Any exception is logged and becomes an empty string, which Authenticate treats as a
      /// reason to try the second server.
      /// </summary>
      internal string DoAuthenicate(string server)
      {
        try
        {
          Galmevo.ShotPlus.BMSAuthenticate.AuthService ws = new ShotPlus.BMSAuthenticate.AuthService();
          InternetConnection.SetProxy(ws);
          ws.Url = (WebServiceConnector.Instance.UseHttps ? @"https://" : @"http://") + server + @"/BMSAuthenticate/AuthService.asmx";
          ws.Timeout = AppConfig.WebServiceTimeout;
          AppUtils.LogInfo("Attempting to authenticate using " + ws.Url);
          AppUtils.LogDebug("Attempting to authenticate using proxy " + InternetConnection.Instance.ProxyCredentials);
          return ws.CreatePassKey(Environment.MachineName, UserProfile.Email);
        }
        catch (Exception e)
        {
          AppUtils.LogInfo("DoAuthenicate exception raised " + e.ToString());
          return "";
        }
      }

    }

    /// <summary>
    /// AddKey and AddKeyAndGenerateRequestCode detect an existing key by looking for a file named
    /// after the product ID with a .dat extension, so these IDs also appear as file names.
    /// </summary>
    public const string BDESKTOP_PRODUCTID = "BLTDSK";
    public const string BDESKTOP_PRODUCTID_INTERNAL = "BLTDSKI";
    public const string BDESKTOP_PRODUCTID_BETA = "BLTDSKB";
    public const string BDESKTOP_ADMINID = "BLTDSKA";

    /// <summary>
    /// Installation identity: its ID is what activations are validated against, and its
    /// _LastTimeStamp is copied into each key this class loads or creates.
    /// </summary>
    private BDInstallationID _InstallID;
    /// <summary>
    /// Loaded keys, sorted by ProductID after CheckKeys; keys added later are appended at the end
    /// without re-sorting.
    /// </summary>
    private List<BDProductInstallKey>  _ProductKeys;
    public List<BDProductInstallKey> ProductKeys {get {return _ProductKeys;}}
    public BDInstallationID InstallID {get{return _InstallID;}}

    
    /// <summary>
    /// Loading happens in the constructor, so creating an instance reads the Protection folder and
    /// may delete files and show message boxes.
    /// </summary>
    public BDProtection()
    {
      _InstallID = new BDInstallationID();
      _ProductKeys = new List<BDProductInstallKey>();
      CheckKeys();
    }

    /// <summary>
    /// Rebuilds the key list from disk, discarding any keys held in memory that were not saved.
    /// </summary>
    public void CheckKeys()
    {
      _ProductKeys.Clear();
      string[] l = Directory.GetFiles(AdapaWinUtils.AppDataFolder("Protection", false), "*.dat");
      AppUtils.LogDebug("Loading product key files");
      foreach (string f in l)
      {
        // The comparison is case-insensitive, so INSTALL.DAT is also excluded from the product
        // keys.
        if (Path.GetFileName(f).ToLower() != "install.dat")
        {
          BDProductInstallKey ik = new BDProductInstallKey(f);
          ik.CheckLicence(_InstallID);
          // The timestamp is assigned after CheckLicence has run against the installation ID.
          ik.LastTimeStamp = _InstallID._LastTimeStamp;

          // A key that fails Valid is deleted from disk for good, and the user sees one modal
          // warning per such file.
          if (ik.Valid())         
          {
            AppUtils.LogDebug("  Key added " + ik.ToString());
            _ProductKeys.Add(ik);
          }
          else
          {
            AppUtils.LogError(string.Format("Invalid product key {0} deleted", f));
            XtraMessageBox.Show(string.Format("Invalid product key {0} deleted", f), "Protection check", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            System.IO.File.Delete(f);
          }
        }
      }
      // DynamicComparer sorts by a property named in a string, so renaming ProductID would break
      // sorting only at run time.
      _ProductKeys.Sort(new DynamicComparer<BDProductInstallKey>("ProductID ASC"));
    }

    /// <summary>
    /// Copies display names from the configuration; a key whose product ID the configuration does
    /// not know keeps its current name.
    /// </summary>
    public void UpdateKeyNames(BDConfiguration config)
    {
      foreach (BDProductInstallKey pi in _ProductKeys)
      {
        BDProductKey key = config.GetKey(pi.ProductID);
        if (key != null)
        {
          pi.Name = key.Name;
        }
      }
    }
        
    /// <summary>
    /// Returns the enabled configuration keys the user can still register: not already loaded, and
    /// either the desktop product is valid or the key is not internal-only and allows the user's
    /// region. For example, an internal-only key is offered only when BDValid is true.
    /// </summary>
    public List<BDProductKey> GetAvailableKeys(BDConfiguration config)
    {
      List<BDProductKey> a = new List<BDProductKey>();

      foreach (BDProductKey k in config.Keys) //go through configuration support
      {
        if (k.Enabled) //enabled configure support
        {
          if (BDValid() || (!k.InternalOnly && k.AllowedRegion(UserProfile.RegionCode))) //BD valid or non internal - check region
          {
            if (GetProduct(k.ID) == null) // check product no already present (registered)
            {
              a.Add(k);
            }
          }
        }
      }
      return a;
    }
    /// <summary>
    /// Linear search returning the first key with this product ID, or null when there is none.
    /// </summary>
    public BDProductInstallKey GetProduct(string productID)
    {
      foreach (BDProductInstallKey pik in _ProductKeys)
      {
          if (pik.ProductID == productID)
          {
              return pik;
          }
      }
      return null;
    }
    /// <summary>
    /// Removes the key from the list and calls its Delete; returns false and changes nothing when
    /// the ID is not loaded.
    /// </summary>
    public bool DeleteKey(string productID)
    {
      BDProductInstallKey pi = GetProduct(productID);
      if (pi != null)
      {
        _ProductKeys.Remove(pi);
        pi.Delete();
        return true;
      }
      return false;
    }
    public BDProductInstallKey GetBDProduct()
    {
      return GetProduct(BDESKTOP_PRODUCTID);
    }
    /// <summary>
    /// True only when the desktop product key is loaded and its activation is valid for this
    /// installation's ID.
    /// </summary>
    public bool BDValid()
    {
      BDProductInstallKey bdp = GetBDProduct();
      return (bdp != null) && (bdp.ValidActivation(_InstallID.ID));
    }
    /// <summary>
    /// Needs both a valid desktop key and a valid admin key; BDBetaValid below follows the same
    /// pattern with the beta product ID.
    /// </summary>
    public bool BDAdminValid()
    {
      BDProductInstallKey bdp = GetProduct(BDESKTOP_ADMINID);
      return BDValid() && ((bdp != null) && (bdp.ValidActivation(_InstallID.ID)));
    }
    public bool BDBetaValid()
    {
      BDProductInstallKey bdp = GetProduct(BDESKTOP_PRODUCTID_BETA);
      return BDValid() && ((bdp != null) && (bdp.ValidActivation(_InstallID.ID)));
    }
    /// <summary>
    /// Error codes: 1 empty or null key string, 4 string not parseable as a ProductKey, 13 product
    /// unknown to the configuration, 3 key file already exists, otherwise whatever
    /// GenerateRequestCode returns. Once parsed, a new key stays in _ProductKeys even if a later
    /// check fails.
    /// </summary>
    public bool AddKeyAndGenerateRequestCode(string productKey, BDConfiguration config, out int error)
    {
      if (String.IsNullOrEmpty(productKey))
      {
        error = 1;
        return false;
      }
      // An entry whose product key string matches is reused, so calling again with the same string
      // does not add a second entry.
      var newKey = _ProductKeys.FirstOrDefault(x => x.ProductKey.ToString() == productKey);

      if (newKey == null)
      {
        newKey = new BDProductInstallKey();
        try
        {
          newKey.ProductKey = new ProductKey(productKey);
        }
        catch 
        {
          error = 4;
          return false;
        }
        _ProductKeys.Add(newKey);
      }
      newKey.ProductID = newKey.ProductKey.ProductID;
      newKey.LastTimeStamp = _InstallID._LastTimeStamp;
      BDProductKey desc = config.GetKey(newKey.ProductID);
      if (desc == null)
      {
        error = 13;
        return false;
      }
      newKey.Name = desc.Name;
      // The path is joined with a backslash, so the existence check assumes Windows path
      // separators.
      string filename = AdapaWinUtils.AppDataFolder("Protection", false) + @"\" + newKey.ProductID + ".dat";
      if (File.Exists(filename))
      {
        error = 3;
        return false;
      }
      error = newKey.GenerateRequestCode(this);
      if (error != 0)
      {
        return false;
      }
      error = 0;
      return true;
    }
    /// <summary>
    /// Activates a key obtained earlier and returns false with Activate's code when it is not 0.
    /// </summary>
    public bool GenerateActivationKey(BDProductInstallKey newKey, out int error)
    {
      error = newKey.Activate(this);
      if (error != 0)
      {
        return false;
      }
      return true;
    }
    /// <summary>
    /// Same codes as AddKeyAndGenerateRequestCode, except the key is activated at once and added to
    /// _ProductKeys only after activation succeeds; a failure leaves the list unchanged. Only the
    /// exact empty string gives code 1.
    /// </summary>
    public bool AddKey(string keystr, BDConfiguration config, out int error)
    {
      AppUtils.LogInfo("  Adding new key " + keystr);
      if (keystr == "")
      {
        error = 1;
        return false;
      }
      BDProductInstallKey newKey = new BDProductInstallKey();
      try
      {
        newKey.ProductKey = new ProductKey(keystr);
        newKey.ProductID = newKey.ProductKey.ProductID;
        newKey.LastTimeStamp = _InstallID._LastTimeStamp;
        AppUtils.LogDebug("Created install key object " + newKey.ToString());

      }
      catch 
      {
        error = 4;
        return false;
      }

      BDProductKey desc = config.GetKey(newKey.ProductID);
      if (desc == null)
      {
        error = 13;
        return false;
      }
      newKey.Name = desc.Name;
      string filename = AdapaWinUtils.AppDataFolder("Protection", false) + @"\" + newKey.ProductID + ".dat";
      if (File.Exists(filename))
      {
        error = 3;
        return false;
      }
      
      AppUtils.LogInfo("Attempting to activate " + newKey.ToString());
      error = newKey.Activate(this);
      if (error != 0)
      {
        return false;
      }
      _ProductKeys.Add(newKey);
	    AppUtils.LogInfo("Successful activation " + newKey.ToString());
      error = 0;
      return true;
    }
    public int ReleaseProduct(string productID)
    {
      return -1;
    }
    public int ActivateAll()
    {
      return -1;
    }
    public int ReleaseAll()
    {
      return -1;
    }
    /// <summary>
    /// Gives the installation a new ID, calls Delete on every key, empties the list and returns 0.
    /// </summary>
    public int Clear()
    {
      _InstallID.New();
      foreach (BDProductInstallKey k in _ProductKeys)
      {
        k.Delete();
      }
      _ProductKeys.Clear();
      return 0;
    }

    /// <summary>
    /// Codes: 1 desktop product not valid, 5 server returned an empty key, 2 returned key not
    /// parseable, Activate's code on activation failure, 10 exception recognised by
    /// InternetConnection.CheckServiceException, 11 any other exception, 0 success or already
    /// activated.
    /// </summary>
    public int ActivateProduct(string productID, string description)
    {
      AppUtils.LogInfo(String.Format("BDProtection.ActivateProduct() Activate {0} {1}", productID, description));
      if (!BDValid())
      {
        AppUtils.LogInfo($"BDProtection.ActivateProduct() Only registered users can activate");
        return 1;
      }
      // The exception is kept and handled after the try block, so connection status and messages
      // are updated on one path whichever step threw.
      Exception storedException = null;
      try
      {
        String lsKey;
        BDProductInstallKey pi = GetProduct(productID);
        if (pi == null)
        {
          AppUtils.LogInfo("BDProtection.ActivateProduct() Key not already present. Attempt to download new key");
          AppUtils.ShowConnectionStatus(ServerConnectionStatus.Connect);
          AppUtils.ShowStatusMessage("Attempting to activate new key " + productID);
          // Lets pending UI messages run so the status text can appear before the blocking web
          // call.
          Application.DoEvents();
          AppUtils.LogInfo("Attempting to CreateProductKey " + BDServiceConnector.WebService.Url);
          // The loaded desktop product key is sent as the credential; GetBDProduct cannot be null
          // here because BDValid was checked above.
          BDServiceConnector.WebService.CreateProductKey(Environment.MachineName, UserProfile.Email, GetBDProduct().ProductKey.ToString(), productID, out lsKey);
          AppUtils.ShowConnectionStatus(ServerConnectionStatus.Connected);
          AppUtils.ShowStatusMessage("Successfully download new key");
          AppUtils.LogInfo("BDProtection.ActivateProduct() Returned key " + lsKey);
          if (lsKey == "")
          {
            return 5; ;
          }
          pi = new BDProductInstallKey();
          try
          {
            pi.ProductID = productID;
            pi.ProductKey = new ProductKey(lsKey);
            pi.Name = description;
            pi.LastTimeStamp = _InstallID._LastTimeStamp;
          }
          catch
          {
            AppUtils.LogInfo("BDProtection.ActivateProduct() Invalid key " + productID + "-" + lsKey);
            return 2;
          }
          // The key is saved and listed before activation, so if activation fails the inactive key
          // remains, and a later call skips the download and retries activation only.
          pi.SaveFile();
          _ProductKeys.Add(pi);
          AppUtils.LogInfo("BDProtection.ActivateProduct() Saved key " + productID + "-" + lsKey);
        }
        // Keys whose status is not Inactive are left as they are and the method returns 0.
        if (pi.GetStatus() == BDProductInstallKeyStatus.Inactive)
        {
          AppUtils.LogInfo("BDProtection.ActivateProduct() Activating key " + productID);
          int retval = pi.Activate(this);
          if (retval != 0)
          {
            AppUtils.LogInfo($"BDProtection.ActivateProduct() Error {retval} activating key {pi.ToString()}");
            return retval;
          }
          
          pi.Status = BDProductInstallKeyStatus.Activated;
          AppUtils.LogInfo("BDProtection.ActivateProduct() Successful activating key " + productID);
        }
      }
      catch (Exception e)
      {
        storedException = e;
      }
      if (storedException != null)
      {
        if (InternetConnection.CheckServiceException(storedException, out string msg))
        {
          AppUtils.ShowStatusMessage(msg);
          AppUtils.ShowConnectionStatus(ServerConnectionStatus.ConnectError);
          return 10;
        }
        else
        {
          AppUtils.LogError(String.Format("Unable to activate new key {0} {1}", productID, storedException.Message));
          AppUtils.ShowConnectionStatus(ServerConnectionStatus.ConnectError);
          AppUtils.ShowStatusMessage("Error activating new key " + productID);
          AppUtils.LogDebug("Exception raised " + storedException.ToString());
          return 11;
        }
      }
      return 0;
    }

    /// <summary>
    /// Like ActivateProduct but without the desktop key check: an empty string replaces the desktop
    /// key in the request and no name is set. Codes: 1 empty key, 2 unparseable key, 4 activation
    /// failed, -1 any exception, 0 success.
    /// </summary>
    public int AutoActivateProduct(string ProductName)
    {
      try
      {
        String lsKey;
        BDProductInstallKey pi = GetProduct(ProductName);
        if (pi == null)
        {
          AppUtils.LogInfo("Attempting to CreateMasterKey " + BDServiceConnector.WebService.Url);
          BDServiceConnector.WebService.CreateProductKey(Environment.MachineName, UserProfile.Email, "", ProductName, out lsKey);
          AppUtils.LogInfo("Returned key " + lsKey);
          if (lsKey == "")
          {
            return 1; ;
          }
          pi = new BDProductInstallKey();
          try
          {
            pi.ProductID = ProductName;
            pi.ProductKey = new ProductKey(lsKey);
            pi.LastTimeStamp = _InstallID._LastTimeStamp;
          }
          catch
          {
            AppUtils.LogInfo("Invalid key " + ProductName + "-" + lsKey);
            return 2;
          }
          pi.SaveFile();
          _ProductKeys.Add(pi);
          AppUtils.LogInfo("Saved key " + ProductName + "-" + lsKey);
        }
        if (pi.GetStatus() == BDProductInstallKeyStatus.Inactive)
        {
          AppUtils.LogInfo("Activating key " + ProductName);
          if (pi.Activate(this) != 0)
          {
            return 4;
          }
          AppUtils.LogInfo("Successful activating key " + ProductName);
        }
        return 0;
      }
      catch (Exception e)
      {
        AppUtils.LogInfo("Exception raised " + e.ToString());
      }
      return -1;
    }
    /// <summary>
    /// Obtains the desktop product key through CreateMasterKey using the supplied token, then saves
    /// and activates it as the other activation methods do. Codes match AutoActivateProduct.
    /// </summary>
    public int ActivateDesktop(string token)
    {
      try
      {
        String lsKey;
        string productID = BDESKTOP_PRODUCTID;
        BDProductInstallKey pi = GetProduct(productID);
        if (pi == null)
        {
          AppUtils.LogInfo("Attempting to CreateMasterKey " + BDServiceConnector.WebService.Url);
          BDServiceConnector.WebService.CreateMasterKey(Environment.MachineName, UserProfile.Email, productID, token, out lsKey);
          AppUtils.LogInfo("Returned key " + lsKey);
          if (lsKey == "")
          {
            return 1; ;
          }
          pi = new BDProductInstallKey();
          try
          {
            pi.ProductID = productID;
            pi.ProductKey = new ProductKey(lsKey);
            pi.LastTimeStamp = _InstallID._LastTimeStamp;
          }
          catch
          {
            AppUtils.LogInfo("Invalid key " + productID + "-" + lsKey);
            return 2;
          }
          pi.SaveFile();
          _ProductKeys.Add(pi);
          AppUtils.LogInfo("Saved key " + productID + "-" + lsKey);
        }
        if (pi.GetStatus() == BDProductInstallKeyStatus.Inactive)
        {
          AppUtils.LogInfo("Activating key " + productID);
          if (pi.Activate(this) != 0)
          {
            return 4;
          }
          AppUtils.LogInfo("Successful activating key " + productID);
        }
        return 0;
      }
      catch (Exception e)
      {
        AppUtils.LogInfo("Exception raised " + e.ToString());
      }
      return -1;
    }
    /// <summary>
    /// Sends every key that has a non-empty activation request to ValidateKeys2 and applies the
    /// answers. Returns 0 when there are no keys or the server answered with 0, and 1 when the call
    /// threw or returned anything else, in which case no key is changed.
    /// </summary>
    public int RefreshActivations(List<BDAlert> alerts)
    {
      AppUtils.LogInfo("Checking product keys");

      if (_ProductKeys.Count == 0)
      {
        return 0;//nothing to do here
      }
      List<String> keys = new List<string>();
      List<String> requests = new List<string>();
      for (int i = 0; i < _ProductKeys.Count; i++)
      {
        if (!_ProductKeys[i].ActivationRequest.IsEmpty())
        {
          keys.Add(_ProductKeys[i].ProductKey.ToString());
          // For licence type 4 a new request is built rather than reusing the stored one: 16 bytes
          // of the installation ID, a sequence equal to days since BaseDate (for example 30 when
          // today is 30 days after it), and a CRC16 over the first 18 bytes of data.
          if (_ProductKeys[i].ActivationKey.LicenceType() == 4)
          {
            //Modified request 
            var test = new ActivationRequest();
            System.Buffer.BlockCopy(_InstallID.ID, 0, test.data, 0, 16);
            test.RequestSeq = (ushort)DateTime.Now.Subtract(CopyProtection.BaseDate).Days;
            test.CRC = CopyProtection.CRC16Blk(test.data, 18);
            requests.Add(test.ToString());
          }
          else
          {
            requests.Add(_ProductKeys[i].ActivationRequest.ToString());
          }
        }
      }

      // This array is replaced by the out parameter of ValidateKeys2.
      string[] responses = new String[keys.Count];
      AppUtils.LogInfo("Checking server for valid key list");
      bool bResult = false;
      try
      {
        bResult = BDServiceConnector.WebService.ValidateKeys2(Environment.MachineName, UserProfile.Email, keys.ToArray(), requests.ToArray(), out responses) == 0;
      }
      catch
      {
        //middleware server not available
      }
      if (bResult)
      {
        AppUtils.LogInfo("Product keys: " + keys.CommaSeparated());
        AppUtils.LogInfo("Requests: " + requests.CommaSeparated());
        AppUtils.LogInfo("Validation:   " + responses.CommaSeparated());

        // The loop runs backwards because expired keys are removed from _ProductKeys inside it.
        for (int i = _ProductKeys.Count - 1; i >= 0; i--)
        {
          // keys, requests and responses were built in the same order, so index n addresses all
          // three; keys that sent no request are not found and are skipped.
          int n = keys.IndexOf(_ProductKeys[i].ProductKey.ToString());
          if (n >= 0) //if -1 then not validated - ignore
          {
            // An empty response disables a key that no longer passes Valid; a key that still
            // passes is disabled only if its stored response block is non-zero, meaning it had
            // been validated before.
            if (responses[n] == "")  //no hope of this working
            {
              if (!_ProductKeys[i].Valid()) //check to see if present key today is in range
              {
                AppUtils.LogInfo(String.Format("Key {0} is invalid - disabling", _ProductKeys[i].ProductKey.ToString()));
                _ProductKeys[i].Clear();
                _ProductKeys[i].Status = BDProductInstallKeyStatus.Inactive;
                _ProductKeys[i].SaveFile();
                if (alerts != null)
                {
                  alerts.Add(new BDAlert(BDAlertType.NewMessage, "Key validation", String.Format("Product key {0} is invalid and has been disabled.", ProductKeys[i].ProductKey.ToString())));
                }
              }
              else
              {
                if (!CopyProtection.CheckForZero(_ProductKeys[i].ActivationKey.Response, 16)) //This key has already been validated. We got an empty response.
                {
                  AppUtils.LogInfo(String.Format("Key {0} was deactivated by server", _ProductKeys[i].ProductKey.ToString()));
                  if (alerts != null)
                  {
                    alerts.Add(new BDAlert(BDAlertType.NewMessage, "Key validation", String.Format("Product key {0} has been deactivated by the server.", ProductKeys[i].ProductKey.ToString())));
                  }
                  _ProductKeys[i].Clear();
                  _ProductKeys[i].Status = BDProductInstallKeyStatus.Inactive;
                  _ProductKeys[i].SaveFile();
                }
              }
            }
            else
            {
              AppUtils.LogDebug(String.Format("Old request {0} seq {1} today {2}", _ProductKeys[i].ActivationRequest.ToString(), _ProductKeys[i].ActivationRequest.RequestSeq, DateTime.Now.Subtract(CopyProtection.BaseDate).Days));
              AppUtils.LogDebug(String.Format("Old activation {0}", _ProductKeys[i].ActivationKey.ToString()));
              //add response to key object
              CopyProtection.DecodeBlock(20, ref _ProductKeys[i].ActivationKey.data, responses[n]);
              CopyProtection.DecodeBlock(20, ref _ProductKeys[i].ActivationRequest.data, requests[n]);
              AppUtils.LogDebug(String.Format("New request {0} seq {1} today {2}", _ProductKeys[i].ActivationRequest.ToString(), _ProductKeys[i].ActivationRequest.RequestSeq, DateTime.Now.Subtract(CopyProtection.BaseDate).Days));
              AppUtils.LogDebug(String.Format("New activation {0}", _ProductKeys[i].ActivationKey.ToString()));
              if (!_ProductKeys[i].ValidActivation(_InstallID.ID)) //got back just a zero key - therefore out of range
              {
                AppUtils.LogInfo(String.Format("Key {0} has expired and is deactivated", _ProductKeys[i].ProductKey.ToString()));
                if (alerts != null)
                {
                  alerts.Add(new BDAlert(BDAlertType.NewMessage, "Key validation", String.Format("Product key {0} has expired.", ProductKeys[i].ProductKey.ToString())));
                }
                // The message box reads _ProductKeys[i] after Delete, so the entry must still be
                // in the list until the Remove call below.
                _ProductKeys[i].Delete();
                XtraMessageBox.Show(String.Format("Expired product key {0} deleted", _ProductKeys[i].Key), "Protection check", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                _ProductKeys.Remove(_ProductKeys[i]);
              }
              else
              {
                AppUtils.LogInfo(String.Format("Key {0} has refreshed", _ProductKeys[i].ProductKey.ToString()));
                _ProductKeys[i].Status = BDProductInstallKeyStatus.Activated;
              }
              // After a removal, index i may be past the end; if it is not, it now holds a key
              // that has already been processed, and that key is saved again.
              if (_ProductKeys.IsValidIndex(i))
              {
                _ProductKeys[i].SaveFile();
              }
            }
          }
        }
        return 0;
      }
      return 1;
    }
    /// <summary>
    /// In a Debug build with a debugger attached, returns a locally encrypted string of machine
    /// name, email and "Ok" without any network call. Otherwise the second authorization server is
    /// tried only when the first returns an empty string.
    /// </summary>
    public static string Authenticate()
    {
      if ((AppUtils.AppCompileConfiguration == AppUtils.CompileConfiguration.Debug)&&(Debugger.IsAttached))
      {
        return CopyProtection.Protection_Encrypt(Environment.MachineName + "|" + UserProfile.Email + "|Ok", "PROTECTION_ENCRYPTION_KEY_PLACEHOLDER");
      }

      Authenticator auth = new Authenticator();
      string ret = auth.DoAuthenicate(AppConfig.AuthorizationServer);
      if (ret == "")
      {
        ret = auth.DoAuthenicate(AppConfig.AuthorizationServer2);
      }
      return "";
    }
    /// <summary>
    /// The day number uses today's date without its time, so it stays the same all day.
    /// </summary>
    public void LogKeys()
    {
      AppUtils.LogInfo(string.Format("=== Key summary (today is day {0}) ===", DateTime.Now.Date.Subtract(CopyProtection.BaseDate).Days));

      AppUtils.LogInfo(string.Format("Installation: ID {0}, last run {1}", _InstallID._InstallGUID, _InstallID._LastTimeStamp));
      AppUtils.LogInfo("First user list");
      foreach (string s in _InstallID._InstallDates)
      {
        AppUtils.LogInfo("    " + s);
      }
      foreach (BDProductInstallKey pik in _ProductKeys)
      {
        AppUtils.LogInfo(string.Format("{0} status {1}", pik.ProductKey.ToString(), pik.DebugMsg()));
      }
    }
  }


}
