/*
 * Holds the outcome of comparing two tables in settable properties over private fields, which a
 * caller fills in; the class itself compares nothing. Partition, both table names and Signals
 * start empty rather than null, while Reason starts null and the key counts start at zero.
 */
namespace Draritix.Data;

/// <summary>
/// Reports whether two tables are likely to be synonyms of the same data structure.
/// </summary>
public sealed class TableSynonymResult
{
    private string _partition = string.Empty;
    private string _tableA = string.Empty;
    private string _tableB = string.Empty;
    private IReadOnlyList<string> _signals = new List<string>();
    private TableSynonymVerdict _verdict;
    private long _keysA;
    private long _keysB;
    /// <summary>
    /// KeysInBoth is stored apart from KeysA and KeysB, and no setter keeps it within either count.
    /// </summary>
    private long _keysInBoth;
    private string _reason;

    public string Partition
    {
        get => _partition;
        set => _partition = value;
    }

    public string TableA
    {
        get => _tableA;
        set => _tableA = value;
    }

    public string TableB
    {
        get => _tableB;
        set => _tableB = value;
    }

    public IReadOnlyList<string> Signals
    {
        get => _signals;
        set => _signals = value;
    }

    public TableSynonymVerdict Verdict
    {
        get => _verdict;
        set => _verdict = value;
    }

    public long KeysA
    {
        get => _keysA;
        set => _keysA = value;
    }

    public long KeysB
    {
        get => _keysB;
        set => _keysB = value;
    }

    public long KeysInBoth
    {
        get => _keysInBoth;
        set => _keysInBoth = value;
    }

    public string Reason
    {
        get => _reason;
        set => _reason = value;
    }
}
