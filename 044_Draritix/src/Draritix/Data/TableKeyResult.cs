/*
 * Holds the outcome of one key test in mutable properties over private fields, which a caller
 * fills in; nothing here computes or validates anything. The strings and the column list start
 * empty, while Example and Reason start null.
 */
namespace Draritix.Data;

/// <summary>
/// Reports whether a tested set of columns is a primary key candidate of a table.
/// </summary>
public sealed class TableKeyResult
{
    private string _partition = string.Empty;
    private string _table = string.Empty;
    /// <summary>
    /// Setting KeyColumns to null replaces this empty default, so a reader cannot count on a
    /// non-null list once a caller has assigned it.
    /// </summary>
    private IReadOnlyList<string> _keyColumns = new List<string>();
    private TableKeyVerdict _verdict;
    /// <summary>
    /// These counters start at zero and are independent: no setter relates Rows, NullKeyRows,
    /// DistinctKeys, DuplicateKeys and RepeatedKeys, so whoever fills them must keep them
    /// consistent.
    /// </summary>
    private long _rows;
    private long _nullKeyRows;
    private long _distinctKeys;
    private long _duplicateKeys;
    private long _repeatedKeys;
    private string _example;
    private string _reason;

    public string Partition
    {
        get => _partition;
        set => _partition = value;
    }

    public string Table
    {
        get => _table;
        set => _table = value;
    }

    public IReadOnlyList<string> KeyColumns
    {
        get => _keyColumns;
        set => _keyColumns = value;
    }

    public TableKeyVerdict Verdict
    {
        get => _verdict;
        set => _verdict = value;
    }

    public long Rows
    {
        get => _rows;
        set => _rows = value;
    }

    public long NullKeyRows
    {
        get => _nullKeyRows;
        set => _nullKeyRows = value;
    }

    public long DistinctKeys
    {
        get => _distinctKeys;
        set => _distinctKeys = value;
    }

    public long DuplicateKeys
    {
        get => _duplicateKeys;
        set => _duplicateKeys = value;
    }

    public long RepeatedKeys
    {
        get => _repeatedKeys;
        set => _repeatedKeys = value;
    }

    public string Example
    {
        get => _example;
        set => _example = value;
    }

    public string Reason
    {
        get => _reason;
        set => _reason = value;
    }
}
