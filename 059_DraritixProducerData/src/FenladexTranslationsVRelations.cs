namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexTranslationsV; no relation of it is known.
    /// </summary>
    public class FenladexTranslationsVRelations : RelationCollection
    {
        private static FenladexTranslationsVRelations current;

        private FenladexTranslationsVRelations()
            : base()
        {
        }

        public static FenladexTranslationsVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexTranslationsVRelations();
                }

                return current;
            }
        }
    }
}
