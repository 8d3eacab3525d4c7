namespace Draritix.Windows.Forms
{
    using Data;
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Support for translation in Control descendants whose text can't be overridden.
    /// </summary>
    public static class ControlExtensions
    {
        /// <summary>
        /// The last control passed to SetText, and its untranslated text. Both fields are static,
        /// so they hold a single control and caption at a time.
        /// </summary>
        private static Control ctl1 = null;
        private static string originalText = null;

        /// <summary>
        /// Sets the possibly translated text for this control.
        /// </summary>
        /// <param name="control">Control to set the text of</param>
        /// <param name="text">Value to translate and set as text</param>
        public static void SetText(this Control control, string text)
        {
            // Every call adds another subscription and another Disposed handler, and errors during
            // this are swallowed.
            try
            {
                DataContextProvider
                    .Current
                    .StatusChange +=
                    new StatusChangeEventHandler(ConnectionManager_StatusChange);

                control.Disposed += Control_Disposed;

                // The control is stored before translating, because the status change handler
                // writes to this field later.
                ctl1 = control;

                ctl1.Text = Translate(text);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Removes one status change subscription and detaches from the stored control.
        /// </summary>
        private static void Control_Disposed(object sender, EventArgs e)
        {
            DataContextProvider
                .Current
                .StatusChange -=
                new StatusChangeEventHandler(ConnectionManager_StatusChange);

            ctl1.Disposed -= Control_Disposed;
        }

        /// <summary>
        /// Translates the text of the control again when the data context changes.
        /// </summary>
        /// <param name="sender">Owner of the status change event.</param>
        /// <param name="e">Details on the event status change event.</param>
        /// <returns>Value <c>true</c> to handle the execution, <c>false</c> otherwise.</returns>
        private static bool ConnectionManager_StatusChange(object sender, StatusChangeEventArgs e)
        {
            if (e.EventType == EventType.LanguageChanged)
            {
                // The stored control's thread decides whether the text must be marshalled with
                // BeginInvoke.
                if (ctl1.InvokeRequired)
                {
                    IAsyncResult result =
                        ctl1.BeginInvoke(
                            (MethodInvoker) delegate { ctl1.Text = Translate(originalText); }
                            );
                }
                else
                {
                    // Translate receives the stored original text, so the key is looked up again
                    // in the new data context.
                    ctl1.Text = Translate(originalText);
                }
            }

            return false;
        }

        private static string Translate(string value)
        {
            string text = value;

            // Remembers the first value and any later value containing "!!", so translating again
            // always starts from the key text.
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

            if (!string.IsNullOrEmpty(text))
            {
                if (text.Contains("!!"))
                {
                    try
                    {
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
                            // Translates the span from the first to the last '!' and keeps the
                            // rest of the text. "Hi !!key!! x" becomes "Hi " + translation + " x".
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

            return text;
        }
    }
}
