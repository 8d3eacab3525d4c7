using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Documents;
using Draritix.Basics;
using Draritix.Producer.Windows.Forms.Model;
using Draritix.Producer.Windows.Forms.ViewModel;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Turns a compared value (a <see cref="DifferenceCell"/>) into the text block that the compare views show: the
/// original text with its deleted parts and the inserted parts of the edit blocks marked, each part made by the cell
/// layout that the view hands in; the tool tip holds the original and the actual value (written from its callers:
/// DifferenceCell's type converter, PropertyCompareViewModel.MakeCell, PropertyCompareView and TreeCompareView).
/// </summary>
public class DataConverter : TypeConverter
{
    private static PropertyCompareViewModel.SpanMaker cellLayout = (change, text) => new Span(new Run(text));

    /// <summary>The maker of a marked part, as the view formats it.</summary>
    public static void SetCellLayout(PropertyCompareViewModel.SpanMaker spanMaker)
    {
        cellLayout = spanMaker ?? cellLayout;
    }

    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) =>
        destinationType == typeof(TextBlock) || destinationType == typeof(string) || base.CanConvertTo(context, destinationType);

    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
        if (value is DifferenceCell cell)
        {
            return destinationType == typeof(string) ? cell.original : ConvertDifferenceCellToTextBlock(cell, Edit.Copy);
        }

        return base.ConvertTo(context, culture, value, destinationType);
    }

    /// <summary>
    /// The text block of a compared value: the parts that both versions share as <paramref name="unchanged"/>,
    /// the deleted parts as deletions and the inserted parts as insertions, in the order of the original text.
    /// </summary>
    public static TextBlock ConvertDifferenceCellToTextBlock(DifferenceCell cell, Edit unchanged)
    {
        var block = new TextBlock();
        string original = cell?.original ?? string.Empty;
        int position = 0;

        if (cell?.difference != null)
        {
            foreach (EditBlock edit in cell.difference.edits)
            {
                if (edit.beginLeft > position)
                {
                    block.Inlines.Add(cellLayout(unchanged, original.Substring(position, Math.Min(edit.beginLeft, original.Length) - position)));
                }

                if (edit.deleteCount > 0)
                {
                    block.Inlines.Add(cellLayout(Edit.DeleteLeft, edit.deletedValues));
                }

                if (edit.insertCount > 0)
                {
                    block.Inlines.Add(cellLayout(Edit.InsertDown, edit.insertedValues));
                }

                position = Math.Min(original.Length, Math.Max(position, edit.beginLeft + edit.deleteCount));
            }
        }

        if (position < original.Length)
        {
            block.Inlines.Add(cellLayout(unchanged, original.Substring(position)));
        }

        block.ToolTip = cell == null ? null : string.Format(CultureInfo.CurrentCulture, "{0}\n{1}", cell.original, cell.actual);
        return block;
    }
}
