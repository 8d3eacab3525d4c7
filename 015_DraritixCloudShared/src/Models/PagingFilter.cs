/*
 * One condition in Paging's mandatory filter list: a field name, a comparison operator code, a
 * value, and a logical operator code for joining it to other conditions. Its public properties are
 * what gets serialized to JSON in the query string.
 */
namespace Draritix.Cloud.Shared.Models
{
    public class PagingFilter
    {
        private string _name;
        private string _operator;
        private object _value;
        private string _logicalOperator;

        public PagingFilter()
        {
        }

        /// <summary>
        /// LogicalOperator defaults to "and"; Value is stored as object even though this
        /// constructor takes a string.
        /// </summary>
        public PagingFilter(string name, string op, string value, string logicalOperator = PagingLogicalOperators.And)
        {
            Name = name;
            Operator = op;
            Value = value;
            LogicalOperator = logicalOperator;
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public string LogicalOperator
        {
            get { return _logicalOperator; }
            set { _logicalOperator = value; }
        }
    }
}
