using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    public class FenladexMyFunctionsREntity
      : EntityBase
    {
        public FenladexMyFunctionsREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
            : base(DataContext.Current.FenladexMyFunctionsRFactory, pointInTime, fields, values)
        {
            // Default empty.
        }

        public FenladexMyFunctionsREntity Clone()
        {
            return (FenladexMyFunctionsREntity)base.Clone();
        }

        public string code
        {
            get
            {
                return GetField<string>(FenladexMyFunctionsRFields.Current.code);
            }
            set
            {
                SetField(FenladexMyFunctionsRFields.Current.code, value);
            }
        }

        public string ftn_code
        {
            get
            {
                return GetField<string>(FenladexMyFunctionsRFields.Current.ftn_code);
            }
            set
            {
                SetField(FenladexMyFunctionsRFields.Current.ftn_code, value);
            }
        }

        public string ftn_description
        {
            get
            {
                return GetField<string>(FenladexMyFunctionsRFields.Current.ftn_description);
            }
            set
            {
                SetField(FenladexMyFunctionsRFields.Current.ftn_description, value);
            }
        }

        public string ftn_description_i18n
        {
            get
            {
                return GetField<string>(FenladexMyFunctionsRFields.Current.ftn_description_i18n);
            }
            set
            {
                SetField(FenladexMyFunctionsRFields.Current.ftn_description_i18n, value);
            }
        }

        public string ftn_icon_url
        {
            get
            {
                return GetField<string>(FenladexMyFunctionsRFields.Current.ftn_icon_url);
            }
            set
            {
                SetField(FenladexMyFunctionsRFields.Current.ftn_icon_url, value);
            }
        }

        public decimal? ftn_id
        {
            get
            {
                return GetField<decimal?>(FenladexMyFunctionsRFields.Current.ftn_id);
            }
            set
            {
                SetField(FenladexMyFunctionsRFields.Current.ftn_id, value);
            }
        }

        public string ftn_label
        {
            get
            {
                return GetField<string>(FenladexMyFunctionsRFields.Current.ftn_label);
            }
            set
            {
                SetField(FenladexMyFunctionsRFields.Current.ftn_label, value);
            }
        }

        public decimal? id
        {
            get
            {
                return GetField<decimal?>(FenladexMyFunctionsRFields.Current.id);
            }
            set
            {
                SetField(FenladexMyFunctionsRFields.Current.id, value);
            }
        }

        public bool? rfn_changes_allowed_flag
        {
            get
            {
                return GetField<bool?>(FenladexMyFunctionsRFields.Current.rfn_changes_allowed_flag);
            }
            set
            {
                SetField(FenladexMyFunctionsRFields.Current.rfn_changes_allowed_flag, value);
            }
        }
    }
}
