using System;
using System.Collections.Generic;

using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Entity FenladexAlePicklistREntity to maintain data in relation FenladexAlePicklistR.
    /// </summary>
    public class FenladexAlePicklistREntity : EntityBase
    {
        #region Constructor

        /// <summary>
        /// Constructor to create a relation with initial values.
        /// </summary>
        public FenladexAlePicklistREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
            : base(DataContext.Current.FenladexAlePicklistRFactory, pointInTime, fields, values)
        {
            // Do nothing.
        }

        #endregion Constructor     

        #region Clone

        /// <summary>
        /// Duplicates FenladexAlePicklistREntity.
        /// </summary>
        /// <returns>FenladexAlePicklistREntity</returns>
        public FenladexAlePicklistREntity Clone()
        {
            // The cast works only if base.Clone returns an object of this runtime type; otherwise
            // it throws InvalidCastException. This method hides the base Clone rather than
            // overriding it, so a call through an EntityBase reference gets the untyped base
            // version.
            return (FenladexAlePicklistREntity)base.Clone();
        }

        #endregion Clone

        #region Getter and Setter

        /// <summary>
        /// Provides access to the field  FenladexAlePicklistR.ale_id.
        /// </summary>
        public System.Nullable<decimal> ale_id 
        { 
            get
            {
                // The field key comes from FenladexAlePicklistRFields.Current, so the getter and
                // setter always address the same definition. The type argument must match that
                // field's stored type. The value is nullable, so check HasValue before use.
                return GetField<System.Nullable<decimal>>(FenladexAlePicklistRFields.Current.ale_id);
            }
            set
            {
                // The value goes through SetField rather than a backing field, so the entity's own
                // field storage stays the only copy of the row data.
                SetField(FenladexAlePicklistRFields.Current.ale_id, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexAlePicklistR.ale_label.
        /// </summary>
        public System.String ale_label 
        { 
            get
            {
                // This can return null, because a string field may hold no value.
                return GetField<System.String>(FenladexAlePicklistRFields.Current.ale_label);
            }
            set
            {
                SetField(FenladexAlePicklistRFields.Current.ale_label, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexAlePicklistR.apn_code.
        /// </summary>
        public System.String apn_code 
        { 
            get
            {
                return GetField<System.String>(FenladexAlePicklistRFields.Current.apn_code);
            }
            set
            {
                SetField(FenladexAlePicklistRFields.Current.apn_code, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexAlePicklistR.apn_prefix.
        /// </summary>
        public System.String apn_prefix 
        { 
            get
            {
                return GetField<System.String>(FenladexAlePicklistRFields.Current.apn_prefix);
            }
            set
            {
                SetField(FenladexAlePicklistRFields.Current.apn_prefix, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexAlePicklistR.code.
        /// </summary>
        public System.String code 
        { 
            get
            {
                // Use FenladexAlePicklistRFields here, not the like-named field of another relation:
                // each relation has its own field definitions.
                return GetField<System.String>(FenladexAlePicklistRFields.Current.code);
            }
            set
            {
                SetField(FenladexAlePicklistRFields.Current.code, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexAlePicklistR.id.
        /// </summary>
        public System.Nullable<decimal> id 
        { 
            get
            {
                // A null id means the row carries no value; callers must not treat it as zero.
                return GetField<System.Nullable<decimal>>(FenladexAlePicklistRFields.Current.id);
            }
            set
            {
                SetField(FenladexAlePicklistRFields.Current.id, value);
            }
        }

        /// <summary>
        /// Provides access to the field  FenladexAlePicklistR.lge_code.
        /// </summary>
        public System.String lge_code 
        { 
            get
            {
                return GetField<System.String>(FenladexAlePicklistRFields.Current.lge_code);
            }
            set
            {
                SetField(FenladexAlePicklistRFields.Current.lge_code, value);
            }
        }

        #endregion Getter and Setter
    }
}
