/*
 * A Label that translates text containing "{res:" resource markers at run time. It can also show
 * numeric or date text through a format string, or show it as an amount with the connection's
 * currency symbol. Every assignment runs through the Text setter, which keeps the raw string in
 * _string. RestoreOriginalText can then push that string through the setter again, so
 * TranslationChanged re-translates it when the language changes. Format and IsCurrency only affect
 * text assigned after they are set.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;

using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

#nullable enable

namespace Draritix.Producer.Windows.Forms;

[System.Runtime.Versioning.SupportedOSPlatform("windows10.0")]
public class AdvancedLabel : Label
{
    private readonly GlobalState _globalState;
    private readonly ExecutionOptions _executionOptions;

    private bool _controlIsCreated;
    private const string DefaultCurrencyDecimals = "N2";

    /// <summary>
    /// Raw text as assigned, before translation and formatting; it stays null until a non-null
    /// value is assigned.
    /// </summary>
    private string? _string;
    private string? _format;
    private bool _isCurrency;

    public AdvancedLabel()
    {
        _globalState = GlobalState.ForWinForms(this, "AdvancedLabel");
        _executionOptions = ProducerExecutionOptions.GetExecutionOptions(_globalState, null);
    }

    protected override void OnHandleCreated(EventArgs e)
    {
        base.OnHandleCreated(e);

        try
        {
            _controlIsCreated = true;
        }
        catch (Exception)
        {
        }
    }


    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
    }

    public override string Text
    {
        get => base.Text;

        [param: AllowNull]
        set
        {
            string effectiveValue = value ?? string.Empty;

            bool mayNeedTranslation = !string.IsNullOrEmpty(effectiveValue) && effectiveValue.Contains("{res:");

            // The first assignment is always kept, and later ones replace it only if they carry a
            // resource marker: after "{res:x}", assigning "abc" leaves _string as "{res:x}".
            if (_string == null || mayNeedTranslation)
            {
                _string = value;
            }

            if (!DesignMode && mayNeedTranslation)
            {
                effectiveValue = Helpers.Translations.GetTranslation(_globalState, _executionOptions, effectiveValue);
            }

            if (_isCurrency)
            {
                // Without a Format, parsable currency text gets two decimals, so under en-US
                // culture "1234.5" becomes "1,234.50"; with a Format set, currency text is not
                // reformatted here, only prefixed.
                if (string.IsNullOrEmpty(_format)
                    && decimal.TryParse(effectiveValue, out var parsedDecimal))
                {
                    effectiveValue = parsedDecimal.ToString(DefaultCurrencyDecimals);
                }

                string currency = DataContext.Current.GetConnectionManager(_globalState, _executionOptions).CurrencySymbol;

                // The symbol goes in front with a space, giving "$ 1,234.50"; empty text stays
                // empty instead of showing a lone symbol.
                if (!string.IsNullOrEmpty(currency) && !string.IsNullOrEmpty(effectiveValue))
                {
                    effectiveValue = StringifyFormat.FormatSafe("{0} {1}", currency, effectiveValue);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(_format))
                {
                    // Decimal parsing is tried before date parsing, so text that parses as both is
                    // formatted as a number; text matching neither is shown unchanged.
                    if (decimal.TryParse(effectiveValue, out var parsedDecimal))
                    {
                        effectiveValue = parsedDecimal.ToString(_format);
                    }
                    else if (DateTime.TryParse(effectiveValue, out var parsedDateTime))
                    {
                        effectiveValue = parsedDateTime.ToString(_format);
                    }
                }
            }

            if (!string.Equals(base.Text, effectiveValue))
            {
                base.Text = effectiveValue;
            }
        }
    }

    private void RestoreOriginalText()
    {
        // Assigning through Text rather than base.Text re-runs translation and formatting, so the
        // stored marker text resolves in the language now active.
        if (_string != null)
        {
            Text = _string;
        }
    }

    /// <summary>
    /// Raised off the UI thread, it queues the refresh with BeginInvoke and does not wait; it
    /// returns true in every case.
    /// </summary>
    private bool TranslationChanged(object _, StatusChangeEventArgs args)
    {
        if (args.EventType == EventType.LanguageChanged
            && _string != null)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(RestoreOriginalText));
            }
            else
            {
                RestoreOriginalText();
            }
        }

        return true;
    }

    [Browsable(true)]
    [Category("Appearance")]
    [DefaultValue(null)]
    public string? Format
    {
        get => _format;
        set
        {
            // The value is passed straight to ToString(format), so a plain pattern such as "N2" is
            // expected and a composite form such as "{0:N2}" is rejected.
            if (!string.IsNullOrEmpty(value) && value.StartsWith("{0"))
            {
                throw new DraritixSystemException(_globalState, _executionOptions, "itgenall001", "Format should not contain any containers such as {0:?}");
            }

            _format = value;
        }
    }

    [Browsable(true)]
    [Category("Appearance")]
    [DefaultValue(false)]
    public bool IsCurrency
    {
        get => _isCurrency;
        set => _isCurrency = value;
    }


    // See https://github.com/dotnet/winforms/issues/12558 why this is required.
    public bool ShouldSerializeText()
    {
        return false;
    }
}
