using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

using BusinessData;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.DeepL;

public partial class DeepLProvider : JsonProviderFromHttpBase
{
	protected override (ActionResultStatus, InsertResponse) InsertReturningMessage(
		GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
		EntityFieldCollection entityFields, bool allowRetryOnConnectionLoss, ParameterList parameters,
		object identifiedBy, object attachTo)
	{
		RequestContext2 icx = CreateObjectContext(owner, executionOptions, sqlExecutionStep, entityFields, null, parameters);

		// A null context means this table is not handled here, so the base provider's insert is
		// used.
		if (icx == null)
			return base.InsertReturningMessage(owner, executionOptions, sqlExecutionStep,
				entityFields, allowRetryOnConnectionLoss, parameters, identifiedBy, attachTo);

		JsonNode result      = null;
		object   identityOut = null;

		switch (icx.Reader)
		{
			case DeepLOperation.Value21:
			{
				result = icx.SendRequest("POST", "/v3/glossaries",
					new JsonObject
					{
						["name"]         = icx.GetRequiredValue("name"),
						["dictionaries"] = new JsonArray()
					}, false);
				identityOut = JsonHelpers.GetPropertyText(result, "glossary_id");
				break;
			}

			case DeepLOperation.Value22:
			{
				string sourceLang  = icx.GetRequiredValue("source_lang");
				string targetLang  = icx.GetRequiredValue("target_lang");
				string glossaryId  = icx.GetParameterValue("glossary_id");

				// Without glossary_id, a new glossary is created holding only this dictionary, and
				// glossary_name is then required.
				if (glossaryId == null)
				{
					// New glossary with one dictionary.
					string glossaryName = icx.GetRequiredValue("glossary_name");
					// The glossary has no id yet, so the label for entry errors is built from its
					// name, e.g. "Legal en-de".
					result = icx.SendRequest("POST", "/v3/glossaries",
						new JsonObject
						{
							["name"]         = glossaryName,
							["dictionaries"] = new JsonArray(BuildGlossaryBody(sourceLang, targetLang,
								BuildEntriesTsv(icx,
									$"{glossaryName} {sourceLang}-{targetLang}")))
						}, false);
				}
				else
				{
					// Existing glossary.
					if (HasLanguagePair(icx, glossaryId, sourceLang, targetLang))
						throw new ValidationException(owner, executionOptions, "itgendpl021",
							StringifyFormat.FormatSafe(
								GetTranslation2(owner, executionOptions, "fenladex_dpl_dictionary_exists_par1"),
								FormatLanguagePair(glossaryId, sourceLang, targetLang)));

					// Inserting a pair that already exists is rejected above. Changing an existing
					// dictionary's entries goes through update.
					result = icx.SendRequest("PUT", $"/v3/glossaries/{EscapeId(glossaryId)}/dictionaries",
						new JsonObject
						{
							["dictionaries"] = new JsonArray(BuildGlossaryBody(sourceLang, targetLang,
								BuildEntriesTsv(icx, FormatLanguagePair(glossaryId, sourceLang, targetLang)))),
						}, false);
				}

				break;
			}

			case DeepLOperation.Value23:
			{
				string glossaryId   = icx.GetRequiredValue("glossary_id");
				string sourceLang   = icx.GetRequiredValue("source_lang");
				string targetLang   = icx.GetRequiredValue("target_lang");
				string sourceText   = icx.GetRequiredValue("source_text");
				string targetText   = icx.GetRequiredValue("target_text");
				// The TSV is built and checked before any request, so an invalid pair fails
				// without touching the glossary.
				string tsv          = DeepLGlossaryEntries.ToCheckedTsv(owner, executionOptions,
					new List<(string, string)> { (sourceText, targetText) },
					FormatLanguagePair(glossaryId, sourceLang, targetLang));

				// Entries are only read when the pair exists. A missing pair has no entries to
				// collide with.
				if (HasLanguagePair(icx, glossaryId, sourceLang, targetLang))
				{
					List<(string SourceText, string TargetText)> existing = GetGlossaryEntries(owner, executionOptions,
						sqlExecutionStep, icx.TargetObject, glossaryId, sourceLang, targetLang, null);

					// The source text is the entry key. The comparison is ordinal, so "Term" and
					// "term" count as different entries.
					if (existing.Exists(e => e.SourceText == sourceText))
						throw new ValidationException(owner, executionOptions, "itgendpl030",
							StringifyFormat.FormatSafe(
								GetTranslation2(owner, executionOptions, "fenladex_dpl_entry_exists_par2"),
								FormatLanguagePair(glossaryId, sourceLang, targetLang), sourceText));
				}

				result = icx.SendRequest("PATCH", $"/v3/glossaries/{EscapeId(glossaryId)}",
					new JsonObject
					{
						["dictionaries"] = new JsonArray(BuildGlossaryBody(sourceLang, targetLang, tsv)),
					}, false);
				break;
			}

			case DeepLOperation.Value24:
			{
				result = icx.SendRequest("POST", "/v3/style_rules",
					new JsonObject
					{
						["name"]     = icx.GetRequiredValue("name"),
						["language"] = icx.GetRequiredValue("language"),
					}, false);
				identityOut = JsonHelpers.GetPropertyText(result, "style_id");
				break;
			}

			case DeepLOperation.Value25:
			{
				string styleId  = icx.GetRequiredValue("style_id");
				JsonObject rules = GetConfiguredRules(icx, styleId);
				string category = icx.GetRequiredValue("category");

				// A category that is missing, or whose value is not an object, gets a fresh
				// object, so a non-object value is overwritten.
				if (rules[category] is not JsonObject categoryRules)
				{
					categoryRules  = new JsonObject();
					rules[category] = categoryRules;
				}

				// An existing rule with this name is overwritten, since insert does not reject
				// duplicates.
				categoryRules[icx.GetRequiredValue("rule")] = icx.GetRequiredValue("value");

				// The whole rules object is written back, so every other category must be carried
				// over. That is why the current rules are read first and changed in place.
				result = icx.SendRequest("PUT", $"/v3/style_rules/{EscapeId(styleId)}/configured_rules", rules, false);
				break;
			}

			case DeepLOperation.Value26:
			{
				string styleId = icx.GetRequiredValue("style_id");
				JsonObject body = new()
				{
					["label"]  = icx.GetRequiredValue("label"),
					["prompt"] = icx.GetRequiredValue("prompt"),
				};

				string sourceLanguage = icx.GetParameterValue("source_language");
				if (sourceLanguage != null)
					body["source_language"] = sourceLanguage;

				result = icx.SendRequest("POST", $"/v3/style_rules/{EscapeId(styleId)}/custom_instructions", body, false);
				break;
			}

			case DeepLOperation.Value32:
			{
				result = icx.SendRequest("POST", "/v3/spoken-terms",
					new JsonObject
					{
						["name"]       = icx.GetRequiredValue("name"),
						["term_lists"] = new JsonArray(),
					}, false);
				identityOut = JsonHelpers.GetPropertyText(result, "spoken_terms_id");
				break;
			}

			case DeepLOperation.Value33:
			{
				JsonObject listBody = new()
				{
					["lang"]    = icx.GetRequiredValue("lang"),
					["entries"] = icx.GetRequiredValue("entries"),
				};

				// Without spoken_terms_id, a new set is created with this list as its only list,
				// and spoken_terms_name is required only then.
				string termId = icx.GetParameterValue("spoken_terms_id");

				result = termId != null
					? icx.SendRequest("PUT", $"/v3/spoken-terms/{EscapeId(termId)}/term-lists", listBody, false)
					: icx.SendRequest("POST", "/v3/spoken-terms",
						new JsonObject
						{
							["name"]       = icx.GetRequiredValue("spoken_terms_name"),
							["term_lists"] = new JsonArray(listBody),
						}, false);

				break;
			}

			case DeepLOperation.Value34:
			{
				string termId = icx.GetRequiredValue("spoken_terms_id");
				result = icx.SendRequest("PATCH", $"/v3/spoken-terms/{EscapeId(termId)}",
					new JsonObject
					{
						["term_lists"] = new JsonArray(new JsonObject
						{
							["lang"]    = icx.GetRequiredValue("lang"),
							["entries"] = icx.GetRequiredValue("term"),
						}),
					}, false);
				break;
			}

			case DeepLOperation.Value38:
			{
				JsonObject body = new();
				string label = icx.GetParameterValue("label");
				if (label != null)
					body["label"] = label;

				result = icx.SendRequest("POST", "/v2/admin/developer-keys", body, true);
				identityOut = JsonHelpers.GetPropertyText(result, "key_id");

				JsonObject limits = BuildUsageLimits(icx);
				// Limits are applied in a second call that needs the new key_id. When the response
				// has no key_id, limits are skipped without error. The message then holds the
				// limits response, not the creation response.
				if (limits != null && identityOut is string createdKeyId)
				{
					limits["key_id"] = createdKeyId;
					result = icx.SendRequest("PUT", "/v2/admin/developer-keys/limits", limits, true);
				}

				break;
			}

			default:
				throw icx.CreateValidationError("fenladex_dpl_insert_not_supported_par1", new object[] { icx.TargetObject.CallSafeName });
		}

		// identityOut stays null for tables keyed by parent ids and language pairs. The raw
		// response JSON is returned as the message.
		return (ActionResultStatus.Successful, new InsertResponse(identityOut, 1,
			result?.ToJsonString()));
	}

	protected override (ActionResultStatus, long) UpdateReturningMessage(GlobalState owner,
		ExecutionOptions executionOptions, EntityFieldCollection entityFields,
		QueryObject queryObject, ParameterList parameters,
		SqlExecutionStep sqlExecutionStep, string partition)
	{
		RequestContext2 icx = CreateObjectContext(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters);

		if (icx == null)
			return base.UpdateReturningMessage(owner, executionOptions, entityFields, queryObject,
				parameters, sqlExecutionStep, partition);

		switch (icx.Reader)
		{
			case DeepLOperation.Value21:
			{
				icx.CheckChangeableColumns(new[] { "name" });
				icx.SendRequest("PATCH", $"/v3/glossaries/{EscapeId(icx.GetKeyValue("glossary_id"))}",
					new JsonObject { ["name"] = icx.GetRequiredValue("name") }, false);
				break;
			}

			case DeepLOperation.Value22:
			{
				icx.CheckChangeableColumns(new[] { "entries", "entries_format" });

				string glossaryId = icx.GetKeyValue("glossary_id");
				string sourceLang = icx.GetKeyValue("source_lang");
				string targetLang = icx.GetKeyValue("target_lang");

				icx.SendRequest("PUT", $"/v3/glossaries/{EscapeId(glossaryId)}/dictionaries",
					new JsonObject
					{
						["dictionaries"] = new JsonArray(BuildGlossaryBody(sourceLang, targetLang,
							BuildEntriesTsv(icx, FormatLanguagePair(glossaryId, sourceLang, targetLang)))),
					}, false);

				break;
			}

			case DeepLOperation.Value23:
			{
				icx.CheckChangeableColumns(new[] { "target_text", "source_text" });

				string glossaryId     = icx.GetKeyValue("glossary_id");
				string sourceLang     = icx.GetKeyValue("source_lang");
				string targetLang     = icx.GetKeyValue("target_lang");
				string sourceTextOld  = icx.GetKeyValue("source_text");

				// A missing source_text, or one equal by ordinal comparison, keeps the entry key.
				// Only the pair under the old source text is sent.
				if (!icx.HasParameter("source_text")
				    || string.Equals(icx.GetRequiredValue("source_text"), sourceTextOld, StringComparison.Ordinal))
				{
					// The source text is unchanged: patch the pair in place in the dictionary.
					string tsv = DeepLGlossaryEntries.ToCheckedTsv(owner, executionOptions,
						new List<(string, string)> { (sourceTextOld, icx.GetRequiredValue("target_text")) },
						FormatLanguagePair(glossaryId, sourceLang, targetLang));

					icx.SendRequest("PATCH", $"/v3/glossaries/{EscapeId(glossaryId)}",
						new JsonObject
						{
							["dictionaries"] = new JsonArray(BuildGlossaryBody(sourceLang, targetLang, tsv)),
						}, false);
				}
				else
				{
					// The pair key is changed: rewrite the entries of the dictionary.
					List<(string SourceText, string TargetText)> entries = GetGlossaryEntries(owner, executionOptions,
						sqlExecutionStep, icx.TargetObject, glossaryId, sourceLang, targetLang, null);

					// If the entry is already gone, 0 rows are reported and nothing is sent.
					int index = entries.FindIndex(e => e.SourceText == sourceTextOld);
					if (index < 0)
						return (ActionResultStatus.Successful, 0);

					// A column that is not supplied keeps its current value, so a source-only
					// change keeps the old target text.
					entries[index] = (icx.HasParameter("source_text") ? icx.GetRequiredValue("source_text") : entries[index].SourceText,
						icx.HasParameter("target_text") ? icx.GetRequiredValue("target_text") : entries[index].TargetText);

					SyncGlossaryDictionary(icx, glossaryId, sourceLang, targetLang, entries);
				}

				break;
			}

			case DeepLOperation.Value24:
			{
				icx.CheckChangeableColumns(new[] { "name" });
				icx.SendRequest("PATCH", $"/v3/style_rules/{EscapeId(icx.GetKeyValue("style_id"))}",
					new JsonObject { ["name"] = icx.GetRequiredValue("name") }, false);
				break;
			}

			case DeepLOperation.Value25:
			{
				icx.CheckChangeableColumns(new[] { "value" });

				string styleId = icx.GetKeyValue("style_id");
				JsonObject rules = GetConfiguredRules(icx, styleId);

				// Unlike insert, an update of a rule that is not defined reports 0 rows and sends
				// nothing.
				if (rules[icx.GetKeyValue("category")] is not JsonObject categoryRules
				    || !categoryRules.ContainsKey(icx.GetKeyValue("rule")))
					return (ActionResultStatus.Successful, 0);

				categoryRules[icx.GetKeyValue("rule")] = icx.GetRequiredValue("value");
				icx.SendRequest("PUT", $"/v3/style_rules/{EscapeId(styleId)}/configured_rules", rules, false);
				break;
			}

			case DeepLOperation.Value26:
			{
				icx.CheckChangeableColumns(new[] { "label", "prompt", "source_language" });

				string styleId     = icx.GetKeyValue("style_id");
				string instruction = icx.GetKeyValue("instruction_id");
				string uri         = $"/v3/style_rules/{EscapeId(styleId)}/custom_instructions/{EscapeId(instruction)}";

				// Read the current values for a partial update.
				JsonNode current = SendJsonRequest(owner, executionOptions, sqlExecutionStep, "GET", uri,
					null, false, true, GetCacheSettings2(owner, executionOptions), icx.TargetObject,
					null, null, null, true, null);

				JsonObject body = new()
				{
					["label"]  = icx.HasParameter("label")  ? icx.GetRequiredValue("label")  : JsonHelpers.GetPropertyText(current, "label"),
					["prompt"] = icx.HasParameter("prompt") ? icx.GetRequiredValue("prompt") : JsonHelpers.GetPropertyText(current, "prompt"),
				};

				// If source_language is given as null, it is left out of the body and dropped. If
				// it is not given at all, the current value is kept.
				string sourceLanguage = icx.HasParameter("source_language") ? icx.GetParameterValue("source_language") : JsonHelpers.GetPropertyText(current, "source_language");
				if (sourceLanguage != null)
					body["source_language"] = sourceLanguage;

				icx.SendRequest("PUT", uri, body, false);
				break;
			}

			case DeepLOperation.Value32:
			{
				icx.CheckChangeableColumns(new[] { "name" });
				icx.SendRequest("PATCH", $"/v3/spoken-terms/{EscapeId(icx.GetKeyValue("spoken_terms_id"))}",
					new JsonObject { ["name"] = icx.GetRequiredValue("name") }, false);
				break;
			}

			case DeepLOperation.Value33:
			{
				icx.CheckChangeableColumns(new[] { "entries" });
				icx.SendRequest("PUT", $"/v3/spoken-terms/{EscapeId(icx.GetKeyValue("spoken_terms_id"))}/term-lists",
					new JsonObject
					{
						["lang"]    = icx.GetKeyValue("lang"),
						["entries"] = icx.GetRequiredValue("entries"),
					}, false);
				break;
			}

			case DeepLOperation.Value38:
			{
				icx.CheckChangeableColumns(new[] { "label", "usage_limit_characters", "usage_limit_speech_to_text_ms", "is_deactivated" });

				string keyId = icx.GetKeyValue("key_id");

				// The label and limit calls are sent before is_deactivated is checked, so a
				// rejected reactivation request still leaves a changed label or limits applied.
				if (icx.HasParameter("label"))
				{
					icx.SendRequest("PUT", "/v2/admin/developer-keys/label",
						new JsonObject
						{
							["key_id"] = keyId,
							["label"]  = icx.GetRequiredValue("label"),
						}, true);
				}

				JsonObject limits = BuildUsageLimits(icx);
				if (limits != null)
				{
					limits["key_id"] = keyId;
					icx.SendRequest("PUT", "/v2/admin/developer-keys/limits", limits, true);
				}

				// Deactivation cannot be reversed: reactivation is not possible via API.
				if (icx.HasParameter("is_deactivated"))
				{
					// Only "true", in any case, is accepted. "false" or a null value throws,
					// because a deactivated key cannot be turned back on.
					if (!string.Equals(icx.GetParameterValue("is_deactivated"), "true", StringComparison.OrdinalIgnoreCase))
						throw new ValidationException(owner, executionOptions, "itgendpl023",
							GetTranslation2(owner, executionOptions, "fenladex_dpl_key_deactivation_permanent"));

					icx.SendRequest("PUT", "/v2/admin/developer-keys/deactivate",
						new JsonObject { ["key_id"] = keyId }, true);
				}

				break;
			}

			default:
				throw icx.CreateValidationError("fenladex_dpl_update_not_supported_par1", new object[] { icx.TargetObject.CallSafeName });
		}

		// Every handled update that reaches this point reports one row. Cases with nothing to
		// change returned 0 earlier.
		return (ActionResultStatus.Successful, 1);
	}

	protected override (ActionResultStatus, long) DeleteReturningMessage(GlobalState owner,
		ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
		EntityFieldCollection entityFields, QueryObject queryObject, bool allowRetryOnConnectionLoss, string partitionCode)
	{
		RequestContext2 icx = CreateObjectContext(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, null);

		if (icx == null)
			return base.DeleteReturningMessage(owner, executionOptions, sqlExecutionStep,
				entityFields, queryObject, allowRetryOnConnectionLoss, partitionCode);

		switch (icx.Reader)
		{
			case DeepLOperation.Value21:
				icx.SendRequest("DELETE", $"/v3/glossaries/{EscapeId(icx.GetKeyValue("glossary_id"))}", null, false);
				break;

			case DeepLOperation.Value22:
				icx.SendRequest("DELETE",
					$"/v3/glossaries/{EscapeId(icx.GetKeyValue("glossary_id"))}/dictionaries"
					+ $"?source_lang={EscapeId(icx.GetKeyValue("source_lang"))}&target_lang={EscapeId(icx.GetKeyValue("target_lang"))}",
					null, false);
				break;

			case DeepLOperation.Value23:
			{
				string glossaryId = icx.GetKeyValue("glossary_id");
				string sourceLang = icx.GetKeyValue("source_lang");
				string targetLang = icx.GetKeyValue("target_lang");
				string sourceText = icx.GetKeyValue("source_text");

				List<(string SourceText, string TargetText)> entries = GetGlossaryEntries(owner, executionOptions,
					sqlExecutionStep, icx.TargetObject, glossaryId, sourceLang, targetLang, null);

				// Every entry with this source text is removed. If the list is left empty,
				// SyncGlossaryDictionary deletes the whole dictionary.
				if (entries.RemoveAll(e => e.SourceText == sourceText) == 0)
					return (ActionResultStatus.Successful, 0);

				SyncGlossaryDictionary(icx, glossaryId, sourceLang, targetLang, entries);
				break;
			}

			case DeepLOperation.Value24:
				icx.SendRequest("DELETE", $"/v3/style_rules/{EscapeId(icx.GetKeyValue("style_id"))}", null, false);
				break;

			case DeepLOperation.Value25:
			{
				string styleId = icx.GetKeyValue("style_id");
				JsonObject rules = GetConfiguredRules(icx, styleId);

				if (rules[icx.GetKeyValue("category")] is not JsonObject categoryRules
				    || !categoryRules.Remove(icx.GetKeyValue("rule"))) // False means the rule was not defined.
					return (ActionResultStatus.Successful, 0);

				icx.SendRequest("PUT", $"/v3/style_rules/{EscapeId(styleId)}/configured_rules", rules, false);
				break;
			}

			case DeepLOperation.Value26:
				icx.SendRequest("DELETE",
					$"/v3/style_rules/{EscapeId(icx.GetKeyValue("style_id"))}/custom_instructions/{EscapeId(icx.GetKeyValue("instruction_id"))}",
					null, false);
				break;

			case DeepLOperation.Value27:
				icx.SendRequest("DELETE",
					$"/v3/translation_memories/{EscapeId(icx.GetKeyValue("translation_memory_id"))}", null, false);
				break;

			case DeepLOperation.Value32:
				icx.SendRequest("DELETE", $"/v3/spoken-terms/{EscapeId(icx.GetKeyValue("spoken_terms_id"))}", null, false);
				break;

			case DeepLOperation.Value33:
				icx.SendRequest("DELETE",
					$"/v3/spoken-terms/{EscapeId(icx.GetKeyValue("spoken_terms_id"))}/term-lists?lang={EscapeId(icx.GetKeyValue("lang"))}",
					null, false);
				break;

			case DeepLOperation.Value34:
			{
				string termId  = icx.GetKeyValue("spoken_terms_id");
				string termLang = icx.GetKeyValue("lang");
				string term    = icx.GetKeyValue("term");

				List<string> termEntries = GetSpokenTermEntries(owner, executionOptions,
					sqlExecutionStep, icx.TargetObject, termId, termLang, null);

				// The match is ordinal, so terms that differ only in case are kept. All equal
				// duplicates go.
				if (termEntries.RemoveAll(f => string.Equals(f, term, StringComparison.Ordinal)) == 0)
					return (ActionResultStatus.Successful, 0);

				SyncSpokenTermLists(icx, termId, termLang, termEntries);
				break;
			}

			// Delete maps to deactivation, which is permanent, so a deleted key can never be used
			// again.
			case DeepLOperation.Value38:
				// Regular API keys cannot be deleted; they are deactivated instead.
				icx.SendRequest("PUT", "/v2/admin/developer-keys/deactivate",
					new JsonObject { ["key_id"] = icx.GetKeyValue("key_id") }, true);
				break;

			default:
				throw icx.CreateValidationError("fenladex_dpl_delete_not_supported_par1", new object[] { icx.TargetObject.CallSafeName });
		}

		// One row is reported whenever the request was sent. Cases that found nothing returned 0
		// earlier.
		return (ActionResultStatus.Successful, 1);
	}

	// ------------------------------------------------------------------
	// Request helpers.
	// ------------------------------------------------------------------


	/// <summary>
	/// Rewrites the entries of a glossary dictionary; an empty list removes the dictionary.
	/// </summary>
	private static void SyncGlossaryDictionary(RequestContext2 icx, string glossaryId, string sourceLang, string targetLang,
		List<(string, string)> entries)
	{
		// An empty list deletes the dictionary instead of sending empty TSV.
		if (entries.Count == 0)
		{
			icx.SendRequest("DELETE",
				$"/v3/glossaries/{EscapeId(glossaryId)}/dictionaries?source_lang={EscapeId(sourceLang)}&target_lang={EscapeId(targetLang)}",
				null, false);
			return;
		}

		string tsv = DeepLGlossaryEntries.ToCheckedTsv(icx.GlobalState, icx.ExecutionOptions, entries,
			FormatLanguagePair(glossaryId, sourceLang, targetLang));
		icx.SendRequest("PUT", $"/v3/glossaries/{EscapeId(glossaryId)}/dictionaries",
			BuildGlossaryBody(sourceLang, targetLang, tsv), false);
	}

	/// <summary>
	/// Parses the user-supplied entries and returns them as checked TSV.
	/// </summary>
	private static string BuildEntriesTsv(RequestContext2 icx, string what)
	{
		List<(string, string)> entries = DeepLGlossaryEntries.ParseUserEntries(icx.GetParameterValue("entries"),
			icx.GetParameterValue("entries_format"));

		return DeepLGlossaryEntries.ToCheckedTsv(icx.GlobalState, icx.ExecutionOptions, entries, what);
	}

	/// <summary>
	/// Reads a copy of the configured rules of a style rule; an empty object when none are present.
	/// </summary>
	private JsonObject GetConfiguredRules(RequestContext2 icx, string styleId)
	{
		// The clone is taken because callers edit the returned object. The GET is read with cache
		// settings, so editing the response tree itself could change later reads.
		JsonObject rules = SendJsonRequest(icx.GlobalState, icx.ExecutionOptions, icx.ExecutionStep, "GET",
			$"/v3/style_rules/{EscapeId(styleId)}", null, false, true,
			GetCacheSettings2(icx.GlobalState, icx.ExecutionOptions), icx.TargetObject,
			null, null, null, true, null)?["configured_rules"]?.DeepClone() as JsonObject;

		if (rules == null)
			rules = new JsonObject();

		return rules;
	}

	/// <summary>
	/// Rewrites the terms of a spoken term list; the list is removed when no terms remain.
	/// </summary>
	private static void SyncSpokenTermLists(RequestContext2 icx, string termId, string termLang, List<string> termEntries)
	{
		// An empty list deletes the term list for this language instead of sending empty entries.
		if (termEntries.Count == 0)
		{
			icx.SendRequest("DELETE", $"/v3/spoken-terms/{EscapeId(termId)}/term-lists?lang={EscapeId(termLang)}", null, false);
			return;
		}

		icx.SendRequest("PUT", $"/v3/spoken-terms/{EscapeId(termId)}/term-lists",
			new JsonObject
			{
				["lang"]    = termLang,
				["entries"] = string.Join("\n", termEntries),
			}, false);
	}

	/// <summary>
	/// JSON for a key usage limits update, or null when no limit is used.
	/// </summary>
	private static JsonObject BuildUsageLimits(RequestContext2 icx)
	{
		// null tells callers to skip the limits request when neither limit column is supplied.
		if (!icx.HasParameter("usage_limit_characters") && !icx.HasParameter("usage_limit_speech_to_text_ms"))
			return null;

		JsonObject limits = new();
		if (icx.HasParameter("usage_limit_characters"))
		{
			string characters = icx.GetParameterValue("usage_limit_characters");
			// The value is parsed as JSON, so "500000" is sent as the number 500000. A null value
			// sends JSON null, and text that is not JSON throws.
			limits["characters"] = characters != null ? JsonNode.Parse(characters) : null;
		}

		if (icx.HasParameter("usage_limit_speech_to_text_ms"))
		{
			string speechToText = icx.GetParameterValue("usage_limit_speech_to_text_ms");
			limits["speech_to_text_milliseconds"] = speechToText != null ? JsonNode.Parse(speechToText) : null;
		}

		return limits;
	}
}
