using System;

namespace Draritix.Data.Providers.DataCache
{
    /// <summary>
    /// Statistics on the download of an object.
    /// </summary>
    public struct OldDownloadStatistic : IEquatable<OldDownloadStatistic>
    {
        /// <summary>
        /// Name of the provider for this download.
        /// </summary>
        public string ProviderName { get; set; }

        /// <summary>
        /// ID of the data container.
        /// </summary>
        public string DataContainerId { get; set; }

        /// <summary>
        /// Name of the partition to use in the cache. Should preferably be fixed to reference the desired partition
        /// associated with this table.
        /// </summary>
        public string Partition { get; set; }

        /// <summary>
        /// Type of action being executed.
        /// </summary>
        public char ActionFlag { get; set; }

        public string ObjectEntity { get; set; }

        public string SubObjectEntity { get; set; }

        /// <summary>
        /// All six members take part. Strings compare ordinally and case-sensitively, and two nulls
        /// are equal.
        /// </summary>
        public bool Equals(OldDownloadStatistic other)
        {
            return ProviderName == other.ProviderName &&
                DataContainerId == other.DataContainerId &&
                Partition == other.Partition &&
                ActionFlag == other.ActionFlag &&
                ObjectEntity == other.ObjectEntity &&
                SubObjectEntity == other.SubObjectEntity;
        }

        /// <summary>
        /// Hashes exactly the members Equals compares, so equal values always hash alike. Each null
        /// member adds its own constant. unchecked lets the arithmetic wrap instead of throwing.
        /// String hashes differ between processes, so the result must not be persisted.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                const int prime = 23;

                int hash = 17;

                hash = hash * prime + (ProviderName == null ? 1 : ProviderName.GetHashCode());
                hash = hash * prime + (DataContainerId == null ? 3 : DataContainerId.GetHashCode());
                hash = hash * prime + (Partition == null ? 5 : Partition.GetHashCode());
                hash = hash * prime + ActionFlag;
                hash = hash * prime + (ObjectEntity == null ? 11 : ObjectEntity.GetHashCode());
                hash = hash * prime + (SubObjectEntity == null ? 13 : SubObjectEntity.GetHashCode());

                return hash;
            }
        }
    }
}
