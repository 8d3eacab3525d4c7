using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Representation of a row in dataset FenladexRlePicklistR.
    /// </summary>
    public class FenladexRlePicklistREntity : EntityBase
    {

        /// <summary>
        /// Creation of an FenladexRlePicklistREntity.
        /// </summary>
        public FenladexRlePicklistREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<Object> values)
            : base(DataContext.Current.FenladexRlePicklistRFactory, pointInTime, fields, values)
        {
            // Nothing.
        }

        /// <summary>
        /// Clone 
        /// </summary>
        /// <returns>The clone.</returns>
        public new FenladexRlePicklistREntity Clone()
        {
            // The cast relies on the base clone returning the same runtime type; any other type
            // would throw InvalidCastException.
            return (FenladexRlePicklistREntity)base.Clone();
        }

        /// <summary>
        /// Gets or sets the field code.
        /// </summary>
        public string code
        {
            // In this row code is a string, unlike the decimal? code in the other two row classes.
            get { return GetField<string>(FenladexRlePicklistRFields.Current.code); }
            set { SetField(FenladexRlePicklistRFields.Current.code, value); }
        }

        /// <summary>
        /// Gets or sets the field id.
        /// </summary>
        public decimal? id
        {
            get { return GetField<decimal?>(FenladexRlePicklistRFields.Current.id); }
            set { SetField(FenladexRlePicklistRFields.Current.id, value); }
        }

        /// <summary>
        /// Gets or sets the field rle_code.
        /// </summary>
        public string rle_code
        {
            get { return GetField<string>(FenladexRlePicklistRFields.Current.rle_code); }
            set { SetField(FenladexRlePicklistRFields.Current.rle_code, value); }
        }

        /// <summary>
        /// Gets or sets the field rle_description.
        /// </summary>
        public string rle_description
        {
            get { return GetField<string>(FenladexRlePicklistRFields.Current.rle_description); }
            set { SetField(FenladexRlePicklistRFields.Current.rle_description, value); }
        }

        /// <summary>
        /// Gets or sets the field rle_id.
        /// </summary>
        public decimal? rle_id
        {
            // rle_id is separate from id, and neither accessor updates the other.
            get { return GetField<decimal?>(FenladexRlePicklistRFields.Current.rle_id); }
            set { SetField(FenladexRlePicklistRFields.Current.rle_id, value); }
        }

        /// <summary>
        /// Gets or sets the field rle_label.
        /// </summary>
        public string rle_label
        {
            get { return GetField<string>(FenladexRlePicklistRFields.Current.rle_label); }
            set { SetField(FenladexRlePicklistRFields.Current.rle_label, value); }
        }

    }
}
