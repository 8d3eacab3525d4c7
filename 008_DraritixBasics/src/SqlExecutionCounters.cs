using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.Json.Serialization;
using System.Threading;
using System.Xml.Serialization;

namespace Draritix.Basics;

/// <summary>
/// What a step did, counted: pairs a join evaluated, plans built, expressions
/// found in the expression cache, rows sorted.
///
/// Every count is of the step itself; the counts of a statement are the sum
/// over its steps.
///
/// The values are mutated with interlocked operations.
/// </summary>
[JsonDocumentation(
    "What a step did, counted: pairs a join evaluated, plans built, expressions found in the expression cache, rows sorted. Every count is of the step itself; the counts of a statement are the sum over its steps.",
    Title = "Sql Execution Counters",
    AvailableSince = "27.1" )]
public sealed class SqlExecutionCounters
{
    /// <summary>
    /// The number of counter kinds: one more than the highest ordinal.
    /// </summary>
    public static readonly int KindCount =
        Enum.GetValues( typeof(SqlExecutionCounterKind) ).Cast<int>().Max() + 1;

    /// <summary>
    /// The counts, one slot per counter kind, by ordinal.
    /// </summary>
    private readonly long[] values = new long[KindCount];

    /// <summary>
    /// Counts one event.
    /// </summary>
    /// <param name="kind">The event counted.</param>
    public void Increment( SqlExecutionCounterKind kind ) =>
        Interlocked.Increment( ref values[(int)kind] );

    /// <summary>
    /// Counts <paramref name="count"/> events.
    /// </summary>
    /// <param name="kind">The event counted.</param>
    /// <param name="count">The number of events, zero or more.</param>
    public void Add( SqlExecutionCounterKind kind, long count )
    {
        // A zero count skips the interlocked write. A negative count is not rejected and lowers
        // the total.
        if ( count != 0 )
        {
            // The kind is cast to an array index, so a value outside the enum's range throws
            // IndexOutOfRangeException.
            Interlocked.Add( ref values[(int)kind], count );
        }
    }

    /// <summary>
    /// Adds the counts of <paramref name="other"/> to these counts.
    /// </summary>
    /// <param name="other">The counts to add, or null.</param>
    public void AddAll( SqlExecutionCounters? other )
    {
        if ( other == null )
        {
            return;
        }

        for ( int i = 0; i < KindCount; i++ )
        {
            // Each slot of other is read on its own. Counts added to other during the loop may be
            // taken for some kinds and missed for others.
            long value = Interlocked.Read( ref other.values[i] );

            if ( value != 0 )
            {
                // Zero slots are skipped, so adding an empty set writes nothing.
                Interlocked.Add( ref values[i], value );
            }
        }
    }

    /// <summary>
    /// The count for a kind.
    /// </summary>
    /// <param name="kind">The event.</param>
    /// <returns>The number of counted events.</returns>
    public long this[ SqlExecutionCounterKind kind] =>
        Interlocked.Read( ref values[(int)kind] );

    /// <summary>
    /// Whether no event was counted.
    /// </summary>
    [JsonDocumentation(
        "Not part of the JSON contract; kept for the application's own use.",
        AvailableSince = "27.1" )]
    [XmlIgnore]
    [Newtonsoft.Json.JsonIgnore]
    [JsonIgnore]
    public bool IsEmpty
    {
        get
        {
            // This reads the slots one by one. A count raised concurrently may be missed, so the
            // result is exact only once counting has stopped.
            for ( int i = 0; i < KindCount; i++ )
            {
                if ( Interlocked.Read( ref values[i] ) != 0 )
                {
                    return false;
                }
            }

            return true;
        }
    }

    /// <summary>
    /// The events counted, kind and count for each non zero count.
    /// </summary>
    /// <returns>The non zero counts.</returns>
    public IEnumerable<KeyValuePair<SqlExecutionCounterKind, long>> GetNonZero()
    {
        // The enumeration is lazy, so values are read while the caller iterates, in ordinal order,
        // not when GetNonZero is called.
        for ( int i = 0; i < KindCount; i++ )
        {
            long value = Interlocked.Read( ref values[i] );

            if ( value != 0 )
            {
                yield return new( (SqlExecutionCounterKind)i, value );
            }
        }
    }

    /// <summary>
    /// A copy of the counts.
    /// </summary>
    /// <param name="owner">The global state.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <returns>A copy which does not change together with these counts.</returns>
    public SqlExecutionCounters Clone( GlobalState owner, ExecutionOptions executionOptions )
    {
        // The copy depends only on the counts; owner and executionOptions do not affect it.
        var one = new SqlExecutionCounters();

        // AddAll into a fresh zero set makes an independent copy, so later counts on this set do
        // not reach it.
        one.AddAll( this );

        return one;
    }

    /// <summary>
    /// Renders the non zero counts as a JSON object keyed by counter kind,
    /// null when no event was counted.
    /// </summary>
    /// <returns>
    /// The counts by counter kind name, for instance
    /// {"PairsEvaluated":30189,"RowsSorted":6560}, or null.
    /// </returns>
    public string ToJsonOfNonZero()
    {
        StringBuilder r = null;

        foreach ( var counter in GetNonZero() )
        {
            // The first non zero counter opens the object and each later one adds a comma. For
            // instance PairsEvaluated 30189 then RowsSorted 6560 give
            // {"PairsEvaluated":30189,"RowsSorted":6560}.
            r = (r == null) ? new( "{" ) : r.Append( ',' );

            // The key is the enum name. The invariant culture keeps the digits free of culture
            // specific formatting, so the text stays valid JSON.
            r.Append( '"' ).Append( counter.Key ).Append( "\":" )
              .Append( counter.Value.ToString( System.Globalization.CultureInfo.InvariantCulture ) );
        }

        // When every count is zero no builder was made and the result is null, not "{}".
        return r == null ? null : r.Append( '}' ).ToString();
    }

    /// <summary>
    /// The value of a kind, by the lock free read.
    /// </summary>
    /// <param name="kind">The counter kind.</param>
    /// <returns>The value.</returns>
    private long Get( SqlExecutionCounterKind kind ) =>
        Interlocked.Read( ref values[(int)kind] );

    /// <summary>
    /// Replaces the value of a kind.
    /// </summary>
    /// <param name="kind">The counter kind.</param>
    /// <param name="value">The value.</param>
    private void Set( SqlExecutionCounterKind kind, long value ) =>
        Interlocked.Exchange( ref values[(int)kind], value );

    /// <summary>
    /// The upper case column name of a counter kind: a '_' before each
    /// capital after the first character.
    /// </summary>
    /// <param name="kind">The counter kind.</param>
    /// <returns>For instance "PAIRS_EVALUATED".</returns>
    public static string GetColumnName( SqlExecutionCounterKind kind )
    {
        string name = kind.ToString();

        // The extra 8 is only a starting capacity for the underscores. The builder grows past it
        // when a name needs more.
        var r = new StringBuilder( name.Length + 8 );

        for ( int i = 0; i < name.Length; i++ )
        {
            char c = name[i];

            // Every capital after the first character gets an underscore, so adjacent capitals are
            // split one by one. The first character never gets an underscore.
            if ( i > 0 && char.IsUpper( c ) )
            {
                r.Append( '_' );
            }

            // Invariant upper casing keeps the column names independent of the current culture.
            r.Append( char.ToUpperInvariant( c ) );
        }

        return r.ToString();
    }

    /// <summary>
    /// Iterator trees built for this step: one per statement, one per
    /// subquery plan and one per evaluation of a subquery planned per row.
    /// </summary>
    [JsonDocumentation(
        "Iterator trees built for this step: one per statement, one per subquery plan and one per evaluation of a subquery planned per row.",
        AvailableSince = "27.1" )]
    [XmlIgnore]
    [Newtonsoft.Json.JsonProperty( "PlanBuilds" )]
    [JsonPropertyName("PlanBuilds")]
    public long PlanBuilds
    {
        // The properties read and write the same slots as the indexer, so serializers see the same
        // values as GetNonZero.
        get => Get( SqlExecutionCounterKind.PlanBuilds );
        // Setters replace the count rather than add to it. A deserializer uses them to restore the
        // values.
        set => Set( SqlExecutionCounterKind.PlanBuilds, value );
    }

    /// <summary>
    /// Expressions whose compiled form was found in the expression cache.
    /// </summary>
    [JsonDocumentation(
        "Expressions whose compiled form was found in the expression cache.",
        AvailableSince = "27.1" )]
    [XmlIgnore]
    [Newtonsoft.Json.JsonProperty( "ExpressionCacheHits" )]
    [JsonPropertyName("ExpressionCacheHits")]
    public long ExpressionCacheHits
    {
        get => Get( SqlExecutionCounterKind.ExpressionCacheHits );
        set => Set( SqlExecutionCounterKind.ExpressionCacheHits, value );
    }

    /// <summary>
    /// Expressions compiled because the expression cache did not hold them.
    /// </summary>
    [JsonDocumentation(
        "Expressions compiled because the expression cache did not hold them.",
        AvailableSince = "27.1" )]
    [XmlIgnore]
    [Newtonsoft.Json.JsonProperty( "ExpressionCacheMisses" )]
    [JsonPropertyName("ExpressionCacheMisses")]
    public long ExpressionCacheMisses
    {
        get => Get( SqlExecutionCounterKind.ExpressionCacheMisses );
        set => Set( SqlExecutionCounterKind.ExpressionCacheMisses, value );
    }

    /// <summary>
    /// Executions of a join which matched on an index of an equality of
    /// columns.
    /// </summary>
    [JsonDocumentation(
        "Executions of a join which matched on an index of an equality of columns.",
        AvailableSince = "27.1" )]
    [XmlIgnore]
    [Newtonsoft.Json.JsonProperty( "JoinsByColumnIndex" )]
    [JsonPropertyName("JoinsByColumnIndex")]
    public long JoinsByColumnIndex
    {
        get => Get( SqlExecutionCounterKind.JoinsByColumnIndex );
        set => Set( SqlExecutionCounterKind.JoinsByColumnIndex, value );
    }

    /// <summary>
    /// Executions of a join which matched on an index of an equality of
    /// expressions.
    /// </summary>
    [JsonDocumentation(
        "Executions of a join which matched on an index of an equality of expressions.",
        AvailableSince = "27.1" )]
    [XmlIgnore]
    [Newtonsoft.Json.JsonProperty( "JoinsByExpressionIndex" )]
    [JsonPropertyName("JoinsByExpressionIndex")]
    public long JoinsByExpressionIndex
    {
        get => Get( SqlExecutionCounterKind.JoinsByExpressionIndex );
        set => Set( SqlExecutionCounterKind.JoinsByExpressionIndex, value );
    }

    /// <summary>
    /// Executions of a join which paired every outer row with the inner rows.
    /// </summary>
    [JsonDocumentation(
        "Executions of a join which paired every outer row with the inner rows.",
        AvailableSince = "27.1" )]
    [XmlIgnore]
    [Newtonsoft.Json.JsonProperty( "JoinsByNestedLoop" )]
    [JsonPropertyName("JoinsByNestedLoop")]
    public long JoinsByNestedLoop
    {
        get => Get( SqlExecutionCounterKind.JoinsByNestedLoop );
        set => Set( SqlExecutionCounterKind.JoinsByNestedLoop, value );
    }

    /// <summary>
    /// Pairs of an outer and an inner row on which a join evaluated its
    /// predicate or what was left of it.
    /// </summary>
    [JsonDocumentation(
        "Pairs of an outer and an inner row on which a join evaluated its predicate or what was left of it.",
        AvailableSince = "27.1" )]
    [XmlIgnore]
    [Newtonsoft.Json.JsonProperty( "PairsEvaluated" )]
    [JsonPropertyName("PairsEvaluated")]
    public long PairsEvaluated
    {
        get => Get( SqlExecutionCounterKind.PairsEvaluated );
        set => Set( SqlExecutionCounterKind.PairsEvaluated, value );
    }

    /// <summary>
    /// Evaluations of a key expression of an index join on expressions.
    /// </summary>
    [JsonDocumentation(
        "Evaluations of a key expression of an index join on expressions.",
        AvailableSince = "27.1" )]
    [XmlIgnore]
    [Newtonsoft.Json.JsonProperty( "KeyExpressionsEvaluated" )]
    [JsonPropertyName("KeyExpressionsEvaluated")]
    public long KeyExpressionsEvaluated
    {
        get => Get( SqlExecutionCounterKind.KeyExpressionsEvaluated );
        set => Set( SqlExecutionCounterKind.KeyExpressionsEvaluated, value );
    }

    /// <summary>
    /// Probes of an index on expressions.
    /// </summary>
    [JsonDocumentation(
        "Probes of an index on expressions.",
        AvailableSince = "27.1" )]
    [XmlIgnore]
    [Newtonsoft.Json.JsonProperty( "IndexProbes" )]
    [JsonPropertyName("IndexProbes")]
    public long IndexProbes
    {
        get => Get( SqlExecutionCounterKind.IndexProbes );
        set => Set( SqlExecutionCounterKind.IndexProbes, value );
    }

    /// <summary>
    /// Joins which could have used an index on expressions but stayed a
    /// nested loop.
    /// </summary>
    [JsonDocumentation(
        "Joins which could have used an index on expressions but stayed a nested loop.",
        AvailableSince = "27.1" )]
    [XmlIgnore]
    [Newtonsoft.Json.JsonProperty( "IndexJoinsRefused" )]
    [JsonPropertyName("IndexJoinsRefused")]
    public long IndexJoinsRefused
    {
        get => Get( SqlExecutionCounterKind.IndexJoinsRefused );
        set => Set( SqlExecutionCounterKind.IndexJoinsRefused, value );
    }

    /// <summary>
    /// Outer rows of an index join on expressions paired with every inner row
    /// because their key could not be used.
    /// </summary>
    [JsonDocumentation(
        "Outer rows of an index join on expressions paired with every inner row because their key could not be used.",
        AvailableSince = "27.1" )]
    [XmlIgnore]
    [Newtonsoft.Json.JsonProperty( "OuterRowsProbedByScan" )]
    [JsonPropertyName("OuterRowsProbedByScan")]
    public long OuterRowsProbedByScan
    {
        get => Get( SqlExecutionCounterKind.OuterRowsProbedByScan );
        set => Set( SqlExecutionCounterKind.OuterRowsProbedByScan, value );
    }

    /// <summary>
    /// Outer rows of a nested loop which a term of the predicate on the outer
    /// row alone ruled out.
    /// </summary>
    [JsonDocumentation(
        "Outer rows of a nested loop which a term of the predicate on the outer row alone ruled out.",
        AvailableSince = "27.1" )]
    [XmlIgnore]
    [Newtonsoft.Json.JsonProperty( "OuterRowsSkippedByHoisting" )]
    [JsonPropertyName("OuterRowsSkippedByHoisting")]
    public long OuterRowsSkippedByHoisting
    {
        get => Get( SqlExecutionCounterKind.OuterRowsSkippedByHoisting );
        set => Set( SqlExecutionCounterKind.OuterRowsSkippedByHoisting, value );
    }

    /// <summary>
    /// Inner rows of a nested loop which a term of the predicate on the inner
    /// row alone removed before the loop started.
    /// </summary>
    [JsonDocumentation(
        "Inner rows of a nested loop which a term of the predicate on the inner row alone removed before the loop.",
        AvailableSince = "27.1" )]
    [XmlIgnore]
    [Newtonsoft.Json.JsonProperty( "InnerRowsFilteredByHoisting" )]
    [JsonPropertyName("InnerRowsFilteredByHoisting")]
    public long InnerRowsFilteredByHoisting
    {
        get => Get( SqlExecutionCounterKind.InnerRowsFilteredByHoisting );
        set => Set( SqlExecutionCounterKind.InnerRowsFilteredByHoisting, value );
    }

    /// <summary>
    /// Leaves to which conditions of the on clause of an outer join were
    /// handed.
    /// </summary>
    [JsonDocumentation(
        "Leaves to which conditions of the on clause of an outer join were handed.",
        AvailableSince = "27.1" )]
    [XmlIgnore]
    [Newtonsoft.Json.JsonProperty( "OnClauseFiltersPushed" )]
    [JsonPropertyName("OnClauseFiltersPushed")]
    public long OnClauseFiltersPushed
    {
        get => Get( SqlExecutionCounterKind.OnClauseFiltersPushed );
        set => Set( SqlExecutionCounterKind.OnClauseFiltersPushed, value );
    }

    /// <summary>
    /// Rows of a decorrelated subquery compared against an enclosing row.
    /// </summary>
    [JsonDocumentation(
        "Rows of a decorrelated subquery compared against an enclosing row.",
        AvailableSince = "27.1" )]
    [XmlIgnore]
    [Newtonsoft.Json.JsonProperty( "CorrelatedPairsCompared" )]
    [JsonPropertyName("CorrelatedPairsCompared")]
    public long CorrelatedPairsCompared
    {
        get => Get( SqlExecutionCounterKind.CorrelatedPairsCompared );
        set => Set( SqlExecutionCounterKind.CorrelatedPairsCompared, value );
    }

    /// <summary>
    /// Rows of a decorrelated subquery read from its source.
    /// </summary>
    [JsonDocumentation(
        "Rows of a decorrelated subquery read from its source.",
        AvailableSince = "27.1" )]
    [XmlIgnore]
    [Newtonsoft.Json.JsonProperty( "CorrelatedInnerRowsRead" )]
    [JsonPropertyName("CorrelatedInnerRowsRead")]
    public long CorrelatedInnerRowsRead
    {
        get => Get( SqlExecutionCounterKind.CorrelatedInnerRowsRead );
        set => Set( SqlExecutionCounterKind.CorrelatedInnerRowsRead, value );
    }

    /// <summary>
    /// Distinct correlation values handed to the source of a decorrelated
    /// subquery as a filter.
    /// </summary>
    [JsonDocumentation(
        "Distinct correlation values handed to the source of a decorrelated subquery as a filter.",
        AvailableSince = "27.1" )]
    [XmlIgnore]
    [Newtonsoft.Json.JsonProperty( "CorrelatedValuesPushedDown" )]
    [JsonPropertyName("CorrelatedValuesPushedDown")]
    public long CorrelatedValuesPushedDown
    {
        get => Get( SqlExecutionCounterKind.CorrelatedValuesPushedDown );
        set => Set( SqlExecutionCounterKind.CorrelatedValuesPushedDown, value );
    }

    /// <summary>
    /// Conditions on the existence of a child row offered to the read of a
    /// parent.
    /// </summary>
    [JsonDocumentation(
        "Conditions on the existence of a child row offered to the read of a parent.",
        AvailableSince = "27.1" )]
    [XmlIgnore]
    [Newtonsoft.Json.JsonProperty( "ChildPredicatesOffered" )]
    [JsonPropertyName("ChildPredicatesOffered")]
    public long ChildPredicatesOffered
    {
        get => Get( SqlExecutionCounterKind.ChildPredicatesOffered );
        set => Set( SqlExecutionCounterKind.ChildPredicatesOffered, value );
    }

    /// <summary>
    /// Rows put in order by a sort, also by a sort which keeps the first rows
    /// only.
    /// </summary>
    [JsonDocumentation(
        "Rows put in order by a sort, also by a sort which keeps the first rows only.",
        AvailableSince = "27.1" )]
    [XmlIgnore]
    [Newtonsoft.Json.JsonProperty( "RowsSorted" )]
    [JsonPropertyName("RowsSorted")]
    public long RowsSorted
    {
        get => Get( SqlExecutionCounterKind.RowsSorted );
        set => Set( SqlExecutionCounterKind.RowsSorted, value );
    }

    /// <summary>
    /// Layers which hand on their rows unchanged and which an enumeration read
    /// through instead of executing.
    /// </summary>
    [JsonDocumentation(
        "Layers which hand on their rows unchanged and which an enumeration read through instead of executing.",
        AvailableSince = "27.1" )]
    [XmlIgnore]
    [Newtonsoft.Json.JsonProperty( "LayersPassedThrough" )]
    [JsonPropertyName("LayersPassedThrough")]
    public long LayersPassedThrough
    {
        get => Get( SqlExecutionCounterKind.LayersPassedThrough );
        set => Set( SqlExecutionCounterKind.LayersPassedThrough, value );
    }

    /// <summary>
    /// Enumerations of a select list which read the source of the projection
    /// beneath it instead of the projection.
    /// </summary>
    [JsonDocumentation(
        "Enumerations of a select list which read the source of the projection beneath it instead of the projection.",
        AvailableSince = "27.1" )]
    [XmlIgnore]
    [Newtonsoft.Json.JsonProperty( "ProjectionsReadThrough" )]
    [JsonPropertyName("ProjectionsReadThrough")]
    public long ProjectionsReadThrough
    {
        get => Get( SqlExecutionCounterKind.ProjectionsReadThrough );
        set => Set( SqlExecutionCounterKind.ProjectionsReadThrough, value );
    }

    /// <summary>
    /// Blocks of inner joins whose order the cost model chose by the estimated
    /// rows of their tables instead of the order of the from clause.
    /// </summary>
    [JsonDocumentation(
        "Blocks of inner joins whose order the cost model chose by the estimated rows of their tables instead of the order of the from clause.",
        AvailableSince = "27.1" )]
    [XmlIgnore]
    [Newtonsoft.Json.JsonProperty( "JoinOrdersChosenByEstimate" )]
    [JsonPropertyName("JoinOrdersChosenByEstimate")]
    public long JoinOrdersChosenByEstimate
    {
        get => Get( SqlExecutionCounterKind.JoinOrdersChosenByEstimate );
        set => Set( SqlExecutionCounterKind.JoinOrdersChosenByEstimate, value );
    }

    /// <summary>
    /// Joins which handed the distinct keys of their left input to their right
    /// input as a filter (the key set).
    /// </summary>
    [JsonDocumentation(
        "Joins which handed the distinct keys of their left input to their right input as a filter (the key set).",
        AvailableSince = "27.1" )]
    [XmlIgnore]
    [Newtonsoft.Json.JsonProperty( "JoinKeySetsPushed" )]
    [JsonPropertyName("JoinKeySetsPushed")]
    public long JoinKeySetsPushed
    {
        get => Get( SqlExecutionCounterKind.JoinKeySetsPushed );
        set => Set( SqlExecutionCounterKind.JoinKeySetsPushed, value );
    }

    /// <summary>
    /// Reads of a data container which handed a row cap to the provider
    /// together with filters, because the filters are applied exactly before
    /// the cap.
    /// </summary>
    [JsonDocumentation(
        "Reads of a data container which handed a row cap to the provider together with filters, because the filters are applied exactly before the cap.",
        AvailableSince = "27.1" )]
    [XmlIgnore]
    [Newtonsoft.Json.JsonProperty( "RowCapsBehindFilter" )]
    [JsonPropertyName("RowCapsBehindFilter")]
    public long RowCapsBehindFilter
    {
        get => Get( SqlExecutionCounterKind.RowCapsBehindFilter );
        set => Set( SqlExecutionCounterKind.RowCapsBehindFilter, value );
    }
}
