using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// The protection of the information that the WPF windows show (RibbonWindowBase applies it for each window): the user's
/// privacy setting, read when a window is created, keeps the window out of screen captures and shares once its handle
/// exists.
/// </summary>
public static class InformationProtectionPolicy
{
    /// <summary>
    /// Whether the windows are kept out of screen captures, as the user's setting was read last.
    /// </summary>
    public static bool ProtectWindows { get; private set; }

    private static ExecutionOptions executionOptionsApplied;

    /// <summary>
    /// Reads the user's privacy setting for the windows that are created next.
    /// </summary>
    public static void Apply(GlobalState owner, ExecutionOptions executionOptions)
    {
        executionOptionsApplied = executionOptions;

        ProtectWindows = ProductUserSettings.GetCurrent(owner, executionOptions).EnablePrivacyMode;
    }

    /// <summary>
    /// Keeps the window out of screen captures as the policy says, once its handle exists.
    /// </summary>
    public static void EnableInformationProtectionPolicy(this Window window)
    {
        window.SourceInitialized += (sender, e) =>
        {
            GlobalState owner = GlobalState.ForWpf(window, nameof(EnableInformationProtectionPolicy));

            UtilityBase.Current.SetPrivacyModeForHandle(owner, executionOptionsApplied, new WindowInteropHelper(window).Handle, ProtectWindows);
        };
    }

    /// <summary>
    /// Moves the keyboard focus to the first element of the window that takes input; false when there is none.
    /// </summary>
    public static bool SetFocusOnFirstInputElement(this Window window)
    {
        return window.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
    }

    /// <summary>
    /// Moves the keyboard focus to the first focusable element of the type below the element, in the order of the visual
    /// tree; false when there is none.
    /// </summary>
    public static bool SetFocusOnFirstInputElement<T>(this System.Windows.Media.Visual element) where T : System.Windows.Media.Visual, IInputElement
    {
        int childCount = System.Windows.Media.VisualTreeHelper.GetChildrenCount(element);

        for (int index = 0; index < childCount; index++)
        {
            if (System.Windows.Media.VisualTreeHelper.GetChild(element, index) is System.Windows.Media.Visual child)
            {
                if (child is T inputElement && inputElement.Focusable)
                {
                    FocusManager.SetFocusedElement(element, inputElement);
                    return true;
                }

                if (child.SetFocusOnFirstInputElement<T>())
                {
                    return true;
                }
            }
        }

        return false;
    }
}
