/*
 * Builds a user identity string of the form "<platform user> as <application user> on <site> from
 * <draretro>" and keeps it in a static cache keyed by the inputs it was built from. GetIuid first
 * tries a pool identity. Otherwise it resolves the DRARETRO, a connection provider, the site, the
 * application user and the platform user, in that order, and then checks the cache. On a cache
 * miss it fills in a missing platform user from discovered e-mail addresses or the device logon,
 * then validates, builds, caches and registers the result. The static iuidCache and
 * DraretroBasicUtility.DefaultIuid are shared by all callers, and DefaultIuid is written only
 * while it is still empty.
 */
namespace Draritix.Data
{
    using System;
    using System.Collections.Concurrent;
    using System.Linq;
    using System.Text;

    using Basics;

    /// <summary>
    /// Utility class for handling IUIDs.
    /// </summary>
    public static class IuidUtility
    {
        /// <summary>
        /// Maximum number of entries in the IUID cache before it is cleared.
        /// </summary>
        private const int MaxIuidCacheSize = 256;

        /// <summary>
        /// Calculates the Draritix User Id (IUID).
        /// </summary>
        /// <param name="owner">Owner of the background activity.</param>
        /// <param name="executionOptions">Options to use throughout the execution.</param>
        /// <param name="sqlExecutionStep">SQL execution step related to this request.</param>
        /// <param name="basicManager">Manager context to use, may be null.</param>
        /// <param name="draretroDefault">The DRARETRO to use; when empty, the DRARETRO is determined.</param>
        /// <returns>IUID.</returns>
        public static String GetIuid(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IBasicProviderManager basicManager, String draretroDefault)
        {
            // These locals are declared outside the try block so the catch block can attach
            // whatever values were resolved before a failure.
            String draretro                 = draretroDefault;
            String site                 = null;
            String applicationUser      = null;

            try
            {
                // When a pool identity is present it decides the result alone, so no cache lookup,
                // registration or DefaultIuid update happens.
                if (!String.IsNullOrEmpty(executionOptions.PoolIdentityId))
                {
                    return
                        DraretroBasicUtility.GetDraritixCloudId(owner, executionOptions, executionOptions.PoolIdentityId);
                }

                // This flag starts true and is cleared by anything that ties the call to a
                // concrete context: a manager that is opened or opening, a connection provider, a
                // known site, missing platform user info, or an application user. Only a call
                // where it stays true may set DefaultIuid.
                bool allowSettingDefaultIuid = true;

                if (String.IsNullOrEmpty(draretro))
                {
                    draretro = DraretroUtility.GetDraretro(owner, executionOptions);
                }

                // User
                IDataProvider connectionProvider;

                // The as-cast gives null when basicManager does not implement IProviderManager.
                // Then no connection provider is used, but basicManager is still asked for
                // platform user info further down.
                IProviderManager manager = basicManager as IProviderManager;

                if (basicManager != null && manager != null)
                {
                    String iuidSourceAlias = basicManager.GetIuidSourceAlias(owner, executionOptions);

                    // An empty source alias means the manager's active connection provider is
                    // used; otherwise the provider is looked up by that alias.
                    if (String.IsNullOrEmpty(iuidSourceAlias))
                    {
                        connectionProvider = manager.ActiveConnectionProvider;
                    }
                    else
                    {
                        connectionProvider = manager.GetActiveProviderByConnectionAlias(owner, executionOptions, sqlExecutionStep, iuidSourceAlias, true);
                    }

                    if (basicManager.IsOpened || basicManager.IsOpening)
                    {
                        allowSettingDefaultIuid = false;
                    }
                }
                else
                {
                    connectionProvider = null;
                }

                String platformUser         = null;

                if (connectionProvider != null)
                {
                    site                = connectionProvider.DataContainerId;
                    // The null-conditional operator leaves applicationUser null when the provider
                    // returns no user information.
                    applicationUser     = connectionProvider.GetUserInformation(owner, executionOptions)?
                        .LogOnCodeWithOptionalOs;

                    allowSettingDefaultIuid = false;
                }

                // A site taken from the connection provider keeps its value; only an empty site
                // falls back to the default data container id.
                if (String.IsNullOrEmpty(site))
                {
                    site =
                        DraretroBasicUtility.GetDefaultDataContainerIdForIuid(owner, executionOptions);
                }
                else
                {
                    allowSettingDefaultIuid = false;
                }

                // The site is registered on every call that gets past the pool identity check,
                // including calls answered from the cache.
                CustomerServiceClientUtility.RegisterDataContainerId(owner, executionOptions, site);

                if (basicManager == null)
                {
                    platformUser           =
                        BaseSystemHelper.GetOfficeUserInformation(owner, executionOptions, null, null)?.PreferredPlatformUserSigninName;
                }
                else
                {
                    UserInformation userInformation =
                        basicManager.GetPlatformUserInfo(owner, executionOptions);

                    // Some platform/devices do not have user information.
                    if (userInformation == null)
                    {
                        platformUser =
                            BaseSystemHelper.GetOfficeUserInformation(owner, executionOptions, null, null)?
                                .PreferredPlatformUserSigninName;

                        allowSettingDefaultIuid = false;
                    }
                    else
                    {
                        platformUser =
                            userInformation.LogOnCode;
                    }
                }

                (String Draretro, String Site, String SourceApplicationUser, String TargetPlatformUser) key =
                    new(draretro, site, applicationUser, platformUser);

                // The key holds platformUser as resolved so far, before the e-mail and device
                // fallbacks below. A key with an empty platform user therefore maps to an IUID
                // that was built with the fallback value.
                if (iuidCache.TryGetValue(key, out String cachedIuid))
                {
                    if (!String.IsNullOrEmpty(applicationUser))
                    {
                        // From application.
                        allowSettingDefaultIuid = false;
                    }

                    CustomerServiceClientUtility.RegisterIuid(owner, executionOptions, cachedIuid);

                    // DefaultIuid is only filled when it is still empty and the flag survived; a
                    // cached IUID that carries an application user never becomes the default.
                    if (String.IsNullOrEmpty(DraretroBasicUtility.DefaultIuid) &
                        allowSettingDefaultIuid)
                    {
                        DraretroBasicUtility.DefaultIuid =
                            cachedIuid;
                    }

                    return cachedIuid;
                }

                // A missing platform user, or one that is not an acceptable e-mail address, is
                // replaced by a discovered address. The first acceptable distinct address wins;
                // failing that, the first distinct address is used. For example, with discovered
                // addresses [x, y, x], where only y is acceptable, y is chosen.
                if (String.IsNullOrEmpty(platformUser) ||
                    !EmailUtility.IsAcceptableEmailAddress(owner, executionOptions, sqlExecutionStep, manager, platformUser))
                {
                    // Try to find something.
                    var discoveredEmails =
                        BaseSystemHelper.GetUserDiscoveredEmailAddresses(owner, executionOptions);

                    if (discoveredEmails != null)
                    {
                        var candidateEmails =
                            discoveredEmails.Select(a => a.EmailAddress).Distinct().ToArray();

                        var preferredEmail =
                            candidateEmails.Where(a => EmailUtility.IsAcceptableEmailAddress(owner, executionOptions, sqlExecutionStep, manager, a))
                                .FirstOrDefault();

                        if (!String.IsNullOrEmpty(preferredEmail))
                        {
                            platformUser = preferredEmail;
                        }
                        else
                        {
                            // If not found, try anything.
                            String first = candidateEmails.FirstOrDefault();

                            if (!String.IsNullOrEmpty(first))
                            {
                                platformUser = first;
                            }
                        }
                    }
                }

                // The device logon code is the last fallback, used when discovery found nothing.
                if (String.IsNullOrEmpty(platformUser))
                {
                    platformUser =
                        DeviceInfoUtility.GetUserLogonCodeWithDomainAndOsForIuid(owner, executionOptions);
                }

                // The site and DRARETRO are checked only after all fallbacks, so a missing value
                // that no fallback could fill ends in a system exception.
                if (String.IsNullOrEmpty(site))
                {
                    throw
                        new DraritixSystemException(owner, executionOptions, "itgeniuy004", "Data container ID is missing in construction of IUID.");
                }

                if (String.IsNullOrEmpty(draretro))
                {
                    throw
                        new DraritixSystemException(owner, executionOptions, "itgeniuy005", "DRARETRO is missing in construction of IUID.");
                }

                String targetPlatformUser =
                    platformUser.ToLower();

                String sourceApplicationUser;

                // Without an application user, the source part is derived from the lowercased
                // platform user through an operating-system-specific completion.
                if (String.IsNullOrEmpty(applicationUser))
                {
                    sourceApplicationUser =
                        ErrorConstants.CompleteWithOperatingSystemSpecificValue(owner, executionOptions, targetPlatformUser);
                }
                else
                {
                    sourceApplicationUser =
                        applicationUser.ToLower();

                    // Real user supplied.
                    allowSettingDefaultIuid = false;
                }

                // The extra 14 characters of capacity cover the separators: " as " (4) + " on "
                // (4) + " from " (6).
                StringBuilder result     =
                    new StringBuilder(targetPlatformUser.Length + sourceApplicationUser.Length + site.Length + draretro.Length + 14);

                // Platform user, application user and site are lowercased but DRARETRO is not. For
                // example, PUser, AppUser, Site1 and R1 give "puser as appuser on site1 from R1".
                result.Append(targetPlatformUser);
                result.Append(" as ");
                result.Append(sourceApplicationUser);
                result.Append(" on ");
                result.Append(site.ToLower());
                result.Append(" from ");
                result.Append(draretro);

                String iuid =
                    result.ToString();

                iuid = MemoryUtility.StringInternOptional(iuid, true);

                // Instead of evicting single entries, the whole cache is emptied once it holds 256
                // entries, and later calls rebuild their IUIDs.
                if (iuidCache.Count >= MaxIuidCacheSize)
                {
                    iuidCache.Clear();
                }

                iuidCache[key] =
                    iuid;

                CustomerServiceClientUtility.RegisterIuid(owner, executionOptions, iuid);

                // Only the first IUID built in a default-looking context becomes DefaultIuid;
                // after that it is never replaced by this method.
                if (String.IsNullOrEmpty(DraretroBasicUtility.DefaultIuid))
                {
                    // The first time, create one signature based on the current context.
                    if (allowSettingDefaultIuid)
                    {
                        DraretroBasicUtility.DefaultIuid =
                            iuid;
                    }
                }

                return
                    iuid;
            }
            catch (Exception exception)
            {
                // The context collected so far is added to the exception data, and the bare throw
                // rethrows the exception with its original stack trace.
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "fenladex-get-iuid-draretro", draretro);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "fenladex-get-iuid-site", site);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "fenladex-get-iuid-application-user", applicationUser);
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "fenladex-get-iuid-platform-user", null);

                throw;
            }
        }

        /// <summary>
        /// A ConcurrentDictionary lets concurrent callers read and write the cache; the tuple key
        /// compares all four strings by value.
        /// </summary>
        private static readonly ConcurrentDictionary<(String Draretro, String Site, String SourceApplicationUser, String TargetPlatformUser), String> iuidCache = new();
    }
}
