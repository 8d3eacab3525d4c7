/*
 * Shows text that can be translated, number-formatted or date-formatted, and that is translated
 * again when the language changes. Each assignment to Text runs one pipeline: the text is stored
 * as the original, any brace placeholder is translated through the shared data context, and then
 * the currency symbol or Format is applied. The constructor subscribes to the provider's
 * StatusChange event and disposal unsubscribes. On a language change the stored original text is
 * assigned again, so it passes through the same pipeline.
 */
using Draritix.Data;
using System;
using System.Windows.Forms;

namespace Draritix.Windows.Forms
{
    public class AdvancedLabel : Label
    {
        /// <summary>
        /// Format string passed to decimal or DateTime ToString in the Text setter; null or empty
        /// means no formatting, and it is ignored while IsCurrency is set.
        /// </summary>
        private string format;
        private bool isCurrency;
        /// <summary>
        /// Holds the first text ever assigned, or the last one containing a brace; it is reassigned
        /// on a language change, so placeholders are translated again rather than the
        /// already-translated output.
        /// </summary>
        private string originalText;

        public AdvancedLabel()
        {
            try
            {
                // If getting the provider or subscribing throws, the label still works but never
                // refreshes on a language change, and the Disposed handler is not attached either.
                DataContextProvider.Current.StatusChange += ConnectionManager_StatusChange;
                Disposed += AdvancedLabel_Disposed;
            }
            catch (Exception)
            {
                // Ignore.
            }
        }

        private void AdvancedLabel_Disposed(object sender, EventArgs e)
        {
            // Detaching keeps the shared provider from holding and calling back into this disposed
            // label.
            DataContextProvider.Current.StatusChange -= ConnectionManager_StatusChange;
            Disposed -= AdvancedLabel_Disposed;
        }

        private bool ConnectionManager_StatusChange(object sender, StatusChangeEventArgs e)
        {
            if (e.EventType == EventType.LanguageChanged)
            {
                // StatusChange may be raised off the UI thread; BeginInvoke queues the
                // reassignment on the control's thread without waiting for it.
                if (this.InvokeRequired)
                    this.BeginInvoke(new MethodInvoker(() => { Text = originalText; }));
                else
                    Text = originalText;
            }
            // Returns true for every event, whether it is a language change or not.
            return true;
        }

        [System.ComponentModel.DefaultValue(null)]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Browsable(true)]
        public string Format
        {
            get
            {
                return format;
            }
            set
            {
                // Null and empty values are accepted and switch formatting off; only a leading
                // opening brace is rejected.
                if (!string.IsNullOrEmpty(value) && value.StartsWith("{"))
                {
                    throw new ArgumentException("The format cannot start with an opening accolade.");
                }
                format = value;
            }
        }

        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Category("Appearance")]
        [System.ComponentModel.Browsable(true)]
        public bool IsCurrency
        {
            get
            {
                return isCurrency;
            }
            set
            {
                isCurrency = value;
            }
        }

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                string text = value;
                // Plain text without a brace, such as the translated result this setter produces,
                // does not replace an original that is already stored.
                if (originalText == null || (!string.IsNullOrEmpty(text) && text.Contains("{")))
                {
                    originalText = value;
                }

                if (!DesignMode)
                {
                    if (!string.IsNullOrEmpty(text))
                    {
                        if (text.Contains("{"))
                        {
                            // Any exception during translation is swallowed and leaves the text
                            // untranslated instead of failing the assignment.
                            try
                            {
                                // Only the span from the first opening brace to the last closing
                                // brace is translated, and the text around it is kept. Example:
                                // "Total: {Amount}" gives first 7 and last 14, so the result is
                                // "Total: " plus the translation of "{Amount}" plus an empty tail.
                                int first = text.IndexOf('{');
                                int last = text.LastIndexOf('}');
                                // When a brace is missing or the braces are out of order, as in
                                // "}x{", the whole text goes to GetTranslation.
                                if (first == -1 || last == -1 || first > last || (first == 0 && last == text.Length))
                                {
                                    text = DataContextProvider.Current.DataContext.GetTranslation(text);
                                }
                                else
                                    text = text.Substring(0, first) +
                                           DataContextProvider.Current.DataContext.GetTranslation(
                                               text.Substring(first, last - first + 1)) +
                                           text.Substring(last + 1, text.Length - 1 - last);
                            }
                            catch (Exception)
                            {
                                // Ignore.
                            }
                        }
                    }
                }

                if (isCurrency)
                {
                    decimal current;
                    // In currency mode a custom Format is not applied. Only an empty Format lets a
                    // parsable number be reformatted with "n", so 1234.5 becomes "1,234.50" under
                    // a culture using comma grouping and two decimals.
                    if (string.IsNullOrEmpty(format) && decimal.TryParse(text, out current))
                    {
                        text = current.ToString("n");
                    }
                    var currencySymbol = DataContextProvider.Current.CurrencySymbol;
                    if (!string.IsNullOrEmpty(currencySymbol))
                    {
                        // Example: symbol "$" and text "1,234.50" give "$ 1,234.50"; empty text
                        // gets no symbol.
                        if (!string.IsNullOrEmpty(text))
                            text = string.Format("{0} {1}", currencySymbol, text);
                    }
                }
                else if (!string.IsNullOrEmpty(format))
                {
                    decimal number;
                    DateTime date;
                    // Decimal parsing is tried before dates, so text that parses as a number is
                    // never formatted as a date.
                    if (decimal.TryParse(text, out number))
                    {
                        text = number.ToString(format);
                    }
                    else if (DateTime.TryParse(text, out date))
                    {
                        text = date.ToString(format);
                    }
                }

                base.Text = text;
            }
        }

        private void LanguageController_LanguageChanged()
        {
            Text = originalText;
        }

        /// <summary>
        /// Whether the text wraps within the label's width; a label that does not wrap sizes itself to its text on one line.
        /// </summary>
        [System.ComponentModel.DefaultValue(true)]
        public bool WordWrap
        {
            get { return !AutoSize; }
            set { AutoSize = !value; }
        }
    }
}
