/*
 * Provides a WPF spin box for a nullable 16-bit integer, built from a templated text box and two
 * repeat buttons. Value, MinValue, MaxValue, MinorDelta and MajorDelta are dependency properties
 * whose changed callbacks keep MinValue <= MaxValue and MinorDelta <= MajorDelta. Value's coercion
 * clamps it into range and writes the formatted number into the text box. Typed text flows back
 * through ParseStringToValue into Value on Return, on LostFocus, or at once when the text changes
 * while the box is unfocused. Arrow, Page and button commands step from the current text rather
 * than from Value, and the template parts exist only after OnApplyTemplate.
 */
namespace Draritix.Producer.Windows.Forms;

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

/// <summary>
/// WPF int 16 wide input up/down control.
/// </summary>
[TemplatePart(Name = "PART_TextBox", Type = typeof(TextBox))]
[TemplatePart(Name = "PART_IncreaseButton", Type = typeof(RepeatButton))]
[TemplatePart(Name = "PART_DecreaseButton", Type = typeof(RepeatButton))]
public class WpfInt16UpDown : UserControl
{
    /// <summary>
    /// Every assignment, null included, runs through CoerceValue before it is stored, so the text
    /// box is rewritten on each set.
    /// </summary>
    public static readonly DependencyProperty ValueProperty =
        DependencyProperty.Register(
            nameof(Value),
            typeof(short?),
            typeof(WpfInt16UpDown),
            new PropertyMetadata((short)0, OnValueChanged, CoerceValue));

    public short? Value
    {
        get =>
            (short?)GetValue(ValueProperty);
        set =>
            SetValue(ValueProperty, value);
    }

    private static void OnValueChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
    {
        var myInput = (WpfInt16UpDown)element;

        _ = myInput.TextBox;
    }

    /// <summary>
    /// Clamps the incoming value into [MinValue, MaxValue] and also rewrites the text box to match.
    /// Null passes through and clears the text. The text is formatted with the same Culture that
    /// ParseStringToValue uses, so parsing it back gives the same number. Setting Text raises
    /// TextChanged, which parses the text back into Value while the text box lacks keyboard focus.
    /// </summary>
    private static object CoerceValue(DependencyObject e, object baseValue)
    {
        WpfInt16UpDown myInput = (WpfInt16UpDown)e;

        short? myIn16 = (short?)baseValue;

        myInput.SetValidValue(ref myIn16);

        if (myInput.IsThousandSeparatorVisible)
        {
            if (myInput.TextBox != null)
            {
                myInput.TextBox.Text = (myIn16.HasValue)
                    ? myIn16.Value.ToString("N", myInput.Culture)
                    : null;
            }
        }
        else
        {
            if (myInput.TextBox != null)
            {
                myInput.TextBox.Text = (myIn16.HasValue)
                    ? myIn16.Value.ToString("F", myInput.Culture)
                    : null;
            }
        }

        return myIn16;
    }

    /// <summary>
    /// Default upper bound is 10000; OnMaxValueChanged pushes MinValue and Value down when needed.
    /// </summary>
    public static readonly DependencyProperty MaxValueProperty = DependencyProperty.Register(
        nameof(MaxValue),
        typeof(short),
        typeof(WpfInt16UpDown),
        new PropertyMetadata((short)10000, OnMaxValueChanged, CoerceMaxValue));

    public short MaxValue
    {
        get { return (short)GetValue(MaxValueProperty); }
        set { SetValue(MaxValueProperty, value); }
    }

    private static void OnMaxValueChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
    {
        WpfInt16UpDown myInput = (WpfInt16UpDown)element;

        short myMax = (short)e.NewValue;

        // Lowering MinValue first matters, because Value = myMax is coerced against MinValue. With
        // Min 0 and Value 500, setting Max to -5 makes Min -5 and then Value -5; in the other
        // order Value would clamp back up to 0. A null Value compares false and stays null.
        if (myMax < myInput.MinValue)
        {
            myInput.MinValue = myMax;
        }

        if (myMax <= myInput.Value)
        {
            myInput.Value = myMax;
        }
    }

    private static object CoerceMaxValue(DependencyObject e, object basevalue)
    {
        short myMax = (short)basevalue;

        // Returning UnsetValue from a coerce callback makes WPF keep the previous value, so 32767
        // is never accepted as the bound.
        if (myMax == short.MaxValue)
        {
            return DependencyProperty.UnsetValue;
        }

        return myMax;
    }

    public static readonly DependencyProperty MinValueProperty = DependencyProperty.Register(
        nameof(MinValue),
        typeof(short),
        typeof(WpfInt16UpDown),
        new PropertyMetadata((short)0, OnMinValueChanged, CoerceMinValue));

    public short MinValue
    {
        get { return (short)GetValue(MinValueProperty); }
        set { SetValue(MinValueProperty, value); }
    }

    private static void OnMinValueChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
    {
        WpfInt16UpDown myInput = (WpfInt16UpDown)element;

        short myMin = (short)e.NewValue;

        // Mirror of OnMaxValueChanged: MaxValue is raised first so the following Value = myMin is
        // not clamped back down.
        if (myMin > myInput.MaxValue)
        {
            myInput.MaxValue = myMin;
        }

        if (myMin >= myInput.Value)
        {
            myInput.Value = myMin;
        }
    }

    private static object CoerceMinValue(DependencyObject e, object baseValue)
    {
        short min = (short)baseValue;

        // As with MaxValue, -32768 is refused and the previous lower bound stays.
        if (min == short.MinValue)
        {
            return DependencyProperty.UnsetValue;
        }

        return min;
    }

    public static readonly DependencyProperty MinorDeltaProperty = DependencyProperty.Register(
        nameof(MinorDelta),
        typeof(short),
        typeof(WpfInt16UpDown),
        new PropertyMetadata((short)1, OnMinorDeltaChanged, CoerceMinorDelta));

    public short MinorDelta
    {
        get { return (short)GetValue(MinorDeltaProperty); }
        set { SetValue(MinorDeltaProperty, value); }
    }

    private static void OnMinorDeltaChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
    {
        short minorDelta = (short)e.NewValue;

        WpfInt16UpDown myInput = (WpfInt16UpDown)element;
        // Keeps MinorDelta <= MajorDelta by raising MajorDelta; setting Minor to 20 with Major 10
        // makes Major 20, and OnMajorDeltaChanged then sees 20 >= 20 and stops.
        if (minorDelta > myInput.MajorDelta)
        {
            myInput.MajorDelta = minorDelta;
        }
    }

    private static object CoerceMinorDelta(DependencyObject e, object basevalue)
    {
        // Passes any short through unchanged, zero and negative steps included.
        return (short)basevalue;
    }

    public static readonly DependencyProperty MajorDeltaProperty = DependencyProperty.Register(
        nameof(MajorDelta),
        typeof(short),
        typeof(WpfInt16UpDown),
        new PropertyMetadata((short)10, OnMajorDeltaChanged, CoerceMajorDelta));

    public short MajorDelta
    {
        get { return (short)GetValue(MajorDeltaProperty); }
        set { SetValue(MajorDeltaProperty, value); }
    }

    private static void OnMajorDeltaChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
    {
        short majorDelta = (short)e.NewValue;
        WpfInt16UpDown myInput = (WpfInt16UpDown)element;

        // Mirror rule: a MajorDelta below MinorDelta pulls MinorDelta down to it.
        if (majorDelta < myInput.MinorDelta)
        {
            myInput.MinorDelta = majorDelta;
        }
    }

    private static object CoerceMajorDelta(DependencyObject e, object basevalue)
    {
        return (short)basevalue;
    }

    public static readonly DependencyProperty IsThousandSeparatorVisibleProperty = DependencyProperty.Register(
        nameof(IsThousandSeparatorVisible),
        typeof(bool),
        typeof(WpfInt16UpDown),
        new PropertyMetadata(false, OnIsThousandSeparatorVisibleChanged));

    public bool IsThousandSeparatorVisible
    {
        get { return (bool)GetValue(IsThousandSeparatorVisibleProperty); }
        set { SetValue(IsThousandSeparatorVisibleProperty, value); }
    }

    /// <summary>
    /// Invalidating Value reruns CoerceValue, which rewrites the text in the new format, e.g. 1234
    /// as "1,234" rather than "1234" under an en-US culture.
    /// </summary>
    private static void OnIsThousandSeparatorVisibleChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
    {
        ((WpfInt16UpDown)element).InvalidateProperty(ValueProperty);
    }

    public static readonly DependencyProperty IsAutoSelectionActiveProperty = DependencyProperty.Register(
        nameof(IsAutoSelectionActive),
        typeof(bool),
        typeof(WpfInt16UpDown),
        new PropertyMetadata(false));

    public bool IsAutoSelectionActive
    {
        get { return (bool)GetValue(IsAutoSelectionActiveProperty); }
        set { SetValue(IsAutoSelectionActiveProperty, value); }
    }

    /// <summary>
    /// When true, a step that would pass a bound jumps to the opposite bound instead of being
    /// clamped to it.
    /// </summary>
    public static readonly DependencyProperty IsValueWrapAllowedProperty = DependencyProperty.Register(
        nameof(IsValueWrapAllowed),
        typeof(bool),
        typeof(WpfInt16UpDown), new PropertyMetadata(false));

    public bool IsValueWrapAllowed
    {
        get { return (bool)GetValue(IsValueWrapAllowedProperty); }
        set { SetValue(IsValueWrapAllowedProperty, value); }
    }

    static WpfInt16UpDown()
    {
        // Makes the default style key this type, so a theme style for WpfInt16UpDown supplies the
        // template holding the PART_ elements.
        FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(WpfInt16UpDown), new FrameworkPropertyMetadata(typeof(WpfInt16UpDown)));
    }

    protected readonly CultureInfo Culture;

    /// <summary>
    /// Commands are per instance; the buttons and the text box key bindings raise them, and
    /// InitializeCommands binds them to this control's handlers.
    /// </summary>
    private readonly RoutedUICommand _commandMinorDecrease = new RoutedUICommand("MinorDecreaseValue", "MinorDecreaseValue", typeof(WpfInt16UpDown));
    private readonly RoutedUICommand _commandMinorIncrease = new RoutedUICommand("MinorIncreaseValue", "MinorIncreaseValue", typeof(WpfInt16UpDown));
    private readonly RoutedUICommand _commandMajorDecrease = new RoutedUICommand("MajorDecreaseValue", "MajorDecreaseValue", typeof(WpfInt16UpDown));
    private readonly RoutedUICommand _commandMajorIncrease = new RoutedUICommand("MajorIncreaseValue", "MajorIncreaseValue", typeof(WpfInt16UpDown));
    private readonly RoutedUICommand _commandUpdateValue = new RoutedUICommand("UpdateValueString", "UpdateValueString", typeof(WpfInt16UpDown));
    private readonly RoutedUICommand _cancelChanges = new RoutedUICommand("CancelChanges", "CancelChanges", typeof(WpfInt16UpDown));

    public WpfInt16UpDown()
    {
        // CurrentCulture is read-only, so a clone is modified. Zero decimal digits make "N" and
        // "F" print no fraction. The culture is captured once here and later culture changes are
        // not seen.
        Culture = (CultureInfo)CultureInfo.CurrentCulture.Clone();
        Culture.NumberFormat.NumberDecimalDigits = 0;

        // Coercion only writes text once TextBox exists, so Loaded reruns it after the template
        // has been applied, putting the initial Value into the box.
        Loaded += OnLoaded;
    }

    /// <summary>
    /// Remain null unless OnApplyTemplate finds template parts of the matching type.
    /// </summary>
    protected RepeatButton DecreaseButton;
    protected RepeatButton IncreaseButton;
    protected System.Windows.Controls.TextBox TextBox;

    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();

        // The parts must be assigned first, because InitializeCommands adds its key bindings to
        // TextBox and skips them while it is null.
        InitializeComponents();
        InitializeCommands();
    }

    private void TextBoxOnLostFocus(object sender, RoutedEventArgs routedEventArgs)
    {
        // Commits typed text when focus leaves the box; unparsable text sets Value to null and the
        // box is cleared.
        UpdateValueString();
    }

    private void TextBoxOnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs mouseButtonEventArgs)
    {
        if (IsAutoSelectionActive)
        {
            TextBox.SelectAll();
        }
    }

    private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
    {
        InvalidateProperty(ValueProperty);
    }

    private void ButtonOnPreviewMouseRightButtonDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
    {
        // Right-click on either button resets to 0, which coercion then clamps, e.g. to 5 when
        // MinValue is 5.
        Value = 0;
    }

    private void InitializeComponents()
    {
        InitializeTextBox();
        InitializeIncreaseButton();
        InitializeDecreaseButton();
    }

    private void InitializeTextBox()
    {
        if (GetTemplateChild("PART_TextBox") is System.Windows.Controls.TextBox myTextBox)
        {
            TextBox = myTextBox;
            TextBox.LostFocus += TextBoxOnLostFocus;
            TextBox.PreviewMouseLeftButtonUp += TextBoxOnPreviewMouseLeftButtonUp;
            TextBox.TextChanged += TextBox_TextChanged;
            // An undo limit of 1 lets Escape revert only the most recent edit.
            TextBox.UndoLimit = 1;
            TextBox.IsUndoEnabled = true;
            TextBox.BorderThickness = new Thickness(0);
            // The text box is borderless and the control takes its background so the two look like
            // one field.
            Background = TextBox.Background;
        }
    }

    /// <summary>
    /// Text set while the text box lacks keyboard focus is parsed at once; typed text is parsed on
    /// LostFocus or Return. Empty text, or text outside the short range such as "40000",
    /// makes Value null.
    /// </summary>
    private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
    {
        if (!TextBox.IsKeyboardFocused)
        {
            UpdateValueString();
        }
    }

    private void InitializeIncreaseButton()
    {
        if (GetTemplateChild("PART_IncreaseButton") is RepeatButton increaseButton)
        {
            IncreaseButton = increaseButton;
            // Not focusable, so a click does not take focus itself; the PreviewMouseLeftButtonDown
            // handler moves focus explicitly instead.
            IncreaseButton.Focusable = false;
            // A click executes the minor-step command, which routes up from the button to this
            // control's CommandBindings.
            IncreaseButton.Command = _commandMinorIncrease;
            IncreaseButton.PreviewMouseLeftButtonDown += IncreaseOnClickHandler;
            IncreaseButton.PreviewMouseRightButtonDown += ButtonOnPreviewMouseRightButtonDown;
        }
    }

    private void InitializeDecreaseButton()
    {
        if (GetTemplateChild("PART_DecreaseButton") is RepeatButton decreaseButton)
        {
            DecreaseButton = decreaseButton;
            DecreaseButton.Focusable = false;
            DecreaseButton.Command = _commandMinorDecrease;
            DecreaseButton.PreviewMouseLeftButtonDown += DecreaseOnClickHandler;
            DecreaseButton.PreviewMouseRightButtonDown += ButtonOnPreviewMouseRightButtonDown;
        }
    }

    private void InitializeCommands()
    {
        CommandBindings.Add(new CommandBinding(_commandMinorIncrease, IncreaseMinorDelta));
        CommandBindings.Add(new CommandBinding(_commandMinorDecrease, DecreaseMinorDelta));
        CommandBindings.Add(new CommandBinding(_commandMajorIncrease, IncreaseMajorDelta));
        CommandBindings.Add(new CommandBinding(_commandMajorDecrease, DecreaseMajorDelta));
        CommandBindings.Add(new CommandBinding(_commandUpdateValue, UpdateValue));
        CommandBindings.Add(new CommandBinding(_cancelChanges, UndoLastChange));

        // These are input bindings on this control's own text box. Prior and Next are Page
        // Up and Page Down. A command runs only where an ancestor holds its CommandBinding.
        TextBox?.InputBindings.Add(new KeyBinding(_commandMinorIncrease, new KeyGesture(Key.Up)));
        TextBox?.InputBindings.Add(new KeyBinding(_commandMinorDecrease, new KeyGesture(Key.Down)));
        TextBox?.InputBindings.Add(new KeyBinding(_commandMajorIncrease, new KeyGesture(Key.Prior)));
        TextBox?.InputBindings.Add(new KeyBinding(_commandMajorDecrease, new KeyGesture(Key.Next)));
        TextBox?.InputBindings.Add(new KeyBinding(_commandUpdateValue, new KeyGesture(Key.Return)));
        TextBox?.InputBindings.Add(new KeyBinding(_cancelChanges, new KeyGesture(Key.Escape)));
    }

    private short? ParseStringToValue(string valueString)
    {
        if (string.IsNullOrEmpty(valueString))
            return null;

        // Integer allows surrounding whitespace and a leading sign, and AllowThousands accepts the
        // Culture's group separator so "N" output parses back. A decimal point or a number outside
        // -32768..32767 fails and yields null.
        if (short.TryParse(valueString, NumberStyles.Integer | NumberStyles.AllowThousands, Culture, out short myValue))
        {
            return myValue;
        }

        return null;
    }

    private void SetValidValue(ref short? value)
    {
        // Null stays null; a non-null value is clamped, e.g. 12000 with MaxValue 10000 becomes
        // 10000.
        if (value.HasValue)
        {
            if (value < MinValue)
            {
                value = MinValue;
                return;
            }

            if (value > MaxValue)
            {
                value = MaxValue;
            }
        }
    }

    private void UpdateValueString()
    {
        Value = ParseStringToValue(TextBox.Text);
    }

    private void UndoLastChange()
    {
        // Undo changes Text; while the box is focused TextChanged leaves it unparsed, so Value
        // follows on Return or LostFocus.
        TextBox.Undo();
    }

    private void SetFocusThroughCode()
    {
        // Focus() needs Focusable, so it is enabled just long enough to pull keyboard focus off
        // the text box onto the control. That commits typed text through LostFocus before the
        // button's command runs, and lets TextChanged parse later text changes.
        Focusable = true;
        Focus();
        Focusable = false;
    }

    /// <summary>
    /// A true argument steps by MinorDelta and false by MajorDelta; wrapping is decided by
    /// IsValueWrapAllowed.
    /// </summary>
    private void IncreaseMinorDelta(bool isValueWrapAllowed)
    {
        // Unsaved typed text is the base of the step; empty or unparsable text counts as 0 after
        // GetValueOrDefault.
        short? currentValue = ParseStringToValue(TextBox.Text);

        SetValidValue(ref currentValue);

        short value = currentValue.GetValueOrDefault();

        // False only when the text gave null and MinValue is above 0: with Min 5 the 0 is not
        // stepped, and Value = 0 is coerced to 5.
        if (value >= MinValue)
        {
            if (isValueWrapAllowed)
            {
                // The sum is computed as int, so the comparison itself cannot wrap. With Max
                // 10000, value 9995 and delta 10 the sum 10005 jumps to MinValue; without
                // wrapping, 10005 is assigned and coercion clamps it to 10000.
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

        Value = value;
    }

    private void DecreaseMinorDelta(bool isValueWrapAllowed)
    {
        short? currentValue = ParseStringToValue(TextBox.Text);

        SetValidValue(ref currentValue);

        short value = currentValue.GetValueOrDefault();

        // Mirror of the increase path: false only for empty or unparsable text when MaxValue is
        // below 0.
        if (value <= MaxValue)
        {
            if (isValueWrapAllowed)
            {
                // With Min 0, value 3 and delta 10 the difference -7 is below the bound and jumps
                // to MaxValue.
                if (IsValueWrapAllowed &&
                    value - MinorDelta < MinValue)
                {
                    value = MaxValue;
                }
                else
                {
                    value -= MinorDelta;
                }
            }
            else
            {
                if (IsValueWrapAllowed &&
                    value - MajorDelta < MinValue)
                {
                    value = MaxValue;
                }
                else
                {
                    value -= MajorDelta;
                }
            }
        }

        Value = value;
    }

    #region Event handlers
    private void IncreaseOnClickHandler(object sender, MouseButtonEventArgs e)
    {
        // Runs in the preview phase, before the repeat button handles the press and executes its
        // command.
        SetFocusThroughCode();
    }

    private void DecreaseOnClickHandler(object sender, MouseButtonEventArgs e)
    {
        SetFocusThroughCode();
    }

    private void IncreaseMinorDelta(object target, ExecutedRoutedEventArgs e)
    {
        IncreaseMinorDelta(true);
    }

    private void DecreaseMinorDelta(object target, ExecutedRoutedEventArgs e)
    {
        DecreaseMinorDelta(true);
    }

    private void IncreaseMajorDelta(object target, ExecutedRoutedEventArgs e)
    {
        // The false argument selects MajorDelta in the shared step method.
        IncreaseMinorDelta(false);
    }

    private void DecreaseMajorDelta(object target, ExecutedRoutedEventArgs e)
    {
        DecreaseMinorDelta(false);
    }

    private void UpdateValue(object target, ExecutedRoutedEventArgs e)
    {
        UpdateValueString();
    }

    private void UndoLastChange(object target, ExecutedRoutedEventArgs e)
    {
        UndoLastChange();
    }
    #endregion
}
