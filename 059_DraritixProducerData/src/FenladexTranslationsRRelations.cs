/*
 * Holds the relations of FenladexTranslationsR, which the constructor leaves empty, behind one
 * shared instance.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexTranslationsR; no relation of it is known.
    /// </summary>
    public class FenladexTranslationsRRelations : RelationCollection
    {
        private static FenladexTranslationsRRelations current;

        private FenladexTranslationsRRelations()
            : base()
        {
        }

        /// <summary>
        /// The constructor is private, so this lazily built instance is the only one.
        /// </summary>
        public static FenladexTranslationsRRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexTranslationsRRelations();
                }

                return current;
            }
        }
    }
}
