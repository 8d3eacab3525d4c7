using System;
namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Enumerations for the settings as can be provided at the column defaults.
    /// </summary>
    [Flags]
    public enum ColumnOptions
    {
        /// <summary>
        /// No value provided.
        /// </summary>
        None=0,

        /// <summary>
        /// Negative numbers must be disallowed during data entry.
        /// </summary>
        NumberDisallowNegative=1,

        /// <summary>
        /// The number is a currency.
        /// </summary>
        Currency=2,

        /// <summary>
        /// The column can be used for grouping.
        /// </summary>
        Group = 4,
        
        /// <summary>
        /// The cell should wrap lines.
        /// </summary>
        CellMultiline=8,
        
        /// <summary>
        /// The column cannot be bound to any database value.
        /// </summary>
        Unbound=16,
        
        /// <summary>
        /// Only numbers which are positive are allowed; 0 is invalid.
        /// </summary>
        NumberRequirePositive=32
    }
}
