using System;
using System.ComponentModel;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// A field of a property grid over an entity (PropertyGridBaseTypeDescriptor makes one for each field of each category):
    /// shown under its category with its name, read from and written to the shown entity's column, read-only where the field
    /// or the grid is; with several entities selected whose values differ, it shows the text of different values.
    /// </summary>
    public class PropertyFieldDescriptor : PropertyDescriptor
    {
        private readonly GlobalState owner;

        private readonly ExecutionOptions executionOptions;

        private readonly PropertyCategoryDefinition category;

        private readonly IPropertyGridBase propertyGridBase;

        private readonly bool hasDifferentValues;

        public PropertyFieldDescriptor(GlobalState owner, ExecutionOptions executionOptions, PropertyFieldDefinition fieldDefinition, PropertyCategoryDefinition category, IPropertyGridBase propertyGridBase, PropertyGrid propertyGrid, Attribute[] attributes, bool hasDifferentValues)
            : base(fieldDefinition.DatabaseColumn?.Name ?? fieldDefinition.Name ?? string.Empty, attributes)
        {
            this.owner              = owner;
            this.executionOptions   = executionOptions;
            this.category           = category;
            this.propertyGridBase   = propertyGridBase;
            this.hasDifferentValues = hasDifferentValues;

            FieldDefinition = fieldDefinition;
            PropertyGrid    = propertyGrid;
        }

        /// <summary>
        /// The definition of the field.
        /// </summary>
        public PropertyFieldDefinition FieldDefinition { get; }

        /// <summary>
        /// The grid that shows the field.
        /// </summary>
        public PropertyGrid PropertyGrid { get; }

        public override string Category => category?.Name ?? base.Category;

        public override string DisplayName => FieldDefinition.Name ?? base.DisplayName;

        public override Type ComponentType => typeof(object);

        public override bool IsReadOnly => propertyGridBase.ReadOnly || FieldDefinition.ReadOnly == true || FieldDefinition.DatabaseColumn == null;

        /// <summary>
        /// The .NET type of the column (text for differing values and for a column without a known type).
        /// </summary>
        public override Type PropertyType
        {
            get
            {
                string typeName = FieldDefinition.DatabaseColumn?.DotnetDataType;

                Type type = hasDifferentValues || string.IsNullOrEmpty(typeName) ? null : Type.GetType(typeName, false, true);

                return type == null
                    ? typeof(string)
                    : type.IsValueType && Nullable.GetUnderlyingType(type) == null ? typeof(Nullable<>).MakeGenericType(type) : type;
            }
        }

        public override object GetValue(object component)
        {
            if (hasDifferentValues)
            {
                return Draritix.Producer.Data.DataContext.Current.Translations.fenladex_different_values;
            }

            IEntity item = propertyGridBase.Item;

            return item == null || FieldDefinition.DatabaseColumn == null ? null : item.GetFieldValue(owner, executionOptions, FieldDefinition.DatabaseColumn);
        }

        public override void SetValue(object component, object value)
        {
            IEntity item = propertyGridBase.Item;

            if (item != null && FieldDefinition.DatabaseColumn != null)
            {
                item.SetField(FieldDefinition.DatabaseColumn, value);
                OnValueChanged(component, EventArgs.Empty);
            }
        }

        public override bool CanResetValue(object component) => false;

        public override void ResetValue(object component)
        {
        }

        public override bool ShouldSerializeValue(object component) => false;
    }
}
