/*
 * Picks PlatformTemplate only when the item is a ProgressGraphNodeViewModel whose Kind is
 * Platform. Every other item, including null or another type, gets StepTemplate.
 */
using System.Windows;
using System.Windows.Controls;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Chooses between the step-card and platform-card DataTemplates based on node kind.
  /// </summary>
  public sealed class ProgressCardTemplateSelector : DataTemplateSelector
  {
    /// <summary>
    /// Either template is null until it is assigned, and in that case null is returned as is.
    /// </summary>
    public DataTemplate StepTemplate { get; set; }
    public DataTemplate PlatformTemplate { get; set; }

    public override DataTemplate SelectTemplate(object item,
                                                DependencyObject container)
    {
      if (item is ProgressGraphNodeViewModel node && node.Kind == Draritix.Basics.ProgressOperatorKind.Platform)
      {
        return PlatformTemplate;
      }

      return StepTemplate;
    }
  }
}
