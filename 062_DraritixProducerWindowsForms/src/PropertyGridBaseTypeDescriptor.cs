/*
 * Describes a record for a Windows Forms PropertyGrid by building its properties from the grid's
 * cell definitions rather than from the item's real .NET members. GetProperties goes through each
 * category's cell definitions and makes one PropertyFieldDescriptor per cell. Each descriptor gets
 * a DefaultValueAttribute that holds either a translated text, when several items are selected and
 * that cell's difference flag is set, or the item's current field value. The generic subclasses
 * only supply the global state and execution options. The older grid's subclass derives both from
 * the grid itself.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Stands in for the item's own type description, so the grid lists only the properties this
    /// class builds.
    /// </summary>
    public class PropertyGridBaseTypeDescriptor : ICustomTypeDescriptor
    {
        /// <summary>
        /// The grid being described. It supplies the item, the cell definitions, the multi-select
        /// flags and the PropertyGrid control that the descriptors receive.
        /// </summary>
        private IPropertyGridBaseDescribed _propertyGridBase;
        private readonly Draritix.Basics.GlobalState _globalState;
        private readonly Draritix.Basics.ExecutionOptions _executionOptions;

        /// <summary>
        /// Nothing here is checked for null. GetClassName and GetProperties dereference
        /// propertyGridBase directly.
        /// </summary>
        public PropertyGridBaseTypeDescriptor(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions , IPropertyGridBaseDescribed propertyGridBase)
        {
            _globalState = owner;
            _executionOptions = executionOptions;
            _propertyGridBase = propertyGridBase;
        }

        //ICustomTypeDescriptor returns Attributes
        public AttributeCollection GetAttributes()
        {
            // Always empty, so the DefaultValueAttribute lookup in GetProperties finds nothing and
            // the extended attribute array is always allocated.
            return new AttributeCollection(new Attribute[] { });
        }

        public string GetClassName()
        {
            // Class and component name are both the runtime type name of the current item, not of
            // this descriptor.
            return _propertyGridBase.Item.GetType().Name;
        }

        public string GetComponentName()
        {
            return _propertyGridBase.Item.GetType().Name;
        }

        public TypeConverter GetConverter()
        {
            // Passing true makes the lookup skip custom type descriptors, so it does not call back
            // into this instance.
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return null;
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return null;
        }

        public Object GetEditor(Type editorBaseType)
        {
            // Editors are resolved for the PropertyGrid type, not for the item's type.
            return TypeDescriptor.GetEditor(typeof(PropertyGrid), editorBaseType);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            // The item shows no events.
            return new EventDescriptorCollection(null);
        }

        public EventDescriptorCollection GetEvents()
        {
            return this.GetEvents(null);
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // A null filter is treated as an empty one, so attributes.Length is safe below.
            if (attributes == null)
            {
                attributes = new Attribute[0];
            }

            Attribute[] newAttributes = null;
            var defaultAttribute = GetAttributes()[typeof(DefaultValueAttribute)] as DefaultValueAttribute;
            if (defaultAttribute == null)
            {
                // One slot is added after the caller's attributes to hold the default value, e.g.
                // 2 filter attributes give a 3-slot array with the value at index 2.
                newAttributes = new Attribute[attributes.Length + 1];
                for (var i = 0; i < attributes.Length; i++)
                {
                    newAttributes[i] = attributes[i];
                }
            }

            var pdc = new PropertyDescriptorCollection(null);

            // Descriptors are added in category order and then in cell order within each category.
            foreach (var propertyCategoryDefinition in _propertyGridBase.CellDefinitions.Values)
            {
                // The counter restarts at zero for each category, so PropertyDifference is indexed
                // by a cell's position inside its category.
                var lambdaFieldCounter = 0;
                foreach (var cellDefinition in propertyCategoryDefinition.Values)
                {
                    // The difference flags are read only in multi-select mode. In single-select
                    // mode every cell takes the else branch.
                    if (_propertyGridBase.MultiSelect && _propertyGridBase.PropertyDifference[lambdaFieldCounter])
                    {
                        // The default becomes a translated text instead of a field value. The
                        // descriptor is then built with true as its last argument.
                        newAttributes[attributes.Length] = new DefaultValueAttribute(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_different_values);
                        pdc.Add(new PropertyFieldDescriptor(_globalState, _executionOptions, cellDefinition, propertyCategoryDefinition, _propertyGridBase, _propertyGridBase.PropertyGrid, newAttributes, true));
                    }
                    else
                    {
                        // The current value is read through GetFieldValue using the cell's
                        // database column.
                        var defaultValue = new DefaultValueAttribute(_propertyGridBase.Item.GetFieldValue(_globalState, _executionOptions, cellDefinition.DatabaseColumn));
                        newAttributes[attributes.Length] = defaultValue;
                        pdc.Add(new PropertyFieldDescriptor(_globalState, _executionOptions, cellDefinition, propertyCategoryDefinition, _propertyGridBase, _propertyGridBase.PropertyGrid, newAttributes, false));
                    }

                    lambdaFieldCounter++;
                }
            }

            return pdc;
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return this.GetProperties(null);
        }

        public Object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }
    }

    /// <summary>
    /// What the type descriptor reads of the property grid that shows it: both generations of the grid hold it.
    /// </summary>
    public interface IPropertyGridBaseDescribed : IPropertyGridBase
    {
        PropertyCategoryDefinitionCollection CellDefinitions { get; }

        bool[] PropertyDifference { get; }

        PropertyGrid PropertyGrid { get; }
    }

    /// <summary>
    /// The type descriptor of the newer property grid.
    /// </summary>
    public class PropertyGridBaseTypeDescriptor<C, E, F, EF, R, EI> : PropertyGridBaseTypeDescriptor
        where C : EntityCollectionBase<E>, new()
        where E : EntityBase
        where F : FactoryBase<E, C, EF, R>, new()
        where EF : EntityFieldCollection
        where R : RelationCollection
        where EI : EntityInformation<E>, new()
    {
        public PropertyGridBaseTypeDescriptor(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, PropertyGridBase<C, E, F, EF, R, EI> propertyGridBase)
            : base(owner, executionOptions, propertyGridBase)
        {
        }
    }

    /// <summary>
    /// The type descriptor of the older property grid, under the state of the grid's window.
    /// </summary>
    public class PropertyGridBaseTypeDescriptor<C, E, F, EF, R> : PropertyGridBaseTypeDescriptor
        where C : EntityCollectionBase<E>
        where E : EntityBase
        where F : FactoryBase<E, C, EF, R>, new()
        where EF : EntityFieldCollection
        where R : RelationCollection
    {
        /// <summary>
        /// Builds the global state from the grid and this class's name. The private constructor
        /// then derives execution options from that state, which is why the call is chained.
        /// </summary>
        public PropertyGridBaseTypeDescriptor(PropertyGridBase<C, E, F, EF, R> propertyGridBase)
            : this(Draritix.Basics.GlobalState.ForWinForms(propertyGridBase, nameof(PropertyGridBaseTypeDescriptor)), propertyGridBase)
        {
        }

        /// <summary>
        /// The options come from the same owner that the base class receives, with null as the
        /// second argument.
        /// </summary>
        private PropertyGridBaseTypeDescriptor(Draritix.Basics.GlobalState owner, PropertyGridBase<C, E, F, EF, R> propertyGridBase)
            : base(owner, ProducerExecutionOptions.GetExecutionOptions(owner, null), propertyGridBase)
        {
        }
    }

    public abstract partial class PropertyGridBase<T0, T1, T2, EF, R, EI> : IPropertyGridBaseDescribed
    {
    }

    public abstract partial class PropertyGridBase<C, E, F, EF, R> : IPropertyGridBaseDescribed
    {
    }
}
