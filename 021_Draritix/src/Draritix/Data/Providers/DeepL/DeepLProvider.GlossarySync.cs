/*
 * Maps insert, update and delete requests onto JSON calls to the remote API's glossary,
 * style-rule, spoken-term, translation-memory and developer-key endpoints. Each of the three
 * overrides builds an ObjectRequestContext. When that context is null the base implementation
 * handles the call; otherwise the context's Reader value selects a case. Each case reads required,
 * optional or key values and sends one or more requests. Single glossary entries, single spoken
 * terms and single style rules are changed by read-modify-write: the current data is fetched,
 * edited in memory and written back whole. The Sync helpers delete the dictionary or term list
 * once nothing remains in it.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

using BusinessData;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.DeepL;

public partial class DeepLProvider : JsonProviderFromHttpBase
{
	/// <summary>
	/// Creates the object chosen by the context. It returns a row count of 1, the new identifier
	/// when the case reads one from the response, and the last response as JSON text.
	/// </summary>
	protected override (ActionResultStatus, InsertResponse) InsertReturningMessage(
		GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
		EntityFieldCollection entityFields, bool allowRetryOnConnectionLoss, ParameterList parameters,
		object identifiedBy, object attachTo)
	{
		// A null context hands the call to the base implementation with every original argument.
		ObjectRequestContext context = CreateObjectContext(owner, executionOptions, sqlExecutionStep, entityFields, null, parameters);

		if (context == null)
			return base.InsertReturningMessage(owner, executionOptions, sqlExecutionStep,
				entityFields, allowRetryOnConnectionLoss, parameters, identifiedBy, attachTo);

		JsonNode result      = null;
		// Stays null for the cases that read no identifier from the response, so their
		// InsertResponse carries a null identity.
		object   identityOut = null;

		// Reader holds the DeepLOperation that selects the endpoint and body; any value not listed
		// reaches the default error.
		switch (context.Reader)
		{
			// Creates a glossary with an empty dictionaries array, and glossary_id from the
			// response becomes the identity.
			case DeepLOperation.Value21:
			{
				result = context.SendRequest("POST", "/v3/glossaries",
					new JsonObject
					{
						["name"]         = context.GetRequiredValue("name"),
						["dictionaries"] = new JsonArray()
					}, false);
				identityOut = JsonHelpers.GetPropertyText(result, "glossary_id");
				break;
			}

			// Adds one language-pair dictionary. Without glossary_id a new glossary is created
			// that holds just this dictionary. With it, an existing pair raises itgendpl021 before
			// any request changes the glossary.
			case DeepLOperation.Value22:
			{
				string sourceLang  = context.GetRequiredValue("source_lang");
				string targetLang  = context.GetRequiredValue("target_lang");
				string glossaryId  = context.GetParameterValue("glossary_id");

				if (glossaryId == null)
				{
					// New glossary with one dictionary.
					string glossaryName = context.GetRequiredValue("glossary_name");
					// The label passed to BuildEntriesTsv is the description ToCheckedTsv
					// receives, e.g. "Terms en-de" for name Terms, source en and target de.
					result = context.SendRequest("POST", "/v3/glossaries",
						new JsonObject
						{
							["name"]         = glossaryName,
							["dictionaries"] = new JsonArray(BuildGlossaryBody(sourceLang, targetLang,
								BuildEntriesTsv(context,
									$"{glossaryName} {sourceLang}-{targetLang}")))
						}, false);
				}
				else
				{
					// Existing glossary.
					if (HasLanguagePair(context, glossaryId, sourceLang, targetLang))
						throw new ValidationException(owner, executionOptions, "itgendpl021",
							StringifyFormat.FormatSafe(
								GetTranslation(owner, executionOptions, "fenladex_dpl_dictionary_exists_par1"),
								FormatLanguagePair(glossaryId, sourceLang, targetLang)));

					// Only the new pair's dictionary is sent in the array, and no identity is set
					// for this case.
					result = context.SendRequest("PUT", $"/v3/glossaries/{EscapeId(glossaryId)}/dictionaries",
						new JsonObject
						{
							["dictionaries"] = new JsonArray(BuildGlossaryBody(sourceLang, targetLang,
								BuildEntriesTsv(context, FormatLanguagePair(glossaryId, sourceLang, targetLang)))),
						}, false);
				}

				break;
			}

			// Adds one entry. The pair is converted by ToCheckedTsv before any request is sent.
			// When the dictionary already exists, its entries are read and a matching source text
			// (ordinal ==) raises itgendpl030. When it does not exist, the PATCH goes out without
			// that lookup.
			case DeepLOperation.Value23:
			{
				string glossaryId   = context.GetRequiredValue("glossary_id");
				string sourceLang   = context.GetRequiredValue("source_lang");
				string targetLang   = context.GetRequiredValue("target_lang");
				string sourceText   = context.GetRequiredValue("source_text");
				string targetText   = context.GetRequiredValue("target_text");
				string tsv          = DeepLGlossaryEntries.ToCheckedTsv(owner, executionOptions,
					new List<(string, string)> { (sourceText, targetText) },
					FormatLanguagePair(glossaryId, sourceLang, targetLang));

				if (HasLanguagePair(context, glossaryId, sourceLang, targetLang))
				{
					List<(string SourceText, string TargetText)> existing = GetGlossaryEntries(owner, executionOptions,
						sqlExecutionStep, context.TargetObject, glossaryId, sourceLang, targetLang, null);

					if (existing.Exists(e => e.SourceText == sourceText))
						throw new ValidationException(owner, executionOptions, "itgendpl030",
							StringifyFormat.FormatSafe(
								GetTranslation(owner, executionOptions, "fenladex_dpl_entry_exists_par2"),
								FormatLanguagePair(glossaryId, sourceLang, targetLang), sourceText));
				}

				// Sends only the new pair, not the dictionary's full entry list, in a PATCH of the
				// glossary.
				result = context.SendRequest("PATCH", $"/v3/glossaries/{EscapeId(glossaryId)}",
					new JsonObject
					{
						["dictionaries"] = new JsonArray(BuildGlossaryBody(sourceLang, targetLang, tsv)),
					}, false);
				break;
			}

			// Creates a style rule set from name and language, and style_id from the response
			// becomes the identity.
			case DeepLOperation.Value24:
			{
				result = context.SendRequest("POST", "/v3/style_rules",
					new JsonObject
					{
						["name"]     = context.GetRequiredValue("name"),
						["language"] = context.GetRequiredValue("language"),
					}, false);
				identityOut = JsonHelpers.GetPropertyText(result, "style_id");
				break;
			}

			// Sets one rule value: configured_rules is fetched as a copy, the rule is written into
			// that copy, and the whole object is sent back with PUT.
			case DeepLOperation.Value25:
			{
				string styleId  = context.GetRequiredValue("style_id");
				JsonObject rules = GetConfiguredRules(context, styleId);
				string category = context.GetRequiredValue("category");

				// Example: if rules has no key "dates", or holds a non-object there, a new empty
				// object is attached under "dates" before the rule is written.
				if (rules[category] is not JsonObject categoryRules)
				{
					categoryRules  = new JsonObject();
					rules[category] = categoryRules;
				}

				// The value is stored as a JSON string, replacing any earlier value for the same
				// rule name.
				categoryRules[context.GetRequiredValue("rule")] = context.GetRequiredValue("value");

				result = context.SendRequest("PUT", $"/v3/style_rules/{EscapeId(styleId)}/configured_rules", rules, false);
				break;
			}

			// Adds a custom instruction. source_language is added only when not null, so a missing
			// value leaves the field out of the body instead of sending JSON null.
			case DeepLOperation.Value26:
			{
				string styleId = context.GetRequiredValue("style_id");
				JsonObject body = new()
				{
					["label"]  = context.GetRequiredValue("label"),
					["prompt"] = context.GetRequiredValue("prompt"),
				};

				string sourceLanguage = context.GetParameterValue("source_language");
				if (sourceLanguage != null)
					body["source_language"] = sourceLanguage;

				result = context.SendRequest("POST", $"/v3/style_rules/{EscapeId(styleId)}/custom_instructions", body, false);
				break;
			}

			// Creates an empty spoken-terms container, and spoken_terms_id from the response
			// becomes the identity.
			case DeepLOperation.Value32:
			{
				result = context.SendRequest("POST", "/v3/spoken-terms",
					new JsonObject
					{
						["name"]       = context.GetRequiredValue("name"),
						["term_lists"] = new JsonArray(),
					}, false);
				identityOut = JsonHelpers.GetPropertyText(result, "spoken_terms_id");
				break;
			}

			// Adds a term list for one language. With spoken_terms_id the list is PUT onto that
			// container; without it, a new container named spoken_terms_name is created holding
			// just this list. Neither branch sets an identity.
			case DeepLOperation.Value33:
			{
				// entries is passed through as one string, unlike the glossary cases, which parse
				// entries into checked TSV.
				JsonObject listBody = new()
				{
					["lang"]    = context.GetRequiredValue("lang"),
					["entries"] = context.GetRequiredValue("entries"),
				};

				string termId = context.GetParameterValue("spoken_terms_id");

				result = termId != null
					? context.SendRequest("PUT", $"/v3/spoken-terms/{EscapeId(termId)}/term-lists", listBody, false)
					: context.SendRequest("POST", "/v3/spoken-terms",
						new JsonObject
						{
							["name"]       = context.GetRequiredValue("spoken_terms_name"),
							["term_lists"] = new JsonArray(listBody),
						}, false);

				break;
			}

			// Adds one term by PATCHing a term list whose entries field is only that term; the
			// rest of the list is not sent.
			case DeepLOperation.Value34:
			{
				string termId = context.GetRequiredValue("spoken_terms_id");
				result = context.SendRequest("PATCH", $"/v3/spoken-terms/{EscapeId(termId)}",
					new JsonObject
					{
						["term_lists"] = new JsonArray(new JsonObject
						{
							["lang"]    = context.GetRequiredValue("lang"),
							["entries"] = context.GetRequiredValue("term"),
						}),
					}, false);
				break;
			}

			// Creates a developer key with an optional label. These admin calls pass true as the
			// last SendRequest argument, while the other endpoints pass false. When limits were
			// supplied, a second PUT sets them, and result then holds that second response.
			case DeepLOperation.Value38:
			{
				JsonObject body = new();
				string label = context.GetParameterValue("label");
				if (label != null)
					body["label"] = label;

				result = context.SendRequest("POST", "/v2/admin/developer-keys", body, true);
				identityOut = JsonHelpers.GetPropertyText(result, "key_id");

				JsonObject limits = BuildUsageLimits(context);
				// A null or non-string identityOut fails the pattern, so the limits call is
				// skipped when no key_id came back.
				if (limits != null && identityOut is string createdKeyId)
				{
					limits["key_id"] = createdKeyId;
					result = context.SendRequest("PUT", "/v2/admin/developer-keys/limits", limits, true);
				}

				break;
			}

			default:
				// The target object's CallSafeName fills the message parameter.
				throw context.CreateValidationError("fenladex_dpl_insert_not_supported_par1", new object[] { context.TargetObject.CallSafeName });
		}

		// The null-conditional keeps a null response from throwing; the message is then null.
		return (ActionResultStatus.Successful, new InsertResponse(identityOut, 1,
			result?.ToJsonString()));
	}

	/// <summary>
	/// Updates one object identified by key values. It returns 1 after the requests, or 0 when the
	/// case finds no entry or rule to change.
	/// </summary>
	protected override (ActionResultStatus, long) UpdateReturningMessage(GlobalState owner,
		ExecutionOptions executionOptions, EntityFieldCollection entityFields,
		QueryObject queryObject, ParameterList parameters,
		SqlExecutionStep sqlExecutionStep, string partition)
	{
		// The query object is passed here (insert passes null), and the cases below read
		// identifying values through GetKeyValue.
		ObjectRequestContext context = CreateObjectContext(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters);

		if (context == null)
			return base.UpdateReturningMessage(owner, executionOptions, entityFields, queryObject,
				parameters, sqlExecutionStep, partition);

		switch (context.Reader)
		{
			// CheckChangeableColumns receives the columns this case accepts; a glossary only takes
			// a new name.
			case DeepLOperation.Value21:
			{
				context.CheckChangeableColumns(new[] { "name" });
				context.SendRequest("PATCH", $"/v3/glossaries/{EscapeId(context.GetKeyValue("glossary_id"))}",
					new JsonObject { ["name"] = context.GetRequiredValue("name") }, false);
				break;
			}

			// Replaces the dictionary's entries from the entries and entries_format parameters;
			// the language pair comes from the key.
			case DeepLOperation.Value22:
			{
				context.CheckChangeableColumns(new[] { "entries", "entries_format" });

				string glossaryId = context.GetKeyValue("glossary_id");
				string sourceLang = context.GetKeyValue("source_lang");
				string targetLang = context.GetKeyValue("target_lang");

				context.SendRequest("PUT", $"/v3/glossaries/{EscapeId(glossaryId)}/dictionaries",
					new JsonObject
					{
						["dictionaries"] = new JsonArray(BuildGlossaryBody(sourceLang, targetLang,
							BuildEntriesTsv(context, FormatLanguagePair(glossaryId, sourceLang, targetLang)))),
					}, false);

				break;
			}

			// Changes one entry. When source_text is absent or unchanged, the pair is re-sent with
			// PATCH. A new source text instead needs all entries read, the old one replaced, and
			// the whole dictionary rewritten.
			case DeepLOperation.Value23:
			{
				context.CheckChangeableColumns(new[] { "target_text", "source_text" });

				string glossaryId     = context.GetKeyValue("glossary_id");
				string sourceLang     = context.GetKeyValue("source_lang");
				string targetLang     = context.GetKeyValue("target_lang");
				string sourceTextOld  = context.GetKeyValue("source_text");

				// The comparison is ordinal, so "Term" and "term" differ and a change of case
				// alone takes the rewrite path.
				if (!context.HasParameter("source_text")
				    || string.Equals(context.GetRequiredValue("source_text"), sourceTextOld, StringComparison.Ordinal))
				{
					// The source text is unchanged: patch the pair in place in the dictionary.
					string tsv = DeepLGlossaryEntries.ToCheckedTsv(owner, executionOptions,
						new List<(string, string)> { (sourceTextOld, context.GetRequiredValue("target_text")) },
						FormatLanguagePair(glossaryId, sourceLang, targetLang));

					context.SendRequest("PATCH", $"/v3/glossaries/{EscapeId(glossaryId)}",
						new JsonObject
						{
							["dictionaries"] = new JsonArray(BuildGlossaryBody(sourceLang, targetLang, tsv)),
						}, false);
				}
				else
				{
					// The pair key is changed: rewrite the entries of the dictionary.
					List<(string SourceText, string TargetText)> entries = GetGlossaryEntries(owner, executionOptions,
						sqlExecutionStep, context.TargetObject, glossaryId, sourceLang, targetLang, null);

					// No entry with the old source text returns 0, and nothing is sent.
					int index = entries.FindIndex(e => e.SourceText == sourceTextOld);
					if (index < 0)
						return (ActionResultStatus.Successful, 0);

					// Each column keeps its old value unless supplied. Example: entries
					// [(a,1),(b,2)], key a and new source_text c give [(c,1),(b,2)] before the
					// sync.
					entries[index] = (context.HasParameter("source_text") ? context.GetRequiredValue("source_text") : entries[index].SourceText,
						context.HasParameter("target_text") ? context.GetRequiredValue("target_text") : entries[index].TargetText);

					SyncGlossaryDictionary(context, glossaryId, sourceLang, targetLang, entries);
				}

				break;
			}

			case DeepLOperation.Value24:
			{
				context.CheckChangeableColumns(new[] { "name" });
				context.SendRequest("PATCH", $"/v3/style_rules/{EscapeId(context.GetKeyValue("style_id"))}",
					new JsonObject { ["name"] = context.GetRequiredValue("name") }, false);
				break;
			}

			// Changes only a rule that already exists; a missing category or rule returns 0
			// instead of creating it.
			case DeepLOperation.Value25:
			{
				context.CheckChangeableColumns(new[] { "value" });

				string styleId = context.GetKeyValue("style_id");
				JsonObject rules = GetConfiguredRules(context, styleId);

				if (rules[context.GetKeyValue("category")] is not JsonObject categoryRules
				    || !categoryRules.ContainsKey(context.GetKeyValue("rule")))
					return (ActionResultStatus.Successful, 0);

				categoryRules[context.GetKeyValue("rule")] = context.GetRequiredValue("value");
				context.SendRequest("PUT", $"/v3/style_rules/{EscapeId(styleId)}/configured_rules", rules, false);
				break;
			}

			// The current instruction is read first, and any column not supplied keeps its current
			// value in the full body sent by PUT.
			case DeepLOperation.Value26:
			{
				context.CheckChangeableColumns(new[] { "label", "prompt", "source_language" });

				string styleId     = context.GetKeyValue("style_id");
				string instruction = context.GetKeyValue("instruction_id");
				string uri         = $"/v3/style_rules/{EscapeId(styleId)}/custom_instructions/{EscapeId(instruction)}";

				// Read the current values for a partial update.
				JsonNode current = SendJsonRequest(owner, executionOptions, sqlExecutionStep, "GET", uri,
					null, false, true, GetCacheSettings2(owner, executionOptions), context.TargetObject,
					null, null, null, true, null);

				JsonObject body = new()
				{
					["label"]  = context.HasParameter("label")  ? context.GetRequiredValue("label")  : JsonHelpers.GetPropertyText(current, "label"),
					["prompt"] = context.HasParameter("prompt") ? context.GetRequiredValue("prompt") : JsonHelpers.GetPropertyText(current, "prompt"),
				};

				// A supplied null and an absent current value both leave source_language out of
				// the body.
				string sourceLanguage = context.HasParameter("source_language") ? context.GetParameterValue("source_language") : JsonHelpers.GetPropertyText(current, "source_language");
				if (sourceLanguage != null)
					body["source_language"] = sourceLanguage;

				context.SendRequest("PUT", uri, body, false);
				break;
			}

			case DeepLOperation.Value32:
			{
				context.CheckChangeableColumns(new[] { "name" });
				context.SendRequest("PATCH", $"/v3/spoken-terms/{EscapeId(context.GetKeyValue("spoken_terms_id"))}",
					new JsonObject { ["name"] = context.GetRequiredValue("name") }, false);
				break;
			}

			// Only entries can change; lang comes from the key and selects the list being
			// replaced.
			case DeepLOperation.Value33:
			{
				context.CheckChangeableColumns(new[] { "entries" });
				context.SendRequest("PUT", $"/v3/spoken-terms/{EscapeId(context.GetKeyValue("spoken_terms_id"))}/term-lists",
					new JsonObject
					{
						["lang"]    = context.GetKeyValue("lang"),
						["entries"] = context.GetRequiredValue("entries"),
					}, false);
				break;
			}

			// Each changed aspect is a separate admin request, in the order label, limits,
			// deactivation. A failure in a later call leaves the earlier ones applied.
			case DeepLOperation.Value38:
			{
				context.CheckChangeableColumns(new[] { "label", "usage_limit_characters", "usage_limit_speech_to_text_ms", "is_deactivated" });

				string keyId = context.GetKeyValue("key_id");

				if (context.HasParameter("label"))
				{
					context.SendRequest("PUT", "/v2/admin/developer-keys/label",
						new JsonObject
						{
							["key_id"] = keyId,
							["label"]  = context.GetRequiredValue("label"),
						}, true);
				}

				JsonObject limits = BuildUsageLimits(context);
				if (limits != null)
				{
					limits["key_id"] = keyId;
					context.SendRequest("PUT", "/v2/admin/developer-keys/limits", limits, true);
				}

				// Deactivation cannot be reversed: reactivation is not possible via API.
				if (context.HasParameter("is_deactivated"))
				{
					// Any value other than "true" (case-insensitive), e.g. "false", raises
					// itgendpl023, so the flag can be set but not cleared.
					if (!string.Equals(context.GetParameterValue("is_deactivated"), "true", StringComparison.OrdinalIgnoreCase))
						throw new ValidationException(owner, executionOptions, "itgendpl023",
							GetTranslation(owner, executionOptions, "fenladex_dpl_key_deactivation_permanent"));

					context.SendRequest("PUT", "/v2/admin/developer-keys/deactivate",
						new JsonObject { ["key_id"] = keyId }, true);
				}

				break;
			}

			default:
				throw context.CreateValidationError("fenladex_dpl_update_not_supported_par1", new object[] { context.TargetObject.CallSafeName });
		}

		return (ActionResultStatus.Successful, 1);
	}

	/// <summary>
	/// Deletes one object and returns 1, or 0 when the entry, term or rule to remove was not found.
	/// The context gets no parameters, only the query's key values.
	/// </summary>
	protected override (ActionResultStatus, long) DeleteReturningMessage(GlobalState owner,
		ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
		EntityFieldCollection entityFields, QueryObject queryObject, bool allowRetryOnConnectionLoss, string partitionCode)
	{
		ObjectRequestContext context = CreateObjectContext(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, null);

		if (context == null)
			return base.DeleteReturningMessage(owner, executionOptions, sqlExecutionStep,
				entityFields, queryObject, allowRetryOnConnectionLoss, partitionCode);

		switch (context.Reader)
		{
			case DeepLOperation.Value21:
				context.SendRequest("DELETE", $"/v3/glossaries/{EscapeId(context.GetKeyValue("glossary_id"))}", null, false);
				break;

			// A dictionary is addressed by its language pair in the query string, with both codes
			// escaped by EscapeId.
			case DeepLOperation.Value22:
				context.SendRequest("DELETE",
					$"/v3/glossaries/{EscapeId(context.GetKeyValue("glossary_id"))}/dictionaries"
					+ $"?source_lang={EscapeId(context.GetKeyValue("source_lang"))}&target_lang={EscapeId(context.GetKeyValue("target_lang"))}",
					null, false);
				break;

			// Removes one entry by read-modify-write: all entries are read, matches are removed
			// and the rest is written back. Removing the last entry deletes the dictionary.
			case DeepLOperation.Value23:
			{
				string glossaryId = context.GetKeyValue("glossary_id");
				string sourceLang = context.GetKeyValue("source_lang");
				string targetLang = context.GetKeyValue("target_lang");
				string sourceText = context.GetKeyValue("source_text");

				List<(string SourceText, string TargetText)> entries = GetGlossaryEntries(owner, executionOptions,
					sqlExecutionStep, context.TargetObject, glossaryId, sourceLang, targetLang, null);

				// RemoveAll drops every entry with that source text, not just the first; when none
				// is removed, 0 is returned and nothing is sent.
				if (entries.RemoveAll(e => e.SourceText == sourceText) == 0)
					return (ActionResultStatus.Successful, 0);

				SyncGlossaryDictionary(context, glossaryId, sourceLang, targetLang, entries);
				break;
			}

			case DeepLOperation.Value24:
				context.SendRequest("DELETE", $"/v3/style_rules/{EscapeId(context.GetKeyValue("style_id"))}", null, false);
				break;

			// Removes one rule from the fetched copy and sends the whole configured rules back
			// with PUT; an emptied category object stays in place.
			case DeepLOperation.Value25:
			{
				string styleId = context.GetKeyValue("style_id");
				JsonObject rules = GetConfiguredRules(context, styleId);

				if (rules[context.GetKeyValue("category")] is not JsonObject categoryRules
				    || !categoryRules.Remove(context.GetKeyValue("rule"))) // False means the rule was not defined.
					return (ActionResultStatus.Successful, 0);

				context.SendRequest("PUT", $"/v3/style_rules/{EscapeId(styleId)}/configured_rules", rules, false);
				break;
			}

			case DeepLOperation.Value26:
				context.SendRequest("DELETE",
					$"/v3/style_rules/{EscapeId(context.GetKeyValue("style_id"))}/custom_instructions/{EscapeId(context.GetKeyValue("instruction_id"))}",
					null, false);
				break;

			case DeepLOperation.Value27:
				context.SendRequest("DELETE",
					$"/v3/translation_memories/{EscapeId(context.GetKeyValue("translation_memory_id"))}", null, false);
				break;

			case DeepLOperation.Value32:
				context.SendRequest("DELETE", $"/v3/spoken-terms/{EscapeId(context.GetKeyValue("spoken_terms_id"))}", null, false);
				break;

			case DeepLOperation.Value33:
				context.SendRequest("DELETE",
					$"/v3/spoken-terms/{EscapeId(context.GetKeyValue("spoken_terms_id"))}/term-lists?lang={EscapeId(context.GetKeyValue("lang"))}",
					null, false);
				break;

			// Works like single glossary entries: the list is read, matching terms are removed by
			// ordinal comparison, and SyncSpokenTermLists writes the rest.
			case DeepLOperation.Value34:
			{
				string termId  = context.GetKeyValue("spoken_terms_id");
				string termLang = context.GetKeyValue("lang");
				string term    = context.GetKeyValue("term");

				List<string> termEntries = GetSpokenTermEntries(owner, executionOptions,
					sqlExecutionStep, context.TargetObject, termId, termLang, null);

				if (termEntries.RemoveAll(f => string.Equals(f, term, StringComparison.Ordinal)) == 0)
					return (ActionResultStatus.Successful, 0);

				SyncSpokenTermLists(context, termId, termLang, termEntries);
				break;
			}

			case DeepLOperation.Value38:
				// Regular API keys cannot be deleted; they are deactivated instead.
				context.SendRequest("PUT", "/v2/admin/developer-keys/deactivate",
					new JsonObject { ["key_id"] = context.GetKeyValue("key_id") }, true);
				break;

			default:
				throw context.CreateValidationError("fenladex_dpl_delete_not_supported_par1", new object[] { context.TargetObject.CallSafeName });
		}

		return (ActionResultStatus.Successful, 1);
	}

	// ------------------------------------------------------------------
	// Request helpers.
	// ------------------------------------------------------------------


	/// <summary>
	/// Rewrites the entries of a glossary dictionary; an empty list removes the dictionary.
	/// </summary>
	private static void SyncGlossaryDictionary(ObjectRequestContext context, string glossaryId, string sourceLang, string targetLang,
		List<(string, string)> entries)
	{
		// Example: removing the only entry leaves Count at 0, so the dictionary itself is deleted
		// instead of being sent with no entries.
		if (entries.Count == 0)
		{
			context.SendRequest("DELETE",
				$"/v3/glossaries/{EscapeId(glossaryId)}/dictionaries?source_lang={EscapeId(sourceLang)}&target_lang={EscapeId(targetLang)}",
				null, false);
			return;
		}

		// The full remaining list is converted and checked again, so the PUT carries every entry
		// that is kept.
		string tsv = DeepLGlossaryEntries.ToCheckedTsv(context.GlobalState, context.ExecutionOptions, entries,
			FormatLanguagePair(glossaryId, sourceLang, targetLang));
		context.SendRequest("PUT", $"/v3/glossaries/{EscapeId(glossaryId)}/dictionaries",
			BuildGlossaryBody(sourceLang, targetLang, tsv), false);
	}

	/// <summary>
	/// Parses the user-supplied entries and returns them as checked TSV.
	/// </summary>
	private static string BuildEntriesTsv(ObjectRequestContext context, string what)
	{
		// Both values come from GetParameterValue, so ParseUserEntries receives them as they are,
		// null included.
		List<(string, string)> entries = DeepLGlossaryEntries.ParseUserEntries(context.GetParameterValue("entries"),
			context.GetParameterValue("entries_format"));

		return DeepLGlossaryEntries.ToCheckedTsv(context.GlobalState, context.ExecutionOptions, entries, what);
	}

	/// <summary>
	/// Reads a copy of the configured rules of a style rule; an empty object when none are present.
	/// </summary>
	private JsonObject GetConfiguredRules(ObjectRequestContext context, string styleId)
	{
		// A null response, a missing configured_rules, or a non-object value there all yield null.
		// DeepClone gives the caller a detached copy to edit and send back, leaving the response
		// node unchanged.
		JsonObject rules = SendJsonRequest(context.GlobalState, context.ExecutionOptions, context.ExecutionStep, "GET",
			$"/v3/style_rules/{EscapeId(styleId)}", null, false, true,
			GetCacheSettings2(context.GlobalState, context.ExecutionOptions), context.TargetObject,
			null, null, null, true, null)?["configured_rules"]?.DeepClone() as JsonObject;

		if (rules == null)
			rules = new JsonObject();

		return rules;
	}

	/// <summary>
	/// Rewrites the terms of a spoken term list; the list is removed when no terms remain.
	/// </summary>
	private static void SyncSpokenTermLists(ObjectRequestContext context, string termId, string termLang, List<string> termEntries)
	{
		// The remaining terms are joined into one string, e.g. ["a","b"] becomes "a\nb"; an empty
		// list deletes that language's term list instead.
		if (termEntries.Count == 0)
		{
			context.SendRequest("DELETE", $"/v3/spoken-terms/{EscapeId(termId)}/term-lists?lang={EscapeId(termLang)}", null, false);
			return;
		}

		context.SendRequest("PUT", $"/v3/spoken-terms/{EscapeId(termId)}/term-lists",
			new JsonObject
			{
				["lang"]    = termLang,
				["entries"] = string.Join("\n", termEntries),
			}, false);
	}

	/// <summary>
	/// JSON for a key usage limits update, or null when no limit is used.
	/// </summary>
	private static JsonObject BuildUsageLimits(ObjectRequestContext context)
	{
		// Returns null when neither limit column was supplied, so callers skip the limits request.
		if (!context.HasParameter("usage_limit_characters") && !context.HasParameter("usage_limit_speech_to_text_ms"))
			return null;

		JsonObject limits = new();
		if (context.HasParameter("usage_limit_characters"))
		{
			string characters = context.GetParameterValue("usage_limit_characters");
			// The text is parsed as JSON, so "1000" becomes the number 1000 and a supplied null
			// becomes JSON null; text that is not valid JSON makes JsonNode.Parse throw.
			limits["characters"] = characters != null ? JsonNode.Parse(characters) : null;
		}

		if (context.HasParameter("usage_limit_speech_to_text_ms"))
		{
			string speechToText = context.GetParameterValue("usage_limit_speech_to_text_ms");
			// Handled the same way as the character limit, but sent under the key
			// speech_to_text_milliseconds.
			limits["speech_to_text_milliseconds"] = speechToText != null ? JsonNode.Parse(speechToText) : null;
		}

		return limits;
	}
}
