namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexCodesV; no relation of it is known.
    /// </summary>
    public class FenladexCodesVRelations : RelationCollection
    {
        private static FenladexCodesVRelations current;

        private FenladexCodesVRelations()
            : base()
        {
        }

        public static FenladexCodesVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexCodesVRelations();
                }

                return current;
            }
        }
    }
}
