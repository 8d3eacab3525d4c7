/*
 * Holds the relations of FenladexGsyPicklistR as one shared instance; its constructor adds no
 * relation, unlike FenladexIndexesVRelations, so nothing here puts any entry in it.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexGsyPicklistR; no relation of it is known.
    /// </summary>
    public class FenladexGsyPicklistRRelations : RelationCollection
    {
        private static FenladexGsyPicklistRRelations current;

        private FenladexGsyPicklistRRelations()
            : base()
        {
        }

        public static FenladexGsyPicklistRRelations Current
        {
            get
            {
                // The first read builds the instance and stores it; every later read returns that
                // same object.
                if (current == null)
                {
                    current = new FenladexGsyPicklistRRelations();
                }

                return current;
            }
        }
    }
}
