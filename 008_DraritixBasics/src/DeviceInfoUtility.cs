using System.Net.NetworkInformation;

namespace Draritix.Basics;

/// <summary>
/// Names of the machine and of the user logged on, and where the machine runs. The names are
/// looked up once, since the domain lookup may use the network.
/// </summary>
public static class DeviceInfoUtility
{
    /// <summary>
    /// Logon names too generic to tell users apart for licence validation.
    /// </summary>
    private static readonly HashSet<string> VagueUserNames = new(StringComparer.OrdinalIgnoreCase)
    {
        "admin", "administrator", "user", "guest", "test"
    };

    private static readonly Lazy<string> MachineNameFullValue = new(() =>
    {
        string machineName = Environment.MachineName.ToUpperInvariant();
        string? domainName = null;

        try
        {
            domainName = IPGlobalProperties.GetIPGlobalProperties().DomainName?.ToUpperInvariant();
        }
        catch (NetworkInformationException)
        {
            // Without network information the machine name is used alone.
        }

        // A workgroup machine may report its own name as domain; then only the machine name counts.
        return !string.IsNullOrEmpty(domainName) && domainName != machineName
            ? domainName + "\\" + machineName
            : machineName;
    });

    private static readonly Lazy<(bool Shared, bool InternalUseOnly)> DraritixCloudMachine = new(() =>
        NetworkUtility.ClassifyDraritixCloudMachine(GlobalState.ForProperty(nameof(MachineOnDraritixCloud)), null, Environment.MachineName));

    /// <summary>
    /// Name of the machine in upper case, preceded by its domain when it has one, such as "CORP\PC01".
    /// </summary>
    public static string MachineNameFull => MachineNameFullValue.Value;

    /// <summary>
    /// <see cref="MachineNameFull"/> in lower case.
    /// </summary>
    public static string MachineNameFullLower => MachineNameFull.ToLowerInvariant();

    /// <summary>
    /// Logon name of the user running the process.
    /// </summary>
    public static string UserLogonCode => Environment.UserName;

    /// <summary>
    /// Domain of the user running the process; the machine name when there is no domain.
    /// </summary>
    public static string UserDomainName => Environment.UserDomainName;

    /// <summary>
    /// Logon name of the user with its domain in lower case, such as "corp\jdoe"; without domain the
    /// logon name as it is.
    /// </summary>
    public static string UserLogonCodeWithDomain =>
        !string.IsNullOrEmpty(UserDomainName)
            ? UserDomainName.ToLowerInvariant() + "\\" + UserLogonCode.ToLowerInvariant()
            : UserLogonCode;

    /// <summary>
    /// Whether the machine is a server of the Draritix cloud.
    /// </summary>
    public static bool MachineOnDraritixCloud => MachineOnDraritixCloudShared || MachineOnDraritixCloudInternalUseOnly;

    /// <summary>
    /// Whether the machine is a server of the Draritix cloud shared by customers.
    /// </summary>
    public static bool MachineOnDraritixCloudShared => DraritixCloudMachine.Value.Shared;

    /// <summary>
    /// Whether the machine is a server of the Draritix cloud for internal use only.
    /// </summary>
    public static bool MachineOnDraritixCloudInternalUseOnly => DraritixCloudMachine.Value.InternalUseOnly;

    /// <summary>
    /// <see cref="UserLogonCodeWithDomain"/> when the licence allows access to properties of the
    /// operating system; null otherwise.
    /// </summary>
    public static string? GetUserLogonCodeWithDomainWhenAccessible(GlobalState owner, ExecutionOptions executionOptions)
    {
        return LicenseUtility.AllowAccessToOsProperties(owner, executionOptions) ? UserLogonCodeWithDomain : null;
    }

    /// <summary>
    /// <see cref="MachineNameFull"/> when the licence allows access to properties of the operating
    /// system; null otherwise.
    /// </summary>
    public static string? GetMachineNameFullWhenAccessible(GlobalState owner, ExecutionOptions executionOptions)
    {
        return LicenseUtility.AllowAccessToOsProperties(owner, executionOptions) ? MachineNameFull : null;
    }

    /// <summary>
    /// Logon name with domain, completed with the operating system.
    /// </summary>
    public static string GetUserLogonCodeWithDomainAndOs(GlobalState owner, ExecutionOptions executionOptions)
    {
        return ErrorConstants.CompleteWithOperatingSystemSpecificValue(owner, executionOptions, UserLogonCodeWithDomain);
    }

    /// <summary>
    /// <see cref="GetUserLogonCodeWithDomainAndOs"/> in lower case, as used in an IUID.
    /// </summary>
    public static string GetUserLogonCodeWithDomainAndOsForIuid(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetUserLogonCodeWithDomainAndOs(owner, executionOptions).ToLowerInvariant();
    }

    /// <summary>
    /// The IUID of the user of this device for a DRARETRO.
    /// </summary>
    public static string GetIuid(GlobalState owner, ExecutionOptions executionOptions, string draretro)
    {
        return IuidBasicUtility.GetIuid(owner, executionOptions, null, null, draretro);
    }

    /// <summary>
    /// Checks that the user can be told apart for licence validation: a platform user name is
    /// enough, otherwise the logon name must have two characters or more and not be generic.
    /// </summary>
    public static void CheckUserNameAcceptable(GlobalState owner, ExecutionOptions executionOptions, IBasicProviderManager? manager)
    {
        if (!string.IsNullOrEmpty(manager?.GetPlatformUserInfo(owner, executionOptions)?.LogOnCode))
        {
            return;
        }

        string logonName = UserLogonCode;

        if (logonName.Length <= 1)
        {
            throw new ValidationException(owner, executionOptions, "itgendiu001", $"The current user name '{logonName}' is too short. Please use a unique user name of at least two characters such as 'john.smith'.");
        }

        if (VagueUserNames.Contains(logonName))
        {
            throw new ValidationException(owner, executionOptions, "itgendiu002", $"The current user name '{logonName}' is too vague for correct license validation. Please use a unique user name such as 'john.doe'.");
        }
    }

    /// <summary>
    /// Checks that the machine can be told apart for licence validation: its name must have two
    /// characters or more.
    /// </summary>
    public static void CheckMachineNameAcceptable(GlobalState owner, ExecutionOptions executionOptions)
    {
        string machineName = Environment.MachineName;

        if (string.IsNullOrWhiteSpace(machineName) || machineName.Trim().Length <= 1)
        {
            throw new ValidationException(owner, executionOptions, "itgendiu003", $"The current machine name '{machineName}' is too short for correct license validation. Please use a unique machine name of at least two characters.");
        }
    }
}
