/*
 * Models the check of a relation between a child table and a parent table. AnalysedRelation holds
 * the column lists of both sides and one mutable RelationPartitionResult per partition value. Each
 * partition result gathers counts, flags, offending rows and the tables where values turned up,
 * all set through public setters or its live lists. The relation's overall Verdict is worked out
 * from the partition verdicts on every read, and Reason is worked out from Verdict in turn, so
 * neither is stored. The three small classes are records whose values are fixed in their
 * constructors.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Data;

#pragma warning disable CA1707

/// <summary>
/// An attribute carried from a parent column to a child column.
/// </summary>
public sealed class RelationCarriedAttribute
{
    private readonly String childColumnName;
    private readonly String parentColumnName;

    /// <summary>
    /// Both names are stored as given, with no check for null or empty.
    /// </summary>
    public RelationCarriedAttribute( String childColumnName, String parentColumnName )
    {
        this.childColumnName = childColumnName;
        this.parentColumnName = parentColumnName;
    }

    public String ChildColumnName => this.childColumnName;

    public String ParentColumnName => this.parentColumnName;
}

/// <summary>
/// A row that does not satisfy a relation.
/// </summary>
public sealed class RelationException
{
    private readonly String rowId;
    private readonly String referencedValue;
    private readonly String reason;

    public RelationException( String rowId, String referencedValue, String reason )
    {
        this.rowId = rowId;
        this.referencedValue = referencedValue;
        this.reason = reason;
    }

    public String RowId => this.rowId;

    public String ReferencedValue => this.referencedValue;

    public String Reason => this.reason;
}

/// <summary>
/// A table in which values of a partition were found.
/// </summary>
public sealed class RelationFoundIn
{
    private readonly String tableName;
    private readonly Int64 distinctValues;

    /// <summary>
    /// The count is stored as given, so its meaning and range are set by whoever builds the
    /// instance.
    /// </summary>
    public RelationFoundIn( String tableName, Int64 distinctValues )
    {
        this.tableName = tableName;
        this.distinctValues = distinctValues;
    }

    public String TableName => this.tableName;

    public Int64 DistinctValues => this.distinctValues;
}

/// <summary>
/// The result of analysing a relation for one partition.
/// </summary>
public sealed class RelationPartitionResult
{
    /// <summary>
    /// Only the partition is fixed at construction. Every other field starts at its default (zero,
    /// false or null) and is changed through the public setters.
    /// </summary>
    private readonly String partition;

    private RelationVerdict verdict;
    private String reason;

    private Int64 rows;

    private Int64 filledValues;

    private Int64 distinctValues;

    private Int64 valuesWithoutParent;

    private Int64 valuesWithDifferingAttribute;

    private Int64 valuesMovedWhileReading;

    private Int64 parentRows;

    private Boolean parentKeyNotUnique;

    private Boolean stoppedAtFirstException;

    private Int64 liveChecks;

    /// <summary>
    /// The reference is read-only, but Exceptions hands out this same list, so callers add to it
    /// directly.
    /// </summary>
    private readonly List<RelationException> exceptions = new List<RelationException>();

    private readonly List<RelationFoundIn> foundIn = new List<RelationFoundIn>();

    private Int64 foundInNone;
    /// <summary>
    /// Null until set, so a null value means no completion moment was recorded.
    /// </summary>
    private DateTime? childCompleteUtc;
    private DateTime? parentCompleteUtc;

    public RelationPartitionResult( String partition )
    {
        this.partition = partition;
    }

    public String Partition => this.partition;

    public RelationVerdict Verdict { get => this.verdict; set => this.verdict = value; }
    public String Reason { get => this.reason; set => this.reason = value; }

    public Int64 Rows { get => this.rows; set => this.rows = value; }

    public Int64 FilledValues { get => this.filledValues; set => this.filledValues = value; }

    public Int64 DistinctValues { get => this.distinctValues; set => this.distinctValues = value; }
    public Int64 ValuesWithoutParent { get => this.valuesWithoutParent; set => this.valuesWithoutParent = value; }
    public Int64 ValuesWithDifferingAttribute { get => this.valuesWithDifferingAttribute; set => this.valuesWithDifferingAttribute = value; }
    public Int64 ValuesMovedWhileReading { get => this.valuesMovedWhileReading; set => this.valuesMovedWhileReading = value; }

    public Int64 ParentRows { get => this.parentRows; set => this.parentRows = value; }

    public Boolean ParentKeyNotUnique { get => this.parentKeyNotUnique; set => this.parentKeyNotUnique = value; }
    public Boolean StoppedAtFirstException { get => this.stoppedAtFirstException; set => this.stoppedAtFirstException = value; }
    public Int64 LiveChecks { get => this.liveChecks; set => this.liveChecks = value; }

    /// <summary>
    /// Returns the live list, not a copy, so changes made by a caller are part of the result.
    /// </summary>
    public List<RelationException> Exceptions => this.exceptions;

    public List<RelationFoundIn> FoundIn => this.foundIn;

    public Int64 FoundInNone { get => this.foundInNone; set => this.foundInNone = value; }

    public DateTime? ChildCompleteUtc { get => this.childCompleteUtc; set => this.childCompleteUtc = value; }

    public DateTime? ParentCompleteUtc { get => this.parentCompleteUtc; set => this.parentCompleteUtc = value; }
}

/// <summary>
/// A relation between a child table and a parent table, with its results per partition.
/// </summary>
public sealed class AnalysedRelation
{
    private readonly String id;
    private RelationKind kind;
    private readonly String childTable;
    /// <summary>
    /// The list is kept by reference as passed, and nothing checks that it is as long as
    /// parentColumns.
    /// </summary>
    private readonly IReadOnlyList<String> childColumns;
    private readonly String parentTable;
    private readonly IReadOnlyList<String> parentColumns;
    private readonly KeyGuarantee guarantee;
    private readonly String description;
    private readonly Boolean declaredByDriver;
    /// <summary>
    /// A new relation starts out selected.
    /// </summary>
    private Boolean selected = true;
    /// <summary>
    /// While this is non-null, Verdict is NotTestable and Reason returns this text, whatever the
    /// partition results say.
    /// </summary>
    private String notTestableReason;
    private RelationStatement statement;

    private readonly List<RelationCarriedAttribute> carriedAttributes = new List<RelationCarriedAttribute>();

    /// <summary>
    /// Keys are compared without regard to case, so the partition values "EU" and "eu" share one
    /// result.
    /// </summary>
    private readonly Dictionary<String, RelationPartitionResult> results = new Dictionary<String, RelationPartitionResult>( StringComparer.OrdinalIgnoreCase );

    public AnalysedRelation(
        String id,
        RelationKind kind,
        String childTable,
        IReadOnlyList<String> childColumns,
        String parentTable,
        IReadOnlyList<String> parentColumns,
        KeyGuarantee guarantee,
        String description,
        Boolean declaredByDriver )
    {
        this.id = id;
        this.kind = kind;
        this.childTable = childTable;
        this.childColumns = childColumns;
        this.parentTable = parentTable;
        this.parentColumns = parentColumns;
        this.guarantee = guarantee;
        this.description = description;
        this.declaredByDriver = declaredByDriver;
    }

    public String Id => this.id;

    public RelationKind Kind { get => this.kind; set => this.kind = value; }

    public String ChildTable => this.childTable;
    public IReadOnlyList<String> ChildColumns => this.childColumns;

    public String ParentTable => this.parentTable;
    public IReadOnlyList<String> ParentColumns => this.parentColumns;

    public KeyGuarantee Guarantee => this.guarantee;
    public String Description => this.description;
    public Boolean DeclaredByDriver => this.declaredByDriver;

    public Boolean Selected { get => this.selected; set => this.selected = value; }

    public String NotTestableReason { get => this.notTestableReason; set => this.notTestableReason = value; }

    public RelationStatement Statement { get => this.statement; set => this.statement = value; }

    public List<RelationCarriedAttribute> CarriedAttributes => this.carriedAttributes;

    /// <summary>Results per partition value.</summary>
    public Dictionary<String, RelationPartitionResult> Results => this.results;

    /// <summary>
    /// The verdict collected from the results of all partitions.
    /// </summary>
    public RelationVerdict Verdict
    {
        // Works in a fixed order of precedence: an own not-testable reason, then no partitions
        // (Open), then Contradicted, Open, Confirmed, HoldsCandidate, Counted, and NotTestable
        // last. For example, partitions {Confirmed, Open} give Open, {Confirmed, HoldsCandidate}
        // give Confirmed, and all NotTestable gives NotTestable.
        get
        {
            if ( this.NotTestableReason != null )
            {
                return RelationVerdict.NotTestable;
            }

            if ( this.Results.Count == 0 )
            {
                return RelationVerdict.Open;
            }

            // One entry per partition, duplicates included; only membership is tested below, so
            // duplicates do not change the outcome.
            List<RelationVerdict> distinctVerdicts = this.Results.Values.Select( c => c.Verdict ).ToList();

            // One contradicted partition contradicts the whole.
            if ( distinctVerdicts.Contains( RelationVerdict.Contradicted ) )
            {
                return RelationVerdict.Contradicted;
            }

            // Ranked above Confirmed, so one partition still open keeps the whole relation open
            // even when every other partition is confirmed.
            if ( distinctVerdicts.Contains( RelationVerdict.Open ) )
            {
                return RelationVerdict.Open;
            }

            if ( distinctVerdicts.Contains( RelationVerdict.Confirmed ) )
            {
                return RelationVerdict.Confirmed;
            }

            if ( distinctVerdicts.Contains( RelationVerdict.HoldsCandidate ) )
            {
                return RelationVerdict.HoldsCandidate;
            }

            if ( distinctVerdicts.Contains( RelationVerdict.Counted ) )
            {
                return RelationVerdict.Counted;
            }

            // Reached when no partition holds any of the verdicts tested above, for example when
            // every partition is NotTestable.
            return RelationVerdict.NotTestable;
        }
    }

    /// <summary>
    /// Why the relation could not be tested, or null.
    /// </summary>
    public String Reason
    {
        // Calls Verdict, which scans every partition, and then scans them again for their reasons,
        // so each read costs two passes over Results.
        get
        {
            if ( this.NotTestableReason != null )
            {
                return this.NotTestableReason;
            }

            // A relation that is Contradicted, Open or in any other tested state has no reason,
            // even when some of its partitions are not testable.
            if ( this.Verdict != RelationVerdict.NotTestable )
            {
                return null;
            }

            // Distinct uses ordinary, case-sensitive string equality. Partition reasons "No key.",
            // "No key." and "Too large." become "No key. Too large.", in the order the dictionary
            // enumerates them.
            String[] reasons = this.Results.Values
                .Where( c => c.Verdict == RelationVerdict.NotTestable && c.Reason != null )
                .Select( c => c.Reason )
                .Distinct()
                .ToArray();

            // Returns null when no not-testable partition carries a reason.
            return reasons.Length != 0
                ? String.Join( " ", reasons )
                : null;
        }
    }
}
