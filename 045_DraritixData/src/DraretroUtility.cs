using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// DRARETRO determination in data access runtime.
/// </summary>
public static class DraretroUtility
{
    /// <summary>
    /// DRARETRO of Draritix Cloud environment this class is executing in.
    /// </summary>
    public static string Draretro
    {
        get
        {
            string result = Draritix.Basics.Helpers.Draretro.Draretro;

            CustomerServiceClientUtility.RegisterDraretro(GlobalState.ForProperty("Draretro"), null, result);

            return result;
        }
    }

    /// <summary>
    /// The way the DRARETRO was determined.
    /// </summary>
    public static DraretroSources DraretroSource => Draritix.Basics.Helpers.Draretro.DraretroSource;

    /// <summary>
    /// The installation identifier (DRARETRO); see <see cref="Basics.DraretroUtility.GetDraretro"/>.
    /// </summary>
    public static string GetDraretro(GlobalState owner, ExecutionOptions executionOptions) => Basics.DraretroUtility.GetDraretro(owner, executionOptions);

    /// <summary>
    /// The source of the installation identifier; see <see cref="Basics.DraretroUtility.GetDraretroSource"/>.
    /// </summary>
    public static DraretroSources GetDraretroSource(GlobalState owner, ExecutionOptions executionOptions) => Basics.DraretroUtility.GetDraretroSource(owner, executionOptions);

    private static ConcurrentDictionary<string, bool> emailAddressesCache = new();

    /// <summary>
    /// Results are cached per address for the process lifetime, including negative ones, so an
    /// address judged invalid once is never checked again.
    /// </summary>
    private static bool isValidEmailAddressCached(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager providerManager, string emailAddress)
    {
        if (emailAddressesCache.TryGetValue(emailAddress, out bool result))
        {
            return result;
        }

        result =
            EmailUtility.IsBusinessEmailAddressCached(
                owner, 
                executionOptions,
                sqlExecutionStep,
                providerManager,
                emailAddress,
                true)
                .IsValid;

        // TryAdd keeps whichever value another thread stored first; both calls check the same
        // address, so the outcome is the same.
        emailAddressesCache.TryAdd(emailAddress, result);

        return result;
    }

    /// <summary>
    /// Determines the Draritix Unified User Identifier: a concatenation of DRARETRO, Site, Platform User in form
    /// &lt;Platform User&gt; as &lt;Application user&gt; on &lt;Site&gt; from &lt;DRARETRO&gt;.
    /// </summary>
    /// <param name="owner">Global state, either for a connection or one-off query.</param>
    /// <param name="executionOptions">Execution call-level options.</param>
    /// <param name="basicManager">Provider manager for reusable connection.</param>
    /// <returns>IUID as determined.</returns>
    public static string GetIuid(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IBasicProviderManager basicManager)
    {
        return GetIuid(owner, executionOptions, null, basicManager);
    }

    /// <summary>
    /// Determines the Draritix Unified User Identifier: a concatenation of DRARETRO, Site, Platform User in form
    /// &lt;Platform User&gt; as &lt;Application user&gt; on &lt;Site&gt; from &lt;DRARETRO&gt;.
    /// </summary>
    /// <param name="owner">Global state, either for a connection or one-off query.</param>
    /// <param name="executionOptions">Execution call-level options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="basicManager">Provider manager for reusable connection.</param>
    /// <returns>IUID as determined.</returns>
    public static string GetIuid(
        GlobalState owner, 
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IBasicProviderManager basicManager)
    {
        string draretro = null;
        string dataContainerId = null;
        string applicationUser = null;
        
        string platformUser = null;
        
        try
        {
            // A pool identity replaces the whole user-based identifier and skips all later steps,
            // including setting the default.
            if (!string.IsNullOrEmpty(executionOptions?.PoolIdentityId))
            {
                // When a pool identity id has been provided, does not use the logged-in user's identity.
                return DraretroBasicUtility.GetDraritixCloudId(owner, executionOptions, executionOptions.PoolIdentityId);
            }

            string result;
            // The result may become the process default only when nothing connection-specific went
            // into it; each step below that uses a connection, provider, container or application
            // user clears this flag.
            bool mayBeDefaultIuid = true;

            draretro = Draretro;

            var providerManager = basicManager as IProviderManager;

            IDataProvider provider;

            if (providerManager != null)
            {
                string iuidSourceAlias = providerManager.GetIuidSourceAlias(owner, executionOptions);

                // Without a source alias the active connection is used; with one, the matching
                // provider is looked up, so the identity can come from a different connection.
                provider = string.IsNullOrEmpty(iuidSourceAlias)
                    ? providerManager.ActiveConnectionProvider
                    : providerManager.GetActiveProviderByConnectionAlias(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        iuidSourceAlias,
                        true);

                if (providerManager.IsOpened || providerManager.IsOpening)
                {
                    mayBeDefaultIuid = false;
                }
            }
            else
            {
                provider = null;
            }

            if (provider != null)
            {
                dataContainerId = provider.DataContainerId;
                applicationUser = provider.UserInformation?.LogOnCodeWithOptionalOs;
                mayBeDefaultIuid = false;
            }

            if (string.IsNullOrEmpty(dataContainerId))
            {
                dataContainerId = DraretroBasicUtility.GetDefaultDataContainerIdForIuid(owner, executionOptions);
            }
            else
            {
                mayBeDefaultIuid = false;
            }

            CustomerServiceClientUtility.RegisterDataContainerId(owner, executionOptions, dataContainerId);

            if (basicManager == null)
            {
                // Does not have provider manager; static context; use most preferred email address.

                platformUser = Draritix.Basics.Helpers.System.GetOfficeUser(owner, executionOptions, null)?.PreferredPlatformUserSigninName;
            }
            else
            {
                // From active provider; specific for connection.

                UserInformation userInformation = basicManager.GetPlatformUserInfo(owner, executionOptions);

                if (userInformation == null)
                {
                    platformUser = Draritix.Basics.Helpers.System.GetOfficeUser(owner, executionOptions, null)?.PreferredPlatformUserSigninName;
                    mayBeDefaultIuid = false;
                }
                else
                {
                    platformUser = userInformation.LogOnCode;
                }
            }

            // A platform user that is not a valid business e-mail address is replaced by the first
            // valid discovered one; if none is valid the original value stays.
            if (string.IsNullOrEmpty(platformUser) || !isValidEmailAddressCached(owner, executionOptions, sqlExecutionStep, providerManager, platformUser))
            {
                // Not specified, not resolved or not-valid email address;
                // Use manually discovered alternative email address.

                var discoveredEmailAddresses = BaseSystemHelper.GetUserDiscoveredEmailAddresses(owner, executionOptions);

                if (discoveredEmailAddresses != null)
                {
                    // Duplicates are removed first so each address is checked once, and the first
                    // valid one in discovery order wins.
                    string[] addresses =
                        discoveredEmailAddresses
                        .Select(x => x.EmailAddress)
                        .Distinct()
                        .ToArray();

                    // Apparently not resolved. 
                    // Use alternative email address.

                    var alternativeEmailAddress = addresses
                        .Where(emailAddress => isValidEmailAddressCached(owner, executionOptions, sqlExecutionStep, providerManager, emailAddress))
                        .FirstOrDefault();

                    if (!string.IsNullOrEmpty(alternativeEmailAddress))
                    {
                        platformUser = alternativeEmailAddress;
                    }
                }
            }
            
            if (string.IsNullOrEmpty(platformUser))
            {
                // Last fallback so the identifier always has a platform user part.
                platformUser = DeviceInfoUtility.GetUserLogonCodeWithDomainAndOsForIuid(owner, executionOptions);
            }

            if (string.IsNullOrEmpty(dataContainerId))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgeniuy001", $"Data container ID is missing in construction of IUID.");
            }
            
            if (string.IsNullOrEmpty(draretro))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgeniuy002", $"DRARETRO is missing in construction of IUID.");
            }

            // Lower-casing the user, requestor and container makes the identifier case-insensitive
            // for them; the DRARETRO is kept as given.
            string platformUserLowerCase = platformUser.ToLower();

            string requestor;

            if (string.IsNullOrEmpty(applicationUser))
            {
                requestor = $"{platformUserLowerCase}@os";
            }
            else
            {
                requestor = applicationUser.ToLower();
                mayBeDefaultIuid = false;
            }

            // 14 is the length of the three separators " as ", " on " and " from ", so the builder
            // never grows.
            StringBuilder iuidIdentityStringBuilder = new StringBuilder(platformUserLowerCase.Length + requestor.Length + dataContainerId.Length + draretro.Length + 14);

            iuidIdentityStringBuilder.Append(platformUserLowerCase);
            iuidIdentityStringBuilder.Append(" as ");
            iuidIdentityStringBuilder.Append(requestor);
            iuidIdentityStringBuilder.Append(" on ");
            iuidIdentityStringBuilder.Append(dataContainerId.ToLower());
            iuidIdentityStringBuilder.Append(" from ");
            iuidIdentityStringBuilder.Append(draretro);

            result = iuidIdentityStringBuilder.ToString();
            result = MemoryUtility.StringInternOptional(result, true);

            CustomerServiceClientUtility.RegisterIuid(owner, executionOptions, result);

            // Only the first qualifying identifier becomes the default; later calls never
            // overwrite it.
            if (string.IsNullOrEmpty(DraretroBasicUtility.DefaultIuid))
            {
                // Initialize a default, if none is set.
                // This is the case for a global query object.

                if (mayBeDefaultIuid)
                {
                    DraretroBasicUtility.DefaultIuid = result;
                }
            }

            return result;
        }
        catch (Exception ex)
        {
            // Adds the parts gathered so far to the exception before rethrowing; values not
            // reached yet are null.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "fenladex-get-iuid-draretro", draretro, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "fenladex-get-iuid-site", dataContainerId, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "fenladex-get-iuid-application-user", applicationUser, false);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "fenladex-get-iuid-platform-user", platformUser, false);
            
            throw;
        }
    }
}
