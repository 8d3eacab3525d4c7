using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// The defined databases and the log on to one of them.
/// </summary>
public partial class ConnectionManager
{
    #region Defined databases

    /// <summary>
    /// The databases that can be opened, as read from the settings files.
    /// </summary>
    public SerializableDefinedDatabases DefinedDatabases { get; private set; }

    /// <summary>
    /// Reads the databases of the settings files, the one with the highest priority winning for a database
    /// defined in several, and replaces the defined databases with them.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="settingsFilesConfiguration">The settings files to read.</param>
    /// <param name="defaultConnectionOnlyIfNoSettingsDefined">Whether only the default connection is offered when no settings are defined.</param>
    /// <param name="keepSerializedForWriting">Whether the databases keep the file they were read from, so changes can be written back.</param>
    /// <param name="reportWarningsErrors">Whether files that cannot be read are traced as warnings.</param>
    /// <param name="showDiscoveryUi">Whether discovery may ask the user; a connection manager without user interface never does.</param>
    /// <returns>The outcome per settings file.</returns>
    public ReadSettingResults ReadSettingsFromFiles(GlobalState owner, ExecutionOptions executionOptions, SettingsFilesConfiguration settingsFilesConfiguration, bool defaultConnectionOnlyIfNoSettingsDefined, bool keepSerializedForWriting, bool reportWarningsErrors, bool showDiscoveryUi)
    {
        var results = new ReadSettingResults();

        var merged = new SerializableDefinedDatabases();

        IEnumerable<SettingsFile> settingsFiles = settingsFilesConfiguration?.SettingsFiles ?? Enumerable.Empty<SettingsFile>();

        // Lowest priority first, so a database of a file with a higher priority replaces it.
        foreach (SettingsFile settingsFile in settingsFiles.OrderBy(c => c.Priority).ThenBy(c => c.FileNamePath, StringComparer.OrdinalIgnoreCase))
        {
            ReadSettingResult result;

            try
            {
                string contents = FileBasicUtility.ReadAllTextFromFile(owner, executionOptions, settingsFile.FileNamePath);

                SerializableDefinedDatabases read = DeserializeSettings(contents);

                if (read == null)
                {
                    result = results.Add(owner, executionOptions, null, settingsFile.FileNamePath, contents, "itgencmr020", null);
                }
                else
                {
                    Merge(read, merged, keepSerializedForWriting ? settingsFile.FileNamePath : null);

                    result = results.Add(owner, executionOptions, true, settingsFile.FileNamePath, contents, "itgencmr021", null);
                }
            }
            catch (Exception ex)
            {
                if (reportWarningsErrors)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"The settings file '{settingsFile.FileNamePath}' cannot be read: {ex.Message}", "itgencmr022", LoggingLevel.Warning);
                }

                result = results.Add(owner, executionOptions, false, settingsFile.FileNamePath, null, ValidationException.GetMessageCodeDefaulted(ex, "itgencmr022"), ex);
            }

            ProcessedSettingsFile?.Invoke(this, new ProcessedSettingsFileEventArgs(owner, executionOptions, result));
        }

        DefinedDatabases = merged;

        DraritixTrace.WriteLine(owner, executionOptions, $"Read {results.SuccessCount:N0} of {results.TotalCount:N0} settings file(s) with {merged.NumberOfDefinedDatabases:N0} database(s).", "itgencmr023", LoggingLevel.Debug);

        return results;
    }

    /// <summary>
    /// The databases of a settings file in JSON, which may hold comments and trailing commas.
    /// </summary>
    private static SerializableDefinedDatabases DeserializeSettings(string contents)
    {
        if (string.IsNullOrWhiteSpace(contents))
        {
            return null;
        }

        return JsonSerializer.Deserialize<SerializableDefinedDatabases>(
            contents,
            new JsonSerializerOptions
            {
                ReadCommentHandling = JsonCommentHandling.Skip,
                AllowTrailingCommas = true,
                PropertyNameCaseInsensitive = true
            });
    }

    /// <summary>
    /// Adds the groups and databases read to the merged ones, a database replacing the one of the same name in the same group.
    /// </summary>
    private static void Merge(SerializableDefinedDatabases read, SerializableDefinedDatabases merged, string sourceFileNamePath)
    {
        foreach (SerializableDatabaseGroup group in read.DatabaseGroups)
        {
            SerializableDatabaseGroup target = merged.DatabaseGroups.FirstOrDefault(c => string.Equals(c.Name, group.Name, StringComparison.OrdinalIgnoreCase));

            if (target == null)
            {
                target = group;

                merged.DatabaseGroups.Add(target);
            }
            else
            {
                foreach (SerializableDatabase database in group.Databases)
                {
                    foreach (SerializableDatabase replaced in target.Databases.Where(c => string.Equals(c.Name, database.Name, StringComparison.OrdinalIgnoreCase)).ToList())
                    {
                        target.Databases.Remove(replaced);
                    }

                    target.Databases.Add(database);
                }
            }

            foreach (SerializableDatabase database in target.Databases)
            {
                database.Parent = target;

                if (sourceFileNamePath != null && group.Databases.Contains(database))
                {
                    database.SourceFileNamePath = sourceFileNamePath;
                }
            }
        }
    }

    /// <summary>
    /// Sets the full name of the database to open ("group\database" or the name alone).
    /// </summary>
    public void SetDatabaseFullName(GlobalState owner, ExecutionOptions executionOptions, string fullName)
    {
        databaseFullName = fullName;
    }

    /// <summary>
    /// Full name of the open database, or of the database to open.
    /// </summary>
    public string GetDatabaseFullName(GlobalState owner, ExecutionOptions executionOptions)
    {
        return activeDatabase?.FullName ?? databaseFullName;
    }

    /// <summary>
    /// The defined database with the full name, or else with the name; null when there is none.
    /// </summary>
    public SerializableDatabase GetDatabaseByName(GlobalState owner, ExecutionOptions executionOptions, string fullName)
    {
        if (string.IsNullOrEmpty(fullName))
        {
            return null;
        }

        List<SerializableDatabase> databases = DefinedDatabases.DatabaseGroups.SelectMany(c => c.Databases).ToList();

        return databases.FirstOrDefault(c => string.Equals(c.FullName, fullName, StringComparison.OrdinalIgnoreCase))
            ?? databases.FirstOrDefault(c => string.Equals(c.Name, fullName, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// The defined database with the identifier; null when there is none.
    /// </summary>
    public SerializableDatabase GetDatabaseById(GlobalState owner, ExecutionOptions executionOptions, Guid id)
    {
        return DefinedDatabases.DatabaseGroups.SelectMany(c => c.Databases).FirstOrDefault(c => c.Id == id);
    }

    /// <inheritdoc/>
    public SerializableDatabase GetActiveDatabase(GlobalState owner, ExecutionOptions executionOptions)
    {
        return activeDatabase;
    }

    /// <summary>
    /// Gives the database behind the data dictionary of the open database a new connection string and has the data
    /// dictionary open its backing database.
    /// </summary>
    public void OpenDataDictionary(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string connectionString)
    {
        if (activeDatabase != null)
        {
            activeDatabase.DataDictionaryConnectionString = connectionString;
        }

        GetActiveDataProviderByType<DataDictionaryProvider>(owner, executionOptions, sqlExecutionStep)?.EnsureBackingDatabaseOpened(owner, executionOptions, sqlExecutionStep);
    }

    /// <inheritdoc cref="OpenDataDictionary(GlobalState, ExecutionOptions, SqlExecutionStep, string)"/>
    public void OpenDataDictionary(GlobalState owner, ExecutionOptions executionOptions, string connectionString)
    {
        OpenDataDictionary(owner, executionOptions, null, connectionString);
    }

    /// <summary>
    /// Gives the database behind the data cache of the open database a new connection string; the data cache opens
    /// its backing database with it.
    /// </summary>
    public void OpenDataCache(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string connectionString)
    {
        if (activeDatabase != null)
        {
            activeDatabase.DataCacheConnectionString = connectionString;
        }
    }

    /// <summary>
    /// Label of the open database: its label, else its full name.
    /// </summary>
    public string GetActiveDatabaseLabel(GlobalState owner, ExecutionOptions executionOptions)
    {
        return string.IsNullOrEmpty(activeDatabase?.Label) ? GetDatabaseFullName(owner, executionOptions) : activeDatabase.Label;
    }

    /// <inheritdoc/>
    public bool GetIsDistributedDatabase(GlobalState owner, ExecutionOptions executionOptions)
    {
        return (activeDatabase?.DataContainers?.Count ?? 0) > 1;
    }

    /// <summary>
    /// Whether statements must be executed by the Draritix SQL engine instead of being passed to the database:
    /// always, unless one data container is open whose provider speaks SQL itself.
    /// </summary>
    public bool RequireDraritixSqlEngine
    {
        get
        {
            List<IConnectionDataProvider> providers = GetActiveConnectionsSorted().Select(c => c.Value).ToList();

            return providers.Count != 1 || providers[0] is not IDdlProvider;
        }
    }

    #endregion

    #region Log on and off

    /// <summary>
    /// Opens the database set with <see cref="SetDatabaseFullName"/>: opens the provider of each of its data
    /// containers with the credentials of its alias, then the data dictionary.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="credentialsContainer">Credentials per data container alias; null when none are known.</param>
    /// <param name="ignoreDecryptionErrors">Whether settings that cannot be decrypted are skipped instead of failing.</param>
    /// <param name="decryptionErrorsOccurred">Whether settings could not be decrypted.</param>
    public void Open(GlobalState owner, ExecutionOptions executionOptions, CredentialsContainer credentialsContainer, bool ignoreDecryptionErrors, out bool decryptionErrorsOccurred)
    {
        Open(owner, executionOptions, null, credentialsContainer, ignoreDecryptionErrors, out decryptionErrorsOccurred);
    }

    /// <inheritdoc cref="Open(GlobalState, ExecutionOptions, CredentialsContainer, bool, out bool)"/>
    /// <param name="sqlExecutionStep">SQL execution step; null for a new one.</param>
    public void Open(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, CredentialsContainer credentialsContainer, bool ignoreDecryptionErrors, out bool decryptionErrorsOccurred)
    {
        decryptionErrorsOccurred = false;

        sqlExecutionStep ??= new SqlExecutionStep(owner, executionOptions, "Open", databaseFullName);

        SerializableDatabase database = GetDatabaseByName(owner, executionOptions, databaseFullName);

        if (database == null)
        {
            throw new ValidationException(owner, executionOptions, "itgencmr030",
                StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_uss_unknown_database_dot_par1"), databaseFullName));
        }

        lock (stateLock)
        {
            if (state != ConnectionStates.Closed)
            {
                Close(owner, executionOptions);
            }

            var eventContext = new EventContext { NaturalKey = database.FullName };

            if (!FireEvent(owner, executionOptions, sqlExecutionStep, "itgencmr031", EventType.Opening, eventContext, database))
            {
                throw new DraritixSqlException(owner, executionOptions, "itgencmr032",
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_database_connection_could_not_open"));
            }

            state = ConnectionStates.Opening;

            try
            {
                foreach (DataContainer dataContainer in database.DataContainers.OrderBy(c => c.Order))
                {
                    IConnectionDataProvider provider = InstantiateProvider(owner, executionOptions, sqlExecutionStep, dataContainer.ProviderName)
                        ?? throw new DraritixSystemException(owner, executionOptions, "itgencmr033", $"The data container '{dataContainer.Alias}' names no provider.");

                    // A data container without credentials of its alias takes the default ones (those of an empty alias).
                    Credentials credentials = credentialsContainer?[credentialsContainer.ContainsKey(dataContainer.Alias) ? dataContainer.Alias : null];

                    // The provider registers itself as active once its connection is open.
                    provider.Open(owner, executionOptions, sqlExecutionStep, database, dataContainer, credentials, "log on", ignoreDecryptionErrors, out bool decryptionErrors);

                    decryptionErrorsOccurred |= decryptionErrors;
                }

                activeDatabase = database;
                databaseFullName = database.FullName;
                state = ConnectionStates.Open;

                // The log-on of the application waits for the connection opened with the credentials, which it is
                // handed; a handler that fails it fails the open.
                if (credentialsContainer != null)
                {
                    RaiseDelayedLogOn(owner, executionOptions, credentialsContainer);
                }

                isLoggedOn = true;
                LastAuthenticatedTimeUtc = DateTime.UtcNow;
            }
            catch (Exception ex)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Opening the database '{database.FullName}' failed: {ex.Message}", "itgencmr034", LoggingLevel.Warning);

                CloseProviders(owner, executionOptions, sqlExecutionStep);

                state = ConnectionStates.Closed;
                isLoggedOn = false;

                FireEvent(owner, executionOptions, sqlExecutionStep, "itgencmr035", EventType.LogOnFailed, eventContext, ex);

                throw;
            }

            FireEvent(owner, executionOptions, sqlExecutionStep, "itgencmr036", EventType.Opened, eventContext, database);
            FireEvent(owner, executionOptions, sqlExecutionStep, "itgencmr037", EventType.LogOnSucceeded, eventContext, database);
        }

        RaiseDatabaseOpened(owner, executionOptions);
    }

    /// <summary>
    /// Closes the connection: rolls back an open transaction and closes the providers.
    /// </summary>
    public void Close(GlobalState owner, ExecutionOptions executionOptions)
    {
        Close(owner, executionOptions, true, true);
    }

    /// <summary>
    /// Closes the connection.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="rollbackTransaction">Whether an open transaction is rolled back first.</param>
    /// <param name="fireEvents">Whether the listeners are told the connection is gone.</param>
    public void Close(GlobalState owner, ExecutionOptions executionOptions, bool rollbackTransaction, bool fireEvents)
    {
        var sqlExecutionStep = new SqlExecutionStep(owner, executionOptions, "Close", databaseFullName);

        lock (stateLock)
        {
            if (state == ConnectionStates.Closed && activeProviders.IsEmpty)
            {
                return;
            }

            state = ConnectionStates.Closing;

            if (rollbackTransaction && isTransactionActive)
            {
                EndTransaction(owner, executionOptions, TransactionCompletion.Rollback);
            }

            CloseProviders(owner, executionOptions, sqlExecutionStep);

            activeDatabase = null;
            isLoggedOn = false;
            isTransactionActive = false;
            state = ConnectionStates.Closed;
        }

        if (fireEvents)
        {
            FireEvent(owner, executionOptions, sqlExecutionStep, "itgencmr038", EventType.Disconnected, null, null);
        }
    }

    /// <summary>
    /// Closes and uninitializes all active providers; a failing provider does not keep the others open.
    /// </summary>
    private void CloseProviders(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        foreach (KeyValuePair<string, IConnectionDataProvider> active in GetActiveConnectionsSorted())
        {
            try
            {
                active.Value.Uninitialize(owner, executionOptions, sqlExecutionStep);
            }
            catch (Exception ex)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Closing the data container '{active.Key}' failed: {ex.Message}", "itgencmr039", LoggingLevel.Warning);
            }

            UnregisterAsActiveConnectionProvider(owner, executionOptions, active.Value);
        }
    }

    #endregion

    #region Transactions

    /// <summary>
    /// Starts a transaction on all active providers.
    /// </summary>
    public void BeginTransaction(GlobalState owner, ExecutionOptions executionOptions)
    {
        var sqlExecutionStep = new SqlExecutionStep(owner, executionOptions, "BeginTransaction", null);

        lock (stateLock)
        {
            if (isTransactionActive)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgencmr040", "A transaction is already active.");
            }

            foreach (IDataProvider provider in GetActiveDataProvidersSortedByPreference(owner, executionOptions, sqlExecutionStep))
            {
                provider.BeginTransaction(owner, executionOptions, sqlExecutionStep);
            }

            isTransactionActive = true;
        }
    }

    /// <summary>
    /// Ends the transaction on all active providers with a commit or a rollback.
    /// </summary>
    public void EndTransaction(GlobalState owner, ExecutionOptions executionOptions, TransactionCompletion transactionCompletion)
    {
        EndTransaction(owner, executionOptions, transactionCompletion, null);
    }

    /// <summary>
    /// Ends the transaction on all active providers with a commit or a rollback.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="transactionCompletion">Commit or rollback.</param>
    /// <param name="context">Who ends the transaction, for the trace.</param>
    public void EndTransaction(GlobalState owner, ExecutionOptions executionOptions, TransactionCompletion transactionCompletion, string context)
    {
        var sqlExecutionStep = new SqlExecutionStep(owner, executionOptions, "EndTransaction", context);

        lock (stateLock)
        {
            if (!isTransactionActive)
            {
                return;
            }

            try
            {
                foreach (IDataProvider provider in GetActiveDataProvidersSortedByPreference(owner, executionOptions, sqlExecutionStep))
                {
                    provider.EndTransaction(owner, executionOptions, sqlExecutionStep, transactionCompletion);
                }
            }
            finally
            {
                isTransactionActive = false;
            }

            DraritixTrace.WriteLine(owner, executionOptions, $"Ended the transaction with {transactionCompletion} ({context}).", "itgencmr041", LoggingLevel.Debug);
        }
    }

    #endregion

    #region Discovery

    /// <summary>
    /// Starts the discovery of the databases on this system by every registered provider that can discover.
    /// </summary>
    public List<DiscoveryTask> DiscoverAsync(GlobalState owner, ExecutionOptions executionOptions)
    {
        var result = new List<DiscoveryTask>();

        foreach (IConnectionDataProvider provider in GetAllRegisteredDataProvidersSortedByPreference(owner, executionOptions).OfType<IConnectionDataProvider>())
        {
            var sqlExecutionStep = new SqlExecutionStep(owner, executionOptions, "Discover", provider.Name);

            result.Add(new DiscoveryTask(provider, Task.Run(() => provider.Discover(owner, executionOptions, sqlExecutionStep)), provider.Name));
        }

        return result;
    }

    #endregion
}
