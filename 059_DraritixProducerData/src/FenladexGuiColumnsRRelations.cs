/*
 * Holds the relations of FenladexGuiColumnsR as one shared instance; its constructor adds no
 * relation, unlike FenladexIndexesVRelations, so nothing here puts any entry in it.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexGuiColumnsR; no relation of it is known.
    /// </summary>
    public class FenladexGuiColumnsRRelations : RelationCollection
    {
        private static FenladexGuiColumnsRRelations current;

        private FenladexGuiColumnsRRelations()
            : base()
        {
        }

        public static FenladexGuiColumnsRRelations Current
        {
            get
            {
                // The first read builds the instance and stores it; every later read returns that
                // same object.
                if (current == null)
                {
                    current = new FenladexGuiColumnsRRelations();
                }

                return current;
            }
        }
    }
}
