using System.Data.Common;
using System.Linq;

using Draritix.Data.Providers.Rest;

using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.TeamleaderFocus;

/// <summary>
///   Represents a parameter to a filter which has source (possibly scalar subquery), from and to date parameters.
/// </summary>
public class TeamleaderFocusDateFilterToTableFunctionParameter
  : SimpleFilterToTableFunctionParameter
{
  /// <summary>
  /// Set only in the constructor; IncludeTime and AdditionalInformation both read it.
  /// </summary>
  private readonly bool _isIncludeTime;

  /// <summary>
  ///   Initializes a new instance of the <see cref="TeamleaderFocusDateFilterToTableFunctionParameter" /> class.
  /// </summary>
  /// <param name="sourceColumnName">Column to filter.</param>
  /// <param name="fromParameterName">Parameter name for start of range.</param>
  /// <param name="toParameterName">Parameter name for end of range.</param>
  /// <param name="includeTime">Whether the date has time. Otherwise filter for entire day.</param>
  public TeamleaderFocusDateFilterToTableFunctionParameter(
      string sourceColumnName,
      string fromParameterName,
      string toParameterName,
      bool includeTime,
      string documentation = null)
    : base(sourceColumnName, fromParameterName, toParameterName, documentation)
  {
    // False means the filter covers whole days instead of exact times.
    _isIncludeTime = includeTime;
  }

  /// <summary>
  ///   Whether the date has time. Otherwise a filter is applied to entire day.
  /// </summary>
  public bool IncludeTime => _isIncludeTime;

  /// <summary>
  ///   Additional information about the parameter.
  /// </summary>
  public override string AdditionalInformation {
    get {
      // A bool formats as True or False, so this reads "Include time: True" or "Include time:
      // False".
      return $"Include time: {IncludeTime}";
    }
  }
}
