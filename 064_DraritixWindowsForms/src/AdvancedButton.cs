/*
 * Check box-free button whose text can hold a key marked with "!!", which the Text setter replaces
 * with its translation from the current data context while keeping the untranslated value. The
 * constructor subscribes to the provider's status changes and to Disposed. On a language change
 * the handler assigns the kept value to Text again, so the setter translates it anew. Disposal
 * removes both subscriptions.
 */
namespace Draritix.Windows.Forms
{
    using Data;
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Advanced Button.
    /// </summary>
    public class AdvancedButton : Button
    {
        /// <summary>
        /// Untranslated text that a language change feeds back through the setter; null until the
        /// first assignment.
        /// </summary>
        private string originalText;

        /// <summary>
        /// Constructor
        /// </summary>
        public AdvancedButton()
        {
            // An exception while subscribing is swallowed so the button is still built; Disposed
            // is hooked only if the status change subscription succeeded.
            try
            {
                DataContextProvider
                    .Current
                    .StatusChange +=
                    new StatusChangeEventHandler(ConnectionManager_StatusChange);
                this.Disposed += AdvancedButton_Disposed;
            }
            catch (Exception)
            {
            }
        }

        void AdvancedButton_Disposed(object sender, EventArgs e)
        {
            // A new delegate for the same method and instance compares equal, so this removes the
            // one added in the constructor.
            DataContextProvider
                .Current
                .StatusChange -=
                new StatusChangeEventHandler(ConnectionManager_StatusChange);
            this.Disposed -= AdvancedButton_Disposed;
        }

        private bool ConnectionManager_StatusChange(object sender, StatusChangeEventArgs e)
        {
            if (e.EventType == EventType.LanguageChanged)
            {
                // The event may arrive on another thread; BeginInvoke posts the assignment to the
                // button's thread without waiting.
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
        /// Text of the button. This text is originally set once, either through design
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

                // Replaced only on the first assignment or by text holding "!!", so a later plain
                // text keeps the old key and a language change restores its translation.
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

                if (!this.DesignMode)
                {
                    if (!string.IsNullOrEmpty(text))
                    {
                        if (text.Contains("!!"))
                        {
                            try
                            {
                                // The first and last '!' anywhere in the text bound the key, so
                                // text after a second marked key falls inside it.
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
                                    // For "Click !!Save!! now" (length 18), indexFirst 6 and
                                    // indexLast 13 give "Click ", GetTranslation("!!Save!!") and
                                    // Substring(14, 4) " now".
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

                // Every path reaches this; if translation throws, the untranslated value is shown.
                base.Text = text;
            }
        }
    }
}
