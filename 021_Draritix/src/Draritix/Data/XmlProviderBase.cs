/*
 * Answers table queries against XML sources. GetData finds the object definition for the requested
 * name and validates its use. It then builds the schema, the available columns and the requested
 * columns, fetches the data per partition and wraps the partitions in a YieldedResultSet. When a
 * client-side filter is needed, each partition's rows are passed lazily through
 * ClientSideFilterData. That method evaluates the filter groups, fills post-processed column
 * values and copies each row into the requested column layout. ToGenericColumns renumbers the
 * requested columns for the result. GetPathDistance counts the steps between a column's XPath and
 * a table's XPath.
 */
using Draritix.Basics;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;

namespace Draritix.Data;

/// <summary>
/// Base class for Xml providers.
/// </summary>
#nullable disable
#pragma warning disable CA1416
public abstract partial class XmlProviderBase : GenericConnectionDataProvider
{
  /// <summary>
  /// Gets data requested using the input parameters.
  /// </summary>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">SQL execution step.</param>
  /// <param name="sparseArrayPool">Sparse array pool to use.</param>
  /// <param name="requestedFullyQualifiedName">Full qualified name of the collection type.</param>
  /// <param name="queryObject">Query object.</param>
  /// <param name="parameters">Parameters to supply.</param>
  /// <param name="needsFilter">Data cannot be fetched completely so a client-side filter is needed.</param>
  /// <param name="resultSet">Result data.</param>
  /// <returns>Whether the data was handled.</returns>
  protected virtual bool GetData(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, string requestedFullyQualifiedName, QueryObject queryObject, ParameterList parameters, bool needsFilter, [NotNullWhen(true)] out YieldedResultSet resultSet)
  {
    // Any exception from this method gets the requested name and the filter flag attached to its
    // Data before it is rethrown; `throw;` keeps the original stack trace.
    try
    {
      if (string.IsNullOrEmpty(requestedFullyQualifiedName))
      {
        throw new DraritixSystemException(owner, executionOptions, "itgenxml061", "Requested table cannot be null.");
      }

      // A null query object is replaced by an empty one, so later code can read SelectFields and
      // FilterGroups without failing on the object itself.
      queryObject ??= new QueryObject();

      if (!string.IsNullOrEmpty(requestedFullyQualifiedName))
      {

        // The metadata lookup by name may return a definition of another type; the `as` cast then
        // gives null, which is treated the same as an unknown name.
        XmlObjectDefinition requestedObjectDefinition = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
          .GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, requestedFullyQualifiedName) as XmlObjectDefinition;

        // For an unknown object, table hints are requested from the metadata, and the method
        // reports the request as not handled with a null result set instead of throwing.
        if (requestedObjectDefinition is null)
        {
          GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
            .GetHintsForTable(owner, executionOptions, sqlExecutionStep, requestedFullyQualifiedName);

          resultSet = null;
          return false;
        }

        // An exception from the processing below first gets the object's partition flag and full
        // name here. It then passes through the outer catch, so it carries all four Data entries.
        try
        {
          ValidateObjectUse(owner, executionOptions, sqlExecutionStep, requestedObjectDefinition, queryObject);

          // This timestamp marks the start of the metadata phase that the final timing trace
          // measures: schema, available fields and requested fields.
          DateTime now2 = DateTime.UtcNow;

          string topic               = requestedObjectDefinition.Topic;
          // Null means no explicit selection, and GetRequestedFields then takes all available
          // fields. Duplicate names are removed, so selecting a, b, a gives ["a", "b"].
          string[] requestedFields =
            queryObject is not null && queryObject.SelectFields is not null && queryObject.SelectFields.Count > 0
              ? queryObject.SelectFields.Select(d => d.Name).Distinct().ToArray()
              : null;

          XmlSchema xmlSchema = GetXmlSchema(owner, executionOptions, sqlExecutionStep, requestedObjectDefinition);
          XmlDatabaseColumnDefinitionCollection
            allAvailableFields = GetFieldsForCollectionType(owner, executionOptions, sqlExecutionStep, xmlSchema, requestedObjectDefinition);
          // fetchAllDefault is true only when no selection was given. It is later passed to
          // ClientSideFilterData, which then copies values by their retrieved position without
          // remapping.
          XmlDatabaseColumnDefinitionCollection requestedFieldsForProcessing = GetRequestedFields(owner, executionOptions, sqlExecutionStep, requestedObjectDefinition, allAvailableFields, requestedFields, out bool fetchAllDefault);

          DateTime fetchStartUtc = DateTime.UtcNow;
          // The fetch is given all available fields rather than only the requested ones, and a
          // null topic is passed as an empty string.
          PartitionData[] partitionData = FetchData(
              owner, executionOptions, sqlExecutionStep,
              sparseArrayPool, topic ?? string.Empty, requestedFullyQualifiedName, requestedObjectDefinition, queryObject,
              allAvailableFields, parameters
            );
          DateTime retrievedDataUtc = DateTime.UtcNow;

          // The one-field and many-field cases write different trace messages and codes; the
          // one-field case names the field.
          if (requestedFieldsForProcessing.Fields.Count == 1)
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Query '{requestedFullyQualifiedName}' with {allAvailableFields.Fields.Count:N0} available fields retrieving the field '{requestedFieldsForProcessing.Fields[0]}'.",
              "itgenxml125",
              LoggingLevel.Debug,
              providerName: Name,
              fullQualifiedObjectName: requestedObjectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
              dataContainerAlias: DataContainerAlias,
              rowCount: allAvailableFields.Fields.Count);
          }
          else
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Query '{requestedFullyQualifiedName}' with {allAvailableFields.Fields.Count:N0} available fields retrieving {requestedFieldsForProcessing.Fields.Count:N0} fields.",
              "itgenxml126",
              LoggingLevel.Debug,
              providerName: Name,
              fullQualifiedObjectName: requestedObjectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
              dataContainerAlias: DataContainerAlias,
              rowCount: requestedFieldsForProcessing.Fields.Count);
          }

          int pageSize = PageSize;

          (int maximumNumberPartitionWorkers, _) = GetMaximumNumberPartitionWorkers(owner, executionOptions);

          // The result columns come from the requested fields renumbered from zero, and the
          // partitions are set as fetched.
          resultSet = new YieldedResultSet(owner, executionOptions, Manager, pageSize, maximumNumberPartitionWorkers) {
            Data   = partitionData,
            Fields = ToGenericColumns(owner, executionOptions, requestedFieldsForProcessing)
          };

          // With a client-side filter, each partition is replaced by a new PartitionData that has
          // the same partition code and filtered rows. Because ClientSideFilterData is an
          // iterator, no filtering happens until the result is enumerated.
          if (needsFilter)
          {
            resultSet.Data = partitionData.Select(
              d =>
              {
                // Each partition gets its own clone of the execution options for its filter
                // pipeline.
                ExecutionOptions executionOptionsFilter = executionOptions.Clone(owner, executionOptions, "GetData");

                // The partition's async rows are turned into a plain enumerable for filtering and
                // back into an async enumerable for the result.
                return new PartitionData(owner, executionOptionsFilter, DataContainerId, Abbreviation, d.PartitionCode, this,
                  ClientSideFilterData(
                    owner, executionOptionsFilter, sqlExecutionStep, sparseArrayPool, d.Data.ToEnumerable(), requestedObjectDefinition,
                    allAvailableFields, requestedFieldsForProcessing, queryObject, fetchAllDefault
                  ).ToAsyncEnumerable());
              }
            ).ToArray();
          }

          // The three timings traced next cover metadata preparation, the fetch call and result
          // assembly. Filtering is deferred, so it is not part of the third figure.
          DateTime finishedUtc = DateTime.UtcNow;

          DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Get related information took {(fetchStartUtc - now2).TotalMilliseconds:N0} ms. Get data took {(retrievedDataUtc - fetchStartUtc).TotalMilliseconds:N0} ms. Build results took {(finishedUtc - retrievedDataUtc).TotalMilliseconds:N0} ms.",
              "itgenxml122",
              LoggingLevel.Debug,
              providerName: Name,
              fullQualifiedObjectName: requestedObjectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
              dataContainerAlias: DataContainerAlias);

          return true;
        }
        catch (Exception e)
        {
          // These two entries record which object failed and whether it is partition specific.
          e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-xml-base-get-data-object-partition-specific", requestedObjectDefinition.IsPartitionSpecific);
          e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-xml-base-get-data-object-full-name", requestedObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

          throw;
        }
      }

      resultSet = null;
      return false;
    }
    catch (Exception e)
    {
      // These entries record the request itself, so they are present even when the failure came
      // before the object definition was resolved.
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-xml-base-get-data-requested-name", requestedFullyQualifiedName);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-xml-base-get-data-needs-filter", needsFilter);

      throw;
    }
  }

  /// <summary>
  /// Gets the requested fields if available or tries to use all available fields if there was no specific selection.
  /// </summary>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">SQL execution step.</param>
  /// <param name="xmlRequestedObjectDefinition">XML Object definition.</param>
  /// <param name="allFields">All available fields.</param>
  /// <param name="userRequestedFields">Fields requested by the user.</param>
  /// <param name="fetchAll">Indicator whether all fields have been fetched in the end.</param>
  /// <returns>A collection of possibly the requested fields ready to fetch.</returns>
  private XmlDatabaseColumnDefinitionCollection GetRequestedFields(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, XmlObjectDefinition xmlRequestedObjectDefinition, XmlDatabaseColumnDefinitionCollection allFields, string[] userRequestedFields, out bool fetchAll)
  {
    // Any exception gets the table name of the object attached before it is rethrown.
    try
    {
      DateTime now1 = DateTime.UtcNow;

      XmlDatabaseColumnDefinitionCollection requestedFieldsForProcessing;

      int numberOfRequestedFields = 0;

      // Without an explicit selection, the collection of all available fields is returned as the
      // same instance, and fetchAll is set to true.
      if (userRequestedFields is null)
      {
        requestedFieldsForProcessing = allFields;

        fetchAll = true;
        numberOfRequestedFields      = 0;
      }
      else
      {
        fetchAll = false;

        // For an explicit selection, a new collection is built in the order of the requested
        // names, and each name must match an available field.
        requestedFieldsForProcessing = new XmlDatabaseColumnDefinitionCollection(owner, executionOptions, null);

        foreach (string requestedFieldName in userRequestedFields)
        {
          // The counter counts names before their lookup, so it also counts a name that then
          // fails.
          numberOfRequestedFields++;

          if (!allFields.FieldsByName.TryGetValue(requestedFieldName, out XmlDatabaseColumnDefinition xmlDatabaseColumnDefinition))
          {
            // A literal "*" inside an explicit list is not a column name, so it gets its own
            // validation error instead of the unknown-column error.
            if (requestedFieldName == "*")
            {
              throw new ValidationException(
                owner, executionOptions, "itgenxml065",
                Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_xml065_user_message"));
            }

            // Column hints are computed from all available fields. The tip sentence is appended to
            // the message only when hints were found.
            string hintsForColumn =
              GetHintsForColumn(owner, executionOptions, allFields.Fields, requestedFieldName);

            throw new ValidationException(
              owner, executionOptions, "itgenxml028",
              Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_with_tip_par3").FormatSafe(
                requestedFieldName,
                xmlRequestedObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                string.IsNullOrEmpty(hintsForColumn)
                  ? string.Empty
                  : (" " + Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_column_tip_par1")).FormatSafe(
                    hintsForColumn)));
          }

          // The definition is added unchanged, so it keeps its position among the available
          // fields; ToGenericColumns renumbers it later.
          requestedFieldsForProcessing.Fields.Add(xmlDatabaseColumnDefinition);
        }
      }

      // Only the time spent matching names is measured and traced, together with the number of
      // names handled.
      double durationMs = (DateTime.UtcNow - now1).TotalMilliseconds;

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Retrieval of {numberOfRequestedFields:N0} requested fields in task for XML took {durationMs:N0} ms.",
        "itgenxml127",
        LoggingLevel.Debug,
        null,
        null,
        durationMs,
        numberOfRequestedFields,
        providerName: Name,
        fullQualifiedObjectName: xmlRequestedObjectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
        dataContainerAlias: DataContainerAlias);

      return requestedFieldsForProcessing;
    }
    catch (Exception e)
    {
      // The null-conditional access keeps this catch from throwing a second exception when the
      // definition is null.
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-xml-get-requested-fields-table", xmlRequestedObjectDefinition?.TableName);

      throw;
    }
  }

  /// <summary>
  /// Determines the number of steps between two paths.
  /// </summary>
  /// <returns>Number of steps between the two XPath paths.</returns>
  private int GetPathDistance(GlobalState owner, ExecutionOptions executionOptions, XmlObjectDefinition xmlObjectDefinition, XmlDatabaseColumnDefinition xmlDatabaseColumnDefinition)
  {
    // The distance counts path steps. Each step upward to a common ancestor counts 2, and each
    // step down counts 1.
    string columnXpath = xmlDatabaseColumnDefinition.SourcePath;
    string tableXpath  = xmlObjectDefinition.XPath;

    int distance;

    // When both paths are empty, the distance is 0.
    if (string.IsNullOrEmpty(columnXpath) && string.IsNullOrEmpty(tableXpath))
    {
      distance = 0;
    }
    else if (string.IsNullOrEmpty(columnXpath) && !string.IsNullOrEmpty(tableXpath))
    {
      // With no column path, each slash in the table path counts as two upward steps, so a table
      // path of "/a/b" gives 4.
      distance = 2 * tableXpath.Count(p => p == '/');
    }
    else if(string.IsNullOrEmpty(tableXpath) && !string.IsNullOrEmpty(columnXpath))
    {
      // With no table path, each slash in the column path counts as one downward step, so a column
      // path of "/a/b" gives 2.
      distance = columnXpath.Count(q => q == '/');
    }
    else
    {
      string[] columnElements = XmlUtility.GetXPathElements(owner, executionOptions, columnXpath);
      string[] tableElements  = XmlUtility.GetXPathElements(owner, executionOptions, tableXpath);

      if (columnElements is not null && tableElements is not null)
      {
        // The paths are compared element by element up to the longer length. An example with
        // column elements [a, b, c] and table elements [a, d]: position 0 matches and adds 0,
        // position 1 differs and adds 2, and position 2 exists only in the column and adds 1, for
        // a total of 3.
        int maximumNumberOfElements = Math.Max(columnElements.Length, tableElements.Length);

        distance = 0;

        // Once one pair of elements differs, common stays false. Every later position present in
        // both paths then adds 2, even if its elements match.
        bool common = true;

        for (int i = 0; i < maximumNumberOfElements; i++)
        {
          // Positions that exist only in the table path add 2 each, and those only in the column
          // path add 1 each. This check comes first, so a shorter column path always counts as
          // upward steps.
          if (i >= columnElements.Length)
          {
            distance += 2; // Go upwards.
          }
          else if (i >= tableElements.Length)
          {
            distance++; // Go downwards.
          }
          else if (!common || columnElements[i] != tableElements[i])
          {
            if (common)
            {
              common = false;
            }

            distance +=2; // Go via ancestor.
          }
        }
      }
      else
      {
        // If either path cannot be split into elements, the distance falls back to 0.
        distance = 0;
      }
    }

    return distance;
  }

  /// <summary>
  /// Converts the XMl column definitions into database_columns.
  /// </summary>
  /// <returns>Requested XML database columns converted into generic database columns.</returns>
  internal DatabaseColumnDefinitionCollection ToGenericColumns(GlobalState owner, ExecutionOptions executionOptions, XmlDatabaseColumnDefinitionCollection xmlDatabaseColumnDefinitions)
  {
    // Each column is cloned with a new position from 0 upward in collection order. Columns at
    // original positions 5 and 2 become positions 0 and 1, which matches the layout of the
    // filtered rows.
    List<DatabaseColumn> databaseColumns = new List<DatabaseColumn>(xmlDatabaseColumnDefinitions.Fields.Count);

    int newPosition = 0;

    foreach (XmlDatabaseColumnDefinition xmlDatabaseColumnDefinition in xmlDatabaseColumnDefinitions.Fields)
    {
      databaseColumns.Add((xmlDatabaseColumnDefinition.Clone(owner, executionOptions, newPosition++)));
    }

    return new DatabaseColumnDefinitionCollection(owner, executionOptions, databaseColumns);
  }


  /// <summary>
  /// Filters the data on the client-side based on the criteria and data partition.
  /// </summary>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">SQL execution step.</param>
  /// <param name="sparseArrayPool">Sparse array pool to use.</param>
  /// <param name="dataList">Unfiltered result data list.</param>
  /// <param name="xmlObjectDefinition">Requested object.</param>
  /// <param name="retrievedFields">Fields available and retrieved.</param>
  /// <param name="requestedFields">Fields requested by the user.</param>
  /// <param name="queryObject">Query object.</param>
  /// <param name="fetchAllDefault">Whether all fields were fetched by default.</param>
  /// <returns>Data from the argument list filtered based on specified criteria.</returns>
  public IEnumerable<ISparseArray> ClientSideFilterData(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IEnumerable<ISparseArray> dataList, XmlObjectDefinition xmlObjectDefinition, XmlDatabaseColumnDefinitionCollection retrievedFields, XmlDatabaseColumnDefinitionCollection requestedFields, QueryObject queryObject, bool fetchAllDefault)
  {
    // This is an iterator, so none of this body runs until the result is enumerated. A null list
    // traces a message and yields no rows.
    if (dataList is null)
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        "No data list to filter on.",
        "itgenxml128",
        LoggingLevel.Debug,
        providerName: Name,
        fullQualifiedObjectName: xmlObjectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
        dataContainerAlias: DataContainerAlias
      );
    }
    else
    {
      // This map goes from a retrieved column position to every output index that takes its value.
      // It is built from the first row, and it stays null when all fields are fetched by default.
      Dictionary<int, List<int>> mapRetrievedToRequestedColumnIndex = null;
      DateTime? startStepFilterRowsUtc = null;

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        "Filter on client.",
        "itgenxml129",
        LoggingLevel.Debug,
        providerName: Name,
        fullQualifiedObjectName: xmlObjectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
        dataContainerAlias: DataContainerAlias
      );

      // A missing query object counts as top-level AND, which allows the evaluation to stop after
      // the first failing group.
      bool areTopLevelFilterGroupsAnd = queryObject?.AreTopLevelFilterGroupsAnd ?? true;

      int cntCallsFilterOnGroup         = 0;
      int cntCallsPostProcessFields     = 0;
      int cntColumnValuesAssigned       = 0;
      int cntRowsReturned               = 0;
      int cntRowsInspected              = 0;

      // The setup in this block runs only when there is at least one row. After the loop, `first`
      // still being true is how an empty input is recognized.
      bool first = true;

      DateTime? startStepCorrectFiltersUtc = null;
      DateTime? startStepMappingUtc        = null;

      IComparer comparer = SqlUtility.ValueComparer;

      foreach (ISparseArray xmlResult in dataList)
      {
        if (first)
        {
          startStepMappingUtc = DateTime.UtcNow;

          if (fetchAllDefault)
          {
            mapRetrievedToRequestedColumnIndex = null;
          }
          else
          {
            mapRetrievedToRequestedColumnIndex = new Dictionary<int, List<int>>(retrievedFields.Fields.Count);

            // m is the output index, the place of each requested field in requestedFields. It also
            // advances for fields not found among the retrieved ones, so those output positions
            // stay empty.
            int m = 0;
            foreach (XmlDatabaseColumnDefinition requestedField in requestedFields.Fields)
            {
              if (retrievedFields.FieldsByName.TryGetValue(requestedField.Name, out XmlDatabaseColumnDefinition retrievedDefinitionForRequested))
              {
                int retrievedPositionForRequested = retrievedDefinitionForRequested.Position;

                // One retrieved position can feed several output indexes when more than one
                // requested field resolves to the same retrieved column.
                if (!mapRetrievedToRequestedColumnIndex.TryGetValue(retrievedPositionForRequested, out List<int> mappedIndexesList))
                {
                  mappedIndexesList = new List<int>(1);
                  mapRetrievedToRequestedColumnIndex.AddSafe(owner, executionOptions, retrievedPositionForRequested, mappedIndexesList);
                }

                mappedIndexesList.Add(m);
              }

              m++;
            }
          }

          startStepCorrectFiltersUtc = DateTime.UtcNow;

          // Each filter group is corrected and validated against the retrieved fields once, before
          // any row is tested.
          if (queryObject?.FilterGroups is not null)
          {
            foreach (FilterGroup filterGroup in queryObject.FilterGroups)
            {
              CorrectFiltersAndValidate(owner, executionOptions, sqlExecutionStep, filterGroup, xmlObjectDefinition, retrievedFields);
            }
          }

          startStepFilterRowsUtc = DateTime.UtcNow;

          first = false;
        }

        // Groups are combined from left to right with no precedence. The first group is always
        // ANDed with the starting true, and later groups are ORed when their operator is Or and
        // ANDed otherwise. An example: G1 true, G2 And false and G3 Or true gives true, then
        // false, then true.
        bool filterSatisfied = true;

        if (queryObject?.FilterGroups is not null)
        {
          bool first2 = true;
          foreach (FilterGroup filterGroup in queryObject.FilterGroups)
          {
            bool isFilterGroupSatisfied = SatisfiesFilterGroup(owner, executionOptions, xmlResult, filterGroup, comparer, retrievedFields, xmlObjectDefinition);
            cntCallsFilterOnGroup++;

            if (!first2 && filterGroup.LogicalOperator == LogicalOperator.Or)
            {
              filterSatisfied |= isFilterGroupSatisfied;
            }
            else
            {
              filterSatisfied &= isFilterGroupSatisfied;
            }

            // With top-level AND, evaluation stops at the first group that leaves the row
            // unsatisfied, so later groups are not called and not counted for that row.
            if (!filterSatisfied && areTopLevelFilterGroupsAnd)
            {
              break;
            }

            first2 = false;
          }
        }

        if (filterSatisfied)
        {
          // Post-processed values are computed only for rows that passed the filter. They are
          // written back into the source row at the column's retrieved position, so the filters
          // saw the values from before this step.
          foreach (XmlDatabaseColumnDefinition xmlDatabaseColumnDefinition in retrievedFields.PostProcessFields)
          {
            if (xmlDatabaseColumnDefinition.PostProcessGetValue && xmlDatabaseColumnDefinition.GetValue is { })
            {
              try
              {
                object postProcessValue = xmlDatabaseColumnDefinition.GetValue(owner, executionOptions, sqlExecutionStep, null, xmlObjectDefinition, xmlDatabaseColumnDefinition.Name, null, xmlResult, retrievedFields, xmlDatabaseColumnDefinition);
                cntCallsPostProcessFields++;

                xmlResult[xmlDatabaseColumnDefinition.Position] = postProcessValue;
              }
              catch (Exception e)
              {
                // The failing column's name is attached before the exception is rethrown, which
                // ends the enumeration.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-xml-client-side-filter-data-getvalue-name", xmlDatabaseColumnDefinition.Name);

                throw;
              }
            }
          }

          // The output row is taken from the pool and sized from the source row's used-index count
          // and the requested field count.
          ISparseArray filteredSparseArray = SparseArray.CreateWithPooling(owner, executionOptions, xmlResult.UsedIndexesCount, requestedFields.Fields.Count, sparseArrayPool);

          foreach (int index in xmlResult.GetUsedPositions())
          {
            object value = xmlResult[index];

            // Without a map, values keep their retrieved index. With a map, a retrieved position
            // that no requested field uses is dropped, and a shared one is copied to each of its
            // output indexes.
            if (mapRetrievedToRequestedColumnIndex is null)
            {
              filteredSparseArray[index] = value;
              cntColumnValuesAssigned++;
            }
            else
            {
              if (mapRetrievedToRequestedColumnIndex.TryGetValue(index, out List<int> requestedIndexes) && requestedIndexes is not null && requestedIndexes.Count > 0)
              {
                foreach (int requestedIndex in requestedIndexes)
                {
                  filteredSparseArray[requestedIndex] = value;
                  cntColumnValuesAssigned++;
                }
              }
            }
          }

          cntRowsReturned++;
          // The row is handed to the consumer here. The inspected count and the summary trace
          // below advance only when the consumer keeps enumerating, so an early stop leaves the
          // summary unwritten.
          yield return filteredSparseArray;
        }

        // Rows that fail the filter are counted as inspected but not returned.
        cntRowsInspected++;
      }

      DateTime endUtc = DateTime.UtcNow;

      StringBuilder sbLog = new StringBuilder(240);

      // The mapping, correction and filtering timings are reported only for those phases whose
      // start times were recorded. All of them are set on the first row.
      if (!first)
      {
        sbLog.Append(
          $"{cntRowsReturned:N0} rows remained out of {cntRowsInspected:N0} rows after filtering XML results on client. {cntCallsFilterOnGroup:N0} calls for filter on filter group, {cntCallsPostProcessFields:N0} calls on post process field value, {cntColumnValuesAssigned:N0} column values assigned.");

        if (startStepCorrectFiltersUtc.HasValue && startStepMappingUtc.HasValue)
        {
          sbLog.Append($" Mapping took {(startStepCorrectFiltersUtc.Value - startStepMappingUtc.Value).TotalMilliseconds:N0} ms.");
        }

        if (startStepCorrectFiltersUtc.HasValue && startStepFilterRowsUtc.HasValue)
        {
          sbLog.Append($" Correct filters took {(startStepFilterRowsUtc.Value - startStepCorrectFiltersUtc.Value).TotalMilliseconds:N0} ms.");
        }

        if (startStepFilterRowsUtc.HasValue)
        {
          sbLog.Append($" Filtering took {(endUtc - startStepFilterRowsUtc.Value).TotalMilliseconds:N0} ms.");
        }
      }
      else
      {
        // An input with no rows produces only this short message.
        sbLog.Append("No rows to filter.");
      }

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        sbLog.ToString(),
        "itgenxml130",
        LoggingLevel.Debug,
        providerName: Name,
        fullQualifiedObjectName: xmlObjectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
        dataContainerAlias: DataContainerAlias
      );
    }
  }
}
#pragma warning restore CA1416
