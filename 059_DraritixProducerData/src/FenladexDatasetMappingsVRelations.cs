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
            // The relations that the screens follow: to the rows that hold this row's key, and from the row whose key this row holds.
            this.AddSafe("DmgFromFenladexDatasetsVUsingDstId", new EntityRelation("DmgFromFenladexDatasetsVUsingDstId", false, DataContext.Current.FenladexDatasetMappingsVFactory, new EntityField[] { FenladexDatasetMappingsVFields.Current.dst_id }, "FenladexDatasetMappingsV", DataContext.Current.FenladexDatasetsVFactory, new EntityField[] { FenladexDatasetsVFields.Current.dst_id }, "FenladexDatasetsV"));
            this.AddSafe("DmgFromFenladexViewsVUsingViwId", new EntityRelation("DmgFromFenladexViewsVUsingViwId", false, DataContext.Current.FenladexDatasetMappingsVFactory, new EntityField[] { FenladexDatasetMappingsVFields.Current.viw_id }, "FenladexDatasetMappingsV", DataContext.Current.FenladexViewsVFactory, new EntityField[] { FenladexViewsVFields.Current.viw_id }, "FenladexViewsV"));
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

        /// <summary>
        /// The relation from FenladexDatasetMappingsV to the FenladexDatasetsV row whose dst_id it holds.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation DmgFromFenladexDatasetsVUsingDstId => this["DmgFromFenladexDatasetsVUsingDstId"];

        /// <summary>
        /// The relation from FenladexDatasetMappingsV to the FenladexViewsV row whose viw_id it holds.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation DmgFromFenladexViewsVUsingViwId => this["DmgFromFenladexViewsVUsingViwId"];
    }
}
