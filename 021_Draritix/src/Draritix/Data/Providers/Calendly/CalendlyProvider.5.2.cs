/*
 * Turns JSON responses from the Calendly API into rows for the OData-with-OAuth base provider, and
 * overrides the paging, authorization and open steps of that base. ExtractRowsFromResponse maps
 * each token selected by the row path into a NamedArray by resolving every JsonWalkInfo against
 * it; with no row path, the whole payload becomes a single row. GetHttpClientAsync adds the
 * session's access token to the client as a bearer header. GetNextPageLinksAsync yields a first
 * page link with count and skip parameters, and GetNextPageAsync reads the next page token from a
 * response when automatic paging is on. OpenAsync sets a default cache timeout on the session
 * after the base has opened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data.Providers.Objects;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.OData.IO;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.Calendly;

/// <summary>
/// Calendly data provider.
/// </summary>
public partial class CalendlyProvider : ODataWithOAuthProvider
{
    /// <inheritdoc />
    protected override IEnumerable<(NamedArray NamedArray, JToken JToken)> ExtractRowsFromResponse(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep executionStep, long? recordRetrievalLimit, JToken jTokenPayload, string rowPath, List<JsonWalkInfo> jsonWalkInfos)
    {
        IEnumerable<JToken> jTokensToBeProcessed = new[] { jTokenPayload };

        // Being an iterator, nothing here runs until the caller enumerates, so the 'Path is empty'
        // exception and path errors surface during enumeration, not at the call.
        if (!string.IsNullOrEmpty(rowPath))
        {
            jTokensToBeProcessed = jTokenPayload.SelectTokens(rowPath);

            // expectedNodes is the depth of the row path, counted by splitting on dots and
            // brackets: 'collection[*]' gives 'collection' and '*]', so 2, and 'data.items' also
            // gives 2. Field paths are compared against this depth below.
            var rowPathSplitted = rowPath.Split('.', '[');
            var expectedNodes = rowPathSplitted.Length;
            // virtualColOffset is the zero-based index of the current row token and rises by one
            // after each row; it picks the matching element out of comma-separated array values.
            var virtualColOffset = 0;

            foreach (var jTokenToBeProcessed in jTokensToBeProcessed)
            {
                var namedArray = new NamedArray(jsonWalkInfos.Count);

                foreach (var jsonWalkInfo in jsonWalkInfos)
                {
                    var relevantJToken = jTokenToBeProcessed;
                    // A field without an explicit Path falls back to its Name; if both are empty
                    // the field throws below.
                    var jsonPath       = jsonWalkInfo.Path.IfNullOrEmpty(jsonWalkInfo.Name);

                    if (!string.IsNullOrEmpty(jsonPath))
                    {
                        if (UseNewJsonPathSyntax)
                        {
                            relevantJToken = relevantJToken.SelectTokenIncludingAncestors(globalState, executionOptions, jsonPath);
                        }
                        else
                        {
                            /*
                             * With added [x] indexes in the path this may not be sufficient.
                             */
                            var splitted = !jsonPath.Contains('[') ? jsonPath.Split('/', '.') : Regex.Split(jsonPath, "\\.(?![^\\[]*\\])", RegexOptions.Compiled);
                            // When the segment count equals expectedNodes, or exceeds it by one
                            // (deltaNrNodes then computes to zero), there is no climbing or
                            // descending, and only the last segment is selected from the row
                            // token.
                            if (expectedNodes != splitted.Length)
                            {
                                /*
                                 * The JSON path has one element too many for normal functioning.
                                 */
                                var deltaNrNodes  = expectedNodes - splitted.Length + 1;
                                // parentJtoken tracks the Path of the last level counted, so
                                // wrapper tokens that share their child's path, such as a
                                // JProperty around an array, are not counted as a level.
                                var parentJtoken  = relevantJToken.Path;
                                // Fewer segments than the row path means climbing towards the
                                // root. Example: rowPath 'collection[*]' (2 nodes) and field
                                // 'name' (1) give deltaNrNodes 2; from the row at 'collection[0]',
                                // the array 'collection' counts once, its property with the same
                                // path is passed over, and the root with path '' counts twice, so
                                // 'name' is then read from the root.
                                if (deltaNrNodes > 0)
                                {
                                    // If the root is passed before enough levels are counted, the
                                    // token becomes null and the field is left out of the row.
                                    while (deltaNrNodes > 0 && relevantJToken != null)
                                    {
                                        relevantJToken = relevantJToken?.Parent;
                                        if (relevantJToken?.Path.Length < parentJtoken.Length)
                                        {
                                            deltaNrNodes -= 1;
                                            parentJtoken =  relevantJToken!.Path;
                                        }
                                    }
                                } else
                                if (deltaNrNodes < 0)
                                {
                                    // At least two more segments than the row path: the segments
                                    // before the last are first selected from the row token.
                                    // Example: expectedNodes 2 and 'a.b.c.d' give deltaNrNodes -1,
                                    // then -2 here; Skip(4 - 2 - 1 = 1).Take(2) yields 'b.c', and
                                    // 'd' is then read from that token.
                                    deltaNrNodes -= 1;
                                    var restJsonPath = string.Join(".", splitted.Skip(splitted.Length + deltaNrNodes - 1).Take(0 - deltaNrNodes));
                                    if (!string.IsNullOrEmpty(restJsonPath))
                                    {
                                        relevantJToken = relevantJToken!.SelectToken(restJsonPath);
                                    }
                                }
                            }

                            // A failed climb or descent leaves the token null, which skips the
                            // field rather than throwing.
                            if (relevantJToken != null)
                            {
                                var lastJsonPath = splitted.Last();
                                relevantJToken = relevantJToken.SelectToken(lastJsonPath);
                            }
                        }

                        // Missing tokens, JSON null and null conversions add nothing, so the field
                        // is absent from the NamedArray rather than stored as null.
                        if (relevantJToken != null && relevantJToken.Type != JTokenType.Null)
                        {
                            var value = GetDotNetValueForJToken(
                                globalState,
                                executionOptions,
                                jsonWalkInfo,
                                relevantJToken);

                            if (value != null)
                            {
                                // For an array token, only a value that converted to a string is
                                // added; any other converted value of an array adds nothing.
                                if (relevantJToken.Type == JTokenType.Array)
                                {
                                    if (value is string valueString)
                                    {
                                        /*
                                         * Split string based on ','. Mimic as accurately as possible splitting on virtual, perhaps hidden, columns.
                                         */
                                        var splitted = Regex.Split(valueString, ",(?=(?:[^']*'[^']*')*[^']*$)");
                                        // The regex splits on commas followed by an even number of
                                        // single quotes, that is, commas outside quoted parts:
                                        // "a,'b,c',d" gives "a", "'b,c'" and "d", and row 1 takes
                                        // "'b,c'". When the row index runs past the parts, the
                                        // whole string is added instead.
                                        if (splitted.Count() >= virtualColOffset + 1)
                                        {
                                            namedArray.AddSafe(
                                                globalState,
                                                executionOptions,
                                                jsonWalkInfo.Name,
                                                splitted[virtualColOffset]);
                                        }
                                        else
                                        {
                                            namedArray.AddSafe(
                                                globalState,
                                                executionOptions,
                                                jsonWalkInfo.Name,
                                                value);
                                        }
                                    }
                                }
                                else
                                {
                                    namedArray.AddSafe(
                                        globalState,
                                        executionOptions,
                                        jsonWalkInfo.Name,
                                        value);
                                }
                            }
                        }
                    }
                    else
                    {
                        // An empty path stops the whole enumeration with code itgenexl040,
                        // including rows not yet yielded.
                        throw new DraritixSystemException(globalState, executionOptions, "itgenexl040",
                                                           "Path is empty.");
                    }
                }

                // Incremented for every row, whether or not a field used it, so it stays equal to
                // the row's position among the selected tokens.
                virtualColOffset++;

                // Each row is yielded together with the token it was read from.
                yield return (namedArray, jTokenToBeProcessed);
            }

            // The row path branch never falls through to the single-row handling below; if the row
            // path selects no tokens, no rows are produced.
            yield break;
        }

        var namedArray2 = new NamedArray(jsonWalkInfos.Count);

        // A lone property with a single field is converted as a whole, without a lookup by path or
        // name, giving one row that is empty if the value converts to null.
        if (jTokenPayload is JProperty && jsonWalkInfos.Count == 1)
        {
            var jsonWalkInfo = jsonWalkInfos[0];
            var value        = GetDotNetValueForJToken(globalState, executionOptions, jsonWalkInfo, jTokenPayload);

            if (value != null)
            {
                namedArray2.AddSafe(
                    globalState,
                    executionOptions,
                    jsonWalkInfo.Name,
                    value);
            }

            yield return (namedArray2, jTokenPayload);

            yield break;
        }

        // Otherwise the whole payload becomes exactly one row, and each field is looked up from
        // the payload root.
        if (jTokenPayload != null)
        {
            foreach (var jsonWalkInfo in jsonWalkInfos)
            {
                var fieldName = jsonWalkInfo.Name;
                var jsonPath = jsonWalkInfo.Path;

                JToken? jsonToken;

                if (!string.IsNullOrEmpty(jsonPath))
                {
                    try
                    {
                        // An explicit Path is resolved from the payload root. If SelectToken
                        // throws, the path is stored in the exception's Data under
                        // draritix-odata-extract-row-path, and the same exception is rethrown with
                        // its stack trace intact.
                        jsonToken = jTokenPayload.SelectToken(jsonPath);
                    }
                    catch (Exception exception)
                    {
                        exception.Data.AddOrKeepUntyped(
                            globalState,
                            executionOptions,
                            "draritix-odata-extract-row-path",
                            jsonPath);

                        throw;
                    }
                }
                else
                {
                    try
                    {
                        // Without a Path, the field Name is used as a direct child key. The
                        // indexer throws on tokens that take no string key, such as a JArray, and
                        // the field name is then recorded the same way.
                        jsonToken = jTokenPayload[fieldName];
                    }
                    catch (Exception exception)
                    {
                        exception.Data.AddOrKeepUntyped(
                            globalState,
                            executionOptions,
                            "draritix-odata-extract-row-field",
                            fieldName);

                        throw;
                    }
                }

                if (jsonToken != null && jsonToken.Type != JTokenType.Null)
                {
                    var value = GetDotNetValueForJToken(
                        globalState,
                        executionOptions,
                        jsonWalkInfo,
                        jsonToken);

                    if (value != null)
                    {
                        namedArray2.AddSafe(
                            globalState,
                            executionOptions,
                            fieldName,
                            value);
                    }
                }
            }

            yield return (namedArray2, jTokenPayload);
        }
        else
        {
            // A null payload yields no rows; it is only logged at error level with code
            // itgencly010.
            DraritixTrace.WriteLine(
                globalState,
                executionOptions,
                "No rows returned in result set.",
                "itgencly010",
                null,
                null,
                null,
                null,
                LoggingLevel.Error);
        }
    }

    public override async Task OpenAsync()
    {
        await base.OpenAsync()
                  .ConfigureAwait(continueOnCapturedContext: false);

        // ??= keeps a timeout already set and fills in 20 seconds only when none is set; this runs
        // after base.OpenAsync completes.
        SessionContext.CacheTimeOutSeconds ??= 20;
    }

    protected override async IAsyncEnumerable<string> GetNextPageLinksAsync(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep executionStep, long? recordRetrievalLimit)
    {
        // The table metadata's path, or an empty string when it has none, is the base of the link.
        var recordPath         = GetTableMetadata(globalState, executionOptions, executionStep)!.GetPath() ?? string.Empty;
        var skipCount          = 0;

        while (true)
        {
            // Parameters are joined with '&' when the path already has a '?', else with '?'. With
            // ApiPageSize 100, 'users?x=1' becomes 'users?x=1&count=100&skip=0'.
            var newPath = $"{recordPath}{(recordPath.Contains("?") ? ("&") : "?")}count={ApiPageSize}&skip={skipCount}";
            yield return newPath;

            // The loop body runs once, so exactly one link is yielded, and skipCount never leaves
            // 0.
            break;
        } // while
    } // GetNextPageLinksAsync

    /// <inheritdoc />
    protected override async Task<HttpClient> GetHttpClientAsync(GlobalState globalState, ExecutionOptions executionOptions)
    {
        // The login area lock is awaited before the base client is fetched and the access token is
        // read.
        await LockHttpLoginAreaAsync();

        var httpClient = await base.GetHttpClientAsync(globalState, executionOptions);

        var accessToken = SessionContext.AccessToken;
        // Without an access token, the client is returned with no Authorization header.
        if (accessToken != null)
        {
            httpClient.DefaultRequestHeaders
                      .Add("Authorization", $"Bearer {accessToken}");
        }

        return httpClient;
    } // GetHttpClientAsync

    /// <summary>
    /// Calendly uses the 'next_page` token.
    /// </summary>
    /// <returns>The next page, if available.</returns>
    protected override async Task<string> GetNextPageAsync(string currentUrl, GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep executionStep, JToken jToken)
    {
        // Automatic paging is decided by AutoGetNextPagesByDefault when that is set, else by
        // SupportsAutomaticGetNextPages, and is off if both are null; when it is off, null is
        // returned.
        if (!(AutoGetNextPagesByDefault
              ?? SupportsAutomaticGetNextPages(globalState, executionOptions, executionStep.TableMetadata)
              ?? false))
        {
            return null;
        }

        // The result is the raw next_page_token value from the response's pagination object, not a
        // URL; a missing or null token yields null.
        var nextPageToken = jToken.SelectToken("pagination.next_page_token");
        var nextPage      = nextPageToken?.Value<string>();

        return nextPage;
    } // GetNextPageAsync
} // CalendlyProvider
