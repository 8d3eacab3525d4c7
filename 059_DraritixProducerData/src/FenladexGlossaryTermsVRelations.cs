namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexGlossaryTermsV; no relation of it is known.
    /// </summary>
    public class FenladexGlossaryTermsVRelations : RelationCollection
    {
        private static FenladexGlossaryTermsVRelations current;

        private FenladexGlossaryTermsVRelations()
            : base()
        {
        }

        public static FenladexGlossaryTermsVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexGlossaryTermsVRelations();
                }

                return current;
            }
        }
    }
}
