using System.Collections.Concurrent;

namespace Draritix.Basics;

/// <summary>
/// The Draritix user identification (IUID): who works as which user on which data container from
/// which installation (DRARETRO), such as "jdoe@corp.example as jdoe@corp.example (Linux) on
/// corp\jdoe (linux) from 1234".
/// </summary>
public static class IuidBasicUtility
{
    /// <summary>
    /// Maximum number of IUIDs kept before the cache is cleared.
    /// </summary>
    private const int MAXIMUM_CACHED_IUIDS = 256;

    private static readonly ConcurrentDictionary<(string Draretro, string Site, string PlatformUser), string> IuidCache = new();

    /// <summary>
    /// The IUID of the current user: a pool identity identifies the user in the Draritix cloud;
    /// otherwise the user of the platform, else the first email address found on the system, else
    /// the logon name of the device, on the default data container, from the DRARETRO.
    /// </summary>
    public static string GetIuid(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, IBasicProviderManager? manager, string draretro)
    {
        if (!string.IsNullOrEmpty(executionOptions?.PoolIdentityId))
        {
            return DraretroBasicUtility.GetDraritixCloudId(owner, executionOptions, executionOptions.PoolIdentityId);
        }

        if (string.IsNullOrEmpty(draretro))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenibu001", "DRARETRO is missing in construction of IUID.");
        }

        string site = DraretroBasicUtility.GetDefaultDataContainerIdForIuid(owner, executionOptions);

        if (string.IsNullOrEmpty(site))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenibu002", "Data container ID is missing in construction of IUID.");
        }

        string? platformUser = manager?.GetPlatformUserInfo(owner, executionOptions)?.LogOnCode;

        if (string.IsNullOrEmpty(platformUser))
        {
            platformUser = BaseSystemHelper.GetUserDiscoveredEmailAddresses(owner, executionOptions)
                .Select(address => address.EmailAddress)
                .FirstOrDefault(address => !string.IsNullOrEmpty(address));
        }

        if (string.IsNullOrEmpty(platformUser))
        {
            platformUser = DeviceInfoUtility.GetUserLogonCodeWithDomainAndOsForIuid(owner, executionOptions);
        }

        (string, string, string) key = (draretro, site, platformUser);

        if (!IuidCache.TryGetValue(key, out string? iuid))
        {
            string targetPlatformUser = platformUser.ToLowerInvariant();
            string sourceApplicationUser = ErrorConstants.CompleteWithOperatingSystemSpecificValue(owner, executionOptions, targetPlatformUser);

            iuid = $"{targetPlatformUser} as {sourceApplicationUser} on {site.ToLowerInvariant()} from {draretro}";

            // Cleared as a whole when full, rather than evicting single entries.
            if (IuidCache.Count >= MAXIMUM_CACHED_IUIDS)
            {
                IuidCache.Clear();
            }

            IuidCache[key] = iuid;
        }

        // Without a manager the IUID describes the device itself, the default for later calls.
        if (manager == null && string.IsNullOrEmpty(DraretroBasicUtility.DefaultIuid))
        {
            DraretroBasicUtility.DefaultIuid = iuid;
        }

        return iuid;
    }
}
