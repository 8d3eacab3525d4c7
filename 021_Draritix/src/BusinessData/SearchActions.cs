/*
 * Performs a text search over cached data-model views and returns ranked references. The search
 * text is read from parameter "1", and an optional "hits:N" marker is taken out of it. The rest is
 * trimmed and lower-cased. Each entry in Contracts names a view whose rows are scored on their
 * search columns. The score is the best match grade plus the contract's weight. Matches are sorted
 * by score and label and written, up to the hit limit, into a fixed thirteen-column result set.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Dummy;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BusinessData;

internal static class SearchActions
{
   /// <summary>
   /// Written into ref_prefix of every result row.
   /// </summary>
   private const string RefPrefix = "fenladex";

   // Table item: (source view, reference table code, column prefix, search columns, weight)
   private static readonly (string ViewName, string Code, string Prefix, string[] Columns, decimal Weight)[] Contracts =
      [
         ("fenladex_applications_v",       "APN", "apn", ["apn_code", "apn_name"],                                    40),
         ("fenladex_tables_v",             "TBE", "tbe", ["tbe_code", "tbe_name", "tbe_label"],                       30),
         ("fenladex_views_v",              "VIW", "viw", ["viw_code", "viw_name", "viw_label"],                       30),
         ("fenladex_modules_v",            "MDE", "mde", ["mde_code", "mde_implementation_name", "mde_label", "mde_description"], 25),
         ("fenladex_functions_v",          "FTN", "ftn", ["ftn_code", "ftn_label", "ftn_description"],                20),
         ("fenladex_roles_v",              "RLE", "rle", ["rle_code", "rle_label", "rle_description"],                20),
         ("fenladex_users_v",              "USR", "usr", ["usr_code", "usr_name", "usr_label"],                       20),
         ("fenladex_codes_v",              "CDE", "cde", ["cde_code", "cde_label", "cde_description"],                15),
         ("fenladex_glossary_terms_v",     "GTM", "gtm", ["gtm_term", "gtm_label"],                                   15),
         ("fenladex_languages_v",          "LGE", "lge", ["lge_code", "lge_description", "lge_label"],                10)
      ];

   /// <summary>
   /// Searches the cached data model for items matching the search text.
   /// </summary>
   [DummyReplicaTableAction("FenladexFind")]
   internal static ResultSet Find(DummyReplicaContext context, ParameterList parameters)
   {
      // A missing parameter or null value becomes an empty search text.
      var raw = DataBasicUtility.ConvertToString(context.Owner, context.ExecutionOptions, parameters?.GetValueOrDefault(context.Owner, context.ExecutionOptions, "1")) ?? string.Empty;

      // Optional "hits:" maximum-rows marker.
      var maxHits = 100;
      // Only the first "hits:" marker is read, in any case, wherever it stands in the text.
      var hitsPosition = raw.IndexOf("hits:", StringComparison.OrdinalIgnoreCase);
      if (hitsPosition >= 0)
      {
         // Digits start after the five characters of "hits:".
         var end = hitsPosition + 5;
         while (end < raw.Length && char.IsDigit(raw[end])) { end++; }

         // Example: "orders hits:20" sets maxHits to 20 and leaves "orders ". A marker with no
         // digits, or a number too large for int, keeps 100, but the marker is still removed.
         if (end > hitsPosition + 5 &&
             int.TryParse(
                raw.Substring(hitsPosition + 5, end - hitsPosition - 5),
                System.Globalization.NumberStyles.None,
                CultureInfo.InvariantCulture,
                out var parsed))
         {
            maxHits = parsed;
         }

         raw = raw.Remove(hitsPosition, end - hitsPosition);
      }

      // Lower-casing here and on each column value makes the match ignore case.
      var needle = raw.Trim().ToLowerInvariant();
      var resultSet = context.NewResultSet(
         ("ref_prefix", "string"),
         ("ref_table", "string"),
         ("ref_key", "decimal"),
         ("ref_nk", "string"),
         ("label", "string"),
         ("mde_code", "string"),
         ("fte_code", "string"),
         ("mle_code", "string"),
         ("weight", "decimal"),
         ("explanation", "string"),
         ("picture_url", "string"),
         ("picture_blob", "string"),
         ("active_flag", "boolean")
      );

      // Empty text after the marker is removed yields a result with columns and no rows.
      if (needle.Length == 0)
      {
         return resultSet;
      }

      var candidates = new List<(string ViewName, decimal Key, string NaturalKey, string Label, string Explanation, decimal Score)>();
      foreach (var contract in Contracts)
      {
         IReadOnlyList<DummyReplicaRow> rows;
         // A view that cannot be read is skipped, and the other contracts are still searched.
         try
         {
            rows = context.Rows(contract.ViewName);
         }
         catch (Exception)
         {
            continue;
         }

         foreach (var row in rows)
         {
            // Rows without a numeric "<prefix>_id" key cannot be referenced, so they are skipped.
            var key = row.Number(contract.Prefix + "_id");
            if (key == null)
            {
               continue;
            }

            decimal best = 0;
            foreach (var column in contract.Columns)
            {
               var value = row.Text(column)?.ToLowerInvariant();
               if (!string.IsNullOrEmpty(value) && value.Contains(needle))
               {
                  // Exact match scores 100, prefix 60, other substring 30. For example, tbe_code
                  // "orders" with needle "order" gives 60, plus weight 30, for a total of 90.
                  best = Math.Max(
                     best,
                     value == needle ? 100
                     : value.StartsWith(needle, StringComparison.Ordinal) ? 60
                     : 30);
               }
            }

            if (best <= 0)
            {
               continue;
            }

            var nameColumn = contract.Prefix + "_label";
            var label = row.Text(nameColumn) ?? row.Text(contract.Columns[0]);
            // The first non-empty search column that differs from the first column's value is
            // appended below the label as explanation.
            var explanation = contract.Columns
               .Select(column => row.Text(column))
               .FirstOrDefault(value => !string.IsNullOrEmpty(value) && value != row.Text(contract.Columns[0]));

            // The tuple's ViewName slot holds the contract code, such as "TBE", which becomes
            // ref_table.
            candidates.Add((
               contract.Code,
               key.Value,
               row.Text(contract.Prefix + "_nk") ?? row.Text(contract.Columns[0]),
               label,
               string.IsNullOrEmpty(explanation) ? label : label + Environment.NewLine + explanation,
               best + contract.Weight));
         }
      }

      var added = 0;
      // Ties on score are ordered by label, ordinal.
      foreach (var candidate in candidates.OrderByDescending(x => x.Score).ThenBy(x => x.Label, StringComparer.Ordinal))
      {
         // Values are positional and must follow the column order declared for resultSet.
         context.Add(resultSet,
            RefPrefix,
            candidate.ViewName,
            candidate.Key,
            candidate.NaturalKey,
            candidate.Label,
            null,
            null,
            null,
            candidate.Score,
            candidate.Explanation,
            null,
            null,
            true);

         // The count is checked after adding, so a limit of 0 still yields one row.
         if (++added >= maxHits)
         {
            break;
         }
      }

      return resultSet;
   }
}
