/*
 * Keeps one shared relation collection for FenladexTranslationsSmokeR, built by Current on first
 * access and reused after that. The private constructor registers no relations itself, so only the
 * base constructor decides what the collection starts with.
 */
namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexTranslationsSmokeR; no relation of it is known.
    /// </summary>
    public class FenladexTranslationsSmokeRRelations : RelationCollection
    {
        private static FenladexTranslationsSmokeRRelations current;

        private FenladexTranslationsSmokeRRelations()
            : base()
        {
        }

        public static FenladexTranslationsSmokeRRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexTranslationsSmokeRRelations();
                }

                return current;
            }
        }
    }
}
