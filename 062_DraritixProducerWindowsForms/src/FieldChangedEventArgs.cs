using System;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Envelope of a field which has been changed. The envelope contains the means to expose the changed field. 
    /// </summary>
    public class FieldChangedEventArgs<E> : EventArgs where E : EntityBase
    {
        /// <summary>
        /// Stores the entity.
        /// </summary>
        private E entity;

        /// <summary>
        /// Stores the field.
        /// </summary>
        private EntityField entityField;

        /// <summary>
        /// Stores the value.
        /// </summary>
        private Object theValue;

        /// <summary>
        /// Constructor.
        /// </summary>
        public FieldChangedEventArgs(E entity, EntityField entityField, Object theValue)
        {
            // The entity, the field and the new value are fixed here and are read-only afterwards.
            // Value is typed as Object, so value types arrive boxed and a handler must cast to the
            // field's type.
            this.entity = entity;
            this.entityField = entityField;
            this.theValue = theValue;
        }

        /// <summary>
        /// Get the selected entity.
        /// </summary>
        public E Entity { get { return entity; } }

        /// <summary>
        /// Get the selected entity field.
        /// </summary>
        public EntityField EntityField { get { return entityField; } }

        /// <summary>
        /// Get the selected value.
        /// </summary>
        public Object Value { get { return theValue; } }
    }

}
