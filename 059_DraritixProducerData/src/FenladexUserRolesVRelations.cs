namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Relation collection for FenladexUserRolesV; no relation of it is known.
    /// </summary>
    public class FenladexUserRolesVRelations : RelationCollection
    {
        private static FenladexUserRolesVRelations current;

        private FenladexUserRolesVRelations()
            : base()
        {
            // The relations that the screens follow: to the rows that hold this row's key, and from the row whose key this row holds.
            this.AddSafe("UreFromFenladexRolesVUsingRleId", new EntityRelation("UreFromFenladexRolesVUsingRleId", false, DataContext.Current.FenladexUserRolesVFactory, new EntityField[] { FenladexUserRolesVFields.Current.rle_id }, "FenladexUserRolesV", DataContext.Current.FenladexRolesVFactory, new EntityField[] { FenladexRolesVFields.Current.rle_id }, "FenladexRolesV"));
            this.AddSafe("UreFromFenladexUsersVUsingUsrId", new EntityRelation("UreFromFenladexUsersVUsingUsrId", false, DataContext.Current.FenladexUserRolesVFactory, new EntityField[] { FenladexUserRolesVFields.Current.usr_id }, "FenladexUserRolesV", DataContext.Current.FenladexUsersVFactory, new EntityField[] { FenladexUsersVFields.Current.usr_id }, "FenladexUsersV"));
        }

        public static FenladexUserRolesVRelations Current
        {
            get
            {
                if (current == null)
                {
                    current = new FenladexUserRolesVRelations();
                }

                return current;
            }
        }

        /// <summary>
        /// The relation from FenladexUserRolesV to the FenladexRolesV row whose rle_id it holds.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation UreFromFenladexRolesVUsingRleId => this["UreFromFenladexRolesVUsingRleId"];

        /// <summary>
        /// The relation from FenladexUserRolesV to the FenladexUsersV row whose usr_id it holds.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation UreFromFenladexUsersVUsingUsrId => this["UreFromFenladexUsersVUsingUsrId"];
    }
}
