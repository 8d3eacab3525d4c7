/*
 * Turns a document into the rows of a table function. OnPrepare keeps the parse tree of the
 * specification. OnExecute checks the licence of the function, compiles the row path and the
 * document source into parameters, builds the column specs, and returns a result set that pulls
 * its rows from GetDataEnumerator. Each fetch evaluates those parameters against the current outer
 * row and PSQL variables, reads the file under PASSING FILE, and lets the subclass's Parse split
 * the document into raw values in column order, which Fetch then converts to the declared types.
 * The subclasses for XML, JSON, NDJSON, CSV, Excel and HTML supply the clause accessors and the
 * parser; the CSV and Excel ones store their options while GetRowPath runs, so OnExecute must run
 * before any fetch.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

using Antlr4.Runtime;

using CsvHelper;

using Draritix.Basics;
using Draritix.Data;

using HtmlAgilityPack;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using OfficeOpenXml;

using static Draritix.Sql.DraritixSQL;

namespace Draritix.Sql.V1;

/// <summary>
/// A column of a table function which parses a document: its definition, where it is found in a
/// row and its .NET type.
/// </summary>
internal sealed record ColumnSpec(DatabaseColumn Column, Type Type, string Path, int? Position);

/// <summary>
/// Table function which parses a document into rows: the document is passed as a value, read from
/// a file (PASSING FILE) or written in the statement (LITERAL), and each column is taken from a
/// row by a path or a position and converted to its declared data type.
/// </summary>
/// <typeparam name="TContext">Parse tree of the table specification.</typeparam>
internal abstract class ParsingTableTree<TContext> : QueryTree<TContext>, IParsingTableTree, IDataSourceTree
    where TContext : ParserRuleContext
{
    /// <summary>
    /// Parse tree kept by OnPrepare and read by OnExecute; while it is null, OnExecute throws.
    /// </summary>
    private TContext specification;

    /// <summary>
    /// Compiled row path, or null when the function has none (CSVTABLE, EXCELTABLE); set by
    /// OnExecute and evaluated on each fetch.
    /// </summary>
    private NamedParameter rowPathParameter;

    /// <summary>
    /// Source of the document: a compiled PASSING expression, or a constant holding the text of the
    /// LITERAL clause.
    /// </summary>
    private NamedParameter contentParameter;

    /// <summary>
    /// True under PASSING FILE: the evaluated content is then a file name, and its bytes are read
    /// on each fetch.
    /// </summary>
    private bool contentIsFilePath;

    /// <summary>
    /// Column specs in declaration order; the ordinal of each column equals its index here, which
    /// Fetch and every Parse rely on.
    /// </summary>
    private ColumnSpec[] columns;

    protected ParsingTableTree(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExecutionEnvironment executionEnvironment, QueryPlanState queryPlanState)
        : base(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
    {
    }

    /// <summary>
    /// Name of the table function, such as "xmltable".
    /// </summary>
    protected abstract string TableFunctionName { get; }

    /// <summary>
    /// Path of the rows in the document; null when the document has no such path.
    /// </summary>
    protected abstract ExpressionContext GetRowPath(TContext context);

    /// <summary>
    /// PASSING clause; null when the document is written in the statement.
    /// </summary>
    protected abstract PassingSourceOrPathExpressionContext GetPassing(TContext context);

    /// <summary>
    /// LITERAL clause; null when the document is passed.
    /// </summary>
    protected abstract StringLiteralContext GetLiteral(TContext context);

    /// <summary>
    /// Columns: name, data type, path and position.
    /// </summary>
    protected abstract IEnumerable<(IdentifierContext Name, SqlDataTypeExtendedContext DataType, string Path, NumericConstantContext Position)> GetColumns(TContext context);

    /// <summary>
    /// The rows of the document, each holding the raw value of every column in column order.
    /// </summary>
    protected abstract IEnumerable<object[]> Parse(GlobalState owner, ExecutionOptions executionOptions, object document, string rowPath, ColumnSpec[] columnSpecs);

    /// <summary>
    /// Alias the engine gives this source; OnExecute passes it on to the result set.
    /// </summary>
    private string Alias { get; set; }

    /// <summary>
    /// The interface reaches the private alias through this explicit implementation.
    /// </summary>
    string IDataSourceTree.Alias { get => Alias; set => Alias = value; }

    /// <summary>
    /// The source is known by the function's name, as in "xmltable".
    /// </summary>
    string IDataSourceTree.DataSourceName => TableFunctionName;

    bool IDataSourceTree.IsTableFunction => true;

    /// <summary>
    /// Results are not cached: the document is evaluated per execution and per outer row.
    /// </summary>
    bool IDataSourceTree.ResultCache => false;

    /// <summary>
    /// Every fetch parses the whole document, so a fetch is never reported as cheap.
    /// </summary>
    bool IDataSourceTree.IsLowCostFetch => false;

    /// <summary>
    /// Hints are only stored for the engine; nothing in this class reads them.
    /// </summary>
    ExecutionHints IDataSourceTree.ExecutionHints { get; set; }

    protected override QueryTree<TContext> OnPrepare(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, TContext input)
    {
        // Only the tree is kept; compiling waits for OnExecute, where parameters and the
        // expression parser are available.
        specification = input;

        // Returns this same tree, so one instance is both the prepared tree and the data source.
        return this;
    }

    /// <summary>
    /// Runs once per execution: every value that does not depend on the row being fetched is
    /// settled here and kept in fields for GetDataEnumerator.
    /// </summary>
    protected override FirehoseResultSet OnExecute(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, ParameterList parameters, QueryObject additionalFilters, ExpressionParser expressionParser, IQueryStatePerExecution queryStatePerExecution)
    {
        // Reached when OnExecute runs before OnPrepare or after it was given null.
        if (specification is null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgensql906", $"The specification of '{TableFunctionName}' is not supplied.");
        }

        // Builds the licence name from the function's name with "table" removed: "xmltable" puts
        // "xml" between the fixed prefix and the "_table" suffix.
        string functionName = $"fenladex_sql_table_{TableFunctionName.Replace("table", string.Empty)}_table";

        // An unlicensed function stops the execution here, before anything is compiled or read.
        if (!FunctionLicenseRequirementsBase.GetCurrent(owner, executionOptions).IsLicensed(owner, executionOptions, Application.GetMyApp(owner, executionOptions, false), functionName))
        {
            throw new DraritixLicenceException(owner, executionOptions, "itgenlid022",
                                               Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic531_user_message_par2").FormatSafe(functionName, functionName),
                                               Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_lic531_hint"),
                                               null,
                                               null,
                                               functionName);
        }

        // Without a parser of the enclosing statement, only parameters and constants resolve.
        expressionParser ??= ExpressionParser.CreateExpressionParser(owner, executionOptions, sqlExecutionStep, Manager, ExpressionParser.EmptySymbolTable, parameters, ExecutionEnvironment, QueryPlanState);

        // The row path is compiled like any expression, so it may use parameters or outer columns;
        // GetRowPath also lets the CSV and Excel trees store their options.
        rowPathParameter = CompileValue(owner, executionOptions, sqlExecutionStep, sparseArrayPool, expressionParser, GetRowPath(specification));

        // PASSING and LITERAL are alternatives: with no PASSING clause the literal text is the
        // document.
        var passing = GetPassing(specification);

        // Checked before the content is compiled, since the same expression is either the document
        // or a file name.
        contentIsFilePath = passing?.FILE() != null;
        // A literal becomes a constant parameter without a method, so Evaluate returns its text
        // unchanged on every fetch.
        contentParameter  = passing != null
                              ? CompileValue(owner, executionOptions, sqlExecutionStep, sparseArrayPool, expressionParser, passing.contents)
                              : new NamedParameter(null, GetText(GetLiteral(specification)), "string", null, null, false);

        // Column specs are gathered in declaration order, so the ordinal given to each column is
        // its index in the list.
        var columnList = new List<ColumnSpec>();

        // Path is null for CSV and Excel columns and Position is null for XML, JSON and HTML
        // columns; each Parse reads only its own kind.
        foreach (var (name, dataType, path, position) in GetColumns(specification))
        {
            // The last argument of GetNameFromIdentifier is passed as true for every column name.
            string columnName       = TransformToExpression.GetNameFromIdentifier(owner, executionOptions, sqlExecutionStep, name, true);
            // The SQL type is turned into its lower-case database name and then into a .NET type
            // name, which both the column definition and the conversion in Fetch use.
            string databaseDataType = TransformToExpression.GetDatabaseDataTypeName(dataType.sqlDataType()).ToLowerInvariant();
            string dotnetDataType   = DotnetDataType.DatabaseDataTypeToDotnetDataType(owner, executionOptions, databaseDataType, null, false);

            // Every column is nullable, since any document may lack a value for it.
            var column =
                new DatabaseColumn(owner, executionOptions, columnList.Count, columnName, dotnetDataType, databaseDataType)
                {
                    Nullable = true
                };

            // A POSITION constant becomes an Int32 here; GetFieldIndexes later subtracts one, so
            // POSITION 1 is the first field.
            columnList.Add(
                new ColumnSpec(
                    column,
                    DotnetDataType.GetType(owner, executionOptions, dotnetDataType, true),
                    path,
                    position == null ? null : Coerce.ConvertToInt32(owner, executionOptions, sqlExecutionStep, Manager, position)));
        }

        // Stored for GetDataEnumerator and Fetch, which run later against the same instance.
        columns = columnList.ToArray();

        // Passes this tree as the data source, so the result set calls GetDataEnumerator for its
        // rows.
        return new FirehoseResultSet(owner, executionOptions, Manager, Alias, new SqlColumnDefinitionCollection(owner, executionOptions, columns.Select(c => c.Column)), this, true, null);
    }

    /// <summary>
    /// No aggregates are computed here: the engine aggregates the rows itself.
    /// </summary>
    public object[] GetAggregates(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, QueryObject queryObject, AggregateRequest[] aggregateRequests)
        => null;

    /// <inheritdoc cref="GetAggregates"/>
    public IReadOnlyList<object[]> GetGroupedAggregates(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, QueryObject queryObject, DatabaseColumn[] groupingColumns, AggregateRequest[] aggregateRequests)
        => null;

    /// <summary>
    /// Called per fetch, possibly once per outer row, so row path and document are evaluated again
    /// each time from the current rows.
    /// </summary>
    public IAsyncEnumerable<ISparseArray> GetDataEnumerator(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IQueryStatePerExecution queryStatePerExecution, SparseArrayPool sparseArrayPool, ISparseArray outerRow, ISparseArray pSqlVariableRow, SqlColumnDefinitionCollection oldNewTriggerFields, ISparseArray oldTriggerRow, ISparseArray newTriggerRow, SqlColumnDefinitionCollection sourceTriggerFields, ISparseArray sourceTriggerRow)
    {
        // A constant value short-circuits; otherwise the compiled projection runs against the
        // outer row, PSQL variables and trigger rows of this fetch, and a null parameter yields
        // null.
        object Evaluate(NamedParameter parameter)
            => parameter == null
                 ? null
                 : parameter.ConstantValue
                   ?? parameter.Method?.Projection(owner, executionOptions, sqlExecutionStep, sparseArrayPool, queryStatePerExecution, outerRow, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow);

        // A null row path becomes a null string, which each Parse treats as its default path.
        string rowPath  = DataBasicUtility.ConvertToString(owner, executionOptions, Evaluate(rowPathParameter));
        object document = Evaluate(contentParameter);

        // The evaluated value is a file name here; the file's bytes replace it, and
        // GetDocumentText later decodes them.
        if (contentIsFilePath && document != null)
        {
            document = File.ReadAllBytes(DataBasicUtility.ConvertToString(owner, executionOptions, document));
        }

        // Parsing is lazy: no document work happens until the result set starts enumerating.
        return Fetch(owner, executionOptions, sparseArrayPool, document, rowPath).ToAsyncEnumerable();
    }

    /// <summary>
    /// Turns each array of raw values from Parse into a pooled row of typed values.
    /// </summary>
    private IEnumerable<ISparseArray> Fetch(GlobalState owner, ExecutionOptions executionOptions, SparseArrayPool sparseArrayPool, object document, string rowPath)
    {
        // A missing document has no rows.
        if (document == null)
        {
            // Returns no rows, so a null document gives an empty table rather than an error.
            yield break;
        }

        // Parse gets the column specs, so each value array lines up with columns by index.
        foreach (var values in Parse(owner, executionOptions, document, rowPath, columns))
        {
            // Checked once per row, so a cancelled query stops between rows even on a large
            // document.
            executionOptions.CancellationToken.ThrowIfCancellationRequested();

            // The row holds one slot per column, all of them filled below.
            var row = SparseArray.CreateWithPooling(owner, executionOptions, columns.Length, columns.Length, sparseArrayPool);

            for (int i = 0; i < columns.Length; i++)
            {
                // Raw values are strings for XML, JSON text, CSV and HTML, and native values from
                // JSON scalars and Excel cells.
                object value = values[i];

                // An empty field means null for any non-string column: "" for an int column gives
                // null, while "" for a string column stays "".
                if (value is string text && text.Length == 0 && columns[i].Type != typeof(string))
                {
                    value = null;
                }

                // Null stays null without conversion, since every column is nullable.
                if (value != null)
                {
                    // Converts, for example, the text "42" to an int or an Excel cell's double to
                    // a decimal, according to the column's type.
                    try
                    {
                        value = DataUtility.ConvertTo(owner, executionOptions, columns[i].Type, value);
                    }
                    catch (Exception exception)
                    {
                        // Names the value, column, function and database type; the conversion
                        // error is kept as the inner exception.
                        throw new ValidationException(owner, executionOptions, "itgensql907", $"The value '{value}' of column '{columns[i].Column.Name}' of '{TableFunctionName}' is no {columns[i].Column.DatabaseDataType}.", null, null, columns[i].Column.Name, exception);
                    }
                }

                // Written by index, so the row matches the column definitions built in OnExecute.
                row[i] = value;
            }

            // Rows are yielded one by one while Parse is still reading the document.
            yield return row;
        }
    }

    /// <summary>
    /// A value of the statement, evaluated while the rows are fetched, or once now when it is
    /// constant.
    /// </summary>
    private NamedParameter CompileValue(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, ExpressionParser expressionParser, ExpressionContext expression)
    {
        // An absent clause gives a null parameter, which Evaluate turns into null.
        if (expression == null)
        {
            return null;
        }

        // The transform of the parser used for the statement, or of the one made in OnExecute,
        // turns the parse tree into an expression.
        var expressionAndFilter = expressionParser.Transform.VisitExpression(expression);

        // Reports whether the expression is constant and its value, so constant values need no
        // evaluation per fetch.
        var lambda =
            TransformToExpression.ExpressionToLambda(
                owner, executionOptions, sqlExecutionStep, Manager, expressionAndFilter, expression,
                out _, out bool isConstant, out object constant, out _, out _, out bool? isNullable, out bool usesFields);

        // The projection records the fields used, so an expression over outer columns is evaluated
        // again for each outer row.
        var projection = new ProjectionMeta(lambda.Compile(), lambda, lambda.Type, isConstant, constant, isNullable, usesFields, expressionAndFilter.FieldsUsed);

        // The constant is stored only when isConstant; otherwise ConstantValue is null and
        // Evaluate runs the method.
        return new NamedParameter(projection, isConstant ? constant : null, "object", null, null, false);
    }

    /// <summary>
    /// Text of a string constant or literal: its quoted parts joined, each without its quotes and
    /// with a doubled quote taken as one.
    /// </summary>
    protected static string GetText(ParserRuleContext stringConstant)
    {
        // A missing constant, such as a column without a path, gives null rather than an empty
        // string.
        if (stringConstant == null)
        {
            return null;
        }

        var sb = new StringBuilder();

        // A constant without children gives an empty string.
        foreach (var part in stringConstant.children ?? new List<Antlr4.Runtime.Tree.IParseTree>())
        {
            // Each child token is handled on its own, so 'ab' 'cd' gives "abcd".
            var text = part.GetText();

            // Strips the outer quotes and undoubles inner ones: 'it''s' gives "it's"; a token not
            // wrapped in quotes is appended as it is.
            if (text.Length >= 2 && text[0] == '\'' && text[^1] == '\'')
            {
                text = text.Substring(1, text.Length - 2).Replace("''", "'");
            }

            sb.Append(text);
        }

        return sb.ToString();
    }

    /// <summary>
    /// The document as text: a text as it is, bytes decoded by their byte order mark or as UTF-8.
    /// </summary>
    protected static string GetDocumentText(GlobalState owner, ExecutionOptions executionOptions, object document)
    {
        // Bytes reach here from PASSING FILE or from a binary value.
        if (document is byte[] bytes)
        {
            // UTF-8 is the fallback; with detection on, a byte order mark chooses the encoding.
            using var reader = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true);

            return reader.ReadToEnd();
        }

        // Any other value, usually a string, goes through the engine's conversion to text.
        return DataBasicUtility.ConvertToString(owner, executionOptions, document);
    }

    /// <summary>
    /// The position of each column among the fields of a row: its POSITION (from 1), else the field
    /// of its name in the header, else its place in the column list.
    /// </summary>
    protected static int[] GetFieldIndexes(ColumnSpec[] columnSpecs, string[] header)
    {
        // One index per column; -1 or an index past the row's last field gives null for that
        // column.
        var indexes = new int[columnSpecs.Length];

        for (int i = 0; i < columnSpecs.Length; i++)
        {
            // A POSITION of 3 gives index 2; with header ["id", " Name "], a column "name" gives 1
            // after trimming and ignoring case; a name not in the header gives -1.
            indexes[i] =
                columnSpecs[i].Position is { } position
                  ? position - 1
                  : header != null
                    ? Array.FindIndex(header, h => string.Equals(h?.Trim(), columnSpecs[i].Column.Name, StringComparison.OrdinalIgnoreCase))
                    : i;
        }

        return indexes;
    }
}

/// <summary>
/// XMLTABLE: the rows are the nodes the row path (XPath) selects; a column is the node its path
/// selects from the row, else the child element or attribute of its name.
/// </summary>
internal sealed class XmlTableTree : ParsingTableTree<XmlTableSpecContext>
{
    /// <summary>
    /// Takes its engine context from the caller and passes it on unchanged.
    /// </summary>
    public XmlTableTree(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExecutionEnvironment executionEnvironment, QueryPlanState queryPlanState)
        : base(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
    {
    }

    /// <summary>
    /// Also gives the licence name and the text of error messages.
    /// </summary>
    protected override string TableFunctionName => "xmltable";

    /// <summary>
    /// The row path is an expression, so it can be computed at run time.
    /// </summary>
    protected override ExpressionContext GetRowPath(XmlTableSpecContext context) => context.expression();

    /// <summary>
    /// Null without an XMLTABLE PASSING clause, which makes the base class use the literal.
    /// </summary>
    protected override PassingSourceOrPathExpressionContext GetPassing(XmlTableSpecContext context) => context.xmlTablePassing()?.passingSourceOrPathExpression();

    /// <summary>
    /// Null without a LITERAL clause.
    /// </summary>
    protected override StringLiteralContext GetLiteral(XmlTableSpecContext context) => context.xmlTableLiteral()?.stringLiteral();

    /// <summary>
    /// XML columns have a path and no position.
    /// </summary>
    protected override IEnumerable<(IdentifierContext Name, SqlDataTypeExtendedContext DataType, string Path, NumericConstantContext Position)> GetColumns(XmlTableSpecContext context)
        => context.xmlTableColumns().xmlTableColumnSpec().Select(c => (c.identifier(), c.sqlDataTypeExtended(), GetText(c.stringConstant()), (NumericConstantContext)null));

    /// <summary>
    /// Loads the whole document, then yields one value array per selected node.
    /// </summary>
    protected override IEnumerable<object[]> Parse(GlobalState owner, ExecutionOptions executionOptions, object document, string rowPath, ColumnSpec[] columnSpecs)
    {
        // With no resolver, loading the document does not fetch external DTDs or entities.
        var xml = new XmlDocument { XmlResolver = null };

        // Bytes are decoded first, so a file with a byte order mark loads as text.
        xml.LoadXml(GetDocumentText(owner, executionOptions, document));

        // Without a row path the root element is the only row.
        var rows = xml.SelectNodes(string.IsNullOrEmpty(rowPath) ? "/*" : rowPath);

        // Kept as a guard; an empty selection yields no rows through the loop.
        if (rows == null)
        {
            yield break;
        }

        // Each selected node is one row, in document order.
        foreach (XmlNode row in rows)
        {
            // Values come out in column order, as Fetch expects.
            yield return
                columnSpecs
                    .Select(c =>
                    {
                        // A column "id" without a path takes the first child element "id", else
                        // the attribute "id"; a path is evaluated relative to the row node.
                        var node = row.SelectSingleNode(c.Path ?? c.Column.Name) ?? row.Attributes?[c.Column.Name];

                        // An attribute gives its value, an element its text content, and nothing
                        // found gives null.
                        return (object)(node is XmlAttribute attribute ? attribute.Value : node?.InnerText);
                    })
                    .ToArray();
        }
    }
}

/// <summary>
/// JSONTABLE: the rows are the tokens the row path (JSONPath) selects; a column is the token its
/// path selects from the row, else the property of its name.
/// </summary>
internal class JsonTableTree : ParsingTableTree<JsonTableSpecContext>
{
    /// <summary>
    /// Takes its engine context from the caller and passes it on unchanged.
    /// </summary>
    public JsonTableTree(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExecutionEnvironment executionEnvironment, QueryPlanState queryPlanState)
        : base(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
    {
    }

    /// <summary>
    /// Also gives the licence name and the text of error messages.
    /// </summary>
    protected override string TableFunctionName => "jsontable";

    /// <summary>
    /// The row path is a JSONPath expression, evaluated per fetch.
    /// </summary>
    protected override ExpressionContext GetRowPath(JsonTableSpecContext context) => context.expression();

    /// <summary>
    /// Null without a PASSING clause, which makes the base class use the literal.
    /// </summary>
    protected override PassingSourceOrPathExpressionContext GetPassing(JsonTableSpecContext context) => context.jsonTablePassing()?.passingSourceOrPathExpression();

    /// <summary>
    /// Null without a LITERAL clause.
    /// </summary>
    protected override StringLiteralContext GetLiteral(JsonTableSpecContext context) => context.jsonTableLiteral()?.stringLiteral();

    /// <summary>
    /// Shares the column reading with NDJSONTABLE through JsonColumns.
    /// </summary>
    protected override IEnumerable<(IdentifierContext Name, SqlDataTypeExtendedContext DataType, string Path, NumericConstantContext Position)> GetColumns(JsonTableSpecContext context)
        => JsonColumns(context.jsonTableColumns());

    /// <summary>
    /// Internal and static so NdjsonTableTree reads its columns the same way.
    /// </summary>
    internal static IEnumerable<(IdentifierContext Name, SqlDataTypeExtendedContext DataType, string Path, NumericConstantContext Position)> JsonColumns(JsonTableColumnsContext columns)
        => columns.jsonTableColumnSpec().Select(c => (c.identifier(), c.sqlDataTypeExtended(), GetText(c.stringConstant()), (NumericConstantContext)null));

    /// <summary>
    /// Parses the whole text as one JSON value before selecting rows.
    /// </summary>
    protected override IEnumerable<object[]> Parse(GlobalState owner, ExecutionOptions executionOptions, object document, string rowPath, ColumnSpec[] columnSpecs)
        => ParseDocument(JToken.Parse(GetDocumentText(owner, executionOptions, document)), rowPath, columnSpecs);

    /// <summary>
    /// Internal and static so NdjsonTableTree applies it to each line.
    /// </summary>
    internal static IEnumerable<object[]> ParseDocument(JToken document, string rowPath, ColumnSpec[] columnSpecs)
    {
        // With no path or "$", an array gives one row per element and any other value gives a
        // single row; otherwise every token the path selects is a row.
        var rows = string.IsNullOrEmpty(rowPath) || rowPath == "$"
                     ? (document is JArray array ? array.Children() : new[] { document })
                     : document.SelectTokens(rowPath);

        // Rows are yielded lazily in the order the tokens are selected.
        foreach (var row in rows)
        {
            yield return
                columnSpecs
                    .Select(c =>
                    {
                        // Without a path only an object row has named values, matched ignoring
                        // case, so "ID" finds property "id"; scalar rows give null for such
                        // columns.
                        var token = c.Path != null ? row.SelectToken(c.Path) : (row as JObject)?.GetValue(c.Column.Name, StringComparison.OrdinalIgnoreCase);

                        // Scalars give their native value, such as a long or bool, for Fetch to
                        // convert; objects and arrays give compact JSON text.
                        return token switch
                        {
                            null                                     => null,
                            JValue value                             => value.Value,
                            _                                        => (object)token.ToString(Newtonsoft.Json.Formatting.None)
                        };
                    })
                    .ToArray();
        }
    }
}

/// <summary>
/// NDJSONTABLE: as JSONTABLE, over a document of one JSON value per line.
/// </summary>
internal sealed class NdjsonTableTree : ParsingTableTree<NdjsonTableSpecContext>
{
    /// <summary>
    /// Takes its engine context from the caller and passes it on unchanged.
    /// </summary>
    public NdjsonTableTree(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExecutionEnvironment executionEnvironment, QueryPlanState queryPlanState)
        : base(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
    {
    }

    /// <summary>
    /// Also gives the licence name and the text of error messages.
    /// </summary>
    protected override string TableFunctionName => "ndjsontable";

    /// <summary>
    /// The row path is applied to each line, not to the whole text.
    /// </summary>
    protected override ExpressionContext GetRowPath(NdjsonTableSpecContext context) => context.expression();

    /// <summary>
    /// Uses the same PASSING clause as JSONTABLE.
    /// </summary>
    protected override PassingSourceOrPathExpressionContext GetPassing(NdjsonTableSpecContext context) => context.jsonTablePassing()?.passingSourceOrPathExpression();

    /// <summary>
    /// Uses the same LITERAL clause as JSONTABLE.
    /// </summary>
    protected override StringLiteralContext GetLiteral(NdjsonTableSpecContext context) => context.jsonTableLiteral()?.stringLiteral();

    /// <summary>
    /// Columns are declared as in JSONTABLE.
    /// </summary>
    protected override IEnumerable<(IdentifierContext Name, SqlDataTypeExtendedContext DataType, string Path, NumericConstantContext Position)> GetColumns(NdjsonTableSpecContext context)
        => JsonTableTree.JsonColumns(context.jsonTableColumns());

    /// <summary>
    /// Reads line by line, so each line is parsed only when its rows are needed.
    /// </summary>
    protected override IEnumerable<object[]> Parse(GlobalState owner, ExecutionOptions executionOptions, object document, string rowPath, ColumnSpec[] columnSpecs)
    {
        // Bytes are decoded first, so the reader sees plain text lines.
        using var reader = new StringReader(GetDocumentText(owner, executionOptions, document));

        // Lines may end with any usual line break.
        for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
        {
            // Blank lines are skipped instead of failing to parse as JSON.
            if (string.IsNullOrWhiteSpace(line))
            {
                continue;
            }

            // A line holding an array gives one row per element, as a whole JSONTABLE document
            // would.
            foreach (var values in JsonTableTree.ParseDocument(JToken.Parse(line), rowPath, columnSpecs))
            {
                yield return values;
            }
        }
    }
}

/// <summary>
/// CSVTABLE: the rows are the records of the text; a column is the field at its POSITION (from
/// 1), else the field of its name in the header (INCLUDE HEADERS), else its place in the list.
/// </summary>
internal sealed class CsvTableTree : ParsingTableTree<CsvTableSpecContext>
{
    /// <summary>
    /// Takes its engine context from the caller and passes it on unchanged.
    /// </summary>
    public CsvTableTree(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExecutionEnvironment executionEnvironment, QueryPlanState queryPlanState)
        : base(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
    {
    }

    /// <summary>
    /// Options clause set by GetRowPath during OnExecute and read by Parse during fetches; null
    /// when the statement has none.
    /// </summary>
    private CsvTableOptionsContext options;

    /// <summary>
    /// Also gives the licence name and the text of error messages.
    /// </summary>
    protected override string TableFunctionName => "csvtable";

    /// <summary>
    /// CSV has no row path; this override only captures the options for Parse.
    /// </summary>
    protected override ExpressionContext GetRowPath(CsvTableSpecContext context)
    {
        options = context.csvTableOptions();

        return null;
    }

    /// <summary>
    /// Null without a PASSING clause, which makes the base class use the literal.
    /// </summary>
    protected override PassingSourceOrPathExpressionContext GetPassing(CsvTableSpecContext context) => context.csvTablePassing()?.passingSourceOrPathExpression();

    /// <summary>
    /// Null without a LITERAL clause.
    /// </summary>
    protected override StringLiteralContext GetLiteral(CsvTableSpecContext context) => context.csvTableLiteral()?.stringLiteral();

    /// <summary>
    /// CSV columns have a position and no path.
    /// </summary>
    protected override IEnumerable<(IdentifierContext Name, SqlDataTypeExtendedContext DataType, string Path, NumericConstantContext Position)> GetColumns(CsvTableSpecContext context)
        => context.csvTableColumns().csvTableColumnSpec().Select(c => (c.identifier(), c.sqlDataTypeExtended(), (string)null, c.numericConstant()));

    /// <summary>
    /// Reads the options into local settings on each parse, then yields one value array per record.
    /// </summary>
    protected override IEnumerable<object[]> Parse(GlobalState owner, ExecutionOptions executionOptions, object document, string rowPath, ColumnSpec[] columnSpecs)
    {
        string text = GetDocumentText(owner, executionOptions, document);
        // Null delimiters, quote and escape fall back to the reader's defaults below.
        string rowDelimiter = null, columnDelimiter = null, quote = null, escape = null;
        int skip = 0;
        // Without ALLOW, empty lines are skipped; without INCLUDE, there is no header.
        bool allowEmpty = false, includeHeaders = false;

        // Walks the option tokens, each keyword taking its value from a later child.
        for (int i = 0; options != null && i < options.ChildCount; i++)
        {
            // For ROW, COLUMN, QUOTING and ESCAPE the value is read as text from the child two
            // places after the keyword.
            string NextText() => GetText(options.GetChild(i + 2) as ParserRuleContext);

            switch (options.GetChild(i).GetText().ToUpperInvariant())
            {
                case "ROW":       rowDelimiter = NextText(); break;
                case "COLUMN":    columnDelimiter = NextText(); break;
                case "QUOTING":   quote = NextText(); break;
                case "ESCAPE":    escape = NextText(); break;
                // The SKIP count is read from the child right after the keyword.
                case "SKIP":      skip = int.Parse(options.GetChild(i + 1).GetText(), CultureInfo.InvariantCulture); break;
                case "ALLOW":     allowEmpty = true; break;
                case "INCLUDE":   includeHeaders = true; break;
            }
        }

        // The reader knows the usual line breaks; another row delimiter is turned into one.
        if (!string.IsNullOrEmpty(rowDelimiter) && rowDelimiter is not ("\n" or "\r\n" or "\r"))
        {
            // With ROW ';', the text "a,b;c,d" becomes "a,b\nc,d", two records.
            text = text.Replace(rowDelimiter, "\n");
        }

        // Only used to take the default separator, quote and escape.
        var defaults = new CsvReaderOptions();

        // Only the first character of each given delimiter, quote or escape is used.
        var readerOptions =
            new CsvReaderOptions
            {
                HasHeader      = includeHeaders,
                SkipEmptyLines = !allowEmpty,
                Separator      = string.IsNullOrEmpty(columnDelimiter) ? defaults.Separator : columnDelimiter[0],
                Quote          = string.IsNullOrEmpty(quote) ? defaults.Quote : quote[0],
                Escape         = string.IsNullOrEmpty(escape) ? defaults.Escape : escape[0]
            };

        // The reader works on the whole text in memory.
        using var reader = CsvReader.FromText(text, readerOptions);

        // Computed on the first record read, when the header is known.
        int[] indexes = null;

        while (reader.Read())
        {
            // SKIP drops the first N records the reader returns.
            if (skip > 0)
            {
                skip--;
                continue;
            }

            // Header names count only with INCLUDE HEADERS; otherwise columns map by POSITION or
            // by order.
            indexes ??= GetFieldIndexes(columnSpecs, includeHeaders ? reader.Headers.ToArray() : null);

            var record = reader.Current;
            // One value per column, in column order.
            var values = new object[indexes.Length];

            for (int i = 0; i < indexes.Length; i++)
            {
                // A field the record lacks, or a name not in the header, gives null.
                values[i] = indexes[i] >= 0 && indexes[i] < record.FieldCount ? record.GetString(indexes[i]) : null;
            }

            // Values are raw strings; Fetch converts them.
            yield return values;
        }
    }
}

/// <summary>
/// EXCELTABLE: the rows are the rows of the rectangle ("Sheet!A1:D10", or of the first sheet) of a
/// workbook; a column is the cell at its POSITION (from 1) in the rectangle, else the cell of its
/// name in the first row (FIRST ROW CONTAINS COLUMN HEADERS), else its place in the list.
/// </summary>
internal sealed class ExcelTableTree : ParsingTableTree<ExcelTableSpecContext>
{
    /// <summary>
    /// Takes its engine context from the caller and passes it on unchanged.
    /// </summary>
    public ExcelTableTree(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExecutionEnvironment executionEnvironment, QueryPlanState queryPlanState)
        : base(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
    {
    }

    /// <summary>
    /// Address of the cells, such as "Sheet1!A1:D10"; set by GetRowPath during OnExecute.
    /// </summary>
    private string rectangle;

    /// <summary>
    /// With FIRST ROW CONTAINS COLUMN HEADERS, the first row of the range names the columns and
    /// gives no data.
    /// </summary>
    private bool firstRowHeaders;

    /// <summary>
    /// Set when the options contain the empty-row keyword; Parse then skips rows with no value.
    /// </summary>
    private bool skipEmptyRows;

    /// <summary>
    /// Also gives the licence name and the text of error messages.
    /// </summary>
    protected override string TableFunctionName => "exceltable";

    /// <summary>
    /// Excel has no row path; this override only captures the rectangle and options for Parse.
    /// </summary>
    protected override ExpressionContext GetRowPath(ExcelTableSpecContext context)
    {
        // The rectangle is a string constant, so it is fixed for every fetch.
        rectangle       = GetText(context.excelDataRectangle().stringConstant());
        firstRowHeaders = context.excelTableOptions()?.HEADERS().Length > 0;
        skipEmptyRows   = context.excelTableOptions()?.EMPTY_().Length > 0;

        return null;
    }

    /// <summary>
    /// PASSING is required for EXCELTABLE, so the workbook always comes from a value or a file.
    /// </summary>
    protected override PassingSourceOrPathExpressionContext GetPassing(ExcelTableSpecContext context) => context.excelTablePassing().passingSourceOrPathExpression();

    /// <summary>
    /// EXCELTABLE has no literal form.
    /// </summary>
    protected override StringLiteralContext GetLiteral(ExcelTableSpecContext context) => null;

    /// <summary>
    /// Excel columns have a position and no path.
    /// </summary>
    protected override IEnumerable<(IdentifierContext Name, SqlDataTypeExtendedContext DataType, string Path, NumericConstantContext Position)> GetColumns(ExcelTableSpecContext context)
        => context.excelTableColumns().excelTableColumnSpec().Select(c => (c.identifier(), c.sqlDataTypeExtended(), (string)null, c.numericConstant()));

    /// <summary>
    /// Opens the workbook, locates the range and yields one value array per row.
    /// </summary>
    protected override IEnumerable<object[]> Parse(GlobalState owner, ExecutionOptions executionOptions, object document, string rowPath, ColumnSpec[] columnSpecs)
    {
        // Bytes from PASSING FILE or a binary value are used directly; any other value is taken as
        // a file name and read.
        byte[] workbook = document as byte[] ?? File.ReadAllBytes(DataBasicUtility.ConvertToString(owner, executionOptions, document));

        using var package = new ExcelPackage(new MemoryStream(workbook));

        // The last '!' separates the sheet: "Sheet1!A1:D10" gives separator 6, sheet "Sheet1" and
        // address "A1:D10".
        int separator = rectangle?.LastIndexOf('!') ?? -1;
        // Quotes are trimmed, so "'My Sheet'!B2:C3" names sheet "My Sheet"; with no '!' the first
        // sheet is used.
        string sheetName = separator > 0 ? rectangle.Substring(0, separator).Trim('\'') : null;
        string address = separator > 0 ? rectangle.Substring(separator + 1) : rectangle;

        // A sheet name not in the workbook gives null and the error below.
        var sheet = sheetName != null ? package.Workbook.Worksheets[sheetName] : package.Workbook.Worksheets.FirstOrDefault();

        if (sheet == null)
        {
            throw new ValidationException(owner, executionOptions, "itgensql908", $"The workbook has no sheet '{sheetName}'.");
        }

        // Without an address the used area of the sheet is the range; an empty sheet has none and
        // yields no rows.
        var range = string.IsNullOrEmpty(address) ? sheet.Dimension : sheet.Cells[address];

        if (range == null)
        {
            yield break;
        }

        // Computed from the first row of the range.
        int[] indexes = null;

        // Rows run from the first to the last row of the range, inclusive.
        for (int rowNumber = range.Start.Row; rowNumber <= range.End.Row; rowNumber++)
        {
            // For A1:D10 this is 4 cells per row, starting at column A.
            int columnCount = range.End.Column - range.Start.Column + 1;
            var cells = new object[columnCount];

            for (int c = 0; c < columnCount; c++)
            {
                // Cells keep their native values, such as double or DateTime, for Fetch to
                // convert.
                cells[c] = sheet.Cells[rowNumber, range.Start.Column + c].Value;
            }

            // The first row fixes the column mapping; with headers it is consumed as names.
            if (indexes == null)
            {
                // POSITION counts from the rectangle's first column, so POSITION 2 in B2:D5 is
                // column C.
                indexes = GetFieldIndexes(columnSpecs, firstRowHeaders ? cells.Select(c => c?.ToString()).ToArray() : null);

                if (firstRowHeaders)
                {
                    continue;
                }
            }

            // Only rows after the header are checked; a row of nulls and blank strings is dropped.
            if (skipEmptyRows && cells.All(c => c == null || c is string s && string.IsNullOrWhiteSpace(s)))
            {
                continue;
            }

            // Cells outside the range, or names not in the header, give null.
            yield return indexes.Select(index => index >= 0 && index < cells.Length ? cells[index] : null).ToArray();
        }
    }
}

/// <summary>
/// HTMLTABLE: the rows are the nodes the row path (XPath) selects in the page; a column is the
/// text of the node its path selects from the row, else of the child element of its name.
/// </summary>
internal sealed class HtmlTableTree : ParsingTableTree<HtmlTableSpecContext>
{
    /// <summary>
    /// Takes its engine context from the caller and passes it on unchanged.
    /// </summary>
    public HtmlTableTree(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager manager, ExecutionEnvironment executionEnvironment, QueryPlanState queryPlanState)
        : base(owner, executionOptions, sqlExecutionStep, manager, executionEnvironment, queryPlanState)
    {
    }

    /// <summary>
    /// Also gives the licence name and the text of error messages.
    /// </summary>
    protected override string TableFunctionName => "htmltable";

    /// <summary>
    /// The row path is an XPath expression, evaluated per fetch.
    /// </summary>
    protected override ExpressionContext GetRowPath(HtmlTableSpecContext context) => context.expression();

    /// <summary>
    /// Null without a PASSING clause, which makes the base class use the literal.
    /// </summary>
    protected override PassingSourceOrPathExpressionContext GetPassing(HtmlTableSpecContext context) => context.htmlTablePassing()?.passingSourceOrPathExpression();

    /// <summary>
    /// Null without a LITERAL clause.
    /// </summary>
    protected override StringLiteralContext GetLiteral(HtmlTableSpecContext context) => context.htmlTableLiteral()?.stringLiteral();

    /// <summary>
    /// A column's path comes from its optional HTML expression; without one the column's name is
    /// used.
    /// </summary>
    protected override IEnumerable<(IdentifierContext Name, SqlDataTypeExtendedContext DataType, string Path, NumericConstantContext Position)> GetColumns(HtmlTableSpecContext context)
        => context.htmlTableColumns().htmlTableColumnSpec().Select(c => (c.identifier(), c.sqlDataTypeExtended(), GetText(c.htmlTableExpression()?.stringConstant()), (NumericConstantContext)null));

    /// <summary>
    /// Loads the whole page, then yields one value array per selected node.
    /// </summary>
    protected override IEnumerable<object[]> Parse(GlobalState owner, ExecutionOptions executionOptions, object document, string rowPath, ColumnSpec[] columnSpecs)
    {
        // The HTML parser accepts markup that is not well-formed XML.
        var html = new HtmlDocument();

        // Bytes are decoded first, so a file with a byte order mark loads as text.
        html.LoadHtml(GetDocumentText(owner, executionOptions, document));

        // Without a row path, every table row element in the page is a row.
        var rows = html.DocumentNode.SelectNodes(string.IsNullOrEmpty(rowPath) ? "//tr" : rowPath);

        // SelectNodes gives null when nothing matches, which means no rows.
        if (rows == null)
        {
            yield break;
        }

        // Rows are yielded in document order.
        foreach (var row in rows)
        {
            // A column "td" without a path takes the first td child of the row; its text has
            // entities decoded and is trimmed, and a missing node gives null.
            yield return
                columnSpecs
                    .Select(c => (object)(row.SelectSingleNode(c.Path ?? c.Column.Name) is { } node ? HtmlEntity.DeEntitize(node.InnerText)?.Trim() : null))
                    .ToArray();
        }
    }
}
