namespace Draritix.Producer.Windows.Forms
{
    using System;
    using Draritix.Data;

    /// <summary>
    /// Describes a filter on Collection; either fields reference to each other or to a value.
    /// </summary>
    public class CollectionFilter
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public CollectionFilter()
        {
        }

        /// <summary>
        /// Constructor for filter on two columns.
        /// </summary>
        /// <param name="left">Left column expression.</param>
        /// <param name="right">Right column expression.</param>
        public CollectionFilter(
            EntityField left,
            EntityField right)
        {
            Left = left;
            Right = right;
        }

        // The newer screens' form, with the state and execution options that their calls pass first.
        public CollectionFilter(
            Draritix.Basics.GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions,
            EntityField left,
            EntityField right)
            : this(left, right)
        {
        }

        public CollectionFilter(
            Draritix.Basics.GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions,
            EntityField left,
            object value)
            : this(left, value)
        {
        }

        /// <summary>
        /// Constructor for filter on value of column.
        /// </summary>
        /// <param name="left">Left column expression.</param>
        /// <param name="value">Right value expression.</param>
        public CollectionFilter(
            EntityField left,
            object value)
        {
            // Only an EntityField value is rejected; when comparing two fields, use the two-field
            // constructor instead.
            if (value is EntityField)
            {
                // Despite its wording, this message is raised only for an EntityField value; null
                // and all other values are accepted.
                throw new ArgumentException("Only null filter values are currently supported.");
            }

            // Right stays null, which marks this filter as a comparison of a field against a
            // value.
            Left = left;
            Value = value;
        }

        /// <summary>
        /// Constructor for filter on two columns and a value to be compared to both.
        /// </summary>
        /// <param name="left">Left column expression.</param>
        /// <param name="right">Right column expression.</param>
        /// <param name="value">Right value expression.</param>
        public CollectionFilter(
            EntityField left,
            EntityField right,
            object value)
        {
            // No checks are made here; all three parts are stored as given, and null is allowed
            // for any of them.
            Left = left;
            Right = right;
            Value = value;
        }

        /// <summary>
        /// Column that is filtered.
        /// </summary>
        public EntityField Left { get; set; }

        /// <summary>
        /// Column used as filter value.
        /// </summary>
        public EntityField Right { get; set; }

        /// <summary>
        /// Value used as filter value.
        /// </summary>
        public object Value { get; set; }
    }
}
