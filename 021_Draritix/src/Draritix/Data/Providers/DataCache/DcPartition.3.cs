using Draritix.Basics;
using System.Collections.Concurrent;

namespace Draritix.Data.Providers.DataCache;

/// <summary>
///     Represents a data container (database, domain, table space, ...) for the data cache.
/// </summary>
public class DcPartition
{
    /// <summary>
    /// The Name setter has no caller state to hand, so its validation error is raised against this
    /// shared owner.
    /// </summary>
    private static readonly GlobalState _owner = GlobalState.ForAuto(nameof(DcPartition), nameof(_owner));
    private const ExecutionOptions executionOptions = null;

    private decimal _dcrId;
    private decimal _id;
    private string _name;
    private string _description;
    private string _tableCode;
    private string _viewCode;

    private DcDataContainer _dataContainer;

    /// <summary>
    ///     Empty parameterless constructor for reflection.
    /// </summary>
    public DcPartition()
    {
    }

    /// <summary>
    ///     Creates a partition.
    /// </summary>
    /// <param name="owner">Global properties.</param>
    /// <param name="executionOptions">Options for execution.</param>
    /// <param name="dcrId">Data cache register ID.</param>
    /// <param name="id">Unique data container ID.</param>
    /// <param name="name">Name of the partition.</param>
    /// <param name="tableCode">Code of the table.</param>
    /// <param name="viewCode">Code of the view.</param>
    public DcPartition(
        GlobalState owner, ExecutionOptions executionOptions,
        decimal dcrId, decimal id, string name, string tableCode, string viewCode)
    {
        DcrId = dcrId;
        Id = id;
        // This assignment goes through the Name setter, so a null or empty name makes the
        // constructor throw before ViewCode is set.
        Name = name;
        TableCode = tableCode;
        ViewCode = viewCode;
    }

    /// <summary>
    ///     Data cache register ID identifying the data cache engine subscription from the agent.
    /// </summary>
    [ObtaRelbaseColumnName("dcr_id")]
    public decimal DcrId
    {
        get => _dcrId;
        set => _dcrId = value;
    }

    /// <summary>
    ///     Unique data container ID.
    /// </summary>
    [ObtaRelbaseColumnName("id")]
    public decimal Id
    {
        get => _id;
        set => _id = value;
    }

    /// <summary>
    ///     Name of the partition (is unique over all partitions in the data container).
    /// </summary>
    [ObtaRelbaseColumnName("name")]
    public string Name
    {
        get => _name;
        set
        {
            // ReSharper disable once MergeIntoPattern
            if (string.IsNullOrEmpty(value))
            {
                // Both null and empty names are rejected here, while a whitespace-only name is
                // accepted as it stands.
                throw new DraritixSystemException(
                    _owner, executionOptions, "itgendpn001", "Partition name is required.");
            }

            _name = value;
        }
    }

    /// <summary>
    ///     Installation-specific description.
    /// </summary>
    [ObtaRelbaseColumnName("description")]
    public string Description
    {
        get => _description;
        set => _description = value;
    }

    /// <summary>
    ///     Table code to identify later partition definitions.
    /// </summary>
    [ObtaRelbaseColumnName("table_code")]
    public string TableCode
    {
        get => _tableCode;
        set => _tableCode = value;
    }

    /// <summary>
    ///     View code to identify later partition definitions.
    /// </summary>
    [ObtaRelbaseColumnName("view_code")]
    public string ViewCode
    {
        get => _viewCode;
        set => _viewCode = value;
    }

    /// <summary>
    ///     The data container that contains the table and its data.
    /// </summary>
    public DcDataContainer DataContainer
    {
        get => _dataContainer;
        // Only this assembly can link a partition to its container, which keeps the link in step
        // with the container's own Partitions collection.
        internal set => _dataContainer = value;
    }

    /// <summary>
    ///     Label of the instance.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true)]
    // ReSharper disable once MemberCanBePrivate.Global
    public string Label => $"{Id:N0} - {Name}";

    /// <summary>
    ///     Returns a string that represents the current object.
    /// </summary>
    /// <returns>A string that represents the current object.</returns>
    [System.Reflection.Obfuscation(Exclude = true, Feature = "Renaming")]
    // ReSharper disable once UnusedMember.Global
    public override string ToString()
    {
        // Id is formatted with N0 under the current culture, so 12345 named Sales shows as "12,345
        // - Sales" with a comma group separator.
        return Label;
    }

    /// <summary>
    ///     Performs basic checks to ensure consistency in the object model.
    /// </summary>
    /// <returns></returns>
    public ConcurrentQueue<DcEventLog> CheckConsistency(
        GlobalState owner, ExecutionOptions executionOptions)
    {
        // Every failure throws, so the queue is returned empty whenever the checks pass.
        ConcurrentQueue<DcEventLog> eventLogInserts = new ConcurrentQueue<DcEventLog>();

        // The container must be checked first because the next check reads its Partitions.
        if (DataContainer == null)
        {
            throw new DraritixSystemException(
                owner, executionOptions, "itgendch148",
                // ReSharper disable once StringLiteralTypo
                $"The data container on the partition '{Name}' is missing.");
        }

        // Membership is checked by the Name key only, so another partition object registered under
        // the same name also passes.
        if (!DataContainer.Partitions.ContainsKey(Name))
        {
            throw new DraritixSystemException(
                owner, executionOptions, "itgendch149",
                $"The data container '{DataContainer}' on the partition '{Name}' does not contain the partition itself.");
        }

        return eventLogInserts;
    }
}
