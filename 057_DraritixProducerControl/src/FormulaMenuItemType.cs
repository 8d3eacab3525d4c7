/*
 * Three kinds of formula menu item, with ArrayFormula as zero.
 */
namespace Draritix.Producer.Control
{
    public enum FormulaMenuItemType
    {
        ArrayFormula = 0,
        Menu = 1,
        ScalarFormula = 2,
    }
}
