/*
 * Builds a WPF grid that compares several entities field by field against the first of them.
 * CalculatePropertyDifferences adds a heading column plus one Label column per entity, then one
 * row per cell definition. Each value is classed as unchanged, empty on one side, text-diffed or
 * replaced. Every cell goes through a MakeCell overload, which wraps the texts and edits in a
 * DifferenceCell, converts it with the shared static converter into a TextBlock, and places it in
 * a Label from the "label" factory in Resources. Changed rows are flagged in rowsHaveDifference,
 * read back through RowHasDifference, and coloured with the "heading" and "difference" brushes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Collections;
using Draritix.Producer.Windows.Forms.Model;

namespace Draritix.Producer.Windows.Forms.ViewModel
{
    public class PropertyCompareViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Inputs of the latest CalculatePropertyDifferences call.
        /// </summary>
        private IEntityCollection properties;
        private PropertyCategoryDefinition cellDefinitions;
        /// <summary>
        /// This data table holds the data as differences. The actual data is converted using a converter.
        /// </summary>
        private DataTable differenceData;
        /// <summary>
        /// This contains the calculated difference for every row in the original data set. It is seperately stored
        /// because converting the same value multiple times is very costly.
        /// </summary>
        private bool[] rowsHaveDifference;
        /// <summary>
        /// Natural name of the first entity, taken from the last field of its natural key; set by
        /// CalculatePropertyDifferences.
        /// </summary>
        public String BaseCompareName;

        /// <summary>
        /// Created empty; the casts in this class expect "label", "heading" and "difference"
        /// entries to be added before any grid is built.
        /// </summary>
        public static readonly System.Windows.ResourceDictionary Resources = new System.Windows.ResourceDictionary();

        /// <summary>
        /// One converter shared by every instance and by both MakeCell overloads.
        /// </summary>
        static DataConverter converter = new DataConverter();
        /// <summary>
        /// Factory for the Labels that hold each cell; MakeCell invokes the one stored under the
        /// "label" key of Resources.
        /// </summary>
        public delegate Label LabelMaker();

        public delegate Span SpanMaker(Edit change, string text);

        public DataTable DifferenceData
        {
            get
            {
                return differenceData;
            }

            // Assigned once per CalculatePropertyDifferences, while the table is still empty;
            // columns and rows added afterwards raise no further notification.
            private set
            {
                differenceData = value;
                OnPropertyChanged("DifferenceData");
            }
        }

        /// <summary>
        /// Called when [property changed].
        /// </summary>
        /// <param name="name">The name.</param>
        public void OnPropertyChanged(string name)
        {
            // Copying the handler to a local keeps a subscriber removed between the null check and
            // the call from causing a NullReferenceException.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Needs at least one entity, and the first must be ICloneable: its clone is the base that
        /// every entity, the first one included, is compared with.
        /// </summary>
        public void CalculatePropertyDifferences(IEntityCollection properties, PropertyCategoryDefinition cellDefinitions)
        {
            this.properties = properties;
            this.cellDefinitions = cellDefinitions;
            IEntity baseObject = (IEntity)((ICloneable)properties[0]).Clone();
            BaseCompareName = baseObject.GetField(baseObject.Factory.EntityFields.NK[baseObject.Factory.EntityFields.NK.Count - 1]).ToString();
            // One flag per cell definition; row i of the table and flag i both follow the
            // enumeration order of cellDefinitions.
            rowsHaveDifference = new bool[cellDefinitions.Count];

            DifferenceData = new DataTable();
            // Column 0 holds the field labels; each entity then adds one column, in the order of
            // properties.
            DifferenceData.Columns.Add(DataContext.Current.Translations.fenladex_natural_key, typeof(Label));

            int counter = 0;

            foreach (IEntity proc in properties)
            {
                counter++;

                try
                {
                    var columnName = new System.Text.StringBuilder();
                    // Without a natural key object, the value of the last natural key field names
                    // the column.
                    if (proc.NK == null)
                    {
                        columnName.Append(proc.GetField(proc.Factory.EntityFields.NK[proc.Factory.EntityFields.NK.Count - 1]).ToString());
                    }
                    else
                    {
                       columnName.Append(proc.NK.ToString());
                    }

                    // Time-travelled records add their last update date to the name, so versions
                    // of one record can get distinct columns.
                    if (proc.TimeTravelled)
                    {
                        columnName.Append(String.Format(" ({0})", proc.GetField(proc.Factory.EntityFields.AuditDateLastUpdated).ToString()));
                    }

                    var usedName = String.Empty;
                    // A name already used by any column gets the lowest free numbered suffix.
                    if (!DifferenceData.Columns.Contains(columnName.ToString()))
                    {
                        usedName = columnName.ToString();
                    }
                    else
                    {
                        // Suffixes start at 2, so a second "A" becomes "A (2)" and a third "A
                        // (3)".
                        int suffix = 2;
                        do
                        {
                            usedName = columnName.ToString() + String.Format(" ({0})", suffix++);
                        }
                        while (DifferenceData.Columns.Contains(usedName));
                    }

                    DifferenceData.Columns.Add(usedName, typeof(Label));
                }
                catch (DuplicateNameException)
                {
                    // The failure is reported and the loop moves on to the next entity, which then
                    // gets no column.
                    UtilityBase.Current.HandleUnexpectedException("Multiple records with same name when comparing.", true);
                }
                catch (Exception ex)
                {
                    UtilityBase.Current.HandleUnexpectedException(ex);
                }
            }

            var rowIndex = 0;

            foreach (KeyValuePair<string, PropertyFieldDefinition> pair in cellDefinitions)
            {
                DataRow rw = DifferenceData.NewRow();
                // Base value for this field, compared against each entity's value below.
                object original = baseObject.GetField(pair.Value.EntityField);

                string labelText = string.Empty;

                // The translated singular label is preferred, with the raw field name as fallback
                // when it is empty or has no translation.
                if (pair.Value.EntityField != null)
                {
                    if (!String.IsNullOrEmpty(pair.Value.EntityField.LabelSingular))
                    {
                        labelText = ((DataContextBase)DataContext.Current).GetTranslation(pair.Value.EntityField.LabelSingular);
                    }

                    if (string.IsNullOrEmpty(labelText))
                    {
                        labelText = pair.Value.EntityField.FieldName;
                    }
                }
                else
                {
                    // Calculated fields have no entity field.
                    labelText = pair.Key;
                }

                // The heading cell has no edits; counter restarts at 1 so data cells line up with
                // the entity columns.
                rw[0] = MakeCell(labelText, labelText, Edit.None);
                counter = 1;

                foreach (IEntity proc in properties)
                {
                    object actual = proc.GetField(pair.Value.EntityField);
                    // A null on one side only counts as a change; both null gives an empty cell
                    // with no edits and no change.
                    if (actual == null)
                    {
                        if (original != null)
                        {
                            rowsHaveDifference[rowIndex] = true;
                            rw[counter] = MakeCell(original.ToString(), string.Empty, Edit.DeleteRight);
                        }
                        else
                        {
                            rw[counter] = MakeCell(string.Empty, new DifferenceResult());
                        }
                    }
                    else if (original == null)
                    {
                        rowsHaveDifference[rowIndex] = true;
                        rw[counter] = MakeCell(string.Empty, actual.ToString(), Edit.DeleteLeft);
                    }
                    else if (original.Equals(actual))
                    {
                        // Equal values produce a cell with lengths but no edit blocks.
                        rw[counter] = MakeCell(original.ToString(), actual.ToString(), Edit.None);
                    }
                    else if (original as string != null)
                    {
                        rowsHaveDifference[rowIndex] = true;
                        // Unequal strings get a computed text diff from UtilityBase instead of a
                        // whole-value replacement.
                        rw[counter] = MakeCell(original.ToString(), UtilityBase.Current.Difference(original.ToString(), actual.ToString()));
                    }
                    else
                    {
                        rowsHaveDifference[rowIndex] = true;
                        // Any other unequal values, such as numbers or dates, show as one
                        // replacement of the whole text.
                        rw[counter] = MakeCell(original.ToString(), actual.ToString(), Edit.Replace);
                    }

                    counter++;
                }

                if (rowsHaveDifference[rowIndex])
                {
                    ((Label)rw[0]).Background = (Brush)Resources["heading"];

                    // ItemArray.Length is the column count, so every entity cell in the row is
                    // coloured.
                    for (int i = 1; i < rw.ItemArray.Length; i++)
                    {
                        ((Label)rw[i]).Background = (Brush)Resources["difference"];
                    }
                }

                DifferenceData.Rows.Add(rw);
                rowIndex++;
            }
        }

        /// <summary>
        /// Valid only after CalculatePropertyDifferences; an index at or past the number of cell
        /// definitions throws.
        /// </summary>
        public bool RowHasDifference(int row)
        {
            return rowsHaveDifference[row];
        }

        /// <summary>
        /// Used when the edits are already known, as with a text diff or an empty result.
        /// </summary>
        public Label MakeCell(string original, DifferenceResult difference)
        {

            DataConverter conv = converter;

            var cell = new Model.DifferenceCell
            {
                original = original,
                difference = difference,
            };

            var block = (TextBlock)conv.ConvertTo(cell, typeof(TextBlock));

            var lbl = ((LabelMaker)Resources["label"])();
            lbl.Content = block;
            // The converted block's tooltip is copied onto the Label itself.
            lbl.ToolTip = block.ToolTip;

            return lbl;
        }

        /// <summary>
        /// Builds a one-block DifferenceResult covering the whole text; for example Replace from
        /// "abc" to "abcd" gives leftLength 3, rightLength 4 and the block (0, 3, "abc", 0, 4,
        /// "abcd"), while Edit.None adds no block.
        /// </summary>
        private Label MakeCell(string original, string actual, Edit change)
        {
            var cell = new Model.DifferenceCell
            {
                original = original,
                difference = new DifferenceResult(),
            };

            cell.difference.leftLength = original.Length;
            cell.difference.rightLength = actual.Length;

            switch (change)
            {
                // Both delete kinds put only the left text in the block; its right side is empty.
                case Edit.DeleteLeft:
                case Edit.DeleteRight:
                    cell.difference.edits.Add(new EditBlock(0, original.Length, original, 0, 0, string.Empty));
                    break;
                // Both insert kinds put only the right text in the block.
                case Edit.InsertDown:
                case Edit.InsertUp:
                    cell.difference.edits.Add(new EditBlock(0, 0, string.Empty, 0, actual.Length, actual));
                    break;
                case Edit.Replace:
                    cell.difference.edits.Add(new EditBlock(0, original.Length, original, 0, actual.Length, actual));
                    break;
            }

            var block = (TextBlock)converter.ConvertTo(cell, typeof(TextBlock));

            var lbl = ((LabelMaker)Resources["label"])();
            lbl.Content = block;
            lbl.ToolTip = block.ToolTip;

            return lbl;
        }
    }
}
