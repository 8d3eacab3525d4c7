using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    public class FenladexObjectOriginREntity
      : EntityBase
    {
        public FenladexObjectOriginREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
            : base(DataContext.Current.FenladexObjectOriginRFactory, pointInTime, fields, values)
        {
            // Default empty.
        }

        public FenladexObjectOriginREntity Clone()
        {
            return (FenladexObjectOriginREntity)base.Clone();
        }

        public string code
        {
            get
            {
                return GetField<string>(FenladexObjectOriginRFields.Current.code);
            }
            set
            {
                SetField(FenladexObjectOriginRFields.Current.code, value);
            }
        }

        public decimal? id
        {
            get
            {
                return GetField<decimal?>(FenladexObjectOriginRFields.Current.id);
            }
            set
            {
                SetField(FenladexObjectOriginRFields.Current.id, value);
            }
        }

        public string origin
        {
            get
            {
                return GetField<string>(FenladexObjectOriginRFields.Current.origin);
            }
            set
            {
                SetField(FenladexObjectOriginRFields.Current.origin, value);
            }
        }

        public string version_max
        {
            get
            {
                return GetField<string>(FenladexObjectOriginRFields.Current.version_max);
            }
            set
            {
                SetField(FenladexObjectOriginRFields.Current.version_max, value);
            }
        }

        public string version_min
        {
            get
            {
                return GetField<string>(FenladexObjectOriginRFields.Current.version_min);
            }
            set
            {
                SetField(FenladexObjectOriginRFields.Current.version_min, value);
            }
        }
    }
}
