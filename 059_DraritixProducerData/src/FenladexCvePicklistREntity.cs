/*
 * Wraps one picklist row in typed properties over EntityBase. The constructor passes the point in
 * time and the field and value lists to the base class, together with the factory read from
 * DataContext.Current at that moment. Every getter and setter looks up its field definition
 * through FenladexCvePicklistRFields.Current on each call and hands the read or write to GetField
 * or SetField. The class declares no fields of its own, so all state lives in the base class.
 */
using System;
using System.Collections.Generic;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Typed record over EntityBase for one picklist choice; every property reads or writes one
    /// named field through GetField and SetField, so adding a property also needs a matching entry
    /// in FenladexCvePicklistRFields.
    /// </summary>
    public class FenladexCvePicklistREntity : global::Draritix.Data.EntityBase
    {
        
        /// <summary>
        /// DataContext.Current is read only here, so the entity keeps the factory of whatever
        /// context was current when it was built, even if Current changes later. pointInTime may be
        /// null, and it goes to the base class unchanged along with fields and values.
        /// </summary>
        public FenladexCvePicklistREntity(Nullable<DateTime> pointInTime, List<global::Draritix.Data.FieldDefinition> fields, List<object> values) : base(DataContext.Current.FenladexCvePicklistRFactory, pointInTime, fields, values) { }
        
        
        
        /// <summary>
        /// The new modifier hides the base Clone rather than overriding it, so a call made through
        /// an EntityBase reference runs the base method and gets an EntityBase back. The cast
        /// throws InvalidCastException if base.Clone returns an object of some other type.
        /// </summary>
        public new FenladexCvePicklistREntity Clone()
        {
            return (FenladexCvePicklistREntity)base.Clone();
        }
        
        
        
        public string code
        {
            get
            {
                return this.GetField<string>(FenladexCvePicklistRFields.Current.code);
            }
            set
            {
                this.SetField(FenladexCvePicklistRFields.Current.code, value);
            }
        }
        
        
        
        public string cve_code
        {
            get
            {
                return this.GetField<string>(FenladexCvePicklistRFields.Current.cve_code);
            }
            set
            {
                this.SetField(FenladexCvePicklistRFields.Current.cve_code, value);
            }
        }
        
        
        
        public string cve_description
        {
            get
            {
                return this.GetField<string>(FenladexCvePicklistRFields.Current.cve_description);
            }
            set
            {
                this.SetField(FenladexCvePicklistRFields.Current.cve_description, value);
            }
        }
        
        
        
        public string cve_icon_url
        {
            get
            {
                return this.GetField<string>(FenladexCvePicklistRFields.Current.cve_icon_url);
            }
            set
            {
                this.SetField(FenladexCvePicklistRFields.Current.cve_icon_url, value);
            }
        }
        
        
        
        /// <summary>
        /// The getter's type allows null, so callers must check HasValue before treating the id as
        /// a number; reading Value on a null throws InvalidOperationException.
        /// </summary>
        public decimal? cve_id
        {
            get
            {
                return this.GetField<decimal?>(FenladexCvePicklistRFields.Current.cve_id);
            }
            set
            {
                this.SetField(FenladexCvePicklistRFields.Current.cve_id, value);
            }
        }
        
        
        
        public string cve_label
        {
            get
            {
                return this.GetField<string>(FenladexCvePicklistRFields.Current.cve_label);
            }
            set
            {
                this.SetField(FenladexCvePicklistRFields.Current.cve_label, value);
            }
        }
        
        
        
        /// <summary>
        /// This sort value is nullable. With the default comparer a null sorts before any number,
        /// so the values 2, null, 1 come out as null, 1, 2.
        /// </summary>
        public decimal? cve_sorting_order
        {
            get
            {
                return this.GetField<decimal?>(FenladexCvePicklistRFields.Current.cve_sorting_order);
            }
            set
            {
                this.SetField(FenladexCvePicklistRFields.Current.cve_sorting_order, value);
            }
        }
        
        
        
        public decimal? id
        {
            get
            {
                return this.GetField<decimal?>(FenladexCvePicklistRFields.Current.id);
            }
            set
            {
                this.SetField(FenladexCvePicklistRFields.Current.id, value);
            }
        }
    }
}
