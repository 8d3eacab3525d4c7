using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Draritix.Basics;

/// <summary>
/// Utility to describe the state of the Windows clipboard, used for diagnostic purposes.
/// </summary>
internal static class ClipboardStateUtility
{
    private const uint CF_UNICODETEXT = 13;

    private const uint CF_TEXT = 1;

    private const uint CF_OEMTEXT = 7;

    /// <summary>
    /// Checks whether a text format can be retrieved from the clipboard.
    /// </summary>
    /// <returns>
    /// <code>true</code> when a text format can currently be retrieved from the clipboard; otherwise <code>false</code>.
    /// </returns>
    public static bool IsClipboardTextAvailable()
    {
        if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            return false;
        }

        // Short-circuits on the first text format found, checking Unicode text first.
        return IsClipboardFormatAvailable(CF_UNICODETEXT) ||
               IsClipboardFormatAvailable(CF_TEXT) ||
               IsClipboardFormatAvailable(CF_OEMTEXT);
    }

    /// <summary>
    /// Describes the clipboard handle and clipboard owner by their window handle,
    /// window class and owning process.
    /// </summary>
    /// <returns>
    /// The state of the clipboard as a single line.
    /// </returns>
    public static string DescribeClipboardState()
    {
        // The user32 functions are only called on Windows; on other systems this returns a fixed
        // message and never throws.
        if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
        {
            return "State of the clipboard not available on this operating system.";
        }

        try
        {
            return string.Concat(
                "Clipboard open in ", DescribeWindow(GetOpenClipboardWindow()), "; ",
                "content owned by ", DescribeWindow(GetClipboardOwner()), "; ",
                "sequence number ",
                GetClipboardSequenceNumber().ToString(System.Globalization.CultureInfo.InvariantCulture), ".");
        }
        catch (Exception ex)
        {
            // Any failure becomes a one-line message with just the exception type name, so a
            // diagnostic call never throws.
            return "State of the clipboard could not be read: " + ex.GetType().Name + ".";
        }
    }

    /// <summary>
    /// Describes a window by its handle, the window class, the owning process and thread.
    /// </summary>
    private static string DescribeWindow(IntPtr hwnd)
    {
        // A zero handle means no window, for example when the clipboard is not open or has no
        // owner.
        if (hwnd == IntPtr.Zero)
        {
            return "no window";
        }

        var className = new System.Text.StringBuilder(128);
        // The class name is truncated to the 128-character buffer; the return value is ignored, so
        // a failed call leaves the name empty.
        GetClassName(hwnd, className, className.Capacity);

        uint threadId = GetWindowThreadProcessId(hwnd, out uint processId);

        string processName;
        try
        {
            // The process may have exited or be inaccessible; these exceptions are reported inline
            // instead of failing the whole description.
            processName = System.Diagnostics.Process.GetProcessById((int) processId).ProcessName;
        }
        catch (Exception ex) when (ex is ArgumentException or
                                         InvalidOperationException or
                                         System.ComponentModel.Win32Exception)
        {
            processName = "unknown process (" + ex.GetType().Name + ")";
        }

        return string.Concat(
            "window ", hwnd.ToInt64().ToString("X", System.Globalization.CultureInfo.InvariantCulture),
            " of class '", className, "'",
            " in process '", processName, "'",
            " (id ", processId.ToString(System.Globalization.CultureInfo.InvariantCulture),
            ", thread ", threadId.ToString(System.Globalization.CultureInfo.InvariantCulture), ")");
    }

    /// <summary>
    /// These imports have no SetLastError, so Win32 error codes from them cannot be read through
    /// Marshal.
    /// </summary>
    [DllImport("user32.dll")]
    private static extern IntPtr GetOpenClipboardWindow();

    [DllImport("user32.dll")]
    private static extern IntPtr GetClipboardOwner();

    [DllImport("user32.dll")]
    private static extern uint GetClipboardSequenceNumber();

    [DllImport("user32.dll")]
    private static extern bool IsClipboardFormatAvailable(uint format);

    [DllImport("user32.dll")]
    private static extern uint GetWindowThreadProcessId(IntPtr hwnd,
                                                        out uint processId);

    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    private static extern int GetClassName(IntPtr hwnd,
                                           System.Text.StringBuilder className,
                                           int maxCount);
}
