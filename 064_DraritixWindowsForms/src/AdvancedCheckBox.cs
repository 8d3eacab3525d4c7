/*
 * Check box that shows a translation in place of any "!!"-marked key in its text, keeping the
 * untranslated value so it can translate again. It listens to the data context provider's status
 * changes from construction until disposal. When the language changes, the handler reassigns the
 * kept value to Text, and the setter does the lookup against the new language.
 */
namespace Draritix.Windows.Forms
{
    using Data;
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Advanced Checkbox.
    /// </summary>
    public class AdvancedCheckBox : CheckBox
    {
        /// <summary>
        /// Key text to translate again on a language change; stays null until Text is first set.
        /// </summary>
        private string originalText;

        /// <summary>
        /// Constructor
        /// </summary>
        public AdvancedCheckBox()
        {
            // Failures while subscribing are ignored; if StatusChange throws, Disposed is never
            // hooked either.
            try
            {
                DataContextProvider
                    .Current
                    .StatusChange +=
                    new StatusChangeEventHandler(ConnectionManager_StatusChange);
                this.Disposed += AdvancedCheckBox_Disposed;
            }
            catch (Exception)
            {
            }
        }

        void AdvancedCheckBox_Disposed(object sender, EventArgs e)
        {
            // Removing a freshly made delegate works because delegates on the same target and
            // method are equal.
            DataContextProvider
                .Current
                .StatusChange -=
                new StatusChangeEventHandler(ConnectionManager_StatusChange);
            this.Disposed -= AdvancedCheckBox_Disposed;
        }

        private bool ConnectionManager_StatusChange(object sender, StatusChangeEventArgs e)
        {
            if (e.EventType == EventType.LanguageChanged)
            {
                // BeginInvoke queues the reassignment on the control's thread when the event is
                // raised elsewhere; the returned result is not awaited.
                if (InvokeRequired)
                {
                    IAsyncResult result =
                        this.BeginInvoke(
                            (MethodInvoker) delegate { this.Text = this.originalText; }
                            );
                }
                else
                {
                    this.Text = this.originalText;
                }
            }

            return false;
        }

        /// <summary>
        /// Text of the check box. This text is originally set once, either through design
        /// or through code. Later on it may be changed to a translated version.
        /// </summary>
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                string text = value;

                // Only the first value or a value containing "!!" is kept, so setting plain text
                // afterwards does not stop a language change from showing the translated key
                // again.
                if (
                    originalText == null
                    ||
                        (
                            !string.IsNullOrEmpty(text)
                            &&
                            text.Contains("!!")
                        )
                    )
                {
                    originalText = value;
                }

                // At design time the raw key is shown as typed.
                if (!this.DesignMode)
                {
                    if (!string.IsNullOrEmpty(text))
                    {
                        if (text.Contains("!!"))
                        {
                            try
                            {
                                // The span runs from the first '!' to the last one, markers
                                // included.
                                int indexFirst = text.IndexOf('!');
                                int indexLast = text.LastIndexOf('!');

                                if (indexFirst == -1 ||
                                    indexLast == 0 ||
                                    indexFirst > indexLast ||
                                    (indexFirst == 0 && indexLast == text.Length)
                                    )
                                {
                                    text = DataContextProvider.Current.DataContext.GetTranslation(text);
                                }
                                else
                                {
                                    // For "!!Yes!!", indexFirst 0 and indexLast 6 give an empty
                                    // prefix, GetTranslation("!!Yes!!") and Substring(7, 0), an
                                    // empty suffix.
                                    string untranslated =
                                        text.Substring(0, indexFirst) +
                                        DataContextProvider.Current.DataContext.GetTranslation(
                                            text.Substring(indexFirst, indexLast - indexFirst + 1)) +
                                        text.Substring(indexLast + 1, text.Length - 1 - indexLast);
                                    text = untranslated;
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }

                // Set on every path, with the raw value if the lookup threw.
                base.Text = text;
            }
        }
    }
}
