/*
 * Turns parsed OData filter trees into SQL where-clause text, handing each column, literal or
 * sub-statement to AppendWhereClause, which writes it into a StringBuilder and shares a
 * ParameterList with a counter passed by ref. Two rewrites shorten common patterns: an AND chain
 * holding several 'column ne literal' terms on one column becomes a single 'not in' list, and an
 * OR chain of AND-ed equalities that differ in exactly one column becomes shared equalities plus
 * one 'in' list. GetOrTerms, GetAndTerms and TryGetColumnEqualityLiteral flatten a tree into
 * (column, value) pairs and return null or false as soon as a node does not fit. Evaluate walks
 * any other supported node recursively into a DraritixEdmSingleValueNode holding a property name,
 * a value or a ready statement, and translates a few string functions into SQL fragments.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Data;
using System.Linq;
using System.Text;

using Draritix.Cloud.Shared.Models;
using Draritix.Data;
using Draritix.Basics;

using Microsoft.OData.Edm;
using Microsoft.OData.UriParser;



namespace Draritix.Cloud.Shared
{
    public static partial class ODataEdmUtility
    {
        /// <summary>
        /// Appends the where clause for a chain of and-ed terms, combining the not-equal comparisons on the same column
        /// into a single 'not in' condition.
        /// </summary>
        /// <param name="db">The data context.</param>
        /// <param name="eit">Entity type.</param>
        /// <param name="statement">Statement to append to.</param>
        /// <param name="parameterList">Parameters to use for this statement.</param>
        /// <param name="parameterIndex">Number of the current parameter index.</param>
        /// <param name="bon">Binary operator node to analyze.</param>
        /// <param name="convertToBaseTypes">Convert to base types?</param>
        /// <param name="extraAndTermAdded"><c>true</c> if an 'and' was added between conditions.</param>
        /// <returns><c>true</c> if the where clause was appended.</returns>
        private static bool AppendBinaryWhereClause(
            GlobalState gs,
            ExecutionOptions eo,
            DataContextBase db,
            DraritixEdmEntityType eit,
            StringBuilder statement,
            ParameterList parameterList,
            ref int parameterIndex,
            BinaryOperatorNode bon,
            EdmModelMappings emm,
            bool convertToBaseTypes,
            out bool extraAndTermAdded)
        {
            // Every return false below comes before anything is appended, so a caller that gets
            // false can translate the conjuncts another way with the statement unchanged.
            extraAndTermAdded = false;

            // columnNames is kept parallel to conjuncts: entry i holds the column of conjunct i
            // when that term is a 'column ne literal' comparison, and null otherwise, so the
            // output below keeps the order of the original terms.
            List<SingleValueNode> conjuncts = GetConjuncts(gs, eo, bon);
            List<string> columnNames = new List<string>(conjuncts.Count);
            // Keys ignore case, so 'Name ne 1' and 'name ne 2' count as two comparisons on one
            // column; the values keep the order in which they were found.
            Dictionary<string, List<object>> valuesPerColumn = new Dictionary<string, List<object>>(StringComparer.OrdinalIgnoreCase);

            foreach (SingleValueNode conjunct in conjuncts)
            {
                // Only the four column-versus-constant shapes accepted by
                // TryGetColumnEqualityLiteral count here, and a null literal is rejected there, so
                // 'a ne null' falls to the null branch and is translated as a regular condition.
                if (conjunct is BinaryOperatorNode binaryOperatorNode && TryGetColumnEqualityLiteral(gs, eo, binaryOperatorNode, BinaryOperatorKind.NotEqual, out (string, object) comparison))
                {
                    if (!valuesPerColumn.TryGetValue(comparison.Item1, out List<object> values))
                    {
                        values = new List<object>(2);
                        valuesPerColumn.Add(comparison.Item1, values);
                    }

                    // Repeated values are kept: 'a ne 1 and a ne 1' gives the list [1, 1], which
                    // has two entries and so is still rewritten as 'not in (1, 1)'.
                    values.Add(comparison.Item2);

                    columnNames.Add(comparison.Item1);
                }
                else
                {
                    columnNames.Add(null);
                }
            }

            // Less than 2 comparisons for the same column to compare? Then every comparison uses its own column and
            // nothing needs rewriting: let the caller translate each AND-ed term using its own special conversion.
            if (!valuesPerColumn.Any(on => on.Value.Count > 1))
            {
                // Nothing has been written to statement or parameterList at this point.
                return false;
            }

            // Tracks the columns whose 'not in' list has been written, so the list appears where
            // the first term on that column stood and later terms on it are skipped.
            HashSet<string> emittedColumns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // Counts the conditions written so far; ' and ' goes before each one except the first.
            // Example: 'a ne 1 and b eq 2 and a ne 3' becomes 'a not in (1, 3) and <b eq 2>', with
            // a count of 2.
            int conditionCount = 0;

            for (int i = 0; i < conjuncts.Count; i++)
            {
                string column = columnNames[i];

                // Condition using a column compared only once is added as a regular condition.
                if (column != null && valuesPerColumn[column].Count == 1)
                {
                    // Clearing the column sends this term to the regular branch below, where it is
                    // evaluated like any other conjunct.
                    column = null;
                }

                // HashSet.Add returns false when the column is already present, which means its
                // 'not in' list was already written at an earlier position.
                if (column != null && !emittedColumns.Add(column))
                {
                    // Already added with 'not in'.
                    continue;
                }

                if (conditionCount > 0)
                {
                    statement.Append(" and ");

                    // This stays false when the rewrite yields a single condition, for example 'a
                    // ne 1 and a ne 2', which becomes only 'a not in (1, 2)'.
                    extraAndTermAdded = true;
                }
                conditionCount++;

                if (column != null)
                {
                    // Condition on a column compared more than once is added once using 'not in'.
                    AppendWhereClauseForColumnName(gs, eo, statement, column, emm, convertToBaseTypes);

                    // The column text comes from AppendWhereClauseForColumnName, which maps the
                    // raw property name through emm before writing it.
                    statement.Append(" not in (");

                    bool first = true;

                    foreach (object value in valuesPerColumn[column])
                    {
                        if (first)
                        {
                            first = false;
                        }
                        else
                        {
                            statement.Append(", ");
                        }

                        // Each value is wrapped in a node with no property name and no statement,
                        // so AppendWhereClause renders it as a plain value; parameterIndex
                        // advances through the shared counter.
                        DraritixEdmSingleValueNode edmConstantNode = new DraritixEdmSingleValueNode(gs, eo, null, value, null, false);

                        AppendWhereClause(gs, eo, statement, parameterList, ref parameterIndex, edmConstantNode, convertToBaseTypes);
                    }

                    statement.Append(')');
                }
                else
                {
                    // Any other condition is evaluated and added as is.
                    DraritixEdmSingleValueNode whereClausePart = Evaluate(gs,
                        eo,
                        db,
                        eit,
                        conjuncts[i],
                        emm,
                        parameterList,
                        ref parameterIndex,
                        convertToBaseTypes);

                    // With And as the default, the part is flagged special when its own top-level
                    // operator renders differently from And, such as an or-chain, so
                    // AppendWhereClause can treat it apart from a plain and-ed term.
                    whereClausePart = ApplySpecialConversion(gs, eo, whereClausePart, BinaryOperatorKind.And);

                    AppendWhereClause(gs, eo, statement, parameterList, ref parameterIndex, whereClausePart, convertToBaseTypes);
                }
            }

            // The count of not-in columns counts only columns with at least two values, matching
            // the test that allowed the rewrite.
            DraritixTrace.WriteLine(gs,
                eo, $"OData filter with {conjuncts.Count:N0} AND-ed terms " +
                    $"rewritten into {conditionCount:N0} conditions, " +
                    $"holding a not-in list for {valuesPerColumn.Count(or => or.Value.Count > 1):N0} of its columns.",
                "itgenedm129",
                LoggingLevel.Debug,
                predictedRecordCount: conjuncts.Count);

            // True tells the caller the whole AND chain has been written, so the terms must not be
            // translated again.
            return true;
        }

        /// <summary>
        /// Appends a where clause referring to a single column, named as Draritix outputs it.
        /// </summary>
        private static void AppendWhereClauseForColumnName(
            GlobalState gs,
            ExecutionOptions eo,
            StringBuilder statement,
            string normalizedPropertyName,
            EdmModelMappings emm,
            bool convertToBaseTypes)
        {
            // Maps the name through emm and falls back to the name as given when no mapping is
            // found, so an unmapped column is still written.
            if (!emm.TryGetPropertyNameFromNormalized(gs, eo, normalizedPropertyName, out string propertyName))
            {
                propertyName = normalizedPropertyName;
            }

            // A node with only a property name set, and no value or statement, is rendered as a
            // column reference.
            DraritixEdmSingleValueNode whereClausePart = new DraritixEdmSingleValueNode(gs,
                eo,
                propertyName,
                null,
                null,
                false);

            // A fresh ParameterList and a local counter are used, so this call leaves the caller's
            // parameterList and parameterIndex unchanged.
            int parameterIndex = 0;

            AppendWhereClause(gs, eo, statement, new ParameterList(), ref parameterIndex, whereClausePart, convertToBaseTypes);
        }

        /// <summary>
        /// Applies a special conversion to the node, if it is one defining it.
        /// </summary>
        /// <param name="wcp">Where clause part to analyze.</param>
        private static DraritixEdmSingleValueNode ApplySpecialConversion(
            GlobalState gs,
            ExecutionOptions eo,
            DraritixEdmSingleValueNode wcp, BinaryOperatorKind defaultCombineBinaryOperatorKind)
        {
            // A node with no statement, meaning a plain column or value, has no combine operator
            // and is returned as it is.
            if (string.IsNullOrEmpty(wcp.Statement))
            {
                return wcp;
            }

            string candidateCombineBinaryOperatorKind = GetCurrentCombineBinaryOperatorKind(wcp.Statement);

            // Special means the statement has a top-level 'and' or 'or' that differs from the
            // rendered default. If ToOutput renders And as 'and', then 'a = @p or b = @q' is
            // special and 'a = @p and b = @q' is not.
            bool isSpecial = ! string.IsNullOrEmpty(candidateCombineBinaryOperatorKind)
                             &&
                             ! string.Equals(candidateCombineBinaryOperatorKind, ToOutput(gs, eo, defaultCombineBinaryOperatorKind), StringComparison.Ordinal);

            // A new node is built only when the flag changes; otherwise the same instance is
            // returned.
            if (isSpecial == wcp.Special)
            {
                return wcp;
            }

            // Let's alter it.
            return new DraritixEdmSingleValueNode(
                gs,
                eo,
                wcp.PropertyName,
                wcp.Value,
                wcp.Statement,
                isSpecial);
        }

        /// <summary>
        /// Retrieves the comparison in the specified statement.
        /// </summary>
        /// <param name="statement">Statement to analyze.</param>
        private static string GetCurrentCombineBinaryOperatorKind(string statement)
        {
            // Returns the first ' and ' or ' or ' found outside any parentheses, or null when
            // there is none. Example: '(a = 1 or b = 2) and c = 3' gives 'and', because the 'or'
            // sits at depth 1.
            int parenthesesDepth = 0;

            for (int i = 0; i < statement.Length; i++)
            {
                char c = statement[i];

                if (c == '(')
                {
                    parenthesesDepth++;
                    continue;
                }

                if (c == ')')
                {
                    parenthesesDepth--;
                    continue;
                }

                // Matching is ordinal and needs a space on both sides, so only lower-case ' and '
                // and ' or ' written by this code are found, and 'band' or ' AND ' are not.
                if (parenthesesDepth == 0 &&
                    c == ' ')
                {
                    if (string.CompareOrdinal(statement, i, " and ", 0, " and ".Length) == 0)
                    {
                        return "and";
                    }

                    if (string.CompareOrdinal(statement, i, " or ", 0, " or ".Length) == 0)
                    {
                        return "or";
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Collects the terms of an OData binary operator node which is a chain of or-ed terms, each being a chain
        /// of and-ed 'column equals value' comparisons.
        /// </summary>
        /// <param name="bon">Binary operator node to analyze.</param>
        /// <returns>The comparisons per or-ed term, or <c>null</c> when the node does not conform.</returns>
        private static List<List<(string, object)>> GetOrTerms(GlobalState gs, ExecutionOptions eo, BinaryOperatorNode bon)
        {
            // Works recursively: Or concatenates the groups of both sides, And yields one group of
            // pairs, and Equal yields one group with one pair. Example: '(a eq 1 and b eq 2) or (a
            // eq 1 and b eq 3)' gives [[(a,1),(b,2)], [(a,1),(b,3)]].
            switch (bon.OperatorKind)
            {
                case BinaryOperatorKind.Or:
                    // A non-null result always holds at least one group, because every branch that
                    // returns a list adds at least one.
                    List<List<(string, object)>> orTerms = new List<List<(string, object)>>(2);

                    foreach (SingleValueNode side in new SingleValueNode[] { bon.Left, bon.Right })
                    {
                        if (!(side is BinaryOperatorNode sideBinaryOperatorNode))
                        {
                            // A side that is not a binary operator, such as an 'in' node or a
                            // function call, makes the whole tree unfit, and null is returned.
                            return null;
                        }

                        List<List<(string, object)>> sideOrTerms = GetOrTerms(gs, eo, sideBinaryOperatorNode);

                        if (sideOrTerms == null)
                        {
                            return null;
                        }

                        orTerms.AddRange(sideOrTerms);
                    }

                    return orTerms;

                case BinaryOperatorKind.And:
                {
                    // An And node cannot contain an Or below it here, because GetAndTerms returns
                    // null for Or; 'a eq 1 and (b eq 2 or b eq 3)' is therefore rejected.
                    List<(string, object)> andTerms = GetAndTerms(gs, eo, bon);

                    if (andTerms == null)
                    {
                        return null;
                    }

                    return new List<List<(string, object)>>(1) { andTerms };
                }

                case BinaryOperatorKind.Equal:
                {
                    if (!TryGetColumnEqualityLiteral(gs, eo, bon, BinaryOperatorKind.Equal, out (string, object) comparison))
                    {
                        return null;
                    }

                    return new List<List<(string, object)>>(1) { new List<(string, object)>(1) { comparison } };
                }

                default:
                    // Any other operator, such as ne, lt or gt, makes the tree unfit.
                    return null;
            }
        }

        /// <summary>
        /// Collects the 'column equals value' comparisons of an OData binary operator node which is a chain of and-ed terms.
        /// </summary>
        /// <param name="bon">Binary operator node to analyze.</param>
        /// <returns>The comparisons, or <c>null</c> when the node does not conform.</returns>
        private static List<(string, object)> GetAndTerms(GlobalState gs, ExecutionOptions eo, BinaryOperatorNode bon)
        {
            // Flattens a nested And tree into one list of pairs, left side before right side; any
            // non-Equal leaf, or any Or, gives null for the whole chain.
            switch (bon.OperatorKind)
            {
                case BinaryOperatorKind.And:
                    List<(string, object)> andTerms = new List<(string, object)>(2);

                    foreach (SingleValueNode side in new SingleValueNode[] { bon.Left, bon.Right })
                    {
                        if (!(side is BinaryOperatorNode sideBinaryOperatorNode))
                        {
                            return null;
                        }

                        List<(string, object)> sideAndTerms = GetAndTerms(gs, eo, sideBinaryOperatorNode);

                        if (sideAndTerms == null)
                        {
                            return null;
                        }

                        andTerms.AddRange(sideAndTerms);
                    }

                    return andTerms;

                case BinaryOperatorKind.Equal:
                {
                    if (!TryGetColumnEqualityLiteral(gs, eo, bon, BinaryOperatorKind.Equal, out (string, object) comparison))
                    {
                        return null;
                    }

                    return new List<(string, object)>(1) { comparison };
                }

                default:
                    // Or and every comparison operator other than Equal reach this case.
                    return null;
            }
        }

        /// <summary>
        /// Writes 'shared1 = v and ... col in (v1, v2, ...)' when every or-term compares the same
        /// set of columns and exactly one column varies between terms. It returns false before
        /// appending anything when that shape is not met. orTerms must hold at least one term,
        /// because orTerms[0] is read.
        /// </summary>
        private static bool AppendBinaryWhereClauseForOrTerms(
            GlobalState gs,
            ExecutionOptions eo,
            StringBuilder statement,
            ParameterList parameterList,
            ref int parameterIndex,
            List<List<(string, object)>> orTerms,
            EdmModelMappings emm,
            bool convertToBaseTypes,
            out bool extraAndTermAdded)
        {
            extraAndTermAdded = false;

            // One case-insensitive dictionary is built per or-term, so column lookups below ignore
            // case, as in the rest of this file.
            List<Dictionary<string, object>> orTermsAsDictionaries = new List<Dictionary<string, object>>(orTerms.Count);

            foreach (List<(string, object)> and in orTerms)
            {
                Dictionary<string, object> orTermDictionary = new Dictionary<string, object>(and.Count, StringComparer.OrdinalIgnoreCase);

                foreach ((string, object) tuple in and)
                {
                    string columnName = tuple.Item1;
                    object valueOfColumn = tuple.Item2;

                    if (orTermDictionary.ContainsKey(columnName))
                    {
                        // If more than one and-ed term refers to the same column, a pattern like a in ('x','y')
                        // and a in ('y') can't be pushed for every pair.
                        return false;
                    }

                    orTermDictionary.Add(columnName, valueOfColumn);
                }

                orTermsAsDictionaries.Add(orTermDictionary);
            }

            // The first term's columns form the reference set, and their order fixes the order of
            // the shared conditions in the output.
            List<string> columnNamesToPush = orTerms[0].Select(x => x.Item1).ToList();

            foreach (Dictionary<string, object> orTermDictionary in orTermsAsDictionaries)
            {
                // Equal counts plus containment of every reference column mean each term has
                // exactly the same column set, since no dictionary holds a column twice.
                if (orTermDictionary.Count != columnNamesToPush.Count)
                {
                    // One or more terms have different columns.
                    return false;
                }

                foreach (string columnName in columnNamesToPush)
                {
                    if (!orTermDictionary.ContainsKey(columnName))
                    {
                        // One or more terms have different columns.
                        return false;
                    }
                }
            }

            List<string> columnNamesToBeEqualToFirstAnd = new List<string>(columnNamesToPush.Count);
            
            string columnNameToBePartOfInStatement = null;

            foreach (string columnNameToPush in columnNamesToPush)
            {
                // Values are compared with object.Equals, so boxed values of different types, such
                // as int 1 and long 1, count as different and make that column the varying one.
                object firstValue = orTermsAsDictionaries[0][columnNameToPush];

                if (orTermsAsDictionaries.All(on => Equals(on[columnNameToPush], firstValue)))
                {
                    columnNamesToBeEqualToFirstAnd.Add(columnNameToPush);
                }
                else
                {
                    // Only one column may vary; '(a eq 1 and b eq 2) or (a eq 3 and b eq 4)' has
                    // two and is rejected.
                    if (columnNameToBePartOfInStatement == null)
                    {
                        columnNameToBePartOfInStatement = columnNameToPush;
                    }
                    else
                    {
                        // Second column present which is different over 'or' terms.
                        return false;
                    }
                }
            }

            // No varying column means every or-term is identical, for example 'a eq 1 or a eq 1',
            // and this rewrite is not applied.
            if (columnNameToBePartOfInStatement == null)
            {
                return false;
            }

            // Shared columns are written first with the first term's value. Example: '(a eq 1 and
            // b eq 2) or (a eq 1 and b eq 3)' becomes 'a = <1> and b in (<2>, <3>)'.
            foreach (string columnNameToBeEqualToFirstAnd in columnNamesToBeEqualToFirstAnd)
            {
                AppendWhereClauseForColumnName(gs, eo, statement, columnNameToBeEqualToFirstAnd, emm, convertToBaseTypes);

                statement.Append(" = ");

                DraritixEdmSingleValueNode edmConstantNode = new DraritixEdmSingleValueNode(gs,
                    eo,
                    null,
                    orTermsAsDictionaries[0][columnNameToBeEqualToFirstAnd],
                    null,
                    false);

                AppendWhereClause(gs,
                    eo,
                    statement,
                    parameterList,
                    ref parameterIndex,
                    edmConstantNode,
                    convertToBaseTypes);

                // The trailing ' and ' is always followed by the in-list written below, so it
                // never dangles.
                statement.Append(" and ");

                extraAndTermAdded = true;
            }

            AppendWhereClauseForColumnName(gs, eo, statement, columnNameToBePartOfInStatement, emm, convertToBaseTypes);
            statement.Append(" in (");

            bool atTheStart = true;

            // Values follow the order of the or-terms and duplicates are kept: 'a eq 1 or a eq 2
            // or a eq 1' gives 'a in (<1>, <2>, <1>)'.
            foreach (Dictionary<string, object> orTermDictionary in orTermsAsDictionaries)
            {
                if (atTheStart)
                {
                    atTheStart = false;
                }
                else
                {
                    statement.Append(", ");
                }

                DraritixEdmSingleValueNode edmConstantNode = new DraritixEdmSingleValueNode(gs,
                    eo,
                    null,
                    orTermDictionary[columnNameToBePartOfInStatement],
                    null,
                    false);

                AppendWhereClause(gs, eo, statement, parameterList, ref parameterIndex, edmConstantNode, convertToBaseTypes);
            }

            statement.Append(')');

            DraritixTrace.WriteLine(gs,
                eo,
                $"OData filter with {orTerms.Count:N0} OR-ed terms rewritten into {columnNamesToBeEqualToFirstAnd.Count:N0} shared conditions and an in-list on '{columnNameToBePartOfInStatement}'.",
                "itgenedm200",
                LoggingLevel.Debug,
                predictedRecordCount: orTerms.Count);

            // True means the whole OR chain has been written as one condition.
            return true;
        }

        /// <summary>
        /// Check whether a binary operator node conforms to a 'column [not] equals value' comparison.
        /// </summary>
        /// <param name="bon">Binary operator node to analyze.</param>
        /// <param name="binaryOperatorKind">Operator the node must use.</param>
        /// <param name="comparison">Column name and value compared.</param>
        private static bool TryGetColumnEqualityLiteral(
            GlobalState gs,
            ExecutionOptions eo,
            BinaryOperatorNode bon,
            BinaryOperatorKind binaryOperatorKind,
            out (string, object) comparison)
        {
            // The required operator is passed in, so one matcher serves both the Equal rewrite and
            // the NotEqual rewrite.
            if (bon.OperatorKind != binaryOperatorKind)
            {
                comparison = default((string, object));

                return false;
            }

            // Might be adjusted a little bit and have a convert node added, by the way... i.e. nvarchar1 = Text1

            string columnName;
            object value;

            // Four shapes are accepted: a property, or a ConvertNode wrapping a property, compared
            // with a constant on either side. The column name is the raw Property.Name, which is
            // mapped later when it is written.
            if (bon.Left is ConvertNode convLeftNode
                &&
                convLeftNode.Source is SingleValuePropertyAccessNode singleValuePropertyAccessNodeLeftSource
                &&
                bon.Right is ConstantNode constantNodeRight)
            {
                columnName = singleValuePropertyAccessNodeLeftSource.Property.Name;
                value = constantNodeRight.Value;
            }
            else if (bon.Left is SingleValuePropertyAccessNode singleValuePropertyAccessNodeLeft
                     &&
                     bon.Right is ConstantNode constantNodeRight2)
            {
                columnName = singleValuePropertyAccessNodeLeft.Property.Name;
                value = constantNodeRight2.Value;
            }
            else if (bon.Right is ConvertNode convertNodeRight
                      &&
                      convertNodeRight.Source is SingleValuePropertyAccessNode singleValuePropertyAccessNodeRight
                      &&
                      bon.Left is ConstantNode constantNodeLeft)
            {
                columnName = singleValuePropertyAccessNodeRight.Property.Name;
                value = constantNodeLeft.Value;
            }
            else if (bon.Right is SingleValuePropertyAccessNode singleValuePropertyAccessNodeRight2
                     &&
                     bon.Left is ConstantNode constantNodeLeft2)
            {
                columnName = singleValuePropertyAccessNodeRight2.Property.Name;
                value = constantNodeLeft2.Value;
            }
            else
            {
                // Other shapes, such as property against property or a function call against a
                // constant, do not match.
                columnName = null;
                value = null;
            }


            // A comparison with a null literal, or one without a column name, is not treated as a
            // match and is left to the regular translation.
            if (string.IsNullOrEmpty(columnName) || value == null)
            {
                comparison = default((string, object));

                return false;
            }

            comparison = (columnName, value);

            return true;
        }

        /// <summary>
        /// Throws a ValidationException whose message is formatted with the expected count, the
        /// function name and the actual count; a matching count does nothing.
        /// </summary>
        private static void ValueCountMismatch(GlobalState gs, ExecutionOptions eo, DataContextBase db, int expected, int actual, string functionName)
        {
            if (actual != expected)
            {
                throw new ValidationException(gs,
                    eo,
                    "itgenedm107",
                    Draritix.Basics.StringifyFormat.FormatSafe(DefaultCloudTranslations.fenladex_basic_gcr015_user_message_par3(gs, eo), expected, functionName, actual));
            }
        }


        /// <summary>
        /// Evaluates the node and the underlying nodes.
        /// </summary>
        /// <param name="db">Inner context.</param>
        /// <param name="eit">Entity type.</param>
        /// <param name="qn">Query node to use for reference.</param>
        /// <param name="parameterList">Parameters to use for this statement.</param>
        /// <param name="parameterIndex">Number of where clause parts added to parameter list, also used to name them.</param>
        /// <param name="convertToBaseTypes"><c>true</c> if the OData types like boolean/Boolean|true|false should be replaced by Draritix types like c|Y|Y.</param>
        private static DraritixEdmSingleValueNode Evaluate(
            GlobalState gs,
            ExecutionOptions eo,
            DataContextBase db,
            DraritixEdmEntityType eit,
            QueryNode qn,
            EdmModelMappings emm,
            ParameterList parameterList,
            ref int parameterIndex,
            bool convertToBaseTypes)
        {
            // Exactly one kind of result is set per node kind: a property name for property
            // access, a value for a constant, or a statement for operators and functions.
            string propertyName;
            object value;
            string statement;
            bool special;

            if (qn is SingleValuePropertyAccessNode singleValuePropertyAccessNode)
            {
                propertyName = singleValuePropertyAccessNode.Property.Name;
                value = null;
                statement = null;
                special = false;
            }
            else if (qn is ConstantNode constantNode)
            {
                propertyName = null;
                value = constantNode.Value;
                statement = null;
                special = false;
            }
            else if (qn is BinaryOperatorNode binaryOperatorNode)
            {
                // Binary operators are handed to EvaluateBinaryOperatorNode, which also reports
                // the special flag returned with the statement.
                propertyName = null;
                value = null;

                (string statement0, bool special0) = EvaluateBinaryOperatorNode(gs,
                    eo,
                    db,
                    eit,
                    binaryOperatorNode,
                    emm,
                    parameterList,
                    ref parameterIndex,
                    convertToBaseTypes);

                statement = statement0;
                special = special0;
            }
            else if (qn is InNode inNode)
            {
                // 'in' nodes go through the same EvaluateBinaryOperatorNode call, using the
                // overload that takes an InNode.
                propertyName = null;
                value = null;

                (string statement0, bool special0) = EvaluateBinaryOperatorNode(gs,
                    eo,
                    db,
                    eit,
                    inNode,
                    emm,
                    parameterList,
                    ref parameterIndex,
                    convertToBaseTypes);

                statement = statement0;
                special = special0;
            }
            else if (qn is ConvertNode convertNode)
            {
                // No conversion text is written: only the source's result is kept, and the special
                // flag is reset to false.
                DraritixEdmSingleValueNode whereSingleValueNode = Evaluate(gs,
                    eo,
                    db,
                    eit,
                    convertNode.Source,
                    emm,
                    parameterList,
                    ref parameterIndex,
                    convertToBaseTypes);

                propertyName = whereSingleValueNode.PropertyName;
                value = whereSingleValueNode.Value;
                statement = whereSingleValueNode.Statement;
                special = false;
            }
            else if (qn is SingleValueFunctionCallNode singleValueFunctionCallNode)
            {
                DraritixTrace.WriteLine(gs,
                    eo,
                    "Analyze OData single value function call for transformation into where clause.",
                    "itgenedm108",
                    LoggingLevel.Debug);

                DraritixEdmSingleValueNode[] evaluations;

                // When Parameters is null the array stays empty, so ValueCountMismatch throws for
                // each supported function.
                if (singleValueFunctionCallNode.Parameters != null)
                {
                    evaluations = new DraritixEdmSingleValueNode[singleValueFunctionCallNode.Parameters.Count()];
                    int parameters = 0;

                    // Arguments are evaluated left to right before any SQL for the function is
                    // written, so parameters added by nested nodes take lower indexes than the
                    // ones appended below.
                    foreach (QueryNode parameterQueryNode in singleValueFunctionCallNode.Parameters)
                    {
                        evaluations[parameters] = Evaluate(gs,
                            eo,
                            db,
                            eit,
                            parameterQueryNode,
                            emm,
                            parameterList,
                            ref parameterIndex,
                            convertToBaseTypes);

                        parameters++;
                    }
                }
                else
                {
                    evaluations = new DraritixEdmSingleValueNode[0];
                }

                int numberOfParameters = evaluations.Length;

                StringBuilder singleValueFunctionSqlPart = new StringBuilder();

                // The switch compares names case-sensitively, so only the lower-case OData
                // function names listed here are supported.
                switch (singleValueFunctionCallNode.Name)
                {
                    case "concat":
                        // The count is checked before evaluations is indexed, so a call with too
                        // few arguments yields a validation error rather than an index exception.
                        ValueCountMismatch(gs, eo, db, 2, numberOfParameters, singleValueFunctionCallNode.Name);

                        DraritixEdmSingleValueNode concatleft = evaluations[0];
                        DraritixEdmSingleValueNode concatright = evaluations[1];

                        AppendWhereClause(gs,
                                          eo,
                                          singleValueFunctionSqlPart,
                                          parameterList,
                                          ref parameterIndex,
                                          concatleft,
                                          convertToBaseTypes);

                        // '||' is the standard SQL string concatenation operator: concat(Name,
                        // 'x') becomes '<Name> || <x> ', with a trailing space.
                        singleValueFunctionSqlPart.Append(" || ");

                        AppendWhereClause(gs,
                                          eo,
                                          singleValueFunctionSqlPart,
                                          parameterList,
                                          ref parameterIndex,
                                          concatright,
                                          convertToBaseTypes);
                        singleValueFunctionSqlPart.Append(' ');

                        DraritixTrace.WriteLine(gs,
                            eo,
                            "OData concat operator.",
                            "itgenedm109",
                            LoggingLevel.Debug);

                        break;

                    case "contains":
                        ValueCountMismatch(gs, eo, db, 2, numberOfParameters, singleValueFunctionCallNode.Name);

                        DraritixEdmSingleValueNode containsleft = evaluations[0];
                        DraritixEdmSingleValueNode containsright = evaluations[1];

                        AppendWhereClause(gs,
                                          eo,
                                          singleValueFunctionSqlPart,
                                          parameterList,
                                          ref parameterIndex,
                                          containsleft,
                                          convertToBaseTypes);

                        singleValueFunctionSqlPart.Append(" like ");

                        // Both flags, labelled Start and End, are set for contains; endswith sets
                        // only Start and startswith only End, matching the shapes of the three
                        // kinds of like patterns.
                        AppendWhereClause(gs,
                                          eo,
                                          singleValueFunctionSqlPart,
                                          parameterList,
                                          ref parameterIndex,
                                          containsright,
                                          true, // Start
                                          true, // End
                                          convertToBaseTypes);
                        singleValueFunctionSqlPart.Append(' ');

                        DraritixTrace.WriteLine(gs,
                            eo,
                            "OData contains operator.",
                            "itgenedm110",
                            LoggingLevel.Debug);

                        break;

                    case "endswith":
                        ValueCountMismatch(gs, eo, db, 2, numberOfParameters, singleValueFunctionCallNode.Name);

                        DraritixEdmSingleValueNode endswithleft = evaluations[0];
                        DraritixEdmSingleValueNode endswithright = evaluations[1];

                        AppendWhereClause(gs,
                                          eo,
                                          singleValueFunctionSqlPart,
                                          parameterList,
                                          ref parameterIndex,
                                          endswithleft,
                                          convertToBaseTypes);

                        singleValueFunctionSqlPart.Append(" like ");

                        AppendWhereClause(gs,
                                          eo,
                                          singleValueFunctionSqlPart,
                                          parameterList,
                                          ref parameterIndex,
                                          endswithright,
                                          true, // Start
                                          false, // End
                                          convertToBaseTypes);
                        singleValueFunctionSqlPart.Append(' ');

                        DraritixTrace.WriteLine(gs,
                            eo,
                            "OData endswith operator.",
                            "itgenedm111",
                            LoggingLevel.Debug);

                        break;

                    case "startswith":
                        ValueCountMismatch(gs, eo, db, 2, numberOfParameters, singleValueFunctionCallNode.Name);

                        DraritixEdmSingleValueNode startswithleft = evaluations[0];
                        DraritixEdmSingleValueNode startswithright = evaluations[1];

                        AppendWhereClause(gs,
                                          eo,
                                          singleValueFunctionSqlPart,
                                          parameterList,
                                          ref parameterIndex,
                                          startswithleft,
                                          convertToBaseTypes);

                        singleValueFunctionSqlPart.Append(" like ");

                        AppendWhereClause(gs,
                                          eo,
                                          singleValueFunctionSqlPart,
                                          parameterList,
                                          ref parameterIndex,
                                          startswithright,
                                          false, // start
                                          true, // end
                                          convertToBaseTypes);
                        singleValueFunctionSqlPart.Append(' ');

                        DraritixTrace.WriteLine(gs,
                            eo,
                            "OData startswith operator.",
                            "itgenedm112",
                            LoggingLevel.Debug);

                        break;

                    case "tolower":
                    case "toupper":
                        ValueCountMismatch(gs, eo, db, 1, numberOfParameters, singleValueFunctionCallNode.Name);

                        // tolower and toupper map to SQL lower(...) and upper(...) around their
                        // single argument.
                        singleValueFunctionSqlPart.Append(singleValueFunctionCallNode.Name == "tolower" ? "lower(" : "upper(");

                        AppendWhereClause(gs,
                                          eo,
                                          singleValueFunctionSqlPart,
                                          parameterList,
                                          ref parameterIndex,
                                          evaluations[0],
                                          convertToBaseTypes);

                        singleValueFunctionSqlPart.Append(") ");

                        DraritixTrace.WriteLine(gs,
                            eo,
                            "OData " + singleValueFunctionCallNode.Name + " function.",
                            "itgenedm215",
                            LoggingLevel.Debug);

                        break;

                    default:
                        DraritixTrace.WriteLine(gs,
                            eo,
                            "OData single value function expression uses unsupported function '" + singleValueFunctionCallNode.Name + "'; the request is refused.",
                            "itgenedm113",
                            LoggingLevel.Debug);

                        // An unsupported function is traced and then refused by throwing the
                        // exception built by NotSupportedFunction.
                        throw NotSupportedFunction(gs, eo, singleValueFunctionCallNode.Name);
                }

                // A function call yields only a statement, and never a property name or value.
                propertyName = null;
                value = null;

                statement = singleValueFunctionSqlPart.ToString();
                special = false;
            }
            else
            {
                // Any other node kind, such as a lambda or a collection node, is refused by
                // throwing.
                throw NotSupported(gs, eo, qn);
            }

            string normalized;

            // Only property names are mapped through emm, with the original name kept when no
            // mapping exists; values and statements pass unchanged.
            if (string.IsNullOrEmpty(propertyName))
            {
                normalized = null;
            }
            else if (!emm.TryGetPropertyNameFromNormalized(gs, eo, propertyName, out normalized))
            {
                normalized = propertyName;
            }

            DraritixTrace.WriteLine(gs,
                eo,
                $"OData evaluate node of type '{qn.GetType().Name}' has field name '{normalized}' (before mapping '{propertyName}'), value '{value}', statement '{statement}'.",  
                "itgenedm115",
                LoggingLevel.Debug);

            // The returned node carries the mapped name, so callers use the mapped column rather
            // than the raw OData property name.
            return new DraritixEdmSingleValueNode(gs,
                eo,
                normalized,
                value,
                statement,
                special);
        }
    }
}
