// ReSharper disable All

using System;
using System.Collections.Generic;

using Draritix.Data;

namespace Draritix.Producer.Data
{

    /// <summary>
    /// One row of the public list of applications a user may access. It has the same columns as
    /// FenladexMyApplicationsREntity but reads its fields from FenladexMyApplicationsPubRFields, so the
    /// two types are not interchangeable.
    /// </summary>
    public class FenladexMyApplicationsPubREntity : EntityBase
    {
        /// <summary>
        /// No argument has a default, so callers must pass all three. DataContext.Current must be
        /// available when the constructor runs, because the factory is read from it.
        /// </summary>
        public FenladexMyApplicationsPubREntity(
                DateTime? pointInTime,
                List<FieldDefinition> fields,
                List<object> values
            )
        : base(DataContext.Current.FenladexMyApplicationsPubRFactory, pointInTime, fields, values)
          {
          }



        /// <summary>
        /// This method hides the base Clone rather than overriding it. Only calls through this type
        /// get the cast copy; a wrong runtime type makes the cast throw InvalidCastException.
        /// </summary>
        public FenladexMyApplicationsPubREntity Clone()
        {
            return (FenladexMyApplicationsPubREntity)base.Clone();
        }

        
        /// <summary>
        /// A single string column. Any list structure inside it is not parsed by this property.
        /// </summary>
        public string access_reasons
        {
          get
          {
            return GetField<string>(FenladexMyApplicationsPubRFields.Current.access_reasons);
          }
          set
          {
            SetField(FenladexMyApplicationsPubRFields.Current.access_reasons, value);
          }
        }
        
        /// <summary>
        /// A nullable flag, where null differs from false. It is read from the public field set,
        /// not from FenladexMyApplicationsRFields.
        /// </summary>
        public System.Boolean? apn_changes_allowed_flag
        {
          get
          {
            return GetField<System.Boolean?>(FenladexMyApplicationsPubRFields.Current.apn_changes_allowed_flag);
          }
          set
          {
            SetField(FenladexMyApplicationsPubRFields.Current.apn_changes_allowed_flag, value);
          }
        }
        
        public string apn_code
        {
          get
          {
            return GetField<string>(FenladexMyApplicationsPubRFields.Current.apn_code);
          }
          set
          {
            SetField(FenladexMyApplicationsPubRFields.Current.apn_code, value);
          }
        }
        
        public System.Boolean? apn_deployed_flag
        {
          get
          {
            return GetField<System.Boolean?>(FenladexMyApplicationsPubRFields.Current.apn_deployed_flag);
          }
          set
          {
            SetField(FenladexMyApplicationsPubRFields.Current.apn_deployed_flag, value);
          }
        }
        
        /// <summary>
        /// Backed by apn_id, but through FenladexMyApplicationsPubRFields, so this is a different
        /// field definition from the one in FenladexMyApplicationsREntity.
        /// </summary>
        public System.Decimal? ApplicationId
        {
          get
          {
            return GetField<System.Decimal?>(FenladexMyApplicationsPubRFields.Current.apn_id);
          }
          set
          {
            SetField(FenladexMyApplicationsPubRFields.Current.apn_id, value);
          }
        }
        
        public string apn_prefix
        {
          get
          {
            return GetField<string>(FenladexMyApplicationsPubRFields.Current.apn_prefix);
          }
          set
          {
            SetField(FenladexMyApplicationsPubRFields.Current.apn_prefix, value);
          }
        }
        
        /// <summary>
        /// Code is a string here, unlike the decimal Code in FenladexMveColumnsREntity.
        /// </summary>
        public string Code
        {
          get
          {
            return GetField<string>(FenladexMyApplicationsPubRFields.Current.code);
          }
          set
          {
            SetField(FenladexMyApplicationsPubRFields.Current.code, value);
          }
        }
        
        /// <summary>
        /// A generic id column, separate from ApplicationId; each reads its own field.
        /// </summary>
        public System.Decimal? Id
        {
          get
          {
            return GetField<System.Decimal?>(FenladexMyApplicationsPubRFields.Current.id);
          }
          set
          {
            SetField(FenladexMyApplicationsPubRFields.Current.id, value);
          }
        }
    }

}
