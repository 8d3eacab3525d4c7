using Draritix.Data;
using Draritix.Basics;
using System;
using System.Collections.Generic;

namespace Draritix.Business.Data
{
	/// <summary>
	/// Represents an entity.
	/// </summary>
	public class BusGlJournalsRFields : EntityFieldCollection
	{
		//FIELDS
		private DatabaseColumn pk;
		
		
		private DatabaseColumnList _nk;
				
		private DatabaseColumnList _freeFields;
		/// <summary>
		/// General Ledger journals.
		/// </summary>
		static BusGlJournalsRFields()
		{
			// The static constructor runs after the static field initializers below, so the lock
			// object already exists and Current can build the single instance here. Every column
			// registered in this block lands on that shared instance.
			GlobalState owner = GlobalState.ForAuto("", ".cctor");
			Draritix.Basics.ExecutionOptions timeTravelExecutionOptions = null;
			bool selectAll = false;
			List<String> defaultSelectFieldss =
				new List<string>();
			
			// An empty override means no explicit default-select list. Every column is then
			// flagged as selected by default, and the name list handed to SetDefaultSelectFields
			// stays empty.
			String overrideDefaultSelectFields = "";
			if (String.IsNullOrEmpty(overrideDefaultSelectFields))
			{
				selectAll = true;
			}
			else
			{
				// Spaces and commas both separate names, and empty pieces are dropped. For
				// example, "CODE, ID" gives ["CODE", "ID"]. Matching against the column names
				// below uses List.Contains, which compares exactly, so case matters.
				defaultSelectFieldss.AddRange(overrideDefaultSelectFields.Split(new [] {' ', ','}, StringSplitOptions.RemoveEmptyEntries));
			}
			
			// The display order is taken from the call sequence. The eight columns get 0 to 7 in
			// the order they are added, so reordering these calls changes the order.
			int order = 0;

			
			// Each column's default-select flag is true when selectAll is set or when its exact
			// name is in the override list.
			Current.Add(owner, timeTravelExecutionOptions, new DatabaseColumn(owner, timeTravelExecutionOptions, order++, "CODE", "string", "varchar2", 240, selectAll || defaultSelectFieldss.Contains("CODE"), null, null, null, null, null, "{res:bus_code}", "{res:bus_codes}", null, null, null, null, false, true, false, false, null, 99999, 2, 1, false, false, false, false, false, false, 0, TextPadding.None, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
			
			Current.Add(owner, timeTravelExecutionOptions, new DatabaseColumn(owner, timeTravelExecutionOptions, order++, "GJL_CODE", "string", "varchar2", 240, selectAll || defaultSelectFieldss.Contains("GJL_CODE"), null, null, null, null, null, "{res:bus_code}", "{res:bus_codes}", null, null, null, null, false, false, true, true, null, 99999, 2, 1, false, false, false, false, false, false, 0, TextPadding.None, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
			
			Current.Add(owner, timeTravelExecutionOptions, new DatabaseColumn(owner, timeTravelExecutionOptions, order++, "GJL_DATE_CREATED", "datetime", "datetime", null, selectAll || defaultSelectFieldss.Contains("GJL_DATE_CREATED"), null, null, "datetime", null, null, "{res:bus_created_at}", null, null, null, null, null, true, true, false, false, null, 99999, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
			
			Current.Add(owner, timeTravelExecutionOptions, new DatabaseColumn(owner, timeTravelExecutionOptions, order++, "GJL_LABEL", "string", "varchar2", 240, selectAll || defaultSelectFieldss.Contains("GJL_LABEL"), null, null, "text", null, null, "{res:bus_general_ledger_journal}", "{res:bus_general_ledger_journals}", null, null, null, null, true, true, false, false, null, 10, 20, 1, true, true, true, true, false, false, 0, TextPadding.None, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
			
			Current.Add(owner, timeTravelExecutionOptions, new DatabaseColumn(owner, timeTravelExecutionOptions, order++, "GJL_NAME", "string", "varchar2", 240, selectAll || defaultSelectFieldss.Contains("GJL_NAME"), null, null, "text", null, null, "{res:bus_name}", "{res:bus_names}", null, null, null, null, false, false, true, true, null, 99999, 15, 0, false, false, false, false, false, false, 0, TextPadding.None, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
			
			Current.Add(owner, timeTravelExecutionOptions, new DatabaseColumn(owner, timeTravelExecutionOptions, order++, "GJL_PARTITION", "string", "varchar2", 240, selectAll || defaultSelectFieldss.Contains("GJL_PARTITION"), null, null, null, null, null, "{res:bus_partition}", "{res:bus_partitions}", null, null, null, null, false, false, true, false, null, 99999, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
			
			Current.Add(owner, timeTravelExecutionOptions, new DatabaseColumn(owner, timeTravelExecutionOptions, order++, "GJL_SITE", "string", "varchar2", 240, selectAll || defaultSelectFieldss.Contains("GJL_SITE"), null, null, null, null, null, "{res:bus_site}", "{res:bus_sites}", null, null, null, null, false, false, true, false, null, 99999, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
			
			Current.Add(owner, timeTravelExecutionOptions, new DatabaseColumn(owner, timeTravelExecutionOptions, order++, "ID", "string", "varchar2", 30, selectAll || defaultSelectFieldss.Contains("ID"), null, null, null, null, null, "{res:bus_id}", "{res:bus_ids}", null, null, null, null, false, true, false, false, null, 99999, null, null, false, false, false, false, false, false, 0, TextPadding.None, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
			
			
			// This lookup must come after all the Add calls, or the column would not exist yet.
			// The key "id" differs in case from the registered name "ID", so it depends on the
			// indexer matching names regardless of case.
			Current.pk = Current["id"];
			
			
			// The natural key is made up of CODE alone. This matches GetNaturalKeyField, which
			// also returns the code column.
			Current._nk = new DatabaseColumnList();
			
			Current._nk.Add(Current["code"]);
				
			// The entity has no free fields, so the list is left empty rather than null. Callers
			// of FreeFields always get a list.
			Current._freeFields = new DatabaseColumnList();
			
			// This runs last so that every column is registered before default selection is
			// resolved against them.
			Current.SetDefaultSelectFields(defaultSelectFieldss);
		}
		
		
		/// <summary>
		/// The constructor is private so that Current is the only way to obtain an instance.
		/// </summary>
		private BusGlJournalsRFields()
		{
		}
		
		private static object currentDoubleCheckedLocker = new Object(); 
		private static BusGlJournalsRFields current = null;
	
		
		
		/// <summary>
		/// Actual 'static' instance.
		/// </summary>
		public static BusGlJournalsRFields Current {
			get {
				// This is double-checked locking. The first check avoids taking the lock once the
				// instance exists, and the second check stops two threads that both saw null from
				// each creating an instance.
				if (current == null)
				{
					lock (currentDoubleCheckedLocker)
					{
						if (current == null)
						{
							current = new BusGlJournalsRFields();
						}
					}
				}
				
				return current;
			}
		}


		
		/// <summary>
		/// Gets the application key for this entity.
		/// </summary>
		public override String ApplicationPrefix {
			get {
				return "bus";
			}
		}


		
		/// <summary>
		/// Gets whether insert is supported for this entity.
		/// </summary>
		public override Boolean CanInsert {
			get {
				return true;
			}
		}

		/// <summary>
		/// Gets whether update is supported for this entity.
		/// </summary>
		public override Boolean CanUpdate {
			get {
				return true;
			}
		}
		
		/// <summary>
		/// Gets the primary-key field for this entity.
		/// </summary>

		public override DatabaseColumn GetPrimaryKeyField(GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			// This returns the ID column captured in the static constructor. The same value comes
			// back for any owner or execution options.
			return
				Current.pk;
		}
		
		/// <summary>
		/// Gets whether delete is supported for this entity.
		/// </summary>
		public override Boolean CanDelete {
			get {
				return true;
			}
		}
		
		/// <summary>
		/// Gets the primary field for this entity.
		/// </summary>

		public override DatabaseColumn GetNaturalKeyField(GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			// This resolves CODE by name on every call instead of reading the stored _nk list. It
			// still returns the same column as the first natural-key entry.
			return
				Current.code;
		}
		
		/// <summary>
		/// Gets the label for this entity.
		/// </summary>

		public override EntityField LabelField 
		{
			// A null here means no column serves as the label for this entity.
			get {
				return
					null;
			}
		}

		/// <summary>
		/// Gets the icon for this entity.
		/// </summary>

		public override EntityField IconField 
		{
			get {
				return
					null;
			}
		}

		/// <summary>
		/// Gets the natural-key fields for this entity.
		/// </summary>
		public override System.Collections.Generic.List<DatabaseColumn> GetNaturalKeyFields(GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			// This is the same list instance on every call. Anything that changes it changes the
			// natural key for all callers.
			return
				Current._nk;
		}
		
		/// <summary>
		/// Gets the free fields for this entity.
		/// </summary>
		public override List<EntityField> FreeFields 
		{
			get {
				return
					Current._freeFields.ConvertAll<EntityField>(column => column);
			}
		}
	
		
		/// <summary>
		/// Gets the audit date created field for this entity.
		/// </summary>

		public override EntityField AuditDateCreated
		{
			// Creation date is the only audit column this entity maps. The other audit properties
			// return null.
			get {
				return
					Current.gjl_date_created;
			}
		}

		
		/// <summary>
		/// Gets the audit created in field for this entity.
		/// </summary>

		public override EntityField AuditCreatedIn
		{
			get {
				return
					null;
			}
		}

		
		/// <summary>
		/// Gets the audit created by field for this entity.
		/// </summary>

		public override EntityField AuditCreatedBy
		{
			get {
				return
					null;
			}
		}
		
		/// <summary>
		/// Gets the audit created in transaction field for this entity.
		/// </summary>
		
		public override EntityField AuditTransactionCreated
		{
			get {
				return
					null;
			}
		}

		/// <summary>
		/// Gets the audit created in session field for this entity.
		/// </summary>
		
		public override EntityField AuditSessionCreated
		{
			get {
				return
					null;
			}
		}

		/// <summary>
		/// Gets the audit date last updated field for this entity.
		/// </summary>
		
		public override EntityField AuditDateLastUpdated
		{
			get {
				return
					null;
			}
		}

		/// <summary>
		/// Gets the audit updated in field for this entity.
		/// </summary>
		
		public override EntityField AuditLastUpdatedIn
		{
			get {
				return
					null;
			}
		}

		/// <summary>
		/// Gets the audit updated by field for this entity.
		/// </summary>
		
		public override EntityField AuditLastUpdatedBy
		{
			get {
				return
					null;
			}
		}
		
		/// <summary>
		/// Gets the audit updated in transaction field for this entity.
		/// </summary>

		public override EntityField AuditTransactionLastUpdated
		{
			get {
				return
					null;
			}
		}

		/// <summary>
		/// Gets the audit updated in session field for this entity.
		/// </summary>
		
		public override EntityField AuditSessionLastUpdated
		{
			get {
				return
					null;
			}
		}

		/// <summary>
		/// Gets the audit date interface created field for this entity.
		/// </summary>
		
		public override EntityField AuditDateInterfaceCreated
		{
			get {
				return
					null;
			}
		}

		/// <summary>
		/// Gets the audit date interface updated field for this entity.
		/// </summary>
		
		public override EntityField AuditDateInterfaceLastUpdated
		{
			get {
				return
					null;
			}
		}
		
		
		/// <summary>
		/// Gets the free column type for this entity.
		/// </summary>
		
		public override EntityField FreeColumnType
		{
			get {
				return
					null;
			}
		}

		/// <summary>
		/// Gets the free column prefix for this entity.
		/// </summary>
		public override String FreeColumnPrefix
		{
			get {
				// This is the prefix used for free columns of this entity. It matches the "gjl"
				// short key used on every column name.
				return
					"GJL_COLUMN";
			}
		}
		
		/// <summary>
		/// Gets the audit origin system group field for this entity.
		/// </summary>
		
		public override EntityField AuditOrigSystemGroup
		{
			get {
				return
					null;
			}
		}

		/// <summary>
		/// Gets the audit origin system reference field for this entity.
		/// </summary>
		
		public override EntityField AuditOrigSystemReference
		{
			get {
				return
					null;
			}
		}
				
		/// <summary>
		/// Gets the full qualified name for this entity.
		/// </summary>
		
		public new string FullQualifiedName 
		{
			get {
				return
					"bus_gl_journals_r";
			}
		}

		/// <summary>
		/// Gets the short table key for this entity.
		/// </summary>
		
		public override String TableShortKey 
		{
			get {
				return
					"gjl";
			}
		}

		/// <summary>
		/// Gets the full qualified name for this entity to be used for querying MVCC tables.
		/// </summary>
		
		public new string FullQualifiedTimeTravelName 
		{
			get {
				// This is the name used when querying the MVCC tables. It differs from
				// FullQualifiedName, so time-travel queries do not hit the regular table.
				return
					"buspgl_journals_r";
			}
		}

		/// <summary>
		/// This stays null until something assigns it through the protected setter.
		/// </summary>
		private System.Collections.ObjectModel.ReadOnlyCollection<EntityField> defaultSelectFields;
		
		/// <summary>
		/// Gets the default select field list for this entity.
		/// </summary>
		
		public override System.Collections.ObjectModel.ReadOnlyCollection<EntityField> DefaultSelectFields 
		{
		    get { return defaultSelectFields; }
		    protected set { defaultSelectFields = value; }
		}
		
		/// <summary>
		/// Gets the standard documentation for this entity.
		/// </summary>
		
		public override String Documentation
		{
			get
			{
				return
					"General Ledger journals.";
			}
		}
		
		/// <summary>
		/// Gets an example for this entity.
		/// </summary>
		
		public override String Example
		{
			get
			{
				return
					"None.";
			}
		}


		/// <summary>
		/// Gets the singular label for this entity.
		/// </summary>
		public override String LabelSingular 
		{
			get
			{
				return
					"{res:bus_general_ledger_journal}";
			}
		}

		/// <summary>
		/// Gets the plural label for this entity.
		/// </summary>
		public override String LabelPlural 
		{
			get
			{
				return
					"{res:bus_general_ledger_journals}";
			}
		}

		///<summary>
		///Get field definition for column 'CODE'.
		///</summary>
		///<returns>Field 'BUS_GL_JOURNALS_R.CODE'.</returns>
		public DatabaseColumn code
		{
				get
				{
					// Each accessor looks its column up by name every time and reads it through
					// Current. The name must match the one registered in the static constructor.
					return Current["CODE"];
				}
		}

		///<summary>
		///Get field definition for column 'GJL_CODE'.
		///</summary>
		///<returns>Field 'BUS_GL_JOURNALS_R.GJL_CODE'.</returns>
		public DatabaseColumn gjl_code
		{
				get
				{
					return Current["GJL_CODE"];
				}
		}

		///<summary>
		///Get field definition for column 'GJL_DATE_CREATED'.
		///</summary>
		///<returns>Field 'BUS_GL_JOURNALS_R.GJL_DATE_CREATED'.</returns>
		public DatabaseColumn gjl_date_created
		{
				get
				{
					return Current["GJL_DATE_CREATED"];
				}
		}

		///<summary>
		///Get field definition for column 'GJL_LABEL'.
		///</summary>
		///<returns>Field 'BUS_GL_JOURNALS_R.GJL_LABEL'.</returns>
		public DatabaseColumn gjl_label
		{
				get
				{
					return Current["GJL_LABEL"];
				}
		}

		///<summary>
		///Get field definition for column 'GJL_NAME'.
		///</summary>
		///<returns>Field 'BUS_GL_JOURNALS_R.GJL_NAME'.</returns>
		public DatabaseColumn gjl_name
		{
				get
				{
					return Current["GJL_NAME"];
				}
		}

		///<summary>
		///Get field definition for column 'GJL_PARTITION'.
		///</summary>
		///<returns>Field 'BUS_GL_JOURNALS_R.GJL_PARTITION'.</returns>
		public DatabaseColumn gjl_partition
		{
				get
				{
					return Current["GJL_PARTITION"];
				}
		}

		///<summary>
		///Get field definition for column 'GJL_SITE'.
		///</summary>
		///<returns>Field 'BUS_GL_JOURNALS_R.GJL_SITE'.</returns>
		public DatabaseColumn gjl_site
		{
				get
				{
					return Current["GJL_SITE"];
				}
		}

		///<summary>
		///Get field definition for column 'ID'.
		///</summary>
		///<returns>Field 'BUS_GL_JOURNALS_R.ID'.</returns>
		public DatabaseColumn id
		{
				get
				{
					return Current["ID"];
				}
		}

        public override EntityField PK => GetPrimaryKeyField(null, null);

        public override EntityField NaturalKeyField => GetNaturalKeyField(null, null);

        public override System.Collections.Generic.List<EntityField> NK => GetNaturalKeyFields(null, null).ConvertAll<EntityField>(column => column);
    }
}
