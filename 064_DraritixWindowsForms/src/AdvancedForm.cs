namespace Draritix.Windows.Forms
{
    using Data;
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Advanced Form.
    /// </summary>
    public class AdvancedForm : Form
    {
        /// <summary>
        /// Caption of the form before translation, kept so that a data context change can translate
        /// it again.
        /// </summary>
        private string originalText;

        /// <summary>
        /// The state that the form's own work runs under, made when the form is created.
        /// </summary>
        protected readonly Draritix.Basics.GlobalState owner;

        /// <summary>
        /// The shared execution options that the form's own work runs under.
        /// </summary>
        protected readonly Draritix.Basics.ExecutionOptions executionOptions;

        /// <summary>
        /// Constructor
        /// </summary>
        public AdvancedForm()
        {
            owner            = Draritix.Basics.GlobalState.ForAuto(GetType().Name, nameof(owner));
            executionOptions = ProducerExecutionOptions.GetExecutionOptions(owner, null);

            // Subscription errors are ignored, so the form can still be created when the data
            // context provider cannot be reached.
            try
            {
                DataContextProvider
                    .Current
                    .StatusChange +=
                    new StatusChangeEventHandler(ConnectionManager_StatusChange);
                this.Disposed += AdvancedForm_Disposed;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Constructor for a form whose work runs under the state and execution options of its creator.
        /// </summary>
        public AdvancedForm(Draritix.Basics.GlobalState parentOwner, Draritix.Basics.ExecutionOptions executionOptions)
            : this()
        {
            owner                 = parentOwner;
            this.executionOptions = executionOptions;
        }

        /// <summary>
        /// The client size that an edit form and the editor on it start with (DetailsEditBaseForm lays its panel,
        /// buttons and editor out from it).
        /// </summary>
        public static System.Drawing.Size GetDesiredSizeStatic(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
        {
            return new System.Drawing.Size(600, 400);
        }

        /// <summary>
        /// Removes the subscription when the form is disposed, so the provider does not keep
        /// calling the closed form.
        /// </summary>
        void AdvancedForm_Disposed(object sender, EventArgs e)
        {
            DataContextProvider
                .Current
                .StatusChange -=
                new StatusChangeEventHandler(ConnectionManager_StatusChange);
            this.Disposed -= AdvancedForm_Disposed;
        }

        /// <summary>
        /// On a data context change, the stored original is fed back through the Text setter, which
        /// translates it again.
        /// </summary>
        private bool ConnectionManager_StatusChange(object sender, StatusChangeEventArgs e)
        {
            if (e.EventType == EventType.LanguageChanged)
            {
                // The provider may raise the event on a worker thread. The title bar text must be
                // set on the form's own thread.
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
        /// Text of the form. This text is originally set once, either through design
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

                // Updated on the first set and whenever the new value carries a "!!" key, so a
                // translated title never overwrites the key text.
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

                // Skips translation at design time, so the serialized title keeps its key.
                if (!this.DesignMode)
                {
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
                                    // Splices the translation of the span from the first to the
                                    // last '!' between the untouched text before and after it. In
                                    // "Hi !!key!! x", "!!key!!" is replaced.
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

                base.Text = text;
            }
        }

        /// <summary>
        /// Whether the Escape key is kept from the form, so that it does not close it through its cancel button.
        /// </summary>
        public bool DisableEscapeKey { get; set; }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (DisableEscapeKey && keyData == Keys.Escape)
            {
                return true;
            }

            return base.ProcessDialogKey(keyData);
        }
    }
}
