/*
 * Checks a PostgreSQL database against the minimum server version and the extensions a product
 * declares for it under "requires". GetMissing finds the declared entry and parses its
 * minimumVersion with ParseVersion. It then runs PostgreSqlQuery through the caller's query
 * delegate and reads the first returned row as JSON. Absent extensions and a too-old server each
 * become a readable line, and versions are compared with Compare.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Data.DataModel;

/// <summary>
/// Verifies the product's requirements against the target container.
/// </summary>
public static class DataModelRequirements
{
    /// <summary>Reads the server and the installed extensions of the PostgreSQL database.</summary>
    public const string PostgreSqlQuery =
        "select json_build_object('versionNumber', current_setting('server_version_num'), " +
        "'version', current_setting('server_version'), " +
        "'extensions', coalesce((select json_agg(extname order by extname) from pg_catalog.pg_extension), '[]'::json))::text";

    /// <summary>
    /// Parses a dotted version into its numeric elements, or null when any element is not a plain number.
    /// </summary>
    public static int[]? ParseVersion(string? version)
    {
        if (string.IsNullOrWhiteSpace(version))
        {
            return null;
        }

        // Splitting on dots gives "16.2" → [16, 2], while a trailing dot as in "16." leaves an
        // empty element and yields null.
        string[] parts = version.Trim().Split('.');
        int[] parsed = new int[parts.Length];

        for (int i = 0; i < parts.Length; i++)
        {
            // The digit check rejects signs, spaces and exponents such as "-1" or "1e3"; TryParse
            // still returns null for an element too large for an int.
            if (parts[i].Length == 0
                || !parts[i].All(c => c >= '0' && c <= '9')
                || !int.TryParse(parts[i], System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out parsed[i]))
            {
                return null;
            }
        }

        return parsed;
    }

    /// <summary>
    /// Reports the requirements the target container lacks; an empty list means the container holds them or
    /// nothing is declared for the platform.
    /// </summary>
    public static List<string> GetMissing(
        System.Text.Json.Nodes.JsonObject product,
        string                            platform,
        Func<string, IEnumerable<string>> query)
    {
        List<string> missing = [];

        // Any platform other than postgresql yields an empty list even when an entry is declared
        // for it.
        if (product["requires"] is not System.Text.Json.Nodes.JsonArray requires
            || requires.OfType<System.Text.Json.Nodes.JsonObject>().FirstOrDefault(c => DataModelWriter.TextOf(c["platform"]) == platform)
            is not { } declared
            || platform != "postgresql")
        {
            return missing;
        }

        List<string> required =
            (declared["extensions"] as System.Text.Json.Nodes.JsonArray)?.Select(DataModelWriter.TextOf)
                .Where(c => c is not null).Select(c => c!).ToList() ?? [];
        int[]? requiredVersion = ParseVersion(DataModelWriter.TextOf(declared["minimumVersion"]));

        // nothing declared, nothing to verify
        if (required.Count == 0 && requiredVersion is null)
        {
            return missing;
        }

        // When the delegate yields no rows, reported stays null, so every required extension is
        // listed as missing and the version check below is skipped.
        System.Text.Json.Nodes.JsonObject? reported = query(PostgreSqlQuery)
            .Select(c => System.Text.Json.Nodes.JsonNode.Parse(c) as System.Text.Json.Nodes.JsonObject).FirstOrDefault();

        System.Collections.Generic.HashSet<string> present = new(
            (reported?["extensions"] as System.Text.Json.Nodes.JsonArray)?.Select(DataModelWriter.TextOf)
            .Where(c => c is not null).Select(c => c!) ?? [],
            StringComparer.Ordinal);

        // The match is ordinal, so extension names must agree in case.
        foreach (string missingExtension in required.Where(c => !present.Contains(c)))
        {
            missing.Add($"the extension {missingExtension}");
        }

        if (requiredVersion is not null)
        {
            // An unreadable versionNumber skips the version check instead of reporting it.
            if (int.TryParse(DataModelWriter.TextOf(reported?["versionNumber"]),
                    System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out int reportedNumber))
            {
                // From 100000 up, the number is major*10000+minor, so 160002 → [16, 2]; below that
                // it holds three elements, so 90624 → [9, 6, 24].
                int[] parts = reportedNumber >= 100000
                    ? [reportedNumber / 10000, reportedNumber % 10000]
                    : [reportedNumber / 10000, reportedNumber / 100 % 100, reportedNumber % 100];

                if (Compare(parts, requiredVersion) < 0)
                {
                    // When the text version is absent, the elements derived above are shown
                    // instead.
                    missing.Add($"PostgreSQL {string.Join(".", requiredVersion)} or later (the database has {DataModelWriter.TextOf(reported?["version"]) ?? string.Join(".", parts)})");
                }
            }
        }

        return missing;
    }

    /// <summary>A numeric comparison, element-wise of the positive integers.</summary>
    private static int Compare(int[] a, int[] b)
    {
        // The shorter array is padded with zeros, so [16] equals [16, 0] and [16] is less than
        // [16, 1].
        for (int i = 0; i < Math.Max(a.Length, b.Length); i++)
        {
            int left = i < a.Length ? a[i] : 0,
                right = i < b.Length ? b[i] : 0;

            if (left != right)
            {
                return System.Math.Sign(left - right);
            }
        }

        return 0;
    }
}
