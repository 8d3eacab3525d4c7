/*
 * Supplies the FenladexCompositionExtensionsR relation collection as one shared instance. Current
 * builds it on first read and returns that same object afterwards, and the private constructor
 * only calls the base constructor, so the collection starts with no relations.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexCompositionExtensionsR; no relation of it is known.
    /// </summary>
    public class FenladexCompositionExtensionsRRelations : RelationCollection
    {
        private static FenladexCompositionExtensionsRRelations current;

        private FenladexCompositionExtensionsRRelations()
            : base()
        {
        }

        public static FenladexCompositionExtensionsRRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexCompositionExtensionsRRelations();
                }

                return current;
            }
        }
    }
}
