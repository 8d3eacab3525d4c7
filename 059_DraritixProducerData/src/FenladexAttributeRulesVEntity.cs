using Draritix.Data;
using System;
using System.Collections.Generic;

namespace Draritix.Producer.Data {

    #region Factory

    /// <summary>
    /// Entity for FENLADEX_ATTRIBUTE_RULES_V.
    /// </summary>
    public class FenladexAttributeRulesVEntity : EntityBase {
        /// <summary>
        /// The fields of the entity, with its table's name and keys.
        /// </summary>
        public static FenladexAttributeRulesVFields Metadata { get { return FenladexAttributeRulesVFields.Current; } }



        /// <summary>
        /// The factory always comes from DataContext.Current, so a data context must be active on
        /// this thread before any row is built; fields and values are paired by position.
        /// </summary>
        public FenladexAttributeRulesVEntity (DateTime? pointInTime = null, List<FieldDefinition> fields = null, List<object> values = null)
            : base (DataContext.Current.FenladexAttributeRulesVFactory, pointInTime, fields, values)
        {}

        /// <summary>
        /// Clones this FenladexAttributeRulesVEntity instance.
        /// </summary>
        public FenladexAttributeRulesVEntity Clone ()
        {
            // base.Clone returns the base entity type, so the copy is cast back to this type
            // through the accessor before it is handed out.
            return (FenladexAttributeRulesVEntity)base.Clone();
        }


        /// <summary>
        /// Key column APN_CODE: The APN_CODE of the template.
        /// Type: String.
        /// </summary>
        public String apn_code {
        	// Every getter reads through the shared field definition for its column rather than a
        	// backing field, so a value can differ with the point in time the entity was built
        	// for.
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.apn_code);
        	}
        	// Writes go through SetField so the base entity sees the change; assigning null clears
        	// the column.
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.apn_code, value);
            }
        }

        /// <summary>
        /// Column APN_DEPLOYED_FLAG: Has this template already been deployed?
        /// Type: Boolean.
        /// </summary>
        public Boolean? apn_deployed_flag {
        	get {
                return GetField<Boolean?> (FenladexAttributeRulesVFields.Current.apn_deployed_flag);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.apn_deployed_flag, value);
            }
        }

        /// <summary>
        /// Column APN_ID: Template Identification
        /// Type: Decimal.
        /// </summary>
        public Decimal? apn_id {
        	get {
                return GetField<Decimal?> (FenladexAttributeRulesVFields.Current.apn_id);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.apn_id, value);
            }
        }

        /// <summary>
        /// Column APN_NAME: The APN_NAME of the template.
        /// Type: String.
        /// </summary>
        public String apn_name {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.apn_name);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.apn_name, value);
            }
        }

        /// <summary>
        /// Column APN_PREFIX: The prefix of the template.  Not used in the application
        /// Type: String.
        /// </summary>
        public String apn_prefix {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.apn_prefix);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.apn_prefix, value);
            }
        }

        /// <summary>
        /// Column ARE_ACTION_IND: Specifies when the field ARE_ACTION_SPECIFICATION should be interpreted; after or before the row manipulation. If this indicator is empty, no action is executed.  REF_CDE_CODE_DEF.CDE_CODE, CDE_CODE_DEFINITION: 1) A - Action executed after the row manipulation. REF_ARE_ACTION_L_IND.ARE_ACTION_L_IND, CODE_DEFINITION: After. 2) B - Action executed before the row manipulation. REF_ARE_ACTION_L_IND.ARE_ACTION_L_IND, CODE_DEFINITION: Before.
        /// Type: String.
        /// </summary>
        public String are_action_ind {
        	// Holds a code such as A (after the row change) or B (before it); an empty value means
        	// no action runs.
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_action_ind);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_action_ind, value);
            }
        }

        /// <summary>
        /// Column ARE_ACTION_MOMENT_IND: V
        /// Type: String.
        /// </summary>
        public String are_action_moment_ind {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_action_moment_ind);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_action_moment_ind, value);
            }
        }

        /// <summary>
        /// Column ARE_ACTION_SPECIFICATION: This forms an action that should be executed after or before the creation of an instance of the specified business entity. This column should be filled if the value of ARE_ACTION_IND isn't empty. The value should forms a valid Pl/Sql command. See also the documentation in the template XX_CONTENT_BODY.PKB. Example: You want checking that the data in the column.
        /// Type: String.
        /// </summary>
        public String are_action_specification {
        	// Expected to hold a PL/SQL command whenever are_action_ind is set; it is passed on as
        	// text and not checked here.
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_action_specification);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_action_specification, value);
            }
        }

        /// <summary>
        /// Column ARE_ACTION_SPECIFICATION_L: Translated language-dependent string of ARE_ACTION_SPECIFICATION.
        /// Type: String.
        /// </summary>
        public String are_action_specification_l {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_action_specification_l);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_action_specification_l, value);
            }
        }

        /// <summary>
        /// Column ARE_AUTOCOMPLETED_FLAG: Is this validation rule automatically added by the application (Y) for interfaced attributes or must it be added by a designer (N)?
        /// Type: Boolean.
        /// </summary>
        public Boolean? are_autocompleted_flag {
        	// Nullable, so a column the view leaves empty reads as null rather than false.
        	get {
                return GetField<Boolean?> (FenladexAttributeRulesVFields.Current.are_autocompleted_flag);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_autocompleted_flag, value);
            }
        }

        /// <summary>
        /// Key column ARE_CODE: Attribute Rule ID
        /// Type: String.
        /// </summary>
        public String are_code {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_code);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_code, value);
            }
        }

        /// <summary>
        /// Column ARE_COLUMN1: The first column of the reference in the database in the format FULL_REPLACEABLE_TABLE_NAME.DATABASE_COLUMN_NAME.
        /// Type: String.
        /// </summary>
        public String are_column1 {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_column1);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_column1, value);
            }
        }

        /// <summary>
        /// Column ARE_COLUMN10: The tenth column of the reference in the database in the format FULL_REPLACEABLE_TABLE_NAME.DATABASE_COLUMN_NAME.
        /// Type: String.
        /// </summary>
        public String are_column10 {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_column10);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_column10, value);
            }
        }

        /// <summary>
        /// Column ARE_COLUMN2: The second column of the reference in the database in the format FULL_REPLACEABLE_TABLE_NAME.DATABASE_COLUMN_NAME.
        /// Type: String.
        /// </summary>
        public String are_column2 {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_column2);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_column2, value);
            }
        }

        /// <summary>
        /// Column ARE_COLUMN3: The third column of the reference in the database in the format FULL_REPLACEABLE_TABLE_NAME.DATABASE_COLUMN_NAME This column is deprecated! Use ARE_COLUMN1
        /// Type: String.
        /// </summary>
        public String are_column3 {
        	// Deprecated in favour of are_column1 but still read and written like the other
        	// columns.
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_column3);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_column3, value);
            }
        }

        /// <summary>
        /// Column ARE_COLUMN4: The fourth column of the reference in the database in the format FULL_REPLACEABLE_TABLE_NAME.DATABASE_COLUMN_NAME. This column is deprecated! Use ARE_COLUMN1.
        /// Type: String.
        /// </summary>
        public String are_column4 {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_column4);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_column4, value);
            }
        }

        /// <summary>
        /// Column ARE_COLUMN5: The fifth column of the reference in the database in the format FULL_REPLACEABLE_TABLE_NAME.DATABASE_COLUMN_NAME. This column is deprecated! Use ARE_COLUMN1.
        /// Type: String.
        /// </summary>
        public String are_column5 {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_column5);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_column5, value);
            }
        }

        /// <summary>
        /// Column ARE_COLUMN6: The sixth column of the reference in the database in the format FULL_REPLACEABLE_TABLE_NAME.DATABASE_COLUMN_NAME This column is deprecated! Use ARE_COLUMN1
        /// Type: String.
        /// </summary>
        public String are_column6 {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_column6);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_column6, value);
            }
        }

        /// <summary>
        /// Column ARE_COLUMN7: The seventh column of the reference in the database in the format FULL_REPLACEABLE_TABLE_NAME.DATABASE_COLUMN_NAME.
        /// Type: String.
        /// </summary>
        public String are_column7 {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_column7);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_column7, value);
            }
        }

        /// <summary>
        /// Column ARE_COLUMN8: The eighth column of the reference in the database in the format FULL_REPLACEABLE_TABLE_NAME.DATABASE_COLUMN_NAME.
        /// Type: String.
        /// </summary>
        public String are_column8 {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_column8);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_column8, value);
            }
        }

        /// <summary>
        /// Column ARE_COLUMN9: The ninth column of the reference in the database in the format FULL_REPLACEABLE_TABLE_NAME.DATABASE_COLUMN_NAME.
        /// Type: String.
        /// </summary>
        public String are_column9 {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_column9);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_column9, value);
            }
        }

        /// <summary>
        /// Column ARE_COLUMN_TYPE: Indicates the type of this attribute. In the future it will probably contain all data types START_IND: 0) P - Id and columns generated by the system (obsolete). REF_CDE_CODE_DEF.CDE_CODE, CDE_CODE_DEFINITION: 1) S - Check Constraint. REF_CDE_CODE_DEF.CDE_CODE, CDE_CODE_DEFINITION: Constraint. 2) R - There's a Reference (also known as a foreign key). REF_CDE_CODE_DEF.CDE_CODE, CDE_CODE_DEFINITION: Reference. 3) Q - Quarter/Period reference in the calendar file. REF_CDE_CODE_DEF.CDE_CODE, CDE_CODE_DEFINITION: Quarter/Period. 4) D - Date. REF_CDE_CODE_DEF.CDE_CODE, CDE_CODE_DEFINITION: Date. 5) N - Number. REF_CDE_CODE_DEF.CDE_CODE, CDE_CODE_DEFINITION: Number. 6) T - Text. REF_CDE_CODE_DEF.CDE_CODE, CDE_CODE_DEFINITION: Text. END_IND.
        /// Type: String.
        /// </summary>
        public String are_column_type {
        	// A one-letter type code such as S, R, Q, D, N or T; the string is not checked against
        	// that list here.
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_column_type);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_column_type, value);
            }
        }

        /// <summary>
        /// Column ARE_CONSTRAINT_SPECIFICATION: Stores the constraint the column needs to comply with.  The validation rules are used during the record creation and updated by the application. Example Constraint Columns: IN ('AA', 'BB', 'CC') Different constraints can be separated by '); (' starting at the left.
        /// Type: String.
        /// </summary>
        public String are_constraint_specification {
        	// Several constraints may be joined in this one string, split on the sequence "); ("
        	// from the left.
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_constraint_specification);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_constraint_specification, value);
            }
        }

        /// <summary>
        /// Column ARE_CONSTRAINT_SPECIFICATION_L: Translated language-dependent string of ARE_CONSTRAINT_SPECIFICATION.
        /// Type: String.
        /// </summary>
        public String are_constraint_specification_l {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_constraint_specification_l);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_constraint_specification_l, value);
            }
        }

        /// <summary>
        /// Column ARE_CREATE_FLAG: Should this attribute be available in the creation screen of the object Y/N?
        /// Type: Boolean.
        /// </summary>
        public Boolean? are_create_flag {
        	get {
                return GetField<Boolean?> (FenladexAttributeRulesVFields.Current.are_create_flag);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_create_flag, value);
            }
        }

        /// <summary>
        /// Column ARE_CREATED_BY: Record Created By
        /// Type: String.
        /// </summary>
        public String are_created_by {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_created_by);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_created_by, value);
            }
        }

        /// <summary>
        /// Column ARE_CREATED_IN: Record Created In
        /// Type: String.
        /// </summary>
        public String are_created_in {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_created_in);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_created_in, value);
            }
        }

        /// <summary>
        /// Column ARE_DATE_CREATED: Record Created On
        /// Type: DateTime.
        /// </summary>
        public DateTime? are_date_created {
        	get {
                return GetField<DateTime?> (FenladexAttributeRulesVFields.Current.are_date_created);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_date_created, value);
            }
        }

        /// <summary>
        /// Column ARE_DATE_INTRF_CREATED: Interface Record Creation Date.  Stores the date when the record is created by the interface.
        /// Type: DateTime.
        /// </summary>
        public DateTime? are_date_intrf_created {
        	get {
                return GetField<DateTime?> (FenladexAttributeRulesVFields.Current.are_date_intrf_created);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_date_intrf_created, value);
            }
        }

        /// <summary>
        /// Column ARE_DATE_INTRF_LAST_UPDATED: Interface Record Last Updated Date. Stores the date when the record is changed by the interface.
        /// Type: DateTime.
        /// </summary>
        public DateTime? are_date_intrf_last_updated {
        	get {
                return GetField<DateTime?> (FenladexAttributeRulesVFields.Current.are_date_intrf_last_updated);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_date_intrf_last_updated, value);
            }
        }

        /// <summary>
        /// Column ARE_DATE_LAST_UPDATED: Record Last Updated On
        /// Type: DateTime.
        /// </summary>
        public DateTime? are_date_last_updated {
        	get {
                return GetField<DateTime?> (FenladexAttributeRulesVFields.Current.are_date_last_updated);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_date_last_updated, value);
            }
        }

        /// <summary>
        /// Column ARE_DOCUMENTATION: The HTML text of the description of the attribute, formats as indicated. See also the documentation tool.
        /// Type: String.
        /// </summary>
        public String are_documentation {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_documentation);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_documentation, value);
            }
        }

        /// <summary>
        /// Column ARE_DOCUMENTATION_I18N: The HTML text of the description of the attribute, formats as indicated. See also the documentation tool. Unlike ARE_DOCUMENTATION this one reflects the column value as represented in the repository structure.
        /// Type: String.
        /// </summary>
        public String are_documentation_i18n {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_documentation_i18n);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_documentation_i18n, value);
            }
        }

        /// <summary>
        /// Column ARE_DOCUMENTATION_L: Translated language-dependent string of ARE_DOCUMENTATION.
        /// Type: String.
        /// </summary>
        public String are_documentation_l {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_documentation_l);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_documentation_l, value);
            }
        }

        /// <summary>
        /// Column ARE_DOCUMENTATION_L_I18N: Translated language-dependent string of ARE_DOCUMENTATION_I18N.
        /// Type: String.
        /// </summary>
        public String are_documentation_l_i18n {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_documentation_l_i18n);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_documentation_l_i18n, value);
            }
        }

        /// <summary>
        /// Column ARE_EVENT_IND: Specifies when in the life of a record the action specified must be executed.  Normally the event_ind is based on a trigger, but an event may also occur for day A-day Z semantics. START_IND: 1) BEFORE INSERT REF_CDE_CODE_DEF.CDE_CODE, CDE_CODE_DEFINITION: BEFORE INSERT. 2) BEFORE UPDATE REF_CDE_CODE_DEF.CDE_CODE, CDE_CODE_DEFINITION: BEFORE UPDATE. 3) BEFORE DELETE REF_CDE_CODE_DEF.CDE_CODE, CDE_CODE_DEFINITION: BEFORE DELETE. 4) BEFORE UPDATE OF or BEFORE INSERT mutation note: BEFORE INSERT or BEFORE UPDATE OF - Specifies that mutation or referential integrity validation rules need to be checked before the row is entered. If a Transaction is entered through external systems, these validation rules are enforced.  Attention: using this columns the update of some objects may fail due to a trigger constraint. REF_CDE_CODE_DEF.CDE_CODE, CDE_CODE_DEFINITION: BEFORE UPD OF/INS. 5) AFTER INSERT. REF_CDE_CODE_DEF.CDE_CODE, CDE_CODE_DEFINITION: AFTER INSERT. 6) AFTER UPDATE REF_CDE_CODE_DEF.CDE_CODE, CDE_CODE_DEFINITION: AFTER UPDATE. 7) AFTER DELETE REF_CDE_CODE_DEF.CDE_CODE, CDE_CODE_DEFINITION: AFTER DELETE. 8) DAY A.  On this date the record is created.  AFTER INSERT should also be selected. REF_CDE_CODE_DEF.CDE_CODE, CDE_CODE_DEFINITION: DAY A. 9) RUN Z. When execute_calculation_engine is run on a row where are_event_ind Is 'RZ' the following actions are taken (after possible dependent attributes have been evaluated): 1) Store source data - the contents of all dependent attributes are written to the table which has been replaced for external systems ("REPLACED"). (Example: get data from bkt and store it in stgn_bkt. (they will be archived when this attribute is a raw_data attribute).  (Set transaction_updated); 2) Link the new data - The linkage process is started. ; 3) Relink the biz objects in which the attribute is referenced (Set transaction_updated) (Example: relinks the unique natural key by joining reprocessed raw information of glg with raw date from sgl) REF_CDE_CODE_DEF.CDE_CODE, CDE_CODE_DEFINITION: RUN Z. 10) DAY Z. Forces recalculation of the anchor attribute on a specific date. DAY Z can only be executed on inherited anchor attributes. AFTER UPDATE must be selected if this option is used. REF_CDE_CODE_DEF.CDE_CODE, CDE_CODE_DEFINITION: DAY Z. 11) BEFORE INSERT SCENARIO. a scenario has influence on the row values before insert. default scenario currently is test scenario REF_CDE_CODE_DEF.CDE_CODE, CDE_CODE_DEFINITION: B I SCEN.
        /// Type: String.
        /// </summary>
        public String are_event_ind {
        	// Holds one of the trigger or day codes listed above; which combinations are allowed
        	// is enforced elsewhere, not here.
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_event_ind);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_event_ind, value);
            }
        }

        /// <summary>
        /// Key column ARE_ID: Attribute Rule ID
        /// Type: Decimal.
        /// </summary>
        public Decimal? are_id {
        	// With apn_code and are_code this forms the key of the row, so changing it on a loaded
        	// entity changes which row it stands for.
        	get {
                return GetField<Decimal?> (FenladexAttributeRulesVFields.Current.are_id);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_id, value);
            }
        }

        /// <summary>
        /// Column ARE_LABEL: The short business name of the attribute. Lowercase. Starting from version 3.0.x. of the application the encomma field ARE_LABEL was disconmaed and should not be filled.
        /// Type: String.
        /// </summary>
        public String are_label {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_label);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_label, value);
            }
        }

        /// <summary>
        /// Column ARE_MESSAGE_PARAMETER1: Can be used to generate a user message within the system [-20000]
        /// Type: String.
        /// </summary>
        public String are_message_parameter1 {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_message_parameter1);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_message_parameter1, value);
            }
        }

        /// <summary>
        /// Column ARE_MESSAGE_PARAMETER2: Can be used to generate a user message within the system [-20001]
        /// Type: String.
        /// </summary>
        public String are_message_parameter2 {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_message_parameter2);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_message_parameter2, value);
            }
        }

        /// <summary>
        /// Column ARE_MESSAGE_PARAMETER3: Can be used to generate a user message within the system [-20002]
        /// Type: String.
        /// </summary>
        public String are_message_parameter3 {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_message_parameter3);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_message_parameter3, value);
            }
        }

        /// <summary>
        /// Column ARE_MESSAGE_PARAMETER4: Can be used to generate a user message within the system [-20003]
        /// Type: String.
        /// </summary>
        public String are_message_parameter4 {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_message_parameter4);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_message_parameter4, value);
            }
        }

        /// <summary>
        /// Column ARE_MESSAGE_PARAMETER5: Can be used to generate a user message within the system. [-20004]
        /// Type: String.
        /// </summary>
        public String are_message_parameter5 {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_message_parameter5);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_message_parameter5, value);
            }
        }

        /// <summary>
        /// Alternate key column ARE_NK: Natural key: ARE_CODE, TBE_CODE, APN_CODE
        /// Type: String.
        /// </summary>
        public String are_nk {
        	// Natural key built from ARE_CODE, TBE_CODE and APN_CODE; setting it here does not
        	// recompute it from those columns.
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_nk);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_nk, value);
            }
        }

        /// <summary>
        /// Column ARE_ORIG_SYSTEM_GROUP: The second identifier of the origin row.  Y for a Group Attribute. N for a System Attribute.
        /// Type: String.
        /// </summary>
        public String are_orig_system_group {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_orig_system_group);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_orig_system_group, value);
            }
        }

        /// <summary>
        /// Column ARE_ORIG_SYSTEM_REFERENCE: The first identifier of the origin row.  Attributes starting with XXXT1 are built in Attributes.
        /// Type: String.
        /// </summary>
        public String are_orig_system_reference {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_orig_system_reference);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_orig_system_reference, value);
            }
        }

        /// <summary>
        /// Column ARE_SESSION_CREATED: The session created where the row got created
        /// Type: String.
        /// </summary>
        public String are_session_created {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_session_created);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_session_created, value);
            }
        }

        /// <summary>
        /// Column ARE_SESSION_UPDATED: The session created where the row got updated
        /// Type: String.
        /// </summary>
        public String are_session_updated {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_session_updated);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_session_updated, value);
            }
        }

        /// <summary>
        /// Column ARE_SORTING_ORDER: The order in which the attributes are shown.
        /// Type: Decimal.
        /// </summary>
        public Decimal? are_sorting_order {
        	// Decimal rather than int, matching the database number type, so fractional orders are
        	// possible.
        	get {
                return GetField<Decimal?> (FenladexAttributeRulesVFields.Current.are_sorting_order);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_sorting_order, value);
            }
        }

        /// <summary>
        /// Column ARE_TRANSACTION_CREATED: Transaction identifier for the row when it was created
        /// Type: Decimal.
        /// </summary>
        public Decimal? are_transaction_created {
        	get {
                return GetField<Decimal?> (FenladexAttributeRulesVFields.Current.are_transaction_created);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_transaction_created, value);
            }
        }

        /// <summary>
        /// Column ARE_TRANSACTION_UPDATED: Transaction identifier for the row when it was updated
        /// Type: Decimal.
        /// </summary>
        public Decimal? are_transaction_updated {
        	get {
                return GetField<Decimal?> (FenladexAttributeRulesVFields.Current.are_transaction_updated);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_transaction_updated, value);
            }
        }

        /// <summary>
        /// Column ARE_UPDATED_BY: Record Updated By
        /// Type: String.
        /// </summary>
        public String are_updated_by {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_updated_by);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_updated_by, value);
            }
        }

        /// <summary>
        /// Column ARE_UPDATED_IN: Record Updated In
        /// Type: String.
        /// </summary>
        public String are_updated_in {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_updated_in);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_updated_in, value);
            }
        }

        /// <summary>
        /// Column ARE_USER_MESSAGE: This message will be displayed in the dashboard and the user guide is the view of the attributes. Use it to explain why the validation failed and how the user can solve the problem. Ampersand (&) in this column is forbidden (#) character must be used.
        /// Type: String.
        /// </summary>
        public String are_user_message {
        	// The text must not contain an ampersand; the hash sign stands in for it.
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_user_message);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_user_message, value);
            }
        }

        /// <summary>
        /// Column ARE_USER_MESSAGE_I18N: This message will be displayed in the dashboard and the user guide is the view of the attributes. Use it to explain why the validation failed and how the user can solve the problem. Ampersand (&) in this column is forbidden (#) character must be used. Unlike ARE_USER_MESSAGE this one reflects the column value as represented in the repository structure.
        /// Type: String.
        /// </summary>
        public String are_user_message_i18n {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_user_message_i18n);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_user_message_i18n, value);
            }
        }

        /// <summary>
        /// Column ARE_USER_MESSAGE_L: Translated language-dependent string of ARE_USER_MESSAGE.
        /// Type: String.
        /// </summary>
        public String are_user_message_l {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_user_message_l);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_user_message_l, value);
            }
        }

        /// <summary>
        /// Column ARE_USER_MESSAGE_L_I18N: Translated language-dependent string of ARE_USER_MESSAGE_I18N.
        /// Type: String.
        /// </summary>
        public String are_user_message_l_i18n {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.are_user_message_l_i18n);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.are_user_message_l_i18n, value);
            }
        }

        /// <summary>
        /// Column LAT_CODE: Lay-out Type. ( 2.0.01 )
        /// Type: String.
        /// </summary>
        public String lat_code {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.lat_code);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.lat_code, value);
            }
        }

        /// <summary>
        /// Column LAT_ICON_URL: Lay-out Type Icon URL. ( 2.0.12 )
        /// Type: String.
        /// </summary>
        public String lat_icon_url {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.lat_icon_url);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.lat_icon_url, value);
            }
        }

        /// <summary>
        /// Column LAT_LABEL: Lay-out Type Label. ( 2.0.01 )
        /// Type: String.
        /// </summary>
        public String lat_label {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.lat_label);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.lat_label, value);
            }
        }

        /// <summary>
        /// Column LAY_CODE: Lay-out Code. ( ? )
        /// Type: String.
        /// </summary>
        public String lay_code {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.lay_code);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.lay_code, value);
            }
        }

        /// <summary>
        /// Column LAY_ICON_URL: Lay-out Icon URL. ( 2.0.12 )
        /// Type: String.
        /// </summary>
        public String lay_icon_url {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.lay_icon_url);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.lay_icon_url, value);
            }
        }

        /// <summary>
        /// Column LAY_LABEL: Lay-out Label. ( ? )
        /// Type: String.
        /// </summary>
        public String lay_label {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.lay_label);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.lay_label, value);
            }
        }

        /// <summary>
        /// Column LEY_CODE: Lay-out Layer Code. ( ? )
        /// Type: String.
        /// </summary>
        public String ley_code {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.ley_code);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.ley_code, value);
            }
        }

        /// <summary>
        /// Column LEY_ICON_URL: Lay-out Layer Icon URL. ( 2.0.12 )
        /// Type: String.
        /// </summary>
        public String ley_icon_url {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.ley_icon_url);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.ley_icon_url, value);
            }
        }

        /// <summary>
        /// Column LEY_LABEL: Lay-out Layer Label. ( ? )
        /// Type: String.
        /// </summary>
        public String ley_label {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.ley_label);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.ley_label, value);
            }
        }

        /// <summary>
        /// Column MAN_APN_CHANGES_ALLOWED_FLAG: Indicates whether developers can change attributes once deployed. This can be done by changing this attribute or if not template migration with unallowed changes fails.
        /// Type: Boolean.
        /// </summary>
        public Boolean? man_apn_changes_allowed_flag {
        	get {
                return GetField<Boolean?> (FenladexAttributeRulesVFields.Current.man_apn_changes_allowed_flag);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.man_apn_changes_allowed_flag, value);
            }
        }

        /// <summary>
        /// Column TBE_ATTACH_DOCUMENTS_FLAG: Specifies that you are able to attach documents to the specified business entity in Columns BKT_ATTACH_DOCUMENTS_FLAG, BKU_ATTACH_DOCUMENTS_FLAG, BK_ATTACH_DOCUMENTS_FLAG and BO_ATTACH_DOCUMENTS_FLAG in the Transaction Entry. To set this flag on, the TBE_GRANT_INSERT_FLAG must also be set.
        /// Type: Boolean.
        /// </summary>
        public Boolean? tbe_attach_documents_flag {
        	get {
                return GetField<Boolean?> (FenladexAttributeRulesVFields.Current.tbe_attach_documents_flag);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.tbe_attach_documents_flag, value);
            }
        }

        /// <summary>
        /// Column TBE_CODE: The name of the base table of a business table in the format XXXX (the contents of a field with prefix XXX of this business entity).
        /// Type: String.
        /// </summary>
        public String tbe_code {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.tbe_code);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.tbe_code, value);
            }
        }

        /// <summary>
        /// Column TBE_CREATE_FLAG: Specifies whether the source attribute is visible in the BKU input screen.
        /// Type: Boolean.
        /// </summary>
        public Boolean? tbe_create_flag {
        	get {
                return GetField<Boolean?> (FenladexAttributeRulesVFields.Current.tbe_create_flag);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.tbe_create_flag, value);
            }
        }

        /// <summary>
        /// Column TBE_DATA_IND: Physical database table type. 1) BKT - Business table var Eg. BKN_TODO.
        /// Type: String.
        /// </summary>
        public String tbe_data_ind {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.tbe_data_ind);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.tbe_data_ind, value);
            }
        }

        /// <summary>
        /// Column TBE_DEFAULT_REF_COLUMNS: Standard references columns used in saving to the environment.
        /// Type: String.
        /// </summary>
        public String tbe_default_ref_columns {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.tbe_default_ref_columns);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.tbe_default_ref_columns, value);
            }
        }

        /// <summary>
        /// Column TBE_DEFINITION: A description of this business entity.
        /// Type: String.
        /// </summary>
        public String tbe_definition {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.tbe_definition);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.tbe_definition, value);
            }
        }

        /// <summary>
        /// Column TBE_DERIVED_FLAG: Indicates whether this attribute is derived from a parent business entity (Y) or is a main business object?
        /// Type: Boolean.
        /// </summary>
        public Boolean? tbe_derived_flag {
        	get {
                return GetField<Boolean?> (FenladexAttributeRulesVFields.Current.tbe_derived_flag);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.tbe_derived_flag, value);
            }
        }

        /// <summary>
        /// Column TBE_EXAMPLE: Is there an example using this business entity?
        /// Type: String.
        /// </summary>
        public String tbe_example {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.tbe_example);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.tbe_example, value);
            }
        }

        /// <summary>
        /// Column TBE_GRANT_DELETE_FLAG: Indicates whether you can delete instances of this business entity or not.  When new instances are automatically added by the system, the delete privilege must still be given, as the system logs in with it's own username to perform deletes during, for example, identifier generation (A1;A2).
        /// Type: Boolean.
        /// </summary>
        public Boolean? tbe_grant_delete_flag {
        	get {
                return GetField<Boolean?> (FenladexAttributeRulesVFields.Current.tbe_grant_delete_flag);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.tbe_grant_delete_flag, value);
            }
        }

        /// <summary>
        /// Column TBE_GRANT_INSERT_FLAG: Indicates whether you can insert instances of this business entity or not.  When new instances are automatically added by the system, the insert privilege must still be given, as the system logs in with it's own username to perform inserts during, for example, identifier generation (A1;A2).
        /// Type: Boolean.
        /// </summary>
        public Boolean? tbe_grant_insert_flag {
        	// Must be set for tbe_attach_documents_flag to be turned on.
        	get {
                return GetField<Boolean?> (FenladexAttributeRulesVFields.Current.tbe_grant_insert_flag);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.tbe_grant_insert_flag, value);
            }
        }

        /// <summary>
        /// Column TBE_GRANT_SELECT_FLAG: Indicates whether you can read instances of this business entity or not.  When new instances are automatically added by the system, the select privilege must still be given, as the system logs in with it's own username to perform selects during, for example, identifier generation (A1;A2).  NOTE: WHEN USERS CAN SEE RECORDS IN ANY 1 FIELD THEN THE FLAG TBE_GRANT_SELECT_FLAG MUST BE SET TO 'Y'.
        /// Type: Boolean.
        /// </summary>
        public Boolean? tbe_grant_select_flag {
        	get {
                return GetField<Boolean?> (FenladexAttributeRulesVFields.Current.tbe_grant_select_flag);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.tbe_grant_select_flag, value);
            }
        }

        /// <summary>
        /// Column TBE_GRANT_UPDATE_FLAG: Indicates whether you can change instances of this business entity or not.  When new instances are automatically added by the system, the update privilege must still be given, as the system logs in with it's own username to perform updates during, for example, identifier generation (A1;A2).  If this flag is disabled, changing the values in the business entity instances, using an Interface Physical Table, are not allowed.
        /// Type: Boolean.
        /// </summary>
        public Boolean? tbe_grant_update_flag {
        	get {
                return GetField<Boolean?> (FenladexAttributeRulesVFields.Current.tbe_grant_update_flag);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.tbe_grant_update_flag, value);
            }
        }

        /// <summary>
        /// Column TBE_ID: Business Object Identification
        /// Type: Decimal.
        /// </summary>
        public Decimal? tbe_id {
        	get {
                return GetField<Decimal?> (FenladexAttributeRulesVFields.Current.tbe_id);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.tbe_id, value);
            }
        }

        /// <summary>
        /// Column TBE_IS_INTERFACE_FLAG: Is this an interface table, which is filled using metadata from the tool (Y) or is this a regular table (N)?
        /// Type: Boolean.
        /// </summary>
        public Boolean? tbe_is_interface_flag {
        	get {
                return GetField<Boolean?> (FenladexAttributeRulesVFields.Current.tbe_is_interface_flag);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.tbe_is_interface_flag, value);
            }
        }

        /// <summary>
        /// Column TBE_LABEL_PLURAL: The name of the business entity's table in plural, starting without capital.
        /// Type: String.
        /// </summary>
        public String tbe_label_plural {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.tbe_label_plural);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.tbe_label_plural, value);
            }
        }

        /// <summary>
        /// Column TBE_LABEL_PLURAL_REF: This is a plural text which describes the instances of each row. This may be a concatenation of several source attributes. If this value is empty TBE_LABEL_SINGULAR_REF will be used.
        /// Type: String.
        /// </summary>
        public String tbe_label_plural_ref {
        	// When empty, tbe_label_singular_ref is used in its place, and the reverse for the
        	// singular column.
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.tbe_label_plural_ref);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.tbe_label_plural_ref, value);
            }
        }

        /// <summary>
        /// Column TBE_LABEL_SINGULAR: The name of the business entity's table in singular, starting without capital.
        /// Type: String.
        /// </summary>
        public String tbe_label_singular {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.tbe_label_singular);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.tbe_label_singular, value);
            }
        }

        /// <summary>
        /// Column TBE_LABEL_SINGULAR_REF: This is a singular text which describes the instances of each row. This may be a concatenation of several source attributes. If this value is empty TBE_LABEL_PLURAL_REF will be used.
        /// Type: String.
        /// </summary>
        public String tbe_label_singular_ref {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.tbe_label_singular_ref);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.tbe_label_singular_ref, value);
            }
        }

        /// <summary>
        /// Column TBE_NAME: The full business entity name in the format XXX (description in width of a field null).
        /// Type: String.
        /// </summary>
        public String tbe_name {
        	get {
                return GetField<String> (FenladexAttributeRulesVFields.Current.tbe_name);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.tbe_name, value);
            }
        }

        /// <summary>
        /// Column TBE_PARTITION_FLAG: Indicates whether either the start date and end date of the record should determine the partition allocation.
        /// Type: Boolean.
        /// </summary>
        public Boolean? tbe_partition_flag {
        	get {
                return GetField<Boolean?> (FenladexAttributeRulesVFields.Current.tbe_partition_flag);
        	}
        	set { 
                SetField (FenladexAttributeRulesVFields.Current.tbe_partition_flag, value);
            }
        }

    }

    #endregion
}
