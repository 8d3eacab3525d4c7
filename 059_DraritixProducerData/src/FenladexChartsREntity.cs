/*
 * Maps one chart row onto typed properties. Its constructors pass the owner, the options and the
 * chart factory from DataContext.Current to EntityBase. Every getter and setter works through
 * GetFieldValue or SetField with the matching descriptor.
 */
namespace Draritix.Producer.Data
{   
    /// <summary>
    /// Generated record class for one chart row. Its properties go through the descriptors in
    /// FenladexChartsRFields.Current, and the class takes its factory from DataContext.Current.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Draritix.Data.Generator", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class FenladexChartsREntity : Draritix.Data.EntityBase
    {
     
        /// <summary>
        /// Creates an empty chart record. The factory is read from DataContext.Current during
        /// construction, so it has to be set up first.
        /// </summary>
        public FenladexChartsREntity(
            Draritix.Basics.GlobalState owner
            , Draritix.Basics.ExecutionOptions executionOptions
        )
            : base(owner, executionOptions, DataContext.Current.FenladexChartsRFactory)
        {
            // Do nothing.
        }

        /// <summary>
        /// Creates a chart record from definitions and values, with an optional point in time.
        /// Nothing is checked here, and every argument goes to the base as given.
        /// </summary>
        public FenladexChartsREntity(
            Draritix.Basics.GlobalState owner
            , Draritix.Basics.ExecutionOptions executionOptions
            , System.DateTime? pointInTime
            , Draritix.Data.DatabaseColumnDefinitionCollection fields
            , System.Collections.Generic.IEnumerable<object> values
        )
            : base(owner, executionOptions, DataContext.Current.FenladexChartsRFactory, pointInTime, fields, values)
        {
            // Do nothing.
        }

        public FenladexChartsREntity Clone(
            Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            // Casts the base copy to this class. A copy of any other type would make the cast
            // throw InvalidCastException.
            return (FenladexChartsREntity)base.Clone(owner, executionOptions);
        }
        /// <summary>
        /// Each property resolves its descriptor from FenladexChartsRFields.Current on every access
        /// instead of caching it.
        /// </summary>
        public   System.String    cht_description
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexChartsRFields.Current.cht_description); }
            set { SetField(ownerClass, executionOptionsClass, FenladexChartsRFields.Current.cht_description, value); }
        }
        
        public   System.String    cht_x_axis_label
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexChartsRFields.Current.cht_x_axis_label); }
            set { SetField(ownerClass, executionOptionsClass, FenladexChartsRFields.Current.cht_x_axis_label, value); }
        }
        
        /// <summary>
        /// code is text in this record. The chart graph record exposes the same chart's code as the
        /// text column cht_code, so the two match in type.
        /// </summary>
        public   System.String    code
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexChartsRFields.Current.code); }
            set { SetField(ownerClass, executionOptionsClass, FenladexChartsRFields.Current.code, value); }
        }
        
        /// <summary>
        /// Nullable decimal key. An unset id reads as null rather than zero.
        /// </summary>
        public   System.Decimal?    id
        {
            get { return GetFieldValue<System.Decimal?>(ownerClass, executionOptionsClass, FenladexChartsRFields.Current.id); }
            set { SetField(ownerClass, executionOptionsClass, FenladexChartsRFields.Current.id, value); }
        }
        
        public   System.String    mde_code
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexChartsRFields.Current.mde_code); }
            set { SetField(ownerClass, executionOptionsClass, FenladexChartsRFields.Current.mde_code, value); }
        }
    }
    
}
