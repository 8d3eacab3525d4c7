/*
 * Typed entity over EntityBase for one picklist record, holding a decimal? code and id, a decimal?
 * tln_id and a string tln_label. Construction passes FenladexTlnPicklistRFactory from
 * DataContext.Current to the base, along with the point in time, field definitions and values.
 * Every property then goes through GetField or SetField with the definition from
 * FenladexTlnPicklistRFields.Current.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Entity of type 'FenladexTlnPicklistREntity'.
    /// </summary>
    public class FenladexTlnPicklistREntity : EntityBase
    {
         /// <summary>
        /// Factory to construct entities of type 'FenladexTlnPicklistREntity'.
        /// </summary>
        public FenladexTlnPicklistREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values) : 
                base(DataContext.Current.FenladexTlnPicklistRFactory, pointInTime, fields, values)
        {
        }
        
        /// <summary>
        /// Clone this entity for safe reuse without side-effects.
        /// </summary>        
        public FenladexTlnPicklistREntity Clone()
        {
            // Returns the base copy cast to this type; the cast throws InvalidCastException if the
            // base hands back another runtime type.
            return (FenladexTlnPicklistREntity)base.Clone();
        }

        /// <summary>
        /// 'code'.
        /// </summary>
        public decimal? code
        {
            // code is read as decimal? here, while the Tbe and Tcn picklist entities read code as
            // a string. Codes compared across these types need converting first.
            get { return GetField<decimal?>(FenladexTlnPicklistRFields.Current.code); }
            set { SetField(FenladexTlnPicklistRFields.Current.code, value); }
        }
                
        /// <summary>
        /// 'id'.
        /// </summary>
        public decimal? id
        {
            get { return GetField<decimal?>(FenladexTlnPicklistRFields.Current.id); }
            set { SetField(FenladexTlnPicklistRFields.Current.id, value); }
        }
                
        /// <summary>
        /// 'tln_id'.
        /// </summary>
        public decimal? tln_id
        {
            get { return GetField<decimal?>(FenladexTlnPicklistRFields.Current.tln_id); }
            set { SetField(FenladexTlnPicklistRFields.Current.tln_id, value); }
        }
                
        /// <summary>
        /// 'tln_label'.
        /// </summary>
        public string tln_label
        {
            get { return GetField<string>(FenladexTlnPicklistRFields.Current.tln_label); }
            set { SetField(FenladexTlnPicklistRFields.Current.tln_label, value); }
        }
    }
}
