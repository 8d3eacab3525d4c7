using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    #pragma warning disable 436

    [GeneratedCode("Draritix.Data.Generator", null)]
    [DebuggerNonUserCode]
    [ExcludeFromCodeCoverage]

    // fenladex_cgh_columns_r language table row.

    public class FenladexCghColumnsREntity : EntityBase
    {
        // Empty constructor

        public FenladexCghColumnsREntity(GlobalState owner, ExecutionOptions executionOptions)
            : base(
                  owner, executionOptions, DataContext.Current.FenladexCghColumnsRFactory
                , null, null, null)
        {
        }

        // Data constructor

        public FenladexCghColumnsREntity(GlobalState owner, ExecutionOptions executionOptions, DateTime? pointInTime, DatabaseColumnDefinitionCollection fields, IEnumerable<object> values)
            : base(
                owner, executionOptions, DataContext.Current.FenladexCghColumnsRFactory
                , pointInTime, fields, values)
        {
        }

        // Clone.

        public FenladexCghColumnsREntity Clone(GlobalState owner, ExecutionOptions executionOptions)
        {
            return (FenladexCghColumnsREntity)base.Clone(owner, executionOptions);
        }

        // Properties.

        public String ccn_aggregation_method_ind
        {
            get
            {
                return GetFieldValue<String>(ownerClass, executionOptionsClass, FenladexCghColumnsRFields.Current.ccn_aggregation_method_ind);
            }
            set
            {
                SetField(ownerClass, executionOptionsClass, FenladexCghColumnsRFields.Current.ccn_aggregation_method_ind, value);
            }
        }

        public Decimal? cgh_code
        {
            get
            {
                return GetFieldValue<Decimal?>(ownerClass, executionOptionsClass, FenladexCghColumnsRFields.Current.cgh_code);
            }
            set
            {
                SetField(ownerClass, executionOptionsClass, FenladexCghColumnsRFields.Current.cgh_code, value);
            }
        }

        public String cgh_description
        {
            get
            {
                return GetFieldValue<String>(ownerClass, executionOptionsClass, FenladexCghColumnsRFields.Current.cgh_description);
            }
            set
            {
                SetField(ownerClass, executionOptionsClass, FenladexCghColumnsRFields.Current.cgh_description, value);
            }
        }

        public Decimal? cgh_id
        {
            get
            {
                return GetFieldValue<Decimal?>(ownerClass, executionOptionsClass, FenladexCghColumnsRFields.Current.cgh_id);
            }
            set
            {
                SetField(ownerClass, executionOptionsClass, FenladexCghColumnsRFields.Current.cgh_id, value);
            }
        }

        public String cgh_y_axis_label
        {
            get
            {
                return GetFieldValue<String>(ownerClass, executionOptionsClass, FenladexCghColumnsRFields.Current.cgh_y_axis_label);
            }
            set
            {
                SetField(ownerClass, executionOptionsClass, FenladexCghColumnsRFields.Current.cgh_y_axis_label, value);
            }
        }

        public String cgh_y_axis_unit
        {
            get
            {
                return GetFieldValue<String>(ownerClass, executionOptionsClass, FenladexCghColumnsRFields.Current.cgh_y_axis_unit);
            }
            set
            {
                SetField(ownerClass, executionOptionsClass, FenladexCghColumnsRFields.Current.cgh_y_axis_unit, value);
            }
        }

        public String cht_code
        {
            get
            {
                return GetFieldValue<String>(ownerClass, executionOptionsClass, FenladexCghColumnsRFields.Current.cht_code);
            }
            set
            {
                SetField(ownerClass, executionOptionsClass, FenladexCghColumnsRFields.Current.cht_code, value);
            }
        }

        public String cht_description
        {
            get
            {
                return GetFieldValue<String>(ownerClass, executionOptionsClass, FenladexCghColumnsRFields.Current.cht_description);
            }
            set
            {
                SetField(ownerClass, executionOptionsClass, FenladexCghColumnsRFields.Current.cht_description, value);
            }
        }

        public Decimal? cht_id
        {
            get
            {
                return GetFieldValue<Decimal?>(ownerClass, executionOptionsClass, FenladexCghColumnsRFields.Current.cht_id);
            }
            set
            {
                SetField(ownerClass, executionOptionsClass, FenladexCghColumnsRFields.Current.cht_id, value);
            }
        }

        public String code
        {
            get
            {
                return GetFieldValue<String>(ownerClass, executionOptionsClass, FenladexCghColumnsRFields.Current.code);
            }
            set
            {
                SetField(ownerClass, executionOptionsClass, FenladexCghColumnsRFields.Current.code, value);
            }
        }

        public Decimal? id
        {
            get
            {
                return GetFieldValue<Decimal?>(ownerClass, executionOptionsClass, FenladexCghColumnsRFields.Current.id);
            }
            set
            {
                SetField(ownerClass, executionOptionsClass, FenladexCghColumnsRFields.Current.id, value);
            }
        }

        public String vcn_name
        {
            get
            {
                return GetFieldValue<String>(ownerClass, executionOptionsClass, FenladexCghColumnsRFields.Current.vcn_name);
            }
            set
            {
                SetField(ownerClass, executionOptionsClass, FenladexCghColumnsRFields.Current.vcn_name, value);
            }
        }

        public String viw_code
        {
            get
            {
                return GetFieldValue<String>(ownerClass, executionOptionsClass, FenladexCghColumnsRFields.Current.viw_code);
            }
            set
            {
                SetField(ownerClass, executionOptionsClass, FenladexCghColumnsRFields.Current.viw_code, value);
            }
        }

        public String viw_name
        {
            get
            {
                return GetFieldValue<String>(ownerClass, executionOptionsClass, FenladexCghColumnsRFields.Current.viw_name);
            }
            set
            {
                SetField(ownerClass, executionOptionsClass, FenladexCghColumnsRFields.Current.viw_name, value);
            }
        }
    }

    [GeneratedCode("Draritix.Data.Generator", null)]
    [DebuggerNonUserCode]
    [ExcludeFromCodeCoverage]

    // fenladex_chart_columns_r language table row.

    public class FenladexChartColumnsREntity : EntityBase
    {
        // Empty constructor

        public FenladexChartColumnsREntity(GlobalState owner, ExecutionOptions executionOptions)
            : base(
                  owner, executionOptions, DataContext.Current.FenladexChartColumnsRFactory
                , null, null, null)
        {
        }

        // Data constructor

        public FenladexChartColumnsREntity(GlobalState owner, ExecutionOptions executionOptions, DateTime? pointInTime, DatabaseColumnDefinitionCollection fields, IEnumerable<object> values)
            : base(
                owner, executionOptions, DataContext.Current.FenladexChartColumnsRFactory
                , pointInTime, fields, values)
        {
        }

        // Clone.

        public FenladexChartColumnsREntity Clone(GlobalState owner, ExecutionOptions executionOptions)
        {
            return (FenladexChartColumnsREntity)base.Clone(owner, executionOptions);
        }

        // Properties.

        public String apn_code
        {
            get
            {
                return GetFieldValue<String>(ownerClass, executionOptionsClass, FenladexChartColumnsRFields.Current.apn_code);
            }
            set
            {
                SetField(ownerClass, executionOptionsClass, FenladexChartColumnsRFields.Current.apn_code, value);
            }
        }

        public String apn_prefix
        {
            get
            {
                return GetFieldValue<String>(ownerClass, executionOptionsClass, FenladexChartColumnsRFields.Current.apn_prefix);
            }
            set
            {
                SetField(ownerClass, executionOptionsClass, FenladexChartColumnsRFields.Current.apn_prefix, value);
            }
        }

        public String code
        {
            get
            {
                return GetFieldValue<String>(ownerClass, executionOptionsClass, FenladexChartColumnsRFields.Current.code);
            }
            set
            {
                SetField(ownerClass, executionOptionsClass, FenladexChartColumnsRFields.Current.code, value);
            }
        }

        public Decimal? id
        {
            get
            {
                return GetFieldValue<Decimal?>(ownerClass, executionOptionsClass, FenladexChartColumnsRFields.Current.id);
            }
            set
            {
                SetField(ownerClass, executionOptionsClass, FenladexChartColumnsRFields.Current.id, value);
            }
        }

        public String mde_code
        {
            get
            {
                return GetFieldValue<String>(ownerClass, executionOptionsClass, FenladexChartColumnsRFields.Current.mde_code);
            }
            set
            {
                SetField(ownerClass, executionOptionsClass, FenladexChartColumnsRFields.Current.mde_code, value);
            }
        }

        public Boolean? vcn_dimension_flag
        {
            get
            {
                return GetFieldValue<Boolean?>(ownerClass, executionOptionsClass, FenladexChartColumnsRFields.Current.vcn_dimension_flag);
            }
            set
            {
                SetField(ownerClass, executionOptionsClass, FenladexChartColumnsRFields.Current.vcn_dimension_flag, value);
            }
        }

        public String vcn_display_control_name_ult
        {
            get
            {
                return GetFieldValue<String>(ownerClass, executionOptionsClass, FenladexChartColumnsRFields.Current.vcn_display_control_name_ult);
            }
            set
            {
                SetField(ownerClass, executionOptionsClass, FenladexChartColumnsRFields.Current.vcn_display_control_name_ult, value);
            }
        }

        public Boolean? vcn_measure_flag
        {
            get
            {
                return GetFieldValue<Boolean?>(ownerClass, executionOptionsClass, FenladexChartColumnsRFields.Current.vcn_measure_flag);
            }
            set
            {
                SetField(ownerClass, executionOptionsClass, FenladexChartColumnsRFields.Current.vcn_measure_flag, value);
            }
        }

        public String vcn_name
        {
            get
            {
                return GetFieldValue<String>(ownerClass, executionOptionsClass, FenladexChartColumnsRFields.Current.vcn_name);
            }
            set
            {
                SetField(ownerClass, executionOptionsClass, FenladexChartColumnsRFields.Current.vcn_name, value);
            }
        }

        public String viw_code
        {
            get
            {
                return GetFieldValue<String>(ownerClass, executionOptionsClass, FenladexChartColumnsRFields.Current.viw_code);
            }
            set
            {
                SetField(ownerClass, executionOptionsClass, FenladexChartColumnsRFields.Current.viw_code, value);
            }
        }

        public String viw_name
        {
            get
            {
                return GetFieldValue<String>(ownerClass, executionOptionsClass, FenladexChartColumnsRFields.Current.viw_name);
            }
            set
            {
                SetField(ownerClass, executionOptionsClass, FenladexChartColumnsRFields.Current.viw_name, value);
            }
        }
    }

    #pragma warning restore 436
}
