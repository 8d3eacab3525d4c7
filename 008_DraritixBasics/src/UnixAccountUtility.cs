using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace Draritix.Basics;

/// <summary>
/// Determines the Unix user and group the process runs under, and their names.
/// </summary>
/// 
public static class UnixAccountUtility
{
    /// <summary>
    /// The password file of a Unix-like system which lists the users and their identifiers.
    /// </summary>
    private const string PasswordDatabasePath = "/etc/passwd";

    /// <summary>
    /// The group file of a Unix-like system which lists the groups and their identifiers.
    /// </summary>
    private const string GroupDatabasePath = "/etc/group";

    /// <summary>
    /// `ERANGE`, which POSIX `getpwuid_r` and `getgrgid_r` return when the provided buffer is too small.
    /// The errno values are 34 on Linux and macOS.
    /// </summary>
    private const int ERANGE = 34;

    /// <summary>
    /// The size (in bytes) reserved for the POSIX `passwd' or `group' entry.
    /// </summary>
    private const int EntrySize = 256;

    /// <summary>
    /// The initial buffer size for `getpwuid_r` and `getgrgid_r`.
    /// </summary>
    private const int InitialBufferSize = 1024;

    /// <summary>
    /// The largest buffer `getpwuid_r` and `getgrgid_r` are provided before giving up.
    /// </summary>
    private const int MaximumBufferSize = 1024 * 1024;

    /// <summary>
    /// Retrieves the effective (numeric) user identifier the process acts under.
    /// </summary>
    /// <returns> The user identifier; <c>null</c> on Windows. </returns>
    public static uint? GetEffectiveUserId()
    {
        return !OsPlatformUtility.IsWindows()
                ? NativeUnixIdentity.geteuid()
                : null;
    }

    /// <summary>
    /// Retrieves the effective (numeric) group identifier the process acts under.
    /// </summary>
    /// <returns> The group identifier; <c>null</c> on Windows. </returns>
    public static uint? GetEffectiveGroupId()
    {
        return !OsPlatformUtility.IsWindows()
                ? NativeUnixIdentity.getegid()
                : null;
    }

    /// <summary>
    /// Retrieves the account of which the provided identifier is the user identifier.
    /// </summary>
    /// <param name="userId">  The user identifier. </param>
    /// <returns>
    /// The user name of the account with that identifier, followed by the numeric user identifier;
    /// only the numeric user identifier when no account uses that identifier.
    /// </returns>
    public static string FormatUser(uint userId)
    {
        return FormatAccount(PasswordDatabasePath, userId, NativeUnixIdentity.getpwuid_r);
    }

    /// <summary>
    /// Retrieves the group of which the provided identifier is the group identifier.
    /// </summary>
    /// <param name="groupId">  The group identifier. </param>
    /// <returns>
    /// The group name of the group with that identifier, followed by the numeric group identifier;
    /// only the numeric group identifier when no group uses that identifier.
    /// </returns>
    public static string FormatGroup(uint groupId)
    {
        return FormatAccount(GroupDatabasePath, groupId, NativeUnixIdentity.getgrgid_r);
    }

    /// <summary>
    /// Retrieves the account name of which the provided numeric identifier is the account identifier,
    /// using the reentrant POSIX lookup of the account name of an account identifier.
    /// </summary>
    /// <param name="lookup">    The POSIX lookup routine, `getpwuid_r' or `getgrgid_r'. </param>
    /// <param name="accountId"> The account identifier. </param>
    /// <returns> The account name; <c>null</c> when no account name is known. </returns>
    private static string LookupName(NativeUnixLookup lookup, uint accountId)
    {
        // The buffer size goes 1024, 4096, 16384, 65536, 262144, 1048576: six tries before giving
        // up with null.
        for (int bufferSize = InitialBufferSize; bufferSize <= MaximumBufferSize; bufferSize *= 4)
        {
            // The entry and the buffer are allocated fresh on each try and freed in finally,
            // including when continue moves to a larger buffer.
            IntPtr entry = Marshal.AllocHGlobal(EntrySize);
            IntPtr buffer = Marshal.AllocHGlobal(bufferSize);

            try
            {
                int result = lookup(accountId, entry, buffer, (UIntPtr) bufferSize, out IntPtr entryAddress);

                // ERANGE means only that the buffer was too small, so the loop retries with a
                // bigger one. Any other nonzero result ends the lookup.
                if (result == ERANGE)
                {
                    continue;
                }

                // A zero result with a null entry pointer means no account has this identifier.
                if (result != 0 || entryAddress == IntPtr.Zero)
                {
                    return null;
                }

                // Reads the first pointer of the entry: the name is the first member of both the
                // passwd and group structures. The name string lives in the buffer, so it must be
                // copied before the buffer is freed.
                return Marshal.PtrToStringUTF8(Marshal.ReadIntPtr(entryAddress));
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
                Marshal.FreeHGlobal(entry);
            }
        }

        return null;
    }

    /// <summary>
    /// Retrieves the account name of which the provided numeric identifier is the account identifier,
    /// using the provided database file when the POSIX lookup of the account name did not return a name.
    /// </summary>
    /// <param name="databasePath">  The database file. </param>
    /// <param name="accountId">     The account identifier. </param>
    /// <param name="lookup">        The POSIX lookup of the account name of an account identifier. </param>
    /// <returns>
    /// The account name, followed by the numeric account identifier;
    /// only the numeric account identifier when no account uses that identifier.
    /// </returns>
    private static string FormatAccount(string databasePath, uint accountId, NativeUnixLookup lookup)
    {
        // Invariant culture keeps the identifier in plain digits, so it matches the text of the
        // database file exactly.
        string numericId = accountId.ToString(CultureInfo.InvariantCulture);

        // On Windows the native lookup is skipped; only the file scan below is tried.
        if (!OsPlatformUtility.IsWindows())
        {
            string accountName = LookupName(lookup, accountId);

            if (!string.IsNullOrEmpty(accountName))
            {
                // Result format: "name (1000)".
                return accountName + " (" + numericId + ")";
            }
        }

        // The lookup above can fail when a directory service is not available but the account is known locally.
        try
        {
            // In both the passwd and group files, field 0 is the name and field 2 the numeric
            // identifier. The first matching line wins.
            foreach (string entry in File.ReadLines(databasePath))
            {
                string[] fields = entry.Split(':');

                if (fields.Length > 2 && fields[2] == numericId)
                {
                    return fields[0] + " (" + numericId + ")";
                }
            }
        }
        catch (IOException)
        {
            // Without a readable database file the numeric identifier is all there is.
        }
        catch (UnauthorizedAccessException)
        {
            // The database file is not readable by the process.
        }

        // With no name known the result is just "(1000)", still in parentheses.
        return "(" + numericId + ")";
    }

    /// <summary>
    /// The native user and group functions of Unix-like operating systems.
    /// </summary>
    private static class NativeUnixIdentity
    {
        /// <summary>
        /// Retrieves the effective (numeric) user identifier the process acts under.
        /// The returned value is the user identifier of the invoking process.
        /// </summary>
        [DllImport("libc", EntryPoint = "geteuid")]
        internal static extern uint geteuid();

        /// <summary>
        /// Retrieves the effective (numeric) group identifier the process acts under.
        /// The returned value is the group identifier of the invoking process.
        /// </summary>
        [DllImport("libc", EntryPoint = "getegid")]
        internal static extern uint getegid();

        /// <summary>
        /// Retrieves the password entry of which the provided numeric identifier is the user identifier,
        /// reentrantly (POSIX `getpwuid_r').
        /// The returned value is 0 when an entry has been retrieved or 34 (`ERANGE') when the buffer is too small.
        /// </summary>
        /// <param name="uid">      The user identifier. </param>
        /// <param name="entry">    The pre-allocated POSIX `passwd' entry to be filled in. </param>
        /// <param name="buffer">   The pre-allocated buffer which holds the strings the entry points to. </param>
        /// <param name="bufferLength"> The size (in bytes) of the provided buffer. </param>
        /// <param name="result">   The pointer to the POSIX `passwd' entry, or null when no entry has been found. </param>
        /// <returns> The POSIX error number; 0 when an entry has been retrieved; `ERANGE' when the buffer is too small; the POSIX error number when another problem occurred. </returns>
        [DllImport("libc", EntryPoint = "getpwuid_r")]
        internal static extern int getpwuid_r(uint uid, IntPtr entry, IntPtr buffer, UIntPtr bufferLength, out IntPtr result);

        /// <summary>
        /// Retrieves the group entry of which the provided numeric identifier is the group identifier,
        /// reentrantly (POSIX `getgrgid_r').
        /// The returned value is 0 when an entry has been retrieved or 34 (`ERANGE') when the buffer is too small.
        /// </summary>
        /// <param name="gid">      The group identifier. </param>
        /// <param name="entry">    The pre-allocated POSIX `group' entry to be filled in. </param>
        /// <param name="buffer">   The pre-allocated buffer which holds the strings the entry points to. </param>
        /// <param name="bufferLength"> The size (in bytes) of the provided buffer. </param>
        /// <param name="result">   The pointer to the POSIX `group' entry, or null when no entry has been found. </param>
        /// <returns> The POSIX error number; 0 when an entry has been retrieved; `ERANGE' when the buffer is too small; the POSIX error number when another problem occurred. </returns>
        [DllImport("libc", EntryPoint = "getgrgid_r")]
        internal static extern int getgrgid_r(uint gid, IntPtr entry, IntPtr buffer, UIntPtr bufferLength, out IntPtr result);
    }

    /// <summary>
    /// The POSIX lookup of the account name of an account identifier.
    /// </summary>
    /// <param name="accountId">   The account identifier, user identifier or group identifier. </param>
    /// <param name="entry">       The pre-allocated POSIX `passwd' or `group' entry to be filled in. </param>
    /// <param name="buffer">      The pre-allocated buffer which holds the strings the entry points to. </param>
    /// <param name="bufferLength"> The size (in bytes) of the provided buffer. </param>
    /// <param name="result">      The pointer to the POSIX entry, or null when no entry has been found. </param>
    /// <returns> The POSIX error number; 0 when an entry has been retrieved; `ERANGE' when the buffer is too small; the POSIX error number when another problem occurred. </returns>
    private delegate int NativeUnixLookup(uint accountId, IntPtr entry, IntPtr buffer, UIntPtr bufferLength, out IntPtr result);
}
