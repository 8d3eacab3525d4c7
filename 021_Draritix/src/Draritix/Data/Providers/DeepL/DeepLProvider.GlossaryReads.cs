/*
 * Turns DeepL glossary and language metadata, fetched as JSON, into flat DeepLRow records that the
 * provider yields lazily. GetGlossaries and GetGlossaryEntries both walk the glossaries returned
 * by GetGlossaries2. The first emits summary or per-dictionary rows depending on request.Context.
 * The second fetches entries for each dictionary that passes the optional language filters.
 * GetResourceFeatures and GetLanguages call GetJson on /v3/languages endpoints and switch between
 * summary and detail rows the same way. Every method is an iterator, so no fetch happens until
 * enumeration begins.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Draritix.Data.Providers.OData;
using NJsonSchema;
using BusinessData;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.Json.Nodes;
using Microsoft.OData.Edm;

namespace Draritix.Data.Providers.DeepL;

public partial class DeepLProvider : JsonProviderFromHttpBase
{
	/// <summary>
	/// Yields one summary row per glossary when Context is Value21, otherwise one row per
	/// language-pair dictionary inside each glossary.
	/// </summary>
	private IEnumerable<DeepLRow> GetGlossaries(ParameterReader request)
	{
		foreach (JsonNode item in GetGlossaries2(request))
		{
			JsonNode jsonNode = item;
			JsonArray jsonArray2 = jsonNode.GetPropertyArray("dictionaries");
			// In summary mode entry_count sums every dictionary through
			// LambdaCache.Instance.GetEntryCount; for example, dictionaries with 10 and 5 entries
			// give dictionary_count 2 and entry_count 15.
			if (request.Context == DeepLOperation.Value21)
			{
				yield return new DeepLRow(new JsonObject
				{
					{
						"glossary_id",
						jsonNode.GetPropertyText("glossary_id")
					},
					{
						"name",
						jsonNode.GetPropertyText("name")
					},
					{
						"creation_time",
						jsonNode.GetPropertyClone("creation_time")
					},
					{
						"dictionary_count",
						jsonArray2.Count
					},
					{
						"entry_count",
						jsonArray2.Sum(LambdaCache.Instance.GetEntryCount)
					}
				}, null);
				// Skips the per-dictionary loop so summary mode emits no detail rows for this
				// glossary.
				continue;
			}
			foreach (JsonNode item2 in jsonArray2)
			{
				yield return new DeepLRow(new JsonObject
				{
					{
						"glossary_id",
						jsonNode.GetPropertyText("glossary_id")
					},
					{
						"glossary_name",
						jsonNode.GetPropertyText("name")
					},
					{
						"source_lang",
						item2.GetPropertyText("source_lang")
					},
					{
						"target_lang",
						item2.GetPropertyText("target_lang")
					},
					{
						"entry_count",
						item2.GetPropertyLong("entry_count")
					}
				}, null);
			}
		}
	}

	/// <summary>
	/// The request's source_lang and target_lang act as optional filters; a null value lets every
	/// dictionary through.
	/// </summary>
	private IEnumerable<DeepLRow> GetGlossaryEntries(ParameterReader request)
	{
		string sourceLangFilter = request.Translate("source_lang");
		string targetLangFilter = request.Translate("target_lang");
		foreach (JsonNode item in GetGlossaries2(request))
		{
			JsonNode jsonNode = item;
			string glossaryId = jsonNode.GetPropertyText("glossary_id");
			// Entries are fetched by glossary id, so a glossary without one cannot contribute
			// rows.
			if (glossaryId == null)
			{
				continue;
			}
			foreach (JsonNode item2 in jsonNode.GetPropertyArray("dictionaries"))
			{
				JsonNode jsonNode2 = item2;
				string sourceLang = jsonNode2.GetPropertyText("source_lang");
				string targetLang = jsonNode2.GetPropertyText("target_lang");
				// Both languages are needed to fetch a dictionary's entries, so incomplete
				// dictionaries are dropped.
				if (sourceLang == null || targetLang == null)
				{
					continue;
				}
				// Matching ignores case, so a filter of "de" accepts a dictionary whose
				// source_lang is "DE".
				if (sourceLangFilter != null && !string.Equals(sourceLangFilter, sourceLang, StringComparison.OrdinalIgnoreCase))
				{
					continue;
				}
				if (targetLangFilter != null && !string.Equals(targetLangFilter, targetLang, StringComparison.OrdinalIgnoreCase))
				{
					continue;
				}
				// The ordinal restarts for each dictionary and is incremented before the row is
				// built, so the first entry of each dictionary gets ordinal 1.
				int num = 0;
				// Entries come from the overload keyed by glossary id and language pair, with
				// cache settings chosen from the global state, execution options and request
				// context.
				foreach (var entry in GetGlossaryEntries(request.GlobalState, request.ExecutionOptions, request.SqlStep, request.Definition, glossaryId, sourceLang, targetLang, GetCacheSettingsForRequest(request.GlobalState, request.ExecutionOptions, request.Context)))
				{
					string sourceText = entry.Item1;
					string targetText = entry.Item2;
					int num2 = num;
					num = num2 + 1;
					yield return new DeepLRow(new JsonObject
					{
						{ "glossary_id", glossaryId },
						{
							"glossary_name",
							jsonNode.GetPropertyText("name")
						},
						{ "source_lang", sourceLang },
						{ "target_lang", targetLang },
						{ "source_text", sourceText },
						{ "target_text", targetText },
						{ "ordinal", num }
					}, null);
				}
			}
		}
	}

	private IEnumerable<DeepLRow> GetResourceFeatures(ParameterReader request)
	{
		// A response that is not a JSON array is treated as empty and yields no rows.
		JsonNode resources = GetJson(request, "/v3/languages/resources", false);
		foreach (JsonNode item in (resources as JsonArray) ?? new JsonArray())
		{
			JsonNode jsonArray = item;
			JsonArray jsonArray2 = jsonArray.GetPropertyArray("features");
			// Value3 yields one row per resource with its feature count; any other context yields
			// one row per feature, with missing needs_*_support flags read as false.
			if (request.Context == DeepLOperation.Value3)
			{
				yield return new DeepLRow(new JsonObject
				{
					{
						"resource",
						jsonArray.GetPropertyText("name")
					},
					{
						"feature_count",
						jsonArray2.Count
					}
				}, null);
				continue;
			}
			foreach (JsonNode item2 in jsonArray2)
			{
				JsonNode jsonExternalFeature = item2;
				JsonObject obj = new JsonObject();
				obj["resource"] = jsonArray.GetPropertyText("name");
				obj["feature"] = jsonExternalFeature.GetPropertyText("name");
				obj["needs_source_support"] = jsonExternalFeature.GetPropertyBool("needs_source_support") ?? false;
				obj["needs_target_support"] = jsonExternalFeature.GetPropertyBool("needs_target_support") ?? false;
				yield return new DeepLRow(obj, null);
			}
		}
	}

	/// <summary>
	/// The include suffix is built once, then the language list is requested separately for each
	/// resource.
	/// </summary>
	private IEnumerable<DeepLRow> GetLanguages(ParameterReader request, IEnumerable<string> resources, bool includeBeta, bool includeExternal)
	{
		string text;
		if (!includeBeta)
		{
			text = null;
		}
		else
		{
			string text2 = "&include=beta";
			text = text2;
		}
		string target = text;
		string text3;
		if (!includeExternal)
		{
			text3 = null;
		}
		else
		{
			string text2 = "&include=external";
			text3 = text2;
		}
		// Concatenating null strings gives an empty string, so with both flags set the suffix is
		// "&include=beta&include=external" and with neither it adds nothing.
		string str = target + text3;
		foreach (string item in resources)
		{
			string resource = item;
			// The resource name passes through EscapeId before it goes into the query string.
			JsonNode jsonNode = GetJson(request, "/v3/languages?resource=" + EscapeId(resource) + str, false);
			JsonArray jsonArray = (jsonNode as JsonArray) ?? new JsonArray();
			foreach (JsonNode item2 in jsonArray)
			{
				JsonNode jsonLang = item2;
				// Value1 flattens each language's features object into one row per feature key; a
				// language whose features is not an object yields nothing in this mode.
				if (request.Context == DeepLOperation.Value1)
				{
					if (jsonLang?["features"] is JsonObject jsonObject)
					{
						foreach (System.Collections.Generic.KeyValuePair<string, JsonNode> item3 in jsonObject)
						{
							System.Collections.Generic.KeyValuePair<string, JsonNode> keyValuePair = item3;
							yield return new DeepLRow(new JsonObject
							{
								{ "resource", resource },
								{
									"lang",
									jsonLang.GetPropertyText("lang")
								},
								{ "feature", keyValuePair.Key },
								{
									"status",
									keyValuePair.Value.GetPropertyText("status")
								},
								{
									"external",
									keyValuePair.Value.GetPropertyBool("external") ?? false
								}
							}, null);
						}
					}
				}
				else
				{
					// In other contexts each language becomes one row, with absent usable_as_*
					// flags defaulting to false.
					yield return new DeepLRow(new JsonObject
					{
						{ "resource", resource },
						{
							"lang",
							jsonLang.GetPropertyText("lang")
						},
						{
							"name",
							jsonLang.GetPropertyText("name")
						},
						{
							"usable_as_source",
							jsonLang.GetPropertyBool("usable_as_source") ?? false
						},
						{
							"usable_as_target",
							jsonLang.GetPropertyBool("usable_as_target") ?? false
						},
						{
							"status",
							jsonLang.GetPropertyText("status")
						}
					}, null);
				}
			}
		}
	}
}
