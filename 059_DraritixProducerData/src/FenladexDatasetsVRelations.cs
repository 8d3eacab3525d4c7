namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexDatasetsV; no relation of it is known.
    /// </summary>
    public class FenladexDatasetsVRelations : RelationCollection
    {
        private static FenladexDatasetsVRelations current;

        private FenladexDatasetsVRelations()
            : base()
        {
        }

        public static FenladexDatasetsVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexDatasetsVRelations();
                }

                return current;
            }
        }
    }
}
