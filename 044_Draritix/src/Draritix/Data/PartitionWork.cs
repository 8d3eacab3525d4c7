using System;
using System.Collections.Generic;

namespace Draritix.Data;

/// <summary>
/// The state of the analysis of one partition: its tables, relations, indices and calls.
/// </summary>
internal sealed class PartitionWork
{
    public PartitionWork(string partition, AllowanceGate limitGate)
    {
        Partition = partition;
        LimitGate = limitGate;
    }

    /// <summary>
    /// The partition.
    /// </summary>
    public string Partition { get; }

    /// <summary>
    /// The gate keeping the calls within the allowances of the platform.
    /// </summary>
    public AllowanceGate LimitGate { get; }

    /// <summary>
    /// The tables read, by full name.
    /// </summary>
    public Dictionary<string, TableWork> Tables { get; } = new Dictionary<string, TableWork>(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// The relations analysed.
    /// </summary>
    public List<RelationWork> Relations { get; } = new List<RelationWork>();

    /// <summary>
    /// The indices of the referenced keys, by parent table and columns.
    /// </summary>
    public Dictionary<string, ParentIndex> Indices { get; } = new Dictionary<string, ParentIndex>();

    /// <summary>
    /// The child tables of textual relations.
    /// </summary>
    public List<TextualChildTable> TextualChildTables { get; } = new List<TextualChildTable>();

    /// <summary>
    /// The comparisons of tables that may hold the same rows.
    /// </summary>
    public List<TableSynonymResult> Synonyms { get; } = new List<TableSynonymResult>();

    /// <summary>
    /// Number of calls made to the platform for the partition.
    /// </summary>
    public long CallsMade { get; set; }

    /// <summary>
    /// Number of calls the last page took.
    /// </summary>
    public int CallsLastPage { get; set; }

    /// <summary>
    /// Number of calls the last live check took.
    /// </summary>
    public int CallsLastCheck { get; set; }

    /// <summary>
    /// Number of tables in a row that the platform did not answer when reading started.
    /// </summary>
    public int FailedAtStart { get; set; }
}
