/*
 * Builds result rows from DeepL HTTP API responses for four operations: translation memory job
 * status or download, translation memory segments, text translation and account usage. Each method
 * reads its inputs from the ParameterReader, calls the class's GetJson, GetBytes2 or
 * PostJsonCached helpers, and turns the JSON into JsonObject rows wrapped in DeepLRow, sometimes
 * with downloaded bytes attached. All four are iterators, so no request is sent until a caller
 * starts enumerating. Where one method serves two operations, request.Context picks the variant,
 * such as status versus download, or summary usage versus per-product usage.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using BusinessData;

namespace Draritix.Data.Providers.DeepL
{
    public partial class DeepLProvider : Draritix.Data.Providers.OData.JsonProviderFromHttpBase
    {
        /// <summary>
        /// Returns the status of one translation memory job, or its downloadable result.
        /// </summary>
        private IEnumerable<DeepLRow> GetJobStatus(ParameterReader request)
        {
            // job_id is required, and EscapeId is applied before it goes into the URL path.
            var jobId = request.RequireParameter("job_id");
            var root = GetJson(request, "/v3/translation_memories/jobs/" + EscapeId(jobId), false);
            // Only the first entry of the job's results array is used.
            var result = JsonHelpers.GetPropertyArray(root, "results").FirstOrDefault();
            // The memory id is taken from the result first, and from the job's original parameters
            // when the result does not carry one.
            var translationMemoryId = JsonHelpers.GetPropertyText(result, "translation_memory_id") ?? JsonHelpers.GetPropertyText(root?["parameters"], "translation_memory_id");

            // The Value30 operation returns a metadata row. Every other context falls through to
            // the download branch below.
            if (request.Context == DeepLOperation.Value30)
            {
                yield return new DeepLRow(new JsonObject
                {
                    ["job_id"] = JsonHelpers.GetPropertyText(root, "job_id") ?? jobId,
                    ["operation"] = JsonHelpers.GetPropertyText(root, "operation"),
                    ["status"] = JsonHelpers.GetPropertyText(result, "status"),
                    ["required_action"] = JsonHelpers.GetPropertyText(result?["status_metadata"], "required_action"),
                    ["translation_memory_id"] = translationMemoryId,
                    ["display_name"] = JsonHelpers.GetPropertyText(root?["parameters"], "display_name"),
                    ["skipped_segment_count"] = JsonHelpers.GetPropertyLong(result, "skipped_segment_count"),
                    ["error_message"] = JsonHelpers.GetPropertyText(result?["error"], "message"),
                    ["creation_time"] = JsonHelpers.GetPropertyClone(root, "creation_time"),
                    ["updated_time"] = JsonHelpers.GetPropertyClone(root, "updated_time"),
                    ["download_expires_at"] = JsonHelpers.GetPropertyClone(result, "expires_at"),
                    ["content_type"] = JsonHelpers.GetPropertyText(root?["source_file"], "content_type"),
                    ["content_length"] = JsonHelpers.GetPropertyLong(root?["source_file"], "content_length")
                }, null);
                // Stopping here means the status variant never fetches the download.
                yield break;
            }

            var downloadUrl = JsonHelpers.GetPropertyText(result, "download_url");
            // When the result has no download_url, the row is still yielded, but with null bytes.
            // The URL is passed to GetBytes2 exactly as the API returned it.
            var download = downloadUrl == null ? null : GetBytes2(request, downloadUrl, false, null);

            yield return new DeepLRow(new JsonObject
            {
                ["job_id"] = jobId,
                ["translation_memory_id"] = translationMemoryId
            }, download);
        }

        /// <summary>
        /// Streams every segment of one translation memory as flat rows, one per source/target
        /// pair, following next_page_cursor from page to page.
        /// </summary>
        private IEnumerable<DeepLRow> GetSegments(ParameterReader request)
        {
            var translationMemoryId = request.RequireParameter("translation_memory_id");
            // Every page request asks for 100 segments. The optional filters below are added to
            // the same base path, so each page repeats them.
            var path = "/v3/translation_memories/" + EscapeId(translationMemoryId) + "/segments?page_size=" + 100;
            var filterText = request.GetParameterText("filter_text");
            var filterCaseSensitive = request.GetParameterBool("filter_case_sensitive");

            if (filterText != null)
            {
                path += "&filter_text=" + EscapeId(filterText);
            }

            if (filterCaseSensitive.HasValue)
            {
                // Written as lowercase literals because bool.ToString would produce "True" or
                // "False".
                path += "&filter_case_sensitive=" + (filterCaseSensitive.Value ? "true" : "false");
            }

            // A null cursor marks the first request, which is sent without a page_cursor argument.
            string pageCursor = null;

            do
            {
                var root = GetJson(request, pageCursor != null ? path + "&page_cursor=" + EscapeId(pageCursor) : path, false);

                foreach (var segment in JsonHelpers.GetPropertyArray(root, "segments"))
                {
                    var segmentTargets = JsonHelpers.GetPropertyArray(segment, "targets");
                    // A segment with no targets is still reported: an array holding one null node
                    // makes the inner loop run once, giving a row whose target columns come from a
                    // null target.
                    var targets = segmentTargets.Count == 0 ? new JsonArray((JsonNode)null) : segmentTargets;

                    foreach (var target in targets)
                    {
                        yield return new DeepLRow(new JsonObject
                        {
                            ["source_segment_id"] = JsonHelpers.GetPropertyText(segment, "source_segment_id"),
                            ["source_text"] = JsonHelpers.GetPropertyText(segment, "source_text"),
                            ["source_creation_time"] = JsonHelpers.GetPropertyClone(segment, "creation_time"),
                            ["source_updated_time"] = JsonHelpers.GetPropertyClone(segment, "updated_time"),
                            ["source_last_used_time"] = JsonHelpers.GetPropertyClone(segment, "last_used_time"),
                            ["target_segment_id"] = JsonHelpers.GetPropertyText(target, "target_segment_id"),
                            ["target_language"] = JsonHelpers.GetPropertyText(target, "target_language"),
                            ["target_text"] = JsonHelpers.GetPropertyText(target, "target_text"),
                            ["target_creation_time"] = JsonHelpers.GetPropertyClone(target, "creation_time"),
                            ["target_updated_time"] = JsonHelpers.GetPropertyClone(target, "updated_time"),
                            ["target_last_used_time"] = JsonHelpers.GetPropertyClone(target, "last_used_time")
                        }, null);
                    }
                }

                // Paging ends when the response has no next_page_cursor or an empty one.
                pageCursor = JsonHelpers.GetPropertyText(root, "next_page_cursor");
            } while (!string.IsNullOrEmpty(pageCursor));
        }

        /// <summary>
        /// Translates one text or a batch of texts and returns the translations in input order.
        /// </summary>
        private IEnumerable<DeepLRow> Translate(ParameterReader request)
        {
            // The Value8 operation reads a list of texts. Otherwise a single element with ordinal
            // 1 is built from the required text and target_lang parameters.
            var isBatch = request.Context == DeepLOperation.Value8;
            var items = isBatch ? ParseTextList(request) : new List<DeepLTextElement> { new DeepLTextElement(1, null, request.RequireParameter("text"), request.RequireParameter("target_lang"), null, null, null) };
            // These request-level values fill any per-item setting that is null, before grouping.
            var defaultTargetLang = request.GetParameterText("target_lang");
            var defaultSourceLang = request.GetParameterText("source_lang");
            var defaultGlossaryId = request.GetParameterText("glossary_id");
            var defaultContext = request.GetParameterText("context");
            var requestOptions = BuildTranslateOptions(request);
            var reportingTag = GetReportingTagHeaders(request.GetParameterText("reporting_tag"));

            // Rows are stored at Ordinal - 1, which assumes ordinals run 1..Count. For example,
            // items 1 (DE), 2 (FR) and 3 (DE) are sent as the DE group first, then FR, yet they
            // come out as 1, 2, 3.
            var responses = new JsonObject[items.Count];
            var requestOrdinal = 0;

            // Items that end up with the same target, source, glossary and context share request
            // bodies, so each distinct combination is posted separately.
            foreach (var group in items.GroupBy(v => (TargetLang: v.TargetLang ?? defaultTargetLang, SourceLang: v.SourceLang ?? defaultSourceLang, GlossaryId: v.GlossaryId ?? defaultGlossaryId, Context: v.Context ?? defaultContext)))
            {
                // target_lang may come from the item or the default, but at least one of them must
                // supply it. Otherwise a ValidationException with a localized message is thrown.
                if (group.Key.TargetLang == null)
                {
                    throw new Draritix.Basics.ValidationException(
                        request.GlobalState,
                        request.ExecutionOptions,
                        "itgendpl034",
                        Draritix.Basics.StringifyFormat.FormatSafe(GetTranslation(request.GlobalState, request.ExecutionOptions, "fenladex_dpl_parameter_required_par1"), "target_lang"));
                }

                // Cloned so that filling in one group's fields does not change the shared options
                // object used by other groups.
                var body = (JsonObject)requestOptions.DeepClone();
                body["target_lang"] = group.Key.TargetLang;
                if (group.Key.SourceLang != null) body["source_lang"] = group.Key.SourceLang;
                if (group.Key.GlossaryId != null) body["glossary_id"] = group.Key.GlossaryId;
                if (group.Key.Context != null) body["context"] = group.Key.Context;
                // This is the fixed request size before any text is added: the serialized body
                // plus the 10 characters of "text":[],. For a 40-byte body it is 50. BatchTexts
                // uses it to size each chunk.
                var baseLength = JsonHelpers.ToUtf8Bytes(body).Length + "\"text\":[],".Length;
                var includeGlossaryValidationDependency = true;
                string validationGlossaryName = null;

                // A glossary used without a source language gets no entries hash, and that request
                // then leaves out the glossary validation dependency.
                if (group.Key.GlossaryId != null)
                {
                    validationGlossaryName = group.Key.SourceLang == null ? null : GetGlossaryEntriesHash(request.GlobalState, request.ExecutionOptions, request.SqlStep, request.Definition, group.Key.GlossaryId, group.Key.SourceLang, group.Key.TargetLang);
                    includeGlossaryValidationDependency = validationGlossaryName != null;
                }

                foreach (var chunk in BatchTexts(group, baseLength, null))
                {
                    // Counts requests across all groups, starting at 1. Batch rows report it so
                    // that rows sent together can be identified.
                    requestOrdinal++;
                    // Each chunk gets its own copy of the body, because "text" is replaced for
                    // every request.
                    var requestBody = (JsonObject)body.DeepClone();
                    requestBody["text"] = ToTextJsonArray(chunk);

                    // PostJsonCached returns the response, a billable-character figure for the
                    // chunk and a flag telling whether billing should be ignored. The chunk's
                    // character count is passed in alongside the request.
                    var (response, chunkBillableCharacters, chunkIgnoresBilling) = PostJsonCached(request, "/v2/translate", requestBody, reportingTag,
                        CountCharacters(chunk), includeGlossaryValidationDependency, validationGlossaryName);
                    var translations = JsonHelpers.GetPropertyArray(response, "translations");
                    var durationBillableCharacters = 0L;
                    var durationBillableCharactersKnown = true;

                    for (var index = 0; index < chunk.Count; index++)
                    {
                        var item = chunk[index];
                        // Translations are matched to texts by position. If the response holds
                        // fewer translations than texts, the extra items get a null translation.
                        var translation = index < translations.Count ? translations[index] : null;
                        // When the chunk ignores billing, each item reports 0 instead of the API's
                        // billed_characters.
                        var billableCharacters = chunkIgnoresBilling ? 0L : JsonHelpers.GetPropertyLong(translation, "billed_characters");
                        durationBillableCharacters += billableCharacters ?? 0L;
                        // The summed total counts as known only if every item in the chunk
                        // returned a billed_characters value.
                        durationBillableCharactersKnown &= billableCharacters.HasValue;

                        var row = new JsonObject
                        {
                            ["translated_text"] = JsonHelpers.GetPropertyText(translation, "text"),
                            ["detected_source_language"] = JsonHelpers.GetPropertyText(translation, "detected_source_language"),
                            ["billed_characters"] = billableCharacters,
                            ["model_type_used"] = JsonHelpers.GetPropertyText(translation, "model_type_used"),
                            ["tag_handling_version"] = JsonHelpers.GetPropertyText(translation, "tag_handling_version")
                        };

                        if (isBatch)
                        {
                            row["key"] = item.Key;
                            row["ordinal"] = item.Ordinal;
                            row["text"] = item.Text;
                            row["target_lang"] = group.Key.TargetLang;
                            row["source_lang"] = group.Key.SourceLang;
                            row["request_ordinal"] = requestOrdinal;
                        }

                        responses[item.Ordinal - 1] = row;
                    }

                    // The per-item sum is passed only when every item reported a value. Otherwise
                    // the chunk figure is passed for both arguments.
                    AdjustBilledCharacters(chunkBillableCharacters, durationBillableCharactersKnown ? durationBillableCharacters : chunkBillableCharacters);
                }
            }

            foreach (var response in responses)
            {
                // Slots that no item filled stay null and are skipped.
                if (response != null) yield return new DeepLRow(response, null);
            }
        }

        /// <summary>
        /// Fetches the usage endpoint once and returns either one summary row or one row per
        /// product.
        /// </summary>
        private IEnumerable<DeepLRow> GetUsage(ParameterReader request)
        {
            var root = GetJson(request, "/v2/usage", false);

            // The Value5 operation gives a single row of account-wide counts and limits. Any other
            // context lists the products.
            if (request.Context == DeepLOperation.Value5)
            {
                yield return new DeepLRow(new JsonObject
                {
                    ["character_count"] = JsonHelpers.GetPropertyLong(root, "character_count"),
                    ["character_limit"] = JsonHelpers.GetPropertyLong(root, "character_limit"),
                    ["document_count"] = JsonHelpers.GetPropertyLong(root, "document_count"),
                    ["document_limit"] = JsonHelpers.GetPropertyLong(root, "document_limit"),
                    ["team_document_count"] = JsonHelpers.GetPropertyLong(root, "team_document_count"),
                    ["team_document_limit"] = JsonHelpers.GetPropertyLong(root, "team_document_limit"),
                    ["api_key_character_count"] = JsonHelpers.GetPropertyLong(root, "api_key_character_count"),
                    ["api_key_character_limit"] = JsonHelpers.GetPropertyLong(root, "api_key_character_limit"),
                    ["speech_to_text_minutes_count"] = JsonHelpers.GetPropertyLong(root, "speech_to_text_minutes_count"),
                    ["speech_to_text_minutes_limit"] = JsonHelpers.GetPropertyLong(root, "speech_to_text_minutes_limit"),
                    ["speech_to_speech_minutes_count"] = JsonHelpers.GetPropertyLong(root, "speech_to_speech_minutes_count"),
                    ["speech_to_speech_minutes_limit"] = JsonHelpers.GetPropertyLong(root, "speech_to_speech_minutes_limit"),
                    ["start_time"] = JsonHelpers.GetPropertyClone(root, "start_time"),
                    ["end_time"] = JsonHelpers.GetPropertyClone(root, "end_time")
                }, null);
                yield break;
            }

            // A response without products yields no rows.
            foreach (var product in JsonHelpers.GetPropertyArray(root, "products"))
            {
                yield return new DeepLRow(new JsonObject
                {
                    ["product_type"] = JsonHelpers.GetPropertyText(product, "product_type"),
                    ["billing_unit"] = JsonHelpers.GetPropertyText(product, "billing_unit"),
                    ["api_key_unit_count"] = JsonHelpers.GetPropertyLong(product, "api_key_unit_count"),
                    ["account_unit_count"] = JsonHelpers.GetPropertyLong(product, "account_unit_count")
                }, null);
            }
        }
    }
}
