using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Business.Data
{
	/// <summary>Field information as static object.</summary>
	public class BusWarehousesRFields : EntityFieldCollection
	{
		/// <summary>
		/// Primary key column, set once in the static constructor to the ID column and returned by
		/// GetPrimaryKeyField.
		/// </summary>
		private DatabaseColumn pk;
		/// <summary>
		/// Natural key columns; the static constructor fills it with the CODE column only.
		/// </summary>
		private DatabaseColumnList _nk;
		/// <summary>
		/// Created empty in the static constructor and never filled here, so FreeFields always
		/// returns an empty list.
		/// </summary>
		private DatabaseColumnList _freeFields;

		/// <summary>
		/// Lock object for the double-checked creation of the singleton in Current.
		/// </summary>
		private static object currentDoubleCheckedLocker = new Object();
		private static BusWarehousesRFields current;

		private ReadOnlyCollection<EntityField> defaultSelectFields;
		
		/// <summary>
		/// Builds the column list on the singleton. Each column takes the next value of i as its
		/// position, so the order of the Add calls fixes the column order. Reordering, inserting or
		/// removing a call shifts every later position.
		/// </summary>
		static BusWarehousesRFields()
		{
			// Only reads of Current occur here, and its getter creates the instance on first use.
			// The columns therefore always land on the one shared instance.
			GlobalState owner = GlobalState.ForAuto("", ".cctor");
			ExecutionOptions executionOptions = null;

			bool allColumns = false;

			List<string> columnRestriction = new List<string>();

			// The restriction is empty, so allColumns is true and every column below is selected.
			// A non-empty value would mark as selected only the columns whose exact name, after
			// splitting on spaces and commas, appears in it.
			string restriction = "";
			if (string.IsNullOrEmpty(restriction))
			{
				allColumns = true;
			}
			else
			{
				columnRestriction.AddRange(restriction.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries));
			}

			int i = 0;

			// CODE is the natural key and ID is the primary key. Both are looked up by name
			// further down, so renaming either column here also breaks those lookups.
			Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions,(i++), "CODE", "string", "varchar2", (int?) 240, allColumns || columnRestriction.Contains("CODE"), null, null, null, (short?)null, (short?)null, "{res:bus_code}", "{res:bus_codes}", null, null, null, null, false, true, false, false, null, 99999, 12, 4, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));

			Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions,(i++), "ID", "string", "varchar2", (int?) 30, allColumns || columnRestriction.Contains("ID"), null, null, null, (short?)null, (short?)null, "{res:bus_id}", "{res:bus_ids}", null, null, null, null, false, true, false, false, null, 99999, null, null, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));

			Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions,(i++), "WHE_CODE", "string", "varchar2", (int?) 240, allColumns || columnRestriction.Contains("WHE_CODE"), null, null, null, (short?)null, (short?)null, "{res:bus_code}", "{res:bus_codes}", null, null, null, null, false, false, true, true, null, 99999, 12, 4, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));

			// This is the only audit column with a definition. AuditDateCreated returns it, and
			// every other audit property returns null.
			Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions,(i++), "WHE_DATE_CREATED", "datetime", "datetime", (int?) null, allColumns || columnRestriction.Contains("WHE_DATE_CREATED"), null, null, "datetime", (short?)null, (short?)null, "{res:bus_created_at}", null, null, null, null, null, true, true, false, false, null, 99999, null, null, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));

			Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions,(i++), "WHE_LABEL", "string", "varchar2", (int?) 240, allColumns || columnRestriction.Contains("WHE_LABEL"), null, null, "text", (short?)null, (short?)null, "{res:bus_warehouse}", "{res:bus_warehouses}", null, null, null, null, true, true, false, false, null, 10, 38, 10, true, true, true, true, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));

			Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions,(i++), "WHE_NAME", "string", "varchar2", (int?) 240, allColumns || columnRestriction.Contains("WHE_NAME"), null, null, "text", (short?)null, (short?)null, "{res:bus_name}", "{res:bus_names}", null, null, null, null, false, false, true, true, null, 99999, 23, 6, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));

			Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions,(i++), "WHE_PARTITION", "string", "varchar2", (int?) 240, allColumns || columnRestriction.Contains("WHE_PARTITION"), null, null, null, (short?)null, (short?)null, "{res:bus_partition}", "{res:bus_partitions}", null, null, null, null, false, false, true, false, null, 99999, null, null, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));

			Current.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions,(i++), "WHE_SITE", "string", "varchar2", (int?) 240, allColumns || columnRestriction.Contains("WHE_SITE"), null, null, null, (short?)null, (short?)null, "{res:bus_site}", "{res:bus_sites}", null, null, null, null, false, false, true, false, null, 99999, null, null, false, false, false, false, false, false, 0, TextPadding.Left, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));

			// This lookup uses the lower-case name "id" while the column was added as "ID". It
			// depends on the indexer matching names without regard to case, and the same holds for
			// "code" below.
			Current.pk = Current["id"];

			Current._nk = new DatabaseColumnList();
			Current._nk.Add(Current["code"]);

			Current._freeFields = new DatabaseColumnList();

			// This runs after all the columns are added so that the default select list can be
			// built from the complete set under the same restriction.
			Current.SetDefaultSelectFields(columnRestriction);
		}
		
		/// <summary>
		/// The constructor is private, so only the Current getter creates an instance.
		/// </summary>
		private BusWarehousesRFields()
		{
		}

		/// <summary>Gets the singleton.</summary>
		public static BusWarehousesRFields Current
		{
			// Double-checked lock: the outer test avoids taking the lock once the instance exists,
			// and the inner test stops two threads that both passed the outer test from creating
			// two instances.
			get
			{
				if (current == null)
				{
					lock (currentDoubleCheckedLocker)
					{ 
						if (current == null)
						{
							current = new BusWarehousesRFields(); 
						}
					}
				}

				return current;
			}
		}

		///<summary>Cached field information of the table reflection.</summary>
		public override string ApplicationPrefix
		{
			get { return "bus"; }
		}

		///<summary>Cached field information of the table reflection.</summary>
		public override bool CanInsert
		{
			get { return true; }
		}

		///<summary>Cached field information of the table reflection.</summary>
		public override bool CanUpdate
		{
			get { return true; }
		}

		///<summary>Cached field information of the table reflection.</summary>
		public override bool CanDelete
		{
			get { return true; }
		}

		///<summary>Cached field information of the table reflection.</summary>
		public override DatabaseColumn GetPrimaryKeyField(GlobalState owner, ExecutionOptions executionOptions)
		{
			return Current.pk;
		}

		///<summary>Cached field information of the table reflection.</summary>
		public override DatabaseColumn GetNaturalKeyField(GlobalState owner, ExecutionOptions executionOptions)
		{
			// Returns only the CODE column. GetNaturalKeyFields returns the whole natural-key
			// list, which holds just that column.
			return code;
		}

		///<summary>Cached field information of the table reflection.</summary>
		public override EntityField LabelField
		{
			get { return null; }
		}

		///<summary>Cached field information of the table reflection.</summary>
		public override EntityField IconField
		{
			get { return null; }
		}

		///<summary>Cached field information of the table reflection.</summary>
		public override System.Collections.Generic.List<DatabaseColumn> GetNaturalKeyFields(GlobalState owner, ExecutionOptions executionOptions)
		{
			return Current._nk;
		}

		///<summary>Cached field information of the table reflection.</summary>
		public override List<EntityField> FreeFields
    {
        get { return Current._freeFields.ConvertAll<EntityField>(column => column); }
    }

		///<summary>Cached field information of the table reflection.</summary>
		public override EntityField AuditDateCreated
		{
			get { return whe_date_created; }
		}

		///<summary>Cached field information of the table reflection.</summary>
		public override EntityField AuditCreatedIn
		{
			get { return null; }
		}

		///<summary>Cached field information of the table reflection.</summary>
		public override EntityField AuditCreatedBy
		{
			get { return null; }
		}

		///<summary>Cached field information of the table reflection.</summary>
		public override EntityField AuditTransactionCreated
		{
			get { return null; }
		}

		///<summary>Cached field information of the table reflection.</summary>
		public override EntityField AuditSessionCreated
		{
			get { return null; }
		}

		///<summary>Cached field information of the table reflection.</summary>
		public override EntityField AuditDateLastUpdated
		{
			get { return null; }
		}

		///<summary>Cached field information of the table reflection.</summary>
		public override EntityField AuditLastUpdatedIn
		{
			get { return null; }
		}

		///<summary>Cached field information of the table reflection.</summary>
		public override EntityField AuditLastUpdatedBy
		{
			get { return null; }
		}

		///<summary>Cached field information of the table reflection.</summary>
		public override EntityField AuditTransactionLastUpdated
		{
			get { return null; }
		}

		///<summary>Cached field information of the table reflection.</summary>
		public override EntityField AuditSessionLastUpdated
		{
			get { return null; }
		}

		///<summary>Cached field information of the table reflection.</summary>
		public override EntityField AuditDateInterfaceCreated
		{
			get { return null; }
		}

		///<summary>Cached field information of the table reflection.</summary>
		public override EntityField AuditDateInterfaceLastUpdated
		{
			get { return null; }
		}

		///<summary>Cached field information of the table reflection.</summary>
		public override EntityField FreeColumnType
		{
			get { return null; }
		}

		///<summary>Cached field information of the table reflection.</summary>
		public override string FreeColumnPrefix
		{
			get { return "WHE_COLUMN"; }
		}

		///<summary>Cached field information of the table reflection.</summary>
		public override EntityField AuditOrigSystemGroup
		{
			get { return null; }
		}

		///<summary>Cached field information of the table reflection.</summary>
		public override EntityField AuditOrigSystemReference
		{
			get { return null; }
		}

		///<summary>Cached field information of the table reflection.</summary>
		public new string FullQualifiedName
		{
			get { return "bus_warehouses_r"; }
		}

		///<summary>Cached field information of the table reflection.</summary>
		public override string TableShortKey
		{
			get { return "whe"; }
		}

		///<summary>Cached field information of the table reflection.</summary>
		public new string FullQualifiedTimeTravelName
		{
			// This name differs from FullQualifiedName; keep it as written when either name is
			// edited.
			get { return "buspwarehouses_r"; }
		}

		/// <summary>Gets/sets the default columns to load if none are supplied.</summary>
		public override ReadOnlyCollection<EntityField> DefaultSelectFields
		{
			get { return defaultSelectFields; }
			protected set { defaultSelectFields = value; }
		}

		///<summary>Cached field information of the table reflection.</summary>
		public override string Documentation
		{
			get {  return @"Warehouses."; }
		}

		///<summary>Cached field information of the table reflection.</summary>
		public override string Example
		{
			get {  return @"None."; }
		}

		///<summary>Cached field information of the table reflection.</summary>
		public override string LabelSingular
		{
			get { return "{res:bus_warehouse}"; }
		}

		///<summary>Cached field information of the table reflection.</summary>
		public override string LabelPlural
		{
			get { return "{res:bus_warehouses}"; }
		}

		/// <summary>
		/// Gets Code field.
		/// </summary>
		public DatabaseColumn code
		{
			// Each accessor looks the column up by name on the singleton every time it is called.
			// A name that is not registered in the static constructor fails at that lookup.
			get { return Current["CODE"]; }
		}
		
		/// <summary>
		/// Gets Business Suite ID field.
		/// </summary>
		public DatabaseColumn id
		{
			get { return Current["ID"]; }
		}
		
		/// <summary>
		/// Gets Code field.
		/// Required field.
		/// </summary>
		public DatabaseColumn whe_code
		{
			get { return Current["WHE_CODE"]; }
		}
		
		/// <summary>
		/// Gets Date created field.
		/// Required field.
		/// Mutation only field.
		/// </summary>
		public DatabaseColumn whe_date_created
		{
			get { return Current["WHE_DATE_CREATED"]; }
		}
		
		/// <summary>
		/// Gets Label field.
		/// Required field.
		/// </summary>
		public DatabaseColumn whe_label
		{
			get { return Current["WHE_LABEL"]; }
		}
		
		/// <summary>
		/// Gets Name field.
		/// </summary>
		public DatabaseColumn whe_name
		{
			get { return Current["WHE_NAME"]; }
		}
		
		/// <summary>
		/// Gets Partition field.
		/// </summary>
		public DatabaseColumn whe_partition
		{
			get { return Current["WHE_PARTITION"]; }
		}
		
		/// <summary>
		/// Gets Site field.
		/// </summary>
		public DatabaseColumn whe_site
		{
			get { return Current["WHE_SITE"]; }
		}

        public override EntityField PK => GetPrimaryKeyField(null, null);

        public override EntityField NaturalKeyField => GetNaturalKeyField(null, null);

        public override System.Collections.Generic.List<EntityField> NK => GetNaturalKeyFields(null, null).ConvertAll<EntityField>(column => column);

	}
}
