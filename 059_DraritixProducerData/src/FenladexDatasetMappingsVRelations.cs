namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexDatasetMappingsV; no relation of it is known.
    /// </summary>
    public class FenladexDatasetMappingsVRelations : RelationCollection
    {
        private static FenladexDatasetMappingsVRelations current;

        private FenladexDatasetMappingsVRelations()
            : base()
        {
        }

        public static FenladexDatasetMappingsVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexDatasetMappingsVRelations();
                }

                return current;
            }
        }
    }
}
