/*
 * Holds the single, relation-free RelationCollection for FenladexMyFunctionIdsR behind Current.
 * Its private constructor stops code outside the class from making more.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexMyFunctionIdsR; no relation of it is known.
    /// </summary>
    public class FenladexMyFunctionIdsRRelations : RelationCollection
    {
        private static FenladexMyFunctionIdsRRelations current;

        private FenladexMyFunctionIdsRRelations()
            : base()
        {
        }

        public static FenladexMyFunctionIdsRRelations Current
        {
            get
            {
                // The null check makes construction happen only on the first read.
                if (current == null)
                {
                    current = new FenladexMyFunctionIdsRRelations();
                }

                return current;
            }
        }
    }
}
