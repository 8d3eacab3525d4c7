/*
 * Holds the relation collection for FenladexFtnPicklistR as one shared instance, built the first
 * time Current is read; the private constructor adds no relations, so the collection holds only
 * what the base constructor sets up.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexFtnPicklistR; no relation of it is known.
    /// </summary>
    public class FenladexFtnPicklistRRelations : RelationCollection
    {
        private static FenladexFtnPicklistRRelations current;

        private FenladexFtnPicklistRRelations()
            : base()
        {
        }

        public static FenladexFtnPicklistRRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexFtnPicklistRRelations();
                }

                return current;
            }
        }
    }
}
