/*
 * Wraps one picklist record as a typed entity over EntityBase, with a string code, a decimal id,
 * and tbe_code, tbe_id and tbe_label values. The constructor binds the instance to the factory
 * held by DataContext.Current and passes the point in time, field definitions and values to the
 * base class. Each property reads through GetField and writes through SetField, keyed by the
 * definition in FenladexTbePicklistRFields.Current, so storage and change handling stay in the
 * base class.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Entity of type 'FenladexTbePicklistREntity'.
    /// </summary>
    public class FenladexTbePicklistREntity : EntityBase
    {
         /// <summary>
        /// Factory to construct entities of type 'FenladexTbePicklistREntity'.
        /// </summary>
        public FenladexTbePicklistREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values) : 
                base(DataContext.Current.FenladexTbePicklistRFactory, pointInTime, fields, values)
        {
        }
        
        /// <summary>
        /// Clone this entity for safe reuse without side-effects.
        /// </summary>        
        public FenladexTbePicklistREntity Clone()
        {
            // The explicit cast assumes base.Clone returns an instance of this same runtime type;
            // if it returns any other type, the cast throws InvalidCastException.
            return (FenladexTbePicklistREntity)base.Clone();
        }

        /// <summary>
        /// 'code'.
        /// </summary>
        public string code
        {
            // GetField is called with the property's own type, string here. The id and tbe_id
            // properties read the same way as decimal?, so their nullable results must be handled
            // before arithmetic.
            get { return GetField<string>(FenladexTbePicklistRFields.Current.code); }
            set { SetField(FenladexTbePicklistRFields.Current.code, value); }
        }
                
        /// <summary>
        /// 'id'.
        /// </summary>
        public decimal? id
        {
            get { return GetField<decimal?>(FenladexTbePicklistRFields.Current.id); }
            set { SetField(FenladexTbePicklistRFields.Current.id, value); }
        }
                
        /// <summary>
        /// 'tbe_code'.
        /// </summary>
        public string tbe_code
        {
            get { return GetField<string>(FenladexTbePicklistRFields.Current.tbe_code); }
            set { SetField(FenladexTbePicklistRFields.Current.tbe_code, value); }
        }
                
        /// <summary>
        /// 'tbe_id'.
        /// </summary>
        public decimal? tbe_id
        {
            get { return GetField<decimal?>(FenladexTbePicklistRFields.Current.tbe_id); }
            set { SetField(FenladexTbePicklistRFields.Current.tbe_id, value); }
        }
                
        /// <summary>
        /// 'tbe_label'.
        /// </summary>
        public string tbe_label
        {
            get { return GetField<string>(FenladexTbePicklistRFields.Current.tbe_label); }
            set { SetField(FenladexTbePicklistRFields.Current.tbe_label, value); }
        }
    }
}
