/*
 * Builds the rows of a dictionary result that describes table columns of the manager's active data
 * containers, one row per column. DataBetween filters the providers, drops those that
 * RestrictOsQueries rejects, then filters and sorts each provider's table metadata and reads each
 * table's columns from ObjectColumnsLookup. Each column becomes a 104-slot object buffer in a
 * fixed slot order: provider values, then column values, then table values and statistics, then a
 * few more column and discretion values. The buffer is wrapped by SparseArray.CreateWithPooling.
 * Rows are produced lazily through yield, so no work happens until the caller enumerates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using ExecutionOptions = Draritix.Basics.ExecutionOptions;

namespace Draritix.Data;

/// <summary>
/// Interface to the provider library.
/// </summary>
public partial class DataDictionaryProvider : GenericServiceDataProvider
{
  /// <summary>
  /// Provides an enumerator over the generic dictionary data.
  /// </summary>
  /// <returns>
  /// Enumerator that asynchronously generates arrays of sparse data.
  /// </returns>
  /// <param name="owner">
  /// The global state of the caller.
  /// </param>
  /// <param name="executionOptions">
  /// The execution options of the caller.
  /// </param>
  /// <param name="sqlExecutionStep">
  /// The current step in the query execution tree.
  /// </param>
  /// <param name="manager">
  /// Callback interface to manage the service.
  /// </param>
  /// <param name="queryObject">
  /// Describes the object to enumerate such as columns, rows and conditions.
  /// </param>
  /// <param name="objectDefinition">
  /// Definition of the relation.
  /// </param>
  /// <param name="sparseArrayPool">
  /// Pool of sparse data arrays to prevent memory allocation overhead.
  /// </param>
  public IEnumerable<ISparseArray> DataBetween(
      GlobalState owner
    , ExecutionOptions executionOptions
    , SqlExecutionStep sqlExecutionStep
    , IProviderManager manager
    , QueryObject queryObject
    , ObjectDefinition objectDefinition
    , SparseArrayPool sparseArrayPool
    )
  {
    // fields is null when objectDefinition is null; every later lookup uses ?. so a null column
    // definition is handed on to TryWhere and IsColumnRequested rather than failing here.
    var fields =
      objectDefinition
        ?.GetFields(owner, executionOptions, sqlExecutionStep);

    // Running row number shared across all providers and tables; it is stamped into slot 0 of each
    // row and advanced only after that row has been yielded, so the first row carries 0, the
    // second 1, and so on.
    var rowsOut   = 0;

    // The chain is deferred until the foreach below. Each TryWhere receives queryObject, the
    // result column definition looked up by name, and a selector that reads the matching property
    // of the provider info, pairing six provider columns with their source values before any table
    // metadata is fetched.
    var providers =
      manager
        .GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, sqlExecutionStep)
        .TryWhere(
           owner
         , executionOptions
         , queryObject
         , fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_NAME", true)
         , ar => ar.Value.Name)
        .TryWhere(
           owner
         , executionOptions
         , queryObject
         , fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DESCRIPTION", true)
         , ar => ar.Value.Description)
        .TryWhere(
           owner
         , executionOptions
         , queryObject
         , fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_SHORT_NAME", true)
         , ar => ar.Value.ShortName)
        .TryWhere(
           owner
         , executionOptions
         , queryObject
         , fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(
             owner
           , executionOptions
           , "PROVIDER_DATA_CONTAINER_ALIAS"
           , true)
         , ar => ar.Value.DataContainerAlias)
        .TryWhere(
           owner
         , executionOptions
         , queryObject
         , fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DATA_CONTAINER_ID", true)
         , ar => ar.Value.DataContainerId)
        .TryWhere(
           owner
         , executionOptions
         , queryObject
         , fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_INSTANCE_UID", true)
         , ar => ar.Value.ObjectId);

    // Computed once per call and passed to RestrictOsQueries for every provider.
    var   hasOsPropertyAccess = LicenseUtility.AllowAccessToOsProperties(owner, executionOptions);
    // Slot count of each row buffer. The writes below fill exactly 104 slots, indexes 0 through
    // 103, so adding a value without raising this constant throws IndexOutOfRangeException at the
    // last write; the same length is given to IsColumnRequested and CreateWithPooling.
    const int bufferLength = 104;

    // Computed once per call, these flags gate values that cost extra per-row work: a translation
    // lookup, composed labels, padding text and discretion lookups; when a flag is false its slot
    // is written as null.
    var addLabelSingularTranslation            = IsColumnRequested(owner, executionOptions, sparseArrayPool, fields, "LABEL_SINGULAR_I18N", bufferLength);
    var addLabelPluralComposed                 = IsColumnRequested(owner, executionOptions, sparseArrayPool, fields, "LABEL_PLURAL_COMPOSED", bufferLength);
    var addLabelSingularComposed               = IsColumnRequested(owner, executionOptions, sparseArrayPool, fields, "LABEL_SINGULAR_COMPOSED", bufferLength);
    var addMinimumLengthPadding                = IsColumnRequested(owner, executionOptions, sparseArrayPool, fields, "MINIMUM_LENGTH_PADDING", bufferLength);
    // One flag covers three columns because the display control, discretion type and discretion
    // level slots are all derived from the same projected discretion type.
    var addDiscretionInformation =
      IsColumnRequested(owner, executionOptions, sparseArrayPool, fields, "DISCRETION_TYPE", bufferLength)
      || IsColumnRequested(owner, executionOptions, sparseArrayPool, fields, "DISCRETION_LEVEL", bufferLength)
      || IsColumnRequested(owner, executionOptions, sparseArrayPool, fields, "DISPLAY_CONTROL", bufferLength);

    // Enumerating here runs the deferred provider filter chain.
    foreach (var provider in providers)
    {
      var providerInfo = provider.Value;

      // A provider for which RestrictOsQueries returns false contributes no rows and does not
      // advance rowsOut.
      if (!RestrictOsQueries(owner, executionOptions, hasOsPropertyAccess, providerInfo.Name))
      {
        continue;
      }

      // Provider-level values are read once here and repeated in every column row of every table
      // of this provider.
      var providerName     = providerInfo.Name;
      var providerId       = providerInfo.ObjectId;
      var dataContainer    = providerInfo.DataContainerAlias;
      var dataContainerId  = providerInfo.DataContainerId;
      var providerShortName = providerInfo.ShortName;
      var providerDescription  = providerInfo.Description;

      // Null metadata yields no tables for this provider. Tables then go through the same TryWhere
      // pattern on seven table columns and are ordered by catalog, schema and table name, so a
      // provider's rows come grouped per table in that order; the full qualified name selector
      // calls GetFullQualifiedName for each table during this step.
      foreach (var dataSetInfo
               in (TryGetDataContainerMetadata(owner, executionOptions,
                       sqlExecutionStep, provider.Value)?.Values ?? Enumerable.Empty<ObjectDefinition>())
               .TryWhere(
                  owner
                , executionOptions
                , queryObject
                , fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "TABLE_NAME", true)
                , ar => ar.TableName)
               .TryWhere(
                  owner
                , executionOptions
                , queryObject
                , fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "TABLE_TYPE", true)
                , ar => ar.TableType)
               .TryWhere(
                  owner
                , executionOptions
                , queryObject
                , fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "TABLE_DESCRIPTION", true)
                , ar => ar.Description)
               .TryWhere(
                  owner
                , executionOptions
                , queryObject
                , fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                    owner
                  , executionOptions
                  , "TABLE_FULL_QUALIFIED_NAME"
                  , true)
                , ar => ar.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep))
               .TryWhere(
                  owner
                , executionOptions
                , queryObject
                , fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                    owner
                  , executionOptions
                  , "TABLE_CALL_SAFE_NAME"
                  , true)
                , ar => ar.CallSafeName)
               .TryWhere(
                  owner
                , executionOptions
                , queryObject
                , fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "TABLE_CATALOG_NAME", true)
                , ar => ar.CatalogName)
               .TryWhere(
                  owner
                , executionOptions
                , queryObject
                , fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "TABLE_SCHEMA_NAME", true)
                , ar => ar.SchemaName)
               .OrderBy(
                  ar => ar.CatalogName)
               .ThenBy(
                  ar => ar.SchemaName)
               .ThenBy(
                  ar => ar.TableName))
      {
        var functions =
          ObjectColumnsLookup.GetColumns(owner, executionOptions, sqlExecutionStep, provider.Value, dataSetInfo);

        // A table whose column lookup returns null or an empty collection produces no row at all.
        if (functions is not { Count: > 0 })
        {
          continue;
        }

        // ToList makes a new list, so sorting it leaves the order of the collection returned by
        // the lookup untouched.
        var localFunctions = functions.ToList();

        // Comparer<string>.Default compares culture-sensitively and orders a null name before any
        // non-null one, so column rows within a table follow that name order.
        localFunctions.Sort((f1, f2) => Comparer<string>.Default.Compare(f1.Name, f2.Name));

        // Table-level values are read once per table and repeated in each of its column rows; the
        // full qualified name is computed again here, apart from the call made while filtering.
        var dbcs                           = dataSetInfo.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);
        var numberOfRows              = dataSetInfo.EstimatedNumberOfRows;
        var sizeBytes                 = dataSetInfo.EstimatedSizeBytes;
        var creationUtc               = dataSetInfo.CreationDateUtc;
        var lastUpdateUtc             = dataSetInfo.LastUpdateDateUtc;
        var fullTableScanRowRetrievalTotalClockTimeMs = dataSetInfo.FullTableScanRowRetrievalTotalClockTimeMs;
        var fullTableScanRowsRetrieved = dataSetInfo.FullTableScanRowsRetrieved;
        var fullTableScansExecuted    = dataSetInfo.FullTableScansExecuted;
        var averageLatencyMs          = dataSetInfo.MeasuredAverageAccessLatencyMs;
        // The slot is null when TableFunctionParameters is null; otherwise it holds what
        // StringifyFormat.JoinNull builds from the parameter names with a comma separator.
        var tableFunctionParameters =
          dataSetInfo.TableFunctionParameters != null
            ? StringifyFormat.JoinNull(",", dataSetInfo.TableFunctionParameters.Select(ar => ar.Name))
            : null;
        var pointQueriesExecuted    = dataSetInfo.PointQueriesExecuted;
        var pointQueriesExecutionTotalClockTimeMs    = dataSetInfo.PointQueriesExecutionTotalClockTimeMs;
        var rowWriteTotalClockTimeMs    = dataSetInfo.RowsWriteTotalClockTimeMs;
        var rowsWritten    = dataSetInfo.RowsWritten;
        var staticAverageAccessLatencyMs    = dataSetInfo.StaticAverageAccessLatencyMs;
        var staticAverageFullScanRowsPerMinute    = dataSetInfo.StaticAverageFullScanRowsPerMinute;
        var staticAveragePointQueryRowsPerMinute    = dataSetInfo.StaticAveragePointQueryRowsPerMinute;
        var staticAverageWriteRowsPerMinute    = dataSetInfo.StaticAverageWriteRowsPerMinute;
        var writesExecuted = dataSetInfo.WritesExecuted;
        // This defaulted value goes to slot 90, while the raw ClientSideCacheable flag is written
        // separately to slot 98, so both appear in each row.
        var consideredClientCacheable = GetClientSideCacheableDefaulted(dataSetInfo);

        foreach (var columnInfo in localFunctions)
        {
          // Starts at -1 because every write pre-increments, putting the first value in slot 0.
          var bufferIndex = -1;

          // Null when no discretion column is requested, which also makes the display control,
          // discretion type and level slots null without further DiscretionUtility calls.
          var projectedDiscretionType =
            !addDiscretionInformation
              ? (DiscretionType?)null
              : DiscretionUtility.GetType(owner, executionOptions, provider.Value, dataSetInfo.TableName, columnInfo);

          // A new array is allocated for each column row.
          var buffer = new object[bufferLength];

          // Slot 0 holds the running row number, which follows the provider, table and column
          // ordering set above.
          buffer[++bufferIndex] = rowsOut; // Ensure output order.
          buffer[++bufferIndex] = providerName;
          buffer[++bufferIndex] = providerDescription;
          buffer[++bufferIndex] = providerShortName;
          buffer[++bufferIndex] = dataContainer;
          buffer[++bufferIndex] = dataContainerId;
          buffer[++bufferIndex] = providerId;

          // Column-level values start at slot 7, after the seven provider slots 0 through 6.
          buffer[++bufferIndex] = columnInfo.Name;
          buffer[++bufferIndex] = BoxedValues.Of(columnInfo.Nullable);
          buffer[++bufferIndex] = columnInfo.DatabaseDataType;
          buffer[++bufferIndex] = columnInfo.LabelSingular;
          // Looked up only when the translation column is requested and the singular label is
          // non-empty; a null translation stays null, any other result is trimmed.
          buffer[++bufferIndex] =
            addLabelSingularTranslation && !string.IsNullOrEmpty(columnInfo.LabelSingular)
              ? Helpers.Translations.GetTranslation(owner, executionOptions, columnInfo.LabelSingular)?.Trim()
              : null;

          buffer[++bufferIndex] = columnInfo.Documentation;
          buffer[++bufferIndex] = BoxedValues.Of(columnInfo.Precision);
          buffer[++bufferIndex] = BoxedValues.Of(columnInfo.Scale);
          buffer[++bufferIndex] = BoxedValues.Of(columnInfo.MaximumLengthCharacters);
          buffer[++bufferIndex] = columnInfo.DotnetDataType;

          buffer[++bufferIndex] = columnInfo.SourcePath;
          buffer[++bufferIndex] = columnInfo.SourceAdditionalInfo1;
          buffer[++bufferIndex] = columnInfo.SourceAdditionalInfo2;
          buffer[++bufferIndex] = columnInfo.SourceAdditionalInfo3;
          buffer[++bufferIndex] = BoxedValues.Of(columnInfo.CanFilterServerSide);
          buffer[++bufferIndex] = BoxedValues.Of(columnInfo.CheckSpelling);
          buffer[++bufferIndex] = BoxedValues.Of(columnInfo.DerivedValue);
          // Slot 24; display control is only computed when a projected discretion type exists.
          buffer[++bufferIndex] =
            projectedDiscretionType == null
              ? null
              : DiscretionUtility.GetDisplayControl(owner, executionOptions, columnInfo, projectedDiscretionType.Value);
          buffer[++bufferIndex] = BoxedValues.Of(columnInfo.DisplayInFilter);
          buffer[++bufferIndex] = BoxedValues.Of(columnInfo.DisplayInLOV);
          buffer[++bufferIndex] = BoxedValues.Of(columnInfo.DisplayInRecord);
          buffer[++bufferIndex] = BoxedValues.Of(columnInfo.DisplayInResults);
          buffer[++bufferIndex] = BoxedValues.Of(columnInfo.DisplayLengthAverage);
          buffer[++bufferIndex] = BoxedValues.Of(columnInfo.DisplayLengthSD);
          buffer[++bufferIndex] = BoxedValues.Of(columnInfo.DisplayOrder);
          buffer[++bufferIndex] = columnInfo.Example;
          buffer[++bufferIndex] = BoxedValues.Of(columnInfo.FetchByDefault);
          buffer[++bufferIndex] = BoxedValues.Of(columnInfo.InfluencesInsert);
          buffer[++bufferIndex] = columnInfo.LabelHeading;
          buffer[++bufferIndex] = columnInfo.LabelPlural;
          // Composed labels are only read when their own columns are requested; otherwise these
          // slots are null.
          buffer[++bufferIndex] = addLabelPluralComposed ? columnInfo.LabelPluralComposed : null;
          buffer[++bufferIndex] = columnInfo.LabelPluralPostfix;
          buffer[++bufferIndex] = columnInfo.LabelPluralPrefix;
          buffer[++bufferIndex] = addLabelSingularComposed ? columnInfo.LabelSingularComposed : null;
          buffer[++bufferIndex] = columnInfo.LabelSingularPostfix;
          buffer[++bufferIndex] = columnInfo.LabelSingularPrefix;
          buffer[++bufferIndex] = BoxedValues.Of(columnInfo.MinimumLengthCharacters);
          // The padding value is written as text through ToString rather than boxed like its
          // neighbours, and only when its column is requested.
          buffer[++bufferIndex] = addMinimumLengthPadding ? columnInfo.MinimumLengthPadding.ToString() : null;
          buffer[++bufferIndex] = columnInfo.MostUnqualifiedName;
          buffer[++bufferIndex] = BoxedValues.Of(columnInfo.Position);
          buffer[++bufferIndex] = BoxedValues.Of(columnInfo.UserChangeable);
          buffer[++bufferIndex] = BoxedValues.Of(columnInfo.CanFilterServerSideLessThan);
          buffer[++bufferIndex] = BoxedValues.Of(columnInfo.CanFilterServerSideLessThanOrEqual);
          buffer[++bufferIndex] = BoxedValues.Of(columnInfo.CanFilterServerSideEquals);
          buffer[++bufferIndex] = BoxedValues.Of(columnInfo.CanFilterServerSideNotEquals);
          buffer[++bufferIndex] = BoxedValues.Of(columnInfo.CanFilterServerSideGreaterThan);
          buffer[++bufferIndex] = BoxedValues.Of(columnInfo.CanFilterServerSideGreaterThanOrEqual);
          buffer[++bufferIndex] = BoxedValues.Of(columnInfo.CanFilterServerSideContains);
          buffer[++bufferIndex] = BoxedValues.Of(columnInfo.CanFilterServerSideAdjacentTerms);
          buffer[++bufferIndex] = BoxedValues.Of(columnInfo.CanFilterServerSideAllTerms);
          buffer[++bufferIndex] = BoxedValues.Of(columnInfo.CanFilterServerSideAnyTerm);

          // Slots 58 and 59 close the server-side capability flags of the column.
          buffer[++bufferIndex] = BoxedValues.Of(columnInfo.CanScanServerSide);
          buffer[++bufferIndex] = BoxedValues.Of(columnInfo.CanSortServerSide);
          // Table-level values start at slot 60 and run through the statistics and cache flags up
          // to slot 98.
          buffer[++bufferIndex] = dataSetInfo.TableName;
          buffer[++bufferIndex] = dataSetInfo.TableType;
          buffer[++bufferIndex] = dataSetInfo.Description;
          buffer[++bufferIndex] = dataSetInfo.Documentation;
          buffer[++bufferIndex] = dataSetInfo.Example;
          buffer[++bufferIndex] = numberOfRows;
          buffer[++bufferIndex] = sizeBytes;
          buffer[++bufferIndex] = dataSetInfo.CallSafeName;
          buffer[++bufferIndex] = dbcs;
          buffer[++bufferIndex] = BoxedValues.Of(dataSetInfo.CanSelect);
          buffer[++bufferIndex] = BoxedValues.Of(dataSetInfo.CanInsert);
          buffer[++bufferIndex] = BoxedValues.Of(dataSetInfo.CanUpdate);
          buffer[++bufferIndex] = BoxedValues.Of(dataSetInfo.CanDelete);
          buffer[++bufferIndex] = dataSetInfo.CatalogName;
          // Creation and last-update times come from the per-table locals, so every column row of
          // a table shares the same values.
          buffer[++bufferIndex] = creationUtc;
          buffer[++bufferIndex] = BoxedValues.Of(dataSetInfo.IsPartitionSpecific);
          buffer[++bufferIndex] = dataSetInfo.LabelList;
          buffer[++bufferIndex] = dataSetInfo.LabelPlural;
          buffer[++bufferIndex] = dataSetInfo.LabelSingular;
          buffer[++bufferIndex] = lastUpdateUtc;
          buffer[++bufferIndex] = dataSetInfo.SchemaName;
          buffer[++bufferIndex] = dataSetInfo.ShortName;
          buffer[++bufferIndex] = BoxedValues.Of(dataSetInfo.Valid);
          buffer[++bufferIndex] = fullTableScanRowRetrievalTotalClockTimeMs;
          buffer[++bufferIndex] = fullTableScanRowsRetrieved;
          buffer[++bufferIndex] = fullTableScansExecuted;
          buffer[++bufferIndex] = averageLatencyMs;
          buffer[++bufferIndex] = tableFunctionParameters;
          buffer[++bufferIndex] = pointQueriesExecuted;
          buffer[++bufferIndex] = pointQueriesExecutionTotalClockTimeMs;
          buffer[++bufferIndex] = consideredClientCacheable;
          buffer[++bufferIndex] = rowWriteTotalClockTimeMs;
          buffer[++bufferIndex] = rowsWritten;
          buffer[++bufferIndex] = staticAverageAccessLatencyMs;
          buffer[++bufferIndex] = staticAverageFullScanRowsPerMinute;
          buffer[++bufferIndex] = staticAveragePointQueryRowsPerMinute;
          buffer[++bufferIndex] = staticAverageWriteRowsPerMinute;
          buffer[++bufferIndex] = writesExecuted;
          buffer[++bufferIndex] = BoxedValues.Of(dataSetInfo.ClientSideCacheable);
          // Column-level values resume at slot 99 after the table values.
          buffer[++bufferIndex] = columnInfo.OriginalDatabaseDataType;
          buffer[++bufferIndex] = BoxedValues.Of(columnInfo.IsPseudoColumn);
          buffer[++bufferIndex] = BoxedValues.Of(columnInfo.PresenceRequiredOnUpdate);
          // The discretion type as its enum name, or null when none was projected.
          buffer[++bufferIndex] = projectedDiscretionType?.ToString();
          // The last slot, index 103, which fills the buffer exactly: the level for this provider
          // and projected type is turned into its code, or null without a projected type.
          buffer[++bufferIndex] = projectedDiscretionType == null
            ? null
            : DiscretionUtility.GetLevelCode(
                DiscretionUtility.GetLevel(owner, executionOptions, provider.Value, projectedDiscretionType.Value));
          
          // Each row is yielded as soon as it is built, so callers can stop early; bufferLength
          // tells the sparse array how many slots the buffer holds, and sparseArrayPool is passed
          // along for its pooling.
          yield return SparseArray.CreateWithPooling(owner, executionOptions, bufferLength, sparseArrayPool
            , buffer
          );

          // Runs only when the consumer asks for the next row, so the counter reflects rows
          // actually handed out.
          rowsOut++;
        }
      }
    }
  }
}
