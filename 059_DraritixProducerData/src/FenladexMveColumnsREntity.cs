// ReSharper disable All

using System;
using System.Collections.Generic;

using Draritix.Data;

namespace Draritix.Producer.Data
{

    /// <summary>
    /// One row of the module view columns view. Each property goes through GetField and SetField
    /// with the matching entry of FenladexMveColumnsRFields.Current.
    /// </summary>
    public class FenladexMveColumnsREntity : EntityBase
    {
        /// <summary>
        /// Unlike FenladexModulesVEntity, this constructor has no default arguments, so every
        /// caller must pass a point in time, fields and values, even if null. The factory is read
        /// from DataContext.Current when the constructor runs.
        /// </summary>
        public FenladexMveColumnsREntity(
                DateTime? pointInTime,
                List<FieldDefinition> fields,
                List<object> values
            )
        : base(DataContext.Current.FenladexMveColumnsRFactory, pointInTime, fields, values)
          {
          }



        /// <summary>
        /// This method hides the base Clone rather than overriding it, so a call through an
        /// EntityBase reference returns the base copy without this cast. An object of another type
        /// makes the cast throw InvalidCastException.
        /// </summary>
        public FenladexMveColumnsREntity Clone()
        {
            return (FenladexMveColumnsREntity)base.Clone();
        }

        
        /// <summary>
        /// No Metadata property is declared on this type, so callers look up field definitions
        /// through FenladexMveColumnsRFields.Current directly, as each property here does.
        /// </summary>
        public string apn_viw_code
        {
          get
          {
            return GetField<string>(FenladexMveColumnsRFields.Current.apn_viw_code);
          }
          set
          {
            SetField(FenladexMveColumnsRFields.Current.apn_viw_code, value);
          }
        }
        
        /// <summary>
        /// The property name differs from the column; it is backed by apn_viw_id.
        /// </summary>
        public System.Decimal? ApplicationViewId
        {
          get
          {
            return GetField<System.Decimal?>(FenladexMveColumnsRFields.Current.apn_viw_id);
          }
          set
          {
            SetField(FenladexMveColumnsRFields.Current.apn_viw_id, value);
          }
        }
        
        public string apn_viw_name
        {
          get
          {
            return GetField<string>(FenladexMveColumnsRFields.Current.apn_viw_name);
          }
          set
          {
            SetField(FenladexMveColumnsRFields.Current.apn_viw_name, value);
          }
        }
        
        public string apn_viw_prefix
        {
          get
          {
            return GetField<string>(FenladexMveColumnsRFields.Current.apn_viw_prefix);
          }
          set
          {
            SetField(FenladexMveColumnsRFields.Current.apn_viw_prefix, value);
          }
        }
        
        /// <summary>
        /// Code is a nullable decimal in this type, unlike the string Code properties of the
        /// application and function entities. Code that handles several entity types cannot treat
        /// Code as one type.
        /// </summary>
        public System.Decimal? Code
        {
          get
          {
            return GetField<System.Decimal?>(FenladexMveColumnsRFields.Current.code);
          }
          set
          {
            SetField(FenladexMveColumnsRFields.Current.code, value);
          }
        }
        
        /// <summary>
        /// The generic id column, separate from ColumnId, ViewId, ModuleId and ApplicationViewId,
        /// each of which reads its own field.
        /// </summary>
        public System.Decimal? Id
        {
          get
          {
            return GetField<System.Decimal?>(FenladexMveColumnsRFields.Current.id);
          }
          set
          {
            SetField(FenladexMveColumnsRFields.Current.id, value);
          }
        }
        
        public string mde_code
        {
          get
          {
            return GetField<string>(FenladexMveColumnsRFields.Current.mde_code);
          }
          set
          {
            SetField(FenladexMveColumnsRFields.Current.mde_code, value);
          }
        }
        
        /// <summary>
        /// Backed by the mde_id column; in FenladexModulesVEntity the same column name gives both
        /// ModuleId and mde_id.
        /// </summary>
        public System.Decimal? ModuleId
        {
          get
          {
            return GetField<System.Decimal?>(FenladexMveColumnsRFields.Current.mde_id);
          }
          set
          {
            SetField(FenladexMveColumnsRFields.Current.mde_id, value);
          }
        }
        
        /// <summary>
        /// The tbe_code column, a plain string, alongside tbe_name.
        /// </summary>
        public string tbe_code
        {
          get
          {
            return GetField<string>(FenladexMveColumnsRFields.Current.tbe_code);
          }
          set
          {
            SetField(FenladexMveColumnsRFields.Current.tbe_code, value);
          }
        }
        
        public string tbe_name
        {
          get
          {
            return GetField<string>(FenladexMveColumnsRFields.Current.tbe_name);
          }
          set
          {
            SetField(FenladexMveColumnsRFields.Current.tbe_name, value);
          }
        }
        
        /// <summary>
        /// The tcn_name column, a string kept apart from vcn_name_ult.
        /// </summary>
        public string tcn_name
        {
          get
          {
            return GetField<string>(FenladexMveColumnsRFields.Current.tcn_name);
          }
          set
          {
            SetField(FenladexMveColumnsRFields.Current.tcn_name, value);
          }
        }
        
        /// <summary>
        /// This column is a string, while the length, precision and scale columns that follow are
        /// decimals. The type chosen for each property must match what GetField is asked to return.
        /// </summary>
        public string vcn_data_length_type_ult
        {
          get
          {
            return GetField<string>(FenladexMveColumnsRFields.Current.vcn_data_length_type_ult);
          }
          set
          {
            SetField(FenladexMveColumnsRFields.Current.vcn_data_length_type_ult, value);
          }
        }
        
        /// <summary>
        /// A nullable decimal; null is a value of its own and is not the same as zero.
        /// </summary>
        public System.Decimal? vcn_data_length_ult
        {
          get
          {
            return GetField<System.Decimal?>(FenladexMveColumnsRFields.Current.vcn_data_length_ult);
          }
          set
          {
            SetField(FenladexMveColumnsRFields.Current.vcn_data_length_ult, value);
          }
        }
        
        /// <summary>
        /// Precision and scale are separate nullable decimals, and nothing here checks that scale
        /// stays within precision.
        /// </summary>
        public System.Decimal? vcn_data_precision_ult
        {
          get
          {
            return GetField<System.Decimal?>(FenladexMveColumnsRFields.Current.vcn_data_precision_ult);
          }
          set
          {
            SetField(FenladexMveColumnsRFields.Current.vcn_data_precision_ult, value);
          }
        }
        
        public System.Decimal? vcn_data_scale_ult
        {
          get
          {
            return GetField<System.Decimal?>(FenladexMveColumnsRFields.Current.vcn_data_scale_ult);
          }
          set
          {
            SetField(FenladexMveColumnsRFields.Current.vcn_data_scale_ult, value);
          }
        }
        
        /// <summary>
        /// This is a string column, so the property does not turn it into a System.Type.
        /// </summary>
        public string vcn_data_type_dotnet
        {
          get
          {
            return GetField<string>(FenladexMveColumnsRFields.Current.vcn_data_type_dotnet);
          }
          set
          {
            SetField(FenladexMveColumnsRFields.Current.vcn_data_type_dotnet, value);
          }
        }
        
        public string vcn_definition_ult
        {
          get
          {
            return GetField<string>(FenladexMveColumnsRFields.Current.vcn_definition_ult);
          }
          set
          {
            SetField(FenladexMveColumnsRFields.Current.vcn_definition_ult, value);
          }
        }
        
        public string vcn_display_control_name_ult
        {
          get
          {
            return GetField<string>(FenladexMveColumnsRFields.Current.vcn_display_control_name_ult);
          }
          set
          {
            SetField(FenladexMveColumnsRFields.Current.vcn_display_control_name_ult, value);
          }
        }
        
        public string vcn_display_control_opt_ult
        {
          get
          {
            return GetField<string>(FenladexMveColumnsRFields.Current.vcn_display_control_opt_ult);
          }
          set
          {
            SetField(FenladexMveColumnsRFields.Current.vcn_display_control_opt_ult, value);
          }
        }
        
        /// <summary>
        /// Stored as a string, not a bool. Comparing it with true or false needs a string
        /// comparison, unlike vcn_influences_insert_flag, which is a Boolean?.
        /// </summary>
        public string vcn_display_filter_flag_ult
        {
          get
          {
            return GetField<string>(FenladexMveColumnsRFields.Current.vcn_display_filter_flag_ult);
          }
          set
          {
            SetField(FenladexMveColumnsRFields.Current.vcn_display_filter_flag_ult, value);
          }
        }
        
        /// <summary>
        /// Another string flag, like vcn_display_filter_flag_ult; its value is not converted to
        /// bool.
        /// </summary>
        public string vcn_display_lov_flag_ult
        {
          get
          {
            return GetField<string>(FenladexMveColumnsRFields.Current.vcn_display_lov_flag_ult);
          }
          set
          {
            SetField(FenladexMveColumnsRFields.Current.vcn_display_lov_flag_ult, value);
          }
        }
        
        /// <summary>
        /// A nullable decimal. When sorting columns by it, decide where null entries go, because
        /// null is not the same as zero.
        /// </summary>
        public System.Decimal? vcn_display_order_ult
        {
          get
          {
            return GetField<System.Decimal?>(FenladexMveColumnsRFields.Current.vcn_display_order_ult);
          }
          set
          {
            SetField(FenladexMveColumnsRFields.Current.vcn_display_order_ult, value);
          }
        }
        
        /// <summary>
        /// A string flag, compared as text rather than as a bool.
        /// </summary>
        public string vcn_display_record_flag_ult
        {
          get
          {
            return GetField<string>(FenladexMveColumnsRFields.Current.vcn_display_record_flag_ult);
          }
          set
          {
            SetField(FenladexMveColumnsRFields.Current.vcn_display_record_flag_ult, value);
          }
        }
        
        /// <summary>
        /// A string flag, like the other display flags in this type.
        /// </summary>
        public string vcn_display_results_flag_ult
        {
          get
          {
            return GetField<string>(FenladexMveColumnsRFields.Current.vcn_display_results_flag_ult);
          }
          set
          {
            SetField(FenladexMveColumnsRFields.Current.vcn_display_results_flag_ult, value);
          }
        }
        
        public string vcn_example_ult
        {
          get
          {
            return GetField<string>(FenladexMveColumnsRFields.Current.vcn_example_ult);
          }
          set
          {
            SetField(FenladexMveColumnsRFields.Current.vcn_example_ult, value);
          }
        }
        
        /// <summary>
        /// Backed by the vcn_id column under a clearer name; this is not the same field as Id.
        /// </summary>
        public System.Decimal? ColumnId
        {
          get
          {
            return GetField<System.Decimal?>(FenladexMveColumnsRFields.Current.vcn_id);
          }
          set
          {
            SetField(FenladexMveColumnsRFields.Current.vcn_id, value);
          }
        }
        
        /// <summary>
        /// This is the only flag in this type declared as Boolean?; the others are strings.
        /// </summary>
        public System.Boolean? vcn_influences_insert_flag
        {
          get
          {
            return GetField<System.Boolean?>(FenladexMveColumnsRFields.Current.vcn_influences_insert_flag);
          }
          set
          {
            SetField(FenladexMveColumnsRFields.Current.vcn_influences_insert_flag, value);
          }
        }
        
        /// <summary>
        /// This string column is separate from vcn_label_heading_ult, and the property does not
        /// fall back from one to the other.
        /// </summary>
        public string vcn_label_heading_i18n
        {
          get
          {
            return GetField<string>(FenladexMveColumnsRFields.Current.vcn_label_heading_i18n);
          }
          set
          {
            SetField(FenladexMveColumnsRFields.Current.vcn_label_heading_i18n, value);
          }
        }
        
        public string vcn_label_heading_ult
        {
          get
          {
            return GetField<string>(FenladexMveColumnsRFields.Current.vcn_label_heading_ult);
          }
          set
          {
            SetField(FenladexMveColumnsRFields.Current.vcn_label_heading_ult, value);
          }
        }
        
        /// <summary>
        /// The full singular label is its own column, distinct from vcn_label_singular_i18n below.
        /// </summary>
        public string vcn_label_singular_full_i18n
        {
          get
          {
            return GetField<string>(FenladexMveColumnsRFields.Current.vcn_label_singular_full_i18n);
          }
          set
          {
            SetField(FenladexMveColumnsRFields.Current.vcn_label_singular_full_i18n, value);
          }
        }
        
        public string vcn_label_singular_i18n
        {
          get
          {
            return GetField<string>(FenladexMveColumnsRFields.Current.vcn_label_singular_i18n);
          }
          set
          {
            SetField(FenladexMveColumnsRFields.Current.vcn_label_singular_i18n, value);
          }
        }
        
        /// <summary>
        /// The vcn_name_ult column, a string, stored separately from tcn_name.
        /// </summary>
        public string vcn_name_ult
        {
          get
          {
            return GetField<string>(FenladexMveColumnsRFields.Current.vcn_name_ult);
          }
          set
          {
            SetField(FenladexMveColumnsRFields.Current.vcn_name_ult, value);
          }
        }
        
        /// <summary>
        /// A string flag rather than a bool, so it is checked by text comparison.
        /// </summary>
        public string vcn_nullable_flag_ult
        {
          get
          {
            return GetField<string>(FenladexMveColumnsRFields.Current.vcn_nullable_flag_ult);
          }
          set
          {
            SetField(FenladexMveColumnsRFields.Current.vcn_nullable_flag_ult, value);
          }
        }
        
        /// <summary>
        /// A string flag, handled like the other _ult flags in this type.
        /// </summary>
        public string vcn_user_changeable_flag_ult
        {
          get
          {
            return GetField<string>(FenladexMveColumnsRFields.Current.vcn_user_changeable_flag_ult);
          }
          set
          {
            SetField(FenladexMveColumnsRFields.Current.vcn_user_changeable_flag_ult, value);
          }
        }
        
        /// <summary>
        /// Backed by viw_id, a different column from apn_viw_id, which ApplicationViewId reads.
        /// </summary>
        public System.Decimal? ViewId
        {
          get
          {
            return GetField<System.Decimal?>(FenladexMveColumnsRFields.Current.viw_id);
          }
          set
          {
            SetField(FenladexMveColumnsRFields.Current.viw_id, value);
          }
        }
        
        /// <summary>
        /// The viw_name column, a string, separate from apn_viw_name.
        /// </summary>
        public string viw_name
        {
          get
          {
            return GetField<string>(FenladexMveColumnsRFields.Current.viw_name);
          }
          set
          {
            SetField(FenladexMveColumnsRFields.Current.viw_name, value);
          }
        }
    }

}
