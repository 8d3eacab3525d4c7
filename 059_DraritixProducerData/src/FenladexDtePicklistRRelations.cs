/*
 * Supplies the relation collection for FenladexDtePicklistR as one instance made on the first read
 * of Current. With a private constructor there is no other way to create it, and it holds no
 * relations.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexDtePicklistR; no relation of it is known.
    /// </summary>
    public class FenladexDtePicklistRRelations : RelationCollection
    {
        private static FenladexDtePicklistRRelations current;

        private FenladexDtePicklistRRelations()
            : base()
        {
        }

        public static FenladexDtePicklistRRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexDtePicklistRRelations();
                }

                return current;
            }
        }
    }
}
