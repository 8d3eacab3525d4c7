/*
 * Builds a list of local Windows accounts from WMI once, on the first GetWindowsUsers call, and
 * then returns the cached result. GetWindowsLoggedOnUsers walks Win32_LoggedOnUser first, loading
 * each association's account and logon session, and groups the resulting entries by SID.
 * GetWindowsUsers then adds each Win32_Account row whose SIDType is not 1. For each
 * Win32_UserAccount row it fills the logged-on entries with that SID, or one blank entry if there
 * are none. Raw WMI values pass through ConvertToString and the enum parsers, which turn digits
 * into enum values and back into text.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Security.Principal;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Interfaces;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

public class WindowsUsers
{
    // Named this way relevant for documentation
#pragma warning disable IDE1006 // Benennungsstile
    const string wmiWin32AccountQuery = @"select * from Win32_Account where not SIDType = 1";

    /// <summary>
    /// The Win32_Account query skips SIDType 1, which the parser maps to User, so user accounts
    /// reach the result only through this query and its extra flags.
    /// </summary>
    const string wmiWin32UserAccountQuery = @"select * from Win32_UserAccount";

    /// <summary>
    /// Each row is an association whose Antecedent references an account and whose Dependent
    /// references a logon session.
    /// </summary>
    const string wmiWin32LoggedOnUserQuery = @"select * from Win32_LoggedOnUser";
#pragma warning restore IDE1006 // Benennungsstile

    /// <summary>
    /// The factory catches its own exceptions and returns null, so a failed build is cached as null
    /// and never retried; every call returns the same list instance.
    /// </summary>
    private readonly Lazy<List<WindowsUser>> lazyWindowsUsers;

    public WindowsUsers(GlobalState owner, ExecutionOptions executionOptions)
    {
        // No WMI query runs here; owner and executionOptions are captured for the deferred build.
        lazyWindowsUsers = new Lazy<List<WindowsUser>>(() => GetWindowsUsersInternal(owner, executionOptions));
    }

    public List<WindowsUser> GetWindowsUsers()
    {
        return lazyWindowsUsers.Value;
    }

    private List<WindowsUser> GetWindowsUsersInternal(GlobalState owner, ExecutionOptions executionOptions)
    {
        Dictionary<string, List<WindowsUser>> loggedOnUsersBySid = new Dictionary<string, List<WindowsUser>>();

        try
        {
            loggedOnUsersBySid = GetWindowsLoggedOnUsers(owner, executionOptions);

            if (loggedOnUsersBySid != null)
            {
                // The count is of distinct SIDs, not sessions, because entries are grouped per
                // SID.
                DraritixTrace.WriteLine(owner, executionOptions, $"Found '{loggedOnUsersBySid.Count}' logged on OS account(s) on this computer.", "itgenwur005");
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, "No logged on OS accounts found on this computer.", "itgenwur006");
            }

            return GetWindowsUsers(owner, executionOptions, loggedOnUsersBySid);
        }
        catch (Exception e)
        {
            // Reporting instead of rethrowing means the Lazy never caches an exception; the method
            // falls through to return null rather than a partial list.
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
        }

        return null;
    }

    /// <summary>
    /// WMI returns SIDType as a byte, and bytes 0 to 9 become their digit while any other byte
    /// becomes "-". For example, byte 2 gives "2" and then Group, and byte 12 gives "-" and then
    /// Unknown. Other values go to DataBasicUtility.ConvertToString, and any exception yields null.
    /// </summary>
    private string ConvertToString(GlobalState owner, ExecutionOptions executionOptions, object value)
    {
        try
        {
            if (value != null && value is byte)
            {
                switch ((byte)value)
                {
                    case 0:
                        return "0";
                    case 1:
                        return "1";
                    case 2:
                        return "2";
                    case 3:
                        return "3";
                    case 4:
                        return "4";
                    case 5:
                        return "5";
                    case 6:
                        return "6";
                    case 7:
                        return "7";
                    case 8:
                        return "8";
                    case 9:
                        return "9";
                    default:
                        return "-";
                }
            }

            return Draritix.Basics.DataBasicUtility.ConvertToString(owner, executionOptions, value);
        }
        catch (Exception)
        {
            return null;
        }
    }
    
    /// <summary>
    /// "0", "-" and "8" all map to Unknown. Text outside the switch goes to DataUtility.EnumParse
    /// with the flag passed through.
    /// </summary>
    private static SIDType GetSIDTypeTextAsSIDType(GlobalState owner, ExecutionOptions executionOptions, string sidTypeText, bool convertArgumentExceptionToNull)
    {
        try
        {
            switch (sidTypeText)
            {
                case "0":
                case "-":
                    return SIDType.Unknown;
                case "1":
                    return SIDType.User;
                case "2":
                    return SIDType.Group;
                case "3":
                    return SIDType.Domain;
                case "4":
                    return SIDType.Alias;
                case "5":
                    return SIDType.WellKnownGroup;
                case "6":
                    return SIDType.DeletedAccount;
                case "7":
                    return SIDType.Invalid;
                case "8":
                    return SIDType.Unknown;
                case "9":
                    return SIDType.Computer;
                default:
                    return (SIDType) DataUtility.EnumParse(owner, executionOptions, typeof(SIDType), sidTypeText, convertArgumentExceptionToNull);
            }
        }
        catch (Exception e)
        {
            // Tags the exception with the conversion kind and input text, then rethrows with
            // throw; so the original stack trace is kept.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-window-user-type", "sid");
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-window-user-value", sidTypeText);
            throw;
        }
    }

    /// <summary>
    /// There is no digit switch here: all text goes straight to EnumParse. GetAccountTypeAsString
    /// below follows the same pattern for AccountType.
    /// </summary>
    private static LogonType GetLogonTypeAsString(GlobalState owner, ExecutionOptions executionOptions, string logonTypeText, bool convertArgumentExceptionToNull)
    {
        try
        {
            return (LogonType)DataUtility.EnumParse(owner, executionOptions, typeof(LogonType), logonTypeText, convertArgumentExceptionToNull);
        }
        catch (Exception e)
        {
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-window-user-type", "logon-type");
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-window-user-value", logonTypeText);
            throw;
        }
    }

    private static AccountType GetAccountTypeAsString(GlobalState owner, ExecutionOptions executionOptions, string accountTypeText, bool convertArgumentExceptionToNull)
    {
        try
        {
            return (AccountType)DataUtility.EnumParse(owner, executionOptions, typeof(AccountType), accountTypeText, convertArgumentExceptionToNull);
        }
        catch (Exception e)
        {
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-window-user-type", "account-type");
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-window-user-value", accountTypeText);
            throw;
        }
    }

    /// <summary>
    /// Any failure is reported and the entries gathered up to that point are returned, so callers
    /// get a partial or empty dictionary, never null.
    /// </summary>
    private Dictionary<string, List<WindowsUser>> GetWindowsLoggedOnUsers(GlobalState owner, ExecutionOptions executionOptions)
    {
        Dictionary<string, List<WindowsUser>> result = new Dictionary<string, List<WindowsUser>>(1);

        try
        {
            ManagementObjectSearcher searcher = GetSearcher(owner, executionOptions, wmiWin32LoggedOnUserQuery);

            if (searcher != null)
            {
                foreach (ManagementObject mo in searcher.Get())
                {
                    WindowsUser newItem = new WindowsUser();
                    // Antecedent and Dependent hold object paths as text. Binding a new
                    // ManagementObject to each path and calling Get loads the referenced account
                    // and logon session so their properties can be read.
                    ManagementObject moa = new ManagementObject();
                    
                    ManagementPath path = new ManagementPath(ConvertToString(owner, executionOptions, mo["Antecedent"]));
                    moa.Path = path;
                    moa.Get();

                    ManagementObject mod = new ManagementObject();
                    ManagementPath pathd = new ManagementPath(ConvertToString(owner, executionOptions, mo["Dependent"]));
                    mod.Path = pathd;
                    mod.Get();

                    newItem.Caption = ConvertToString(owner, executionOptions, moa["Caption"]);
                    newItem.Description = ConvertToString(owner, executionOptions, moa["Description"]);
                    newItem.Domain = ConvertToString(owner, executionOptions, moa["Domain"]);
                    newItem.LocalAccount = DataUtility.ConvertToBoolean(owner, executionOptions, moa["LocalAccount"]);
                    newItem.Name = ConvertToString(owner, executionOptions, moa["Name"]);
                    newItem.SID = ConvertToString(owner, executionOptions, moa["SID"]);

                    string sidTypeText = ConvertToString(owner, executionOptions, moa["SIDType"]);
                    newItem.SIDType = ConvertToString(owner, executionOptions, GetSIDTypeTextAsSIDType(owner, executionOptions, sidTypeText, true));
                    newItem.Status = ConvertToString(owner, executionOptions, moa["Status"]);

                    // StartTime is a DMTF datetime string, converted by WmiUtility with the
                    // current data context's connection manager.
                    newItem.StartTime = WmiUtility.ConvertDmtfDateTimeToDateTime(owner, executionOptions, ((DataContextBase)DataContext.Current).ConnectionManager, ConvertToString(owner, executionOptions, mod["StartTime"]));
                    newItem.LogonId = ConvertToString(owner, executionOptions, mod["LogonId"]);

                    string logonTypeText = ConvertToString(owner, executionOptions, mod["LogonType"]);
                    newItem.LogonType = ConvertToString(owner, executionOptions, GetLogonTypeAsString(owner, executionOptions, logonTypeText, true));
                    newItem.AuthenticationPackage = ConvertToString(owner, executionOptions, mod["AuthenticationPackage"]);

                    // Sessions of one account share a list under its SID; two sessions of one user
                    // give one key with two entries. A null SID makes TryGetValue throw, which
                    // ends the loop through the catch with what was gathered.
                    if (!result.TryGetValue(newItem.SID, out List<WindowsUser> windowUsersBySid))
                    {
                        windowUsersBySid = new List<WindowsUser>(1);
                        result.AddSafe(owner, executionOptions, newItem.SID, windowUsersBySid);
                    }

                    windowUsersBySid.Add(newItem);
                }
            }
        }
        catch (Exception e)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
        }

        return result;
    }

    /// <summary>
    /// Exceptions here are not caught and propagate to GetWindowsUsersInternal, which discards the
    /// whole list.
    /// </summary>
    private List<WindowsUser> GetWindowsUsers(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, List<WindowsUser>> loggedOnUsersBySid)
    {
        List<WindowsUser> result = new List<WindowsUser>();

        ManagementObjectSearcher searcher = GetSearcher(owner, executionOptions, wmiWin32AccountQuery);

        if (searcher != null)
        {
            foreach (ManagementObject mo in searcher.Get())
            {
                WindowsUser newItem = new WindowsUser();

                newItem.Caption = ConvertToString(owner, executionOptions, mo["Caption"]);
                newItem.Description = ConvertToString(owner, executionOptions, mo["Description"]);
                newItem.Domain = ConvertToString(owner, executionOptions, mo["Domain"]);
                newItem.LocalAccount = DataUtility.ConvertToBoolean(owner, executionOptions, mo["LocalAccount"]);
                newItem.Name = ConvertToString(owner, executionOptions, mo["Name"]);
                newItem.SID = ConvertToString(owner, executionOptions, mo["SID"]);
                string sidTypeText = ConvertToString(owner, executionOptions, mo["SIDType"]);
                newItem.SIDType = ConvertToString(owner, executionOptions, GetSIDTypeTextAsSIDType(owner, executionOptions, sidTypeText, true));
                newItem.Status = ConvertToString(owner, executionOptions, mo["Status"]);

                result.Add(newItem);
            }
        }

        ManagementObjectSearcher searcherAdditionalProperties = GetSearcher(owner, executionOptions, wmiWin32UserAccountQuery);

        if (searcherAdditionalProperties != null)
        {
            foreach (ManagementObject mo in searcherAdditionalProperties.Get())
            {
                string sid = ConvertToString(owner, executionOptions, mo["SID"]);

                // An account with no session, or with a null list, gets a fresh list. The Count
                // check then adds one blank entry, so every user account appears at least once.
                if (!loggedOnUsersBySid.TryGetValue(sid, out List<WindowsUser> foundUsers) || foundUsers == null)
                {
                    foundUsers = new List<WindowsUser>(1);
                }

                if (foundUsers.Count == 0)
                {
                    foundUsers.Add(new WindowsUser());
                }

                // Logged-on entries are filled in place, so account fields such as Caption, Name
                // and Domain overwrite those read from the Antecedent. StartTime, LogonId,
                // LogonType and AuthenticationPackage are kept. A user with two sessions yields
                // two result entries, and sessions whose SID matches no row never reach the
                // result.
                foreach (WindowsUser newItem in foundUsers)
                {
                    string accountTypeText = ConvertToString(owner, executionOptions, mo["AccountType"]);
                    newItem.AccountType = ConvertToString(owner, executionOptions, GetAccountTypeAsString(owner, executionOptions, accountTypeText, true));

                    newItem.Caption = ConvertToString(owner, executionOptions, mo["Caption"]);
                    newItem.Description = ConvertToString(owner, executionOptions, mo["Description"]);
                    newItem.Disabled = DataUtility.ConvertToBoolean(owner, executionOptions, mo["Disabled"]);
                    newItem.Domain = ConvertToString(owner, executionOptions, mo["Domain"]);
                    newItem.FullName = ConvertToString(owner, executionOptions, mo["FullName"]);
                    newItem.LocalAccount = DataUtility.ConvertToBoolean(owner, executionOptions, mo["LocalAccount"]);
                    newItem.Lockout = DataUtility.ConvertToBoolean(owner, executionOptions, mo["Lockout"]);
                    newItem.Name = ConvertToString(owner, executionOptions, mo["Name"]);
                    newItem.PasswordChangeable = DataUtility.ConvertToBoolean(owner, executionOptions, mo["PasswordChangeable"]);
                    newItem.PasswordExpires = DataUtility.ConvertToBoolean(owner, executionOptions, mo["PasswordExpires"]);
                    newItem.PasswordRequired = DataUtility.ConvertToBoolean(owner, executionOptions, mo["PasswordRequired"]);
                    // Copying the SID from the row gives blank entries created above a SID too.
                    newItem.SID = sid;
                    string sidTypeText = ConvertToString(owner, executionOptions, mo["SIDType"]);
                    newItem.SIDType = ConvertToString(owner, executionOptions, GetSIDTypeTextAsSIDType(owner, executionOptions, sidTypeText, true));
                    newItem.Status = ConvertToString(owner, executionOptions, mo["Status"]);

                    result.Add(newItem);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// A null or empty query throws ValidationException. A ManagementException with NotFound yields
    /// null, which callers treat as no rows, and any other ManagementException is rethrown.
    /// </summary>
    private ManagementObjectSearcher GetSearcher(GlobalState owner, ExecutionOptions executionOptions, string query)
    {
        if (string.IsNullOrEmpty(query))
        {
            throw new ValidationException(owner, executionOptions, "itgenwus001", DataContext.Current.Translations.fenladex_query_cannot_null_empty_provide_query);
        }

        try
        {
            return new ManagementObjectSearcher(query);
        }
        catch (ManagementException me)
        {
            if (me.ErrorCode == ManagementStatus.NotFound)
            {
                return null;
            }

            throw;
        }
    }
}
