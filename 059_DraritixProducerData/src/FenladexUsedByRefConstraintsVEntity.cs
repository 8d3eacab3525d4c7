using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Entity class which represents the view 'Fenladex Used By Ref Constraints (V)' (only the members its callers use).
    /// </summary>
    public class FenladexUsedByRefConstraintsVEntity : EntityBase
    {
        /// <summary>
        /// The fields of the entity, with its table's name and keys.
        /// </summary>
        public static FenladexUsedByRefConstraintsVFields Metadata { get { return FenladexUsedByRefConstraintsVFields.Current; } }

        public FenladexUsedByRefConstraintsVEntity(DateTime? pointInTime = null, List<FieldDefinition> fields = null, List<object> values = null)
            : base(DataContext.Current.FenladexUsedByRefConstraintsVFactory, pointInTime, fields, values)
        {
        }

        public new FenladexUsedByRefConstraintsVEntity Clone()
        {
            return (FenladexUsedByRefConstraintsVEntity)base.Clone();
        }
    }
}
