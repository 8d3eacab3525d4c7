/*
 * A WPF spin box that edits a nullable 16-bit unsigned value shown in a templated text box with
 * increase and decrease buttons. Text moves into Value through ParseValue, and every Value
 * assignment passes through CoerceValue, which clamps it to the range and writes the formatted
 * number back into the text box. The buttons and the key bindings raise routed commands, and their
 * handlers step from the current text rather than from Value, so uncommitted typing becomes the
 * base of the step. Change callbacks keep MinValue no greater than MaxValue and MinorDelta no
 * greater than MajorDelta. OnApplyTemplate must find the template parts before it registers the
 * commands, because the key bindings are added to the text box.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Draritix.Producer.Windows.Forms
{
    [TemplatePart(Name = "PART_TextBox", Type = typeof(TextBox))]
    [TemplatePart(Name = "PART_IncreaseButton", Type = typeof(RepeatButton))]
    [TemplatePart(Name = "PART_DecreaseButton", Type = typeof(RepeatButton))]
    public class WpfUInt16UpDown : UserControl
    {
        /// <summary>
        /// Value is nullable and defaults to 0; null means the text is empty or could not be
        /// parsed, and the text box is then left blank.
        /// </summary>
        public static readonly DependencyProperty ValueProperty;

        /// <summary>
        /// MaxValue defaults to 10000; CoerceMaxValue rejects 65535, so the largest maximum that
        /// can be set is 65534.
        /// </summary>
        public static readonly DependencyProperty MaxValueProperty;

        public static readonly DependencyProperty MinValueProperty;

        public static readonly DependencyProperty MinorDeltaProperty;

        public static readonly DependencyProperty MajorDeltaProperty;

        public static readonly DependencyProperty IsThousandSeparatorVisibleProperty;

        public static readonly DependencyProperty IsAutoSelectionActiveProperty;

        /// <summary>
        /// When true, stepping past one bound jumps to the other bound instead of stopping at the
        /// limit.
        /// </summary>
        public static readonly DependencyProperty IsValueWrapAllowedProperty;

        /// <summary>
        /// Copy of the current culture with zero decimal digits, so the "N" format groups digits
        /// without a fraction; in a culture that groups with commas, 12345 shows as "12,345" under
        /// "N" and as "12345" under "F".
        /// </summary>
        protected readonly CultureInfo Culture;

        protected RepeatButton DecreaseButton;

        protected RepeatButton IncreaseButton;

        protected TextBox TextBox;

        public ushort? Value
        {
            get { return (ushort?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private static void OnValueChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            _ = ((WpfUInt16UpDown)element).TextBox;
        }

        /// <summary>
        /// Clamps to [MinValue, MaxValue] and rewrites the TextBox text from the coerced value.
        /// Writing the text raises TextChanged, which parses the text and sets Value again while the
        /// text box lacks keyboard focus. A null value leaves the text empty.
        /// </summary>
        private static object CoerceValue(DependencyObject element, object baseValue)
        {
            WpfUInt16UpDown control = (WpfUInt16UpDown)element;
            ushort? value = (ushort?)baseValue;
            // Clamping happens before the text is written, so out-of-range input is shown
            // corrected: with a range of 0 to 10000, an assignment of 12345 stores 10000 and the
            // text becomes "10,000" or "10000". Until the template supplies a text box, only the
            // value is stored, and the invalidation in OnLoaded later runs this coercion again to
            // fill the text.
            control.ClampValue(ref value);
            if (control.IsThousandSeparatorVisible)
            {
                if ((object)control.TextBox != null)
                {
                    control.TextBox.Text = value?.ToString("N", control.Culture);
                }
            }
            else if ((object)control.TextBox != null)
            {
                control.TextBox.Text = value?.ToString("F", control.Culture);
            }

            return value;
        }

        public ushort MaxValue
        {
            get { return (ushort)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        private static void OnMaxValueChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            // Keeps the range ordered and Value inside it: with MinValue 50 and Value 80, setting
            // MaxValue to 30 lowers MinValue to 30 and then sets Value to 30. A null Value is left
            // alone, because a comparison with null is false.
            WpfUInt16UpDown control = (WpfUInt16UpDown)element;
            ushort newValue = (ushort)e.NewValue;
            if (newValue < control.MinValue)
            {
                control.MinValue = newValue;
            }

            if (newValue <= control.Value)
            {
                control.Value = newValue;
            }
        }

        private static object CoerceMaxValue(DependencyObject element, object baseValue)
        {
            ushort value = (ushort)baseValue;
            // Returning UnsetValue from a coercion callback rejects the proposed value, so an
            // assignment of 65535 leaves the previous maximum in place.
            if (value == ushort.MaxValue)
            {
                return DependencyProperty.UnsetValue;
            }

            return value;
        }

        public ushort MinValue
        {
            get { return (ushort)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        private static void OnMinValueChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            // Mirrors OnMaxValueChanged: raising the minimum above the maximum raises MaxValue to
            // match, and a Value at or below the new minimum is moved up to it. MaxValue is
            // already adjusted when OnMaxValueChanged runs, so the two callbacks do not trigger
            // each other again.
            WpfUInt16UpDown control = (WpfUInt16UpDown)element;
            ushort newValue = (ushort)e.NewValue;
            if (newValue > control.MaxValue)
            {
                control.MaxValue = newValue;
            }
        
            if (newValue >= control.Value)
            {
                control.Value = newValue;
            }
        }

        /// <summary>
        /// Every minimum, including 0, is accepted as assigned.
        /// </summary>
        private static object CoerceMinValue(DependencyObject element, object baseValue)
        {
            return (ushort)baseValue;
        }

        public ushort MinorDelta
        {
            get { return (ushort)GetValue(MinorDeltaProperty); }
            set { SetValue(MinorDeltaProperty, value); }
        }

        private static void OnMinorDeltaChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            ushort newValue = (ushort)e.NewValue;
            WpfUInt16UpDown control = (WpfUInt16UpDown)element;
            // Keeps MinorDelta no greater than MajorDelta: with MajorDelta 10, setting MinorDelta
            // to 25 raises MajorDelta to 25.
            if (newValue > control.MajorDelta)
            {
                control.MajorDelta = newValue;
            }
        }

        private static object CoerceMinorDelta(DependencyObject element, object baseValue)
        {
            return (ushort)baseValue;
        }

        public ushort MajorDelta
        {
            get { return (ushort)GetValue(MajorDeltaProperty); }
            set { SetValue(MajorDeltaProperty, value); }
        }
        
        private static void OnMajorDeltaChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            ushort newValue = (ushort)e.NewValue;
            WpfUInt16UpDown control = (WpfUInt16UpDown)element;
            // The reverse rule: lowering MajorDelta below MinorDelta lowers MinorDelta to the same
            // step.
            if (newValue < control.MinorDelta)
            {
                control.MinorDelta = newValue;
            }
        }

        private static object CoerceMajorDelta(DependencyObject element, object baseValue)
        {
            return (ushort)baseValue;
        }

        public bool IsThousandSeparatorVisible
        {
            get { return (bool)GetValue(IsThousandSeparatorVisibleProperty); }
            set { SetValue(IsThousandSeparatorVisibleProperty, value); }
        }

        /// <summary>
        /// Invalidating Value runs CoerceValue again, which rewrites the text in the newly chosen
        /// format without changing the number.
        /// </summary>
        private static void OnIsThousandSeparatorVisibleChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            ((WpfUInt16UpDown)element).InvalidateProperty(ValueProperty);
        }

        /// <summary>
        /// When true, a left click that is released inside the text box selects all of its text.
        /// </summary>
        public bool IsAutoSelectionActive
        {
            get { return (bool)GetValue(IsAutoSelectionActiveProperty); }
            set { SetValue(IsAutoSelectionActiveProperty, value); }
        }

        public bool IsValueWrapAllowed
        {
            get { return (bool)GetValue(IsValueWrapAllowedProperty); }
            set { SetValue(IsValueWrapAllowedProperty, value); }
        }

        static WpfUInt16UpDown()
        {
            ValueProperty = DependencyProperty.Register("Value", typeof(ushort?), typeof(WpfUInt16UpDown), new PropertyMetadata((ushort)0, OnValueChanged, CoerceValue));
            MaxValueProperty = DependencyProperty.Register("MaxValue", typeof(ushort), typeof(WpfUInt16UpDown), new PropertyMetadata((ushort)10000, OnMaxValueChanged, CoerceMaxValue));
            MinValueProperty = DependencyProperty.Register("MinValue", typeof(ushort), typeof(WpfUInt16UpDown), new PropertyMetadata((ushort)0, OnMinValueChanged, CoerceMinValue));
            MinorDeltaProperty = DependencyProperty.Register("MinorDelta", typeof(ushort), typeof(WpfUInt16UpDown), new PropertyMetadata((ushort)1, OnMinorDeltaChanged, CoerceMinorDelta));
            MajorDeltaProperty = DependencyProperty.Register("MajorDelta", typeof(ushort), typeof(WpfUInt16UpDown), new PropertyMetadata((ushort)10, OnMajorDeltaChanged, CoerceMajorDelta));
            IsThousandSeparatorVisibleProperty = DependencyProperty.Register("IsThousandSeparatorVisible", typeof(bool), typeof(WpfUInt16UpDown), new PropertyMetadata(false, OnIsThousandSeparatorVisibleChanged));
            IsAutoSelectionActiveProperty = DependencyProperty.Register("IsAutoSelectionActive", typeof(bool), typeof(WpfUInt16UpDown), new PropertyMetadata(false));
            IsValueWrapAllowedProperty = DependencyProperty.Register("IsValueWrapAllowed", typeof(bool), typeof(WpfUInt16UpDown), new PropertyMetadata(false));
            // The default style is looked up by this type, and the template it supplies must
            // contain the three PART_ elements named in the attributes for the editing, buttons
            // and keys to work.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(WpfUInt16UpDown), new FrameworkPropertyMetadata(typeof(WpfUInt16UpDown)));
        }

        /// <summary>
        /// Each instance creates its own command objects; the buttons and key bindings set up in
        /// this class use them, and RegisterCommands binds them to the step, commit and cancel
        /// handlers.
        /// </summary>
        private readonly RoutedUICommand minorDecreaseCommand = new RoutedUICommand("MinorDecreaseValue", "MinorDecreaseValue", typeof(WpfUInt16UpDown));

        private readonly RoutedUICommand minorIncreaseCommand = new RoutedUICommand("MinorIncreaseValue", "MinorIncreaseValue", typeof(WpfUInt16UpDown));

        private readonly RoutedUICommand majorDecreaseCommand = new RoutedUICommand("MajorDecreaseValue", "MajorDecreaseValue", typeof(WpfUInt16UpDown));

        private readonly RoutedUICommand majorIncreaseCommand = new RoutedUICommand("MajorIncreaseValue", "MajorIncreaseValue", typeof(WpfUInt16UpDown));

        private readonly RoutedUICommand updateValueStringCommand = new RoutedUICommand("UpdateValueString", "UpdateValueString", typeof(WpfUInt16UpDown));

        private readonly RoutedUICommand cancelChangesCommand = new RoutedUICommand("CancelChanges", "CancelChanges", typeof(WpfUInt16UpDown));

        public WpfUInt16UpDown()
        {
            // The culture is cloned because the current culture may be read-only and is shared;
            // changing the clone's decimal digits affects only this control.
            Culture = (CultureInfo)CultureInfo.CurrentCulture.Clone();
            Culture.NumberFormat.NumberDecimalDigits = 0;
            Loaded += OnLoaded;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Attaching the parts first matters: RegisterCommands adds the key bindings to
            // TextBox, and if the text box were still null the null-conditional calls would skip
            // them.
            AttachTemplateParts();
            RegisterCommands();
        }

        private void TextBoxOnLostFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            // Leaving the text box commits the typed text; text that cannot be parsed sets Value
            // to null and clears the box.
            UpdateValueFromText();
        }

        private void TextBoxOnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            if (IsAutoSelectionActive) TextBox.SelectAll();
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            InvalidateProperty(ValueProperty);
        }

        private void ButtonOnPreviewMouseRightButtonDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            // A right click on either button resets to 0, which CoerceValue then raises to
            // MinValue, so with a minimum of 5 the result is 5.
            Value = 0;
        }

        private void AttachTemplateParts()
        {
            AttachTextBox();
            AttachIncreaseButton();
            AttachDecreaseButton();
        }

        private void AttachTextBox()
        {
            if (GetTemplateChild("PART_TextBox") is TextBox textBox)
            {
                TextBox = textBox;
                TextBox.LostFocus += TextBoxOnLostFocus;
                TextBox.PreviewMouseLeftButtonUp += TextBoxOnPreviewMouseLeftButtonUp;
                TextBox.TextChanged += TextBox_TextChanged;
                // With an undo limit of 1, the Escape binding reverts only the most recent undo
                // unit.
                TextBox.UndoLimit = 1;
                TextBox.IsUndoEnabled = true;
                TextBox.BorderThickness = new Thickness(0);
                // The control takes the text box's background, and the text box's border is
                // removed.
                Background = TextBox.Background;
            }
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // While the user is typing, the text is not parsed on each keystroke; it is committed
            // by Enter, by losing focus or by a step. Text written by CoerceValue while the box is
            // unfocused is parsed back here.
            if (!TextBox.IsKeyboardFocusWithin)
            {
                UpdateValueFromText();
            }
        }

        private void AttachIncreaseButton()
        {
            if (GetTemplateChild("PART_IncreaseButton") is RepeatButton increaseButton)
            {
                IncreaseButton = increaseButton;
                // The buttons cannot take focus themselves; the preview handler instead moves
                // focus to the control, so the text box loses focus and its LostFocus handler
                // commits the typed text.
                IncreaseButton.Focusable = false;
                // RepeatButton executes its command repeatedly while it is held, and the buttons
                // only ever take minor steps.
                IncreaseButton.Command = minorIncreaseCommand;
                IncreaseButton.PreviewMouseLeftButtonDown += IncreaseButtonOnPreviewMouseLeftButtonDown;
                IncreaseButton.PreviewMouseRightButtonDown += ButtonOnPreviewMouseRightButtonDown;
            }
        }

        private void AttachDecreaseButton()
        {
            if (GetTemplateChild("PART_DecreaseButton") is RepeatButton decreaseButton)
            {
                DecreaseButton = decreaseButton;
                DecreaseButton.Focusable = false;
                DecreaseButton.Command = minorDecreaseCommand;
                DecreaseButton.PreviewMouseLeftButtonDown += DecreaseButtonOnPreviewMouseLeftButtonDown;
                DecreaseButton.PreviewMouseRightButtonDown += ButtonOnPreviewMouseRightButtonDown;
            }
        }

        private void RegisterCommands()
        {
            CommandBindings.Add(new CommandBinding(minorIncreaseCommand, MinorIncreaseExecuted));
            CommandBindings.Add(new CommandBinding(minorDecreaseCommand, MinorDecreaseExecuted));
            CommandBindings.Add(new CommandBinding(majorIncreaseCommand, MajorIncreaseExecuted));
            CommandBindings.Add(new CommandBinding(majorDecreaseCommand, MajorDecreaseExecuted));
            CommandBindings.Add(new CommandBinding(updateValueStringCommand, UpdateValueStringExecuted));
            CommandBindings.Add(new CommandBinding(cancelChangesCommand, CancelChangesExecuted));
            // The key bindings are added to this control's own text box, so they act only there.
            // Prior and Next are PageUp and PageDown.
            TextBox?.InputBindings.Add(new KeyBinding(minorIncreaseCommand, new KeyGesture(Key.Up)));
            TextBox?.InputBindings.Add(new KeyBinding(minorDecreaseCommand, new KeyGesture(Key.Down)));
            TextBox?.InputBindings.Add(new KeyBinding(majorIncreaseCommand, new KeyGesture(Key.Prior)));
            TextBox?.InputBindings.Add(new KeyBinding(majorDecreaseCommand, new KeyGesture(Key.Next)));
            TextBox?.InputBindings.Add(new KeyBinding(updateValueStringCommand, new KeyGesture(Key.Return)));
            TextBox?.InputBindings.Add(new KeyBinding(cancelChangesCommand, new KeyGesture(Key.Escape)));
        }

        /// <summary>
        /// Empty or unparsable text yields null. TryParse uses the control's culture with integer
        /// style and group separators, so text in "N" format parses back; negative values and
        /// values above 65535 also yield null.
        /// </summary>
        private ushort? ParseValue(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }

            if (ushort.TryParse(text, NumberStyles.Integer | NumberStyles.AllowThousands, Culture, out ushort parsed))
            {
                return parsed;
            }

            return null;
        }

        private void ClampValue(ref ushort? value)
        {
            if (value != null)
            {
                // A null value passes through unclamped; with a range of 10 to 100, 5 becomes 10
                // and 150 becomes 100.
                if ((int?)value < MinValue)
                {
                    value = MinValue;
                }
                else if ((int?)value > MaxValue)
                {
                    value = MaxValue;
                }
            }
        }

        private void UpdateValueFromText()
        {
            // Setting Value routes the parsed number through CoerceValue, so this also reformats
            // the text.
            Value = ParseValue(TextBox.Text);
        }

        private void UndoTextChanges()
        {
            // Escape arrives while the text box has focus, so TextChanged does not parse the
            // restored text and Value is unchanged until the text is committed.
            TextBox.Undo();
        }

        private void MoveFocusToControl()
        {
            // Focus() does nothing on an element that is not focusable, so Focusable is set to
            // true just for the call and set back to false after it.
            Focusable = true;
            Focus();
            Focusable = false;
        }

        private void IncreaseValue(bool minor)
        {
            // Stepping starts from the text so that typed but uncommitted input is the base. Empty
            // or invalid text counts as 0.
            ushort? parsed = ParseValue(TextBox.Text);
            ClampValue(ref parsed);
            var value = parsed.GetValueOrDefault();
            // After clamping, this fails only when the text was empty or invalid and MinValue is
            // above 0; then 0 is assigned unchanged and CoerceValue raises it to MinValue.
            if (value >= MinValue)
            {
                if (minor)
                {
                    // Without wrapping, a step past the maximum is left to CoerceValue: with a
                    // maximum of 100, 95 plus 10 stores 100. With wrapping, it stores MinValue.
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

        private void DecreaseValue(bool minor)
        {
            ushort? parsed = ParseValue(TextBox.Text);
            ClampValue(ref parsed);
            var value = parsed.GetValueOrDefault();
            if (value <= MaxValue)
            {
                if (minor)
                {
                    // The sum is computed in int, so it can go below zero: with a minimum of 0, 3
                    // minus 10 is -7, which gives MaxValue when wrapping is allowed and otherwise
                    // falls to the next branch.
                    if (IsValueWrapAllowed && value - MinorDelta < MinValue)
                    {
                        value = MaxValue;
                    }
                    else if (value - MinorDelta < MinValue)
                    {
                        // Clamping here is needed because subtracting from the ushort directly
                        // would wrap around past zero, or throw in a checked context, instead of
                        // stopping at the minimum.
                        value = MinValue;
                    }
                    else
                    {
                        value -= MinorDelta;
                    }
                }
                else
                {
                    // Same rules as the minor step, using MajorDelta, which PageDown triggers.
                    if (IsValueWrapAllowed && value - MajorDelta < MinValue)
                    {
                        value = MaxValue;
                    }
                    else if (value - MajorDelta < MinValue)
                    {
                        value = MinValue;
                    }
                    else
                    {
                        value -= MajorDelta;
                    }
                }
            }

            Value = value;
        }

        private void IncreaseButtonOnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MoveFocusToControl();
        }

        private void DecreaseButtonOnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MoveFocusToControl();
        }

        private void MinorIncreaseExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Up and the increase button take minor steps; PageUp takes a major step through
            // MajorIncreaseExecuted.
            IncreaseValue(true);
        }

        private void MinorDecreaseExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            DecreaseValue(true);
        }

        private void MajorIncreaseExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            IncreaseValue(false);
        }

        private void MajorDecreaseExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            DecreaseValue(false);
        }

        private void UpdateValueStringExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Enter commits the typed text while the text box keeps focus.
            UpdateValueFromText();
        }

        private void CancelChangesExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            UndoTextChanges();
        }
    }
}
