/*
 * Turns parsed JSON responses into rows of named values and supplies sample queries for the
 * ActiveCampaign provider. Walk does the core work. With a base path it selects each matching
 * token and builds one row per match by resolving every walk info's path against that token.
 * Without a base path it builds at most one row from the token itself. Paths are resolved either
 * by the newer ancestor-aware selector or by a legacy scheme that compares the field path's depth
 * with the base path's depth. Walk is lazy, so selection, conversion and any exception happen only
 * as the caller enumerates, and each exception is tagged with the base path, URL, name overrule
 * and table name before it is rethrown.
 */
using Draritix.Basics;
using Draritix.Data.Providers.OData;

using Newtonsoft.Json.Linq;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Draritix.Data.Providers.ActiveCampaign
{
  /// <summary>
  /// Provider implementation for ActiveCampaign. See https://developers.activecampaign.com/reference/overview.
  /// </summary>
  public partial class ActiveCampaignProvider : ODataProvider
  {
    /// <summary>
    /// Returns no rows when jToken is null. Otherwise it yields either one row per base-path match
    /// or at most one row built from jToken directly.
    /// </summary>
    private IEnumerable<NamedArray> Walk(GlobalState                globalState,
                                         ExecutionOptions           executionOptions,
                                         string                     basePath,
                                         List<JsonWalkInfo>         jsonWalkInfos,
                                         JToken                     jToken,
                                         ObjectDefinition           objectDefinition,
                                         string                     url,
                                         string                     sortBy,
                                         string                     nameOverrule)
    {
      if (jToken != null)
      {
        if (!string.IsNullOrEmpty(basePath))
        {
          IEnumerable<JToken> tokenSelection = jToken.SelectTokens(basePath);

          // Depth of the base path: splitting on '.' and '[' counts its segments, so
          // "data.contacts" gives 2 and "data[0]" gives 2. The legacy branch compares this with
          // each field path's depth.
          string[] fieldParts = basePath.Split(new char[] {'.', '['});

          int levelCount = fieldParts.Length;

          // Zero-based index of the current base token, used to pick the matching element when a
          // field resolves to an array.
          int rowCount = 0;

          foreach (JToken baseToken in tokenSelection)
          {
            // Has one slot per walk info, but fields that resolve to a missing or null token are
            // never added, so a row can hold fewer entries.
            NamedArray resultRow = new NamedArray(jsonWalkInfos.Count);

            try
            {
              foreach (var section in jsonWalkInfos)
              {
                // Each field starts again from the base token, so one field's navigation never
                // affects the next.
                JToken currentToken = baseToken;

                // A walk info without a Path falls back to its Name as the path.
                string path = (section.Path).IfNullOrEmpty(section.Name);

                if (!string.IsNullOrEmpty(path))
                {
                  if (UseNewJsonPathSyntax)
                  {
                    // The newer syntax hands all navigation, including references to ancestors, to
                    // SelectTokenIncludingAncestors.
                    currentToken = currentToken.SelectTokenIncludingAncestors(globalState, executionOptions, path);
                  }
                  else
                  {
                    string[] fieldReferenceParts;

                    // Without brackets, both '/' and '.' separate segments. With brackets, only
                    // dots outside brackets split, so "a['b.c'].d" gives "a['b.c']" and "d".
                    if (!path.Contains("["))
                    {
                      fieldReferenceParts = path.Split(new char[] {'/', '.'});
                    }
                    else
                    {
                      // https://stackoverflow.com/questions/17741753/regex-split-ignore-delimiters-inside-quotes/17741798#17741798
                      fieldReferenceParts = Regex.Split(path, "\\.(?![^\\[]*\\])", RegexOptions.Compiled);
                    }

                    // When the field path's depth differs from the base path's, the start token is
                    // moved first. With equal depth, only the last segment is selected from the
                    // base token.
                    if (levelCount != fieldReferenceParts.Length)
                    {
                      // To support 
                      // - xpath=/source.records..id
                      // - xpath=shots..teamOne
                      // - xpath=team.players..id

                      int levelDifference = (levelCount - fieldReferenceParts.Length) + 1;

                      // levelDifference is baseDepth - fieldDepth + 1. For example, base "a.b" (2)
                      // with field "x" (1) gives 2, so the walk climbs two levels before selecting
                      // "x".
                      var currentTokenPath = currentToken.Path;

                      // Go up X times.
                      if (levelDifference > 0)
                      {
                        while (levelDifference > 0)
                        {
                          // Reaching the root leaves currentToken null, and the field is then
                          // skipped.
                          currentToken = currentToken?.Parent;

                          if (currentToken == null)
                          {
                            // Stop on nulls.
                            break;
                          }

                          // A JProperty and its value share the same Path, so only a parent with a
                          // shorter Path counts as a level; otherwise the loop climbs again
                          // without counting.
                          if (currentTokenPath.Length > currentToken.Path.Length)
                          {
                            levelDifference--;
                            currentTokenPath = currentToken.Path;
                          }
                        }
                      }
                      else if (levelDifference <= 0)
                      {
                        // A deeper field path selects its leading segments first. Base "items" (1)
                        // with field "x.y.z" (3) gives -1, decremented to -2, so Skip(0).Take(2)
                        // yields "x.y", and "z" is selected below.
                        levelDifference--;

                        var resultPath = string.Join(".",
                                                     fieldReferenceParts.
                                                       Skip(fieldReferenceParts.Length + levelDifference - 1).
                                                       Take(0 - levelDifference));

                        if (!string.IsNullOrEmpty(resultPath))
                        {
                          currentToken = currentToken.SelectToken(resultPath);
                        }
                      }
                    }

                    // The last segment is selected from wherever navigation ended; a null result
                    // skips the field.
                    if (currentToken != null)
                    {
                      string nameField = fieldReferenceParts.Last();

                      currentToken = currentToken.SelectToken(nameField);
                    }
                  }

                  // Missing tokens and JSON nulls leave the field out of the row rather than
                  // storing a value.
                  if (currentToken != null && currentToken.Type != JTokenType.Null)
                  {
                    var value = ConvertField(globalState,
                                             executionOptions,
                                             section,
                                             currentToken);

                    if (value != null)
                    {
                      // For an array, the converted value is split on commas outside single quotes
                      // and the element at rowCount is used, so "a,b,'c,d'" gives "b" for the
                      // second row. If there are too few parts, the whole value is stored.
                      if (currentToken.Type == JTokenType.Array)
                      {
                        var asString = value.ToString();

                        if (!string.IsNullOrEmpty(asString))
                        {
                          // https://stackoverflow.com/questions/17741753/regex-split-ignore-delimiters-inside-quotes/17741798#17741798
                          string[] parts = Regex.Split(asString, ",(?=(?:[^']*'[^']*')*[^']*$)");

                          if (parts.Count() >= rowCount + 1)
                          {
                            resultRow.AddSafe(globalState,
                                              executionOptions,
                                              section.Name,
                                              parts[rowCount]);
                          }
                          else
                          {
                            resultRow.AddSafe(globalState,
                                              executionOptions,
                                              section.Name,
                                              value);
                          }
                        }
                      }
                      else
                      {
                        resultRow.AddSafe(globalState,
                                          executionOptions,
                                          section.Name,
                                          value);
                      }
                    }
                  }
                }
                else
                {
                  // A walk info with both Path and Name empty cannot be located, so the whole walk
                  // fails.
                  throw new DraritixSystemException(globalState,
                                                     executionOptions,
                                                     "itgenacn007",
                                                     "Path is empty.");
                }
              }
            }
            catch (Exception e)
            {
              // These keys identify which extraction failed. The bare throw rethrows the same
              // exception, so its stack trace is kept.
              e.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-active-campaign-extract-row-base-path", basePath);
              e.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-active-campaign-extract-row-url", url);
              e.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-active-campaign-extract-name-overrule", nameOverrule);
              e.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-active-campaign-extract-name", objectDefinition?.TableName);

              throw;
            }

            // The counter and the yield sit outside the try because C# does not allow yield return
            // inside a try block that has a catch clause.
            rowCount++;

            yield return resultRow;
          }

          // Base-path mode ends here; the cases below apply only when no base path is given.
          yield break;
        }

        // Without a base path, at most one row is produced from jToken itself.
        NamedArray valueRow = new NamedArray(jsonWalkInfos.Count);

        // Single value cases
        if (jToken is JProperty && jsonWalkInfos.Count == 1)
        {
          try
          {
            // A lone property with a single walk info is converted as a whole, without any lookup.
            // The info is passed to ConvertField and supplies the column name.
            JsonWalkInfo section = jsonWalkInfos [0];

            // No values and no path; just take the current value.
            object value = ConvertField(globalState,
                                        executionOptions,
                                        section,
                                        jToken);

            if (value != null)
            {
              valueRow.AddSafe(globalState, executionOptions, section.Name, value);
            }
          }
          catch (Exception e)
          {
            e.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-active-campaign-extract-row-base-path", basePath);
            e.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-active-campaign-extract-row-url", url);
            e.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-active-campaign-extract-name-overrule", nameOverrule);
            e.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-active-campaign-extract-name", objectDefinition?.TableName);

            throw;
          }

          yield return valueRow;

          yield break;
        }

        // Multiple values on same level case.
        if (jToken != null)
        {
          try
          {
            // Each walk info is looked up directly under jToken: by its Path through SelectToken,
            // or, when there is no Path, as a child keyed by its Name.
            foreach (var section in jsonWalkInfos)
            {
              var name = section.Name;
              var path = section.Path;

              JToken innerToken;

              if (!string.IsNullOrEmpty(path))
              {
                try
                {
                  innerToken = jToken.SelectToken(path);
                }
                catch (Exception e)
                {
                  e.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-active-campaign-extract-row-path", path);
                  throw;
                }
              }
              else // This is a case where multiple field names are at the same level.
              {
                try
                {
                  // Indexing by name can throw for some token types, so the field name is attached
                  // before rethrowing.
                  innerToken = jToken[name];
                }
                catch (Exception e)
                {
                  e.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-active-campaign-extract-row-field", name);
                  throw;
                }
              }

              if (innerToken != null && innerToken.Type != JTokenType.Null)
              {
                // No values and no path; just take the current value.
                var value = ConvertField(globalState,
                                         executionOptions,
                                         section,
                                         innerToken);

                if (value != null)
                {
                  valueRow.AddSafe(globalState, executionOptions, section.Name, value);
                }
              }
            }
          }
          catch (Exception e)
          {
            e.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-active-campaign-extract-row-base-path", basePath);
            e.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-active-campaign-extract-row-url", url);
            e.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-active-campaign-extract-name-overrule", nameOverrule);
            e.Data.AddOrKeepUntyped(globalState, executionOptions, "draritix-active-campaign-extract-name", objectDefinition?.TableName);

            throw;
          }

          // The row is yielded even if no field matched, so the caller receives one row that may
          // be empty.
          yield return valueRow;

          yield break;
        }

        DraritixTrace.WriteLine(globalState,
                                 executionOptions,
                                 "No rows returned in result set.",
                                 "itgenacn059");
      }
    }

    /// <summary>
    /// Yields the provider's own contacts sample query first, built from MainCatalog, "V3",
    /// SampleTableName and a resource-keyed description, followed by every sample statement from
    /// the base provider.
    /// </summary>
    private IEnumerable<string> RetrieveActiveCampaignSampleContacts(GlobalState                 globalState,
                                                                     ExecutionOptions            executionOptions,
                                                                     SqlExecutionStep            step,
                                                                     Int64?                      lengthLimitHint)
    {
      yield return ConstructSampleSqlStatement(globalState,
                                               executionOptions,
                                               step,
                                               MainCatalog,
                                               "V3",
                                               SampleTableName,
                                               null,
                                               lengthLimitHint,
                                               "{res:fenladex_active_campaign_sample_query_contacts}",
                                               "https://documentation.example/2017R2/activecampaign-data-model/webhelp/activecampaign-connector-v3-contacts.html",
                                               null);

      foreach (var statement in base.RetrieveSampleSqlStatements(globalState, executionOptions, step, lengthLimitHint))
      {
        yield return statement;
      }
    }

    /// <summary>
    /// Always yields an empty sequence.
    /// </summary>
    private static IEnumerable<ISparseArray> YieldMultiplicities(GlobalState       globalState,
                                                                 ExecutionOptions  executionOptions)
    {
      yield break;
    }
  }
}
