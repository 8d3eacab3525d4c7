/*
 * Maps one entry of a lookup list onto typed properties. It has a numeric id, a text code, a
 * label, an icon address and a sort position. The constructors forward the owner, the options and
 * the factory taken from DataContext.Current to EntityBase. Each property reads or writes its
 * column through GetFieldValue or SetField with the descriptor from
 * FenladexLovDataLengthTypeRFields.Current.
 */
namespace Draritix.Producer.Data
{   
    /// <summary>
    /// Generated record class for one entry of the data length type list, with code, label, icon
    /// and sort position. Its properties resolve through FenladexLovDataLengthTypeRFields.Current.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Draritix.Data.Generator", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class FenladexLovDataLengthTypeREntity : Draritix.Data.EntityBase
    {
     
        /// <summary>
        /// Creates an empty list entry. The factory is taken from DataContext.Current when the
        /// base-call argument is evaluated, so the context has to exist first.
        /// </summary>
        public FenladexLovDataLengthTypeREntity(
            Draritix.Basics.GlobalState owner
            , Draritix.Basics.ExecutionOptions executionOptions
        )
            : base(owner, executionOptions, DataContext.Current.FenladexLovDataLengthTypeRFactory)
        {
            // Do nothing.
        }

        /// <summary>
        /// Creates a list entry from column definitions and values, with an optional point in time,
        /// all forwarded to the base as they are.
        /// </summary>
        public FenladexLovDataLengthTypeREntity(
            Draritix.Basics.GlobalState owner
            , Draritix.Basics.ExecutionOptions executionOptions
            , System.DateTime? pointInTime
            , Draritix.Data.DatabaseColumnDefinitionCollection fields
            , System.Collections.Generic.IEnumerable<object> values
        )
            : base(owner, executionOptions, DataContext.Current.FenladexLovDataLengthTypeRFactory, pointInTime, fields, values)
        {
            // Do nothing.
        }

        public FenladexLovDataLengthTypeREntity Clone(
            Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            // Narrows the base copy to this class. A copy of any other type would make the cast
            // throw InvalidCastException.
            return (FenladexLovDataLengthTypeREntity)base.Clone(owner, executionOptions);
        }
        /// <summary>
        /// The text code and the numeric id are separate columns, and nothing in this class keeps
        /// them consistent with each other.
        /// </summary>
        public   System.String    code
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexLovDataLengthTypeRFields.Current.code); }
            set { SetField(ownerClass, executionOptionsClass, FenladexLovDataLengthTypeRFields.Current.code, value); }
        }
        
        /// <summary>
        /// Nullable decimal, so an entry without a sort position reads as null. Code that orders
        /// entries by this value has to decide where nulls fall.
        /// </summary>
        public   System.Decimal?    cve_sorting_order
        {
            get { return GetFieldValue<System.Decimal?>(ownerClass, executionOptionsClass, FenladexLovDataLengthTypeRFields.Current.cve_sorting_order); }
            set { SetField(ownerClass, executionOptionsClass, FenladexLovDataLengthTypeRFields.Current.cve_sorting_order, value); }
        }
        
        /// <summary>
        /// Held as plain text. This class neither checks nor resolves the address.
        /// </summary>
        public   System.String    icon_url
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexLovDataLengthTypeRFields.Current.icon_url); }
            set { SetField(ownerClass, executionOptionsClass, FenladexLovDataLengthTypeRFields.Current.icon_url, value); }
        }
        
        public   System.Decimal?    id
        {
            get { return GetFieldValue<System.Decimal?>(ownerClass, executionOptionsClass, FenladexLovDataLengthTypeRFields.Current.id); }
            set { SetField(ownerClass, executionOptionsClass, FenladexLovDataLengthTypeRFields.Current.id, value); }
        }
        
        /// <summary>
        /// The label is independent of code, so setting one leaves the other unchanged.
        /// </summary>
        public   System.String    label
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexLovDataLengthTypeRFields.Current.label); }
            set { SetField(ownerClass, executionOptionsClass, FenladexLovDataLengthTypeRFields.Current.label, value); }
        }
    }
    
}
