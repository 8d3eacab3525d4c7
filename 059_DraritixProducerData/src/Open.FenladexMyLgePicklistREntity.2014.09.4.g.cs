using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    public class FenladexMyLgePicklistREntity
      : EntityBase
    {
        public FenladexMyLgePicklistREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
            : base(DataContext.Current.FenladexMyLgePicklistRFactory, pointInTime, fields, values)
        {
            // Default empty.
        }

        public FenladexMyLgePicklistREntity Clone()
        {
            return (FenladexMyLgePicklistREntity)base.Clone();
        }

        public string code
        {
            get
            {
                return GetField<string>(FenladexMyLgePicklistRFields.Current.code);
            }
            set
            {
                SetField(FenladexMyLgePicklistRFields.Current.code, value);
            }
        }

        public decimal? id
        {
            get
            {
                return GetField<decimal?>(FenladexMyLgePicklistRFields.Current.id);
            }
            set
            {
                SetField(FenladexMyLgePicklistRFields.Current.id, value);
            }
        }

        public string lge_code
        {
            get
            {
                return GetField<string>(FenladexMyLgePicklistRFields.Current.lge_code);
            }
            set
            {
                SetField(FenladexMyLgePicklistRFields.Current.lge_code, value);
            }
        }

        public decimal? lge_id
        {
            get
            {
                return GetField<decimal?>(FenladexMyLgePicklistRFields.Current.lge_id);
            }
            set
            {
                SetField(FenladexMyLgePicklistRFields.Current.lge_id, value);
            }
        }

        public string lge_label
        {
            get
            {
                return GetField<string>(FenladexMyLgePicklistRFields.Current.lge_label);
            }
            set
            {
                SetField(FenladexMyLgePicklistRFields.Current.lge_label, value);
            }
        }

        public string lge_omschrijving
        {
            get
            {
                return GetField<string>(FenladexMyLgePicklistRFields.Current.lge_omschrijving);
            }
            set
            {
                SetField(FenladexMyLgePicklistRFields.Current.lge_omschrijving, value);
            }
        }
    }
}
