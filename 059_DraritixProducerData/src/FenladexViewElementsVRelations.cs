namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexViewElementsV; no relation of it is known.
    /// </summary>
    public class FenladexViewElementsVRelations : RelationCollection
    {
        private static FenladexViewElementsVRelations current;

        private FenladexViewElementsVRelations()
            : base()
        {
            // The relations that the screens follow: to the rows that hold this row's key, and from the row whose key this row holds.
            this.AddSafe("VetFromFenladexTablesVUsingTbeId", new EntityRelation("VetFromFenladexTablesVUsingTbeId", false, DataContext.Current.FenladexViewElementsVFactory, new EntityField[] { FenladexViewElementsVFields.Current.tbe_id }, "FenladexViewElementsV", DataContext.Current.FenladexTablesVFactory, new EntityField[] { FenladexTablesVFields.Current.tbe_id }, "FenladexTablesV"));
            this.AddSafe("VetFromFenladexViewsVUsingViwId", new EntityRelation("VetFromFenladexViewsVUsingViwId", false, DataContext.Current.FenladexViewElementsVFactory, new EntityField[] { FenladexViewElementsVFields.Current.viw_id }, "FenladexViewElementsV", DataContext.Current.FenladexViewsVFactory, new EntityField[] { FenladexViewsVFields.Current.viw_id }, "FenladexViewsV"));
        }

        public static FenladexViewElementsVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexViewElementsVRelations();
                }

                return current;
            }
        }

        /// <summary>
        /// The relation from FenladexViewElementsV to the FenladexTablesV row whose tbe_id it holds.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation VetFromFenladexTablesVUsingTbeId => this["VetFromFenladexTablesVUsingTbeId"];

        /// <summary>
        /// The relation from FenladexViewElementsV to the FenladexViewsV row whose viw_id it holds.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation VetFromFenladexViewsVUsingViwId => this["VetFromFenladexViewsVUsingViwId"];
    }
}
