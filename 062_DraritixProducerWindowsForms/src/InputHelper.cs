/*
 * Attached SelectOnFocus property: when set to true on an element, it hooks that element's
 * GotFocus event so a focusing password box or text box selects all of its text. The change
 * callback adds or removes one shared static handler, and SetSelectOnFocus and GetSelectOnFocus
 * are the accessor pair XAML uses.
 */
using System.Windows;
using System.Windows.Controls;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// https://stackoverflow.com/a/1179700/9534381
  /// </summary>
  public static class InputHelper
  {
    public static readonly DependencyProperty SelectOnFocusProperty =
      DependencyProperty.RegisterAttached(
        "SelectOnFocus",
        typeof(bool),
        typeof(InputHelper),
        new PropertyMetadata(
          false,
          OnSelectOnFocusChanged));

    private static void OnSelectOnFocusChanged(
      DependencyObject d,
      DependencyPropertyChangedEventArgs e)
    {
      var oldValue = (bool)e.OldValue;
      var newValue = (bool)e.NewValue;

      // Targets that are not a UIElement are ignored silently; the property value is still stored,
      // but nothing reacts to focus.
      if (!(d is UIElement uiElement))
        return;

      // The handler is removed only when the old value was true and added only when the new value
      // is true, so an element carries at most one subscription however often the flag toggles.
      if (oldValue)
      {
        uiElement.GotFocus -= HandleGotFocus;
      }

      if (newValue)
      {
        uiElement.GotFocus += HandleGotFocus;
      }
    }

    private static void HandleGotFocus(
      object sender,
      RoutedEventArgs e)
    {
      if (sender is PasswordBox passwordBox)
      {
        passwordBox.SelectAll();
        return;
      }

      if (sender is TextBox textBox)
      {
        textBox.SelectAll();
      }
    }

    public static void SetSelectOnFocus(
      DependencyObject dp,
      bool value)
    {
      dp.SetValue(SelectOnFocusProperty, value);
    }

    public static bool GetSelectOnFocus(
      DependencyObject dp)
    {
      return (bool)dp.GetValue(SelectOnFocusProperty);
    }
  }
}
