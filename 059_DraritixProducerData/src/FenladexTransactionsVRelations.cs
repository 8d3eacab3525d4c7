/*
 * Gives FenladexTransactionsV a relation collection that the constructor leaves empty, reached
 * through a single shared instance.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexTransactionsV; no relation of it is known.
    /// </summary>
    public class FenladexTransactionsVRelations : RelationCollection
    {
        private static FenladexTransactionsVRelations current;

        private FenladexTransactionsVRelations()
            : base()
        {
        }

        /// <summary>
        /// The constructor is private, so this instance, built on first read, is the only one.
        /// </summary>
        public static FenladexTransactionsVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexTransactionsVRelations();
                }

                return current;
            }
        }
    }
}
