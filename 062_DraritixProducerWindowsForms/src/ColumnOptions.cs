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
        NumberRequirePositive=32,

        /// <summary>
        /// The column can be filtered on.
        /// </summary>
        AllowFiltering = 64,

        /// <summary>
        /// The column is shown.
        /// </summary>
        Visible = 128,

        /// <summary>
        /// The column is searched by default.
        /// </summary>
        SearchDefault = 256,

        /// <summary>
        /// The column has a cell in the filter row.
        /// </summary>
        AllowFilterRow = 512,

        /// <summary>
        /// Several values of the column can be selected.
        /// </summary>
        MultiSelect = 1024,

        /// <summary>
        /// The column is shown when an item is selected from the list.
        /// </summary>
        ShowForSelect = 2048,

        /// <summary>
        /// The column is shown on the details.
        /// </summary>
        OnDetails = 4096,

        /// <summary>
        /// The column is filtered on the current user.
        /// </summary>
        FilterUser = 8192,

        /// <summary>
        /// The column is the one that names the item.
        /// </summary>
        DisplayColumn = 16384,

        /// <summary>
        /// The column is very very short.
        /// </summary>
        VeryVeryShort = 32768,

        /// <summary>
        /// The column is very short.
        /// </summary>
        VeryShort = 65536,

        /// <summary>
        /// The column is large.
        /// </summary>
        Large = 131072,

        /// <summary>
        /// Everything that can be allowed on a column: grouping, filtering, the filter row and selecting several values.
        /// </summary>
        AllAllowed = Group | AllowFiltering | AllowFilterRow | MultiSelect,

        /// <summary>
        /// Every behaviour of a column (no format or binding option): all allowed, shown in the list, on selection and on the details.
        /// </summary>
        All = AllAllowed | Visible | ShowForSelect | OnDetails,

        /// <summary>
        /// The value holds its own prefix, so the input mask adds no sign.
        /// </summary>
        ValueIncludesPrefix = 262144,

        /// <summary>
        /// The column is the key of a pick list; the list is sorted on it.
        /// </summary>
        IsPickListKey = 524288
    }
}
