using System;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Is raised when a button is clicked.
  /// </summary>
  public class SearchBaseButtonClickedEventArgs : EventArgs
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="searchPanelBase">The search panel base.</param>
    /// <param name="entityField">The entity field for which the search field is clicked.</param>
    public SearchBaseButtonClickedEventArgs(ISearchPanelBase searchPanelBase, EntityField entityField)
    {
      // Handlers read EntityField to learn which search field's button was clicked. Neither value
      // can be replaced after construction, and no null check is made.
      SearchPanelBase = searchPanelBase;
      EntityField = entityField;
    }

    /// <summary>
    /// Get the search panel.
    /// </summary>
    public ISearchPanelBase SearchPanelBase { get; private set; }

    /// <summary>
    /// Get the entityField which is clicked.
    /// </summary>
    public EntityField EntityField { get; private set; }
  }
}
