/*
 * Gives FenladexViewsWithDctR one relation collection, created on the first read of Current and
 * reused afterwards; no relation is added, so it stays empty.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexViewsWithDctR; no relation of it is known.
    /// </summary>
    public class FenladexViewsWithDctRRelations : RelationCollection
    {
        private static FenladexViewsWithDctRRelations current;

        private FenladexViewsWithDctRRelations()
            : base()
        {
        }

        public static FenladexViewsWithDctRRelations Current
        {
            get
            {
                // Only the first read builds it, and later reads share that instance.
                if (current == null)
                {
                    current = new FenladexViewsWithDctRRelations();
                }

                return current;
            }
        }
    }
}
