/*
 * Holds the relation collection for FenladexDraritixNewsR as one instance, created on the first
 * read of Current. The constructor is private, so no other instance can be made, and it registers
 * no relations.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexDraritixNewsR; no relation of it is known.
    /// </summary>
    public class FenladexDraritixNewsRRelations : RelationCollection
    {
        private static FenladexDraritixNewsRRelations current;

        private FenladexDraritixNewsRRelations()
            : base()
        {
        }

        public static FenladexDraritixNewsRRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexDraritixNewsRRelations();
                }

                return current;
            }
        }
    }
}
