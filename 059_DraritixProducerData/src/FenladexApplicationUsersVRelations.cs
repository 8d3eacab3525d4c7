namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexApplicationUsersV; no relation of it is known.
    /// </summary>
    public class FenladexApplicationUsersVRelations : RelationCollection
    {
        private static FenladexApplicationUsersVRelations current;

        private FenladexApplicationUsersVRelations()
            : base()
        {
            // The relations that the screens follow: to the rows that hold this row's key, and from the row whose key this row holds.
            this.AddSafe("AurFromFenladexApplicationsVUsingApnId", new EntityRelation("AurFromFenladexApplicationsVUsingApnId", false, DataContext.Current.FenladexApplicationUsersVFactory, new EntityField[] { FenladexApplicationUsersVFields.Current.apn_id }, "FenladexApplicationUsersV", DataContext.Current.FenladexApplicationsVFactory, new EntityField[] { FenladexApplicationsVFields.Current.apn_id }, "FenladexApplicationsV"));
            this.AddSafe("AurFromFenladexUsersVUsingUsrId", new EntityRelation("AurFromFenladexUsersVUsingUsrId", false, DataContext.Current.FenladexApplicationUsersVFactory, new EntityField[] { FenladexApplicationUsersVFields.Current.usr_id }, "FenladexApplicationUsersV", DataContext.Current.FenladexUsersVFactory, new EntityField[] { FenladexUsersVFields.Current.usr_id }, "FenladexUsersV"));
        }

        public static FenladexApplicationUsersVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexApplicationUsersVRelations();
                }

                return current;
            }
        }

        /// <summary>
        /// The relation from FenladexApplicationUsersV to the FenladexApplicationsV row whose apn_id it holds.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation AurFromFenladexApplicationsVUsingApnId => this["AurFromFenladexApplicationsVUsingApnId"];

        /// <summary>
        /// The relation from FenladexApplicationUsersV to the FenladexUsersV row whose usr_id it holds.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation AurFromFenladexUsersVUsingUsrId => this["AurFromFenladexUsersVUsingUsrId"];
    }
}
