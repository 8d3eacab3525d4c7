using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// What the providers and the SQL engine ask of the session: opening on demand, the log on of the application, the
/// recording of interactions, the limits of the application and the names of objects as a client gives them.
/// </summary>
public partial class ConnectionManager
{
    private bool writeInteractions;
    private IObjectNameMapper objectNameMapper;

    /// <summary>
    /// Whether a provider may open the closed manager before it runs a statement; off unless the application sets it.
    /// </summary>
    public bool AutoOpen { get; set; }

    /// <summary>
    /// Whether the session carries an application-level log on that a rebuilt database session must get again: this
    /// manager logs on per data container with the credentials of its provider only, so there is none to re-apply.
    /// </summary>
    public bool HasApplicationLogOn => false;

    /// <summary>
    /// Applies the application-level log on of the session again; without one (<see cref="HasApplicationLogOn"/>)
    /// there is nothing to do.
    /// </summary>
    public void RecoverApplicationLogOn(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        DraritixTrace.WriteLine(owner, executionOptions, "The session has no application-level log on to re-apply.", "itgencmr070", LoggingLevel.Debug);
    }

    /// <summary>
    /// Whether the interactions of the user are recorded in the database.
    /// </summary>
    public bool GetWriteInteractions(GlobalState owner, ExecutionOptions executionOptions) => writeInteractions;

    /// <summary>
    /// Sets whether the interactions of the user are recorded in the database.
    /// </summary>
    public void SetWriteInteractions(GlobalState owner, ExecutionOptions executionOptions, bool value) => writeInteractions = value;

    /// <summary>
    /// Statement that reads the last error of the application in the database: none is configured for the session,
    /// so the providers read no last error.
    /// </summary>
    public string GetLastErrorStatement(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => null;

    /// <summary>
    /// Whether the limits of the application apply because of the providers in use: every provider this manager
    /// opens counts, so an unlicensed function is always refused.
    /// </summary>
    public bool GetApplyApplicationLimitsDueToProvidersUsed(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) => true;

    /// <summary>
    /// Draritix web identity (IWID) of the request; null when the request has none.
    /// </summary>
    public string GetIwid(GlobalState owner, ExecutionOptions executionOptions) => executionOptions?.Iwid;

    /// <summary>
    /// Sets the mapper that translates the object names a client gives (such as those of a TDS client) to those of
    /// the session; null for none.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="origin">Who sets the mapper, for the trace.</param>
    /// <param name="messageCode">Code of the trace line.</param>
    /// <param name="mapper">The mapper; null for none.</param>
    public void SetObjectNameMapper(GlobalState owner, ExecutionOptions executionOptions, string origin, string messageCode, IObjectNameMapper mapper)
    {
        objectNameMapper = mapper;

        DraritixTrace.WriteLine(owner, executionOptions, $"{origin} maps the object names of session {SessionId} with {mapper?.GetType().Name ?? "nothing"}.", messageCode, LoggingLevel.Debug);
    }

    /// <summary>
    /// Maps an object name as a client gives it to the name of the object with the mapper of the session; without a
    /// mapper the name comes back as given.
    /// </summary>
    public (string catalogName, string schemaName, string tableName, string dataContainerAlias) MapObjectName(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string catalogName, string schemaName, string tableName, string dataContainerAlias)
    {
        IObjectNameMapper mapper = objectNameMapper;

        return mapper == null
            ? (catalogName, schemaName, tableName, dataContainerAlias)
            : mapper.GetDraritixObjectNameFromMappedObjectName(owner, executionOptions, sqlExecutionStep, catalogName, schemaName, tableName, dataContainerAlias);
    }

    /// <inheritdoc cref="HandleUnexpectedException(GlobalState, ExecutionOptions, Guid?, Exception, bool, string, bool, string, LoggingLevel, string, IBasicProviderInfo)"/>
    bool IBasicProviderManager.HandleUnexpectedException(GlobalState owner, ExecutionOptions executionOptions, Guid? messageId, Exception exceptionRaised, bool askContinue, string customErrorMessage, bool showErrorToUser, string parameters, LoggingLevel level, string applicationNameWithVersion, string applicationName, string applicationVersion, IBasicProviderInfo originatingProvider)
    {
        return HandleUnexpectedException(owner, executionOptions, messageId, exceptionRaised, askContinue, customErrorMessage, showErrorToUser, parameters, level, applicationNameWithVersion ?? applicationName, originatingProvider);
    }
}
