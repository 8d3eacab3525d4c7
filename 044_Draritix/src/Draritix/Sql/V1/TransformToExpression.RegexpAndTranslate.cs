/*
 * Provides three SQL string functions: regular-expression replacement with a start position and
 * occurrence number, character-by-character translation, and lookup of translated resource text.
 * RegexpReplace validates its numeric and flag arguments before it looks at the input. It then
 * tries a literal fast path built on GetLiteralOfRegexPattern and IndexOfLiteral, and otherwise
 * runs Regex.Replace with a match evaluator bounded by regexMatchTimeout. Null or empty inputs
 * give null, and RegexpReplace also maps an empty result to null.
 */
using Draritix;
using Draritix.Basics;
using System;
using System.Text.RegularExpressions;
using Draritix.Data;
using Draritix.Sql;

namespace Draritix.Sql.V1
{
    internal partial class TransformToExpression
    : DraritixSQLBaseVisitor<ExpressionAndFilter>
    {
        public static string? RegexpReplace(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            string?input,
            string?pattern,
            string?replacementString,
            int?startPositionSql,
            int?appearanceNumberSql,
            string?matchParameter)
        {
            // The start position is 1-based, so 0, negatives and null are rejected. This check
            // runs before the null-input check, so a bad position fails even when the input is
            // null.
            if (startPositionSql == null || startPositionSql < 1)
            {
                throw new ValidationException(owner, executionOptions, "itgenttn123",
                    StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn123_user_message_par1"), startPositionSql),
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn123_hint"));
            }

            // Appearance 0 means replace every match, so only null and negative values are
            // rejected here.
            if (appearanceNumberSql == null || appearanceNumberSql < 0)
            {
                throw new ValidationException(owner, executionOptions, "itgenttn124",
                    StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn124_user_message_par1"), appearanceNumberSql),
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn124_hint"));
            }

            var matchParameterLower = matchParameter?.ToLower();

            const string allowedParameters = "cinmx";

            // Every allowed letter is stripped, and anything left over is an unknown flag. For
            // example "ix" leaves "" and passes, while "ig" leaves "g" and throws. Lowercasing
            // first means "I" is also accepted.
            if (!String.IsNullOrEmpty(matchParameterLower) &&
                Regex.Replace(matchParameterLower, "["+ allowedParameters + "]", "").Length > 0)
            {
                throw new ValidationException(owner, executionOptions, "itgenttn173",
                    StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn173_user_message_par1"), matchParameter),
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ttn173_hint"));
            }

            if (String.IsNullOrEmpty(input) ||
                String.IsNullOrEmpty(pattern))
            {
                return null;
            }

            // A null or empty replacement deletes each selected match.
            if (String.IsNullOrEmpty(replacementString))
            {
                replacementString = "";
            }

            // Positions are defined 1-based from the main language.
            //
            var startPosition = (int)startPositionSql! - 1;
            var appearanceNumber = appearanceNumberSql!.Value;

            string? result;
            // Equality is allowed: with input "abc" and start 4, startPosition is 3, Substring
            // gives "" and nothing matches. With start 5, startPosition is 4 and the input is
            // returned unchanged.
            if (startPosition > input.Length)
            {
                return input;
            }

            var regexMatchingOptions = GetRegexOptions(matchParameterLower);

            // Track appearance number in a shared counter across all regex matches.
            //
            int matchOrdinal = 0;

            string replacement = replacementString ?? string.Empty;
            // A '$' may reference groups such as "$1", which String.Replace would copy verbatim,
            // so the literal path is skipped.
            bool replacementContainsRegexSubstitutionTokens = replacement.IndexOf('$') >= 0;

            // Fast path: pure literal pattern and no regex replacement tokens in replacement.
            //
            var pureLiteralPattern = replacementContainsRegexSubstitutionTokens
                ? null
                : GetLiteralOfRegexPattern(pattern, regexMatchingOptions);

            // A null from GetLiteralOfRegexPattern sends the call on to the regex path below.
            if (pureLiteralPattern != null)
            {
                string literalReplaced;

                if (appearanceNumber == 0)
                {
                    // The prefix before startPosition is kept untouched, and every occurrence
                    // after it is replaced.
                    literalReplaced = input.Substring(0, startPosition) + input.Substring(startPosition).Replace(pureLiteralPattern, replacement);
                }
                else
                {
                    // The occurrence is passed 0-based, so appearance 2 passes 1. A negative
                    // position means there are too few occurrences, and the input is returned
                    // unchanged.
                    var occurrencePosition = IndexOfLiteral(input, pureLiteralPattern, startPosition, appearanceNumber - 1);
                    literalReplaced = occurrencePosition >= 0
                        ? input.Substring(0, occurrencePosition) + replacement + input.Substring(occurrencePosition + pureLiteralPattern.Length)
                        : input;
                }

                // An empty result becomes null; for example, input "aa" with pattern "a" and an
                // empty replacement.
                return literalReplaced.Length == 0
                    ? null
                    : literalReplaced;
            }

            try
            {
                // Only the suffix is searched, so an anchor such as ^ matches at startPosition,
                // not at the start of the input.
                var replaced = Regex.Replace(
                    input.Substring(startPosition),
                    pattern,
                    match =>
                    {
                        // matchOrdinal counts matches from 1 in order, so appearance 2 replaces
                        // only the second match and returns the others as they are.
                        var ordinal = ++matchOrdinal;

                        if (appearanceNumber != 0 &&
                            ordinal != appearanceNumber)
                        {
                            return match.Value;
                        }

                        // Result expands $ substitution tokens against this match.
                        return match.Result(replacement);
                    },
                    regexMatchingOptions,
                    regexMatchTimeout);

                result = input.Substring(0, startPosition) + replaced;
            }
            catch (RegexMatchTimeoutException)
            {
                // The timeout is reported with the length of the searched portion only.
                throw GetRegexTimeoutException(owner, executionOptions, pattern, input.Length - startPosition);
            }

            return String.IsNullOrEmpty(result)
                ? null
                : result;
        }

        public static string? Translate(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string?input,
            string?from_string,
            string?to_string)
        {
            // Any empty argument gives null, so an empty to_string cannot be used to delete
            // characters.
            if (String.IsNullOrEmpty(input) ||
                String.IsNullOrEmpty(from_string) ||
                String.IsNullOrEmpty(to_string))
            {
                return null;
            }

            // All pairs apply at once: each character of the input is mapped by the first pair
            // that names it, so a later pair does not change characters produced by an earlier
            // one; for example from "ab" and to "bc" turns "ab" into "bc".
            var output = new System.Text.StringBuilder(input!.Length);

            foreach (char character in input)
            {
                // Cancellation is checked once per character of the input.
                executionOptions.CancellationToken.ThrowIfCancellationRequested();

                // IndexOf returns the first position, so for a repeated from character the first
                // pair wins; from "aa" with to "xy" maps a to x.
                int i = from_string!.IndexOf(character);

                if (i < 0)
                {
                    output.Append(character);
                }
                else if (to_string.Length > i)
                {
                    output.Append(to_string[i]);
                }

                // A from character with no counterpart in to_string is removed: nothing is appended.
            }

            // Unlike RegexpReplace, this can return an empty string: input "b" with from "ab" and
            // to "x" removes the b and yields "".
            return output.ToString();
        }

        public static string? TranslateResources(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, string?txt, string?languageCode)
        {
            // An empty text gives null, and languageCode is passed on as given, including null.
            if (String.IsNullOrEmpty(txt))
            {
                return null;
            }

            return Helpers.Translations.GetTranslation(owner, executionOptions, txt, languageCode);
        }
    }
}
