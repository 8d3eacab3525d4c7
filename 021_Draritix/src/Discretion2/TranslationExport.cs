/*
 * Reads the client's hash and the requested language, then scans the translations table once. For
 * each resource it keeps the text in the requested language, or else the English text. The chosen
 * texts are sorted by resource code, escaped and folded into one string, which is hashed with MD5
 * and prefixed with the language. The single result row carries that hash. It also carries "valid"
 * with no texts when the client's hash matches exactly, otherwise "invalid" with the whole folded
 * string.
 */
namespace Discretion2;

using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Dummy;

#nullable enable

/// <summary>
/// Translations of the requested user interface language, with English as fallback, folded into a hash: the
/// translations themselves are only returned when the hash claimed by the client deviates.
/// </summary>
static class TranslationExport
{
    const string EnglishLanguageCode = "en";

    [DummyReplicaTableAction("GetAllTranslations")]
    internal static ResultSet GetAllTranslations(DummyReplicaContext context, ParameterList? parameters)
    {
        // A missing parameter gives a null hash, which never equals the computed one, so the full
        // translations are returned.
        string? clientHash = DataBasicUtility.ConvertToString(context.Owner, context.ExecutionOptions, parameters?.GetValueOrDefault(context.Owner, context.ExecutionOptions, "CURRENT_CLIENT_HASH"));
        // Lowercased, as the language codes of the rows are, so the comparison below ignores case;
        // without the parameter English is requested.
        string requestedLanguage = (DataBasicUtility.ConvertToString(context.Owner, context.ExecutionOptions, parameters?.GetValueOrDefault(context.Owner, context.ExecutionOptions, "REQUESTED_LANGUAGE_CODE")) ?? EnglishLanguageCode).ToLowerInvariant();

        // Ordinal sorting makes the fold, and so the hash, independent of the order in which the
        // rows arrive.
        SortedDictionary<string, string> requestedTranslations = new(StringComparer.Ordinal);
        // Remembers resources seen in the requested language, so a later English row for the same
        // resource does not overwrite them.
        HashSet<string> overriddenResources = new(StringComparer.Ordinal);

        foreach (DummyReplicaRow row in context.Rows("fenladex_translations_v"))
        {
            string? resource = row.Text("tln_resource_code");
            string? text = row.Text("tln_text");
            string language = (row.Text("lge_code") ?? string.Empty).ToLowerInvariant();
            // A missing text for fenladex_empty_string stands for an empty text, so the resource is
            // kept rather than skipped by the next check.
            if (text == null && string.Equals(resource, "fenladex_empty_string", StringComparison.Ordinal)) text = string.Empty;
            // Skipped rows contribute nothing to the fold or the hash.
            if (string.IsNullOrEmpty(resource) || text == null || text.Length >= 4000) continue;

            // Example with "de" requested: rows (en, X, "Save") and (de, X, "Speichern") give X =
            // "Speichern" in either order. When "en" itself is requested, every English row takes
            // this first branch.
            if (language == requestedLanguage) { requestedTranslations[resource] = text; overriddenResources.Add(resource); }
            else if (language == EnglishLanguageCode && !overriddenResources.Contains(resource)) requestedTranslations[resource] = text;
        }

        StringBuilder fold = new();
        foreach (var translation in requestedTranslations)
            fold.Append("<k>").Append(Escape(translation.Key)).Append("</k><v>").Append(Escape(translation.Value)).Append("</v>");

        string availableHash;
        // Result looks like "de|" + 32 lowercase hex digits + "|", so equal texts in different
        // languages still give different hashes.
        using (MD5 md5 = MD5.Create()) availableHash = requestedLanguage + '|' + Encryption.ByteArrayToHex(context.Owner, context.ExecutionOptions, md5.ComputeHash(Encoding.UTF8.GetBytes(fold.ToString()))).ToLowerInvariant() + '|';

        ResultSet result = context.NewResultSet(("hash", "string"), ("status", "string"), ("translations", "string"));
        if (string.Equals(clientHash, availableHash, StringComparison.Ordinal)) context.Add(result, availableHash, "valid", null);
        else context.Add(result, availableHash, "invalid", fold.ToString());
        return result;
    }

    /// <summary>
    /// The ampersand is replaced first; otherwise the ampersands of "&amp;lt;" and "&amp;gt;" would
    /// be escaped again.
    /// </summary>
    static string Escape(string value) => value.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
}
