using Draritix.Basics;
using Draritix.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace Draritix.Business.Data
{
    /// <summary>
    /// Static definition of fields for entity 'bus_currencies_r'.
    /// </summary>
    public class BusCurrenciesRFields : EntityFieldCollection
    {
        private DatabaseColumn pk;
        private DatabaseColumnList _nk;
        private DatabaseColumnList _freeFields;

        private static object currentDoubleCheckedLocker = new object();
        private static BusCurrenciesRFields current;
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        static BusCurrenciesRFields()
        {
            // The static constructor fills the singleton once per AppDomain; every column, key and
            // default-select list below is registered on Current before any instance member can be
            // read.
            GlobalState owner = GlobalState.ForAuto(string.Empty, ".cctor");

            ExecutionOptions executionOptions = null;

            Boolean allFieldsAsDefaultSelect = false;
            var AdditionalDefaultSelectFieldNames = new List<String>();

            // With this string empty, the branch below always sets allFieldsAsDefaultSelect, so
            // every column is part of the default select.
            String FreeSelectFieldsString = string.Empty;
            if (String.IsNullOrEmpty(FreeSelectFieldsString))
            {
                allFieldsAsDefaultSelect = true;
            }
            else
            {
                // Names are split on spaces and commas with empty entries dropped, so "CODE, ID"
                // yields exactly CODE and ID; matching below is exact and case-sensitive.
                AdditionalDefaultSelectFieldNames.AddRange(FreeSelectFieldsString.Split(new Char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries));
            }

            // Each Add takes sequence++ so columns get positions 0 to 7 in the order listed;
            // reordering these lines changes those positions.
            Int32 sequence = 0;

            // CODE and ID are the only columns here whose names carry no CRY_ prefix; CODE is the
            // natural key registered below.
            Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, sequence++, "CODE", "string", "varchar2", 240, allFieldsAsDefaultSelect || AdditionalDefaultSelectFieldNames.Contains("CODE"), null, null, null, null, null, "{res:bus_code}", "{res:bus_codes}", null, null, null, null, false, true, false, false, null, 99999, 4, 0, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
            Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, sequence++, "CRY_CODE", "string", "varchar2", 240, allFieldsAsDefaultSelect || AdditionalDefaultSelectFieldNames.Contains("CRY_CODE"), null, null, null, null, null, "{res:bus_code}", "{res:bus_codes}", null, null, null, null, false, false, true, true, null, 99999, 4, 0, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
            Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, sequence++, "CRY_DATE_CREATED", "datetime", "datetime", null, allFieldsAsDefaultSelect || AdditionalDefaultSelectFieldNames.Contains("CRY_DATE_CREATED"), null, null, "datetime", null, null, "{res:bus_created_at}", null, null, null, null, null, true, true, false, false, null, 99999, null, null, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
            // CRY_LABEL differs from its neighbours: 10 instead of 99999 in the same slot, and
            // four true flags where the other columns pass false.
            Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, sequence++, "CRY_LABEL", "string", "varchar2", 240, allFieldsAsDefaultSelect || AdditionalDefaultSelectFieldNames.Contains("CRY_LABEL"), null, null, "text", null, null, "{res:bus_currency}", "{res:bus_currencies}", null, null, null, null, true, true, false, false, null, 10, 31, 0, true, true, true, true, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
            Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, sequence++, "CRY_NAME", "string", "varchar2", 240, allFieldsAsDefaultSelect || AdditionalDefaultSelectFieldNames.Contains("CRY_NAME"), null, null, "text", null, null, "{res:bus_name}", "{res:bus_names}", null, null, null, null, false, false, true, true, null, 99999, 24, 0, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
            Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, sequence++, "CRY_PARTITION", "string", "varchar2", 240, allFieldsAsDefaultSelect || AdditionalDefaultSelectFieldNames.Contains("CRY_PARTITION"), null, null, null, null, null, "{res:bus_partition}", "{res:bus_partitions}", null, null, null, null, false, false, true, false, null, 99999, null, null, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
            Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, sequence++, "CRY_SITE", "string", "varchar2", 240, allFieldsAsDefaultSelect || AdditionalDefaultSelectFieldNames.Contains("CRY_SITE"), null, null, null, null, null, "{res:bus_site}", "{res:bus_sites}", null, null, null, null, false, false, true, false, null, 99999, null, null, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
            // ID is 30 long while the other string columns are 240; it is the column returned as
            // primary key.
            Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, sequence++, "ID", "string", "varchar2", 30, allFieldsAsDefaultSelect || AdditionalDefaultSelectFieldNames.Contains("ID"), null, null, null, null, null, "{res:bus_id}", "{res:bus_ids}", null, null, null, null, false, true, false, false, null, 99999, null, null, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));

            // The lookup uses lowercase "id" while the column was added as "ID", so this depends
            // on the indexer matching names without regard to case; all Add calls must run first
            // or the lookup finds nothing.
            Current.pk = Current["id"];

            // The natural key list holds exactly one column, CODE, which keeps it consistent with
            // GetNaturalKeyField returning code.
            Current._nk = new DatabaseColumnList();
            
            Current._nk.Add(Current["code"]);

            // An empty list, not null, so callers can enumerate FreeFields without a null check.
            Current._freeFields = new DatabaseColumnList();

            // Runs last because it needs every column registered; it receives the split names,
            // which are empty when all fields are the default select.
            Current.SetDefaultSelectFields(AdditionalDefaultSelectFieldNames);
        }

        /// <summary>
        /// Private so the only instance is the one created through Current.
        /// </summary>
        private BusCurrenciesRFields() {}

        /// <summary>
        /// Current singleton instance.
        /// </summary>
        public static BusCurrenciesRFields Current
        {
          get
          {
            // Double-checked lock: the outer check skips locking once the instance exists, and the
            // inner check stops two threads that both saw null from creating two instances.
            if (current == null)
            {
                lock (currentDoubleCheckedLocker)
                {
                    if (current == null)
                    {
                        // The constructor does nothing, so the static constructor calling Current
                        // here creates the instance before any column is added.
                        current = new BusCurrenciesRFields();    
                    }    
                }
            }

            return current;
          }
        }

        /// <summary>
        /// Short key of the application with fields for this entity.
        /// </summary>
        public override string ApplicationPrefix
        {
            get { return "bus"; }
        }

        /// <summary>
        /// Indication wether records can be inserted in the entity.
        /// </summary>
        public override Boolean CanInsert
        {
            get { return true; }
        }

        /// <summary>
        /// Indication wether records can be updated in the entity.
        /// </summary>
        public override Boolean CanUpdate
        {
            get { return true; }
        }

        /// <summary>
        /// Indication wether records can be deleted in the entity.
        /// </summary>
        public override Boolean CanDelete
        {
            get { return true; }
        }

        /// <summary>
        /// Returns the primary key column.
        /// </summary>
        public override DatabaseColumn GetPrimaryKeyField(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Null until the static constructor has set it, which happens before any outside code
            // can reach the instance.
            return pk;
        }

        /// <summary>
        /// Returns the natural key column.
        /// </summary>
        public override DatabaseColumn GetNaturalKeyField(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Reads CODE through Current, so it returns the same column held in _nk.
            return code;
        }

        /// <summary>
        /// Returns the label column or null if not existing.
        /// </summary>
        public override EntityField LabelField
        {
            get { return null; }
        }

        /// <summary>
        /// Returns the icon column or null if not existing.
        /// </summary>
        public override EntityField IconField
        {
            get { return null; }
        }

        /// <summary>
        /// Returns a collection of columns with the natural key.
        /// </summary>
        public override System.Collections.Generic.List<DatabaseColumn> GetNaturalKeyFields(GlobalState owner, ExecutionOptions executionOptions)
        {
            // This list is shared, not copied; anything that adds to it changes the natural key
            // for every caller.
            return _nk;
        }

        /// <summary>
        /// Free fields for this entity.
        /// </summary>
        public override List<EntityField> FreeFields
        {
            get { return _freeFields.ConvertAll<EntityField>(column => column); }
        }

        /// <summary>
        /// Audit field for the date of creation.
        /// </summary>
        public override EntityField AuditDateCreated
        {
            // CRY_DATE_CREATED is the only audit column this entity has; every other audit
            // property returns null.
            get { return cry_date_created; }
        }

        /// <summary>
        /// Audit field for the entity in which the row was created.
        /// </summary>
        public override EntityField AuditCreatedIn
        {
            get { return null; }
        }

        /// <summary>
        /// Audit field for the user who created the row.
        /// </summary>
        public override EntityField AuditCreatedBy
        {
            get { return null; }
        }

        /// <summary>
        /// Audit field for the transaction in which the record was created.
        /// </summary>
        public override EntityField AuditTransactionCreated
        {
            get { return null; }
        }

        /// <summary>
        /// Audit field for the session in which the record was created.
        /// </summary>
        public override EntityField AuditSessionCreated
        {
            get { return null; }
        }

        /// <summary>
        /// Audit field for the date of last update.
        /// </summary>
        public override EntityField AuditDateLastUpdated
        {
            get { return null; }
        }

        /// <summary>
        /// Audit field for the entity in which the row was last updated.
        /// </summary>
        public override EntityField AuditLastUpdatedIn
        {
            get { return null; }
        }

        /// <summary>
        /// Audit field for the user who last updated the row.
        /// </summary>
        public override EntityField AuditLastUpdatedBy
        {
            get { return null; }
        }

        /// <summary>
        /// Audit field for the transaction in which the last update was done.
        /// </summary>
        public override EntityField AuditTransactionLastUpdated
        {
            get { return null; }
        }

        /// <summary>
        /// Audit field for the session in which the last update was done.
        /// </summary>
        public override EntityField AuditSessionLastUpdated
        {
            get { return null; }
        }

        /// <summary>
        /// Audit field for the date the record was created through an interface.
        /// </summary>
        public override EntityField AuditDateInterfaceCreated
        {
            get { return null; }
        }

        /// <summary>
        /// Audit field for the date the record was last updated through an interface.
        /// </summary>
        public override EntityField AuditDateInterfaceLastUpdated
        {
            get { return null; }
        }

        /// <summary>
        /// Free column for the flexfield type.
        /// </summary>
        public override EntityField FreeColumnType
        {
            get { return null; }
        }

        /// <summary>
        /// Prefix for columns available.
        /// </summary>
        public override String FreeColumnPrefix
        {
          // Prefix only; no free columns are registered, as _freeFields stays empty.
          get { return "CRY_COLUMN"; }
        }

        /// <summary>
        /// Audit field for the system of original, e.g. an interface.
        /// </summary>
        public override EntityField AuditOrigSystemGroup
        {
            get { return null; }
        }

        /// <summary>
        /// Audit field for the owner of the system of original, e.g. an interface.
        /// </summary>
        public override EntityField AuditOrigSystemReference
        {
            get { return null; }
        }

        /// <summary>
        /// Fully qualified name of the entity.
        /// </summary>
        public new string FullQualifiedName
        {
          get { return "bus_currencies_r"; }
        }

        /// <summary>
        /// Key for column naming.
        /// </summary>
        public override String TableShortKey
        {
          get { return "cry"; }
        }

        /// <summary>
        /// Fully qualified name of the entity in time travel.
        /// </summary>
        public new string FullQualifiedTimeTravelName
        {
          // The time travel name differs from FullQualifiedName, so both must be kept when
          // renaming the entity.
          get { return "buspcurrencies_r"; }
        }

        /// <summary>
        /// Default columns to select from the entity.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get { return defaultSelectFields; }
            // Protected so only this type or the base collection, through SetDefaultSelectFields,
            // can replace the list.
            protected set { defaultSelectFields = value; }
        }

        /// <summary>
        /// Documentation of the entity.
        /// </summary>
        public override String Documentation
        {
            get { return "Currencies."; }
        }

        /// <summary>
        /// Filter example on the entity.
        /// </summary>
        public override String Example
        {
            get { return "None."; }
        }

        /// <summary>
        /// Singular label for the entity.
        /// </summary>
        public override String LabelSingular
        {
            get { return "{res:bus_currency}"; }
        }

        /// <summary>
        /// Plural label for the entity.
        /// </summary>
        public override String LabelPlural
        {
            get { return "{res:bus_currencies}"; }
        }

        /// <summary>
        /// Getter for CODE labeled 'Code'.
        /// </summary>
        public DatabaseColumn code { get { return Current["CODE"]; } }
        
        /// <summary>
        /// Getter for CRY_CODE labeled 'Code'.
        /// </summary>
        public DatabaseColumn cry_code { get { return Current["CRY_CODE"]; } }
        
        /// <summary>
        /// Getter for CRY_DATE_CREATED labeled 'Created at'.
        /// </summary>
        public DatabaseColumn cry_date_created { get { return Current["CRY_DATE_CREATED"]; } }
        
        /// <summary>
        /// Getter for CRY_LABEL labeled 'Currency'.
        /// </summary>
        public DatabaseColumn cry_label { get { return Current["CRY_LABEL"]; } }
        
        /// <summary>
        /// Getter for CRY_NAME labeled 'Name'.
        /// </summary>
        public DatabaseColumn cry_name { get { return Current["CRY_NAME"]; } }
        
        /// <summary>
        /// Getter for CRY_PARTITION labeled 'Partition'.
        /// </summary>
        public DatabaseColumn cry_partition { get { return Current["CRY_PARTITION"]; } }
        
        /// <summary>
        /// Getter for CRY_SITE labeled 'Site'.
        /// </summary>
        public DatabaseColumn cry_site { get { return Current["CRY_SITE"]; } }
        
        /// <summary>
        /// Getter for ID labeled 'ID'.
        /// </summary>
        public DatabaseColumn id { get { return Current["ID"]; } }

        public override EntityField PK => GetPrimaryKeyField(null, null);

        public override EntityField NaturalKeyField => GetNaturalKeyField(null, null);

        public override System.Collections.Generic.List<EntityField> NK => GetNaturalKeyFields(null, null).ConvertAll<EntityField>(column => column);
    }
}
