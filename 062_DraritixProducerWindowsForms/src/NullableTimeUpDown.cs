using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Versioning;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// For time fields which represent date fields as well.
    /// </summary>
    [SupportedOSPlatform("windows10.0")]
    public class NullableTimeUpDown : UpDownBase, ISupportInitialize
    {
        #region Events

        /// <summary>
        /// Occurs when the value of the <see cref="Value"/> property changes.
        /// </summary>
        public event EventHandler ValueChanged;

        #endregion // Events

        #region Members

        /// <summary>
        /// Matches hours digits, the current culture's time separator, then an optional minutes
        /// part of one or two digits whose first digit is 0-5, e.g. "3:30", "3:3" or "3:".
        /// </summary>
        private readonly Regex _regex;

        /// <summary>
        /// Indicates whether the control is currently ignoring updates to its UI.
        /// </summary>
        private bool _ignoreUpdateEditText;

        /// <summary>
        /// Indicates whether the value needs to be re-formatted.
        /// </summary>
        private bool _reformatNecessary;

        /// <summary>
        /// Last value reported through ValueChanged, so the event is raised only when the value
        /// differs from it.
        /// </summary>
        private decimal? _prevValue;
        private decimal _minimum = 0;
        private decimal _maximum = 1000000;
        private decimal? _value;
        /// <summary>
        /// Last text written by UpdateTextBox; typed text that cannot be parsed is replaced by it.
        /// </summary>
        private string _lastGoodText;

        #endregion // Members

        #region Constructor

        /// <summary>
        /// Creates a new <see cref="NullableTimeUpDown"/> instance.
        /// </summary>
        public NullableTimeUpDown()
        {
            // The separator is read once, from the culture current at construction, while
            // OnKeyPress reads it again on every key.
            _regex = new Regex(@"^(?<hours>(\d+))" + Regex.Escape(DateTimeFormatInfo.CurrentInfo.TimeSeparator) + @"(?<minutes>([0-5]{1}[0-9]{0,1})?)$");
        }

        #endregion // Constructor

        #region Properties

        /// <summary>
        /// Gets the internal <see cref="TextBox"/> used by the control.
        /// </summary>
        private TextBox TextBox
        {
            get
            {
                // Returns null when the child controls are not there, so every caller checks for
                // null.
                if (Controls.Count >= 2)
                {
                    return Controls[1] as TextBox;
                }

                return null;
            }
        }

        /// <summary>
        /// Setting a limit does not clamp or re-format the current Value.
        /// </summary>
        [DefaultValue(0)]
        public decimal Minimum
        {
            get
            {
                return _minimum;
            }
            set
            {
                _minimum = value;
            }
        }

        [DefaultValue(1000000)]
        public decimal Maximum
        {
            get
            {
                return _maximum;
            }
            set
            {
                _maximum = value;
            }
        }

        /// <summary>
        /// Gets or sets the value of the control (as a decimal).
        /// </summary>
        [Bindable(true)]
        [DefaultValue(null)]
        public decimal? Value
        {
            get
            {
                // Ensure the value is up-to-date with the UI
                if (UserEdit)
                {
                    ValidateEditText();
                }

                return _value;
            }
            set
            {
                // Null is always accepted; outside BeginInit/EndInit an out-of-range value is
                // ignored, not clamped, so the old value stays.
                if (value != _value)
                {
                    if (!_ignoreUpdateEditText && value.HasValue && (value < _minimum || value > _maximum))  
                        return; 

                    _value = value;
                    // Forces UpdateEditText to rebuild the text from the new value, which also
                    // raises ValueChanged.
                    _reformatNecessary = true;
                    UpdateEditText();
                }
            }
        }

        #endregion // properties

        #region Methods

        /// <summary>
        /// Starts the initialization of the <see cref="NullableTimeUpDown"/>.
        /// </summary>
        public void BeginInit()
        {
            // Until EndInit, Value skips the range check and the text is not updated; EndInit
            // then clamps the value and refreshes the text.
            _ignoreUpdateEditText = true;
        }

        /// <summary>
        /// Marks the end of the <see cref="NullableTimeUpDown"/>'s initialization.
        /// </summary>
        public void EndInit()
        {
            _ignoreUpdateEditText = false;
            if (_value.HasValue)
            {
                _value = QuantumValueIfNeeded(_value.Value);
            }
            _reformatNecessary = true;
            UpdateEditText();
        }

        /// <summary>
        /// Called when the down button has been clicked.
        /// </summary>
        public override void DownButton()
        {
            // From empty, both buttons start at Minimum when it is positive, otherwise at 0; after
            // that they step by one hour, and a step past a limit is ignored by the setter.
            if (Value == null)
            {
                if (_minimum > 0)
                {
                    Value = _minimum;
                }
                else
                {
                    decimal n = new decimal(0);
                    Value = n;
                }
            }
            else
            {
                Value = Value - 1M;
            }
            OnValueChanged();
        }

        /// <summary>
        /// Called when the up button has been clicked.
        /// </summary>
        public override void UpButton()
        {
            if (Value == null)
            {
                if (_minimum > 0)
                {
                    Value = _minimum;
                }
                else
                {
                    decimal n = new decimal(0);
                    Value = n;
                }
            }
            else
            {
                Value = Value + new decimal(1);
            }
            OnValueChanged();
        }

        /// <summary>
        /// Validates the text the user has typed and updates the displayed text.
        /// </summary>
        protected override void ValidateEditText()
        {
            // Parsing runs first so the text is then rebuilt from the parsed value.
            ParseEditText();
            UpdateEditText();
        }

        /// <summary>
        /// Converts the text the user has typed into the <see cref="Value"/>.
        /// </summary>
        protected void ParseEditText()
        {
            // Any failure, such as an hours part too large for Int32, leaves Value unchanged, and
            // UserEdit is always cleared, so the Value getter does not re-parse the same text.
            try
            {
                // If the field is empty, consider it to be null
                if (string.IsNullOrEmpty(Text))
                {
                    Value = null;
                }
                else if (Text != "-")
                {
                    // Check if the text is a decimal value
                    decimal value;
                    // Plain numbers are taken as decimal hours in the current culture, e.g. "2.5"
                    // is 2 h 30 min.
                    if (decimal.TryParse(Text, out value))
                    {
                        Value = QuantumValueIfNeeded(value);
                    }
                    else
                    {
                        // Check if the text is a formatted value (ex. 3:30)
                        var matches = _regex.Match(Text);
                        if (matches.Success)
                        {
                            decimal hours = matches.Groups["hours"] == null ? 0 : Convert.ToInt32(matches.Groups["hours"].Value);
                            // A one-digit minutes part counts as tens: "1:3" gives 30 minutes, so
                            // 1 + 30/60 = 1.5; "1:" gives 0 minutes.
                            decimal minutes = matches.Groups["minutes"] == null ? 0 : Convert.ToInt32(matches.Groups["minutes"].Value.PadRight(2, '0'));
                            value = hours + (minutes / 60);
                            Value = QuantumValueIfNeeded(value);
                        }
                        else
                        {
                            _reformatNecessary = false;
                            _reformatNecessary = true;
                            // Text that is neither a number nor hours:minutes is reverted to the
                            // last text written.
                            UpdateTextBox(_lastGoodText);
                        }
                    }
                }
            }
            catch 
            {
            }
            finally
            {
                // Update the value state
                UserEdit = false;
            }
        }

        /// <summary>
        /// Typed values are clamped, unlike the Value setter, which ignores out-of-range values;
        /// e.g. with Maximum 8, "9:30" becomes 8.
        /// </summary>
        private decimal QuantumValueIfNeeded(decimal candidateValueToQuantum)
        {
            if (candidateValueToQuantum < Minimum)
            {
                candidateValueToQuantum = Minimum;
            }

            if (candidateValueToQuantum > Maximum)
            {
                candidateValueToQuantum = Maximum;
            }

            return candidateValueToQuantum;
        }

        /// <summary>
        /// Updates the edit text based on the control's current properties.
        /// </summary>
        protected override void UpdateEditText()
        {
            // During initialization nothing is parsed or formatted and no event is raised.
            if (!_ignoreUpdateEditText)
            {
                // If the user has typed a valid value, make sure it conforms
                // to the specified interval
                if (UserEdit)
                {
                    ParseEditText();
                }

                // If the value has changed, re-format the text from the value
                // itself instead of from the current text.
                if (_reformatNecessary && Text != "-")
                {
                    // Reads _value rather than Value because the getter would parse the text again
                    // while UserEdit is set.
                    UpdateTextBox(ValueToNullableTimeString(_value));
                }

                // Raised on every update; OnValueChanged drops calls where the value did not
                // change.
                OnValueChanged();
            }
        }

        /// <summary>
        /// Replaces the text while keeping the caret after the same number of digits, e.g. a caret
        /// after "12" in "12" stays after "12" in "12:00", at index 2.
        /// </summary>
        private void UpdateTextBox(string newText)
        {
            int selection = 0;
            if (TextBox != null) selection = TextBox.SelectionStart;

            _reformatNecessary = false;

            // Marks the change as programmatic so the base class does not treat it as a user edit.
            ChangingText = true;

            string oldText = Text;

            int oldChars = 0;
            if (!string.IsNullOrEmpty(oldText))
            {
                for (int j = 0; j < selection; j++)
                {
                    if (oldText[j] >= '0' && oldText[j] <= '9') oldChars++;
                }
            }

            Text = newText;

            _lastGoodText = newText;

            int sel2 = 0;
            int newChars = 0;
            while (sel2 < Text.Length && newChars < oldChars)
            {
                if (Text[sel2] >= '0' && Text[sel2] <= '9') newChars++;
                sel2++;
            }

            if (TextBox != null)
            {
                TextBox.SelectionStart = sel2;
            }
        }

        /// <summary>
        /// Handles the <see cref="Control.KeyPress"/> event.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            char c = e.KeyChar;

            // The ':' key moves or inserts the culture's separator at the caret, and minutes are
            // cut to two digits: "12:30" with the caret at 1 becomes "1:23"; with the caret at 4
            // it becomes "123:0".
            if(c == ':')
            {
                if(TextBox != null)
                {
                    if(!string.IsNullOrEmpty(TextBox.Text))
                    {
                        var separator = DateTimeFormatInfo.CurrentInfo.TimeSeparator;

                        string newText;
                        if (TextBox.Text.Contains(separator))
                        {
                            if (TextBox.Text.Contains(separator))
                            {
                                newText = TextBox.Text.Replace(separator, null);
                            }
                            else
                            {
                                newText = TextBox.Text;
                            }

                            var insertIndex = TextBox.SelectionStart;
                            var oldSplitIndex = TextBox.Text.IndexOf(separator);
                            if (insertIndex > oldSplitIndex)
                            {
                                insertIndex = Math.Max(oldSplitIndex, insertIndex - separator.Length);
                            }
                        newText = newText.Insert(insertIndex, separator);

                        var splitIndex = newText.IndexOf(separator);
                        var minutes = newText.Substring(splitIndex + separator.Length);
                        if (!string.IsNullOrEmpty(minutes))
                        {
                            minutes = minutes.Substring(0, Math.Min(2, minutes.Length));
                            }
                        newText = newText.Substring(0, splitIndex) + separator + minutes;
                    }
                    else
                    {
                        newText = TextBox.Text.Insert(TextBox.SelectionStart, separator);
                    }

                    UpdateTextBox(newText);

                    if (TextBox.SelectionStart < TextBox.TextLength) TextBox.SelectionStart += 1;
                    }
                }
                // The key is always consumed and the new text parsed at once.
                ValidateEditText();
                e.Handled = true;
            }
            else if(((c >= '0') && (c <= '9')))
            {
                if(TextBox != null)
                {
                    var text = TextBox.Text;
                    var sel = TextBox.SelectionStart;

                    if(!string.IsNullOrEmpty(text))
                    {
                        var separator = DateTimeFormatInfo.CurrentInfo.TimeSeparator;
                        if(text.Contains(separator))
                        {
                            var splitIndex = text.IndexOf(separator);
                            if(splitIndex < sel)
                            {
                                var minutes = text.Substring(splitIndex + separator.Length);
                                if (!string.IsNullOrEmpty(minutes) && minutes.Length >= 2)
                                {
                                    if (TextBox.SelectionStart >= splitIndex + separator.Length + minutes.Length)
                                    {
                                        e.Handled = true;
                                        return;
                                    }
                                    text = text.Remove(TextBox.SelectionStart, 1);
                                }
                            }
                        }
                        text = text.Insert(TextBox.SelectionStart, e.KeyChar.ToString());
                    }
                    else
                    {
                        text = e.KeyChar.ToString();
                    }

                    UpdateTextBox(text);

                    // Overrides the caret placed by UpdateTextBox so it sits right after the typed
                    // digit.
                    TextBox.SelectionStart = Math.Min(sel + 1, TextBox.TextLength);
                }
                ValidateEditText();
                e.Handled = true;
            }

            // Other keys, such as Backspace, reach the default handling.
            base.OnKeyPress(e);
        }

        /// <summary>
        /// Handles the text changed event of the internal <see cref="TextBox"/>.
        /// </summary>
        /// <param name="source">The source of the event.</param>
        /// <param name="e">A <see cref="EventArgs"/>containing the event data.</param>
        protected override void OnTextBoxTextChanged(object source, EventArgs e)
        {
            // Runs for every text change, including those made by UpdateTextBox.
            base.OnTextBoxTextChanged(source, e);
            ValidateEditText();
            OnValueChanged();
        }

        /// <summary>
        /// Creates a formatted string based on the specified value.
        /// </summary>
        private string ValueToNullableTimeString(decimal? value)
        {
            if (value == null)
                return string.Empty;
            else
            {

                // Minutes are rounded to the nearest whole minute, e.g. 2.75 gives "2:45" and
                // 2.3333 gives "2:20".
                int hour = Convert.ToInt32(Decimal.Truncate(Convert.ToDecimal(value)));
                int minutes = Convert.ToInt32((Convert.ToDecimal(Convert.ToDecimal(value) - hour) * new decimal(60)));
                return StringifyFormat.FormatSafe("{0}" + DateTimeFormatInfo.CurrentInfo.TimeSeparator + "{1}", hour, minutes.ToString().PadLeft(2, Convert.ToChar("0")));
            }
        }

        /// <summary>
        /// Raises the <see cref="ValueChanged"/> event.
        /// </summary>
        private void OnValueChanged()
        {
            // Reading Value here may parse pending user text first.
            if(_prevValue != Value && ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
            _prevValue = Value;
        }
        #endregion // Methods
    }
}
