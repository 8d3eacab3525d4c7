using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// The registered and the active providers of the connection manager.
/// </summary>
public partial class ConnectionManager
{
    /// <summary>
    /// The providers that can be instantiated, by name.
    /// </summary>
    private readonly RegisteredConnectionProviders registeredProviders = new RegisteredConnectionProviders();

    /// <summary>
    /// The registrations of the providers, guarding that each handling order is taken once.
    /// </summary>
    private readonly ProviderRegistrations providerRegistrations = new ProviderRegistrations();

    /// <summary>
    /// The providers of the open data containers, by the order of their data container and then by alias.
    /// </summary>
    private readonly ActiveDataProvidersGroupedByOrder activeProviders = new ActiveDataProvidersGroupedByOrder();

    /// <summary>
    /// The providers of the services of the platform itself, such as the data dictionary, by handling order;
    /// they are opened when registered and stay active for the session.
    /// </summary>
    private readonly ServiceProviders serviceProviders = new ServiceProviders();

    /// <summary>
    /// Registers the data dictionary, which every session has.
    /// </summary>
    private void RegisterDataDictionary(GlobalState owner, ExecutionOptions executionOptions)
    {
        RegisterProvider<DataDictionaryProvider>(owner, executionOptions, null, 0, null, null, true);
    }

    #region Registration

    /// <summary>
    /// Registers a provider type under its name, so data containers naming it can be opened.
    /// </summary>
    /// <typeparam name="T">Type of the provider.</typeparam>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">SQL execution step.</param>
    /// <param name="handlingOrder">Where to handle the provider in relation to the other providers.</param>
    /// <param name="isLicensedFunction">Tells whether the provider may be used; null when its use is not restricted here.</param>
    /// <param name="attributeValues">Settings for the instance returned; null for none.</param>
    /// <param name="essential">Whether the process cannot run without the provider.</param>
    /// <returns>An initialized instance of the provider.</returns>
    public T RegisterProvider<T>(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, int handlingOrder, Func<bool> isLicensedFunction, ConnectionStringAttributes attributeValues, bool essential)
        where T : IDataProvider
    {
        return (T)RegisterProvider(owner, executionOptions, sqlExecutionStep, handlingOrder, typeof(T), isLicensedFunction, attributeValues, null, essential);
    }

    /// <summary>
    /// Registers a provider type under its name (or the name given), so data containers naming it can be opened.
    /// </summary>
    /// <returns>An initialized instance of the provider.</returns>
    public IDataProvider RegisterProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, int handlingOrder, Type objectType, Func<bool> isLicensedFunction, ConnectionStringAttributes attributeValues, string providerName, bool essential)
    {
        if (objectType == null || !typeof(IDataProvider).IsAssignableFrom(objectType))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgencmr010", $"The type '{objectType?.FullName}' is not a data provider.");
        }

        IDataProvider provider = CreateProvider(owner, executionOptions, sqlExecutionStep, objectType, attributeValues);

        string name = string.IsNullOrEmpty(providerName) ? provider.Name : providerName;

        providerRegistrations.Add(owner, executionOptions, new ProviderRegistration(name, objectType, handlingOrder, isLicensedFunction, essential));

        registeredProviders[name] = new RegisteredConnectionProvider(objectType, handlingOrder, isLicensedFunction);

        // A service needs no database: it is opened now and serves the whole session.
        if (provider is IServiceDataProvider serviceProvider && (isLicensedFunction == null || isLicensedFunction()))
        {
            serviceProvider.Open(owner, executionOptions, sqlExecutionStep, ProviderOpenContext.RegisterProvider);

            serviceProviders[handlingOrder] = new ServiceProvider(serviceProvider, isLicensedFunction, essential);
        }

        DraritixTrace.WriteLine(owner, executionOptions, $"Registered provider '{name}' ({objectType.FullName}) with handling order {handlingOrder:N0}.", "itgencmr011", LoggingLevel.Debug);

        return provider;
    }

    /// <summary>
    /// Registers the providers; an essential provider that cannot be registered stops the registration.
    /// </summary>
    public void RegisterProviders(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ProviderRegistrations registrations)
    {
        foreach (ProviderRegistration registration in registrations)
        {
            try
            {
                RegisterProvider(owner, executionOptions, sqlExecutionStep, registration.HandlingOrder, registration.ProviderType, registration.IsLicensedFunction, null, registration.Name, registration.IsEssential);
            }
            catch (Exception ex) when (!registration.IsEssential)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"The provider '{registration.Name}' could not be registered: {ex.Message}", "itgencmr012", LoggingLevel.Warning);
            }
        }
    }

    /// <summary>
    /// The registrations of provider types by name, in the order given, each handled after the providers already registered.
    /// </summary>
    public ProviderRegistrations GetProviderRegistrations(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, Type> providers)
    {
        var result = new ProviderRegistrations();

        if (providers == null)
        {
            return result;
        }

        int handlingOrder = registeredProviders.Values.Select(c => c.HandlingOrder).DefaultIfEmpty(0).Max();

        foreach (KeyValuePair<string, Type> provider in providers)
        {
            if (registeredProviders.ContainsKey(provider.Key))
            {
                continue;
            }

            handlingOrder += 10;

            result.Add(owner, executionOptions, new ProviderRegistration(provider.Key, provider.Value, handlingOrder, null, false));
        }

        return result;
    }

    /// <summary>
    /// Creates and initializes a provider of the registered name; null for an empty name.
    /// </summary>
    public IConnectionDataProvider InstantiateProvider(GlobalState owner, ExecutionOptions executionOptions, string providerName)
    {
        return InstantiateProvider(owner, executionOptions, null, providerName);
    }

    /// <summary>
    /// Creates and initializes a provider of the registered name; null for an empty name.
    /// </summary>
    public IConnectionDataProvider InstantiateProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string providerName)
    {
        if (string.IsNullOrEmpty(providerName))
        {
            return null;
        }

        NameLastTriedProvider = providerName;

        if (!registeredProviders.TryGetValue(providerName, out RegisteredConnectionProvider registration))
        {
            // Names are matched case insensitive as a fallback, since settings files are edited by hand.
            registration = registeredProviders.FirstOrDefault(c => string.Equals(c.Key, providerName, StringComparison.OrdinalIgnoreCase)).Value;
        }

        if (registration == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgencmr013", $"There is no provider registered with the name '{providerName}'.");
        }

        if (registration.IsLicensed != null && !registration.IsLicensed())
        {
            throw new DraritixLicenceException(owner, executionOptions, "itgencmr014",
                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic545_user_message"));
        }

        return CreateProvider(owner, executionOptions, sqlExecutionStep, registration.ProviderType, null) as IConnectionDataProvider;
    }

    /// <summary>
    /// Creates a provider of the type and initializes it for this manager.
    /// </summary>
    private IDataProvider CreateProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Type providerType, ConnectionStringAttributes attributeValues)
    {
        // Providers are constructed with the context of the call when they offer it, like the services.
        var provider = providerType.GetConstructor(new[] { typeof(GlobalState), typeof(ExecutionOptions), typeof(SqlExecutionStep) }) != null
            ? (IDataProvider)Activator.CreateInstance(providerType, owner, executionOptions, sqlExecutionStep)
            : (IDataProvider)Activator.CreateInstance(providerType);

        provider.Initialize(owner, executionOptions, sqlExecutionStep, this, attributeValues);

        return provider;
    }

    /// <summary>
    /// An instance of every registered provider that may be used, the first handled first.
    /// </summary>
    public IEnumerable<IDataProvider> GetAllRegisteredDataProvidersSortedByPreference(GlobalState owner, ExecutionOptions executionOptions)
    {
        foreach (KeyValuePair<string, RegisteredConnectionProvider> registration in registeredProviders.OrderBy(c => c.Value.HandlingOrder).ThenBy(c => c.Key, StringComparer.OrdinalIgnoreCase).ToList())
        {
            if (registration.Value.IsLicensed != null && !registration.Value.IsLicensed())
            {
                continue;
            }

            yield return CreateProvider(owner, executionOptions, null, registration.Value.ProviderType, null);
        }
    }

    #endregion

    #region Active providers

    /// <inheritdoc/>
    public void RegisterAsActiveConnectionProvider(GlobalState owner, ExecutionOptions executionOptions, IConnectionDataProvider provider)
    {
        if (provider == null)
        {
            return;
        }

        int order = provider.DataContainer?.Order ?? 0;

        string alias = provider.DataContainerAlias ?? provider.Name;

        activeProviders.GetOrAdd(order, _ => new ActiveDataProvidersGroupedByAlias())[alias] = provider;
    }

    /// <inheritdoc/>
    public void UnregisterAsActiveConnectionProvider(GlobalState owner, ExecutionOptions executionOptions, IConnectionDataProvider provider)
    {
        if (provider == null)
        {
            return;
        }

        foreach (KeyValuePair<int, ActiveDataProvidersGroupedByAlias> group in activeProviders)
        {
            foreach (KeyValuePair<string, IConnectionDataProvider> active in group.Value)
            {
                if (ReferenceEquals(active.Value, provider))
                {
                    group.Value.TryRemove(active.Key, out _);
                }
            }

            if (group.Value.IsEmpty)
            {
                activeProviders.TryRemove(group.Key, out _);
            }
        }
    }

    /// <summary>
    /// The providers of the open data containers by alias, the first data container first.
    /// </summary>
    private List<KeyValuePair<string, IConnectionDataProvider>> GetActiveConnectionsSorted()
    {
        return activeProviders
            .OrderBy(c => c.Key)
            .SelectMany(c => c.Value.OrderBy(d => d.Key, StringComparer.OrdinalIgnoreCase))
            .ToList();
    }

    /// <summary>
    /// The active providers by alias, the preferred one first: those of the open data containers, then the services
    /// that may be used in their handling order.
    /// </summary>
    private IEnumerable<KeyValuePair<string, IDataProvider>> GetActiveSorted()
    {
        var services = serviceProviders
            .OrderBy(c => c.Key)
            .Select(c => c.Value)
            .Where(c => c.Provider != null && (c.IsLicensedFunction == null || c.IsLicensedFunction()))
            .Select(c => new KeyValuePair<string, IDataProvider>(c.Provider.DataContainerAlias ?? c.Provider.Name, c.Provider));

        return GetActiveConnectionsSorted()
            .Select(c => new KeyValuePair<string, IDataProvider>(c.Key, c.Value))
            .Concat(services)
            .ToList();
    }

    /// <inheritdoc/>
    public IConnectionDataProvider ActiveConnectionProvider
    {
        get
        {
            // The provider of the first data container of the database.
            return GetActiveConnectionsSorted().Select(c => c.Value).FirstOrDefault();
        }
    }

    /// <summary>
    /// Whether the active connection's provider orders rows; on while no connection is active.
    /// </summary>
    public bool SupportsOrdering => ActiveConnectionProvider?.SupportsOrdering ?? true;

    /// <summary>
    /// Provider while the connection is open, else Disconnected, as the Studio's connection button shows it.
    /// </summary>
    public ConnectionType ConnectionType => IsOpened ? ConnectionType.Provider : ConnectionType.Disconnected;

    /// <summary>
    /// The currency symbol set for the data context, which the currency fields show.
    /// </summary>
    public string CurrencySymbol => DataContextProvider.Current.CurrencySymbol;

    /// <summary>
    /// The character that starts a parameter in the active connection's SQL; null while no connection is active.
    /// </summary>
    public char? GetSqlPrefixParameter(GlobalState owner, ExecutionOptions executionOptions)
    {
        return ActiveConnectionProvider?.SqlPrefixParameter;
    }

    /// <summary>
    /// Whether the active connection's provider supports the function of the SQL dialect, such as ANSI_SQL_LOWER.
    /// </summary>
    public bool Supports(GlobalState owner, ExecutionOptions executionOptions, string function)
    {
        return ActiveConnectionProvider?.Supports(owner, executionOptions, null, function) ?? false;
    }

    /// <summary>
    /// The form of the function of the SQL dialect in the active connection's provider.
    /// </summary>
    public string GetFormat(GlobalState owner, ExecutionOptions executionOptions, string function, params object[] arguments)
    {
        return ActiveConnectionProvider?.GetFormat(owner, executionOptions, null, function, arguments);
    }

    /// <inheritdoc/>
    public IEnumerable<IDataProvider> GetActiveDataProvidersSortedByPreference(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        return GetActiveSorted().Select(c => c.Value);
    }

    /// <summary>
    /// The metadata of an object by its name, from the first active data container that knows it, the preferred one
    /// first; null when none does. <paramref name="messageCode"/> names the asker in the trace.
    /// </summary>
    public DataContainerColumnMetadata GetObjectMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string fullyQualifiedName, string messageCode)
    {
        foreach (IDataProvider provider in GetActiveDataProvidersSortedByPreference(owner, executionOptions, sqlExecutionStep))
        {
            var (_, metadata, _, _, _) = provider.GetObjectMetadata(owner, executionOptions, sqlExecutionStep, fullyQualifiedName, false);

            if (metadata != null && metadata.Count > 0)
            {
                return metadata;
            }
        }

        DraritixTrace.WriteLine(owner, executionOptions, $"No open data container knows the object '{fullyQualifiedName}'.", messageCode, LoggingLevel.Debug);

        return null;
    }

    /// <summary>
    /// The metadata of the open database: the metadata of each active data container, by its alias, the preferred
    /// one first.
    /// </summary>
    public DatabaseMetadata GetDatabaseMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep = null)
    {
        return GetDatabaseMetadata(owner, executionOptions, sqlExecutionStep, null);
    }

    /// <summary>
    /// The same, telling the progress given how many of the data containers are read (of how many) after each one.
    /// </summary>
    public DatabaseMetadata GetDatabaseMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProgress<(int Done, int Total)> progress)
    {
        var result = new DatabaseMetadata();
        var dataContainers = GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, sqlExecutionStep).ToList();

        for (int index = 0; index < dataContainers.Count; index++)
        {
            KeyValuePair<string, IDataProvider> dataContainer = dataContainers[index];

            if (!result.ContainsKey(dataContainer.Key))
            {
                result[dataContainer.Key] = dataContainer.Value.GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);
            }

            progress?.Report((index + 1, dataContainers.Count));
        }

        return result;
    }

    /// <summary>
    /// The active providers, the preferred one first.
    /// </summary>
    public IEnumerable<IDataProvider> GetActiveDataProvidersSortedByPreference(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetActiveDataProvidersSortedByPreference(owner, executionOptions, null);
    }

    /// <inheritdoc/>
    public IEnumerable<KeyValuePair<string, IDataProvider>> GetActiveDataContainersWithAliasSortedByPreference(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        return GetActiveSorted();
    }

    /// <summary>
    /// The active data containers by alias with their providers, the preferred one first.
    /// </summary>
    public IEnumerable<KeyValuePair<string, IDataProvider>> GetActiveDataContainersWithAliasSortedByPreference(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, null);
    }

    /// <inheritdoc/>
    public IDataProvider GetActiveProviderByConnectionAlias(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string alias, bool failWhenNotFound)
    {
        IDataProvider result = null;

        if (string.IsNullOrEmpty(alias))
        {
            result = ActiveConnectionProvider;
        }
        else
        {
            foreach (KeyValuePair<string, IDataProvider> active in GetActiveSorted())
            {
                if (string.Equals(active.Key, alias, StringComparison.OrdinalIgnoreCase))
                {
                    result = active.Value;
                    break;
                }
            }
        }

        if (result == null && failWhenNotFound)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgencmr015", $"There is no open data container with the alias '{alias}'.");
        }

        return result;
    }

    /// <summary>
    /// The provider serving the data container with the alias; an exception when there is none.
    /// </summary>
    public IDataProvider GetActiveProviderByConnectionAlias(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string alias)
    {
        return GetActiveProviderByConnectionAlias(owner, executionOptions, sqlExecutionStep, alias, true);
    }

    /// <summary>
    /// The provider serving the data container with the alias; null or an exception when there is none.
    /// </summary>
    public IDataProvider GetActiveProviderByConnectionAlias(GlobalState owner, ExecutionOptions executionOptions, string alias, bool failWhenNotFound)
    {
        return GetActiveProviderByConnectionAlias(owner, executionOptions, null, alias, failWhenNotFound);
    }

    /// <summary>
    /// The provider serving the data container with the alias; null when there is none.
    /// </summary>
    public IDataProvider GetActiveDataProviderByDataContainerAlias(GlobalState owner, ExecutionOptions executionOptions, string alias)
    {
        return string.IsNullOrEmpty(alias) ? null : GetActiveProviderByConnectionAlias(owner, executionOptions, null, alias, false);
    }

    /// <inheritdoc/>
    public IDataProvider GetActiveDataProviderByDataContainerId(GlobalState owner, ExecutionOptions executionOptions, string dataContainerId)
    {
        return GetActiveSorted().Select(c => c.Value).FirstOrDefault(c => string.Equals(c.DataContainerId, dataContainerId, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// The provider serving the data container with the identifier; null when there is none.
    /// </summary>
    public IDataProvider GetProviderByDataContainerId(GlobalState owner, ExecutionOptions executionOptions, string dataContainerId)
    {
        return GetActiveDataProviderByDataContainerId(owner, executionOptions, dataContainerId);
    }

    /// <summary>
    /// The first active provider with the name; null when there is none.
    /// </summary>
    public IDataProvider GetActiveDataProviderByName(GlobalState owner, ExecutionOptions executionOptions, string nameOrFullName)
    {
        return GetActiveSorted().Select(c => c.Value).FirstOrDefault(c => string.Equals(c.Name, nameOrFullName, StringComparison.OrdinalIgnoreCase) || string.Equals(c.GetType().FullName, nameOrFullName, StringComparison.Ordinal));
    }

    /// <summary>
    /// The first active provider of the type; null when there is none.
    /// </summary>
    public T GetActiveDataProviderByType<T>(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        return GetActiveSorted().Select(c => c.Value).OfType<T>().FirstOrDefault();
    }

    /// <summary>
    /// The first active provider of the type; null when there is none.
    /// </summary>
    public T GetActiveDataProviderByType<T>(GlobalState owner, ExecutionOptions executionOptions)
    {
        return GetActiveDataProviderByType<T>(owner, executionOptions, null);
    }

    /// <summary>
    /// Name of the provider that ultimately serves the active connection; null when not connected.
    /// </summary>
    public string GetUltimateConnectionProviderName(GlobalState owner, ExecutionOptions executionOptions)
    {
        return ActiveConnectionProvider?.Name;
    }

    /// <inheritdoc/>
    public bool RefreshOAuthToken(GlobalState owner, ExecutionOptions executionOptions, IConnectionDataProvider provider)
    {
        return RefreshOAuthToken(owner, executionOptions, null, provider);
    }

    /// <summary>
    /// Asks the registered OAuth providers, the preferred one first, for a new token of the data container of the provider.
    /// </summary>
    /// <returns>Whether an OAuth provider gave a token.</returns>
    public bool RefreshOAuthToken(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnectionDataProvider provider)
    {
        if (provider == null)
        {
            return false;
        }

        foreach (IOAuthProvider oauthProvider in GetAllRegisteredDataProvidersSortedByPreference(owner, executionOptions).OfType<IOAuthProvider>())
        {
            var (status, token) = oauthProvider.GetOAuthToken(owner, executionOptions, sqlExecutionStep, provider.Database, provider.DataContainer, provider.GetCredentialsDataContainer(owner, executionOptions, sqlExecutionStep), null, null);

            if (status.IsSuccessState() && token != null)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"The OAuth provider '{oauthProvider.Name}' gave a new token for '{provider.DataContainerAlias}'.", "itgencmr016", LoggingLevel.Debug);

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The partitions of the active providers that have partitions.
    /// </summary>
    public PartitionInfo[] GetPartitions(GlobalState owner, ExecutionOptions executionOptions, string messageCode)
    {
        var sqlExecutionStep = new SqlExecutionStep(owner, executionOptions, messageCode, null);

        var result = new List<PartitionInfo>();

        foreach (IDataProvider provider in GetActiveDataProvidersSortedByPreference(owner, executionOptions, sqlExecutionStep))
        {
            if (!provider.SupportsPartitions)
            {
                continue;
            }

            var (status, partitionInfo) = provider.GetPartitionsCached(owner, executionOptions, sqlExecutionStep, false);

            if (partitionInfo != null)
            {
                result.Add(partitionInfo);
            }
        }

        return result.ToArray();
    }

    /// <summary>
    /// Selects the partitions to work in on every active provider that supports partitions.
    /// </summary>
    public void SetSelectedPartitions(GlobalState owner, ExecutionOptions executionOptions, SetPartitionMode setPartitionMode, string messageCode, string[] partitions)
    {
        var sqlExecutionStep = new SqlExecutionStep(owner, executionOptions, messageCode, null);

        foreach (IDataProvider provider in GetActiveDataProvidersSortedByPreference(owner, executionOptions, sqlExecutionStep))
        {
            if (provider.SupportsPartitions)
            {
                provider.SetSelectedPartitions(owner, executionOptions, sqlExecutionStep, setPartitionMode, partitions);
            }
        }
    }

    #endregion
}
