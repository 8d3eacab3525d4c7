/*
 * Holds the data that describes an estimate for reading from a table or query: the conditions on
 * the query, the conditions left out of the count, per-partition figures and overall totals. The
 * two condition classes are set once through their constructors and are read-only after that.
 * ReadEstimatePartition and ReadEstimate are mutable holders whose nullable figures stay null
 * until a caller assigns them. ReadEstimate creates its two lists when it is built and exposes
 * them without setters, so callers fill those lists in place. Nothing here validates or computes a
 * value, so keeping totals consistent with partitions is up to whoever fills these objects.
 */
using System;
using System.Collections.Generic;

namespace Draritix.Data;

/// <summary>
/// Represents a condition on the query.
/// </summary>
public sealed class ReadEstimateCondition
{
    private readonly string _fieldName;

    private readonly string _op;

    /// <summary>
    /// Nullable, so a condition with no known count stays distinct from one whose count is zero.
    /// </summary>
    private readonly int? _valueCount;

    private readonly bool _appliedByPlatform;

    private readonly bool _isTextComparison;

    /// <summary>
    /// Stores every argument exactly as given, with no null or range checks, so a null field name
    /// or a negative value count passes through unchanged.
    /// </summary>
    public ReadEstimateCondition(string fieldName, string operatorName, int? valueCount, bool appliedByPlatform, bool isTextComparison)
    {
        _fieldName = fieldName;
        _op = operatorName;
        _valueCount = valueCount;
        _appliedByPlatform = appliedByPlatform;
        _isTextComparison = isTextComparison;
    }

    public string FieldName => _fieldName;

    public string Operator => _op;

    public int? ValueCount => _valueCount;

    public bool AppliedByPlatform => _appliedByPlatform;

    public bool IsTextComparison => _isTextComparison;
}

/// <summary>
/// Represents a condition not part of the estimation count.
/// </summary>
public sealed class ReadEstimateConditionNotCounted
{
    private readonly string _fieldName;

    private readonly string _op;

    private readonly bool _appliedByPlatform;

    /// <summary>
    /// Unlike ReadEstimateCondition, this carries no value count and no text-comparison flag, only
    /// the field, the operator and whether the platform applies it.
    /// </summary>
    public ReadEstimateConditionNotCounted(string fieldName, string operatorName, bool appliedByPlatform)
    {
        _fieldName = fieldName;
        _op = operatorName;
        _appliedByPlatform = appliedByPlatform;
    }

    public string FieldName => _fieldName;

    public string Operator => _op;

    public bool AppliedByPlatform => _appliedByPlatform;
}

/// <summary>
/// Represents an estimate for a partition of data to read.
/// </summary>
public sealed class ReadEstimatePartition
{
    /// <summary>
    /// Code is the only value fixed at construction; every other member has a public setter and
    /// starts as null, false or the enum default.
    /// </summary>
    private readonly string _code;
    private long? _rows;
    private long? _atMostRows;
    private long? _atLeastRows;
    private long? _expectedRows;
    private long? _calls;
    private long? _atMostCalls;
    private long? _expectedCalls;
    private double? _seconds;
    private DateTime? _countedAtUtc;
    private DateTime? _limitsAtUtc;
    private long? _dailyLimit;
    private long? _dailyRemaining;
    /// <summary>
    /// Stored as given rather than derived from DailyLimit and DailyRemaining, so changing those
    /// two does not update it.
    /// </summary>
    private double? _shareOfDailyRemaining;
    private DateTime? _dailyResetUtc;
    /// <summary>
    /// Until it is assigned, it holds the enum's default (zero) value.
    /// </summary>
    private ReadEstimateSource _source;
    private string? _countFailedCode;
    /// <summary>
    /// A plain flag that defaults to false and is not tied to whether Rows or CountedAtUtc has been
    /// set.
    /// </summary>
    private bool _counted;

    public ReadEstimatePartition(string code)
    {
        _code = code;
    }

    public string Code => _code;

    public long? Rows { get => _rows; set => _rows = value; }

    public long? AtMostRows { get => _atMostRows; set => _atMostRows = value; }

    public long? AtLeastRows { get => _atLeastRows; set => _atLeastRows = value; }

    public long? ExpectedRows { get => _expectedRows; set => _expectedRows = value; }

    public long? Calls { get => _calls; set => _calls = value; }

    public long? AtMostCalls { get => _atMostCalls; set => _atMostCalls = value; }

    public long? ExpectedCalls { get => _expectedCalls; set => _expectedCalls = value; }

    public double? Seconds { get => _seconds; set => _seconds = value; }

    public DateTime? CountedAtUtc { get => _countedAtUtc; set => _countedAtUtc = value; }

    public DateTime? LimitsAtUtc { get => _limitsAtUtc; set => _limitsAtUtc = value; }

    public long? DailyLimit { get => _dailyLimit; set => _dailyLimit = value; }

    public long? DailyRemaining { get => _dailyRemaining; set => _dailyRemaining = value; }

    public double? ShareOfDailyRemaining { get => _shareOfDailyRemaining; set => _shareOfDailyRemaining = value; }

    public DateTime? DailyResetUtc { get => _dailyResetUtc; set => _dailyResetUtc = value; }

    public ReadEstimateSource Source { get => _source; set => _source = value; }

    public string? CountFailedCode { get => _countFailedCode; set => _countFailedCode = value; }

    public bool Counted { get => _counted; set => _counted = value; }
}

/// <summary>
/// Represents an estimate for the reading from a table/query.
/// </summary>
public sealed class ReadEstimate
{
    /// <summary>
    /// Both enum fields start at their default (zero) values until set.
    /// </summary>
    private ReadEstimateSource _source;

    private RowCountCost _rowCountCost;

    /// <summary>
    /// Row, call and time figures are nullable, so a null means no value was assigned, which is
    /// different from an estimate of zero.
    /// </summary>
    private long? _rows;

    private long? _atMostRows;

    private long? _atLeastRows;

    private long? _expectedRows;

    private long? _calls;

    private long? _atMostCalls;

    private long? _expectedCalls;

    private double? _seconds;

    private int? _rowsPerCall;

    private int? _fullScanRowsPerMinute;

    private double? _selectivity;

    private ReadEstimateSelectivityBasis _selectivityBasis;

    /// <summary>
    /// Created once and never reassigned, and the property has no setter, so the list is never null
    /// and callers add or clear items in place.
    /// </summary>
    private readonly List<ReadEstimateConditionNotCounted> _conditionsNotCounted = new ();

    /// <summary>
    /// The same fixed-list rule applies here, and nothing keeps PartitionsInScope or
    /// PartitionsCounted equal to this list's length.
    /// </summary>
    private readonly List<ReadEstimatePartition> _partitions = new ();

    private string? _countRefusedCode;

    private string? _countFailedCode;

    /// <summary>
    /// These counters are non-nullable ints that start at 0, so an unset counter and a real count
    /// of zero look the same.
    /// </summary>
    private int _partitionsInScope;

    private int _partitionsCounted;

    private int _requestsMade;

    public ReadEstimateSource Source { get => _source; set => _source = value; }

    public RowCountCost RowCountCost { get => _rowCountCost; set => _rowCountCost = value; }

    public long? Rows { get => _rows; set => _rows = value; }

    public long? AtMostRows { get => _atMostRows; set => _atMostRows = value; }

    public long? AtLeastRows { get => _atLeastRows; set => _atLeastRows = value; }

    public long? ExpectedRows { get => _expectedRows; set => _expectedRows = value; }

    public long? Calls { get => _calls; set => _calls = value; }

    public long? AtMostCalls { get => _atMostCalls; set => _atMostCalls = value; }

    public long? ExpectedCalls { get => _expectedCalls; set => _expectedCalls = value; }

    public double? Seconds { get => _seconds; set => _seconds = value; }

    public int? RowsPerCall { get => _rowsPerCall; set => _rowsPerCall = value; }

    public int? FullScanRowsPerMinute { get => _fullScanRowsPerMinute; set => _fullScanRowsPerMinute = value; }

    public double? Selectivity { get => _selectivity; set => _selectivity = value; }

    public ReadEstimateSelectivityBasis SelectivityBasis { get => _selectivityBasis; set => _selectivityBasis = value; }

    public List<ReadEstimateConditionNotCounted> ConditionsNotCounted => _conditionsNotCounted;

    public string? CountRefusedCode { get => _countRefusedCode; set => _countRefusedCode = value; }

    public string? CountFailedCode { get => _countFailedCode; set => _countFailedCode = value; }

    public int PartitionsInScope { get => _partitionsInScope; set => _partitionsInScope = value; }

    public int PartitionsCounted { get => _partitionsCounted; set => _partitionsCounted = value; }

    public int RequestsMade { get => _requestsMade; set => _requestsMade = value; }

    public List<ReadEstimatePartition> Partitions => _partitions;

    /// <summary>
    /// Defaults to false, like Probed, and the class does not set either flag itself.
    /// </summary>
    private bool _probeWouldHelp;

    public bool ProbeWouldHelp { get => _probeWouldHelp; set => _probeWouldHelp = value; }

    private bool _probed;

    public bool Probed { get => _probed; set => _probed = value; }

    /// <summary>
    /// Stored separately and not computed from Partitions, so it changes only when a caller assigns
    /// it.
    /// </summary>
    private long? _maximumCallsOfAPartition;

    public long? MaximumCallsOfAPartition { get => _maximumCallsOfAPartition; set => _maximumCallsOfAPartition = value; }

    private double? _maximumShareOfDailyRemaining;

    public double? MaximumShareOfDailyRemaining { get => _maximumShareOfDailyRemaining; set => _maximumShareOfDailyRemaining = value; }

    /// <summary>
    /// Paired with MaximumShareOfDailyRemaining by meaning only, and nothing here updates one when
    /// the other changes.
    /// </summary>
    private string? _partitionWithMaximumShare;

    public string? PartitionWithMaximumShare { get => _partitionWithMaximumShare; set => _partitionWithMaximumShare = value; }
}
