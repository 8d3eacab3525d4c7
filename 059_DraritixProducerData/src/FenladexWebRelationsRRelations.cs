/*
 * Gives FenladexWebRelationsR one shared RelationCollection whose constructor only calls the base
 * one, so the collection holds what RelationCollection sets up.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexWebRelationsR; no relation of it is known.
    /// </summary>
    public class FenladexWebRelationsRRelations : RelationCollection
    {
        private static FenladexWebRelationsRRelations current;

        /// <summary>
        /// Private, so other classes obtain the instance only through Current.
        /// </summary>
        private FenladexWebRelationsRRelations()
            : base()
        {
        }

        public static FenladexWebRelationsRRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexWebRelationsRRelations();
                }

                return current;
            }
        }
    }
}
