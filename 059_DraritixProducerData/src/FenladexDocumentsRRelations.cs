/*
 * Gives FenladexDocumentsR one shared relation collection, built lazily by the static Current
 * property. The private constructor makes Current the only way to get an instance, and no
 * relations are added.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexDocumentsR; no relation of it is known.
    /// </summary>
    public class FenladexDocumentsRRelations : RelationCollection
    {
        private static FenladexDocumentsRRelations current;

        private FenladexDocumentsRRelations()
            : base()
        {
        }

        public static FenladexDocumentsRRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexDocumentsRRelations();
                }

                return current;
            }
        }
    }
}
