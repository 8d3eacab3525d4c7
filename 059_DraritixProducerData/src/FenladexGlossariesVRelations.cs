namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexGlossariesV; no relation of it is known.
    /// </summary>
    public class FenladexGlossariesVRelations : RelationCollection
    {
        private static FenladexGlossariesVRelations current;

        private FenladexGlossariesVRelations()
            : base()
        {
        }

        public static FenladexGlossariesVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexGlossariesVRelations();
                }

                return current;
            }
        }
    }
}
