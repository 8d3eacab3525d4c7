using System;
using System.Runtime.InteropServices;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// The Windows calls of UtilityBase: the messages that switch a window's painting off and on and put the administrator
  /// shield on a button, the loading of the editor's native library and the release of an icon's handle. Windows serves them alone; the code reaches them
  /// only on Windows.
  /// </summary>
  public abstract partial class UtilityBase
  {
    [DllImport("user32.dll", EntryPoint = "SendMessage")]
    private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

    [DllImport("user32.dll", EntryPoint = "SendMessage")]
    private static extern int SendMessage(IntPtr hWnd, uint msg, int wParam, uint lParam);

    [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
    private static extern IntPtr LoadLibrary(string fileName);

    [DllImport("user32.dll", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static extern bool DestroyIcon(IntPtr hIcon);
  }

  /// <summary>
  /// The Windows message and values that UtilityBase sends: WM_SETREDRAW with true or false.
  /// </summary>
  internal static class Win32
  {
    internal const int WM_SETREDRAW = 0x000B;

    internal const int TRUE = 1;

    internal const int FALSE = 0;
  }

  /// <summary>
  /// The extended window styles that the controls read from their creation parameters.
  /// </summary>
  [Flags]
  internal enum WindowStylesEx
  {
    WS_EX_CLIENTEDGE = 0x00000200
  }
}
