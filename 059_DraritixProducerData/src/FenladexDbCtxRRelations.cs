/*
 * Holds the relations of FENLADEX_DB_CTX_R. The private constructor adds none, so the single
 * instance that Current builds on first access stays an empty RelationCollection.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexDbCtxR; no relation of it is known.
    /// </summary>
    public class FenladexDbCtxRRelations : RelationCollection
    {
        private static FenladexDbCtxRRelations current;

        private FenladexDbCtxRRelations()
            : base()
        {
        }

        /// <summary>
        /// The first read creates the instance; later reads return it.
        /// </summary>
        public static FenladexDbCtxRRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexDbCtxRRelations();
                }

                return current;
            }
        }
    }
}
