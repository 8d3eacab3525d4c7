/*
 * Keeps the set of server-side filters for one object and resolves an incoming field name to one
 * of them. Lookups ignore case and check each filter's own name before its alternative names. It
 * also renders the filter names and default values as a text list for documentation.
 * ServerSideFilter does not override equality, so the set tells entries apart by reference, and
 * two filters with the same name are both kept.
 */
using Draritix.Basics;

using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Draritix.Data;

/// <summary>
/// Filters which can be passed down to browsing or accessing a particular object.
/// </summary>
public class ServerSideFilters : HashSet<ServerSideFilter>
{
    #region Constructors

    public ServerSideFilters()
        : base()
    {
    }

    public ServerSideFilters(IEnumerable<ServerSideFilter> filters)
        : this()
    {
        // Each filter goes through Add, so passing the same instance twice stores it once.
        foreach (ServerSideFilter filter in filters)
        {
            this.Add(filter);
        }
    }

    #endregion Constructors

    /// <summary>
    /// Only primary names count here; a field matching just an alternative name gives false, unlike
    /// TryGetServerSideFilter.
    /// </summary>
    public bool IsServerSideFilterField(string fieldName) =>
      !string.IsNullOrEmpty(fieldName) &&
      this.Select(c => c.Name).Contains(fieldName, StringComparer.OrdinalIgnoreCase);

    public bool TryGetServerSideFilter(GlobalState owner, ExecutionOptions executionOptions, string filterFieldName, 
      [NotNullWhen(true)] out ServerSideFilter? serverSideFilter)
    {
      if (string.IsNullOrEmpty(filterFieldName))
        throw new DraritixSystemException(owner, executionOptions, "itgenssr001", "Missing filter field name.");

      serverSideFilter = this.
        Where
        (c => string.Equals(c.Name, filterFieldName, StringComparison.OrdinalIgnoreCase)).
        FirstOrDefault();

      if (serverSideFilter == null)
      {
        // Alternative names are searched only when no primary name matched, so a filter's own name
        // wins over another filter's alternative name.
        serverSideFilter = this.
          FirstOrDefault
          (c => c.DeviatingNames?.Any(c => string.Equals(c, filterFieldName, StringComparison.OrdinalIgnoreCase)) == true);
      }

      return serverSideFilter != null;
    }

    public string GetDocumentation(string separator = "\r\n- ")
    {
        // The initial capacity is an estimate of 32 characters per filter; the builder still grows
        // as needed.
        StringBuilder result = new StringBuilder(this.Count * 32);
        foreach (ServerSideFilter serverSideFilter in this)
        {
            result.AppendFormatSeparated(serverSideFilter.Name, separator);
            // A default value is shown after the name, so a filter "year" with default 2020
            // renders as "year (2020 )".
            if (serverSideFilter.DefaultValue != null)
            {
                result.Append(" (");
                result.Append(serverSideFilter.DefaultValue);
                result.Append(" )");
            }
        }

        return result.ToString();
    }
}
