using System;
using System.Globalization;

namespace Draritix.Windows.Forms
{
    public partial class NullableNumericUpDown
    {
        /// <summary>
        /// Reads the typed text into the value (written from its callers, ValidateEditText and UpdateEditText):
        /// an empty text is null, a number in the current culture is constrained to Minimum and Maximum, and
        /// text that is no number leaves the value as it was. The text is rewritten from the value afterwards.
        /// </summary>
        private void ParseEditText()
        {
            try
            {
                string text = Text;
                if (string.IsNullOrEmpty(text))
                {
                    if (currentValue.HasValue)
                    {
                        currentValue = null;
                    }
                }
                else if (decimal.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out decimal parsed))
                {
                    currentValue = Constrain(parsed);
                    currentValueChanged = true;
                }
                else
                {
                    currentValueChanged = true;
                }
            }
            finally
            {
                UserEdit = false;
            }
        }
    }
}
