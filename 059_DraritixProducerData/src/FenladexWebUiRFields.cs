/*
 * Describes the FENLADEX_UI table to the Draritix.Data entity layer as one shared, read-only
 * EntityFieldCollection. The first read of Current builds the only instance. That instance reports
 * the table and time-travel names, labels and key fields, and refuses insert, update and delete.
 * Key and free-field lookups go through the shared instance. Each named column property looks its
 * field up by upper-case column name in the collection viewed as a Dictionary<string,
 * EntityField>, so the collection must hold those entries before they are read.
 */
namespace Draritix.Producer.Data
{
    using System;
    using System.Collections.Generic;

    using Draritix.Data;

    /// <summary>
    /// Web ui
    /// </summary>
    public class FenladexWebUiRFields : EntityFieldCollection
    {
        // Primary Key 
        private EntityField pk;

        // Natural Key
        private List<EntityField> _nk;
        /// <summary>
        /// Free-field list returned by FreeFields. Like _nk, callers reach it through Current.
        /// </summary>
        private List<EntityField> _freeFields;

        /// <summary>
        /// The one instance of this collection, null until Current is first read.
        /// </summary>
        private static FenladexWebUiRFields current;
        private System.Collections.ObjectModel.ReadOnlyCollection<EntityField> defaultSelectFields;
        /// <summary>
        /// Private, so no code outside this class can create a second collection.
        /// </summary>
        private FenladexWebUiRFields()
        {
        }

        public static FenladexWebUiRFields Current
        {
            get
            {
                // Builds the instance on the first read; later reads return the same object.
                if (current == null) current = new FenladexWebUiRFields();
                return (current);
            }
        }

        #region Public Properties
        /// <summary>
        /// Same "IVECC" application prefix as the relations collection.
        /// </summary>
        public override String ApplicationPrefix { get { return "IVECC"; } }

        /// <summary>
        /// Kan het record worden toegevoegd?
        /// </summary>
        public override Boolean CanInsert { get { return false; } }

        /// <summary>
        /// Kan het record worden gewijzigd?
        /// </summary>
        public override Boolean CanUpdate { get { return false; } }

        /// <summary>
        /// Kan het record worden verwijderd?
        /// </summary>
        public override Boolean CanDelete { get { return false; } }


        public override EntityField PK
        {
            // Reads from Current, so the answer does not depend on which reference the property is
            // called through.
            get { return Current.pk; }
        }

        public override EntityField NaturalKeyField
        {
            // CODE is the natural key. If the collection lacks that entry, the lookup inside code
            // throws KeyNotFoundException.
            get { return Current.code; }
        }

        /// <summary>
        /// Neither a label column nor an icon column exists for this table, so both properties
        /// return null.
        /// </summary>
        public override EntityField LabelField
        {
            get { return null; }
        }
        public override EntityField IconField
        {
            get { return null; }
        }


        /// <summary>
        /// Hands back the shared list object. Any change a caller makes to it is visible to all
        /// users of the collection.
        /// </summary>
        public override List<EntityField> NK
        {
            get
            {
                return Current._nk;
            }
        }


        public override List<EntityField> FreeFields
        {
            get
            {
                return Current._freeFields;
            }
        }


        /// <summary>
        /// All audit properties here, including the interface and original-system ones further
        /// down, return null, because the table carries no audit columns.
        /// </summary>
        public override EntityField AuditDateCreated
        {
            get
            {
                return null;
            }
        }

        public override EntityField AuditCreatedIn
        {
            get
            {
                return null;
            }
        }

        public override EntityField AuditCreatedBy
        {
            get
            {
                return null;
            }
        }

        public override EntityField AuditTransactionCreated
        {
            get
            {
                return null;
            }
        }

        public override EntityField AuditSessionCreated
        {
            get
            {
                return null;
            }
        }

        public override EntityField AuditDateLastUpdated
        {
            get
            {
                return null;
            }
        }

        public override EntityField AuditLastUpdatedIn
        {
            get
            {
                return null;
            }
        }

        public override EntityField AuditLastUpdatedBy
        {
            get
            {
                return null;
            }
        }

        public override EntityField AuditTransactionLastUpdated
        {
            get
            {
                return null;
            }
        }

        public override EntityField AuditSessionLastUpdated
        {
            get
            {
                return null;
            }
        }

        public override EntityField AuditDateInterfaceCreated
        {
            get
            {
                return null;
            }
        }


        public override EntityField AuditDateInterfaceLastUpdated
        {
            get
            {
                return null;
            }
        }


        /// <summary>
        /// There is no free-column type field, yet FreeColumnPrefix below still returns "VAR".
        /// </summary>
        public override EntityField FreeColumnType
        {
            get
            {
                return null;
            }
        }

        public override String FreeColumnPrefix { get { return "VAR"; } }

        public override EntityField AuditOrigSystemGroup
        {
            get
            {
                return null;
            }
        }

        public override EntityField AuditOrigSystemReference
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// TableName and TableShortKey are both "FENLADEX_UI". TimeTravelTableName adds the "_TT"
        /// suffix to that name.
        /// </summary>
        public override String TableName { get { return "FENLADEX_UI"; } }

        public override String TableShortKey { get { return "FENLADEX_UI"; } }


        public override String TimeTravelTableName { get { return "FENLADEX_UI_TT"; } }



        /// <summary>
        /// Specificatie van de default select velden.
        /// </summary>
        public override  System.Collections.ObjectModel.ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get
            {
                // Returns this instance's own field, which is only filled through the protected
                // setter. PK and NK read from Current instead.
                return defaultSelectFields;
            }
            protected set { defaultSelectFields = value; }
        }


        /// <summary>
        /// Documentatie
        /// </summary>
        public override String Documentation
        {
            get
            {
                return @"TBD";
            }
        }

        /// <summary>
        /// Voorbeeld
        /// </summary>
        public override String Example
        {
            get
            {
                // Example query that selects every row and column of the table.
                return @"SELECT * FROM FENLADEX_UI";
            }
        }


        public override String LabelSingular
        {
            get
            {
                // Display name for a single record. LabelPlural adds an "s".
                return "Web ui";
            }
        }


        public override String LabelPlural
        {
            get
            {
                return "Web uis";
            }
        }


        #endregion Public Properties


        /// <summary>
        /// Each accessor casts the shared collection to Dictionary&lt;string, EntityField&gt; and
        /// indexes it with the upper-case column name. The cast and lookup happen on every call,
        /// and an absent column throws KeyNotFoundException.
        /// </summary>
        public EntityField apn_code { get { return ((Dictionary<string, EntityField>)Current)["APN_CODE"]; } }
        public EntityField apn_name { get { return ((Dictionary<string, EntityField>)Current)["APN_NAME"]; } }
        public EntityField apn_prefix { get { return ((Dictionary<string, EntityField>)Current)["APN_PREFIX"]; } }
        /// <summary>
        /// The field NaturalKeyField returns.
        /// </summary>
        public EntityField code { get { return ((Dictionary<string, EntityField>)Current)["CODE"]; } }
        /// <summary>
        /// PK does not go through this accessor; it returns the private pk field.
        /// </summary>
        public EntityField id { get { return ((Dictionary<string, EntityField>)Current)["ID"]; } }
        public EntityField mde_code { get { return ((Dictionary<string, EntityField>)Current)["MDE_CODE"]; } }
        public EntityField mde_description_i18n { get { return ((Dictionary<string, EntityField>)Current)["MDE_DESCRIPTION_I18N"]; } }
        public EntityField mde_id { get { return ((Dictionary<string, EntityField>)Current)["MDE_ID"]; } }
        /// <summary>
        /// Four flag columns, one for each of delete, insert, select and update.
        /// </summary>
        public EntityField mve_delete_flag { get { return ((Dictionary<string, EntityField>)Current)["MVE_DELETE_FLAG"]; } }
        public EntityField mve_insert_flag { get { return ((Dictionary<string, EntityField>)Current)["MVE_INSERT_FLAG"]; } }
        public EntityField mve_select_flag { get { return ((Dictionary<string, EntityField>)Current)["MVE_SELECT_FLAG"]; } }
        public EntityField mve_update_flag { get { return ((Dictionary<string, EntityField>)Current)["MVE_UPDATE_FLAG"]; } }
        /// <summary>
        /// The VIW columns run from here to the end of the list.
        /// </summary>
        public EntityField viw_c_identity { get { return ((Dictionary<string, EntityField>)Current)["VIW_C_IDENTITY"]; } }
        public EntityField viw_c_nk { get { return ((Dictionary<string, EntityField>)Current)["VIW_C_NK"]; } }
        public EntityField viw_code { get { return ((Dictionary<string, EntityField>)Current)["VIW_CODE"]; } }
        public EntityField viw_name { get { return ((Dictionary<string, EntityField>)Current)["VIW_NAME"]; } }
    }
}
