/*
 * Pairs an id field name with a value field name; both stay settable after construction.
 */
using System.Data.Common;

namespace Draritix.Data.Providers.TeamleaderFocus;

class TeamleaderFocusCustomFieldSetTable
{
  /// <summary>
  /// Both names are stored exactly as given, with no null or empty check.
  /// </summary>
  public TeamleaderFocusCustomFieldSetTable(string idFieldName, string valueFieldName)
  {
    IdFieldName = idFieldName;
    ValueFieldName = valueFieldName;
  }

  public string IdFieldName { get; set; }

  public string ValueFieldName { get; set; }
}
