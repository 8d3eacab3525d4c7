namespace Draritix.Data.Windows.Providers.WebService
{
    /// <summary>
    /// List of operations at the WebService.
    /// </summary>
    public enum WebServiceActionType
    {
        /// <summary>
        /// None.
        /// </summary>
        None,

        /// <summary>
        /// Initialize.
        /// </summary>
        Initialize,

        /// <summary>
        /// LogOn.
        /// </summary>
        LogOn,

        /// <summary>
        /// Disconnect.
        /// </summary>
        Disconnect,

        /// <summary>
        /// Begintransaction.
        /// </summary>
        BeginTransaction,

        /// <summary>
        /// EndTransaction.
        /// </summary>
        EndTransaction,

        /// <summary>
        /// ExecuteAction.
        /// </summary>
        ExecuteAction,

        /// <summary>
        /// ExecuteActionScalar.
        /// </summary>
        ExecuteActionScalar,

        /// <summary>
        /// ExecuteActionTable.
        /// </summary>
        ExecuteActionTable,

        /// <summary>
        /// SqlAction.
        /// </summary>
        SqlAction,

        /// <summary>
        /// SqlActionScalar.
        /// </summary>
        SqlActionScalar,

        /// <summary>
        /// SqlActionTable.
        /// </summary>
        SqlActionTable,

        /// <summary>
        /// Fetch.
        /// </summary>
        Fetch,

        /// <summary>
        /// FetchYield.
        /// </summary>
        FetchYield,

        /// <summary>
        /// Insert.
        /// </summary>
        Insert,

        /// <summary>
        /// InsertReturnAffectedCount.
        /// </summary>
        InsertReturnAffectedCount,

        /// <summary>
        /// Update.
        /// </summary>
        Update,

        /// <summary>
        /// Delete.
        /// </summary>
        Delete,

        /// <summary>
        /// GetQueryMetadata.
        /// </summary>
        GetQueryMetadata,

        /// <summary>
        /// GetDatabaseMetadata.
        /// </summary>
        GetDatabaseMetadata,

        /// <summary>
        /// GetObjectMetadata.
        /// </summary>
        GetObjectMetadata,

        /// <summary>
        /// GetObjectMetadataCSTR.
        /// </summary>
        GetObjectMetadataCSTR,

        /// <summary>
        /// GetAvailableDatabases.
        /// </summary>
        GetAvailableDatabases,

        /// <summary>
        /// EscapeIdentifier.
        /// </summary>
        EscapeIdentifier,

        /// <summary>
        /// GetPartitions
        /// </summary>
        GetPartitions,

        /// <summary>
        /// SetSelectedPartitions
        /// </summary>
        SetSelectedPartitions,

        /// <summary>
        /// Supports.
        /// </summary>
        Supports,

        /// <summary>
        /// Determine format used.
        /// </summary>
        GetFormat,

        /// <summary>
        /// Get actual and possible data types.
        /// </summary>
        GetDatabaseDataTypeComplete
    }
}
