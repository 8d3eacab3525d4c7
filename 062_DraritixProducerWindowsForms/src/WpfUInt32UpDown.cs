/*
 * Implements a templated WPF up-down control that edits a nullable unsigned integer, kept between
 * MinValue and MaxValue. Every assignment to Value runs CoerceValue, which clamps it and writes
 * the result into the template's text box. Typed text flows back into Value through
 * UpdateValueFromText on lost focus, on Return, or on text changes made while the box lacks
 * keyboard focus. The buttons and the arrow, page, Return and Escape keys raise per-instance
 * routed commands; these step from the current text by MinorDelta or MajorDelta, with optional
 * wrap-around. OnApplyTemplate must find the template parts before it registers the key bindings,
 * and the property-changed callbacks keep the minimum, maximum and deltas mutually ordered.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Shows an up-down control for an unsigned 32-bit value.
/// </summary>
[TemplatePart(Name = "PART_TextBox", Type = typeof(TextBox))]
[TemplatePart(Name = "PART_IncreaseButton", Type = typeof(RepeatButton))]
[TemplatePart(Name = "PART_DecreaseButton", Type = typeof(RepeatButton))]
public class WpfUInt32UpDown : System.Windows.Controls.UserControl
{
    /// <summary>
    /// Identifies the <see cref="Value"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty ValueProperty;
    
    /// <summary>
    /// Identifies the <see cref="MaxValue"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty MaxValueProperty;

    /// <summary>
    /// Identifies the <see cref="MinValue"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty MinValueProperty;

    /// <summary>
    /// Identifies the <see cref="MinorDelta"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty MinorDeltaProperty;
    
    /// <summary>
    /// Identifies the <see cref="MajorDelta"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty MajorDeltaProperty;
    
    /// <summary>
    /// Identifies the <see cref="IsThousandSeparatorVisible"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty IsThousandSeparatorVisibleProperty;
    
    /// <summary>
    /// Identifies the <see cref="IsAutoSelectionActive"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty IsAutoSelectionActiveProperty;
    
    /// <summary>
    /// Identifies the <see cref="IsValueWrapAllowed"/> dependency property.
    /// </summary>
    public static readonly DependencyProperty IsValueWrapAllowedProperty;
    
    /// <summary>
    /// The culture.
    /// </summary>
    protected readonly CultureInfo Culture;
    
    /// <summary>
    /// The decrease button.
    /// </summary>
    protected RepeatButton DecreaseButton;
    
    /// <summary>
    /// The increase button.
    /// </summary>
    protected RepeatButton IncreaseButton;
    
    /// <summary>
    /// The text box.
    /// </summary>
    protected TextBox TextBox;
    
    /// <summary>
    /// Gets or sets the value.
    /// </summary>
    public uint? Value
    {
        get => (uint?)GetValue(ValueProperty);
        
        set => SetValue(ValueProperty, value);
    }
    
    static void OnValueChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
    {
        _ = (WpfUInt32UpDown)element;
    }
    
    static object CoerceValue(DependencyObject element, object baseValue)
    {
        var upDown = (WpfUInt32UpDown)element;
        // The property is registered as uint?, so baseValue can be null; a null stays null through
        // the clamp and leaves the text box empty.
        var value = (uint?)baseValue;
        upDown.ClampValue(ref value);
        // With the culture's decimal digits set to 0 in the constructor, "N" adds group separators
        // and "F" does not; for example, 12345 shows as "12,345" or "12345" in a culture that
        // groups with commas. ParseValue accepts both forms.
        if (upDown.IsThousandSeparatorVisible)
        {
            // TextBox is null when coercion runs before the template is applied, for example for
            // the registered default of 0; OnLoaded re-runs coercion so the text appears once the
            // parts exist.
            if (upDown.TextBox != null) upDown.TextBox.Text = value.HasValue ? value.Value.ToString("N", upDown.Culture) : null;
        }
        else
        {
            if (upDown.TextBox != null) upDown.TextBox.Text = value.HasValue ? value.Value.ToString("F", upDown.Culture) : null;
        }

        // The clamped value becomes the effective Value, so the getter never returns a number
        // outside MinValue..MaxValue.
        return value;
    }

    /// <summary>
    /// Gets or sets the maximum value.
    /// </summary>
    public uint MaxValue
    {
        get => (uint)GetValue(MaxValueProperty);
        
        set => SetValue(MaxValueProperty, value);
    }
    
    static void OnMaxValueChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
    {
        var upDown = (WpfUInt32UpDown)element;
        var newValue = (uint)e.NewValue;
        // Keeps MinValue <= MaxValue. For example, with Min 5, Max 100 and Value 50, setting Max
        // to 3 lowers Min to 3 and then pulls Value down to 3.
        if (newValue < upDown.MinValue) upDown.MinValue = newValue;
        // With a null Value the lifted comparison is false, so a null value stays null.
        if (newValue <= upDown.Value) upDown.Value = newValue;
    }

    static object CoerceMaxValue(DependencyObject element, object baseValue)
    {
        var value = (uint)baseValue;
        // Returning UnsetValue makes WPF reject the assignment, so setting uint.MaxValue keeps the
        // previous maximum.
        return value == uint.MaxValue ? DependencyProperty.UnsetValue : value;
    }

    /// <summary>
    /// Gets or sets the minimum value.
    /// </summary>
    public uint MinValue
    {
        get => (uint)GetValue(MinValueProperty);

        set => SetValue(MinValueProperty, value);
    }
    
    static void OnMinValueChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
    {
        var upDown = (WpfUInt32UpDown)element;
        var newValue = (uint)e.NewValue;
        // Mirrors OnMaxValueChanged: raising the minimum above the maximum raises the maximum, and
        // a Value at or below the new minimum is moved up to it.
        if (newValue > upDown.MaxValue) upDown.MaxValue = newValue;
        if (newValue >= upDown.Value) upDown.Value = newValue;
    }

    static object CoerceMinValue(DependencyObject element, object baseValue)
    {
        var value = (uint)baseValue;
        // Every minimum, including 0, is accepted as assigned.
        return value;
    }
    
    /// <summary>
    /// Gets or sets the minor delta.
    /// </summary>
    public uint MinorDelta
    {
        get => (uint)GetValue(MinorDeltaProperty);
        
        set => SetValue(MinorDeltaProperty, value);
    }
    
    static void OnMinorDeltaChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
    {
        var newValue = (uint)e.NewValue;
        var upDown = (WpfUInt32UpDown)element;
        // Keeps MinorDelta <= MajorDelta. For example, with MajorDelta 10, setting MinorDelta to
        // 20 raises MajorDelta to 20.
        if (newValue > upDown.MajorDelta) upDown.MajorDelta = newValue;
    }

    static object CoerceMinorDelta(DependencyObject element, object baseValue)
    {
        // Any delta is accepted. A delta of 0 makes stepping leave the value unchanged, apart from
        // clamping.
        return (uint)baseValue;
    }
    
    /// <summary>
    /// Gets or sets the major delta.
    /// </summary>
    public uint MajorDelta
    {
        get => (uint)GetValue(MajorDeltaProperty);
        
        set => SetValue(MajorDeltaProperty, value);
    }
    
    static void OnMajorDeltaChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
    {
        var newValue = (uint)e.NewValue;
        var upDown = (WpfUInt32UpDown)element;
        // Setting MajorDelta to 5 while MinorDelta is 20 lowers MinorDelta to 5. That nested
        // change does not trigger a further update, because 5 is not above the new MajorDelta.
        if(newValue < upDown.MinorDelta) upDown.MinorDelta = newValue;
    }
    
    static object CoerceMajorDelta(DependencyObject element, object baseValue)
    {
        return (uint)baseValue;
    }

    /// <summary>
    /// Gets or sets whether a group separator is visible between thousands.
    /// </summary>
    public bool IsThousandSeparatorVisible
    {
        get => (bool)GetValue(IsThousandSeparatorVisibleProperty);
        
        set => SetValue(IsThousandSeparatorVisibleProperty, value);
    }
    
    static void OnIsThousandSeparatorVisibleChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
    {
        var upDown = (WpfUInt32UpDown)element;
        // Invalidating Value re-runs CoerceValue, which rewrites the text in the newly chosen
        // format.
        upDown.InvalidateProperty(ValueProperty);
    }
    
    /// <summary>
    /// Gets or sets whether automatic value selection is active.
    /// </summary>
    public bool IsAutoSelectionActive
    {
        get => (bool)GetValue(IsAutoSelectionActiveProperty);
        
        set => SetValue(IsAutoSelectionActiveProperty, value);
    }
    
    /// <summary>
    /// Gets or sets whether the value is wrapped when value range is exceeded.
    /// </summary>
    public bool IsValueWrapAllowed
    {
        get => (bool)GetValue(IsValueWrapAllowedProperty);

        set => SetValue(IsValueWrapAllowedProperty, value);
    }
    
    static WpfUInt32UpDown()
    {
        // The defaults give a range of 0 to 100000000, steps of 1 and 10, and a starting value of
        // 0.
        ValueProperty         = DependencyProperty.Register("Value", typeof(uint?), typeof(WpfUInt32UpDown), new PropertyMetadata(0u, OnValueChanged, CoerceValue));
        MaxValueProperty      = DependencyProperty.Register("MaxValue", typeof(uint), typeof(WpfUInt32UpDown), new PropertyMetadata(100000000u, OnMaxValueChanged, CoerceMaxValue));
        MinValueProperty      = DependencyProperty.Register("MinValue", typeof(uint), typeof(WpfUInt32UpDown), new PropertyMetadata(0u, OnMinValueChanged, CoerceMinValue));
        MinorDeltaProperty    = DependencyProperty.Register("MinorDelta", typeof(uint), typeof(WpfUInt32UpDown), new PropertyMetadata(1u, OnMinorDeltaChanged, CoerceMinorDelta));
        MajorDeltaProperty    = DependencyProperty.Register("MajorDelta", typeof(uint), typeof(WpfUInt32UpDown), new PropertyMetadata(10u, OnMajorDeltaChanged, CoerceMajorDelta));
        IsThousandSeparatorVisibleProperty = DependencyProperty.Register("IsThousandSeparatorVisible", typeof(bool), typeof(WpfUInt32UpDown), new PropertyMetadata(false, OnIsThousandSeparatorVisibleChanged));
        IsAutoSelectionActiveProperty      = DependencyProperty.Register("IsAutoSelectionActive", typeof(bool), typeof(WpfUInt32UpDown), new PropertyMetadata(false));
        IsValueWrapAllowedProperty         = DependencyProperty.Register("IsValueWrapAllowed", typeof(bool), typeof(WpfUInt32UpDown), new PropertyMetadata(false));
        // Lets the theme style keyed by this type supply the template that holds the PART_
        // elements.
        DefaultStyleKeyProperty.OverrideMetadata(typeof(WpfUInt32UpDown), new FrameworkPropertyMetadata(typeof(WpfUInt32UpDown)));
    }
    
    /// <summary>
    /// The commands are instance fields, so the bindings in RegisterCommands respond only to the
    /// commands of this instance.
    /// </summary>
    readonly RoutedUICommand minorDecreaseCommand = new RoutedUICommand("MinorDecreaseValue", "MinorDecreaseValue", typeof(WpfUInt32UpDown));
    readonly RoutedUICommand minorIncreaseCommand = new RoutedUICommand("MinorIncreaseValue", "MinorIncreaseValue", typeof(WpfUInt32UpDown));
    readonly RoutedUICommand majorDecreaseCommand = new RoutedUICommand("MajorDecreaseValue", "MajorDecreaseValue", typeof(WpfUInt32UpDown));
    readonly RoutedUICommand majorIncreaseCommand = new RoutedUICommand("MajorIncreaseValue", "MajorIncreaseValue", typeof(WpfUInt32UpDown));
    readonly RoutedUICommand updateValueStringCommand = new RoutedUICommand("UpdateValueString", "UpdateValueString", typeof(WpfUInt32UpDown));
    readonly RoutedUICommand cancelChangesCommand = new RoutedUICommand("CancelChanges", "CancelChanges", typeof(WpfUInt32UpDown));
    
    /// <summary>
    /// Initializes a new instance of the <see cref="WpfUInt32UpDown"/> class.
    /// </summary>
    public WpfUInt32UpDown()
    {
        // The current culture is cloned to get a writable NumberFormat. Setting zero decimal
        // digits stops "N" and "F" from printing a fractional part.
        Culture = (CultureInfo)CultureInfo.CurrentCulture.Clone();
        Culture.NumberFormat.NumberDecimalDigits = 0;
        Loaded                            += OnLoaded;
    }

    /// <summary>
    /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
    /// </summary>
    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();
        AttachTemplateParts();
        // Must follow AttachTemplateParts, because the key bindings are added to TextBox, which is
        // null until the part is found.
        RegisterCommands();
    }

    void TextBoxOnLostFocus(object sender, RoutedEventArgs routedEventArgs)
    {
        // Commits whatever the user typed once the box loses focus. Text that does not parse sets
        // Value to null.
        UpdateValueFromText();
    }

    void TextBoxOnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs mouseButtonEventArgs)
    {
        if (IsAutoSelectionActive) TextBox.SelectAll();
    }
    
    void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
    {
        InvalidateProperty(ValueProperty);
    }
    
    /// <summary>
    /// Right-clicking either button resets to 0, which coercion raises to MinValue when the minimum
    /// is above 0.
    /// </summary>
    void ButtonOnPreviewMouseRightButtonDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
    {
        Value       = 0u;
    }
    
    void AttachTemplateParts()
    {
        AttachTextBox();
        AttachIncreaseButton();
        AttachDecreaseButton();
    }

    void AttachTextBox()
    {
        // A template without this part leaves TextBox null, and RegisterCommands then adds no key
        // bindings.
        if (GetTemplateChild("PART_TextBox") is TextBox textBox)
        {
            TextBox                          =  textBox;
            TextBox.LostFocus                += TextBoxOnLostFocus;
            TextBox.PreviewMouseLeftButtonUp += TextBoxOnPreviewMouseLeftButtonUp;
            TextBox.TextChanged              += TextBox_TextChanged;
            // A single undo unit lets Escape, through OnCancelChanges, step back one edit of the
            // text.
            TextBox.UndoLimit                =  1;
            TextBox.IsUndoEnabled            =  true;
            TextBox.BorderThickness          =  new Thickness(0);
            // Copies the box's background onto the control, so the now borderless box blends into
            // it.
            Background                       =  TextBox.Background;
        }
    }

    void TextBox_TextChanged(object sender, TextChangedEventArgs e)
    {
        // While the user is typing, Value is left alone and only commits later. Text written while
        // the box lacks focus, such as the writes from CoerceValue, is parsed back at once.
        if (!TextBox.IsKeyboardFocusWithin) UpdateValueFromText();
    }

    void AttachIncreaseButton()
    {
        if (GetTemplateChild("PART_IncreaseButton") is RepeatButton button)
        {
            IncreaseButton        = button;
            // The button stays unfocusable; its preview handler instead moves focus off the text
            // box so the text is committed before the command steps.
            IncreaseButton.Focusable = false;
            // The button raises the routed command, which reaches this control's CommandBindings;
            // a RepeatButton keeps raising it while held down.
            IncreaseButton.Command = minorIncreaseCommand;
            IncreaseButton.PreviewMouseLeftButtonDown += IncreaseButtonOnPreviewMouseLeftButtonDown;
            IncreaseButton.PreviewMouseRightButtonDown += ButtonOnPreviewMouseRightButtonDown;
        }
    }

    void AttachDecreaseButton()
    {
        if (GetTemplateChild("PART_DecreaseButton") is RepeatButton button)
        {
            DecreaseButton        = button;
            DecreaseButton.Focusable = false;
            DecreaseButton.Command = minorDecreaseCommand;
            DecreaseButton.PreviewMouseLeftButtonDown += DecreaseButtonOnPreviewMouseLeftButtonDown;
            DecreaseButton.PreviewMouseRightButtonDown += ButtonOnPreviewMouseRightButtonDown;
        }
    }
    
    void RegisterCommands()
    {
        // Buttons and keys both raise these commands, and these bindings are what turn them into
        // steps, commits and undos.
        CommandBindings.Add(new CommandBinding(minorIncreaseCommand, OnMinorIncreaseValue));
        CommandBindings.Add(new CommandBinding(minorDecreaseCommand, OnMinorDecreaseValue));
        CommandBindings.Add(new CommandBinding(majorIncreaseCommand, OnMajorIncreaseValue));
        CommandBindings.Add(new CommandBinding(majorDecreaseCommand, OnMajorDecreaseValue));
        CommandBindings.Add(new CommandBinding(updateValueStringCommand, OnUpdateValueString));
        CommandBindings.Add(new CommandBinding(cancelChangesCommand, OnCancelChanges));
        // The key bindings are registered on this control's text box, so the keys act on it
        // while it has focus.
        TextBox?.InputBindings.Add(new KeyBinding(minorIncreaseCommand, new KeyGesture(Key.Up)));
        TextBox?.InputBindings.Add(new KeyBinding(minorDecreaseCommand, new KeyGesture(Key.Down)));
        TextBox?.InputBindings.Add(new KeyBinding(majorIncreaseCommand, new KeyGesture(Key.PageUp)));
        TextBox?.InputBindings.Add(new KeyBinding(majorDecreaseCommand, new KeyGesture(Key.PageDown)));
        TextBox?.InputBindings.Add(new KeyBinding(updateValueStringCommand, new KeyGesture(Key.Return)));
        TextBox?.InputBindings.Add(new KeyBinding(cancelChangesCommand, new KeyGesture(Key.Escape)));
    }

    uint? ParseValue(string text)
    {
        // An empty box means "no value", so it yields null rather than 0.
        if (string.IsNullOrEmpty(text)) return null;
        // Accepts digits with group separators in the cloned culture, for example "1,234" gives
        // 1234 in a comma-grouping culture. Signs, text and numbers above uint.MaxValue fail and
        // give null.
        if (uint.TryParse(text, NumberStyles.Integer | NumberStyles.AllowThousands, Culture, out var parsed)) return parsed;
        return null;
    }

    void ClampValue(ref uint? value)
    {
        if (!(value is null))
        {
            // A null value is left as is. For example, with Min 10 and Max 20, 3 becomes 10 and 25
            // becomes 20.
            if (value < MinValue)
            {
                value = MinValue;
            }
            else if (value > MaxValue)
            {
                value = MaxValue;
            }
        }
    }
    
    /// <summary>
    /// Updates the <see cref="Value"/> to the <see cref="TextBox.Text"/>.
    /// </summary>
    void UpdateValueFromText()
    {
        // The assignment goes through CoerceValue, so out-of-range text is clamped and the box is
        // rewritten with the clamped value.
        Value = ParseValue(TextBox.Text);
    }

    void UndoText()
    {
        TextBox.Undo();
    }
    
    void TakeFocus()
    {
        // Focus succeeds only while the control is focusable. Moving focus here takes it off the
        // text box, which raises its LostFocus and commits the typed text; Focusable is then reset
        // so the control is not otherwise a focus target.
        Focusable = true;
        Focus();
        Focusable = false;
    }

    void IncreaseValue(bool minor)
    {
        // Steps from the text, not from Value, so uncommitted typing is the starting point.
        var parsed = ParseValue(TextBox.Text);
        ClampValue(ref parsed);
        // Empty or invalid text counts as 0. If MinValue is above 0, the check below skips
        // stepping, and coercion then sets Value to MinValue.
        var value = parsed ?? 0;
        if (value >= MinValue)
        {
            if (minor)
            {
                // For example, with Min 0, Max 100, text "95" and MinorDelta 10: with wrapping the
                // value becomes 0; without it the result is 105, which coercion clamps to 100.
                if (IsValueWrapAllowed && value + MinorDelta > MaxValue)
                {
                    value = MinValue;
                }
                else
                {
                    value += MinorDelta;
                }
            }
            else
            {
                if (IsValueWrapAllowed && value + MajorDelta > MaxValue)
                {
                    value = MinValue;
                }
                else
                {
                    value += MajorDelta;
                }
            }
        }
        // Coercion clamps the result and rewrites the text.
        Value = value;
    }
    
    void DecreaseValue(bool minor)
    {
        var parsed = ParseValue(TextBox.Text);
        ClampValue(ref parsed);
        // A null from parsing becomes 0, which is always within the upper bound, so the check
        // below only skips stepping for values above MaxValue.
        var value = parsed ?? 0;
        if (value <= MaxValue)
        {
            if (minor)
            {
                // The value < MinorDelta test comes first so the unsigned subtraction cannot
                // underflow. For example, with Min 10, Max 100, text "15" and MinorDelta 10,
                // wrapping gives 100.
                if (IsValueWrapAllowed && (value < MinorDelta || value - MinorDelta < MinValue))
                {
                    value = MaxValue;
                }
                else
                {
                    // Without wrapping, 15 - 10 = 5 is later coerced up to Min 10. A value below
                    // the delta, such as 3 with delta 10, becomes 0 instead of wrapping around the
                    // unsigned range.
                    value = value >= MinorDelta ? value - MinorDelta : 0;
                }
            }
            else
            {
                if (IsValueWrapAllowed && (value < MajorDelta || value - MajorDelta < MinValue))
                {
                    value = MaxValue;
                }
                else
                {
                    value = value >= MajorDelta ? value - MajorDelta : 0;
                }
            }
        }
        // Coercion lifts results below MinValue to the minimum and rewrites the text.
        Value = value;
    }
    
    /// <summary>
    /// Increases the value.
    /// </summary>
    [SuppressMessage("ReSharper", "UnusedParameter.Local")]
    void IncreaseButtonOnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) { TakeFocus(); }

    /// <summary>
    /// Descreases the value.
    /// </summary>
    [SuppressMessage("ReSharper", "UnusedParameter.Local")]
    void DecreaseButtonOnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) { TakeFocus(); }

    /// <summary>
    /// Increases the value minor.
    /// </summary>
    [SuppressMessage("ReSharper", "UnusedParameter.Local")]
    void OnMinorIncreaseValue(object sender, ExecutedRoutedEventArgs e) { IncreaseValue(true); }

    /// <summary>
    /// Descreases the value minor.
    /// </summary>
    [SuppressMessage("ReSharper", "UnusedParameter.Local")]
    void OnMinorDecreaseValue(object sender, ExecutedRoutedEventArgs e) { DecreaseValue(true); }

    /// <summary>
    /// Increases the value major.
    /// </summary>
    [SuppressMessage("ReSharper", "UnusedParameter.Local")]
    void OnMajorIncreaseValue(object sender, ExecutedRoutedEventArgs e) { IncreaseValue(false); }

    /// <summary>
    /// Decreases the value major.
    /// </summary>
    [SuppressMessage("ReSharper", "UnusedParameter.Local")]
    void OnMajorDecreaseValue(object sender, ExecutedRoutedEventArgs e) { DecreaseValue(false); }

    /// <summary>
    /// Updates the value to the <see cref="TextBox.Text"/>.
    /// </summary>
    [SuppressMessage("ReSharper", "UnusedParameter.Local")]
    void OnUpdateValueString(object sender, ExecutedRoutedEventArgs e) { UpdateValueFromText(); }
    /// <summary>
    /// Undo changes only the text. While the box has focus, TextChanged does not update Value, so
    /// the restored text is committed later like typed text.
    /// </summary>
    void OnCancelChanges(object sender, ExecutedRoutedEventArgs e) { UndoText(); }
}
