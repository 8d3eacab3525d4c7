/*
 * Turns a bound sequence of view models into a list of UI elements, one per
 * QueryToolToolPaneViewModel, in sequence order. Each element is built once per view model and
 * kept in a dictionary owned by the converter instance, so a later conversion returns the same
 * element objects. Only the available-objects view model gets a real element, a Windows Forms list
 * hosted in WPF; every other pane view model maps to null.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Forms.Integration;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms;

public class CachedViewModelToToolPanelConverter : IValueConverter
{
    private static readonly GlobalState owner =
        GlobalState.ForAuto(nameof(CachedViewModelToToolPanelConverter));

    private static readonly ExecutionOptions executionOptions =
        ProducerExecutionOptions.GetExecutionOptions(owner, null);

    /// <summary>
    /// Keyed by view model. A value may be null for panes that have no element, and that null is
    /// cached too.
    /// </summary>
    private readonly Dictionary<QueryToolToolPaneViewModel, FrameworkElement> _toolPanelByViewModel = new Dictionary<QueryToolToolPaneViewModel, FrameworkElement>();

    public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
    {
        try
        {
            IEnumerable? vms = value as IEnumerable;

            if (vms != null)
            {
                List<FrameworkElement> elements = new List<FrameworkElement>();

                foreach (object vm in vms)
                {
                    QueryToolToolPaneViewModel toolPaneViewModel = vm as QueryToolToolPaneViewModel;

                    if (toolPaneViewModel != null)
                    {
                        FrameworkElement? element;

                        if (!_toolPanelByViewModel.TryGetValue(toolPaneViewModel, out element))
                        {
                            if (toolPaneViewModel is QueryToolAvailableObjectsViewModel)
                            {
                                AvailableObjectsList availableObjectsList = new AvailableObjectsList();
                                availableObjectsList.Activate();

                                element = new WindowsFormsHost {Child = availableObjectsList};
                            }
                            else
                            {
                                // Because null is cached and added, such a view model still puts a
                                // null entry into the returned list.
                                element = null;
                            }

                            _toolPanelByViewModel.Add(toolPaneViewModel, element);
                        }

                        elements.Add(element);
                    }
                }

                return elements;
            }
        }
        catch (System.Exception e)
        {
            // A failure goes to the error helper, and the method falls through to return null, the
            // same result as for a value that is not enumerable.
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
        }

        return null;
    }

    public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
    {
        throw new DraritixSystemException(owner, executionOptions, nameof(DraritixProducerMessages.itgencvr001), "Not available.");
    }
}
