/*
 * Describes the bus_gl_transactions_r entity as a single shared collection of twelve database
 * columns, together with its key, audit, label and naming settings for the EntityFieldCollection
 * base. The static constructor runs first. It creates the one instance through Current, adds the
 * columns in a fixed order, then records the primary key, a one-column natural key, an empty
 * free-field list and the default select fields. Every other member reads that shared instance
 * through Current and finds columns by name. C# runs the static constructor before any outside use
 * of a static member, so outside callers always find the columns already added.
 */
using System;
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data;
using System.Collections.ObjectModel;

namespace Draritix.Business.Data
{
    /// <summary>
    /// The constructor is private, so the instance made inside Current is the only one; instance
    /// members read through Current rather than this.
    /// </summary>
    public class BusGlTransactionsRFields : EntityFieldCollection
    {
        /// <summary>
        /// Holds the ID column, set once in the static constructor. GetPrimaryKeyField returns it,
        /// and PK returns it through that method.
        /// </summary>
        private DatabaseColumn pk;
        /// <summary>
        /// Holds the natural key column list built in the static constructor. GetNaturalKeyFields
        /// returns this same list object rather than a copy, so a change a caller makes to it is
        /// seen by every later caller.
        /// </summary>
        private DatabaseColumnList _nk;
        /// <summary>
        /// The static constructor leaves this list empty. FreeFields converts it into a new list on
        /// each read, so that property currently yields an empty list.
        /// </summary>
        private DatabaseColumnList _freeFields;

        /// <summary>
        /// Double checked locking singleton instance.
        /// </summary>
        private static object currentDoubleCheckedLocker = new object();

        /// <summary>
        /// Current instance.
        /// </summary>
        private static BusGlTransactionsRFields current;

        /// <summary>
        /// Default fields.
        /// </summary>
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        /// <summary>
        /// Runs once, before any outside use of the type. It decides which columns count as
        /// required, adds all twelve columns in order with consecutive column numbers, and then
        /// looks up the key columns by name. That lookup must come after the adds, because the
        /// columns do not exist in the collection until then. The default select fields are set
        /// last.
        /// </summary>
        static BusGlTransactionsRFields()
          {
            // This one GlobalState is passed to every Add call and every DatabaseColumn
            // constructor below.
            GlobalState owner = GlobalState.ForAuto(String.Empty, ".cctor");
            
            // This stays null, so every Add call and every column is built with null execution
            // options.
            ExecutionOptions executionSettings = null;

            #region Determine whether all fields are necessary
            // The value is decided below. It is combined with a name lookup in each column's
            // required argument.
            var onlyRequiredFields = false;

            var requiredFields = new List<string>();
            // The text is empty, so the check below always takes its first branch.
            var requiredFieldsText = "";
            // With empty text, onlyRequiredFields becomes true and requiredFields stays empty.
            // Each column's required argument then reads true || Contains(name), which is true for
            // every column. For example, "CODE" gives true whatever the list holds.
            if (String.IsNullOrEmpty(requiredFieldsText))
              {
                onlyRequiredFields = true;
              }
            else
              {
                // This branch only runs when the text is non-empty. For example, "CODE, ID" splits
                // on spaces and commas, drops the empty entries and yields ["CODE", "ID"]. The
                // flag stays false, so only those two columns would be required.
                // List<string>.Contains compares exactly and with case, so the names must match
                // the upper-case column names.
                requiredFields.AddRange(requiredFieldsText.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries));
              }
            #endregion Determine whether all fields are necessary

            // Each column constructor uses the post-incremented value, so CODE gets 0, GJL_CODE 1
            // and so on, up to ID with 11. Reordering the Add calls renumbers the columns.
            int columnNumber = 0;
            // CODE is a varchar2 of at most 240 characters. It is not nullable, it is mandatory,
            // it is not mutable, and canUpdateEver is false. It is the single entry of the natural
            // key list built after the adds.
            Current.Add(
              owner
              , executionSettings
              , new DatabaseColumn(owner, executionSettings, columnNumber++, /* name: */ "CODE", /* type: */ "string", /* dbDataType: */ "varchar2", /* maxLength: */ 240, /* required: */ onlyRequiredFields || requiredFields.Contains("CODE")
                , null, null, /* valueFormat: */ null, /* precision: */ null, /* scale: */ null, /* labelHeaderSingular: */ "{res:bus_code}"
                , /* labelHeaderPlural: */ "{res:bus_codes}", /* labelDetailsSingular: */ null, /* labelDetailsPlural: */ null
                , null, null, /* nullable: */ false, /* mandatory: */ true, /* mutable: */ false, false, /* condition: */ null, /* sequence: */ 99999
                , /* align: */ 4, /* replicationWriteOrder: */ 1, /* hiddenUpdatable: */ false, /* hiddenReadable: */ false, /* hiddenCreatable: */ false, /* expensiveRetrieval: */ false, /* expensiveSearch: */ false
                , /* canUpdateEver: */ false, /* compressionGroupBy: */ 0, /* stringPad: */ TextPadding.Left, null, null, null, null
                , null, null, null, null, null, null, null, null, null, null, null, null, /* properties: */ null
              )
            );
            // GJL_CODE shares CODE's header labels, but its details label names the general ledger
            // journal. It is mutable and not mandatory.
            Current.Add(
              owner
              , executionSettings
              , new DatabaseColumn(owner, executionSettings, columnNumber++, /* name: */ "GJL_CODE", /* type: */ "string", /* dbDataType: */ "varchar2", /* maxLength: */ 240, /* required: */ onlyRequiredFields || requiredFields.Contains("GJL_CODE")
                , null, null, /* valueFormat: */ null, /* precision: */ null, /* scale: */ null, /* labelHeaderSingular: */ "{res:bus_code}"
                , /* labelHeaderPlural: */ "{res:bus_codes}", /* labelDetailsSingular: */ "{res:bus_general_ledger_journal}", /* labelDetailsPlural: */ null
                , null, null, /* nullable: */ false, /* mandatory: */ false, /* mutable: */ true, true, /* condition: */ null, /* sequence: */ 99999
                , /* align: */ 4, /* replicationWriteOrder: */ 1, /* hiddenUpdatable: */ false, /* hiddenReadable: */ false, /* hiddenCreatable: */ false, /* expensiveRetrieval: */ false, /* expensiveSearch: */ false
                , /* canUpdateEver: */ false, /* compressionGroupBy: */ 0, /* stringPad: */ TextPadding.Left, null, null, null, null
                , null, null, null, null, null, null, null, null, null, null, null, null, /* properties: */ null
              )
            );
            // GJL_ID is limited to 30 characters like ID, and is neither mutable nor mandatory.
            // Its align and replicationWriteOrder are null, unlike the code columns, which pass 4
            // and 1.
            Current.Add(
              owner
              , executionSettings
              , new DatabaseColumn(owner, executionSettings, columnNumber++, /* name: */ "GJL_ID", /* type: */ "string", /* dbDataType: */ "varchar2", /* maxLength: */ 30, /* required: */ onlyRequiredFields || requiredFields.Contains("GJL_ID")
                , null, null, /* valueFormat: */ null, /* precision: */ null, /* scale: */ null, /* labelHeaderSingular: */ "{res:bus_id}"
                , /* labelHeaderPlural: */ "{res:bus_ids}", /* labelDetailsSingular: */ "{res:bus_general_ledger_journal}", /* labelDetailsPlural: */ null
                , null, null, /* nullable: */ false, /* mandatory: */ false, /* mutable: */ false, false, /* condition: */ null, /* sequence: */ 99999
                , /* align: */ null, /* replicationWriteOrder: */ null, /* hiddenUpdatable: */ false, /* hiddenReadable: */ false, /* hiddenCreatable: */ false, /* expensiveRetrieval: */ false, /* expensiveSearch: */ false
                , /* canUpdateEver: */ false, /* compressionGroupBy: */ 0, /* stringPad: */ TextPadding.Left, null, null, null, null
                , null, null, null, null, null, null, null, null, null, null, null, null, /* properties: */ null
              )
            );
            // GJL_NAME uses valueFormat "text", align 15 and replicationWriteOrder 5. These are
            // the same settings GTN_NAME uses further down.
            Current.Add(
              owner
              , executionSettings
              , new DatabaseColumn(owner, executionSettings, columnNumber++, /* name: */ "GJL_NAME", /* type: */ "string", /* dbDataType: */ "varchar2", /* maxLength: */ 240, /* required: */ onlyRequiredFields || requiredFields.Contains("GJL_NAME")
                , null, null, /* valueFormat: */ "text", /* precision: */ null, /* scale: */ null, /* labelHeaderSingular: */ "{res:bus_name}"
                , /* labelHeaderPlural: */ "{res:bus_names}", /* labelDetailsSingular: */ "{res:bus_general_ledger_journal}", /* labelDetailsPlural: */ null
                , null, null, /* nullable: */ false, /* mandatory: */ false, /* mutable: */ true, true, /* condition: */ null, /* sequence: */ 99999
                , /* align: */ 15, /* replicationWriteOrder: */ 5, /* hiddenUpdatable: */ false, /* hiddenReadable: */ false, /* hiddenCreatable: */ false, /* expensiveRetrieval: */ false, /* expensiveSearch: */ false
                , /* canUpdateEver: */ false, /* compressionGroupBy: */ 0, /* stringPad: */ TextPadding.Left, null, null, null, null
                , null, null, null, null, null, null, null, null, null, null, null, null, /* properties: */ null
              )
            );
            // GTN_CODE has the same settings as GJL_CODE, except that it has no details label.
            Current.Add(
              owner
              , executionSettings
              , new DatabaseColumn(owner, executionSettings, columnNumber++, /* name: */ "GTN_CODE", /* type: */ "string", /* dbDataType: */ "varchar2", /* maxLength: */ 240, /* required: */ onlyRequiredFields || requiredFields.Contains("GTN_CODE")
                , null, null, /* valueFormat: */ null, /* precision: */ null, /* scale: */ null, /* labelHeaderSingular: */ "{res:bus_code}"
                , /* labelHeaderPlural: */ "{res:bus_codes}", /* labelDetailsSingular: */ null, /* labelDetailsPlural: */ null
                , null, null, /* nullable: */ false, /* mandatory: */ false, /* mutable: */ true, true, /* condition: */ null, /* sequence: */ 99999
                , /* align: */ 4, /* replicationWriteOrder: */ 1, /* hiddenUpdatable: */ false, /* hiddenReadable: */ false, /* hiddenCreatable: */ false, /* expensiveRetrieval: */ false, /* expensiveSearch: */ false
                , /* canUpdateEver: */ false, /* compressionGroupBy: */ 0, /* stringPad: */ TextPadding.Left, null, null, null, null
                , null, null, null, null, null, null, null, null, null, null, null, null, /* properties: */ null
              )
            );
            // GTN_DATE has type "datetime" but dbDataType "date", while GTN_DATE_CREATED uses
            // "datetime" for both. Neither date column has a maxLength.
            Current.Add(
              owner
              , executionSettings
              , new DatabaseColumn(owner, executionSettings, columnNumber++, /* name: */ "GTN_DATE", /* type: */ "datetime", /* dbDataType: */ "date", /* maxLength: */ null, /* required: */ onlyRequiredFields || requiredFields.Contains("GTN_DATE")
                , null, null, /* valueFormat: */ null, /* precision: */ null, /* scale: */ null, /* labelHeaderSingular: */ "{res:bus_date}"
                , /* labelHeaderPlural: */ "{res:bus_dates}", /* labelDetailsSingular: */ null, /* labelDetailsPlural: */ null
                , null, null, /* nullable: */ false, /* mandatory: */ false, /* mutable: */ true, true, /* condition: */ null, /* sequence: */ 99999
                , /* align: */ null, /* replicationWriteOrder: */ null, /* hiddenUpdatable: */ false, /* hiddenReadable: */ false, /* hiddenCreatable: */ false, /* expensiveRetrieval: */ false, /* expensiveSearch: */ false
                , /* canUpdateEver: */ false, /* compressionGroupBy: */ 0, /* stringPad: */ TextPadding.Left, null, null, null, null
                , null, null, null, null, null, null, null, null, null, null, null, null, /* properties: */ null
              )
            );
            // GTN_DATE_CREATED is nullable yet mandatory, and it is not mutable. AuditDateCreated
            // returns this column, and it is the only audit property that is not null.
            Current.Add(
              owner
              , executionSettings
              , new DatabaseColumn(owner, executionSettings, columnNumber++, /* name: */ "GTN_DATE_CREATED", /* type: */ "datetime", /* dbDataType: */ "datetime", /* maxLength: */ null, /* required: */ onlyRequiredFields || requiredFields.Contains("GTN_DATE_CREATED")
                , null, null, /* valueFormat: */ "datetime", /* precision: */ null, /* scale: */ null, /* labelHeaderSingular: */ "{res:bus_created_at}"
                , /* labelHeaderPlural: */ null, /* labelDetailsSingular: */ null, /* labelDetailsPlural: */ null
                , null, null, /* nullable: */ true, /* mandatory: */ true, /* mutable: */ false, false, /* condition: */ null, /* sequence: */ 99999
                , /* align: */ null, /* replicationWriteOrder: */ null, /* hiddenUpdatable: */ false, /* hiddenReadable: */ false, /* hiddenCreatable: */ false, /* expensiveRetrieval: */ false, /* expensiveSearch: */ false
                , /* canUpdateEver: */ false, /* compressionGroupBy: */ 0, /* stringPad: */ TextPadding.Left, null, null, null, null
                , null, null, null, null, null, null, null, null, null, null, null, null, /* properties: */ null
              )
            );
            // GTN_LABEL is the only column with sequence 10 instead of 99999. It is also the only
            // one with all three hidden flags and expensiveRetrieval set to true. Its header
            // labels use the cost-centre resource tokens. It is nullable, mandatory and not
            // mutable.
            Current.Add(
              owner
              , executionSettings
              , new DatabaseColumn(owner, executionSettings, columnNumber++, /* name: */ "GTN_LABEL", /* type: */ "string", /* dbDataType: */ "varchar2", /* maxLength: */ 240, /* required: */ onlyRequiredFields || requiredFields.Contains("GTN_LABEL")
                , null, null, /* valueFormat: */ "text", /* precision: */ null, /* scale: */ null, /* labelHeaderSingular: */ "{res:bus_cost_centre}"
                , /* labelHeaderPlural: */ "{res:bus_cost_centres}", /* labelDetailsSingular: */ null, /* labelDetailsPlural: */ null
                , null, null, /* nullable: */ true, /* mandatory: */ true, /* mutable: */ false, false, /* condition: */ null, /* sequence: */ 10
                , /* align: */ 22, /* replicationWriteOrder: */ 6, /* hiddenUpdatable: */ true, /* hiddenReadable: */ true, /* hiddenCreatable: */ true, /* expensiveRetrieval: */ true, /* expensiveSearch: */ false
                , /* canUpdateEver: */ false, /* compressionGroupBy: */ 0, /* stringPad: */ TextPadding.Left, null, null, null, null
                , null, null, null, null, null, null, null, null, null, null, null, null, /* properties: */ null
              )
            );
            // GTN_NAME matches GJL_NAME in format, align and replicationWriteOrder, but it has no
            // details label.
            Current.Add(
              owner
              , executionSettings
              , new DatabaseColumn(owner, executionSettings, columnNumber++, /* name: */ "GTN_NAME", /* type: */ "string", /* dbDataType: */ "varchar2", /* maxLength: */ 240, /* required: */ onlyRequiredFields || requiredFields.Contains("GTN_NAME")
                , null, null, /* valueFormat: */ "text", /* precision: */ null, /* scale: */ null, /* labelHeaderSingular: */ "{res:bus_name}"
                , /* labelHeaderPlural: */ "{res:bus_names}", /* labelDetailsSingular: */ null, /* labelDetailsPlural: */ null
                , null, null, /* nullable: */ false, /* mandatory: */ false, /* mutable: */ true, true, /* condition: */ null, /* sequence: */ 99999
                , /* align: */ 15, /* replicationWriteOrder: */ 5, /* hiddenUpdatable: */ false, /* hiddenReadable: */ false, /* hiddenCreatable: */ false, /* expensiveRetrieval: */ false, /* expensiveSearch: */ false
                , /* canUpdateEver: */ false, /* compressionGroupBy: */ 0, /* stringPad: */ TextPadding.Left, null, null, null, null
                , null, null, null, null, null, null, null, null, null, null, null, null, /* properties: */ null
              )
            );
            // GTN_PARTITION is mutable, but it passes false in the unnamed flag right after
            // mutable. GTN_SITE does the same, while the other mutable columns pass true there.
            Current.Add(
              owner
              , executionSettings
              , new DatabaseColumn(owner, executionSettings, columnNumber++, /* name: */ "GTN_PARTITION", /* type: */ "string", /* dbDataType: */ "varchar2", /* maxLength: */ 240, /* required: */ onlyRequiredFields || requiredFields.Contains("GTN_PARTITION")
                , null, null, /* valueFormat: */ null, /* precision: */ null, /* scale: */ null, /* labelHeaderSingular: */ "{res:bus_partition}"
                , /* labelHeaderPlural: */ "{res:bus_partitions}", /* labelDetailsSingular: */ null, /* labelDetailsPlural: */ null
                , null, null, /* nullable: */ false, /* mandatory: */ false, /* mutable: */ true, false, /* condition: */ null, /* sequence: */ 99999
                , /* align: */ null, /* replicationWriteOrder: */ null, /* hiddenUpdatable: */ false, /* hiddenReadable: */ false, /* hiddenCreatable: */ false, /* expensiveRetrieval: */ false, /* expensiveSearch: */ false
                , /* canUpdateEver: */ false, /* compressionGroupBy: */ 0, /* stringPad: */ TextPadding.Left, null, null, null, null
                , null, null, null, null, null, null, null, null, null, null, null, null, /* properties: */ null
              )
            );
            // GTN_SITE matches GTN_PARTITION except that its valueFormat is "text".
            Current.Add(
              owner
              , executionSettings
              , new DatabaseColumn(owner, executionSettings, columnNumber++, /* name: */ "GTN_SITE", /* type: */ "string", /* dbDataType: */ "varchar2", /* maxLength: */ 240, /* required: */ onlyRequiredFields || requiredFields.Contains("GTN_SITE")
                , null, null, /* valueFormat: */ "text", /* precision: */ null, /* scale: */ null, /* labelHeaderSingular: */ "{res:bus_site}"
                , /* labelHeaderPlural: */ "{res:bus_sites}", /* labelDetailsSingular: */ null, /* labelDetailsPlural: */ null
                , null, null, /* nullable: */ false, /* mandatory: */ false, /* mutable: */ true, false, /* condition: */ null, /* sequence: */ 99999
                , /* align: */ null, /* replicationWriteOrder: */ null, /* hiddenUpdatable: */ false, /* hiddenReadable: */ false, /* hiddenCreatable: */ false, /* expensiveRetrieval: */ false, /* expensiveSearch: */ false
                , /* canUpdateEver: */ false, /* compressionGroupBy: */ 0, /* stringPad: */ TextPadding.Left, null, null, null, null
                , null, null, null, null, null, null, null, null, null, null, null, null, /* properties: */ null
              )
            );
            // ID is added last and gets column number 11. It is limited to 30 characters, is
            // mandatory and not mutable. It is read back right after this call as the primary key.
            Current.Add(
              owner
              , executionSettings
              , new DatabaseColumn(owner, executionSettings, columnNumber++, /* name: */ "ID", /* type: */ "string", /* dbDataType: */ "varchar2", /* maxLength: */ 30, /* required: */ onlyRequiredFields || requiredFields.Contains("ID")
                , null, null, /* valueFormat: */ null, /* precision: */ null, /* scale: */ null, /* labelHeaderSingular: */ "{res:bus_id}"
                , /* labelHeaderPlural: */ "{res:bus_ids}", /* labelDetailsSingular: */ null, /* labelDetailsPlural: */ null
                , null, null, /* nullable: */ false, /* mandatory: */ true, /* mutable: */ false, false, /* condition: */ null, /* sequence: */ 99999
                , /* align: */ null, /* replicationWriteOrder: */ null, /* hiddenUpdatable: */ false, /* hiddenReadable: */ false, /* hiddenCreatable: */ false, /* expensiveRetrieval: */ false, /* expensiveSearch: */ false
                , /* canUpdateEver: */ false, /* compressionGroupBy: */ 0, /* stringPad: */ TextPadding.Left, null, null, null, null
                , null, null, null, null, null, null, null, null, null, null, null, null, /* properties: */ null
              )
            );
            // Primary key.
            Current.pk = Current[@"id"];

            // A fresh list is built here that holds a single column, the one found under "code".
            // GetNaturalKeyFields and NK both read from it.
            Current._nk = new DatabaseColumnList();
            Current._nk.Add(Current[@"code"]);
            
            // Free fields.
            Current._freeFields = new DatabaseColumnList();
            
            
            // The list passed here is still empty, because the requirement text was empty. This
            // call runs after every column has been added.
            Current.SetDefaultSelectFields(requiredFields);
          }

        /// <summary>
        /// The body is empty because all setup happens in the static constructor. Being private, it
        /// allows only Current to create an instance.
        /// </summary>
        private BusGlTransactionsRFields()
          {
          }

        /// <summary>
        /// The first read comes from the static constructor's first Add call, and that read creates
        /// the instance.
        /// </summary>
        public static BusGlTransactionsRFields Current
          {
            get
              {
                // Once the instance exists, this unlocked check returns it without taking the
                // lock.
                if (current == null)
                  {
                    lock (currentDoubleCheckedLocker)
                      {
                        // Checking again inside the lock means that when two threads both saw
                        // null, only the first one to enter creates the instance. The second
                        // thread then reuses it.
                        if (current == null)
                          {
                            current = new BusGlTransactionsRFields();
                          }
                      }
                  }

                return current;
              }
          }

        public override string ApplicationPrefix
          {
            get
              {
                return "bus";
              }
          }

        public override bool CanInsert
          {
            get
              {
                return true;
              }
          }

        public override bool CanUpdate
          {
            get
              {
                return true;
              }
          }

        public override bool CanDelete
          {
            get
              {
                return true;
              }
          }

        /// <summary>
        /// Both arguments are ignored and the cached ID column is returned. This is why PK can pass
        /// null for each of them.
        /// </summary>
        public override DatabaseColumn GetPrimaryKeyField(GlobalState owner, ExecutionOptions executionOptions)
          {
            return Current.pk;
          }

        /// <summary>
        /// This goes through the code property, which looks up "CODE" on each call, instead of
        /// reading the stored natural key list.
        /// </summary>
        public override DatabaseColumn GetNaturalKeyField(GlobalState owner, ExecutionOptions executionOptions)
          {
            return Current.code;
          }

        /// <summary>
        /// No column is set as the label field, and IconField below is null as well.
        /// </summary>
        public override EntityField LabelField
          {
            get
              {
                return null;
              }
          }

        public override EntityField IconField
          {
            get
              {
                return null;
              }
          }

        /// <summary>
        /// This returns the stored list itself. NK, by contrast, builds a new converted list from
        /// it.
        /// </summary>
        public override System.Collections.Generic.List<DatabaseColumn> GetNaturalKeyFields(GlobalState owner, ExecutionOptions executionOptions)
          {
            return Current._nk;
          }

        public override List<EntityField> FreeFields
          {
            get
              {
                // ConvertAll makes a new List on each read, so callers get their own list. Here it
                // is empty, because no free fields are added.
                return Current._freeFields.ConvertAll<EntityField>(column => column);
              }
          }

        /// <summary>
        /// Every other Audit* property in this class returns null.
        /// </summary>
        public override EntityField AuditDateCreated
          {
            get
              {
                return Current.gtn_date_created;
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

        public override EntityField FreeColumnType
          {
            get
              {
                return null;
              }
          }

        /// <summary>
        /// The prefix uses the same GTN stem as the column names and as TableShortKey "gtn".
        /// </summary>
        public override string FreeColumnPrefix
          {
            get
              {
                return "GTN_COLUMN";
              }
          }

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
        /// Because of the new modifier, this value is only seen through a reference typed as
        /// BusGlTransactionsRFields. Through an EntityFieldCollection reference, the base member is
        /// used.
        /// </summary>
        public new string FullQualifiedName
          {
            get
              {
                return "bus_gl_transactions_r";
              }
          }

        public override string TableShortKey
          {
            get
              {
                return "gtn";
              }
          }

        /// <summary>
        /// Like FullQualifiedName, this hides the base member, so the static type of the reference
        /// decides which value is returned.
        /// </summary>
        public new string FullQualifiedTimeTravelName
          {
            get
              {
                return "buspgl_transactions_r";
              }
          }

        /// <summary>
        /// Nothing in this class assigns the backing field directly. The getter returns null until
        /// the protected setter has run.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
          {
            get
              {
                return this.defaultSelectFields;
              }
            protected set
              {
                this.defaultSelectFields = value;
              }
          }

        public override string Documentation
          {
            get
              {
                return "General Ledger transactions.";
              }
          }

        public override string Example
          {
            get
              {
                return "None.";
              }
          }

        public override string LabelSingular
          {
            get
              {
                return "{res:bus_general_ledger_transaction}";
              }
          }

        public override string LabelPlural
          {
            get
              {
                return "{res:bus_general_ledger_transactions}";
              }
          }

        #region Field Access

        /// <summary>
        /// Each accessor here looks up its column in Current by its upper-case name on every read.
        /// Renaming a column in the static constructor therefore means renaming the string in its
        /// accessor too.
        /// </summary>
        public DatabaseColumn code
          {
            get
              {
                return Current["CODE"];
              }
          }

        public DatabaseColumn gjl_code
          {
            get
              {
                return Current["GJL_CODE"];
              }
          }

        public DatabaseColumn gjl_id
          {
            get
              {
                return Current["GJL_ID"];
              }
          }

        public DatabaseColumn gjl_name
          {
            get
              {
                return Current["GJL_NAME"];
              }
          }

        public DatabaseColumn gtn_code
          {
            get
              {
                return Current["GTN_CODE"];
              }
          }

        public DatabaseColumn gtn_date
          {
            get
              {
                return Current["GTN_DATE"];
              }
          }

        public DatabaseColumn gtn_date_created
          {
            get
              {
                return Current["GTN_DATE_CREATED"];
              }
          }

        public DatabaseColumn gtn_label
          {
            get
              {
                return Current["GTN_LABEL"];
              }
          }

        public DatabaseColumn gtn_name
          {
            get
              {
                return Current["GTN_NAME"];
              }
          }

        public DatabaseColumn gtn_partition
          {
            get
              {
                return Current["GTN_PARTITION"];
              }
          }

        public DatabaseColumn gtn_site
          {
            get
              {
                return Current["GTN_SITE"];
              }
          }

        /// <summary>
        /// This reads the same column the static constructor stores in pk, looked up here as "ID"
        /// rather than "id".
        /// </summary>
        public DatabaseColumn id
          {
            get
              {
                return Current["ID"];
              }
          }
        #endregion Field Access

        /// <summary>
        /// Passing null for both arguments is fine, because GetPrimaryKeyField ignores them.
        /// </summary>
        public override EntityField PK => GetPrimaryKeyField(null, null);

        /// <summary>
        /// Like PK, this relies on GetNaturalKeyField ignoring its arguments, and it returns the
        /// column found under "CODE".
        /// </summary>
        public override EntityField NaturalKeyField => GetNaturalKeyField(null, null);

        /// <summary>
        /// This builds a new List&lt;EntityField&gt; from the natural key list on each read.
        /// Changes to the result do not affect the stored list, unlike the list GetNaturalKeyFields
        /// returns.
        /// </summary>
        public override System.Collections.Generic.List<EntityField> NK => GetNaturalKeyFields(null, null).ConvertAll<EntityField>(column => column);

    }
}
