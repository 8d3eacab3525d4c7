/*
 * Describes, as one shared object, the eight columns of the table bus_projects_r and the table
 * metadata that the EntityFieldCollection base asks for. The static constructor creates the
 * instance through Current and adds each DatabaseColumn in order with a running position. It then
 * resolves the primary key, the natural key list and the free-field list from those columns and
 * finally sets the default select fields. Every later member reads from that one instance, so the
 * overrides and named accessors all see the columns built here.
 */
namespace Draritix.Business.Data {
    //////////////////////////////////////////////////////////////////////
    // <summary>
    /// Base class for collecting <i>_r</i> fields.<p/>
    ///
    /// <p/>
    /// 
    ///
    /// This class has been generated on 08/02/2008 21:00:35.
    /// </summary>
    //////////////////////////////////////////////////////////////////////

using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System;
using Draritix.Basics;
using Draritix.Data;

/// <summary>
/// Only one instance is ever made: the constructor is private, and the only call to it is inside
/// the Current getter, which the static constructor reaches first.
/// </summary>
public class BusProjectsRFields : EntityFieldCollection {
    /// <summary>
    /// Set once in the static constructor to the ID column and returned by GetPrimaryKeyField and
    /// PK.
    /// </summary>
    private DatabaseColumn pk;

    /// <summary>
    /// Holds only the CODE column; GetNaturalKeyFields hands out this same field value, so every
    /// caller shares it.
    /// </summary>
    private DatabaseColumnList _nk;

    /// <summary>
    /// Stays empty in this class, so FreeFields yields an empty list.
    /// </summary>
    private DatabaseColumnList _freeFields;

    // Singleton implementation with double locking.
    private static readonly object currentDoubleCheckedLocker = new object();
    /// <summary>
    /// Null until the Current getter first runs; the static constructor triggers that, so it is set
    /// before outside code can use any static member.
    /// </summary>
    private static BusProjectsRFields current;

    /// <summary>
    /// Initialiseer het object.
    /// </summary>
    static BusProjectsRFields()
    {
	    // owner and executionOptions are passed unchanged to every Add call and column constructor
	    // below.
	    GlobalState owner = GlobalState.ForAuto("", ".cctor");
		ExecutionOptions executionOptions = null;

				// Used as each column's inclusion flag whenever no explicit list of field names is
				// given.
				bool AllFields = false;

				List<string> fieldsToIncludeNormal = new List<string>();
				
				// Because modificationType is empty, the first branch runs: AllFields becomes
				// true, fieldsToIncludeNormal stays empty, and every column below is built with
				// its inclusion flag true.
				string modificationType = "";
				if (string.IsNullOrEmpty(modificationType))
				{
					AllFields = true;
				}
				else
				{
					// Splits on spaces and commas and drops empty pieces, e.g. "CODE, PJT_NAME"
					// gives ["CODE", "PJT_NAME"]; each column's flag would then depend on a
					// case-sensitive Contains match on its name.
					fieldsToIncludeNormal.AddRange(modificationType.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries));
				}
				// ifc++ passes the current value and then increments it, so the columns get
				// positions 0 through 7 in the order added; inserting a column shifts every later
				// position.
				int ifc = 0;
				
		            // CODE, 240 wide, is the column used for the natural key list and
		            // GetNaturalKeyField.
		            Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions
		, ifc++
		             , "CODE", "string", "varchar2", 240, AllFields || fieldsToIncludeNormal.Contains("CODE"), null, null, null, null, null, "{res:bus_code}", "{res:bus_codes}", null, null, null, null, false, true, false, false, null, 99999,  8,  5));
		
		            // ID is only 30 wide and becomes the primary key below.
		            Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions
		, ifc++
		             , "ID", "string", "varchar2", 30, AllFields || fieldsToIncludeNormal.Contains("ID"), null, null, null, null, null, "{res:bus_id}", "{res:bus_ids}", null, null, null, null, false, true, false, false, null, 99999));
		
		            Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions
		, ifc++
		             , "PJT_CODE", "string", "varchar2", 240, AllFields || fieldsToIncludeNormal.Contains("PJT_CODE"), null, null, null, null, null, "{res:bus_code}", "{res:bus_codes}", null, null, null, null, false, false, true, true, null, 99999,  8,  5));
		
		            // The date-created column passes null for its length and is what
		            // AuditDateCreated returns.
		            Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions
		, ifc++
		             , "PJT_DATE_CREATED", "datetime", "datetime", null, AllFields || fieldsToIncludeNormal.Contains("PJT_DATE_CREATED"), null, null, "datetime", null, null, "{res:bus_created_at}", null, null, null, null, null, true, true, false, false, null, 99999));
		
		            // PJT_LABEL passes five more trailing arguments than CODE does, so it uses a
		            // longer DatabaseColumn overload.
		            Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions
		, ifc++
		             , "PJT_LABEL", "string", "varchar2", 240, AllFields || fieldsToIncludeNormal.Contains("PJT_LABEL"), null, null, "text", null, null, "{res:bus_project}", "{res:bus_projects}", null, null, null, null, true, true, false, false, null, 10,  39,  19, true, true, true, true, false))
		;
		            Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions
		, ifc++
		             , "PJT_NAME", "string", "varchar2", 240, AllFields || fieldsToIncludeNormal.Contains("PJT_NAME"), null, null, "text", null, null, "{res:bus_name}", "{res:bus_names}", null, null, null, null, false, false, true, true, null, 99999,  28,  14));
		
		            Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions
		, ifc++
		             , "PJT_PARTITION", "string", "varchar2", 240, AllFields || fieldsToIncludeNormal.Contains("PJT_PARTITION"), null, null, null, null, null, "{res:bus_partition}", "{res:bus_partitions}", null, null, null, null, false, false, true, false, null, 99999));
		
		            Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions
		, ifc++
		             , "PJT_SITE", "string", "varchar2", 240, AllFields || fieldsToIncludeNormal.Contains("PJT_SITE"), null, null, null, null, null, "{res:bus_site}", "{res:bus_sites}", null, null, null, null, false, false, true, false, null, 99999));



        // These lookups must follow the Add calls, since the columns they name exist only after
        // those calls.
        Current.pk = Current["id"];

// The list holds a single column, CODE, so GetNaturalKeyFields and NK both return one-element
// lists.
Current._nk = new DatabaseColumnList();
        ((List<DatabaseColumn>)Current._nk).Add(Current["code"]);

        Current._freeFields = new DatabaseColumnList();
        // Receives the name list, empty here, only after all columns and keys exist.
        Current.SetDefaultSelectFields(fieldsToIncludeNormal);

    }

    /// <summary>
    /// Private and empty; all setup happens in the static constructor through Current.
    /// </summary>
    private BusProjectsRFields()
    {
    }

    /// <summary>
    /// Return the sole instance of this singleton class.
    /// </summary>
    public static BusProjectsRFields Current
    {
      get
      {
        // The first check skips the lock once the instance exists.
        if (current == null)
        {
          lock (currentDoubleCheckedLocker)
          {
              // The second check inside the lock stops two threads that both saw null from each
              // creating an instance.
              if (current == null)
              {
                  current = new BusProjectsRFields();
              }
          }
        }

        return current;
      }
    }

    public override string ApplicationPrefix
    {
        get { return "bus";
        }
    }

    //FROM TABLEDEFINITION
    public override bool CanInsert
    {
        // Inserts, updates and deletes are all allowed for this table.
        get { return true; }
    }

    //FROM TABLEDEFINITION
	public override bool CanUpdate
    {
        get { return true; }
    }

    //FROM TABLEDEFINITION
	public override bool CanDelete
    {
        get { return true; }
    }

    public override DatabaseColumn GetPrimaryKeyField(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Reads from Current rather than this, which with one instance is the same object; owner
        // and executionOptions are ignored, which is why PK can pass nulls.
        return Current.pk;
    }

    public override DatabaseColumn GetNaturalKeyField(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Returns the CODE column through the code accessor, the same column held in _nk.
        return Current.code;
    }

    public override EntityField LabelField
    {
        // No label or icon column is designated for this table.
        get { return null; }
    }

    public override EntityField IconField
    {
        get { return null; }
    }

    public override System.Collections.Generic.List<DatabaseColumn> GetNaturalKeyFields(GlobalState owner, ExecutionOptions executionOptions)
    {
        return Current._nk;
    }

    public override List<EntityField> FreeFields
    {
        // ConvertAll builds a new List<EntityField> on each call; with _freeFields empty, the
        // result is always empty.
        get { return Current._freeFields.ConvertAll<EntityField>(column => column); }
    }

    public override EntityField AuditDateCreated
    {
        // Only the creation date is mapped; the other audit members return null because none of
        // the eight columns added fills those roles.
        get { return Current.pjt_date_created; }
    }

    public override EntityField AuditCreatedIn
    {
        get { return null; }
    }

    public override EntityField AuditCreatedBy
    {
        get { return null; }
    }

    public override EntityField AuditTransactionCreated
    {
        get { return null; }
    }

    public override EntityField AuditSessionCreated
    {
        get { return null; }
    }

    public override EntityField AuditDateLastUpdated
    {
        get { return null; }
    }

    public override EntityField AuditLastUpdatedIn
    {
        get { return null; }
    }

    public override EntityField AuditLastUpdatedBy
    {
        get { return null; }
    }

    public override EntityField AuditTransactionLastUpdated
    {
        get { return null; }
    }

    public override EntityField AuditSessionLastUpdated
    {
        get { return null; }
    }

    public override EntityField AuditDateInterfaceCreated
    {
        get { return null; }
    }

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
        // No column added in the static constructor starts with this prefix.
        get { return "PJT_COLUMN"; }
    }

    public override EntityField AuditOrigSystemGroup
    {
        get { return null; }
    }

    public override EntityField AuditOrigSystemReference
    {
        get { return null; }
    }

    public new string FullQualifiedName
    {
        // Declared with new, so it hides rather than overrides: a call through an
        // EntityFieldCollection reference does not reach this getter.
        get { return "bus_projects_r"; }
    }

    public override string TableShortKey
    {
        get { return "pjt"; }
    }

    public new string FullQualifiedTimeTravelName
    {
        // Also declared with new, so the same base-reference rule as FullQualifiedName applies.
        get { return "buspprojects_r"; }
    }

    /// <summary>
    /// Written only through the protected setter of DefaultSelectFields.
    /// </summary>
    private ReadOnlyCollection<EntityField> defaultSelectFields;

    public override ReadOnlyCollection<EntityField> DefaultSelectFields {
        get { return defaultSelectFields; }
        protected set { defaultSelectFields = value; }
    }

    //FROM TABLEDEFINITION
    public override string Documentation
    {
        get { return "Projects."; }
    }

    //FROM TABLEDEFINITION
    public override string Example
    {
        get { return "None."; }
    }

    //FROM TABLEDEFINITION
    public override string LabelSingular
    {
        get { return "{res:bus_project}"; }
    }

    //FROM TABLEDEFINITION
    public override string LabelPlural
    {
        get { return "{res:bus_projects}"; }
    }

			/// <summary>
			/// Each accessor looks its column up by name through Current's indexer on every call
			/// instead of caching it.
			/// </summary>
			public DatabaseColumn code { get {
                return Current["CODE"];
            } }
			public DatabaseColumn id { get {
                return Current["ID"];
            } }
			public DatabaseColumn pjt_code { get {
                return Current["PJT_CODE"];
            } }
			public DatabaseColumn pjt_date_created { get {
                return Current["PJT_DATE_CREATED"];
            } }
			public DatabaseColumn pjt_label { get {
                return Current["PJT_LABEL"];
            } }
			public DatabaseColumn pjt_name { get {
                return Current["PJT_NAME"];
            } }
			public DatabaseColumn pjt_partition { get {
                return Current["PJT_PARTITION"];
            } }
			public DatabaseColumn pjt_site { get {
                return Current["PJT_SITE"];
            } }

        /// <summary>
        /// Passing nulls works because GetPrimaryKeyField and GetNaturalKeyField ignore both
        /// arguments.
        /// </summary>
        public override EntityField PK => GetPrimaryKeyField(null, null);

        public override EntityField NaturalKeyField => GetNaturalKeyField(null, null);

        /// <summary>
        /// ConvertAll copies the shared natural key list into a new List&lt;EntityField&gt;, so
        /// changes to the result do not reach _nk.
        /// </summary>
        public override System.Collections.Generic.List<EntityField> NK => GetNaturalKeyFields(null, null).ConvertAll<EntityField>(column => column);

    }
}
