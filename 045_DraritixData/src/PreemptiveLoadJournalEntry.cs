/*
 * Holds one immutable observation that a table was read at a given UTC moment, naming the table
 * and optionally its catalog, schema and partition. The constructor rejects a missing table name
 * before any property is set, and every property is get-only, so an entry never changes after
 * construction.
 */
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Een waarneming: dit object is op dit ogenblik gelezen.
/// </summary>
public sealed class PreemptiveLoadJournalEntry
{
    public PreemptiveLoadJournalEntry(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string? catalogName,
        string? schemaName,
        string tableName,
        string? partitionCode,
        DateTime occurredUtc,
        bool isInternal)
    {
        if (string.IsNullOrWhiteSpace(tableName))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenple024",
                "An entry in the history of what was read names no object.");
        }

        CatalogName = catalogName;
        SchemaName = schemaName;
        TableName = tableName;
        PartitionCode = partitionCode;
        OccurredUtc = occurredUtc;
        IsInternal = isInternal;
    }

    public string? CatalogName { get; }

    public string? SchemaName { get; }

    public string TableName { get; }

    public string? PartitionCode { get; }

    public DateTime OccurredUtc { get; }

    public bool IsInternal { get; }

    public override string ToString()
    {
        // A null catalog, schema or partition prints as empty text, so an entry with neither
        // catalog nor schema for table Orders shows as "..Orders".
        return $"{CatalogName}.{SchemaName}.{TableName} partition '{PartitionCode}' at {OccurredUtc:yyyy-MM-dd HH:mm} UTC";
    }
}
