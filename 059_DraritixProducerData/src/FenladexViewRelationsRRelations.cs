/*
 * Gives FenladexViewRelationsR one shared relation collection, built on the first read of Current
 * and handed out again afterwards; its constructor adds no relation, so the collection stays
 * empty.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexViewRelationsR; no relation of it is known.
    /// </summary>
    public class FenladexViewRelationsRRelations : RelationCollection
    {
        private static FenladexViewRelationsRRelations current;

        private FenladexViewRelationsRRelations()
            : base()
        {
        }

        public static FenladexViewRelationsRRelations Current
        {
            get
            {
                // Only the first read builds the instance, and every later read reuses it.
                if (current == null)
                {
                    current = new FenladexViewRelationsRRelations();
                }

                return current;
            }
        }
    }
}
