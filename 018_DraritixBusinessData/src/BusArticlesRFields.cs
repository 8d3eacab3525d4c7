/*
 * Builds one shared description of the eight columns behind bus_articles_r and serves key, audit
 * and naming properties from it. The static constructor assigns the lock, reads Current (which
 * creates the single instance), adds each DatabaseColumn with a running position, then records the
 * primary key, a one-column natural key, an empty free-field list and the default select fields,
 * in that order. Key, free-field and column members read through Current, so they give the same
 * results whichever reference is used. The creation date is the only audit field tied to a column;
 * the other audit properties, and the label and icon, return null.
 */
using Draritix.Basics;
using Draritix.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Draritix.Business.Data
{
    /// <summary>
    /// This class provides compile time support for the fields of Articles.
    /// </summary>
    public class BusArticlesRFields : EntityFieldCollection
    {

        /// <summary>
        /// Lock object for the Current getter; it is assigned first in the static constructor
        /// because that same constructor reads Current right afterwards, and locking on a null
        /// object would throw.
        /// </summary>
        private static object currentDoubleCheckedLocker;
        /// <summary>
        /// Primary key column, set once in the static constructor on the shared instance and handed
        /// back by GetPrimaryKeyField.
        /// </summary>
        private Draritix.Data.DatabaseColumn pk;
        /// <summary>
        /// Natural key columns; filled with one entry, the column looked up by "code", after all
        /// columns are added.
        /// </summary>
        private Draritix.Data.DatabaseColumnList _nk;
        /// <summary>
        /// Free columns; created empty and nothing in this class adds to it, so FreeFields yields
        /// an empty list while it stays that way.
        /// </summary>
        private Draritix.Data.DatabaseColumnList _freeFields;
        /// <summary>
        /// The single shared instance, created lazily by Current; the private constructor keeps
        /// other code from making more.
        /// </summary>
        private static BusArticlesRFields current;
        /// <summary>
        /// Backing field for DefaultSelectFields; it stays null until something assigns it through
        /// the protected setter.
        /// </summary>
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        /// <summary>
        /// Runs once before the class is first used and fills the shared instance. Every column
        /// must be added before the key lookups near the end, which read columns back by name.
        /// </summary>
        static BusArticlesRFields()
        {
            currentDoubleCheckedLocker = new Object();
            
            // The one state object passed to every Add call and every column; the execution
            // options stay null throughout.
            var state = GlobalState.ForAuto("", ".cctor");
            ExecutionOptions executionOptions = null;

            // When this ends up true, every column receives true for the argument built from
            // hasSpecialColumns || specialColumns.Contains(name), whatever the list holds.
            bool hasSpecialColumns = false;
            var specialColumns = new List<string>();
            string specialColumnsDefinition = "";
            
            // A null or empty definition turns the flag on for all columns and leaves the list
            // empty; any other text is split into the names that alone get the flag.
            if (String.IsNullOrEmpty(specialColumnsDefinition))
            {
                hasSpecialColumns = true;
            }
            else
            {
                // Splits on spaces and commas and drops empty pieces, so "ATE_CODE,, ID" gives
                // ["ATE_CODE", "ID"]; the later Contains checks compare these names exactly, case
                // included.
                specialColumns.AddRange(specialColumnsDefinition.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries));
            }


            // Post-increment hands each column the next position: ATE_CODE gets 0,
            // ATE_DATE_CREATED 1, and so on up to ID at 7, so reordering the Add calls renumbers
            // the columns.
            int columnIndex = 0;

            // Position 0: a varchar2 string column with 240 as its numeric argument and the
            // trailing numbers 4 and 1, the same as CODE.
            Current.Add(state, executionOptions, new Draritix.Data.DatabaseColumn(
                state, executionOptions,
                columnIndex++,
              "ATE_CODE",
              "string",
              "varchar2",
              240,
              hasSpecialColumns || specialColumns.Contains("ATE_CODE"),
              null,
              null,
              null,
              null,
              null,
              "{res:bus_code}",
              "{res:bus_codes}",
              null,
              null,
              null,
              null,
              false,
              false,
              true,
              true,
              null,
              99999,
              4,
              1,
              false,
              false,
              false,
              false,
              false,
              false,
              0,
              TextPadding.Right,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null
            ));





                
            // Position 1: the only datetime column; it passes null where the string columns pass
            // 240, and AuditDateCreated returns it.
            Current.Add(state, executionOptions, new Draritix.Data.DatabaseColumn(
                state, executionOptions,
                columnIndex++,
              "ATE_DATE_CREATED",
              "datetime",
              "datetime",
              null,
              hasSpecialColumns || specialColumns.Contains("ATE_DATE_CREATED"),
              null,
              null,
              "datetime",
              null,
              null,
              "{res:bus_created_at}",
              null,
              null,
              null,
              null,
              null,
              true,
              true,
              false,
              false,
              null,
              99999,
              null,
              null,
              false,
              false,
              false,
              false,
              false,
              false,
              0,
              TextPadding.Right,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null
            ));





                
            // Position 2: shaped like ATE_CODE apart from the "text" argument and the numbers 15
            // and 5 in place of 4 and 1.
            Current.Add(state, executionOptions, new Draritix.Data.DatabaseColumn(
                state, executionOptions,
                columnIndex++,
              "ATE_DESCRIPTION",
              "string",
              "varchar2",
              240,
              hasSpecialColumns || specialColumns.Contains("ATE_DESCRIPTION"),
              null,
              null,
              "text",
              null,
              null,
              "{res:bus_description}",
              "{res:bus_descriptions}",
              null,
              null,
              null,
              null,
              false,
              false,
              true,
              true,
              null,
              99999,
              15,
              5,
              false,
              false,
              false,
              false,
              false,
              false,
              0,
              TextPadding.Right,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null
            ));





                
            // Position 3: the only column passing 10 instead of 99999, and the only one with true
            // in the run of six booleans that is all false elsewhere.
            Current.Add(state, executionOptions, new Draritix.Data.DatabaseColumn(
                state, executionOptions,
                columnIndex++,
              "ATE_LABEL",
              "string",
              "varchar2",
              240,
              hasSpecialColumns || specialColumns.Contains("ATE_LABEL"),
              null,
              null,
              "text",
              null,
              null,
              "{res:bus_article}",
              "{res:bus_articles}",
              null,
              null,
              null,
              null,
              true,
              true,
              false,
              false,
              null,
              10,
              22,
              6,
              true,
              true,
              true,
              true,
              false,
              false,
              0,
              TextPadding.Right,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null
            ));





                
            // Position 4: passes false in the fourth boolean where ATE_CODE passes true, and null
            // in place of the two small numbers.
            Current.Add(state, executionOptions, new Draritix.Data.DatabaseColumn(
                state, executionOptions,
                columnIndex++,
              "ATE_PARTITION",
              "string",
              "varchar2",
              240,
              hasSpecialColumns || specialColumns.Contains("ATE_PARTITION"),
              null,
              null,
              null,
              null,
              null,
              "{res:bus_partition}",
              "{res:bus_partitions}",
              null,
              null,
              null,
              null,
              false,
              false,
              true,
              false,
              null,
              99999,
              null,
              null,
              false,
              false,
              false,
              false,
              false,
              false,
              0,
              TextPadding.Right,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null
            ));





                
            // Position 5: matches ATE_PARTITION except for the "text" argument and its own labels.
            Current.Add(state, executionOptions, new Draritix.Data.DatabaseColumn(
                state, executionOptions,
                columnIndex++,
              "ATE_SITE",
              "string",
              "varchar2",
              240,
              hasSpecialColumns || specialColumns.Contains("ATE_SITE"),
              null,
              null,
              "text",
              null,
              null,
              "{res:bus_site}",
              "{res:bus_sites}",
              null,
              null,
              null,
              null,
              false,
              false,
              true,
              false,
              null,
              99999,
              null,
              null,
              false,
              false,
              false,
              false,
              false,
              false,
              0,
              TextPadding.Right,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null
            ));




                
            // Position 6: the column chosen as natural key below; its first four booleans (false,
            // true, false, false) match ID rather than ATE_CODE.
            Current.Add(state, executionOptions, new Draritix.Data.DatabaseColumn(
                state, executionOptions,
                columnIndex++,
              "CODE",
              "string",
              "varchar2",
              240,
              hasSpecialColumns || specialColumns.Contains("CODE"),
              null,
              null,
              null,
              null,
              null,
              "{res:bus_code}",
              "{res:bus_codes}",
              null,
              null,
              null,
              null,
              false,
              true,
              false,
              false,
              null,
              99999,
              4,
              1,
              false,
              false,
              false,
              false,
              false,
              false,
              0,
              TextPadding.Right,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null
            ));




                
            // Position 7: the primary key column, with 30 as its numeric argument instead of the
            // 240 used by the other string columns.
            Current.Add(state, executionOptions, new Draritix.Data.DatabaseColumn(
                state, executionOptions,
                columnIndex++,
              "ID",
              "string",
              "varchar2",
              30,
              hasSpecialColumns || specialColumns.Contains("ID"),
              null,
              null,
              null,
              null,
              null,
              "{res:bus_id}",
              "{res:bus_ids}",
              null,
              null,
              null,
              null,
              false,
              true,
              false,
              false,
              null,
              99999,
              null,
              null,
              false,
              false,
              false,
              false,
              false,
              false,
              0,
              TextPadding.Right,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null,
              null
            ));
            


            // Must stay after the Add calls, since it reads back a column that only exists once
            // they have run.
            Current.pk = Current["id"];

            // A fresh list holding one column; GetNaturalKeyFields returns this same list object.
            Current._nk = new DatabaseColumnList();
            Current._nk.Add(Current["code"]);


            // Left empty here; FreeFields converts it into a new, empty list on each read.
            Current._freeFields = new DatabaseColumnList();


            // Receives the parsed name list, which is empty whenever the definition was null or
            // empty.
            Current.SetDefaultSelectFields(specialColumns);
        }

        /// <summary>
        /// Private so that Current is the only way to obtain an instance, keeping one set of
        /// columns shared by all callers.
        /// </summary>
        private BusArticlesRFields(): base()
        {

        }

        /// <summary>
        /// Double-checked creation: the outer null test skips the lock once the instance exists,
        /// and the inner test stops a thread that waited on the lock from making a second instance.
        /// The static constructor reads this property before adding columns, so the instance exists
        /// before any Add.
        /// </summary>
        public static BusArticlesRFields Current
        {
            get
            {
                if (current == null)
                {
                    lock (currentDoubleCheckedLocker)
                    {
                        if (current == null)
                        {
                            current = new BusArticlesRFields();
                        }
                    }
                }

                return current;
            }
        }


        /// <summary>
        /// Gets the gateway-independent application prefix.
        /// </summary>
        public override string ApplicationPrefix
        {
            get { return "bus"; }
        }



        /// <summary>
        /// Gets an indication of the capability to insert records into Articles.
        /// </summary>
        public override bool CanInsert
        {
            // Fixed at true, as are CanUpdate and CanDelete; no column or state changes these
            // answers.
            get { return true; }
        }


        /// <summary>
        /// Gets an indication of the capability to update records in Articles.
        /// </summary>
        public override bool CanUpdate
        {
            get { return true; }
        }


        /// <summary>
        /// Gets an indication of the capability to delete records in Articles.
        /// </summary>
        public override bool CanDelete
        {
            get { return true; }
        }


        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <param name="owner">The owning state.</param>
        /// <param name="executionOptions">Context for execution, if appropriate.</param>
        /// <returns>Instance.</returns>
        public override DatabaseColumn GetPrimaryKeyField(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Returns the shared instance's key whichever instance is called, and ignores both
            // arguments, which is why PK can pass nulls.
            return Current.pk;
        }


        /// <summary>
        /// Gets the code.
        /// </summary>
        /// <param name="owner">The owning state.</param>
        /// <param name="executionOptions">Context for execution, if appropriate.</param>
        /// <returns>Instance.</returns>
        public override DatabaseColumn GetNaturalKeyField(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Reads CODE through the code property, the column also held as the single natural-key
            // entry.
            return Current.code;
        }

        /// <summary>
        /// Gets the label.
        /// </summary>
        public override EntityField LabelField
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the icon url.
        /// </summary>
        public override EntityField IconField
        {
            get { return null; }
        }


        /// <summary>
        /// Gets the code.
        /// </summary>
        /// <param name="owner">The owning state.</param>
        /// <param name="executionOptions">Context for execution, if appropriate.</param>
        /// <returns>Instance.</returns>
        public override System.Collections.Generic.List<DatabaseColumn> GetNaturalKeyFields(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Returns the stored list itself rather than a copy, so a change a caller makes to it
            // is seen by every later caller.
            return Current._nk;
        }



        public override List<EntityField> FreeFields
    {
        // ConvertAll builds a new list on every read, so callers may change the result without
        // touching _freeFields.
        get { return Current._freeFields.ConvertAll<EntityField>(column => column); }
    }

        /// <summary>
        /// Gets the creation date.
        /// </summary>
        public override EntityField AuditDateCreated
        {
            // The only audit property mapped to a column; every other audit property in this class
            // returns null.
            get { return Current.ate_date_created; }
        }


        /// <summary>
        /// Gets the entity that created this entity.
        /// </summary>
        public override EntityField AuditCreatedIn
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the user that created this entity.
        /// </summary>
        public override EntityField AuditCreatedBy
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the transaction that this entity was created.
        /// </summary>
        public override EntityField AuditTransactionCreated
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the session that this entity was created.
        /// </summary>
        public override EntityField AuditSessionCreated
        {
            get { return null; }
        }


        /// <summary>
        /// Gets the last update date.
        /// </summary>
        public override EntityField AuditDateLastUpdated
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the entity that last modified this entity.
        /// </summary>
        public override EntityField AuditLastUpdatedIn
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the user that last modified this entity.
        /// </summary>
        public override EntityField AuditLastUpdatedBy
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the transaction that this entity was last updated.
        /// </summary>
        public override EntityField AuditTransactionLastUpdated
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the session that this entity was last updated.
        /// </summary>
        public override EntityField AuditSessionLastUpdated
        {
            get { return null; }
        }


        /// <summary>
        /// Gets the interface creation date.
        /// </summary>
        public override EntityField AuditDateInterfaceCreated
        {
            get { return null; }
        }

        /// <summary>
        /// Gets the interface update date.
        /// </summary>
        public override EntityField AuditDateInterfaceLastUpdated
        {
            get { return null; }
        }

        public override EntityField FreeColumnType
        {
            get { return null; }
        }

        public override string FreeColumnPrefix
        {
            // Prefix for free column names, built on the same ATE_ stem that starts the named
            // columns.
            get { return "ATE_COLUMN"; }
        }

        public override EntityField AuditOrigSystemGroup
        {
            get { return null; }
        }

        public override EntityField AuditOrigSystemReference
        {
            get { return null; }
        }

        /// <summary>
        /// Declared with new, so it hides rather than overrides the base member: code holding this
        /// object as an EntityFieldCollection gets the base value, not this string.
        /// </summary>
        public new string FullQualifiedName
        {
            get { return "bus_articles_r"; }
        }

        /// <summary>
        /// Lower-case form of the ATE_ stem shared by the column names and FreeColumnPrefix.
        /// </summary>
        public override string TableShortKey
        {
            get { return "ate"; }
        }

        /// <summary>
        /// Also hidden with new, so it has the same effect as FullQualifiedName: only references
        /// typed as this class see the string.
        /// </summary>
        public new string FullQualifiedTimeTravelName
        {
            get { return "busparticles_r"; }
        }
        
        /// <summary>
        /// The getter only returns the backing field; assignment goes through the protected setter,
        /// open to this class and the base hierarchy.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields
        {
            get
            {
                return defaultSelectFields;
            }
            protected set
            {
                defaultSelectFields = value;
              
            }
        }

        public override string Documentation
        {
            get
            {
                return "Articles.";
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
                return "{res:bus_article}";
            }
        }

        public override string LabelPlural
        {
           get
           {
                return "{res:bus_articles}";
           }
        }

		/// <summary>
		/// Column accessors look up by name on the shared instance, so they return the same objects
		/// from any reference; each name must match the one given to Add.
		/// </summary>
		public DatabaseColumn ate_code => Current["ATE_CODE"];

		public DatabaseColumn ate_date_created => Current["ATE_DATE_CREATED"];

		public DatabaseColumn ate_description => Current["ATE_DESCRIPTION"];

		public DatabaseColumn ate_label => Current["ATE_LABEL"];

		public DatabaseColumn ate_partition => Current["ATE_PARTITION"];

		public DatabaseColumn ate_site => Current["ATE_SITE"];

		public DatabaseColumn code => Current["CODE"];

		public DatabaseColumn id => Current["ID"];

        /// <summary>
        /// Both arguments are null because GetPrimaryKeyField ignores them.
        /// </summary>
        public override EntityField PK => GetPrimaryKeyField(null, null);

        public override EntityField NaturalKeyField => GetNaturalKeyField(null, null);

        /// <summary>
        /// Converts the natural-key list into a new EntityField list on each read, so unlike
        /// GetNaturalKeyFields this result can be changed without altering the stored key.
        /// </summary>
        public override System.Collections.Generic.List<EntityField> NK => GetNaturalKeyFields(null, null).ConvertAll<EntityField>(column => column);
    }
}
