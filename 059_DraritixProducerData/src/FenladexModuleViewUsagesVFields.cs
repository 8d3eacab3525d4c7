namespace Draritix.Producer.Data
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	
	using Draritix.Data;
	using Accessors;

	/// <summary>
	/// Gets the module view usages.<br/>
	/// This view is a union of all module view usages with information about the deployment status.
	/// </summary>
	public class FenladexModuleViewUsagesVFields : EntityFieldCollection
	{		
	    #region Private properties
	
		/// <summary>
		/// Backing field for PK. PK reads it through Current, so only the value on the shared
		/// instance is ever returned.
		/// </summary>
		private EntityField pk;
		/// <summary>
		/// Backing list for NK, read through Current. It holds the fields that make up the natural
		/// key and stays null until it is assigned.
		/// </summary>
		private List<EntityField> _nk;
		/// <summary>
		/// Backing list for FreeFields, read through Current. It holds the columns that may serve
		/// as temporary storage and stays null until it is assigned.
		/// </summary>
		private List<EntityField> _freeFields;
		
		#endregion

		#region Constructor and Singleton pattern

		/// <summary>
		/// The constructor is private so that instances can only come from Current. It sets no
		/// fields, so pk, _nk and _freeFields keep their default values until something in the base
		/// type or elsewhere assigns them.
		/// </summary>
		private FenladexModuleViewUsagesVFields()
        {
            
        }
		
		/// <summary>
		/// Holds the single shared instance behind Current. It stays null until the first read of
		/// Current.
		/// </summary>
		private static FenladexModuleViewUsagesVFields current;

		/// <summary>
		/// Returns the current instance.
		/// </summary>
		public static FenladexModuleViewUsagesVFields Current
		{
			// The getter and the null check together keep exactly one instance reachable from
			// Current in single-threaded use.
			get
			{
				// The instance is created on first access rather than when the type loads, so
				// nothing is built until a caller needs this view's fields.
				if (current == null)
				{
					// This is the only place an instance is created. The private constructor keeps
					// every other caller on Current.
					current = new FenladexModuleViewUsagesVFields();
				}
				// After the first call, every later call returns the same object. Field lookups,
				// key lists and free-field lists are therefore shared by all users of this view.
				return current;
			}
		}
		
		#endregion
		
		/// <summary>
        /// App
        /// </summary>
        public override string ApplicationPrefix { get { return "apn"; } }

        /// <summary>
        /// Indicates whether it is allowed to perform data manipulation statements.<br/>
        /// If not set, zero rows are returned on queries.
        /// </summary>
        public override bool CanInsert { get { return EmbeddedDataReader.ReadInt32(106920) != 0; } }

        /// <summary>
        /// Indicates whether it is allowed to perform data manipulation statements.<br/>
        /// If not set, zero rows are returned on queries.
        /// </summary>
        public override bool CanUpdate { get { return EmbeddedDataReader.ReadInt32(106924) != 0; } }

        /// <summary>
        /// Indicates whether it is allowed to delete data.<br/>
        /// No data manipulation statements are refused when stati of individual records are set to disallow the action. For instance, a deleted activity cannot be deleted again.
        /// </summary>
        public override bool CanDelete { get { return EmbeddedDataReader.ReadInt32(106928) != 0; } }
		
		/// <summary>
		/// Reads the key through the shared instance rather than this one, so every caller sees the
		/// single instance's key. Because the constructor is private, that instance is the only one
		/// that can exist.
		/// </summary>
		public override EntityField PK { get { return Current.pk; } }

        /// <summary>
        /// Natural key
        /// </summary>
        public override EntityField NaturalKeyField { get {return Current.mve_nk; } }
        /// <summary>
        /// Label
        /// </summary>
        public override EntityField LabelField { get {return Current.mve_label; } }
        /// <summary>
        /// Icon
        /// </summary>
        public override EntityField IconField { get {return null; } }

        /// <summary>
        /// Natural key definition
        /// </summary>
        public override List<EntityField> NK { get {return Current._nk; } }

        /// <summary>
        /// Fields which can be used as a temporary storage
        /// </summary>
        public override List<EntityField> FreeFields { get {return Current._freeFields; } }

        /// <summary>
        /// Date Created
        /// </summary>
        public override EntityField AuditDateCreated { get { return mve_date_created; } }

        /// <summary>
        /// Created In Session
        /// </summary>
        public override EntityField AuditCreatedIn { get { return mve_created_in; } }

        /// <summary>
        /// Created By
        /// </summary>
        public override EntityField AuditCreatedBy { get { return mve_created_by; } }

        /// <summary>
        /// Transaction Created
        /// </summary>
        public override EntityField AuditTransactionCreated { get { return mve_transaction_created; } }

        /// <summary>
        /// Session Created
        /// </summary>
        public override EntityField AuditSessionCreated { get { return mve_session_created; } }

        /// <summary>
        /// Date Last Updated
        /// </summary>
        public override EntityField AuditDateLastUpdated { get { return mve_date_last_updated; } }

        /// <summary>
        /// Last Updated In
        /// </summary>
        public override EntityField AuditLastUpdatedIn { get { return mve_updated_in; } }

        /// <summary>
        /// Last Updated By
        /// </summary>
        public override EntityField AuditLastUpdatedBy { get { return mve_updated_by; } }

        /// <summary>
        /// Transaction Updated
        /// </summary>
        public override EntityField AuditTransactionLastUpdated { get { return mve_transaction_updated; } }

        /// <summary>
        /// Session Updated
        /// </summary>
        public override EntityField AuditSessionLastUpdated { get { return mve_session_updated; } }

        /// <summary>
        /// Creation on
        /// </summary>
        public override EntityField AuditDateInterfaceCreated { get { return mve_date_intrf_created; } }

        /// <summary>
        /// Last update on
        /// </summary>
        public override EntityField AuditDateInterfaceLastUpdated { get { return mve_date_intrf_last_updated; } }

        /// <summary>
        /// Type
        /// </summary>
        public override EntityField FreeColumnType { get {return mve_column_type; } }

        /// <summary>
        /// This prefix matches the free storage columns mve_column1 through mve_column10 and their
        /// type column mve_column_type. If the prefix changed, those column names would no longer
        /// match it.
        /// </summary>
        public override string FreeColumnPrefix { get { return "mve_"; } }

        /// <summary>
        /// Original System Group
        /// </summary>
        public override EntityField AuditOrigSystemGroup { get {return mve_orig_system_group; } }

        /// <summary>
        /// Original System Reference
        /// </summary>
        public override EntityField AuditOrigSystemReference { get {return mve_orig_system_reference; } }

        /// <summary>
        /// Table name within the database.
        /// </summary>
        public override string TableName { get { return "itg_module_view_usages_v"; } }

        /// <summary>
        /// Synonym table name within the database.
        /// </summary>
        public override string TableShortKey { get { return "itg_mvu_v"; } }

        /// <summary>
        /// Time travel access is the table name for a time travel view
        /// </summary>
        public override string TimeTravelTableName { get { return "itg_mvu_tt_v"; } }

        /// <summary>
        /// Subclasses can replace the default select list through the protected setter. Until one
        /// does, callers get null rather than an empty collection. A ReadOnlyCollection keeps
        /// callers from adding or removing fields.
        /// </summary>
        public override ReadOnlyCollection<EntityField> DefaultSelectFields { get { return defaultSelectFields; } protected set { defaultSelectFields = value; } }
        /// <summary>
        /// Backing field for DefaultSelectFields. Nothing in this type assigns it, so its value
        /// depends on the setter being called.
        /// </summary>
        private ReadOnlyCollection<EntityField> defaultSelectFields;

        /// <summary>
        /// Documentation
        /// </summary>
        public override string Documentation { get { return "A module view usage is a mapping between a view and the module to which it belongs. The reflected base relation field indicates which view in the Products & Services definitions was selected by the use.\nWhen the option DEPLOYED, all data views have been generated. The administration module (ADM) is always deployed.\n\nThis view is a union of all module view usages with information about the deployment status."; } }

        /// <summary>
        /// Example
        /// </summary>
        public override string Example { get { return "A module view usage is a mapping between a view and the module to which it belongs. The reflected base relation field indicates which view in the Products & Services definitions was selected by the use.\nWhen the option DEPLOYED, all data views have been generated. The administration module (ADM) is always deployed.\n\nThis view is a union of all module view usages with information about the deployment status."; } }

        /// <summary>
        /// Module View Usage (VW)
        /// </summary>
        public override string LabelSingular { get { return "fld_module_view_usages_v.label_singular."; } }

        /// <summary>
        /// Module View Usages (VW)
        /// </summary>
        public override string LabelPlural { get { return "fld_module_view_usages_v.label_plural."; } }		

		/// <summary>
		/// Application Prefix
		/// </summary>
		public EntityField apn_mde_code { get{ return this["apn_mde_code"];}  }
		/// <summary>
		/// Deployed
		/// </summary>
		public EntityField apn_mde_deployed_flag { get{ return this["apn_mde_deployed_flag"];}  }
		/// <summary>
		/// Primary key
		/// </summary>
		public EntityField apn_mde_id { get{ return this["apn_mde_id"];}  }
		/// <summary>
		/// Name
		/// </summary>
		public EntityField apn_mde_name { get{ return this["apn_mde_name"];}  }
		/// <summary>
		/// Application Prefix
		/// </summary>
		public EntityField apn_mde_prefix { get{ return this["apn_mde_prefix"];}  }
		/// <summary>
		/// Ref Data View Name
		/// </summary>
		public EntityField apn_viw_code { get{ return this["apn_viw_code"];}  }
		/// <summary>
		/// Deployed
		/// </summary>
		public EntityField apn_viw_deployed_flag { get{ return this["apn_viw_deployed_flag"];}  }
		/// <summary>
		/// Primary key
		/// </summary>
		public EntityField apn_viw_id { get{ return this["apn_viw_id"];}  }
		/// <summary>
		/// Name
		/// </summary>
		public EntityField apn_viw_name { get{ return this["apn_viw_name"];}  }
		/// <summary>
		/// Application Prefix
		/// </summary>
		public EntityField apn_viw_prefix { get{ return this["apn_viw_prefix"];}  }
		/// <summary>
		/// Allow Additional Changes?
		/// </summary>
		public EntityField man_apn_changes_allowed_flag { get{ return this["man_apn_changes_allowed_flag"];}  }
		/// <summary>
		/// Module Code
		/// </summary>
		public EntityField mde_code { get{ return this["mde_code"];}  }
		/// <summary>
		/// Description
		/// </summary>
		public EntityField mde_description { get{ return this["mde_description"];}  }
		/// <summary>
		/// Multilingual description
		/// </summary>
		public EntityField mde_description_i18n { get{ return this["mde_description_i18n"];}  }
		/// <summary>
		/// Primary key
		/// </summary>
		public EntityField mde_id { get{ return this["mde_id"];}  }
		/// <summary>
		/// Implementation name
		/// </summary>
		public EntityField mde_implementation_name { get{ return this["mde_implementation_name"];}  }
		/// <summary>
		/// Full Code
		/// </summary>
		public EntityField mde_volledige_code { get{ return this["mde_volledige_code"];}  }
		/// <summary>
		/// Module View Usage Code
		/// </summary>
		public EntityField mle_code { get{ return this["mle_code"];}  }
		/// <summary>
		/// Description
		/// </summary>
		public EntityField mle_description { get{ return this["mle_description"];}  }
		/// <summary>
		/// Primary key
		/// </summary>
		public EntityField mle_id { get{ return this["mle_id"];}  }
		/// <summary>
		/// Automatically completed
		/// </summary>
		public EntityField mve_autocompleted_flag { get{ return this["mve_autocompleted_flag"];}  }
		/// <summary>
		/// Column 1
		/// </summary>
		public EntityField mve_column1 { get{ return this["mve_column1"];}  }
		/// <summary>
		/// Column 10
		/// </summary>
		public EntityField mve_column10 { get{ return this["mve_column10"];}  }
		/// <summary>
		/// Column 2
		/// </summary>
		public EntityField mve_column2 { get{ return this["mve_column2"];}  }
		/// <summary>
		/// Column 3
		/// </summary>
		public EntityField mve_column3 { get{ return this["mve_column3"];}  }
		/// <summary>
		/// Column 4
		/// </summary>
		public EntityField mve_column4 { get{ return this["mve_column4"];}  }
		/// <summary>
		/// Column 5
		/// </summary>
		public EntityField mve_column5 { get{ return this["mve_column5"];}  }
		/// <summary>
		/// Column 6
		/// </summary>
		public EntityField mve_column6 { get{ return this["mve_column6"];}  }
		/// <summary>
		/// Column 7
		/// </summary>
		public EntityField mve_column7 { get{ return this["mve_column7"];}  }
		/// <summary>
		/// Column 8
		/// </summary>
		public EntityField mve_column8 { get{ return this["mve_column8"];}  }
		/// <summary>
		/// Column 9
		/// </summary>
		public EntityField mve_column9 { get{ return this["mve_column9"];}  }
		/// <summary>
		/// Type
		/// </summary>
		public EntityField mve_column_type { get{ return this["mve_column_type"];}  }
		/// <summary>
		/// Create
		/// </summary>
		public EntityField mve_create_flag { get{ return this["mve_create_flag"];}  }
		/// <summary>
		/// Created By
		/// </summary>
		public EntityField mve_created_by { get{ return this["mve_created_by"];}  }
		/// <summary>
		/// Created In Session
		/// </summary>
		public EntityField mve_created_in { get{ return this["mve_created_in"];}  }
		/// <summary>
		/// Created
		/// </summary>
		public EntityField mve_date_created { get{ return this["mve_date_created"];}  }
		/// <summary>
		/// Creation on
		/// </summary>
		public EntityField mve_date_intrf_created { get{ return this["mve_date_intrf_created"];}  }
		/// <summary>
		/// Last update on
		/// </summary>
		public EntityField mve_date_intrf_last_updated { get{ return this["mve_date_intrf_last_updated"];}  }
		/// <summary>
		/// Last update
		/// </summary>
		public EntityField mve_date_last_updated { get{ return this["mve_date_last_updated"];}  }
		/// <summary>
		/// Delete
		/// </summary>
		public EntityField mve_delete_flag { get{ return this["mve_delete_flag"];}  }
		/// <summary>
		/// Documentation
		/// </summary>
		public EntityField mve_documentation { get{ return this["mve_documentation"];}  }
		/// <summary>
		/// Primary key
		/// </summary>
		public EntityField mve_id { get{ return this["mve_id"];}  }
		/// <summary>
		/// Insert
		/// </summary>
		public EntityField mve_insert_flag { get{ return this["mve_insert_flag"];}  }
		/// <summary>
		/// Label
		/// </summary>
		public EntityField mve_label { get{ return this["mve_label"];}  }
		/// <summary>
		/// Lookup
		/// </summary>
		public EntityField mve_lookup_flag { get{ return this["mve_lookup_flag"];}  }
		/// <summary>
		/// Natural key
		/// </summary>
		public EntityField mve_nk { get{ return this["mve_nk"];}  }
		/// <summary>
		/// Original System Group
		/// </summary>
		public EntityField mve_orig_system_group { get{ return this["mve_orig_system_group"];}  }
		/// <summary>
		/// Original System Reference
		/// </summary>
		public EntityField mve_orig_system_reference { get{ return this["mve_orig_system_reference"];}  }
		/// <summary>
		/// Select
		/// </summary>
		public EntityField mve_select_flag { get{ return this["mve_select_flag"];}  }
		/// <summary>
		/// Session Created
		/// </summary>
		public EntityField mve_session_created { get{ return this["mve_session_created"];}  }
		/// <summary>
		/// Session Updated
		/// </summary>
		public EntityField mve_session_updated { get{ return this["mve_session_updated"];}  }
		/// <summary>
		/// Sorting order
		/// </summary>
		public EntityField mve_sorting_order { get{ return this["mve_sorting_order"];}  }
		/// <summary>
		/// Transaction Created
		/// </summary>
		public EntityField mve_transaction_created { get{ return this["mve_transaction_created"];}  }
		/// <summary>
		/// Transaction Updated
		/// </summary>
		public EntityField mve_transaction_updated { get{ return this["mve_transaction_updated"];}  }
		/// <summary>
		/// Update
		/// </summary>
		public EntityField mve_update_flag { get{ return this["mve_update_flag"];}  }
		/// <summary>
		/// Last Updated By
		/// </summary>
		public EntityField mve_updated_by { get{ return this["mve_updated_by"];}  }
		/// <summary>
		/// Last Updated In
		/// </summary>
		public EntityField mve_updated_in { get{ return this["mve_updated_in"];}  }
		/// <summary>
		/// Additional Select Clause
		/// </summary>
		public EntityField viw_additional_select_clause { get{ return this["viw_additional_select_clause"];}  }
		/// <summary>
		/// Additional Where Clause
		/// </summary>
		public EntityField viw_additional_where_clause { get{ return this["viw_additional_where_clause"];}  }
		/// <summary>
		/// Identity View Name
		/// </summary>
		public EntityField viw_c_identity { get{ return this["viw_c_identity"];}  }
		/// <summary>
		/// Natural key View Name
		/// </summary>
		public EntityField viw_c_nk { get{ return this["viw_c_nk"];}  }
		/// <summary>
		/// View Name
		/// </summary>
		public EntityField viw_code { get{ return this["viw_code"];}  }
		/// <summary>
		/// Create Access
		/// </summary>
		public EntityField viw_create_flag { get{ return this["viw_create_flag"];}  }
		/// <summary>
		/// Definition
		/// </summary>
		public EntityField viw_definition { get{ return this["viw_definition"];}  }
		/// <summary>
		/// Example
		/// </summary>
		public EntityField viw_example { get{ return this["viw_example"];}  }
		/// <summary>
		/// Grant Delete
		/// </summary>
		public EntityField viw_grant_delete_flag { get{ return this["viw_grant_delete_flag"];}  }
		/// <summary>
		/// Grant Insert
		/// </summary>
		public EntityField viw_grant_insert_flag { get{ return this["viw_grant_insert_flag"];}  }
		/// <summary>
		/// Grant Select
		/// </summary>
		public EntityField viw_grant_select_flag { get{ return this["viw_grant_select_flag"];}  }
		/// <summary>
		/// Grant Update
		/// </summary>
		public EntityField viw_grant_update_flag { get{ return this["viw_grant_update_flag"];}  }
		/// <summary>
		/// Hard Coded
		/// </summary>
		public EntityField viw_hard_coded_flag { get{ return this["viw_hard_coded_flag"];}  }
		/// <summary>
		/// Primary key
		/// </summary>
		public EntityField viw_id { get{ return this["viw_id"];}  }
		/// <summary>
		/// View Label
		/// </summary>
		public EntityField viw_label_plural { get{ return this["viw_label_plural"];}  }
		/// <summary>
		/// View Label (singular)
		/// </summary>
		public EntityField viw_label_singular { get{ return this["viw_label_singular"];}  }
		/// <summary>
		/// Name
		/// </summary>
		public EntityField viw_name { get{ return this["viw_name"];}  }
		/// <summary>
		/// Order By Clause
		/// </summary>
		public EntityField viw_order_by_clause { get{ return this["viw_order_by_clause"];}  }
	}
}
