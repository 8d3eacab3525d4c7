/*
 * Keeps a single relation collection for FenladexDssPicklistR, created on the first read of
 * Current. The private constructor blocks any other instance, and no relation is registered in it.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexDssPicklistR; no relation of it is known.
    /// </summary>
    public class FenladexDssPicklistRRelations : RelationCollection
    {
        private static FenladexDssPicklistRRelations current;

        private FenladexDssPicklistRRelations()
            : base()
        {
        }

        public static FenladexDssPicklistRRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexDssPicklistRRelations();
                }

                return current;
            }
        }
    }
}
