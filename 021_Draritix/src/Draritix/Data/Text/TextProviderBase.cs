using Draritix.Basics;

namespace Draritix.Data.Text;

/// <summary>
/// Base of the providers that read their tables from text, such as files on disk: the data of a
/// table comes as one partition of rows per text source.
/// </summary>
public abstract class TextProviderBase : GenericConnectionDataProvider
{
    /// <summary>
    /// New text provider.
    /// </summary>
    protected TextProviderBase(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// Translation key of the message shown when the log on is refused.
    /// </summary>
    protected abstract string GetInvalidPasswordMessage();

    /// <summary>
    /// Logs on to the text source; false when the credentials are refused.
    /// </summary>
    protected abstract bool Login(Credentials credentials);

    /// <summary>
    /// Reads the rows of an object, one partition of rows per text source.
    /// </summary>
    protected abstract PartitionData[] FetchData(GlobalState? owner, ExecutionOptions? executionOptions, SqlExecutionStep? sqlExecutionStep, ObjectDefinition objectDefinition, QueryObject queryObject, ParameterList parameters);

    /// <summary>
    /// Opens the provider and logs on with the credentials.
    /// </summary>
    public override void OnOpen(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SerializableDatabase database, DataContainer dataContainer, Credentials credentials)
    {
        base.OnOpen(owner, executionOptions, sqlExecutionStep, database, dataContainer, credentials);

        if (!Login(credentials))
        {
            throw new ValidationException(owner, executionOptions, "itgentxt030", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, GetInvalidPasswordMessage()));
        }
    }

    /// <summary>
    /// Yields the rows of the requested object from the text sources, unfiltered.
    /// </summary>
    protected override (ActionResultStatus, YieldedResultSet) FetchYieldUnfilteredInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, bool fetchSingle, bool fetchCountFirst, int pagingSteps, bool fetchCount)
    {
        if (entityFields == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgentxt031", "The list of fields to retrieve is missing.");
        }

        string fullQualifiedName = entityFields.GetFullQualifiedName(owner, executionOptions);

        // The same licence rule as the other providers: a table that requires a licence can only be
        // selected with the SQL select module.
        if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlSelect")
            && LicenseUtility.DoesSelectRequireLicense(owner, executionOptions, fullQualifiedName))
        {
            throw new DraritixLicenceException(owner, executionOptions, "itgenlic307",
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic307_user_message"),
                Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic307_hint"),
                null, null, fullQualifiedName);
        }

        ObjectDefinition objectDefinition = IsOpened
            ? GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, fullQualifiedName)
            : null;

        if (objectDefinition == null)
        {
            return base.FetchYieldUnfilteredInternal(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, fetchSingle, fetchCountFirst, pagingSteps, fetchCount);
        }

        var (degreeOfParallelism, _) = GetMaximumNumberPartitionWorkers(owner, executionOptions);

        YieldedResultSet resultSet = new YieldedResultSet(owner, executionOptions, Manager, PageSize, degreeOfParallelism);

        resultSet.Fields = objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);
        resultSet.Data = FetchData(owner, executionOptions, sqlExecutionStep, objectDefinition, queryObject, parameters);

        return (ActionResultStatus.Successful, resultSet);
    }
}
