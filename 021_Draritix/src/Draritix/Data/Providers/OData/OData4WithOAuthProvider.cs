/*
 * Reads OData 4.0 JSON responses for a provider that also handles OAuth. One method turns a
 * possibly-JSON error body into error processing instructions. The other pulls rows out of one
 * response page and reports whether another page must be requested. Rows come from the page's
 * "value" array when it has one; otherwise the page object itself is read as rows. The method
 * returns the "@odata.nextLink" URL so that a following request can fetch the next page, and
 * rowsRetrieved is passed by reference so it carries a running total across pages.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Draritix.Basics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.OData;

  /// <summary>
  /// OData 4.0 provider with OAuth support.
  /// </summary>
  public abstract class OData4WithOAuthProvider: ODataWithOAuthProvider
  {
    /// <summary>
    /// Check in head or body for an error message.
    /// </summary>
    public override ODataErrorProcessingInstructions GetErrorFromResponseContent(
      GlobalState                 owner
      , ExecutionOptions          executionOptions
      , SqlExecutionStep          sqlExecutionStep
      , string htmlText
      , ObjectDefinition          objectDefinition
      , QueryObject               queryObject
      , string                    partitionCode
      , HttpWebResponse           httpWebResponse
      , ParameterList             parameters
      , string                    url
      , DateTime                  occurredUtc
    )
    {
      // Bodies that do not look like JSON, such as an HTML error page, fall through to the final
      // return null, meaning no OData error could be read from the content.
      if (DataUtility.IsTextPossiblyJson(htmlText))
      {
        OData4Error data;

        try
        {
          data = JsonConvert.DeserializeObject<OData4Error>(htmlText);
        }
        catch (Exception exc)
        {
          // Before rethrowing, at most 4096 characters of the raw body are attached to the
          // exception data under a fixed key, so the text that failed to parse shows up in
          // diagnostics without making the exception huge; a null body is recorded as null.
          exc.Data.AddOrKeepUntyped(owner, executionOptions,"draritix-odata-error-json", htmlText == null ? null : htmlText.CutOutWithEllipsis(4096));

          // A bare throw keeps the original stack trace of the deserialization failure.
          throw;
        }
      
        return new ODataErrorProcessingInstructions(data);
      }

      return null;      
    }

    /// <summary>
    /// Uit JTOKEN van het JSON bestand moet data geextraheerd worden.
    /// </summary>
    protected override (bool continueWithNewRequests, string url) ReadDataFromJsonToken(
      GlobalState                   owner
      , ExecutionOptions            executionOptions
      , SqlExecutionStep            sqlExecutionStep
      , JToken                      token
      , ExecutionStatistics         executionStatistics
      , string                      basePath
      , List<JsonWalkInfo>          allFieldTypes
      , List<NamedArray>            rows
      , ObjectDefinition            objectDefinition
      , JsonDatabaseColumnDefinitionCollection        fields      // Not rewritten can be PCD or DCD collection.
      , QueryObject                 queryObject
      , ParameterList               parameters
      , ref long                    rowsRetrieved
      , AdditionalResultInformation additionalResultInformation
      , string                      url
      , string                      partitionCode              // Not rewritten.
      , HashSet<string>             selectFields               // Not rewritten.
      , string                      fullQualifiedNameOverrule  // For older versions, only simple name is returned.
      , NamedArrayPool              namedArrayPool
    )
    {
      try
      {
        bool   continueWithNewRequests;
        string nextLink;

        // A null token adds no rows and ends paging with a null URL.
        if (token == null)
        {
          continueWithNewRequests = false;
          nextLink                = null;
        }
        else
        {
          // OData 4 wraps collection results in a "value" array, and its presence decides between
          // extracting many rows at once and handling the page as a single object.
          var valueToken = token["value"];

          if (valueToken != null)
          {
            var rowsAdditional = ExtractRowsFromJsonData(
              owner
              , executionOptions
              , sqlExecutionStep
              , objectDefinition
              , queryObject
              , parameters
              , rows
              , basePath
              , allFieldTypes
              , valueToken
              , fields
              , additionalResultInformation
              , partitionCode
              , selectFields
              , url
              , fullQualifiedNameOverrule
              , namedArrayPool
            );

            // Statistics grow by this page's count only, while rowsRetrieved, passed by ref,
            // accumulates over all pages.
            IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep,  executionStatistics, rowsAdditional);

            rowsRetrieved += rowsAdditional;
          }
          else
          {
            // Could be dataless error response.

            var extractNamedArrayRows =
              ExtractRowFromJsonData(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject, parameters, basePath, allFieldTypes, token, partitionCode, url, fullQualifiedNameOverrule                , namedArrayPool
            );

            // Each extracted item keeps both the raw JSON row and the processed values; both go to
            // the pseudo-column step, but only the processed row is added to rows, and the
            // counters rise by one per item.
            foreach (var extractNamedArrayRow in extractNamedArrayRows)
            {
              global::A.H.FillInPseudoColumnsDuringProcess(
                owner
                , executionOptions
                , sqlExecutionStep
                , objectDefinition
                , extractNamedArrayRow.namedArrayStraightFromJsonRow
                , extractNamedArrayRow.namedArrayProcessedValues
                , fields
                , additionalResultInformation
                , selectFields
                , fullQualifiedNameOverrule 
              );

              rows.Add(extractNamedArrayRow.namedArrayProcessedValues);

              IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep,  executionStatistics, 1);
            
              rowsRetrieved++;
            }
          }
        
          // The next link is read in both branches. For example, a page carrying "@odata.nextLink"
          // yields (true, that URL), while a last page without it, or with an empty value, yields
          // (false, null or empty).
          nextLink                = token.Value<string>("@odata.nextLink");
          continueWithNewRequests = !string.IsNullOrEmpty(nextLink);
        }

        DraritixTrace.WriteLine(
          owner
          , executionOptions
          , StringifyFormat.FormatSafe("Total number of retrieved rows is {0:N0}.", rowsRetrieved)
          , "itgenodr030"
          , null
          , null
          , null
          , null
          , LoggingLevel.Debug
          , LoggingTags.OAuthTags
        );
      
        return (continueWithNewRequests: continueWithNewRequests, url: nextLink);
      }
      catch (Exception exc)
      {
        // The running row count, the request URL and the partition code are attached to any
        // failure before it is rethrown, so the page that failed can be identified.
        exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-read-json-rows-retrieved", rowsRetrieved);
        exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-read-json-url",             url);
        exc.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odata-read-json-partition-code",  partitionCode);
        
        throw;
      }
    }
    
  }
