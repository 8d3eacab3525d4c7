/*
 * Copies a list of SimpleFilter conditions by cloning each filter in order with
 * SimpleFilter.Clone, so the copy holds new filter objects rather than the same references.
 */
using Draritix.Basics;

using System.Collections.Generic;

namespace Draritix.Data;

#pragma warning disable CS1591

/// <summary>
/// Simple set of filters for a connector database.
/// </summary>
public class SimpleFilters
  :
    List<SimpleFilter>
{
  public SimpleFilters()
  {
  }

  public SimpleFilters(
    int capacity
  )
    : base(
        capacity
      )
  {
  }

  public SimpleFilters Clone(
    GlobalState        owner
  , ExecutionOptions   executionOptions
  )
  {
    // Capacity is set to Count so adding the clones never regrows the list; source order is kept.
    SimpleFilters result = new SimpleFilters(Count);

    foreach (SimpleFilter simpleFilter in this)
    {
      result.Add(
        simpleFilter.Clone(
          owner
        , executionOptions
        )
      );
    }

    return result;
  }
}
