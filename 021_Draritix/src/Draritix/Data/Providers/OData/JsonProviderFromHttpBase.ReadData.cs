using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Xml;


using Draritix.Basics;

using Draritix.Data;


using Newtonsoft.Json;

using NJsonSchema;
using NJsonSchema.Annotations;

using NSwag;

using System.Text.RegularExpressions;

using Draritix.Data.Providers.Http;

using Newtonsoft.Json.Linq;


namespace Draritix.Data.Providers.OData;

/// <summary>
/// Provider for reading JSON APIs.
/// 
/// Uses HTTP/HTTPS protocol. 
/// 
/// IMPORTANT: The understanding for Control Self Assessment is the
///            responsibility of the integrator; the tool allows
///            for Transport Layer Security yet can be operated in
///            unprotected mode when configured that way.
/// </summary>
// ReSharper disable once InconsistentNaming
public abstract partial class JsonProviderFromHttpBase
    : HttpBasedProvider,
      IJsonConsumingProvider
{
  /// <summary>
  /// Reads information from a JSON token.
  /// </summary>
  /// 
  /// <param name="owner">Owner of the execution sequence - provides timeouts and tracing.</param>
  /// <param name="executionOptions">Modifiable options for the execution.</param>
  /// <param name="sqlExecutionStep">Chosen execution step within the parent sequence - can track rows.</param>
  /// <param name="token">The Json token containing the records.</param>
  /// <param name="executionStatistics">Statistics to update.</param>
  /// <param name="basePath">The base path - reduces the JSON elements to inspect.</param>
  /// <param name="allFieldTypes">The list of fields to retrieve and convert.</param>
  /// <param name="rows">Rows retrieved.</param>
  /// <param name="objectDefinition">Selected object.</param>
  /// <param name="fields">Requested fields to return.</param>
  /// <param name="queryObject">Query object for optimizing the retrieval.</param>
  /// <param name="parameters">Optional input values for the hierarchical child records.</param>
  /// <param name="rowsRetrieved">Rows retrieved; lazy-loading in case there could be more parts.</param>
  /// <param name="additionalResultInformation">Additional result information.</param>
  /// <param name="url">Source URL.</param>
  /// <param name="partitionCode">Partition code; may be hierarchical.</param>
  /// <param name="selectFields">Fields to retrieve.</param>
  /// <param name="fullQualifiedNameOverrule">In case this object is retrieved via a pseudo column.</param>
  /// <param name="namedArrayPool">Pool for named array reuse.</param>
  /// <returns>True on success.</returns>
  protected virtual (bool, string) ReadDataFromJsonToken(GlobalState                     owner, ExecutionOptions   executionOptions, SqlExecutionStep sqlExecutionStep,
                                                         JsonValueRef                    token, ExecutionStatistics executionStatistics,
                                                         string                          basePath, List<JsonWalkInfo> allFieldTypes, List<NamedArray>  rows, ObjectDefinition objectDefinition,
                                                         JsonDatabaseColumnDefinitionCollection fields, QueryObject queryObject, ParameterList parameters, ref long rowsRetrieved,
                                                         AdditionalResultInformation additionalResultInformation, 
                                                         string                         url, string                  partitionCode, HashSet<string> selectFields, string fullQualifiedNameOverrule,
                                                         NamedArrayPool                 namedArrayPool)
  {
    object rowLock;
    
    // The returned pair is (another page exists, next link), not a success flag. Only the
    // "results" branch with a scalar "__next" can return true. Every other path, including a null
    // token, reports no further page.
    try
    {
      if (token != null)
      {
        // The outer "d" is unwrapped only when the token is an object that has it. Otherwise the
        // token is used unchanged.
        if (token.IsObject)
        {
          // A resource uses the outer "d" for wrapping.

          var outerDToken = token["d"];

          if (outerDToken != null)
          {
            token = outerDToken;
          }
        }

        // No need to list all properties: the ones of interest would be extracted.

        if (token.IsArray)
        {
          // Here the whole array goes to the single-row extractor rather than the multi-row one.
          // The early return keeps the generic array branch below from reading the same token
          // again.
          if (objectDefinition is ODataObjectDefinition odataObjectDefinition &&
              odataObjectDefinition.TreatArrayResponseAsSingleRow)
          {
            // Assumption: an array at the a) root level or b) subtoken is a set of rows.

            foreach (var rowTuple in ExtractRowFromJsonData(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject, parameters,
                                                            basePath, allFieldTypes, token,
                                                            partitionCode, url, fullQualifiedNameOverrule, namedArrayPool))
            {
              FillInPseudoColumnsDuringProcess(owner, executionOptions, sqlExecutionStep, objectDefinition, rowTuple.Item2, rowTuple.Item1,
                                               fields,
                                               additionalResultInformation,
                                               selectFields,
                                               fullQualifiedNameOverrule);
              rows.Add(rowTuple.Item1);
              IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, 1);
              // Rows are counted one at a time here, matching the per-row statistics update above.
              rowsRetrieved++;
            }

            return (false, null);
          }
        }

        if (token.IsArray)
        {
          // Assumption: an array at the a) root level or b) subtoken is a set of rows.

          var extractedRows =
            ExtractRowsFromJsonData(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject, parameters,
                                    rows, basePath, allFieldTypes, token, fields,
                                    additionalResultInformation,
                                    partitionCode,
                                    selectFields,
                                    url, fullQualifiedNameOverrule, namedArrayPool);

          IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, extractedRows);

          rowsRetrieved += extractedRows;

          return (false, null);
        }

        // OData verbose collections arrive as an object with a "results" array and an optional
        // "__next" paging link.
        var results = token["results"];

        if ((results != null) &&
            results.IsArray)
        {
          var extractedRows =
            ExtractRowsFromJsonData(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject, parameters,
                                    rows, basePath, allFieldTypes, results, fields,
                                    additionalResultInformation,
                                    partitionCode,
                                    selectFields,
                                    url, fullQualifiedNameOverrule, namedArrayPool);

          IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, extractedRows);

          rowsRetrieved += extractedRows;

          try
          {
            var nextToken = token["__next"];

            // Without "__next" this is the last page.
            if (nextToken == null)
            {
              return (false, null);
            }

            // Just "var nextToken = result["__next"].Value<string>();":
            // Newtonsoft.Json.JsonReaderException: Error reading string. Unexpected token: StartObject. Path 'decisions.__next'.
            // The root is apparently qualified.

            if (nextToken.IsScalar)
            {
              var nextUrlPart = nextToken.ToObject<string>();

              // An empty link is treated as the end of paging, so the caller never requests an
              // empty URL.
              return (!string.IsNullOrEmpty(nextUrlPart), nextUrlPart);
            }
            else
            {
              // Some OData services return a JSON-object with .. yes an "error", in case
              // of temporary errors / service no response failures. Nice of course.

              var nextTokenText = nextToken.ToString();

              string errorCode;
              string message;
              string hint;
              
              // The payload text is matched literally, quotes and spacing included, so any change
              // in wording or layout falls through to the generic error below.
              if (nextTokenText.Contains(@"""value"": ""A problem has occurred. The cause of this issue will be investigated as soon as possible."""))
              {
                errorCode = "itgenoda897";
                message   = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor491_user_message");
                hint      = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_eor491_hint");
              }
              else
              {
                // Some OData services return a JSON-object with .. yes an "error", for
                // [no results] at all. Nice huh.

                errorCode = "itgenoda456";
                message   = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_oda456");
                hint      = null;
              }

              // This is null when no object definition was passed. The exception is then raised
              // without a location.
              var runCode = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

              var ex = new DraritixSystemException(owner, executionOptions, errorCode, message, kindRequest: hint, naturalKey: runCode);
              // The raw "__next" payload is kept on the exception so the service error can be
              // inspected.
              ex.Data.AddOrKeepUntyped(owner, executionOptions, key: "draritix-odata-read-json-text", nextTokenText);

              throw ex;
            }
          }
          catch (InvalidCastException)
          {
            throw;
          }
        }

        // Every result is an object (with .. yes an "__metadata") don't mess with the superfluous array ... Fast code:

        JsonValueRef subTokenObject;

        // An object carrying "__metadata" is a single entity and is read as one source of rows.
        if (token.Select("__metadata") != null)
        {
          // The child itself has the __metadata.

          subTokenObject = token;
        }
        else if (token.IsObject &&
                 token.Children.Count != 1)
        {
          // Some JToken wrappers return an object with all results inside, others the children result.

          subTokenObject = token;
        }
        else
        {
          // The single child replaces the wrapper as the source of rows.
          subTokenObject = token.FirstChildRaw;
        }

        // The shared rows list is filled from several workers, so additions must go through the
        // lock.
        if (GetMaxParallelFillPseudoColumns(owner, executionOptions) > 1)
        {
          rowLock = new Object();

          try
          {
            var pOptions = new ParallelOptions()
            {
              MaxDegreeOfParallelism = GetMaxParallelFillPseudoColumns(owner, executionOptions),
            };
            
            ParallelUtility.ForEachWithAggregatedExceptions(owner, executionOptions,
                                                            ExtractRowFromJsonData(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject, parameters,
                                                                                   basePath,
                                                                                   allFieldTypes, subTokenObject,
                                                                                   partitionCode, url, fullQualifiedNameOverrule, namedArrayPool),
                                                            pOptions,
                                                            (r,
                                                             parallelLoopState,
                                                             i) =>
                                                            {
                                                              FillInPseudoColumnsDuringProcess(owner,
                                                                                               executionOptions, sqlExecutionStep,
                                                                                               objectDefinition, r.Item2, r.Item1,
                                                                                               fields,
                                                                                               additionalResultInformation,
                                                                                               selectFields,
                                                                                               fullQualifiedNameOverrule);

                                                              // List<T> is not safe for concurrent writes. Without
                                                              // the lock, rows could be lost or the list
                                                              // corrupted.
                                                              lock (rowLock)
                                                              {
                                                                rows.Add(r.Item1);
                                                              }
                                                            },
                                                            false,
                                                            true,
                                                            true);
          }
          catch (AggregateException ae)
          {
            // Capture and Throw rethrow the simplified exception with its own stack trace kept.
            // The outer catch then still adds the read context.
            ExceptionDispatchInfo.Capture(ErrorConstants.SimplifyAggregateException(owner, executionOptions, ae)).Throw();
          }

          long c = rows.Count;
          IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, c);
          rowsRetrieved += c;
        }
        else
        {
          foreach (var rowTuple in ExtractRowFromJsonData(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject, parameters,
                                                          basePath,
                                                          allFieldTypes, subTokenObject,
                                                          partitionCode, url, fullQualifiedNameOverrule, namedArrayPool))
          {
            FillInPseudoColumnsDuringProcess(owner, executionOptions, sqlExecutionStep, objectDefinition, rowTuple.Item2, rowTuple.Item1, 
                                             fields,
                                             additionalResultInformation,
                                             selectFields,
                                             fullQualifiedNameOverrule);

            rows.Add(rowTuple.Item1);
          
            IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, 1);
            rowsRetrieved++;
          }
        }
                
        return (false, null);
      }

      return (false, null);
    }
    catch (Exception ex)
    {
      // The context is added before rethrowing. rowsRetrieved holds the count reached before the
      // failure, which shows how far the read got.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, key: "draritix-odata-read-data-from-json-token-base-path", basePath);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, key: "draritix-odata-read-json-rows-retrieved", rowsRetrieved);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, key: "draritix-odata-read-json-url", url);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, key: "draritix-odata-read-json-partition-code", partitionCode);
      // A bare throw keeps the original stack trace.
      throw;
    }
  }

  /// <summary>
  /// Reads information from a XML document.
  /// </summary>
  /// 
  /// <param name="owner">Owner of the execution sequence - provides timeouts and tracing.</param>
  /// <param name="executionOptions">Modifiable options for the execution.</param>
  /// <param name="sqlExecutionStep">Chosen execution step within the parent sequence - can track rows.</param>
  /// <param name="xmlDocument">The XML document containing the records.</param>
  /// <param name="executionStatistics">Statistics to update.</param>
  /// <param name="basePath">The base path - reduces the JSON elements to inspect.</param>
  /// <param name="allFieldTypes">The list of fields to retrieve and convert.</param>
  /// <param name="rows">Rows retrieved.</param>
  /// <param name="objectDefinition">Selected object.</param>
  /// <param name="fields">Requested fields to return.</param>
  /// <param name="queryObject">Query object for optimizing the retrieval.</param>
  /// <param name="parameters">Optional input values for the hierarchical child records.</param>
  /// <param name="rowsRetrieved">Rows retrieved; lazy-loading in case there could be more parts.</param>
  /// <param name="additionalResultInformation">Where to announce e.g. paging.</param>
  /// <param name="url">Source URL.</param>
  /// <param name="partitionCode">Partition code; may be hierarchical.</param>
  /// <param name="selectFields">The fields indicated in the start of the SELECT.</param>
  /// <param name="namedArrayPool">Pool for named array reuse.</param>
  /// <returns>True on success.</returns>
  protected virtual (bool, string) ReadDataFromXmlDocument(GlobalState                   owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
                                                           System.Xml.XmlDocument        xmlDocument, ExecutionStatistics executionStatistics, string basePath,
                                                           List<JsonWalkInfo>            allFieldTypes, List<NamedArray> rows,
                                                           ObjectDefinition              objectDefinition, JsonDatabaseColumnDefinitionCollection fields, QueryObject queryObject,
                                                           ParameterList                 parameters, ref long rowsRetrieved, AdditionalResultInformation additionalResultInformation,
                                                           string                        url, string partitionCode, HashSet<string> selectFields,
                                                           NamedArrayPool                namedArrayPool)
  {
    try
    {
      if (xmlDocument !=
          null)
      {
        // The prefixes "atom", "m" and "d" are the ones used in the XPath queries of
        // ExtractRowFromXmlData. Renaming one here breaks those lookups.
        var nsmgr = new System.Xml.XmlNamespaceManager(xmlDocument.NameTable);
        nsmgr.AddNamespace("atom", "http://www.w3.org/2005/Atom");
        nsmgr.AddNamespace("m", "http://schemas.microsoft.com/ado/2007/08/dataservices/metadata");
        nsmgr.AddNamespace("d", "http://schemas.microsoft.com/ado/2007/08/dataservices");

        // Only entries directly under a root Atom feed are read. A document whose root is a single
        // entry yields no rows.
        var entries = xmlDocument.SelectNodes("/atom:feed/atom:entry", nsmgr);

        if (entries != null)
        {
          var extractedRows =
            ExtractRowsFromXmlData(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject, parameters,
                                   rows, basePath, allFieldTypes,
                                   entries, nsmgr,
                                   fields,
                                   additionalResultInformation,
                                   partitionCode,
                                   selectFields,
                                   url, namedArrayPool);

          IncreaseLogicalSessionIORows(owner, executionOptions, sqlExecutionStep, executionStatistics, extractedRows);

          rowsRetrieved += extractedRows;
        }

        // Atom paging links are not followed, so the XML read always reports no further page.
        return (false, null);
      }

      return (false, null);
    }
    catch (Exception ex)
    {
      ex.Data.AddOrKeepUntyped(owner, executionOptions, key: "draritix-odata-read-xml-base-path", basePath);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, key: "draritix-odata-read-xml-rows-retrieved", rowsRetrieved);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, key: "draritix-odata-read-xml-url", url);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, key: "draritix-odata-read-xml-partition-code", partitionCode);
      throw;
    }
  }

  /// <summary>
  /// Extracts rows from raw data and use them to populate a table.
  /// </summary>
  /// 
  /// <param name="owner">Owner of the execution sequence - provides timeouts and tracing.</param>
  /// <param name="executionOptions">Modifiable options for the execution.</param>
  /// <param name="sqlExecutionStep">Chosen execution step within the parent sequence - can track rows.</param>
  /// <param name="objectDefinition">Selected object.</param>
  /// <param name="queryObject">Query object for optimizing the retrieval.</param>
  /// <param name="parameters">Optional input values for the hierarchical child records.</param>
  /// <param name="basePath">The base path - reduces the JSON elements to inspect.</param>
  /// <param name="allFieldTypes">The list of fields to retrieve and convert.</param>
  /// <param name="rows">List of rows to append the newly extracted rows at.</param>
  /// <param name="entries">Use these XML nodes to extract data from.</param>
  /// <param name="nsmgr">Namespace manager for the XML document.</param>
  /// <param name="fields">Requested fields to return. </param>
  /// <param name="additionalInfo">For selective retrieval of e.g. paging or other, adds information regarding returned data.</param>
  /// <param name="partitionCode">Partition code; may be hierarchical.</param>
  /// <param name="selectFields">The fields indicated in the start of the SELECT.</param>
  /// <param name="url">Source URL.</param>
  /// <param name="namedArrayPool">Pool for named array reuse.</param>
  /// <returns>Number of extracted rows.</returns>
  protected long ExtractRowsFromXmlData(GlobalState              owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
                                        ObjectDefinition         objectDefinition, QueryObject queryObject, ParameterList parameters,
                                        List<NamedArray>         rows, string basePath, List<JsonWalkInfo> allFieldTypes, XmlNodeList entries,
                                        System.Xml.XmlNamespaceManager nsmgr, JsonDatabaseColumnDefinitionCollection fields,
                                        AdditionalResultInformation additionalInfo, string partitionCode, HashSet<string> selectFields, 
                                        string url, NamedArrayPool namedArrayPool)
  {
    try
    {
      long rowsRetrieved = 0;

      int maxParallel = GetMaxParallelFillPseudoColumns(owner, executionOptions);
      
      // With a limit of one or less, entries are processed sequentially in document order.
      if (maxParallel > 1)
      {
        // At first, this does a sequence of extract jobs at parallel.

        var rowLock = new Object();

        try
        {
          var pOptions = new ParallelOptions()
          {
            MaxDegreeOfParallelism = maxParallel,
          };
          
          // SelectMany flattens the rows of every entry into one sequence, which the parallel loop
          // consumes.
          ParallelUtility.ForEachWithAggregatedExceptions(
            owner, executionOptions,
            entries.Cast<XmlNode>().SelectMany<XmlNode, (NamedArray, XmlNode)>((i) =>
              ExtractRowFromXmlData(owner, executionOptions, objectDefinition, queryObject, parameters,
                                    basePath, allFieldTypes, i, nsmgr,
                                    partitionCode, url, namedArrayPool)),
            pOptions,
            (rt,
             parallelLoopState,
             i) =>
            {
              // Pseudo columns are filled per row before the row is published to the shared list.
              FillInPseudoColumnsDuringProcessXml(owner, executionOptions, objectDefinition, rt.Item2, rt.Item1, fields,
                                                  additionalInfo,
                                                  selectFields);

              lock (rowLock)
              {
                rows.Add(rt.Item1);
              }

              // The counter is a captured local written from several workers, so it needs an
              // atomic increment.
              Interlocked.Increment(ref rowsRetrieved);
            },
            false,
            true,
            true);
        }
        catch (AggregateException ae)
        {
          ExceptionDispatchInfo.Capture(ErrorConstants.SimplifyAggregateException(owner, executionOptions, ae)).Throw();
        }
      }
      else
      {
        foreach (XmlNode entry in entries)
        {
          foreach (var row in ExtractRowFromXmlData(owner, executionOptions, objectDefinition, queryObject, parameters, basePath,
                                                    allFieldTypes, entry, nsmgr,
                                                    partitionCode, url, namedArrayPool))
          {
            FillInPseudoColumnsDuringProcessXml(owner, executionOptions, objectDefinition, row.Item2, row.Item1, fields, additionalInfo, selectFields);

            rows.Add(row.Item1);
          }

          // Entries are counted, not rows. With the base ExtractRowFromXmlData yielding one row
          // per entry, this matches the per-row count of the parallel branch.
          rowsRetrieved++;
        }
      }

      return rowsRetrieved;
    }
    catch (Exception ex)
    {
      ex.Data.AddOrKeepUntyped(owner, executionOptions, key: "draritix-odata-extract-rows-from-data-base-path", basePath);
      throw;
    }
  }


  /// <summary>
  /// Extracts the rows from the specified XML data.
  /// </summary>
  /// 
  /// <param name="owner">Owner of the execution sequence - provides timeouts and tracing.</param>
  /// <param name="executionOptions">Modifiable options for the execution.</param>
  /// <param name="objectDefinition">Selected object.</param>
  /// <param name="queryObject">Query object for optimizing the retrieval.</param>
  /// <param name="parameters">Optional input values for the hierarchical child records.</param>
  /// <param name="basePath">The base path - reduces the XML elements to inspect.</param>
  /// <param name="allFieldTypes">The list of fields to retrieve and convert.</param>
  /// <param name="xmlNode">The imported XML node to use to extract rows from.</param>
  /// <param name="nsmgr">Namespace manager for the XML document.</param>
  /// <param name="partitionCode">Partition code; may be hierarchical.</param>
  /// <param name="url">Source URL.</param>
  /// <param name="namedArrayPool">Pool for named array reuse.</param>
  /// <returns>Extracted rows.</returns>
  protected virtual IEnumerable<(NamedArray, XmlNode)> ExtractRowFromXmlData(
    GlobalState              owner,         ExecutionOptions executionOptions,
    ObjectDefinition         objectDefinition,
    QueryObject              queryObject,   ParameterList    parameters,   string basePath, List<JsonWalkInfo> allFieldTypes,
    XmlNode                  xmlNode,
    System.Xml.XmlNamespaceManager nsmgr,
    string                   partitionCode, string           url,
    NamedArrayPool           namedArrayPool)
  {
    // Atom rows are always taken from the entry properties, so a base path cannot be applied and
    // is rejected.
    if (!string.IsNullOrEmpty(basePath))
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda842", $"Non-empty base path '{basePath}' not supported.");
    }

    var baseXmlNode = xmlNode;

    // The row is sized to the number of requested fields, one slot per field.
    var row = NamedArray.CreateWithPooling(owner, executionOptions, namedArrayPool, allFieldTypes.Count);
    foreach (var fieldType in allFieldTypes)
    {
      XmlNode matchingProperty;

      if (!string.IsNullOrEmpty(fieldType.Path))
      {
        // Can't handle complexities in XmlDocument.

        if (fieldType.Path.Contains('/'))
        {
          throw new DraritixSystemException(owner, executionOptions, "itgenoda787", $"The column path '{fieldType.Path}' is not supported.");
        }

        // The lookup uses the path when one is given, but the value is always stored under the
        // field name.
        matchingProperty = baseXmlNode.SelectSingleNode($"atom:content/m:properties/d:{fieldType.Path}", nsmgr);
      }
      else
      {
        matchingProperty = baseXmlNode.SelectSingleNode($"atom:content/m:properties/d:{fieldType.Name}", nsmgr);
      }

      if (matchingProperty != null)
      {
        // For an element node Value is null, so the text comes from InnerText. An element with no
        // content gives an empty string, which is still converted and stored. Only a missing
        // element leaves the field unset.
        object matchingValue = matchingProperty.Value;

        if (matchingValue == null &&
            matchingProperty.InnerText != null)
        {
          matchingValue = matchingProperty.InnerText;
        }

        if (matchingValue != null)
        {
          if (fieldType.Converter != null)
          {
            // The converter sees the raw string. A failure in it propagates to the caller with the
            // base path attached.
            matchingValue = fieldType.Converter(matchingValue);
          }

          row[fieldType.Name] = matchingValue;
        }
      }
    }

    // This is an iterator, so the base path check, the path checks and all lookups run only when
    // the result is enumerated, not when the method is called. The base version yields exactly one
    // row per entry.
    yield return (row, baseXmlNode);
  }

  /// <summary>
  /// Provider for partitions.
  /// </summary>
  /// <param name="owner">Owner of the execution sequence - provides timeouts and tracing.</param>
  /// <param name="executionOptions">Modifiable options for the execution.</param>
  /// <param name="objectDefinition">Selected object.</param>
  /// <param name="parameters">Optional input values for the hierarchical child records.</param>
  /// <returns>Target partition or <see langword="null"/> if whole source system.</returns>
  protected virtual string GetPartitionFromParameters(GlobalState owner, ExecutionOptions executionOptions,
                                                      ObjectDefinition objectDefinition, ParameterList parameters)
  {
    // The base provider has no partitions. Null means the whole source system.
    return null;
  }

  /// <summary>
  /// Provides partitions from the query.
  /// </summary>
  /// <param name="owner">Owner of the execution sequence - provides timeouts and tracing.</param>
  /// <param name="executionOptions">Modifiable options for the execution.</param>
  /// <param name="sqlExecutionStep">Chosen execution step within the parent sequence - can track rows.</param>
  /// <param name="objectDefinition">Selected object.</param>
  /// <param name="queryObject">Query object for optimizing the retrieval.</param>
  /// <returns>Target partitions or <see langword="null"/> if unknown.</returns>
  // ReSharper disable once MemberCanBeMadeStatic.Global
  protected virtual string[] GetPartitionsFromQueryObject(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
                                                          ObjectDefinition objectDefinition, QueryObject queryObject)
  {
    // Null means the partitions cannot be derived from the query.
    return null;
  }

  /// <summary>
  /// Main insert routine; may be overloaded.
  /// </summary>
  /// <param name="owner">Owner of the proces.</param>
  /// <param name="executionOptions">Modifiable options for the execution.</param>
  /// <param name="sqlExecutionStep">Chosen execution step within the parent sequence - can track rows.</param>
  /// <param name="entityFields">Names of the fields for the insert.</param>
  /// <param name="values">Parameters corresponding with the values.</param>
  /// <param name="partitionCode">Optional code for the division the entity belongs, e.g. the company. For global couples like currencies it is not necessary.</param>
  /// <param name="identifiedBy">Optional identification.</param>
  /// <param name="attachTo">Optional attachment; must follow specific syntax rules of the data provider.</param>
  public sealed override (ActionResultStatus, InsertResponse) Insert(GlobalState    owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
                                                                     EntityFieldCollection entityFields, ParameterList values, string partitionCode,
                                                                     object         identifiedBy, object attachTo)
  {
    if (entityFields == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda083", "The list of fields to insert is missing.");
    }

    if (values == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda741", $"Missing parameter values.");
    }

    // An empty list is rejected as well, so an insert always carries at least one value.
    if (!values.Any())
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda742", $"The list with parameter values is empty.");
    }

    // The licence is checked before any metadata lookup, so an unlicensed call fails even for an
    // unknown object.
    if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlInsert"))
    {
      throw new DraritixLicenceException(owner, executionOptions, "itgenlic285",
                                          ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic285_user_message"),
                                          ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic285_hint"),
                                          naturalKey: entityFields.GetFullQualifiedName(owner, executionOptions)
      );
    }

    // When the provider is not opened, the base implementation handles the insert.
    if (IsOpened)
    {
      var tableName = entityFields.GetFullQualifiedName(owner, executionOptions);

      var objectDefinition = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, tableName);

      if (objectDefinition == null)
      {
        throw new DraritixSystemException(owner, executionOptions,
                                           "itgenoda199",
                                           $"Can't find object information for '{tableName}'.");
      }

      // The object is validated before the insert is either postponed or posted, so a postponed
      // insert has passed the same checks.
      ValidateObjectUse(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject: null);

      // Allow posting to be postponed until first retrieval.
      // Do not drop for InsertList.
      if (RegisterPostponedInsertAction(owner, executionOptions, sqlExecutionStep, entityFields, values, partitionCode, identifiedBy, attachTo))
      {
        return (ActionResultStatus.Successful, new InsertResponse(null, 1L, null));
      }

      // Postponement has already been declined above, so InsertReturningMessage must post right
      // away instead of registering again.
      const bool allowPostponement = false;
      
      var (actionResult, insertResponse) = InsertReturningMessage(owner, executionOptions, sqlExecutionStep, entityFields, allowPostponement, values, identifiedBy, attachTo);
      if (actionResult.IsSuccessState())
      {
        return (actionResult, insertResponse);
      }

      return (actionResult, insertResponse);
    }

    // Throw exception in case of failure.
    return base.Insert(owner, executionOptions, sqlExecutionStep, entityFields, values, partitionCode, identifiedBy, attachTo);
  }

  /// <summary>
  /// Main insert routine.
  /// InsertWithMessage shouldn't be added to IDataProvider; it's an implementation dependent specific used in other providers.
  /// </summary>
  /// <param name="owner">Owner of the proces.</param>
  /// <param name="executionOptions">Modifiable options for the execution.</param>
  /// <param name="sqlExecutionStep">Chosen execution step within the parent sequence - can track rows.</param>
  /// <param name="entityFields">Names of the fields for the insert.</param>
  /// <param name="parameterList">Parameters corresponding with the values.</param>
  /// <param name="partitionCode">Optional code for the division the entity belongs, e.g. the company. For global couples like currencies it is not necessary.</param>
  /// <param name="identifiedBy">Optional identification.</param>
  /// <param name="attachTo">Optional attachment; must follow specific syntax rules of the data provider.</param>
  /// <returns>Number of records affected within 'what counts as affected'.</returns>
  public override (ActionResultStatus, InsertResponse) InsertReturnAffectedCount(GlobalState    owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
                                                                                  EntityFieldCollection entityFields, ParameterList parameterList, string partitionCode,
                                                                                  object        identifiedBy,
                                                                                  object        attachTo)
  {
    if (entityFields == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda743", "The list with entity fields is null.");
    }

    if (parameterList == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda744", "The list with parameter values is null.");
    }

    if (!parameterList.Any())
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenoda745", $"The list with parameter values is empty.");
    }

    if (IsOpened)
    {
      // The table name is resolved outside the try block so the catch can attach it to any
      // exception.
      var    tableName = entityFields.GetFullQualifiedName(owner, executionOptions);

      try
      {
        var objectDefinition = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, tableName);

        if (objectDefinition == null)
        {
          throw new DraritixSystemException(owner, executionOptions,
                                             "itgenoda200",
                                             $"Can't find object information for '{tableName}'.");
        }

        ValidateObjectUse(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject: null);

        // Unlike Insert, this tries the base route first and only falls back to postponing or
        // posting a message when that route does not succeed.
        var (actionResult, insertResponseAlias) = base.InsertReturnAffectedCount(owner, executionOptions, sqlExecutionStep, entityFields, parameterList, partitionCode, identifiedBy, attachTo);

        if (actionResult.IsSuccessState())
        {
          return (actionResult, insertResponseAlias);
        }

        // Allow posting to be postponed until first retrieval.
        // Do not drop for InsertList.
        // Do not warn for error.
        if (RegisterPostponedInsertAction(owner, executionOptions, sqlExecutionStep, entityFields, parameterList, partitionCode, identifiedBy, attachTo))
        {
          return (ActionResultStatus.Successful, new InsertResponse(null, 1L, null));
        }

        // The message-based insert must not postpone, because postponement was just declined.
        const bool allowPostponement = false;
        
        (actionResult, insertResponseAlias) = InsertReturningMessage(owner, executionOptions, sqlExecutionStep, entityFields, allowPostponement, parameterList, identifiedBy, attachTo);

        if (actionResult.IsSuccessState())
        {
          return (actionResult, insertResponseAlias);
        }

        // Throw exception in case of failure.

        return base.InsertReturnAffectedCount(owner, executionOptions, sqlExecutionStep, entityFields, parameterList, partitionCode, identifiedBy, attachTo);
      }
      catch (Exception ex)
      {
        // Table, fields and parameters are attached as strings so the failing insert can be
        // identified from the exception alone.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, key: "draritix-odata-insert-return-table-name", tableName);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, key: "draritix-odata-insert-return-fields", entityFields?.ToString());
        ex.Data.AddOrKeepUntyped(owner, executionOptions, key: "draritix-odata-insert-return-parameters", parameterList?.ToString());
        throw;
      }
    }

    // Throw exception in case of failure.

    return base.InsertReturnAffectedCount(owner, executionOptions, sqlExecutionStep, entityFields, parameterList, partitionCode, identifiedBy, attachTo);
  }
}
