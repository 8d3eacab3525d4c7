namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexModulesV; no relation of it is known.
    /// </summary>
    public class FenladexModulesVRelations : RelationCollection
    {
        private static FenladexModulesVRelations current;

        private FenladexModulesVRelations()
            : base()
        {
            // The relations that the screens follow: to the rows that hold this row's key, and from the row whose key this row holds.
            this.AddSafe("MdeFromFenladexApplicationsVUsingApnId", new EntityRelation("MdeFromFenladexApplicationsVUsingApnId", false, DataContext.Current.FenladexModulesVFactory, new EntityField[] { FenladexModulesVFields.Current.apn_id }, "FenladexModulesV", DataContext.Current.FenladexApplicationsVFactory, new EntityField[] { FenladexApplicationsVFields.Current.apn_id }, "FenladexApplicationsV"));
            this.AddSafe("MdeFromFenladexModuleLanguagesVUsingMleId", new EntityRelation("MdeFromFenladexModuleLanguagesVUsingMleId", false, DataContext.Current.FenladexModulesVFactory, new EntityField[] { FenladexModulesVFields.Current.mle_id }, "FenladexModulesV", DataContext.Current.FenladexModuleLanguagesVFactory, new EntityField[] { FenladexModuleLanguagesVFields.Current.mle_id }, "FenladexModuleLanguagesV"));
            this.AddSafe("MdeToFenladexModuleParametersVUsingMdeId", new EntityRelation("MdeToFenladexModuleParametersVUsingMdeId", true, DataContext.Current.FenladexModulesVFactory, new EntityField[] { FenladexModulesVFields.Current.mde_id }, "FenladexModulesV", DataContext.Current.FenladexModuleParametersVFactory, new EntityField[] { FenladexModuleParametersVFields.Current.mde_id }, "FenladexModuleParametersV"));
            this.AddSafe("MdeToFenladexModuleViewUsagesVUsingMdeId", new EntityRelation("MdeToFenladexModuleViewUsagesVUsingMdeId", true, DataContext.Current.FenladexModulesVFactory, new EntityField[] { FenladexModulesVFields.Current.mde_id }, "FenladexModulesV", DataContext.Current.FenladexModuleViewUsagesVFactory, new EntityField[] { FenladexModuleViewUsagesVFields.Current.mde_id }, "FenladexModuleViewUsagesV"));
            this.AddSafe("MdeToFenladexViewsVUsingMdePeId", new EntityRelation("MdeToFenladexViewsVUsingMdePeId", true, DataContext.Current.FenladexModulesVFactory, new EntityField[] { FenladexModulesVFields.Current.mde_id }, "FenladexModulesV", DataContext.Current.FenladexViewsVFactory, new EntityField[] { FenladexViewsVFields.Current.mde_pe_id }, "FenladexViewsV"));
        }

        public static FenladexModulesVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexModulesVRelations();
                }

                return current;
            }
        }

        /// <summary>
        /// The relation from FenladexModulesV to the FenladexApplicationsV row whose apn_id it holds.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation MdeFromFenladexApplicationsVUsingApnId => this["MdeFromFenladexApplicationsVUsingApnId"];

        /// <summary>
        /// The relation from FenladexModulesV to the FenladexModuleLanguagesV row whose mle_id it holds.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation MdeFromFenladexModuleLanguagesVUsingMleId => this["MdeFromFenladexModuleLanguagesVUsingMleId"];

        /// <summary>
        /// The relation from FenladexModulesV to the FenladexModuleParametersV rows that hold its mde_id.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation MdeToFenladexModuleParametersVUsingMdeId => this["MdeToFenladexModuleParametersVUsingMdeId"];

        /// <summary>
        /// The relation from FenladexModulesV to the FenladexModuleViewUsagesV rows that hold its mde_id.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation MdeToFenladexModuleViewUsagesVUsingMdeId => this["MdeToFenladexModuleViewUsagesVUsingMdeId"];

        /// <summary>
        /// The relation from FenladexModulesV to the FenladexViewsV rows whose mde_pe_id holds its mde_id.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation MdeToFenladexViewsVUsingMdePeId => this["MdeToFenladexViewsVUsingMdePeId"];
    }
}
