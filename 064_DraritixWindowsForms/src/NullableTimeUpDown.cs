namespace Draritix.Windows.Forms
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Security.Permissions;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;

    /// <summary>
    /// Spin box holding an optional hour count; the text shows hours and minutes, e.g. 1.5 displays
    /// as "1:30", and an empty text means no value.
    /// </summary>
    public class NullableTimeUpDown : UpDownBase, ISupportInitialize {
		public NullableTimeUpDown() {
			// The pattern uses the current culture's time separator, so typed text is only
			// recognised in that culture's format.
			hoursMinutesRegex = new Regex("(?:(?<hours>\\d{1,2})" + DateTimeFormatInfo.CurrentInfo.TimeSeparator + ")?(?:(?<minutes>\\d{1,2}))?"); // $NON-NLS-1
		}

        public event EventHandler ValueChanged;

        private TextBox TextBox {
			get {
				// The spin buttons come first among UpDownBase's children, the text box second.
				if (Controls.Count >= 2) {
					return (TextBox) Controls[1];
				} else {
					return null;
				}
			}
		}

		[DefaultValue(0)]
		public decimal Minimum {
			get {
				return minimum;
			}
			set {
				minimum = value;
			}
		}

		[DefaultValue(1000000)]
        public decimal Maximum {
			get {
				return maximum;
			}
			set {
				maximum = value;
			}
		}

		[DefaultValue(null)]
		[Bindable(true)]
        public decimal? Value {
			get {
				// Handle input that may not be committed yet.
				if (UserEdit) {
					// Reading Value parses pending typed text first, so callers never see a value
					// older than the text.
					ValidateEditText();
				}
				return currentValue;
			}
			set {
				currentValue = value;
				// Marks the value as changed so the text update reformats the text from it; outside a
				// parse of typed text that update runs at once.
				currentValueChanged = true;
				if (!UserEdit) {
					UpdateEditText();
				}
			}
		}

		public void BeginInit() {
			initializing = true;
		}

		public void EndInit() {
			initializing = false;
		}

		public override void DownButton() {
			// This is a convenient place to commit changes that weren't caught by other
			// validation mecahnisms.
			if (!Value.HasValue) {
				if (minimum > 0) {
					Value = minimum;
				} else {
					Value = 0;
				}
			} else {
				// An empty value steps to the minimum, or to zero when the minimum is not
				// positive; otherwise it moves one hour with no clamping to the limits.
				Value = Value == null ? (decimal?) null : Value.Value - 1;
			}
            FireValueChangedEvent();
        }

		public override void UpButton() {
			// This is a convenient place to commit changes that weren't caught by other
			// validation mecahnisms.
			if (!Value.HasValue) {
				if (minimum > 0) {
					Value = minimum;
				} else {
					Value = 0;
				}
			} else {
				Value = Value == null ? (decimal?) null : Value.Value + 1;
			}
            FireValueChangedEvent();
        }

		protected override void ValidateEditText() {
			ParseEditText();
			UpdateEditText();
		}

		#region Private Methods

		protected void ParseEditText() {
			try {
				// Handle empty string
				if (string.IsNullOrEmpty(Text)) {
					Value = null;
				// If we start with a numeral, assume we are numeric up/down
				} else if (char.IsNumber(Text[0])) {
					decimal newValue;
					if (decimal.TryParse(Text, out newValue)) {
						Value = Constrain (newValue);
					} else {
						var match = hoursMinutesRegex.Match(Text);
						if (match.Success) {
							var hours = !match.Groups["hours"].Success ? 0 : Convert.ToInt32(match.Groups["hours"].Value); // $NON-NLS-1
							// Minutes are padded on the right, so "1:3" reads as 1:30, i.e. 1.5
							// hours.
							var minutes = match.Groups["minutes"] == null ? 0 : Convert.ToInt32(match.Groups["minutes"].Value.PadRight(2, '0')); // $NON-NLS-1
							newValue = hours + minutes / 60M;
							Value = Constrain (newValue);
						} else {
							currentValueChanged = true;
							currentValueChanged = true;
							// Unparsable text is replaced by the last text the control set itself.
							SetTextInternal (lastText);
							return;
						}
					}
				}
			} catch {
			} finally {
				// Clears the pending-edit flag even when parsing throws, since any exception is
				// swallowed.
				UserEdit = false;
			}
		}

        private decimal Constrain(decimal value) {
			if (value < minimum) {
				value = minimum;
			}
            if (value > maximum) {
                value = maximum;
            }
            return value;
        }

        protected override void UpdateEditText() {
			if (initializing) {
				return;
			}

			if (UserEdit) {
				ParseEditText();
			}

			// Only empty text or text that starts with a digit is reformatted.
			if (currentValueChanged) {
				if (string.IsNullOrEmpty(Text) || char.IsNumber(Text[0])) {
					SetTextInternal(GetNumberText(currentValue));
				}
			}

			FireValueChangedEvent();
		}

		private void SetTextInternal(string text) {
			var selection = 0;
			if (TextBox != null) {
				selection = TextBox.SelectionStart;
			}
			// We show that we are busy changing the text so OnTextBoxTextChanged does not
			// unnecessarily call UpdateEditText
			currentValueChanged = false;
			ChangingText = true;

			// Counts digits before the caret in the old text so the caret can sit after as many
			// digits in the new text, keeping it in place when separators move.
			var current = Text;
			int zeroesOrDigitsPassed = 0;
			if (!string.IsNullOrEmpty(current)) {
				for (int i = 0; i < selection; i++) {
					if (current[i] >= '0' && current[i] <= '9') {
						zeroesOrDigitsPassed++;
					}
				}
			}

			Text = text;
			lastText = text;

			// i2 will be the cursor position from the logical
			// perspective, i.e. if the user is trying to insert "123", we want to skip
			// over non-digit characters in the the new string "60:12" so that the cursor
			// is to the left of the "1" and not the ":".
			int i2 = 0;
			int zeroDigitsPassed2 = 0;

            for (; i2 < this.Text.Length && zeroDigitsPassed2 < zeroesOrDigitsPassed; i2++) {
				if (this.Text[i2] >= '0' && this.Text[i2] <= '9') {
					zeroDigitsPassed2++;
				}
			}

            if (TextBox != null) {
				TextBox.SelectionStart = i2;
			}
		}

		protected override void OnKeyPress(KeyPressEventArgs e) {
			// The minus key inserts the time separator at the caret instead of a sign, so negative
			// values cannot be typed.
			if (e.KeyChar == '-') {
				if (TextBox != null) {
					var timeSep = DateTimeFormatInfo.CurrentInfo.TimeSeparator;
					if(!string.IsNullOrEmpty(TextBox.Text)) { // $NON-NLS-1
						string t;
						if (TextBox.Text.Contains(timeSep)) {
							// Any existing separator is removed and re-inserted at the caret, and
							// at most two digits are kept after it.
							t = TextBox.Text.Replace(timeSep, "");
							t = t.Insert(Math.Min(TextBox.SelectionStart, t.Length), timeSep);
							var idx = t.IndexOf(timeSep);
							var after = t.Substring(idx + timeSep.Length);
							if (!string.IsNullOrEmpty(after)) {
								after = after.Substring(0, Math.Min(2, after.Length));
							}
							t = t.Substring(0, idx) + timeSep + after;
						} else {
							t = TextBox.Text.Insert(TextBox.SelectionStart, timeSep);
						}
						SetTextInternal(t);
						if (TextBox.SelectionStart < TextBox.TextLength) {
							TextBox.SelectionStart++;
						}
					}
				}

                ValidateEditText();
                e.Handled = true;
            } else if (e.KeyChar >= '0' && e.KeyChar <= '9') {
				if (TextBox != null) {
					var current = TextBox.Text;
					var selection = TextBox.SelectionStart;
					if (!string.IsNullOrEmpty(current)) {
						// don't allow more numbers in the "minutes field" of the controller.
						var timeSep = DateTimeFormatInfo.CurrentInfo.TimeSeparator;
						if (current.Contains(timeSep)) {
							var timeSepIndex = current.IndexOf(timeSep);
							if (selection > timeSepIndex) {
								var after = current.Substring(timeSepIndex + timeSep.Length);
								if (!string.IsNullOrEmpty(after)) {
									// With two minute digits already present, a digit at the end
									// is refused and one elsewhere overwrites the next character.
									if (after.Length >= 2) {
										if (TextBox.SelectionStart >= timeSepIndex + timeSep.Length + after.Length) {
											e.Handled = true;
											return;
										} else {
											current = current.Remove(TextBox.SelectionStart, 1);
										}
									}
								}
							}
						}
						current = current.Insert(TextBox.SelectionStart, e.KeyChar.ToString());
					} else {
						current = e.KeyChar.ToString();
					}
					SetTextInternal(current);
					TextBox.SelectionStart = Math.Min(selection + 1, TextBox.TextLength);

				}
				ValidateEditText();
				e.Handled = true;
			}

			base.OnKeyPress(e);
		}

		protected override void OnTextBoxTextChanged(object source, EventArgs e) {
			base.OnTextBoxTextChanged(source, e);

			ValidateEditText();
			FireValueChangedEvent();
		}

		private string GetNumberText(decimal? currentValue) {
			if (!currentValue.HasValue) {
				return string.Empty;
			}
			var hours = Convert.ToInt32(decimal.Truncate(currentValue.Value));
			// Minutes are rounded, e.g. 1.999 gives 60 and shows as "1:60".
			var minutes = Convert.ToInt32(Math.Round((currentValue.Value - decimal.Truncate(currentValue.Value)) * 60M));
							
			return string.Format("{0}:{1}", hours, minutes.ToString().PadLeft(2, '0')); // $NON-NLS-1
		}

		private void FireValueChangedEvent() {
			// Raises ValueChanged only when the value differs from the last one reported, so
			// repeated calls don't raise duplicates.
			if (lastValue != Value) {
				if (ValueChanged != null) {
					ValueChanged(this, EventArgs.Empty);
				}
			}
			lastValue = Value;
		}

		#endregion

        private Regex hoursMinutesRegex;
        private bool initializing;
        private bool currentValueChanged;
        private decimal? lastValue;
		private string lastText;
        private decimal minimum;
        private decimal? currentValue;
        /// <summary>
        /// Default upper limit differs from the DefaultValue shown on Maximum.
        /// </summary>
        private decimal maximum = 1380;
    }
}
