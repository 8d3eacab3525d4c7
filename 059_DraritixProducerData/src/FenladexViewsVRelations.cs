namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexViewsV; no relation of it is known.
    /// </summary>
    public class FenladexViewsVRelations : RelationCollection
    {
        private static FenladexViewsVRelations current;

        private FenladexViewsVRelations()
            : base()
        {
            // The relations that the screens follow: to the rows that hold this row's key, and from the row whose key this row holds.
            this.AddSafe("ViwFromFenladexApplicationsVUsingApnId", new EntityRelation("ViwFromFenladexApplicationsVUsingApnId", false, DataContext.Current.FenladexViewsVFactory, new EntityField[] { FenladexViewsVFields.Current.apn_id }, "FenladexViewsV", DataContext.Current.FenladexApplicationsVFactory, new EntityField[] { FenladexApplicationsVFields.Current.apn_id }, "FenladexApplicationsV"));
            this.AddSafe("ViwToFenladexDatasetMappingsVUsingViwId", new EntityRelation("ViwToFenladexDatasetMappingsVUsingViwId", true, DataContext.Current.FenladexViewsVFactory, new EntityField[] { FenladexViewsVFields.Current.viw_id }, "FenladexViewsV", DataContext.Current.FenladexDatasetMappingsVFactory, new EntityField[] { FenladexDatasetMappingsVFields.Current.viw_id }, "FenladexDatasetMappingsV"));
            this.AddSafe("ViwToFenladexModuleViewUsagesVUsingViwId", new EntityRelation("ViwToFenladexModuleViewUsagesVUsingViwId", true, DataContext.Current.FenladexViewsVFactory, new EntityField[] { FenladexViewsVFields.Current.viw_id }, "FenladexViewsV", DataContext.Current.FenladexModuleViewUsagesVFactory, new EntityField[] { FenladexModuleViewUsagesVFields.Current.viw_id }, "FenladexModuleViewUsagesV"));
            this.AddSafe("ViwToFenladexViewColumnsVUsingViwId", new EntityRelation("ViwToFenladexViewColumnsVUsingViwId", true, DataContext.Current.FenladexViewsVFactory, new EntityField[] { FenladexViewsVFields.Current.viw_id }, "FenladexViewsV", DataContext.Current.FenladexViewColumnsVFactory, new EntityField[] { FenladexViewColumnsVFields.Current.viw_id }, "FenladexViewColumnsV"));
            this.AddSafe("ViwToFenladexViewElementsVUsingViwId", new EntityRelation("ViwToFenladexViewElementsVUsingViwId", true, DataContext.Current.FenladexViewsVFactory, new EntityField[] { FenladexViewsVFields.Current.viw_id }, "FenladexViewsV", DataContext.Current.FenladexViewElementsVFactory, new EntityField[] { FenladexViewElementsVFields.Current.viw_id }, "FenladexViewElementsV"));
            this.AddSafe("ViwFromFenladexModulesVUsingMdePeId", new EntityRelation("ViwFromFenladexModulesVUsingMdePeId", false, DataContext.Current.FenladexViewsVFactory, new EntityField[] { FenladexViewsVFields.Current.mde_pe_id }, "FenladexViewsV", DataContext.Current.FenladexModulesVFactory, new EntityField[] { FenladexModulesVFields.Current.mde_id }, "FenladexModulesV"));
        }

        public static FenladexViewsVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexViewsVRelations();
                }

                return current;
            }
        }

        /// <summary>
        /// The relation from FenladexViewsV to the FenladexApplicationsV row whose apn_id it holds.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation ViwFromFenladexApplicationsVUsingApnId => this["ViwFromFenladexApplicationsVUsingApnId"];

        /// <summary>
        /// The relation from FenladexViewsV to the FenladexDatasetMappingsV rows that hold its viw_id.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation ViwToFenladexDatasetMappingsVUsingViwId => this["ViwToFenladexDatasetMappingsVUsingViwId"];

        /// <summary>
        /// The relation from FenladexViewsV to the FenladexModuleViewUsagesV rows that hold its viw_id.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation ViwToFenladexModuleViewUsagesVUsingViwId => this["ViwToFenladexModuleViewUsagesVUsingViwId"];

        /// <summary>
        /// The relation from FenladexViewsV to the FenladexViewColumnsV rows that hold its viw_id.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation ViwToFenladexViewColumnsVUsingViwId => this["ViwToFenladexViewColumnsVUsingViwId"];

        /// <summary>
        /// The relation from FenladexViewsV to the FenladexViewElementsV rows that hold its viw_id.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation ViwToFenladexViewElementsVUsingViwId => this["ViwToFenladexViewElementsVUsingViwId"];

        /// <summary>
        /// The relation from FenladexViewsV to the FenladexModulesV row whose mde_id its mde_pe_id holds.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation ViwFromFenladexModulesVUsingMdePeId => this["ViwFromFenladexModulesVUsingMdePeId"];
    }
}
