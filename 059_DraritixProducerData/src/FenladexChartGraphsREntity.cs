/*
 * Maps one chart graph row onto typed properties. Each getter and setter passes the column's
 * descriptor from FenladexChartGraphsRFields.Current, together with ownerClass and
 * executionOptionsClass, to the base class's GetFieldValue or SetField, because the class declares
 * no fields of its own to hold values. Both constructors take the factory from DataContext.Current
 * and hand everything else to EntityBase. Clone narrows the base copy back to this type.
 */
namespace Draritix.Producer.Data
{   
    /// <summary>
    /// Generated record class for one chart graph row, carrying both graph columns (cgh_*) and the
    /// owning chart's columns (cht_*). Each property reads and writes through the field descriptor
    /// held in FenladexChartGraphsRFields.Current, so a renamed or removed column must change there as
    /// well as here.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Draritix.Data.Generator", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class FenladexChartGraphsREntity : Draritix.Data.EntityBase
    {
     
        /// <summary>
        /// Builds an empty record for the given owner and options. Both go straight to EntityBase
        /// along with the chart graph factory. That factory is looked up on DataContext.Current
        /// while the base-call arguments are evaluated, so that context has to be available before
        /// any record is built.
        /// </summary>
        public FenladexChartGraphsREntity(
            Draritix.Basics.GlobalState owner
            , Draritix.Basics.ExecutionOptions executionOptions
        )
            : base(owner, executionOptions, DataContext.Current.FenladexChartGraphsRFactory)
        {
            // Do nothing.
        }

        /// <summary>
        /// Builds a record from column definitions, values and an optional point in time. All three
        /// pass to the base unchanged, and this constructor does no work of its own with them.
        /// </summary>
        public FenladexChartGraphsREntity(
            Draritix.Basics.GlobalState owner
            , Draritix.Basics.ExecutionOptions executionOptions
            , System.DateTime? pointInTime
            , Draritix.Data.DatabaseColumnDefinitionCollection fields
            , System.Collections.Generic.IEnumerable<object> values
        )
            : base(owner, executionOptions, DataContext.Current.FenladexChartGraphsRFactory, pointInTime, fields, values)
        {
            // Do nothing.
        }

        public FenladexChartGraphsREntity Clone(
            Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            // The base copy is cast back to this type. If the base returned a record of another
            // class, the cast would throw InvalidCastException rather than yield null.
            return (FenladexChartGraphsREntity)base.Clone(owner, executionOptions);
        }
        /// <summary>
        /// Every property below follows one pattern. The getter asks the base for the value under a
        /// named descriptor, and the setter hands the new value to SetField, both under the same
        /// owner and options pair. All properties therefore share that pair.
        /// </summary>
        public   System.String    cgh_description
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexChartGraphsRFields.Current.cgh_description); }
            set { SetField(ownerClass, executionOptionsClass, FenladexChartGraphsRFields.Current.cgh_description, value); }
        }
        
        public   System.String    cgh_type_ind
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexChartGraphsRFields.Current.cgh_type_ind); }
            set { SetField(ownerClass, executionOptionsClass, FenladexChartGraphsRFields.Current.cgh_type_ind, value); }
        }
        
        public   System.String    cgh_y_axis_label
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexChartGraphsRFields.Current.cgh_y_axis_label); }
            set { SetField(ownerClass, executionOptionsClass, FenladexChartGraphsRFields.Current.cgh_y_axis_label, value); }
        }
        
        public   System.String    cgh_y_axis_unit
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexChartGraphsRFields.Current.cgh_y_axis_unit); }
            set { SetField(ownerClass, executionOptionsClass, FenladexChartGraphsRFields.Current.cgh_y_axis_unit, value); }
        }
        
        public   System.String    cht_code
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexChartGraphsRFields.Current.cht_code); }
            set { SetField(ownerClass, executionOptionsClass, FenladexChartGraphsRFields.Current.cht_code, value); }
        }
        
        public   System.String    cht_description
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexChartGraphsRFields.Current.cht_description); }
            set { SetField(ownerClass, executionOptionsClass, FenladexChartGraphsRFields.Current.cht_description, value); }
        }
        
        /// <summary>
        /// Nullable, so a chart key that is absent reads as null and stays distinct from a key of
        /// zero.
        /// </summary>
        public   System.Decimal?    cht_id
        {
            get { return GetFieldValue<System.Decimal?>(ownerClass, executionOptionsClass, FenladexChartGraphsRFields.Current.cht_id); }
            set { SetField(ownerClass, executionOptionsClass, FenladexChartGraphsRFields.Current.cht_id, value); }
        }
        
        /// <summary>
        /// code is a nullable decimal in this record, while cht_code above is text. Moving a value
        /// between the two needs an explicit conversion.
        /// </summary>
        public   System.Decimal?    code
        {
            get { return GetFieldValue<System.Decimal?>(ownerClass, executionOptionsClass, FenladexChartGraphsRFields.Current.code); }
            set { SetField(ownerClass, executionOptionsClass, FenladexChartGraphsRFields.Current.code, value); }
        }
        
        /// <summary>
        /// The graph's own numeric id, separate from cht_id, which keys the chart the graph belongs
        /// to.
        /// </summary>
        public   System.Decimal?    id
        {
            get { return GetFieldValue<System.Decimal?>(ownerClass, executionOptionsClass, FenladexChartGraphsRFields.Current.id); }
            set { SetField(ownerClass, executionOptionsClass, FenladexChartGraphsRFields.Current.id, value); }
        }
        
        public   System.String    mde_code
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexChartGraphsRFields.Current.mde_code); }
            set { SetField(ownerClass, executionOptionsClass, FenladexChartGraphsRFields.Current.mde_code, value); }
        }
    }
    
}
