// The OS provider's texts and icon names, which 030 reads from resource classes that no file holds (the .resx files are
// not part of the source): the plainest working form, with the values that the core's OS provider (032) gives the same
// fields (the log-on code holds the path, the password a base URL, the core's provider icons; none for a text that the
// provider has not).
namespace Draritix.Data.Resources
{
    internal static class OsProviderResources
    {
        internal const string UserLogonCodeField = "Path";
        internal const string PasswordField = "Base URL";

        /// <summary>
        /// The texts of a field or page that has none: no documentation, hint or default log-on.
        /// </summary>
        internal static class None
        {
            internal const string Documentation = null;
            internal const string TechnicalDocumentationURL = null;
            internal const string DefaultUserLogonCode = "";
            internal const string DefaultPassword = "";
            internal const string HintPassword = null;
        }
    }

    internal static class ErrorInformation
    {
        internal const string HintUserLogonCodeNoAuthentication = "";
    }
}

namespace Draritix.Data.Routines.Resources
{
    internal static class OsResources
    {
        internal const string OS16Image = "Draritix.Data.Core.Resources.Provider16.ico";
        internal const string OS32Image = "Draritix.Data.Core.Resources.Provider32.ico";
    }
}
