using System;
using System.Collections.Generic;

using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Entity FenladexApnLanguagesVEntity to maintain data in relation FenladexApnLanguagesV.
    /// </summary>
    public class FenladexApnLanguagesVEntity : EntityBase
    {
        /// <summary>
        /// The fields of the entity, with its table's name and keys.
        /// </summary>
        public static FenladexApnLanguagesVFields Metadata { get { return FenladexApnLanguagesVFields.Current; } }

        #region Constructor

        /// <summary>
        /// Constructor to create a relation with initial values.
        /// </summary>
        public FenladexApnLanguagesVEntity(DateTime? pointInTime = null, List<FieldDefinition> fields = null, List<object> values = null)
            : base(DataContext.Current.FenladexApnLanguagesVFactory, pointInTime, fields, values)
        {
            // Do nothing.
        }

        #endregion Constructor     

        #region Clone

        /// <summary>
        /// Duplicates FenladexApnLanguagesVEntity.
        /// </summary>
        /// <returns>FenladexApnLanguagesVEntity</returns>
        public FenladexApnLanguagesVEntity Clone()
        {
            // The cast works only if base.Clone returns an FenladexApnLanguagesVEntity. The method
            // hides the base Clone, so a call through an EntityBase reference returns the untyped
            // copy.
            return (FenladexApnLanguagesVEntity)base.Clone();
        }

        #endregion Clone

        #region Getter and Setter

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.ale_column1.
        /// </summary>
        public System.String ale_column1 
        { 
            get
            {
                // All accessors in this class take their keys from
                // FenladexApnLanguagesVFields.Current. Mixing in a key from another relation's Fields
                // class would address the wrong definition.
                return GetField<System.String>(FenladexApnLanguagesVFields.Current.ale_column1);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.ale_column1, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.ale_column10.
        /// </summary>
        public System.String ale_column10 
        { 
            get
            {
                // ale_column10 is a separate field from ale_column1. The numbered columns are
                // distinct fields, not positions in a list.
                return GetField<System.String>(FenladexApnLanguagesVFields.Current.ale_column10);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.ale_column10, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.ale_column2.
        /// </summary>
        public System.String ale_column2 
        { 
            get
            {
                return GetField<System.String>(FenladexApnLanguagesVFields.Current.ale_column2);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.ale_column2, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.ale_column3.
        /// </summary>
        public System.String ale_column3 
        { 
            get
            {
                return GetField<System.String>(FenladexApnLanguagesVFields.Current.ale_column3);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.ale_column3, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.ale_column4.
        /// </summary>
        public System.String ale_column4 
        { 
            get
            {
                return GetField<System.String>(FenladexApnLanguagesVFields.Current.ale_column4);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.ale_column4, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.ale_column5.
        /// </summary>
        public System.String ale_column5 
        { 
            get
            {
                return GetField<System.String>(FenladexApnLanguagesVFields.Current.ale_column5);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.ale_column5, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.ale_column6.
        /// </summary>
        public System.String ale_column6 
        { 
            get
            {
                return GetField<System.String>(FenladexApnLanguagesVFields.Current.ale_column6);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.ale_column6, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.ale_column7.
        /// </summary>
        public System.String ale_column7 
        { 
            get
            {
                return GetField<System.String>(FenladexApnLanguagesVFields.Current.ale_column7);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.ale_column7, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.ale_column8.
        /// </summary>
        public System.String ale_column8 
        { 
            get
            {
                return GetField<System.String>(FenladexApnLanguagesVFields.Current.ale_column8);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.ale_column8, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.ale_column9.
        /// </summary>
        public System.String ale_column9 
        { 
            get
            {
                return GetField<System.String>(FenladexApnLanguagesVFields.Current.ale_column9);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.ale_column9, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.ale_column_type.
        /// </summary>
        public System.String ale_column_type 
        { 
            get
            {
                return GetField<System.String>(FenladexApnLanguagesVFields.Current.ale_column_type);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.ale_column_type, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.ale_created_by.
        /// </summary>
        public System.String ale_created_by 
        { 
            get
            {
                return GetField<System.String>(FenladexApnLanguagesVFields.Current.ale_created_by);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.ale_created_by, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.ale_created_in.
        /// </summary>
        public System.String ale_created_in 
        { 
            get
            {
                return GetField<System.String>(FenladexApnLanguagesVFields.Current.ale_created_in);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.ale_created_in, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.ale_date_created.
        /// </summary>
        public System.Nullable<System.DateTime> ale_date_created 
        { 
            get
            {
                // The type argument is a nullable DateTime, so a missing date reads as null rather
                // than DateTime.MinValue.
                return GetField<System.Nullable<System.DateTime>>(FenladexApnLanguagesVFields.Current.ale_date_created);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.ale_date_created, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.ale_date_intrf_created.
        /// </summary>
        public System.Nullable<System.DateTime> ale_date_intrf_created 
        { 
            get
            {
                return GetField<System.Nullable<System.DateTime>>(FenladexApnLanguagesVFields.Current.ale_date_intrf_created);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.ale_date_intrf_created, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.ale_date_intrf_last_updated.
        /// </summary>
        public System.Nullable<System.DateTime> ale_date_intrf_last_updated 
        { 
            get
            {
                return GetField<System.Nullable<System.DateTime>>(FenladexApnLanguagesVFields.Current.ale_date_intrf_last_updated);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.ale_date_intrf_last_updated, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.ale_date_last_updated.
        /// </summary>
        public System.Nullable<System.DateTime> ale_date_last_updated 
        { 
            get
            {
                return GetField<System.Nullable<System.DateTime>>(FenladexApnLanguagesVFields.Current.ale_date_last_updated);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.ale_date_last_updated, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.ale_documentation.
        /// </summary>
        public System.String ale_documentation 
        { 
            get
            {
                return GetField<System.String>(FenladexApnLanguagesVFields.Current.ale_documentation);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.ale_documentation, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.ale_id.
        /// </summary>
        public System.Nullable<decimal> ale_id 
        { 
            get
            {
                // The numeric key is a nullable decimal: null means no value, and the generic
                // argument must stay decimal to match the field's stored type.
                return GetField<System.Nullable<decimal>>(FenladexApnLanguagesVFields.Current.ale_id);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.ale_id, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.ale_label.
        /// </summary>
        public System.String ale_label 
        { 
            get
            {
                return GetField<System.String>(FenladexApnLanguagesVFields.Current.ale_label);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.ale_label, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.ale_nk.
        /// </summary>
        public System.String ale_nk 
        { 
            get
            {
                return GetField<System.String>(FenladexApnLanguagesVFields.Current.ale_nk);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.ale_nk, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.ale_orig_system_group.
        /// </summary>
        public System.String ale_orig_system_group 
        { 
            get
            {
                return GetField<System.String>(FenladexApnLanguagesVFields.Current.ale_orig_system_group);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.ale_orig_system_group, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.ale_orig_system_reference.
        /// </summary>
        public System.String ale_orig_system_reference 
        { 
            get
            {
                return GetField<System.String>(FenladexApnLanguagesVFields.Current.ale_orig_system_reference);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.ale_orig_system_reference, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.ale_session_created.
        /// </summary>
        public System.String ale_session_created 
        { 
            get
            {
                return GetField<System.String>(FenladexApnLanguagesVFields.Current.ale_session_created);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.ale_session_created, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.ale_session_updated.
        /// </summary>
        public System.String ale_session_updated 
        { 
            get
            {
                return GetField<System.String>(FenladexApnLanguagesVFields.Current.ale_session_updated);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.ale_session_updated, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.ale_transaction_created.
        /// </summary>
        public System.Nullable<decimal> ale_transaction_created 
        { 
            get
            {
                // This is read as a nullable decimal, unlike the string session fields. Changing
                // the type argument would break the match with the stored value.
                return GetField<System.Nullable<decimal>>(FenladexApnLanguagesVFields.Current.ale_transaction_created);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.ale_transaction_created, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.ale_transaction_updated.
        /// </summary>
        public System.Nullable<decimal> ale_transaction_updated 
        { 
            get
            {
                return GetField<System.Nullable<decimal>>(FenladexApnLanguagesVFields.Current.ale_transaction_updated);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.ale_transaction_updated, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.ale_updated_by.
        /// </summary>
        public System.String ale_updated_by 
        { 
            get
            {
                return GetField<System.String>(FenladexApnLanguagesVFields.Current.ale_updated_by);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.ale_updated_by, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.ale_updated_in.
        /// </summary>
        public System.String ale_updated_in 
        { 
            get
            {
                return GetField<System.String>(FenladexApnLanguagesVFields.Current.ale_updated_in);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.ale_updated_in, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.ale_usable_in_ui_flag.
        /// </summary>
        public System.Nullable<System.Boolean> ale_usable_in_ui_flag 
        { 
            get
            {
                // A nullable bool has three states: true, false, or null for no value. Do not read
                // null as false without deciding that on purpose.
                return GetField<System.Nullable<System.Boolean>>(FenladexApnLanguagesVFields.Current.ale_usable_in_ui_flag);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.ale_usable_in_ui_flag, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.apn_code.
        /// </summary>
        public System.String apn_code 
        { 
            get
            {
                return GetField<System.String>(FenladexApnLanguagesVFields.Current.apn_code);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.apn_code, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.apn_deployed_flag.
        /// </summary>
        public System.Nullable<System.Boolean> apn_deployed_flag 
        { 
            get
            {
                // This is the same three-state rule as the other flags: null is kept as null, not
                // folded into false.
                return GetField<System.Nullable<System.Boolean>>(FenladexApnLanguagesVFields.Current.apn_deployed_flag);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.apn_deployed_flag, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.apn_id.
        /// </summary>
        public System.Nullable<decimal> apn_id 
        { 
            get
            {
                // apn_id appears in several relations, but here it is keyed by
                // FenladexApnLanguagesVFields. Copying a value across relations has to go through
                // each entity's own accessor.
                return GetField<System.Nullable<decimal>>(FenladexApnLanguagesVFields.Current.apn_id);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.apn_id, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.apn_name.
        /// </summary>
        public System.String apn_name 
        { 
            get
            {
                return GetField<System.String>(FenladexApnLanguagesVFields.Current.apn_name);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.apn_name, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.apn_prefix.
        /// </summary>
        public System.String apn_prefix 
        { 
            get
            {
                return GetField<System.String>(FenladexApnLanguagesVFields.Current.apn_prefix);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.apn_prefix, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.lge_code.
        /// </summary>
        public System.String lge_code 
        { 
            get
            {
                return GetField<System.String>(FenladexApnLanguagesVFields.Current.lge_code);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.lge_code, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.lge_description.
        /// </summary>
        public System.String lge_description 
        { 
            get
            {
                return GetField<System.String>(FenladexApnLanguagesVFields.Current.lge_description);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.lge_description, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.lge_id.
        /// </summary>
        public System.Nullable<decimal> lge_id 
        { 
            get
            {
                // lge_id is nullable like the other ids, so check HasValue before you use it in
                // arithmetic or as a key.
                return GetField<System.Nullable<decimal>>(FenladexApnLanguagesVFields.Current.lge_id);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.lge_id, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.lge_label.
        /// </summary>
        public System.String lge_label 
        { 
            get
            {
                return GetField<System.String>(FenladexApnLanguagesVFields.Current.lge_label);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.lge_label, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnLanguagesV.mab_apn_changes_allowed_flag.
        /// </summary>
        public System.Nullable<System.Boolean> mab_apn_changes_allowed_flag 
        { 
            get
            {
                // This is a three-state flag. The setter stores null as given.
                return GetField<System.Nullable<System.Boolean>>(FenladexApnLanguagesVFields.Current.mab_apn_changes_allowed_flag);
            }
            set
            {
                SetField(FenladexApnLanguagesVFields.Current.mab_apn_changes_allowed_flag, value);
            }
        }

        #endregion Getter and Setter
    }
}
