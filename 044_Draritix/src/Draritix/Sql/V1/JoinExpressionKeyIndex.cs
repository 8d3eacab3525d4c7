using System;
using System.Collections.Generic;
using System.Threading;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// Vertical join key index that evaluates the join key of each inner row once and stores the rows
/// per key.
///
/// <remarks>
/// This is only an optimization. The candidates still need the additional check of the complete join
/// condition, so resulting rows are unchanged.
///
/// The index is refused when:
/// - the key expression fails for an inner row;
/// - the key of an inner row has no normal form;
/// - the keys of the inner rows are of different kinds.
///
/// The outer key is evaluated per outer row when probing.
/// </remarks>
/// </summary>
internal sealed class JoinExpressionKeyIndex : IJoinCandidateIndex
{
    private readonly Dictionary<JoinKey, ISparseArray[]> buckets;

    /// <summary>
    /// Returned whole when an outer key cannot be looked up.
    /// </summary>
    private readonly ISparseArray[] allInnerRows;

    /// <summary>
    /// Runs once per outer row during probing.
    /// </summary>
    private readonly Func<ISparseArray, object> evaluateOuterKey;

    private readonly KeyClass? keyClass;

    /// <summary>
    /// Set on the first scan so that only one trace is written per index.
    /// </summary>
    private bool scanTraced;

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="step">Join execution step.</param>
    /// <param name="buckets">The inner rows per join key, in fetch order.</param>
    /// <param name="allInnerRows">The whole inner set; the scan fallback for incomparable keys.</param>
    /// <param name="evaluateOuterKey">Evaluator of the join key for an outer row.</param>
    /// <param name="keyClass">Kind of all inner keys; <c>null</c> when the inner set had no keys.</param>
    private JoinExpressionKeyIndex(
        SqlExecutionStep step,
        Dictionary<JoinKey, ISparseArray[]> buckets,
        ISparseArray[] allInnerRows,
        Func<ISparseArray, object> evaluateOuterKey,
        KeyClass? keyClass)
    {
        this.step = step;
        this.buckets = buckets;
        this.allInnerRows = allInnerRows;
        this.evaluateOuterKey = evaluateOuterKey;
        this.keyClass = keyClass;
    }

    /// <summary>
    /// Probing narrows the inner rows to the candidates only.
    /// </summary>
    public bool CanShortCut => true;

    /// <summary>
    /// Candidates share a normalized key but may still fail the full join condition, so every pair
    /// is checked again.
    /// </summary>
    public bool NeedsAdditionalCheck => true;

    private readonly SqlExecutionStep step;

    /// <summary>
    /// Builds the key index of a step, or <c>null</c> when the join is ineligible.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="step">Join execution step.</param>
    /// <param name="joinAlias">Alias of the joined data source, for the traces.</param>
    /// <param name="innerRows">The whole inner set, in fetch order.</param>
    /// <param name="evaluateInnerKey">Evaluator of the join key for an inner row.</param>
    /// <param name="evaluateOuterKey">Evaluator of the join key for an outer row.</param>
    internal static JoinExpressionKeyIndex TryBuild(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep step,
        string joinAlias,
        IEnumerable<ISparseArray> innerRows,
        Func<ISparseArray, object> evaluateInnerKey,
        Func<ISparseArray, object> evaluateOuterKey)
    {
        var rows = new List<ISparseArray>();
        var buckets = new Dictionary<JoinKey, List<ISparseArray>>();
        KeyClass? keyClass = null;

        foreach (var row in innerRows)
        {
            executionOptions.CancellationToken.ThrowIfCancellationRequested();
            rows.Add(row);

            object key;
            try
            {
                JoinOptimizationControl.CountKeyExpression(step);
                key = evaluateInnerKey(row);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"The key expression of join '{joinAlias}' failed for an inner row, so the join stays a nested loop: {ex.Message}",
                    "itgenjir292",
                    LoggingLevel.Debug,
                    null,
                    null,
                    null,
                    null,
                    LoggingTags.ExceptionHandlingTags);
                // One failing inner row refuses the whole index, because that row could not be
                // placed in any bucket.
                JoinOptimizationControl.CountIndexJoinRefused(step);
                return null;
            }

            // A row with a null key goes into no bucket, but it stays in rows, so the scan
            // fallback still offers it.
            if (key is null)
            {
                continue;
            }

            if (!TryNormalize(key, out var currentClass, out var joinKey))
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"The key expression of join '{joinAlias}' returned a value of type '{key.GetType().Name}', which has no normal form, so the join stays a nested loop.",
                    "itgenjir292",
                    LoggingLevel.Debug);
                JoinOptimizationControl.CountIndexJoinRefused(step);
                return null;
            }

            // The first non-null key fixes the kind. It stays null only when every inner key is
            // null or there are no inner rows.
            if (keyClass is null)
            {
                keyClass = currentClass;
            }
            else if (keyClass.Value != currentClass)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"The key expression of join '{joinAlias}' returned values of different kinds ({keyClass} and {currentClass}), which the engine compares by conversion, so the join stays a nested loop.",
                    "itgenjir292",
                    LoggingLevel.Debug);
                JoinOptimizationControl.CountIndexJoinRefused(step);
                return null;
            }

            if (!buckets.TryGetValue(joinKey, out var bucket))
            {
                bucket = new List<ISparseArray>();
                buckets.Add(joinKey, bucket);
            }

            bucket.Add(row);
        }

        // Buckets are copied into arrays so each probe returns an array without copying.
        var materialized = new Dictionary<JoinKey, ISparseArray[]>(buckets.Count);

        foreach (var bucket in buckets)
        {
            materialized.Add(bucket.Key, bucket.Value.ToArray());
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Join '{joinAlias}' is an index join on an expression: {rows.Count:N0} inner rows in {materialized.Count:N0} buckets.",
            "itgenjir291",
            LoggingLevel.Debug,
            quantity: rows.Count);

        // rows holds every inner row, including those with null keys, in fetch order.
        return new JoinExpressionKeyIndex(step, materialized, rows.ToArray(), evaluateOuterKey, keyClass);
    }

    public ISparseArray[] GetMatchingInnerRows(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ISparseArray outerRow)
    {
        JoinOptimizationControl.CountIndexProbe(step);

        object outerKey;

        try
        {
            JoinOptimizationControl.CountKeyExpression(step);
            outerKey = evaluateOuterKey(outerRow);
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            // An outer key failure does not throw. That outer row falls back to every inner row,
            // and the full condition still decides.
            return Scan(owner, executionOptions, $"the key expression failed for the outer row: {ex.Message}");
        }

        // A null outer key returns no candidates, matching the inner rows with null keys, which
        // were left out of every bucket.
        if (outerKey is null)
        {
            return null;
        }

        if (!TryNormalize(outerKey, out var keyClassOuter, out var joinKey))
        {
            return Scan(owner, executionOptions, $"the key of the outer row is of type '{outerKey.GetType().Name}', which has no normal form");
        }

        // When keyClass is null, no inner row has a key to match, and the lookup below finds
        // nothing.
        if (keyClass.HasValue && keyClass.Value != keyClassOuter)
        {
            return Scan(owner, executionOptions, $"the key of the outer row is of another kind ({keyClassOuter}) than that of the inner rows ({keyClass.Value})");
        }

        // candidates stays null when the key is absent.
        buckets.TryGetValue(joinKey, out var candidates);

        // No candidates is authoritative: an inner row with an equal key would be in the bucket.
        return candidates;
    }

    private ISparseArray[] Scan(GlobalState owner, ExecutionOptions executionOptions, String reason)
    {
        JoinOptimizationControl.CountOuterRowProbedByScan(step);

        // Only the first scan of this index is traced, so a long outer set does not flood the log.
        if (!scanTraced)
        {
            scanTraced = true;

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"An outer row of an index join on an expression is paired with every inner row, since {reason}. Further rows are not traced.",
                "itgenjir293",
                LoggingLevel.Debug);
        }

        // The outer key can not be looked up in the buckets: every inner row is a candidate.
        return allInnerRows;
    }

    /// <summary>
    /// Normalizes a key value; <c>false</c> when the value has no normal form.
    ///
    /// <remarks>
    /// Numeric types are normalized to decimal, which is exact for all system numeric types: a key of
    /// integral and of fractional kind would otherwise land in different buckets.
    ///
    /// Other types, e.g. a binary key, get no normal form here.
    /// </remarks>
    /// </summary>
    /// <param name="value">The evaluated key.</param>
    /// <param name="keyClass">Kind of the normalized key.</param>
    /// <param name="key">The normalized key.</param>
    private static Boolean TryNormalize(object value, out KeyClass keyClass, out JoinKey key)
    {
        switch (value)
        {
            // Trailing spaces are cut, so "ab " and "ab" share a bucket. Leading spaces are kept.
            case string s:
                keyClass = KeyClass.Text;
                key = new JoinKey(s.TrimEnd(), decimal.Zero);
                return true;
            // Every numeric type is widened to decimal with no loss, so an int 5 and a decimal 5.0
            // become equal keys in the same bucket.
            case decimal d:
                keyClass = KeyClass.Number;
                key = new JoinKey(null, d);
                return true;
            case int i:
                keyClass = KeyClass.Number;
                key = new JoinKey(null, i);
                return true;
            case long l:
                keyClass = KeyClass.Number;
                key = new JoinKey(null, l);
                return true;
            case short h:
                keyClass = KeyClass.Number;
                key = new JoinKey(null, h);
                return true;
            case byte b:
                keyClass = KeyClass.Number;
                key = new JoinKey(null, b);
                return true;
            case sbyte y:
                keyClass = KeyClass.Number;
                key = new JoinKey(null, y);
                return true;
            case uint u:
                keyClass = KeyClass.Number;
                key = new JoinKey(null, u);
                return true;
            case ulong v:
                keyClass = KeyClass.Number;
                key = new JoinKey(null, v);
                return true;
            case ushort w:
                keyClass = KeyClass.Number;
                key = new JoinKey(null, w);
                return true;
            // Only the ticks are kept, so two values with equal ticks and a different DateTimeKind
            // share a bucket.
            case DateTime t:
                keyClass = KeyClass.DateTime;
                key = new JoinKey(null, t.Ticks);
                return true;
            case TimeSpan ts:
                keyClass = KeyClass.TimeSpan;
                key = new JoinKey(null, ts.Ticks);
                return true;
            // A Guid becomes text of 32 hex digits. It has its own kind, so it is never compared
            // with a string key that happens to read the same.
            case Guid g:
                keyClass = KeyClass.Guid;
                key = new JoinKey(g.ToString("N"), decimal.Zero);
                return true;
            // true is 1 and false is 0. The kind keeps these apart from the numbers 1 and 0.
            case bool bo:
                keyClass = KeyClass.Boolean;
                key = new JoinKey(null, bo ? decimal.One : decimal.Zero);
                return true;
            // The kind set here means nothing, because the caller refuses the value when this
            // returns false.
            default:
                keyClass = KeyClass.Text;
                key = default;
                return false;
        }
    }

    /// <summary>
    /// Kind of a join key.
    ///
    /// <remarks>
    /// Numeric inputs all normalize to decimal, so a numeric inner column and a constant or variable of
    /// another numeric type share the kind. DateTime and TimeSpan keep a kind of their own.
    /// </remarks>
    /// </summary>
    private enum KeyClass
    {
        Text,
        Number,
        DateTime,
        TimeSpan,
        Guid,
        Boolean,
    }

    private readonly struct JoinKey : IEquatable<JoinKey>
    {
        public JoinKey(string text, decimal number)
        {
            this.text = text;
            this.number = number;
        }

        public bool Equals(JoinKey other)
        {
            // The number is compared first, as the cheaper test. The text is null for every kind
            // except Text and Guid.
            return
                number == other.number &&
                SqlTextComparison.AreEqual(text, other.text);
        }

        public override bool Equals(object obj)
        {
            return obj is JoinKey key && Equals(key);
        }

        public override int GetHashCode()
        {
            // The 397 multiplier mixes the text hash into the number hash. The text hash must
            // agree with SqlTextComparison.AreEqual, or equal keys would end up in different
            // buckets.
            return
                (text is null ? 0 : SqlTextComparison.GetTextHashCode(text)) * 397 ^
                number.GetHashCode();
        }

        /// <summary>
        /// This is null for number, date, time span and boolean keys.
        /// </summary>
        private readonly string text;

        /// <summary>
        /// Text and Guid keys always carry zero here, so only the text tells them apart.
        /// </summary>
        private readonly decimal number;
    }
}
