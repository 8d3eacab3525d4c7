using Draritix.Basics;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Draritix.Data;

/// <summary>
/// Service to make mapping easy and support various mapping scenario's.
/// </summary>
public static class MappingUtility
{
  /// <summary>
  /// Returns an empty results set.
  /// </summary>
  /// <param name="owner">Owner of the action.</param>
  /// <param name="executionOptions">Specific options for this execution.</param>
  /// <param name="sqlExecutionStep">Execution step descriptor.</param>
  /// <param name="provider">Data provider on which to execute the mapping.</param>
  /// <param name="entityFields">Target fields.</param>
  /// <returns>Resulting yielded rows and columns.</returns>
  public static YieldedResultSet EmptyResult(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,IDataProvider provider, EntityFieldCollection entityFields)
  {
    // Only the partition selection is used here; a null selection yields a result set without
    // partitions rather than failing.
    var selectedPartitions = provider.GetPartitionsCached(owner, executionOptions, sqlExecutionStep, true, true).Item2;

    // Each selected partition gets an empty row stream, so consumers still see the partition
    // layout, only without rows. Example: three selected partitions give three PartitionData
    // entries with zero rows each.
    var partitions =
      (selectedPartitions?.SelectedPartitions?.Select(a => a.Code) ?? Array.Empty<string>())
      .Select(a =>
        new PartitionData
          (
           owner, executionOptions
         , provider.DataContainerId, provider.Abbreviation, a
         , provider
         , AsyncEnumerable.Empty<ISparseArray>())
      ).ToArray();

    return new YieldedResultSet
             (
              owner, executionOptions
            , provider
            , new DatabaseColumnDefinitionCollection
                (
                 owner, executionOptions
               , entityFields.GetDatabaseColumnList()
                ), partitions
             );
  }

  /// <summary>
  /// Fetch rows from a source table and map it into a target size.
  /// </summary>
  /// <param name="owner">Owner of the action.</param>
  /// <param name="executionOptions">Specific options for this execution.</param>
  /// <param name="provider">Data provider for retrieval and transformation.</param>
  /// <param name="mapping">Mapping information for a table.</param>
  /// <param name="targetQueryObject">Query to possibly filter and sort results by.</param>
  /// <param name="sqlExecutionStep">Current execution step.</param>
  /// <returns>Enumerable with mapped sparse arrays.</returns>
  /// <exception cref="DraritixSystemException">In case the processing failed due to a interal reason.</exception>
  /// <exception cref="ApplicationException">If no rule for the target table is present in this mapping.</exception>
  public static YieldedResultSet FetchAndMapYield
    (
      GlobalState owner
    , ExecutionOptions executionOptions
    , IDataProvider provider
    , Mapping mapping
    , QueryObject targetQueryObject
    , SqlExecutionStep sqlExecutionStep
    , string originCode = null
    )
  {
    try
    {
      if (provider == null)
      {
        throw
          new DraritixSystemException(owner, executionOptions, "itgenmuy002",
            "The provider is not initialized.");
      }

      var metadata =
        provider.GetObjectMetadata(owner, executionOptions, sqlExecutionStep, mapping.SourceTableName, true).Item2;

      if (metadata == null)
      {
        throw
          new DraritixSystemException(owner, executionOptions, "itgenmuy003",
            $"Can't retrieve metadata for table '{mapping.SourceTableName}'.");
      }

      // Only the first metadata entry is used; the source table is expected to resolve to a single
      // object definition.
      var objectDefinition = metadata.FirstOrDefault().Value;
      if (objectDefinition == null)
      {
        throw
          new DraritixSystemException(owner, executionOptions, "itgenmuy008",
            $"Can't retrieve metadata for table '{mapping.SourceTableName}'.");
      }

      var primaryKeyFieldMapped = objectDefinition.PrimaryKeyField;

      // When a mapping rule targets a column with the same name as the metadata primary key, that
      // rule's source column name is used as the key instead. Without such a rule the key name
      // from the metadata is kept.
      primaryKeyFieldMapped =
        mapping.Rules.FirstOrDefault(a => a.ToColumn.Name == primaryKeyFieldMapped)?.FromColumnName ??
        primaryKeyFieldMapped;

      var dynamicEntityFieldCollection
        = new DynamicEntityFieldCollection
            (
              owner
            , executionOptions
            , mapping.SourceTableName
            , objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep)
            , primaryKeyFieldMapped
            );

      // Filters arrive in target column names and have to be rewritten to source columns before
      // the provider can apply them. A null query object stays null and fetches unfiltered.
      var queryObject =
        ConvertQueryObject
          (
           owner
         , executionOptions
         , mapping
         , dynamicEntityFieldCollection
         , targetQueryObject
          );

      var resultSetTemp =
        provider.FetchYieldUnfiltered
          (
            owner, executionOptions, sqlExecutionStep
          , dynamicEntityFieldCollection
          , queryObject
          , null
          , false
          , false
          , 0
          , false
          ).Item2;

      if
      (
           resultSetTemp != null
        && resultSetTemp.Data     != null
        && resultSetTemp.Fields   != null
        && resultSetTemp.Fields.Count > 0
      )
      {
        #region Construct dictionary with source column name to index

        // Source column names are matched with the same comparer used for SQL column names, so
        // rules find their column regardless of that comparer's case rules.
        var sourceColumnToIndex =
          new Dictionary<string, int>(resultSetTemp.Fields.Count, SqlUtility.ColumnNameComparer);

        {
          var i = 0;

          foreach(var sourceColumn in resultSetTemp.Fields)
          {
            sourceColumnToIndex
              .AddSafe(
                owner
              , executionOptions
              , sourceColumn.Name
              , i++
                      );
          }
        }

        #endregion Construct dictionary of source column name to index

        #region Declare output

        var targetFields         = new DatabaseColumnDefinitionCollection();

        #endregion Declare output

        #region Construct dictionaries for type and optimization

        var targetDataTypes = new Dictionary<int, Type>(mapping.Rules.Count);

        // Optimization for single find per column.
        var ruleIndexToTargetType = new Dictionary<int, int>(mapping.Rules.Count);
        var targetType            = 0;

        var mappingRulesList =
          new List<MappingRule>(mapping.Rules);

        // Order by target field position to ensure correct header and data in every situation
        mappingRulesList
          .Sort
            (
             (a, b) => Comparer<int>.Default.Compare
                         (a.ToColumn.Position, b.ToColumn.Position)
            );

        foreach (var mappingRule in mappingRulesList)
        {
          var newDatabaseColumn =
            mappingRule.ToColumn.Clone(owner, executionOptions, targetType);

          // The lookup goes from the target column position to the sequential target index. The
          // per-row loop walks the rules unsorted, so this lookup keeps every value in the column
          // that matches the header.
          ruleIndexToTargetType[mappingRule.ToColumn.Position] =
            targetType;

          targetFields.Add
            (
              owner, executionOptions
            , newDatabaseColumn
            );

          // The target .NET type is resolved once per column here instead of once per row and
          // rule.
          var type                     =
            DotnetDataType.GetType
              (
                owner, executionOptions
              , mappingRule.ToColumn.DotnetDataType, true
              );

          targetDataTypes[targetType] =
            type;

          targetType++;
        }

        #endregion Construct dictionary with target data types

        #region Convert raw data to SparseArray

        var sparseArrayPool = executionOptions.GetSparseArrayObjectPool();

        // The source partitions map one to one onto result partitions. The row streams are lazy:
        // no row is read, checked or converted until a consumer enumerates a partition.
        var resultingData   =
          resultSetTemp.Data
            .Select
              (partitionData =>
                {
                  // Each partition gets its own cloned execution options, so partitions enumerated
                  // concurrently don't share one options instance.
                  var executionOptionsNew = executionOptions.Clone(owner, executionOptions, "FetchAndMapYield");

                  return
                    new PartitionData
                      (
                        owner, executionOptionsNew
                      , partitionData.DataContainerId
                      , partitionData.ProviderAbbreviation
                      , partitionData.PartitionCode
                      , partitionData.OriginatingProvider
                      , FetchAndMapYield
                          (
                           owner
                         , executionOptionsNew
                         , sqlExecutionStep
                         , provider
                         , sparseArrayPool
                         , objectDefinition
                         , mapping.SourceTableName
                         , partitionData.Data
                         , targetFields.Count
                         , mapping
                         , ruleIndexToTargetType
                         , targetDataTypes
                         , sourceColumnToIndex
                          )
                      );
                }
              ).ToArray();

        #endregion Convert raw data to SparseArray

        return new YieldedResultSet(owner, executionOptions, provider, targetFields, resultingData);
      }
      else
      {
        // An empty or missing field list is treated as an error, not as an empty result.
        throw
          new DraritixSystemException(owner, executionOptions, "itgenmuy001",
            "Retrieval didn't yield any fields and rows.");
      }
    }

    // In case of any error, translate names to mapped.
    catch (Exception e)
    {
      // The context is added to the original exception, which is rethrown with its own stack trace
      // intact.
      e.Data.AddOrKeepUntyped(owner, executionOptions
        , "draritix-mapping-fetch-mapping-source", mapping?.SourceTableName
        , false);
      e.Data.AddOrKeepUntyped(owner, executionOptions
        , "draritix-mapping-fetch-query-object", targetQueryObject?.ToString()
        , false);
      throw;
    }
  }

  /// <summary>
  /// Fetch rows from a source table and map it into a target size.
  /// </summary>
  /// <param name="owner">Owner of the action.</param>
  /// <param name="executionOptions">Specific options for this execution.</param>
  /// <param name="provider">Data provider for retrieval and transformation.</param>
  ///  <param name="sqlExecutionStep">Execution step information.</param>
  /// <param name="sparseArrayPool">Pool ob preallocated objects for resulting sparse arrays.</param>
  /// <param name="objectDefinition">Query object whose field are included in the resulting rows.</param>
  /// <param name="tableNameOverrule">Name of the underlying object to overrule the object definition name with.</param>
  /// <param name="data">Data to map.</param>
  /// <param name="targetFieldCount">Number of fields in the target.</param>
  /// <param name="mapping">Mapping information for a table.</param>
  /// <param name="ruleIndexToTargetType">Index lookup.</param>
  /// <param name="sourceColumnToIndex">Index lookup.</param>
  /// <param name="targetDataTypes">Index lookup.</param>
  /// <param name="cancellationToken">Token to cancel the enumeration.</param>
  /// <returns>Enumerable with mapped sparse arrays.</returns>
  /// <exception cref="DraritixSystemException">In case the processing failed due to a interal reason.</exception>
  /// <exception cref="ApplicationException">If no rule for the target table is present in this mapping.</exception>
  private static async IAsyncEnumerable<ISparseArray> FetchAndMapYield
    (
      GlobalState                           owner
    , ExecutionOptions                      executionOptions
    , SqlExecutionStep sqlExecutionStep
    , IDataProvider                         provider
    , SparseArrayPool                       sparseArrayPool
    , ObjectDefinition    objectDefinition
    , string                                tableNameOverrule
    , IAsyncEnumerable<ISparseArray>        data
    , int                                   targetFieldCount
    , Mapping                               mapping
      // optimize
    , Dictionary<int, int>    ruleIndexToTargetType
    , Dictionary<int, Type>   targetDataTypes
    , Dictionary<string, int> sourceColumnToIndex
    , [EnumeratorCancellation]CancellationToken cancellationToken = default
    )
  {
    // Row numbers start at 0 and count only rows handed to the consumer.
    long targetRowNumber = 0;
    string originCode = null;

    await
      foreach(var dataRow in data.WithCancellation(cancellationToken).ConfigureAwait(false))
      {
        // Keep this as the synchronous versions, since it only check, nothing is returned.
        SqlUtility.CheckRow
          (
            owner, executionOptions, sqlExecutionStep
          , provider.Manager
          , dataRow
          , objectDefinition.GetFields
            (owner, executionOptions, sqlExecutionStep)
          , targetRowNumber, objectDefinition, originCode, false
          , "select", tableNameOverrule, "itgenmuy009"
          , SqlUtility.Rst004Mode.Strict, false, false, false, false
          , false, false
          );

        // The initial capacity is capped at the number of target fields. Example: 5 target fields
        // and a row with 3 used indexes give a capacity of 3 and a length of 5.
        var result =
          SparseArray
            .CreateWithPooling
            (
              owner, executionOptions
            , Math.Min(targetFieldCount, dataRow.UsedIndexesCount)
            , targetFieldCount
            , sparseArrayPool
            );

        // Rules are walked in their stored order. The target slot comes from the position lookup,
        // so this order doesn't affect where a value lands.
        foreach (var mappingRule in mapping.Rules)
        {
          int targetType;
          object value;

          try
          {
            targetType = ruleIndexToTargetType[mappingRule.ToColumn.Position];

            value =
              mappingRule.Evaluate(owner, executionOptions, dataRow, sourceColumnToIndex);

            // A value for a target index without a registered type is stored as the rule returned
            // it, unconverted.
            if (targetDataTypes.TryGetValue(targetType, out var targetTypeType))
            {
              try
              {
                value =
                  DataUtility.ConvertTo(owner, executionOptions, targetTypeType, value);
              }
              catch (Exception e)
              {
                e.Data.AddOrKeepUntyped(owner, executionOptions
                  , "draritix-mapping-transform-target-type", targetTypeType.GetReadableName()
                  , false);
                // A conversion failure becomes a ValidationException carrying the column, its
                // declared type, the offending value and the cause. The outer catch then adds the
                // rule and row context to that new exception.
                throw
                  new ValidationException(
                                          owner
                                        , executionOptions
                                        , "itgenmuy004"
                                        , StringifyFormat.FormatSafe(
                                                           ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_muy004_user_message_par4")
                                                         , new object[]
                                                           {
                                                             mappingRule.ToColumn.Name
                                                           , mappingRule.ToColumn.DotnetDataType
                                                           , value
                                                           , e
                                                           }
                                                          )
                                         );
              }
            }
          }
          catch (Exception e)
          {
            // Every failure while evaluating or converting a rule is tagged with the source
            // column, the target column and position, and the zero-based row number before it is
            // rethrown.
            e.Data.AddOrKeepUntyped(owner, executionOptions
              , "draritix-mapping-transform-rule-from", mappingRule.FromColumnName
              , false);
            e.Data.AddOrKeepUntyped(owner, executionOptions
              , "draritix-mapping-transform-rule-to-name", mappingRule.ToColumn.NameWithOrigin
              , false);
            e.Data.AddOrKeepUntyped(owner, executionOptions
              , "draritix-mapping-transform-rule-to-position", mappingRule.ToColumn.Position
              , false);
            e.Data.AddOrKeepUntyped(owner, executionOptions
              , "draritix-mapping-transform-row-number", targetRowNumber
              , false);
            throw;
          }

          result[targetType] = value;
        }

        // The row is yielded before the counter increments, so the number reported on an error is
        // that of the row being mapped.
        yield
          return result;

        targetRowNumber++;
      }
  }

  /// <summary>
  /// Convert query object for destination to query object for source with the mapping as a conversion scheme..
  /// </summary>
  /// <param name="owner">Owner of the action.</param>
  /// <param name="executionOptions">Specific options for this execution.</param>
  /// <param name="mapping">Mapping information for a table.</param>
  /// <param name="fieldCollection">Current field collection.</param>
  /// <param name="targetQueryObject">Query object with field from the destination.</param>
  /// <returns>Query object with fields from the source.</returns>
  /// <exception cref="DraritixSystemException">In case the processing failed due to a interal reason.</exception>
  private static QueryObject ConvertQueryObject
    (
      GlobalState owner
    , ExecutionOptions executionOptions
    , Mapping mapping
    , EntityFieldCollection fieldCollection, QueryObject targetQueryObject
    )
  {
    try
    {
      if (targetQueryObject != null)
      {
        var fieldNames =
          new Dictionary<string, string>(mapping.Rules.Count, SqlUtility.ColumnNameComparer);

        foreach (var rule in mapping.Rules)
        {
          // Rules with no source column produce a constant. They can't be translated into a source
          // filter, so they are left out of the name lookup.
          if (string.IsNullOrEmpty(rule.FromColumnName))
          {
            // Constant.
          }
          else
          {
            fieldNames.
              AddSafe
                (
                 owner
               , executionOptions
               , rule.ToColumn.Name
               , rule.FromColumnName
                );
          }
        }

        // Only the filter groups are carried over to the source query.
        var result =
          new QueryObject();

        if (targetQueryObject.FilterGroups != null)
        {
          result.FilterGroups = new FilterGroups();

          foreach (var filterGroup in targetQueryObject.FilterGroups)
          {
            result.FilterGroups.Add
              (ConvertFilterGroup(owner, executionOptions, filterGroup, fieldNames, fieldCollection));
          }
        }

        return result;
      }
      else
      {
        return null;
      }
    }
    // In case of any error, translate names to mapped.
    catch (Exception e)
    {
      // The target query is attached as text, so the exception shows which filter failed to
      // convert.
      e.Data.AddOrKeepUntyped
      (
        owner
      , executionOptions
      , "draritix-mapping-convert-query-object"
      , targetQueryObject?.ToString()
      , false
      );
      throw;
    }
  }

  /// <summary>
  /// Convert destination filter group to source filter group using the given mapping.
  /// </summary>
  /// <param name="owner">Owner of the action.</param>
  /// <param name="executionOptions">Specific options for this execution.</param>
  /// <param name="targetFilterGroup">Filter group to use for destination.</param>
  /// <param name="mapping">Mapping information for a table.</param>
  /// <param name="fieldCollection">Field collection for columns.</param>
  /// <returns>Filter group to use for source.</returns>
  [return: NotNullIfNotNull("targetFilterGroup")]
  private static FilterGroup ConvertFilterGroup
    (
      GlobalState owner
    , ExecutionOptions executionOptions
    , FilterGroup targetFilterGroup
    , Dictionary<string, string> mapping
    , EntityFieldCollection fieldCollection
    )
  {
    // A null group maps to null, which matches the NotNullIfNotNull contract on the return value.
    if (targetFilterGroup == null)
    {
      return
        null;
    }

    var result =
      new FilterGroup(owner, executionOptions, targetFilterGroup.LogicalOperator);

    // Nested groups are converted recursively and keep their logical operator, so the filter tree
    // keeps its shape.
    if (targetFilterGroup.FilterGroups != null)
    {
      foreach (var filterGroup in targetFilterGroup.FilterGroups)
      {
        result.FilterGroups.Add
          (
           ConvertFilterGroup(owner, executionOptions, filterGroup, mapping, fieldCollection)
          );
      }
    }

    if (targetFilterGroup.SimpleFilters != null)
    {
      foreach (var filter in targetFilterGroup.SimpleFilters)
      {
        var convertedFilter =
          ConvertFilter(owner, executionOptions, filter, mapping, fieldCollection);

        // Filters whose field can't be mapped to a source column are left out of the source query;
        // a filter without a field stays.
        if (filter?.Field == null || mapping.ContainsKey(filter.Field.Name))
        {
          result.SimpleFilters.Add(convertedFilter);
        }
      }
    }

    return result;
  }

  /// <summary>
  /// Convert destination filter to source filter using the given mapping.
  /// </summary>
  /// <param name="owner">Owner of the action.</param>
  /// <param name="executionOptions">Specific options for this execution.</param>
  /// <param name="targetFilter">Filter definition for destination query.</param>
  /// <param name="mapping">Mapping information for a table.</param>
  /// <param name="fieldCollection">Field collection for columns.</param>
  /// <returns>Field definition for the source query.</returns>
  [return: NotNullIfNotNull("targetFilter")]
  private static SimpleFilter ConvertFilter
    (
      GlobalState owner
    , ExecutionOptions executionOptions
    , SimpleFilter targetFilter
    , Dictionary<string, string> mapping
    , EntityFieldCollection fieldCollection
    )
  {
    if (targetFilter == null)
    {
      return
        null;
    }

    // The target filter is cloned so the caller's query object is never modified.
    var resultFilter =
      targetFilter.Clone(owner, executionOptions);

    if (resultFilter.Field != null)
    {
      // The field name is looked up with the SQL column name comparer supplied by the caller's
      // dictionary.
      if (mapping.TryGetValue(resultFilter.Field.Name, out var newFieldName))
      {
        // The source field instance comes from the field collection the provider fetches with, so
        // the filter refers to that collection's own definition.
        resultFilter.Field = fieldCollection.TryGetField(owner, executionOptions, newFieldName, out var sourceField) ? sourceField : throw new KeyNotFoundException(newFieldName);
      }
      else
      {
        // A filter field without a mapping rule, including a constant column, is only logged at
        // debug level. The clone is returned with its field left as it was, and the calling group
        // leaves it out of the source query.
        DraritixTrace.WriteLine
        (
          owner
        , executionOptions
        , $"Field '{resultFilter.Field.Name}' requested in a filter can't be mapped and will be omitted from the filter.",
          "itgenmuy006"
        , LoggingLevel.Debug);
      }
    }
    else
    {
      DraritixTrace.WriteLine
      (
        owner
      , executionOptions
      , $"No field on filter '{resultFilter}'. Filter will be omitted.",
        "itgenmuy010"
      , LoggingLevel.Debug);
    }

    return resultFilter;
  }


  /// <summary>
  /// Execute the mapping for the rows from a ToXml(true) request.
  /// </summary>
  /// <param name="owner">Owner of the action.</param>
  /// <param name="executionOptions">Specific options for this execution.</param>
  /// <param name="manager">Provider manager.</param>
  /// <param name="sparseArrayPool">Pool of preallocated objects for resulting sparse arrays.</param>
  /// <param name="mapping">Mapping information for a table.</param>
  /// <param name="targetQueryObject">Query to possibly filter and sort results by.</param>
  /// <param name="rawData">Raw rows to map.</param>
  /// <param name="totalNumberOfRows">Number of resulting rows.</param>
  /// <returns>Result set with the mapped rows.</returns>
  public static ResultSet MapRaw<TRaw>
    (
      GlobalState owner
    , ExecutionOptions executionOptions
    , IProviderManager manager
    , SparseArrayPool sparseArrayPool
    , RawMapping<TRaw> mapping
    , QueryObject targetQueryObject
    , IEnumerable<TRaw> rawData
    , out long totalNumberOfRows)
  {
    try
    {
      var result =
        new ResultSet(owner, executionOptions, manager, "itgenmuy007"
                      , QueryTreeType.InternalOther, mapping.Rules.Count
                      );

      // Without select fields the filter is null and every rule is kept. With select fields only
      // rules whose target name appears there produce a column.
      var targetFieldFilter =
        targetQueryObject?.SelectFields?.Select(a => a.Name).ToHashSet(SqlUtility.ColumnNameComparer);

      var newNumberOfColumns = mapping.Rules.Count;
      // The capacity covers all rules, even when fewer pass the select filter.
      var targetMappingRules = new List<RawMappingRule<TRaw>>(newNumberOfColumns);

      foreach (var mappingRule in mapping.Rules)
      {
        if (targetFieldFilter == null || targetFieldFilter.Contains(mappingRule.To.Name))
        {
          result.Fields.Add(owner, executionOptions, mappingRule.To);

          targetMappingRules.Add(mappingRule);
        }
      }

      foreach (var dataRow in rawData)
      {
        // The capacity is the total rule count and the length is the number of selected fields.
        // Example: 6 rules with 2 selected fields give capacity 6 and length 2.
        var newRow =
          SparseArray.CreateWithPooling(owner, executionOptions, newNumberOfColumns, result.Fields.Count, sparseArrayPool);

        var targetIndex = 0;

        foreach (var mappingRule in targetMappingRules)
        {
          // Values are written in the same order the fields were added above, so index i always
          // belongs to field i.
          newRow[targetIndex++]
            = mappingRule.Evaluate(owner, executionOptions, dataRow);
        }

        result.Data.Add(newRow);
      }

      // The total is the number of mapped rows. The raw input is always read fully, and no row is
      // skipped.
      totalNumberOfRows =
        result.Data.Count;

      return
        result;
    }
    catch (Exception e)
    {
      e.Data.AddOrKeepUntyped
        (
         owner
       , executionOptions
       , "draritix-mapping-mapraw-query-object"
       , targetQueryObject?.ToString()
       , false
        );
      throw;
    }
  }
}
