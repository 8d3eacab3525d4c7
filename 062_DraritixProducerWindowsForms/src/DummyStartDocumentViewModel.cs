/*
 * Fills the start page model with fixed sample content: one group titled "Title" that holds two
 * actions, each with a single provider that has no icon and no action. Only the first action loads
 * an icon image, through the shared utility, from a fixed file path; the second leaves Icon null.
 * No action has its Action delegate set, so selecting an action or clicking a provider here does
 * nothing.
 */
#nullable enable
using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms;


public class DummyStartDocumentViewModel : StartDocumentViewModel
{
    public DummyStartDocumentViewModel(GlobalState owner, ExecutionOptions executionOptions) : base(owner, executionOptions)
    {
        this.Groups =
        [
            new StartDocumentGroup()
                {
                    Title = "Title",
                    Actions =
                    [
                        new(owner, executionOptions)
                        {
                            Title = "Action 1",
                            Icon = UtilityBase.Current.CreateWpfImageSourceFromResourceUri(owner, executionOptions, @"C:\ws\Draritix.Producer\src\Draritix.Producer.Windows.Forms\Resources\exact_online_32.png"),
                            ToolTip = "Tooltip 1",
                            Providers =
                            [
                                new("Provider 1", null, "ToolTip 1", null)
                            ]
                        },
                        new(owner, executionOptions)
                        {
                            Title = "Action 2",
                            Icon = null,
                            ToolTip = "Tooltip 2",
                            Providers =
                            [
                                new("Provider 2", null, "ToolTip 2", null)
                            ]
                        },
                    ]
                }
        ];
    }
}
