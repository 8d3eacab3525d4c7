using Draritix.Basics;

using Newtonsoft.Json;

using Npgsql;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Draritix.Data;

/// <summary>
/// Utility to enhance database usage.
/// </summary>
public static class DatabaseUtility
{
    /// <summary>
    /// Error mapping to improve the error messaging.
    /// </summary>
    public class ErrorMapping
    {
        /// <summary>
        /// Fields are set only in the constructor, making each mapping immutable once created.
        /// </summary>
        private readonly string? _constraintName;
        private readonly string? _identificationColumnName;
        private readonly string? _messageCode;
        private readonly string? _messageText;
        private readonly string? _messageHint;
        private readonly bool _businessError;

        /// <summary>
        /// Constraint name used to identify the constraint violation.
        /// </summary>
        public string? ConstraintName => _constraintName;
        /// <summary>
        /// Identification column to pass into the {0} position defined by the message text.
        /// </summary>
        public string? IdentificationColumnName => _identificationColumnName;
        /// <summary>
        /// Message code for the message to present upon the constraint violation.
        /// </summary>
        public string? MessageCode => _messageCode;
        /// <summary>
        /// Message text for the message to present upon the constraint violation.
        /// </summary>
        public string? MessageText => _messageText;
        /// <summary>
        /// Message hint for the message to present upon the constraint violation.
        /// </summary>
        public string? MessageHint => _messageHint;
        /// <summary>
        /// Error with message shown only in development mode (e.g. data model definition).
        /// </summary>
        public bool BusinessError => _businessError;

        /// <summary>
        /// Creates an immutable error mapping.
        /// </summary>
        /// <param name="constraintName">
        /// Constraint name used to identify the constraint violation.
        /// </param>
        /// <param name="identificationColumnName">
        /// Identification column to pass into the {0} position defined by the message text.
        /// </param>
        /// <param name="businessError">
        /// Error with message shown only in development mode (e.g. data model definition).
        /// </param>
        /// <param name="messageCode">
        /// Message code for the message to present upon the constraint violation.
        /// </param>
        /// <param name="messageText">
        /// Message text for the message to present upon the constraint violation.
        /// </param>
        /// <param name="messageHint">
        /// Message hint for the message to present upon the constraint violation.
        /// </param>
        public ErrorMapping(
            string? constraintName,
            string? identificationColumnName,
            bool businessError,
            string? messageCode,
            string? messageText,
            string? messageHint
        )
        {
            _constraintName = constraintName;
            _identificationColumnName = identificationColumnName;
            _businessError = businessError;
            _messageCode = messageCode;
            _messageText = messageText;
            _messageHint = messageHint;
        }
    }

    /// <summary>
    /// Fetch exactly one row from the query object.
    /// </summary>
    /// <param name="owner">         State owning the execution scope.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">
    /// Processing step to report.
    /// </param>
    /// <param name="manager">       Provider manager through which to fetch the row.</param>
    /// <param name="entityFields">           Fields to fetch.</param>
    /// <param name="queryObject">   Fetch selection criteria.</param>
    /// <param name="failedTableNameToMessageCodes">Mapping of the table names to message codes when the fetch fails.</param>
    /// <typeparam name="T">Type of the row definition.</typeparam>
    /// <returns>
    /// Requested row; when there are >1, only the first.
    /// </returns>
    public static async Task<T> FetchSingleRowNotNull<T>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        EntityFieldCollection entityFields,
        QueryObject? queryObject,
        Dictionary<string, string> failedTableNameToMessageCodes
    )
        where T : new()
    {
        // Resolved before the try so the table name is available both for choosing the message
        // code and for annotating any exception.
        var tableName = entityFields.GetFullQualifiedName(owner, executionOptions);

        try
        {
            // A null result means no row matched; the inner fetch already takes the first row when
            // several match, so more than one row never raises an error here.
            var result = await FetchSingleRow<T>(owner, executionOptions, sqlExecutionStep, manager, entityFields, queryObject)
                        .ConfigureAwait(false);

            if (result == null)
            {
                string? messageCode;

                // An empty table name cannot be looked up in the mapping, so it gets its own fixed
                // code; an unmapped table falls back to the generic code.
                if (string.IsNullOrEmpty(tableName))
                {
                    messageCode = "itgendby026";
                }
                else if (!failedTableNameToMessageCodes.TryGetValue(tableName, out messageCode))
                {
                    messageCode = "itgendby001";
                }

                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    messageCode,
                    $"Specific row-retrieval should return exactly one, but no row was returned from '{tableName}'.",
                    null,
                    null,
                    typeof(T).Name
                );
            }

            return result;
        }
        catch (Exception exception)
        {
            // Also runs for the "no row" exception thrown just above, so that error carries the
            // table name and query as well; AddOrKeep leaves earlier values for the same key in
            // place.
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-database-utility-fetch1nn-table-name", tableName);
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-database-utility-fetch1nn-query-object", queryObject?.ToString());

            throw;
        }
    }

    /// <summary>
    /// Fetch exactly one row from the query object.
    /// </summary>
    /// <param name="owner">         State owning the execution scope.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">
    /// Processing step to report.
    /// </param>
    /// <param name="manager">       Provider manager through which to fetch the row.</param>
    /// <param name="entityFields">           Fields to fetch.</param>
    /// <param name="queryObject">   Fetch selection criteria.</param>
    /// <typeparam name="T">Type of the row definition.</typeparam>
    /// <returns>
    /// Requested row; when there are >1, only the first.
    /// </returns>
    public static Task<T> FetchSingleRow<T>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        EntityFieldCollection? entityFields,
        QueryObject? queryObject
    )
        where T : new()
    {
        try
        {
            ObjectDefinition? sourceObjectDefinition = null;

            // The single-row fetch passes no parameters and relies on the query object alone for
            // selection.
            var rows = manager.Fetch(
                owner,
                executionOptions,
                sqlExecutionStep,
                entityFields,
                queryObject,
                null,
                true,
                false,
                0,
                false,
                null
            )
                                     ?.MapTo<T>(owner, executionOptions, sourceObjectDefinition, entityFields);

            // A null row set and an empty one both give default(T), which is null for reference
            // types.
            var result = rows != null ? rows.FirstOrDefault() : default;

            // The work runs synchronously; the result is only wrapped in a completed task.
            return Task.FromResult(result);
        }
        catch (Exception exception)
        {
            if (entityFields != null)
            {
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-database-utility-fetch1-table-name", entityFields.GetFullQualifiedName(owner, executionOptions));
            }

            if (queryObject != null)
            {
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-database-utility-fetch1-query-object", queryObject.ToString());
            }

            throw;
        }
    }

    /// <summary>
    /// Turns a database failure into a mapped business or system exception when the violated
    /// constraint has a mapping; every other failure is returned unchanged and marked as
    /// cloud-internal.
    /// </summary>
    private static Exception ToException(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        Exception     exception,
        ParameterList? parameters,
        QueryObject?  queryObject,
        Dictionary<string, ErrorMapping> errorMappings
    )
    {
        try
        {
            Exception? newException;

            if (exception is PostgresException postgresException)
            {
                var constraintName = postgresException.ConstraintName;

                // Only PostgreSQL errors that name a constraint can be mapped; other database
                // errors take the cloud-internal path below.
                if (!string.IsNullOrEmpty(constraintName))
                {
                    if (errorMappings.TryGetValue(constraintName, out var errorMapping))
                    {
                        // The identification value is read from the parameters by column name;
                        // without parameters, as with Delete and InsertBulk, it stays null and the
                        // {0} placeholder is filled with null.
                        var identificationColumnValue = !string.IsNullOrEmpty(errorMapping.IdentificationColumnName) && parameters != null
                                                            ? parameters.GetValueOrDefault<string>(
                                                                owner,
                                                                executionOptions,
                                                                errorMapping.IdentificationColumnName
                                                            )
                                                            : null;

                        // Text starting with "fenladex_" is a translation key and is translated
                        // first, so a {0} in the translated text is filled as well.
                        var localMessageText = errorMapping.MessageText?.StartsWith("fenladex_") ?? false
                                            ? ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, errorMapping.MessageText)
                                            : errorMapping.MessageText;

                        if (localMessageText?.Contains("{0}") == true)
                        {
                            // Formatting happens only when the text contains {0}, so text with
                            // literal braces but no placeholder is left untouched.
                            localMessageText = StringifyFormat.FormatSafe(localMessageText, identificationColumnValue);
                        }

                        var localMessageHint = errorMapping.MessageHint?.StartsWith("fenladex_") ?? false
                                            ? ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, errorMapping.MessageHint)
                                            : errorMapping.MessageHint;

                        if (localMessageHint?.Contains("{0}") == true)
                        {
                            localMessageHint = StringifyFormat.FormatSafe(localMessageHint, identificationColumnValue);
                        }

                        // The mapping decides the exception type: a business error becomes a
                        // validation error, anything else a system error. Both wrap the original
                        // exception as the inner exception.
                        if (errorMapping.BusinessError)
                        {
                            newException = new ValidationException(
                                owner,
                                executionOptions,
                                errorMapping.MessageCode,
                                localMessageText,
                                localMessageHint,
                                null,
                                identificationColumnValue,
                                exception
                            );
                        }
                        else
                        {
                            newException = new DraritixSystemException(
                                owner,
                                executionOptions,
                                errorMapping.MessageCode,
                                localMessageText,
                                localMessageHint,
                                null,
                                identificationColumnValue,
                                exception
                            );
                        }
                    }
                    else
                    {
                        // The original exception object is reused, so the flag is added to the
                        // caller's exception itself.
                        newException = exception;
                        newException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-is-cloud-internal", true);
                    }
                }
                else
                {
                    newException = exception;
                    newException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-is-cloud-internal", true);
                }
            }
            else
            {
                newException = exception;
                newException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-is-cloud-internal", true);
            }

            // The query and parameters are attached to whichever exception is returned, mapped or
            // original.
            if (queryObject != null)
            {
                newException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-database-utility-to-exception-query-object", queryObject.ToString());
            }

            if (parameters != null)
            {
                newException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-database-utility-to-exception-parameters", parameters.ToString());
            }

            return newException;
        }
        catch (Exception exceptionInternal)
        {
            if (queryObject != null)
            {
                exceptionInternal.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-database-utility-to-exception-query-object", queryObject.ToString());
            }

            if (parameters != null)
            {
                exceptionInternal.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-database-utility-to-exception-parameters", parameters.ToString());
            }

            if (exception != null)
            {
                exceptionInternal.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-database-utility-to-exception-exception", exception.ToString());
            }

            throw;
        }
    }

    /// <summary>
    /// Deletes the current values in the set that are not maintained.
    /// </summary>
    /// <param name="owner">State owning the execution scope.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">
    /// Processing step to report.
    /// </param>
    /// <param name="manager">Provider manager executing the task.</param>
    /// <param name="entityFields">Meta-data of the object used.</param>
    /// <param name="queryObject">QueryObject for which the delta update is required.</param>
    /// <param name="errorMappings">Exception to message code mappings.</param>
    public static long Delete(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        EntityFieldCollection? entityFields,
        QueryObject? queryObject,
        Dictionary<string, ErrorMapping> errorMappings
    )
    {
        try
        {
            // Any failure goes through the constraint mapping; Delete has no parameters, so a
            // mapped message can only use the query object's context.
            return manager.Delete(owner, executionOptions, sqlExecutionStep, entityFields, queryObject);
        }
        catch (Exception exception)
        {
            throw ToException(owner, executionOptions, sqlExecutionStep, manager, exception, null, queryObject, errorMappings);
        }
    }

    /// <summary>
    /// Inserts the ResultSet into the source, taking care of the constraints.
    /// </summary>
    /// <param name="owner">State owning the execution scope.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">
    /// Processing step to report.
    /// </param>
    /// <param name="manager">Provider manager executing the task.</param>
    /// <param name="entityFields">Meta-data of the object used.</param>
    /// <param name="parameters">Values to insert.</param>
    /// <param name="errorMappings">Exception to message code mappings.</param>
    /// <returns>
    /// Response of the insert operation.
    /// </returns>
    public static InsertResponse Insert(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        EntityFieldCollection? entityFields,
        ParameterList? parameters,
        Dictionary<string, ErrorMapping> errorMappings
    )
    {
        try
        {
            return manager.InsertQueryWithAffectedCount(owner, executionOptions, sqlExecutionStep, entityFields, parameters, null, null, null);
        }
        catch (Exception exception)
        {
            throw ToException(owner, executionOptions, sqlExecutionStep, manager, exception, parameters, null, errorMappings);
        }
    }

    /// <summary>
    /// Inserts the ResultSet into the source, taking care of the constraints.
    /// </summary>
    /// <param name="owner">State owning the execution scope.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">
    /// Processing step to report.
    /// </param>
    /// <param name="manager">Provider manager executing the task.</param>
    /// <param name="entityFields">Meta-data of the object used.</param>
    /// <param name="parameters">Values to insert.</param>
    /// <param name="errorMappings">Exception to message code mappings.</param>
    /// <returns>
    /// Response of the insert operation.
    /// </returns>
    public static InsertResponse InsertQueryWithAffectedCount(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        EntityFieldCollection? entityFields,
        ParameterList? parameters,
        Dictionary<string, ErrorMapping> errorMappings
    )
    {
        try
        {
            return manager.InsertQueryWithAffectedCount(owner, executionOptions, sqlExecutionStep, entityFields, parameters, null, null, null);
        }
        catch (Exception exception)
        {
            throw ToException(owner, executionOptions, sqlExecutionStep, manager, exception, parameters, null, errorMappings);
        }
    }

    /// <summary>
    /// Insert the ResultSet into the source, taking care of the constraints by inserting in batches and doing a retry in the event of an exception
    /// </summary>
    /// <param name="owner">State owning the execution scope.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">
    /// Processing step to report.
    /// </param>
    /// <param name="manager">Provider manager executing the task.</param>
    /// <param name="entityFields">Meta-data of the object used.</param>
    /// <param name="inputResultSet">ResultSet to insert.</param>
    /// <param name="maxBatchRetryCount">The maximum number of times to retry a batch that has failed.</param>
    /// <param name="retryBatchIntervalMs">Interval, in milliseconds, to sleep before doing a retry.</param>
    /// <param name="retryMaxBatchAcceptableFailedRows">The maximum number of rows that can fail per a batch.</param>
    /// <param name="errorMappings">Exception to message code mappings.</param>
    /// <returns>
    /// Response of the insert operation.
    /// </returns>
    public static InsertResponse InsertBulk(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        EntityFieldCollection? entityFields,
        ResultSet? inputResultSet,
        int         maxBatchRetryCount,
        int         retryBatchIntervalMs,
        long        retryMaxBatchAcceptableFailedRows,
        Dictionary<string, ErrorMapping> errorMappings
    )
    {
        try
        {
            // The step argument is not forwarded to the manager and is only used for error
            // mapping; retry and batch limits are handled by the manager.
            return manager.InsertBulk(
                owner,
                executionOptions,
                null,
                entityFields,
                inputResultSet,
                null,
                null,
                maxBatchRetryCount,
                retryBatchIntervalMs,
                retryMaxBatchAcceptableFailedRows
            );
        }
        catch (Exception exception)
        {
            throw ToException(owner, executionOptions, sqlExecutionStep, manager, exception, null, null, errorMappings);
        }
    }
    
    /// <summary>
    /// Updates the rows in the database.
    /// </summary>
    /// <param name="owner">State owning the execution scope.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">
    /// Processing step to report.
    /// </param>
    /// <param name="manager">Provider manager executing the task.</param>
    /// <param name="entityFields">Meta-data of the object used.</param>
    /// <param name="parameters">The values to update.</param>
    /// <param name="queryObject">Object defining which rows to update.</param>
    /// <param name="errorMappings">Exception to message code mappings.</param>
    public static long Update(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        EntityFieldCollection?  entityFields,
        ParameterList? parameters,
        QueryObject? queryObject,
        Dictionary<string, ErrorMapping> errorMappings
    )
    {
        try
        {
            // The checks run inside the try, so these errors also pass through ToException; their
            // type is not PostgresException, so they come back unchanged, only flagged as
            // cloud-internal.
            if (manager == null) throw new DraritixSystemException(owner, executionOptions, "itgendby024", "Missing provider manager.");
            if (entityFields == null) throw new DraritixSystemException(owner, executionOptions, "itgendby020", "Missing entity fields.");
            // Empty collections are rejected with their own codes, separate from null, so the two
            // cases can be told apart.
            if (!entityFields.Any()) throw new DraritixSystemException(owner, executionOptions, "itgendby021", "Missing entity fields.");
            if (parameters == null) throw new DraritixSystemException(owner, executionOptions, "itgendby022", "Missing parameter values.");
            if (!parameters.Any()) throw new DraritixSystemException(owner, executionOptions, "itgendby023", "Missing parameter values.");

            ResultSet? sourceResultSet = null;

            return manager.Update(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, sourceResultSet);
        }
        catch (Exception exception)
        {
            throw ToException(owner, executionOptions, sqlExecutionStep, manager, exception, parameters, null, errorMappings);
        }
    }

    /// <summary>
    /// Fetch all rows from the query object.
    /// </summary>
    /// <param name="owner">State owning the execution scope.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">
    /// Processing step to report.
    /// </param>
    /// <param name="manager">            Provider manager through which to fetch the row.</param>
    /// <param name="sourceObjectDefinition">ObjectDefinition of the source that requested to provide data.</param>
    /// <param name="entityFields">            Fields to fetch.</param>
    /// <param name="parameters">     Fetch selection criteria.</param>
    /// <param name="queryObject">    Object to use as a persistence storage.</param>
    /// <typeparam name="T">          Type of the row definition.</typeparam>
    /// <returns>
    /// Requested rows; empty when none are available.
    /// </returns>
    public static IEnumerable<T> FetchRows<T>(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IProviderManager manager,
        ObjectDefinition sourceObjectDefinition,
        EntityFieldCollection? entityFields,
        ParameterList? parameters,
        QueryObject? queryObject
        )
        where T : new()
    {
        // Unlike FetchSingleRow, this passes the parameters and uses the final flag set to true; a
        // null result becomes an empty array, so callers never receive null.
        return manager.Fetch(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, false, false, 0, true, null)
                      ?.MapTo<T>(owner, executionOptions, sourceObjectDefinition, entityFields)
                    ?? Array.Empty<T>();
    }
}
