namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexIndexesV; no relation of it is known.
    /// </summary>
    public class FenladexIndexesVRelations : RelationCollection
    {
        private static FenladexIndexesVRelations current;

        private FenladexIndexesVRelations()
            : base()
        {
            // The relations that the screens follow: to the rows that hold this row's key, and from the row whose key this row holds.
            this.AddSafe("IdxFromFenladexTablesVUsingTbeId", new EntityRelation("IdxFromFenladexTablesVUsingTbeId", false, DataContext.Current.FenladexIndexesVFactory, new EntityField[] { FenladexIndexesVFields.Current.tbe_id }, "FenladexIndexesV", DataContext.Current.FenladexTablesVFactory, new EntityField[] { FenladexTablesVFields.Current.tbe_id }, "FenladexTablesV"));
            this.AddSafe("IdxToFenladexIndexColumnsVUsingIdxId", new EntityRelation("IdxToFenladexIndexColumnsVUsingIdxId", true, DataContext.Current.FenladexIndexesVFactory, new EntityField[] { FenladexIndexesVFields.Current.idx_id }, "FenladexIndexesV", DataContext.Current.FenladexIndexColumnsVFactory, new EntityField[] { FenladexIndexColumnsVFields.Current.idx_id }, "FenladexIndexColumnsV"));
        }

        public static FenladexIndexesVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexIndexesVRelations();
                }

                return current;
            }
        }

        /// <summary>
        /// The relation from FenladexIndexesV to the FenladexTablesV row whose tbe_id it holds.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation IdxFromFenladexTablesVUsingTbeId => this["IdxFromFenladexTablesVUsingTbeId"];

        /// <summary>
        /// The relation from FenladexIndexesV to the FenladexIndexColumnsV rows that hold its idx_id.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation IdxToFenladexIndexColumnsVUsingIdxId => this["IdxToFenladexIndexColumnsVUsingIdxId"];
    }
}
