/*
 * Gives the view FENLADEX_BUSINESS_OBJECTS_V a relation collection as one shared instance: Current
 * builds it on first read and returns it afterwards, and the empty private constructor adds no
 * relation.
 */
using Draritix.Data;

namespace Draritix.Producer.Data
{
    public class FenladexBusinessObjectsVRelations : RelationCollection
    {
        private static FenladexBusinessObjectsVRelations current;

        private FenladexBusinessObjectsVRelations()
        {
        }

        public static FenladexBusinessObjectsVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexBusinessObjectsVRelations();
                }

                return current;
            }
        }
    }
}
