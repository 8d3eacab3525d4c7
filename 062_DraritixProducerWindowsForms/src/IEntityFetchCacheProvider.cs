using Draritix.Data;
namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Supports the retrieval of entities from a pre-fetched cache.
    /// </summary>
    public interface IEntityFetchCacheProvider
    {
        /// <summary>
        /// The pre-fetched cache from which implementers serve entity lookups.
        /// </summary>
        EntityFetchCache EntityFetchCache { get; }
    }
}
