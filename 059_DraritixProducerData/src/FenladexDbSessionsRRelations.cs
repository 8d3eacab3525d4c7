/*
 * Holds the relations of FENLADEX_DB_SESSIONS_R. The private constructor adds none, so the single
 * instance that Current builds on first access stays an empty RelationCollection.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexDbSessionsR; no relation of it is known.
    /// </summary>
    public class FenladexDbSessionsRRelations : RelationCollection
    {
        private static FenladexDbSessionsRRelations current;

        private FenladexDbSessionsRRelations()
            : base()
        {
        }

        /// <summary>
        /// The first read creates the instance; every later read returns it.
        /// </summary>
        public static FenladexDbSessionsRRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexDbSessionsRRelations();
                }

                return current;
            }
        }
    }
}
