/*
 * Carries the property grid, the entity field and a name to a handler that supplies a filter
 * object for that property; all three are fixed at construction.
 */
using System;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
  public class GetPropertyGridFilterObjectEventArgs : EventArgs
  {
    public GetPropertyGridFilterObjectEventArgs(IPropertyGridBase propertyGridBase, EntityField entityField, String name)
    {
      PropertyGridBase = propertyGridBase;
      EntityField = entityField;
      Name = name;
    }

    public IPropertyGridBase PropertyGridBase { get; private set; }
    public EntityField EntityField { get; private set; }
    public String Name { get; private set; }
  }
}
