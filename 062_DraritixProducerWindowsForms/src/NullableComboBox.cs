using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Versioning;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Combobox allowing null values, where the combobox items are returns as objects of a collection class type.
    /// </summary>
    [DefaultBindingProperty("SelectedValue")]
    [ComplexBindingPropertiesAttribute("DataSource", "SelectedValue")]
    [LookupBindingPropertiesAttribute("DataSource", "DisplayMember", "ValueMember", "SelectedValue")]
    [SupportedOSPlatform("windows10.0")]
    public class NullableComboBox : ComboBox
    {
        /// <summary>
        /// Global state for its execution context.
        /// </summary>
        private readonly GlobalState glo;

        /// <summary>
        /// Execution options for its execution context.
        /// </summary>
        private readonly ExecutionOptions exeOpt;

        /// <summary>
        /// Indicator for ongoing but not yet finished drawing of nullable item.
        /// </summary>
        private bool onGoingNullableItemDrawing;

        /// <summary>
        /// Contains the text that was last validated (to prevent time-consuming
        /// and side-effecting double validation).
        /// </summary>
        private string _lastValidatedText;

        /// <summary>
        /// Indicates whether to show a nullable item.
        /// </summary>
        private bool m_ShowNullableItem;

        /// <summary>
        /// Indicates whether showing non-existing values in editor is allowed.
        /// </summary>
        private bool _AllowNonExistingItemText;


        /// <summary>
        /// Constructor.
        /// </summary>
        public NullableComboBox()
            : base()
        {
            // Trace calls in this control use this state and these options, so both are fetched
            // once per instance.
            glo = GlobalState.ForAuto();
            exeOpt = ProducerExecutionOptions.GetExecutionOptions(glo, null);

            // Completion draws on the same item list that ValidateInput searches with FindString,
            // so a completed entry also passes validation.
            this.AutoCompleteMode = global::System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.AutoCompleteSource = global::System.Windows.Forms.AutoCompleteSource.ListItems;
            this.FormattingEnabled = true;
        }


        /// <summary>
        /// Gets or sets whether to show a (null) item in the combobox
        /// so that is possible to select no value at all (set item to null).
        /// </summary>
        /// <value>True means to show a null item, false means not to show a null item.</value>
        [Category("Appearance")]
        [DefaultValue(false)]
        public bool ShowNullableItem
        {
            set
            {
                m_ShowNullableItem = value;
                // An empty choice needs empty text to be accepted, so showing it also allows
                // non-existing text. Turning it off does not reset AllowNonExistingItemText.
                if (m_ShowNullableItem)
                {
                    AllowNonExistingItemText = true;
                }
            }

            get
            {
                return m_ShowNullableItem;
            }
        }


        /// <summary>
        /// Gets or sets whether manual entry of a non-existing value is allowed (true) or whether only items from
        /// the list are allowed (false).
        /// </summary>
        /// <value>True is manual entry is allowed, false if only a choice is allowed.</value>
        [Category("Behaviour")]
        [DefaultValue(false)]
        public bool AllowNonExistingItemText
        {
            set
            {
                _AllowNonExistingItemText = value;
            }

            get
            {
                return _AllowNonExistingItemText;
            }
        }


        /// <summary>
        /// Callback set items core.
        /// </summary>
        /// <param name="value">New value set.</param>
        /// <exception cref="System.InvalidOperationException">If BindingSource does not allow new records to be added.</exception>
        protected override void SetItemsCore(IList value)
        {
            // The base list is set first, so the empty item is appended after the bound items.
            base.SetItemsCore(value);

            // only try to add a null item to a BindingSource
            if (value as BindingSource is { } b)
            {
                // The flag stops re-entrant calls from queuing a second empty item while one is
                // pending. Without AllowNew, AddNew throws InvalidOperationException.
                if (m_ShowNullableItem && !this.onGoingNullableItemDrawing && (!base.DesignMode && b.AllowNew))
                {
                    onGoingNullableItemDrawing = true;

                    // if handle is not created, this call needs to be delayed until after handle has been created
                    // (this would often happen using databinding)
                    if (base.IsHandleCreated)
                    {
                        // BeginInvoke posts the addition to the message loop, so it runs after the
                        // current binding update has finished.
                        base.BeginInvoke((Action)(() => AddNonExistingItem(b)));
                    }
                    else
                    {
                        AddNonExistingItem(b);
                    }
                }
            }
        }


        /// <summary>
        /// Adds a non-existing item.
        /// </summary>
        /// <param name="b">Current binding source.</param>
        private void AddNonExistingItem(BindingSource b)
        {
            try
            {
                // The new item becomes a real row of the binding source. A ValueMember or
                // DisplayMember that names no public property of its type is left unset.
                object newItem = b.AddNew();
                Type type = newItem.GetType();

                PropertyInfo valueProperty = type.GetProperty(this.ValueMember);

                // String value members get an empty string and all other types get null, so the
                // empty row never matches a real key.
                if (valueProperty?.PropertyType == typeof(string))
                {
                    valueProperty.SetValue(newItem, String.Empty, null);
                }
                else if (valueProperty?.PropertyType == typeof(decimal?))
                {
                    valueProperty.SetValue(newItem, null, null);
                }
                else
                {
                    // unbound item type
                    valueProperty?.SetValue(newItem, null, null);
                }


                // An empty display text makes the row appear blank in the list.
                type.GetProperty(this.DisplayMember)?.SetValue(newItem, String.Empty, null);
            }
            catch (InvalidOperationException)
            {
                DraritixTrace.WriteLine(
                    glo
                    , exeOpt
                    , "Ignoring exception that should no longer occur after AllowNew was added to line 79."
                    , "itgenncx001"
                    , LoggingLevel.Error
                );

                // The exception is logged and then rethrown, so the caller still sees the failure.
                throw;
            }
            finally
            {
                // The reset in finally lets a later SetItemsCore add the empty item again, even
                // after a failure.
                this.onGoingNullableItemDrawing = false;
            }
        }


        /// <summary>
        /// Gets or sets the 0-based selected index.
        /// </summary>
        /// <value>The index.</value>
        public override int SelectedIndex
        {
            get
            {
                return base.SelectedIndex;
            }

            set
            {
                // Indices at or past the item count are dropped rather than passed to the base,
                // which would throw. Negative values still reach the base, and -1 clears the
                // selection.
                if (value >= Items.Count)
                {
                    DraritixTrace.WriteLine(
                        glo
                        , exeOpt
                        , $"Ignoring selected index {value} on combo box '{Name}' since its item list holds {Items.Count} items. The data binding assigns the index again once the items have been loaded."
                        , "itgenncx002"
                        , LoggingLevel.Debug
                    );
                }
                else
                {
                    base.SelectedIndex = value;
                }
            }
        }


        /// <summary>
        /// Gets the Value member of the selectedItem, if visible; else return the Text value.
        /// </summary>
        /// <value>The text.</value>
        public override string Text
        {
            get
            {
                // With formatting off, an item whose display property is null shows as empty text.
                // This getter never returns null.
                if (!this.FormattingEnabled)
                {
                    var item = this.SelectedItem;

                    if ((item is { }) && this.FilterItemOnProperty(item) is null)
                    {
                        return string.Empty;
                    }
                }
                return base.Text ?? string.Empty;
            }
            set => base.Text = value;
        }


        /// <summary>
        /// Handle Text persistence.  
        /// </summary>
        public bool ShouldSerializeText()
        {
            // Text follows the selection and binding, so the designer never persists it.
            return false;
        }


        /// <summary>
        /// Callback on validation.
        /// </summary>
        /// <param name="e">Event arguments indicating what cancelled has been decided.</param>
        protected override void OnValidating(CancelEventArgs e)
        {
            // Cancel true keeps focus in the control until the text is accepted.
            e.Cancel = ValidateInput();
            base.OnValidating(e);
        }


        /// <summary>
        /// Validate input. 
        /// </summary>
        /// <returns>True when the input is rejected.</returns>
        private bool ValidateInput()
        {
            // Unchanged text is not searched again. Only accepted text is stored, so rejected text
            // is checked on every attempt.
            if (this.Text != _lastValidatedText)
            {
                var editorText = this.Text;

                // Empty text skips the lookup and is accepted.
                if (!string.IsNullOrEmpty(editorText))
                {
                    // now find the match
                    if (!string.IsNullOrEmpty(editorText))
                    {
                        var s1LastChar = editorText.Substring((editorText.Length - 1), 1);
                        // For text ending in a slash or backslash, the first item starting with
                        // that text (case-insensitive) is selected, and its full text replaces the
                        // typed text.
                        var s1LastCharIsSlash = ("\\" == s1LastChar) || ("/" == s1LastChar);
                        if (s1LastCharIsSlash)
                        {
                            var foundIndex = FindString(editorText);
                            if (foundIndex != -1)
                            {
                                SelectedIndex = foundIndex;
                                _lastValidatedText = this.Text;
                                return false;
                            }
                            else
                            {
                                return !(this.AllowNonExistingItemText);
                            }
                        }
                    }

                    // Unless non-existing text is allowed, only text equal to an item (in any case)
                    // is accepted; empty text, and any text when the list is empty, pass.
                    if ((FindStringExact(this.Text) == -1) && (Items.Count > 0))
                    {
                        return !this.AllowNonExistingItemText;
                    }
                }
            }

            _lastValidatedText = this.Text;
            return false;
        }
    }
}
