using System;

namespace Draritix.Basics;

/// <summary>
/// See <see cref="UsageConstraintsInfo"/>.
/// </summary>
public class UsageConstraintsInfo
{
    private readonly string[] _hostNames;
    private readonly string[] _windowsDomains;
    private readonly string[] _windowsUsers;
    private readonly string[] _databaseNames;
    private readonly string[] _dataContainerIds;
    private readonly string[] _partitionCodes;
    private readonly string[] _versions;
    private readonly string[] _applicationUsers;
    private readonly int? _maxAvailablePartitions;
    private readonly int? _maxUsablePartitions;
    private readonly int? _maxParallelRequests;
    private readonly int? _maxExecutions;
    private readonly int? _remainingExecutions;
    private readonly int? _maxCumulativeRuntime;
    private readonly int? _remainingCumulativeRuntime;
    private readonly int? _maxInstances;
    private readonly int? _remainingInstances;
    private readonly string[] _userInterfaceLanguageCodesSupported;

    /// <summary>
    /// Usage constraints which are inherently bound to the license.
    /// </summary>
    /// <param name="hostNames">Names of the computer which can use the license.</param>
    /// <param name="windowsDomains">Names of the Windows domains which can use the license.</param>
    /// <param name="windowsUsers">Names of the Windows users which can use the license.</param>
    /// <param name="databaseNames">Names of the databases which can use the license.</param>
    /// <param name="dataContainerIds">Identifiers of the Data Containers which can use the license.</param>
    /// <param name="partitionCodes">Codes of the financial year partitons which can use the license.</param>
    /// <param name="versions">Versions on which a license.</param>
    /// <param name="applicationUsers">Application users of the application which can use the license.</param>
    /// <param name="maxAvailablePartitions">Maximum number of partitions agains this license.</param>
    /// <param name="maxUsablePartitions">Maximum number of partitions against this license.</param>
    /// <param name="maxParallelRequests">Maximum number of parallel requests against this license.</param>
    /// <param name="maxExecutions">Maximum number of executions against this license.</param>
    /// <param name="remainingExecutions">Remaining of executions against this license for this period.</param>
    /// <param name="maxCumulativeRuntime">Maximum number of minutes to execute against this license.</param>
    /// <param name="remainingCumulativeRuntime">Remaining number of minutes against this license.</param>
    /// <param name="maxInstances">Maximum number of concurrent instances using 1 license. Does not apply to licensing the runtime environment but to the generator of that runtime environment itself.</param>
    /// <param name="remainingInstances">Remaining number of concurrent instances using 1 license for running this period. Does not apply to licensing the runtime environment but to the generator of that runtime environment itself.</param>
    /// <param name="userInterfaceLanguageCodesSupported">International Organization for Standardization 639-1 two letter codes for the user interface languages supported.</param>
    public UsageConstraintsInfo(string[] hostNames, string[] windowsDomains, string[] windowsUsers, string[] databaseNames, string[] dataContainerIds, string[] partitionCodes, string[] versions, string[] applicationUsers, int? maxAvailablePartitions, int? maxUsablePartitions, int? maxParallelRequests, int? maxExecutions, int? remainingExecutions, int? maxCumulativeRuntime, int? remainingCumulativeRuntime, int? maxInstances, int? remainingInstances, string[] userInterfaceLanguageCodesSupported)
    {
        _hostNames = hostNames;
        _windowsDomains = windowsDomains;
        _windowsUsers = windowsUsers;
        _databaseNames = databaseNames;
        _dataContainerIds = dataContainerIds;
        _partitionCodes = partitionCodes;
        _versions = versions;
        _applicationUsers = applicationUsers;
        _maxAvailablePartitions = maxAvailablePartitions;
        _maxUsablePartitions = maxUsablePartitions;
        _maxParallelRequests = maxParallelRequests;
        _maxExecutions = maxExecutions;
        _remainingExecutions = remainingExecutions;
        _maxCumulativeRuntime = maxCumulativeRuntime;
        _remainingCumulativeRuntime = remainingCumulativeRuntime;
        _maxInstances = maxInstances;
        _remainingInstances = remainingInstances;
        _userInterfaceLanguageCodesSupported = userInterfaceLanguageCodesSupported;
    }

    /// <summary>
    /// See <see cref="UsageConstraintsInfo(string[], string[],string[], string[], string[], string[], string[], string[], Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, string[])"/>.
    /// </summary>
    public string[] HostNames { get { return _hostNames; } }

    /// <summary>
    /// See <see cref="UsageConstraintsInfo(string[], string[], string[], string[], string[], string[], string[], string[], Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, string[])"/>.
    /// </summary>
    public string[] WindowsDomains { get { return _windowsDomains; } }

    /// <summary>
    /// See <see cref="UsageConstraintsInfo(string[], string[],string[], string[], string[], string[], string[], string[], Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, string[])"/>.
    /// </summary>
    public string[] WindowsUsers { get { return _windowsUsers; } }

    /// <summary>
    /// See <see cref="UsageConstraintsInfo(string[], string[], string[], string[], string[], string[], string[], string[], Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, string[])"/>.
    /// </summary>
    public string[] DatabaseNames { get { return _databaseNames; } }

    /// <summary>
    /// See <see cref="UsageConstraintsInfo(string[], string[], string[], string[], string[], string[], string[], string[], Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, string[])"/>.
    /// </summary>
    public string[] DataContainerIds { get { return _dataContainerIds; } }

    /// <summary>
    /// See <see cref="UsageConstraintsInfo(string[], string[], string[], string[], string[], string[], string[], string[], Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, string[])"/>.
    /// </summary>
    public string[] PartitionCodes { get { return _partitionCodes; } }

    /// <summary>
    /// See <see cref="UsageConstraintsInfo(string[], string[], string[], string[], string[], string[], string[], string[], Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, string[])"/>.
    /// </summary>
    public string[] Versions { get { return _versions; } }

    /// <summary>
    /// See <see cref="UsageConstraintsInfo(string[], string[],string[], string[], string[], string[], string[], string[], Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, string[])"/>.
    /// </summary>
    public string[] ApplicationUsers { get { return _applicationUsers; } }

    /// <summary>
    /// See <see cref="UsageConstraintsInfo(string[], string[],string[], string[], string[], string[], string[], string[], Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, string[])"/>.
    /// </summary>
    public int? MaxAvailablePartitions { get { return _maxAvailablePartitions; } }

    /// <summary>
    /// See <see cref="UsageConstraintsInfo(string[], string[],string[], string[], string[], string[], string[], string[], Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, string[])"/>.
    /// </summary>
    public int? MaxUsablePartitions { get { return _maxUsablePartitions; } }

    /// <summary>
    /// See <see cref="UsageConstraintsInfo(string[], string[],string[], string[], string[], string[], string[], string[], Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, string[])"/>.
    /// </summary>
    public int? MaxParallelRequests { get { return _maxParallelRequests; } }

    /// <summary>
    /// See <see cref="UsageConstraintsInfo(string[], string[],string[], string[], string[], string[], string[], string[], Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, string[])"/>.
    /// </summary>
    public int? MaxExecutions { get { return _maxExecutions; } }

    /// <summary>
    /// See <see cref="UsageConstraintsInfo(string[], string[],string[], string[], string[], string[], string[], string[], Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, string[])"/>.
    /// </summary>
    public int? RemainingExecutions { get { return _remainingExecutions; } }

    /// <summary>
    /// See <see cref="UsageConstraintsInfo(string[], string[],string[], string[], string[], string[], string[], string[], Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, string[])"/>.
    /// </summary>
    public int? MaxCumulativeRuntime { get { return _maxCumulativeRuntime; } }

    /// <summary>
    /// See <see cref="UsageConstraintsInfo(string[], string[],string[], string[], string[], string[], string[], string[], Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, string[])"/>.
    /// </summary>
    public int? RemainingCumulativeRuntime { get { return _remainingCumulativeRuntime; } }

    /// <summary>
    /// See <see cref="UsageConstraintsInfo(string[], string[],string[], string[], string[], string[], string[], string[], Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, string[])"/>.
    /// </summary>
    public int? MaxInstances { get { return _maxInstances; } }

    /// <summary>
    /// See <see cref="UsageConstraintsInfo(string[], string[],string[], string[], string[], string[], string[], string[], Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, string[])"/>.
    /// </summary>
    public int? RemainingInstances { get { return _remainingInstances; } }

    /// <summary>
    /// See <see cref="UsageConstraintsInfo(string[], string[],string[], string[], string[], string[], string[], string[], Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, Nullable{int}, string[])"/>.
    /// </summary>
    public string[] UserInterfaceLanguageCodesSupported { get { return _userInterfaceLanguageCodesSupported; } }

    /// <summary>
    /// Identifies whether the database name is allowed by the license.
    /// </summary>
    /// <param name="owner">Controlling owner with invocation stack.</param>
    /// <param name="executionOptions">Parameters controlling all processing.</param>
    /// <param name="databaseName">Two-word name of the environment.</param>
    /// <returns>True if the database name is allowed; false otherwise.</returns>
    public bool IsDatabaseNameAllowed(GlobalState owner, ExecutionOptions executionOptions, string databaseName)
    {
        try
        {
            // Read the list once into a local so the null check, the length check and the search
            // all work on the same array.
            var databaseNames = DatabaseNames;

            // An empty allow-list means no restriction. A null or empty allow-list, or an empty
            // database name, lets the name through; only a non-empty list combined with a
            // non-empty name can refuse it.
            if (databaseNames != null && databaseNames.Length > 0 && !string.IsNullOrEmpty(databaseName))
            {
                // Matching ignores case under the invariant culture, so "Sales" and "SALES" count
                // as the same database whatever the current culture is. A null entry in the list
                // never matches a non-empty name.
                if (!Array.Exists(databaseNames, s => string.Equals(s, databaseName, StringComparison.InvariantCultureIgnoreCase)))
                {
                    return false;
                }
            }

            // Reached when the name is in the list or when no restriction applies at all.
            return true;
        }
        catch (DraritixLicenceException)
        {
            // A licence exception is treated as refusal, so the check fails closed. Any other
            // exception is not caught and reaches the caller.
            return false;
        }
    }

    /// <summary>
    /// Identifies whether the Data Container is allowed by the license.
    /// </summary>
    /// <param name="owner">Controlling owner with invocation stack.</param>
    /// <param name="executionOptions">Parameters controlling all processing.</param>
    /// <param name="dataContainerId">Identifier of the Data Container connected to.</param>
    /// <returns>True if the Data Container is allowed; false otherwise.</returns>
    public bool IsDataContainerIdAllowed(GlobalState owner, ExecutionOptions executionOptions, string dataContainerId)
    {
        try
        {
            // Local copy so that every check below sees one array.
            var dataContainerIds = DataContainerIds;

            // Same rule as database names: a null or empty list, or an empty identifier, allows
            // the container. For example, a list {"A1"} with identifier "a1" is allowed, while
            // "B2" is refused.
            if (dataContainerIds != null && dataContainerIds.Length > 0 && !string.IsNullOrEmpty(dataContainerId))
            {
                // The case-insensitive invariant comparison means identifiers that differ only in
                // letter case are treated as equal.
                if (!Array.Exists(dataContainerIds, s => string.Equals(s, dataContainerId, StringComparison.InvariantCultureIgnoreCase)))
                {
                    return false;
                }
            }

            return true;
        }
        catch (DraritixLicenceException)
        {
            // A licence exception denies access instead of allowing it.
            return false;
        }
    }

    /// <summary>
    /// Identifies whether the ApplicationUser is included in the license.
    /// </summary>
    /// <param name="owner">Controlling owner with invocation stack.</param>
    /// <param name="executionOptions">Parameters controlling all processing.</param>
    /// <param name="applicationUser">Application user requesting.</param>
    /// <returns>True if the application user is allowed; false otherwise.</returns>
    public bool IsApplicationUserAllowed(GlobalState owner, ExecutionOptions executionOptions, string applicationUser)
    {
        try
        {
            // Local copy of the allow-list of application users.
            var applicationUsers = ApplicationUsers;

            // An empty user name, or a licence with no users listed, is allowed. Restriction
            // applies only when both the list and the name are non-empty.
            if (applicationUsers != null && applicationUsers.Length > 0 && !string.IsNullOrEmpty(applicationUser))
            {
                // User names are compared without regard to case, using the invariant culture.
                if (!Array.Exists(applicationUsers, s => string.Equals(s, applicationUser, StringComparison.InvariantCultureIgnoreCase)))
                {
                    return false;
                }
            }

            return true;
        }
        catch (DraritixLicenceException)
        {
            // On a licence exception the user is refused.
            return false;
        }
    }

    /// <summary>
    /// Identifies whether the partition is allowed by the license.
    /// </summary>
    /// <param name="owner">Controlling owner with invocation stack.</param>
    /// <param name="executionOptions">Parameters controlling all processing.</param>
    /// <param name="partitionCode">The current handled partition.</param>
    /// <returns>True if the partition is allowed; false otherwise.</returns>
    public bool IsPartitionCodeAllowed(GlobalState owner, ExecutionOptions executionOptions, string partitionCode)
    {
        try
        {
            // Local copy of the allow-list of partition codes.
            var partitionCodes = PartitionCodes;

            // A missing or empty list of partition codes puts no limit on partitions, and an empty
            // partition code always passes. The maximum counts for partitions are not checked
            // here.
            if (partitionCodes != null && partitionCodes.Length > 0 && !string.IsNullOrEmpty(partitionCode))
            {
                // Codes are compared without regard to case, using the invariant culture, so
                // "fy2020" matches "FY2020".
                if (!Array.Exists(partitionCodes, s => string.Equals(s, partitionCode, StringComparison.InvariantCultureIgnoreCase)))
                {
                    return false;
                }
            }

            return true;
        }
        catch (DraritixLicenceException)
        {
            // A licence exception makes the partition not allowed.
            return false;
        }
    }
}
