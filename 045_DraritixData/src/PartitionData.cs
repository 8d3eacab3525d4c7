using System.Collections.Generic;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// The rows of one partition of a <see cref="YieldedResultSet"/>, as a stream that is read once, with the
/// data container and provider they come from.
/// </summary>
public class PartitionData
{
    /// <summary>
    /// Constructs the rows of a partition.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="dataContainerId">Identifier of the data container the rows come from.</param>
    /// <param name="providerAbbreviation">Abbreviation of the provider the rows come from.</param>
    /// <param name="partitionCode">Code of the partition, 'DEFAULT' for a source without partitions.</param>
    /// <param name="originatingProvider">Provider the rows come from; null when unknown.</param>
    /// <param name="data">Stream of the rows.</param>
    public PartitionData(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string dataContainerId,
        string providerAbbreviation,
        string partitionCode,
        IDataProvider? originatingProvider,
        IAsyncEnumerable<ISparseArray> data)
    {
        DataContainerId = dataContainerId;
        ProviderAbbreviation = providerAbbreviation;
        PartitionCode = partitionCode;
        OriginatingProvider = originatingProvider;
        Data = data;
    }

    /// <summary>
    /// Identifier of the data container the rows come from.
    /// </summary>
    public string DataContainerId { get; }

    /// <summary>
    /// Abbreviation of the provider the rows come from.
    /// </summary>
    public string ProviderAbbreviation { get; }

    /// <summary>
    /// Code of the partition.
    /// </summary>
    public string PartitionCode { get; }

    /// <summary>
    /// Provider the rows come from; null when unknown.
    /// </summary>
    public IDataProvider? OriginatingProvider { get; }

    /// <summary>
    /// Stream of the rows.
    /// </summary>
    public IAsyncEnumerable<ISparseArray> Data { get; set; }

    /// <inheritdoc/>
    public override string ToString()
    {
        return $"Partition '{PartitionCode}' of data container '{DataContainerId}' ({ProviderAbbreviation})";
    }
}
