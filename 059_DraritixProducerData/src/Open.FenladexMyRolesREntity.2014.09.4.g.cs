using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    public class FenladexMyRolesREntity
      : EntityBase
    {
        public FenladexMyRolesREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
            : base(DataContext.Current.FenladexMyRolesRFactory, pointInTime, fields, values)
        {
            // Default empty.
        }

        public FenladexMyRolesREntity Clone()
        {
            return (FenladexMyRolesREntity)base.Clone();
        }

        public string code
        {
            get
            {
                return GetField<string>(FenladexMyRolesRFields.Current.code);
            }
            set
            {
                SetField(FenladexMyRolesRFields.Current.code, value);
            }
        }

        public decimal? id
        {
            get
            {
                return GetField<decimal?>(FenladexMyRolesRFields.Current.id);
            }
            set
            {
                SetField(FenladexMyRolesRFields.Current.id, value);
            }
        }

        public string rle_code
        {
            get
            {
                return GetField<string>(FenladexMyRolesRFields.Current.rle_code);
            }
            set
            {
                SetField(FenladexMyRolesRFields.Current.rle_code, value);
            }
        }

        public string rle_description
        {
            get
            {
                return GetField<string>(FenladexMyRolesRFields.Current.rle_description);
            }
            set
            {
                SetField(FenladexMyRolesRFields.Current.rle_description, value);
            }
        }

        public decimal? rle_id
        {
            get
            {
                return GetField<decimal?>(FenladexMyRolesRFields.Current.rle_id);
            }
            set
            {
                SetField(FenladexMyRolesRFields.Current.rle_id, value);
            }
        }
    }
}
