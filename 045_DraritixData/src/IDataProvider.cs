using System;
using System.Collections.Generic;

namespace Draritix.Data {
    /// <summary>
    /// An Unified Data Access provider to be hosted by the DraritixUnifiedDataProvider.
    /// </summary>
    public interface IDataProvider {
        /// <summary>
        /// Used as a constructor of a Unified Data Access provider.
        /// </summary>
        /// <param name="manager">Current for the host loaded IProviderManager.</param>
        /// <param name="attributes">Attributes of the registration.</param>
        void Initialize(IProviderManager manager, Dictionary<String, Object> attributes);
        /// <summary>
        /// Used as destructor of the Unified Data Access provider.
        /// </summary>
        void Uninitialize();
       
        /// <summary>
        /// Data provider name, for exampele 'OLEDB' or 'OmniDataArchive'.
        /// </summary>
        String Name { get; }
        /// <summary>
        /// Open of the the underlying connection with the DBMS or external system.
        /// </summary>
        void Open();
        /// <summary>
        /// Close of the underlying connection with the DBMS or external system.
        /// </summary>
        void Close();
        /// <summary>
        /// Used to re-establish the connection state in the data provider with the internal cache
        /// after asynchronous disconnect has happened.
        /// </summary>
        void ReInitializeConnection();

        // Functions related to actions on servers (write operations).
        /// <summary>
        /// Transaction start.
        /// </summary>
        /// <returns>Indicator of succesful completion of the action.</returns>
        ActionResultStatus BeginTransaction();
        /// <summary>
        /// Transaction end.
        /// </summary>
        /// <param name="transactionCompletion">Commit or Rollback?</param>
        /// <returns>Indicator of succesful completion of the action.</returns>
        ActionResultStatus EndTransaction(TransactionCompletion transactionCompletion);
        /// <summary>
        /// Execute an action being a SQL language dependent string with parameters.
        /// </summary>
        /// <param name="action">SQL command to be executed.</param>
        /// <param name="parameters">Created parameters for that SQL command.</param>
        /// <param name="result">Result of the execution.</param>
        /// <returns>Indicator of succesful completion of the action.</returns>
        ActionResultStatus ExecuteAction(String action,ParameterList parameters,out Int32 result);
        /// <summary>
        /// Execute an action with a scalar result being a SQL language dependent string with parameters.
        /// </summary>
        /// <param name="action">SQL command to be executed.</param>
        /// <param name="parameters">Created parameters for that SQL command.</param>
        /// <param name="result">Result of the execution.</param>
        /// <returns>Indicator of succesful completion of the action.</returns>
        ActionResultStatus ExecuteScalar(String action, ParameterList parameters, out Object result);
        /// <summary>
        /// Execute an action with a set of resulting records being a SQL language dependent string with parameters.
        /// </summary>
        /// <param name="action">SQL command to be executed.</param>
        /// <param name="parameters">Created parameters for that SQL command.</param>
        /// <param name="result">Result of the execution in a set of records.</param>
        /// <returns>Indicator of succesful completion of the action.</returns>
        ActionResultStatus ExecuteTable(String action, ParameterList parameters, out ResultSet result);

        // Functions related to filtered (select) actions on servers (read operations).

        /// <summary>
        /// Fetch the rows of the underlying database.
        /// </summary>
        /// <param name="entityFields">Fields for which data is needed.</param>
        /// <param name="filterObject">Filtering to be applied.</param>
        /// <param name="fetchSingle">Fetch only a single row (for 1-N or 1-1 relationships).</param>
        /// <param name="fetchCountFirst">Fetch count first to provide in result set.</param>
        /// <param name="pagingSteps">Size of the step for the paging method while fetching all records.</param>
        /// <param name="fetchCount">Fetch the count as well.</param>
        /// <param name="result">Result in a resultset.</param>
        /// <param name="totalNumberOfRows">Total number of fetched rows.</param>
        /// <returns>Indicator of succesful completion of the action.</returns>
        ActionResultStatus Fetch(
                EntityFieldCollection entityFields,
                FilterObject filterObject,
                Boolean fetchSingle,
                Boolean fetchCountFirst,
                Int32 pagingSteps,
                Boolean fetchCount,
                out ResultSet result,
                out Int32 totalNumberOfRows);

        /// <summary>
        /// Create a new record.
        /// </summary>
        /// <param name="entityFields">Fields for which data needs to be inserted.</param>
        /// <param name="values">Parameter list with values in <code>entityFields</code> order.</param>
        /// <param name="result">Returned result of the insert execution.</param>
        /// <returns>Indicator of succesful completion of the action.</returns>
        ActionResultStatus Insert(EntityFieldCollection entityFields, ParameterList values, out Decimal? result);
        /// <summary>
        /// Create a new record.
        /// </summary>
        /// <param name="entityFields">Fields for which data needs to be inserted.</param>
        /// <param name="values">Parameter list with values in <code>entityFields</code> order.</param>
        /// <param name="result">Returned affected count of the insert execution.</param>
        /// <returns>Indicator of succesful completion of the action.</returns>
        ActionResultStatus InsertReturnAffectedCount(EntityFieldCollection entityFields, ParameterList values, out Int32 result);
        /// <summary>
        /// Update one or more records under filter.
        /// </summary>
        /// <param name="entityFields">Updated entity fields.</param>
        /// <param name="filterObject">Filtering of the records to be updated.</param>
        /// <param name="values">Parameter list with values in <code>entityFields</code> order.</param>
        /// <param name="result">Returned affected count of the update execution.</param>
        /// <returns>Indicator of succesful completion of the action.</returns>
        ActionResultStatus Update(EntityFieldCollection entityFields, FilterObject filterObject, ParameterList values, out Int32 result);
        /// <summary>
        /// Delete one or more records under filter.
        /// </summary>
        /// <param name="entityFields">Deleted entity fields.</param>
        /// <param name="filterObject">Filtering of the records to be deleted.</param>
        /// <param name="result">Returned affected count of the delete execution.</param>
        /// <returns>Indicator of succesful completion of the action.</returns>
        ActionResultStatus Delete(EntityFieldCollection entityFields, FilterObject filterObject, out Int32 result);

        /// <summary>
        /// Execute SQL action by passing it through to the data provider.
        /// </summary>
        /// <param name="actionSql">SQL to be executed with appropriate paramater markers.</param>
        /// <param name="parameters">Data for parameters.</param>
        /// <param name="result">Affected count of the SQL action.</param>
        /// <returns>Indicator of succesful completion of the action.</returns>
        ActionResultStatus PassthroughSqlAction(String actionSql, ParameterList parameters, out Int32 result);
        /// <summary>
        /// Execute SQL action with a scalar result by passing it through to the data provider.
        /// </summary>
        /// <param name="actionSql">SQL to be executed with appropriate paramater markers.</param>
        /// <param name="parameters">Data for parameters.</param>
        /// <param name="result">Affected count of the SQL action.</param>
        /// <returns>Indicator of succesful completion of the action.</returns>
        ActionResultStatus PassthroughSqlActionScalar(String actionSql, ParameterList parameters, out Object result);
        /// <summary>
        /// Execute SQL action with a result set by passing it through to the data provider.
        /// </summary>
        /// <param name="actionSql">SQL to be executed with appropriate paramater markers.</param>
        /// <param name="parameters">Data for parameters.</param>
        /// <param name="result">Result of the execution in a set of records.</param>
        /// <returns>Indicator of succesful completion of the action.</returns>
        ActionResultStatus PassthroughSqlActionTable(String actionSql, ParameterList parameters, out ResultSet result);

        /// <summary>
        /// Get metadata of the resulting query from the data provider.
        /// </summary>
        /// <param name="baseObject">If not <code>null</code>, use <code>SELECT * FROM &lt;baseObject&gt;</code> instead of <code>actionSql</code>.</param>
        /// <param name="actionSql">Used when <code>baseObject</code> is <code>null</code>.</param>
        /// <param name="parameters">Used when <code>baseObject</code> is <code>null</code>.</param>
        /// <param name="result">Result of the execution in a list of field definitions.</param>
        /// <returns>Indicator of succesful completion of the action.</returns>
        ActionResultStatus GetQueryMetadata(string baseObject, string actionSql, ParameterList parameters, out List<FieldDefinition> result);
    }
}
