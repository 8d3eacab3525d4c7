/*
 * Extends the cloud integration provider with server-side operations: looking up application
 * modules by code or by uid, writing exceptions to logging, setting breadcrumbs for a step, and
 * reading back the response a module's script has set. Each method takes the same GlobalState and
 * ExecutionOptions pair first.
 */
using Draritix.Basics;
using Draritix.Cloud.Shared.Models;
using Draritix.Data;

namespace Draritix.Cloud.Shared;

public interface ICloudServerIntegrationProvider: ICloudIntegrationProvider
{
    ApplicationModuleModel GetApplicationModuleByCode(GlobalState owner, ExecutionOptions executionOptions, string applicationCode, string moduleCode);

    ApplicationModuleModel GetApplicationModuleByUid(GlobalState owner, ExecutionOptions executionOptions, Guid moduleUid);

    void WriteToLogging(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Exception ex,
        Guid? messageId,
        string applicationName,
        string applicationVersion
    );

    void SetBreadCrumbs(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string stepName,
        ApplicationModuleModel applicationModule,
        PartyDatabaseModel databaseModel
    );

    /// <summary>
    /// The response that the module's script has set; null or false where it set none.
    /// </summary>
    System.Net.HttpStatusCode? GetResponseStatusCode(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Text and binary bodies are read by separate methods, and either may return null.
    /// </summary>
    string? GetResponseBodyText(GlobalState owner, ExecutionOptions executionOptions);

    byte[]? GetResponseBodyBinary(GlobalState owner, ExecutionOptions executionOptions);

    string? GetResponseContentType(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Headers come as key-value tuples in a list, so one key may appear more than once.
    /// </summary>
    List<(string key, string value)>? GetResponseHeaderValues(GlobalState owner, ExecutionOptions executionOptions);

    bool GetResponseUseTemplate(GlobalState owner, ExecutionOptions executionOptions);

    string? GetTemplateStepName(GlobalState owner, ExecutionOptions executionOptions);
}
