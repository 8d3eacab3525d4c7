/*
 * Writes and deletes custom document properties on an Excel workbook. Setting looks the property
 * up first. A missing one is added with its value stored directly, and an existing one is
 * overwritten only when its current value differs, with a debug trace either way. Removal deletes
 * the named property and turns an ArgumentException into a trace instead of a failure.
 */
namespace Draritix.Producer.Control
{
  using System;
  using Basics;
  using Microsoft.Office.Core;
  using Microsoft.Office.Interop.Excel;

  public partial class Utility : Draritix.Producer.Windows.Forms.UtilityBase
  {
    internal void SetDocumentProperty(GlobalState globalState, ExecutionOptions executionOptions, Workbook workbook, string name, MsoDocProperties type, object value)
    {
      if (workbook == null)
      {
        throw new DraritixSystemException(globalState, executionOptions, "itgenapu016", "Workbook cannot be null.");
      }

      if (string.IsNullOrEmpty(name))
      {
        throw new DraritixSystemException(globalState, executionOptions, "itgenapu017", "Name cannot be null.");
      }

      var customProperty = GetDocumentProperty(globalState, executionOptions, workbook, name);

      if (customProperty == null)
      {
        // The false argument means the property is not linked to workbook content, so the given
        // value itself is stored.
        workbook.CustomDocumentProperties.Add(name, false, type, value);
      }
      else
      {
        var valueOriginal = GetDocumentPropertyValue<object>(globalState, executionOptions, workbook, name);

        // object.Equals treats two nulls as equal and compares boxed values by type and value, so
        // a boxed int 5 differs from a boxed long 5.
        if (!object.Equals(valueOriginal, value))
        {
          ((dynamic)customProperty).Value = value;

          DraritixTrace.WriteLine(globalState, executionOptions, $"Value of custom property '{name}' was changed to '{value}'.", "itgenuct224", null, null, null, null, LoggingLevel.Debug);
        }
        else
        {
          DraritixTrace.WriteLine(globalState, executionOptions, $"Value of custom property '{name}' was not changed. It was already '{value}'.", "itgenuct225", null, null, null, null, LoggingLevel.Debug);
        }
      }
    }

    private void RemoveDocumentProperty(GlobalState globalState, ExecutionOptions executionOptions, Workbook workbook, string name)
    {
      try
      {
        // A name that cannot be found can throw rather than return null, which is why the catch
        // below exists.
        var customProperty = workbook.CustomDocumentProperties[name];

        if (customProperty != null)
        {
          customProperty.Delete();
        }
      }
      catch (ArgumentException)
      {
        DraritixTrace.WriteLine(globalState, executionOptions, "Ignoring argument exception for remove document property '" + name + "' since we can not reliably avoid this exception.", "itgenuct226", null, null, null, null, LoggingLevel.Debug);
      }
    }
  }
}
