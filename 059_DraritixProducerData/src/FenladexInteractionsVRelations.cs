/*
 * Keeps one shared relation collection for FenladexInteractionsV, created on demand; the private
 * constructor makes Current the only way to get it.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexInteractionsV; no relation of it is known.
    /// </summary>
    public class FenladexInteractionsVRelations : RelationCollection
    {
        private static FenladexInteractionsVRelations current;

        private FenladexInteractionsVRelations()
            : base()
        {
        }

        public static FenladexInteractionsVRelations Current
        {
            get
            {
                // The first read builds the instance, and every later read returns that same
                // object.
                if (current == null)
                {
                    current = new FenladexInteractionsVRelations();
                }

                return current;
            }
        }
    }
}
