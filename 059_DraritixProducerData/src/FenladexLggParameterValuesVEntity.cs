/*
 * Maps one logged parameter value row onto typed properties. Unlike the other records, it keeps
 * its own owner and options in two readonly fields and reads and writes every property with that
 * pair. Its constructors call a base overload that takes the factory, a point in time, fields and
 * values, without any owner or options. The first constructor passes nulls for the last three and
 * then stores the caller's owner and options. The second forwards the lists and leaves the fields
 * at their initial values.
 */
namespace Draritix.Producer.Data
{   
    /// <summary>
    /// Generated record class for one logged parameter value row (lpe_*), tied to its log entry by
    /// lgg_id and lgg_seq. Its properties resolve through FenladexLggParameterValuesVFields.Current.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Draritix.Data.Generator", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class FenladexLggParameterValuesVEntity : Draritix.Data.EntityBase
    {
        /// <summary>
        /// The owner and execution options that the fields are read and set with: those of the empty record's
        /// constructor; a record read from a row has an automatic owner and no options.
        /// </summary>
        private readonly Draritix.Basics.GlobalState ownerClass = Draritix.Basics.GlobalState.ForAuto(nameof(FenladexLggParameterValuesVEntity), null);
        /// <summary>
        /// Without an initializer this stays null unless the first constructor assigns it. Being
        /// readonly, it can change only inside a constructor.
        /// </summary>
        private readonly Draritix.Basics.ExecutionOptions executionOptionsClass;

        /// <summary>
        /// Starts the base with the factory and three nulls, so the record begins without a point
        /// in time, fields or values. Because this base call takes no owner or options, the class
        /// keeps them in its own fields instead.
        /// </summary>
        public FenladexLggParameterValuesVEntity(
            Draritix.Basics.GlobalState owner
            , Draritix.Basics.ExecutionOptions executionOptions
        )
            : base(DataContext.Current.FenladexLggParameterValuesVFactory, null, null, null)
        {
            // The field initializer has already called ForAuto before this line runs, so an
            // automatic owner is created and then replaced by the caller's owner.
            this.ownerClass = owner;
            this.executionOptionsClass = executionOptions;
        }

        /// <summary>
        /// Requires concrete List instances of FieldDefinition and object, rather than the
        /// collection and enumerable the other records take. Callers holding other collection types
        /// have to copy them into lists first.
        /// </summary>
        public FenladexLggParameterValuesVEntity(
            System.DateTime? pointInTime
            , System.Collections.Generic.List<Draritix.Data.FieldDefinition> fields
            , System.Collections.Generic.List<object> values
        )
            : base(DataContext.Current.FenladexLggParameterValuesVFactory, pointInTime, fields, values)
        {
            // Do nothing.
        }

        public FenladexLggParameterValuesVEntity Clone(
            Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            // The parameterless base Clone produces the copy, and the cast narrows it to this
            // class. A copy of any other type would make the cast throw InvalidCastException.
            return (FenladexLggParameterValuesVEntity)base.Clone();
        }
        /// <summary>
        /// Reads and writes through this class's own ownerClass and executionOptionsClass. Which
        /// constructor built the record therefore decides the owner and options used on every
        /// property access.
        /// </summary>
        public   System.Decimal?    lgg_id
        {
            get { return GetFieldValue<System.Decimal?>(ownerClass, executionOptionsClass, FenladexLggParameterValuesVFields.Current.lgg_id); }
            set { SetField(ownerClass, executionOptionsClass, FenladexLggParameterValuesVFields.Current.lgg_id, value); }
        }
        
        public   System.Decimal?    lgg_seq
        {
            get { return GetFieldValue<System.Decimal?>(ownerClass, executionOptionsClass, FenladexLggParameterValuesVFields.Current.lgg_seq); }
            set { SetField(ownerClass, executionOptionsClass, FenladexLggParameterValuesVFields.Current.lgg_seq, value); }
        }
        
        public   System.String    lpe_code
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexLggParameterValuesVFields.Current.lpe_code); }
            set { SetField(ownerClass, executionOptionsClass, FenladexLggParameterValuesVFields.Current.lpe_code, value); }
        }
        
        /// <summary>
        /// The row's own key, separate from lgg_id and lgg_seq, which point at the log entry.
        /// </summary>
        public   System.Decimal?    lpe_id
        {
            get { return GetFieldValue<System.Decimal?>(ownerClass, executionOptionsClass, FenladexLggParameterValuesVFields.Current.lpe_id); }
            set { SetField(ownerClass, executionOptionsClass, FenladexLggParameterValuesVFields.Current.lpe_id, value); }
        }
        
        public   System.String    lpe_nk
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexLggParameterValuesVFields.Current.lpe_nk); }
            set { SetField(ownerClass, executionOptionsClass, FenladexLggParameterValuesVFields.Current.lpe_nk, value); }
        }
        
        /// <summary>
        /// Typed as string, so a value that stands for a number or a date has to be parsed by the
        /// caller.
        /// </summary>
        public   System.String    lpe_value
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexLggParameterValuesVFields.Current.lpe_value); }
            set { SetField(ownerClass, executionOptionsClass, FenladexLggParameterValuesVFields.Current.lpe_value, value); }
        }
    }
    
}
