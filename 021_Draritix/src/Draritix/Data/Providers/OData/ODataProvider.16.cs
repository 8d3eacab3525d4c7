/*
 * Turns a parsed OData JSON response into a lazy sequence of rows, each paired with the JSON token
 * it came from. A non-empty basePath selects many child tokens and gives one row per non-array
 * child. A property token described by a single field gives one row holding that field. Any other
 * non-null token gives exactly one row. Each field value goes through ExtractAndConvertField, and
 * every value that is not null is added to a NamedArray under the field's name. Because the method
 * is an iterator, no step runs until the caller enumerates, so its exceptions surface during
 * enumeration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Net.Mime;
using System.Text.RegularExpressions;
using System.Xml.XPath;

using Draritix.Data.Providers.Http;

using Draritix.Basics;
using Draritix.Data.Administration;
using Draritix.Data.Providers.Excel;
using Draritix.Data.Providers.Http.Authentication;
using Draritix.Data.Providers.OData.Format;
using Draritix.Data.Metadata;
using Draritix.Data.Providers.ResultGenerators;

using Microsoft.Data.Edm;
using Microsoft.Data.Edm.Validation;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

using Padi.Vies;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Provider for ODATA based API's.
/// </summary>
public abstract partial class ODataProvider : HttpBasedProvider
{
  /// <summary>
  /// Creates a lazy list of rows ans associated JSON tokens.
  /// </summary>
  public virtual IEnumerable<(NamedArray named, JToken any)>
  CreateRowEnumerator(
    Draritix.Basics.GlobalState       gsGlobalState,
    Draritix.Basics.ExecutionOptions  eoOptions,
    SqlExecutionStep                  sesStep,
    ObjectDefinition                  odhDefinition,
    QueryObject                       qoQuery,
    ParameterList                     pl,
    string                            basePath,
    List<JsonWalkInfo>                describesField,
    JToken                            baseJToken,
    string                            partition,
    string                            url,
    string                            path)
  {
    // Decided once per call and passed to every ExtractAndConvertField call below, so all rows of
    // one result are cleaned the same way.
    bool cleanFieldValues =
      this.CanCleanFieldValueProviderSpecific(
        gsGlobalState,
        eoOptions,
        sesStep,
        odhDefinition,
        path);

    if (!string.IsNullOrEmpty(basePath))
    {
      // Each token matched by the base path is a row candidate, for example every element selected
      // by a wildcard or array path.
      var nestedChildren =
        baseJToken.SelectTokens(basePath);

      // The number of dot-separated levels in basePath is later compared with the level count of
      // each field path to line the field up with the row token.
      var baseFields = basePath.Split(".");

      var treeLevels =
        baseFields.Length;

      // Counts only rows that reach the yield, because skipped array children bypass the
      // increment; it numbers the row in the empty-row error.
      int rowCount = 0;

      foreach (var nestedChild in nestedChildren)
      {
        // Array tokens are skipped without producing a row or advancing rowCount.
        if (nestedChild.Type == JTokenType.Array)
        {
          continue;
        }

        {
          // Sized to the number of described fields; fields that resolve to nothing are left out
          // rather than stored as null.
          var rv = new NamedArray(describesField.Count);

          // C# forbids yield return inside a try block that has a catch clause, so the row is
          // built here and yielded after the try.
          try
          {
            foreach (var info in describesField)
            {
              // Every field starts again from the row token; the lookups below move this local
              // only.
              var currentToken = nestedChild;

              var fieldName =
                info.Path;

              // Info.Path wins; Name is the fallback, and when both are empty the row fails with
              // itgenexl040.
              if (string.IsNullOrEmpty(fieldName))
              {
                fieldName =
                  info.Name;
              }

              if (!string.IsNullOrEmpty(fieldName))
              {
                if (UseNewJsonPathSyntax)
                {
                  currentToken =
                    currentToken.SelectTokenIncludingAncestors(
                      gsGlobalState, eoOptions,
                      fieldName);
                }
                else
                {
                  string[] parts;

                  // A plain split is enough without brackets; with brackets the regex splits only
                  // on dots not inside [...], so "a['x.y'].b" gives "a['x.y']" and "b".
                  if (!fieldName.Contains("["))
                  {
                    parts =
                      fieldName.Split(".");
                  }
                  else
                  {
                    parts =
                      System.Text.RegularExpressions.Regex.Split(fieldName, @"\.(?![^\[]*\])", RegexOptions.Compiled);
                  }

                  // When field and base path have the same level count, no alignment happens and
                  // only the last part is selected from the row token.
                  if (treeLevels != parts.Length)
                  {
                    // For basePath "d.results" (2 levels) and field "Name" (1 part) this is 2, so
                    // the loop climbs two levels; a field exactly one part longer gives 0 and
                    // needs no change.
                    var missingParts =
                      treeLevels - parts.Length + 1;

                    var lastApprovedPath =
                      currentToken.Path;

                    if (missingParts > 0)
                    {
                      // Only a parent with a shorter Path counts as a level, so a parent whose
                      // Path is no shorter than the last counted one is passed without using up a
                      // step; reaching the root stops the climb with a null token.
                      while (missingParts > 0)
                      {
                        currentToken = currentToken?.Parent;

                        if (currentToken == null)
                          break;

                        if (lastApprovedPath.Length > currentToken.Path.Length)
                        {
                          missingParts--;
                          lastApprovedPath =
                            currentToken.Path;
                        }
                      }
                    }
                    else
                      if (missingParts < 0)
                      {
                        // For basePath "d" and field "x.y.z", missingParts goes from -1 to -2, so
                        // Skip(3 - 2 - 1 = 0).Take(2) selects "x.y" before the last part "z".
                        missingParts--;

                        var clippedPath =
                          parts.Skip(parts.Length + missingParts - 1).Take(0 - missingParts)
                            .JoinNull(".");

                        currentToken =
                          currentToken.SelectToken(clippedPath);
                      }
                  }

                  // A failed climb or a missing intermediate token leaves the field out of the row
                  // instead of throwing.
                  if (currentToken != null)
                  {
                    var lastPath =
                      parts.Last();

                    currentToken =
                      currentToken.SelectToken(lastPath);
                  }
                }

                // JSON null values are treated like missing ones, so the field is not stored.
                if (currentToken != null && currentToken.Type != JTokenType.Null)
                {
                  var val =
                    ExtractAndConvertField(
                      gsGlobalState,
                      eoOptions,
                      sesStep,
                      odhDefinition,
                      qoQuery,
                      pl,
                      info,
                      currentToken,
                      partition,
                      cleanFieldValues,
                      path);

                  if (val != null)
                    rv.AddSafe(
                      gsGlobalState, eoOptions,
                      info.Name, val);
                }
              }
              else
              {
                throw new DraritixSystemException(
                  gsGlobalState, eoOptions,
                  "itgenexl040", 
                  "Path is empty.");
              }
            }

            // A row with no values at all is rejected, rather than yielding an empty row.
            if (rv.Count == 0)
            {
              var payload =
                nestedChild.ToString();

              // The shortened, single-line payload goes into the message; the full payload is kept
              // under a Data key.
              var cutOut =
                payload
                  .CutOutWithEllipsis(256)
                  .ReplaceLineEndings(" ")
                  .RemoveDuplicateWhiteSpaces();

              var exception =
                new DraritixSystemException(
                  gsGlobalState, eoOptions,
                  "itgenoda485",
                  $@"The {CommercialName} API returned no values for any of the {describesField.Count:N0} fields in row #{rowCount}.",
                  $@"Contact {CommercialName} Support regarding the payload '{cutOut}'.",
                  definition: odhDefinition?.GetFullQualifiedName(gsGlobalState, eoOptions, sesStep));

              exception.Data.AddOrKeepUntyped(gsGlobalState, eoOptions, "draritix-odata-extract-row-payload", payload);

              // Records the type and path of at most three non-nullable fields, then at most three
              // nullable ones, to show which paths failed without flooding the exception data.
              int countNotOpt = 0;
              foreach (var info in describesField)
              {
                if (info.Nullable == false)
                {
                  exception.Data.AddOrKeepUntyped(gsGlobalState, eoOptions, $"draritix-odata-extract-row-column-{info.Name}-type", info.Type.Name);
                  exception.Data.AddOrKeepUntyped(gsGlobalState, eoOptions, $"draritix-odata-extract-row-column-{info.Name}-path", info.Path);

                  countNotOpt++;
                  if (countNotOpt >= 3)
                    break;
                }
              }

              int countOpt = 0;
              foreach (var info in describesField)
              {
                if (info.Nullable != false)
                {
                  exception.Data.AddOrKeepUntyped(gsGlobalState, eoOptions, $"draritix-odata-extract-row-column-opt-{info.Name}-type", info.Type.Name);
                  exception.Data.AddOrKeepUntyped(gsGlobalState, eoOptions, $"draritix-odata-extract-row-column-opt-{info.Name}-path", info.Path);

                  countOpt++;
                  if (countOpt >= 3)
                    break;
                }
              }

              throw exception;
            }
          }
          catch (Exception ex)
          {
            // Adds query context to any failure in this row, including the errors thrown above,
            // and rethrows with throw; so the original stack trace stays.
            ex.Data.AddOrKeepUntyped(
              gsGlobalState, eoOptions,
              "draritix-odata-extract-row-table-name", odhDefinition?.GetFullQualifiedName(gsGlobalState, eoOptions, sesStep));
            ex.Data.AddOrKeepUntyped(
              gsGlobalState, eoOptions,
              "draritix-odata-extract-row-query-object", qoQuery?.ToString());
            ex.Data.AddOrKeepUntyped(
              gsGlobalState, eoOptions,
              "draritix-odata-extract-row-parameters", pl?.ToString());
            ex.Data.AddOrKeepUntyped(
              gsGlobalState, eoOptions,
              "draritix-odata-extract-row-base-path", basePath);
            ex.Data.AddOrKeepUntyped(
              gsGlobalState, eoOptions,
              "draritix-odata-extract-row-partition-code", partition);

            throw;
          }

          // Yields the row together with the child token it was read from, so callers can read
          // more from the same JSON.
          yield return (rv, nestedChild);
        }

        rowCount++;
      }
    }
    else
      if (baseJToken is Newtonsoft.Json.Linq.JProperty && describesField.Count == 1)
      {
        // A property described by a single field is passed whole to the extractor instead of being
        // searched for a path.
        var info =
          describesField.First();
        var val =
          ExtractAndConvertField(
            gsGlobalState,
            eoOptions,
            sesStep,
            odhDefinition,
            qoQuery,
            pl,
            info,
            (JProperty)baseJToken,
            partition,
            cleanFieldValues,
            path);

        NamedArray rv;

        rv = new NamedArray(describesField.Count);

        if (val != null)
          rv.AddSafe(
            gsGlobalState, eoOptions,
            info.Name, val);

        // The single value was null, so the row would be empty; this branch throws without the
        // extra diagnostics the other branches add.
        if (rv.Count == 0)
        {
          throw new DraritixSystemException(
            gsGlobalState, eoOptions,
            "itgenoda484",
            $"Row has no values.");
        }

        yield return (rv, baseJToken);
      }
      else
        if (baseJToken != null)
        {
          // Single-row case: the whole token is one record.
          NamedArray rv;

          rv = new NamedArray(describesField.Count);

          try
          {
            foreach (var info in describesField)
            {
              var fieldName = info.Name;

              var path2 =
                info.Path;

              object val;

              if (!string.IsNullOrEmpty(path2))
              {
                try
                {
                  // Field paths are resolved with the ancestor-aware lookup here, with no level
                  // alignment like the old syntax above.
                  var jp = baseJToken.SelectTokenIncludingAncestors(gsGlobalState, eoOptions, path2);

                  // A missing or JSON-null token leaves val null, so the field is omitted from the
                  // row.
                  if (jp != null && jp.Type != JTokenType.Null)
                  {
                    val =
                      ExtractAndConvertField(
                        gsGlobalState,
                        eoOptions,
                        sesStep,
                        odhDefinition,
                        qoQuery,
                        pl,
                        info,
                        jp,
                        partition,
                        cleanFieldValues,
                        path);
                  }
                  else
                  {
                    val = null;
                  }
                }
                catch (Exception ex)
                {
                  // Tags the failing path on the exception before it reaches the outer handler,
                  // which adds the query context.
                  ex.Data.AddOrKeepUntyped(
                    gsGlobalState, eoOptions,
                    "draritix-odata-extract-row-path", path2);
                  throw;
                }
              }
              else
              {
                // Without a path, a property or a bare value is itself the field's value, so it is
                // passed straight to the extractor.
                if (baseJToken is JProperty)
                {
                  var jp = baseJToken as JProperty;

                  val =
                    ExtractAndConvertField(
                      gsGlobalState,
                      eoOptions,
                      sesStep,
                      odhDefinition,
                      qoQuery,
                      pl,
                      info,
                      jp,
                      partition,
                      cleanFieldValues,
                      path);
                }
                else
                  if (baseJToken is JValue)
                  {
                    JValue jValue = baseJToken as JValue;

                    val =
                      ExtractAndConvertField(
                        gsGlobalState,
                        eoOptions,
                        sesStep,
                        odhDefinition,
                        qoQuery,
                        pl,
                        info,
                        jValue,
                        partition,
                        cleanFieldValues,
                        path);
                  }
                  else
                  {
                    try
                    {
                      // Any other token is indexed by the field name, for example a JSON object
                      // whose property names match the field names.
                      var jp = baseJToken[fieldName];

                      if (jp != null && jp.Type != JTokenType.Null)
                      {
                        val =
                          ExtractAndConvertField(
                            gsGlobalState,
                            eoOptions,
                            sesStep,
                            odhDefinition,
                            qoQuery,
                            pl,
                            info,
                            jp,
                            partition,
                            cleanFieldValues,
                            path);
                      }
                      else
                      {
                        val = null;
                      }
                    }
                    catch (Exception ex)
                    {
                      // Adds this field's context and a payload cut to 800 characters; the outer
                      // catch then adds more keys for the same exception.
                      ex.Data.AddOrKeepUntyped(
                        gsGlobalState, eoOptions,
                        "draritix-odata-extract-row-table", odhDefinition?.TableName);
                      ex.Data.AddOrKeepUntyped(
                        gsGlobalState, eoOptions,
                        "draritix-odata-extract-row-query", qoQuery?.ToString());
                      ex.Data.AddOrKeepUntyped(
                        gsGlobalState, eoOptions,
                        "draritix-exception-partition", partition);
                      ex.Data.AddOrKeepUntyped(
                        gsGlobalState, eoOptions,
                        "draritix-odata-extract-row-base-path", basePath);
                      ex.Data.AddOrKeepUntyped(
                        gsGlobalState, eoOptions,
                        "draritix-odata-extract-row-path", path2);
                      ex.Data.AddOrKeepUntyped(
                        gsGlobalState, eoOptions,
                        "draritix-odata-extract-row-field", fieldName);
                      ex.Data.AddOrKeepUntyped(
                        gsGlobalState, eoOptions,
                        "draritix-odata-extract-row-payload", baseJToken.ToString().CutOutWithEllipsis(800));
                      throw;
                    }
                  }
              }

              // Null results are not added, so rv.Count counts only fields that produced a value.
              if (val != null)
                rv.AddSafe(
                  gsGlobalState, eoOptions,
                  info.Name, val);
            }

            if (rv.Count == 0)
            {
              var payload =
                baseJToken.ToString();

              var cutOut =
                payload
                  .CutOutWithEllipsis(256)
                  .ReplaceLineEndings(" ")
                  .RemoveDuplicateWhiteSpaces();

              // When every field of the definition is nullable, an empty row is allowed: it is
              // traced and still yielded below.
              if (odhDefinition is {} && odhDefinition.GetFields(gsGlobalState, eoOptions, sesStep).All(it => it.Nullable))
              {
                DraritixTrace.WriteLine(
                  gsGlobalState,
                  eoOptions,
                  $"The {CommercialName} API returned no values for any of the {describesField.Count:N0} fields of '{odhDefinition.GetFullQualifiedName(gsGlobalState,eoOptions,sesStep)}' on payload '{cutOut}'.",
                  "itgenoda718");

              }
              else
              {
                // One exact error payload from the API, after shortening and whitespace cleanup,
                // is reported with its own code and the request URL, instead of the general
                // empty-row error.
                if (cutOut == "{ \"error\": { \"code\": \"\", \"message\": { \"lang\": \"\", \"value\": \"A problem has occurred. The cause of this issue will be investigated as soon as possible.\" } } }")
                {
                  throw new DraritixSystemException(
                    gsGlobalState, eoOptions,
                    "itgeneor698", 
                    "The Exact Online API can not handle this API request.",
                    $"Contact {CommercialName} Support regarding the payload '{cutOut}' on URL '{url}'.",
                    definition: odhDefinition?.GetFullQualifiedName(gsGlobalState, eoOptions, sesStep));
                }
                else
                {
                  // Every other empty row fails with itgenoda483 and keeps the full payload in the
                  // exception data.
                  var exception =
                    new DraritixSystemException(
                      gsGlobalState, eoOptions,
                      "itgenoda483",
                      $@"The {CommercialName} API returned no values for any of the {describesField.Count:N0} fields.",
                      $@"Contact {CommercialName} Support regarding the payload '{cutOut}'.",
                      definition: odhDefinition?.GetFullQualifiedName(gsGlobalState, eoOptions, sesStep));

                  exception.Data.AddOrKeepUntyped(gsGlobalState, eoOptions, "draritix-odata-extract-row-payload", payload);

                  throw exception;
                }
              }
            }
          }
          catch (Exception ex)
          {
            // Same context keys as the base-path branch, so failures from both branches can be
            // read the same way.
            ex.Data.AddOrKeepUntyped(
              gsGlobalState, eoOptions,
              "draritix-odata-extract-row-table-name", odhDefinition?.GetFullQualifiedName(gsGlobalState, eoOptions, sesStep));
            ex.Data.AddOrKeepUntyped(
              gsGlobalState, eoOptions,
              "draritix-odata-extract-row-query-object", qoQuery?.ToString());
            ex.Data.AddOrKeepUntyped(
              gsGlobalState, eoOptions,
              "draritix-odata-extract-row-parameters", pl?.ToString());
            ex.Data.AddOrKeepUntyped(
              gsGlobalState, eoOptions,
              "draritix-odata-extract-row-base-path", basePath);
            ex.Data.AddOrKeepUntyped(
              gsGlobalState, eoOptions,
              "draritix-odata-extract-row-partition-code", partition);

            throw;
          }

          // Reached when at least one value was found or every field of the definition is
          // nullable.
          yield return (rv, baseJToken);
        }
        else
        {
          // A null token gives an empty sequence and only a trace line, not an error.
          DraritixTrace.WriteLine(
            gsGlobalState,
            eoOptions,
            $"No rows returned in result set.",
            "itgenoda422");
        }
  }
}
