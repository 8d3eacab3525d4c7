using System;
using System.Text;

using static Draritix.Basics.ExtensionMethods;

namespace Draritix.Data;

/// <summary>
/// Extra context for events on data.
/// </summary>
public class EventContext
{
  /// <summary>
  /// Key of an object.
  /// </summary>
  public string NaturalKey { get; set; }

  /// <summary>
  /// Duration of the action.
  /// </summary>
  public TimeSpan? Duration { get; set; }

  /// <summary>
  /// Name of the action, e.g. <c>IdentifyRow</c> or <c>Load</c>.
  /// </summary>
  public string ActionName { get; set; }

  /// <summary>
  /// Name of the table the object belonged to.
  /// </summary>
  public string TableName { get; set; }

  /// <summary>
  /// Alias of the data container the subject data feed is hosted in.
  /// </summary>
  public string DataContainerAlias { get; set; }

  /// <summary>
  /// Name of the bundle providing the feeds of the data feed provider the action occurred on, for instance 'Draritix.Data.Provider.Oracle',
  /// case-sensitive.
  /// </summary>
  public string ProviderName { get; set; }

  /// <summary>
  /// Formatted as separated string, for instance used in logging.
  /// </summary>
  /// <returns>Description of context.</returns>
  public override string ToString()
  {
    // Only filled values are joined with ", ", so an empty context gives an empty string. Example:
    // Load, Orders, 1,234 ms.
    StringBuilder unparsedInBrackets = new StringBuilder(128);

    if (!string.IsNullOrEmpty(ActionName))
    {
      unparsedInBrackets.AppendSeparated(ActionName, ", ");
    }

    if (!string.IsNullOrEmpty(NaturalKey))
    {
      unparsedInBrackets.AppendSeparated(NaturalKey, ", ");
    }

    if (!string.IsNullOrEmpty(TableName))
    {
      unparsedInBrackets.AppendSeparated(TableName, ", ");
    }

    if (!string.IsNullOrEmpty(DataContainerAlias))
    {
      unparsedInBrackets.AppendSeparated(DataContainerAlias, ", ");
    }

    if (!string.IsNullOrEmpty(ProviderName))
    {
      unparsedInBrackets.AppendSeparated(ProviderName, ", ");
    }

    // The " ms" unit is appended without separator; duration is rounded to whole milliseconds in
    // the current culture.
    if (Duration != null)
    {
      unparsedInBrackets.AppendSeparated(Duration.Value.TotalMilliseconds.ToString("N0"), ", ");
      unparsedInBrackets.Append(" ms");
    }

    return unparsedInBrackets.ToString();
  }
}
