using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Entity of type 'FenladexTcnPicklistREntity'.
    /// </summary>
    public class FenladexTcnPicklistREntity : EntityBase
    {
         /// <summary>
        /// Factory to construct entities of type 'FenladexTcnPicklistREntity'.
        /// </summary>
        public FenladexTcnPicklistREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values) : 
                base(DataContext.Current.FenladexTcnPicklistRFactory, pointInTime, fields, values)
        {
        }
        
        /// <summary>
        /// Clone this entity for safe reuse without side-effects.
        /// </summary>        
        public FenladexTcnPicklistREntity Clone()
        {
            // The cast relies on the base clone returning an object of this same runtime type.
            return (FenladexTcnPicklistREntity)base.Clone();
        }

        /// <summary>
        /// 'code'.
        /// </summary>
        public string code
        {
            // Field access is keyed by the shared definitions in FenladexTcnPicklistRFields, not by
            // position in the values list.
            get { return GetField<string>(FenladexTcnPicklistRFields.Current.code); }
            set { SetField(FenladexTcnPicklistRFields.Current.code, value); }
        }
                
        /// <summary>
        /// 'id'.
        /// </summary>
        public decimal? id
        {
            // Nullable decimal: a missing id reads as null, never as zero.
            get { return GetField<decimal?>(FenladexTcnPicklistRFields.Current.id); }
            set { SetField(FenladexTcnPicklistRFields.Current.id, value); }
        }
                
        /// <summary>
        /// 'tcn_id'.
        /// </summary>
        public decimal? tcn_id
        {
            // This reference and tcn_label are independent fields; changing one leaves the other
            // as it was.
            get { return GetField<decimal?>(FenladexTcnPicklistRFields.Current.tcn_id); }
            set { SetField(FenladexTcnPicklistRFields.Current.tcn_id, value); }
        }
                
        /// <summary>
        /// 'tcn_label'.
        /// </summary>
        public string tcn_label
        {
            get { return GetField<string>(FenladexTcnPicklistRFields.Current.tcn_label); }
            set { SetField(FenladexTcnPicklistRFields.Current.tcn_label, value); }
        }
    }
}
