/*
 * Describes the columns of the FENLADEX_ROLE_FUNCTIONS_V view to the generic EntityFieldCollection
 * machinery: one EntityField accessor per column, plus overrides that name the key, label, audit
 * and free-column roles. Callers use the shared instance from Current, and every accessor routes
 * through that instance, so any path reads the same field objects. The view is declared read-only,
 * and every audit and free-column role points at an rfn_* column.
 */
namespace Draritix.Producer.Data
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using Draritix.Data;

	/// <summary>
	/// Field metadata for the read-only view FENLADEX_ROLE_FUNCTIONS_V, which joins roles (rle_*) to
	/// functions (ftn_*) through role-function rows (rfn_*). One shared instance is reached through
	/// Current.
	/// </summary>
	public class FenladexRoleFunctionsVFields : EntityFieldCollection
	{
		#region Singleton

		/// <summary>
		/// The constructor is private, so Current is the only way to obtain an instance.
		/// </summary>
		private FenladexRoleFunctionsVFields()
		{
		}

		private static FenladexRoleFunctionsVFields current;

		/// <summary>
		/// Builds the instance on the first read and returns that same object on every later read.
		/// </summary>
		public static FenladexRoleFunctionsVFields Current
		{
			get {
				if (current == null) {
					current = new FenladexRoleFunctionsVFields();
				}
				return current; 
			}
		}

		#endregion

		#region The columns

		/// <summary>
		/// Each accessor looks up its column by upper-case name through the base indexer on
		/// Current, not on this, so the results match whichever instance the caller holds.
		/// </summary>
		public EntityField ftn_code { get { return Current["FTN_CODE"]; } }
		public EntityField ftn_description { get { return Current["FTN_DESCRIPTION"]; } }
		public EntityField ftn_description_i18n { get { return Current["FTN_DESCRIPTION_I18N"]; } }
		public EntityField ftn_id { get { return Current["FTN_ID"]; } }
		public EntityField rfn_changes_allowed_flag { get { return Current["RFN_CHANGES_ALLOWED_FLAG"]; } }
		/// <summary>
		/// RFN_COLUMN1 to RFN_COLUMN10 are the free columns described by FreeColumnPrefix and
		/// FreeColumnType below; they are listed alphabetically, so column10 sorts before column2.
		/// </summary>
		public EntityField rfn_column1 { get { return Current["RFN_COLUMN1"]; } }
		public EntityField rfn_column10 { get { return Current["RFN_COLUMN10"]; } }
		public EntityField rfn_column2 { get { return Current["RFN_COLUMN2"]; } }
		public EntityField rfn_column3 { get { return Current["RFN_COLUMN3"]; } }
		public EntityField rfn_column4 { get { return Current["RFN_COLUMN4"]; } }
		public EntityField rfn_column5 { get { return Current["RFN_COLUMN5"]; } }
		public EntityField rfn_column6 { get { return Current["RFN_COLUMN6"]; } }
		public EntityField rfn_column7 { get { return Current["RFN_COLUMN7"]; } }
		public EntityField rfn_column8 { get { return Current["RFN_COLUMN8"]; } }
		public EntityField rfn_column9 { get { return Current["RFN_COLUMN9"]; } }
		public EntityField rfn_column_type { get { return Current["RFN_COLUMN_TYPE"]; } }
		public EntityField rfn_created_by { get { return Current["RFN_CREATED_BY"]; } }
		public EntityField rfn_created_in { get { return Current["RFN_CREATED_IN"]; } }
		public EntityField rfn_date_created { get { return Current["RFN_DATE_CREATED"]; } }
		public EntityField rfn_date_intrf_created { get { return Current["RFN_DATE_INTRF_CREATED"]; } }
		public EntityField rfn_date_intrf_last_updated { get { return Current["RFN_DATE_INTRF_LAST_UPDATED"]; } }
		public EntityField rfn_date_last_updated { get { return Current["RFN_DATE_LAST_UPDATED"]; } }
		public EntityField rfn_documentation { get { return Current["RFN_DOCUMENTATION"]; } }
		public EntityField rfn_id { get { return Current["RFN_ID"]; } }
		public EntityField rfn_label { get { return Current["RFN_LABEL"]; } }
		public EntityField rfn_nk { get { return Current["RFN_NK"]; } }
		public EntityField rfn_orig_system_group { get { return Current["RFN_ORIG_SYSTEM_GROUP"]; } }
		public EntityField rfn_orig_system_reference { get { return Current["RFN_ORIG_SYSTEM_REFERENCE"]; } }
		public EntityField rfn_session_created { get { return Current["RFN_SESSION_CREATED"]; } }
		public EntityField rfn_session_updated { get { return Current["RFN_SESSION_UPDATED"]; } }
		public EntityField rfn_transaction_created { get { return Current["RFN_TRANSACTION_CREATED"]; } }
		public EntityField rfn_transaction_updated { get { return Current["RFN_TRANSACTION_UPDATED"]; } }
		public EntityField rfn_updated_by { get { return Current["RFN_UPDATED_BY"]; } }
		public EntityField rfn_updated_in { get { return Current["RFN_UPDATED_IN"]; } }
		public EntityField rle_code { get { return Current["RLE_CODE"]; } }
		public EntityField rle_description { get { return Current["RLE_DESCRIPTION"]; } }
		public EntityField rle_id { get { return Current["RLE_ID"]; } }

		#endregion 

		#region Essential fields

		public override string ApplicationPrefix
		{
			get { return "FENLADEX"; }
		}

		/// <summary>
		/// Insert, update and delete are all refused because the collection describes a view, not a
		/// writable table.
		/// </summary>
		public override bool CanInsert
		{
			get { return false; }
		}

		public override bool CanUpdate
		{
			get { return false; }
		}

		public override bool CanDelete
		{
			get { return false; }
		}

		private EntityField pk;

		/// <summary>
		/// Returns the pk field of the shared instance, so every instance reports the same key
		/// field.
		/// </summary>
		public override EntityField PK
		{
			get { return Current.pk; }
		}

		/// <summary>
		/// The natural key and the display label both come from the role-function side (rfn_*), not
		/// from the joined role or function columns.
		/// </summary>
		public override EntityField NaturalKeyField
		{
			get { return Current.rfn_nk; }
		}

		public override EntityField LabelField
		{
			get { return Current.rfn_label; }
		}

		/// <summary>
		/// Returns null because the view defines no icon column.
		/// </summary>
		public override EntityField IconField
		{
			get { return null; }
		}

		private List<EntityField> _nk;

		/// <summary>
		/// NK and FreeFields return the shared instance's lists, so a change to a returned list is
		/// visible to every caller.
		/// </summary>
		public override List<EntityField> NK
		{
			get { return Current._nk; }
		}

		private List<EntityField> _freeFields;

		public override List<EntityField> FreeFields
		{
			get { return Current._freeFields; }
		}

		/// <summary>
		/// These audit overrides map each base-class audit role to the matching rfn_* column.
		/// Creation and last-update each have date, place, user, transaction and session columns,
		/// and there are two interface dates.
		/// </summary>
		public override EntityField AuditDateCreated
		{
			get { return Current.rfn_date_created; }
		}

		public override EntityField AuditCreatedIn
		{
			get { return Current.rfn_created_in; }
		}

		public override EntityField AuditCreatedBy
		{
			get { return Current.rfn_created_by; }
		}

		public override EntityField AuditTransactionCreated
		{
			get { return Current.rfn_transaction_created; }
		}

		public override EntityField AuditSessionCreated
		{
			get { return Current.rfn_session_created; }
		}

		public override EntityField AuditDateLastUpdated
		{
			get { return Current.rfn_date_last_updated; }
		}

		public override EntityField AuditLastUpdatedIn
		{
			get { return Current.rfn_updated_in; }
		}

		public override EntityField AuditLastUpdatedBy
		{
			get { return Current.rfn_updated_by; }
		}

		public override EntityField AuditTransactionLastUpdated
		{
			get { return Current.rfn_transaction_updated; }
		}

		public override EntityField AuditSessionLastUpdated
		{
			get { return Current.rfn_session_updated; }
		}

		public override EntityField AuditDateInterfaceCreated
		{
			get { return Current.rfn_date_intrf_created; }
		}

		public override EntityField AuditDateInterfaceLastUpdated
		{
			get { return Current.rfn_date_intrf_last_updated; }
		}

		/// <summary>
		/// Free-column handling pairs this type column with the rfn_column1 to rfn_column10 values
		/// named by the prefix below.
		/// </summary>
		public override EntityField FreeColumnType
		{
			get { return Current.rfn_column_type; }
		}

		/// <summary>
		/// The prefix is lower case, matching the accessor names; the indexer keys above are upper
		/// case.
		/// </summary>
		public override String FreeColumnPrefix
		{
			get { return "rfn_column"; }
		}

		public override EntityField AuditOrigSystemGroup
		{
			get { return Current.rfn_orig_system_group; }
		}

		public override EntityField AuditOrigSystemReference
		{
			get { return Current.rfn_orig_system_reference; }
		}

		public override String TableName
		{
			get { return "FENLADEX_ROLE_FUNCTIONS_V"; }
		}

		public override String TableShortKey
		{
			// RFN is also the prefix shared by the role-function columns above.
			get { return "RFN"; }
		}

		/// <summary>
		/// This is a separate object name from TableName, returned as a fixed string.
		/// </summary>
		public override String TimeTravelTableName
		{
			get { return "FENLADEX_ROLE_FUNCTIONS_EVWT"; }
		}

		private ReadOnlyCollection<EntityField> defaultSelectFields;
		/// <summary>
		/// The getter returns whatever was last stored through the protected setter, and null
		/// before any assignment.
		/// </summary>
		public override ReadOnlyCollection<EntityField> DefaultSelectFields {
			get { return defaultSelectFields; }
			protected set { defaultSelectFields = value; }
		}

		public override String Documentation
		{
			get { return "Documenation of FENLADEX_ROLE_FUNCTIONS views for Itania Generics."; }
		}
		
		public override String Example
		{
			// Shows filtering on the first free column.
			get { return "select * from fenladex_role_functions_v where rfn_column1 = 'EN-USA'"; }
		}

		/// <summary>
		/// The singular and plural labels are identical strings.
		/// </summary>
		public override String LabelSingular
		{
			get { return "Role functions (FENLADEX_ROLE_FUNCTIONS_V)"; }
		}

		public override String LabelPlural
		{
			get { return "Role functions (FENLADEX_ROLE_FUNCTIONS_V)"; }
		}

		#endregion
	}
}
