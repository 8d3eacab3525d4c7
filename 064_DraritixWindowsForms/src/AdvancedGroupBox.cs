/*
 * Group box that translates a "!!"-marked key in its caption through the current data context and
 * keeps the untranslated caption for later. Construction subscribes it to the provider's status
 * changes, and disposal unsubscribes it. On a language change, the kept caption goes back through
 * the Text setter, which looks up its translation again.
 */
namespace Draritix.Windows.Forms
{
    using Data;
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// GroupBox handling translations of its text.
    /// </summary>
    public class AdvancedGroupBox : GroupBox
    {
        /// <summary>
        /// Caption as last given with a key, or the first caption given; the language change
        /// handler reassigns it.
        /// </summary>
        private string originalText;

        /// <summary>
        /// Constructor
        /// </summary>
        public AdvancedGroupBox()
        {
            // A throw here is swallowed, leaving the group box without translation updates and
            // without the Disposed hook.
            try
            {
                DataContextProvider
                    .Current
                    .StatusChange +=
                    new StatusChangeEventHandler(ConnectionManager_StatusChange);
                this.Disposed += AdvancedGroupBox_Disposed;
            }
            catch (Exception)
            {
            }
        }

        void AdvancedGroupBox_Disposed(object sender, EventArgs e)
        {
            // An equal delegate built anew detaches the handler added at construction.
            DataContextProvider
                .Current
                .StatusChange -=
                new StatusChangeEventHandler(ConnectionManager_StatusChange);
            this.Disposed -= AdvancedGroupBox_Disposed;
        }

        private bool ConnectionManager_StatusChange(object sender, StatusChangeEventArgs e)
        {
            if (e.EventType == EventType.LanguageChanged)
            {
                // When the event comes from a non-UI thread, BeginInvoke marshals the assignment
                // to the group box's thread asynchronously.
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
        /// Text of the group box. This text is originally set once, either through design
        /// or through code. Later on it may be changed to a translated version.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                string text = value;

                // Plain captions set after a key do not replace it, so a later language change
                // shows the key's translation instead of that plain caption.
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

                // Outside design mode only; the designer keeps and shows the raw key.
                if (!this.DesignMode)
                {
                    if (!string.IsNullOrEmpty(text))
                    {
                        if (text.Contains("!!"))
                        {
                            try
                            {
                                // Everything between the first and last '!' in the caption,
                                // markers included, is sent as one key.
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
                                    // For "Step !!One!!:" (length 13), indexFirst 5 and indexLast
                                    // 11 give "Step ", GetTranslation("!!One!!") and Substring(12,
                                    // 1) ":".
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

                // Reached in all cases; a failed lookup leaves the caption untranslated.
                base.Text = text;
            }
        }
    }
}
