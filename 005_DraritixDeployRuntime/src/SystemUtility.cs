/*
 * Gathers machine, user and operating-system identity for the deploy runtime and keeps each value
 * in a static field, so later reads skip repeated environment and network lookups. The machine and
 * user name properties build their value once, using a lock with a second check, and then return
 * the stored copy. CheckUserNameAcceptable accepts the user at the first source that works: the
 * Office sign-in name, then any discovered email address, and last the Windows logon name. It
 * throws DeployException when the logon name is too short or too vague. The
 * Add*EmailAddressPatterns methods call Initialize first, which runs InitializeImpl once between a
 * Wait and a Release. They then merge the new patterns under a fixed order of nested locks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace Draritix.Deploy.Runtime
{
    /// <summary>
    /// System information.
    /// </summary>
    public static partial class SystemUtility
    {
        internal const string NAME_TEAMS = "Teams";
        internal const string NAME_ONEDRIVE = "OneDrive";
        internal const string NAME_APPLE = "Apple";
        internal const string NAME_WINDOWS = "Windows";
        internal const string NAME_WEBEX = "WebEx";

        /// <summary>
        /// A null or empty value means not yet determined, so the getters below call
        /// DetermineOperatingSystem.
        /// </summary>
        private static string s_operatingSystemName;
        private static string s_operatingSystemVersion;

        /// <summary>
        /// The access-denied HRESULT as an unsigned 32-bit value, 0x80070005 in hex.
        /// </summary>
        private const uint HRESULT_E_ACCESSDENIED = 2147942405u;

        /// <summary>
        /// The nullable fields use null to mean "not computed yet", so a computed false or zero is
        /// still kept as a result.
        /// </summary>
        private static bool s_isOperatingSystemDetermined;
        private static bool? s_isRunningAsAdministrator;
        private static bool? s_isRemoteSession;
        private static ulong? s_totalPhysicalMemoryBytes;
        private static string s_languageCode;

        private const string DEFAULT_LANGUAGE_CODE = "en";

        /// <summary>
        /// The loaded flag is kept apart from the list, so a load that found nothing can be told
        /// apart from no load at all.
        /// </summary>
        private static OfficeUserInformation s_officeUserInformation;
        private static List<DiscoveredEmailAddress> s_userDiscoveredEmailAddresses;
        private static bool s_isUserDiscoveredEmailAddressesLoaded;

        /// <summary>
        /// Durations in seconds: 3600 is one hour, 900 is fifteen minutes and 30 is half a minute.
        /// </summary>
        private const int DURATION_LONG_SECONDS = 3600;
        private const int DURATION_SHORT_SECONDS = 30;
        private const int DURATION_MEDIUM_SECONDS = 900;

        private static System.Net.IPAddress s_ipAddress;
        private static PhoneNumbers.PhoneNumberUtil s_phoneNumberUtil;

        /// <summary>
        /// Retrieves the complete assembly version.
        /// </summary>
        public static string AssemblyVersion
        {
            get
            {
                return mm;
            }
        }

        internal static string OperatingSystemName
        {
            get
            {
                // An empty string counts as not determined, so determination runs again on the
                // next read if it left the name empty.
                if (string.IsNullOrEmpty(s_operatingSystemName))
                {
                    DetermineOperatingSystem();
                }

                return s_operatingSystemName;
            }
            private set
            {
                s_operatingSystemName = value;
            }
        }

        internal static string OperatingSystemVersion
        {
            get
            {
                if (string.IsNullOrEmpty(s_operatingSystemVersion))
                {
                    DetermineOperatingSystem();
                }

                return s_operatingSystemVersion;
            }
            private set
            {
                s_operatingSystemVersion = value;
            }
        }

        /// <summary>
        /// RtlGetVersion reports the real Windows version, which compatibility shims do not change,
        /// and returns an NTSTATUS in which zero means success.
        /// </summary>
        [DllImport("ntdll.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        [SecurityCritical]
        internal static extern NTSTATUS RtlGetVersion(ref OSVERSIONINFOEXW versionInfo);

        /// <summary>
        /// Win32 LookupAccountName is normally called twice: first with zero sizes so it writes the
        /// needed SID and domain buffer sizes to the ref ints, then with buffers of those sizes;
        /// use receives the SID_NAME_USE kind.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool LookupAccountName(
            [In][MarshalAs(UnmanagedType.LPTStr)] string systemName,
            [In][MarshalAs(UnmanagedType.LPTStr)] string accountName,
            IntPtr sid,
            ref int cbSid,
            StringBuilder referencedDomainName,
            ref int cbReferencedDomainName,
            out int use);

        /// <summary>
        /// Turns a binary SID pointer, such as the one LookupAccountName fills, into its textual
        /// "S-1-..." form.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern bool ConvertSidToStringSid(
            IntPtr pSID,
            [In, Out, MarshalAs(UnmanagedType.LPTStr)] ref string textualSID
        );

        /// <summary>
        /// Retrieves the current machine name in full format with domain.
        ///
        /// Cached to prevent lookups using the network.
        /// </summary>
        /// <returns>Current machine name with domain.</returns>
        public static string MachineNameFull
        {
            get
            {
                // ReSharper disable once InconsistentlySynchronizedField
                if (mu == null)
                {
                    lock (mq)
                    {
                        if (mu == null)
                        {
                            // DomainName is the DNS domain the machine belongs to; it is empty
                            // when the machine is not joined to a domain.
                            var ipGlobalProperties = System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties();
                            var computerDomainName = ipGlobalProperties.DomainName.ToUpper();
                            var machineName = Environment.MachineName?.ToUpper();

                            // Both parts are uppercased before the comparison. Example: domain
                            // "corp.local" and machine "pc01" give "CORP.LOCAL\PC01", while an
                            // empty domain or one equal to the machine name gives just "PC01".
                            if (!string.IsNullOrEmpty(computerDomainName) && computerDomainName != machineName)
                            {
                                mu = computerDomainName + "\\" + machineName;
                            }
                            else
                            {
                                mu = machineName;
                            }
                        }
                    }
                }

                return mu;
            }
        }


        /// <summary>
        /// Retrieves the current machine name in full format with domain in lower case.
        ///
        /// Cached to prevent lookups using the network.
        /// </summary>
        /// <returns>Current machine name with domain in lower case.</returns>
        public static string MachineNameFullLower
        {
            get
            {
                if (mw == null)
                {
                    lock (mv)
                    {
                        if (mw == null)
                        {
                            // Built from MachineNameFull, so reading this first also fills that
                            // cache; "CORP.LOCAL\PC01" becomes "corp.local\pc01".
                            mw = MachineNameFull?.ToLower();
                        }
                    }
                }

                return mw;
            }
        }


        /// <summary>
        ///     Retrieves the current machine name without domain in upper case.
        /// </summary>
        /// <returns>Current machine name without the domain, in uppercase.</returns>
        public static string MachineName {
            get
            {
                if (F == null)
                {
                    lock (mx)
                    {
                        if (F == null)
                        {
                            // Environment.MachineName is the NetBIOS name, without any domain.
                            F = Environment.MachineName?.ToUpper();
                        }
                    }
                }

                return F;
            }
        }

        /// <summary>
        /// Retrieves the current user logon code with domain.
        /// </summary>
        /// <returns>Current user logon code with domain.</returns>
        public static string UserLogonCodeWithDomain
        {
            get
            {
                if (f == null)
                {
                    lock (mz)
                    {
                        if (f == null)
                        {
                            // With a domain, both parts are lowercased, so "CONTOSO" and "JSmith"
                            // give "contoso\jsmith". Without a domain, the bare user name keeps
                            // its original case.
                            if (!string.IsNullOrEmpty(Environment.UserDomainName))
                            {
                                f = Environment.UserDomainName?.ToLower() + "\\" + Environment.UserName?.ToLower();
                            }
                            else
                            {
                                f = Environment.UserName;
                            }
                        }
                    }
                }

                return f;
            }
        }

        /// <summary>
        /// The process architecture in bits.
        /// </summary>
        /// <returns>Process architecture in bits.</returns>
        public static int GetProcessArchitectureBits()
        {
            // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one, giving 32 or 64. This
            // reflects the process, not the OS: a 32-bit process on 64-bit Windows returns 32.
            return IntPtr.Size * 8;
        }

        /// <summary>
        ///     Performs checks on email address patterns to prevent sharing and comprehensive information
        ///     for license auditing.
        /// </summary>
        /// <param name="sessionState">Session state.</param>
        /// <param name="staticValues">Static configuration.</param>
        public static void CheckUserNameAcceptable(SessionState sessionState, StaticValues staticValues)
        {
            // The outer catch sees every failure, including failures from the Office and email
            // lookups, and adds log data to it before rethrowing.
            try
            {
                var officeUserInformation = GetOfficeUserInformation(sessionState);

                //
                // The Office user information usually results in a nice user name.
                //
                if (officeUserInformation != null) 
                {
                    // A non-empty preferred sign-in name ends the check at once, and the Windows
                    // logon name is never examined.
                    var platformUserSigninName = officeUserInformation.GetPreferredPlatformUserSigninName(sessionState);

                    if (!string.IsNullOrEmpty(platformUserSigninName))
                    {
                        return;
                    }
                }

                //
                // Multiple addresses to select from.
                //
                var userDiscoveredEmailAddresses = GetUserDiscoveredEmailAddresses(sessionState, staticValues, false, false, false, false);

                // ReSharper disable once InvertIf
                if (userDiscoveredEmailAddresses != null && userDiscoveredEmailAddresses.Any())
                {
                    return;
                }

                //
                // Catch-all.
                //
                try
                {
                    var windowsLogonName = Environment.UserName;

                    // Reached only when the Office name and discovered addresses both gave
                    // nothing. An empty name or a single letter such as "a" fails here with
                    // itgenmsi874.
                    if (windowsLogonName.Length <= 1)
                    {
                        throw new DeployException(
                            sessionState,
                            "itgenmsi874",
                            "The current Windows user name '" + windowsLogonName +
                            "' is too short. Please use a unique user name of at least two characters such as 'john.smith' or configure an Office 365 account.");
                    }

                    // Only names of two or more characters get here; a rejected name fails with
                    // itgenmsi873.
                    if (nc.Contains(windowsLogonName))
                    {
                        throw new DeployException(
                            sessionState,
                            "itgenmsi873",
                            "The current Windows user name '" + windowsLogonName +
                            "' is too vague for correct license validation. Please use a unique user name of at least two characters such as 'john.doe' or configure an Office 365 account.");
                    }
                }
                catch (Exception ex)
                {
                    // Office user information can still be non-null here, when its preferred
                    // sign-in name was empty, so its profile fields are attached to the exception
                    // for diagnosis.
                    if (officeUserInformation != null)
                    {
                        ex.Data.Add("draritix-device-check-user-name-email-address", officeUserInformation.EmailAddress);
                        ex.Data.Add("draritix-device-check-user-name-first-name", officeUserInformation.FirstName);
                        ex.Data.Add("draritix-device-check-user-name-last-name", officeUserInformation.LastName);
                        ex.Data.Add("draritix-device-check-user-name-phone-number", officeUserInformation.PhoneNumber);
                        ex.Data.Add("draritix-device-check-user-name-friendly-name", officeUserInformation.FriendlyName);
                    }

                    // A bare throw keeps the original stack trace, so the outer catch decorates
                    // the same exception object.
                    throw;
                }
            }
            catch (Exception ex)
            {
                // When staticValues is null, decoration is skipped but the exception is still
                // rethrown.
                staticValues?.DecorateLogData(sessionState, ex.Data);
                throw;
            }
        }

        /// <summary>
        /// Add allowed email address patterns to the active ones.
        /// </summary>
        /// <param name="sessionState">Session state.</param>
        /// <param name="patterns">Additional patterns.</param>
        public static void AddExplicitlyAllowedEmailAddressPatterns(SessionState sessionState, EmailAddressPatterns patterns)
        {
            // Initialize runs before the argument is checked, so even a null or empty patterns
            // argument triggers first-time initialization.
            Initialize(sessionState);

            if (patterns != null && patterns.Any())
            {
                //
                // Prevent null reference when not yet loaded.
                //
                lock (nh)
                {
                    // Every Add method takes the same outer lock before its inner one, so nested
                    // locks are always taken in one order.
                    lock (np)
                    {
                        foreach (var pattern in patterns)
                        {
                            np.AddOrKeep(sessionState, pattern);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Add disallowed email address patterns to the active ones.
        /// </summary>
        /// <param name="sessionState">Session state.</param>
        /// <param name="patterns">Additional patterns.</param>
        public static void AddExplicitlyDisallowedEmailAddressPatterns(SessionState sessionState, EmailAddressPatterns patterns)
        {
            Initialize(sessionState);

            if (patterns != null && patterns.Any())
            {
                //
                // Prevent null reference when not yet loaded.
                //
                lock (nh)
                {
                    lock (nq)
                    {
                        foreach (var pattern in patterns)
                        {
                            nq.AddOrKeep(sessionState, pattern);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Add disabled country codes to the blacklist.
        /// </summary>
        /// <param name="sessionState">Session state.</param>
        /// <param name="patterns">Additional patterns.</param>
        public static void AddExplicitlyDisallowedCountryEmailAddressPatterns(SessionState sessionState, EmailAddressPatterns patterns)
        {
            Initialize(sessionState);

            if (patterns != null && patterns.Any())
            {
                //
                // Prevent null reference when not yet loaded.
                //
                lock (nh)
                {
                    lock (ns)
                    {
                        foreach (var pattern in patterns)
                        {
                            ns.AddOrKeep(sessionState, pattern);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resets the email address patterns.
        ///
        /// Used for testing.
        /// </summary>
        /// <param name="sessionState">Session state.</param>
        public static void ResetEmailAddressPatterns(SessionState sessionState)
        {
            // Forcing reruns InitializeImpl even after an earlier initialization and logs a
            // separate message.
            Initialize(sessionState, true);
        }

        private static void Initialize(SessionState sessionState, bool force = false)
        {
            // The check before Wait avoids blocking once initialized. The repeated check after
            // Wait ensures that callers who raced on first use run InitializeImpl only once. With
            // force, both checks pass every time.
            if (!oa || force)
            {
                ob.Wait();

                try
                {
                    if (!oa || force)
                    {
                        InitializeImpl(sessionState);

                        if (force)
                        {
                            LogUtility.LogLineIf(sessionState, s_logCategory, "Email utility forcefully initialized.", "itgenmsj219");
                        }
                        else
                        {
                            LogUtility.LogLineIf(sessionState, s_logCategory, "Email utility initialized.", "itgenmsi173");
                        }
                        
                        // Set only after InitializeImpl returns normally; if it throws, finally
                        // still releases, and the next call tries again.
                        oa = true;
                    }
                }
                finally
                {
                    // Release sits in finally so that an exception from InitializeImpl or logging
                    // cannot leave later callers blocked in Wait.
                    ob.Release();
                }
            }
        }
    }
}
