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
            // The relations that the screens follow: to the rows that hold this row's key, and from the row whose key this row holds.
            this.AddSafe("DrwFromFenladexDatasetsVUsingDstId", new EntityRelation("DrwFromFenladexDatasetsVUsingDstId", false, DataContext.Current.FenladexDatasetRowsVFactory, new EntityField[] { FenladexDatasetRowsVFields.Current.dst_id }, "FenladexDatasetRowsV", DataContext.Current.FenladexDatasetsVFactory, new EntityField[] { FenladexDatasetsVFields.Current.dst_id }, "FenladexDatasetsV"));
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

        /// <summary>
        /// The relation from FenladexDatasetRowsV to the FenladexDatasetsV row whose dst_id it holds.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation DrwFromFenladexDatasetsVUsingDstId => this["DrwFromFenladexDatasetsVUsingDstId"];
    }
}
