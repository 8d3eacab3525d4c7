using System;
namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The enumerations for the detail items being editable.
    /// </summary>
    [Flags]
    public enum DetailsEditFieldOptions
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
        /// Check whether the details field sets its height to fit the whole content.
        /// </summary>
        CellAutoHeight=4,
        
        /// <summary>
        /// Don't show the description/label of the field; only the value.
        /// </summary>
        HideLabel=8,
        
        /// <summary>
        /// The column cannot be bound to any database value.
        /// </summary>
        Unbound=16,

        /// <summary>
        /// Only numbers which are positive are allowed, 0 is invalid.
        /// </summary>
        NumberRequirePositive=32
    }
}
