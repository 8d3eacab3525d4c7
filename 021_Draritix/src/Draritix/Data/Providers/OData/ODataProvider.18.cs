/*
 * Lists table function parameter rows for an OData provider. It first passes on the rows already
 * registered, then adds one row per parameter found in each service's live metadata. The
 * registered rows set the highest row id, and generated rows continue numbering after it. Live
 * metadata is fetched once per distinct endpoint, API version and division. Each entity is matched
 * to registered object definitions by service URL, and each match, or a single empty placeholder
 * when there is none, gets its own set of parameter rows. The method is a lazy iterator, so no
 * metadata is fetched until the registered rows have been consumed.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

using IdentityModel;

using Draritix.Basics;
using Draritix.Data.Cache;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.Systems;
using Draritix.Data.Types;
using Draritix.Models;

using Microsoft.OData.Edm;
using Microsoft.Win32;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Implements provider generic interface for systems supporting OData.
/// </summary>
public abstract partial class ODataProvider
  : HttpBasedProvider
{
  /// <summary>
  /// Retrieves the table function information for the provided data container paths.
  /// </summary>
  /// <param name="globalState">State of the global.</param>
  /// <param name="executionOptions">The execution options.</param>
  /// <param name="executionStep">The execution step.</param>
  /// <returns></returns>
  public override IEnumerable<ISparseArray> GetDataContainerTableFunctions(
    GlobalState           globalState,
    ExecutionOptions      executionOptions,
    SqlExecutionStep      executionStep
  )
  {
    // Highest id among the registered rows; it stays 0 when there are none, so generated ids then
    // start at 1.
    var maxRowId = 0;

    foreach (var registeredRow in GetRegisteredTableFunctionParameterRows(globalState, executionOptions, executionStep))
    {
      // Column 1 holds the row id; a null conversion result compares false below and leaves the
      // maximum unchanged.
      var rowId = DataUtility.ConvertToInt32(globalState, executionOptions, registeredRow[1]);

      yield return registeredRow;

      if (rowId > maxRowId)
      {
        maxRowId = rowId.Value;
      }
    }

    // Example: registered ids 3, 7 and 5 give a maximum of 7, so the first generated row gets id
    // 8.
    var rowCounter = maxRowId + 1;

    var dataContainerMetadata  = GetDataContainerMetadata(globalState, executionOptions, executionStep);
    // Authentication entries are dropped before the cast, leaving only object definitions to group
    // by service URL.
    var dataContainerMetadata2 = dataContainerMetadata.Where(pair => ! pair.Value.IsAuthentication);

    var metadataAllEndpointsAllObjects =
      dataContainerMetadata2.
        ToDictionarySafe(
          globalState, executionOptions,
          pair => pair.Key,
          pair => (ODataObjectDefinition)pair.Value);

    // Several registered definitions can share one service URL; each yields its own set of parameter
    // rows.
    var metadataDistinctEndpointsAllObjects =
      metadataAllEndpointsAllObjects
        .Values
        .GroupBy(i => (string) i.ServiceUrlForSelect)
        .ToDictionarySafe(
          globalState, executionOptions,
          i => i.Key,
          i => i.ToArray());

    // Distinct drops repeated endpoint, version and division triples, so each metadata document is
    // read once per call.
    foreach (var metadataEndpoint in GetMetadataEndpoints(globalState, executionOptions, metadataAllEndpointsAllObjects).Distinct())
    {
      var endPoint   = metadataEndpoint.Item1;
      var apiVersion = metadataEndpoint.Item2;
      var division   = metadataEndpoint.Item3;
      var alias      = DataContainerAlias;

      // The cache key combines API version and division, so the same endpoint under another
      // version or division is cached separately.
      foreach (var edmEntityInformation in RetrieveMetadataFromUrl(
                        globalState
                      , executionOptions
                      , executionStep
                      , endPoint
                      , "Metadata" + apiVersion + division
                      , GetMetadataCacheSettings(globalState, executionOptions).CloneAndMerge(executionOptions, CacheType.MetadataCacheLongTerm)
                      , GetTableNameFuncs(globalState, executionOptions)
                      , 5
                   ))
      {
        if (edmEntityInformation.Fields == null)
        {
          // No idea which system table function parameters are useful for this type of entity.
          continue;
        }

        DraritixTrace.WriteLine(
            globalState
          , executionOptions
          , $"Add {edmEntityInformation.Fields.Count:N0} column definitions for object '{edmEntityInformation.Name}'."
          , "itgenoda415"
          );

        // e.g. "books"
        var serviceUrlForMetadata = endPoint.Replace("$metadata", edmEntityInformation.Name);
        var callSafeName          = edmEntityInformation.Name;
        var primaryKey            = edmEntityInformation.PrimaryKey;
        var objectType            = edmEntityInformation.ObjectType;

        // The flag ends up true only when neither URL form matches a registered definition; it
        // goes into the last column of each row.
        var isNotRegisteredAsSql = ! metadataDistinctEndpointsAllObjects.TryGetValue(serviceUrlForMetadata, out var metadataArray);

        if (isNotRegisteredAsSql)
        {
          // Workaround for missing versions.
          var serviceUrlForMetadataNew = serviceUrlForMetadata.Replace("{division}/", "beta/{division}/");

          // Example: "v1/{division}/books" is retried as "v1/beta/{division}/books".
          isNotRegisteredAsSql = ! metadataDistinctEndpointsAllObjects.TryGetValue(serviceUrlForMetadataNew, out metadataArray);

          if (isNotRegisteredAsSql)
          {
            DraritixTrace.WriteLine(
                globalState
              , executionOptions
              , $"Could not find object information for entity '{edmEntityInformation.Name}' with call safe name '{callSafeName}'."
              , "itgenoda416"
              );
          }
        }

        // A one-element array holding null makes the loop below run once with metadata null.
        // Unregistered entities therefore still get parameter rows, using the derived URL and the
        // entity's object type as fallbacks.
        metadataArray ??= new ODataObjectDefinition[1];

        // Now per representation.
        foreach (var metadata in metadataArray)
        {
          GetObjectName(
              globalState
            , executionOptions
            , serviceUrlForMetadata
            , apiVersion
            , division
            , callSafeName
            , out var dataObjectId
            , out var actualTableOwner
            , out var actualTableName
            );

          if (edmEntityInformation.Parameters != null)
          {
            // Position restarts at 0 for each definition, while rowCounter keeps rising across all
            // entities and endpoints, so ids stay unique within one enumeration.
            var position = 0;

            foreach (var edmParameter in edmEntityInformation.Parameters)
            {
              ISparseArray row;

              try
              {
                // True when the definition lists no parameters, or none with this name; names are
                // compared exactly and case-sensitively.
                var defined =
                    metadata?.TableFunctionParameters == null ||
                    ! (
                        from x in metadata.TableFunctionParameters
                        where x.Name == edmParameter.Name
                        select x).Any();

                row = new SparseArray(globalState, executionOptions, 17);
                row.Add(alias);
                row.Add(ObjectId);
                row.Add(rowCounter);
                row.Add(edmParameter.Name);
                row.Add(position);
                row.Add(edmParameter.DotnetDataType);
                row.Add(edmParameter.DatabaseDataType);
                row.Add(edmParameter.IsPresenceRequired);
                row.Add(DataUtility.ConvertToString(globalState, executionOptions, edmParameter.DefaultValue));
                row.Add(edmParameter.Documentation);
                row.Add(defined);
                row.Add(actualTableName);
                row.Add(actualTableName);
                // The table type comes from the definition, falling back to the entity's object
                // type when the definition gives none.
                row.Add((metadata?.TableType).IfNullOrEmpty(objectType));
                row.Add(actualTableOwner);
                row.Add(dataObjectId);
                row.Add(metadata?.ServiceUrlForSelect ?? serviceUrlForMetadata);
                row.Add(isNotRegisteredAsSql);

                // Counters advance only after every column was added, so a parameter that throws
                // consumes no id.
                rowCounter ++;
                position   ++;
              }
              catch (Exception e)
              {
                // Tags the exception with the parameter name; the bare throw then rethrows it with
                // its original stack trace.
                e.Data.AddOrKeepUntyped(
                    globalState
                  , executionOptions
                  , "draritix-odata-add-system-table-function-parameters-live-rows-name"
                  , edmParameter.Name
                );

                throw;
              }

              // The yield sits outside the try because C# does not allow yield return inside a try
              // block that has a catch clause.
              yield return row;
            }
          }
        }
      }
    }

  }

  /// <summary>
  /// Holds one static string predicate, a single value for the whole process shared by every
  /// provider instance.
  /// </summary>
  private static class NameFilters
  {
    public static Func<string, bool> Accept;
  }
}
