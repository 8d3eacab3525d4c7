/*
 * Supplies the FenladexCompositionModelsR relation collection as one shared instance. Current
 * builds it on first read and returns that same object afterwards, and the private constructor
 * only calls the base constructor, so it starts with no relations.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexCompositionModelsR; no relation of it is known.
    /// </summary>
    public class FenladexCompositionModelsRRelations : RelationCollection
    {
        private static FenladexCompositionModelsRRelations current;

        private FenladexCompositionModelsRRelations()
            : base()
        {
        }

        public static FenladexCompositionModelsRRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexCompositionModelsRRelations();
                }

                return current;
            }
        }
    }
}
