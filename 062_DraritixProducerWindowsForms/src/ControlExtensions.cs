/*
 * Extension helpers that run delegates on a control's UI thread, plus SetText, which shows text
 * with "{res:" resource markers translated and re-translates it when the connection manager
 * reports a language change. The translation state is static and shared. _control holds the
 * control last passed to SetText and _lastRequestedValue its raw text, so a language change
 * refreshes only that control. SetText hooks LanguageChanged to the status-change event and
 * Control_Disposed to the control's Disposed event. Control_Disposed unhooks both when the control
 * goes away.
 */
using System;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

[System.Runtime.Versioning.SupportedOSPlatform("windows10.0")]
public static class ControlExtensions
{
    private static Control? _control;
    private static string? _lastRequestedValue;

    /// <summary>
    /// Runs the action on the control's thread and waits for it, in the call form of the screens (with the state and
    /// execution options).
    /// </summary>
    public static void Invoke(this Control control, GlobalState owner, ExecutionOptions executionOptions, Action action)
    {
        // Control.Invoke blocks until the action has run on the control's thread.
        control.Invoke(action);
    }

    /// <summary>
    /// The value of the function, run on the control's thread.
    /// </summary>
    public static T Invoke<T>(this Control control, GlobalState owner, ExecutionOptions executionOptions, Func<T> function)
    {
        // Control.Invoke returns object, so the function's result is cast back to T.
        return (T)control.Invoke(function);
    }

    public static void SetText(GlobalState owner, ExecutionOptions executionOptions, Control control, string text)
    {
        try
        {
            DataContext.Current.GetConnectionManager(owner, executionOptions).StatusChange += LanguageChanged;
            control.Disposed += Control_Disposed;

            // Switching to another control clears the stored raw text, so Translate records the
            // new control's text instead of keeping the previous one's.
            if (!ReferenceEquals(_control, control))
                _lastRequestedValue = null;
            _control = control;
            _control.Text = Translate(owner, executionOptions, text);
        }
        catch (Exception)
        {
        }
    }

    private static void Control_Disposed(object? sender, EventArgs e)
    {
        Control disposedControl = (Control)sender!;
        GlobalState globalState = GlobalState.ForWinForms(disposedControl, nameof(Control_Disposed));
        ExecutionOptions executionOptions = ProducerExecutionOptions.GetExecutionOptions(globalState, null);

        DataContext.Current.GetConnectionManager(globalState, executionOptions).StatusChange -= LanguageChanged;
        disposedControl.Disposed -= Control_Disposed;
    }

    private static bool LanguageChanged(object sender, StatusChangeEventArgs args)
    {
        GlobalState localGlobalState = args.Owner;
        ExecutionOptions localExecutionOptions = args.ExecutionOptions;

        if (args.EventType == EventType.LanguageChanged
            && _lastRequestedValue != null)
        {
            // The stored raw text is translated on the control's thread with the owner and options
            // carried by the event.
            if (_control!.InvokeRequired)
            {
                _control.BeginInvoke(new MethodInvoker(
                    () =>
                    {
                        _control!.Text = Translate(localGlobalState, localExecutionOptions, _lastRequestedValue);
                    }));
            }
            else
            {
                _control!.Text = Translate(localGlobalState, localExecutionOptions, _lastRequestedValue);
            }
        }

        return true;
    }

    private static string Translate(GlobalState owner, in ExecutionOptions executionOptions, string stringAndOrResourceString)
    {
        string fallback = stringAndOrResourceString;

        // Empty text is returned as is and leaves the stored raw text untouched.
        if (string.IsNullOrEmpty(fallback))
            return fallback;

        bool mayNeedTranslation = !string.IsNullOrEmpty(fallback) && fallback.Contains("{res:");

        // Stored text is replaced only when none is stored or the new text has a marker: after
        // "{res:x}", setting "abc" on the same control keeps "{res:x}" for the next language
        // change.
        if (_lastRequestedValue == null || (!string.IsNullOrEmpty(fallback) && fallback.Contains("{res:")))
        {
            _lastRequestedValue = stringAndOrResourceString;
        }

        if (mayNeedTranslation)
        {
            return Helpers.Translations.GetTranslation(owner, executionOptions, fallback);
        }

        return fallback;
    }
}
