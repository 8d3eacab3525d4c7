// ReSharper disable All

using System;
using System.Collections.Generic;

using Draritix.Data;

namespace Draritix.Producer.Data
{

    /// <summary>
    /// One row of the functions a user is permitted to use. Its properties go through
    /// FenladexMyFunctionIdsRFields.Current.
    /// </summary>
    public class FenladexMyFunctionIdsREntity : EntityBase
    {
        /// <summary>
        /// No default arguments, so all three are passed explicitly. The factory is taken from
        /// DataContext.Current when the entity is constructed.
        /// </summary>
        public FenladexMyFunctionIdsREntity(
                DateTime? pointInTime,
                List<FieldDefinition> fields,
                List<object> values
            )
        : base(DataContext.Current.FenladexMyFunctionIdsRFactory, pointInTime, fields, values)
          {
          }



        /// <summary>
        /// This method hides the base Clone rather than overriding it, and the cast throws
        /// InvalidCastException if the base copy has another type.
        /// </summary>
        public FenladexMyFunctionIdsREntity Clone()
        {
            return (FenladexMyFunctionIdsREntity)base.Clone();
        }

        
        /// <summary>
        /// A string Code, unlike the decimal Code in FenladexMveColumnsREntity.
        /// </summary>
        public string Code
        {
          get
          {
            return GetField<string>(FenladexMyFunctionIdsRFields.Current.code);
          }
          set
          {
            SetField(FenladexMyFunctionIdsRFields.Current.code, value);
          }
        }
        
        public string ftn_code
        {
          get
          {
            return GetField<string>(FenladexMyFunctionIdsRFields.Current.ftn_code);
          }
          set
          {
            SetField(FenladexMyFunctionIdsRFields.Current.ftn_code, value);
          }
        }
        
        /// <summary>
        /// Backed by the ftn_id column under a clearer name, and separate from Id.
        /// </summary>
        public System.Decimal? FunctionId
        {
          get
          {
            return GetField<System.Decimal?>(FenladexMyFunctionIdsRFields.Current.ftn_id);
          }
          set
          {
            SetField(FenladexMyFunctionIdsRFields.Current.ftn_id, value);
          }
        }
        
        public System.Decimal? Id
        {
          get
          {
            return GetField<System.Decimal?>(FenladexMyFunctionIdsRFields.Current.id);
          }
          set
          {
            SetField(FenladexMyFunctionIdsRFields.Current.id, value);
          }
        }
        
        /// <summary>
        /// A nullable flag, where null, true and false are distinct, so test it with
        /// GetValueOrDefault or a comparison with true.
        /// </summary>
        public System.Boolean? rfn_changes_allowed_flag
        {
          get
          {
            return GetField<System.Boolean?>(FenladexMyFunctionIdsRFields.Current.rfn_changes_allowed_flag);
          }
          set
          {
            SetField(FenladexMyFunctionIdsRFields.Current.rfn_changes_allowed_flag, value);
          }
        }
    }

}
