/*
 * Holds the relations of the FENLADEX_APN_PICKLIST_R entity; the constructor adds none, so Current
 * builds one empty collection on first use and then shares it.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexApnPicklistR; no relation of it is known.
    /// </summary>
    public class FenladexApnPicklistRRelations : RelationCollection
    {
        private static FenladexApnPicklistRRelations current;

        private FenladexApnPicklistRRelations()
            : base()
        {
        }

        public static FenladexApnPicklistRRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexApnPicklistRRelations();
                }

                return current;
            }
        }
    }
}
