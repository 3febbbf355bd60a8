// The strings of the Adapa.WinForms library.
namespace Adapa.WinForms.Properties
{
    public static class StrResources
    {
        public static string stUnhandledException { get { return "Unhandled exception"; } }
    }
}
