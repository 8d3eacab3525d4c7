/*
 * Holds the picklist view's relations as one lazily created shared instance, and its constructor
 * adds none.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexCvePicklistR; no relation of it is known.
    /// </summary>
    public class FenladexCvePicklistRRelations : RelationCollection
    {
        private static FenladexCvePicklistRRelations current;

        private FenladexCvePicklistRRelations()
            : base()
        {
        }

        public static FenladexCvePicklistRRelations Current
        {
            get
            {
                // The first read builds the empty collection, and every later read gets the same
                // instance back.
                if (current == null)
                {
                    current = new FenladexCvePicklistRRelations();
                }

                return current;
            }
        }
    }
}
