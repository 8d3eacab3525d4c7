/*
 * Holds the relations of FenladexTbePicklistR, of which the constructor adds none, and hands out
 * one shared instance of them.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexTbePicklistR; no relation of it is known.
    /// </summary>
    public class FenladexTbePicklistRRelations : RelationCollection
    {
        private static FenladexTbePicklistRRelations current;

        private FenladexTbePicklistRRelations()
            : base()
        {
        }

        /// <summary>
        /// The constructor is private, so this lazily created, empty instance is the only one.
        /// </summary>
        public static FenladexTbePicklistRRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexTbePicklistRRelations();
                }

                return current;
            }
        }
    }
}
