/*
 * Two event data types carry what a filter-object request needs: one names a list and a column,
 * the other a UI component, a column and a name. Each value is set once in the constructor, and
 * the private setters keep it fixed for every handler that reads it.
 */
using System;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    public class GetListFilterObjectEventArgs : EventArgs
    {
        /// <summary>
        /// Neither argument is checked, so a handler may get null for either property.
        /// </summary>
        public GetListFilterObjectEventArgs(IListBase listBase, EntityField entityField)
        {
            this.ListBase = listBase;
            this.EntityField = entityField;
        }

        public IListBase ListBase { get; private set; }

        public EntityField EntityField { get; private set; }
    }


    /// <summary>Gebeurtenis voor het opvragen van een filterobject</summary>
    public class GetFilterObjectEventArgs : EventArgs
    {
        /// <summary>Constructor</summary>
        /// <param name="control">Besturingselement</param>
        /// <param name="entityField">Entiteit-kolom</param>
        /// <param name="name">Naam</param>
        public GetFilterObjectEventArgs(IGenericUIComponent control, EntityField entityField, string name)
        {
            // The name travels beside the column and is not taken from it.
            Control = control;
            EntityField = entityField;
            Name = name;
        }

        /// <summary>Besturingselement</summary>
        public IGenericUIComponent Control { get; private set; }
        /// <summary>Entiteit-kolom</summary>
        public EntityField EntityField { get; private set; }
        /// <summary>Naam</summary>
        public string Name { get; private set; }
    }

}
