/*
 * A WinForms button that translates its text. Assigning Text keeps the untranslated string and
 * shows the translation of any text holding a "{res:" marker. Each language-change status event
 * re-assigns the stored string, so it is translated again. The constructor subscribes to the
 * connection manager's status events, and that subscription is removed when the button is
 * disposed.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Base.Implementation;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Advanced button speaking the Draritix language.
/// </summary>
public class AdvancedButton : Button
{
    // Declarations.

    private readonly GlobalState _globalState;
    private readonly ExecutionOptions _executionOptions;
    /// <summary>
    /// Untranslated text to re-apply on a language change. It holds the first text ever assigned or
    /// the latest one with a "{res:" marker, and stays null until Text is first set.
    /// </summary>
    private string _originalText;

    /// <summary>
    /// Constructor.
    /// </summary>

    public AdvancedButton() 
        : base()
    {
        _globalState =
            GlobalState.ForWinForms(this, nameof(AdvancedButton));

        _executionOptions =
            ProducerExecutionOptions
                .GetExecutionOptions(
                    _globalState, null);

        ((DataContextBase)DataContext.Current)
            .GetConnectionManager(_globalState, _executionOptions)
            .StatusChange += EventHandler;

        Disposed += EventHandler;
    }

    /// <summary>
    /// Disposed handler: removes the status subscription and itself, so the connection manager's
    /// event stops referencing this button.
    /// </summary>
    private void EventHandler(object sender, EventArgs ea)
    {
        ((DataContextBase) DataContext.Current).GetConnectionManager(_globalState, _executionOptions).StatusChange
            -= EventHandler;

        Disposed -= EventHandler;
    }

    private void SetEnterpriseText()
    {
        if (_originalText != null)
        {
            Text = _originalText;
        }
    }

    /// <summary>
    /// On a language change, re-assigns the stored text through the Text setter, using BeginInvoke
    /// when called off the UI thread. Other event types are ignored, and true is returned in every
    /// case.
    /// </summary>
    private bool EventHandler(object sender, StatusChangeEventArgs e)
    {
        if (e.EventType == EventType.LanguageChanged)
        {
            if (_originalText != null)
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new MethodInvoker(SetEnterpriseText));
                }
                else
                {
                    SetEnterpriseText();
                }
            }
        }

        return true;
    }

    public override string Text {
        get => base.Text;

        [param: AllowNull]
        set
        {
            string newText = value ?? string.Empty;

            // Example: "{res:ok}" is stored and, outside the designer, replaced by its
            // translation. "Cancel" is shown as is and is stored only if nothing was stored
            // before.
            bool includesEnterpriseText = !string.IsNullOrEmpty(newText) && newText.Contains("{res:");

            // Always store when there is an enterprise text and the user does not explicitly define the original
            // text inside the designer.

            if (_originalText == null || includesEnterpriseText)
            {
                _originalText = newText;
            }

            if (!this.DesignMode && includesEnterpriseText)
            {
                newText =
                    ((ITranslator)Helpers
                        .Translations)
                        .GetTranslation(_globalState, _executionOptions, newText);

            }

            if (!string.Equals(base.Text, newText))
            {
                base.Text = newText;
            }
        }
    }

    /// <summary>
    /// False keeps the designer from writing Text into generated code.
    /// </summary>
    public bool ShouldSerializeText()
    {
        return false;
    }
}
