using System;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Holder of extra methods to framework classes.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// The refresh, comparison and keywords of the screens and documents, and a new entity of a factory, in the
        /// call forms of the Studio's older code (no state): under a state of their own.
        /// </summary>
        public static void RefreshContent(this IPropertyGridBase propertyGrid)
        {
            propertyGrid.RefreshContent(Draritix.Basics.GlobalState.ForMethod(nameof(RefreshContent)), new Draritix.Basics.ExecutionOptions(nameof(RefreshContent)));
        }

        public static void RefreshContent(this IListBase list)
        {
            list.RefreshContent(Draritix.Basics.GlobalState.ForMethod(nameof(RefreshContent)), new Draritix.Basics.ExecutionOptions(nameof(RefreshContent)));
        }

        public static void RefreshContent(this IDocumentManager documentManager)
        {
            documentManager.RefreshContent(Draritix.Basics.GlobalState.ForMethod(nameof(RefreshContent)), new Draritix.Basics.ExecutionOptions(nameof(RefreshContent)));
        }

        public static object CompareEntities(this IPropertyGridBase propertyGrid, Draritix.Data.IEntityCollection compareEntities)
        {
            return propertyGrid.CompareEntities(Draritix.Basics.GlobalState.ForMethod(nameof(CompareEntities)), new Draritix.Basics.ExecutionOptions(nameof(CompareEntities)), compareEntities);
        }

        public static System.Collections.Generic.List<string> GetKeywords(this IGenericUIComponent component)
        {
            return component.GetKeywords(new Draritix.Basics.ExecutionOptions(nameof(GetKeywords)));
        }

        public static System.Collections.Generic.List<string> GetKeywords(this ISummaryBaseForm summaryForm)
        {
            return summaryForm.GetKeywords(new Draritix.Basics.ExecutionOptions(nameof(GetKeywords)));
        }

        public static Draritix.Data.IEntity CreateEntity(this Draritix.Data.IFactory factory)
        {
            return factory.CreateEntity(null, null, null);
        }

        public static Draritix.Data.IEntity CreateEntity(this Draritix.Data.IFactory factory, DateTime? pointInTime)
        {
            return factory.CreateEntity(pointInTime, null, null);
        }

        public static Draritix.Data.IEntity CreateEntity(this Draritix.Data.IFactory factory, Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, DateTime? pointInTime)
        {
            return factory.CreateEntity(pointInTime, null, null);
        }

        public static void InsertEmptyItem(this Draritix.Data.IEntityCollection collection, Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, int index, string valueField, object valueValue, string displayField, object displayValue)
        {
            collection.InsertEmptyItem(index, valueField, valueValue, displayField, displayValue);
        }

        /// <summary>
        /// Whether the text is null or empty, in the call form of the older screens.
        /// </summary>
        public static bool IsNullOrEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// Determins is is given type implements the given interface type.
        /// </summary>
        /// <param name="type">Type to check.</param>
        /// <param name="interfaceType">Interface type.</param>
        /// <returns>True when the type implements the interface.</returns>
        public static bool ImplementsInterface(this System.Type type, System.Type interfaceType)
        {
            // Interfaces are matched by full name, so an interface of the same name loaded from
            // another assembly also counts as implemented.
            System.Type[] ifaces = type.FindInterfaces(new System.Reflection.TypeFilter(typeFilter), interfaceType);
            return (ifaces != null && ifaces.Length > 0 ? true : false);
        }

        /// <summary>
        /// Filter passed to FindInterfaces; the criteria object is always the interface type to
        /// look for.
        /// </summary>
        private static bool typeFilter(System.Type m, object filterCriteria)
        {
            return m.FullName.Equals(((System.Type)filterCriteria).FullName);
        }

    }

}
