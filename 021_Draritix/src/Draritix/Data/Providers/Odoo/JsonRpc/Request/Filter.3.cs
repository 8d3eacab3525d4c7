/*
 * Builds filter terms, each a three-element list of field name, operator and value, from a column
 * and one or two values. Every factory resolves the column's remote name through FieldName and
 * returns a sequence of terms, so single-term and two-term conditions are handled alike. Most
 * factories are lazy iterators. In and NotIn instead run at once and return null when the value is
 * not a collection. Between is the only factory that yields two terms.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Data.Providers.Odoo.JsonRpc.Request
{
    /// <summary>
    /// Inheriting List&lt;object&gt; lets the collection initializers below fill the slots in
    /// order, and lets each term serialize as a plain array such as ["state", "=", "done"].
    /// </summary>
    public class Filter : List<object>
    {
        /// <summary>
        /// Takes the first non-empty value of SourceAdditionalInfo1, SourcePath and Name, in that
        /// order. For example, if SourceAdditionalInfo1 is empty and SourcePath is "partner_id",
        /// the result is "partner_id" whatever Name holds.
        /// </summary>
        private static string FieldName(
            Draritix.Basics.GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions,
            DatabaseColumn field
            )
        {
            string result;

            if (!string.IsNullOrEmpty(field.SourceAdditionalInfo1))
            {
                result = field.SourceAdditionalInfo1;
            }
            else if (!string.IsNullOrEmpty(field.SourcePath))
            {
                result = field.SourcePath;
            }
            else
            {
                result = field.Name;
            }

            return result;
        }

        public Filter()
        {
        }

        /// <summary>
        /// Because this is an iterator, FieldName runs only when the result is enumerated, so a
        /// null field throws there rather than at the call.
        /// </summary>
        public static IEnumerable<Filter> Equal(
            Draritix.Basics.GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions,
            DatabaseColumn field,
            object value)
        {
            string fieldName = FieldName(owner, executionOptions, field);
            yield return new Filter { fieldName, "=", value };
        }

        public static IEnumerable<Filter> NotEqual(
            Draritix.Basics.GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions,
            DatabaseColumn field,
            object value
            )
        {
            string fieldName = FieldName(owner, executionOptions, field);
            yield return new Filter { fieldName, "!=", value };
        }

        /// <summary>
        /// The comparison factories differ from Equal only in the operator text, and the value is
        /// passed through unconverted.
        /// </summary>
        public static IEnumerable<Filter> LessThan(
            Draritix.Basics.GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions,
            DatabaseColumn field,
            object value
            )
        {
            string fieldName = FieldName(owner, executionOptions, field);
            yield return new Filter { fieldName, "<", value };
        }

        public static IEnumerable<Filter> LessThanOrEqual(
            Draritix.Basics.GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions,
            DatabaseColumn field,
            object value
            )
        {
            string fieldName = FieldName(owner, executionOptions, field);
            yield return new Filter { fieldName, "<=", value };
        }

        public static IEnumerable<Filter> GreaterThan(
            Draritix.Basics.GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions,
            DatabaseColumn field,
            object value
            )
        {
            string fieldName = FieldName(owner, executionOptions, field);
            yield return new Filter { fieldName, ">", value };
        }

        public static IEnumerable<Filter> GreaterThanOrEqual(
            Draritix.Basics.GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions,
            DatabaseColumn field,
            object value
            )
        {
            string fieldName = FieldName(owner, executionOptions, field);
            yield return new Filter { fieldName, ">=", value };
        }

        public static IEnumerable<Filter> In(
            Draritix.Basics.GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions,
            DatabaseColumn field,
            object value
            )
        {
            string fieldName = FieldName(owner, executionOptions, field);
            // Any array or IEnumerable counts as a collection, including a string, since a string
            // enumerates its characters. The copied array only serves as this test: the term
            // carries the original value.
            object[]? valueArray = (value as Array)?.Cast<object>().ToArray()
                                   ?? (value as IEnumerable)?.Cast<object>().ToArray();

            if (valueArray != null)
            {
                return new Filter[] { new Filter { fieldName, "in", value } };
            }

            // A non-collection value, including null, gives null rather than an empty sequence, so
            // callers must check the result before enumerating it.
            return null;
        }

        public static IEnumerable<Filter> NotIn(
            Draritix.Basics.GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions,
            DatabaseColumn field,
            object value
            )
        {
            string fieldName = FieldName(owner, executionOptions, field);
            object[]? valueArray = (value as Array)?.Cast<object>().ToArray()
                                   ?? (value as IEnumerable)?.Cast<object>().ToArray();

            if (valueArray != null)
            {
                return new Filter[] { new Filter { fieldName, "not in", value } };
            }

            return null;
        }

        public static IEnumerable<Filter> Between(
            Draritix.Basics.GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions,
            DatabaseColumn field,
            object value1,
            object value2
            )
        {
            string fieldName = FieldName(owner, executionOptions, field);

            // Both bounds are inclusive: value1 = 5 and value2 = 10 yield [name, ">=", 5] then
            // [name, "<=", 10]. This forms a range only if the consumer joins the two terms with
            // AND.
            yield return new Filter { fieldName, ">=", value1 };
            yield return new Filter { fieldName, "<=", value2 };
        }

        public static IEnumerable<Filter> Like(
            Draritix.Basics.GlobalState owner,
            Draritix.Basics.ExecutionOptions executionOptions,
            DatabaseColumn field,
            object value
            )
        {
            string fieldName = FieldName(owner, executionOptions, field);
            // The value is sent exactly as given, so any pattern characters must already be in it.
            yield return new Filter { fieldName, "like", value };
        }
    }
}
