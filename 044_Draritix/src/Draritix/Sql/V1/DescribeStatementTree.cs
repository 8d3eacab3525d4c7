namespace Draritix.Sql.V1;

using Antlr4.Runtime;

using Draritix.Basics;
using Draritix.Data;

/// <summary>
/// Describe statement of the parser tree.
/// </summary>
/// <remarks>
/// The describe statement lists the columns of the select or table it is handed, without the select being executed:
///      DESCRIBE SELECT ...
///      DESCRIBE <table>
/// The query is prepared into a description of the fetch, not a fetch of data.
/// </remarks>
internal class DescribeStatementTree : QueryTree<DraritixSQL.DescribeStatementContext>
{
    /// <summary>
    /// Description given to the step of executing the select that is described.
    /// </summary>
    internal const string DescribedStatementStepDescription = "Described statement";

    private const int MAXIMUM_TEXT_LENGTH = 4000;

    private QueryTree selectTree;

    private string selectText;

    /// <summary>
    /// Prepares or resolves the specification of a describe statement.
    /// </summary>
    /// <param name="owner">Owners registrar and invocation count in the container.</param>
    /// <param name="executionOptions">Options for data retrieval.</param>
    /// <param name="sqlExecutionStep">Object belonging to this step of execution.</param>
    /// <param name="manager">Object to retrieve the various providers from, used at the execution of the statement.</param>
    /// <param name="executionEnvironment">Environment for the execution work.</param>
    /// <param name="queryPlanState">State per query.</param>
    public DescribeStatementTree(
        GlobalState owner
    ,   ExecutionOptions executionOptions
    ,   SqlExecutionStep sqlExecutionStep
    ,   IProviderManager manager
    ,   ExecutionEnvironment executionEnvironment
    ,   QueryPlanState queryPlanState
    )
        : base(
            owner
        ,   executionOptions
        ,   sqlExecutionStep
        ,   manager
        ,   executionEnvironment
        ,   queryPlanState
        )
    {
    }

    /// <summary>
    /// Prepares the specification of a describe statement.
    /// </summary>
    /// <param name="owner">Owners registrar and invocation count in the container.</param>
    /// <param name="executionOptions">Options for data retrieval.</param>
    /// <param name="sqlExecutionStep">Execution step of the statement itself, wider than the one executing the select.</param>
    /// <param name="input">Data about the statement.</param>
    protected override QueryTree<DraritixSQL.DescribeStatementContext> OnPrepare(
        GlobalState                         owner
    ,   ExecutionOptions                    executionOptions
    ,   SqlExecutionStep                    sqlExecutionStep
    ,   DraritixSQL.DescribeStatementContext input)
    {
        //
        // Either the described object is spelled out as a select or it is named as a table, which then is described like a select over that table.
        //
        var selectStatementContext
            = input.selectStatement();

        if (selectStatementContext is null)
        {
            var tableText
                = input.tableOrFunctionSpecWithRotator()?.GetOriginalText();

            if (string.IsNullOrWhiteSpace(tableText))
            {
                throw new DraritixSystemException(
                    owner
                ,   executionOptions
                ,   "itgenqte019"
                ,   "The describe statement names neither a select nor a table."
                );
            }

            selectStatementContext
                = ParseSelectFrom(
                    owner
                ,   executionOptions
                ,   tableText
                );
        }

        selectText
            = selectStatementContext.GetOriginalText();

        selectTree
            = QueryTree.CreateFrom(
                owner
            ,   executionOptions
            ,   sqlExecutionStep
            ,   Manager
            ,   selectStatementContext
            ,   ExecutionEnvironment
            ,   QueryPlanState
            ,   null);
        return this;
    }

    /// <summary>
    /// Parses the described table as if the table were spelled out in a select.
    /// </summary>
    private static DraritixSQL.SelectStatementContext ParseSelectFrom(
        GlobalState     owner
    ,   ExecutionOptions    executionOptions
    ,   string? tableText)
    {
        var result
            = new DraritixSQL(
                    new CancellableTokenStream(
                        new DraritixSQLTokens(
                            new AntlrInputStream($"select * from {tableText}"))
                            {
                                MaximumNesting = 1000
                            }
                    ,   executionOptions.CancellationToken
                        )
                );

        result.CancellationToken = executionOptions.CancellationToken;

        var context
            = result.selectStatement();

        if (context is null
        ||  result.NumberOfSyntaxErrors > 0)
        {
            throw new DraritixSystemException(
                owner
            ,   executionOptions
            ,   "itgenqte020"
            ,   $"The table '{tableText}' of the describe statement could not be read as the source of a select.");
        }

        return context;
    }

    /// <summary>
    /// Executes the provision of a result set.
    /// </summary>
    /// <param name="owner">Owners registrar and invocation count in the container.</param>
    /// <param name="executionOptions">Options for data retrieval.</param>
    /// <param name="sqlExecutionStep">Execution step of the statement itself, wider than the one of preparing the select.</param>
    /// <param name="sparseArrayPool">Pool of sparse arrays.</param>
    /// <param name="parameters">Global parameters available for substitution. All values in here have <see cref="ParameterObject{TValue}.AllReferences"/> equal to <code>true</code> so those are used for all parts.</param>
    /// <param name="additionalFilters">Objects of class <see cref="QueryObject"/> to be added by an enclosing query in order to push either filters or path fetches.</param>
    /// <param name="expressionParser">Parser for expressions to be used during execution, e.g. to implement macro's.</param>
    /// <param name="queryStatePerExecution">State per query execution.</param>
    protected override FirehoseResultSet OnExecute(
        GlobalState         owner
    ,   ExecutionOptions    executionOptions
    ,   SqlExecutionStep    sqlExecutionStep
    ,   SparseArrayPool sparseArrayPool
    ,   ParameterList   parameters
    ,   QueryObject?    additionalFilters
    ,   ExpressionParser expressionParser
    ,   IQueryStatePerExecution? queryStatePerExecution
    )
    {
        var result
            = new FirehoseResultSet(
                owner
            ,   executionOptions
            ,   Manager
            ,   null
            ,   GetFields(owner, executionOptions)
            ,   (
                _owner
            ,   _executionOptions
            ,   _sqlExecutionStep
            ,   _sparseArrayPool
            ,   _queryStatePerExecution
            ,   _outerRow
            ,   _pSqlVariableRow
            ,   _oldNewTriggerFields
            ,   _oldTriggerRow
            ,   _newTriggerRow
            ,   _sourceTriggerFields
            ,   _sourceTriggerRow
            ) =>
                {
                    return
                        Fetch(
                            _owner
                        ,   _executionOptions
                        ,   _sqlExecutionStep
                        ,   _sparseArrayPool
                        ,   parameters
                        ).ToAsyncEnumerable();
            }
            ,   "Describe"
            ,   false, null, null
            );

        return result;
    }

    /// <summary>
    /// Describes the columns of the result set: the position, name, type, length, precision, scale, nullability, label and description of each column.
    /// </summary>
    /// <param name="owner">Owners registrar and invocation count in the container.</param>
    /// <param name="executionOptions">Options for data retrieval.</param>
    private static SqlColumnDefinitionCollection GetFields(
        GlobalState     owner
    ,   ExecutionOptions    executionOptions)
    {
        var columns
            = new List<DatabaseColumn>
                {
                    Column(owner, executionOptions, 0, "POSITION",    "int32",   "int32",        null, "Position of the column in the result, starting at 1.")
                ,   Column(owner, executionOptions, 1, "COLUMN_NAME", "string",  "varchar2", 240,  "Name of the column, as a select answers it.")
                ,   Column(owner, executionOptions, 2, "DATA_TYPE",   "string",  "varchar2", 60,   "Data type of the column in Draritix UniversalSQL, such as int64, varchar2 or datetime.")
                ,   Column(owner, executionOptions, 3, "LENGTH",      "int32",   "int32",        null, "Largest number of characters of a text; empty where not known.")
                ,   Column(owner, executionOptions, 4, "PRECISION",   "int16",   "int16",        null, "Number of digits of a number; empty where not known.")
                ,   Column(owner, executionOptions, 5, "SCALE",       "int16",   "int16",        null, "Number of digits after the decimal separator of a number; empty where not known.")
                ,   Column(owner, executionOptions, 6, "NULLABLE",    "boolean", "boolean",      null, "Whether the column can be empty.")
                ,   Column(owner, executionOptions, 7, "LABEL",       "string",  "varchar2", 240,  "Label of the column for a person, where the data container declares one.")
                ,   Column(owner, executionOptions, 8, "DOCUMENTATION","string", "varchar2", MAXIMUM_TEXT_LENGTH, "Description of the column, where the data container declares one.")
                };

        return new
                SqlColumnDefinitionCollection(
                    owner
                ,   executionOptions
                ,   columns);
    }

    /// <summary>
    /// Accounts a column of the result.
    /// </summary>
    private static DatabaseColumn Column(
        GlobalState     owner
    ,   ExecutionOptions    executionOptions
    ,   int             position
    ,   string          name
    ,   string          dotnetDataType
    ,   string          databaseDataType
    ,   int?            length
    ,   string          documentation)
    {
        return
            new DatabaseColumn(
                owner
            ,   executionOptions
            ,   position
            ,   name
            ,   dotnetDataType
            ,   databaseDataType
            ,   length
            ,   true
            ,   documentation)
            {
                Nullable      = true,
                UserChangeable = false
            };
    }

    /// <summary>
    /// Fetches a row for each column of the described select.
    /// </summary>
    /// <remarks>
    /// The select that is described is never executed: its query plan is prepared, a plan that then is discarded.
    /// </remarks>
    private IEnumerable<ISparseArray> Fetch(
        GlobalState          owner
    ,   ExecutionOptions     executionOptions
    ,   SqlExecutionStep     sqlExecutionStep
    ,   SparseArrayPool  sparseArrayPool
    ,   ParameterList    parameters
    )
    {
        if (selectTree is null)
        {
            throw new DraritixSystemException(
                owner
            ,   executionOptions
            ,   "itgenqte021"
            ,   "The select of a describe statement was not prepared.");
        }

        var describedStatementStep
            = new SqlExecutionStep(
                owner
                ,   executionOptions
                ,   sqlExecutionStep
                ,   DescribedStatementStepDescription
                ,   Cut(selectText), null, null, null, null, null, null, null, null, null);

        //
        // The account is built when the enumeration starts and not when it is opened: a statement that is never enumerated is also never accounted.
        //
        List<object?[]> rows = [];

        try
        {
            var selectQueryPlan
                = QueryPlan.CreateFrom(
                    owner
                    ,   executionOptions
                    ,   describedStatementStep
                    ,   selectTree!
                    ,   Manager
                    ,   parameters!
                    ,   null
                    ,   QueryPlanState
                    ,   null);

            //
            // The described columns are the columns the select answers, found by preparing the plan of the select.
            //
            var columns
                = selectQueryPlan.GetFields(
                    owner
                    ,   executionOptions
                    ,   describedStatementStep);

            var position = 1;
            foreach (var column in columns)
            {
                rows.Add(
                    [
                        position++
                    ,   column.Name
                    ,   string.IsNullOrEmpty(column.DatabaseDataType) ? column.DotnetDataType : column.DatabaseDataType
                    ,   column.MaximumLengthCharacters
                    ,   column.Precision
                    ,   column.Scale
                    ,   column.NullableDefaulted
                    ,   string.IsNullOrEmpty(column.LabelSingular) ? null : Helpers.Translations.GetTranslation(owner, executionOptions, column.LabelSingular)?.Trim()
                    ,   Cut(string.IsNullOrEmpty(column.Documentation) ? null : Helpers.Translations.GetTranslation(owner, executionOptions, column.Documentation)?.Trim())
                    ]);
            }
        }
        finally
        {
            describedStatementStep.End(
                owner
            ,   executionOptions
            ,   null
            ,   0L, null, null, null, null);
        }

        foreach (var row in rows)
        {
            yield
                return
                    SparseArray.CreateWithPooling(
                        owner
                    ,   executionOptions
                    ,   row.Length
                    ,   sparseArrayPool
                    ,   row.AsSpan());
        }
    }

    /// <summary>
    /// Keeps <paramref name="text"/> at most <see cref="MAXIMUM_TEXT_LENGTH"/> characters long, with an ellipsis where it was cut.
    /// </summary>
    private static string? Cut(string? text)
    {
        return text?.CutOutWithEllipsis(MAXIMUM_TEXT_LENGTH);
    }
}
