/*
 * Gives FenladexWebMenuFunctionsR a single relation collection, created on the first read of
 * Current; its constructor registers nothing, so lookups find no relation.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexWebMenuFunctionsR; no relation of it is known.
    /// </summary>
    public class FenladexWebMenuFunctionsRRelations : RelationCollection
    {
        private static FenladexWebMenuFunctionsRRelations current;

        private FenladexWebMenuFunctionsRRelations()
            : base()
        {
        }

        public static FenladexWebMenuFunctionsRRelations Current
        {
            get
            {
                // The first read creates the instance; later reads return the stored one.
                if (current == null)
                {
                    current = new FenladexWebMenuFunctionsRRelations();
                }

                return current;
            }
        }
    }
}
