namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexDatasetRowsV; no relation of it is known.
    /// </summary>
    public class FenladexDatasetRowsVRelations : RelationCollection
    {
        private static FenladexDatasetRowsVRelations current;

        private FenladexDatasetRowsVRelations()
            : base()
        {
        }

        public static FenladexDatasetRowsVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexDatasetRowsVRelations();
                }

                return current;
            }
        }
    }
}
