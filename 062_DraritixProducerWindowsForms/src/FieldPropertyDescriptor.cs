/*
 * Exposes a reflected field as a component-model property, so that property-based tooling can read
 * and write plain fields. The descriptor's only attributes are the field's
 * DesignerSerializationVisibility attributes. Two descriptors are equal when they wrap the same
 * FieldInfo, and the hash code follows the field.
 */
using System;
using System.ComponentModel;
using Draritix.Data;
using System.Security.Permissions;
using System.Reflection;

namespace Draritix.Producer.Windows.Forms
{
    public class FieldPropertyDescriptor : PropertyDescriptor
    {
        private FieldInfo _field;

        /// <summary>
        /// The attribute lookup, which includes inherited attributes, is cast to Attribute[]; a
        /// field with no such attribute yields an empty array.
        /// </summary>
        public FieldPropertyDescriptor(FieldInfo field) : base(field.Name, (Attribute[])field.GetCustomAttributes(typeof(DesignerSerializationVisibilityAttribute), true))
        {
            _field = field;
        }

        public FieldInfo Field
        {
            get { return _field; }
        }

        public override bool Equals(object obj)
        {
            var fpd = obj as FieldPropertyDescriptor;
            if (fpd != null)
            {
                return fpd._field.Equals((object)_field);
            }
            return false;
        }

        public override int GetHashCode()
        {
            return _field.GetHashCode();
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        public override void ResetValue(object component)
        {
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override bool ShouldSerializeValue(object component)
        {
            return true;
        }

        public override Type ComponentType
        {
            get { return _field.DeclaringType; }
        }

        public override Type PropertyType
        {
            get { return _field.FieldType; }
        }

        public override object GetValue(object component)
        {
            return _field.GetValue(component);
        }

        public override void SetValue(object component, object value)
        {
            // Writes straight to the field by reflection, then raises OnValueChanged so that
            // registered change handlers see the new value.
            _field.SetValue(component, value);
            OnValueChanged(component, EventArgs.Empty);
        }
    }
}
