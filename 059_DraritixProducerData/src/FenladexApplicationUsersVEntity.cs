using System;
using System.Collections.Generic;

using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Entity FenladexApplicationUsersVEntity to maintain data in relation FenladexApplicationUsersV.
    /// </summary>
    public class FenladexApplicationUsersVEntity : EntityBase
    {
        /// <summary>
        /// The fields of the entity, with its table's name and keys.
        /// </summary>
        public static FenladexApplicationUsersVFields Metadata { get { return FenladexApplicationUsersVFields.Current; } }

        #region Constructor

        /// <summary>
        /// Constructor to create a relation with initial values.
        /// </summary>
        public FenladexApplicationUsersVEntity(DateTime? pointInTime = null, List<FieldDefinition> fields = null, List<object> values = null)
            : base(DataContext.Current.FenladexApplicationUsersVFactory, pointInTime, fields, values)
        {
            // Do nothing.
        }

        #endregion Constructor     

        #region Clone

        /// <summary>
        /// Duplicates FenladexApplicationUsersVEntity.
        /// </summary>
        /// <returns>FenladexApplicationUsersVEntity</returns>
        public FenladexApplicationUsersVEntity Clone()
        {
            // The cast works only if base.Clone returns an FenladexApplicationUsersVEntity. This
            // method hides the base Clone rather than overriding it.
            return (FenladexApplicationUsersVEntity)base.Clone();
        }

        #endregion Clone

        #region Getter and Setter

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.apn_code.
        /// </summary>
        public System.String apn_code 
        { 
            get
            {
                // All accessors here use FenladexApplicationUsersVFields.Current. A like-named field
                // from another relation is a different definition.
                return GetField<System.String>(FenladexApplicationUsersVFields.Current.apn_code);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.apn_code, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.apn_deployed_flag.
        /// </summary>
        public System.Nullable<System.Boolean> apn_deployed_flag 
        { 
            get
            {
                return GetField<System.Nullable<System.Boolean>>(FenladexApplicationUsersVFields.Current.apn_deployed_flag);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.apn_deployed_flag, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.apn_id.
        /// </summary>
        public System.Nullable<decimal> apn_id 
        { 
            get
            {
                return GetField<System.Nullable<decimal>>(FenladexApplicationUsersVFields.Current.apn_id);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.apn_id, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.apn_name.
        /// </summary>
        public System.String apn_name 
        { 
            get
            {
                return GetField<System.String>(FenladexApplicationUsersVFields.Current.apn_name);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.apn_name, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.apn_prefix.
        /// </summary>
        public System.String apn_prefix 
        { 
            get
            {
                return GetField<System.String>(FenladexApplicationUsersVFields.Current.apn_prefix);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.apn_prefix, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.aur_changes_allowed_flag.
        /// </summary>
        public System.Nullable<System.Boolean> aur_changes_allowed_flag 
        { 
            get
            {
                // This is a three-state flag: null is a separate state from false.
                return GetField<System.Nullable<System.Boolean>>(FenladexApplicationUsersVFields.Current.aur_changes_allowed_flag);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.aur_changes_allowed_flag, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.aur_column1.
        /// </summary>
        public System.String aur_column1 
        { 
            get
            {
                return GetField<System.String>(FenladexApplicationUsersVFields.Current.aur_column1);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.aur_column1, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.aur_column10.
        /// </summary>
        public System.String aur_column10 
        { 
            get
            {
                // aur_column10 is its own field, distinct from aur_column1.
                return GetField<System.String>(FenladexApplicationUsersVFields.Current.aur_column10);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.aur_column10, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.aur_column2.
        /// </summary>
        public System.String aur_column2 
        { 
            get
            {
                return GetField<System.String>(FenladexApplicationUsersVFields.Current.aur_column2);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.aur_column2, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.aur_column3.
        /// </summary>
        public System.String aur_column3 
        { 
            get
            {
                return GetField<System.String>(FenladexApplicationUsersVFields.Current.aur_column3);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.aur_column3, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.aur_column4.
        /// </summary>
        public System.String aur_column4 
        { 
            get
            {
                return GetField<System.String>(FenladexApplicationUsersVFields.Current.aur_column4);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.aur_column4, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.aur_column5.
        /// </summary>
        public System.String aur_column5 
        { 
            get
            {
                return GetField<System.String>(FenladexApplicationUsersVFields.Current.aur_column5);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.aur_column5, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.aur_column6.
        /// </summary>
        public System.String aur_column6 
        { 
            get
            {
                return GetField<System.String>(FenladexApplicationUsersVFields.Current.aur_column6);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.aur_column6, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.aur_column7.
        /// </summary>
        public System.String aur_column7 
        { 
            get
            {
                return GetField<System.String>(FenladexApplicationUsersVFields.Current.aur_column7);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.aur_column7, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.aur_column8.
        /// </summary>
        public System.String aur_column8 
        { 
            get
            {
                return GetField<System.String>(FenladexApplicationUsersVFields.Current.aur_column8);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.aur_column8, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.aur_column9.
        /// </summary>
        public System.String aur_column9 
        { 
            get
            {
                return GetField<System.String>(FenladexApplicationUsersVFields.Current.aur_column9);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.aur_column9, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.aur_column_type.
        /// </summary>
        public System.String aur_column_type 
        { 
            get
            {
                return GetField<System.String>(FenladexApplicationUsersVFields.Current.aur_column_type);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.aur_column_type, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.aur_created_by.
        /// </summary>
        public System.String aur_created_by 
        { 
            get
            {
                return GetField<System.String>(FenladexApplicationUsersVFields.Current.aur_created_by);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.aur_created_by, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.aur_created_in.
        /// </summary>
        public System.String aur_created_in 
        { 
            get
            {
                return GetField<System.String>(FenladexApplicationUsersVFields.Current.aur_created_in);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.aur_created_in, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.aur_date_created.
        /// </summary>
        public System.Nullable<System.DateTime> aur_date_created 
        { 
            get
            {
                // A missing date reads as null, not DateTime.MinValue.
                return GetField<System.Nullable<System.DateTime>>(FenladexApplicationUsersVFields.Current.aur_date_created);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.aur_date_created, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.aur_date_intrf_created.
        /// </summary>
        public System.Nullable<System.DateTime> aur_date_intrf_created 
        { 
            get
            {
                return GetField<System.Nullable<System.DateTime>>(FenladexApplicationUsersVFields.Current.aur_date_intrf_created);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.aur_date_intrf_created, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.aur_date_intrf_last_updated.
        /// </summary>
        public System.Nullable<System.DateTime> aur_date_intrf_last_updated 
        { 
            get
            {
                return GetField<System.Nullable<System.DateTime>>(FenladexApplicationUsersVFields.Current.aur_date_intrf_last_updated);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.aur_date_intrf_last_updated, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.aur_date_last_updated.
        /// </summary>
        public System.Nullable<System.DateTime> aur_date_last_updated 
        { 
            get
            {
                return GetField<System.Nullable<System.DateTime>>(FenladexApplicationUsersVFields.Current.aur_date_last_updated);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.aur_date_last_updated, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.aur_documentation.
        /// </summary>
        public System.String aur_documentation 
        { 
            get
            {
                return GetField<System.String>(FenladexApplicationUsersVFields.Current.aur_documentation);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.aur_documentation, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.aur_id.
        /// </summary>
        public System.Nullable<decimal> aur_id 
        { 
            get
            {
                // aur_id is a nullable decimal. Check HasValue before you use it as a key.
                return GetField<System.Nullable<decimal>>(FenladexApplicationUsersVFields.Current.aur_id);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.aur_id, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.aur_label.
        /// </summary>
        public System.String aur_label 
        { 
            get
            {
                return GetField<System.String>(FenladexApplicationUsersVFields.Current.aur_label);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.aur_label, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.aur_nk.
        /// </summary>
        public System.String aur_nk 
        { 
            get
            {
                return GetField<System.String>(FenladexApplicationUsersVFields.Current.aur_nk);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.aur_nk, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.aur_orig_system_group.
        /// </summary>
        public System.String aur_orig_system_group 
        { 
            get
            {
                return GetField<System.String>(FenladexApplicationUsersVFields.Current.aur_orig_system_group);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.aur_orig_system_group, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.aur_orig_system_reference.
        /// </summary>
        public System.String aur_orig_system_reference 
        { 
            get
            {
                return GetField<System.String>(FenladexApplicationUsersVFields.Current.aur_orig_system_reference);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.aur_orig_system_reference, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.aur_session_created.
        /// </summary>
        public System.String aur_session_created 
        { 
            get
            {
                return GetField<System.String>(FenladexApplicationUsersVFields.Current.aur_session_created);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.aur_session_created, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.aur_session_updated.
        /// </summary>
        public System.String aur_session_updated 
        { 
            get
            {
                return GetField<System.String>(FenladexApplicationUsersVFields.Current.aur_session_updated);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.aur_session_updated, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.aur_transaction_created.
        /// </summary>
        public System.Nullable<decimal> aur_transaction_created 
        { 
            get
            {
                // The transaction fields are nullable decimals, unlike the string session fields
                // next to them.
                return GetField<System.Nullable<decimal>>(FenladexApplicationUsersVFields.Current.aur_transaction_created);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.aur_transaction_created, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.aur_transaction_updated.
        /// </summary>
        public System.Nullable<decimal> aur_transaction_updated 
        { 
            get
            {
                return GetField<System.Nullable<decimal>>(FenladexApplicationUsersVFields.Current.aur_transaction_updated);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.aur_transaction_updated, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.aur_updated_by.
        /// </summary>
        public System.String aur_updated_by 
        { 
            get
            {
                return GetField<System.String>(FenladexApplicationUsersVFields.Current.aur_updated_by);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.aur_updated_by, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.aur_updated_in.
        /// </summary>
        public System.String aur_updated_in 
        { 
            get
            {
                return GetField<System.String>(FenladexApplicationUsersVFields.Current.aur_updated_in);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.aur_updated_in, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.man_apn_changes_allowed_flag.
        /// </summary>
        public System.Nullable<System.Boolean> man_apn_changes_allowed_flag 
        { 
            get
            {
                // This is a three-state flag like aur_changes_allowed_flag, but it belongs to a
                // separate field. The two are never linked by this class.
                return GetField<System.Nullable<System.Boolean>>(FenladexApplicationUsersVFields.Current.man_apn_changes_allowed_flag);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.man_apn_changes_allowed_flag, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.usr_code.
        /// </summary>
        public System.String usr_code 
        { 
            get
            {
                return GetField<System.String>(FenladexApplicationUsersVFields.Current.usr_code);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.usr_code, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.usr_id.
        /// </summary>
        public System.Nullable<decimal> usr_id 
        { 
            get
            {
                // usr_id is a nullable decimal, so null means no value.
                return GetField<System.Nullable<decimal>>(FenladexApplicationUsersVFields.Current.usr_id);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.usr_id, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.usr_logon_code.
        /// </summary>
        public System.String usr_logon_code 
        { 
            get
            {
                return GetField<System.String>(FenladexApplicationUsersVFields.Current.usr_logon_code);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.usr_logon_code, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApplicationUsersV.usr_name.
        /// </summary>
        public System.String usr_name 
        { 
            get
            {
                return GetField<System.String>(FenladexApplicationUsersVFields.Current.usr_name);
            }
            set
            {
                SetField(FenladexApplicationUsersVFields.Current.usr_name, value);
            }
        }

        #endregion Getter and Setter
    }
}
