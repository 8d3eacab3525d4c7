/*
 * Keeps one shared RelationCollection for FenladexMveColumnsR that adds no relations, reached
 * through Current. The private constructor means no other instance can be made.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexMveColumnsR; no relation of it is known.
    /// </summary>
    public class FenladexMveColumnsRRelations : RelationCollection
    {
        private static FenladexMveColumnsRRelations current;

        private FenladexMveColumnsRRelations()
            : base()
        {
        }

        public static FenladexMveColumnsRRelations Current
        {
            get
            {
                // The first read creates the instance, and every later read returns that same
                // object.
                if (current == null)
                {
                    current = new FenladexMveColumnsRRelations();
                }

                return current;
            }
        }
    }
}
