/*
 * Holds the tunable limits for pre-emptive loading as a mutable set of properties, each backed by
 * a private field whose initializer supplies its default. Setters store values as given, with no
 * range checks. Clone copies every settable property into a new instance, so a caller can change
 * the copy without touching the original. IsPartitionAllowed and DiskBudgetBytes derive their
 * answers from the stored values.
 */
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Instellingen voor het pre-emptive laden. Standaard uit.
/// </summary>
public sealed class PreemptiveLoadSettings
{
    /// <summary>
    /// Default for MaxUnattendedSec: 16 hours, which is 57,600 seconds.
    /// </summary>
    public const double DefaultMaxUnattendedSec = 16 * 3600;
    /// <summary>
    /// Default for LingerSec: 30 minutes, which is 1,800 seconds.
    /// </summary>
    public const double DefaultLingerSec = 30 * 60;
    /// <summary>
    /// Two hours, 7,200 seconds; nothing in this class assigns it to LingerSec.
    /// </summary>
    public const double ServerProductLingerSec = 2 * 3600;

    /// <summary>
    /// Has no initializer, so it starts false.
    /// </summary>
    public bool Enabled { get; set; }

    public double IdleSec
    {
        get => _idleSec;
        set => _idleSec = value;
    }

    public bool IdleScopeIsDataContainer { get; set; }

    public double RateFraction
    {
        get => _rateFraction;
        set => _rateFraction = value;
    }

    public double DailyReserveFraction
    {
        get => _dailyReserveFraction;
        set => _dailyReserveFraction = value;
    }

    public int MaxParallel
    {
        get => _maxParallel;
        set => _maxParallel = value;
    }

    public int NodeMaxParallel
    {
        get => _nodeMaxParallel;
        set => _nodeMaxParallel = value;
    }

    public int BlobsPerMinute
    {
        get => _blobsPerMinute;
        set => _blobsPerMinute = value;
    }

    public long DiskBudgetMb
    {
        get => _diskBudgetMb;
        set => _diskBudgetMb = value;
    }

    public long FirstUseRows
    {
        get => _firstUseRows;
        set => _firstUseRows = value;
    }

    public double MaxUnattendedSec
    {
        get => _maxUnattendedSec;
        set => _maxUnattendedSec = value;
    }

    public double LingerSec
    {
        get => _lingerSec;
        set => _lingerSec = value;
    }

    /// <summary>
    /// Codes van partities die in aanmerking komen — komma- of puntkomma-gescheiden. Leeg betekent: alle.
    /// </summary>
    public string? Partitions
    {
        get => _partitions;
        set => _partitions = value;
    }

    /// <summary>
    /// A blank list allows every partition, even a null code. Otherwise the code must equal one
    /// listed item, ignoring case: with Partitions "P1; p2" and code "P2", the items are "P1" and "
    /// p2", and the trimmed " p2" matches, so the result is true.
    /// </summary>
    public bool IsPartitionAllowed(string? partitionCode)
    {
        if (string.IsNullOrWhiteSpace(Partitions))
        {
            return true;
        }

        if (string.IsNullOrEmpty(partitionCode))
        {
            return false; // zonder partitiecode kan niet op de lijst gefilterd worden
        }

        // RemoveEmptyEntries drops the empty items from ",,". A whitespace-only item survives the
        // split but trims to empty, so it cannot match the non-empty code checked above.
        string[] allowed = Partitions.Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);

        foreach (string code in allowed)
        {
            if (string.Equals(code.Trim(), partitionCode, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
        }

        return false;
    }

    public double HorizonMin
    {
        get => _horizonMin;
        set => _horizonMin = value;
    }

    public bool UseJournal
    {
        get => _useJournal;
        set => _useJournal = value;
    }

    public int? ServeStaleMaxAgeSec
    {
        get => _serveStaleMaxAgeSec;
        set => _serveStaleMaxAgeSec = value;
    }

    public bool UseSuperset
    {
        get => _useSuperset;
        set => _useSuperset = value;
    }

    public long SupersetMaxRows
    {
        get => _supersetMaxRows;
        set => _supersetMaxRows = value;
    }

    /// <summary>
    /// Computed in long: the default 8,192 MB gives 8,192 × 1,048,576 = 8,589,934,592 bytes.
    /// </summary>
    public long DiskBudgetBytes => DiskBudgetMb * 1024L * 1024L;

    /// <summary>
    /// The copy shares the Partitions string, which is harmless because strings cannot change.
    /// </summary>
    public PreemptiveLoadSettings Clone(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        return new PreemptiveLoadSettings
        {
            Enabled = Enabled,
            IdleSec = IdleSec,
            IdleScopeIsDataContainer = IdleScopeIsDataContainer,
            RateFraction = RateFraction,
            DailyReserveFraction = DailyReserveFraction,
            MaxParallel = MaxParallel,
            NodeMaxParallel = NodeMaxParallel,
            BlobsPerMinute = BlobsPerMinute,
            DiskBudgetMb = DiskBudgetMb,
            FirstUseRows = FirstUseRows,
            MaxUnattendedSec = MaxUnattendedSec,
            LingerSec = LingerSec,
            Partitions = Partitions,
            HorizonMin = HorizonMin,
            UseJournal = UseJournal,
            ServeStaleMaxAgeSec = ServeStaleMaxAgeSec,
            UseSuperset = UseSuperset,
            SupersetMaxRows = SupersetMaxRows};
    }

    /// <summary>
    /// These initializers are the defaults a new instance starts with; Clone carries the current
    /// values over instead.
    /// </summary>
    private double _idleSec = 5;
    private double _rateFraction = 0.75;
    private double _dailyReserveFraction = 0.4;
    private int _maxParallel = 4;
    private int _nodeMaxParallel = 4;
    private int _blobsPerMinute = 20;
    private long _diskBudgetMb = 8192;
    private long _firstUseRows = 1000;
    private double _maxUnattendedSec = DefaultMaxUnattendedSec;
    private double _lingerSec = DefaultLingerSec;
    private string? _partitions;
    private double _horizonMin = 60;
    private bool _useJournal = true;
    /// <summary>
    /// Starts null; no default age is set.
    /// </summary>
    private int? _serveStaleMaxAgeSec;
    private bool _useSuperset = true;
    private long _supersetMaxRows = 250_000;
}
