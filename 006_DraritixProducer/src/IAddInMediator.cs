using System;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer;

/// <summary> The manager for add-ins. </summary>
public interface IAddInMediator
{
    /// <summary> Gets the name of the application. </summary>
    string? GetApplicationName(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Performs an action.
    /// </summary>
    void PerformAction(GlobalState owner, ExecutionOptions executionOptions, string action);

    /// <summary>
    /// Formats an Draritix Query window title..
    /// </summary>
    string? FormatWindowTitle(GlobalState owner, ExecutionOptions executionOptions, string text, string? parameter = null);

    /// <summary>
    /// Handles an unexpected exception.
    /// </summary>
    bool HandleUnexpectedException(GlobalState owner, ExecutionOptions executionOptions, Exception e,
                                   Guid messageId,
                                   bool
                                       askContinue =
                                       false,
                                   string? customErrorMessage =
                                       null,
                                   bool showErrorToUser =
                                       true);

    /// <summary>
    /// Check if the connection is still valid.
    /// </summary>
    bool CheckConnection(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Delete a record in a table.
    /// </summary>
    long? PassthroughDelete(GlobalState owner, ExecutionOptions executionOptions,
                            EntityFieldCollection entityFields,
                            QueryObject queryObject);

    /// <summary>
    /// Execute an SQL action with potentially parameters.
    /// </summary>
    long? PassthroughSqlAction(GlobalState owner, ExecutionOptions executionOptions,
                               string actionSql,
                               ParameterList parameters,
                               string? loggingTableName);

    /// <summary>
    /// Execute an SQL action, only returning a scalar.
    /// </summary>
    T? PassthroughSqlActionScalar<T>(GlobalState owner, ExecutionOptions executionOptions,
                                     string actionSql,
                                     ParameterList parameters);

    /// <summary>
    /// Execute an SQL action, only returning a scalar.
    /// </summary>
    object? PassthroughSqlActionScalar(GlobalState owner, ExecutionOptions executionOptions,
                                       string actionSql,
                                       ParameterList parameters);

    /// <summary>
    /// Execute an SQL action, returning a result set.
    /// </summary>
    ResultSet PassthroughSqlActionTable(GlobalState owner, ExecutionOptions executionOptions,
                                        string actionSql,
                                        ParameterList parameters);
    /// <summary>
    /// Insert a record in a table with the specified <paramref name="values"/>.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions">How to execute a query.</param>
    /// <param name="entityFields">The fields to enumerate for the entity.</param>
    /// <param name="values">The values as specified in the insert options/list.</param>
    InsertResponse PassthroughInsert(GlobalState owner, ExecutionOptions executionOptions,
                                     EntityFieldCollection entityFields,
                                     ParameterList values);

    /// <summary>
    /// Adjust records in a table with the specified <paramref name="values"/>.
    /// </summary>
    long? PassthroughUpdate(GlobalState owner, ExecutionOptions executionOptions,
                            EntityFieldCollection entityFields,
                            QueryObject queryObject,
                            ParameterList values,
                            ResultSet? sourceContext);
}
