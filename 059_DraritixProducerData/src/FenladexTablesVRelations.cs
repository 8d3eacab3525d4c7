namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexTablesV; no relation of it is known.
    /// </summary>
    public class FenladexTablesVRelations : RelationCollection
    {
        private static FenladexTablesVRelations current;

        private FenladexTablesVRelations()
            : base()
        {
            // The relations that the screens follow: to the rows that hold this row's key, and from the row whose key this row holds.
            this.AddSafe("TbeFromFenladexApplicationsVUsingApnId", new EntityRelation("TbeFromFenladexApplicationsVUsingApnId", false, DataContext.Current.FenladexTablesVFactory, new EntityField[] { FenladexTablesVFields.Current.apn_id }, "FenladexTablesV", DataContext.Current.FenladexApplicationsVFactory, new EntityField[] { FenladexApplicationsVFields.Current.apn_id }, "FenladexApplicationsV"));
            this.AddSafe("TbeToFenladexAttributeRulesVUsingTbeId", new EntityRelation("TbeToFenladexAttributeRulesVUsingTbeId", true, DataContext.Current.FenladexTablesVFactory, new EntityField[] { FenladexTablesVFields.Current.tbe_id }, "FenladexTablesV", DataContext.Current.FenladexAttributeRulesVFactory, new EntityField[] { FenladexAttributeRulesVFields.Current.tbe_id }, "FenladexAttributeRulesV"));
            this.AddSafe("TbeToFenladexIndexesVUsingTbeId", new EntityRelation("TbeToFenladexIndexesVUsingTbeId", true, DataContext.Current.FenladexTablesVFactory, new EntityField[] { FenladexTablesVFields.Current.tbe_id }, "FenladexTablesV", DataContext.Current.FenladexIndexesVFactory, new EntityField[] { FenladexIndexesVFields.Current.tbe_id }, "FenladexIndexesV"));
            this.AddSafe("TbeToFenladexTableColumnsVUsingTbeId", new EntityRelation("TbeToFenladexTableColumnsVUsingTbeId", true, DataContext.Current.FenladexTablesVFactory, new EntityField[] { FenladexTablesVFields.Current.tbe_id }, "FenladexTablesV", DataContext.Current.FenladexTableColumnsVFactory, new EntityField[] { FenladexTableColumnsVFields.Current.tbe_id }, "FenladexTableColumnsV"));
            this.AddSafe("TbeToFenladexViewElementsVUsingTbeId", new EntityRelation("TbeToFenladexViewElementsVUsingTbeId", true, DataContext.Current.FenladexTablesVFactory, new EntityField[] { FenladexTablesVFields.Current.tbe_id }, "FenladexTablesV", DataContext.Current.FenladexViewElementsVFactory, new EntityField[] { FenladexViewElementsVFields.Current.tbe_id }, "FenladexViewElementsV"));
        }

        public static FenladexTablesVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexTablesVRelations();
                }

                return current;
            }
        }

        /// <summary>
        /// The relation from FenladexTablesV to the FenladexApplicationsV row whose apn_id it holds.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation TbeFromFenladexApplicationsVUsingApnId => this["TbeFromFenladexApplicationsVUsingApnId"];

        /// <summary>
        /// The relation from FenladexTablesV to the FenladexAttributeRulesV rows that hold its tbe_id.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation TbeToFenladexAttributeRulesVUsingTbeId => this["TbeToFenladexAttributeRulesVUsingTbeId"];

        /// <summary>
        /// The relation from FenladexTablesV to the FenladexIndexesV rows that hold its tbe_id.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation TbeToFenladexIndexesVUsingTbeId => this["TbeToFenladexIndexesVUsingTbeId"];

        /// <summary>
        /// The relation from FenladexTablesV to the FenladexTableColumnsV rows that hold its tbe_id.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation TbeToFenladexTableColumnsVUsingTbeId => this["TbeToFenladexTableColumnsVUsingTbeId"];

        /// <summary>
        /// The relation from FenladexTablesV to the FenladexViewElementsV rows that hold its tbe_id.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation TbeToFenladexViewElementsVUsingTbeId => this["TbeToFenladexViewElementsVUsingTbeId"];
    }
}
