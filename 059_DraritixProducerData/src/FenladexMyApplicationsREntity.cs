// ReSharper disable All

using System;
using System.Collections.Generic;

using Draritix.Data;

namespace Draritix.Producer.Data
{

    /// <summary>
    /// One row of the general list of applications a user may access. Its columns match the public
    /// list, but its field definitions come from FenladexMyApplicationsRFields.
    /// </summary>
    public class FenladexMyApplicationsREntity : EntityBase
    {
        /// <summary>
        /// All three arguments are required here. The factory comes from DataContext.Current at
        /// construction, and the arguments go to EntityBase unchanged.
        /// </summary>
        public FenladexMyApplicationsREntity(
                DateTime? pointInTime,
                List<FieldDefinition> fields,
                List<object> values
            )
        : base(DataContext.Current.FenladexMyApplicationsRFactory, pointInTime, fields, values)
          {
          }



        /// <summary>
        /// This method hides the base Clone rather than overriding it. A base copy that is not a
        /// FenladexMyApplicationsREntity makes the cast throw InvalidCastException.
        /// </summary>
        public FenladexMyApplicationsREntity Clone()
        {
            return (FenladexMyApplicationsREntity)base.Clone();
        }

        
        /// <summary>
        /// A string column, passed through without parsing.
        /// </summary>
        public string access_reasons
        {
          get
          {
            return GetField<string>(FenladexMyApplicationsRFields.Current.access_reasons);
          }
          set
          {
            SetField(FenladexMyApplicationsRFields.Current.access_reasons, value);
          }
        }
        
        /// <summary>
        /// A nullable flag, so a null value reads as neither allowed nor disallowed.
        /// </summary>
        public System.Boolean? apn_changes_allowed_flag
        {
          get
          {
            return GetField<System.Boolean?>(FenladexMyApplicationsRFields.Current.apn_changes_allowed_flag);
          }
          set
          {
            SetField(FenladexMyApplicationsRFields.Current.apn_changes_allowed_flag, value);
          }
        }
        
        public string apn_code
        {
          get
          {
            return GetField<string>(FenladexMyApplicationsRFields.Current.apn_code);
          }
          set
          {
            SetField(FenladexMyApplicationsRFields.Current.apn_code, value);
          }
        }
        
        public System.Boolean? apn_deployed_flag
        {
          get
          {
            return GetField<System.Boolean?>(FenladexMyApplicationsRFields.Current.apn_deployed_flag);
          }
          set
          {
            SetField(FenladexMyApplicationsRFields.Current.apn_deployed_flag, value);
          }
        }
        
        /// <summary>
        /// Backed by the apn_id field of FenladexMyApplicationsRFields, not of the public field
        /// set.
        /// </summary>
        public System.Decimal? ApplicationId
        {
          get
          {
            return GetField<System.Decimal?>(FenladexMyApplicationsRFields.Current.apn_id);
          }
          set
          {
            SetField(FenladexMyApplicationsRFields.Current.apn_id, value);
          }
        }
        
        public string apn_prefix
        {
          get
          {
            return GetField<string>(FenladexMyApplicationsRFields.Current.apn_prefix);
          }
          set
          {
            SetField(FenladexMyApplicationsRFields.Current.apn_prefix, value);
          }
        }
        
        /// <summary>
        /// A string here, as in the public list and unlike the decimal Code of
        /// FenladexMveColumnsREntity.
        /// </summary>
        public string Code
        {
          get
          {
            return GetField<string>(FenladexMyApplicationsRFields.Current.code);
          }
          set
          {
            SetField(FenladexMyApplicationsRFields.Current.code, value);
          }
        }
        
        /// <summary>
        /// A nullable decimal id, kept apart from ApplicationId.
        /// </summary>
        public System.Decimal? Id
        {
          get
          {
            return GetField<System.Decimal?>(FenladexMyApplicationsRFields.Current.id);
          }
          set
          {
            SetField(FenladexMyApplicationsRFields.Current.id, value);
          }
        }
    }

}
