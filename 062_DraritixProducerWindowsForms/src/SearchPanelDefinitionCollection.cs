using Draritix.Data;
using Draritix.Basics;
using System.Collections.Generic;


namespace Draritix.Producer.Windows.Forms;
/// <summary>   Collection of search panel definitions.    </summary>
public class SearchPanelDefinitionCollection : List<SearchPanelDefinition>
{
  /// <summary>   Adds a new tab.    </summary>
  /// <param name="checkTabShow">     (Optional) The check tab show. </param>
  /// <param name="isDefault">        (Optional) true to is default. </param>
  public void Add<T>(CheckTabShowEventHandler? checkTabShow = null, bool isDefault = false)
  {
    // Only the type is recorded; no instance is created. T has no constraint, so any type is
    // accepted.
    Add(new SearchPanelDefinition(typeof(T), checkTabShow, isDefault));
  }
}
