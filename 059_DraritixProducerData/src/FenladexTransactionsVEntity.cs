/*
 * Exposes one transactions row as a typed entity over EntityBase: mostly text fields, several
 * decimal? numbers and one DateTime? time. Each property is a pass-through. The getter calls
 * GetField with the property's own type and the setter calls SetField, both keyed by the
 * definition in FenladexTransactionsVFields.Current. The constructor binds the entity to
 * FenladexTransactionsVFactory from DataContext.Current and forwards the point in time, field
 * definitions and values, so all storage and state live in the base class.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Entity of type 'FenladexTransactionsVEntity'.
    /// </summary>
    public class FenladexTransactionsVEntity : EntityBase
    {
         /// <summary>
        /// Factory to construct entities of type 'FenladexTransactionsVEntity'.
        /// </summary>
        public FenladexTransactionsVEntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values) : 
                base(DataContext.Current.FenladexTransactionsVFactory, pointInTime, fields, values)
        {
        }
        
        /// <summary>
        /// Clone this entity for safe reuse without side-effects.
        /// </summary>        
        public FenladexTransactionsVEntity Clone()
        {
            // Returns the base copy cast to this type; the explicit cast throws
            // InvalidCastException if base.Clone yields another runtime type.
            return (FenladexTransactionsVEntity)base.Clone();
        }

        /// <summary>
        /// 'tan_action'.
        /// </summary>
        public string tan_action
        {
            get { return GetField<string>(FenladexTransactionsVFields.Current.tan_action); }
            set { SetField(FenladexTransactionsVFields.Current.tan_action, value); }
        }
                
        /// <summary>
        /// 'tan_comment_given'.
        /// </summary>
        public string tan_comment_given
        {
            get { return GetField<string>(FenladexTransactionsVFields.Current.tan_comment_given); }
            set { SetField(FenladexTransactionsVFields.Current.tan_comment_given, value); }
        }
                
        /// <summary>
        /// 'tan_id'.
        /// </summary>
        public decimal? tan_id
        {
            // tan_id is held as decimal? like the other numeric fields. Lifted arithmetic on a
            // null decimal? yields null rather than throwing, so a missing id can pass silently
            // through calculations.
            get { return GetField<decimal?>(FenladexTransactionsVFields.Current.tan_id); }
            set { SetField(FenladexTransactionsVFields.Current.tan_id, value); }
        }
                
        /// <summary>
        /// 'tan_label'.
        /// </summary>
        public string tan_label
        {
            get { return GetField<string>(FenladexTransactionsVFields.Current.tan_label); }
            set { SetField(FenladexTransactionsVFields.Current.tan_label, value); }
        }
                
        /// <summary>
        /// 'tan_logon_code'.
        /// </summary>
        public string tan_logon_code
        {
            get { return GetField<string>(FenladexTransactionsVFields.Current.tan_logon_code); }
            set { SetField(FenladexTransactionsVFields.Current.tan_logon_code, value); }
        }
                
        /// <summary>
        /// 'tan_machine'.
        /// </summary>
        public string tan_machine
        {
            get { return GetField<string>(FenladexTransactionsVFields.Current.tan_machine); }
            set { SetField(FenladexTransactionsVFields.Current.tan_machine, value); }
        }
                
        /// <summary>
        /// 'tan_module'.
        /// </summary>
        public string tan_module
        {
            get { return GetField<string>(FenladexTransactionsVFields.Current.tan_module); }
            set { SetField(FenladexTransactionsVFields.Current.tan_module, value); }
        }
                
        /// <summary>
        /// 'tan_nk'.
        /// </summary>
        public string tan_nk
        {
            get { return GetField<string>(FenladexTransactionsVFields.Current.tan_nk); }
            set { SetField(FenladexTransactionsVFields.Current.tan_nk, value); }
        }
                
        /// <summary>
        /// 'tan_sessionid'.
        /// </summary>
        public string tan_sessionid
        {
            get { return GetField<string>(FenladexTransactionsVFields.Current.tan_sessionid); }
            set { SetField(FenladexTransactionsVFields.Current.tan_sessionid, value); }
        }
                
        /// <summary>
        /// 'tan_table_name'.
        /// </summary>
        public string tan_table_name
        {
            get { return GetField<string>(FenladexTransactionsVFields.Current.tan_table_name); }
            set { SetField(FenladexTransactionsVFields.Current.tan_table_name, value); }
        }
                
        /// <summary>
        /// 'tan_table_reference'.
        /// </summary>
        public decimal? tan_table_reference
        {
            // tan_table_reference is a decimal?, while tan_table_name beside it is text. The two
            // are read and written independently, and nothing in this class ties one to the other.
            get { return GetField<decimal?>(FenladexTransactionsVFields.Current.tan_table_reference); }
            set { SetField(FenladexTransactionsVFields.Current.tan_table_reference, value); }
        }
                
        /// <summary>
        /// 'tan_time'.
        /// </summary>
        public DateTime? tan_time
        {
            // tan_time is read as DateTime?. The tan_time_cs field below is a separate decimal?
            // value and is not derived from this one here.
            get { return GetField<DateTime?>(FenladexTransactionsVFields.Current.tan_time); }
            set { SetField(FenladexTransactionsVFields.Current.tan_time, value); }
        }
                
        /// <summary>
        /// 'tan_time_cs'.
        /// </summary>
        public decimal? tan_time_cs
        {
            get { return GetField<decimal?>(FenladexTransactionsVFields.Current.tan_time_cs); }
            set { SetField(FenladexTransactionsVFields.Current.tan_time_cs, value); }
        }
                
        /// <summary>
        /// 'tan_transaction_number'.
        /// </summary>
        public decimal? tan_transaction_number
        {
            // The getter returns decimal?, so calling .Value on a null result throws
            // InvalidOperationException. Use HasValue or GetValueOrDefault when the field may be
            // empty; for example, a null number read with GetValueOrDefault gives 0.
            get { return GetField<decimal?>(FenladexTransactionsVFields.Current.tan_transaction_number); }
            set { SetField(FenladexTransactionsVFields.Current.tan_transaction_number, value); }
        }
    }
}
