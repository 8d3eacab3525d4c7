namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The support comparison operators in the filter editor.
    /// </summary>
    public enum ComparisonOperators
    {
        /// <summary>
        /// = - Equal
        /// </summary>
        EQ,

        /// <summary>
        /// &lt;&gt; - Not equal
        /// </summary>
        NEQ,

        /// <summary>
        /// &gt; - Greater than
        /// </summary>
        GT,

        /// <summary>
        /// &gt;= - Greater than or equal
        /// </summary>
        GTE,

        /// <summary>
        /// &lt; - Less than
        /// </summary>
        LT,

        /// <summary>
        /// &lt;= - Less than or equal
        /// </summary>
        LTE
    }
}
