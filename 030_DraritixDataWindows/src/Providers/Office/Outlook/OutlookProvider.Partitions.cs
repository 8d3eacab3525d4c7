/*
 * Builds the list of Outlook partitions, one per Outlook store, and supports reading Outlook
 * tables into requested database columns. GetPartitionsUncached opens the application session and
 * reads the Exchange mailbox server name, which gives a company name. It then walks the stores and
 * uses GetPartitionCode to turn each store's identity into a short checksum code, keeping one
 * partition per code. As side effects it sets ExchangeMailboxServerName and
 * DefaultExchangeCompanyName, which keep their values even if store enumeration later fails.
 * AddColumnsToTable maps Outlook table column positions to requested columns, and
 * GetEntryIdsFromQueryObject resolves the primary key values a query selects, either straight from
 * a simple filter or through Fetch.
 */
using Draritix.Basics;
using Draritix.Data.DataProviders;
using Microsoft.Office.Interop.Outlook;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Runtime.InteropServices;

using PartitionStatistics = Draritix.Data.PartitionStatistics;

namespace Draritix.Data.Windows.Providers.Office.Outlook;

/// <summary>
/// <para type="description">Data provider for remote messaging and collaboration functionality
/// using Microsoft Outlook.</para>
/// <para type="description">Automates access to mail accounts, personal and
/// shared e-mail folders, public folders, calendars, contacts, and mail
/// form items.</para>
/// </summary>
public partial class OutlookProvider
    : GenericServiceDataProvider
{
    /// <inheritdoc />
    public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        bool failWhenPartitionListNotAvailable)
    {
        // One flag drives both COM catch paths below: when it is set, COM failures never become a
        // DraritixSqlException. A failing call then yields an Error status, and a store whose
        // properties can't be read is given a partition code anyway.
        bool ignoreComException = d_;

        try
        {
            // A provider that is not open returns Disconnected with no PartitionInfo rather than
            // throwing, so callers must check the status before using the second tuple item.
            if (!IsOpened)
            {
                DraritixTrace.WriteLine(owner,
                    executionOptions,
                    "Get partitions uncached not possible since provider not open.",
                    "itgenour055");

                return new(ActionResultStatus.Disconnected, null);
            }

            // Only partitions with a code not seen before are added here, in store enumeration
            // order.
            PartitionCollection partitionList = new PartitionCollection();
            String defaultPartitionCurrency   = GeneralPartitionName;
            String defaultPartitionRuleSetName = GeneralPartitionName;

            // A null session is reported as an Error status, not as an exception.
            Microsoft.Office.Interop.Outlook.NameSpace session = OfficeGlobals
                .Outlook.GetApplicationSession(
                    owner,
                    executionOptions,
                    Manager,
                    false,
                    10000);

            if (session == null)
            {
                DraritixTrace.WriteLine(owner,
                    executionOptions,
                    "There is no Outlook application session.",
                    "itgenour037");
                return new(ActionResultStatus.Error, null);
            }

            string mailboxServerName;

            // Reading the server name is a COM property call, so it gets its own guard. A failure
            // here stops before any store is enumerated.
            try
            {
                mailboxServerName = session.ExchangeMailboxServerName;
            }
            catch (COMException comException)
            {
                // Only throws when the caller demands a partition list and COM errors are not
                // ignored. In every other case the failure is logged as a warning and the method
                // returns Error with no partitions.
                if (failWhenPartitionListNotAvailable && !ignoreComException)
                {
                    throw new DraritixSqlException
                    (
                        owner,
                        executionOptions,
                        "itgenour054",
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_our054_msg"),
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_our054_hint"),
                        innerException: comException
                    );
                }

                DraritixTrace.WriteLine(owner,
                    executionOptions,
                    "The name of the Exchange server can not be established.",
                    "itgenour053",
                    loggingLevel: LoggingLevel.Warning);

                return new(ActionResultStatus.Error, null);
            }

            DraritixTrace.WriteLine(owner,
                executionOptions,
                $"The Exchange mailbox server name is '{mailboxServerName}'.",
                "itgenour034",
                parameter1: mailboxServerName);

            // Stored before the company name is derived, so the property keeps the raw server
            // value even when it is empty.
            ExchangeMailboxServerName = mailboxServerName;

            String companyName;

            // The company name falls back to DefaultCompanyName for a null or empty server name,
            // takes the text after the first '@' when there is one, and otherwise uses the whole
            // value. For example "srv@corp" gives "corp", "a@b@c" gives "b@c", and "srv01" stays
            // "srv01".
            if (string.IsNullOrEmpty(mailboxServerName))
            {
                companyName = DefaultCompanyName;
            }
            else if (mailboxServerName.Contains("@"))
            {
                companyName = mailboxServerName
                    .Substring(mailboxServerName.IndexOf("@") + 1);
            }
            else
            {
                companyName = mailboxServerName;
            }

            DraritixTrace.WriteLine(owner,
                executionOptions,
                $"The calculated Exchange company name is '{companyName}'.",
                "itgenour035",
                parameter1: companyName);

            DefaultExchangeCompanyName = companyName;

            // Maps each accepted partition code to the full identifier, file path and display name
            // of the first store that produced it. Later stores are checked against this map to
            // find duplicates and code clashes.
            var partitionCodeAlreadyFound = new Dictionary<string, (string fullIdentifier, string filePath, string displayName)>();

            try
            {
                // Any COMException raised inside this loop, including one rethrown by the inner
                // handlers, ends enumeration and is handled by the COM catch after the loop. Other
                // exceptions pass through to the outermost catch.
                foreach (Store store in GetOutlookStores(owner, executionOptions, ignoreComException))
                {
                    try
                    {
                        // A store whose identifying properties can't be read still gets a code
                        // when COM errors are ignored. Its identifier is then just "##".
                        var (code, shortName, displayName, description, fullIdentifier) =
                            GetPartitionCode(owner, executionOptions, store, ignoreComException);

                        DraritixTrace.WriteLine(owner,
                            executionOptions,
                            $"Found Outlook partition '{code} - {displayName}: {description}.",
                            "itgenour036",
                            partitionCode: code);

                        try
                        {
                            // A null SelectedPartitionCodes means every partition is selected.
                            // Likewise, a null UserInitialPartitions means every partition opens
                            // when all are opened.
                            bool isSelected =
                                SelectedPartitionCodes == null || SelectedPartitionCodes
                                    .Contains(code);

                            bool isOpenedWhenOpeningAll = UserInitialPartitions == null
                                                          || UserInitialPartitions.Contains(code);

                            // The partition is built before the duplicate check and is simply
                            // dropped when its code was already seen.
                            Partition partition = new Partition(owner,
                                executionOptions,
                                code,
                                shortName,
                                displayName,
                                description,
                                false,
                                isSelected,
                                isOpenedWhenOpeningAll,
                                companyName: companyName);

                            // A repeated code with the same full identifier is the same store seen
                            // twice, so it is only logged and skipped. A repeated code from a
                            // different identifier is a checksum clash between two distinct stores
                            // and aborts the whole listing.
                            if (partitionCodeAlreadyFound.TryGetValue(
                                    code,
                                    out (string fullIdentifier, string filePath, string displayName) knownValue))
                            {
                                if (knownValue.fullIdentifier == fullIdentifier)
                                {
                                    DraritixTrace.WriteLine(owner,
                                        executionOptions,
                                        $"Found another store (probably identical) open store that maps to partition '{code}'",
                                        "itgenour052",
                                        parameter1: fullIdentifier,
                                        partitionCode: code,
                                        parameter2: displayName,
                                        parameter3: description,
                                        parameter4: knownValue.displayName,
                                        parameter5: knownValue.filePath);
                                }
                                else
                                {
                                    // The message gets the current store's file path and both full
                                    // identifiers, each cut to 100 characters, so that the two
                                    // clashing stores can be told apart.
                                    var exception = new ValidationException
                                    (
                                        owner,
                                        executionOptions,
                                        "itgenour021",
                                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner,
                                            executionOptions,
                                            "fenladex_sql_our021_user_message_par3")
                                            .FormatSafe(store.FilePath, knownValue.fullIdentifier
                                                .CutOutWithEllipsis(100), fullIdentifier
                                                .CutOutWithEllipsis(100)),
                                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner,
                                            executionOptions,
                                            "fenladex_sql_our021_hint"),
                                        null,
                                        code
                                    );

                                    // Extra data on the exception records both stores. For the
                                    // current store the description is stored under the file-path
                                    // key, because GetPartitionCode returns the file path as the
                                    // description.
                                    exception.Data.AddOrKeepUntyped(owner,
                                        executionOptions,
                                        "draritix-outlook-partition-previous-store-display-name",
                                        knownValue.displayName);

                                    exception.Data.AddOrKeepUntyped(owner,
                                        executionOptions,
                                        "draritix-outlook-partition-previous-store-file-path",
                                        knownValue.filePath);

                                    exception.Data.AddOrKeepUntyped(owner,
                                        executionOptions,
                                        "draritix-outlook-partition-current-store-display-name",
                                        displayName);

                                    exception.Data.AddOrKeepUntyped(owner,
                                        executionOptions,
                                        "draritix-outlook-partition-current-store-file-path",
                                        description);

                                    throw exception;
                                }
                            }
                            else
                            {
                                // The tuple stored here is (fullIdentifier, description,
                                // displayName), and description holds the store's file path, so it
                                // fills the filePath slot of the map.
                                partitionList.Add(owner, executionOptions, partition);

                                partitionCodeAlreadyFound.AddSafe(owner,
                                    executionOptions,
                                    code,
                                    (fullIdentifier, description, displayName));
                            }
                        }
                        catch (Exception ex)
                        {
                            // Adds the partition values computed so far to any failure, including
                            // the clash ValidationException, before rethrowing it unchanged.
                            ex.Data.AddOrKeepUntyped(owner,
                                executionOptions,
                                "draritix-outlook-partition-code",
                                code);

                            ex.Data.AddOrKeepUntyped(owner,
                                executionOptions,
                                "draritix-outlook-partition-short-name",
                                shortName);

                            ex.Data.AddOrKeepUntyped(owner,
                                executionOptions,
                                "draritix-outlook-partition-name",
                                displayName);

                            ex.Data.AddOrKeepUntyped(owner,
                                executionOptions,
                                "draritix-outlook-partition-description",
                                description);

                            ex.Data.AddOrKeepUntyped(owner,
                                executionOptions,
                                "draritix-outlook-partition-full-identifier",
                                fullIdentifier);

                            throw;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Store properties are read inside their own try because they are COM
                        // calls that can fail too. A failure there is only traced, so the original
                        // exception is still the one rethrown.
                        if (store != null)
                        {
                            try
                            {
                                ex.Data.AddOrKeepUntyped(owner,
                                    executionOptions,
                                    "draritix-outlook-partition-store-display-name",
                                    store.DisplayName);

                                ex.Data.AddOrKeepUntyped(owner,
                                    executionOptions,
                                    "draritix-outlook-partition-store-file-path",
                                    store.FilePath);

                                ex.Data.AddOrKeepUntyped(owner,
                                    executionOptions,
                                    "draritix-outlook-partition-store-cache",
                                    store.IsCachedExchange);

                                ex.Data.AddOrKeepUntyped(owner,
                                    executionOptions,
                                    "draritix-outlook-partition-store-id",
                                    store.StoreID);
                            }
                            catch (Exception exStoreProperties)
                            {
                                DraritixTrace.WriteLine(owner,
                                    executionOptions,
                                    string.Format(
                                        "Adding the properties of the Outlook store to the exception data failed with: {0}. Continue without the store properties.",
                                        exStoreProperties),
                                    "itgenour119",
                                    loggingLevel: LoggingLevel.Warning,
                                    loggingTags: LoggingTags.ExceptionHandlingTags);
                            }
                        }

                        // A bare rethrow keeps the original stack trace and type, so COM failures
                        // still reach the COMException handler below.
                        throw;
                    }
                }
            }
            catch (COMException comException)
            {
                // Under the same conditions as the server-name check, a COM failure during
                // enumeration becomes a DraritixSqlException. Otherwise partitions found before
                // the failure are discarded and the result is Error.
                if (failWhenPartitionListNotAvailable && !ignoreComException)
                {
                    // Lists the display names of stores accepted before the failure, which shows
                    // how far enumeration got.
                    var details = StringifyFormat.JoinNull(", ", partitionCodeAlreadyFound.Select(x => x.Value.displayName));

                    DraritixSqlException ex = new DraritixSqlException
                    (
                        owner,
                        executionOptions,
                        "itgenour059",
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_our059_msg"),
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_our059_hint"),
                        innerException: comException
                    );

                    ex.Data.AddOrKeepUntyped(owner,
                        executionOptions,
                        "draritix-outlook-partition-success-list",
                        details);

                    throw ex;
                }

                DraritixTrace.WriteLine(owner,
                    executionOptions,
                    "The Outlook stores could not be established.",
                    "itgenour060");

                return new(ActionResultStatus.Error, null);
            }

            // The PartitionInfo receives every accepted partition, plus the codes of those
            // selected by default as the initial selection.
            return new
            (
                ActionResultStatus.Successful,

                new (owner, executionOptions, Manager, this, partitionList,

                    partitionList
                        .Where(j => j.IsSelectedByDefault)
                        .Select(j => j.Code)
                        .ToArray())
            );
        }
        catch (Exception ex)
        {
            // Every exception leaving the method records both flags, so it can be seen whether a
            // COM failure was allowed to throw.
            ex.Data.AddOrKeepUntyped(owner,
                executionOptions,
                "draritix-outlook-partition-fail-when-not-available",
                failWhenPartitionListNotAvailable);

            ex.Data.AddOrKeepUntyped(owner,
                executionOptions,
                "draritix-outlook-partition-ignore-com-exception",
                ignoreComException);
            throw;
        }
    }

    /// <summary>
    /// Derives a partition identity from a store. The code is the first seven characters of a
    /// checksum over storeId#filePath#displayName, the display name and description are the store's
    /// display name and file path, and the short name is always null.
    /// </summary>
    private (
        string code,
        string shortName,
        string displayName,
        string description,
        string fullIdentifier) GetPartitionCode(GlobalState owner,
            ExecutionOptions executionOptions,
            Store store,
            bool ignoreComException)
    {
        string storeId;
        string filePath;
        string displayName;

        // All three properties are read in one try, so if any read fails, all three fall back to
        // null together. A COMException is swallowed only when ignoreComException is true;
        // otherwise it propagates to the caller's handlers.
        try
        {
            storeId = store.StoreID;
            filePath = store.FilePath;
            displayName = store.DisplayName;
        }
        catch (COMException comException) when (ignoreComException)
        {
            DraritixTrace.WriteLine(owner,
                executionOptions,
                $"Reading the identifying properties of the Outlook store failed with: {comException}. Continue without a partition code.",
                "itgenour120",
                loggingLevel: LoggingLevel.Warning,
                loggingTags: LoggingTags.ExceptionHandlingTags);

            storeId = null;
            filePath = null;
            displayName = null;
        }

        // string.Concat treats null as empty, so stores A, B and C yield "A#B#C", and any store
        // whose properties failed yields "##". All such stores therefore share one code and count
        // as the same store.
        string fullIdentifier = string.Concat(storeId, "#", filePath, "#", displayName);

        // Only seven checksum characters are kept, so two different identifiers can collide.
        // GetPartitionsUncached detects such clashes through the full identifier.
        String partitionCode = Encryption.DetermineChecksum(owner, executionOptions, fullIdentifier).Substring(0, 7);

        // Returned as the short name, so Outlook partitions never carry one.
        String subsidiaryCode = null;
        String partitionDisplayName = displayName;
        String partitionDescription = filePath;

        DraritixTrace.WriteLine(owner,
            executionOptions,
            $"Calculated partition code '{partitionCode}' for Outlook store with file path '{filePath}', store ID '{storeId}' and display name '{displayName}'.",
            "itgenour038",
            partitionCode: partitionCode);

        return (
            partitionCode,
            subsidiaryCode,
            partitionDisplayName,
            partitionDescription,
            fullIdentifier
        );
    }

    /// <summary>
    /// Adds one Outlook table column per requested field, then returns a map from each table column
    /// position to its requested field. Keys -1 and -2 are reserved for the store id and folder id
    /// columns, which are not table columns.
    /// </summary>
    private Dictionary<int, DatabaseColumn> AddColumnsToTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition requestedObjectDefinition, DatabaseColumnDefinitionCollection requestedObjectDefinitionFields, Table table)
    {
        if (requestedObjectDefinition == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenour020", "Missing object definition.");
        }

        if (table == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenour019", "Missing table.");
        }

        // Keys are the attribute names passed to Outlook, so matching back to table columns below
        // is an exact string match using the default dictionary comparer.
        Dictionary<string, DatabaseColumn> requestedToOutlookMap = new Dictionary<string, DatabaseColumn>(requestedObjectDefinitionFields.Count);

        foreach (DatabaseColumn fld in requestedObjectDefinitionFields)
        {

            // A field's source path, when set, names the Outlook property; otherwise the field
            // name is used.
            String attributeName = fld.SourcePath.IfNullOrEmpty(fld.Name);
            AddOutlookTableColumn(owner, executionOptions, table, attributeName);
            requestedToOutlookMap.AddSafe(owner, executionOptions, attributeName, fld);
        }

        // Positions are counted over every column of the table, not only the requested ones. Each
        // key is therefore the column's index in the table, and columns with no matching request
        // take an index but get no entry.
        Dictionary<Int32, DatabaseColumn> outlookPositionToFieldMap = new Dictionary<Int32, DatabaseColumn>(table.Columns.Count);

        int colIdx = 0;
        foreach (Column colObj in table.Columns)
        {
            String fieldNameNet = colObj.Name;

            if (requestedToOutlookMap.TryGetValue(fieldNameNet, out DatabaseColumn outlookField))
            {
                outlookPositionToFieldMap[colIdx] = outlookField;
            }

            colIdx++;
        }

        // The store id and folder id fields are looked up by column name and added under negative
        // keys, so they can never clash with a real table position.
        outlookPositionToFieldMap.AddSafe(owner, executionOptions, -1,
            requestedObjectDefinitionFields.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, StoreIdColumnName));
        outlookPositionToFieldMap.AddSafe(owner, executionOptions, -2,
            requestedObjectDefinitionFields.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, FolderIdColumnName));

        return outlookPositionToFieldMap;
    }

    /// <summary>
    /// Returns the primary key values selected by the where query as strings. A lone Equals or In
    /// filter on the primary key is answered without any fetch; every other query is run through
    /// Fetch with only the key column selected.
    /// </summary>
    private List<String> GetEntryIdsFromQueryObject(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, QueryObject whereQueryObject, ObjectDefinition objectDefinition, EntityFieldCollection entityFields, String requestedObjectDefinition)
    {
        try
        {
            if (objectDefinition == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenour017", "Missing object definition.");
            }

            List<String> results = new List<String>();

            string pkFieldName = objectDefinition.PrimaryKeyField;

            // The shortcut applies only with exactly one filter. A null query skips it and falls
            // through to a fetch of all rows.
            if (whereQueryObject?.FilterCount == 1)
            {
                SimpleFilter filter = whereQueryObject.GetAllFilters().FirstOrDefault();

                // The filter's field name is compared to the primary key name with the SQL column
                // name comparer.
                if (SqlUtility.ColumnNameComparer.Equals(filter.Field?.Name, pkFieldName))
                {
                    if (filter.CompareOperator == CompareOperator.Equals)
                    {
                        // Equals yields a one-element list containing the filter value converted
                        // to a string.
                        results.Add(DataBasicUtility.ConvertToString(owner, executionOptions, filter.Value));
                        return results;
                    }
                    else if (filter.CompareOperator == CompareOperator.In && filter.Value is IEnumerable<String> elms)
                    {
                        // An In filter is shortcut only when its value is a sequence of strings;
                        // any other value type falls through to the fetch.
                        results.AddRange(elms.Select(j => DataBasicUtility.ConvertToString(owner, executionOptions, j)));
                        return results;
                    }
                }
            }

            // The primary key field is found by name among the object definition's fields, using
            // the same comparer as above.
            DatabaseColumn idFieldDefinition = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep)
                .FirstOrDefault(j => SqlUtility.ColumnNameComparer.Equals(j.Name, pkFieldName));

            // Cloning keeps the caller's query unchanged when its select list is replaced on the
            // next line.
            var querySource = whereQueryObject == null
                ? new QueryObject()
                : whereQueryObject.Clone(owner, executionOptions);

            querySource.SelectFields = new DatabaseColumnList(new[]{idFieldDefinition});

            // Fetch is called with a null and false, false, 0, false for its trailing options;
            // only the status and result set are used here.
            var (result, resultSet, _) =
                Fetch(owner, executionOptions, sqlExecutionStep, entityFields, querySource, null, false, false, 0, false);

            // An unsuccessful fetch is not an error here: the method returns an empty list.
            if (result.IsSuccessState())
            {
                var idFieldDefinitionByColumnNameSafe = resultSet.Fields
                    .GetDatabaseColumnDefinitionByColumnNameSafe(
                        owner,
                        executionOptions,
                        pkFieldName);

                // The result set must contain the primary key column, or the key can't be read
                // from the rows.
                if (idFieldDefinitionByColumnNameSafe == null)
                {
                    throw new DraritixSqlException
                    (
                        owner,
                        executionOptions,
                        "itgenour006",
                        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_our006_user_message_par1")
                            .FormatSafe(requestedObjectDefinition)
                    );
                }

                int idFieldPosition = idFieldDefinitionByColumnNameSafe.Position;

                // Each row adds one entry, the value at the key's position converted to a string,
                // so the order follows the result set.
                foreach (ISparseArray rowObj in resultSet.Data)
                {
                    results.Add(DataBasicUtility.ConvertToString(owner, executionOptions, rowObj[idFieldPosition]));
                }
            }

            return results;
        }
        catch (Exception ex)
        {
            // The requested object definition name is attached to any failure before it is
            // rethrown unchanged.
            ex.Data.AddOrKeepUntyped(owner,
                executionOptions,
                "draritix-outlook-get-entry-id-query-table-name",
                requestedObjectDefinition);
            throw;
        }
    }
}
