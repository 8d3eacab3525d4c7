/*
 * A tool pane view model that passes a translated caption and a true flag to its base, fixes its
 * settings key, and stores an AvailableObjectsList that internal code can read and replace.
 */
using Draritix.Basics;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

public class QueryToolAvailableObjectsViewModel : QueryToolToolPaneViewModel
{
    private AvailableObjectsList availableObjects;

    public QueryToolAvailableObjectsViewModel(GlobalState owner, ExecutionOptions executionOptions)
        : base(owner, executionOptions, DataContext.Current.Translations.fenladex_available_objects, true)
    {
        // This key is a constant string, so every instance of this pane uses the same settings
        // key.
        SettingsKey = "AvailableObjects";
    }

    internal AvailableObjectsList AvailableObjects
    {
        get
        {
            return availableObjects;
        }

        set
        {
            availableObjects = value;
        }
    }
}
