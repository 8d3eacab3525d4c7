/*
 * Gives the relation collection for FenladexObjectUsagesV one shared instance, built on the first
 * read of Current. The empty private constructor adds no relations of its own.
 */
using Draritix.Data;

namespace Draritix.Producer.Data
{
    public class FenladexObjectUsagesVRelations : RelationCollection
    {
        private static FenladexObjectUsagesVRelations current;

        private FenladexObjectUsagesVRelations()
        {
        }

        public static FenladexObjectUsagesVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexObjectUsagesVRelations();
                }

                return current;
            }
        }
    }
}
