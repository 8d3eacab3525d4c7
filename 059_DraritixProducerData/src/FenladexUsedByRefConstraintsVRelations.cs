/*
 * Keeps one shared relation collection for FenladexUsedByRefConstraintsV, made on the first read
 * of Current; its private constructor adds no relation of its own.
 */
using Draritix.Data;

namespace Draritix.Producer.Data
{
    public class FenladexUsedByRefConstraintsVRelations : RelationCollection
    {
        private static FenladexUsedByRefConstraintsVRelations current;

        private FenladexUsedByRefConstraintsVRelations()
        {
        }

        public static FenladexUsedByRefConstraintsVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexUsedByRefConstraintsVRelations();
                }

                return current;
            }
        }
    }
}
