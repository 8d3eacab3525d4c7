/*
 * Declares the advapi32 and kernel32 entry points that Impersonator uses to log a user on,
 * duplicate the token and close handles.
 */
using System;
using System.Security.Principal;
using System.Runtime.InteropServices;

namespace OutlookAppointments
{
    class NativeMethods
    {
        /// <summary>
        /// Returns nonzero on success and writes the token handle into the last argument; the
        /// caller must close that handle.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern int LogonUser(string p0, string p1, string p2, int p3, int p4, ref IntPtr p5);
        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern int DuplicateToken(IntPtr p0, int p1, ref IntPtr p2);
        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool RevertToSelf();
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool CloseHandle(IntPtr p0);
    }
}
