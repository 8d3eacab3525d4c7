/*
 * A hash set of filters that resolves field names case-insensitively, first against each Name and
 * then against each filter's DeviatingNames. It also renders the filters as a documentation list.
 */
namespace Draritix.Data;

public class ServerSideFilters : HashSet<ServerSideFilter>
{
  public ServerSideFilters() : base() { }

  public ServerSideFilters(IEnumerable<ServerSideFilter> filters) : this()
  {
    foreach (ServerSideFilter filter in filters)
    {
      Add(filter);
    }
  }

  /// <summary>
  /// A null or empty name returns false rather than throwing, unlike TryGetServerSideFilter. Only
  /// Name is checked here, not DeviatingNames.
  /// </summary>
  public bool IsServerSideFilterField(string? fieldName)
  {
    if (string.IsNullOrEmpty(fieldName))
    {
      return false;
    }

    return this.Select(_ => _.Name).Contains(fieldName, StringComparer.OrdinalIgnoreCase);
  }

  public bool TryGetServerSideFilter(GlobalState owner, ExecutionOptions executionOptions, string filterFieldName, out ServerSideFilter serverSideFilter)
  {
    if (string.IsNullOrEmpty(filterFieldName))
    {
      throw new DraritixSystemException(
        owner, executionOptions, "itgenssr001",
        "Missing filter field name.");
    }

    // An exact name match, ignoring case, wins over any deviating name. Among several matches, the
    // first in the set's enumeration order is taken.
    serverSideFilter = this.Where(_ => string.Equals(_.Name, filterFieldName, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
    if (serverSideFilter == null) // No case matching, check other names.
    {
      // A filter "Top" with deviating name "Limit" misses the first step for "limit" but matches
      // here.
      serverSideFilter = this.Where(_ => _?.DeviatingNames?.Any(_ => string.Equals(_, filterFieldName, StringComparison.OrdinalIgnoreCase)) ?? false).FirstOrDefault();
    }

    return serverSideFilter != null;
  }

  public string GetDocumentation(string separator = "\r\n- ")
  {
    StringBuilder sb = new StringBuilder(this.Count * 32);
    foreach (ServerSideFilter serverSideFilter in this)
    {
      sb.AppendFormatSeparated(serverSideFilter.Name, separator);
      // A default of 10 renders as "Top (10 )".
      if (serverSideFilter.DefaultValue != null)
      {
        sb.Append(" (");
        sb.Append(serverSideFilter.DefaultValue);
        sb.Append(" )");
      }
    }

    return sb.ToString();
  }
}
