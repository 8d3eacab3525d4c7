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
            // The relations that the screens follow: to the rows that hold this row's key, and from the row whose key this row holds.
            this.AddSafe("DstFromFenladexApplicationsVUsingApnId", new EntityRelation("DstFromFenladexApplicationsVUsingApnId", false, DataContext.Current.FenladexDatasetsVFactory, new EntityField[] { FenladexDatasetsVFields.Current.apn_id }, "FenladexDatasetsV", DataContext.Current.FenladexApplicationsVFactory, new EntityField[] { FenladexApplicationsVFields.Current.apn_id }, "FenladexApplicationsV"));
            this.AddSafe("DstToFenladexDatasetMappingsVUsingDstId", new EntityRelation("DstToFenladexDatasetMappingsVUsingDstId", true, DataContext.Current.FenladexDatasetsVFactory, new EntityField[] { FenladexDatasetsVFields.Current.dst_id }, "FenladexDatasetsV", DataContext.Current.FenladexDatasetMappingsVFactory, new EntityField[] { FenladexDatasetMappingsVFields.Current.dst_id }, "FenladexDatasetMappingsV"));
            this.AddSafe("DstToFenladexDatasetRowsVUsingDstId", new EntityRelation("DstToFenladexDatasetRowsVUsingDstId", true, DataContext.Current.FenladexDatasetsVFactory, new EntityField[] { FenladexDatasetsVFields.Current.dst_id }, "FenladexDatasetsV", DataContext.Current.FenladexDatasetRowsVFactory, new EntityField[] { FenladexDatasetRowsVFields.Current.dst_id }, "FenladexDatasetRowsV"));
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

        /// <summary>
        /// The relation from FenladexDatasetsV to the FenladexApplicationsV row whose apn_id it holds.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation DstFromFenladexApplicationsVUsingApnId => this["DstFromFenladexApplicationsVUsingApnId"];

        /// <summary>
        /// The relation from FenladexDatasetsV to the FenladexDatasetMappingsV rows that hold its dst_id.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation DstToFenladexDatasetMappingsVUsingDstId => this["DstToFenladexDatasetMappingsVUsingDstId"];

        /// <summary>
        /// The relation from FenladexDatasetsV to the FenladexDatasetRowsV rows that hold its dst_id.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation DstToFenladexDatasetRowsVUsingDstId => this["DstToFenladexDatasetRowsVUsingDstId"];
    }
}
