using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    public class FenladexObjectsREntity
      : EntityBase
    {
        public FenladexObjectsREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
            : base(DataContext.Current.FenladexObjectsRFactory, pointInTime, fields, values)
        {
            // Default empty.
        }

        public FenladexObjectsREntity Clone()
        {
            return (FenladexObjectsREntity)base.Clone();
        }

        public decimal? code
        {
            get
            {
                return GetField<decimal?>(FenladexObjectsRFields.Current.code);
            }
            set
            {
                SetField(FenladexObjectsRFields.Current.code, value);
            }
        }

        public decimal? id
        {
            get
            {
                return GetField<decimal?>(FenladexObjectsRFields.Current.id);
            }
            set
            {
                SetField(FenladexObjectsRFields.Current.id, value);
            }
        }

        public DateTime? ojt_created
        {
            get
            {
                return GetField<DateTime?>(FenladexObjectsRFields.Current.ojt_created);
            }
            set
            {
                SetField(FenladexObjectsRFields.Current.ojt_created, value);
            }
        }

        public decimal? ojt_id
        {
            get
            {
                return GetField<decimal?>(FenladexObjectsRFields.Current.ojt_id);
            }
            set
            {
                SetField(FenladexObjectsRFields.Current.ojt_id, value);
            }
        }

        public DateTime? ojt_last_ddl_time
        {
            get
            {
                return GetField<DateTime?>(FenladexObjectsRFields.Current.ojt_last_ddl_time);
            }
            set
            {
                SetField(FenladexObjectsRFields.Current.ojt_last_ddl_time, value);
            }
        }

        public string ojt_name
        {
            get
            {
                return GetField<string>(FenladexObjectsRFields.Current.ojt_name);
            }
            set
            {
                SetField(FenladexObjectsRFields.Current.ojt_name, value);
            }
        }

        public string ojt_nk
        {
            get
            {
                return GetField<string>(FenladexObjectsRFields.Current.ojt_nk);
            }
            set
            {
                SetField(FenladexObjectsRFields.Current.ojt_nk, value);
            }
        }

        public string ojt_owner
        {
            get
            {
                return GetField<string>(FenladexObjectsRFields.Current.ojt_owner);
            }
            set
            {
                SetField(FenladexObjectsRFields.Current.ojt_owner, value);
            }
        }

        public DateTime? ojt_timestamp
        {
            get
            {
                return GetField<DateTime?>(FenladexObjectsRFields.Current.ojt_timestamp);
            }
            set
            {
                SetField(FenladexObjectsRFields.Current.ojt_timestamp, value);
            }
        }

        public string ojt_type
        {
            get
            {
                return GetField<string>(FenladexObjectsRFields.Current.ojt_type);
            }
            set
            {
                SetField(FenladexObjectsRFields.Current.ojt_type, value);
            }
        }

        public bool? ojt_valid_flag
        {
            get
            {
                return GetField<bool?>(FenladexObjectsRFields.Current.ojt_valid_flag);
            }
            set
            {
                SetField(FenladexObjectsRFields.Current.ojt_valid_flag, value);
            }
        }
    }
}
