namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexPartitionsV; no relation of it is known.
    /// </summary>
    public class FenladexPartitionsVRelations : RelationCollection
    {
        private static FenladexPartitionsVRelations current;

        private FenladexPartitionsVRelations()
            : base()
        {
        }

        public static FenladexPartitionsVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexPartitionsVRelations();
                }

                return current;
            }
        }
    }
}
