/*
 * Supplies a single shared, empty relation collection for FenladexPreLoadR, created on the first
 * read of Current; its constructor registers no relation.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexPreLoadR; no relation of it is known.
    /// </summary>
    public class FenladexPreLoadRRelations : RelationCollection
    {
        private static FenladexPreLoadRRelations current;

        /// <summary>
        /// Private, so Current is the only way to get an instance.
        /// </summary>
        private FenladexPreLoadRRelations()
            : base()
        {
        }

        public static FenladexPreLoadRRelations Current
        {
            get
            {
                // Creates the instance on the first read and returns that same object after that.
                if (current == null)
                {
                    current = new FenladexPreLoadRRelations();
                }

                return current;
            }
        }
    }
}
