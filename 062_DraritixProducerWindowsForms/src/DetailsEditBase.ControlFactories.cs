/*
 * Builds the input controls of the details editor and fills picklists with their choices. A
 * picklist combo box gets its rows either from the field definition's data-source delegate or,
 * failing that, from a factory fetch shaped by an optional filter callback. Filling a picklist can
 * also write into Item: the single available value when there is only one choice, or null when
 * there are none. Labels and link labels share one layout, and every link label is wired to one
 * click handler kept in a static field. Text boxes are sized from font metrics and from whether
 * Item is new.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.Misc;

using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Data;
using Draritix.Windows.Forms;
using Draritix.Producer.Windows.Forms.Integration;
using System.Reflection;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace Draritix.Producer.Windows.Forms
{
    public abstract partial class DetailsEditBase<C, E, F, EF, R> : AdvancedControl, IDataSourceEntity<C,E,F,EF, R>, Draritix.Windows.Forms.IDocument, IDetailsEditBase, IGenericUIComponent
        where C : EntityCollectionBase<E>
        where E : EntityBase
        where F : FactoryBase<E, C, EF, R>, new()
        where EF : EntityFieldCollection
        where R : RelationCollection
    {
        /// <summary>
        /// The handler that every link label of the editor raises, made with the first link label.
        /// </summary>
        private static EventHandler linkClickHandler;

        /// <summary>
        /// Only UltraExpandableGroupBox senders are handled; others are ignored. The width is kept
        /// and only the height changes: collapsing shrinks the box to 17 pixels, and expanding
        /// restores the height held in ExpandedSize.
        /// </summary>
        private void groupBox_ExpandedStateChanged(Object sender, EventArgs e)
        {
            UltraExpandableGroupBox box = sender as UltraExpandableGroupBox;
            if (null != box)
            {
                if (box.Expanded)
                {
                    box.Size = new System.Drawing.Size(box.Size.Width, box.ExpandedSize.Height);
                }
                else
                {
                    box.Size = new System.Drawing.Size(box.Size.Width, 17);
                }
            }
        }

        /// <summary>
        /// Does nothing unless ControlOptions is a PicklistOptions. A GetDataSource delegate takes
        /// precedence over Factory, and when neither is set the combo box is left unchanged. Both
        /// branches may change the current value of the column in Item as well as the list.
        /// </summary>
        private void RefreshPicklistDatasource(DetailsEditFieldDefinition cellDefinition, NullableComboBox comboBox)
        {
            PicklistOptions picklistOptions = cellDefinition.ControlOptions as PicklistOptions;

            if (null != picklistOptions)
            {
                if (null != cellDefinition.GetDataSource)
                {
                    IEnumerable<object> data = cellDefinition.GetDataSource();
                    comboBox.DataSource = data;
                    comboBox.DisplayMember = picklistOptions.DisplayMember;

                    // With no separate value member, the displayed property also serves as the
                    // selected value.
                    if (String.IsNullOrEmpty(picklistOptions.ValueMember)) { comboBox.ValueMember = picklistOptions.DisplayMember; }
                    else { comboBox.ValueMember = picklistOptions.ValueMember; }

                    if (null != cellDefinition.DatabaseColumn)
                    {
                        // For a NullableDefaulted column whose source yields exactly one element,
                        // that element's value-member property is read by reflection and stored in
                        // Item, and the method returns. If no property has that name, control
                        // falls through and the field is left unchanged.
                        if (cellDefinition.DatabaseColumn.NullableDefaulted
                        && null != data
                        && data.Count() == 1)
                        {
                            object elem = data.First();

                            if (null != elem)
                            {
                                PropertyInfo prop = elem.GetType().GetProperty(comboBox.ValueMember);

                                if (null != prop)
                                {
                                    Item.SetField(cellDefinition.DatabaseColumn, prop.GetValue(elem, null));

                                    return;
                                }
                            }
                        }
                    }

                    // An empty or null source clears the column's value in Item, so it cannot keep
                    // a value that is no longer offered.
                    if (null == data
                    || data.Count() == 0)
                    {
                        Item.SetField(cellDefinition.DatabaseColumn, null);
                    }
                }
                else if (null != picklistOptions.Factory)
                {
                    // A factory picklist cannot work without ValueField, because it supplies the
                    // ValueMember and the value written into Item.
                    if (null == picklistOptions.ValueField)
                    {
                        throw new ArgumentNullException(DataContext.Current.Translations.fenladex_details_edit_base_picklist_requires_value_field);
                    }

                    // The displayed field defaults to the value field when no DisplayField is
                    // given.
                    EntityField selectShowField = picklistOptions.ValueField;

                    if (null != picklistOptions.DisplayField)
                    {
                        selectShowField = picklistOptions.DisplayField;
                    }

                    FilterObject filterObject = null;

                    if (null != picklistOptions.GetFilterObject)
                    {
                        // The callback receives this editor, the column and the cell key, and may
                        // return null, in which case an unfiltered FilterObject is used.
                        filterObject = picklistOptions.GetFilterObject(this, new GetFilterObjectEventArgs(this, cellDefinition.DatabaseColumn, cellDefinition.Key));
                    }

                    if (null == filterObject)
                    {
                        filterObject = new FilterObject();
                    }

                    // When the filter names no select fields, only the primary key, the display
                    // field and the value field are fetched. The value field is added only when it
                    // differs from the display field, so it is not listed twice; with Display=Name
                    // and Value=Id the list is PK, Name, Id.
                    if (null == filterObject.SelectFields
                    || filterObject.SelectFields.Count == 0)
                    {
                        List<EntityField> filterFields = new List<EntityField>();

                        filterFields.Add(picklistOptions.Factory.EntityFields.PK);
                        filterFields.Add(selectShowField);

                        if (selectShowField != picklistOptions.ValueField)
                        {
                            filterFields.Add(picklistOptions.ValueField);
                        }

                        filterObject.SelectFields = filterFields;
                    }

                    IEntityCollection catalogData = picklistOptions.Factory.FetchMulti(filterObject, false, Int32.MaxValue, false);

                    // A NullableDefaulted column gets an empty entry inserted into the fetched
                    // rows, so no value can be chosen.
                    if (cellDefinition.DatabaseColumn.NullableDefaulted)
                    {
                        catalogData.InsertEmptyItem(-1, picklistOptions.ValueField.Name, null, selectShowField.FieldName, null);
                    }

                    comboBox.DataSource = catalogData;

                    comboBox.DisplayMember = selectShowField.FieldName;
                    comboBox.ValueMember = picklistOptions.ValueField.Name;

                    // In this branch a single row is selected automatically only for columns that
                    // are not NullableDefaulted, whose list has no inserted empty entry.
                    if (!cellDefinition.DatabaseColumn.NullableDefaulted
                    && null != catalogData)
                    {
                        if (catalogData.Count == 1)
                        {
                            // If there is only one available use that one for the initial selection.
                            IEntity entity = catalogData[0];

                            Item.SetField(cellDefinition.DatabaseColumn, entity.GetField(picklistOptions.ValueField));

                            return;
                        }
                    }

                    // No fetched rows clears the column's value in Item.
                    if (null == catalogData
                    || catalogData.Count == 0)
                    {
                        Item.SetField(cellDefinition.DatabaseColumn, null);
                    }
                }
            }
        }

        /// <summary>
        /// Suggest-append autocomplete searches the combo box's own list items. The list is filled
        /// right away, so creating the control may already write a value into Item.
        /// </summary>
        private NullableComboBox CreatePicklistControl(DetailsEditFieldDefinition cellDefinition)
        {
            NullableComboBox comboBox = new NullableComboBox();

            comboBox.Anchor = AnchorStyles.Left;

            comboBox.Margin = new Padding(3, 3, 8, 3);

            comboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            comboBox.AutoCompleteSource = AutoCompleteSource.ListItems;
            comboBox.FormattingEnabled = true;
            comboBox.ShowNullableItem = true;

            RefreshPicklistDatasource(cellDefinition, comboBox);

            return comboBox;
        }

        /// <summary>
        /// With rightalign the text is right-aligned and 8 pixels of right padding are added;
        /// otherwise the right padding is 0 and the text is left-aligned.
        /// </summary>
        private static AdvancedLabel CreateLabelControl(bool rightalign = false)
        {
            AdvancedLabel label = new AdvancedLabel();

            label.AutoSize = true;
            label.Padding = new Padding(2, 0, rightalign ? 8 : 0, 3);
            label.TextAlign = (rightalign ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft);
            label.Margin = new Padding(3, 3, 8, 3);
            label.Anchor = AnchorStyles.Left;
            label.Dock = DockStyle.Left;

            return label;
        }

        /// <summary>
        /// Uses the same layout as CreateLabelControl. The click handler is made on the first call
        /// and then reused. Because the field is static, the one delegate is shared by every link
        /// label of every editor of the same closed generic type, which means OnLinkLabelClicked
        /// has to be static.
        /// </summary>
        private static LinkLabel CreateLinkLabelControl(bool rightAlign = false)
        {
            LinkLabel linkLabel = new LinkLabel();

            linkLabel.AutoSize = true;
            linkLabel.Padding = new Padding(2, 0, rightAlign ? 8 : 0, 3);
            linkLabel.TextAlign = (rightAlign ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft);
            linkLabel.Margin = new Padding(3, 3, 8, 3);
            linkLabel.Anchor = AnchorStyles.Left;
            linkLabel.Dock = DockStyle.Left;

            if (null == linkClickHandler)
            {
                linkClickHandler = new EventHandler(OnLinkLabelClicked);
            }

            linkLabel.Click += linkClickHandler;

            return linkLabel;
        }

        /// <summary>
        /// Sizing is applied only when DisplayControl is "Textarea" or "TextBox"; other values keep
        /// the default sizes. The minimum width is six widths of "X" and the maximum width is 72.
        /// The minimum height is the line count times the font height plus 6, so a 13-pixel font
        /// and Height 3 give 45 pixels. Multiline and auto height are enabled only when Height is
        /// above 1.
        /// </summary>
        private TextBox CreateRichTextBoxControl(DetailsEditFieldDefinition cellDefinition)
        {
            AdvancedTextBox textBox = new AdvancedTextBox();

            textBox.Anchor = AnchorStyles.Left;

            int heightPerLine = textBox.Font.Height;
            int minWidth = TextRenderer.MeasureText("X", textBox.Font).Width;

            if (cellDefinition.Height > 1)
            {
                textBox.AutoHeight = true;
            }
            else
            {
                heightPerLine *= 1;
            }

            switch (cellDefinition.DisplayControl)
            {
                case "Textarea":
                case "TextBox":
                    textBox.Anchor = AnchorStyles.Left;

                    textBox.MaximumLineCount = 10;
                    textBox.Multiline = cellDefinition.Height > 1;

                    // A null Height counts as 0, giving a minimum height of 6 pixels.
                    textBox.MinimumSize = new Size(minWidth * 6, heightPerLine * cellDefinition.Height.GetValueOrDefault() + 6);
                    textBox.MaximumSize = new Size(minWidth * 72, 60 * 20);
                    break;
            }

            return textBox;
        }

        private TextBox CreateTextBoxControl(EntityField entityField, String displayControl)
        {
            AdvancedTextBox textBox = new AdvancedTextBox();

            textBox.Anchor = AnchorStyles.Left;

            // One line is the font height plus 4 pixels, for example 17 for a 13-pixel font. A
            // zero width in MinimumSize or MaximumSize leaves the width unconstrained, so this
            // pins only the height.
            int heightPerLine = textBox.Font.Height + 4;
            int minWidth = TextRenderer.MeasureText("X", textBox.Font).Width;

            textBox.MinimumSize = new Size(0, heightPerLine);
            textBox.MaximumSize = new Size(0, heightPerLine);

            textBox.AutoHeight = true;

            switch (displayControl)
            {
                case "Textarea":
                case "TextBox":
                    textBox.Anchor = AnchorStyles.Left;

                    textBox.MaximumLineCount = 10;
                    textBox.Multiline = true;

                    // Multiline kinds range from 5 to 72 lines tall and from 6 to 36 "X" widths
                    // wide; with a 17-pixel line the minimum height is 85.
                    textBox.MinimumSize = new Size(minWidth * 6, heightPerLine * 5);
                    textBox.MaximumSize = new Size(minWidth * 36, 72 * heightPerLine);
                    break;
            }

            if (Item.IsNew)
            {
                if (null != entityField)
                {
                    int fieldWidth = entityField.DisplayLengthAverage.GetValueOrDefault() + 3 * entityField.DisplayLengthSD.GetValueOrDefault();
                    int renderSize = Convert.ToInt32(Math.Ceiling(Math.Max(fieldWidth / (60 * 7), .8m)));
                }
            }
            else
            {
                // For an existing item, the multiline kinds keep the size set above instead of
                // growing automatically with their text.
                switch (displayControl)
                {
                    case "Textarea":
                    case "TextBox":
                        textBox.AutoHeight = false;
                        break;
                }
            }

            return textBox;
        }

        /// <summary>
        /// The box is always multiline and shows at most lineCount lines. Its height is uncapped,
        /// because MaximumSize has width 0 (no limit) and height Int32.MaxValue. readOnly removes
        /// the border and uses the control background color with window text, so the box reads like
        /// a label.
        /// </summary>
        private Control CreateTextBoxControl(EntityField entityField, int lineCount, bool readOnly = false)
        {
            AdvancedTextBox textBox = new AdvancedTextBox();

            textBox.AutoHeight = true;
            textBox.MaximumLineCount = lineCount;

            textBox.Anchor = AnchorStyles.Left;

            if (readOnly)
            {
                textBox.BorderStyle = BorderStyle.None;
            }

            textBox.MaximumSize = new Size(0, Int32.MaxValue);

            textBox.Multiline = true;
            textBox.ReadOnly = readOnly;

            if (Item.IsNew)
            {
                if (null != entityField)
                {
                    int heightPerLine = textBox.Font.Height;
                    int minWidth = TextRenderer.MeasureText("X", textBox.Font).Width;

                    int fieldWidth = entityField.DisplayLengthAverage.GetValueOrDefault() + 3 * entityField.DisplayLengthSD.GetValueOrDefault();
                    int renderSize = Convert.ToInt32(Math.Ceiling(Math.Max(fieldWidth / (60 * 7), .8m)));
                    int width = Convert.ToInt32(minWidth * renderSize);

                    // For a new item that has a field definition, a read-only box gets 2 pixels
                    // above the text and half a line below it, for example 6 pixels with a
                    // 13-pixel font.
                    if (readOnly)
                    {
                        textBox.TopMargin = 2;
                        textBox.BottomMargin = heightPerLine / 2;
                    }
                }
            }

            if (readOnly)
            {
                textBox.BackColor = System.Drawing.SystemColors.Control;
                textBox.ForeColor = System.Drawing.SystemColors.WindowText;
            }

            return textBox;
        }
    }
}
