namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexCodesV; no relation of it is known.
    /// </summary>
    public class FenladexCodesVRelations : RelationCollection
    {
        private static FenladexCodesVRelations current;

        private FenladexCodesVRelations()
            : base()
        {
            // The relations that the screens follow: to the rows that hold this row's key, and from the row whose key this row holds.
            this.AddSafe("CdeFromFenladexApplicationsVUsingApnId", new EntityRelation("CdeFromFenladexApplicationsVUsingApnId", false, DataContext.Current.FenladexCodesVFactory, new EntityField[] { FenladexCodesVFields.Current.apn_id }, "FenladexCodesV", DataContext.Current.FenladexApplicationsVFactory, new EntityField[] { FenladexApplicationsVFields.Current.apn_id }, "FenladexApplicationsV"));
            this.AddSafe("CdeToFenladexCodeValuesVUsingCdeId", new EntityRelation("CdeToFenladexCodeValuesVUsingCdeId", true, DataContext.Current.FenladexCodesVFactory, new EntityField[] { FenladexCodesVFields.Current.cde_id }, "FenladexCodesV", DataContext.Current.FenladexCodeValuesVFactory, new EntityField[] { FenladexCodeValuesVFields.Current.cde_id }, "FenladexCodeValuesV"));
        }

        public static FenladexCodesVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexCodesVRelations();
                }

                return current;
            }
        }

        /// <summary>
        /// The relation from FenladexCodesV to the FenladexApplicationsV row whose apn_id it holds.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation CdeFromFenladexApplicationsVUsingApnId => this["CdeFromFenladexApplicationsVUsingApnId"];

        /// <summary>
        /// The relation from FenladexCodesV to the FenladexCodeValuesV rows that hold its cde_id.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation CdeToFenladexCodeValuesVUsingCdeId => this["CdeToFenladexCodeValuesVUsingCdeId"];
    }
}
