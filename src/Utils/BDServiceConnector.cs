/*
 * Singleton, held in a nested class's static field, that owns one DesktopService client for the
 * desktop web service and registers itself as an application-settings module. Each read of the
 * static WebService property re-reads the server address from WebServiceConnector and reconfigures
 * the client before returning it, so callers use the current address, and an empty address throws.
 * TestConnection wraps one round trip with connection-status updates.
 */
using System;
using Adapa.WinForms;
using Galmevo.ShotPlus.BMSDesktop;
using System.Windows.Forms;
using Galmevo.Protection;

namespace Galmevo.Utils
{
  public class BDServiceConnector: IModuleAppSettings
  {
    private class Nested
    {
      internal static readonly BDServiceConnector BDServiceConnector = new BDServiceConnector();
    }

    public const string OPTION_PAGE_WSC = "BDServiceConnector";

    public const string SERVICE_LOCATION = "BMSDesktop/DesktopService.asmx";
    public const string BD_SERVER = "DesktopServer";

    private DesktopService _WebService = new DesktopService();
    public static DesktopService WebService
    {
      get
      {
        Instance.CheckServiceParameters();
        return Instance._WebService;
      }
    }
    public static BDServiceConnector Instance
    {
      get
      {
        return Nested.BDServiceConnector;
      }
    }

    /// <summary>
    /// The timeout is taken from InternetConnection when the singleton is created and is not
    /// refreshed afterwards.
    /// </summary>
    protected BDServiceConnector()
    {
      _WebService = new DesktopService();
      _WebService.Timeout = InternetConnection.Instance.TimeoutMilliSecs;
    }
    /// <summary>
    /// Console applications skip settings registration.
    /// </summary>
    public static void Initialize(bool ConsoleApp)
    {
      if (!ConsoleApp)
      {
        AppSettingsMgr.RegisterModule(Instance);
      }
    }
    public static void SaveSettings()
    {
    }
    public IModuleAppSettingsPage CreateSettingsPage(string name)
    {
      return null;
    }
    /// <summary>
    /// Reports one settings page; the element is filled in place in a new array, which works
    /// because ModuleAppSettingsItem is a value type.
    /// </summary>
    public ModuleAppSettingsItem[] GetSettingPageNames()
    {
      ModuleAppSettingsItem[] msi = new ModuleAppSettingsItem[1];
      msi[0].PageName = OPTION_PAGE_WSC;
      msi[0].DataContainer = null;
      return msi;
    }
    /// <summary>
    /// Throws when no server address is set; otherwise points the client at that address with
    /// SERVICE_LOCATION and the shared https flag.
    /// </summary>
    private void CheckServiceParameters()
    {
      var ip = WebServiceConnector.Instance.ServerAddress;
      if (String.IsNullOrEmpty(ip))
      {
        throw new Exception("Service parameters have not been set");
      }
      InternetConnection.SetConnection(_WebService, ip, SERVICE_LOCATION, WebServiceConnector.Instance.UseHttps);
    }
    /// <summary>
    /// Returns true with the server's reply in result. Exceptions recognised by
    /// InternetConnection.CheckServiceException give false with their message in result; any other
    /// exception is rethrown.
    /// </summary>
    public static bool TestConnection(out string result)
    {
      try
      {
        AppUtils.ShowConnectionStatus(ServerConnectionStatus.Connect);
        result = WebService.TestConnection(Environment.MachineName, Environment.UserName);
        AppUtils.ShowConnectionStatus(ServerConnectionStatus.Connected);
        AppUtils.ShowStatusMessage("");
        return true;
      }
      catch(Exception e)
      {
        if (!InternetConnection.CheckServiceException(e, out result))
        {
          throw;
        }
        AppUtils.ShowConnectionStatus(ServerConnectionStatus.ConnectError);
        AppUtils.ShowStatusMessage(result);
        return false;
      }
    }

  }
}
