/*
 * Holds the single relation collection for FenladexViwPicklistR, built lazily by Current; the
 * constructor adds no relation, so the collection is empty.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexViwPicklistR; no relation of it is known.
    /// </summary>
    public class FenladexViwPicklistRRelations : RelationCollection
    {
        private static FenladexViwPicklistRRelations current;

        private FenladexViwPicklistRRelations()
            : base()
        {
        }

        public static FenladexViwPicklistRRelations Current
        {
            get
            {
                // The first read creates the collection; each later read returns it unchanged.
                if (current == null)
                {
                    current = new FenladexViwPicklistRRelations();
                }

                return current;
            }
        }
    }
}
