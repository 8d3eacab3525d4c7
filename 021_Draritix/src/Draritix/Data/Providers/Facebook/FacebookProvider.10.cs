/*
 * Builds rows for two virtual tables of the Facebook provider: rate-limit usage rows taken from
 * the provider's stored graph, marketing and insights usage statistics, and column-metadata rows
 * read from an endpoint's metadata URL. Both methods are lazy iterators, so nothing is built or
 * fetched until a caller enumerates them, and each row comes from a pool the caller passes in.
 * Usage rows share one seven-column layout, and a column that does not apply to a source holds
 * null. Metadata rows are fixed-position arrays, and when recursion is requested each listed
 * connection is fetched once more, one level deep.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

using Draritix.Basics;
using Draritix.Data.ConsoleApplication;
using Draritix.Data.Providers.Facebook.Metadata;
using Draritix.Data.Providers.OData;
using Draritix.Data.Provider;
using Draritix.Data.Provider.Configuration;
using Draritix.Data.Provider.Json;
using Newtonsoft.Json;
using Discretion2;

namespace Draritix.Data.Providers.Facebook
{
  public partial class FacebookProvider : JsonProviderFromHttpWithOAuthBase
  {
    /// <summary>
    /// Yields at most one graph row, then one row per marketing status, then one per insights
    /// status, in that order; if all three properties are null the sequence is empty. The columns,
    /// partition, parameters and additionalCallResultInformationConnector arguments are not read
    /// here.
    /// </summary>
    private IEnumerable<NamedArray> GetUsageRows(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition dbObjectDefinition, JsonDatabaseColumnDefinitionCollection columns, Partition partition, ParameterList parameters, AdditionalResultInformation additionalCallResultInformationConnector, NamedArrayPool namedArrayPool)
    {
      if (ApiUsageStatisticsUsage != null)
      {
        GraphRateLimitStatus usage = ApiUsageStatisticsUsage;

        // The capacity of 7 matches the seven named values added below, the same set and order in
        // every row this method yields.
        NamedArray result =
          NamedArray.CreateWithPooling(
            owner, executionOptions, namedArrayPool,
            7);

        result.AddSafe(owner, executionOptions,
          "Type", "graph");
        // The graph row fills only CallCount, TotalTime and TotalCpuTime and leaves Group and both
        // utilization columns null.
        result.AddSafe(owner, executionOptions,
          "Group", null);
        result.AddSafe(owner, executionOptions,
          "CallCount", usage.CallCountLoadPercentage);
        result.AddSafe(owner, executionOptions,
          "TotalTime", usage.TotalTimeLoadPercentage);
        result.AddSafe(owner, executionOptions,
          "TotalCpuTime", usage.CpuTimeLoadPercentage);
        result.AddSafe(owner, executionOptions,
          "AdAccountUtilizationPercentage", null);
        result.AddSafe(owner, executionOptions,
          "AppUtilizationPercentage", null);

        yield return result;
      }

      if (BusinessUsageStatisticsUsage != null)
      {
        // Each marketing status becomes its own row grouped by account name, with its load stored
        // in AdAccountUtilizationPercentage.
        foreach (MarketingRateLimitStatus marketingStatus in BusinessUsageStatisticsUsage)
        {
          NamedArray result =
            NamedArray.CreateWithPooling(
              owner, executionOptions, namedArrayPool,
              7);

          result.AddSafe(owner, executionOptions,
            "Type", "marketing");
          result.AddSafe(owner, executionOptions,
            "Group", marketingStatus.AccountName);
          result.AddSafe(owner, executionOptions,
            "CallCount", null);
          result.AddSafe(owner, executionOptions,
            "TotalTime", null);
          result.AddSafe(owner, executionOptions,
            "TotalCpuTime", null);
          result.AddSafe(owner, executionOptions,
            "AdAccountUtilizationPercentage", marketingStatus.LoadPercentage);
          result.AddSafe(owner, executionOptions,
            "AppUtilizationPercentage", null);

          yield return result;
        }
      }

      if (InsightsUsageStatisticsUsage != null)
      {
        foreach (InsightsRateLimitStatus insightsStatus in InsightsUsageStatisticsUsage)
        {
          NamedArray result =
            NamedArray.CreateWithPooling(
              owner, executionOptions, namedArrayPool,
              7);

          result.AddSafe(owner, executionOptions,
            "Type", "insights");
          result.AddSafe(owner, executionOptions,
            "Group", insightsStatus.AccountName);
          result.AddSafe(owner, executionOptions,
            "CallCount", null);
          result.AddSafe(owner, executionOptions,
            "TotalTime", null);
          result.AddSafe(owner, executionOptions,
            "TotalCpuTime", null);
          // Insights load goes into the same AdAccountUtilizationPercentage column as marketing
          // load; AppUtilizationPercentage is null in every row this method yields.
          result.AddSafe(owner, executionOptions,
            "AdAccountUtilizationPercentage", insightsStatus.AccountLoadPercentage);
          result.AddSafe(owner, executionOptions,
            "AppUtilizationPercentage", null);

          yield return result;
        }
      }
    }

    /// <summary>
    /// Fetches metadata JSON from metadataUrl and yields one 41-position row per field. Rows from
    /// connections follow all of this endpoint's own fields.
    /// </summary>
    private IEnumerable<ISparseArray> GetMetadataRows(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, String metadataUrl, String name, Boolean recurse)
    {
      ParameterList parameters = null;
      QueryObject queryObjectDetail = null;

      // Starts from the provider's metadata cache settings and merges in by-table caching and the
      // public-data flag.
      CacheSettings cacheSettings =
        GetMetadataCacheSettings(owner, executionOptions)
          .CloneAndMerge(owner, executionOptions, CacheType.ByTable, IsPublicDataSource);

      // The request runs unbatched, and its name is the endpoint name plus "Metadata", for example
      // "adsMetadata" for "ads". The returned statistics are used below to count each yielded row.
      String json =
        Get(owner, executionOptions, sqlExecutionStep, metadataUrl,
          "application/json", null, queryObjectDetail,
          null, cacheSettings, true /* nobatch */,
          false, parameters, out ExecutionStatistics executionStatistics,
          name + "Metadata");

      RootObject objectDetailRootObject;

      try
      {
        // A null response gives a null root object, so the method yields no rows.
        objectDetailRootObject =
          json == null ? null : JsonConvert.DeserializeObject<RootObject>(
            json, BasicJsonUtility.DefaultJsonSerializerSettings);
      }
      catch (Exception e)
      {
        // Before rethrowing, stores at most 4096 characters of the raw response in the exception's
        // Data. The bare throw keeps the original stack trace.
        e.Data.AddOrKeepUntyped(owner, executionOptions,
          "draritix-facebook-json", json?.CutOutWithEllipsis(4096));

        throw;
      }

      // A missing Metadata object yields nothing and logs nothing; the warning below is written
      // only when Metadata exists but has no Fields.
      if (objectDetailRootObject != null && objectDetailRootObject.Metadata != null)
      {
        List<Field> fields = objectDetailRootObject.Metadata.Fields;

        if (fields != null)
        {
          String alias = DataContainerAlias;

          foreach (Field field in fields)
          {
            // The 41 positions match the 41 assignments below, made in a fixed column order
            // through i; adding or removing one shifts every later column.
            SparseArray sparseArray =
              SparseArray.CreateWithPooling(
                owner, executionOptions, 8,
                41, sparseArrayPool);

            int i = 0;
            sparseArray[i++] = alias;                           // DATABASE
            sparseArray[i++] = ObjectId;                        // OBJECT_ID
            // PRIMARY_KEY is always 0 and REQUIRED_FLAG always false, so no metadata column is
            // marked as a key or as required.
            sparseArray[i++] = 0;                               // PRIMARY_KEY
            sparseArray[i++] = field.Name;                      // COLUMN_NAME
            sparseArray[i++] = null;                            // COLUMN_CAPTION
            sparseArray[i++] = field.Type;                      // COLUMN_TYPE
            sparseArray[i++] = null;                            // SCHEMA_NAME
            sparseArray[i++] = field.Description;               // COLUMN_DESCRIPTION

            sparseArray[i++] = null;                            // CALCULATION
            sparseArray[i++] = null;                            // COLUMN_DATA_TYPE
            sparseArray[i++] = null;                            // COLUMN_SIZE
            // field.Type is written a second time here, in an unlabeled position.
            sparseArray[i++] = field.Type;
            sparseArray[i++] = null;
            sparseArray[i++] = null;
            sparseArray[i++] = false;                           // REQUIRED_FLAG

            // IDENTIFIER is the endpoint name; for rows from a connection it is that connection's
            // key.
            sparseArray[i++] = name;                            // IDENTIFIER
            sparseArray[i++] = null;
            sparseArray[i++] = null;
            sparseArray[i++] = null;
            sparseArray[i++] = null;
            sparseArray[i++] = null;
            sparseArray[i++] = null;
            sparseArray[i++] = null;
            sparseArray[i++] = null;
            sparseArray[i++] = null;
            sparseArray[i++] = null;
            sparseArray[i++] = null;
            sparseArray[i++] = null;
            sparseArray[i++] = null;
            sparseArray[i++] = null;
            sparseArray[i++] = null;
            sparseArray[i++] = null;
            sparseArray[i++] = null;
            sparseArray[i++] = null;
            sparseArray[i++] = null;
            sparseArray[i++] = null;
            sparseArray[i++] = null;
            sparseArray[i++] = false;
            sparseArray[i++] = null;
            sparseArray[i++] = null;
            sparseArray[i++] = null;

            // Adds one logical IO row for each field just before it is yielded.
            IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep,
              executionStatistics, 1);

            yield return sparseArray;
          }
        }
        else
        {
          DraritixTrace.WriteLine(owner, executionOptions,
            $"Invalid result returned for endpoint '{name}'.", "itgenfpr070", LoggingLevel.Warning);
        }

        // Connections are followed only when recurse is true, and the nested call passes false, so
        // recursion stops after one level.
        if (recurse && objectDetailRootObject.Metadata.Connections != null)
        {
          foreach (KeyValuePair<String, String> connection in
            objectDetailRootObject.Metadata.Connections)
          {
            String connectKey = connection.Key;
            String connectValue = connection.Value;
            // Rewrites the connection URL with MetadataOrganizationsRegex, keeping capture groups
            // one to three, then appends "?metadata=1" to ask for that connection's metadata.
            String connectUrl = $"{MetadataOrganizationsRegex.Replace(connectValue, "$1$2$3")}?metadata=1";

            foreach (ISparseArray subitem in
              GetMetadataRows(owner, executionOptions, sqlExecutionStep, sparseArrayPool,
                  connectUrl,
                  connectKey, false))
            {
              yield return subitem;
            }
          }
        }
      }
    }
  }
}
