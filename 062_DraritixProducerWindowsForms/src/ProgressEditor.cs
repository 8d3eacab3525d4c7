using System.Windows;
using System.Windows.Media;

using Nodify;

using Draritix.Producer.Data;

using AutomationProperties = System.Windows.Automation.AutomationProperties;
using AutomationPeer       = System.Windows.Automation.Peers.AutomationPeer;


namespace Draritix.Producer.Windows.Forms;
/// <summary>
/// Nodify canvas for the Progress Drawer, with its own automation peer and an automation name on the decorator canvas.
/// </summary>
public sealed class ProgressEditor : NodifyEditor
{
  private DecoratorsControl decorators;

  /// <summary>
  /// The decorator canvas: the visual parent of all drawn node controls.
  /// </summary>
  internal DecoratorsControl Decorators
  {
    get => decorators;
    private set => decorators = value;
  }

  /// <summary>
  /// Looks up the decorator canvas once the control template has been applied and names it for automation.
  /// </summary>
  public override void OnApplyTemplate()
  {
    base.OnApplyTemplate();
    // The template parts only exist after base.OnApplyTemplate, so the lookup has to follow it and
    // is repeated on every template change.
    Decorators = FindDecorators(this);

    // A template without a decorator canvas simply leaves Decorators null.
    if (Decorators != null)
    {
      AutomationProperties.SetName(Decorators, Draritix.Producer.Data.DataContext.Current.Translations.fenladex_querytool_progress_lines);
    }
  }

  /// <summary>
  /// The automation peer of the editor.
  /// </summary>
  protected override AutomationPeer OnCreateAutomationPeer()
  {
    return new Automation.ProgressEditorAutomationPeer(this);
  }

  /// <summary>
  /// Finds the first decorator canvas in the visual tree below the given element, without descending into an <see cref="ItemContainer"/>.
  /// </summary>
  private static DecoratorsControl FindDecorators(DependencyObject element)
  {
    int elementCount = VisualTreeHelper.GetChildrenCount(element);

    for (int elementIndex = 0; elementIndex < elementCount; elementIndex++)
    {
      DependencyObject child = VisualTreeHelper.GetChild(element, elementIndex);

      if (child is DecoratorsControl found)
      {
        return found;
      }

      // Node containers are skipped, so a canvas inside a node's own template is never picked up;
      // the search is depth first and returns the first match.
      if (child is not ItemContainer)
      {
        DecoratorsControl foundInserted = FindDecorators(child);

        if (foundInserted != null)
        {
          return foundInserted;
        }
      }
    }

    return null;
  }
}
