using System;
using System.Collections.Generic;

using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Entity FenladexApnPicklistREntity to maintain data in relation FenladexApnPicklistR.
    /// </summary>
    public class FenladexApnPicklistREntity : EntityBase
    {
        #region Constructor

        /// <summary>
        /// Constructor to create a relation with initial values.
        /// </summary>
        public FenladexApnPicklistREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
            : base(DataContext.Current.FenladexApnPicklistRFactory, pointInTime, fields, values)
        {
            // Do nothing.
        }

        #endregion Constructor     

        #region Clone

        /// <summary>
        /// Duplicates FenladexApnPicklistREntity.
        /// </summary>
        /// <returns>FenladexApnPicklistREntity</returns>
        public FenladexApnPicklistREntity Clone()
        {
            // The cast works only if base.Clone yields an FenladexApnPicklistREntity; otherwise it
            // throws InvalidCastException. Calls through an EntityBase reference bypass this typed
            // method.
            return (FenladexApnPicklistREntity)base.Clone();
        }

        #endregion Clone

        #region Getter and Setter

        /// <summary>
        /// Provides access to the field  FenladexApnPicklistR.apn_code.
        /// </summary>
        public System.String apn_code 
        { 
            get
            {
                // Keys come from FenladexApnPicklistRFields.Current, so every accessor here reads and
                // writes only this relation's fields.
                return GetField<System.String>(FenladexApnPicklistRFields.Current.apn_code);
            }
            set
            {
                SetField(FenladexApnPicklistRFields.Current.apn_code, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnPicklistR.apn_deployed_flag.
        /// </summary>
        public System.Nullable<System.Boolean> apn_deployed_flag 
        { 
            get
            {
                // This nullable flag can be true, false, or null.
                return GetField<System.Nullable<System.Boolean>>(FenladexApnPicklistRFields.Current.apn_deployed_flag);
            }
            set
            {
                SetField(FenladexApnPicklistRFields.Current.apn_deployed_flag, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnPicklistR.apn_id.
        /// </summary>
        public System.Nullable<decimal> apn_id 
        { 
            get
            {
                // A null apn_id means no value, not zero.
                return GetField<System.Nullable<decimal>>(FenladexApnPicklistRFields.Current.apn_id);
            }
            set
            {
                SetField(FenladexApnPicklistRFields.Current.apn_id, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnPicklistR.apn_label.
        /// </summary>
        public System.String apn_label 
        { 
            get
            {
                return GetField<System.String>(FenladexApnPicklistRFields.Current.apn_label);
            }
            set
            {
                SetField(FenladexApnPicklistRFields.Current.apn_label, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnPicklistR.apn_prefix.
        /// </summary>
        public System.String apn_prefix 
        { 
            get
            {
                return GetField<System.String>(FenladexApnPicklistRFields.Current.apn_prefix);
            }
            set
            {
                SetField(FenladexApnPicklistRFields.Current.apn_prefix, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnPicklistR.code.
        /// </summary>
        public System.String code 
        { 
            get
            {
                return GetField<System.String>(FenladexApnPicklistRFields.Current.code);
            }
            set
            {
                SetField(FenladexApnPicklistRFields.Current.code, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexApnPicklistR.id.
        /// </summary>
        public System.Nullable<decimal> id 
        { 
            get
            {
                // The type argument must stay a nullable decimal to match the field's stored type.
                return GetField<System.Nullable<decimal>>(FenladexApnPicklistRFields.Current.id);
            }
            set
            {
                SetField(FenladexApnPicklistRFields.Current.id, value);
            }
        }

        #endregion Getter and Setter
    }
}
