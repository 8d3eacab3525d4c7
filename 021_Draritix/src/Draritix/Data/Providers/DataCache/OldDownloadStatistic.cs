using System;
using System.Diagnostics.CodeAnalysis;

namespace Draritix.Data.Providers.DataCache;

/// <summary>
/// Data download statistic.
/// </summary>
public struct OldDownloadStatistic(string     providerName, string dataContainerId, string partition,
                                   char           actionFlag, string     objectEntity, string  subObjectEntity) : IEquatable<OldDownloadStatistic>
{
    /// <summary>
    /// Name of the data provider.
    /// </summary>
    public string ProviderName { get; private set; } = providerName;

    /// <summary>
    /// Identification of the data container.
    /// </summary>
    public string DataContainerId { get; private set; } = dataContainerId;

    /// <summary>
    /// Name of the partition.
    /// </summary>
    public string Partition { get; private set; } = partition;

    /// <summary>
    /// Single character of the action flag.
    /// </summary>
    public char ActionFlag { get; private set; } = actionFlag;

    /// <summary>
    /// Name of the object/table/endpoint.
    /// </summary>
    public string ObjectEntity { get; private set; } = objectEntity;

    /// <summary>
    /// Name of the sub object.
    /// 
    /// For API: prototype.
    /// </summary>
    [SuppressMessage("Naming", "CA1720:Identifiers should not contain type names")]
    public string SubObjectEntity { get; private set; } = subObjectEntity;

    /// <inheritdoc />
    [SuppressMessage("Critical Code Smell", "S1244:Floating point numbers should not be tested for equality")]
    public bool Equals(OldDownloadStatistic other)
    {
        // Equality uses the same six fields as GetHashCode, so equal values hash alike as
        // dictionary keys. The string comparisons are ordinal and case sensitive.
        return ProviderName        == other.ProviderName
            && DataContainerId     == other.DataContainerId
            && Partition           == other.Partition
            && ActionFlag          == other.ActionFlag
            && ObjectEntity        == other.ObjectEntity
            && SubObjectEntity     == other.SubObjectEntity;
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
        // Unchecked lets the multiply-and-add wrap on overflow instead of throwing in checked
        // builds.
        unchecked
        {
            int        hash = 17;

            // default(OldDownloadStatistic) leaves every string null, so each null field is
            // replaced by a fixed constant rather than dereferenced.
            hash = (hash * 23) + (ProviderName?.GetHashCode() ?? 1);

            hash = (hash * 23) + (DataContainerId?.GetHashCode() ?? 3);

            hash = (hash * 23) + (Partition?.GetHashCode() ?? 5);

            hash = (hash * 23) + ActionFlag;

            hash = (hash * 23) + (ObjectEntity?.GetHashCode() ?? 11);

            hash = (hash * 23) + (SubObjectEntity?.GetHashCode() ?? 13);

            return hash;
        }
    }

}
