/*
 * Builds Odoo search-domain conditions of the form [field, operator, value] for "in" and "not in"
 * tests on a column. Each method resolves the field name and then returns either a single-element
 * sequence holding one Filter, or null when the value is neither an array nor enumerable, so
 * callers must handle null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;

namespace Draritix.Data.Providers.Odoo.JsonRpc.Request
{
  public partial class Filter
    : List<object>
  {
    /// <summary>
    /// See https://odoo-development.readthedocs.io/en/latest/dev/orm/search.html#odoo.models.Model.search
    /// </summary>
    public static IEnumerable<Filter> In(
      GlobalState         owner
      , ExecutionOptions  executionOptions
      , DatabaseColumn    field
      , object            value
      )
    {
      // The name is resolved before the type check, so an error from GetFilterName surfaces even
      // for values that would then be rejected.
      var filterName = GetFilterName(owner, executionOptions, field);

      // A scalar such as 5 returns null; a string passes because it is IEnumerable.
      if (value is not Array && value is not IEnumerable)
      {
        return null;
      }

      var valueAsArray = value is Array array
        ? array.Cast<object>().ToArray()
        : (value as IEnumerable)!.Cast<object>().ToArray();

      // The condition stores the original value object, so new[] {1, 2} becomes {name, "in", that
      // array}.
      return valueAsArray != null
        ? new[]
        {
          new Filter {filterName, "in", value}
        }
        : null;
    }

    public static IEnumerable<Filter> NotIn(
      GlobalState         owner
      , ExecutionOptions  executionOptions
      , DatabaseColumn    field
      , object            value
    )
    {
      var filterName = GetFilterName(owner, executionOptions, field);

      if (value is not Array && value is not IEnumerable)
      {
        return null;
      }

      var valueAsArray = value is Array array
        ? array.Cast<object>().ToArray()
        : (value as IEnumerable)!.Cast<object>().ToArray();

      // This differs from In only in the "not in" operator.
      return valueAsArray != null
        ? new[]
        {
          new Filter {filterName, "not in", value}
        }
        : null;
    }
  }
}
