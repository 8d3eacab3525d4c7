using Draritix.Data;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{

    /// <summary>
    /// Numeric up-down control whose value may be null (shown as empty text).
    /// </summary>
    public class NullableNumericUpDown : UpDownBase, ISupportInitialize
    {

        /// <summary>
        /// Indicates whether to show thousand separators.
        /// </summary>
        private bool thousandsSeparator = true;

        /// <summary>
        /// Minimal value option.
        /// </summary>
        private decimal minimum = -1000000;

        /// <summary>
        /// Maximum value option.
        /// </summary>
        private decimal maximum = 1000000;

        /// <summary>
        /// Event raised when the value changed.
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// Tool tip popup window, visible when move the mouse on the control.
        /// </summary>
        private ToolTip toolTip;

        /// <summary>
        /// Number of decimal places.
        /// </summary>
        private decimal decimalPlaces = 0;

        /// <summary>
        /// Indicates whether to show empty string (corresponding to a null value).
        /// </summary>
        private bool allowEmpty = true;

        /// <summary>
        /// Last non-null value.
        /// </summary>
        private decimal? oldValue;

        /// <summary>
        /// Indicates that initialization is in progress.
        /// </summary>
        private bool updating;

        /// <summary>
        /// Indicates that the edit text is to be updated.
        /// </summary>
        private bool editTextUpdate;


        /// <summary>
        /// Actual value.
        /// </summary>
        private decimal? myValue;


        /// <summary>
        /// Value at the last change notification.
        /// </summary>
        private decimal? oldEnterValue;

        /// <summary>
        /// Text updated by this control.
        /// </summary>
        private string lastTypedText;


        /// <summary>
        /// Gets or sets tool tip text.
        /// </summary>
        /// <returns>Tool tip text, or null when no tool tip exists.</returns>
        public string ToolTipText
        {
            get
            {
                if (toolTip == null)
                    return null;
                return toolTip.GetToolTip(this);
            }

            set
            {
                if (toolTip == null)
                {
                    toolTip = new ToolTip();
                }
                toolTip.SetToolTip(this, value);
            }
        }


        /// <summary>
        /// Handle ToolTipText persistence. 
        /// </summary>
        public bool ShouldSerializeToolTipText()
        {
            return false;
        }


        /// <summary>
        /// Gets underlying editor control.
        /// </summary>
        private TextBox this_
        {
            get
            {
                // This is null until the child controls exist, so every caller checks it.
                if (Controls.Count >= 2)
                    return Controls[1] as TextBox;
                else
                    return null;
            }
        }


        /// <summary>
        /// Gets or sets whether thousands separators are to be shown.
        /// </summary>
        [DefaultValue(true)]
        public bool ThousandsSeparator
        {
            get
            {
                return thousandsSeparator;
            }

            set
            {
                thousandsSeparator = value;
                // Only this setting redisplays the text. Changing Minimum, Maximum or
                // DecimalPlaces neither reformats nor clamps the current value.
                UpdateEditText();
            }
        }


        /// <summary>
        /// Gets or sets least element in range.
        /// </summary>
        [DefaultValue(typeof(decimal), "-1000000")]
        public decimal Minimum
        {
            get
            {
                return minimum;
            }

            set
            {
                minimum = value;
            }
        }


        /// <summary>
        /// Gets or sets greatest element in range.
        /// </summary>
        [DefaultValue(1000000)]
        public decimal Maximum
        {
            get
            {
                return maximum;
            }

            set
            {
                maximum = value;
            }
        }


        /// <summary>
        /// Gets or sets decimal places.
        /// </summary>
        [DefaultValue(0)]
        public decimal DecimalPlaces
        {
            get
            {
                return decimalPlaces;
            }

            set
            {
                decimalPlaces = value;
            }
        }


        /// <summary>
        /// Gets or sets whether to allow empty values at all.
        /// </summary>
        [DefaultValue(true)]
        public bool AllowEmpty
        {
            get
            {
                return allowEmpty;
            }

            set
            {
                allowEmpty = value;
            }
        }


        /// <summary>
        /// Gets or sets value. 
        /// </summary>
        [Bindable(true)]
        [DefaultValue(null)]
        public decimal? Value
        {
            get
            {
                // Reading Value while the user is typing parses the text first, so the getter can
                // change Value and raise ValueChanged.
                if (UserEdit)
                {
                    ValidateEditText();
                }
                return myValue;
            }

            set
            {
                if (myValue != value)
                {
                    // Out-of-range assignments are silently ignored, except between BeginInit and
                    // EndInit, so the designer can set Value before the limits. Null is accepted
                    // even when AllowEmpty is false.
                    if (!updating && value != null && (value < Minimum || value > Maximum))
                    {
                        return;
                    }
                    myValue = value;
                    editTextUpdate = true;
                    if (value != null)
                    {
                        // Only non-null values are kept, so OnLeave can restore the last real
                        // number.
                        oldValue = value;
                    }
                    UpdateEditText();
                }
            }
        }


        /// <summary>
        /// On leaving the control.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected override void OnLeave(EventArgs e)
        {
            if (!(this.AllowEmpty))
            {
                // An emptied field is refilled only if it once held a number; a control that never
                // had a value stays empty.
                if (Value == null && oldValue != null)
                {
                    Value = oldValue;
                }
            }
            base.OnLeave(e);
        }


        /// <summary>
        /// Begin initialization which is the time of not updating control until EndInitialization.
        /// </summary>
        public void BeginInit()
        {
            updating = true;
        }


        /// <summary>
        /// End initialization.
        /// </summary>
        public void EndInit()
        {
            updating = false;
            if (myValue != null)
            {
                myValue = GetValueWithinRange(myValue.Value);
                oldValue = myValue;
            }
            editTextUpdate = true;
            UpdateEditText();
        }



        /// <summary>
        /// Decrements value by default value (1.0).
        /// </summary>
        public override void DownButton()
        {
            // The first step from empty gives Minimum if it is positive, else 0. For example,
            // Minimum 5 gives 5 and Minimum -10 gives 0. If Maximum is below zero, 0 is rejected
            // and Value stays null.
            if (Value == null)
            {
                if (minimum > 0)
                {
                    Value = minimum;
                }
                else
                {
                    Value = 0;
                }
            }
            else
            {
                // The step is always 1. A step past a limit is ignored by the setter, so with
                // Maximum 10 a value of 9.5 stays 9.5.
                Value = Value - 1;
            }
            NotifyValuePropertyChanged();
        }


        /// <summary>
        /// Adds default value (1.0).
        /// </summary>
        public override void UpButton()
        {
            if (Value == null)
            {
                if (minimum > 0)
                {
                    Value = minimum;
                }
                else
                {
                    Value = 0;
                }
            }
            else
            {
                Value = Value + 1;
            }
            NotifyValuePropertyChanged();
        }


        /// <summary>
        /// Validate the edited text.
        /// </summary>
        protected override void ValidateEditText()
        {
            ParseEditText();
            UpdateEditText();
        }


        /// <summary>
        /// Parse the edited text into the value.
        /// </summary>
        protected void ParseEditText()
        {
            try
            {
                if (string.IsNullOrEmpty(Text))
                    Value = null;
                else if (Text.Length == 1 && Text == "-") { }
                else
                {
                    string decSep = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
                    string groupSep = NumberFormatInfo.CurrentInfo.NumberGroupSeparator;
                    string s = Text;
                    int decSepPos = s.IndexOf(decSep);
                    if (decSepPos >= 0)
                    {
                        s = s.Replace(groupSep, null, decSepPos);
                        s = s.Replace(decSep, null, s.IndexOf(decSep) + 1);
                    }
                    decimal result;
                    // NumberStyles.Any with the current culture accepts group separators, currency
                    // symbols and parentheses. In en-US, "1,234.5" parses to 1234.5.
                    if (decimal.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture.NumberFormat, out result))
                    {
                        // Typed values are clamped rather than rejected: 2000000 becomes 1000000
                        // with the default limits, and the text is reformatted.
                        decimal newValue = GetValueWithinRange(result);
                        if (result != newValue)
                        {
                            editTextUpdate = true;
                        }
                        // Setting Value to the last notified value would not redisplay, so the
                        // formatted text is written directly.
                        if (oldEnterValue == newValue) // just update display but donot change assignment
                        {
                            string displayed = GetDisplayString(newValue);
                            if (!String.Equals(s, displayed))
                            {
                                editTextUpdate = false;
                                UpdateEditText(displayed);
                            }
                        }
                        Value = newValue;
                    }
                    else
                    {
                        // Unparsable text reverts to the last text this control wrote.
                        editTextUpdate = true;
                        UpdateEditText(lastTypedText);
                    }
                }
            }

            catch
            {
                // Any failure leaves Value unchanged. The finally still clears UserEdit, so later
                // reads do not parse again.
                return;
            }

            finally
            {
                UserEdit = false;
            }
        }


        /// <summary>
        /// Gets value within range.
        /// </summary>
        /// <param name="value">Value to insert in range.</param>
        /// <returns>Value within range.</returns>
        private decimal GetValueWithinRange(decimal value)
        {
            if (value < minimum)
                value = minimum;

            if (value > maximum)
                value = maximum;

            return value;
        }


        /// <summary>
        /// Update the displayed text from the value.
        /// </summary>
        protected override void UpdateEditText()
        {
            // During initialization, nothing is parsed, displayed or notified.
            if (updating) { return; }

            if (UserEdit)
            {
                ParseEditText();
            }
            // A lone "-" is not overwritten, so typing a negative number can continue.
            if (editTextUpdate && Text != "-")
            {
                UpdateEditText(GetDisplayString(myValue));
            }
            NotifyValuePropertyChanged();
        }


        /// <summary>
        /// Update edit text. 
        /// </summary>
        /// <param name="text">Edited text</param>
        private void UpdateEditText(string text)
        {
            // The caret is kept by counting digits before it. In "1234" with the caret after 4
            // digits, the result "1,234" gets the caret at position 5.
            int selStart = 0;
            if (this_ != null)
            {
                selStart = this_.SelectionStart;
            }
            editTextUpdate = false;
            // ChangingText marks the Text assignment as programmatic, so the base text-changed
            // handler does not flag it as a user edit.
            ChangingText = true;

            string oldText = Text;
            int selCount = 0;
            if (!string.IsNullOrEmpty(oldText))
            {
                for (int i = 0; i < selStart; ++i)
                {
                    if (oldText[i] >= '0' && oldText[i] <= '9')
                    {
                        selCount++;
                    }
                }
            }

            Text = text;
            lastTypedText = text;

            int j = 0;
            int k = 0;
            while (j < Text.Length && k < selCount)
            {
                if (Text[j] >= '0' && Text[j] <= '9')
                {
                    k++;
                }
                j++;
            }

            if (this_ != null)
            {
                this_.SelectionStart = j;
            }
        }


        /// <summary>
        /// Callback for pressed keys.
        /// </summary>
        /// <param name="e">Keyboard event args.</param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Both '.' and ',' insert the culture's decimal separator at the caret and remove any
            // existing one, so at most one remains. In de-DE, "12,5" with the caret at the end
            // becomes "125,".
            if (e.KeyChar == '.' || e.KeyChar == ',')
            {
                if (this_ != null)
                {
                    string decSep = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
                    if (!string.IsNullOrEmpty(this_.Text))
                    {
                        int selStart = this_.SelectionStart;
                        string text;
                        if (this_.Text.Contains(decSep))
                        {
                            if (this_.Text.Contains(decSep))
                            {
                                text = this_.Text.Replace(decSep, null);
                            }
                            else
                            {
                                text = this_.Text;
                            }
                            text = text.Insert(Math.Min(this_.SelectionStart, text.Length), decSep);
                        }
                        else
                        {
                            text = this_.Text.Insert(this_.SelectionStart, decSep);
                        }
                        UpdateEditText(text);
                        if (this_.SelectionStart < this_.TextLength)
                        {
                            ++this_.SelectionStart;
                        }
                    }
                }
                // Marking the key handled stops the text box from inserting the raw character as
                // well.
                e.Handled = true;
            }
            base.OnKeyPress(e);
        }


        /// <summary>
        /// Callback on text changed.
        /// </summary>
        /// <param name="source">Originating change.</param>
        /// <param name="e">Event arguments.</param>
        protected override void OnTextBoxTextChanged(object source, EventArgs e)
        {
            base.OnTextBoxTextChanged(source, e);
            // Every text change is reparsed, including the changes UpdateEditText makes itself.
            ValidateEditText();
            NotifyValuePropertyChanged();
        }


        /// <summary>
        /// Gets the display string for the given maybe-null quantity.
        /// </summary>
        /// <param name="value">To be converted quantity.</param>
        /// <returns>Displayed string for the given maybe-null string.</returns>
        private string GetDisplayString(decimal? value)
        {
            if (!value.HasValue)
            { return string.Empty; }

            decimal v = (decimal)value;
            // With DecimalPlaces 2 in en-US, 1234.5 shows as "1,234.50" with "N2" or "1234.50"
            // with "F2".
            return v.ToString((thousandsSeparator ? "N" : "F") + decimalPlaces.ToString(CultureInfo.CurrentCulture), CultureInfo.CurrentCulture);
        }


        /// <summary>
        /// Notify value property has been changed.
        /// </summary>
        private void NotifyValuePropertyChanged()
        {
            // The event is raised only when Value differs from the last notified value, so
            // repeated calls do not raise it twice.
            if (oldEnterValue != Value)
            {
                if (ValueChanged != null)
                    ValueChanged(this, EventArgs.Empty);
            }

            oldEnterValue = Value;
        }
    }

    /// <summary>
    /// The text with the occurrences of a value from the given position on replaced (removed where the new value is null).
    /// </summary>
    internal static class ReplaceFromExtensions
    {
        internal static string Replace(this string text, string oldValue, string newValue, int startIndex)
        {
            return text.Substring(0, startIndex) + text.Substring(startIndex).Replace(oldValue, newValue ?? string.Empty);
        }
    }
}
