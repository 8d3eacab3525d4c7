/*
 * Describes the FENLADEX_REL table to the Draritix.Data entity layer as one shared
 * EntityFieldCollection. A single instance, built lazily and reached through Current, supplies the
 * table names, labels and key fields, and reports that records can't be inserted, updated or
 * deleted. The key and free-field properties read from that shared instance, so every caller sees
 * one set of fields. Each typed column accessor at the end treats the collection as a
 * Dictionary<string, EntityField> and fetches the field stored under its upper-case column name,
 * so those entries must exist before an accessor is used.
 */
namespace Draritix.Producer.Data
{
    using System;
    using System.Collections.Generic;

    using Draritix.Data;

    /// <summary>
    /// Relaties Web ui
    /// </summary>
    public class FenladexWebRelationsRFields : EntityFieldCollection
    {
        // Primary Key 
        private EntityField pk;

        // Natural Key
        private List<EntityField> _nk;
        /// <summary>
        /// Backing list for FreeFields. Both this list and _nk are read through Current rather than
        /// through the instance the property is called on.
        /// </summary>
        private List<EntityField> _freeFields;

        /// <summary>
        /// Shared instance handed out by Current. It stays null until Current is first read.
        /// </summary>
        private static FenladexWebRelationsRFields current;
        private System.Collections.ObjectModel.ReadOnlyCollection<EntityField> defaultSelectFields;
        /// <summary>
        /// Private, so Current is the only way to get an instance and all callers share one
        /// collection.
        /// </summary>
        private FenladexWebRelationsRFields()
        {
        }

        public static FenladexWebRelationsRFields Current
        {
            get
            {
                // Creates the instance on the first read and returns that same object on every
                // later read.
                if (current == null) current = new FenladexWebRelationsRFields();
                return (current);
            }
        }

        #region Public Properties
        /// <summary>
        /// Fixed application prefix "IVECC". The Web ui field collection returns the same value.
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
            // Reads the key field from the shared instance, so the result is the same whichever
            // reference the call is made on.
            get { return Current.pk; }
        }

        public override EntityField NaturalKeyField
        {
            // The natural key is the CODE column, fetched through the code accessor below. If the
            // collection has no CODE entry, the dictionary lookup throws KeyNotFoundException.
            get { return Current.code; }
        }

        /// <summary>
        /// This table defines no label column and, below, no icon column, so both properties return
        /// null.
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
        /// Returns the shared list itself, not a copy. Changes a caller makes to it are seen by
        /// every other user of the collection.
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
        /// Each audit property in this class, down to AuditOrigSystemReference, returns null. The
        /// table exposes no creation, update, interface or origin tracking columns.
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
        /// No column holds a free-column type. FreeColumnPrefix still names "VAR" as the prefix for
        /// free columns.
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
        /// TableName and TableShortKey are both "FENLADEX_REL". TimeTravelTableName adds the "_TT"
        /// suffix to that name.
        /// </summary>
        public override String TableName { get { return "FENLADEX_REL"; } }

        public override String TableShortKey { get { return "FENLADEX_REL"; } }


        public override String TimeTravelTableName { get { return "FENLADEX_REL_TT"; } }



        /// <summary>
        /// Specificatie van de default select velden.
        /// </summary>
        public override  System.Collections.ObjectModel.ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get
            {
                // Unlike PK and NK, this returns the field of this instance. Its value only
                // arrives through the protected setter.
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
                // Sample query that reads the whole table with no filter.
                return @"SELECT * FROM FENLADEX_REL";
            }
        }


        public override String LabelSingular
        {
            get
            {
                // Display names for one record and for several. LabelPlural returns the plural
                // form.
                return "Relatie";
            }
        }


        public override String LabelPlural
        {
            get
            {
                return "Relaties";
            }
        }


        #endregion Public Properties


        /// <summary>
        /// Each accessor casts the shared collection to Dictionary&lt;string, EntityField&gt; and
        /// indexes it by the column name in capitals. A column missing from the collection raises
        /// KeyNotFoundException on first access rather than returning null.
        /// </summary>
        public EntityField apn_from_code { get { return ((Dictionary<string, EntityField>)Current)["APN_FROM_CODE"]; } }
        public EntityField apn_from_prefix { get { return ((Dictionary<string, EntityField>)Current)["APN_FROM_PREFIX"]; } }
        public EntityField apn_to_code { get { return ((Dictionary<string, EntityField>)Current)["APN_TO_CODE"]; } }
        public EntityField apn_to_prefix { get { return ((Dictionary<string, EntityField>)Current)["APN_TO_PREFIX"]; } }
        /// <summary>
        /// This is the field that NaturalKeyField returns.
        /// </summary>
        public EntityField code { get { return ((Dictionary<string, EntityField>)Current)["CODE"]; } }
        /// <summary>
        /// PK does not use this accessor; it returns the separate pk field.
        /// </summary>
        public EntityField id { get { return ((Dictionary<string, EntityField>)Current)["ID"]; } }
        public EntityField rct_from_role_label { get { return ((Dictionary<string, EntityField>)Current)["RCT_FROM_ROLE_LABEL"]; } }
        public EntityField rct_to_role_label { get { return ((Dictionary<string, EntityField>)Current)["RCT_TO_ROLE_LABEL"]; } }
        public EntityField vcn_from_name { get { return ((Dictionary<string, EntityField>)Current)["VCN_FROM_NAME"]; } }
        public EntityField vcn_to_name { get { return ((Dictionary<string, EntityField>)Current)["VCN_TO_NAME"]; } }
        public EntityField viw_from_code { get { return ((Dictionary<string, EntityField>)Current)["VIW_FROM_CODE"]; } }
        public EntityField viw_to_code { get { return ((Dictionary<string, EntityField>)Current)["VIW_TO_CODE"]; } }
        /// <summary>
        /// These last two columns come singly, while the APN, RCT, VCN and VIW columns above come
        /// in from/to pairs.
        /// </summary>
        public EntityField vrn_direction { get { return ((Dictionary<string, EntityField>)Current)["VRN_DIRECTION"]; } }
        public EntityField vrn_sorting_order { get { return ((Dictionary<string, EntityField>)Current)["VRN_SORTING_ORDER"]; } }
    }
}
