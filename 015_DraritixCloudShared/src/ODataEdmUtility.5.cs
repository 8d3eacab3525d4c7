/*
 * Turns a parsed OData filter tree into the text of a SQL where clause, together with a parameter
 * list that the write calls receive. BuildSqlFilterExpression switches on the node kind. Binary
 * operators first try an IN rewrite and a null-equality form; failing those, both operands are
 * built and written around the operator. The functions concat, contains, endswith and startswith
 * map onto || and like, and in-lists become a column tested against a list of distinct values. The
 * parameter list, a counter passed by reference and the forceVirtual flag are handed to every
 * operand and write call. BuildContainsList flattens nested And operands into a single list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Draritix.Basics;
using Draritix.Cloud.Shared.Models;
using Draritix.Data;
using Microsoft.OData.Edm;
using Microsoft.OData.UriParser;

namespace Draritix.Cloud.Shared
{
    /// <summary>
    /// Tools and support for OData to Draritix SQL conversions.
    /// </summary>
    public static partial class ODataEdmUtility
    {
        /// <summary>
        /// Builds a SQL filter expression from the specified OData node.
        /// </summary>
        /// <param name="globalState">      Global state node. </param>
        /// <param name="execOptions">      Options for controlling the exec. </param>
        /// <param name="dbContext">             Database context. </param>
        /// <param name="edm">              The EDM. </param>
        /// <param name="node">             The node to process. </param>
        /// <param name="mappings">         The mappings. </param>
        /// <param name="parameters">       Options for controlling the operation. </param>
        /// <param name="parameterCounter"> [in,out] The parameter counter. </param>
        /// <returns>
        /// The SQL filter expression and whether it is a boolean expression.
        /// </returns>
        private static (string filterExpression, bool isBoolean) BuildSqlFilterExpression(GlobalState globalState, ExecutionOptions execOptions, DataContextBase dbContext,
            DraritixEdmEntityType edm, SingleValueNode node, EdmModelMappings mappings, ParameterList parameters, ref int parameterCounter,
            bool forceVirtual)
        {
            // The null-node check runs before the parameter-list check, so a call with both null
            // reports the node error; neither check writes any output or trace first.
            if (node == null)
            {
                throw new DraritixSystemException(globalState, execOptions, "itgenedm084", "Missing filter expression.");
            }

            if (parameters == null)
            {
                throw new DraritixSystemException(globalState, execOptions, "itgenedm085", "Missing parameters.");
            }

            // The builder collects the SQL text from every branch; branches that only log append
            // nothing, and the final ToString returns whatever was appended.
            var result = new StringBuilder(128);
            // isBoolean is assigned on each path that reaches the end of the switch, either
            // directly or through an out argument; the paths that throw leave it unset.
            bool isBoolean;

            switch (node)
            {
                case BinaryOperatorNode binaryOperatorNode:
                {
                    DraritixTrace.WriteLine(globalState, execOptions, "Analyze OData binary operator for transformation into where clause.", "itgenedm086");

                    // The IN rewrite is tried only when this call returns a non-null list with
                    // more than one entry, and it is kept only when BuildContainsExpression
                    // returns true, which also sets isBoolean. Otherwise And nodes go to
                    // BuildNullEqualityExpression, whose call writes the text itself when it
                    // returns true, hence its empty body.
                    var contains   = BuildContainsColumnValueLists(globalState, execOptions, binaryOperatorNode);

                    if (contains != null && 
                        contains.Count > 1 &&
                        BuildContainsExpression(globalState, execOptions, result, parameters, ref parameterCounter, contains, mappings, forceVirtual, out isBoolean))
                    {
                        // BuildContainsExpression has already written the IN form into the
                        // builder, so only a trace is left to do here.
                        DraritixTrace.WriteLine(globalState, execOptions, "OData IN operator.", "itgenedm087");
                    }
                    else if (binaryOperatorNode.OperatorKind == BinaryOperatorKind.And &&
                             BuildNullEqualityExpression(globalState, execOptions, dbContext,
                                                         edm,
                                                         result, parameters, ref parameterCounter,
                                                         binaryOperatorNode, mappings,
                                                         forceVirtual, out isBoolean))
                    {
                    }
                    else
                    {
                        // Neither special form applied, so both operands are built before the
                        // operator is inspected, left before right, and each call sees the
                        // parameter counter as the previous call left it.
                        var leftExpression  = BuildFilterOperand(globalState, execOptions, dbContext, edm, binaryOperatorNode.Left,  mappings, parameters, ref parameterCounter, forceVirtual);
                        var rightExpression = BuildFilterOperand(globalState, execOptions, dbContext, edm, binaryOperatorNode.Right, mappings, parameters, ref parameterCounter, forceVirtual);

                        switch (binaryOperatorNode.OperatorKind)
                        {
                            // The tests below call an operand empty when it has no column name, a
                            // null value and no filter expression. In SQL, '= null' never yields
                            // true, so a comparison involving such an empty operand is written
                            // with 'is null' instead.
                            case BinaryOperatorKind.Equal:
                            {
                                // Check for 'x eq null' or 'null eq x' expressions:
                                if (String.IsNullOrEmpty(leftExpression.ColumnName) &&
                                    leftExpression.Value  == null &&
                                    String.IsNullOrEmpty(leftExpression.FilterExpression) &&
                                    String.IsNullOrEmpty(rightExpression.ColumnName) &&
                                    rightExpression.Value == null &&
                                    String.IsNullOrEmpty(rightExpression.FilterExpression))
                                {
                                    // Both sides are empty, so the clause becomes ' null is null
                                    // ', which SQL evaluates to true for every row.
                                    result.Append(" null is null ");
                                    isBoolean = false;

                                    DraritixTrace.WriteLine(globalState, execOptions, "OData equal operator with null is null.", "itgenedm088");
                                } else if (!String.IsNullOrEmpty(leftExpression.ColumnName) &&
                                           leftExpression.Value == null &&
                                           String.IsNullOrEmpty(leftExpression.FilterExpression) &&
                                           String.IsNullOrEmpty(rightExpression.ColumnName) &&
                                           rightExpression.Value == null &&
                                           String.IsNullOrEmpty(rightExpression.FilterExpression))
                                {
                                    // Only the left side names a column and the right is empty, so
                                    // the column is written followed by ' is null '.
                                    WriteExpression(globalState, execOptions, result, parameters, ref parameterCounter, leftExpression, forceVirtual);

                                    result.Append(" is null ");
                                    isBoolean = false;

                                    DraritixTrace.WriteLine(globalState, execOptions, $"OData equal operator with column '{leftExpression.ColumnName}' is null.", "itgenedm089");
                                } else if (String.IsNullOrEmpty(leftExpression.ColumnName) &&
                                           leftExpression.Value == null &&
                                           String.IsNullOrEmpty(leftExpression.FilterExpression) &&
                                           !String.IsNullOrEmpty(rightExpression.ColumnName) &&
                                           rightExpression.Value == null &&
                                           String.IsNullOrEmpty(rightExpression.FilterExpression))
                                {
                                    // This is the mirror of the case above: the left side is empty
                                    // and the right names a column, so the right operand is
                                    // written and the SQL text is the same as with the sides
                                    // swapped.
                                    WriteExpression(globalState, execOptions, result, parameters, ref parameterCounter, rightExpression, forceVirtual);

                                    result.Append(" is null ");
                                    isBoolean = false;

                                    DraritixTrace.WriteLine(globalState, execOptions, $"OData equal operator with column '{rightExpression.ColumnName}' is null.", "itgenedm090");
                                }
                                else
                                {
                                    // Any other pairing goes to the operator-aware WriteExpression
                                    // overload. That includes a column against a value, a value
                                    // against a value, a filter expression on either side, or a
                                    // null value paired with a filter expression.
                                    WriteExpression(globalState, execOptions, result, parameters, ref parameterCounter, binaryOperatorNode.OperatorKind, leftExpression, rightExpression, forceVirtual);
                                    isBoolean = false;

                                    DraritixTrace.WriteLine(globalState, execOptions, "OData equal operator with other construct.", "itgenedm091");
                                }

                                break;
                            }
                            // This uses the same classification as the Equal case, with 'is not
                            // null' in place of 'is null'.
                            case BinaryOperatorKind.NotEqual:
                            {
                                // Check for 'x ne null' or 'null ne x' expressions:
                                if (String.IsNullOrEmpty(leftExpression.ColumnName) &&
                                    leftExpression.Value == null &&
                                    String.IsNullOrEmpty(leftExpression.FilterExpression) &&
                                    String.IsNullOrEmpty(rightExpression.ColumnName) &&
                                    rightExpression.Value == null &&
                                    String.IsNullOrEmpty(rightExpression.FilterExpression))
                                {
                                    // ' null is not null ' is false in SQL, so comparing two empty
                                    // operands with ne selects no rows.
                                    result.Append(" null is not null ");
                                    isBoolean = false;

                                    DraritixTrace.WriteLine(globalState, execOptions, "OData equal operator with null is not null.", "itgenedm092");
                                }
                                else if (!String.IsNullOrEmpty(leftExpression.ColumnName) &&
                                         leftExpression.Value == null &&
                                         String.IsNullOrEmpty(leftExpression.FilterExpression) &&
                                         String.IsNullOrEmpty(rightExpression.ColumnName) &&
                                         rightExpression.Value == null &&
                                         String.IsNullOrEmpty(rightExpression.FilterExpression))
                                {
                                    WriteExpression(globalState, execOptions, result, parameters, ref parameterCounter, leftExpression, forceVirtual);

                                    result.Append(" is not null ");
                                    isBoolean = false;

                                    DraritixTrace.WriteLine(globalState, execOptions, $"OData equal operator with column '{leftExpression.ColumnName}' is not null.", "itgenedm093");
                                }
                                else if (String.IsNullOrEmpty(leftExpression.ColumnName) &&
                                         leftExpression.Value == null &&
                                         String.IsNullOrEmpty(leftExpression.FilterExpression) &&
                                         !String.IsNullOrEmpty(rightExpression.ColumnName) &&
                                         rightExpression.Value == null &&
                                         String.IsNullOrEmpty(rightExpression.FilterExpression))
                                {
                                    // This mirrors the case above for an empty left operand and a
                                    // column on the right.
                                    WriteExpression(globalState, execOptions, result, parameters, ref parameterCounter, rightExpression, forceVirtual);

                                    result.Append(" is not null ");
                                    isBoolean = false;

                                    DraritixTrace.WriteLine(globalState, execOptions, $"OData equal operator with column '{rightExpression.ColumnName}' is not null.", "itgenedm094");
                                }
                                else
                                {
                                    // Every other pairing is written through the operator-aware
                                    // overload, as for Equal.
                                    WriteExpression(globalState, execOptions, result, parameters, ref parameterCounter, binaryOperatorNode.OperatorKind, leftExpression, rightExpression, forceVirtual);
                                    isBoolean = false;

                                    DraritixTrace.WriteLine(globalState, execOptions, "OData not equal operator with other construct.", "itgenedm095");
                                }

                                break;
                            }
                            case BinaryOperatorKind.Modulo:
                            {
                                // Modulo does not go through the operator-aware overload. It is
                                // written as the function form mod(left, right), with each operand
                                // passed through the single-operand overload, left first.
                                result.Append(" mod(");
                                WriteExpression(globalState, execOptions, result, parameters, ref parameterCounter, leftExpression, forceVirtual);
                                result.Append(", ");
                                WriteExpression(globalState, execOptions, result, parameters, ref parameterCounter, rightExpression, forceVirtual);
                                result.Append(") ");

                                isBoolean = false;

                                DraritixTrace.WriteLine(globalState, execOptions, "OData mod operator.", "itgenedm096");
                                break;
                            }
                            case BinaryOperatorKind.Or:
                            case BinaryOperatorKind.And:
                            {
                                // Or reaches this case directly. And reaches it only when neither
                                // the IN rewrite nor BuildNullEqualityExpression handled the node.
                                DraritixTrace.WriteLine(globalState, execOptions, $"Logical operator kind '{binaryOperatorNode.OperatorKind}'.", "itgenedm097");

                                // Each operand is passed through CheckBoolean with the operator
                                // kind, and the operand that comes back replaces it before both
                                // are written around the operator.
                                leftExpression = CheckBoolean(globalState, execOptions, leftExpression, binaryOperatorNode.OperatorKind);

                                rightExpression = CheckBoolean(globalState, execOptions, rightExpression, binaryOperatorNode.OperatorKind);

                                WriteExpression(globalState, execOptions, result, parameters, ref parameterCounter, binaryOperatorNode.OperatorKind,
                                    leftExpression, rightExpression, forceVirtual);

                                // Logical operators report isBoolean as true, while the Equal,
                                // NotEqual and Modulo cases above report false.
                                isBoolean = true;

                                break;
                            }

                            // Comparisons and arithmetic share one path: the operator kind and
                            // both operands are handed to the operator-aware overload, and the
                            // result is flagged as boolean like the logical operators.
                            case BinaryOperatorKind.GreaterThan:
                            case BinaryOperatorKind.GreaterThanOrEqual:
                            case BinaryOperatorKind.LessThan:
                            case BinaryOperatorKind.LessThanOrEqual:
                            case BinaryOperatorKind.Add:
                            case BinaryOperatorKind.Subtract:
                            case BinaryOperatorKind.Multiply:
                            case BinaryOperatorKind.Divide:
                                DraritixTrace.WriteLine(globalState, execOptions, $"Comparison or arithmetic operator kind '{binaryOperatorNode.OperatorKind}'.", "itgenedm214");

                                WriteExpression(globalState, execOptions, result, parameters, ref parameterCounter, binaryOperatorNode.OperatorKind,
                                                leftExpression, rightExpression, forceVirtual);

                                isBoolean = true;
                                break;

                            // Any other operator kind is logged as a warning but is still written
                            // through the same overload rather than refused.
                            default:
                                DraritixTrace.WriteLine(globalState, execOptions, $"Unknown operator kind '{binaryOperatorNode.OperatorKind}'.", "itgenedm098", LoggingLevel.Warning);

                                WriteExpression(globalState, execOptions, result, parameters, ref parameterCounter, binaryOperatorNode.OperatorKind,
                                                leftExpression, rightExpression, forceVirtual);

                                isBoolean = true;
                                break;
                        }
                    }

                    break;
                }

                case SingleValueFunctionCallNode functionCallNode:
                {
                    DraritixTrace.WriteLine(globalState, execOptions, "Analyze OData single value function call for transformation into where clause.", "itgenedm099");

                    FilterOperand[] values;

                    // Each argument is built into an operand, in order, before the function name
                    // is examined. BuildFilterOperand therefore runs for every argument even when
                    // the default case then refuses the function. A null argument sequence gives
                    // an empty array and a count of zero.
                    if (functionCallNode.Parameters != null)
                    {
                        // Count() walks the argument sequence once to size the array, and the
                        // foreach walks it again; index follows the foreach order.
                        values = new FilterOperand[functionCallNode.Parameters.Count()];

                        var index = 0;

                        foreach (var parameter in functionCallNode.Parameters)
                        {
                            values[index] = BuildFilterOperand(globalState, execOptions, dbContext, edm, parameter, mappings, parameters, ref parameterCounter, forceVirtual);
                            index++;
                        }
                    }
                    else
                    {
                        values = Array.Empty<FilterOperand>();
                    }

                    var count = values.Length;

                    // Names are compared exactly, so only these four lower-case names are
                    // accepted; any other name, such as tolower or substring, reaches the default
                    // case.
                    switch (functionCallNode.Name)
                    {
                        case "concat":
                        {
                            // The count check, with 2 as the expected count, runs before values[0]
                            // and values[1] are read.
                            CheckCorrectParameterCount(globalState, execOptions, dbContext, 2, count, functionCallNode.Name);

                            var left = values[0];
                            var right = values[1];

                            WriteExpression(globalState, execOptions, result, parameters, ref parameterCounter, left, forceVirtual);

                            // ' || ' is the standard SQL string concatenation operator, so
                            // concat(A, B) is written as A || B followed by a space.
                            result.Append(" || ");

                            WriteExpression(globalState, execOptions, result, parameters, ref parameterCounter, right, forceVirtual);

                            // The trailing space keeps whatever is appended next apart from this
                            // expression; the like forms below end the same way.
                            result.Append(' ');

                            DraritixTrace.WriteLine(globalState, execOptions, "OData concat operator.", "itgenedm100");

                            break;
                        }

                        case "contains":
                        {
                            CheckCorrectParameterCount(globalState, execOptions, dbContext, 2, count, functionCallNode.Name);

                            var haystack = values[0];
                            var needle = values[1];

                            WriteExpression(globalState, execOptions, result, parameters, ref parameterCounter, haystack, forceVirtual);

                            // contains becomes 'haystack like needle'. Both percentage flags, the
                            // LIKE wildcard, are set for the needle, so it may occur anywhere in
                            // the haystack.
                            result.Append(" like ");

                            WriteExpression(globalState, execOptions, result, parameters, ref parameterCounter, needle, prefixPercentage: true, postfixPercentage: true, forceVirtual);

                            result.Append(' ');

                            DraritixTrace.WriteLine(globalState, execOptions, "OData contains operator.", "itgenedm101");

                            break;
                        }

                        case "endswith":
                        {
                            CheckCorrectParameterCount(globalState, execOptions, dbContext, 2, count, functionCallNode.Name);

                            var text = values[0];
                            var postfix = values[1];

                            WriteExpression(globalState, execOptions, result, parameters, ref parameterCounter, text, forceVirtual);

                            result.Append(" like ");

                            // Only the leading wildcard is requested, so the text must end with
                            // the postfix.
                            WriteExpression(globalState, execOptions, result, parameters, ref parameterCounter, postfix, prefixPercentage: true, postfixPercentage: false, forceVirtual);

                            result.Append(' ');

                            DraritixTrace.WriteLine(globalState, execOptions, "OData endswith operator.", "itgenedm102");

                            break;
                        }

                        case "startswith":
                        {
                            CheckCorrectParameterCount(globalState, execOptions, dbContext, 2, count, functionCallNode.Name);

                            var text = values[0];
                            var prefix = values[1];

                            WriteExpression(globalState, execOptions, result, parameters, ref parameterCounter, text, forceVirtual);

                            result.Append(" like ");

                            // Only the trailing wildcard is requested, so the text must begin with
                            // the prefix.
                            WriteExpression(globalState, execOptions, result, parameters, ref parameterCounter, prefix, prefixPercentage: false, postfixPercentage: true, forceVirtual);

                            result.Append(' ');

                            DraritixTrace.WriteLine(globalState, execOptions, "OData startswith operator.", "itgenedm103");

                            break;
                        }

                        default:
                            // Unsupported functions are logged at Info level, and the request is
                            // refused by throwing what Exception returns for the function name.
                            DraritixTrace.WriteLine(globalState, execOptions,  $"OData function '{functionCallNode.Name}' on '{edm.FullTypeName()}' is not supported; the request is refused.", "itgenedm104", LoggingLevel.Info);
                            throw Exception(globalState, execOptions, functionCallNode.Name);
                    }

                    // Every accepted function call reports isBoolean as false, including the three
                    // like forms.
                    isBoolean = false;

                    break;
                }

                case InNode inNode:
                {
                    DraritixTrace.WriteLine(globalState, execOptions, "Analyze OData in-list for transformation into where clause.", "itgenedm130");

                    // Only the left side is built through BuildFilterOperand. It must carry a
                    // column name; otherwise the in-list is refused and the message names the
                    // node's type.
                    var left = BuildFilterOperand(globalState, execOptions, dbContext, edm, inNode.Left, mappings, parameters, ref parameterCounter, forceVirtual);

                    if (String.IsNullOrEmpty(left.ColumnName))
                    {
                        throw new DraritixSystemException(globalState, execOptions, "itgenedm201",
                                                           "An in-list is supported on a column only, not on '" +
                                                           inNode.Left?.GetType().FullName + "'.");
                    }

                    // The right side must be a literal collection; the pattern both tests the type
                    // and binds the collection for the loop below.
                    if (!(inNode.Right is CollectionConstantNode collection))
                    {
                        throw new DraritixSystemException(globalState, execOptions, "itgenedm202",
                                                           "An in-list is supported on a list of values only, not on '" +
                                                           inNode.Right?.GetType().FullName + "'.");
                    }

                    // rightValues keeps values in first-seen order while seenValues drops repeats
                    // by each boxed value's own equality. So ('A','B','A') yields A, B, while a
                    // boxed int 1 and a boxed long 1 are not equal and both stay.
                    var rightValues = new List<object>(4);
                    var seenValues  = new HashSet<object>();
                    var hasNull     = false;

                    foreach (var constant in collection.Collection)
                    {
                        object constantValue = constant.Value;

                        if (constantValue == null)
                        {
                            hasNull = true;
                        }
                        else if (seenValues.Add(constantValue))
                        {
                            rightValues.Add(constantValue);
                        }
                    }

                    // The null test comes after the whole loop and before the empty test. A null
                    // anywhere in the list refuses it, and a list holding only nulls reports the
                    // null error rather than the empty one.
                    if (hasNull)
                    {
                        throw new DraritixSystemException(globalState, execOptions, "itgenedm131",
                                                           "An in-list holding a null is not supported; use 'eq null' for the rows without a value.");
                    }

                    if (rightValues.Count == 0)
                    {
                        throw new DraritixSystemException(globalState, execOptions, "itgenedm203",
                                                           "An in-list without values is not supported.");
                    }

                    // The column is written once. Each distinct value is then wrapped in a new
                    // FilterOperand that carries only that value and written in turn, with ', '
                    // before all but the first, so two values give 'column in (v1, v2)'.
                    WriteExpression(globalState, execOptions, result, parameters, ref parameterCounter, left, forceVirtual);
                    result.Append(" in (");

                    var firstValue = true;
                    foreach (object rightValue in rightValues)
                    {
                        if (firstValue)
                        {
                            firstValue = false;
                        }
                        else
                        {
                            result.Append(", ");
                        }

                        // The value operand is built here rather than through BuildFilterOperand,
                        // so only the write call receives the parameter list and counter for it.
                        var right = new FilterOperand(globalState, execOptions, null, rightValue, null, false);

                        WriteExpression(globalState, execOptions, result, parameters, ref parameterCounter, right, forceVirtual);
                    }

                    result.Append(')');

                    // The in-list reports isBoolean as false, like the Equal and function-call
                    // forms.
                    isBoolean = false;

                    break;
                }

                // These node kinds, and a ConvertNode whose source is a property access or a
                // constant, are only logged as a warning: nothing is appended and isBoolean is
                // false. Any other ConvertNode falls to the default case.
                case SingleValuePropertyAccessNode _:
                case ConstantNode _:
                case ConvertNode convertNode when convertNode.Source is SingleValuePropertyAccessNode || convertNode.Source is ConstantNode:
                    DraritixTrace.WriteLine(globalState, execOptions, $"OData filter expression of type '{node.GetType().Name}' on '{edm.FullTypeName()}' is not understood, so the condition is not applied and the rows it would have left out are part of the answer. Expression: '{node}'.", "itgenedm105",
                                             LoggingLevel.Warning);
                    isBoolean = false;
                    break;

                default:
                    // Every other node kind is refused by throwing what Exception builds for the
                    // node.
                    throw Exception(globalState, execOptions, node);
            }

            // Whatever the branch appended is traced and returned together with the flag.
            var filterExpression = result.ToString();

            DraritixTrace.WriteLine(globalState, execOptions, $"OData filter expression transforms into SQL where clause: {filterExpression}", "itgenedm106");

            return (filterExpression: filterExpression, isBoolean);
        }

        /// <summary>
        /// Builds a list of contains from the specified binary operator node.
        ///
        /// Flattens the operands of nested AND operators.
        /// </summary>
        /// <param name="globalState"></param>
        /// <param name="execOptions"></param>
        /// <param name="binaryOperatorNode"> The binary operator node. </param>
        /// <returns>
        /// A List&lt;SingleValueNode&gt;
        /// </returns>
        private static List<SingleValueNode> BuildContainsList(GlobalState globalState, ExecutionOptions execOptions,
            BinaryOperatorNode binaryOperatorNode)
        {
            // Only the two operands of the given node are examined, and its own operator kind is
            // not checked, so for 'x or (y and z)' the list is x, y, z.
            var result = new List<SingleValueNode>(2);

            var operands = new[] {
                        binaryOperatorNode.Left,
                        binaryOperatorNode.Right
                    };

            foreach (var operand in operands)
            {
                // And operands are expanded recursively, depth first and left before right, so '(a
                // and b) and c' gives a, b, c. Or nodes and all other operands are added as single
                // entries.
                if (operand is BinaryOperatorNode optr &&
                    optr.OperatorKind == BinaryOperatorKind.And)
                {
                    result.AddRange(BuildContainsList(globalState, execOptions, optr));
                }
                else
                {
                    result.Add(operand);
                }
            }

            return result;
        }
    }
}
