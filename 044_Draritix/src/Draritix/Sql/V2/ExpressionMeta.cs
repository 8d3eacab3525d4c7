/*
 * Pairs a LINQ expression with an optional data object and a few flags. The constructor checks the
 * data first: when it is a DatabaseColumn whose .NET type is "object" or null, it throws before
 * any property is set. GetDataAsQueryObject then turns the data into a QueryObject when its type
 * allows it, and otherwise returns null.
 */
using Draritix.Basics;
using Draritix.Data;

using Expression = System.Linq.Expressions.Expression;

namespace Draritix.Sql.V2
{
    public class ExpressionMeta
    {
        public ExpressionMeta(GlobalState owner, ExecutionOptions executionOptions, Expression expression, object data, bool usesField, bool simpleFiltersOnly, bool? expressionEvaluatesToNull, FieldEqualityComparisons fieldEqualityComparisons = null)
        {
            // Only a DatabaseColumn is checked here; null data and data of any other type are
            // stored without checks.
            if (data != null)
            {
                if (data is DatabaseColumn c)
                {
                    // Each of the two rejected cases throws with its own error code and names the
                    // column in the message.
                    if (c.DotnetDataType == "object")
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenear001",
                            "Unsupported data type for an expression on column '"
                            + c.Name + "'.");
                    }

                    if (c.DotnetDataType == null)
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenear002",
                            "Unknown data type for an expression on column '"
                            + c.Name + "'.");
                    }
                }
            }

            Expression                = expression;
            Data                      = data;
            UsesField                 = usesField;
            SimpleFiltersOnly         = simpleFiltersOnly;
            ExpressionEvaluatesToNull = expressionEvaluatesToNull;
            FieldEqualityComparisons  = fieldEqualityComparisons;
        }

        public Expression Expression { get; set; }

        public bool? ExpressionEvaluatesToNull { get; set; }

        public object Data { get; set; }

        public bool UsesField { get; set; }

        public bool SimpleFiltersOnly { get; set; }

        public FieldEqualityComparisons FieldEqualityComparisons { get; set; }

        /// <summary>
        /// Returns QueryObject data as it is, wraps a FilterGroup or SimpleFilter in a new
        /// QueryObject, and returns null for anything else.
        /// </summary>
        public QueryObject GetDataAsQueryObject(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (Data == null)
            {
                return null;
            }

            if (Data is QueryObject qo)
            {
                return qo;
            }

            if (Data is FilterGroup filterGroup)
            {
                // The one group becomes a single-element FilterGroups, passed with null sorting
                // and null column list.
                var fgs = new FilterGroups
                          {
                              filterGroup
                          };

                return new QueryObject(fgs, (SortExpressions)null, (DatabaseColumnList)null, true);
            }

            if (Data is SimpleFilter simpleFilter)
            {
                return new QueryObject(owner, executionOptions, simpleFilter);
            }

            // Data of an unrecognised type gives the same null as absent data, so a null result
            // does not tell these two cases apart.
            return null;
        }

        public override string ToString()
        {
            // Either part prints "(null)" when missing, so the output never has an empty pair of
            // quotes for a null value.
            return $"Expression = '{Expression?.ToString() ?? "(null)"}'. Data = '{Data?.ToString() ?? "(null)"}'";
        }
    }
}
