/*
 * Defines three field kinds; Text is zero, so it is the default value.
 */
namespace Draritix.Producer.Data
{
    public enum ColumnDescriptionFieldKind
    {
        Text = 0,
        Number,
        CheckBox,
    }
}
