/*
 * Describes the general ledger accounts table to the Draritix data layer as one shared collection
 * of column definitions, plus table-level metadata such as names, labels, permissions, keys and
 * audit mapping. The static constructor first reads Current, which creates the single instance
 * with its fields empty. It then adds 23 DatabaseColumn objects in a fixed order with running
 * indexes 0 to 22. After that it records the primary key, the one-column natural key, an empty
 * free-field list and the default selection. Column properties, key getters and the PK/NK
 * shortcuts all read back through Current. They rely on that constructor having finished, and the
 * runtime runs it before any static member of the type is used.
 */
using Draritix.Basics;
using Draritix.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Draritix.Business.Data
{
    ///<summary>
    /// Table BUS_GL_ACCOUNTS_R containing the general ledger accounts with all details.
    ///</summary>
    public class BusGlAccountsRFields : EntityFieldCollection
    {
        ///<summary>
        /// Fully qualified name of the table, schema plus the name.
        ///</summary>
        public new string FullQualifiedName { get { return "bus_gl_accounts_r"; } }
        /// <summary>
        /// LabelField and IconField both return null, so this collection names no column as a row
        /// label or row icon, and a caller reading either gets null rather than a column.
        /// </summary>
        public override EntityField LabelField { get { return null; } }
        public override EntityField IconField { get { return null; } }
        #region Implementation of product/version depending variables and methods.

        /// <summary>
        /// Short application code for the table; it matches the bus prefix that every label
        /// resource token in this class uses, such as {res:bus_code} or
        /// {res:bus_general_ledger_account}.
        /// </summary>
        public override string ApplicationPrefix
        { get { return "bus"; } }

        /// <summary>
        /// CanInsert, CanUpdate and CanDelete all return constant true, so table-level writes are
        /// allowed; whether a single column accepts a value is set separately by its updateable
        /// argument in the static constructor.
        /// </summary>
        public override bool CanInsert
        { get { return true; } }

        public override bool CanUpdate
        { get { return true; } }

        public override bool CanDelete
        { get { return true; } }

        /// <summary>
        /// Both parameters are ignored; the result is the pk field of the shared instance, which
        /// the static constructor fills with the column found under "id" after every column has
        /// been added.
        /// </summary>
        public override DatabaseColumn GetPrimaryKeyField (
            GlobalState owner
          , ExecutionOptions executionOptions)
        {
            return Current.pk;
        }

        /// <summary>
        /// Ignores both arguments and returns the CODE column through the code property, which
        /// looks it up by name on each call instead of using the cached _nk list.
        /// </summary>
        public override DatabaseColumn GetNaturalKeyField (
            GlobalState owner
          , ExecutionOptions executionOptions)
        {
            return Current.code;
        }

        /// <summary>
        /// Returns the shared _nk list object itself, not a copy, so a caller that adds or removes
        /// entries changes the natural key every later caller sees; the NK property at the end of
        /// the class hands out a copy instead.
        /// </summary>
        public override System.Collections.Generic.List<DatabaseColumn> GetNaturalKeyFields (
            GlobalState owner
          , ExecutionOptions executionOptions)
        {
            return Current._nk;
        }

        /// <summary>
        /// ConvertAll builds a new List&lt;EntityField&gt; on every read, widening each
        /// DatabaseColumn to EntityField; because _freeFields is created empty and nothing here
        /// adds to it, readers get an empty list rather than null.
        /// </summary>
        public override List<EntityField> FreeFields
    {
        get { return Current._freeFields.ConvertAll<EntityField>(column => column); }
    }


        /// <summary>
        /// The only audit slot mapped to a column: the creation timestamp GAT_DATE_CREATED. Every
        /// other audit property below returns null, so no created-by, last-update, session,
        /// transaction or interface column is declared for this table.
        /// </summary>
        public override EntityField AuditDateCreated
        { get { return Current.gat_date_created; } }

        public override EntityField AuditCreatedIn
        { get { return null; } }

        public override EntityField AuditCreatedBy
        { get { return null; } }

        public override EntityField AuditTransactionCreated
        { get { return null; } }

        public override EntityField AuditSessionCreated
        { get { return null; } }

        public override EntityField AuditDateLastUpdated
        { get { return null; } }

        public override EntityField AuditLastUpdatedIn
        { get { return null; } }

        public override EntityField AuditLastUpdatedBy
        { get { return null; } }

        public override EntityField AuditTransactionLastUpdated
        { get { return null; } }

        public override EntityField AuditSessionLastUpdated
        { get { return null; } }

        public override EntityField AuditDateInterfaceCreated
        { get { return null; } }

        public override EntityField AuditDateInterfaceLastUpdated
        { get { return null; } }

        /// <summary>
        /// No column is named as the free-column type; FreeColumnPrefix still returns a prefix, but
        /// no column added in the static constructor starts with it and the free-field list stays
        /// empty.
        /// </summary>
        public override EntityField FreeColumnType
        { get { return null; } }

        public override String FreeColumnPrefix
        { get { return "GAT_COLUMN"; } }

        /// <summary>
        /// Neither original-system group nor reference is mapped, so both return null like most of
        /// the audit slots above.
        /// </summary>
        public override EntityField AuditOrigSystemGroup
        { get { return null; } }

        public override EntityField AuditOrigSystemReference
        { get { return null; } }

        /// <summary>
        /// Three-letter key that also starts the table's own column names (GAT_CODE, GAT_NAME and
        /// the rest); the CCE, CUT and VCE columns carry other prefixes.
        /// </summary>
        public override string TableShortKey
        { get { return "gat"; } }
        /// <summary>
        /// Like FullQualifiedName, this uses new instead of override, so it hides the base member:
        /// code holding the object as an EntityFieldCollection gets the base value, and only a
        /// reference typed as BusGlAccountsRFields reaches this string.
        /// </summary>
        public new string FullQualifiedTimeTravelName
        { get { return "buspgl_accounts_r"; } }

        /// <summary>
        /// Plain property over the defaultSelectFields field with no lazy build on read; the field
        /// is null until something assigns it through the protected setter.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
          get { return defaultSelectFields; }
          protected set { defaultSelectFields = value; }
        }

        public override string Documentation
        { get { return "General Ledger accounts."; } }

        public override string Example
        { get { return "None."; } }

        /// <summary>
        /// Labels are resource tokens in {res:key} form, not literal text; the same singular and
        /// plural keys reappear as the labels of the GAT_LABEL column.
        /// </summary>
        public override string LabelSingular
        { get { return "{res:bus_general_ledger_account}"; } }

        public override string LabelPlural
        { get { return "{res:bus_general_ledger_accounts}"; } }

      #endregion

        #region Column definitions cce_default_code
        /// <summary>
        /// Each column property below fetches its column by upper-case name through the shared
        /// instance on every read instead of caching it; the name must match the string given to
        /// the DatabaseColumn constructor in the static constructor, so renaming one side without
        /// the other breaks the link.
        /// </summary>
        public DatabaseColumn cce_default_code { get { return Current["CCE_DEFAULT_CODE"]; } }
        #endregion
        #region Column definitions cce_default_name
        public DatabaseColumn cce_default_name { get { return Current["CCE_DEFAULT_NAME"]; } }
        #endregion
        #region Column definitions code
        /// <summary>
        /// Natural key column: GetNaturalKeyField returns this property, while the static
        /// constructor fills _nk from a lookup of "code".
        /// </summary>
        public DatabaseColumn code { get { return Current["CODE"]; } }
        #endregion
        #region Column definitions cut_default_code
        public DatabaseColumn cut_default_code { get { return Current["CUT_DEFAULT_CODE"]; } }
        #endregion
        #region Column definitions cut_default_name
        public DatabaseColumn cut_default_name { get { return Current["CUT_DEFAULT_NAME"]; } }
        #endregion
        #region Column definitions gat_balance_side_ind
        public DatabaseColumn gat_balance_side_ind { get { return Current["GAT_BALANCE_SIDE_IND"]; } }
        #endregion
        #region Column definitions gat_balance_type_ind
        public DatabaseColumn gat_balance_type_ind { get { return Current["GAT_BALANCE_TYPE_IND"]; } }
        #endregion
        #region Column definitions gat_blocked_flag
        public DatabaseColumn gat_blocked_flag { get { return Current["GAT_BLOCKED_FLAG"]; } }
        #endregion
        #region Column definitions gat_code
        /// <summary>
        /// Not the same column as CODE: this one is declared select true and updateable true, while
        /// CODE is keyitem true, select false and updateable false.
        /// </summary>
        public DatabaseColumn gat_code { get { return Current["GAT_CODE"]; } }
        #endregion
        #region Column definitions gat_compress_flag
        public DatabaseColumn gat_compress_flag { get { return Current["GAT_COMPRESS_FLAG"]; } }
        #endregion
        #region Column definitions gat_date_created
        /// <summary>
        /// Also returned by AuditDateCreated, which makes it the table's creation timestamp.
        /// </summary>
        public DatabaseColumn gat_date_created { get { return Current["GAT_DATE_CREATED"]; } }
        #endregion
        #region Column definitions gat_label
        public DatabaseColumn gat_label { get { return Current["GAT_LABEL"]; } }
        #endregion
        #region Column definitions gat_name
        public DatabaseColumn gat_name { get { return Current["GAT_NAME"]; } }
        #endregion
        #region Column definitions gat_partition
        public DatabaseColumn gat_partition { get { return Current["GAT_PARTITION"]; } }
        #endregion
        #region Column definitions gat_reporting_group
        public DatabaseColumn gat_reporting_group { get { return Current["GAT_REPORTING_GROUP"]; } }
        #endregion
        #region Column definitions gat_short_name
        public DatabaseColumn gat_short_name { get { return Current["GAT_SHORT_NAME"]; } }
        #endregion
        #region Column definitions gat_site
        public DatabaseColumn gat_site { get { return Current["GAT_SITE"]; } }
        #endregion
        #region Column definitions gat_type_ind
        public DatabaseColumn gat_type_ind { get { return Current["GAT_TYPE_IND"]; } }
        #endregion
        #region Column definitions gat_use_cce_ind
        public DatabaseColumn gat_use_cce_ind { get { return Current["GAT_USE_CCE_IND"]; } }
        #endregion
        #region Column definitions gat_use_cut_ind
        public DatabaseColumn gat_use_cut_ind { get { return Current["GAT_USE_CUT_IND"]; } }
        #endregion
        #region Column definitions id
        /// <summary>
        /// Primary key column; the static constructor stores the column found under "id" in pk, and
        /// GetPrimaryKeyField returns that stored value.
        /// </summary>
        public DatabaseColumn id { get { return Current["ID"]; } }
        #endregion
        #region Column definitions vce_code
        public DatabaseColumn vce_code { get { return Current["VCE_CODE"]; } }
        #endregion
        #region Column definitions vce_name
        public DatabaseColumn vce_name { get { return Current["VCE_NAME"]; } }
        #endregion

        /// <summary>
        /// Lock for the double-checked creation in Current. As a static field initializer it runs
        /// before the static constructor body, so it already exists when that body first reads
        /// Current.
        /// </summary>
        private static object currentDoubleCheckedLocker=new object();
        /// <summary>
        /// The single shared instance; null until the Current getter first builds it.
        /// </summary>
        private static BusGlAccountsRFields current=null;
        /// <summary>
        /// Set only by the static constructor, on the shared instance, after all columns are added;
        /// null before that.
        /// </summary>
        private DatabaseColumn pk = null;
        /// <summary>
        /// Natural key list; GetNaturalKeyFields hands it out directly, so it is shared with
        /// callers.
        /// </summary>
        private DatabaseColumnList _nk = null;
        /// <summary>
        /// Always created empty in the static constructor and never filled, so FreeFields yields an
        /// empty list.
        /// </summary>
        private DatabaseColumnList _freeFields = null;
        private ReadOnlyCollection<EntityField> defaultSelectFields;


        /// <summary>
        /// Private, so in this class new instances come only from the Current getter, which creates
        /// exactly one.
        /// </summary>
        private BusGlAccountsRFields()
        { }

        /// <summary>
        /// Runs once, before any static member is used, so code outside the type reaching Current
        /// gets an instance that already holds every column. Its first read of Current creates the
        /// empty instance; the Add calls, key setup and default selection then fill it in that
        /// order.
        /// </summary>
        static BusGlAccountsRFields()
        {
          // One owner context and one null options value are shared by every Add call and
          // DatabaseColumn constructor below.
          GlobalState owner = GlobalState.ForAuto("", ".cctor");
          ExecutionOptions executionOptions=null;

          // Selection rule: if the name text is null or empty, every column is selected by
          // default; otherwise only the listed names are.
          bool allFieldsSelectedByDefault = false;
          List<string> defaultSelectFieldNames = new List<string>();
          // As written the text holds no names, so the IsNullOrEmpty test below is true,
          // allFieldsSelectedByDefault becomes true and defaultSelectFieldNames stays empty.
          string defaultSelectFieldNamesText = "";
          if (string.IsNullOrEmpty(defaultSelectFieldNamesText))
          {
            allFieldsSelectedByDefault = true;
          }
          else
          {
            // Splitting on spaces and commas with empty entries removed turns "CODE, GAT_NAME"
            // into CODE and GAT_NAME, dropping the empty piece between the comma and the space.
            // Later matching uses List.Contains, which compares exactly and is case-sensitive, so
            // names must be written in upper case as each column passes them.
            defaultSelectFieldNames.AddRange(defaultSelectFieldNamesText.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries));
          }

          // Running column position: each constructor call takes the current value and then
          // increments it, so the columns get 0 for CCE_DEFAULT_CODE up to 22 for VCE_NAME in Add
          // order; inserting or reordering an Add call shifts every later index.
          int columnIndex = 0;

          // Column 0. Because allFieldsSelectedByDefault is true, the default-select argument is
          // true whatever the name list holds. It is a 240-character varchar2 string with keyitem
          // false, select true and updateable true; sortable, groupable, filterable, aggregatable
          // and exportable are all false.
          Current.Add (owner, executionOptions, new DatabaseColumn(owner
            , executionOptions
            , columnIndex++
            , "CCE_DEFAULT_CODE"
            , "string"
            , "varchar2"
            , (int?)240
            , allFieldsSelectedByDefault || defaultSelectFieldNames.Contains("CCE_DEFAULT_CODE")
            , null
            , null
            , null
            , null
            , null
            , "{res:bus_code}"
            , "{res:bus_codes}"
            , "{res:bus_default_cost_centre}"
            , null
            , null
            , null
            , false
            , /* keyitem */ false
            , /* select */ true
            , /* updateable */ true
            , /* check_update */ null
            , 99999
            , 4
            , 1
            , /* sortable */ false
            , /* groupable */ false
            , /* filterable */ false
            , /* valuesonly filterable */ false
            , /* aggregatable */ false
            , /* exportable */ false
            , /* offset */ 0
            , Draritix.Data.TextPadding.Right
            , /* fk_type */ null
            , /* fk_table */ null
            , /* drill_downs */ null
            , /* main_and_detail */ null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null));
          // Column 1, paired with CCE_DEFAULT_CODE through the shared
          // {res:bus_default_cost_centre} token in the third label slot; unlike the code column it
          // passes "text" where that one passes null, and uses {res:bus_name} for both singular
          // and plural.
          Current.Add (owner, executionOptions, new DatabaseColumn(owner
            , executionOptions
            , columnIndex++
            , "CCE_DEFAULT_NAME"
            , "string"
            , "varchar2"
            , (int?)240
            , allFieldsSelectedByDefault || defaultSelectFieldNames.Contains("CCE_DEFAULT_NAME")
            , null
            , null
            , "text"
            , null
            , null
            , "{res:bus_name}"
            , "{res:bus_name}"
            , "{res:bus_default_cost_centre}"
            , null
            , null
            , null
            , false
            , /* keyitem */ false
            , /* select */ true
            , /* updateable */ true
            , /* check_update */ null
            , 99999
            , 15
            , 5
            , /* sortable */ false
            , /* groupable */ false
            , /* filterable */ false
            , /* valuesonly filterable */ false
            , /* aggregatable */ false
            , /* exportable */ false
            , /* offset */ 0
            , Draritix.Data.TextPadding.Right
            , /* fk_type */ null
            , /* fk_table */ null
            , /* drill_downs */ null
            , /* main_and_detail */ null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null));
          // Column 2, the natural key. Unlike the other 240-character string columns before it, it
          // is keyitem true, select false and updateable false, the same flag pattern as ID and
          // the indicator columns.
          Current.Add (owner, executionOptions, new DatabaseColumn(owner
            , executionOptions
            , columnIndex++
            , "CODE"
            , "string"
            , "varchar2"
            , (int?)240
            , allFieldsSelectedByDefault || defaultSelectFieldNames.Contains("CODE")
            , null
            , null
            , null
            , null
            , null
            , "{res:bus_code}"
            , "{res:bus_codes}"
            , null
            , null
            , null
            , null
            , false
            , /* keyitem */ true
            , /* select */ false
            , /* updateable */ false
            , /* check_update */ null
            , 99999
            , 4
            , 0
            , /* sortable */ false
            , /* groupable */ false
            , /* filterable */ false
            , /* valuesonly filterable */ false
            , /* aggregatable */ false
            , /* exportable */ false
            , /* offset */ 0
            , Draritix.Data.TextPadding.Right
            , /* fk_type */ null
            , /* fk_table */ null
            , /* drill_downs */ null
            , /* main_and_detail */ null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null));
          // Column 3, built with the same arguments as CCE_DEFAULT_CODE except its name and the
          // {res:bus_default_cost_unit} token in the third label slot.
          Current.Add (owner, executionOptions, new DatabaseColumn(owner
            , executionOptions
            , columnIndex++
            , "CUT_DEFAULT_CODE"
            , "string"
            , "varchar2"
            , (int?)240
            , allFieldsSelectedByDefault || defaultSelectFieldNames.Contains("CUT_DEFAULT_CODE")
            , null
            , null
            , null
            , null
            , null
            , "{res:bus_code}"
            , "{res:bus_codes}"
            , "{res:bus_default_cost_unit}"
            , null
            , null
            , null
            , false
            , /* keyitem */ false
            , /* select */ true
            , /* updateable */ true
            , /* check_update */ null
            , 99999
            , 4
            , 1
            , /* sortable */ false
            , /* groupable */ false
            , /* filterable */ false
            , /* valuesonly filterable */ false
            , /* aggregatable */ false
            , /* exportable */ false
            , /* offset */ 0
            , Draritix.Data.TextPadding.Right
            , /* fk_type */ null
            , /* fk_table */ null
            , /* drill_downs */ null
            , /* main_and_detail */ null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null));
          // Column 4, the name paired with CUT_DEFAULT_CODE; it mirrors CCE_DEFAULT_NAME,
          // including the "text" argument, with the cost-unit token in the third label slot.
          Current.Add (owner, executionOptions, new DatabaseColumn(owner
            , executionOptions
            , columnIndex++
            , "CUT_DEFAULT_NAME"
            , "string"
            , "varchar2"
            , (int?)240
            , allFieldsSelectedByDefault || defaultSelectFieldNames.Contains("CUT_DEFAULT_NAME")
            , null
            , null
            , "text"
            , null
            , null
            , "{res:bus_name}"
            , "{res:bus_name}"
            , "{res:bus_default_cost_unit}"
            , null
            , null
            , null
            , false
            , /* keyitem */ false
            , /* select */ true
            , /* updateable */ true
            , /* check_update */ null
            , 99999
            , 15
            , 5
            , /* sortable */ false
            , /* groupable */ false
            , /* filterable */ false
            , /* valuesonly filterable */ false
            , /* aggregatable */ false
            , /* exportable */ false
            , /* offset */ 0
            , Draritix.Data.TextPadding.Right
            , /* fk_type */ null
            , /* fk_table */ null
            , /* drill_downs */ null
            , /* main_and_detail */ null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null));
          // Column 5, a one-character char indicator. It is one of eight columns declared
          // sortable, groupable, filterable and values-only filterable, the others being
          // GAT_BALANCE_TYPE_IND, GAT_BLOCKED_FLAG, GAT_COMPRESS_FLAG, GAT_LABEL, GAT_TYPE_IND,
          // GAT_USE_CCE_IND and GAT_USE_CUT_IND; all eight are keyitem true, select false and
          // updateable false.
          Current.Add (owner, executionOptions, new DatabaseColumn(owner
            , executionOptions
            , columnIndex++
            , "GAT_BALANCE_SIDE_IND"
            , "string"
            , "char"
            , (int?)1
            , allFieldsSelectedByDefault || defaultSelectFieldNames.Contains("GAT_BALANCE_SIDE_IND")
            , null
            , null
            , "text"
            , null
            , null
            , "{res:bus_balance_side}"
            , null
            , null
            , null
            , null
            , null
            , false
            , /* keyitem */ true
            , /* select */ false
            , /* updateable */ false
            , /* check_update */ null
            , 99999
            , null
            , null
            , /* sortable */ true
            , /* groupable */ true
            , /* filterable */ true
            , /* valuesonly filterable */ true
            , /* aggregatable */ false
            , /* exportable */ false
            , /* offset */ 0
            , Draritix.Data.TextPadding.Right
            , /* fk_type */ null
            , /* fk_table */ null
            , /* drill_downs */ null
            , /* main_and_detail */ null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null));
          // Column 6, built like GAT_BALANCE_SIDE_IND apart from its name and label token.
          Current.Add (owner, executionOptions, new DatabaseColumn(owner
            , executionOptions
            , columnIndex++
            , "GAT_BALANCE_TYPE_IND"
            , "string"
            , "char"
            , (int?)1
            , allFieldsSelectedByDefault || defaultSelectFieldNames.Contains("GAT_BALANCE_TYPE_IND")
            , null
            , null
            , "text"
            , null
            , null
            , "{res:bus_balance_type}"
            , null
            , null
            , null
            , null
            , null
            , false
            , /* keyitem */ true
            , /* select */ false
            , /* updateable */ false
            , /* check_update */ null
            , 99999
            , null
            , null
            , /* sortable */ true
            , /* groupable */ true
            , /* filterable */ true
            , /* valuesonly filterable */ true
            , /* aggregatable */ false
            , /* exportable */ false
            , /* offset */ 0
            , Draritix.Data.TextPadding.Right
            , /* fk_type */ null
            , /* fk_table */ null
            , /* drill_downs */ null
            , /* main_and_detail */ null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null));
          // Column 7. Its logical type is "boolean" while the storage type is char of length 1,
          // and it passes "checkbox" where the indicator columns pass "text"; its flags match
          // those of the indicators.
          Current.Add (owner, executionOptions, new DatabaseColumn(owner
            , executionOptions
            , columnIndex++
            , "GAT_BLOCKED_FLAG"
            , "boolean"
            , "char"
            , (int?)1
            , allFieldsSelectedByDefault || defaultSelectFieldNames.Contains("GAT_BLOCKED_FLAG")
            , null
            , null
            , "checkbox"
            , null
            , null
            , "{res:bus_blocked}"
            , null
            , null
            , null
            , null
            , null
            , false
            , /* keyitem */ true
            , /* select */ false
            , /* updateable */ false
            , /* check_update */ null
            , 99999
            , null
            , null
            , /* sortable */ true
            , /* groupable */ true
            , /* filterable */ true
            , /* valuesonly filterable */ true
            , /* aggregatable */ false
            , /* exportable */ false
            , /* offset */ 0
            , Draritix.Data.TextPadding.Right
            , /* fk_type */ null
            , /* fk_table */ null
            , /* drill_downs */ null
            , /* main_and_detail */ null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null));
          // Column 8, separate from CODE at column 2: the same 240-character type and label
          // tokens, but keyitem false, select true and updateable true.
          Current.Add (owner, executionOptions, new DatabaseColumn(owner
            , executionOptions
            , columnIndex++
            , "GAT_CODE"
            , "string"
            , "varchar2"
            , (int?)240
            , allFieldsSelectedByDefault || defaultSelectFieldNames.Contains("GAT_CODE")
            , null
            , null
            , null
            , null
            , null
            , "{res:bus_code}"
            , "{res:bus_codes}"
            , null
            , null
            , null
            , null
            , false
            , /* keyitem */ false
            , /* select */ true
            , /* updateable */ true
            , /* check_update */ null
            , 99999
            , 4
            , 0
            , /* sortable */ false
            , /* groupable */ false
            , /* filterable */ false
            , /* valuesonly filterable */ false
            , /* aggregatable */ false
            , /* exportable */ false
            , /* offset */ 0
            , Draritix.Data.TextPadding.Right
            , /* fk_type */ null
            , /* fk_table */ null
            , /* drill_downs */ null
            , /* main_and_detail */ null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null));
          // Column 9, the second boolean stored as a one-character char, with the same arguments
          // as GAT_BLOCKED_FLAG apart from its name and label.
          Current.Add (owner, executionOptions, new DatabaseColumn(owner
            , executionOptions
            , columnIndex++
            , "GAT_COMPRESS_FLAG"
            , "boolean"
            , "char"
            , (int?)1
            , allFieldsSelectedByDefault || defaultSelectFieldNames.Contains("GAT_COMPRESS_FLAG")
            , null
            , null
            , "checkbox"
            , null
            , null
            , "{res:bus_compress}"
            , null
            , null
            , null
            , null
            , null
            , false
            , /* keyitem */ true
            , /* select */ false
            , /* updateable */ false
            , /* check_update */ null
            , 99999
            , null
            , null
            , /* sortable */ true
            , /* groupable */ true
            , /* filterable */ true
            , /* valuesonly filterable */ true
            , /* aggregatable */ false
            , /* exportable */ false
            , /* offset */ 0
            , Draritix.Data.TextPadding.Right
            , /* fk_type */ null
            , /* fk_table */ null
            , /* drill_downs */ null
            , /* main_and_detail */ null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null));
          // Column 10, the only datetime column and the one AuditDateCreated returns; it passes
          // null for length. It also passes true in the boolean slot before keyitem, as GAT_LABEL,
          // GAT_REPORTING_GROUP and GAT_SHORT_NAME do.
          Current.Add (owner, executionOptions, new DatabaseColumn(owner
            , executionOptions
            , columnIndex++
            , "GAT_DATE_CREATED"
            , "datetime"
            , "datetime"
            , null
            , allFieldsSelectedByDefault || defaultSelectFieldNames.Contains("GAT_DATE_CREATED")
            , null
            , null
            , "datetime"
            , null
            , null
            , "{res:bus_created_at}"
            , null
            , null
            , null
            , null
            , null
            , true
            , /* keyitem */ true
            , /* select */ false
            , /* updateable */ false
            , /* check_update */ null
            , 99999
            , null
            , null
            , /* sortable */ false
            , /* groupable */ false
            , /* filterable */ false
            , /* valuesonly filterable */ false
            , /* aggregatable */ false
            , /* exportable */ false
            , /* offset */ 0
            , Draritix.Data.TextPadding.Right
            , /* fk_type */ null
            , /* fk_table */ null
            , /* drill_downs */ null
            , /* main_and_detail */ null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null));
          // Column 11. Its labels reuse the table's own singular and plural tokens, it is the one
          // column with 10 rather than 99999 in the slot after check_update, and it is the only
          // 240-character string among the eight sortable and filterable columns.
          Current.Add (owner, executionOptions, new DatabaseColumn(owner
            , executionOptions
            , columnIndex++
            , "GAT_LABEL"
            , "string"
            , "varchar2"
            , (int?)240
            , allFieldsSelectedByDefault || defaultSelectFieldNames.Contains("GAT_LABEL")
            , null
            , null
            , "text"
            , null
            , null
            , "{res:bus_general_ledger_account}"
            , "{res:bus_general_ledger_accounts}"
            , null
            , null
            , null
            , null
            , true
            , /* keyitem */ true
            , /* select */ false
            , /* updateable */ false
            , /* check_update */ null
            , 10
            , 35
            , 0
            , /* sortable */ true
            , /* groupable */ true
            , /* filterable */ true
            , /* valuesonly filterable */ true
            , /* aggregatable */ false
            , /* exportable */ false
            , /* offset */ 0
            , Draritix.Data.TextPadding.Right
            , /* fk_type */ null
            , /* fk_table */ null
            , /* drill_downs */ null
            , /* main_and_detail */ null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null));
          // Column 12, a 240-character name with select and updateable both true; it keeps all
          // sort, group and filter flags false.
          Current.Add (owner, executionOptions, new DatabaseColumn(owner
            , executionOptions
            , columnIndex++
            , "GAT_NAME"
            , "string"
            , "varchar2"
            , (int?)240
            , allFieldsSelectedByDefault || defaultSelectFieldNames.Contains("GAT_NAME")
            , null
            , null
            , "text"
            , null
            , null
            , "{res:bus_name}"
            , "{res:bus_names}"
            , null
            , null
            , null
            , null
            , false
            , /* keyitem */ false
            , /* select */ true
            , /* updateable */ true
            , /* check_update */ null
            , 99999
            , 28
            , 0
            , /* sortable */ false
            , /* groupable */ false
            , /* filterable */ false
            , /* valuesonly filterable */ false
            , /* aggregatable */ false
            , /* exportable */ false
            , /* offset */ 0
            , Draritix.Data.TextPadding.Right
            , /* fk_type */ null
            , /* fk_table */ null
            , /* drill_downs */ null
            , /* main_and_detail */ null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null));
          // Column 13. GAT_PARTITION and GAT_SITE are the only two columns declared select true
          // but updateable false; both pass null in the two numeric slots after 99999.
          Current.Add (owner, executionOptions, new DatabaseColumn(owner
            , executionOptions
            , columnIndex++
            , "GAT_PARTITION"
            , "string"
            , "varchar2"
            , (int?)240
            , allFieldsSelectedByDefault || defaultSelectFieldNames.Contains("GAT_PARTITION")
            , null
            , null
            , null
            , null
            , null
            , "{res:bus_partition}"
            , "{res:bus_partitions}"
            , null
            , null
            , null
            , null
            , false
            , /* keyitem */ false
            , /* select */ true
            , /* updateable */ false
            , /* check_update */ null
            , 99999
            , null
            , null
            , /* sortable */ false
            , /* groupable */ false
            , /* filterable */ false
            , /* valuesonly filterable */ false
            , /* aggregatable */ false
            , /* exportable */ false
            , /* offset */ 0
            , Draritix.Data.TextPadding.Right
            , /* fk_type */ null
            , /* fk_table */ null
            , /* drill_downs */ null
            , /* main_and_detail */ null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null));
          // Column 14, select and updateable true, and one of the four columns with true in the
          // boolean slot before keyitem.
          Current.Add (owner, executionOptions, new DatabaseColumn(owner
            , executionOptions
            , columnIndex++
            , "GAT_REPORTING_GROUP"
            , "string"
            , "varchar2"
            , (int?)240
            , allFieldsSelectedByDefault || defaultSelectFieldNames.Contains("GAT_REPORTING_GROUP")
            , null
            , null
            , "text"
            , null
            , null
            , "{res:bus_reporting_group}"
            , "{res:bus_reporting_groups}"
            , null
            , null
            , null
            , null
            , true
            , /* keyitem */ false
            , /* select */ true
            , /* updateable */ true
            , /* check_update */ null
            , 99999
            , 28
            , 0
            , /* sortable */ false
            , /* groupable */ false
            , /* filterable */ false
            , /* valuesonly filterable */ false
            , /* aggregatable */ false
            , /* exportable */ false
            , /* offset */ 0
            , Draritix.Data.TextPadding.Right
            , /* fk_type */ null
            , /* fk_table */ null
            , /* drill_downs */ null
            , /* main_and_detail */ null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null));
          // Column 15, built like GAT_REPORTING_GROUP apart from its name and label tokens.
          Current.Add (owner, executionOptions, new DatabaseColumn(owner
            , executionOptions
            , columnIndex++
            , "GAT_SHORT_NAME"
            , "string"
            , "varchar2"
            , (int?)240
            , allFieldsSelectedByDefault || defaultSelectFieldNames.Contains("GAT_SHORT_NAME")
            , null
            , null
            , "text"
            , null
            , null
            , "{res:bus_short_name}"
            , "{res:bus_short_names}"
            , null
            , null
            , null
            , null
            , true
            , /* keyitem */ false
            , /* select */ true
            , /* updateable */ true
            , /* check_update */ null
            , 99999
            , 28
            , 0
            , /* sortable */ false
            , /* groupable */ false
            , /* filterable */ false
            , /* valuesonly filterable */ false
            , /* aggregatable */ false
            , /* exportable */ false
            , /* offset */ 0
            , Draritix.Data.TextPadding.Right
            , /* fk_type */ null
            , /* fk_table */ null
            , /* drill_downs */ null
            , /* main_and_detail */ null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null));
          // Column 16, the second of the two columns declared select true and updateable false,
          // alongside GAT_PARTITION.
          Current.Add (owner, executionOptions, new DatabaseColumn(owner
            , executionOptions
            , columnIndex++
            , "GAT_SITE"
            , "string"
            , "varchar2"
            , (int?)240
            , allFieldsSelectedByDefault || defaultSelectFieldNames.Contains("GAT_SITE")
            , null
            , null
            , null
            , null
            , null
            , "{res:bus_site}"
            , "{res:bus_sites}"
            , null
            , null
            , null
            , null
            , false
            , /* keyitem */ false
            , /* select */ true
            , /* updateable */ false
            , /* check_update */ null
            , 99999
            , null
            , null
            , /* sortable */ false
            , /* groupable */ false
            , /* filterable */ false
            , /* valuesonly filterable */ false
            , /* aggregatable */ false
            , /* exportable */ false
            , /* offset */ 0
            , Draritix.Data.TextPadding.Right
            , /* fk_type */ null
            , /* fk_table */ null
            , /* drill_downs */ null
            , /* main_and_detail */ null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null));
          // Column 17, an indicator stored as char of length 3 instead of 1, otherwise flagged
          // like the other indicator columns.
          Current.Add (owner, executionOptions, new DatabaseColumn(owner
            , executionOptions
            , columnIndex++
            , "GAT_TYPE_IND"
            , "string"
            , "char"
            , (int?)3
            , allFieldsSelectedByDefault || defaultSelectFieldNames.Contains("GAT_TYPE_IND")
            , null
            , null
            , "text"
            , null
            , null
            , "{res:bus_type_code}"
            , null
            , null
            , null
            , null
            , null
            , false
            , /* keyitem */ true
            , /* select */ false
            , /* updateable */ false
            , /* check_update */ null
            , 99999
            , null
            , null
            , /* sortable */ true
            , /* groupable */ true
            , /* filterable */ true
            , /* valuesonly filterable */ true
            , /* aggregatable */ false
            , /* exportable */ false
            , /* offset */ 0
            , Draritix.Data.TextPadding.Right
            , /* fk_type */ null
            , /* fk_table */ null
            , /* drill_downs */ null
            , /* main_and_detail */ null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null));
          // Column 18, a one-character indicator with the shared indicator flags.
          Current.Add (owner, executionOptions, new DatabaseColumn(owner
            , executionOptions
            , columnIndex++
            , "GAT_USE_CCE_IND"
            , "string"
            , "char"
            , (int?)1
            , allFieldsSelectedByDefault || defaultSelectFieldNames.Contains("GAT_USE_CCE_IND")
            , null
            , null
            , "text"
            , null
            , null
            , "{res:bus_use_cost_centre}"
            , null
            , null
            , null
            , null
            , null
            , false
            , /* keyitem */ true
            , /* select */ false
            , /* updateable */ false
            , /* check_update */ null
            , 99999
            , null
            , null
            , /* sortable */ true
            , /* groupable */ true
            , /* filterable */ true
            , /* valuesonly filterable */ true
            , /* aggregatable */ false
            , /* exportable */ false
            , /* offset */ 0
            , Draritix.Data.TextPadding.Right
            , /* fk_type */ null
            , /* fk_table */ null
            , /* drill_downs */ null
            , /* main_and_detail */ null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null));
          // Column 19, built like GAT_USE_CCE_IND apart from its name and label token.
          Current.Add (owner, executionOptions, new DatabaseColumn(owner
            , executionOptions
            , columnIndex++
            , "GAT_USE_CUT_IND"
            , "string"
            , "char"
            , (int?)1
            , allFieldsSelectedByDefault || defaultSelectFieldNames.Contains("GAT_USE_CUT_IND")
            , null
            , null
            , "text"
            , null
            , null
            , "{res:bus_use_cost_unit}"
            , null
            , null
            , null
            , null
            , null
            , false
            , /* keyitem */ true
            , /* select */ false
            , /* updateable */ false
            , /* check_update */ null
            , 99999
            , null
            , null
            , /* sortable */ true
            , /* groupable */ true
            , /* filterable */ true
            , /* valuesonly filterable */ true
            , /* aggregatable */ false
            , /* exportable */ false
            , /* offset */ 0
            , Draritix.Data.TextPadding.Right
            , /* fk_type */ null
            , /* fk_table */ null
            , /* drill_downs */ null
            , /* main_and_detail */ null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null));
          // Column 20, the primary key: a 30-character varchar2, shorter than the 240 used by the
          // other string columns, with keyitem true, select false and updateable false.
          Current.Add (owner, executionOptions, new DatabaseColumn(owner
            , executionOptions
            , columnIndex++
            , "ID"
            , "string"
            , "varchar2"
            , (int?)30
            , allFieldsSelectedByDefault || defaultSelectFieldNames.Contains("ID")
            , null
            , null
            , null
            , null
            , null
            , "{res:bus_id}"
            , "{res:bus_ids}"
            , null
            , null
            , null
            , null
            , false
            , /* keyitem */ true
            , /* select */ false
            , /* updateable */ false
            , /* check_update */ null
            , 99999
            , null
            , null
            , /* sortable */ false
            , /* groupable */ false
            , /* filterable */ false
            , /* valuesonly filterable */ false
            , /* aggregatable */ false
            , /* exportable */ false
            , /* offset */ 0
            , Draritix.Data.TextPadding.Right
            , /* fk_type */ null
            , /* fk_table */ null
            , /* drill_downs */ null
            , /* main_and_detail */ null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null));
          // Column 21, paired with VCE_NAME through the {res:bus_vat_code} token in the third
          // label slot; editable, with select and updateable true.
          Current.Add (owner, executionOptions, new DatabaseColumn(owner
            , executionOptions
            , columnIndex++
            , "VCE_CODE"
            , "string"
            , "varchar2"
            , (int?)240
            , allFieldsSelectedByDefault || defaultSelectFieldNames.Contains("VCE_CODE")
            , null
            , null
            , null
            , null
            , null
            , "{res:bus_code}"
            , "{res:bus_codes}"
            , "{res:bus_vat_code}"
            , null
            , null
            , null
            , false
            , /* keyitem */ false
            , /* select */ true
            , /* updateable */ true
            , /* check_update */ null
            , 99999
            , 2
            , 1
            , /* sortable */ false
            , /* groupable */ false
            , /* filterable */ false
            , /* valuesonly filterable */ false
            , /* aggregatable */ false
            , /* exportable */ false
            , /* offset */ 0
            , Draritix.Data.TextPadding.Right
            , /* fk_type */ null
            , /* fk_table */ null
            , /* drill_downs */ null
            , /* main_and_detail */ null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null));
          // Column 22, the last one added; columnIndex is 23 after this call and is not read
          // again.
          Current.Add (owner, executionOptions,new DatabaseColumn(owner
            , executionOptions
            , columnIndex++
            , "VCE_NAME"
            , "string"
            , "varchar2"
            , (int?)240
            , allFieldsSelectedByDefault || defaultSelectFieldNames.Contains("VCE_NAME")
            , null
            , null
            , "text"
            , null
            , null
            , "{res:bus_name}"
            , "{res:bus_names}"
            , "{res:bus_vat_code}"
            , null
            , null
            , null
            , false
            , /* keyitem */ false
            , /* select */ true
            , /* updateable */ true
            , /* check_update */ null
            , 99999
            , 12
            , 3
            , /* sortable */ false
            , /* groupable */ false
            , /* filterable */ false
            , /* valuesonly filterable */ false
            , /* aggregatable */ false
            , /* exportable */ false
            , /* offset */ 0
            , Draritix.Data.TextPadding.Right
            , /* fk_type */ null
            , /* fk_table */ null
            , /* drill_downs */ null
            , /* main_and_detail */ null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null
            , null));


          // Keys are resolved only after all 23 Add calls because each lookup through the indexer
          // needs its column already in the collection; pk receives the column found under "id".
          Current.pk = Current["id"];

          // The natural key list holds exactly one entry, the column found under "code";
          // GetNaturalKeyFields returns this list object and NK returns a converted copy of it.
          Current._nk = new DatabaseColumnList();
          Current._nk.Add(Current["code"]);


          // Created empty instead of left null so that FreeFields can call ConvertAll on it and
          // return an empty list.
          Current._freeFields = new DatabaseColumnList();

          // Runs last, once every column is in place, with the parsed name list, which is empty in
          // this path because all fields are selected by default.
          Current.SetDefaultSelectFields(defaultSelectFieldNames);
        }

        /// <summary>
        /// Lazily creates the single instance. The static constructor is the first reader, so the
        /// instance is built and filled before code outside the type can reach it.
        /// </summary>
        public static BusGlAccountsRFields Current
        {
          get
          {
            // The first check skips the lock once the instance exists, which is the case for every
            // read after the first.
            if (current == null)
            {
               // The second check inside the lock stops two threads that both saw null from each
               // creating an instance; the one that enters later finds current already set and
               // leaves it.
               lock (currentDoubleCheckedLocker)
               { if(current==null)
                 { current = new BusGlAccountsRFields();
          }   } }
            return current;
          }
        }

        /// <summary>
        /// Shortcut for GetPrimaryKeyField; passing null for both arguments works because that
        /// override reads neither of them.
        /// </summary>
        public override EntityField PK => GetPrimaryKeyField(null, null);

        /// <summary>
        /// Shortcut for GetNaturalKeyField with null arguments, which that override also ignores.
        /// </summary>
        public override EntityField NaturalKeyField => GetNaturalKeyField(null, null);

        /// <summary>
        /// Unlike GetNaturalKeyFields, this builds a fresh List&lt;EntityField&gt; on each read
        /// through ConvertAll, so changing the result leaves _nk untouched; the copy holds the
        /// single column found under "code".
        /// </summary>
        public override System.Collections.Generic.List<EntityField> NK => GetNaturalKeyFields(null, null).ConvertAll<EntityField>(column => column);
    }
}
