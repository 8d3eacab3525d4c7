using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// administration/INTERFACE/FENLADEX_URE_PICKLIST_R
    /// </summary>
    public class FenladexUrePicklistREntity : EntityBase
    {
        /// <summary>
        /// The factory comes from DataContext.Current, so a context must be active before
        /// construction. Field and value lists are passed to the base by position.
        /// </summary>
        public FenladexUrePicklistREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
            : base(DataContext.Current.FenladexUrePicklistRFactory, pointInTime, fields, values)
        {
        }

        /// <summary>
        /// Create a clone of this Entity.
        /// </summary>
        /// <returns>Cloned instance.</returns>
        public FenladexUrePicklistREntity Clone() =>
            (FenladexUrePicklistREntity)base.Clone();

        /// <summary>
        /// Gets or sets Code.
        /// </summary>
        public decimal? code
        {
            // Here code is numeric rather than a string, unlike the code columns in the other
            // entities.
            get { return GetField<decimal?>(FenladexUrePicklistRFields.Current.code); }
            set { SetField(FenladexUrePicklistRFields.Current.code, value); }
        }

        /// <summary>
        /// Gets or sets ID.
        /// </summary>
        public decimal? id
        {
            get { return GetField<decimal?>(FenladexUrePicklistRFields.Current.id); }
            set { SetField(FenladexUrePicklistRFields.Current.id, value); }
        }

        /// <summary>
        /// Gets or sets Menu Role.
        /// </summary>
        public decimal? ure_id
        {
            get { return GetField<decimal?>(FenladexUrePicklistRFields.Current.ure_id); }
            set { SetField(FenladexUrePicklistRFields.Current.ure_id, value); }
        }

        /// <summary>
        /// Gets or sets Label.
        /// </summary>
        public string ure_label
        {
            get { return GetField<string>(FenladexUrePicklistRFields.Current.ure_label); }
            set { SetField(FenladexUrePicklistRFields.Current.ure_label, value); }
        }
    }
}
