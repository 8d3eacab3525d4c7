/*
 * Offers one relation collection for FenladexDualV, built the first time Current is read. The
 * constructor is private, so Current is the only source, and the collection has no relations.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexDualV; no relation of it is known.
    /// </summary>
    public class FenladexDualVRelations : RelationCollection
    {
        private static FenladexDualVRelations current;

        private FenladexDualVRelations()
            : base()
        {
        }

        public static FenladexDualVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexDualVRelations();
                }

                return current;
            }
        }
    }
}
