using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// administration/INTERFACE/FENLADEX_USER_ROLES_V
    /// </summary>
    public class FenladexUserRolesVEntity : EntityBase
    {
        /// <summary>
        /// The fields of the entity, with its table's name and keys.
        /// </summary>
        public static FenladexUserRolesVFields Metadata { get { return FenladexUserRolesVFields.Current; } }

        /// <summary>
        /// The fields of the entity, with its table's name and keys.
        /// </summary>
        public static FenladexUserRolesVFields Meta { get { return FenladexUserRolesVFields.Current; } }

        /// <summary>
        /// This constructor has the same requirement as the other entities: DataContext.Current
        /// must be set and must expose FenladexUserRolesVFactory. Otherwise construction fails before
        /// any field is read.
        /// </summary>
        public FenladexUserRolesVEntity(DateTime? pointInTime = null, List<FieldDefinition> fields = null, List<object> values = null)
            : base(DataContext.Current.FenladexUserRolesVFactory, pointInTime, fields, values)
        {
        }

        /// <summary>
        /// Create a clone of this Entity.
        /// </summary>
        /// <returns>Cloned instance.</returns>
        public FenladexUserRolesVEntity Clone() =>
            (FenladexUserRolesVEntity)base.Clone();

        /// <summary>
        /// Gets or sets Menu Role Code.
        /// </summary>
        public string rle_code
        {
            // Role, user-role and account columns from the view sit side by side. Each is read and
            // written on its own, and nothing here ties rle_id to rle_code.
            get { return GetField<string>(FenladexUserRolesVFields.Current.rle_code); }
            set { SetField(FenladexUserRolesVFields.Current.rle_code, value); }
        }

        /// <summary>
        /// Gets or sets Menu Role Description.
        /// </summary>
        public string rle_description
        {
            get { return GetField<string>(FenladexUserRolesVFields.Current.rle_description); }
            set { SetField(FenladexUserRolesVFields.Current.rle_description, value); }
        }

        /// <summary>
        /// Gets or sets Menu Role.
        /// </summary>
        public decimal? rle_id
        {
            // This role identifier is kept apart from ure_id. Both are nullable decimals mapped to
            // distinct field definitions.
            get { return GetField<decimal?>(FenladexUserRolesVFields.Current.rle_id); }
            set { SetField(FenladexUserRolesVFields.Current.rle_id, value); }
        }

        /// <summary>
        /// Gets or sets URE's First Value.
        /// </summary>
        public string ure_column1
        {
            // The ure_column1 to ure_column10 accessors map one to one onto their field
            // definitions. Their order follows the names, not the numbers.
            get { return GetField<string>(FenladexUserRolesVFields.Current.ure_column1); }
            set { SetField(FenladexUserRolesVFields.Current.ure_column1, value); }
        }

        /// <summary>
        /// Gets or sets Column 10.
        /// </summary>
        public string ure_column10
        {
            get { return GetField<string>(FenladexUserRolesVFields.Current.ure_column10); }
            set { SetField(FenladexUserRolesVFields.Current.ure_column10, value); }
        }

        /// <summary>
        /// Gets or sets Column 2.
        /// </summary>
        public string ure_column2
        {
            get { return GetField<string>(FenladexUserRolesVFields.Current.ure_column2); }
            set { SetField(FenladexUserRolesVFields.Current.ure_column2, value); }
        }

        /// <summary>
        /// Gets or sets Column 3.
        /// </summary>
        public string ure_column3
        {
            get { return GetField<string>(FenladexUserRolesVFields.Current.ure_column3); }
            set { SetField(FenladexUserRolesVFields.Current.ure_column3, value); }
        }

        /// <summary>
        /// Gets or sets Column 4.
        /// </summary>
        public string ure_column4
        {
            get { return GetField<string>(FenladexUserRolesVFields.Current.ure_column4); }
            set { SetField(FenladexUserRolesVFields.Current.ure_column4, value); }
        }

        /// <summary>
        /// Gets or sets Column 5.
        /// </summary>
        public string ure_column5
        {
            get { return GetField<string>(FenladexUserRolesVFields.Current.ure_column5); }
            set { SetField(FenladexUserRolesVFields.Current.ure_column5, value); }
        }

        /// <summary>
        /// Gets or sets Column 6.
        /// </summary>
        public string ure_column6
        {
            get { return GetField<string>(FenladexUserRolesVFields.Current.ure_column6); }
            set { SetField(FenladexUserRolesVFields.Current.ure_column6, value); }
        }

        /// <summary>
        /// Gets or sets Column 7.
        /// </summary>
        public string ure_column7
        {
            get { return GetField<string>(FenladexUserRolesVFields.Current.ure_column7); }
            set { SetField(FenladexUserRolesVFields.Current.ure_column7, value); }
        }

        /// <summary>
        /// Gets or sets Column 8.
        /// </summary>
        public string ure_column8
        {
            get { return GetField<string>(FenladexUserRolesVFields.Current.ure_column8); }
            set { SetField(FenladexUserRolesVFields.Current.ure_column8, value); }
        }

        /// <summary>
        /// Gets or sets Column 9.
        /// </summary>
        public string ure_column9
        {
            get { return GetField<string>(FenladexUserRolesVFields.Current.ure_column9); }
            set { SetField(FenladexUserRolesVFields.Current.ure_column9, value); }
        }

        /// <summary>
        /// Gets or sets Where to Use.
        /// </summary>
        public string ure_column_type
        {
            get { return GetField<string>(FenladexUserRolesVFields.Current.ure_column_type); }
            set { SetField(FenladexUserRolesVFields.Current.ure_column_type, value); }
        }

        /// <summary>
        /// Gets or sets Created By.
        /// </summary>
        public string ure_created_by
        {
            get { return GetField<string>(FenladexUserRolesVFields.Current.ure_created_by); }
            set { SetField(FenladexUserRolesVFields.Current.ure_created_by, value); }
        }

        /// <summary>
        /// Gets or sets Created In.
        /// </summary>
        public string ure_created_in
        {
            get { return GetField<string>(FenladexUserRolesVFields.Current.ure_created_in); }
            set { SetField(FenladexUserRolesVFields.Current.ure_created_in, value); }
        }

        /// <summary>
        /// Gets or sets Date Created.
        /// </summary>
        public DateTime? ure_date_created
        {
            // Dates pass through as DateTime? exactly as the base stores them, and null means no
            // date.
            get { return GetField<DateTime?>(FenladexUserRolesVFields.Current.ure_date_created); }
            set { SetField(FenladexUserRolesVFields.Current.ure_date_created, value); }
        }

        /// <summary>
        /// Gets or sets URE's Date Interface Created.
        /// </summary>
        public DateTime? ure_date_intrf_created
        {
            get { return GetField<DateTime?>(FenladexUserRolesVFields.Current.ure_date_intrf_created); }
            set { SetField(FenladexUserRolesVFields.Current.ure_date_intrf_created, value); }
        }

        /// <summary>
        /// Gets or sets URE's Date Interface Updated.
        /// </summary>
        public DateTime? ure_date_intrf_last_updated
        {
            get { return GetField<DateTime?>(FenladexUserRolesVFields.Current.ure_date_intrf_last_updated); }
            set { SetField(FenladexUserRolesVFields.Current.ure_date_intrf_last_updated, value); }
        }

        /// <summary>
        /// Gets or sets Date Updated.
        /// </summary>
        public DateTime? ure_date_last_updated
        {
            get { return GetField<DateTime?>(FenladexUserRolesVFields.Current.ure_date_last_updated); }
            set { SetField(FenladexUserRolesVFields.Current.ure_date_last_updated, value); }
        }

        /// <summary>
        /// Gets or sets Documentation of User Role Component M.
        /// </summary>
        public string ure_documentation
        {
            get { return GetField<string>(FenladexUserRolesVFields.Current.ure_documentation); }
            set { SetField(FenladexUserRolesVFields.Current.ure_documentation, value); }
        }

        /// <summary>
        /// Gets or sets Menu Role User .
        /// </summary>
        public decimal? ure_id
        {
            // This identifies the user role row. Uniqueness is not checked in this class.
            get { return GetField<decimal?>(FenladexUserRolesVFields.Current.ure_id); }
            set { SetField(FenladexUserRolesVFields.Current.ure_id, value); }
        }

        /// <summary>
        /// Gets or sets URE's Label.
        /// </summary>
        public string ure_label
        {
            get { return GetField<string>(FenladexUserRolesVFields.Current.ure_label); }
            set { SetField(FenladexUserRolesVFields.Current.ure_label, value); }
        }

        /// <summary>
        /// Gets or sets URE's Name.
        /// </summary>
        public string ure_nk
        {
            get { return GetField<string>(FenladexUserRolesVFields.Current.ure_nk); }
            set { SetField(FenladexUserRolesVFields.Current.ure_nk, value); }
        }

        /// <summary>
        /// Gets or sets URE's Original System Group.
        /// </summary>
        public string ure_orig_system_group
        {
            get { return GetField<string>(FenladexUserRolesVFields.Current.ure_orig_system_group); }
            set { SetField(FenladexUserRolesVFields.Current.ure_orig_system_group, value); }
        }

        /// <summary>
        /// Gets or sets URE's Original System Reference.
        /// </summary>
        public string ure_orig_system_reference
        {
            get { return GetField<string>(FenladexUserRolesVFields.Current.ure_orig_system_reference); }
            set { SetField(FenladexUserRolesVFields.Current.ure_orig_system_reference, value); }
        }

        /// <summary>
        /// Gets or sets URE's Session Created.
        /// </summary>
        public string ure_session_created
        {
            get { return GetField<string>(FenladexUserRolesVFields.Current.ure_session_created); }
            set { SetField(FenladexUserRolesVFields.Current.ure_session_created, value); }
        }

        /// <summary>
        /// Gets or sets URE's Session Updated.
        /// </summary>
        public string ure_session_updated
        {
            get { return GetField<string>(FenladexUserRolesVFields.Current.ure_session_updated); }
            set { SetField(FenladexUserRolesVFields.Current.ure_session_updated, value); }
        }

        /// <summary>
        /// Gets or sets DB Transaction Created.
        /// </summary>
        public decimal? ure_transaction_created
        {
            // Created and updated transaction markers are independent nullable decimals, and
            // neither is set automatically on write.
            get { return GetField<decimal?>(FenladexUserRolesVFields.Current.ure_transaction_created); }
            set { SetField(FenladexUserRolesVFields.Current.ure_transaction_created, value); }
        }

        /// <summary>
        /// Gets or sets DB Transaction Updated.
        /// </summary>
        public decimal? ure_transaction_updated
        {
            get { return GetField<decimal?>(FenladexUserRolesVFields.Current.ure_transaction_updated); }
            set { SetField(FenladexUserRolesVFields.Current.ure_transaction_updated, value); }
        }

        /// <summary>
        /// Gets or sets Updated By.
        /// </summary>
        public string ure_updated_by
        {
            get { return GetField<string>(FenladexUserRolesVFields.Current.ure_updated_by); }
            set { SetField(FenladexUserRolesVFields.Current.ure_updated_by, value); }
        }

        /// <summary>
        /// Gets or sets Updated In.
        /// </summary>
        public string ure_updated_in
        {
            get { return GetField<string>(FenladexUserRolesVFields.Current.ure_updated_in); }
            set { SetField(FenladexUserRolesVFields.Current.ure_updated_in, value); }
        }

        /// <summary>
        /// Gets or sets Account Name.
        /// </summary>
        public string usr_code
        {
            // Account code, logon code and full name are separate string columns. Changing one
            // does not change the others.
            get { return GetField<string>(FenladexUserRolesVFields.Current.usr_code); }
            set { SetField(FenladexUserRolesVFields.Current.usr_code, value); }
        }

        /// <summary>
        /// Gets or sets Account.
        /// </summary>
        public decimal? usr_id
        {
            get { return GetField<decimal?>(FenladexUserRolesVFields.Current.usr_id); }
            set { SetField(FenladexUserRolesVFields.Current.usr_id, value); }
        }

        /// <summary>
        /// This property has no summary but uses the same nullable string mapping as usr_code.
        /// </summary>
        public string usr_logon_code
        {
            get { return GetField<string>(FenladexUserRolesVFields.Current.usr_logon_code); }
            set { SetField(FenladexUserRolesVFields.Current.usr_logon_code, value); }
        }

        /// <summary>
        /// Gets or sets Full Name.
        /// </summary>
        public string usr_name
        {
            get { return GetField<string>(FenladexUserRolesVFields.Current.usr_name); }
            set { SetField(FenladexUserRolesVFields.Current.usr_name, value); }
        }
    }
}
