namespace App.Discretion
{
  using System;
  using System.Collections.Generic;

  using Draritix.Data;

  /// <summary>
  /// Discretion types by name.
  /// </summary>
  internal static class DiscretionLookup2
  {
    /// <summary>
    /// Mapping name-to-discretion type.
    /// </summary>
    internal static readonly IReadOnlyDictionary<string, DiscretionType> DiscretionTypeByName = new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
    {
      { "AMOUNT", DiscretionType.CompanyFinancial }
    };
  }
}
