namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Enum PropertyFieldOptions
    /// </summary>
    [System.Flags]
    public enum PropertyFieldOptions
        {
            /// <summary>
            /// No special behaviour
            /// </summary>
            None = 0,

            /// <summary>
            /// The field contains a currency.
            /// </summary>
            Currency = 1,

            /// <summary>
            /// Negative values are disallowed.
            /// </summary>
            NumberDisallowNegative = 2
        }
}
