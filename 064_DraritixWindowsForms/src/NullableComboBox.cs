using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace Draritix.Windows.Forms
{
    /// <summary>
    /// Combobox specialized for datasources with null.
    /// </summary>
    [ComplexBindingProperties("DataSource", "SelectedValue")]
    [DefaultBindingProperty("SelectedValue")]
    [LookupBindingProperties("DataSource", "DisplayMember", "ValueMember", "SelectedValue")]
    public class NullableComboBox:
        ComboBox
    {
        /// <summary>
        /// Set for the whole insert so the AddNew call, which can re-enter SetItemsCore, does not
        /// add a second empty item.
        /// </summary>
        private bool adding;

        /// <summary>
        /// Text accepted by the last validation; Validate skips all checks while Text still equals
        /// it.
        /// </summary>
        private string oldText;

        private bool showNullableItem = false;

        /// <summary>
        /// Default constructor.
        ///</summary>
        public NullableComboBox()
        {
            // Suggest mode with ListItems source proposes list entries as the user types, without
            // replacing the typed text.
            AutoCompleteMode = AutoCompleteMode.Suggest;
            AutoCompleteSource = AutoCompleteSource.ListItems;
        }

        /// <summary>
        /// Show an empty nullable item.
        /// </summary>
        [DefaultValue(false)]
        [Category("Appearance")]
        public bool ShowNullableItem
        {
            get { return showNullableItem; }
            set
            {
                showNullableItem = value;

                if (showNullableItem)
                {
                    // Turning the empty item on allows free text unless the style is DropDownList;
                    // turning it off leaves AllowNonExistingItemText unchanged.
                    AllowNonExistingItemText = DropDownStyle != ComboBoxStyle.DropDownList;
                }
            }
        }

        /// <summary>
        /// Whether or not to allow input of items not available. True = allow, False = do not allow. Default: False.
        /// </summary>
        [Category("Behaviour")]
        [DefaultValue(false)]
        public bool AllowNonExistingItemText { get; set; }

        /// <summary>
        /// Insert an empty, nullable, item as first item in the list when ShowNullableItem is True.
        /// </summary>
        /// <param name="value">The data source to set.</param>
        protected override void SetItemsCore(IList value)
        {
            base.SetItemsCore(value);

            // Only a BindingSource gets the empty item, because AddNew is needed to create a row
            // of the bound type.
            var dataSource = value as BindingSource;

            if (dataSource != null)
            {
                //This has to be in a if, because when DataSource is set to null during design time, AddNew() would throw an exception.
                if (showNullableItem && !adding)
                {
                    if (!DesignMode)
                    {
                        // If AddNew or a property setter throws InvalidOperationException, this
                        // stays true and no later data source gets an empty item.
                        adding = true;

                        try
                        {
                            var obj = dataSource.AddNew();

                            // Generated empty, nullable item as selected datasource item.

                            var t = obj.GetType();

                            // A ValueMember or DisplayMember that names no public property of the
                            // new row type is left unset.
                            var valueProperty = t.GetProperty(ValueMember);

                            if (valueProperty?.PropertyType == typeof(String))
                            {
                                // String values become empty rather than null; every other type,
                                // DateTime included, is set to null, which a non-nullable value
                                // type rejects.
                                valueProperty.SetValue(obj, string.Empty, null);
                            }
                            else if (valueProperty?.PropertyType == typeof(DateTime))
                            {
                                valueProperty.SetValue(obj, null, null);
                            }
                            else
                            {
                                valueProperty?.SetValue(obj, null, null);
                            }

                            var displayProperty = t.GetProperty(DisplayMember);

                            displayProperty?.SetValue(obj, string.Empty, null);


                            adding = false;
                        }
                        catch (InvalidOperationException)
                        {
                        }
                    }
                }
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
                base.Text = value;
            }
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            // Validate returns true for invalid text, so focus stays in the box until the text is
            // valid.
            e.Cancel = Validate();

            base.OnValidating(e);
        }

        /// <summary>
        /// Determine whether or not item text is invalid.
        /// </summary>
        /// <returns>True = invalid, False = valid.</returns>
        private bool Validate()
        {
            // Unchanged text is accepted again without a new lookup.
            if (Text != oldText)
            {
                var text = Text;

                //If text is empty and AllowNonExistingItemText is True, accept it.
                if (!string.IsNullOrEmpty(text) || !AllowNonExistingItemText)
                {
                    // Only the tail is tested: 11 chars for " [id]" and 7 for " (id)". For "Apple
                    // [42]" the tail is "Apple [42]", which matches.
                    if (!string.IsNullOrEmpty(text))
                    {
                        //Verify legal characters before strings which was selected from the list together with its id.
                        if (new System.Text.RegularExpressions.Regex(@"^(.*) \[\d+?\]$", System.Text.RegularExpressions.RegexOptions.ECMAScript).IsMatch(text.Substring(Math.Max(0, text.Length - 11))) || (new System.Text.RegularExpressions.Regex(@"^(.*) \(\d+?\)$", System.Text.RegularExpressions.RegexOptions.ECMAScript).IsMatch(text.Substring(Math.Max(0, text.Length - 7)))))
                        {
                            //Now check if that item exists.
                            var itemIndex = FindString(text);

                            // FindString matches by prefix and ignores case, so "app" finds
                            // "Apple".
                            if (itemIndex == -1)
                            {
                                // Typed text matching no item is invalid unless non-existing text
                                // is allowed; oldText is left unchanged so the next check runs
                                // again.
                                return !AllowNonExistingItemText;
                            }

                            SelectedIndex = itemIndex;

                            oldText = Text;

                            return false;
                        }
                    }

                    //Check if the text entered equals one of the items in the list. This is necessary, because input may have come without selecting an item from the list.
                    //Don't check for string.Empty, because this can cause problems in combination with setting SelectedIndex to -1.
                    if (!string.IsNullOrEmpty(text) && FindStringExact(Text) == -1)
                    {
                        //If any item is in the list, checking has results.
                        if (Items.Count > 0)
                        {
                            // With an empty list every text is accepted, because there is nothing
                            // to check against.
                            return !AllowNonExistingItemText;
                        }
                    }
                }
            }

            oldText = Text;

            return false;
        }
    }
}
