using System;
using System.Runtime.InteropServices;

namespace Draritix.Authenticator
{
    /// <summary>
    /// Windows functions the program calls.
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>Frees a GDI object, such as the bitmap handle that Bitmap.GetHbitmap creates.</summary>
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool DeleteObject(IntPtr hObject);
    }
}
