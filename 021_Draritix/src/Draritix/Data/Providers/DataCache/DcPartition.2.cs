using Draritix.Basics;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;

namespace Draritix.Data.Providers.DataCache;

/// <summary>
/// Definition of the partition for the dc table.
/// </summary>
public class DcPartition
{
    /// <summary>
    /// ID of the partition, use 'ptn-' as prefix to generate it.
    /// </summary>
    public decimal Id { get; set; }

    /// <summary>
    /// ID of the data container, use 'dcr-' as prefix to generate it.
    /// </summary>
    public decimal DcrId { get; set; }

    /// <summary>
    /// Mandatory, unique name of the partition. Is used in the creation of underlying objects like views and tables.
    ///
    /// Must not contain ':table_owner' (you can use a view to cater for checking) because of a filter on data container: 'and p.ptn_name not like '%:' || :table_owner' escape '\'
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Optional description of the partition.
    /// </summary>
    public string Description { get; set; }

    public string ModifiedAt { get; set; }

    public string ModifiedBy { get; set; }

    public DcDataContainer DataContainer { get; set; }

    /// <summary>
    /// Every inconsistency throws. The returned queue is created empty and nothing is added, so a
    /// normal return means both checks passed.
    /// </summary>
    public ConcurrentQueue<DcEventLog> CheckConsistency(
        GlobalState owner
        , Draritix.Basics.ExecutionOptions executionOptions
    )
    {
        var result = new ConcurrentQueue<DcEventLog>();

        if (DataContainer == null)
        {
            throw new DraritixSystemException(
                owner
                , executionOptions
                , "itgendch148"
                , "The data container on the partition '" + Name + "'.");
        }

        // The empty-name test runs first, so the lookup never receives a null or empty key. The
        // partition must be registered in its own data container under its Name.
        if (string.IsNullOrEmpty(Name) || !DataContainer.Partitions.ContainsKey(Name))
        {
            throw new DraritixSystemException(
                owner
                , executionOptions
                , "itgendch149"
                , $"The data container '{DataContainer}' on the partition '{Name}' does not contain the partition itself.");
        }

        return result;
    }

    /// <summary>
    /// MemberNotNull holds because the method only returns normally once Name is non-empty.
    /// </summary>
    [MemberNotNull(nameof(Name))]
    public void ValidateIntialize(
        GlobalState owner
        , Draritix.Basics.ExecutionOptions executionOptions
    )
    {
        // Zero counts as an unset ID.
        if (Id == decimal.Zero)
        {
            throw new DraritixSystemException(
                owner
                , executionOptions
                , "itgendci374"
                , "ID not set.");
        }

        if (string.IsNullOrEmpty(Name))
        {
            throw new DraritixSystemException(
                owner
                , executionOptions
                , "itgendci375"
                , "Partition name not set.");
        }
    }
}
