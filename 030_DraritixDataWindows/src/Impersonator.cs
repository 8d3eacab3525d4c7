/*
 * Runs code under another Windows account: Impersonate logs the user on through LogonUser,
 * duplicates the token and switches the current thread to it, while a saved context lets
 * UndoImpersonation return the thread to its earlier identity. The constructors that take
 * credentials impersonate at once and Dispose undoes it, so the type fits a using block; after the
 * parameterless constructor, Impersonate must be called.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Principal;
using OutlookAppointments;

namespace Draritix.Data.Windows
{
    public class Impersonator : IDisposable
    {
        public void Impersonate(String userLogonCode, string domainName, string password) => Impersonate(userLogonCode, domainName, password, LogonType.LOGON32_LOGON_INTERACTIVE, LogonProvider.LOGON32_PROVIDER_DEFAULT);

        public void Impersonate(String userLogonCode, string domainName, string password, LogonType logonType, LogonProvider logonProvider)
        {
            // Reverts any earlier impersonation by this instance first, so calling Impersonate
            // twice does not stack contexts.
            UndoImpersonation();

            IntPtr tokenHandle = IntPtr.Zero;
            IntPtr dupeTokenHandle = IntPtr.Zero;
            try
            {
                // Switching to the zero handle returns the thread to the process identity, and the
                // returned context is what UndoImpersonation later uses to restore the identity
                // held before this call.
                impersonationContext = WindowsIdentity.Impersonate(IntPtr.Zero);
                // A zero result means failure, and SetLastError on the import makes
                // GetLastWin32Error report its code.
                if (NativeMethods.LogonUser(userLogonCode, domainName, password,
                    (int)logonType, (int)logonProvider, ref tokenHandle) != 0)
                {
                    if (NativeMethods.DuplicateToken(tokenHandle, 2, ref dupeTokenHandle) != 0)
                    {
                        WindowsIdentity tempWindowsIdentity = new WindowsIdentity(dupeTokenHandle);
                        tempWindowsIdentity.Impersonate();
                    }
                    else
                    {
                        throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
                    }
                }
                else
                {
                    throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
                }
            }
            catch
            {
                // Restores the earlier identity after any failure before rethrowing.
                UndoImpersonation();
                throw;
            }
            finally
            {
                // Both handles are closed on success and failure alike; zero means the handle was
                // never obtained.
                if (tokenHandle != IntPtr.Zero)
                {
                    NativeMethods.CloseHandle(tokenHandle);
                }

                if (dupeTokenHandle != IntPtr.Zero)
                {
                    NativeMethods.CloseHandle(dupeTokenHandle);
                }
            }
        }

        public Impersonator(string userLogonCode, string domainName, string password, LogonType logonType, LogonProvider logonProvider)
        {
            Impersonate(userLogonCode, domainName, password, logonType, logonProvider);
        }

        public Impersonator(string userLogonCode, string domainName, string password)
        {
            Impersonate(userLogonCode, domainName, password, LogonType.LOGON32_LOGON_INTERACTIVE, LogonProvider.LOGON32_PROVIDER_DEFAULT);
        }

        public Impersonator()
        {
        }

        public void Dispose() => UndoImpersonation();

        private WindowsImpersonationContext impersonationContext;

        private void UndoImpersonation()
        {
            if(impersonationContext!= null)
            {
                impersonationContext.Undo();
            }

            impersonationContext = null;
        }
    }
}
