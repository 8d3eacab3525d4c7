/*
 * Maps one sample row onto typed properties, with no logic beyond routing each access. Every
 * getter calls GetFieldValue and every setter calls SetField on EntityBase with ownerClass,
 * executionOptionsClass and the column's descriptor. This record therefore declares no state of
 * its own. The two constructors differ only in whether they pass a point in time, column
 * definitions and values to the base. Both take the factory from DataContext.Current at
 * construction. Clone narrows the base copy to this class. None of the audit columns is filled in
 * automatically here, so whichever code writes a row sets them like any other property.
 */
namespace Draritix.Producer.Data
{   
    /// <summary>
    /// Generated record class for one sample row. It holds ten generic text columns, a column type,
    /// a text area, and the audit columns that record who changed the row, in which session and
    /// transaction, and when, both directly and through an interface. Every property resolves
    /// through FenladexSamplesVFields.Current, so any column change must be made there as well.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("Draritix.Data.Generator", null)]
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class FenladexSamplesVEntity : Draritix.Data.EntityBase
    {
     
        /// <summary>
        /// Creates an empty sample record. The owner and options go to EntityBase, together with
        /// the factory read from DataContext.Current, so that context has to be set before the
        /// call.
        /// </summary>
        public FenladexSamplesVEntity(
            Draritix.Basics.GlobalState owner
            , Draritix.Basics.ExecutionOptions executionOptions
        )
            : base(owner, executionOptions, DataContext.Current.FenladexSamplesVFactory)
        {
            // Do nothing.
        }

        /// <summary>
        /// Creates a sample record from definitions and values, with an optional point in time.
        /// This constructor does no work of its own, and the arguments pass to the base unchanged.
        /// </summary>
        public FenladexSamplesVEntity(
            Draritix.Basics.GlobalState owner
            , Draritix.Basics.ExecutionOptions executionOptions
            , System.DateTime? pointInTime
            , Draritix.Data.DatabaseColumnDefinitionCollection fields
            , System.Collections.Generic.IEnumerable<object> values
        )
            : base(owner, executionOptions, DataContext.Current.FenladexSamplesVFactory, pointInTime, fields, values)
        {
            // Do nothing.
        }

        public FenladexSamplesVEntity Clone(
            Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            // The base copy is cast to this class. If the base produced any other type, the cast
            // would throw InvalidCastException instead of returning null.
            return (FenladexSamplesVEntity)base.Clone(owner, executionOptions);
        }
        /// <summary>
        /// The ten generic columns are all strings, declared in sorted text order, which places
        /// smp_column10 before smp_column2. Refer to them by name rather than by their position in
        /// the class.
        /// </summary>
        public   System.String    smp_column1
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_column1); }
            set { SetField(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_column1, value); }
        }
        
        public   System.String    smp_column10
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_column10); }
            set { SetField(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_column10, value); }
        }
        
        public   System.String    smp_column2
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_column2); }
            set { SetField(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_column2, value); }
        }
        
        public   System.String    smp_column3
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_column3); }
            set { SetField(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_column3, value); }
        }
        
        public   System.String    smp_column4
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_column4); }
            set { SetField(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_column4, value); }
        }
        
        public   System.String    smp_column5
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_column5); }
            set { SetField(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_column5, value); }
        }
        
        public   System.String    smp_column6
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_column6); }
            set { SetField(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_column6, value); }
        }
        
        public   System.String    smp_column7
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_column7); }
            set { SetField(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_column7, value); }
        }
        
        public   System.String    smp_column8
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_column8); }
            set { SetField(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_column8, value); }
        }
        
        public   System.String    smp_column9
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_column9); }
            set { SetField(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_column9, value); }
        }
        
        /// <summary>
        /// Plain text with no set of allowed values in this class. Any rule tying it to the generic
        /// columns is kept elsewhere, not here.
        /// </summary>
        public   System.String    smp_column_type
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_column_type); }
            set { SetField(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_column_type, value); }
        }
        
        /// <summary>
        /// Writable like every other column. The record does not fill it in on save, so the code
        /// writing the row has to set it.
        /// </summary>
        public   System.String    smp_created_by
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_created_by); }
            set { SetField(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_created_by, value); }
        }
        
        /// <summary>
        /// Text, set and read with the same owner and options as every other property of the
        /// record.
        /// </summary>
        public   System.String    smp_created_in
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_created_in); }
            set { SetField(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_created_in, value); }
        }
        
        /// <summary>
        /// Nullable DateTime with no time zone or kind conversion in this class. The value comes
        /// back as GetFieldValue returns it and goes to SetField as given.
        /// </summary>
        public   System.DateTime?    smp_date_created
        {
            get { return GetFieldValue<System.DateTime?>(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_date_created); }
            set { SetField(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_date_created, value); }
        }
        
        /// <summary>
        /// The interface creation date is a column of its own. Setting smp_date_created leaves it
        /// unchanged, and the reverse holds as well.
        /// </summary>
        public   System.DateTime?    smp_date_intrf_created
        {
            get { return GetFieldValue<System.DateTime?>(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_date_intrf_created); }
            set { SetField(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_date_intrf_created, value); }
        }
        
        /// <summary>
        /// Likewise independent of smp_date_last_updated. Each of the four date columns has to be
        /// written separately.
        /// </summary>
        public   System.DateTime?    smp_date_intrf_last_updated
        {
            get { return GetFieldValue<System.DateTime?>(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_date_intrf_last_updated); }
            set { SetField(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_date_intrf_last_updated, value); }
        }
        
        /// <summary>
        /// Nothing in this record updates it when another property is set, so a changed row keeps
        /// its old value until the caller writes a new one.
        /// </summary>
        public   System.DateTime?    smp_date_last_updated
        {
            get { return GetFieldValue<System.DateTime?>(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_date_last_updated); }
            set { SetField(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_date_last_updated, value); }
        }
        
        /// <summary>
        /// Numeric key of the row, nullable, so an unset key reads as null rather than zero.
        /// </summary>
        public   System.Decimal?    smp_id
        {
            get { return GetFieldValue<System.Decimal?>(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_id); }
            set { SetField(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_id, value); }
        }
        
        /// <summary>
        /// A text identifier held alongside the numeric smp_id. This class keeps no uniqueness or
        /// link between the two.
        /// </summary>
        public   System.String    smp_nk
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_nk); }
            set { SetField(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_nk, value); }
        }
        
        /// <summary>
        /// smp_orig_system_group and smp_orig_system_reference are separate text columns, and
        /// neither is derived from the other here.
        /// </summary>
        public   System.String    smp_orig_system_group
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_orig_system_group); }
            set { SetField(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_orig_system_group, value); }
        }
        
        public   System.String    smp_orig_system_reference
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_orig_system_reference); }
            set { SetField(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_orig_system_reference, value); }
        }
        
        public   System.String    smp_sample_textarea
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_sample_textarea); }
            set { SetField(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_sample_textarea, value); }
        }
        
        /// <summary>
        /// Nullable decimal. This record neither assigns nor increments it.
        /// </summary>
        public   System.Decimal?    smp_seq
        {
            get { return GetFieldValue<System.Decimal?>(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_seq); }
            set { SetField(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_seq, value); }
        }
        
        /// <summary>
        /// The session columns are text, while the transaction columns below are nullable decimals.
        /// Comparing the two kinds of identifier needs a conversion.
        /// </summary>
        public   System.String    smp_session_created
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_session_created); }
            set { SetField(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_session_created, value); }
        }
        
        public   System.String    smp_session_updated
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_session_updated); }
            set { SetField(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_session_updated, value); }
        }
        
        /// <summary>
        /// Nullable, so an unknown transaction reads as null and stays distinct from zero.
        /// </summary>
        public   System.Decimal?    smp_transaction_created
        {
            get { return GetFieldValue<System.Decimal?>(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_transaction_created); }
            set { SetField(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_transaction_created, value); }
        }
        
        public   System.Decimal?    smp_transaction_updated
        {
            get { return GetFieldValue<System.Decimal?>(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_transaction_updated); }
            set { SetField(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_transaction_updated, value); }
        }
        
        /// <summary>
        /// Settable like smp_created_by. The record does not change it when other columns are
        /// written.
        /// </summary>
        public   System.String    smp_updated_by
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_updated_by); }
            set { SetField(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_updated_by, value); }
        }
        
        /// <summary>
        /// Last property of the record. A column added to FenladexSamplesVFields needs a matching
        /// property here before callers can reach it by name.
        /// </summary>
        public   System.String    smp_updated_in
        {
            get { return GetFieldValue<System.String>(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_updated_in); }
            set { SetField(ownerClass, executionOptionsClass, FenladexSamplesVFields.Current.smp_updated_in, value); }
        }
    }
    
}
