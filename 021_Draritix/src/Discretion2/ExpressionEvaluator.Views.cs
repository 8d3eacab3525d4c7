/*
 * Parses SQL-style primary expressions from the shared tokenizer into expression nodes, and runs a
 * view's query definition into rows. ParsePrimary looks at the first token and picks the branch
 * that handles it: literals, parentheses, tuples, subqueries, CASE, CAST, function calls,
 * aggregates, window functions, PRIOR and dotted names. It calls ParseExpression, ParseQuery,
 * ParseCase and ParseOverClause for nested parts, and records aggregates and window functions on
 * currentPart. ExecuteRows goes through ExecuteView to ExecuteQuery, which merges common tables
 * and runs each block through ExecutePart. ExecuteQuery then renames the columns of later blocks
 * by position to the first block's names, combines the blocks by set operator using string row
 * keys, and sorts by the ORDER BY list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Draritix.Basics;
using Draritix.Data.Providers.Dummy;

namespace Discretion2;

sealed partial class ExpressionEvaluator
{
    Expression2 ParsePrimary()
    {
        // Holds the token after PRIOR so the PRIOR branch can decide whether PRIOR is an operator
        // or a plain name.
        string next = null;
        string token = tokenizer.NextToken();
        if (token == null)
        {
            throw new EvaluationException("Unexpected end.");
        }

        string name, literal;
        int dot;
        if (token == "(")
        {
            // A parenthesis opening with SELECT or WITH is a scalar subquery, so it is parsed as a
            // whole query rather than an expression.
            if (this.PeekKeyword("select") || this.PeekKeyword("with"))
            {
                QueryDefinition subQuery = this.ParseQuery(false);
                this.ExpectKeyword(")");
                return new LookupExpression(ExecutionPhase.Initial, subQuery, null, false);
            }

            Expression2 first = ParseExpression();
            // A comma after the first expression turns the parenthesis into a tuple such as (a,
            // b). Without a comma the parentheses only group, and the inner expression is returned
            // unchanged.
            if (tokenizer.PeekToken() == ",")
            {
                List<Expression2> items = new List<Expression2> { first };
                while (ConsumeKeyword(","))
                {
                    items.Add(ParseExpression());
                }

                ExpectKeyword(")");
                return new TupleExpression(items);
            }
            else
            {
                ExpectKeyword(")");
                return first;
            }
        }
        else if (token[0] == '\'')
        {
            // Strips the surrounding quotes and turns each doubled quote into one, so the token
            // 'it''s' becomes the text it's.
            return new ExcludedExpression(token.Substring(1, token.Length - 2).Replace("''", "'"));
        }
        else if (char.IsDigit(token[0]))
        {
            double number = double.Parse(token, NumberStyles.Float, CultureInfo.InvariantCulture);
            // Numbers whose magnitude reaches about decimal's limit are clamped to
            // decimal.MaxValue or MinValue instead of reaching decimal.Parse. For example, 1e30
            // parses as a double above the bound and yields decimal.MaxValue, while 12.5 is parsed
            // exactly as a decimal.
            return new ExcludedExpression(number >= 7.922816251426433759354395033E28 ? decimal.MaxValue : number <= -7.922816251426433759354395033E28 ? decimal.MinValue : decimal.Parse(token, NumberStyles.Float, CultureInfo.InvariantCulture));
        }
        else if (token[0] == '"')
        {
            // A double-quoted identifier keeps its case and becomes an unqualified column
            // reference. Unquoted names are lowercased further down.
            return new ColumnReference(null, token.Trim('"'));
        }
        else if (string.Equals(token, "null", StringComparison.OrdinalIgnoreCase))
        {
            return new ExcludedExpression(null);
        }
        else if (string.Equals(token, "case", StringComparison.OrdinalIgnoreCase))
        {
            return this.ParseCase();
        }
        else if (string.Equals(token, "cast", StringComparison.OrdinalIgnoreCase) && tokenizer.PeekToken() == "(")
        {
            // Consumes the opening parenthesis, parses the operand, then skips the type name after
            // AS.
            tokenizer.NextToken();
            Expression2 castOperand = ParseExpression();
            this.ExpectKeyword("as");
            tokenizer.NextToken();
            // Skips optional type arguments such as (10,2) by reading tokens up to the closing
            // parenthesis.
            if (this.ConsumeKeyword("("))
            {
                do
                    ;
                while (this.ReadRequiredToken("')'") != ")");
            }

            this.ExpectKeyword(")");
            // The cast yields its operand unchanged, so the target type has no effect on the
            // value.
            return castOperand;
        }
        else if (!char.IsLetter(token[0]) && token[0] != '_')
        {
            // Every remaining case must be a name, which begins with a letter or underscore.
            throw new EvaluationException("Unexpected '" + token + "'.");
        }

        // The lowercased form is used only to match keywords and function names. Column references
        // below are built from the original token.
        name = token.ToLowerInvariant();
        if (tokenizer.PeekToken() == "(")
        {
            tokenizer.NextToken();
            string functionName = name;

            // EXISTS(SELECT ...) becomes a subquery lookup in a different execution phase than a
            // parenthesized scalar subquery.
            if (functionName == "exists" && this.PeekKeyword("select"))
            {
                QueryDefinition subQuery = this.ParseQuery(false);
                this.ExpectKeyword(")");
                return new LookupExpression(ExecutionPhase.InitialAlternate, subQuery, null, false);
            }
            else if (functionName == "grouping")
            {
                Expression2 groupingOperand = this.ParseExpression();
                this.ExpectKeyword(")");
                return new GroupingExpression(groupingOperand);
            }
            else if (functionName == "sys_connect_by_path")
            {

                Expression2 pathOperand = this.ParseExpression();
                this.ExpectKeyword(",");
                Expression2 separator = this.ParseExpression();
                this.ExpectKeyword(")");
                return new ConnectByPathExpression(pathOperand, separator);
            }
            else if (functionName == "extract")
            {

                // In EXTRACT(year FROM x), the field word becomes a lowercase text literal and is
                // passed as the first argument, before the source expression.
                string field = this.ReadRequiredToken("a field").ToLowerInvariant();
                this.ExpectKeyword("from");
                Expression2 source = this.ParseExpression();
                this.ExpectKeyword(")");
                return new FunctionCall("extract", new List<Expression2>() { new ExcludedExpression(field), source });
            }
            else if (aggregateFunctionNames.Contains(functionName))
            {
                // DISTINCT is optional. With "*", as in count(*), the argument stays null. Any
                // further comma-separated arguments are kept separately from the first one.
                bool distinct = this.ConsumeKeyword("distinct");
                Expression2 argument = null;
                List<Expression2> extraArguments = new List<Expression2>();
                if (tokenizer.PeekToken() == "*")
                {
                    tokenizer.NextToken();
                }
                else
                {
                    argument = this.ParseExpression();
                    while (this.ConsumeKeyword(","))
                    {
                        extraArguments.Add(this.ParseExpression());
                    }
                }

                this.ExpectKeyword(")");
                List<(Expression2, bool)> orderKeys = new List<(Expression2, bool)>();
                // An optional WITHIN GROUP (ORDER BY ...) clause supplies the aggregate's ordering
                // keys.
                if (this.ConsumeKeyword("within"))
                {
                    this.ExpectKeyword("group");
                    this.ExpectKeyword("(");
                    this.ExpectKeyword("order");
                    this.ExpectKeyword("by");
                    orderKeys = this.ParseOrderByItems();
                    this.ExpectKeyword(")");
                }

                AggregateExpression aggregate = new AggregateExpression(functionName, argument, distinct, extraArguments, orderKeys);
                // An aggregate followed by OVER becomes a window function and does not set
                // HasAggregate. Only plain aggregates mark the current part as aggregating.
                if (this.PeekKeyword("over"))
                {
                    return ParseOverClause(functionName, aggregate, new List<Expression2>());
                }

                currentPart.HasAggregate = true;
                return aggregate;
            }
            else if (windowFunctionNames.Contains(functionName))
            {
                List<Expression2> arguments = new List<Expression2>();
                if (tokenizer.PeekToken() != ")")
                {
                    do
                    {
                        arguments.Add(this.ParseExpression());
                    }
                    while (this.ConsumeKeyword(","));
                }

                this.ExpectKeyword(")");
                // Functions from the window-function set are accepted only with an OVER clause.
                if (!this.PeekKeyword("over"))
                {
                    throw new EvaluationException("Function '" + functionName + "' without over.");
                }

                return ParseOverClause(functionName, null, arguments);
            }
            else if (FunctionCall.IsKnownFunction(functionName))
            {
                List<Expression2> arguments = new List<Expression2>();
                List<(string name, Expression2 value)> namedArguments = new List<(string, Expression2)>();
                if (tokenizer.PeekToken() != ")")
                {
                    do
                    {
                        Expression2 argument = ParseExpression();
                        // A NAME => value argument is recognised only when the text before =>
                        // parsed as an unqualified column reference. Its column name is then used
                        // as the parameter name.
                        if (argument is ColumnReference { TableAlias: null } && this.ConsumeKeyword("=>"))
                        {
                            namedArguments.Add((((ColumnReference)argument).ColumnName, this.ParseExpression()));
                        }
                        else
                        {
                            arguments.Add(argument);
                        }
                    }
                    while (this.ConsumeKeyword(","));
                }

                this.ExpectKeyword(")");
                if (this.PeekKeyword("over"))
                {
                    throw new EvaluationException("analytic function");
                }

                // Each named argument is placed at the index the catalog gives its parameter, and
                // gaps are padded with null literals. With one positional argument p0 and a named
                // argument at index 2, the list becomes [p0, null, value]. A named argument
                // overwrites a positional one at the same index.
                foreach ((string parameterName, Expression2 value) in namedArguments)
                {
                    int parameterIndex = EmulatedCatalog.ParameterIndex(functionName, parameterName);
                    if (parameterIndex < 0)
                    {
                        throw new EvaluationException($"Parameter '{parameterName}' of function '{functionName}'.");
                    }

                    for (; arguments.Count <= parameterIndex;)
                    {
                        arguments.Add((Expression2)new ExcludedExpression(null));
                    }

                    arguments[parameterIndex] = value;
                }

                return new FunctionCall(functionName, arguments);
            }
            else if (tokenizer.PeekToken() == "+")
            {
                tokenizer.NextToken();
                ExpectKeyword(")");
                int outerDot = token.IndexOf('.');
                return new ColumnReference(outerDot > 0 ? token.Substring(0, outerDot) : null, outerDot > 0 ? token.Substring(outerDot + 1) : token) { IsResolved = true };
            }
            else
            {
                throw new EvaluationException("Function '" + functionName + "'.");
            }

        }
        else if (name == "prior" && (next = tokenizer.PeekToken()) != null && next is not ("<>" or "<=" or "!=" or ">=" or "||" or ")" or "," or "<" or "=" or ">") && !reservedWords.Contains(next))
        {
            return new PriorExpression(ParseUnary());
        }
        else if (name == "connect_by_root")
        {
            return new ConnectByRootExpression(ParseUnary());
        }
        else if (name is "date" or "timestamp" && (literal = tokenizer.PeekToken()) != null && literal.StartsWith("'", StringComparison.Ordinal))
        {
            tokenizer.NextToken();
            return new ExcludedExpression(DateTime.TryParse(literal.Substring(1, literal.Length - 2), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out DateTime moment) ? moment : null);
        }
        else if (FunctionCall.IsKnownFunction(token))
        {
            return new FunctionCall(name, new List<Expression2>());
        }
        else
        {
            dot = token.IndexOf('.');

            if (dot > 0)
            {
                // Only one dot is allowed: t.col splits into alias t and column col, while a.b.c
                // is rejected.
                if (token.IndexOf('.', dot + 1) >= 0)
                {
                    throw new EvaluationException("Name '" + token + "'.");
                }

                return new ColumnReference(token.Substring(0, dot), token.Substring(dot + 1));
            }
            else
            {
                return new ColumnReference(null, token);
            }
        }
    }
    /// <summary>
    /// Parses the OVER (...) part of a window call, covering PARTITION BY and ORDER BY. Any ROWS or
    /// RANGE frame is skipped token by token, and only whether the word FOLLOWING appears is
    /// recorded. The resulting node is registered in currentPart.WindowFunctions, as well as being
    /// returned.
    /// </summary>
    Expression2 ParseOverClause(string name, AggregateExpression aggregate, List<Expression2> arguments)
    {
        this.ExpectKeyword("over");
        this.ExpectKeyword("(");

        List<Expression2> partitionBy = new List<Expression2>();
        List<(Expression2, bool)> orderBy = new List<(Expression2, bool)>();
        bool following = false;
        if (this.ConsumeKeyword("partition"))
        {
            this.ExpectKeyword("by");
            do
            {
                partitionBy.Add(this.ParseExpression());
            }
            while (this.ConsumeKeyword(","));
        }

        if (this.ConsumeKeyword("order"))
        {
            this.ExpectKeyword("by");
            orderBy = ParseOrderByItems();
        }

        if (this.PeekKeyword("rows") || this.PeekKeyword("range"))
        {
            int nesting = 0;
            // Tracks nested parentheses so that only the unmatched ")" at depth zero, which closes
            // OVER, ends the frame scan.
            while (nesting != 0 || tokenizer.PeekToken() != ")")
            {
                string token = tokenizer.NextToken();
                if (token == null)
                {
                    throw new EvaluationException("Unterminated over.");
                }
                else if (token == "(")
                {
                    nesting++;
                }
                else if (token == ")")
                {
                    nesting--;
                }
                else if (string.Equals(token, "following", StringComparison.OrdinalIgnoreCase))
                {
                    following = true;
                }
            }
        }

        this.ExpectKeyword(")");

        ListExpression window = new ListExpression(name, aggregate, arguments, partitionBy, orderBy, following);
        this.currentPart.WindowFunctions.Add(window);
        return window;
    }
    /// <summary>
    /// Without a leading WHEN the CASE has an operand to compare against. WHEN/THEN pairs are kept
    /// in source order, ELSE is optional, and END is required.
    /// </summary>
    Expression2 ParseCase()
    {
        CaseExpression caseExpression = new CaseExpression();
        if (!this.PeekKeyword("when"))
        {
            caseExpression.operand = ParseExpression();
        }

        while (this.ConsumeKeyword("when"))
        {
            Expression2 condition = ParseExpression();
            this.ExpectKeyword("then");
            caseExpression.whenClauses.Add((condition, ParseExpression()));
        }

        if (this.ConsumeKeyword("else"))
        {
            caseExpression.elseResult = ParseExpression();
        }

        this.ExpectKeyword("end");
        return caseExpression;
    }
    /// <summary>
    /// Gathers the Alias of every source in every block, skipping nulls.
    /// </summary>
    internal IEnumerable<string> ViewColumnNames => Definition.Blocks.SelectMany((part) => part.Sources).Select((source) => source.Alias).WhereNotNull();
    internal IEnumerable<Dictionary<string, object>> ExecuteRows(DummyEstateContext context)
    {
        // Starts at depth zero with a fresh subquery cache and the context's execution state as
        // the push-down request, then drops the per-row sort keys.
        return ExecuteView(context, 0, null, context.ExecutionState).Select((x) => x.Item1);
    }
    List<(Dictionary<string, object> row, object[] obtain)> ExecuteView(DummyEstateContext context, int depth, SubQueryCache cache, PartRequest request = null)
    {
        // Nesting depths 0 through 8 are allowed, and a deeper chain of view references throws.
        if (depth > 8)
        {
            throw new EvaluationException("Views refer to each other too deep.");
        }

        // Every top-level run starts with an empty, case-insensitive set of common tables and no
        // outer environment.
        return ExecuteQuery(this.Definition, context, depth, new Dictionary<string, QueryDefinition>(StringComparer.OrdinalIgnoreCase), null, cache ?? new SubQueryCache(), request);
    }
    List<(Dictionary<string, object> row, object[] obtain)> ExecuteQuery(QueryDefinition definition, DummyEstateContext context, int depth, Dictionary<string, QueryDefinition> commonTables, Environment2 outer, SubQueryCache cache, PartRequest request = null)
    {
        QueryDefinition query = definition;
        // Copies the inherited common tables before adding this query's own. Inner definitions
        // shadow outer ones of the same name without changing the caller's dictionary.
        Dictionary<string, QueryDefinition> tables = new Dictionary<string, QueryDefinition>(commonTables, StringComparer.OrdinalIgnoreCase);
        foreach (KeyValuePair<string, QueryDefinition> table in query.CommonTables)
        {
            tables[table.Key] = table.Value;
        }

        // With a single block, ORDER BY expressions are passed into ExecutePart, so each row's
        // second item already holds its sort values. With several blocks, sort values are computed
        // after combining.
        bool single = query.Blocks.Count == 1;
        List<(Dictionary<string, object>, object[])> rows = new List<(Dictionary<string, object>, object[])>();
        string[] columnNames = null;
        for (int blockIndex = 0; blockIndex < query.Blocks.Count; blockIndex++)
        {
            List<(Dictionary<string, object>, object[])> partRows = ExecutePart(query.Blocks[blockIndex], single ? query.OrderBy.Select((x) => x.Item1).ToList() : null, context, depth, tables, outer, cache, PreparePushDown(query, blockIndex, request));

            if (blockIndex == 0)
            {
                // Output names come from the first block: its first row's keys or, when it has no
                // rows, the labels of its non-wildcard columns.
                columnNames = partRows.Count > 0 ? partRows[0].Item1.Keys.ToArray() : query.Blocks[0].Columns.Where((x) => !x.IsWildcard).Select((x) => x.Label).ToArray();
                rows = partRows;
                continue;
            }

            List<(Dictionary<string, object>, object[])> mapped = new List<(Dictionary<string, object>, object[])>();
            foreach ((Dictionary<string, object> partRow, object[] obtain) in partRows)
            {
                string[] partKeys = partRow.Keys.ToArray();
                Dictionary<string, object> mappedRow = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                string[] firstNames = columnNames;
                if (columnNames == null)
                {
                    throw new DraritixSystemException(context.Replica.Owner, context.Replica.ExecutionOptions, "itgendmy048", "Missing column names of the first select.", null, null, null, null, false, null, false, null, null, null, null, null, null, null, null, null);
                }

                string[] names = firstNames;
                // Later blocks are matched by position, not by name. If the first block has (a, b)
                // and a later one yields (x, y, z), the mapped row is {a: x, b: y}, and the extra
                // column is dropped.
                for (int column = 0; column < names.Length && column < partKeys.Length; column++)
                {
                    mappedRow[names[column]] = partRow[partKeys[column]];
                }

                mapped.Add((mappedRow, obtain));
            }

            // The operator at index blockIndex-1 combines everything accumulated so far with this
            // block, so chains are applied left to right.
            switch (query.SetOperators[blockIndex - 1])
            {
                case MatchMode.FirstAlternate:
                    // Appends all rows, keeping duplicates.
                    rows.AddRange(mapped);
                    break;

                case MatchMode.First:
                    DistinctFilter distinctFilter = new DistinctFilter();
                    distinctFilter.seen = new HashSet<string>(StringComparer.Ordinal);
                    // Concatenates both sides and keeps the first row for each distinct row key.
                    rows = rows.Concat(mapped).Where(distinctFilter.TryAddDistinct).ToList();
                    break;

                case MatchMode.Second:
                    ExclusionDistinctFilter exclusionFilter = new ExclusionDistinctFilter();
                    exclusionFilter.@remove = new HashSet<string>(mapped.Select((x) => RowKey(x.Item1)), StringComparer.Ordinal);
                    exclusionFilter.seen = new HashSet<string>(StringComparer.Ordinal);
                    // Keeps the distinct rows so far whose key does not occur in this block.
                    rows = rows.Where(exclusionFilter.TryAddNotExcluded).ToList();
                    break;

                default:
                    // Keeps the distinct rows so far whose key does occur in this block.
                    HashSet<string> keep = new HashSet<string>(mapped.Select((x) => RowKey(x.Item1)), StringComparer.Ordinal);
                    HashSet<string> seen = new HashSet<string>(StringComparer.Ordinal);
                    rows = rows.Where((x) => keep.Contains(RowKey(x.Item1)) && seen.Add(RowKey(x.Item1))).ToList();
                    break;
            }
        }

        if (query.OrderBy.Count == 0)
        {
            // Without ORDER BY, rows stay in block and combination order.
            return rows;
        }

        List<(Dictionary<string, object>, object[])> sortable = rows;
        if (!single)
        {
            // For combined blocks each ORDER BY item is re-evaluated against the output row,
            // either as a column position or as a column name.
            sortable = rows.Select((x) => (x.Item1, query.OrderBy.Select((order) => EvaluateOperand(x.Item1, order.Item1)).ToArray())).ToList();
        }

        IOrderedEnumerable<(Dictionary<string, object>, object[])> ordered = null;
        for (int position = 0; position < query.OrderBy.Count; position++)
        {
            // Copying the loop counter gives each deferred key lambda its own position. The shared
            // counter would equal Count by the time sorting runs.
            int index = position;
            // The first key uses OrderBy and later keys use ThenBy. A true flag in Item2 selects
            // descending order.
            ordered = ordered == null ? query.OrderBy[position].Item2 ? sortable.OrderByDescending((x) => x.Item2[index], valueComparer) : sortable.OrderBy((x) => x.Item2[index], valueComparer) : query.OrderBy[position].Item2 ? ordered.ThenByDescending((x) => x.Item2[index], valueComparer) : ordered.ThenBy((x) => x.Item2[index], valueComparer);
        }

        return ordered != null ? ordered.ToList() : sortable;
    }
    static string RowKey(Dictionary<string, object> row)
    {
        return string.Join("\u0001", row.Values.Select(ToDisplayString));
    }
    static object EvaluateOperand(Dictionary<string, object> row, Expression2 operand)
    {
        if (operand is ExcludedExpression { Value: decimal position })
        {
            // A numeric ORDER BY item is a 1-based column position, so ORDER BY 2 picks the row's
            // second value. A position outside the row gives null.
            return row.Values.ElementAtOrDefault((int)position - 1);
        }
        else if (operand is ColumnReference column && row.TryGetValue(column.ColumnName, out object value))
        {
            return value;
        }
        else
        {
            // Any other kind of ORDER BY expression evaluates to null here, so in multi-block
            // queries it does not affect the order.
            return null;
        }
    }
}
