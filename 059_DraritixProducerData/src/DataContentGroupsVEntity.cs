using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Entity class which represents the view 'Data Content Groups (V)' (only the members its callers use).
    /// </summary>
    public class DataContentGroupsVEntity : EntityBase
    {
        /// <summary>
        /// The fields of the entity, with its table's name and keys.
        /// </summary>
        public static DataContentGroupsVFields Metadata { get { return DataContentGroupsVFields.Current; } }

        public DataContentGroupsVEntity(DateTime? pointInTime = null, List<FieldDefinition> fields = null, List<object> values = null)
            : base(DataContext.Current.DataContentGroupsVFactory, pointInTime, fields, values)
        {
        }

        public new DataContentGroupsVEntity Clone()
        {
            return (DataContentGroupsVEntity)base.Clone();
        }

        /// <summary>
        /// Hard Coded
        /// </summary>
        public System.Boolean? viw_hard_coded_flag
        {
            get { return GetField<System.Boolean?>(DataContentGroupsVFields.Current.viw_hard_coded_flag); }
            set { SetField(DataContentGroupsVFields.Current.viw_hard_coded_flag, value); }
        }
    }
}
