// Written from its caller in 053's CheckVstorInstalledCa (no file of the first commit holds it).
using System.Diagnostics;
using System.Windows.Forms;
using Draritix.Deploy.Runtime;

namespace Draritix.Deploy.CA
{
    internal static class Extensions
    {
        /// <summary>
        /// The installer's main window, to own message boxes; null where the installation shows none (silent).
        /// </summary>
        internal static IWin32Window GetMainWindow(SessionState sessionState)
        {
            IntPtr handle = Process.GetCurrentProcess().MainWindowHandle;
            if (handle == IntPtr.Zero)
            {
                return null;
            }

            var window = new NativeWindow();
            window.AssignHandle(handle);
            return window;
        }
    }
}
