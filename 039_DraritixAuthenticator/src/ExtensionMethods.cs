using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace Draritix.Authenticator
{
  /// <summary>
  /// Extension methods for WPF elements.
  /// </summary>
  public static class ExtensionMethods
  {
    /// <summary>
    /// Sets the focus on the first focusable descendant of the requested type.
    /// </summary>
    /// <param name="element">Element to search below.</param>
    /// <returns>True when an element received the focus.</returns>
    public static bool SetFocusOnFirstInputElement<T>(this Visual element) where T : Visual, IInputElement
    {
      // Depth-first search: each child is tested before its own descendants, so the first match in
      // visual tree order wins.
      var childCount = VisualTreeHelper.GetChildrenCount(element);

      for (var index = 0; index < childCount; index++)
      {
        if (VisualTreeHelper.GetChild(element, index) is Visual child)
        {
          if (child is T inputElement && inputElement.Focusable)
          {
            // Sets logical focus within the focus scope of the element searched from, not of the
            // matching child.
            FocusManager.SetFocusedElement(element, inputElement);
            return true;
          }

          // Recursing through children that are not T or not focusable lets nested controls be
          // found.
          if (child.SetFocusOnFirstInputElement<T>())
          {
            return true;
          }
        }
      }

      return false;
    }
  }
}
