/*
 * Defines three relation collections, each created lazily as a single instance and reached through
 * its static Current property. On first access a private constructor registers EntityRelation
 * objects with AddSafe under string keys. Each relation is built from factories on
 * DataContext.Current and from the singletons of the matching Fields classes. The typed properties
 * then fetch those relations back through the collection's indexer, using the same key. Because
 * the constructors read DataContext.Current and the Fields singletons, these must be usable before
 * any Current property here is first read.
 */
namespace Draritix.Producer.Data {
    using Draritix.Data;

    /// <summary>
    /// Relations between the users view entity and four other views, each matched on usr_code on
    /// both sides.
    /// </summary>
    public class FenladexUsersVRelations : RelationCollection {
        /// <summary>
        /// Holds the single instance; stays null until Current is first read.
        /// </summary>
        private static FenladexUsersVRelations current;

        /// <summary>
        /// Private, so instances come only through Current. It registers four relations of the same
        /// shape, which differ only in the related view's factory and its usr_code field.
        /// </summary>
        private FenladexUsersVRelations()
        {
            // The key given to AddSafe repeats the relation's own name and the string that the
            // matching property reads back; all three must stay identical for the property to find
            // this entry. Here the related view's factory and field come first, and the users
            // factory and field come second, with the label Users between the two field lists.
            this.AddSafe("UsrToFenladexApplicationUsersVUsingUsrId", 
                new EntityRelation(
                    "UsrToFenladexApplicationUsersVUsingUsrId",
                    true,
                    DataContext.Current.FenladexApplicationUsersVFactory,
                    new EntityField[] {
                        FenladexApplicationUsersVFields.Current.usr_code,
                    },
                    "Users",
                    DataContext.Current.FenladexUsersVFactory,
                    new EntityField[] {
                        FenladexUsersVFields.Current.usr_code,
                    },
                    "450"
                )
            );
            // Same layout as the entry above, with the context settings view as the related side.
            this.AddSafe("UsrToFenladexContextSettingsVUsingUsrId", 
                new EntityRelation(
                    "UsrToFenladexContextSettingsVUsingUsrId",
                    true,
                    DataContext.Current.FenladexContextSettingsVFactory,
                    new EntityField[] {
                        FenladexContextSettingsVFields.Current.usr_code,
                    },
                    "Users",
                    DataContext.Current.FenladexUsersVFactory,
                    new EntityField[] {
                        FenladexUsersVFields.Current.usr_code,
                    },
                    "450"
                )
            );
            this.AddSafe("UsrToFenladexPartitionUsersVUsingUsrId", 
                new EntityRelation(
                    "UsrToFenladexPartitionUsersVUsingUsrId",
                    true,
                    DataContext.Current.FenladexPartitionUsersVFactory,
                    new EntityField[] {
                        FenladexPartitionUsersVFields.Current.usr_code,
                    },
                    "Users",
                    DataContext.Current.FenladexUsersVFactory,
                    new EntityField[] {
                        FenladexUsersVFields.Current.usr_code,
                    },
                    "450"
                )
            );
            this.AddSafe("UsrToFenladexUserRolesVUsingUsrId", 
                new EntityRelation(
                    "UsrToFenladexUserRolesVUsingUsrId",
                    true,
                    DataContext.Current.FenladexUserRolesVFactory,
                    new EntityField[] {
                        FenladexUserRolesVFields.Current.usr_code,
                    },
                    "Users",
                    DataContext.Current.FenladexUsersVFactory,
                    new EntityField[] {
                        FenladexUsersVFields.Current.usr_code,
                    },
                    "450"
                )
            );
        }

        /// <summary>
        /// Builds the collection on the first read and returns that same instance on every later
        /// read, so the constructor's registrations run only once per instance.
        /// </summary>
        public static FenladexUsersVRelations Current {
            get {
                if (current == null) {
                    current = new FenladexUsersVRelations();
                }
                return current;
            }
        }

        /// <summary>
        /// 1:MANY relation from v_fenladex_users to v_fenladex_application_users
        ///
        ///Visible: False
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation UsrToFenladexApplicationUsersVUsingUsrId {
            // Reads the entry that the constructor stored under this exact key.
            get {
                return this["UsrToFenladexApplicationUsersVUsingUsrId"];
            }
        }

        /// <summary>
        /// 1:MANY relation from v_fenladex_users to v_fenladex_context_settings
        ///
        ///Visible: False
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation UsrToFenladexContextSettingsVUsingUsrId {
            get {
                return this["UsrToFenladexContextSettingsVUsingUsrId"];
            }
        }

        /// <summary>
        /// 1:MANY relation from v_fenladex_users to v_fenladex_partition_users
        ///
        ///Visible: False
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation UsrToFenladexPartitionUsersVUsingUsrId {
            get {
                return this["UsrToFenladexPartitionUsersVUsingUsrId"];
            }
        }

        /// <summary>
        /// 1:MANY relation from v_fenladex_users to v_fenladex_user_roles
        ///
        ///Visible: False
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation UsrToFenladexUserRolesVUsingUsrId {
            get {
                return this["UsrToFenladexUserRolesVUsingUsrId"];
            }
        }
    }

    /// <summary>
    /// A relation collection for the picklist entity that registers no relations.
    /// </summary>
    public class FenladexUsrPicklistRRelations : RelationCollection {
        private static FenladexUsrPicklistRRelations current;

        /// <summary>
        /// The body is empty, so this collection holds no entries; only Current creates it.
        /// </summary>
        private FenladexUsrPicklistRRelations()
        {
        }

        /// <summary>
        /// Same lazy pattern as the other collections: the first read constructs the instance and
        /// later reads return it.
        /// </summary>
        public static FenladexUsrPicklistRRelations Current {
            get {
                if (current == null) {
                    current = new FenladexUsrPicklistRRelations();
                }
                return current;
            }
        }
    }

    /// <summary>
    /// Relations from the view columns entity to table columns, view elements and views, each
    /// matched on a key made of several fields.
    /// </summary>
    public class FenladexViewColumnsVRelations : RelationCollection {
        private static FenladexViewColumnsVRelations current;

        /// <summary>
        /// Unlike the users collection, the view columns factory and fields come first here and the
        /// other entity comes second. The label ViewColumns follows the view columns fields.
        /// </summary>
        private FenladexViewColumnsVRelations()
        {
            // Three fields on each side, listed in corresponding order: apn_tbe_code beside
            // apn_code, tbe_code beside tbe_code, and tcn_name beside tcn_name. Reordering one
            // array without the other would change which fields face each other.
            this.AddSafe("VcnFromFenladexTableColumnsVUsingTcnId", 
                new EntityRelation(
                    "VcnFromFenladexTableColumnsVUsingTcnId",
                    true,
                    DataContext.Current.FenladexViewColumnsVFactory,
                    new EntityField[] {
                        FenladexViewColumnsVFields.Current.apn_tbe_code,
                        FenladexViewColumnsVFields.Current.tbe_code,
                        FenladexViewColumnsVFields.Current.tcn_name,
                    },
                    "ViewColumns",
                    DataContext.Current.FenladexTableColumnsVFactory,
                    new EntityField[] {
                        FenladexTableColumnsVFields.Current.apn_code,
                        FenladexTableColumnsVFields.Current.tbe_code,
                        FenladexTableColumnsVFields.Current.tcn_name,
                    },
                    "750"
                )
            );
            // Again three fields per side. apn_vet_code stands opposite apn_viw_code and
            // viw_vet_code opposite viw_code, so the column's element reference fields face the
            // element's own code fields; vet_seq appears on both sides.
            this.AddSafe("VcnFromFenladexViewElementsVUsingVetId", 
                new EntityRelation(
                    "VcnFromFenladexViewElementsVUsingVetId",
                    true,
                    DataContext.Current.FenladexViewColumnsVFactory,
                    new EntityField[] {
                        FenladexViewColumnsVFields.Current.apn_vet_code,
                        FenladexViewColumnsVFields.Current.viw_vet_code,
                        FenladexViewColumnsVFields.Current.vet_seq,
                    },
                    "ViewColumns",
                    DataContext.Current.FenladexViewElementsVFactory,
                    new EntityField[] {
                        FenladexViewElementsVFields.Current.apn_viw_code,
                        FenladexViewElementsVFields.Current.viw_code,
                        FenladexViewElementsVFields.Current.vet_seq,
                    },
                    "750"
                )
            );
            // Only two fields per side here: apn_viw_code and viw_code against apn_code and
            // viw_code.
            this.AddSafe("VcnFromFenladexViewsVUsingViwId", 
                new EntityRelation(
                    "VcnFromFenladexViewsVUsingViwId",
                    true,
                    DataContext.Current.FenladexViewColumnsVFactory,
                    new EntityField[] {
                        FenladexViewColumnsVFields.Current.apn_viw_code,
                        FenladexViewColumnsVFields.Current.viw_code,
                    },
                    "ViewColumns",
                    DataContext.Current.FenladexViewsVFactory,
                    new EntityField[] {
                        FenladexViewsVFields.Current.apn_code,
                        FenladexViewsVFields.Current.viw_code,
                    },
                    "750"
                )
            );
        }

        /// <summary>
        /// The first read runs the constructor, which registers all three relations; every later
        /// read returns that same instance.
        /// </summary>
        public static FenladexViewColumnsVRelations Current {
            get {
                if (current == null) {
                    current = new FenladexViewColumnsVRelations();
                }
                return current;
            }
        }

        /// <summary>
        /// 1:MANY relation from v_fenladex_view_columns to v_fenladex_table_columns
        ///
        ///Displayname: Referenced Table_Columns
        ///
        ///Visible: False
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation VcnFromFenladexTableColumnsVUsingTcnId {
            // Returns the table columns relation, registered under this key in the constructor.
            get {
                return this["VcnFromFenladexTableColumnsVUsingTcnId"];
            }
        }

        /// <summary>
        /// 1:MANY relation from v_fenladex_view_columns to v_fenladex_view_elements
        ///
        ///Displayname: Based on view element
        ///
        ///Visible: False
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation VcnFromFenladexViewElementsVUsingVetId {
            // Returns the view elements relation; the key must match the one passed to AddSafe.
            get {
                return this["VcnFromFenladexViewElementsVUsingVetId"];
            }
        }

        /// <summary>
        /// 1:MANY relation from v_fenladex_view_columns to v_fenladex_views
        ///
        ///Displayname: Columns
        ///
        ///Visible: False
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EntityRelation VcnFromFenladexViewsVUsingViwId {
            // Returns the views relation, the one matched on two fields rather than three.
            get {
                return this["VcnFromFenladexViewsVUsingViwId"];
            }
        }
    }
}
