using System;
using System.Runtime.InteropServices;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// The Windows calls of the themed rich text box and of the window placement (written from AdvancedRichTextBox and
/// WindowPlacementPersistence). They are served on Windows only; the callers reach them there, as their own checks of
/// the operating system and of the theme decide.
/// </summary>
internal static class NativeMethods
{
    public const int SW_SHOWNORMAL = 1;
    public const int SW_SHOWMAXIMIZED = 3;

    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public RECT(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        /// <summary>Moves every edge outward by the given amounts (inward when negative).</summary>
        public void Inflate(int x, int y)
        {
            Left -= x;
            Top -= y;
            Right += x;
            Bottom += y;
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NCCALCSIZE_PARAMS
    {
        public RECT rgrc0;
        public RECT rgrc1;
        public RECT rgrc2;
        public IntPtr lppos;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
        public int X;
        public int Y;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct WINDOWPLACEMENT
    {
        public int length;
        public int flags;
        public int showCmd;
        public POINT ptMinPosition;
        public POINT ptMaxPosition;
        public RECT rcNormalPosition;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct DLLVersionInfo
    {
        public int cbSize;
        public int dwMajorVersion;
        public int dwMinorVersion;
        public int dwBuildNumber;
        public int dwPlatformID;
    }

    [DllImport("user32.dll")]
    public static extern IntPtr GetWindowDC(IntPtr hWnd);

    [DllImport("user32.dll")]
    public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

    [DllImport("user32.dll")]
    public static extern bool GetWindowRect(IntPtr hWnd, out RECT rect);

    [DllImport("user32.dll")]
    public static extern bool GetWindowPlacement(IntPtr hWnd, ref WINDOWPLACEMENT placement);

    [DllImport("user32.dll")]
    public static extern bool SetWindowPlacement(IntPtr hWnd, ref WINDOWPLACEMENT placement);

    [DllImport("gdi32.dll")]
    public static extern int ExcludeClipRect(IntPtr hdc, int left, int top, int right, int bottom);

    [DllImport("uxtheme.dll")]
    public static extern bool IsAppThemed();

    [DllImport("uxtheme.dll")]
    public static extern bool IsThemeActive();

    [DllImport("comctl32.dll")]
    public static extern int DllGetVersion(ref DLLVersionInfo versionInfo);

    [DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
    public static extern IntPtr OpenThemeData(IntPtr hWnd, string classList);

    [DllImport("uxtheme.dll")]
    public static extern int CloseThemeData(IntPtr hTheme);

    [DllImport("uxtheme.dll")]
    public static extern int DrawThemeBackground(IntPtr hTheme, IntPtr hdc, int partId, int stateId, ref RECT rect, IntPtr clipRect);

    [DllImport("uxtheme.dll")]
    public static extern int IsThemeBackgroundPartiallyTransparent(IntPtr hTheme, int partId, int stateId);

    [DllImport("uxtheme.dll")]
    public static extern int GetThemeBackgroundContentRect(IntPtr hTheme, IntPtr hdc, int partId, int stateId, ref RECT boundingRect, out RECT contentRect);

    [DllImport("uxtheme.dll")]
    public static extern int DrawThemeParentBackground(IntPtr hWnd, IntPtr hdc, ref RECT rect);

    /// <summary>Frees an icon's handle (made by GetHicon); false when it fails.</summary>
    [DllImport("user32.dll", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool DestroyIcon(IntPtr hIcon);

    /// <summary>Frees a GDI object's handle (a bitmap made by GetHbitmap); false when it fails.</summary>
    [DllImport("gdi32.dll")]
    [return: MarshalAs(UnmanagedType.Bool)]
    public static extern bool DeleteObject(IntPtr hObject);
}
