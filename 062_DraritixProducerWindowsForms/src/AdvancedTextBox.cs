/*
 * A TextBox that formats assigned text as a currency amount or through a numeric or date format
 * string. It sizes its height to its line count up to MaximumLineCount and can switch to a
 * borderless, read-only label look. It selects its whole text when entered by keyboard or by the
 * first click. _clickPositioned coordinates that selection: OnGotFocus and OnMouseUp set it when
 * they select, and OnLeave clears it. A SelectionRequested subscriber replaces the built-in
 * SelectAll.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Runtime.InteropServices;
using System.ComponentModel;

using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

[System.Runtime.Versioning.SupportedOSPlatform("windows10.0")]
public class AdvancedTextBox : TextBox
{
    #region P/Invoke

    [DllImport("user32", CharSet = CharSet.Ansi, SetLastError = true, ExactSpelling = true)]
    private static extern int SendMessageA(int hwnd, int wMsg, int wParam, int lParam);

    #endregion

    private readonly GlobalState _globalState;
    private readonly ExecutionOptions _executionOptions;

    private const int EM_GETLINECOUNT = 186;
    private const string DefaultCurrencyDecimals = "N2";

    /// <summary>
    /// True once the selection has been made for the current focus visit; cleared when focus
    /// leaves.
    /// </summary>
    private bool _clickPositioned;

    public event EventHandler? SelectionRequested;

    private string? _format;
    private bool _isLink;
    private bool _isCurrency;
    private bool _autoHeight;
    private int _maximumLineCount;

    public AdvancedTextBox()
    {
        _globalState = GlobalState.ForAuto();
        _executionOptions = ProducerExecutionOptions.GetExecutionOptions(_globalState, null);
        Resize += HandleResize;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Removes the Resize handler that the constructor added.
            Resize -= HandleResize;
        }

        base.Dispose(disposing);
    }

    private void HandleResize(object? sender, EventArgs e)
    {
        if (DataBindings.Count > 0)
        {
            var member = DataBindings[0].BindingMemberInfo.BindingMember;
        }
    }

    [Browsable(true)]
    [Category("Appearance")]
    [DefaultValue(null)]
    public string? Format
    {
        get => _format;
        set
        {
            GlobalState globalState = GlobalState.ForAuto();

            // The value is passed straight to ToString(format), so "N2" is accepted and a
            // composite form such as "{0:N2}" throws.
            if (!string.IsNullOrEmpty(value) && value.StartsWith("{0"))
            {
                throw new DraritixSystemException(globalState, _executionOptions, "itgenatx001", "Format should not contain any containers such as {0:?}");
            }

            _format = value;
        }
    }

    [Browsable(true)]
    [Category("Appearance")]
    [DefaultValue(false)]
    public bool IsLink
    {
        get => _isLink;
        set => _isLink = value;
    }

    [Browsable(true)]
    [Category("Appearance")]
    [DefaultValue(false)]
    public bool IsCurrency
    {
        get => _isCurrency;
        set => _isCurrency = value;
    }

    [DefaultValue(false)]
    public bool AutoHeight
    {
        get => _autoHeight;
        set => _autoHeight = value;
    }

    [DefaultValue(0)]
    public int MaximumLineCount
    {
        get => _maximumLineCount;
        set => _maximumLineCount = value;
    }

    protected override void OnTextChanged(EventArgs e)
    {
        base.OnTextChanged(e);

        if (AutoHeight)
            HandleAutoHeight();
    }

    private void HandleAutoHeight()
    {
        // A MaximumLineCount of 0 means no limit; Lines splits on line breaks, so wrapped lines
        // are not counted, and empty text counts as one line.
        int maxLines = MaximumLineCount == 0 ? int.MaxValue : MaximumLineCount;
        int actLines = string.IsNullOrEmpty(Text) ? 1 : System.Math.Max(1, Lines.Length);

        // Example: a 13-pixel font, MaximumLineCount 3 and 5 lines give 15 * 3 = 45 pixels, raised
        // to MinimumSize.Height if that is larger, with a vertical scroll bar for the hidden
        // lines.
        int hPixels = (Font.Height + 2) * Math.Max(1, Math.Min(maxLines, actLines));

        if (MinimumSize.Height > hPixels)
        {
            hPixels = MinimumSize.Height;
        }

        Height = hPixels;

        if (actLines > maxLines)
        {
            ScrollBars = ScrollBars.Vertical;
        }
        else
        {
            ScrollBars = ScrollBars.None;
        }
    }

    private bool _emulatesLabel;

    [Browsable(true)]
    [Category("Appearance")]
    [DefaultValue(false)]
    public bool EmulatesLabel
    {
        get => _emulatesLabel;
        set
        {
            // Label mode makes the box auto-sized, borderless, multiline and read-only, docked to
            // the top and stretched horizontally.
            if (value)
            {
                bool bordered = false;

                _emulatesLabel = true;

                AutoSize = true;
                Padding = new Padding(0, 0, bordered ? 10 : 0, 0);
                TextAlign = bordered ? HorizontalAlignment.Center : HorizontalAlignment.Left;
                Margin = new Padding(2, 3, 2, 3);
                Anchor = AnchorStyles.Left | AnchorStyles.Right;
                Dock = DockStyle.Top;

                // If not readOnly.
                BorderStyle = BorderStyle.None;
                Multiline = true;
                ReadOnly = true;
            }
            else
            {
                // Turning label mode off only clears the flag; the properties set above keep their
                // values.
                _emulatesLabel = false;
            }
        }
    }

    protected override bool ProcessDialogKey(Keys keyData)
    {
        // Each handled shortcut returns true so the key goes no further; all other keys go to the
        // base.
        switch (keyData)
        {
            case Keys.Control | Keys.A:
                {
                    SelectAll();
                    return true;
                }

            case Keys.Control | Keys.Z:
                {
                    Undo();
                    return true;
                }

            case Keys.Control | Keys.X:
                {
                    Cut();
                    return true;
                }

            case Keys.Control | Keys.C:
                {
                    Copy();
                    return true;
                }

            case Keys.Control | Keys.V:
                {
                    Paste();
                    return true;
                }

            default:
                return base.ProcessDialogKey(keyData);
        }
    }


    protected override void OnLeave(EventArgs e)
    {
        base.OnLeave(e);

        _clickPositioned = false;
    }

    protected override void OnGotFocus(EventArgs e)
    {
        base.OnGotFocus(e);

        // No mouse button held means focus arrived by keyboard, such as Tab; setting the flag
        // stops the following mouse-up from selecting again.
        if (MouseButtons == MouseButtons.None)
        {
            _clickPositioned = true;

            if (SelectionRequested != null)
            {
                SelectionRequested(this, EventArgs.Empty);
            }
            else
            {
                SelectAll();
            }
        }
    }

    protected override void OnMouseUp(MouseEventArgs mevent)
    {
        base.OnMouseUp(mevent);

        // Only the first click of a focus visit selects, and only if it did not drag out a
        // selection; later clicks place the caret normally.
        if (!_clickPositioned && SelectionLength == 0)
        {
            _clickPositioned = true;

            if (SelectionRequested != null)
            {
                SelectionRequested(this, EventArgs.Empty);
            }
            else
            {
                SelectAll();
            }
        }
    }   

    public override string Text
    {
        get => base.Text;

        [param: AllowNull]
        set
        {
            string effectiveString = value ?? string.Empty;

            // Same formatting rules as AdvancedLabel.Text, but without resource translation, and
            // base.Text is assigned even when unchanged; with IsCurrency and a Format set, the
            // text is only prefixed with the symbol.
            if (_isCurrency)
            {
                if (string.IsNullOrEmpty(_format)
                    && decimal.TryParse(effectiveString, out var parsedDecimal))
                {
                    effectiveString = parsedDecimal.ToString(DefaultCurrencyDecimals);
                }

                string currency = DataContext.Current.GetConnectionManager(_globalState, _executionOptions).CurrencySymbol;

                if (!string.IsNullOrEmpty(currency) && !string.IsNullOrEmpty(effectiveString))
                {
                    effectiveString = StringifyFormat.FormatSafe("{0} {1}", currency, effectiveString);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(_format))
                {
                    // Decimal parsing wins over date parsing; text matching neither stays as
                    // assigned.
                    if (decimal.TryParse(effectiveString, out var parsedDecimal))
                    {
                        effectiveString = parsedDecimal.ToString(_format);
                    }
                    else if (DateTime.TryParse(effectiveString, out var parsedDateTime))
                    {
                        effectiveString = parsedDateTime.ToString(_format);
                    }
                }
            }

            base.Text = effectiveString;
        }
    }


    // See https://github.com/dotnet/winforms/issues/12558 why this is required.
    public bool ShouldSerializeText()
    {
        return false;
    }

    /// <summary>
    /// The space above the box (the top of its margin).
    /// </summary>
    public int TopMargin
    {
        get => Margin.Top;
        set => Margin = new Padding(Margin.Left, value, Margin.Right, Margin.Bottom);
    }

    /// <summary>
    /// The space below the box (the bottom of its margin).
    /// </summary>
    public int BottomMargin
    {
        get => Margin.Bottom;
        set => Margin = new Padding(Margin.Left, Margin.Top, Margin.Right, value);
    }
}

public class AdvancedTextBoxReadOnly : AdvancedTextBox
{
    public AdvancedTextBoxReadOnly()
    {
        // Switches label mode on at construction; properties assigned afterwards can still
        // override its settings.
        EmulatesLabel = true;
    }
}
