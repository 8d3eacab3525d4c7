/*
 * Chooses between two column expression kinds, Formula at zero and SQL.
 */
namespace Draritix.Producer.Control
{
    public enum ColumnExpressionMode
    {
        Formula = 0,
        SQL = 1,
    }
}
