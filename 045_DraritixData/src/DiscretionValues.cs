using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Shared presentation of individual values of discretion types, keyed on the discretion types of
/// <see cref="DiscretionUtility"/>. Multiple connectors show the same representation of the same data (for
/// example by linking an e-mail address to a mail client), which is why the logic is not provider specific.
/// </summary>
public static class DiscretionValues
{
    /// <summary>
    /// Number of values sampled for contradiction detection, to keep costs bounded for large data volumes.
    /// </summary>
    private const Int32 SAMPLE_LIMIT = 200;

    /// <summary>
    /// Minimum number of filled values required before a contradiction is reported.
    /// </summary>
    private const Int32 MINIMUM_FILLED = 3;

    /// <summary>
    /// Indicates whether the values of a discretion type contradict it, which typically indicates incorrect data.
    /// At least three filled values are required, so that a single accidental value does not decide, and more
    /// than half of the filled values must contradict.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="type">Discretion type.</param>
    /// <param name="values">Displayed values of the column, in order of appearance.</param>
    /// <param name="filled">Number of filled values that were sampled and checked.</param>
    /// <param name="misfits">Number of sampled values that contradict the type.</param>
    public static Boolean IsContradicted(GlobalState owner, ExecutionOptions executionOptions, DiscretionType type, IEnumerable<Object> values, out Int32 filled, out Int32 misfits)
    {
        filled = 0;
        misfits = 0;

        // Only types with a rule can be contradicted.
        if (!HasContradictionRule(type))
        {
            return false;
        }

        // Values that a masking replacement produced cannot contradict anything.
        IEnumerable<String> strings = values.OfType<String>()
            .Where(static value => !String.IsNullOrWhiteSpace(value) && value != DiscretionUtility.MASKED_TEXT);

        // Take applies after the filter, so up to 200 filled values are checked however many
        // blanks precede them.
        foreach (String value in strings.Take(SAMPLE_LIMIT))
        {
            filled++;

            if (!FitsType(owner, executionOptions, type, value.Trim()))
            {
                misfits++;
            }
        }

        // Strict majority: with 4 filled values 3 misfits are needed, with 3 filled values 2.
        return filled >= MINIMUM_FILLED && misfits * 2 > filled;
    }

    /// <summary>
    /// Returns the link for a displayed value of a discretion type, or <c>null</c> when it has none.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="type">Discretion type.</param>
    /// <param name="value">Displayed value.</param>
    public static Uri? GetLink(GlobalState owner, ExecutionOptions executionOptions, DiscretionType type, Object? value)
    {
        if (!HasLink(type)
            || value is not String text
            || text.Length > 2000
            || !FitsType(owner, executionOptions, type, text = text.Trim()))
        {
            return null;
        }

        String target = type switch
        {
            DiscretionType.PersonEmailAddress => $"mailto:{text}",
            DiscretionType.PersonTelephoneNumber => "tel:" + new String(text.Where(static value => Char.IsDigit(value) || value == '+').ToArray()),
            _ => text.IndexOf("://", StringComparison.Ordinal) < 0 ? $"https://{text}" : text
        };

        if (!Uri.TryCreate(target, UriKind.Absolute, out Uri? uri)
            || uri.Scheme is not ("mailto" or "tel" or "http" or "https"))
        {
            return null;
        }

        return uri;
    }

    /// <summary>
    /// Indicates whether a displayed value of a discretion type is a link.
    /// </summary>
    /// <param name="type">Discretion type.</param>
    public static Boolean HasLink(DiscretionType type)
    {
        return type is DiscretionType.BusinessWebAddress or DiscretionType.PersonEmailAddress or DiscretionType.PersonTelephoneNumber;
    }

    /// <summary>
    /// Indicates whether a displayed value of a discretion type is an IBAN.
    /// </summary>
    /// <param name="type">Discretion type.</param>
    public static Boolean IsIban(DiscretionType type)
    {
        return type is DiscretionType.CompanyIban or DiscretionType.PartyIban or DiscretionType.PersonIban;
    }

    /// <summary>
    /// Displays an IBAN grouped in blocks of four characters, while the value itself remains unformatted.
    /// Values of the wrong shape are kept unformatted.
    /// </summary>
    /// <param name="value">Raw value.</param>
    public static String FormatIban(String value)
    {
        // 15 to 34 characters, two leading letters and only letters or digits; no checksum is
        // verified here.
        if (value is null
            || value.Length < 15
            || value.Length > 34
            || !Char.IsLetter(value[0])
            || !Char.IsLetter(value[1])
            || !value.All(Char.IsLetterOrDigit))
        {
            return value;
        }

        StringBuilder grouped = new(value.Length + 8);
        for (Int32 pos = 0; pos < value.Length; pos++)
        {
            // A space before every fourth character except the first: 18 characters become 5
            // groups with 4 spaces, within the reserved 8.
            if (pos > 0 && pos % 4 == 0)
            {
                grouped.Append(' ');
            }

            grouped.Append(value[pos]);
        }

        return grouped.ToString();
    }

    private static Boolean HasContradictionRule(DiscretionType type)
    {
        return HasLink(type)
            || IsIban(type)
            || type is DiscretionType.PartyStreet or DiscretionType.PartyPostalCode or DiscretionType.PartyCity
                or DiscretionType.PartyVatNumber or DiscretionType.PersonStreet or DiscretionType.PersonPostalCode
                or DiscretionType.PersonCity or DiscretionType.PersonIpAddress;
    }

    private static Boolean FitsType(GlobalState owner, ExecutionOptions executionOptions, DiscretionType type, String text)
    {
        switch (type)
        {
            case DiscretionType.PersonEmailAddress:
                {
                    Int32 at = text.IndexOf('@');
                    return at > 0 && text.IndexOf('.', at) > 0 && text.IndexOf(' ') < 0 && text.IndexOf(':') < 0;
                }

            case DiscretionType.PersonTelephoneNumber:
                return text.Count(Char.IsDigit) >= 6 && text.All(value => Char.IsDigit(value) || " +-()./".IndexOf(value) >= 0);
            case DiscretionType.BusinessWebAddress:
                return text.IndexOf(' ') < 0
                    && text.IndexOf('.') > 0
                    && text.IndexOf('@') < 0
                    && (text.IndexOf(':') < 0 || text.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || text.StartsWith("https://", StringComparison.OrdinalIgnoreCase));
            case DiscretionType.CompanyIban:
            case DiscretionType.PartyIban:
            case DiscretionType.PersonIban:
                return DataUtility.IsValidIban(owner, executionOptions, text, true);

            case DiscretionType.PersonIpAddress:
                // Several addresses separated by comma, semicolon or space all have to parse; an
                // empty result after splitting fits vacuously.
                return text.Split(new[] { ',', ';', ' ' }).Where(static value => value.Length > 0).All(static value => IPAddress.TryParse(value, out _));
            case DiscretionType.PartyPostalCode:
            case DiscretionType.PersonPostalCode:
                return text.Any(Char.IsDigit);
            case DiscretionType.PartyVatNumber:
                return text.Count(Char.IsDigit) >= 5;
            default:
                // Street, city and other types without a specific rule only need a letter, so
                // purely numeric values contradict them.
                return text.Any(Char.IsLetter);
        }
    }
}
