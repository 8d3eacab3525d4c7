/*
 * Base view model for the query tool's docked panes, adding to ViewModelBase the state a docking
 * layout reads and writes. That state is a title plus active, selected and visible flags, each
 * kept in a dependency property registered once per type without metadata. It also holds a
 * settings key that only subclasses can set, and a free Tag slot. The constructor sets the title
 * and visibility, and visibility is true unless the caller passes false.
 */
using Draritix.Basics;
using System.Windows;

namespace Draritix.Producer.Windows.Forms
{
  public class QueryToolToolPaneViewModel : ViewModelBase, 
                                            IAvalonDockToolBar, 
                                            IAvalonDockPane
  {
    private string _settingsKey;

    /// <summary>
    /// Optionally key for storing state unrelated to key type. For example, column width.
    /// </summary>
    public string SettingsKey
    {
      get
      {
        return _settingsKey;
      }
      // Protected so only derived panes choose their key, as the results pane does in its
      // constructor.
      protected set
      {
        _settingsKey = value;
      }
    }

    /// <summary>
    /// Registered under the name "Title" with this class as owner; the name must match the wrapper
    /// property, and registering the same name twice for one owner type makes WPF throw.
    /// </summary>
    public static readonly DependencyProperty TitleProperty =
      DependencyProperty
        .Register("Title", typeof(string), typeof(QueryToolToolPaneViewModel));

    public string Title
    {
      get
      {
        return GetValue<string>(TitleProperty);
      }
      set
      {
        SetValue(TitleProperty, value);
      }
    }

    public static readonly DependencyProperty IsActiveProperty =
      DependencyProperty
        .Register("IsActive", typeof(bool), typeof(QueryToolToolPaneViewModel));

    public bool IsActive
    {
      get
      {
        return GetValue<bool>(IsActiveProperty);
      }
      set
      {
        SetValue(IsActiveProperty, value);
      }
    }

    public static readonly DependencyProperty IsSelectedProperty =
      DependencyProperty
        .Register("IsSelected", typeof(bool), typeof(QueryToolToolPaneViewModel));

    public bool IsSelected
    {
      get
      {
        return GetValue<bool>(IsSelectedProperty);
      }
      set
      {
        SetValue(IsSelectedProperty, value);
      }
    }

    public static readonly DependencyProperty IsVisibleProperty =
      DependencyProperty
        .Register("IsVisible", typeof(bool), typeof(QueryToolToolPaneViewModel));

    public bool IsVisible
    {
      get => GetValue<bool>(IsVisibleProperty);
      set
      {
        SetValue(IsVisibleProperty, value);
      }
    }

    public QueryToolToolPaneViewModel(GlobalState      owner, 
                                      ExecutionOptions executionOptions,
                                      string           title,
                                      bool             isVisible = true)
      : base(owner, executionOptions)
    {
      Title     = title;
      IsVisible = isVisible;
    }

    /// <summary>
    /// The Windows Forms control that the Query Tool's window hosts for this pane, once it has made it.
    /// </summary>
    public object Tag { get; set; }
  }
}
