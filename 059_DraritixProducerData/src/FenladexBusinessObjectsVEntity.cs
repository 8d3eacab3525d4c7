using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Entity class which represents the view 'Fenladex Business Objects (V)' (only the members its callers use).
    /// </summary>
    public class FenladexBusinessObjectsVEntity : EntityBase
    {
        /// <summary>
        /// The fields of the entity, with its table's name and keys.
        /// </summary>
        public static FenladexBusinessObjectsVFields Metadata { get { return FenladexBusinessObjectsVFields.Current; } }

        public FenladexBusinessObjectsVEntity(DateTime? pointInTime = null, List<FieldDefinition> fields = null, List<object> values = null)
            : base(DataContext.Current.FenladexBusinessObjectsVFactory, pointInTime, fields, values)
        {
        }

        public new FenladexBusinessObjectsVEntity Clone()
        {
            return (FenladexBusinessObjectsVEntity)base.Clone();
        }
    }
}
