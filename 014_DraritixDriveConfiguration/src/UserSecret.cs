/*
 * Protect encodes a string as UTF-8, encrypts it with Windows data protection for the current user
 * and returns Base64; Unprotect reverses each step. Both go through Crypt, which pins the managed
 * bytes, hands their address to crypt32, copies the result into a managed array and frees the
 * native buffer. A null input returns null without calling Windows.
 */
using Draritix.Drive.Repository;
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Draritix.Drive.Configuration
{
    /// <summary>
    /// Protects secrets of the current Windows user with the Windows data protection.
    /// </summary>
    public static class UserSecret
    {
        /// <summary>
        /// Passed to both calls so that Windows never shows a prompt during protection or
        /// unprotection.
        /// </summary>
        private const int CryptProtectUiForbidden = 1;

        /// <summary>
        /// Stored as the description inside the protected blob; Unprotect passes a null pointer and
        /// never reads it back.
        /// </summary>
        private const string DescriptionText = "Draritix Drive";

        public static string Protect(string plain)
        {
            if (plain is null)
            {
                return null;
            }

            return Convert.ToBase64String(Crypt(Encoding.UTF8.GetBytes(plain), protect: true));
        }

        public static string Unprotect(string protectedText)
        {
            if (protectedText is null)
            {
                return null;
            }

            // FromBase64String throws a FormatException on text that is not Base64, and a blob
            // that the current user cannot unprotect makes Crypt throw.
            return Encoding.UTF8.GetString(Crypt(Convert.FromBase64String(protectedText), protect: false));
        }

        private static byte[] Crypt(byte[] data, bool protect)
        {
            // Pinning stops the garbage collector from moving the array while crypt32 reads it
            // through the raw address; the finally block frees the handle.
            var handle = GCHandle.Alloc(data, GCHandleType.Pinned);

            try
            {
                var input = new DataBlob
                {
                    Length = data.Length,
                    Data = handle.AddrOfPinnedObject()
                };

                var output = new DataBlob();

                var ok =
                    protect
                    ? CryptProtectData(
                        ref input, DescriptionText, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero,
                        CryptProtectUiForbidden, ref output)
                    : CryptUnprotectData(
                        ref input, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero,
                        CryptProtectUiForbidden, ref output);

                if (!ok)
                {
                    // GetLastWin32Error holds the native error code here because both imports
                    // declare SetLastError.
                    throw DriveFailure.System(
                        "itgendrv103",
                        $"Windows data protection failed with error {Marshal.GetLastWin32Error()}.");
                }

                var result = new byte[output.Length];

                Marshal.Copy(output.Data, result, 0, output.Length);
                // Windows allocates the output buffer, so it is released with LocalFree after the
                // copy into managed memory.
                LocalFree(output.Data);

                return result;
            }
            finally
            {
                handle.Free();
            }
        }

        /// <summary>
        /// Sequential layout matches the native data blob: a 32-bit length followed by a pointer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct DataBlob
        {
            public int Length;
            public IntPtr Data;
        }

        [DllImport("crypt32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool CryptProtectData(
            ref DataBlob dataIn,
            string description,
            IntPtr optionalEntropy,
            IntPtr reserved,
            IntPtr promptStruct,
            int flags,
            ref DataBlob dataOut);

        [DllImport("crypt32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool CryptUnprotectData(
            ref DataBlob dataIn,
            IntPtr description,
            IntPtr optionalEntropy,
            IntPtr reserved,
            IntPtr promptStruct,
            int flags,
            ref DataBlob dataOut);

        [DllImport("kernel32.dll")]
        private static extern IntPtr LocalFree(IntPtr hMem);
    }
}
