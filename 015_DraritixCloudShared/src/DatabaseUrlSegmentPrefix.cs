using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Draritix.Cloud.Shared;

/// <summary>
/// Translates the name of the database to a URL part e.g. ACME BV with database part prd will become acme-prd.
/// </summary>
public static class DatabaseUrlSegmentPrefix
{
    /// <summary>
    /// Patterns are regular expressions applied in order; most are anchored at the end, so a suffix
    /// in the middle of a name stays.
    /// </summary>
    private static readonly Dictionary<string, string> _replaceValues = new()
    {
        { " B\\.V\\.(?!B\\.A\\.)", "" },
        { " BV$", "" },

        { " N\\.V\\.", "" },
        { " NV$", "" },

        { " V\\.O\\.F\\.", "" },
        { " VOF$", "" },

        { " BVBA$", "" },
        { " B\\.V\\.B\\.A\\.$", "" },
        { " bvba$", "" },
        { " b\\.v\\.b\\.a\\.$", "" },

        { " SA$", "" },

        { " CV$", "" },

        { " SRL$", "" },

        { " pvt ltd$", "" },

        { " Ltd\\.$", "" },
        { " Ltd$", "" },

        { " LLP$", "" },

        { " KG$", "" },

        { " GmbH$", "" },
    };

    /// <summary>
    /// Create the URL segment for connection.
    /// </summary>
    /// <param name="partyName">The company or other party nam.</param>
    /// <param name="databasePart">The database part e.g. test or prd.</param>
    public static string Create(string partyName, string databasePart)
    {
        var name = partyName;

        foreach (var toReplace in _replaceValues)
        {
            // Example: "ACME BV" becomes "ACME", then with "prd" gives "acme-prd".
            name = Regex.Replace(name, toReplace.Key, toReplace.Value);
        }

        name = (name + "-" + databasePart)
            .ToLower();

        // #20255: cannot have multiple -- next to each other.
        name = Regex.Replace(
            name,
            // Set of characters supported in AWS tags.
            "[^0-9a-zA-Z_]+",
            "-");

        // Hyphens cannot repeat after the previous step, so this is only a second guard.
        name = name.Replace("--", "-");

        // Trimming hyphens keeps leading or trailing punctuation from showing at the ends, e.g.
        // "(ACME)" gives "acme-prd".
        name = name.Trim('-');

        return name;
    }
}
