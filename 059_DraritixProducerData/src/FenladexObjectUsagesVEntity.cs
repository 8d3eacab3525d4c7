using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Entity class which represents the view 'Fenladex Object Usages (V)' (only the members its callers use).
    /// </summary>
    public class FenladexObjectUsagesVEntity : EntityBase
    {
        /// <summary>
        /// The fields of the entity, with its table's name and keys.
        /// </summary>
        public static FenladexObjectUsagesVFields Metadata { get { return FenladexObjectUsagesVFields.Current; } }

        public FenladexObjectUsagesVEntity(DateTime? pointInTime = null, List<FieldDefinition> fields = null, List<object> values = null)
            : base(DataContext.Current.FenladexObjectUsagesVFactory, pointInTime, fields, values)
        {
        }

        public new FenladexObjectUsagesVEntity Clone()
        {
            return (FenladexObjectUsagesVEntity)base.Clone();
        }
    }
}
