/*
 * Turns one page of a Chargebee JSON response into rows and decides whether another page follows.
 * For OData-style object definitions, four table names get special handling: each record under
 * BasePath yields one key/value row per property whose name starts with "cf_", tagged with the
 * record's id. Other tables use the inherited array or single-object extractors. Rows built one by
 * one here are finished by FillInPseudoColumnsDuringProcess, appended to rows, added to the
 * running rowsRetrieved total and reported to the statistics. A top-level next_offset value
 * becomes the URL of the next request.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.Chargebee;

public partial class ChargebeeProvider : ODataProvider
{
  /// <summary>
  /// Returns a pair: whether the caller should fetch again, and the URL to fetch. Here rows is only
  /// appended to and rowsRetrieved only increased, never cleared or reset, which is why the count
  /// comes in by ref.
  /// </summary>
  protected override (
    bool MoreDataAvailable, 
    string NextUrl)
    ReadDataFromJsonToken(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      JToken token,
      ExecutionStatistics executionStatistics,
      string basePath,
      List<JsonWalkInfo> allFieldTypes,
      List<NamedArray> rows,
      ObjectDefinition objectDefinition,
      JsonDatabaseColumnDefinitionCollection fields,
      QueryObject queryObject,
      ParameterList parameters,
      ref
      long rowsRetrieved,
      AdditionalResultInformation additionalResultInformation,
      string url,
      string partitionCode,
      HashSet<string> selectFields,
      string fullQualifiedNameOverrule
    )
  {
    // A null page adds no rows and stops paging, since there is no next_offset to read.
    if (token == null)
    {
      return (false, null);
    }

    try
    {
      // Only OData-style definitions carry the BasePath used below to locate records; any other
      // definition skips this block and goes to the generic extraction after it.
      if (objectDefinition is ODataObjectDefinition oDataObjectDefinition)
      {
        switch (objectDefinition.TableName)
        {
          // For table Y, each record becomes one row per "cf_" property, with the prefix cut off
          // the key. Example: a record {"id":"c1","cf_region":"EU","email":"x"} gives one row
          // customer_id=c1, key=region, value=EU, and email is ignored.
          case Y:
            foreach (JToken subToken1 in token.SelectTokens(oDataObjectDefinition.BasePath))
            {
              // A record without an id still produces rows, with a null customer_id.
              string customerId = subToken1["id"]
                ?.Value<string>();

              // Only direct properties of the record are checked, so "cf_" names inside nested
              // objects are not picked up.
              foreach (JProperty jProperty in subToken1.OfType<JProperty>()
                         .Where(x => x.Name.StartsWith("cf_")))
              {
                NamedArray row = new NamedArray
                {
                  { "customer_id", customerId },
                  { "key", jProperty.Name.Substring(3) },
                  {
                    "value", jProperty.Value
                      ?.Value<string>()
                  }
                };

                // Pseudo columns are filled from the whole record (subToken1), not from the single
                // property, so all rows from one record are filled from the same token.
                FillInPseudoColumnsDuringProcess(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  oDataObjectDefinition,
                  subToken1,
                  row,
                  fields,
                  additionalResultInformation,
                  selectFields,
                  fullQualifiedNameOverrule
                );

                rows.Add(row);

                // Statistics and the row counter move by one per emitted row, that is per custom
                // field, not per record: a record with three "cf_" properties adds 3.
                executionStatistics?.IncreaseLogicalSessionIORows(
                  owner,
                  executionOptions,
                  1
                );
                rowsRetrieved++;
              }
            }

            break;

          // Same unpacking as for Y, keyed by subscription_id, but here the key keeps the full
          // property name, so "cf_region" stays "cf_region".
          case Bk:
            foreach (JToken subToken in token.SelectTokens(oDataObjectDefinition.BasePath))
            {
              string subscriptionId = subToken["id"]
                ?.Value<string>();

              foreach (JProperty jProperty in subToken.OfType<JProperty>()
                         .Where(x => x.Name.StartsWith("cf_")))
              {
                NamedArray row = new NamedArray
                {
                  { "subscription_id", subscriptionId },
                  { "key", jProperty.Name },
                  {
                    "value", jProperty.Value
                      ?.Value<string>()
                  }
                };

                FillInPseudoColumnsDuringProcess(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  oDataObjectDefinition,
                  subToken,
                  row,
                  fields,
                  additionalResultInformation,
                  selectFields,
                  fullQualifiedNameOverrule
                );

                rows.Add(row);

                executionStatistics?.IncreaseLogicalSessionIORows(
                  owner,
                  executionOptions,
                  1
                );
                rowsRetrieved++;
              }
            }

            break;

          // Same pattern again, keyed by plan_id, with the key kept including its "cf_" prefix.
          case aV:
            foreach (JToken subToken in token.SelectTokens(oDataObjectDefinition.BasePath))
            {
              string planId = subToken["id"]
                ?.Value<string>();

              foreach (JProperty jProperty in subToken.OfType<JProperty>()
                         .Where(x => x.Name.StartsWith("cf_")))
              {
                NamedArray row = new NamedArray
                {
                  { "plan_id", planId },
                  { "key", jProperty.Name },
                  {
                    "value", jProperty.Value
                      ?.Value<string>()
                  }
                };

                FillInPseudoColumnsDuringProcess(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  oDataObjectDefinition,
                  subToken,
                  row,
                  fields,
                  additionalResultInformation,
                  selectFields,
                  fullQualifiedNameOverrule
                );

                rows.Add(row);

                executionStatistics?.IncreaseLogicalSessionIORows(
                  owner,
                  executionOptions,
                  1
                );
                rowsRetrieved++;
              }
            }

            break;

          // Same pattern again, keyed by addon_id, with the key kept including its "cf_" prefix.
          case O:
            foreach (JToken subToken in token.SelectTokens(oDataObjectDefinition.BasePath))
            {
              string addonId = subToken["id"]
                ?.Value<string>();

              foreach (JProperty jProperty in subToken.OfType<JProperty>()
                         .Where(x => x.Name.StartsWith("cf_")))
              {
                NamedArray row = new NamedArray
                {
                  { "addon_id", addonId },
                  { "key", jProperty.Name },
                  {
                    "value", jProperty.Value
                      ?.Value<string>()
                  }
                };

                FillInPseudoColumnsDuringProcess(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  oDataObjectDefinition,
                  subToken,
                  row,
                  fields,
                  additionalResultInformation,
                  selectFields,
                  fullQualifiedNameOverrule
                );

                rows.Add(row);

                executionStatistics?.IncreaseLogicalSessionIORows(
                  owner,
                  executionOptions,
                  1
                );
                rowsRetrieved++;
              }
            }

            break;

          // Any other table falls back to the same generic extraction used for non-OData
          // definitions further down.
          default:
            // An array page is handed over whole; anything else goes to the per-row extractor.
            JToken subToken2 = token as JArray;

            if (subToken2 != null)
            {
              // This extractor receives rows and returns a count, and that count alone updates the
              // statistics and the running total here.
              long rowsRetrieved2 = ExtractRowsFromJsonData(
                owner,
                executionOptions,
                sqlExecutionStep,
                objectDefinition,
                queryObject,
                parameters,
                rows,
                basePath,
                allFieldTypes,
                subToken2,
                fields,
                additionalResultInformation,
                partitionCode,
                selectFields,
                url,
                fullQualifiedNameOverrule
              );

              executionStatistics?.IncreaseLogicalSessionIORows(
                owner,
                executionOptions,
                rowsRetrieved2
              );

              rowsRetrieved += rowsRetrieved2;
            }
            else
            {
              // The per-row extractor yields each row together with the token it came from, and
              // that token is what the pseudo columns are filled from before the row is stored.
              foreach ((NamedArray Row, JToken SubToken) rowInfo in ExtractRowFromJsonData(
                         owner,
                         executionOptions,
                         sqlExecutionStep,
                         objectDefinition,
                         queryObject,
                         parameters,
                         basePath,
                         allFieldTypes,
                         token,
                         partitionCode,
                         url,
                         fullQualifiedNameOverrule
                       ))
              {
                FillInPseudoColumnsDuringProcess(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  objectDefinition,
                  rowInfo.SubToken,
                  rowInfo.Row,
                  fields,
                  additionalResultInformation,
                  selectFields,
                  fullQualifiedNameOverrule
                );

                rows.Add(rowInfo.Row);

                executionStatistics?.IncreaseLogicalSessionIORows(
                  owner,
                  executionOptions,
                  1
                );
                rowsRetrieved++;
              }
            }

            break;
        }

        // next_offset is read only from the top level of an object page, so an array-shaped page
        // never continues paging.
        string nextOffset = (token as JObject)?["next_offset"]
          ?.Value<string>();

        string nextOffsetUrl;
        bool hasNextOffset;

        // A missing or empty next_offset ends paging. Example: with next_offset "abc", the next
        // URL is url with an offset query parameter set to abc, and more data is reported as
        // available.
        if (!string.IsNullOrEmpty(nextOffset))
        {
          hasNextOffset = true;

          nextOffsetUrl = HttpHelper.AddQueryParameterToUrl(url, "offset", nextOffset);
        }
        else
        {
          hasNextOffset = false;

          nextOffsetUrl = null;
        }

        // Zero is passed to ReduceNextPreRequestDelayMs once for each page handled by this branch,
        // just before returning.
        int noDelayMs = 0;

        ReduceNextPreRequestDelayMs(
          owner,
          executionOptions,
          noDelayMs
        );

        // The URL is null whenever MoreDataAvailable is false, so the two parts of the result
        // never disagree.
        return
        (
          MoreDataAvailable:
          hasNextOffset,
          hasNextOffset ? nextOffsetUrl : null
        );
      }

      // Non-OData definitions get no per-table handling: the page is extracted as a whole array or
      // row by row, exactly as in the default case above.
      JToken tokenAsArray = token as JArray;

      if (tokenAsArray != null)
      {
        long rowsRetrieved2 = ExtractRowsFromJsonData(
          owner,
          executionOptions,
          sqlExecutionStep,
          objectDefinition,
          queryObject,
          parameters,
          rows,
          basePath,
          allFieldTypes,
          tokenAsArray,
          fields,
          additionalResultInformation,
          partitionCode,
          selectFields,
          url,
          fullQualifiedNameOverrule
        );

        executionStatistics?.IncreaseLogicalSessionIORows(
          owner,
          executionOptions,
          rowsRetrieved2
        );

        rowsRetrieved += rowsRetrieved2;
      }
      else
      {
        // Each yielded row is completed with pseudo columns from its own source token, then stored
        // and counted one at a time.
        foreach ((NamedArray Row, JToken SubToken) rowInfo in ExtractRowFromJsonData(
                   owner,
                   executionOptions,
                   sqlExecutionStep,
                   objectDefinition,
                   queryObject,
                   parameters,
                   basePath,
                   allFieldTypes,
                   token,
                   partitionCode,
                   url,
                   fullQualifiedNameOverrule
                 ))
        {
          FillInPseudoColumnsDuringProcess(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            rowInfo.SubToken,
            rowInfo.Row,
            fields,
            additionalResultInformation,
            selectFields,
            fullQualifiedNameOverrule
          );

          rows.Add(rowInfo.Row);

          executionStatistics?.IncreaseLogicalSessionIORows(
            owner,
            executionOptions,
            1
          );
          rowsRetrieved++;
        }
      }

      // This path follows the same next_offset rule as the OData branch, including ignoring array
      // pages.
      string nextOffset2 = (token as JObject)?["next_offset"]
        ?.Value<string>();

      string nextOffsetUrl2;
      bool hasNextOffset2;

      if (!string.IsNullOrEmpty(nextOffset2))
      {
        hasNextOffset2 = true;

        nextOffsetUrl2 = HttpHelper.AddQueryParameterToUrl(url, "offset", nextOffset2);
      }
      else
      {
        hasNextOffset2 = false;

        nextOffsetUrl2 = null;
      }

      int noDelayMs2 = 0;

      ReduceNextPreRequestDelayMs(
        owner,
        executionOptions,
        noDelayMs2
      );

      return
      (
        MoreDataAvailable:
        hasNextOffset2,
        hasNextOffset2 ? nextOffsetUrl2 : null
      );
    }
    catch (Exception ex)
    {
      // Before the exception propagates, basePath is recorded in its Data under a fixed key, so
      // whoever catches it can see which path was being read.
      ex.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-freshdesk-read-data-from-json-token-base-path",
        basePath
      );

      // A bare throw keeps the original stack trace. Rows already appended and increments already
      // made to rowsRetrieved before the failure are not undone.
      throw;
    }
  }
}
