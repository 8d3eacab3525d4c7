/*
 * Keeps one lazily created RelationCollection for FenladexWebUiR; the subclass adds no relation or
 * member beyond the Current accessor.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexWebUiR; no relation of it is known.
    /// </summary>
    public class FenladexWebUiRRelations : RelationCollection
    {
        /// <summary>
        /// Null until Current is first read, then holds the instance Current returns.
        /// </summary>
        private static FenladexWebUiRRelations current;

        private FenladexWebUiRRelations()
            : base()
        {
        }

        public static FenladexWebUiRRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexWebUiRRelations();
                }

                return current;
            }
        }
    }
}
