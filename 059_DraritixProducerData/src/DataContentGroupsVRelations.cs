/*
 * Holds the relation set for DATA_CONTENT_GROUPS_V as a lazily created singleton with a private
 * constructor; it adds no relations of its own.
 */
using Draritix.Data;

namespace Draritix.Producer.Data
{
    public class DataContentGroupsVRelations : RelationCollection
    {
        private static DataContentGroupsVRelations current;

        private DataContentGroupsVRelations()
        {
        }

        public static DataContentGroupsVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new DataContentGroupsVRelations();
                }

                return current;
            }
        }
    }
}
