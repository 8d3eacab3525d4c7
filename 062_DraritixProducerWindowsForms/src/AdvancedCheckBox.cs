/*
 * Check-box counterpart of the translating button: assigning Text keeps the untranslated string
 * and shows its translation when it holds a "{res:" marker. Each language-change status event
 * re-assigns the stored string, so it is translated again. Subscribing to the connection manager's
 * status events is wrapped, so a failure is only traced as a warning and construction still
 * completes.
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
/// Advanced check box speaking the Draritix language.
/// </summary>
public class AdvancedCheckBox : CheckBox
{
    #region Declarations

    // Declarations.

    private GlobalState _globalState;
    private ExecutionOptions _executionOptions;
    /// <summary>
    /// Untranslated text to re-apply on a language change; null until a text is stored.
    /// </summary>
    private string _originalText;

    #endregion

    #region Environment methods.

    /// <summary>
    /// Constructor.
    /// </summary>

    public AdvancedCheckBox() : base()
    {
        _globalState =
            GlobalState.ForWinForms(this, nameof(AdvancedCheckBox));

        _executionOptions =
            ProducerExecutionOptions
                .GetExecutionOptions(
                    _globalState, null);

        // If getting the connection manager or subscribing throws, construction continues and the
        // exception is only traced with level Warning.
        try
        {
            ((DataContextBase)DataContext.Current)
                .GetConnectionManager(_globalState, _executionOptions)
                .StatusChange += EventHandler;

            Disposed += EventHandler;
        }
        catch (Exception e)
        {
            DraritixTrace.WriteLine(
                _globalState,
                _executionOptions,
                StringifyFormat.FormatSafe("Ignoring exception {0}", e),
                "itgenacx001",
                loggingLevel: LoggingLevel.Warning);
        }
    }

    /// <summary>
    /// Disposed handler: removes the status subscription and itself, so the connection manager's
    /// event stops referencing this control.
    /// </summary>
    private void EventHandler(object sender, EventArgs ea)
    {
        ((DataContextBase) DataContext.Current).GetConnectionManager(_globalState, _executionOptions).StatusChange
            -= EventHandler;

        Disposed -= EventHandler;
    }

    #endregion

    #region Methods.

    private void SetEnterpriseText()
    {
        if (_originalText != null)
        {
            Text = _originalText;
        }
    }

    /// <summary>
    /// On a language change, re-assigns the stored text through the Text setter, via BeginInvoke
    /// when called off the UI thread. Any other event type is ignored, and true is returned for
    /// all.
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

    #endregion

    public override string Text {
        get => base.Text;
        [param: AllowNull]
        set
        {
            string newText = value ?? string.Empty;

            // Example: "{res:accept}" is stored and, outside the designer, displayed translated;
            // plain text is stored only when nothing is stored yet.
            bool includesEnterpriseText = !string.IsNullOrEmpty(newText) && newText.Contains("{res:");

            // Always store when there is an enterprise text and the user does not explicitly define the original
            // text inside the designer.

            if (_originalText == null || includesEnterpriseText)
            {
                _originalText = value;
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
    /// Whether serialization should be used for the current form state.
    /// </summary>
    /// <returns>True is serialization required. Always false here.</returns>
    public bool ShouldSerializeText()
    {
        // False keeps the designer from writing Text into generated code.
        return false;
    }
}
