/*
 * Holds the relations of FenladexInstallationsR as one shared instance; its constructor adds no
 * relation, unlike FenladexIndexesVRelations, so nothing here puts any entry in it.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexInstallationsR; no relation of it is known.
    /// </summary>
    public class FenladexInstallationsRRelations : RelationCollection
    {
        private static FenladexInstallationsRRelations current;

        private FenladexInstallationsRRelations()
            : base()
        {
        }

        public static FenladexInstallationsRRelations Current
        {
            get
            {
                // The first read builds the instance and stores it; every later read returns that
                // same object.
                if (current == null)
                {
                    current = new FenladexInstallationsRRelations();
                }

                return current;
            }
        }
    }
}
