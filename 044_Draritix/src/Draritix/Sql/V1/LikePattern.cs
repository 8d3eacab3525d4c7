/*
 * Parses a SQL like pattern with an explicit escape character into a compact element list and
 * matches text against it. Parse checks the pattern and escape in one pass. It stores one code per
 * element (literal, single-character wildcard or wildcard sequence), keeps literal characters in a
 * parallel array, and builds two text forms: one with the escapes removed and one superset
 * pattern. Matches passes patterns without escaped wildcards to the ordinary like matcher and runs
 * its own backtracking matcher otherwise. MatchesValueLikeEscape combines parsing and matching for
 * a single evaluation.
 */
using System;
using System.Globalization;
using System.Text;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// A parsed SQL like pattern with an explicit escape character, for example<c>x like '50!%' escape '!'</c>.
/// Malformed escapes are rejected once per pattern and escaped wildcards are never interpreted as wildcards.
/// </summary>
public sealed class LikePattern
{
    /// <summary>
    /// Element codes stored in _elements; Any marks a literal character, whose value sits at the
    /// same index in _text.
    /// </summary>
    private const byte Any = 0;
    private const byte Wildcard = 1;
    private const byte WildcardSequence = 2;

    /// <summary>
    /// Parallel arrays of equal length; a _text entry only has meaning where _elements holds Any.
    /// </summary>
    private readonly byte[] _elements;
    private readonly char[] _text;

    private readonly string _unescapedPattern;
    private readonly string _supersetPattern;
    /// <summary>
    /// True when the pattern has no unescaped '%' or '_', so every element is a literal.
    /// </summary>
    private readonly bool _isLiteral;
    private readonly bool _hasEscapedWildcard;

    private LikePattern
    (
        string unescapedPattern,
        string supersetPattern,
        bool hasEscapedWildcard,
        bool isLiteral,
        byte[] elements,
        char[] text
    )
    {
        _unescapedPattern = unescapedPattern;
        _supersetPattern = supersetPattern;
        _hasEscapedWildcard = hasEscapedWildcard;
        _isLiteral = isLiteral;
        _elements = elements;
        _text = text;
    }

    /// <summary>
    /// The pattern with escape markers removed, in which an escaped wildcard becomes an underscore
    /// and an escaped escape character becomes the escape character itself.
    /// </summary>
    public string SupersetPattern => _supersetPattern;

    public bool IsLiteral => _isLiteral;

    public string UnescapedPattern => _unescapedPattern;

    public bool HasEscapedWildcard => _hasEscapedWildcard;

    /// <summary>
    /// The unescaped pattern when it contains no escaped wildcard;
    /// null when an escaped wildcard, such as input!%, requires the match to be evaluated locally.
    /// </summary>
    public string? PushDownPattern => !HasEscapedWildcard
        ? UnescapedPattern
        : null;

    /// <summary>
    /// Returns null when the pattern or the escape is null, so a null operand makes the like
    /// condition null instead of raising an error.
    /// </summary>
    public static LikePattern? Parse
    (
        GlobalState owner,
        ExecutionOptions? executionOptions,
        object? pattern,
        object? escape
    )
    {
        if (pattern == null || escape == null)
        {
            return null;
        }

        // A pattern that is not text is rejected, while the escape below is converted with the
        // invariant culture.
        if (pattern is not string patternText)
        {
            throw new DraritixSqlException
                (
                    owner,
                    executionOptions,
                    "itgensql922",
                    StringifyFormat.FormatSafe
                        (
                            T(owner, executionOptions, "fenladex_sql_sql922_user_message_par1", "The like pattern '{0}' is not a text."),
                            Convert.ToString(pattern, CultureInfo.InvariantCulture)
                        ),
                    T
                        (
                            owner,
                            executionOptions,
                            "fenladex_sql_sql922_hint",
                            "Convert the pattern to a text, for example with to_char."
                        )
                );
        }

        // A null conversion result becomes empty text, which then fails the length check.
        var escapeText = escape as string ?? Convert.ToString
                (
                    escape,
                    CultureInfo.InvariantCulture
                )
            ?? string.Empty;

        // An empty escape or one longer than one character, such as escape '!!', is rejected.
        if (escapeText.Length != 1)
        {
            throw new DraritixSqlException
                (
                    owner,
                    executionOptions,
                    "itgensql920",
                    StringifyFormat.FormatSafe
                        (
                            T(owner, executionOptions, "fenladex_sql_sql920_user_message_par1", "The escape character '{0}' of a like condition is not exactly one character long."),
                            escapeText
                        ),
                    T
                        (
                            owner,
                            executionOptions,
                            "fenladex_sql_sql920_hint",
                            "Specify one character after escape, such as escape '!'."
                        )
                );
        }

        var escapeCharacter = escapeText[
                0];
        var unescaped = new StringBuilder(patternText.Length);
        var superset = new StringBuilder(patternText.Length);
        // Stays true until an unescaped wildcard is seen, and becomes IsLiteral.
        var innerWildcard = true;
        // Sized for the worst case of one element per pattern character; each escape pair yields a
        // single element, so the arrays are trimmed after the loop.
        var elements = new byte[patternText.Length];
        var text = new char[patternText.Length];
        var length = 0;
        var hasEscapedWildcard = false;
        for
        (
            var i = 0;
            i < patternText.Length;
            i++
        )
        {
            var current = patternText[
                i];
            if (current == escapeCharacter)
            {
                var next = i + 1 < patternText.Length
                    ? (char?)patternText[
                        i + 1]
                    : null;
                // A trailing escape, where next is null, also fails here, because null matches
                // neither a wildcard nor the escape character.
                if
                (
                    next is not ('%' or '_')
                    && next != escapeCharacter
                )
                {
                    // The reported position is 1-based: in the pattern 50%!x with escape '!', the
                    // escape at index 3 is reported as position 4.
                    throw new DraritixSqlException
                        (
                            owner,
                            executionOptions,
                            "itgensql921",
                            StringifyFormat.FormatSafe
                                (
                                    T(owner, executionOptions, "fenladex_sql_sql921_user_message_par3", "The escape character '{1}' at position {2} of the like pattern '{0}' is not followed by '%', '_' or the escape character itself."),
                                    patternText,
                                    escapeText,
                                    (i + 1).ToString("N0", CultureInfo.InvariantCulture)
                                ),
                            T
                                (
                                    owner,
                                    executionOptions,
                                    "fenladex_sql_sql921_hint",
                                    "Double the escape character to match it as such, or remove it."
                                )
                        );
                }

                // next cannot be null here, because a null next always fails the check above.
                var character = next!.Value;
                // The escaped character becomes a literal element either way. Only an escaped
                // wildcard sets the flag, because the unescaped text then reads it as a real
                // wildcard. For 50!% with escape '!', UnescapedPattern is 50%, SupersetPattern is
                // 50_ and the elements are the literals 5, 0 and %.
                if (character is '%' or '_')
                {
                    hasEscapedWildcard = true;

                    // An underscore also matches the escaped wildcard, so the pattern stays a superset.
                    superset.Append('_');
                }
                else
                {
                    superset.Append(character);
                }

                elements[length] = Any;
                text[length] = character;
                length++;
                unescaped.Append(character);
                // Skips the character that was consumed as the escaped one.
                i++;

                continue;
            }

            // A raw '%' or '_' becomes a wildcard element and clears innerWildcard; the character
            // goes unchanged into both text forms.
            if (current == '%')
            {
                elements[length] = WildcardSequence;
                length++;
                unescaped.Append(current);
                superset.Append(current);
                innerWildcard = false;
            }
            else if (current == '_')
            {
                elements[length] = Wildcard;
                length++;
                unescaped.Append(current);
                superset.Append(current);
                innerWildcard = false;
            }
            else
            {
                elements[length] = Any;
                text[length] = current;
                length++;
                unescaped.Append(current);
                superset.Append(current);
            }
        }

        // Trims to the real element count; for example, the four pattern characters 50!% give
        // three elements.
        Array.Resize(ref elements, length);
        Array.Resize(ref text, length);

        return new LikePattern
            (
                unescaped.ToString(),
                superset.ToString(),
                hasEscapedWildcard,
                innerWildcard,
                elements,
                text
            );
    }

    public bool? Matches
    (
        GlobalState owner,
        ExecutionOptions? executionOptions,
        object? value,
        bool caseSensitive
    )
    {
        // A null value yields null, the SQL unknown result.
        if (value == null)
        {
            return null;
        }

        // Without an escaped wildcard the unescaped pattern can be matched as an ordinary like pattern.
        if (!HasEscapedWildcard)
        {
            return SqlUtility.MatchesValueLike
                (
                    owner,
                    executionOptions,
                    value,
                    UnescapedPattern,
                    caseSensitive
                );
        }

        // Values that are not text are matched on their ToString rendering.
        var text = value as string ?? value.ToString() ?? string.Empty;

        return MatchesText(text, caseSensitive);
    }

    public static bool? MatchesValueLikeEscape
    (
        GlobalState owner,
        ExecutionOptions? executionOptions,
        object? value,
        object? pattern,
        object? escape,
        bool caseSensitive
    )
    {
        // Checking the value first means a null value returns null without parsing, so an invalid
        // pattern or escape raises no error for it.
        if (value == null)
        {
            return null;
        }

        // A null pattern or escape makes Parse return null, and the conditional call then returns
        // null as well.
        return Parse
                (
                    owner,
                    executionOptions,
                    pattern,
                    escape
                )
            ?.Matches
                (
                    owner,
                    executionOptions,
                    value,
                    caseSensitive
                );
    }

    /// <summary>
    /// Renders the elements with a backslash as escape, whatever escape character was parsed; for
    /// example, 50!% with escape '!' renders as 50\%.
    /// </summary>
    public override string ToString()
    {
        var builder = new StringBuilder(_elements.Length + 8);
        for (var i = 0; i < _elements.Length; i++)
        {
            switch (_elements[
                        i])
            {
                case Wildcard:
                    builder.Append('_');
                    continue;
                case WildcardSequence:
                    builder.Append('%');
                    continue;
                default:
                    var c = _text[
                        i];
                    // Literal special characters are rendered with a backslash escape.
                    if
                    (
                        c == '%'
                        || c == '_'
                        || c == '\\'
                    )
                    {
                        builder.Append('\\');
                    }

                    builder.Append(c);
                    break;
            }
        }

        return builder.ToString();
    }

    /// <summary>
    /// Matches with single-point backtracking: on a mismatch it returns to just after the last '%'
    /// and lets that '%' absorb one more text character. Trace for elements literal %, sequence,
    /// literal b against the text %ab: the literal matches '%', and the sequence records text
    /// position 1. Then 'a' fails against b, so the retry starts at text position 2, where 'b'
    /// matches and all elements are consumed.
    /// </summary>
    private bool MatchesText
    (
        string text,
        bool caseSensitive
    )
    {
        var valuePosition = 0;
        var elementPosition = 0;
        var returnElementPosition = -1;
        var returnTextPosition = 0;
        var elementCount = _elements.Length;
        while (valuePosition < text.Length)
        {
            if
            (
                elementPosition < elementCount
                && _elements[
                    elementPosition] == WildcardSequence
            )
            {
                // Remembers where the sequence started in both the elements and the text; the
                // sequence first tries to match zero characters.
                returnElementPosition = elementPosition;
                returnTextPosition = valuePosition;
                elementPosition++;

                continue;
            }

            if
            (
                elementPosition < elementCount
                &&
                (
                    _elements[
                        elementPosition] == Wildcard
                    || IsSameCharacter(_text[elementPosition], text[valuePosition], caseSensitive)
                )
            )
            {
                elementPosition++;
                valuePosition++;

                continue;
            }

            // Back up only to the most recent wildcard sequence. Earlier greedy positions cannot hide a success.
            if (returnElementPosition >= 0)
            {
                elementPosition = returnElementPosition + 1;
                returnTextPosition++;
                valuePosition = returnTextPosition;

                continue;
            }

            return false;
        }

        // Once the text is used up, only trailing '%' elements may remain, each matching empty
        // text, so empty text matches only a pattern made entirely of '%' elements or an empty
        // pattern.
        while
        (
            elementPosition < elementCount
            && _elements[
                elementPosition] == WildcardSequence
        )
        {
            elementPosition++;
        }

        return elementPosition == elementCount;
    }

    /// <summary>
    /// Case-insensitive comparison uppercases both characters with the invariant culture, one
    /// character at a time.
    /// </summary>
    private static bool IsSameCharacter
    (
        char pattern,
        char value,
        bool caseSensitive
    )
    {
        if (pattern == value)
        {
            return true;
        }

        return !caseSensitive
               && char.ToUpperInvariant(pattern) == char.ToUpperInvariant(value);
    }

    /// <summary>
    /// Looks up a translated message; when the lookup yields nothing or returns the key itself,
    /// TranslationsManual.Untranslated receives the key and the English default instead.
    /// </summary>
    private static string T
    (
        GlobalState owner,
        ExecutionOptions? executionOptions,
        string key,
        string defaultText
    )
    {
        var text = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, key);

        return string.IsNullOrEmpty(text) || string.Equals(
                   text,
                   key,
                   StringComparison.Ordinal
               )
            ? TranslationsManual.Untranslated
                (
                    owner,
                    executionOptions,
                    key,
                    defaultText
                )
            : text;
    }
}
