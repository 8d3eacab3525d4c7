using System;
using System.Linq;

namespace Draritix.Data;

/// <summary>
/// Rules that refine a discretion type by the name of the column: a general type, such as the contact details of a
/// person, becomes the more specific type that the name points at, such as the email address of a person for a
/// column named <c>email_address</c>.
/// </summary>
public static class DiscretionNameRules
{
    /// <summary>
    /// Returns the most specific type under the given type whose distinguishing words all occur in the column name, or
    /// the given type when none does. The words of a specific type are those of its name after the words of the general
    /// type, for example "Iban" of PartyIban under PartyBankAccount.
    /// </summary>
    /// <param name="type">Type from an assessment or from the name convention.</param>
    /// <param name="columnName">Column name.</param>
    /// <param name="tableName">Table name or <c>null</c>.</param>
    /// <param name="dotnetDataType">.NET data type of the column.</param>
    /// <param name="isAssessed">Whether the type comes from an assessment; an assessed type is only refined, never replaced by
    /// another general type.</param>
    public static DiscretionType ApplySpecialNames(DiscretionType type, string columnName, string tableName, string dotnetDataType, bool isAssessed)
    {
        if (string.IsNullOrEmpty(columnName))
        {
            return type;
        }

        string name = columnName.Replace("_", string.Empty, StringComparison.Ordinal);
        string general = type.ToString();

        var specific = DiscretionTypeInfo.All
            .Where(info => info.General == type && info.Type != type && info.Fits(dotnetDataType, null))
            .Select(info => (info.Type, Words: Distinguishing(general, info.Type.ToString())))
            .Where(candidate => candidate.Words.Length > 0 && name.Contains(candidate.Words, StringComparison.OrdinalIgnoreCase))
            .OrderByDescending(candidate => candidate.Words.Length)
            .Select(candidate => (DiscretionType?)candidate.Type)
            .FirstOrDefault();

        return specific ?? type;
    }

    /// <summary>
    /// The part of the name of the specific type that does not start the name of the general type, such as "Iban" for
    /// PartyBankAccount and PartyIban.
    /// </summary>
    private static string Distinguishing(string general, string specific)
    {
        int common = 0;

        while (common < general.Length && common < specific.Length && general[common] == specific[common])
        {
            common++;
        }

        // Back to the start of the word in which the names part.
        while (common > 0 && common < specific.Length && !char.IsUpper(specific[common]))
        {
            common--;
        }

        return specific.Substring(common);
    }
}
