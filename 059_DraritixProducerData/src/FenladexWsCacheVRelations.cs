/*
 * Exposes one shared, lazily built RelationCollection for FenladexWsCacheV, adding nothing beyond
 * the base constructor.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexWsCacheV; no relation of it is known.
    /// </summary>
    public class FenladexWsCacheVRelations : RelationCollection
    {
        private static FenladexWsCacheVRelations current;

        private FenladexWsCacheVRelations()
            : base()
        {
        }

        /// <summary>
        /// Reading Current creates the collection when current is still null and returns the stored
        /// object thereafter.
        /// </summary>
        public static FenladexWsCacheVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexWsCacheVRelations();
                }

                return current;
            }
        }
    }
}
