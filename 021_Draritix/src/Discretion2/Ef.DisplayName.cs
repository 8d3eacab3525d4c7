/*
 * Builds readable label values for a row from a column prefix and a getter that reads one row
 * column by name. GetLabelKeys names the label columns for a prefix. GetLabelValue fills each of
 * those columns. The extra KLE columns are cut from the row's KLE_CODE. Every other column goes
 * through FormatLabel, which has fixed templates for a few prefixes and otherwise builds the label
 * from code and description, or falls back to a name. ToText turns every fetched value into
 * culture-invariant text.
 */
using System.Linq;

namespace Discretion2;

// Display labels for common columns.
internal static class LabelFormatter
{
    // Label column names for a column prefix; KLE has several label columns.
    internal static string[] GetLabelKeys(string prefix)
    {
        if (prefix == "KLE")
        {
            return new[] { "KLE_LABEL", "KLE_LABEL_SUB", "KLE_CODE_HOOFD", "KLE_CODE_SUB", "KLE_DIEPTE" };
        }

        return new[] { prefix + "_LABEL" };
    }

    internal static object? GetLabelValue(string prefix, string column, System.Func<string, object?> get)
    {
        // KLE_LABEL is not in the switch below, so it falls through to FormatLabel, where KLE
        // takes the default code/description branch.
        if (prefix == "KLE" && column != "KLE_LABEL")
        {
            // The KLE label columns are derived from the row's own KLE_CODE.
            string kleCode = ToText(get("KLE_CODE"));
            if (kleCode.Length == 0)
            {
                return null;
            }

            // With no dot both indexes are -1, so lastDot + 1 is 0 and the suffix cases return the
            // whole code. For "01.02.03", firstDot is 2 and lastDot is 5.
            int lastDot = kleCode.LastIndexOf('.');
            int firstDot = kleCode.IndexOf('.');

            switch (column)
            {
                case "KLE_LABEL_SUB":
                    // Suffix after the last dot + " - " + OMSCHRIJVING.
                    return kleCode.Substring(lastDot + 1) + " - " + ToText(get("KLE_OMSCHRIJVING"));
                case "KLE_CODE_HOOFD":
                    // Part before the first dot, or the full code without dots.
                    return firstDot >= 0 ? kleCode.Substring(0, firstDot) : kleCode;
                case "KLE_CODE_SUB":
                    // Suffix after the last dot.
                    return kleCode.Substring(lastDot + 1);
                // Reached for KLE_DIEPTE. For example, "01.02.03" has two dots, so it returns 3.
                default:
                    // Depth = dot count + 1.
                    return kleCode.Count(c => c == '.') + 1;
            }
        }

        return FormatLabel(prefix, get);
    }

    private static string FormatLabel(string prefix, System.Func<string, object?> get)
    {
        switch (prefix)
        {
            case "TUT":
            {
                string taakCode = ToText(get("TAK_CODE"));
                // The " - " separator is left out only when TUT_GROEP is null. An empty but
                // non-null group still adds it.
                string groep = get("TUT_GROEP") == null ? string.Empty : " - " + ToText(get("TUT_GROEP"));
                // Trim removes the leading space left when the task code and group are both empty.
                return NullIfEmpty(taakCode + groep + " " + ToText(get("TUT_AANTAL_EENHEDEN")) + "* " + ToText(get("UST_CODE")) + "." + ToText(get("UNT_SERIENUMMER")) + " " + ToText(get("UNT_OMSCHRIJVING")) + " (" + ToText(get("TUT_SEQ")) + ")")?.Trim();
            }

            case "UUR":
            {
                string commentaar = get("UUR_COMMENTAAR") == null ? string.Empty : ToText(get("UUR_COMMENTAAR")) + ", ";
                // The presence of TAK_ID picks the task-and-project context. Without it, only the
                // PJT_D full name is used.
                string context = get("TAK_ID") != null ? ToText(get("TAK_CODE")) + " - " + ToText(get("TAK_OMSCHRIJVING")) + " (" + ToText(get("PJT_T_VOLLEDIGE_NAAM")) + ")" : ToText(get("PJT_D_VOLLEDIGE_NAAM"));
                return NullIfEmpty(commentaar + context);
            }

            case "ODT":
            {
                // Line breaks become spaces so the label stays on one line.
                string toelichting = ToText(get("ODT_TOELICHTING_VC4000")).Replace('\n', ' ').Replace('\r', ' ');
                // The text is cut to 40 characters and trimmed, with "..." added only when the
                // original was longer. A 55-character text gives its first 40 characters plus
                // "...".
                string toelichtingKort = toelichting.Length == 0 ? string.Empty : ": " + toelichting.Substring(0, System.Math.Min(40, toelichting.Length)).Trim() + (toelichting.Length > 40 ? "..." : string.Empty);
                return NullIfEmpty(ToText(get("PJT_CODE")) + "-" + ToText(get("KBG_CODE")) + "-" + ToText(get("ODT_VOLGNUMMER")) + " - " + ToText(get("LVR_NAAM")) + toelichtingKort + " @ " + ToText(get("ODT_BEDRAG_VERLENING")));
            }

            case "GBR":
                return NullIfEmpty(ToText(get("GBR_NAAM")));

            case "DCT":
                return NullIfEmpty(ToText(get("DCT_SEQ")) + " - " + ToText(get("DCT_BESTAND_NAAM_OORSPRONG")));

            default:
            {
                string code = ToText(get(prefix + "_CODE"));
                string omschrijving = ToText(get(prefix + "_OMSCHRIJVING"));

                // Code and description are joined only when both are non-empty. Otherwise the
                // label comes from foundName.
                return code.Length == 0 || omschrijving.Length == 0 ? foundName(prefix, get) : (code + " - " + omschrijving);
            }
        }
    }

    /// <summary>
    /// Tries NAAM, then OMSCHRIJVING, then CODE, then NK, and returns the first non-empty one, or
    /// null when all are empty.
    /// </summary>
    private static string? foundName(string prefix, System.Func<string, object?> get)
    {
        string suffixSet = ToText(get(prefix + "_NAAM"));

        if (suffixSet.Length != 0)
        {
            return suffixSet;
        }

        string suffixOmschrijving = ToText(get(prefix + "_OMSCHRIJVING"));
        if (suffixOmschrijving.Length != 0)
        {
            return suffixOmschrijving;
        }

        string labelCode = ToText(get(prefix + "_CODE"));
        if (labelCode.Length != 0)
        {
            return labelCode;
        }

        string nk = ToText(get(prefix + "_NK"));
        if (nk.Length != 0)
        {
            return nk;
        }

        return null;
    }

    private static string ToText(object? value)
    {
        switch (value)
        {
            case decimal number:
                // Dividing by 1.0000000000000000000000000000 strips trailing zeros.
                return (number / 1.0000000000000000000000000000m).ToString(System.Globalization.CultureInfo.InvariantCulture);
            case bool flag:
                return flag ? "Y" : "N";
            case System.DateTime d:
                return d.ToString("dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture);
            default:
                // A null value yields empty text, which the callers treat as a missing part.
                return System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) ?? string.Empty;
        }
    }

    /// <summary>
    /// Turns an empty label into null, so no label is shown instead of an empty one.
    /// </summary>
    private static string? NullIfEmpty(string text)
    {
        if (text.Length != 0)
        {
            return text;
        }

        return null;
    }
}
