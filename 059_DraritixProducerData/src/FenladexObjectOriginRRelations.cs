/*
 * Gives the relation collection for FenladexObjectOriginR one shared instance: Current creates it
 * on the first read and returns it afterwards, and the private constructor adds nothing beyond the
 * base constructor.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexObjectOriginR; no relation of it is known.
    /// </summary>
    public class FenladexObjectOriginRRelations : RelationCollection
    {
        private static FenladexObjectOriginRRelations current;

        private FenladexObjectOriginRRelations()
            : base()
        {
        }

        public static FenladexObjectOriginRRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexObjectOriginRRelations();
                }

                return current;
            }
        }
    }
}
