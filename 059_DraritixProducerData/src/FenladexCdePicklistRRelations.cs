/*
 * Supplies the FenladexCdePicklistR relation collection as one shared instance: Current builds it
 * on first read and then reuses it, and the private constructor only calls the base one.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexCdePicklistR; no relation of it is known.
    /// </summary>
    public class FenladexCdePicklistRRelations : RelationCollection
    {
        private static FenladexCdePicklistRRelations current;

        private FenladexCdePicklistRRelations()
            : base()
        {
        }

        public static FenladexCdePicklistRRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexCdePicklistRRelations();
                }

                return current;
            }
        }
    }
}
