/*
 * Supplies the FenladexCompositionTmplSR relation collection as one shared instance. Current
 * builds it on first read and returns that same object afterwards, and the private constructor
 * only calls the base one, so it starts empty.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexCompositionTmplSR; no relation of it is known.
    /// </summary>
    public class FenladexCompositionTmplSRRelations : RelationCollection
    {
        private static FenladexCompositionTmplSRRelations current;

        private FenladexCompositionTmplSRRelations()
            : base()
        {
        }

        public static FenladexCompositionTmplSRRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexCompositionTmplSRRelations();
                }

                return current;
            }
        }
    }
}
