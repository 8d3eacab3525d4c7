/*
 * Keeps the relations of FenladexTcnPicklistR, which the constructor leaves empty, behind one
 * shared instance.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexTcnPicklistR; no relation of it is known.
    /// </summary>
    public class FenladexTcnPicklistRRelations : RelationCollection
    {
        private static FenladexTcnPicklistRRelations current;

        private FenladexTcnPicklistRRelations()
            : base()
        {
        }

        /// <summary>
        /// The private constructor makes this lazily built instance the only one there is.
        /// </summary>
        public static FenladexTcnPicklistRRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexTcnPicklistRRelations();
                }

                return current;
            }
        }
    }
}
