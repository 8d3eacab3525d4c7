/*
 * Code-behind for a progress-card resource dictionary. Its click handlers read the
 * ProgressGraphNodeViewModel from the clicked element's DataContext. They then walk up the visual
 * tree to the nearest QueryToolProgressView and call ShowCardMenu, FoldCard or ShowMerged on it. A
 * click is ignored when the sender is not a FrameworkElement, its DataContext is not a node, or no
 * such view is found above it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draritix.Producer.Windows.Forms
{
  public partial class ProgressCards : ResourceDictionary
  {
    public ProgressCards()
    {
      InitializeComponent();
    }

    private void CardMenuButton_Click(object sender, RoutedEventArgs e)
    {
      if (!(sender is FrameworkElement buttonElement) ||
          !(buttonElement.DataContext is ProgressGraphNodeViewModel node))
      {
        return;
      }

      QueryToolProgressView ?voortgang =
        FindAncestor<QueryToolProgressView>(buttonElement);

      voortgang?.ShowCardMenu(buttonElement, node);
    }

    private void CardChevronButton_Click(object sender, RoutedEventArgs e)
    {
      if (!(sender is FrameworkElement buttonElement) ||
          !(buttonElement.DataContext is ProgressGraphNodeViewModel node))
      {
        return;
      }

      QueryToolProgressView ?voortgang =
        FindAncestor<QueryToolProgressView>(buttonElement);

      voortgang?.FoldCard(node);
    }

    private void CardMergedBadge_Click(object sender, RoutedEventArgs e)
    {
      if (!(sender is FrameworkElement buttonElement) ||
          !(buttonElement.DataContext is ProgressGraphNodeViewModel node))
      {
        return;
      }

      QueryToolProgressView ?voortgang =
        FindAncestor<QueryToolProgressView>(buttonElement);

      voortgang?.ShowMerged(node);
    }

    /// <summary>
    /// Checks the starting element itself first, so a match on the child is returned directly. The
    /// method returns null once the walk passes the root without a match.
    /// </summary>
    private static T FindAncestor<T>(DependencyObject child)
      where T : DependencyObject
    {
      while (child != null)
      {
        if (child is T typeMatch)
        {
          return typeMatch;
        }

        child = VisualTreeHelper.GetParent(child);
      }

      return null;
    }
  }
}
