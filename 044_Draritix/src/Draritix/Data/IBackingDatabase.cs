using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Sql;

namespace Draritix.Data;

/// <summary>
/// The database behind the data dictionary, which keeps the PSQL functions and procedures and the SQL views that
/// are created in a session, and the queries persisted in the application.
/// </summary>
internal interface IBackingDatabase : IConnectionDataProvider
{
    /// <summary>
    /// Keeps a function, replacing one of the same name.
    /// </summary>
    bool PersistFunction(GlobalState owner, ExecutionOptions executionOptions, PSqlFunctionSpec functionSpec);

    /// <summary>
    /// Keeps a procedure, replacing one of the same name.
    /// </summary>
    bool PersistProcedure(GlobalState owner, ExecutionOptions executionOptions, PSqlProcedureSpec procedureSpec);

    /// <summary>
    /// Keeps a view, replacing one of the same name.
    /// </summary>
    bool PersistSqlView(GlobalState owner, ExecutionOptions executionOptions, SqlViewSpec sqlViewSpec);

    /// <summary>
    /// Removes a function.
    /// </summary>
    bool RemoveFunction(GlobalState owner, ExecutionOptions executionOptions, PSqlFunctionSpec functionSpec);

    /// <summary>
    /// Removes a procedure.
    /// </summary>
    bool RemoveProcedure(GlobalState owner, ExecutionOptions executionOptions, PSqlProcedureSpec procedureSpec);

    /// <summary>
    /// Removes a view.
    /// </summary>
    bool RemoveSqlView(GlobalState owner, ExecutionOptions executionOptions, SqlViewSpec sqlViewSpec);

    /// <summary>
    /// Keeps a query in the application, optionally as a view.
    /// </summary>
    bool PersistInApplication(GlobalState owner, ExecutionOptions executionOptions, string selectStatement, bool includeView);

    /// <summary>
    /// Removes a query from the application, optionally with its view.
    /// </summary>
    bool RemoveFromApplication(GlobalState owner, ExecutionOptions executionOptions, string selectStatement, bool includeView);

    /// <summary>
    /// Refreshes a query kept in the application, optionally with its view.
    /// </summary>
    bool RefreshInApplication(GlobalState owner, ExecutionOptions executionOptions, string selectStatement, bool includeView);

    /// <summary>
    /// The function with the name; null when there is none.
    /// </summary>
    PSqlFunctionSpec GetFunction(GlobalState owner, ExecutionOptions executionOptions, string functionName);

    /// <summary>
    /// The functions kept.
    /// </summary>
    IEnumerable<IDmlObjectSpec> GetFunctions(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// The procedure with the name; null when there is none.
    /// </summary>
    PSqlProcedureSpec GetProcedure(GlobalState owner, ExecutionOptions executionOptions, string procedureName);

    /// <summary>
    /// The procedures kept.
    /// </summary>
    IEnumerable<IDmlObjectSpec> GetProcedures(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// The view with the name; null when there is none.
    /// </summary>
    SqlViewSpec GetSqlView(GlobalState owner, ExecutionOptions executionOptions, string sqlViewName);

    /// <summary>
    /// The views kept.
    /// </summary>
    IEnumerable<IDmlObjectSpec> GetSqlViews(GlobalState owner, ExecutionOptions executionOptions);
}
