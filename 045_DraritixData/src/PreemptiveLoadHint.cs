using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Een aankondiging: een tabel wordt naar verwachting binnen <see cref="WithinSec" /> seconden gelezen.
/// </summary>
public sealed class PreemptiveLoadHint
{
    private readonly Guid _uid = Uuid7Utility.CreateNew();

    public PreemptiveLoadHint(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string? catalogName,
        string? schemaName,
        string tableName,
        string? partitionCode,
        PreemptiveLoadPartitionScope? partitionScope,
        double withinSec,
        long? maximumNumberOfRows,
        string context,
        string? dataContainerAlias = null)
    {
        if (string.IsNullOrWhiteSpace(tableName))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenple004",
                "A hint for pre-emptive loading names no table.");
        }

        // Without an explicit scope, a partition code means one partition and its absence means
        // the whole table.
        var effectiveScope =
            partitionScope ??
            (string.IsNullOrEmpty(partitionCode)
                ? PreemptiveLoadPartitionScope.All
                : PreemptiveLoadPartitionScope.One);

        // An explicit OnePartition scope must still name a partition code.
        if (effectiveScope == PreemptiveLoadPartitionScope.One &&
            string.IsNullOrEmpty(partitionCode))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenple031",
                $"The announcement of table '{tableName}' covers one partition, but names none.");
        }

        CatalogName = catalogName;
        SchemaName = schemaName;
        TableName = tableName;
        // Under WholeTable any given partition code is discarded, so a hint never carries a code
        // it does not cover.
        PartitionCode = effectiveScope == PreemptiveLoadPartitionScope.One
            ? partitionCode
            : null;
        PartitionScope = effectiveScope;
        ReceivedUtc = DateTime.UtcNow;
        // Zero, negative or NaN seconds fall back to 60, since NaN > 0 is false.
        WithinSec = withinSec > 0 ? withinSec : 60;
        // A row limit of zero or less, or null, becomes null, meaning no limit.
        MaximumNumberOfRows = maximumNumberOfRows > 0 ? maximumNumberOfRows : null;
        Context = context;
        DataContainerAlias = dataContainerAlias;
    }

    /// <summary>
    /// Alias van de data container, of <c>null</c> als de aankondiging er geen noemt; dan geldt zij voor elke
    /// data container.
    /// </summary>
    public string? DataContainerAlias { get; }

    public string? CatalogName { get; }

    public string? SchemaName { get; }

    public string TableName { get; }

    public string? PartitionCode { get; }

    /// <summary>
    /// De dekking van de aankondiging: één partitie of het gehele object.
    /// </summary>
    public PreemptiveLoadPartitionScope PartitionScope { get; }

    /// <summary>
    /// Binnen hoeveel seconden de tabel naar verwachting gelezen wordt; standaard 60.
    /// </summary>
    public double WithinSec { get; }

    /// <summary>
    /// Het maximale aantal te verwachten rijen, of <c>null</c> indien de aanvrager geen beperking kent.
    /// </summary>
    public long? MaximumNumberOfRows { get; }

    public DateTime ReceivedUtc { get; }

    public string Context { get; }

    /// <summary>
    /// Set from outside; this class never reads or changes it.
    /// </summary>
    public bool Honoured { get; set; }

    /// <summary>
    /// De laatste actie die op de aankondiging genomen is.
    /// </summary>
    public string? LastAction { get; private set; }

    public string? LastActionMessageCode { get; private set; }

    public DateTime? LastActionUtc { get; private set; }

    /// <summary>
    /// The three fields are written without a lock, so a concurrent reader may see a mix of two
    /// actions.
    /// </summary>
    public void NoticeAction(GlobalState owner, ExecutionOptions executionOptions, string messageCode, string action)
    {
        LastActionMessageCode = messageCode;
        LastAction = action;
        LastActionUtc = DateTime.UtcNow;
    }

    public long? CandidateId { get; set; }

    /// <summary>
    /// Identificatie van deze aankondiging.
    /// </summary>
    public Guid Uid => _uid;

    /// <summary>
    /// Het moment waarna de aankondiging vervalt: twee keer <see cref="WithinSec" /> na ontvangst.
    /// </summary>
    public DateTime ExpiredUtc => ReceivedUtc.AddSeconds(2.0 * WithinSec);

    /// <summary>
    /// Of het object onder deze aankondiging valt, op metadata alleen.
    /// </summary>
    public bool Matches(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition? objectDefinition, string? dataContainerAlias)
    {
        if (objectDefinition is null)
        {
            return false;
        }

        // Zonder alias geldt de aankondiging voor elke data container.
        if (!string.IsNullOrEmpty(DataContainerAlias) &&
            !string.Equals(DataContainerAlias, dataContainerAlias, StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }

        if (!string.Equals(TableName, objectDefinition.TableName, StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }

        if (!string.IsNullOrEmpty(SchemaName) &&
            !string.Equals(SchemaName, objectDefinition.SchemaName, StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }

        if (!string.IsNullOrEmpty(CatalogName) &&
            !string.Equals(CatalogName, objectDefinition.CatalogName, StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }

        return true;
    }

    public override string ToString()
    {
        return $"{DataContainerAlias ?? "any data container"}: {CatalogName}.{SchemaName}.{TableName} partitions {PartitionScope} '{PartitionCode}' within {WithinSec:N0} s, {MaximumNumberOfRows?.ToString("N0") ?? "all"} rows, from {Context}";
    }
}
