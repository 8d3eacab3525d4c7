/*
 * Two private fetch routines turn an OData object definition into a lazy stream of sparse-array
 * rows: FetchInternal is synchronous and FetchYieldUnfilteredInternal is asynchronous. Both
 * resolve the service URLs and raise error 6128 when there are several URLs but no partition was
 * chosen through a table function or filter. They then narrow the URLs to the chosen partitions
 * and build a case-insensitive set of field names to request. For each partition,
 * FetchDataOnePartition runs over every service URL, and ClientSideFilterNamedArrayRows filters
 * the result using the partition's own cloned execution options and named-array pool. Predefined
 * domain values are appended as four-value rows; only the synchronous path also appends rows from
 * added application tables.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.Dynamic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Threading;

using Draritix.Basics;
using Draritix.Data.Providers.Http;

using Microsoft.Extensions.ObjectPool;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Padi.Vies;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Generic OData provider without (business) specific logic, but ready for (masters) data.
/// </summary>
public abstract partial class JsonProviderFromHttpBase
  : HttpBasedProvider, IJsonConsumingProvider
{
  #region Private methods

  /// <summary>
  /// Not an iterator method, so URL resolution, the debug asserts, the 6128 check and the
  /// select-field set all run at call time. HTTP fetching only happens when the returned sequence
  /// is enumerated: partition rows first, then added-table rows, then predefined domain values.
  /// </summary>
  private IEnumerable<ISparseArray> FetchInternal(GlobalState                        owner,
                                                  ExecutionOptions                   executionOptions,
                                                  ODataObjectDefinition              oDataObjectDefinition,
                                                  JsonDatabaseColumnDefinitionCollection allFields,
                                                  DatabaseColumnDefinitionCollection objectDefinitionFields,
                                                  ObjectDefinition                   objectDefinition,
                                                  IColumnDefinitionCollection        fields,
                                                  FilteredSelectColumns?             oDataSelect,
                                                  QueryObject                        queryObject,
                                                  ParameterList                      parameters,
                                                  ODataFilterCollection              oDataFilterCollection,
                                                  Dictionary<string, List<SimpleFilter>> filters,
                                                  SqlExecutionStep                   sqlExecutionStep)
  {
    // Debug.Assert is compiled only in debug builds, so a null here surfaces in release builds as
    // an exception at the Select below.
    var fullServiceUrls =
      GetFullServiceUrls(executionOptions);

    Debug.Assert(fullServiceUrls is not null);

    var objectServiceName =
      GetObjectServiceName(objectDefinition);

    // Each URL gets the object service name appended, e.g. "base" with service "Orders" becomes
    // "base/Orders". The partition selection is matched against these extended strings, while the
    // per-partition fetch still iterates the plain URLs.
    var fullServiceUrlsExtended =
      fullServiceUrls.Select(dummy => dummy + '/' + objectServiceName).ToArray();

    var basePath =
      GetApiBasePathOrDefault(executionOptions);

    var allFieldTypes =
      GetWalkInfosForResource(owner, executionOptions, objectDefinition);

    // fields0 is only checked by the asserts and supplies the column count handed to the
    // client-side filter in FetchPartitionRows.
    var fields0 =
      objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

    // Only field allowed to be return by the provider.
    Debug.Assert(fields0.Count == fields.Count);
    Debug.Assert(fields0.Count == fields.Count);
    Debug.Assert(fields0.Count == objectDefinitionFields.Count);

    // A null result means no partition was chosen; the Where below then keeps every URL.
    var selectedPartitionsFromTableFunctionOrFilter =
      GetSelectedPartitionsFromTableFunctionOrFilter(executionOptions, filters);

    // The user did not specify a partition in a table function or filter. This really is an unsupported situation.
    if (fullServiceUrlsExtended.Length > 1 && selectedPartitionsFromTableFunctionOrFilter is null)
    {
      // With exactly one extended URL, a missing selection is allowed and that single URL is
      // fetched; the error only applies when there are several.
      throw new DraritixException
        (
          $"Hierarchical ineffective query on 'group.company.connection.administration'. Please add a WHERE on 'group', 'company' or 'connection.administration'.",
          6128
        );
    }

    // Example: extended URLs "x/O" and "y/O" with selection containing "y/O" keep only "y/O". A
    // selection that matches no URL gives an empty array, which ends in the empty result below.
    var partitionsToFetch =
      fullServiceUrlsExtended
        .Where(ftoFetch => selectedPartitionsFromTableFunctionOrFilter == null ||
                           selectedPartitionsFromTableFunctionOrFilter.Contains(ftoFetch))
        .ToArray();

    // These key/value pairs become extra rows after all fetched rows, but only if the early empty
    // return below is not taken.
    var predefinedDomainValues =
      objectDefinition.GetPredefinedDomainValues(owner, executionOptions, sqlExecutionStep);

    // Iterator that yields nothing; returned when there is nothing to fetch.
    IEnumerable<ISparseArray> EmptyEnumerable()
    {
      yield break;
    }

    // The null-forgiving operator hides a missing application object definition, so null may be
    // passed on to the filtering and conversion calls.
    var allToVisibleColumns =
      owner.GetApplicationObjectDefinition(objectDefinition.TableName)?.GetColumnsAllToVisible()!;

    // The local functions below declare their own pool from their cloned options, so this one only
    // serves the predefined domain rows.
    var sparseArrayPool =
      executionOptions.GetSparseArrayObjectPool();

    // Case-insensitive set, so names differing only in case collapse to one requested field.
    var selectFields =
      new HashSet<string>(StringComparer.OrdinalIgnoreCase);

    // First pass: fields backed by a data container of this same table (table names compared
    // ordinally, case-sensitive) contribute the container's name. Cast throws if any field is not
    // a DatabaseColumn.
    foreach (var dataContainerBaseApplicationField in
             fields.Cast<DatabaseColumn>()
               .Where(r => r.DataContainerBase is not null && string.Equals
                 (r.DataContainerBase.TableName, objectDefinition.TableName)))
    {
      selectFields.Add(dataContainerBaseApplicationField.DataContainerBase.Name);
    }

    // When no field maps to a container of this table, every field without a container is
    // requested by its own name.
    if (selectFields.Count == 0)
    {
      foreach (var dataContainerBaseApplicationField in
               fields.Cast<DatabaseColumn>()
                 .Where(r => r.DataContainerBase is null))
      {
        selectFields.Add(dataContainerBaseApplicationField.Name);
      }
    }
    else
    {
      // Otherwise a container-less field is requested only if a JSON column of the same name
      // (case-insensitive) exists in objectDefinitionFields. Example: A backed by "a_src" of this
      // table, B present as a JSON column, C absent gives {"a_src", "B"}.
      foreach (var dataContainerBaseApplicationField in
               fields.Cast<DatabaseColumn>()
                 .Where(r => r.DataContainerBase is null))
      {
        var fieldExists =
          objectDefinitionFields.OfType<JsonDatabaseColumnDefinition>().Any(
            r => string.Equals(r.Name, dataContainerBaseApplicationField.Name, StringComparison.OrdinalIgnoreCase));

        if (fieldExists)
        {
          selectFields.Add(dataContainerBaseApplicationField.Name);
        }
      }
    }

    // This return also drops the predefined domain values, not just the fetched rows.
    if (fullServiceUrls.Length == 0 || partitionsToFetch.Length == 0)
    {
      return EmptyEnumerable();
    }

    // Invoked by the outer SelectMany only when enumeration reaches this partition. Each partition
    // gets its own cloned options carrying the token, plus a fresh NamedArrayPool of 100000 that
    // is shared by the fetch and the filter.
    IEnumerable<ISparseArray> FetchPartitionRows(string partition, CancellationToken cancellationToken)
    {
      var executionOptionsSelection =
        executionOptions
          .Clone(owner, executionOptions, "FetchInternal");

      executionOptionsSelection.CancellationToken = cancellationToken;

      var namedArrayPool =
        new NamedArrayPool(100000);

      var sparseArrayPool =
        executionOptionsSelection.GetSparseArrayObjectPool();

      GetPartitionCodeNotNull(partition, objectDefinition);

      // Lazy: every plain service URL is passed to FetchDataOnePartition together with this
      // partition string, and the results are concatenated.
      var edited =
        fullServiceUrls
          .SelectMany
            (
              dummy =>
                FetchDataOnePartition
                (
                  owner,
                  executionOptionsSelection,
                  dummy,
                  partition,
                  basePath,
                  allFieldTypes,
                  oDataObjectDefinition,
                  allFields,
                  queryObject,
                  parameters,
                  sqlExecutionStep,
                  null,
                  selectFields,
                  namedArrayPool
                )
            );

      // Applies the caller's filters client-side and converts named arrays into sparse arrays
      // sized to fields0.Count.
      return
        ClientSideFilterNamedArrayRows(owner,
                                       executionOptionsSelection,
                                       edited,
                                       objectDefinitionFields,
                                       fields0.Count,
                                       allToVisibleColumns,
                                       filters,
                                       namedArrayPool,
                                       sparseArrayPool);
    }

    // Produces rows from added application tables for one partition; it runs after all partitions
    // have yielded their OData rows.
    IEnumerable<ISparseArray> FetchAddedApplicationTableRows(string partition, CancellationToken cancellationToken)
    {
      var partitionCode =
        GetPartitionCodeNotNull(partition, objectDefinition);

      var executionOptionsSelection =
        executionOptions
          .Clone(owner, executionOptions, "FetchInternal");

      executionOptionsSelection.CancellationToken = cancellationToken;

      var namedArrayPool =
        new NamedArrayPool(100000);

      var sparseArrayPool =
        executionOptionsSelection.GetSparseArrayObjectPool();

      // The converter is sized to the full objectDefinitionFields count, not to fields0.
      var rowConverter =
        CreateNamedArrayRowConverter(owner,
                                     executionOptionsSelection,
                                     objectDefinitionFields,
                                     objectDefinitionFields.Count,
                                     allToVisibleColumns,
                                     sparseArrayPool);

      var addedRows =
        GetDataForAddedApplicationTables(owner,
                                         executionOptionsSelection,
                                         sqlExecutionStep,
                                         objectDefinition,
                                         allFields,
                                         partitionCode,
                                         queryObject,
                                         parameters,
                                         selectFields,
                                         namedArrayPool,
                                         sparseArrayPool,
                                         rowConverter);

      // A null result yields no rows. Otherwise the rows are converted with null filters, so no
      // client-side filtering is applied to added-table rows.
      if (addedRows != null)
      {
        return
          ClientSideFilterNamedArrayRows(owner,
                                         executionOptionsSelection,
                                         addedRows,
                                         objectDefinitionFields,
                                         objectDefinitionFields.Count,
                                         allToVisibleColumns,
                                         null,
                                         namedArrayPool,
                                         sparseArrayPool);
      }

      return Enumerable.Empty<ISparseArray>();
    }

    // #155 filtering on subset of fields 
    return partitionsToFetch
      .SelectMany(partition => FetchPartitionRows(partition, executionOptions.CancellationToken))
      .Concat(
             partitionsToFetch
               .SelectMany(partition => FetchAddedApplicationTableRows(partition, executionOptions.CancellationToken))
             )
      .Concat(
             predefinedDomainValues
               .Select
                 (
                   predefinedDomainValuesKey =>
                   {
                     // Runs lazily per predefined value, after all partition and added-table rows;
                     // looks up the resource code for this table and key under ShortNameResource.
                     var configurationValue =
                       PredefinedDomainValues.GetResourceCode
                         (owner,
                          executionOptions,
                          ShortNameResource,
                          objectDefinition.TableName,
                          predefinedDomainValuesKey.Key);

                     // Each row has four values in this order: table name, key, value and resource
                     // code. It is built from the outer pool and the uncloned execution options.
                     var sparseArray =
                       SparseArray.CreateWithPooling
                         (owner,
                          executionOptions,
                          4,
                          sparseArrayPool,
                          objectDefinition.TableName,
                          predefinedDomainValuesKey.Key,
                          predefinedDomainValuesKey.Value,
                          configurationValue
                         );

                     return sparseArray;
                   }
                 )
             );
  }

  #endregion Private methods

  /// <summary>
  /// Retrieves all rows and transfers them to an asynchronous enumerable.
  ///
  /// Used to PIPE resources.
  /// </summary>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions">Execution information.</param>
  /// <param name="oDataObjectDefinition">OData object definition.</param>
  /// <param name="allFields">All fields.</param>
  /// <param name="objectDefinitionFields">Columns in result set.</param>
  /// <param name="objectDefinition">Object definition.</param>
  /// <param name="fields">The fields.</param>
  /// <param name="queryObject">The query.</param>
  /// <param name="parameters">The parameters to substitute.</param>
  /// <param name="filters">The filterable fields, with their possible values.</param>
  /// <param name="sqlExecutionStep">The step within the plan.</param>
  /// <param name="fetchResult">The result set being filled.</param>
  /// <returns>Asynchronous enumerable.</returns>
  private IAsyncEnumerable<ISparseArray> FetchYieldUnfilteredInternal(GlobalState owner,
                                                                      ExecutionOptions executionOptions,
                                                                      ODataObjectDefinition oDataObjectDefinition,
                                                                      JsonDatabaseColumnDefinitionCollection allFields,
                                                                      DatabaseColumnDefinitionCollection objectDefinitionFields,
                                                                      ObjectDefinition objectDefinition,
                                                                      IColumnDefinitionCollection fields,
                                                                      QueryObject queryObject,
                                                                      ParameterList parameters,
                                                                      Dictionary<string, List<SimpleFilter>> filters,
                                                                      SqlExecutionStep sqlExecutionStep, YieldedResultSet fetchResult)
  {
    // Unlike FetchInternal, the URLs are not extended with an object service name, so partitions
    // are matched against the plain URLs.
    var fullServiceUrls = GetFullServiceUrls(executionOptions);
    Debug.Assert(fullServiceUrls is not null);

    var basePath =
      GetApiBasePathOrDefault(executionOptions);

    var allFieldTypes =
      GetWalkInfosForResource(owner, executionOptions, objectDefinition);

    // Used only by the debug asserts; the per-partition column count below comes from fetchResult
    // instead.
    var fields0 =
      objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

    // Only field allowed to be return by the provider.
    Debug.Assert(fields0.Count == fields.Count);
    Debug.Assert(fields0.Count == fields.Count);
    Debug.Assert(fields0.Count == objectDefinitionFields.Count);

    // Null means no partition chosen, which keeps every URL.
    var selectedPartitionsFromTableFunctionOrFilter =
      GetSelectedPartitionsFromTableFunctionOrFilter(executionOptions, filters);

    // The user did not specify a partition in a table function or filter. This really is an unsupported situation.
    if (fullServiceUrls.Length > 1 && selectedPartitionsFromTableFunctionOrFilter is null)
    {
      // The message names the provider abbreviation and table. The cast throws
      // InvalidCastException if objectDefinition is not an ApplicationTableBase, so this error
      // path requires that type.
      throw new DraritixException
        ($"Hierarchical ineffective query on '{this.Abbreviation}.{objectDefinition.TableName}'. Please add a WHERE on '{((ApplicationTableBase)objectDefinition).Parent}'",
         6128
        );
    }

    // Same selection rule as the synchronous path, but compared against the plain URLs.
    var partitionsToFetch =
      fullServiceUrls
        .Where(ftoFetch => selectedPartitionsFromTableFunctionOrFilter == null ||
                           selectedPartitionsFromTableFunctionOrFilter.Contains(ftoFetch))
        .ToArray();

    var predefinedDomainValues =
      objectDefinition.GetPredefinedDomainValues(owner, executionOptions, sqlExecutionStep);

    // Static async iterator that yields nothing, returned when no partition is selected.
    static
      async
        IAsyncEnumerable<ISparseArray>
        EmptyEnumerable
          (
          )
      {
        yield break;
      }

    // Returns before the select fields are built and also skips the predefined domain rows.
    if (partitionsToFetch.Length == 0)
    {
      return EmptyEnumerable();
    }

    var allToVisibleColumns =
      owner.GetApplicationObjectDefinition(objectDefinition.TableName)?.GetColumnsAllToVisible()!;

    // Serves only PredefinedDomainValueRows; each partition below takes its own pool from its
    // cloned options.
    var sparseArrayPool =
      executionOptions.GetSparseArrayObjectPool();

    // Same three-step field selection as in FetchInternal: container names of this table first,
    // then container-less fields either all or only those present as JSON columns.
    var selectFields =
      new HashSet<string>(StringComparer.OrdinalIgnoreCase);

    foreach (var dataContainerBaseApplicationField in
             fields.Cast<DatabaseColumn>()
               .Where(r => r.DataContainerBase is not null && string.Equals
                 (r.DataContainerBase.TableName, objectDefinition.TableName)))
    {
      selectFields.Add(dataContainerBaseApplicationField.DataContainerBase.Name);
    }

    if (selectFields.Count == 0)
    {
      foreach (var dataContainerBaseApplicationField in
               fields.Cast<DatabaseColumn>()
                 .Where(r => r.DataContainerBase is null))
      {
        selectFields.Add(dataContainerBaseApplicationField.Name);
      }
    }
    else
    {
      foreach (var dataContainerBaseApplicationField in
               fields.Cast<DatabaseColumn>()
                 .Where(r => r.DataContainerBase is null))
      {
        var fieldExists =
          objectDefinitionFields.OfType<JsonDatabaseColumnDefinition>().Any(
            r => string.Equals(r.Name, dataContainerBaseApplicationField.Name, StringComparison.OrdinalIgnoreCase));

        if (fieldExists)
        {
          selectFields.Add(dataContainerBaseApplicationField.Name);
        }
      }
    }

    // Lazy iterator: resource codes are looked up and rows pooled only when enumeration reaches
    // the end of the partition data.
    IEnumerable<ISparseArray> PredefinedDomainValueRows()
    {
      foreach (var predefinedDomainValuesKey in predefinedDomainValues)
      {
        var configurationValue =
          PredefinedDomainValues.GetResourceCode
            (owner,
             executionOptions,
             ShortNameResource,
             objectDefinition.TableName,
             predefinedDomainValuesKey.Key);

        yield return
          SparseArray.CreateWithPooling
            (owner,
             executionOptions,
             4,
             sparseArrayPool,
             objectDefinition.TableName,
             predefinedDomainValuesKey.Key,
             predefinedDomainValuesKey.Value,
             configurationValue
            );
      }
    }

    // The Select is lazy, so each PartitionData, with its cloned options and pool, is built only
    // when PartitionsToFetchEnumerableAsync enumerates the partitions.
    var data =
      PartitionsToFetchEnumerableAsync
      (
        executionOptions,
        partitionsToFetch
          .Select(
                 partition =>
                 {
                   var executionOptionsSelection =
                     executionOptions
                       .Clone(owner, executionOptions, "FetchYieldUnfilteredInternal");

                   var namedArrayPool =
                     new NamedArrayPool(100000);

                   var sparseArrayPool =
                     executionOptionsSelection.GetSparseArrayObjectPool();

                   // The partition code is carried into PartitionData alongside the rows.
                   var partitionCode =
                     GetPartitionCodeNotNull(partition, objectDefinition);

                   // Lazy: every service URL is fetched for this partition and the results are
                   // concatenated, as in FetchPartitionRows.
                   var edited =
                     fullServiceUrls
                       .SelectMany
                         (
                           ldummy =>
                             FetchDataOnePartition
                             (
                               owner,
                               executionOptionsSelection,
                               ldummy,
                               partition,
                               basePath,
                               allFieldTypes,
                               oDataObjectDefinition,
                               allFields,
                               queryObject,
                               parameters,
                               sqlExecutionStep,
                               null,
                               selectFields,
                               namedArrayPool
                             )
                         );

                   // Taken from the uncloned execution options; these fields drive conversion,
                   // while the column count comes from fetchResult.
                   var partitionFields =
                     objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

                   // fetchResult is only read for its field count here, which sizes each sparse
                   // array.
                   var filtered =
                     ClientSideFilterNamedArrayRows
                       (owner,
                        executionOptionsSelection,
                        edited,
                        partitionFields,
                        fetchResult.Fields.Count,
                        allToVisibleColumns,
                        filters,
                        namedArrayPool,
                        sparseArrayPool
                       );

                   // The filtered rows are exposed asynchronously with cancellation tied to this
                   // partition's cloned options.
                   return
                     new PartitionData
                     (
                       owner,
                       executionOptionsSelection,
                       DataContainerId,
                       Abbreviation,
                       partitionCode,
                       this,
                       filtered
                         .ToAsyncEnumerableCancellableThrough
                           (
                             owner,
                             executionOptionsSelection
                           )
                     );
                 }
               )
      );

    // Predefined domain rows follow all partition data. This path does not append rows from added
    // application tables.
    return data
      .Concat
        (
          PredefinedDomainValueRows()
            .ToAsyncEnumerableCancellableThrough
              (
                owner,
                executionOptions
              )
        );
  }
}
