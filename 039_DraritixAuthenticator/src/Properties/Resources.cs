using System.Drawing;

namespace Draritix.Authenticator.Properties
{
    /// <summary>
    /// The pictures of the program. The sources ship no picture files: the program's icon is the one of its own
    /// executable file, and the Exit item of the tray menu has no picture.
    /// </summary>
    internal static class Resources
    {
        private static Icon _draritixAuthenticator;

        /// <summary>The icon of the program's executable file.</summary>
        internal static Icon draritix_authenticator =>
            _draritixAuthenticator ??= Icon.ExtractAssociatedIcon(System.Environment.ProcessPath ?? System.Reflection.Assembly.GetEntryAssembly()!.Location);

        /// <summary>The picture of the tray menu's Exit item: none.</summary>
        internal static Image ExitIcon => null;
    }
}
