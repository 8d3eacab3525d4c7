using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Representation of a row in dataset FenladexRfnPicklistR.
    /// </summary>
    public class FenladexRfnPicklistREntity : EntityBase
    {

        /// <summary>
        /// Creation of an FenladexRfnPicklistREntity.
        /// </summary>
        public FenladexRfnPicklistREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<Object> values)
            : base(DataContext.Current.FenladexRfnPicklistRFactory, pointInTime, fields, values)
        {
            // Nothing.
        }

        /// <summary>
        /// Clone 
        /// </summary>
        /// <returns>The clone.</returns>
        public new FenladexRfnPicklistREntity Clone()
        {
            // The cast relies on the base clone returning the same runtime type, as in the other
            // row classes.
            return (FenladexRfnPicklistREntity)base.Clone();
        }

        /// <summary>
        /// Gets or sets the field code.
        /// </summary>
        public decimal? code
        {
            // Both code and id are decimal? in this pick list row; a missing value reads as null.
            get { return GetField<decimal?>(FenladexRfnPicklistRFields.Current.code); }
            set { SetField(FenladexRfnPicklistRFields.Current.code, value); }
        }

        /// <summary>
        /// Gets or sets the field id.
        /// </summary>
        public decimal? id
        {
            get { return GetField<decimal?>(FenladexRfnPicklistRFields.Current.id); }
            set { SetField(FenladexRfnPicklistRFields.Current.id, value); }
        }

        /// <summary>
        /// Gets or sets the field rfn_id.
        /// </summary>
        public decimal? rfn_id
        {
            get { return GetField<decimal?>(FenladexRfnPicklistRFields.Current.rfn_id); }
            set { SetField(FenladexRfnPicklistRFields.Current.rfn_id, value); }
        }

        /// <summary>
        /// Gets or sets the field rfn_label.
        /// </summary>
        public string rfn_label
        {
            get { return GetField<string>(FenladexRfnPicklistRFields.Current.rfn_label); }
            set { SetField(FenladexRfnPicklistRFields.Current.rfn_label, value); }
        }

    }
}
