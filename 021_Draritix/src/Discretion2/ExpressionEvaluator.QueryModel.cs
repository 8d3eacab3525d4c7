/*
 * Part of an evaluator for a restricted SQL dialect over a DummyEstateContext. It renders dates
 * and numbers through format masks, truncates dates and decimals, and collects equality facts from
 * filters and join conditions into a shared build state. A tokenizer with one token of lookahead
 * feeds parsing, whose result is held in query definitions made of blocks, sources, select
 * columns, grouping and ordering lists. During evaluation an environment carries the current row
 * per source, column definitions that map requested names onto actual columns and positions,
 * session values loaded once, and a set of expression keys that force a null result. Expressions
 * cache a lower-cased key string, which is what the excluded-key check compares.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Dummy;

namespace Discretion2;

/// <summary>
/// Evalueert een beperkt SQL-dialect op een <see cref="DummyEstateContext"/>.
/// </summary>
internal sealed partial class ExpressionEvaluator
{
    /// <summary>
    /// Keywords of the dialect, matched without regard to case, so From, FROM and from are all
    /// members.
    /// </summary>
    private static readonly HashSet<string> reservedWords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
    {
        "from", "where", "order", "group", "having", "union", "minus", "intersect", "join", "inner", "left", "right", "outer", "on", "and", "or", "not", "is", "in", "between", "like", "case", "when", "then", "else", "end", "by", "asc", "desc", "select", "distinct", "with", "connect", "start", "full", "cross", "escape", "as"
    };

    /// <summary>
    /// Aggregate function names, compared without regard to case.
    /// </summary>
    private static readonly HashSet<string> aggregateFunctionNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
    {
        "count", "sum", "min", "max", "avg", "listagg"
    };

    /// <summary>
    /// Window function names, compared without regard to case.
    /// </summary>
    private static readonly HashSet<string> windowFunctionNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
    {
        "row_number", "rank", "dense_rank", "lag", "lead", "first_value", "last_value", "ntile"
    };

    /// <summary>
    /// Static and concurrent, so one cache is shared by every instance and thread; keys compare
    /// without case, so a lookup for Name finds an entry stored under NAME.
    /// </summary>
    private static readonly ConcurrentDictionary<string, string> identifierCache = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

    private static readonly GlobalState globalState = GlobalState.ForConstructor("DummyEstateSql");

    /// <summary>
    /// Boxed constants created once; returning these shared objects avoids allocating a new box for
    /// every true, false or decimal one result.
    /// </summary>
    private static readonly object boxedTrue = true;

    private static readonly object boxedFalse = false;

    private static readonly object boxedOne = decimal.One;

    private static readonly List<int> pendingIndexes = new List<int>();

    /// <summary>
    /// Orders any two values with nulls last: a non-null before a null gives -1, a null before a
    /// non-null gives 1, and two nulls are equal. When CompareValues yields no answer,
    /// GetValueOrDefault turns that into 0, so values it cannot compare count as equal.
    /// </summary>
    private static readonly IComparer<object> valueComparer = Comparer<object>.Create((x, y) =>
    {
        if (x != null)
        {
            if (y != null)
            {
                return CompareValues(x, y).GetValueOrDefault();
            }

            return -1;
        }

        return y != null ? 1 : 0;
    });

    /// <summary>
    /// Parse state for the current query, created at construction so none of these fields start out
    /// null; the tokenizer begins on empty text.
    /// </summary>
    private QueryDefinition Definition = new QueryDefinition();

    private Tokenizer tokenizer = new Tokenizer(string.Empty);

    private QueryPart currentPart = new QueryPart();

    /// <summary>
    /// Names recorded by this instance, compared without regard to case.
    /// </summary>
    private HashSet<string> registeredNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

    #region Opmaak

    /// <summary>
    /// Maakt een datum op volgens een opmaakmasker.
    /// </summary>
    /// <param name="value">Datum.</param>
    /// <param name="format">Masker.</param>
    /// <returns>Tekst.</returns>
    private static string FormatDate(DateTime value, string format)
    {
        // Scans the mask from left to right, and at each position the first code that matches
        // wins. Longer codes are therefore tested before their prefixes: YYYY before YY, MONTH
        // before MON before MM, DDD before DD before D, and HH24 and HH12 before HH.
        StringBuilder result = new StringBuilder();
        // Codes are matched on an upper-cased copy, but plain characters and quoted text are taken
        // from the original mask, so their case is kept.
        string upper = format.ToUpperInvariant();
        int position = 0;

        // True when the code starts at the current position of the upper-cased mask and fits in
        // the remaining length.
        bool MatchesAt(string token)
        {
            return position + token.Length <= upper.Length && string.CompareOrdinal(upper, position, token, 0, token.Length) == 0;
        }

        while (position < format.Length)
        {
            // A double-quoted run is copied without its quotes and without interpreting any codes
            // in it; an unclosed quote consumes the rest of the mask.
            if (format[position] == '"')
            {
                int end = format.IndexOf('"', position + 1);
                end = end < 0 ? format.Length - 1 : end;
                result.Append(format, position + 1, end - position - 1);
                position = end + 1;
            }
            else if (MatchesAt("FM"))
            {
                // FM is accepted and skipped; it changes nothing in date output.
                position += 2;
            }
            else if (MatchesAt("YYYY"))
            {
                result.Append(value.Year.ToString("0000", CultureInfo.InvariantCulture));
                position += 4;
            }
            else if (MatchesAt("IYYY"))
            {
                result.Append(IsoWeekYear(value).ToString("0000", CultureInfo.InvariantCulture));
                position += 4;
            }
            else if (MatchesAt("YY"))
            {
                // Two-digit year is the remainder after dividing by 100, zero-padded, so a
                // remainder of 7 prints as 07.
                result.Append((value.Year % 100).ToString("00", CultureInfo.InvariantCulture));
                position += 2;
            }
            else if (MatchesAt("MONTH"))
            {
                // Month and day names come from the invariant culture, so they are English
                // whatever the current culture is, and they are upper-cased.
                result.Append(CultureInfo.InvariantCulture.DateTimeFormat.GetMonthName(value.Month).ToUpperInvariant());
                position += 5;
            }
            else if (MatchesAt("MON"))
            {
                result.Append(CultureInfo.InvariantCulture.DateTimeFormat.GetAbbreviatedMonthName(value.Month).ToUpperInvariant());
                position += 3;
            }
            else if (MatchesAt("MM"))
            {
                result.Append(value.Month.ToString("00", CultureInfo.InvariantCulture));
                position += 2;
            }
            else if (MatchesAt("DAY"))
            {
                // DAY uses the name of the DayOfWeek enum member, which is also English and
                // independent of culture.
                result.Append(value.DayOfWeek.ToString().ToUpperInvariant());
                position += 3;
            }
            else if (MatchesAt("DY"))
            {
                result.Append(CultureInfo.InvariantCulture.DateTimeFormat.GetAbbreviatedDayName(value.DayOfWeek).ToUpperInvariant());
                position += 2;
            }
            else if (MatchesAt("DDD"))
            {
                // Day of the year padded to three digits, so day 45 prints as 045.
                result.Append(value.DayOfYear.ToString("000", CultureInfo.InvariantCulture));
                position += 3;
            }
            else if (MatchesAt("DD"))
            {
                result.Append(value.Day.ToString("00", CultureInfo.InvariantCulture));
                position += 2;
            }
            else if (MatchesAt("IW"))
            {
                result.Append(WeekOfYear(value).ToString("00", CultureInfo.InvariantCulture));
                position += 2;
            }
            else if (MatchesAt("WW"))
            {
                // WW counts 7-day blocks from the first day of the year, not calendar weeks: day
                // of year 15 gives (14 / 7) + 1 = 3, printed as 03.
                result.Append(((value.DayOfYear - 1) / 7 + 1).ToString("00", CultureInfo.InvariantCulture));
                position += 2;
            }
            else if (MatchesAt("D"))
            {
                // DayOfWeek numbers Sunday as 0, so D prints 1 for Sunday through 7 for Saturday.
                result.Append(((int)value.DayOfWeek + 1).ToString(CultureInfo.InvariantCulture));
                position += 1;
            }
            else if (MatchesAt("Q"))
            {
                // Quarter from the month: month 8 gives (7 / 3) + 1 = 3.
                result.Append(((value.Month - 1) / 3 + 1).ToString(CultureInfo.InvariantCulture));
                position += 1;
            }
            else if (MatchesAt("HH24"))
            {
                result.Append(value.Hour.ToString("00", CultureInfo.InvariantCulture));
                position += 4;
            }
            else if (MatchesAt("HH12"))
            {
                // 12-hour clock: hours 0 and 12 both print 12, and hour 14 prints 02.
                result.Append((value.Hour % 12 == 0 ? 12 : value.Hour % 12).ToString("00", CultureInfo.InvariantCulture));
                position += 4;
            }
            else if (MatchesAt("HH"))
            {
                // Plain HH gives the same 12-hour value as HH12.
                result.Append((value.Hour % 12 == 0 ? 12 : value.Hour % 12).ToString("00", CultureInfo.InvariantCulture));
                position += 2;
            }
            else if (MatchesAt("MI"))
            {
                result.Append(value.Minute.ToString("00", CultureInfo.InvariantCulture));
                position += 2;
            }
            else if (MatchesAt("SS"))
            {
                result.Append(value.Second.ToString("00", CultureInfo.InvariantCulture));
                position += 2;
            }
            else if (MatchesAt("AM") || MatchesAt("PM"))
            {
                // Either AM or PM in the mask prints the marker for the actual hour, so hour 15
                // prints PM even when the mask says AM.
                result.Append(value.Hour < 12 ? "AM" : "PM");
                position += 2;
            }
            else
            {
                // Any character that starts no code is copied through unchanged.
                result.Append(format[position]);
                position++;
            }
        }

        return result.ToString();
    }

    /// <summary>
    /// Maakt een getal op volgens een opmaakmasker.
    /// </summary>
    /// <param name="value">Getal.</param>
    /// <param name="pattern">Masker.</param>
    /// <returns>Tekst.</returns>
    private static string FormatNumber(decimal value, string pattern)
    {
        // Reads the mask as follows. A leading FM switches on fill mode. The first D or dot splits
        // the integer part from the fraction. The number of 9s and 0s after the split sets the
        // decimals. G or a comma in the integer part turns on grouping. Example: -1234.5 with
        // 9G999D99 gives -1,234.50, and with FM9G999D99 it gives -1,234.5.
        string format = pattern.ToUpperInvariant();
        bool fillMode = format.StartsWith("FM", StringComparison.Ordinal);

        if (fillMode)
        {
            format = format.Substring(2);
        }

        // Without a D or a dot the whole mask is the integer part, and no decimals are printed.
        int decimalPosition = format.IndexOfAny(new char[] { 'D', '.' });
        string integerPart = decimalPosition < 0 ? format : format.Substring(0, decimalPosition);
        int decimals = (decimalPosition < 0 ? string.Empty : format.Substring(decimalPosition + 1)).Count(c => c == '9' || c == '0');
        bool grouping = integerPart.Contains('G') || integerPart.Contains(',');

        int minimumDigits = 0;
        // Every 9 or 0 from the first 0 onward counts as a required digit: 99099 needs three
        // digits, so 5 prints as 005.
        int firstZero = integerPart.IndexOf('0');
        if (firstZero >= 0)
        {
            minimumDigits = integerPart.Substring(firstZero).Count(c => c == '9' || c == '0');
        }

        // Rounds the magnitude half away from zero to the mask's decimals. The sign is only added
        // at the very end, so padding and grouping work on digits alone.
        decimal rounded = Math.Round(Math.Abs(value), decimals, MidpointRounding.AwayFromZero);
        string digits = decimal.Truncate(rounded).ToString("0", CultureInfo.InvariantCulture);

        // A zero integer part is dropped when no 0 in the mask forces digits, so 0.25 with 999D99
        // prints .25, while 990D99 prints 0.25.
        if (digits == "0" && minimumDigits == 0)
        {
            digits = string.Empty;
        }

        digits = digits.PadLeft(minimumDigits, '0');

        // Inserts a comma wherever the number of digits still to come is a multiple of three, so
        // 1234567 becomes 1,234,567; padding zeros are grouped as well.
        if (grouping && digits.Length > 3)
        {
            StringBuilder grouped = new StringBuilder();

            for (int i = 0; i < digits.Length; i++)
            {
                if (i > 0 && (digits.Length - i) % 3 == 0)
                {
                    grouped.Append(',');
                }

                grouped.Append(digits[i]);
            }

            digits = grouped.ToString();
        }

        string result = digits;

        if (decimals > 0)
        {
            // Formats the fractional part to exactly the mask's number of decimals, then cuts off
            // the leading "0." so that only the digits after the point remain.
            string fraction = (rounded - decimal.Truncate(rounded)).ToString("0." + new string('0', decimals), CultureInfo.InvariantCulture).Substring(2);

            // In fill mode trailing zeros are removed, and the point is left out when no digit
            // remains: 12 with FM99D99 prints 12.
            if (fillMode)
            {
                fraction = fraction.TrimEnd('0');
            }

            if (fraction.Length > 0 || !fillMode)
            {
                result = result + "." + fraction;
            }
        }

        // An empty result, for example 0 with FM999D99 where both the integer part and the
        // fraction vanish, becomes 0.
        if (result.Length == 0)
        {
            result = "0";
        }

        // The minus sign comes from the original value, not from the rounded one.
        return (value < decimal.Zero ? "-" : string.Empty) + result;
    }

    /// <summary>
    /// Kapt een datum af op een eenheid.
    /// </summary>
    /// <param name="value">Datum.</param>
    /// <param name="unit">Eenheid.</param>
    /// <returns>Afgekapte datum.</returns>
    private static DateTime TruncateDate(DateTime value, string unit)
    {
        // Units are compared in upper case. Any unit not listed, DD included, falls to the default
        // and yields the start of the day.
        switch (unit.ToUpperInvariant())
        {
            case "YYYY":
            case "YEAR":
            case "YY":
                // The year, month, quarter, hour and minute units build a new value marked
                // DateTimeKind.Utc, which drops every smaller field.
                return new DateTime(value.Year, 1, 1, 0, 0, 0, DateTimeKind.Utc);

            case "MM":
            case "MON":
            case "MONTH":
                return new DateTime(value.Year, value.Month, 1, 0, 0, 0, DateTimeKind.Utc);

            case "Q":
                // First month of the quarter: month 8 gives (7 / 3) * 3 + 1 = 7.
                return new DateTime(value.Year, (value.Month - 1) / 3 * 3 + 1, 1, 0, 0, 0, DateTimeKind.Utc);

            case "IW":
                // Steps back to the Monday on or before the date. DayOfWeek gives Monday as 1, so
                // (1 + 6) % 7 = 0 days back, and Sunday as 0, so 6 days back. Like the default
                // branch, this uses Date, which keeps the input's Kind.
                return value.Date.AddDays(-(((int)value.DayOfWeek + 6) % 7));

            case "HH24":
            case "HH":
                return new DateTime(value.Year, value.Month, value.Day, value.Hour, 0, 0, DateTimeKind.Utc);

            case "MI":
                return new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, 0, DateTimeKind.Utc);

            default:
                return value.Date;
        }
    }

    /// <summary>
    /// Kapt een getal af op een aantal decimalen.
    /// </summary>
    /// <param name="value">Getal.</param>
    /// <param name="digits">Aantal decimalen; negatief voor plaatsen voor de komma.</param>
    /// <returns>Afgekapt getal.</returns>
    private static decimal TruncateDecimal(decimal value, int digits)
    {
        // The factor is 10 raised to the absolute digit count, computed in double and cast back to
        // decimal.
        decimal factor = (decimal)Math.Pow(10d, Math.Abs(digits));

        if (digits < 0)
        {
            // Negative digits clear places left of the point: 1234 with -2 gives Truncate(12.34) *
            // 100 = 1200.
            return decimal.Truncate(value / factor) * factor;
        }

        // Positive digits keep that many decimals and cut toward zero: 3.456 with 2 gives 345 /
        // 100 = 3.45, and -3.456 gives -3.45.
        return decimal.Truncate(value * factor) / factor;
    }

    #endregion

    #region Koppelingen

    /// <summary>
    /// Sleutel van alias en kolom.
    /// </summary>
    /// <param name="reference">Kolomverwijzing.</param>
    /// <returns>Sleutel.</returns>
    private static string QualifiedKey(ColumnReference reference)
    {
        // Lower-cases alias and column, so T.Code and t.code give the same key t.code; a reference
        // without an alias gives .code. The pushed-filter branch below builds keys of the same
        // shape by hand.
        return (reference.TableAlias ?? string.Empty).ToLowerInvariant() + "." + reference.ColumnName.ToLowerInvariant();
    }

    /// <summary>
    /// Verzamelt vaste waarden en kolomparen uit een voorwaarde.
    /// </summary>
    /// <param name="expression">Voorwaarde.</param>
    /// <param name="blockIndex">Index van de bron, of negatief voor alle bronnen.</param>
    /// <param name="state">Toestand.</param>
    private static void CollectJoinConditions(Expression2 expression, int blockIndex, ref PartBuildState state)
    {
        // Records the filter value of a pushed filter on a column under its alias.column key. The
        // alias comes from the reference or, when it has none, from FindSourceAlias. Nothing is
        // recorded when no alias is found or the alias is not a source in the index. TryAdd keeps
        // the first value seen for a key.
        if (expression is PushedFilter pushed && pushed.Source is ColumnReference filtered)
        {
            string alias = filtered.TableAlias ?? FindSourceAlias(filtered, state.part, state.env);

            if (alias != null && state.index.ContainsKey(alias))
            {
                state.known.TryAdd(alias.ToLowerInvariant() + "." + filtered.ColumnName.ToLowerInvariant(), (filtered.ColumnName, NormalizeValue(pushed.Filter.Value)));
            }

            return;
        }

        // Only equality comparisons contribute; every other expression is ignored.
        if (expression is not BinaryExpression binary || !binary.IsEquals)
        {
            return;
        }

        // Tries both orientations, so col = 5 and 5 = col are handled alike.
        foreach ((Expression2 side, Expression2 other) in new (Expression2, Expression2)[] { (binary.Left, binary.Right), (binary.Right, binary.Left) })
        {
            // The column side must carry an alias that the index knows. The other side must hold
            // no column references and must evaluate to a constant in the current environment.
            if (side is ColumnReference column
                && column.TableAlias != null
                && state.index.TryGetValue(column.TableAlias, out int sourceIndex)
                && HasNoColumnReferences(other)
                && TryEvaluateConstant(other, state.env, out object constant))
            {
                // With a negative index the value goes to the shared known set. Otherwise it goes
                // only to the own values of the source the column belongs to, and it is dropped
                // when that source is a different one. Either way the first matching orientation
                // ends the method, so a column-to-constant equality never also becomes a pair.
                if (blockIndex < 0)
                {
                    state.known.TryAdd(QualifiedKey(column), (column.ColumnName, constant));
                    return;
                }

                if (blockIndex == sourceIndex)
                {
                    state.OwnValues[sourceIndex].TryAdd(QualifiedKey(column), (column.ColumnName, constant));
                }

                return;
            }
        }

        // An equality between two aliased columns whose aliases are both in the index is kept as a
        // pair, tagged with the given index.
        if (binary.Left is ColumnReference left
            && binary.Right is ColumnReference right
            && left.TableAlias != null
            && right.TableAlias != null
            && state.index.ContainsKey(left.TableAlias)
            && state.index.ContainsKey(right.TableAlias))
        {
            state.pairs.Add((left, right, blockIndex));
        }
    }

    #endregion

    #region Parsen

    /// <summary>
    /// Fout bij evalueren.
    /// </summary>
    internal sealed class EvaluationException : System.Exception
    {
        /// <summary>
        /// Nieuwe instantie.
        /// </summary>
        /// <param name="message">Tekst.</param>
        internal EvaluationException(string message)
            : base(message)
        {
        }

    }

    /// <summary>
    /// One entry of a FROM list: a named table or a subquery/shared-query scope, with its alias,
    /// its kind of join, its join condition and its argument expressions.
    /// </summary>
    private sealed class ColumnSource
    {
        /// <summary>
        /// Alias.
        /// </summary>
        internal string Alias;

        /// <summary>
        /// Subquery of gedeelde query.
        /// </summary>
        internal QueryDefinition Scope;

        /// <summary>
        /// Naam.
        /// </summary>
        internal string Name;

        /// <summary>
        /// Soort koppeling.
        /// </summary>
        internal JoinKind JoinType;

        /// <summary>
        /// Koppelvoorwaarde.
        /// </summary>
        internal Expression2 JoinExpression;

        /// <summary>
        /// Argumenten.
        /// </summary>
        internal List<Expression2> Expressions = new List<Expression2>();

        /// <summary>
        /// Schema.
        /// </summary>
        internal string Schema = string.Empty;
    }

    /// <summary>
    /// One item of the select list: an expression with a label, or a wildcard that may carry a
    /// prefix.
    /// </summary>
    private sealed class SelectColumn
    {
        /// <summary>
        /// Expressie.
        /// </summary>
        internal Expression2 Source;

        /// <summary>
        /// Alle kolommen.
        /// </summary>
        internal bool IsWildcard;

        /// <summary>
        /// Kolomkop.
        /// </summary>
        internal string Label;

        /// <summary>
        /// Voorvoegsel bij alle kolommen.
        /// </summary>
        internal string WildcardPrefix = string.Empty;
    }

    /// <summary>
    /// Holds everything parsed for one select block. Sources, Columns, GroupBy and WindowFunctions
    /// are readonly lists that are filled in place, while OrderBy and the other fields may be
    /// reassigned.
    /// </summary>
    private sealed class QueryPart
    {
        /// <summary>
        /// Filter.
        /// </summary>
        internal Expression2 Where;

        /// <summary>
        /// Unieke rijen.
        /// </summary>
        internal bool Distinct;

        /// <summary>
        /// Groeperingssets.
        /// </summary>
        internal List<List<Expression2>> GroupingSets;

        /// <summary>
        /// Verschuiving.
        /// </summary>
        internal Expression2 Offset;

        /// <summary>
        /// Bevat aggregaat.
        /// </summary>
        internal bool HasAggregate;

        /// <summary>
        /// Linkerkant.
        /// </summary>
        internal Expression2 LeftSide;

        /// <summary>
        /// Rechterkant.
        /// </summary>
        internal Expression2 RightSide;

        /// <summary>
        /// Gecorreleerd.
        /// </summary>
        internal bool IsCorrelated;

        /// <summary>
        /// Bronnen.
        /// </summary>
        internal readonly List<ColumnSource> Sources = new List<ColumnSource>();

        /// <summary>
        /// Kolommen.
        /// </summary>
        internal readonly List<SelectColumn> Columns = new List<SelectColumn>();

        /// <summary>
        /// Groepering.
        /// </summary>
        internal readonly List<Expression2> GroupBy = new List<Expression2>();

        /// <summary>
        /// Vensterfuncties.
        /// </summary>
        internal readonly List<ListExpression> WindowFunctions = new List<ListExpression>();

        /// <summary>
        /// Sortering.
        /// </summary>
        internal List<(Expression2, bool)> OrderBy = new List<(Expression2, bool)>();
    }

    /// <summary>
    /// A whole query: its blocks, the set operators that combine them, a final ordering, and the
    /// shared queries it defines, found by name without regard to case.
    /// </summary>
    private sealed class QueryDefinition
    {
        /// <summary>
        /// Blokken.
        /// </summary>
        internal readonly List<QueryPart> Blocks = new List<QueryPart>();

        /// <summary>
        /// Verzamelingsoperatoren tussen de blokken.
        /// </summary>
        internal readonly List<MatchMode> SetOperators = new List<MatchMode>();

        /// <summary>
        /// Sortering.
        /// </summary>
        internal readonly List<(Expression2, bool)> OrderBy = new List<(Expression2, bool)>();

        /// <summary>
        /// Gedeelde queries.
        /// </summary>
        internal readonly Dictionary<string, QueryDefinition> CommonTables = new Dictionary<string, QueryDefinition>(StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Splits query text into tokens with one token of lookahead, reading the text once from left
    /// to right and skipping whitespace and comments between tokens.
    /// </summary>
    private sealed class Tokenizer
    {
        private readonly string source;

        /// <summary>
        /// Index of the next unread character.
        /// </summary>
        private int position;

        /// <summary>
        /// Token already read by PeekToken but not yet consumed; null means the next call must read
        /// a new one.
        /// </summary>
        private string current;

        /// <summary>
        /// Nieuwe instantie.
        /// </summary>
        /// <param name="text">Tekst.</param>
        internal Tokenizer(string text)
        {
            this.source = text;
        }

        /// <summary>
        /// Volgend woord zonder het te verbruiken.
        /// </summary>
        /// <returns>Woord of null.</returns>
        internal string PeekToken()
        {
            // Reads at most once per token, so repeated peeks return the same token. At the end of
            // the text ReadToken returns null, and because null is not kept, each later peek reads
            // again and gets null again.
            if (this.current == null)
            {
                this.current = this.ReadToken();
            }

            return this.current;
        }

        /// <summary>
        /// Verbruikt het volgende woord.
        /// </summary>
        /// <returns>Woord of null.</returns>
        internal string NextToken()
        {
            string token = this.PeekToken();
            // Clearing the lookahead makes the next peek read a fresh token.
            this.current = null;
            return token;
        }

        private string ReadToken()
        {
            while (this.position < this.source.Length)
            {
                char c = this.source[this.position];

                if (char.IsWhiteSpace(c))
                {
                    this.position++;
                }
                else if (c == '/' && this.position + 1 < this.source.Length && this.source[this.position + 1] == '*')
                {
                    int end = this.source.IndexOf("*/", this.position + 2, StringComparison.Ordinal);
                    this.position = end < 0 ? this.source.Length : end + 2;
                }
                else if (c == '-' && this.position + 1 < this.source.Length && this.source[this.position + 1] == '-')
                {
                    int end = this.source.IndexOf('\n', this.position);
                    this.position = end < 0 ? this.source.Length : end + 1;
                }
                else
                {
                    break;
                }
            }

            // Null marks the end of input for callers.
            if (this.position >= this.source.Length)
            {
                return null;
            }

            char first = this.source[this.position];
            int start = this.position;

            // A string literal is returned with its enclosing quotes, and a doubled quote inside
            // stays doubled, so 'it''s' comes back unchanged. Running out of text before the
            // closing quote throws.
            if (first == '\'')
            {
                StringBuilder literal = new StringBuilder("'");
                this.position++;

                while (this.position < this.source.Length)
                {
                    char c = this.source[this.position++];

                    if (c == '\'')
                    {
                        if (this.position < this.source.Length && this.source[this.position] == '\'')
                        {
                            literal.Append('\'').Append('\'');
                            this.position++;
                        }
                        else
                        {
                            literal.Append('\'');
                            return literal.ToString();
                        }
                    }
                    else
                    {
                        literal.Append(c);
                    }
                }

                throw new EvaluationException("Unterminated literal.");
            }

            // A quoted identifier is returned with its double quotes; without a closing quote it
            // runs to the end of the text.
            if (first == '"')
            {
                int end = this.source.IndexOf('"', this.position + 1);
                this.position = end < 0 ? this.source.Length : end + 1;
                return this.source.Substring(start, this.position - start);
            }

            // A number must begin with a digit and takes any run of digits and dots, so .5 is read
            // as a single dot token followed by 5.
            if (char.IsDigit(first))
            {
                while (this.position < this.source.Length && (char.IsDigit(this.source[this.position]) || this.source[this.position] == '.'))
                {
                    this.position++;
                }

                // An exponent is taken only when e or E is followed by a digit, or by a sign and
                // then a digit. So 2e-3 is one token, while in 2e the token ends at 2 and e is
                // left for the next token.
                if (this.position + 1 < this.source.Length
                    && (this.source[this.position] == 'e' || this.source[this.position] == 'E')
                    && (char.IsDigit(this.source[this.position + 1])
                        || ((this.source[this.position + 1] == '-' || this.source[this.position + 1] == '+')
                            && this.position + 2 < this.source.Length
                            && char.IsDigit(this.source[this.position + 2]))))
                {
                    this.position += 2;

                    while (this.position < this.source.Length && char.IsDigit(this.source[this.position]))
                    {
                        this.position++;
                    }
                }

                return this.source.Substring(start, this.position - start);
            }

            // An identifier starts with a letter or underscore and may go on with letters, digits,
            // #, $, _ and dots, so a qualified name such as t.col is one token.
            if (char.IsLetter(first) || first == '_')
            {
                while (this.position < this.source.Length && IsIdentifierChar(this.source[this.position]))
                {
                    this.position++;
                }

                // A name ending in a dot and followed by * takes the star too, so t.* is one
                // token. The preceding character always exists because at least the first letter
                // was consumed.
                if (this.source[this.position - 1] == '.' && this.position < this.source.Length && this.source[this.position] == '*')
                {
                    this.position++;
                }

                return this.source.Substring(start, this.position - start);
            }

            // Two-character operators are checked first; any other character, such as = or (,
            // becomes a token on its own.
            string pair = this.position + 1 < this.source.Length ? this.source.Substring(this.position, 2) : string.Empty;

            if (pair == "||" || pair == "<>" || pair == "!=" || pair == "<=" || pair == ">=" || pair == "=>")
            {
                this.position += 2;
                return pair;
            }

            this.position++;
            return first.ToString();
        }

        private static bool IsIdentifierChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '#' || c == '$' || c == '.' || c == '_';
        }
    }

    /// <summary>
    /// Supplies column values for one row from override values, a fetched replica row or a plain
    /// name-to-value dictionary, in that order of priority; each value found passes through
    /// NormalizeValue.
    /// </summary>
    private sealed class RowSource
    {
        /// <summary>
        /// Opgehaalde rij.
        /// </summary>
        internal DummyReplicaRow? Row;

        /// <summary>
        /// Waarden zonder rij.
        /// </summary>
        internal IReadOnlyDictionary<string, object> Values;

        /// <summary>
        /// Vervangende waarden.
        /// </summary>
        internal IReadOnlyDictionary<string, object> Overrides;

        /// <summary>
        /// Waarde op plek, anders op naam.
        /// </summary>
        /// <param name="index">Plek.</param>
        /// <param name="name">Naam.</param>
        /// <returns>Waarde.</returns>
        internal object GetValueAt(int index, string name)
        {
            // Reads by position only when the position is non-negative, a row is present and there
            // are no overrides, because an override must win over the row's stored value. In every
            // other case the value is looked up by name.
            if (index >= 0 && this.Overrides == null && this.Row is DummyReplicaRow row)
            {
                return NormalizeValue(row.GetByPosition(index));
            }

            return this.GetValue(name);
        }

        /// <summary>
        /// Waarde op naam.
        /// </summary>
        /// <param name="name">Naam.</param>
        /// <returns>Waarde.</returns>
        internal object GetValue(string name)
        {
            if (this.Overrides != null && this.Overrides.TryGetValue(name, out object overridden))
            {
                return NormalizeValue(overridden);
            }

            if (this.Row is DummyReplicaRow row)
            {
                return NormalizeValue(row[name]);
            }

            // Without a row, a missing dictionary or a missing name yields null instead of
            // throwing.
            if (this.Values == null || !this.Values.TryGetValue(name, out object value))
            {
                return null;
            }

            return NormalizeValue(value);
        }
    }

    /// <summary>
    /// Describes one source's columns and rows and maps requested names onto actual column names
    /// and positions.
    /// </summary>
    private sealed class ColumnDefinition
    {
        /// <summary>
        /// Bron.
        /// </summary>
        internal required ColumnSource Table;

        /// <summary>
        /// Kolomnamen zijn bekend.
        /// </summary>
        internal bool HasColumnNames;

        /// <summary>
        /// Eerst met voorvoegsel zoeken.
        /// </summary>
        internal bool PrefixFirst;

        /// <summary>
        /// Name-to-position map built on first use; names compare without regard to case.
        /// </summary>
        private Dictionary<string, int> indexByName;

        /// <summary>
        /// Kolommen.
        /// </summary>
        internal string[] Columns = Array.Empty<string>();

        /// <summary>
        /// Rijen.
        /// </summary>
        internal List<RowSource> Rows = new List<RowSource>();

        /// <summary>
        /// Voorvoegsel van kolomnamen.
        /// </summary>
        internal string ColumnPrefix = string.Empty;

        /// <summary>
        /// Aantal geïndexeerde kolommen; negatief voor alle.
        /// </summary>
        internal int ColumnCount = -1;

        /// <summary>
        /// Plek van een kolom.
        /// </summary>
        /// <param name="name">Naam.</param>
        /// <returns>Plek of -1.</returns>
        internal int FindIndex(string name)
        {
            // Without known column names no position is available. -1 is the value for which
            // RowSource.GetValueAt looks the column up by name.
            if (!this.HasColumnNames)
            {
                return -1;
            }

            if (this.indexByName == null)
            {
                // Built once and then kept. When ColumnCount is non-negative only that many
                // leading columns are indexed. With duplicate names the last position wins,
                // because later entries overwrite earlier ones.
                Dictionary<string, int> map = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
                int count = this.ColumnCount < 0 ? this.Columns.Length : this.ColumnCount;

                for (int i = 0; i < count; i++)
                {
                    map[this.Columns[i]] = i;
                }

                this.indexByName = map;
            }

            if (!this.indexByName.TryGetValue(name, out int index))
            {
                return -1;
            }

            return index;
        }

        /// <summary>
        /// Kopie voor een andere bron.
        /// </summary>
        /// <param name="table">Bron.</param>
        /// <returns>Kopie.</returns>
        internal ColumnDefinition WithTable(ColumnSource table)
        {
            // Shallow copy that differs only in Table: the column array, the rows list and any
            // index map already built are shared with the original, so changes to them are seen
            // through both.
            return new ColumnDefinition
            {
                Table = table,
                Columns = this.Columns,
                Rows = this.Rows,
                HasColumnNames = this.HasColumnNames,
                ColumnPrefix = this.ColumnPrefix,
                PrefixFirst = this.PrefixFirst,
                ColumnCount = this.ColumnCount,
                indexByName = this.indexByName
            };
        }

        /// <summary>
        /// Zoekt de werkelijke kolomnaam.
        /// </summary>
        /// <param name="name">Gevraagde naam.</param>
        /// <returns>Kolomnaam of null.</returns>
        internal string ResolveColumn(string name)
        {
            // Without known column names only an exact match, ignoring case, is tried.
            if (!this.HasColumnNames)
            {
                return this.Columns.FirstOrDefault(c => string.Equals(c, name, StringComparison.OrdinalIgnoreCase));
            }

            // With known names both the plain form and the prefix_name form are tried, the
            // prefixed one first when PrefixFirst is set: with prefix obj and name status that is
            // obj_status, then status. An empty prefix gives _status.
            string[] candidates = this.PrefixFirst
                ? new string[] { this.ColumnPrefix + "_" + name, name }
                : new string[] { name, this.ColumnPrefix + "_" + name };

            foreach (string candidate in candidates)
            {
                string found = this.Columns.FirstOrDefault(c => string.Equals(c, candidate, StringComparison.OrdinalIgnoreCase));

                if (found != null)
                {
                    return found;
                }
            }

            // Fallback for names made of letters_id_letters: the part after _id_ is mapped to one
            // or more abbreviations, and the name is rebuilt as first_abbreviation_id. For example
            // obj_id_melder is looked up as obj_mdr_id.
            Match match = Regex.Match(name, "^([a-z]+)_id_([a-z]+)$", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

            if (match.Success)
            {
                string role = match.Groups[2].Value.ToLowerInvariant();
                string[] abbreviations;

                // A role without its own case is used unchanged, so obj_id_x is looked up as
                // obj_x_id; projectontwikkelaar tries two forms in the order listed.
                switch (role)
                {
                    case "directeur":
                        abbreviations = new string[] { "drr" };
                        break;
                    case "projectontwikkelaar":
                        abbreviations = new string[] { "por", "po" };
                        break;
                    case "controller":
                        abbreviations = new string[] { "cr" };
                        break;
                    case "accountmanager":
                        abbreviations = new string[] { "amr" };
                        break;
                    case "administrateur":
                        abbreviations = new string[] { "amr" };
                        break;
                    case "invuller":
                        abbreviations = new string[] { "in" };
                        break;
                    case "planontw":
                        abbreviations = new string[] { "pl" };
                        break;
                    case "melder":
                        abbreviations = new string[] { "mdr" };
                        break;
                    case "houder":
                        abbreviations = new string[] { string.Empty };
                        break;
                    case "geboekt":
                        abbreviations = new string[] { "d" };
                        break;
                    case "baas":
                        abbreviations = new string[] { "baas" };
                        break;
                    case "oud":
                        abbreviations = new string[] { "oud" };
                        break;
                    case "nw":
                        abbreviations = new string[] { "nw" };
                        break;
                    default:
                        abbreviations = new string[] { role };
                        break;
                }

                foreach (string abbreviation in abbreviations)
                {
                    // An empty abbreviation drops the role entirely, so obj_id_houder is looked up
                    // as obj_id.
                    string wanted = abbreviation.Length == 0
                        ? match.Groups[1].Value + "_id"
                        : match.Groups[1].Value + "_" + abbreviation + "_id";

                    string found = this.Columns.FirstOrDefault(c => string.Equals(c, wanted, StringComparison.OrdinalIgnoreCase));

                    if (found != null)
                    {
                        return found;
                    }
                }
            }

            // Null when no candidate matches any column.
            return null;
        }
    }

    /// <summary>
    /// Evaluation context handed to expressions. It holds the data context, one column definition
    /// and one current row per source, the rows and paths of a hierarchy, cached window values,
    /// column bindings and an enclosing environment.
    /// </summary>
    private sealed class Environment2
    {
        /// <summary>
        /// Context.
        /// </summary>
        internal required DummyEstateContext Context;

        /// <summary>
        /// Kolomdefinities per bron.
        /// </summary>
        internal required ColumnDefinition[] Resolvers;

        /// <summary>
        /// Huidige rij per bron.
        /// </summary>
        internal required RowSource[] CurrentRow;

        /// <summary>
        /// Rijen van de huidige hiërarchie.
        /// </summary>
        internal List<RowSource[]> RowSets;

        /// <summary>
        /// Omliggende omgeving.
        /// </summary>
        internal Environment2 Parent;

        /// <summary>
        /// Evaluator.
        /// </summary>
        internal required ExpressionEvaluator Evaluator;

        /// <summary>
        /// Opties.
        /// </summary>
        internal required SubQueryCache Options;

        /// <summary>
        /// Rijnummer.
        /// </summary>
        internal int RowNumber;

        /// <summary>
        /// Gedeelde queries.
        /// </summary>
        internal required Dictionary<string, QueryDefinition> Scopes;

        /// <summary>
        /// Uitgesloten sleutels.
        /// </summary>
        internal HashSet<string> ExcludedKeys;

        /// <summary>
        /// Berekende vensterwaarden.
        /// </summary>
        internal Dictionary<ListExpression, object[]> CachedValues;

        /// <summary>
        /// Niveau.
        /// </summary>
        internal int Depth;

        /// <summary>
        /// Totaal.
        /// </summary>
        internal decimal Total;

        /// <summary>
        /// Pad per rij.
        /// </summary>
        internal Dictionary<RowSource[], HierarchyPath> PlanByRow;

        /// <summary>
        /// Pad van de huidige rij.
        /// </summary>
        internal HierarchyPath CurrentPath;

        /// <summary>
        /// Huidige tupel.
        /// </summary>
        internal RowSource[] CurrentTuple;

        /// <summary>
        /// Session values, loaded on the first qualified lookup and reused for as long as this
        /// environment lives.
        /// </summary>
        private Dictionary<string, object> lazyValues;

        /// <summary>
        /// Gebonden kolommen.
        /// </summary>
        internal readonly Dictionary<ColumnReference, ColumnBinding> Bindings = new Dictionary<ColumnReference, ColumnBinding>();

        /// <summary>
        /// Neemt de toestand van een hiërarchie over.
        /// </summary>
        /// <param name="state">Toestand.</param>
        /// <param name="depth">Niveau.</param>
        internal void Bind(HierarchyState state, int depth)
        {
            // Goes through SetTuple rather than assigning CurrentRow, so that CurrentPath is
            // refreshed for the new row. ExcludedKeys takes the hierarchy's visited set, so
            // expressions whose keys are in it evaluate to null through EvaluateChecked.
            this.SetTuple(state.CurrentRow);
            this.RowSets = state.Paths;
            this.ExcludedKeys = state.Visited;
            this.Depth = depth;
        }

        /// <summary>
        /// Zet de huidige rij.
        /// </summary>
        /// <param name="tuple">Rij per bron.</param>
        internal void SetTuple(RowSource[] tuple)
        {
            this.CurrentRow = tuple;
            // The array instance itself is the dictionary key, and arrays compare by reference.
            // Only the same RowSource[] object that was stored finds its path; an equal copy
            // yields null.
            this.CurrentPath = this.PlanByRow != null && this.PlanByRow.TryGetValue(tuple, out HierarchyPath path) ? path : null;
        }

        /// <summary>
        /// Zoekt een sessiewaarde op.
        /// </summary>
        /// <param name="name">Naam.</param>
        /// <returns>Waarde of null.</returns>
        internal object LookupValue(string name)
        {
            // Two unqualified names map straight to the context's user id and log-on code; any
            // other name without a dot yields null.
            if (name == "session user id")
            {
                return this.Context.UserId;
            }

            if (name == "user")
            {
                return this.Context.UserLogOnCode;
            }

            int dot = name.IndexOf('.');

            if (dot < 0)
            {
                return null;
            }

            if (this.lazyValues == null)
            {
                // Only the first session context is used. When there is none, an empty dictionary
                // is kept, so later lookups don't query again and simply find nothing.
                this.lazyValues = AccessHelpers.GetSessionContext(this.Context).FirstOrDefault() ?? new Dictionary<string, object>();
            }

            // The key is the text after the first dot, with _zn expanded to _zien.
            string key = name.Substring(dot + 1).Replace("_zn", "_zien");

            // Three spellings are tried in order: the key itself, the key prefixed with CIG_, and
            // the key with _id_po and _id_drr rewritten as _po_id and _drr_id. Example:
            // ctx.rol_id_po tries rol_id_po, then CIG_rol_id_po, then rol_po_id.
            foreach (string candidate in new string[] { key, "CIG_" + key, key.Replace("_id_po", "_po_id").Replace("_id_drr", "_drr_id") })
            {
                if (this.lazyValues.TryGetValue(candidate, out object value))
                {
                    // The strings True and False become Y and N; any other value is normalized.
                    if (value is string text && (text == "True" || text == "False"))
                    {
                        return text == "True" ? "Y" : "N";
                    }

                    return NormalizeValue(value);
                }
            }

            return null;
        }
    }

    /// <summary>
    /// Base of the parsed expression nodes. Each node builds its key string on first access and
    /// then reuses it; the exclusion check compares nodes by this key alone.
    /// </summary>
    private abstract class Expression2
    {
        private string cachedKey;

        /// <summary>
        /// Geeft de kop.
        /// </summary>
        /// <returns>Waarde.</returns>
        protected abstract string BuildKey();

        /// <summary>
        /// Sleutel.
        /// </summary>
        internal string Key
        {
            get
            {
                // Cached after the first call, so BuildKey may only use data that is fixed at
                // construction.
                return this.cachedKey ?? (this.cachedKey = this.BuildKey());
            }
        }

        #region Algemeen

        /// <summary>
        /// Subtermen.
        /// </summary>
        /// <returns>Reeks.</returns>
        internal virtual IEnumerable<Expression2> GetChildren()
        {
            // The base returns null, not an empty sequence; the leaf types shown here override it
            // with an empty array.
            return null;
        }

        #endregion

        #region Evalueren

        /// <summary>
        /// Berekent, tenzij de sleutel uitgesloten is.
        /// </summary>
        /// <param name="environment">De context.</param>
        /// <returns>Waarde.</returns>
        internal object EvaluateChecked(Environment2 environment)
        {
            // Returns null without evaluating when this node's key is in the excluded set; when
            // the environment has no such set the node is evaluated as usual.
            if (environment.ExcludedKeys is { } excluded && excluded.Contains(this.Key))
            {
                return null;
            }

            return this.Evaluate(environment);
        }

        /// <summary>
        /// Berekent.
        /// </summary>
        /// <param name="environment">De context.</param>
        /// <returns>Waarde.</returns>
        internal abstract object Evaluate(Environment2 environment);

        #endregion

    }

    /// <summary>
    /// A constant node: evaluation ignores the environment and returns the stored value. Its key is
    /// lit: plus the formatted value, so constants that format the same share a key.
    /// </summary>
    private sealed class ExcludedExpression : Expression2
    {
        private readonly object value;

        /// <summary>
        /// Nieuwe instantie.
        /// </summary>
        /// <param name="value">Waarde.</param>
        internal ExcludedExpression(object value)
        {
            this.value = value;
        }


        /// <summary>
        /// Constante.
        /// </summary>
        internal object Value
        {
            get
            {
                return this.value;
            }
        }

        #region Base class override members

        /// <summary>
        /// Geeft de kop.
        /// </summary>
        /// <returns>Waarde.</returns>
        protected override string BuildKey()
        {
            return "lit:" + FormatValue(this.value);
        }

        /// <summary>
        /// Subtermen.
        /// </summary>
        /// <returns>Reeks.</returns>
        internal override IEnumerable<Expression2> GetChildren()
        {
            return Array.Empty<Expression2>();
        }

        /// <summary>
        /// Berekent.
        /// </summary>
        /// <param name="environment">De context.</param>
        /// <returns>Waarde.</returns>
        internal override object Evaluate(Environment2 environment)
        {
            return this.value;
        }

        #endregion

    }

    /// <summary>
    /// Result of locating a column reference: the source index, the position in that source's
    /// columns (-1 when unknown), the name, and whether it is a key column or comes from an outer
    /// source.
    /// </summary>
    private sealed class ColumnBinding
    {
        /// <summary>
        /// Plek in lijst.
        /// </summary>
        internal int Position = -1;

        /// <summary>
        /// Tekst.
        /// </summary>
        internal string Name = string.Empty;

        /// <summary>
        /// Sleutelkolom.
        /// </summary>
        internal bool IsKey;

        /// <summary>
        /// Buitenste bron.
        /// </summary>
        internal bool IsOuter;

        /// <summary>
        /// Index van de bron.
        /// </summary>
        internal int Index;
    }

    private sealed partial class ColumnReference : Expression2
    {
        private readonly string tableAlias;

        private readonly string columnName;

        /// <summary>
        /// Mutable flag set through IsResolved; it is not part of the key, so changing it leaves
        /// the cached key valid.
        /// </summary>
        private bool isResolved;

        /// <summary>
        /// Nieuwe instantie.
        /// </summary>
        /// <param name="alias">Alias / tabel.</param>
        /// <param name="columnName">Kolomnaam.</param>
        internal ColumnReference(string alias, string columnName)
        {
            this.tableAlias = alias;
            this.columnName = columnName;
        }


        /// <summary>
        /// Kolomnaam.
        /// </summary>
        internal string ColumnName
        {
            get
            {
                return this.columnName;
            }
        }


        /// <summary>
        /// Tabelnaam.
        /// </summary>
        internal string TableAlias
        {
            get
            {
                return this.tableAlias;
            }
        }


        /// <summary>
        /// Opgelost.
        /// </summary>
        internal bool IsResolved
        {
            get
            {
                return this.isResolved;
            }
            set
            {
                this.isResolved = value;
            }
        }


        #region Base class override members

        /// <summary>
        /// Geeft de kop.
        /// </summary>
        /// <returns>Waarde.</returns>
        protected override string BuildKey()
        {
            // Key is col: plus the lower-cased alias and column, so T.Code and t.code share a key.
            // A reference without an alias gives col:.code, which differs from any aliased one.
            return "col:" + (this.tableAlias ?? string.Empty).ToLowerInvariant() + "." +
                                                    this.ColumnName.ToLowerInvariant();
        }

        /// <summary>
        /// Subtermen.
        /// </summary>
        /// <returns>Reeks.</returns>
        internal override IEnumerable<Expression2> GetChildren()
        {
            // A column reference is a leaf with no subterms.
            return Array.Empty<Expression2>();
        }

        #endregion

    }

    #endregion

}
