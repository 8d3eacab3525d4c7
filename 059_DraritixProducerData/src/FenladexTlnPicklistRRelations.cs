/*
 * Keeps the relations of FenladexTlnPicklistR, none of which the constructor adds, behind one
 * shared instance.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexTlnPicklistR; no relation of it is known.
    /// </summary>
    public class FenladexTlnPicklistRRelations : RelationCollection
    {
        private static FenladexTlnPicklistRRelations current;

        private FenladexTlnPicklistRRelations()
            : base()
        {
        }

        /// <summary>
        /// With the constructor private, this lazily made, empty instance is the only one.
        /// </summary>
        public static FenladexTlnPicklistRRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexTlnPicklistRRelations();
                }

                return current;
            }
        }
    }
}
