/*
 * An immutable record of one analysis event. The constructor assigns its eight arguments to
 * readonly fields, and the properties only read them back, so an event cannot change after it is
 * built.
 */
namespace Draritix.Data;

/// <summary>
/// Describes one event of a relation analysis.
/// </summary>
public sealed class RelationAnalysisEvent
{
    private readonly DateTime _timestampUtc;
    private readonly string _kind;
    private readonly string _partition;
    private readonly string _table;
    private readonly string _relation;
    private readonly long? _page;
    private readonly int _callsMade;
    private readonly string _message;

    /// <summary>
    /// No argument is checked. Null strings and a null page are stored as given, and the timestamp
    /// keeps whatever Kind the caller's DateTime carries, since nothing converts it.
    /// </summary>
    public RelationAnalysisEvent(
        DateTime timestampUtc,
        string kind,
        string partition,
        string table,
        string relation,
        long? page,
        int callsMade,
        string message)
    {
        _timestampUtc = timestampUtc;
        _kind = kind;
        _partition = partition;
        _table = table;
        _relation = relation;
        _page = page;
        _callsMade = callsMade;
        _message = message;
    }

    public DateTime TimestampUtc => _timestampUtc;

    public string Kind => _kind;

    public string Partition => _partition;

    public string Table => _table;

    public string Relation => _relation;

    public long? Page => _page;

    public int CallsMade => _callsMade;

    public string Message => _message;
}
