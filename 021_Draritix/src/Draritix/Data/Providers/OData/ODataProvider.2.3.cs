/*
 * Fetches rows for one entity by resolving its object definition from the data container metadata
 * and branching on the definition's runtime type. OData objects with a service URL and views that
 * are neither native scalar requests, predefined queries nor code value tables both work out the
 * set of partitions to read, check it against the partitions available, and build their rows by
 * flattening ParameterPartition.WalkSingle over each partition. Native scalar requests, predefined
 * queries and code value tables build rows in their own ways, and any other definition type goes
 * to the base HTTP provider. Before any branch runs, the method checks for a field list, a
 * license, an open provider and a connection manager, and any exception picks up context entries
 * in its Data before it is rethrown. GetJsonWalkInfoList turns the selectable JSON column
 * definitions into walk entries, each with its .NET type and a value converter.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Web;

using Draritix.Basics;
using Draritix.Data.Indexing;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.Plainql;
using Draritix.Data.Threading;
using Draritix.Types.Serialization;

using Newtonsoft.Json;
using System.Collections.Immutable;
using Draritix.Collections;
using Draritix.Measurements;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// OData provider use.
/// </summary>
public abstract partial class ODataProvider
    : HttpBasedProvider
{
    /// <summary>
    /// Fetches data from the data source.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="entityFields">Entity.</param>
    /// <param name="queryObject">Query within the data source.</param>
    /// <param name="parameters">Fetch parameters.</param>
    /// <param name="fetchSingle">True to only fetch one (1) record.</param>
    /// <param name="fetchCountFirst">True if a count is excepted before a fetch as in SQL_CALC_FOUND_ROW.</param>
    /// <param name="pagingSteps">Steps in paging.</param>
    /// <param name="fetchCount">True if a count is expected only.</param>
    /// <returns>Data.</returns>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    protected override (ActionResultStatus status, ResultSet resultSet, Int64 recordsAffected) FetchInternal(
        GlobalState                                    owner,
        ExecutionOptions                               executionOptions,
        SqlExecutionStep                               sqlExecutionStep,
        EntityFieldCollection                          entityFields,
        QueryObject                                    queryObject,
        ParameterList                                  parameters,
        bool                                           fetchSingle,
        bool                                           fetchCountFirst,
        int                                           pagingSteps,
        bool                                           fetchCount)
    {
        // Everything runs inside this try so that any exception, including those thrown by the
        // guard checks below, gets the fetch context added by the catch block before it is
        // rethrown.
        try
        {
            // A missing field list is a hard error rather than a Failed status, and it is checked
            // first because the license check right after reads entityFields.FullQualifiedName.
            if (entityFields == null)
            {
                throw new
                    DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenoda081",
                        "The list of fields to retrieve is missing.");
            }
                
            // Because of short-circuit evaluation, the per-object license requirement is only
            // checked when the global select permission is off; when AllowDraritixSqlSelect is
            // true, DoesSelectRequireLicense is never called.
            if (!SoftLicenseValidation.AllowDraritixSqlSelect &&
                SoftLicenseValidation.DoesSelectRequireLicense(
                    owner,
                    executionOptions,
                    entityFields.FullQualifiedName))
            {
                // Both the user message and the hint come from translation keys, and source
                // carries the object name so the caller can tell which entity was refused.
                throw new
                    DraritixLicenseException(
                        owner,
                        executionOptions,
                        "itgenlic287",
                        Helpers
                            .Translations
                            .GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_sql_lic287_user_message"),
                        Helpers
                            .Translations
                            .GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_sql_lic287_hint"),
                        source: entityFields.FullQualifiedName);
            }
            // A closed provider is a soft failure: it writes a trace and returns Failed with a
            // null result set and -1 records instead of throwing, so callers must check the status
            // before using the result.
            if (!IsOpened)
            {
                DraritixTrace
                    .WriteLine(
                        owner,
                        executionOptions,
                        "Fetch not possible since provider not open.",
                        "itgenoda770");

                return
                    (ActionResultStatus.Failed,
                        null,
                        -1);
            }
            // Manager is needed below to build every ResultSet and to run passthrough queries. It
            // is checked after the open state, so a closed provider still reports Failed rather
            // than this exception.
            if (Manager == null)
            {
                throw new
                    DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenoda273",
                        "The connection manager has not yet been initialized.");
            }

            // The full name is the key for the metadata lookup, the predefined view lookup, the
            // native scalar request comparison and the diagnostics in the catch block.
            String   fullQualifiedName = entityFields.FullQualifiedName;
            DateTime fetchStart        = DateTime.UtcNow;

            // The runtime type of the returned definition decides which branch below handles the
            // fetch: ODataObjectDefinition, ViewObjectDefinition, or the base provider for
            // anything else.
            ObjectDefinition dataContainer = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByName(
                owner,
                executionOptions,
                sqlExecutionStep,
                fullQualifiedName);

            // The view branches use these container columns both as result fields and as the
            // layout of each OutputArray; the OData branch takes its fields from
            // GetFieldsForObject instead.
            DatabaseColumnDefinitionCollection selectedFields = dataContainer.GetFields(
                owner,
                executionOptions,
                sqlExecutionStep);
                    
            // Every path inside this branch either returns or throws, so the view handling and the
            // base call below are only reached for other definition types.
            if (dataContainer is ODataObjectDefinition objectDefinition)
            {
                var maximumNumberPartitionWorkers = GetMaximumNumberPartitionWorkers(
                    owner,
                    executionOptions);

                // The result starts empty; its Fields and Data are filled further down once the
                // partitions and columns are known.
                ResultSet result = new ResultSet(
                    owner,
                    executionOptions,
                    Manager);

                // Object use is validated before any partition work, and queryObject may be null
                // here.
                ValidateObjectUse(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    dataContainer,
                    queryObject);

                // With no query or an empty select list this is null rather than an empty array,
                // and that null is what the column lookup further down receives.
                string[] columnsToReturn =
                    queryObject != null && queryObject.SelectFields != null &&
                    queryObject.SelectFields.Count != 0
                        ? queryObject.SelectFields.Select(column => column.Name).ToArray()
                        : null;

                // The expected partitions come from the first rule that applies, in this order:
                // explicit partitions in the options (origin 1), a table function with a partition
                // parameter (2) or without one (3), a filtered query on a partition-specific
                // object (4), and otherwise none (5). The origin number is only used as diagnostic
                // data on the validation exception.
                String[] expectedPartitions;
                
                int partitionSetIndex;
                
                // The null-coalescing check treats a null and an empty Partitions array the same
                // way, so an empty array falls through to the next rule.
                if((executionOptions?.Partitions?.Length??0)>0)
                {
                    expectedPartitions =
                        executionOptions
                            .Partitions;

                    partitionSetIndex = 1;
                }
                else if(dataContainer.TableType=="tablefunction")
                {
                    // For table functions the partition comes from the parameters. A null or empty
                    // value leaves no expected partition and gives origin 3.
                    String singlePartition = GetPartitionFromParameters(owner, executionOptions, dataContainer, parameters);
                    
                    if(!String.IsNullOrEmpty(singlePartition))
                    {
                        expectedPartitions =
                            new[] { singlePartition };
                        
                        partitionSetIndex = 2;
                    }
                    else
                    {
                        expectedPartitions =
                            null;

                        partitionSetIndex = 3;
                    }
                }
                else if(queryObject != null 
                        && queryObject.HasAnyFilter
                        && dataContainer.IsPartitionSpecific)
                {
                    // Filters are only turned into partitions when the query has a filter and the
                    // object is partition specific; an unfiltered query on such an object ends in
                    // origin 5 with no expected partitions.
                    expectedPartitions =
                        GetPartitionsFromQueryObject(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            dataContainer,
                            queryObject);

                    partitionSetIndex = 4;
                }
                else
                {
                    expectedPartitions =
                        null;

                    partitionSetIndex = 5;
                }
                
                // Duplicates are removed while keeping the order of first occurrence, so a
                // partition named twice, for example {"A","B","A"}, becomes {"A","B"} before it is
                // compared and walked.
                if (expectedPartitions != null)
                {
                    expectedPartitions =
                        expectedPartitions
                            .Distinct()
                            .ToArray();
                }
                
                // With ForcePartitionsOutOfContext on and expected partitions known, those
                // partitions are walked as given. Otherwise the provider's own partition list is
                // used, with null treated as empty and PartitionNone removed.
                String[] partitionEndpointsAvailable =
                    (executionOptions?.ForcePartitionsOutOfContext ?? false) && expectedPartitions!=null
                        ? expectedPartitions
                        : (GetPartitionsToQuery(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                dataContainer)
                            ?? Array.Empty<String>())
                            .Where(p => p!=ObjectDefinition.PartitionNone)
                            .ToArray();
                
                // Missing partitions are those expected but not available, ignoring PartitionNone.
                // For example, expected {A,B} and available {A,C} give missing {B}.
                if (expectedPartitions != null)
                {
                    String[] missingPartitions =
                        expectedPartitions
                            .Except(partitionEndpointsAvailable)
                            .Where(p => p!=ObjectDefinition.PartitionNone)
                            .ToArray();

                    if (missingPartitions.Length > 0)
                    {
                        // The joined list is used both in the translated message and as the
                        // oDataQuery value of the exception.
                        String missingPartitionsConcatenated =
                            StringifyFormat
                                .JoinNull(
                                ", ",
                                missingPartitions);

                        if (!(executionOptions?.ForcePartitionsOutOfContext ?? false))
                        {
                            // The message number depends on whether executionOptions was null, and
                            // the text is a translated template filled with the object's full name
                            // and the missing partitions.
                            ValidationException vex = new
                                ValidationException(
                                    owner,
                                    executionOptions,
                                    executionOptions==null ? "itgenoda765" : "itgenoda147",
                                    StringifyFormat
                                        .FormatSafe(
                                            Helpers
                                                .Translations
                                                .GetTranslationOfKey(
                                                    owner,
                                                    executionOptions,
                                                    "fenladex_sql_division_missing_in_filter_par2"),
                                            dataContainer
                                                .GetFullQualifiedName(
                                                    owner,
                                                    executionOptions,
                                                    sqlExecutionStep),
                                            missingPartitionsConcatenated),
                                    oDataQuery: missingPartitionsConcatenated);

                            // The exception's Data records the partitions available, the
                            // partitions selected, the object name, its partition-specific flag
                            // and the origin number from 1 to 5, so a failure shows which rule
                            // produced the expected set.
                            vex
                                .Data
                                .AddOrKeepUntyped(
                                    owner,
                                    executionOptions,
                                    "draritix-odata-fetch-partitions-to-query",
                                    StringifyFormat.JoinNull(", ", partitionEndpointsAvailable));
                            vex
                                .Data
                                .AddOrKeepUntyped(
                                    owner,
                                    executionOptions,
                                    "draritix-odata-fetch-partitions-selected",
                                    StringifyFormat.JoinNull(", ", expectedPartitions));
                            vex
                                .Data
                                .AddOrKeepUntyped(
                                    owner,
                                    executionOptions,
                                    "draritix-odata-fetch-object-name",
                                    objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
                            vex
                                .Data
                                .AddOrKeepUntyped(
                                    owner,
                                    executionOptions,
                                    "draritix-odata-fetch-object-partition-specific",
                                    objectDefinition.IsPartitionSpecific);
                            vex
                                .Data
                                .AddOrKeepUntyped(
                                    owner,
                                    executionOptions,
                                    "draritix-odata-fetch-partition-origin",
                                    partitionSetIndex);
                            
                            throw
                                vex;
                        }
                        
                        DraritixTrace
                            .WriteLine(
                                owner,
                                executionOptions,
                                $"Ignoring missing divisions in your filter since force partitions out of context mode is activated. Missing divisions: {missingPartitionsConcatenated}.",
                                messageNumber: "itgenoda392");
                    }
                }

                HashSet<String> visibleFields =
                    queryObject is { SelectFields.Count: > 0 }
                        ? new HashSet<String>(
                            queryObject.SelectFields.Select(dc => dc.Name),
                            SqlUtility.ColumnNameComparer)
                        : null;

                // These are the JSON column definitions of the object; the result fields below are
                // picked from them by the selected column names.
                JsonDatabaseColumnDefinitionCollection allFields = GetFieldsForObject(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    fullQualifiedName);

                result.Fields =
                    allFields.GetDatabaseColumnDefinitionByColumnNames(
                        owner,
                        executionOptions,
                        columnsToReturn,
                        false);

                var visibleFieldsForResult = GetVisibleFieldsForResult(
                    owner,
                    executionOptions,
                    new DatabaseColumnDefinitionCollection(owner, executionOptions, allFields.Fields),
                    result.Fields);

                // Only objects with a select service URL can be fetched here; without one the
                // branch throws the missing service URL error instead of falling through.
                if (objectDefinition.ServiceUrlForSelect != null)
                {
                    // The query object and parameters are turned into URL parameters, and any
                    // predicate that could not be turned into a valid URL part is reported through
                    // invalidPredicates. The full name is passed for two arguments.
                    GetServerSideFilters(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        fullQualifiedName,
                        fullQualifiedName,
                        objectDefinition,
                        allFields,
                        queryObject,
                        parameters,
                        objectDefinition.ServiceUrlForSelect,
                        out Dictionary<String, String> urlParameters,
                        out String[] invalidPredicates);
                    
                    // The first non-null entry is taken, and only a non-empty one stops the fetch,
                    // with its text passed as the nested message.
                    String invalidPredicate =
                        invalidPredicates
                            .FirstOrDefault(p => p != null);

                    if (!String.IsNullOrEmpty(invalidPredicate))
                    {
                        throw new
                            DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenoda766",
                                "An invalid URL was generated.",
                                nestedExceptionMessage: invalidPredicate);
                    }

                    var jsonWalkInfoList =
                        GetJsonWalkInfoList(
                            owner,
                            executionOptions,
                            allFields);
                
                    String tableBasePath =
                        objectDefinition
                            .BasePath;

                    GetPartitionInfo(
                        owner,
                        executionOptions,
                        sqlExecutionStep);

                    // Rows are produced by flattening WalkSingle over each partition in order and
                    // are then materialized into a list. An empty partition list gives an empty
                    // Data and a count of 0.
                    result.Data =
                        partitionEndpointsAvailable
                            .SelectMany(ParameterPartition.WalkSingle)
                            .ToList();

                    // The row count of the materialized list is returned as the records affected.
                    Int64 fetched =
                        result.Data.Count;
                    
                    return
                        (ActionResultStatus.Ok,
                            result,
                            fetched);
                }
                else
                {
                    // This error names the object that has no select service URL.
                    throw new
                        DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenoda767",
                            $"Table '{dataContainer.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}' has not service URL specified.");
                }
            }

            // Views are handled in this order: native scalar requests, predefined queries, code
            // value tables, and finally a partition walk like the one in the OData branch.
            if (dataContainer is ViewObjectDefinition)
            {
                // The comparison with the configured native requests name ignores case, and an
                // empty configured name turns this path off.
                if (!String.IsNullOrEmpty(NativePlatformScalarRequestsFullQualifiedName) && string.Equals(fullQualifiedName, NativePlatformScalarRequestsFullQualifiedName, StringComparison.OrdinalIgnoreCase))
                {
                    // Rows are gathered into a ConcurrentBag by AddNativePlatformRequestsRows; a
                    // bag keeps no insertion order, so the row order is not fixed.
                    if (SupportsNativeScalarRequests)
                    {
                        ConcurrentBag<ISparseArray> rows =
                            new ConcurrentBag<ISparseArray>();
                
                        AddNativePlatformRequestsRows(owner, executionOptions, Manager, rows);

                        ResultSet result =
                            new ResultSet(
                                owner,
                                executionOptions,
                                Manager,
                                selectedFields,
                                rows);
                        
                        Int64 fetched =
                            rows.Count;

                        return
                            (ActionResultStatus.Ok,
                                result,
                                fetched);
                    }

                    // A matching name on a platform without native scalar request support is an
                    // error; the fetch does not fall through to the other view types.
                    throw new
                        DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenoda776",
                            "Platform does not support native scalar requests.");
                }
                
                // Predefined views are looked up by full name, and a null view collection skips
                // this path.
                PredefinedQueryDefinitions views = GetViews(owner,
                    executionOptions,
                    sqlExecutionStep);

                if (views != null && views.TryGetValue(fullQualifiedName, out PredefinedQueryDefinition pqd))
                {
                    // Predefined queries need the views license. The query text runs as
                    // passthrough SQL through Manager and returns whatever result that gives.
                    if (SoftLicenseValidation.AllowDraritixSqlDatabaseViews)
                    {
                        // A child ExecutionOptions derived from the caller's options records this
                        // provider's DataContainerAlias as the calling provider for the
                        // passthrough call.
                        ExecutionOptions localExecutionOptions = new ExecutionOptions(executionOptions,
                            "FetchInternal")
                        {
                            CallingProviderAlias = DataContainerAlias
                        };

                        ResultSet result = Manager.PassthroughSqlActionTable(owner, localExecutionOptions,
                            sqlExecutionStep, pqd.Query, null, null);

                        // A null result set gives a count of 0 but still returns Ok with that null
                        // result.
                        Int64 fetched = result?.Data.Count ?? 0;

                        return (ActionResultStatus.Ok, result, fetched);
                    }

                    throw new
                        DraritixLicenseException(
                            owner,
                            executionOptions,
                            "itgenoda768",
                            $"Can't query view '{fullQualifiedName}' since views are not allowed within this license.");
                }

                // Code value tables are looked up by TableName, not by full name like the
                // predefined views.
                if (
                    GetPredefinedCodeValueTables(
                            owner,
                            executionOptions)
                        .TryGetValue(
                            dataContainer.TableName,
                            out var codeValueTableDefinition))
                {
                        
                    // Code value tables use the same views license flag as predefined queries, and
                    // a refusal uses its own message number.
                    if (SoftLicenseValidation.AllowDraritixSqlDatabaseViews)
                    {
                        // This local iterator is deferred: its body, including reading the
                        // filters, only runs when the ResultSet enumerates it, and it yields one
                        // row for each code value that passes the company and description checks.
                        IEnumerable<ISparseArray> yieldRecords()
                        {
                            // The company filter comes from the where clause. When it is absent,
                            // it is derived from the table name by removing the listed prefixes
                            // and suffixes; for example, "FND_X_VL" gives "X".
                            String company =
                                queryObject?.GetWhereValueString("company");

                            if (String.IsNullOrEmpty(company))
                            {
                                company =
                                    dataContainer.TableName
                                        .Replace("FND_", "")
                                        .Replace("GLS_","")
                                        .Replace("LOC_","")
                                        .Replace("_VL","")
                                        .Replace("_LR","");
                            }

                            // When present, this value is used as a wildcard pattern for the
                            // cleaned description; when absent, every description passes.
                            String nameAndDescription =
                                queryObject?.GetWhereValueString("nameanddescription");

                            // The pattern removes every character other than a hyphen, digits,
                            // ASCII letters, space and underscore, so "a.b/c" becomes "abc". It is
                            // built once per enumeration, outside the loop.
                            Regex notAllowed = new Regex("[^-0-9a-zA-Z _]");

                            // Each code value's Value is a pair: Item1 fills the company column
                            // and Item2 is the description text.
                            foreach (var codeValue in codeValueTableDefinition.CodeValues)
                            {
                                // A fresh OutputArray laid out by the selected fields is created
                                // for each code value, but it is only yielded when both checks
                                // below pass.
                                ISparseArray outputArray =
                                    new OutputArray(
                                        owner,
                                        executionOptions,
                                        selectedFields);

                                // A row needs a "company" column and one of the following: no
                                // company pattern, an Item1 of boolean false, or a non-boolean
                                // Item1 whose text matches the pattern. A boolean true Item1 is
                                // dropped whenever a pattern is set, and a null Item1 is matched
                                // as an empty string.
                                if (
                                    selectedFields.TryGetIndexByName($"company", out int companyIndex)
                                    && (
                                        string.IsNullOrEmpty(company) ||
                                        (
                                            codeValue.Value.Item1 is Boolean boolStatus && boolStatus == false ||
                                            codeValue.Value.Item1 is not Boolean && WilcardUtility
                                                .IsMatchingPattern(
                                                    codeValue.Value.Item1?.ToString() ?? "",
                                                    company)
                                        )
                                    )
                                )
                                {
                                    // The company value is stored as its string form, and a null
                                    // Item1 stays null.
                                    outputArray[companyIndex] = codeValue.Value.Item1?.ToString();

                                    // The description is cleaned before it is matched and stored,
                                    // so the pattern is tested against the cleaned text rather
                                    // than the raw value.
                                    var desc =
                                        notAllowed
                                            .Replace(
                                                codeValue.Value.Item2?.ToString() ?? "",
                                                "");

                                    // A missing "description" column means no row is yielded, even
                                    // when the company check passed.
                                    if (
                                        selectedFields.TryGetIndexByName($"description", out int descriptionIndex) &&
                                        (
                                            string.IsNullOrEmpty(nameAndDescription) ||
                                            WilcardUtility
                                                .IsMatchingPattern(
                                                    desc,
                                                    nameAndDescription)
                                        )
                                    )
                                    {
                                        outputArray[descriptionIndex] = desc;

                                        yield return outputArray;
                                    }
                                }
                            }
                        }
                        
                        // The iterator is passed unevaluated, together with the selected fields,
                        // to the ResultSet, with null as the last argument.
                        ResultSet result =
                            new ResultSet(
                                owner,
                                executionOptions,
                                Manager,
                                selectedFields,
                                yieldRecords(),
                                null
                                );
                        
                        // The count is read from result.Data, so it reflects the rows that passed
                        // the filters rather than the number of code values.
                        Int64 fetched =
                            result.Data.Count;

                        return
                            (ActionResultStatus.Ok,
                                result,
                                fetched);
                    }

                    throw new
                        DraritixLicenseException(
                            owner,
                            executionOptions,
                            "itgenoda774",
                            $"Can't query view '{fullQualifiedName}' since views are not allowed within this license.");
                }
                else
                {
                    // Other views follow the same partition rules as the OData branch, but they
                    // have no service URL check and no server-side filter translation before the
                    // rows are walked.
                    var maximumNumberPartitionWorkers =
                        GetMaximumNumberPartitionWorkers(
                            owner,
                            executionOptions);
                    
                    ResultSet result = new ResultSet(
                        owner,
                        executionOptions,
                        Manager);

                    // As in the OData branch, object use is validated before any partition is
                    // resolved.
                    ValidateObjectUse(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        dataContainer,
                        queryObject);

                    // Null rather than an empty array when nothing is selected, just as in the
                    // OData branch.
                    String[] columnsToReturn =
                        queryObject != null && queryObject.SelectFields != null &&
                        queryObject.SelectFields.Count != 0
                            ? queryObject.SelectFields.Select(column => column.Name).ToArray()
                            : null;

                    String[] expectedPartitions;

                    int partitionSetIndex;
                    
                    // The same priority order as the OData branch, numbered 1 to 5 for the
                    // diagnostics.
                    if((executionOptions?.Partitions?.Length??0)>0)
                    {
                        expectedPartitions =
                            executionOptions
                                .Partitions;

                        partitionSetIndex = 1;
                    }
                    else if(dataContainer.TableType=="tablefunction")
                    {
                        // Table-function views take their single partition from the parameters;
                        // none found gives origin 3.
                        String singlePartition = GetPartitionFromParameters(owner, executionOptions, dataContainer, parameters);
                        
                        if(!String.IsNullOrEmpty(singlePartition))
                        {
                            expectedPartitions =
                                new[] { singlePartition };
                            
                            partitionSetIndex = 2;
                        }
                        else
                        {
                            expectedPartitions =
                                null;

                            partitionSetIndex = 3;
                        }
                    }
                    else if(queryObject != null 
                            && queryObject.HasAnyFilter
                            && dataContainer.IsPartitionSpecific)
                    {
                        // Filter-derived partitions again require both a filter and a
                        // partition-specific object.
                        expectedPartitions =
                            GetPartitionsFromQueryObject(
                                owner,
                                executionOptions,
                                sqlExecutionStep,
                                dataContainer,
                                queryObject);

                        partitionSetIndex = 4;
                    }
                    else
                    {
                        expectedPartitions =
                            null;

                        partitionSetIndex = 5;
                    }

                    // Duplicates are removed so a repeated partition is neither reported twice nor
                    // walked twice.
                    if (expectedPartitions != null)
                    {
                        expectedPartitions =
                            expectedPartitions
                                .Distinct()
                                .ToArray();
                    }
                    
                    // Forced mode walks the expected partitions as given; otherwise the available
                    // list is used, with PartitionNone removed and null treated as empty.
                    String[] partitionEndpointsAvailable =
                        (executionOptions?.ForcePartitionsOutOfContext ?? false) && expectedPartitions!=null
                            ? expectedPartitions
                            : (GetPartitionsToQuery(
                                    owner,
                                    executionOptions,
                                    sqlExecutionStep,
                                    dataContainer)
                                ?? Array.Empty<String>())
                                .Where(p => p!=ObjectDefinition.PartitionNone)
                                .ToArray();

                    // The same expected-against-available comparison as the OData branch, ignoring
                    // PartitionNone.
                    if (expectedPartitions != null)
                    {
                        String[] missingPartitions =
                            expectedPartitions
                                .Except(partitionEndpointsAvailable)
                                .Where(p => p!=ObjectDefinition.PartitionNone)
                                .ToArray();

                        if (missingPartitions.Length > 0)
                        {
                            String missingPartitionsConcatenated =
                                StringifyFormat
                                    .JoinNull(
                                    ", ",
                                    missingPartitions);

                            if (!(executionOptions?.ForcePartitionsOutOfContext ?? false))
                            {
                                // This branch uses its own pair of message numbers, chosen by
                                // whether executionOptions was null, so view failures can be told
                                // apart from OData object failures.
                                ValidationException vex = new
                                    ValidationException(
                                        owner,
                                        executionOptions,
                                        executionOptions==null ? "itgenoda769" : "itgenoda771",
                                        StringifyFormat
                                            .FormatSafe(
                                                Helpers
                                                    .Translations
                                                    .GetTranslationOfKey(
                                                        owner,
                                                        executionOptions,
                                                        "fenladex_sql_division_missing_in_filter_par2"),
                                                dataContainer
                                                    .GetFullQualifiedName(
                                                        owner,
                                                        executionOptions,
                                                        sqlExecutionStep),
                                                missingPartitionsConcatenated),
                                        oDataQuery: missingPartitionsConcatenated);

                                // The diagnostics match the OData branch, but the name and
                                // partition-specific flag are read from dataContainer, since no
                                // ODataObjectDefinition is available here.
                                vex
                                    .Data
                                    .AddOrKeepUntyped(
                                        owner,
                                        executionOptions,
                                        "draritix-odata-fetch-partitions-to-query",
                                        StringifyFormat.JoinNull(", ", partitionEndpointsAvailable));
                                vex
                                    .Data
                                    .AddOrKeepUntyped(
                                        owner,
                                        executionOptions,
                                        "draritix-odata-fetch-partitions-selected",
                                        StringifyFormat.JoinNull(", ", expectedPartitions));
                                vex
                                    .Data
                                    .AddOrKeepUntyped(
                                        owner,
                                        executionOptions,
                                        "draritix-odata-fetch-object-name",
                                        dataContainer.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
                                vex
                                    .Data
                                    .AddOrKeepUntyped(
                                        owner,
                                        executionOptions,
                                        "draritix-odata-fetch-object-partition-specific",
                                        dataContainer.IsPartitionSpecific);
                                vex
                                    .Data
                                    .AddOrKeepUntyped(
                                        owner,
                                        executionOptions,
                                        "draritix-odata-fetch-partition-origin",
                                        partitionSetIndex);
                                
                                throw
                                    vex;
                            }
                            
                            DraritixTrace
                                .WriteLine(
                                    owner,
                                    executionOptions,
                                    $"Ignoring missing divisions in your filter since force partitions out of context mode is activated. Missing divisions: {missingPartitionsConcatenated}.",
                                    messageNumber: "itgenoda772");
                        }
                    }

                    HashSet<String> visibleFields =
                        queryObject is { SelectFields.Count: > 0 }
                            ? new HashSet<String>(
                                queryObject.SelectFields.Select(dc => dc.Name),
                                SqlUtility.ColumnNameComparer)
                            : null;

                    // The column definitions come by full name, as in the OData branch, and the
                    // result fields are picked from them by the selected names.
                    JsonDatabaseColumnDefinitionCollection allFields =
                        GetFieldsForObject(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            fullQualifiedName);

                    result.Fields =
                        allFields
                            .GetDatabaseColumnDefinitionByColumnNames(
                                owner,
                                executionOptions,
                                columnsToReturn,
                                false);

                    // Each available partition is walked in order and the flattened rows are
                    // materialized; the list's count becomes the records affected.
                    result.Data =
                        partitionEndpointsAvailable.SelectMany(ParameterPartition.WalkSingle)
                            .ToList();

                    Int64 fetched =
                        result.Data.Count;

                    return
                        (ActionResultStatus.Ok,
                            result,
                            fetched);
                }
            }

            // Definitions that are neither OData objects nor views go to the HttpBasedProvider
            // implementation with every argument unchanged.
            return
                base.FetchInternal(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    entityFields,
                    queryObject,
                    parameters,
                    fetchSingle,
                    fetchCountFirst,
                    pagingSteps,
                    fetchCount);
        }
        catch (Exception ex)
        {
            // Null-conditional access is needed because the first guard throws exactly when
            // entityFields is null, and parameters may also be null. The remaining entries record
            // the three fetch flags.
            ex
                .Data
                .AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-fetch-table-name",
                    entityFields?.FullQualifiedName);
            ex
                .Data
                .AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-fetch-parameters",
                    parameters?.ToString());
            ex
                .Data
                .AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-fetch-fetch-single",
                    fetchSingle);
            ex
                .Data
                .AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-fetch-fetch-count-first",
                    fetchCountFirst);
            ex
                .Data
                .AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odata-fetch-fetch-count",
                    fetchCount);

            // A bare throw rethrows the same exception object with its original stack trace, now
            // carrying the added Data entries.
            throw;
        }
    }

    /// <summary>
    /// Gets the information needed to walk the JSON for all selectable fields.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="allFields">Fields of the object.</param>
    /// <returns>Walk information per selectable field.</returns>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    public List<JsonWalkInfo> GetJsonWalkInfoList(
        GlobalState owner,
        ExecutionOptions executionOptions,
        JsonDatabaseColumnDefinitionCollection allFields)
    {
        // Capacity is set from all fields, but only fields marked UseSelect are added, so the list
        // may end up shorter than its capacity.
        List<JsonWalkInfo> result =
            new List<JsonWalkInfo>(allFields.Count);

        // Fields whose UseSelect is false are skipped, and the entries keep the order of
        // allFields.Fields.
        foreach (JsonDatabaseColumnDefinition jsonDatabaseColumnDefinition in allFields
                     .Fields
                     .Where(f => f.UseSelect))
        {
            // The field's checked .NET type name is resolved to a Type, which then feeds the
            // converter lookup and is stored in the walk entry.
            Type realTypeJson =
                TypeUtility
                    .GetType(
                        owner,
                        executionOptions,
                        jsonDatabaseColumnDefinition.DotnetDataTypeChecked,
                        true);

            // The converter is built from the column definition and the resolved type, with the
            // three remaining options passed as null.
            Func<Object, Object> converter =
                TypeUtility
                    .GetTypeConverter(
                        owner,
                        executionOptions,
                        jsonDatabaseColumnDefinition,
                        realTypeJson,
                        null,
                        null,
                        null);

            // Each entry bundles the column name, source path, type name, data format, resolved
            // type, nullability, converter and the definition itself.
            result
                .Add(
                    new JsonWalkInfo(
                        jsonDatabaseColumnDefinition.Name,
                        jsonDatabaseColumnDefinition.SourcePath,
                        jsonDatabaseColumnDefinition.DotnetDataTypeChecked,
                        jsonDatabaseColumnDefinition.DataFormat,
                        realTypeJson,
                        jsonDatabaseColumnDefinition.Nullable,
                        converter,
                        jsonDatabaseColumnDefinition));
        }

        // When no field is marked UseSelect, an empty list is returned rather than null.
        return
            result;
    }
}
