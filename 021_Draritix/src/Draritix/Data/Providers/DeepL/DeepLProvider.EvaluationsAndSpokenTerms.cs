/*
 * Turns DeepL quality-evaluation and spoken-terms JSON into flat rows, each a JsonObject wrapped
 * in a DeepLRow, with request.Context choosing which row shape comes out. GetQualityEvaluations
 * loads one job by id and emits a summary row, per-segment rows, per-issue rows or
 * per-glossary-term rows. GetSpokenTermLists and GetSpokenTerms2 both walk the objects yielded by
 * GetSpokenTerms: the first emits summary or per-list rows, the second fetches each list's terms
 * through GetSpokenTermEntries. Every method is an iterator, so nothing is fetched until the
 * caller starts enumerating.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Nodes;
using BusinessData;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.DeepL
{
    public partial class DeepLProvider
        :
        JsonProviderFromHttpBase
    {
        private IEnumerable<DeepLRow> GetQualityEvaluations(ParameterReader request)
        {
            {
                var jobId = request.RequireParameter("job_id");

                // Because this method is an iterator, the HTTP request runs on the first MoveNext,
                // not when GetQualityEvaluations is called.
                var json = this.GetJson(request, $@"/v1/quality-evaluations/{EscapeId(jobId)}", false);

                // The segments array is read once and shared by every branch below; the summary
                // branch uses only its count.
                var segments = JsonHelpers.GetPropertyArray(json, "segments");

                var operation = request.Context;

                // Summary mode yields exactly one row; job_id falls back to the requested id when
                // the response omits it, and the error fields read from a nested error object
                // through a null-conditional lookup.
                if (operation == DeepLOperation.Value17)
                {
                    yield return new DeepLRow(
                        new JsonObject
                        {
                            ["job_id"] = JsonHelpers.GetPropertyText(json, "job_id") ?? jobId,
                            ["status"] = JsonHelpers.GetPropertyText(json, "status"),
                            ["segment_count"] = segments.Count,
                            ["error_code"] = JsonHelpers.GetPropertyText(json?["error"], "code"),
                            ["error_message"] = JsonHelpers.GetPropertyText(json?["error"], "message")
                        },
                        null);

                    // Stopping here keeps summary mode from also producing segment rows.
                    yield break;
                }

                if (operation == DeepLOperation.Value18)
                {
                    // One row per segment; issue_count is the length of that segment's errors
                    // array, so a segment with three errors reports 3.
                    foreach (var segment in segments)
                    {
                        yield return new DeepLRow(
                            new JsonObject
                            {
                                ["job_id"] = jobId,
                                ["segment_index"] = JsonHelpers.GetPropertyLong(segment, "segment_index"),
                                ["segment_score"] = JsonHelpers.GetPropertyDecimal(segment, "segment_score"),
                                ["source"] = JsonHelpers.GetPropertyText(segment, "source"),
                                ["target"] = JsonHelpers.GetPropertyText(segment, "target"),
                                ["issue_count"] = JsonHelpers.GetPropertyArray(segment, "errors").Count
                            },
                            null);
                    }

                    yield break;
                }

                // Any operation other than the two above lands here: Value19 emits issue rows and
                // every other value falls through to glossary term pair rows.
                foreach (var segment in segments)
                {
                    if (operation == DeepLOperation.Value19)
                    {
                        // The ordinal restarts for each segment and is pre-incremented, so a
                        // segment with two errors numbers them 1 and 2, and the next segment
                        // starts again at 1.
                        var issueOrdinal = 0;

                        foreach (var issue in JsonHelpers.GetPropertyArray(segment, "errors"))
                        {
                            // Source and target spans are stored as JSON text rather than nested
                            // arrays, keeping every column of the row a scalar.
                            yield return new DeepLRow(
                                new JsonObject
                                {
                                    ["job_id"] = jobId,
                                    ["segment_index"] = JsonHelpers.GetPropertyLong(segment, "segment_index"),
                                    ["issue_ordinal"] = ++issueOrdinal,
                                    ["type"] = JsonHelpers.GetPropertyText(issue, "type"),
                                    ["sub_type"] = JsonHelpers.GetPropertyText(issue, "sub_type"),
                                    ["severity"] = JsonHelpers.GetPropertyText(issue, "severity"),
                                    ["explanation"] = JsonHelpers.GetPropertyText(issue, "explanation"),
                                    ["source_spans"] = JsonHelpers.GetPropertyArray(issue, "source_spans").ToJsonString(),
                                    ["target_spans"] = JsonHelpers.GetPropertyArray(issue, "target_spans").ToJsonString()
                                },
                                null);
                        }

                        // Skips the glossary loop so Value19 never mixes issue rows with term pair
                        // rows.
                        continue;
                    }
                    // Segments with no applied glossary term pairs contribute no rows; each pair's
                    // ranges array is serialized to a JSON string.
                    foreach (var termPair in JsonHelpers.GetPropertyArray(segment, "applied_glossary_term_pairs"))
                    {
                        yield return new DeepLRow(
                            new JsonObject
                            {
                                ["job_id"] = jobId,
                                ["segment_index"] = JsonHelpers.GetPropertyLong(segment, "segment_index"),
                                ["source_term"] = JsonHelpers.GetPropertyText(termPair, "source_term"),
                                ["target_term"] = JsonHelpers.GetPropertyText(termPair, "target_term"),
                                ["ranges"] = JsonHelpers.GetPropertyArray(termPair, "ranges").ToJsonString()
                            },
                            null);
                    }
                }
            }
        }

        private IEnumerable<DeepLRow> GetSpokenTermLists(ParameterReader request)
        {
            foreach (var spokenTerms in this.GetSpokenTerms(request))
            {
                var termLists = JsonHelpers.GetPropertyArray(spokenTerms, "term_lists");

                // Context does not change between iterations, so every spoken-terms object takes
                // the same branch.
                var operation = request.Context;

                // Value32 gives one summary row per spoken-terms object, counting its term lists
                // instead of expanding them.
                if (operation == DeepLOperation.Value32)
                {
                    yield return new DeepLRow(
                        new JsonObject
                        {
                            ["spoken_terms_id"] = JsonHelpers.GetPropertyText(spokenTerms, "spoken_terms_id"),
                            ["name"] = JsonHelpers.GetPropertyText(spokenTerms, "name"),
                            ["term_list_count"] = termLists.Count,
                            ["creation_time"] = JsonHelpers.GetPropertyClone(spokenTerms, "creation_time")
                        },
                        null);

                    continue;
                }
                // Otherwise one row per term list; an object with an empty or absent term_lists
                // produces nothing.
                foreach (var termList in termLists)
                {
                    yield return new DeepLRow(
                        new JsonObject
                        {
                            ["spoken_terms_id"] = JsonHelpers.GetPropertyText(spokenTerms, "spoken_terms_id"),
                            ["spoken_terms_name"] = JsonHelpers.GetPropertyText(spokenTerms, "name"),
                            ["lang"] = JsonHelpers.GetPropertyText(termList, "lang"),
                            ["entry_count"] = JsonHelpers.GetPropertyLong(termList, "entry_count")
                        },
                        null);
                }
            }
        }

        private IEnumerable<DeepLRow> GetSpokenTerms2(ParameterReader query)
        {
            // A null filter keeps lists in every language.
            var langFilter = query.Translate("lang");

            foreach (var spokenTerms in this.GetSpokenTerms(query))
            {
                var spokenTermsId = JsonHelpers.GetPropertyText(spokenTerms, "spoken_terms_id");

                // The id is needed to fetch entries, so objects without one are skipped entirely.
                if (spokenTermsId == null)
                {
                    continue;
                }

                foreach (var termList in JsonHelpers.GetPropertyArray(spokenTerms, "term_lists"))
                {
                    var entryLang = JsonHelpers.GetPropertyText(termList, "lang");

                    // Lists without a lang are always skipped; the filter match ignores case, so a
                    // filter of "EN" keeps a list tagged "en".
                    if (entryLang == null
                        || (langFilter != null
                            && !string.Equals(
                                langFilter,
                                entryLang,
                                StringComparison.OrdinalIgnoreCase)))
                    {
                        continue;
                    }

                    // Numbering restarts for each language list and begins at 1 because of the
                    // pre-increment.
                    var termOrdinal = 0;

                    // Entries are requested once per matching list, with cache settings derived
                    // from the same request's state, options and context.
                    foreach (var term in this.GetSpokenTermEntries(
                        query.GlobalState,
                        query.ExecutionOptions,
                        query.SqlStep,
                        query.Definition,
                        spokenTermsId,
                        entryLang,
                        this.GetCacheSettingsForRequest(query.GlobalState, query.ExecutionOptions, query.Context)))
                    {
                        yield return new DeepLRow(
                            new JsonObject
                            {
                                ["spoken_terms_id"] = spokenTermsId,
                                ["lang"] = entryLang,
                                ["term"] = term,
                                ["ordinal"] = ++termOrdinal
                            },
                            null);
                    }
                }
            }
        }
    }
}
