/*
 * Supplies a single shared relation collection for FenladexQuerytoolTemplatesR, created on the
 * first read of Current and left without any registered relation.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexQuerytoolTemplatesR; no relation of it is known.
    /// </summary>
    public class FenladexQuerytoolTemplatesRRelations : RelationCollection
    {
        private static FenladexQuerytoolTemplatesRRelations current;

        /// <summary>
        /// Private, so no code outside the class can create a second collection.
        /// </summary>
        private FenladexQuerytoolTemplatesRRelations()
            : base()
        {
        }

        public static FenladexQuerytoolTemplatesRRelations Current
        {
            get
            {
                // Creates the instance lazily on the first read of Current and reuses it for every
                // read after that.
                if (current == null)
                {
                    current = new FenladexQuerytoolTemplatesRRelations();
                }

                return current;
            }
        }
    }
}
