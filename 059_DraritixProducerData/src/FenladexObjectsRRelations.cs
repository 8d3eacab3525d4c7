/*
 * Gives the relation collection for FenladexObjectsR one shared instance: Current builds it on the
 * first read and hands back that object afterwards, and the constructor only calls the base.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexObjectsR; no relation of it is known.
    /// </summary>
    public class FenladexObjectsRRelations : RelationCollection
    {
        private static FenladexObjectsRRelations current;

        private FenladexObjectsRRelations()
            : base()
        {
        }

        public static FenladexObjectsRRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexObjectsRRelations();
                }

                return current;
            }
        }
    }
}
