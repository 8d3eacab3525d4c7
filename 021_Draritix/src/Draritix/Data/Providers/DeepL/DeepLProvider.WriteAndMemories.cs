/*
 * Turns DeepL style, text-improvement and translation-memory data into flat DeepLRow records, with
 * request.Context choosing the shape of each row. Styles and translation memories come from
 * GetStyles and GetTranslationMemories. Each item becomes either one summary row or one row per
 * nested rule, instruction or target language. Text improvement builds one shared request body and
 * splits the texts into chunks with BatchTexts. It posts each chunk through PostJsonCached,
 * adjusts billed characters and pairs each response entry with its input by position. All three
 * methods are iterators, so nothing is fetched or posted until rows are enumerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

using BusinessData;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.DeepL;

 public partial class DeepLProvider : JsonProviderFromHttpBase
 {
   private IEnumerable<DeepLRow> EnumerateStyles(ParameterReader request)
   {
     foreach (var item in GetStyles(request))
     {
       var styleId = JsonHelpers.GetPropertyText(item, "style_id");
       // A missing or non-object configured_rules falls back to an empty object, so the rule count
       // becomes 0 and rule expansion yields no rows.
       var configuredRules = item?["configured_rules"] as JsonObject
       ?? new JsonObject();
       var customInstructions = JsonHelpers.GetPropertyArray(item, "custom_instructions");
       switch (request.Context)
       {
         case DeepLOperation.Value24:
           {
             // configured_rule_count adds up the entry counts of every category object. For
             // example, categories {a:{x,y}, b:{z}} give 3, and a category whose value is not an
             // object adds 0.
             yield return new DeepLRow(new JsonObject
             {
               ["style_id"] = styleId,
               ["name"] = JsonHelpers.GetPropertyText(item, "name"),
               ["language"] = JsonHelpers.GetPropertyText(item, "language"),
               ["version"] = JsonHelpers.GetPropertyLong(item, "version"),
               ["configured_rule_count"] = configuredRules.Sum(k => k.Value is JsonObject s ? s.Count : 0),
               ["custom_instruction_count"] = customInstructions.Count,
               ["creation_time"] = JsonHelpers.GetPropertyClone(item, "creation_time"),
               ["updated_time"] = JsonHelpers.GetPropertyClone(item, "updated_time")
             }, null);
             break;
           }

         case DeepLOperation.Value25:
           {
             // Yields one row per rule inside each category, and a category value that is not an
             // object is treated as empty. Each rule value is reduced to scalar text.
             foreach (var category in configuredRules)
             {
               foreach (var rule in (category.Value as JsonObject) ?? new JsonObject())
               {
                 yield return new DeepLRow(new JsonObject
                 {
                   ["style_id"] = styleId,
                   ["category"] = category.Key,
                   ["rule"] = rule.Key,
                   ["value"] = JsonHelpers.GetScalarText(rule.Value)
                 }, null);
               }
             }

             break;
           }

         // Every other context expands custom instructions into one row each, so a style without
         // instructions contributes no rows here.
         default:
           {
             foreach (var instruction in customInstructions)
             {
               yield return new DeepLRow(new JsonObject
               {
                 ["style_id"] = styleId,
                 ["instruction_id"] = JsonHelpers.GetPropertyText(instruction, "id"),
                 ["label"] = JsonHelpers.GetPropertyText(instruction, "label"),
                 ["prompt"] = JsonHelpers.GetPropertyText(instruction, "prompt"),
                 ["source_language"] = JsonHelpers.GetPropertyText(instruction, "source_language")
               }, null);
             }

             break;
           }
       }
     }
   }

   private IEnumerable<DeepLRow> ImproveText(ParameterReader request)
   {
     // Three switches derive independent flags. Value10 is batch plus detection, Value12 is batch
     // plus rephrase, and Value14 is batch-only correction. Value9 and Value11 are single-text
     // detection and rephrase, and every other context is single-text correction.
     bool hasBatchKeys;
     switch (request.Context)
     {
       default:
         hasBatchKeys = false;
         break;
       case DeepLOperation.Value10:
       case DeepLOperation.Value12:
       case DeepLOperation.Value14:
         hasBatchKeys = true;
         break;
     }
     bool isLanguageDetection;
     switch (request.Context)
     {
       default:
         isLanguageDetection = false;
         break;
       case DeepLOperation.Value9:
       case DeepLOperation.Value10:
         isLanguageDetection = true;
         break;
     }
     bool isRephrase;
     switch (request.Context)
     {
       default:
         isRephrase = false;
         break;
       case DeepLOperation.Value11:
       case DeepLOperation.Value12:
         isRephrase = true;
         break;
     }
     List<DeepLTextElement> texts;
     if (!hasBatchKeys)
     {
       // The single-text case requires the text parameter and wraps it as one element with ordinal
       // 1 and no key.
       texts = [new DeepLTextElement(1, null, request.RequireParameter("text"), null, null, null, null)];
     }
     else
     {
       texts = ParseTextList(request);
     }
     // Detection takes priority over rephrase, and everything else goes to correction.
     // responseArrayPropertyName is only read on the non-detection path.
     string requestPath = ((!isLanguageDetection) ? ((!isRephrase) ? "/v2/write/correct" : "/v2/write/rephrase") : "/v3/detect/language");
     string responseArrayPropertyName = ((!isRephrase) ? "corrected_text" : "improved_text");
     JsonObject baseBody = new JsonObject();
     if (!isLanguageDetection)
     {
       // Correction copies only target_lang, while rephrase also copies writing_style and tone.
       // Parameters that are absent are left out of the body instead of being sent as null.
       string[] parameterNames = ((!isRephrase) ? new string[1] { "target_lang" } : new string[3] { "target_lang", "writing_style", "tone" });
       for (int i = 0; i < parameterNames.Length; i++)
       {
         string parameterName = parameterNames[i];
         string? parameterValue = request.GetParameterText(parameterName);
         if (parameterValue != null)
         {
           baseBody[parameterName] = parameterValue;
         }
       }
     }
     // The overhead is the UTF-8 size of the shared body plus the length of the empty text array
     // wrapper. It is passed to BatchTexts as the fixed cost of every request. Detection also
     // passes a limit of 50, and the other modes pass none.
     int bodyOverhead = JsonHelpers.ToUtf8Bytes(baseBody).Length + "\"text\":[],".Length;
     int requestOrdinal = 0;
     foreach (List<DeepLTextElement> chunk in BatchTexts(texts, bodyOverhead, (!isLanguageDetection) ? ((int?)null) : new int?(50)))
     {
       requestOrdinal++;
       // The body is cloned so that each chunk's text array is set on a fresh copy and never
       // changes baseBody, which every iteration reuses.
       JsonObject body = (JsonObject)baseBody.DeepClone();
       body["text"] = ToTextJsonArray(chunk);
       (JsonNode?, long, bool) tuple = PostJsonCached(request, requestPath, body, null, CountCharacters(chunk), true, null);
       JsonNode? response = tuple.Item1;
       long characterCount = tuple.Item2;
       bool isCached = tuple.Item3;
       JsonArray resultItems = JsonHelpers.GetPropertyArray(response, (!isLanguageDetection) ? "improvements" : "results");
       // A cached response still reports its character count, but 0 characters are billed for it.
       AdjustBilledCharacters(characterCount, isCached ? 0 : characterCount);
       for (int chunkIndex = 0; chunkIndex < chunk.Count; chunkIndex++)
       {
         DeepLTextElement element = chunk[chunkIndex];
         // Results are matched to inputs by index. If the response has fewer entries than the
         // chunk, the remaining inputs still get a row, with null result fields.
         JsonNode? node = ((chunkIndex >= resultItems.Count) ? null : resultItems[chunkIndex]);
         JsonObject row;
         if (!isLanguageDetection)
         {
           row = new JsonObject
           {
             [responseArrayPropertyName] = JsonHelpers.GetPropertyText(node, "text"),
             ["detected_source_language"] = JsonHelpers.GetPropertyText(node, "detected_source_language"),
             ["target_language"] = JsonHelpers.GetPropertyText(node, "target_language")
           };
         }
         else
         {
           row = new JsonObject();
           row["detected_language"] = JsonHelpers.GetPropertyText(node, "detected_language");
           row["detection_status"] = JsonHelpers.GetPropertyText(node, "detection_status");
         }
         // Batch rows echo the input key, ordinal and text together with the 1-based request
         // number, so every output row can be traced to its input and its chunk.
         if (hasBatchKeys)
         {
           row["key"] = element.Key;
           row["ordinal"] = element.Ordinal;
           row["text"] = element.Text;
           row["request_ordinal"] = requestOrdinal;
         }
         yield return new DeepLRow(row, null);
       }
     }
   }

   private IEnumerable<DeepLRow> EnumerateTranslationMemories(ParameterReader request)
   {
     foreach (JsonNode item in GetTranslationMemories(request))
     {
       JsonArray targetLanguages = JsonHelpers.GetPropertyArray(item, "target_languages");
       switch (request.Context)
       {
         // Value27 gives one summary row per memory. Any other context gives one row per target
         // language, repeating the memory id and name, and a memory without target languages
         // yields nothing there.
         case DeepLOperation.Value27:
           yield return new DeepLRow(new JsonObject
           {
             ["translation_memory_id"] = JsonHelpers.GetPropertyText(item, "translation_memory_id"),
             ["name"] = JsonHelpers.GetPropertyText(item, "name"),
             ["source_language"] = JsonHelpers.GetPropertyText(item, "source_language"),
             ["target_language_count"] = targetLanguages.Count,
             ["segment_count"] = JsonHelpers.GetPropertyLong(item, "segment_count"),
             ["creation_time"] = JsonHelpers.GetPropertyClone(item, "creation_time"),
             ["updated_time"] = JsonHelpers.GetPropertyClone(item, "updated_time")
           }, null);
           break;
         default:
           foreach (JsonNode? targetLanguage in targetLanguages)
           {
             yield return new DeepLRow(new JsonObject
             {
               ["translation_memory_id"] = JsonHelpers.GetPropertyText(item, "translation_memory_id"),
               ["translation_memory_name"] = JsonHelpers.GetPropertyText(item, "name"),
               ["target_language"] = JsonHelpers.GetScalarText(targetLanguage)
             }, null);
           }
           break;
       }
     }
   }
 }
