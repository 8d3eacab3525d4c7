/*
 * Supplies the FenladexCompositionTemplatesR relation collection as one shared instance. Current
 * builds it on first read and returns that same object afterwards, and the private constructor
 * only calls the base constructor, so the collection starts with no relations.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexCompositionTemplatesR; no relation of it is known.
    /// </summary>
    public class FenladexCompositionTemplatesRRelations : RelationCollection
    {
        private static FenladexCompositionTemplatesRRelations current;

        private FenladexCompositionTemplatesRRelations()
            : base()
        {
        }

        public static FenladexCompositionTemplatesRRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexCompositionTemplatesRRelations();
                }

                return current;
            }
        }
    }
}
