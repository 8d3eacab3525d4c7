/*
 * Maps codes to values for one domain. It also builds resource codes from a prefix, a domain code
 * and a value code by lowering their case and replacing unsupported characters.
 */
using System.Text.RegularExpressions;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Predefined code/value domains.
/// </summary>
public class PredefinedDomainValues
    : Dictionary<string, string>
{
    /// <summary>
    /// Matches any single character that is not a lowercase ASCII letter, digit or underscore.
    /// Because it runs after ToLower, only characters such as spaces, dots, hyphens and non-ASCII
    /// letters are replaced.
    /// </summary>
    private static readonly Regex NoGoodLetters = new Regex("[^a-z0-9_]", RegexOptions.Compiled);

    /// <summary>
    /// Returns the resource code for the provided domain and value code.
    /// </summary>
    public static string GetResourceCode(
        GlobalState     owner,
        ExecutionOptions executionOptions,
        string          prefix,
        string          domainCode,
        string          valueCode)
    {
        var domainCodeToLower = domainCode                               ?.ToLower();
        var valueCodeToLower  = valueCode                               ?.ToLower();

        // Only a leading minus becomes "minus_", so "-5" gives "minus_5"; a hyphen elsewhere, as
        // in "a-b", becomes "_" in the clean-up below.
        if (valueCodeToLower                  ?.           StartsWith("-")                                    == true)
        {
            valueCodeToLower = "minus_" + valueCodeToLower.Substring(1);
        }

        // Clean up.
        domainCodeToLower = NoGoodLetters.Replace(domainCodeToLower ?? string.Empty, "_");
        // Example: domain "Country", value "-1", no prefix gives "fenladex_dom_country_minus_1".
        valueCodeToLower  = NoGoodLetters.Replace(valueCodeToLower  ?? string.Empty, "_");

        // A null or empty prefix falls back to "dom". With prefix "lbl", domain "Pay Type" and
        // value "A.b", the result is "fenladex_lbl_pay_type_a_b".
        if (string.IsNullOrEmpty(prefix))
        {
            return
                $"fenladex_dom_{domainCodeToLower}_{valueCodeToLower}";
        }

        return
            $"fenladex_{prefix}_{domainCodeToLower}_{valueCodeToLower}";
    }
}
