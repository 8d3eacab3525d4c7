using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace Draritix.Windows.Forms
{
    /// <summary>
    /// Numeric up/down for nullable values.
    /// </summary>
    public partial class NullableNumericUpDown:
        UpDownBase,
        ISupportInitialize
    {
        /// <summary>
        /// Event fired when value changed.
        /// </summary>
        public event EventHandler ValueChanged;

        private bool initializing;

        /// <summary>
        /// Set when Value is assigned; UpdateEditText rewrites the text only while this is true,
        /// and SetTextInternal clears it.
        /// </summary>
        private bool currentValueChanged = false;

        /// <summary>
        /// Value at the last notification; ValueChanged fires only when the new value differs from
        /// this, counting a change to or from null.
        /// </summary>
        private Nullable<decimal> lastValue = null;

        private string lastText = null;

        private bool thousandsSeparator = true;

        private decimal minimum = 0;

        private decimal maximum = 1000000;

        private decimal decimalPlaces = 0;

        private Nullable<decimal> currentValue = null;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public NullableNumericUpDown()
        {
        }

        /// <summary>
        /// Assumes the inner edit box is the second child control of UpDownBase; returns null until
        /// that control exists.
        /// </summary>
        private TextBox TextBox
        {
            get
            {
                if (this.Controls.Count >= 2)
                {
                    return this.Controls[1] as TextBox;
                }

                return null;
            }
        }

        /// <summary>
        /// Whether to use thousands separator.
        /// </summary>
        [DefaultValue(true)]
        public bool ThousandsSeparator
        {
            get { return thousandsSeparator; }
            set
            {
                thousandsSeparator = value;
                UpdateEditText();
            }
        }

        /// <summary>
        /// Minimum value.
        /// </summary>
        [DefaultValue(0)]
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
        /// Maximum value.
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
        /// Decimal places.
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
        /// Current value; may be null.
        /// </summary>
        [DefaultValue((string)null)]
        [Bindable(true)]
        public Nullable<decimal> Value
        {
            get
            {
                // Reading Value while the user is typing parses the text first, so the result
                // matches what is shown.
                if (UserEdit)
                {
                    ValidateEditText();
                }
                return currentValue;
            }
            set
            {
                currentValue = value;
                currentValueChanged = true;
                UpdateEditText();
            }
        }

        /// <summary>
        /// Signals the start of initialization.
        /// </summary>
        public void BeginInit()
        {
            initializing = true;
        }

        /// <summary>
        /// Signals the end of initialization.
        /// </summary>
        public void EndInit()
        {
            initializing = false;
            UpdateEditText();
        }

        /// <summary>
        /// Decrement the value.
        /// </summary>
        public override void DownButton()
        {
            // From empty, both buttons start at Minimum when it is positive and at 0 otherwise. A
            // step is 1, with no clamping to the bounds.
            if (!Value.HasValue)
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
                Value = Value.HasValue ? Value.GetValueOrDefault() - 1 : default(Nullable<decimal>);
            }
            // Assigning Value already notifies through UpdateEditText, so this call raises nothing
            // unless the value changed again.
            FireValueChangedEvent();
        }

        /// <summary>
        /// Increment the value.
        /// </summary>
        public override void UpButton()
        {
            if (!Value.HasValue)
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
                Value = Value.HasValue ? Value.GetValueOrDefault() + 1 : default(Nullable<decimal>);
            }
            FireValueChangedEvent();
        }

        /// <summary>
        /// Validates the text for the NumericUpDown.
        /// </summary>
        protected override void ValidateEditText()
        {
            // Parse and constrain the value, don't worry about error
            // checking because we set the text property after the
            // parse completes.
            ParseEditText();
            UpdateEditText();
        }

        /// <summary>
        /// Constrains the value of the NumericUpDown to Minimum and Maximum.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private decimal Constrain(decimal value)
        {
            if (value < minimum)
            {
                value = minimum;
            }

            if (value > maximum)
            {
                value = maximum;
            }

            return value;
        }

        /// <summary>
        /// Updates the text displayed for the NumericUpDown.
        /// </summary>
        protected override void UpdateEditText()
        {
            // Don't update the edit text if we are initializing
            if (initializing)
            {
                return;
            }

            // Typed text is parsed before the rewrite so the displayed text comes from the parsed
            // value.
            if (UserEdit)
            {
                ParseEditText();
            }

            // If the value has been changed we update.
            if (currentValueChanged)
            {
                // If the text is empty and value is set to Empty it's fine
                if (Text != string.Empty || currentValue.HasValue)
                {
                    SetTextInternal(GetNumberText(currentValue));
                }
            }

            // Runs even during initialization is skipped above, so handlers see every value change
            // made after EndInit.
            FireValueChangedEvent();
        }

        private void SetTextInternal(string text)
        {
            // The setter will set the user edited flag to
            // false since we are assigning to the text box what
            // we have inside our internal value.
            int newSelectionStart = 0;

            if (TextBox != null)
            {
                newSelectionStart = TextBox.SelectionStart;
            }

            currentValueChanged = false;
            // Check if the current selection is within a valid range of the old string
            int digitsBeforeSelectionStart = 0;
            // Marks the assignment below as a program change, so UpDownBase does not treat it as a
            // user edit.
            ChangingText = true;
            if (!string.IsNullOrEmpty(this.Text))
            {
                for (int i = 0; i < newSelectionStart; i++)
                {
                    if (Char.IsDigit(this.Text[i]))
                    {
                        digitsBeforeSelectionStart++;
                    }
                }
            }
              
            Text = text;
            lastText = text;
            // Figure out where to place the cursor
            int index = 0;
            int passedDigits = 0;
            while (index < this.Text.Length && passedDigits < digitsBeforeSelectionStart)
            {
                if (char.IsDigit(this.Text[index]))
                {
                    passedDigits++;
                }

                index++;
            }

            if (TextBox != null)
            {
                TextBox.SelectionStart = index;
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Both '.' and ',' are read as the current culture's decimal separator; any existing
            // separator is removed and one is inserted at the caret.
            if (e.KeyChar == '.' || e.KeyChar == ',')
            {
                if (TextBox != null)
                {
                    string decimalseparator = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;

                    if (!string.IsNullOrEmpty(TextBox.Text))
                    {
                        //Replace current decimal separator and add a new one at the current caret position. This will have no effect if no decimal separator is present.
                        string newText;
                        if (TextBox.Text.Contains(decimalseparator))
                        {
                            newText = TextBox.Text.Replace(decimalseparator, @"");
                            newText = newText.Insert(Math.Min(TextBox.SelectionStart, newText.Length), decimalseparator);
                        }
                        else
                        {
                            newText = TextBox.Text.Insert(TextBox.SelectionStart, decimalseparator);
                        }

                        SetTextInternal(newText);

                        if (TextBox.SelectionStart < TextBox.TextLength)
                        {
                            TextBox.SelectionStart = TextBox.SelectionStart + 1;
                        }
                    }
                }

                // The key is always handled, so the typed character is never added to the text;
                // only the inserted separator appears.
                e.Handled = true;
            }

            base.OnKeyPress(e);
        }

        protected override void OnTextBoxTextChanged(object source, EventArgs e)
        {
            base.OnTextBoxTextChanged(source, e);

            // Each text change is parsed and reformatted at once, and then listeners are notified
            // if the value differs.
            ValidateEditText();
            FireValueChangedEvent();
        }

        /// <summary>
        /// Returns number in correct culture.
        /// </summary>
        /// <param name="currentValue">Value which must be formatted.</param>
        /// <returns>Value formatted.</returns>
        private string GetNumberText(Nullable<decimal> currentValue)
        {
            if (!currentValue.HasValue)
            {
                return string.Empty;
            }

            // With ThousandsSeparator on and 2 places, 1234.5 gives "1,234.50" under an en-US
            // culture; with it off, "1234.50". DecimalPlaces is put into the format string as
            // text, so a fractional value yields an invalid format string.
            return currentValue.Value.ToString((ThousandsSeparator ? "N" : "F") + DecimalPlaces.ToString(CultureInfo.CurrentCulture), CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Determines if the ValueChanged event must be fired and fires it.
        /// </summary>
        private void FireValueChangedEvent()
        {
            // Only notify clients when the value actually changed.
            if ((lastValue.GetValueOrDefault() != Value.GetValueOrDefault() || (lastValue.HasValue != Value.HasValue)) && ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
            lastValue = Value;
        }

    }
}
