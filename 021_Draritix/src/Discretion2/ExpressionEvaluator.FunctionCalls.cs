/*
 * Evaluates calls to built-in scalar string, number, date, regular-expression and session
 * functions over values that are decimal, string, DateTime or null. FunctionCall.Evaluate
 * evaluates every argument in order, then dispatches on the function name. Each case returns a
 * value, throws, or breaks out of the switch, and every break ends in a null result. Names with no
 * case go to EmulatedCatalog, whose result is passed through NormalizeValue. ComparableValue
 * reduces one value to a kind plus a number or text so that values of mixed types can be checked
 * for equality. ExpressionPlan holds operand lists and a map from keys to positions.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Draritix.Basics;

namespace Discretion2
{
    internal sealed partial class ExpressionEvaluator
    {
        private sealed partial class FunctionCall : Expression2
        {
            /// <summary>
            /// Every argument is evaluated before the name is looked at, so nvl, nvl2 and decode
            /// still evaluate each branch, and an error in any argument surfaces even when that
            /// argument would not be chosen. Cases that read values[1] or values[2] without
            /// checking values.Length expect that many arguments; with fewer, the array access
            /// throws IndexOutOfRangeException.
            /// </summary>
            internal override object Evaluate(Environment2 environment)
            {
                object?[] values = new object?[arguments.Count];
                for (int index = 0; index < values.Length; index++)
                {
                    values[index] = arguments[index].EvaluateChecked(environment);
                }

                // Matching is ordinal and case-sensitive, so the name must arrive in the lowercase
                // form the labels use. A break anywhere in this switch makes the call yield null.
                switch (functionName)
                {
                    // Returns the 1-based position of the first ordinal match of the second text
                    // in the first. IndexOf gives -1 when the text is absent, so the result is
                    // then 0. Searching "c" in "abc" gives 2 + 1 = 3, and an empty search text
                    // gives 0 + 1 = 1.
                    case "instr":
                        if (values[0] == null || values[1] == null)
                        {
                            break;
                        }

                        return (decimal)(global::Discretion2.ExpressionEvaluator.FormatValue(values[0])!.IndexOf(global::Discretion2.ExpressionEvaluator.FormatValue(values[1])!, StringComparison.Ordinal) + 1);
                    // These string functions turn a null argument into null and otherwise work on
                    // the FormatValue text of the argument, whatever its type.
                    case "trim":
                        if (values[0] == null)
                        {
                            break;
                        }

                        return global::Discretion2.ExpressionEvaluator.FormatValue(values[0])!.Trim();
                    case "ltrim":
                        if (values[0] == null)
                        {
                            break;
                        }

                        return global::Discretion2.ExpressionEvaluator.FormatValue(values[0])!.TrimStart();
                    case "rtrim":
                        if (values[0] == null)
                        {
                            break;
                        }

                        return global::Discretion2.ExpressionEvaluator.FormatValue(values[0])!.TrimEnd();
                    case "lower":
                        if (values[0] == null)
                        {
                            break;
                        }

                        // Invariant casing keeps the result independent of the current thread
                        // culture.
                        return global::Discretion2.ExpressionEvaluator.FormatValue(values[0])!.ToLowerInvariant();
                    case "upper":
                        if (values[0] == null)
                        {
                            break;
                        }

                        return global::Discretion2.ExpressionEvaluator.FormatValue(values[0])!.ToUpperInvariant();
                    case "length":
                        if (values[0] == null)
                        {
                            break;
                        }

                        // Length counts UTF-16 code units of the formatted text and is returned as
                        // a decimal, like every numeric result here.
                        return (decimal)global::Discretion2.ExpressionEvaluator.FormatValue(values[0])!.Length;
                    // The padded length must be a boxed decimal, since it is unboxed with
                    // (decimal). PadLeft leaves text that is already at least that long unchanged.
                    // A third argument supplies the pad character as its first character, and a
                    // space is used by default. For "7" padded to 3 with "0", the result is "007".
                    case "lpad":
                    {
                        if (values[0] == null)
                        {
                            break;
                        }

                        string? text = global::Discretion2.ExpressionEvaluator.FormatValue(values[0]);
                        object? paddedLength = values[1];
                        if (paddedLength == null)
                        {
                            // Unlike most cases, a null length throws here instead of giving null.
                            throw new DraritixSystemException(environment.Context.Replica.Owner, environment.Context.Replica.ExecutionOptions, "itgendmy046", "Missing padded length.");
                        }

                        return text!.PadLeft((int)(decimal)paddedLength, (values.Length <= 2) ? ' ' : global::Discretion2.ExpressionEvaluator.FormatValue(values[2])![0]);
                    }
                    // Mirrors lpad but pads on the right, so "ab" padded to 4 gives "ab" followed
                    // by two spaces.
                    case "rpad":
                    {
                        if (values[0] == null)
                        {
                            break;
                        }

                        string? text = global::Discretion2.ExpressionEvaluator.FormatValue(values[0]);
                        object? paddedLength = values[1];
                        if (paddedLength == null)
                        {
                            throw new DraritixSystemException(environment.Context.Replica.Owner, environment.Context.Replica.ExecutionOptions, "itgendmy047", "Missing padded length.");
                        }

                        return text!.PadRight((int)(decimal)paddedLength, (values.Length <= 2) ? ' ' : global::Discretion2.ExpressionEvaluator.FormatValue(values[2])![0]);
                    }
                    // There is no null check here. C# string concatenation treats a null operand
                    // as empty, so the two formatted texts are simply joined.
                    case "concat":
                        return global::Discretion2.ExpressionEvaluator.FormatValue(values[0]) + global::Discretion2.ExpressionEvaluator.FormatValue(values[1]);
                    // Returns the first non-null argument, or null when every argument is null.
                    case "nvl":
                    case "coalesce":
                        return values.FirstOrDefault((object? item) => item != null);
                    // Only the null-ness of the first argument decides the result: null picks the
                    // third argument, and anything else picks the second.
                    case "nvl2":
                        if (values[0] == null)
                        {
                            return values[2];
                        }

                        return values[1];
                    // Yields null only when CompareValues reports 0. A null comparison returns the
                    // first argument unchanged, as does any nonzero result.
                    case "nullif":
                    {
                        int? comparison = global::Discretion2.ExpressionEvaluator.CompareValues(values[0], values[1]);
                        if (comparison.GetValueOrDefault() == 0 & comparison.HasValue)
                        {
                            break;
                        }

                        return values[0];
                    }
                    // Start is 1-based: 0 acts like 1, and a negative start counts back from the
                    // end, clamped to the first character. For "abcdef", start 3 with length 2
                    // gives offset 2 and "cd". Start -2 gives offset 6 - 2 = 4 and "ef". Start 10
                    // is past the end and yields null.
                    case "substr":
                    {
                        object? startValue = values[1];
                        if (values[0] == null || startValue == null)
                        {
                            break;
                        }

                        string text = global::Discretion2.ExpressionEvaluator.FormatValue(values[0])!;
                        int start = (int)(decimal)startValue;
                        int offset = ((start > 0) ? (start - 1) : ((start < 0) ? Math.Max(0, text.Length + start) : 0));
                        if (offset >= text.Length)
                        {
                            break;
                        }

                        // A missing or null length takes the rest of the text. A length of zero or
                        // less yields null, and a length running past the end is cut by the
                        // Math.Min below.
                        int length = ((values.Length > 2 && values[2] != null) ? ((int)(decimal)values[2]!) : (text.Length - offset));
                        if (length > 0)
                        {
                            return text.Substring(offset, Math.Min(length, text.Length - offset));
                        }

                        break;
                    }
                    // Only a decimal argument is accepted; it is cast through int to a single
                    // UTF-16 char.
                    case "chr":
                    {
                        if (!(values[0] is decimal code))
                        {
                            break;
                        }

                        char character = (char)(int)code;
                        return character.ToString();
                    }
                    // Dates use FormatDate with the given format or "DD-MM-YYYY". Decimals use
                    // FormatNumber only when a format is given; otherwise they fall through, like
                    // any other non-null value, to FormatValue.
                    case "to_char":
                    {
                        if (values[0] is DateTime dateTime)
                        {
                            return global::Discretion2.ExpressionEvaluator.FormatDate(dateTime, (values.Length > 1 && values[1] != null) ? global::Discretion2.ExpressionEvaluator.FormatValue(values[1]) : "DD-MM-YYYY");
                        }

                        if (values[0] is decimal number)
                        {
                            if (values.Length > 1 && values[1] != null)
                            {
                                return global::Discretion2.ExpressionEvaluator.FormatNumber(number, global::Discretion2.ExpressionEvaluator.FormatValue(values[1]));
                            }
                        }

                        if (values[0] == null)
                        {
                            break;
                        }

                        return global::Discretion2.ExpressionEvaluator.FormatValue(values[0]);
                    }
                    // A DateTime passes through unchanged. Text is trimmed and parsed exactly with
                    // the invariant culture, using "dd-MM-yyyy" by default or the second argument
                    // converted by ConvertDateFormat, and the result is read as UTC. Text that
                    // does not match the format yields null rather than an error.
                    case "to_date":
                    {
                        if (values[0] is DateTime)
                        {
                            return values[0];
                        }

                        if (values[0] == null || !DateTime.TryParseExact(global::Discretion2.ExpressionEvaluator.FormatValue(values[0])!.Trim(), (values.Length <= 1 || values[1] == null) ? "dd-MM-yyyy" : global::Discretion2.ExpressionEvaluator.ConvertDateFormat(global::Discretion2.ExpressionEvaluator.FormatValue(values[1])), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var parsedDate))
                        {
                            break;
                        }

                        return parsedDate;
                    }
                    // The argument is returned unchanged.
                    case "to_clob":
                        return values[0];
                    // NumberStyles.Any accepts a sign, group separators, a decimal point, an
                    // exponent, parentheses and the invariant currency symbol. Text that still
                    // fails to parse yields null, the same as a null argument.
                    case "to_number":
                    {
                        if (values[0] == null)
                        {
                            break;
                        }

                        if (!decimal.TryParse(global::Discretion2.ExpressionEvaluator.FormatValue(values[0]), NumberStyles.Any, CultureInfo.InvariantCulture, out var parsedNumber))
                        {
                            return null!;
                        }

                        return parsedNumber;
                    }
                    // Both arguments must be decimals, and a zero divisor yields null. The C#
                    // remainder takes the sign of the dividend, so -7 mod 3 gives -1.
                    case "mod":
                    {
                        if (!(values[0] is decimal dividend))
                        {
                            break;
                        }

                        if (!(values[1] is decimal divisor))
                        {
                            break;
                        }

                        if (divisor != decimal.Zero)
                        {
                            return dividend % divisor;
                        }

                        break;
                    }
                    // Midpoints round away from zero, so 2.5 gives 3 and -2.5 gives -3. The digit
                    // count defaults to 0 and is cast from decimal to int. Math.Round on decimals
                    // accepts only 0 to 28 digits.
                    case "round":
                    {
                        if (!(values[0] is decimal number))
                        {
                            break;
                        }

                        int digits = (values.Length > 1 && values[1] is decimal digitsValue) ? (int)digitsValue : 0;
                        return Math.Round(number, digits, MidpointRounding.AwayFromZero);
                    }
                    // Math.Sign gives -1, 0 or 1, returned as a decimal.
                    case "sign":
                    {
                        if (!(values[0] is decimal value))
                        {
                            break;
                        }

                        return (decimal)Math.Sign(value);
                    }
                    // The computation goes through double, so the result has only double
                    // precision. A result outside the decimal range, or NaN, makes the cast back
                    // to decimal throw OverflowException.
                    case "power":
                    {
                        if (!(values[0] is decimal baseValue))
                        {
                            break;
                        }

                        if (!(values[1] is decimal exponent))
                        {
                            break;
                        }

                        return (decimal)Math.Pow((double)baseValue, (double)exponent);
                    }
                    // Floor rounds toward negative infinity and ceil below rounds toward positive
                    // infinity, so -1.5 gives -2 and -1 respectively.
                    case "floor":
                    {
                        if (!(values[0] is decimal value))
                        {
                            break;
                        }

                        return Math.Floor(value);
                    }
                    case "ceil":
                    {
                        if (!(values[0] is decimal value))
                        {
                            break;
                        }

                        return Math.Ceiling(value);
                    }
                    case "abs":
                    {
                        if (!(values[0] is decimal value))
                        {
                            break;
                        }

                        return Math.Abs(value);
                    }
                    // Takes no arguments. Each call creates a new Random and returns a value in
                    // [0, 1) converted to decimal.
                    case "dbms_random.value":
                        return (decimal)new Random().NextDouble();
                    // A date with a format goes to TruncateDate; without one, Date sets it to
                    // midnight. A decimal with a decimal digit count goes to TruncateDecimal.
                    // Otherwise decimal.Truncate drops the fraction toward zero, so -2.7 gives -2.
                    case "trunc":
                    {
                        if (values[0] is DateTime dateTime)
                        {
                            return (values.Length > 1 && values[1] != null) ? global::Discretion2.ExpressionEvaluator.TruncateDate(dateTime, global::Discretion2.ExpressionEvaluator.FormatValue(values[1])) : dateTime.Date;
                        }

                        if (!(values[0] is decimal value))
                        {
                            break;
                        }

                        if (values.Length > 1 && values[1] is decimal digits)
                        {
                            return global::Discretion2.ExpressionEvaluator.TruncateDecimal(value, (int)digits);
                        }

                        return decimal.Truncate(value);
                    }
                    // Builds midnight on the final day of the argument's month, marked
                    // DateTimeKind.Utc whatever the input's kind. The input's time of day is
                    // dropped.
                    case "last_day":
                    {
                        if (!(values[0] is DateTime dateTime))
                        {
                            break;
                        }

                        return new DateTime(dateTime.Year, dateTime.Month, DateTime.DaysInMonth(dateTime.Year, dateTime.Month), 0, 0, 0, DateTimeKind.Utc);
                    }
                    // The part name comes first and the date second. Names are matched
                    // case-sensitively against the lowercase labels below. Any other name, or a
                    // non-date second argument, yields null.
                    case "extract":
                    {
                        if (!(values[1] is DateTime dateTime))
                        {
                            break;
                        }

                        string? part = global::Discretion2.ExpressionEvaluator.FormatValue(values[0]);
                        object? result;
                        switch (part)
                        {
                            case "year":
                                result = (decimal)dateTime.Year;
                                break;
                            case "month":
                                result = (decimal)dateTime.Month;
                                break;
                            case "day":
                                result = (decimal)dateTime.Day;
                                break;
                            case "hour":
                                result = (decimal)dateTime.Hour;
                                break;
                            case "minute":
                                result = (decimal)dateTime.Minute;
                                break;
                            case "second":
                                result = (decimal)dateTime.Second;
                                break;
                            default:
                                result = null;
                                break;
                        }

                        return result!;
                    }
                    // Whole months come from the year and month differences, and the day
                    // difference is added as a fraction of 31; time of day is ignored. For a later
                    // date on day 15, two months after an earlier date on day 10, the result is 2
                    // + 5/31.
                    case "months_between":
                    {
                        if (!(values[0] is DateTime laterDate))
                        {
                            break;
                        }

                        if (!(values[1] is DateTime earlierDate))
                        {
                            break;
                        }

                        return (decimal)((laterDate.Year - earlierDate.Year) * 12 + laterDate.Month - earlierDate.Month) + new decimal(laterDate.Day - earlierDate.Day) / new decimal(31);
                    }
                    // The text is lowercased first because TextInfo.ToTitleCase leaves words that
                    // are entirely uppercase as they are. "HELLO world" becomes "Hello World".
                    case "initcap":
                        if (values[0] == null)
                        {
                            break;
                        }

                        return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(global::Discretion2.ExpressionEvaluator.FormatValue(values[0])!.ToLowerInvariant());
                    // Returns a bool rather than a decimal or string. The second argument is a
                    // .NET regular expression, matched anywhere in the text.
                    case "regexp_like":
                        if (values[0] == null || values[1] == null)
                        {
                            break;
                        }

                        return Regex.IsMatch(global::Discretion2.ExpressionEvaluator.FormatValue(values[0])!, global::Discretion2.ExpressionEvaluator.FormatValue(values[1])!, RegexOptions.CultureInvariant);
                    // Gives the 1-based index of the first match. When nothing matches it gives 0,
                    // not null.
                    case "regexp_instr":
                    {
                        if (values[0] == null || values[1] == null)
                        {
                            break;
                        }

                        Match match = Regex.Match(global::Discretion2.ExpressionEvaluator.FormatValue(values[0])!, global::Discretion2.ExpressionEvaluator.FormatValue(values[1])!, RegexOptions.CultureInvariant);
                        return match.Success ? ((decimal)(match.Index + 1)) : decimal.Zero;
                    }
                    // Returns the text of the first match. No match, or a null argument, yields
                    // null.
                    case "regexp_substr":
                    {
                        if (values[0] == null || values[1] == null)
                        {
                            break;
                        }

                        Match match = Regex.Match(global::Discretion2.ExpressionEvaluator.FormatValue(values[0])!, global::Discretion2.ExpressionEvaluator.FormatValue(values[1])!, RegexOptions.CultureInvariant);
                        if (!match.Success)
                        {
                            break;
                        }

                        return match.Value;
                    }
                    // A backslash followed by a digit in the replacement is rewritten into the
                    // .NET ${n} form before Replace runs, so "\1" becomes "${1}". Without a
                    // replacement argument, every match is removed. Null text or a null pattern
                    // yields null.
                    case "regexp_replace":
                        if (values[0] != null && values[1] != null)
                        {
                            return Regex.Replace(global::Discretion2.ExpressionEvaluator.FormatValue(values[0])!, global::Discretion2.ExpressionEvaluator.FormatValue(values[1])!, (values.Length > 2 && values[2] != null) ? Regex.Replace(global::Discretion2.ExpressionEvaluator.FormatValue(values[2])!, "\\\\(\\d)", "$${$1}") : string.Empty, RegexOptions.CultureInvariant);
                        }

                        break;
                    // Uri.EscapeDataString percent-encodes every character outside the unreserved
                    // set, so a space becomes %20.
                    case "urifactory.escapeuri":
                    case "fenladex_url.escape_cached":
                        if (values[0] != null)
                        {
                            return Uri.EscapeDataString(global::Discretion2.ExpressionEvaluator.FormatValue(values[0])!);
                        }

                        break;
                    // Arguments after the first are read as search-result pairs starting at
                    // position 1. A pair matches when CompareValues reports 0, or when both the
                    // first argument and the search value are null, so null matches null here. If
                    // no pair matches, an even argument count means a trailing default exists and
                    // is returned; an odd count yields null. For (x, 1, 'a', 2, 'b', 'z') the
                    // length is 6 and position runs 1, 3, 5. The loop stops at 5 because 6 is not
                    // less than 6, and 'z' is returned.
                    case "decode":
                    {
                        int position = 1;
                        while (position + 1 < values.Length)
                        {
                            int? comparison = global::Discretion2.ExpressionEvaluator.CompareValues(values[0], values[position]);
                            if (!(comparison.GetValueOrDefault() == 0 & comparison.HasValue) && (values[0] != null || values[position] != null))
                            {
                                position += 2;
                                continue;
                            }

                            return values[position + 1]!;
                        }

                        if (values.Length % 2 != 0)
                        {
                            break;
                        }

                        return values[values.Length - 1]!;
                    }
                    // A null or empty search text returns the formatted text unchanged. Without a
                    // third argument, each occurrence is deleted. String.Replace matches
                    // ordinally.
                    case "replace":
                        if (values[0] == null)
                        {
                            break;
                        }

                        if (values[1] == null || global::Discretion2.ExpressionEvaluator.FormatValue(values[1])!.Length == 0)
                        {
                            return global::Discretion2.ExpressionEvaluator.FormatValue(values[0])!;
                        }

                        return global::Discretion2.ExpressionEvaluator.FormatValue(values[0])!.Replace(global::Discretion2.ExpressionEvaluator.FormatValue(values[1])!, (values.Length > 2) ? global::Discretion2.ExpressionEvaluator.FormatValue(values[2]) : string.Empty);
                    // Each character found in the from-list is replaced by the character at the
                    // same index in the to-list. If the to-list is shorter, the character is
                    // removed instead. IndexOf takes the first occurrence, so a repeated
                    // from-character uses its first mapping. ("abc", "ab", "x") gives "xc".
                    case "translate":
                    {
                        if (values[0] == null || values[1] == null || values[2] == null)
                        {
                            break;
                        }

                        string fromCharacters = global::Discretion2.ExpressionEvaluator.FormatValue(values[1])!;
                        string toCharacters = global::Discretion2.ExpressionEvaluator.FormatValue(values[2])!;
                        StringBuilder stringBuilder = new StringBuilder();
                        string text = global::Discretion2.ExpressionEvaluator.FormatValue(values[0])!;
                        int position = 0;
                        while (position < text.Length)
                        {
                            char character = text[position];
                            int characterIndex = fromCharacters.IndexOf(character);
                            if (characterIndex < 0)
                            {
                                stringBuilder.Append(character);
                            }
                            else if (characterIndex < toCharacters.Length)
                            {
                                stringBuilder.Append(toCharacters[characterIndex]);
                            }

                            position++;
                        }

                        return stringBuilder.ToString();
                    }
                    // All four names return Context.StartedAt, so every call within one context
                    // sees the same instant.
                    case "sysdate":
                    case "current_date":
                    case "current_timestamp":
                    case "systimestamp":
                        return environment.Context.StartedAt;
                    // Only the second argument is used: it is lowercased and looked up in the
                    // environment, and the first argument is ignored. With a single argument, the
                    // lookup is for an empty name.
                    case "sys_context":
                        return environment.LookupValue((values.Length > 1) ? global::Discretion2.ExpressionEvaluator.FormatValue(values[1])!.ToLowerInvariant() : string.Empty);
                    // Passes the formatted key text to Context.Translate. get_translation below
                    // instead wraps its argument as "{res:...}" first.
                    case "bubs#vertalingen.translate_keys":
                    case "fenladex#translations.translate_keys":
                        if (values[0] != null)
                        {
                            return environment.Context.Translate(global::Discretion2.ExpressionEvaluator.FormatValue(values[0])!);
                        }

                        break;
                    case "bubs#vertalingen.get_translation":
                        if (values[0] == null)
                        {
                            break;
                        }

                        return environment.Context.Translate("{res:" + global::Discretion2.ExpressionEvaluator.FormatValue(values[0]) + "}");
                    // These return fixed answers: the language is always "en", and
                    // has_user_function_flag below always gives "Y".
                    case "bubs_session.get_session_language":
                        return "en";
                    case "user":
                    case "bubs_session.get_session_user_login":
                        return environment.Context.UserLogOnCode;
                    case "bubs_session.get_session_user_id":
                        return environment.Context.UserId;
                    case "bubs_session.get_point_in_time_not_null":
                        return environment.Context.StartedAt;
                    case "bubs_session.get_session_user_name":
                        return ColumnReference.ResolveUserName(environment);
                    case "bubs#gebruikers.has_user_function_flag":
                        return "Y";
                    // Reads a profile value by its formatted name through UserProfileActions for
                    // the context's replica. A null name yields null.
                    case "bubs#profiel_opties.get_value":
                    case "bubs#profiel_opties.get_value_vc":
                    case "bubs#profiel_opties_p.get_value_vc":
                        if (values[0] != null)
                        {
                            return UserProfileActions.GetProfileValue(environment.Context.Replica, global::Discretion2.ExpressionEvaluator.FormatValue(values[0])!);
                        }

                        break;
                    // Any null argument yields null. Otherwise Aggregate keeps the running value
                    // while it compares greater or equal, so the first of several equal values
                    // wins. When CompareValues returns null, the newer value replaces the running
                    // one. At least one argument is needed, since Aggregate throws
                    // InvalidOperationException on an empty sequence.
                    case "greatest":
                        if (!values.Any((object? item) => item == null))
                        {
                            return values.Aggregate((object? left, object? right) =>
                            {
                                int? comparison = global::Discretion2.ExpressionEvaluator.CompareValues(left, right);
                                int zero = 0;
                                if (!(comparison.GetValueOrDefault() >= zero & comparison.HasValue))
                                {
                                    return right;
                                }

                                return left;
                            })!;
                        }

                        break;
                    // Mirrors greatest with the comparison reversed: nulls yield null, the first
                    // of equal values is kept, and an incomparable pair keeps the newer value.
                    case "least":
                        if (!values.Any((object? item) => item == null))
                        {
                            return values.Aggregate((object? left, object? right) =>
                            {
                                int? comparison = global::Discretion2.ExpressionEvaluator.CompareValues(left, right);
                                int zero = 0;
                                if (!(comparison.GetValueOrDefault() <= zero & comparison.HasValue))
                                {
                                    return right;
                                }

                                return left;
                            })!;
                        }

                        break;
                    // Needs a DateTime and a decimal month count, which are passed to
                    // AddMonthsClamped. If either has the wrong type, the result is null.
                    case "add_months":
                    {
                        if (!(values[0] is DateTime dateTime))
                        {
                            break;
                        }

                        if (!(values[1] is decimal months))
                        {
                            break;
                        }

                        return global::Discretion2.ExpressionEvaluator.AddMonthsClamped(dateTime, months);
                    }
                    // Names with no case here are tried against EmulatedCatalog with the evaluated
                    // arguments. An unknown name throws EvaluationException carrying the name.
                    default:
                        if (EmulatedCatalog.TryInvokeScalar(functionName, environment.Context, values!, out var catalogResult))
                        {
                            return global::Discretion2.ExpressionEvaluator.NormalizeValue(catalogResult);
                        }

                        throw new EvaluationException(functionName);
                }

                // Every break above reaches this point, so the call evaluates to null.
                return null!;
            }
        }

        private readonly partial struct ComparableValue : IEquatable<ComparableValue>
        {
            /// <summary>
            /// Numbers and dates both keep their value in the number field, and strings keep theirs
            /// in text. The kind tag stops a date from equalling a number with the same stored
            /// value.
            /// </summary>
            private const char NumberKind = 'n';

            private const char StringKind = 's';

            private const char DateKind = 'd';

            private readonly char kind;

            private readonly decimal number;

            private readonly string? text;

            private ComparableValue(char kind, decimal number, string? text)
            {
                this.kind = kind;
                this.number = number;
                this.text = text;
            }

            /// <summary>
            /// Null gives false with a default value, and every other input gives true. Strings
            /// that parse under NumberStyles.Any become numbers, so "10" and 10 produce equal
            /// values. A DateTime is stored by its Ticks, and any other type is compared by its
            /// FormatValue text.
            /// </summary>
            internal static bool TryCreate(object? value, out ComparableValue result)
            {
                if (value == null)
                {
                    result = default(ComparableValue);
                    return false;
                }

                if (value is decimal numericValue)
                {
                    result = new ComparableValue(NumberKind, Normalize(numericValue), null);
                    return true;
                }

                if (value is string stringValue)
                {
                    result = (decimal.TryParse(stringValue, NumberStyles.Any, CultureInfo.InvariantCulture, out var parsed) ? new ComparableValue(NumberKind, Normalize(parsed), null) : new ComparableValue(StringKind, decimal.Zero, stringValue));
                    return true;
                }

                if (value is DateTime dateTime)
                {
                    result = new ComparableValue(DateKind, dateTime.Ticks, null);
                    return true;
                }

                result = new ComparableValue(StringKind, decimal.Zero, global::Discretion2.ExpressionEvaluator.FormatValue(value));
                return true;
            }

            /// <summary>
            /// Divides by one fixed decimal constant. Every number and parsed string passes through
            /// this same step before Equals compares them.
            /// </summary>
            private static decimal Normalize(decimal value)
            {
                return value / new decimal(268435456, 1042612833, 542101086, isNegative: false, 28);
            }

            /// <summary>
            /// Values of different kinds are never equal. Number and date kinds compare the stored
            /// decimal; string kinds compare text ordinally, so case matters.
            /// </summary>
            public bool Equals(ComparableValue other)
            {
                if (this.kind == other.kind)
                {
                    if (this.kind != StringKind)
                    {
                        return number == other.number;
                    }

                    return string.Equals(text, other.text, StringComparison.Ordinal);
                }

                return false;
            }

            /// <summary>
            /// Any object that is not a ComparableValue is unequal.
            /// </summary>
            public override bool Equals(object? obj)
            {
                if (obj is ComparableValue other)
                {
                    return Equals(other);
                }

                return false;
            }
        }

        /// <summary>
        /// Holds operand expressions and a map from CompositeValueKey to integer positions. The
        /// required fields must be set in the object initializer, while Expressions and
        /// PositionsByKey may stay null.
        /// </summary>
        private sealed class ExpressionPlan
        {
            internal required List<Expression2> RequiredOperands;

            internal List<Expression2>? Expressions;

            internal Dictionary<CompositeValueKey, List<int>>? PositionsByKey;

            internal required List<int> RequiredPositions;
        }
    }
}
