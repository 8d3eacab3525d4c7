/*
 * Exposes a title, an explanation and a list of configuration items as WPF dependency properties,
 * so bound views are notified when any of them changes.
 */
using System.Windows;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace Draritix.Producer.Windows.Forms
{
public class ConfigureViewModel : ViewModelBase
{
    public ConfigureViewModel()
    {
      // The Items setter is private and its registration sets no default, so Items stays null
      // unless it is created here.
      Items = new ObservableCollection<ConfigureItem>();
    }

    /// <summary>
    /// Registered without metadata, so the default is null and no change callback runs.
    /// </summary>
    public static readonly DependencyProperty TitleProperty =
     DependencyProperty.Register("Title", typeof(string), typeof(ConfigureViewModel));

    public string Title
    {
      get
      {
        return (string)GetValue(TitleProperty);
      }

      set
      {
        SetValue(TitleProperty, value);
      }
    }

    public static readonly DependencyProperty ExplanationProperty =
     DependencyProperty.Register("Explanation", typeof(string), typeof(ConfigureViewModel));

    public string Explanation
    {
      get
      {
        return (string)GetValue(ExplanationProperty);
      }

      set
      {
        SetValue(ExplanationProperty, value);
      }
    }

    public static readonly DependencyProperty ItemsProperty =
     DependencyProperty.Register("Items", typeof(ObservableCollection<ConfigureItem>), typeof(ConfigureViewModel));

    public ObservableCollection<ConfigureItem> Items
    {
      get
      {
        return (ObservableCollection<ConfigureItem>)GetValue(ItemsProperty);
      }

      // Callers cannot replace the collection; they change its contents, which
      // ObservableCollection reports to bindings itself.
      private set
      {
        SetValue(ItemsProperty, value);
      }
    }
}
}
