namespace Draritix.Windows.Forms
{
    using Data;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    /// <summary>
    /// Support for translation in Control descendants whose text can't be overridden.
    /// </summary>
    public static class ControlExtensions
    {
        /// <summary>
        /// Every control passed to SetText, with its untranslated text.
        /// </summary>
        private static readonly Dictionary<Control, string> originalTexts = new Dictionary<Control, string>();

        /// <summary>
        /// Sets the possibly translated text for this control.
        /// </summary>
        /// <param name="control">Control to set the text of</param>
        /// <param name="text">Value to translate and set as text</param>
        public static void SetText(this Control control, string text)
        {
            // The status change is subscribed once while any control is remembered, as its handler
            // translates every remembered control; errors during this are swallowed.
            try
            {
                // The first text and any later text containing "!!" are remembered, so translating
                // again always starts from the key text.
                lock (originalTexts)
                {
                    if (!originalTexts.ContainsKey(control))
                    {
                        if (originalTexts.Count == 0)
                        {
                            DataContextProvider
                                .Current
                                .StatusChange +=
                                new StatusChangeEventHandler(ConnectionManager_StatusChange);
                        }

                        control.Disposed += Control_Disposed;
                        originalTexts[control] = text;
                    }
                    else if (!string.IsNullOrEmpty(text) && text.Contains("!!"))
                    {
                        originalTexts[control] = text;
                    }
                }

                control.Text = Translate(text);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Forgets the disposed control, and removes the status change subscription with the last one.
        /// </summary>
        private static void Control_Disposed(object sender, EventArgs e)
        {
            Control control = (Control) sender;
            control.Disposed -= Control_Disposed;

            lock (originalTexts)
            {
                if (originalTexts.Remove(control) && originalTexts.Count == 0)
                {
                    DataContextProvider
                        .Current
                        .StatusChange -=
                        new StatusChangeEventHandler(ConnectionManager_StatusChange);
                }
            }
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
                List<KeyValuePair<Control, string>> entries;
                lock (originalTexts)
                {
                    entries = new List<KeyValuePair<Control, string>>(originalTexts);
                }

                foreach (KeyValuePair<Control, string> entry in entries)
                {
                    Control control = entry.Key;
                    string original = entry.Value;

                    // Each stored control's thread decides whether the text must be marshalled with
                    // BeginInvoke.
                    if (control.InvokeRequired)
                    {
                        IAsyncResult result =
                            control.BeginInvoke(
                                (MethodInvoker) delegate { control.Text = Translate(original); }
                                );
                    }
                    else
                    {
                        // Translate receives the stored original text, so the key is looked up again
                        // in the new data context.
                        control.Text = Translate(original);
                    }
                }
            }

            return false;
        }

        private static string Translate(string value)
        {
            string text = value;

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
