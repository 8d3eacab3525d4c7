/*
 * Supplies the FenladexContentsV relation collection as one shared instance: Current builds it on
 * first read and then reuses it, and the private constructor only calls the base one, so it starts
 * with no relations.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexContentsV; no relation of it is known.
    /// </summary>
    public class FenladexContentsVRelations : RelationCollection
    {
        private static FenladexContentsVRelations current;

        private FenladexContentsVRelations()
            : base()
        {
        }

        public static FenladexContentsVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexContentsVRelations();
                }

                return current;
            }
        }
    }
}
