/*
 * Lets a statement that runs for an HTTP request read that request and shape its response, and
 * every member takes the owner and execution options of the calling operation. The readers give
 * URL parts, query and header values, form fields and uploaded files by key, and the body as text
 * or bytes; their nullable results can be null. The writers set the status code, headers, content
 * type, body and template use, and three Execute members run an application module with a
 * dictionary of named parameters.
 */
namespace Draritix.Data;

using System.Net;

using Draritix.Basics;

#nullable enable

/// <summary>
/// The cloud application a statement runs in on behalf of an HTTP request: the request it reads
/// and the response it writes. The hosting application hands it in through the execution options
/// under the key "Draritix.Data.Interfaces.CloudIntegration".
/// </summary>
public interface ICloudIntegrationProvider
{
    /// <summary>
    /// Provider manager of the application.
    /// </summary>
    IProviderManager? Manager { get; }

    string? GetPoolIdentity(GlobalState owner, ExecutionOptions executionOptions);

    string GetPublicModuleUrl(GlobalState owner, ExecutionOptions executionOptions);

    string GetRequestUrl(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// The relative paths may be null, while the public module URL, request URL, absolute module
    /// path and origin are declared non-nullable.
    /// </summary>
    string? GetRequestRelativePath(GlobalState owner, ExecutionOptions executionOptions);

    string? GetRequestRelativePathToModule(GlobalState owner, ExecutionOptions executionOptions);

    string GetAbsolutePathToModule(GlobalState owner, ExecutionOptions executionOptions);

    string GetRequestOrigin(GlobalState owner, ExecutionOptions executionOptions);

    string? GetAntiforgeryToken(GlobalState owner, ExecutionOptions executionOptions);

    string? GetRequestQueryString(GlobalState owner, ExecutionOptions executionOptions);

    string? GetRequestBodyText(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// The body is offered as text or as bytes through separate members, and both results are
    /// nullable.
    /// </summary>
    byte[]? GetRequestBodyBinary(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// This variant requires the application code and lets the module code be null, and it returns
    /// a long; the binary and text variants below swap which code may be null.
    /// </summary>
    long ExecuteApplicationModule(GlobalState owner, ExecutionOptions executionOptions, string applicationCode, string? moduleCode, Dictionary<string, object?>? parameters);

    byte[]? ExecuteApplicationModuleBinary(GlobalState owner, ExecutionOptions executionOptions, string? applicationCode, string moduleCode, Dictionary<string, object?>? parameters);

    string? ExecuteApplicationModuleText(GlobalState owner, ExecutionOptions executionOptions, string? applicationCode, string moduleCode, Dictionary<string, object?>? parameters);

    string? GetRequestQueryParameterValue(GlobalState owner, ExecutionOptions executionOptions, string key);

    string? GetRequestHeaderValue(GlobalState owner, ExecutionOptions executionOptions, string key);

    string? GetRequestFormValue(GlobalState owner, ExecutionOptions executionOptions, string key);

    /// <summary>
    /// Each file member takes the form key of one uploaded file; the length is a nullable long and
    /// the contents are nullable bytes.
    /// </summary>
    string? GetRequestFormFileName(GlobalState owner, ExecutionOptions executionOptions, string key);

    long? GetRequestFormFileLength(GlobalState owner, ExecutionOptions executionOptions, string key);

    string? GetRequestFormFileContentType(GlobalState owner, ExecutionOptions executionOptions, string key);

    string? GetRequestFormFileContentDisposition(GlobalState owner, ExecutionOptions executionOptions, string key);

    /// <summary>
    /// Besides the form key, headerKey picks which header of that file is read.
    /// </summary>
    string? GetRequestFormFileHeaderValue(GlobalState owner, ExecutionOptions executionOptions, string key, string headerKey);

    byte[]? GetRequestFormFileContents(GlobalState owner, ExecutionOptions executionOptions, string key);

    /// <summary>
    /// The status code may be null, while the header, content type and body text setters take
    /// non-nullable strings.
    /// </summary>
    void SetResponseStatusCode(GlobalState owner, ExecutionOptions executionOptions, HttpStatusCode? statusCode);

    void SetResponseHeaderValue(GlobalState owner, ExecutionOptions executionOptions, string key, string value);

    void SetResponseContentType(GlobalState owner, ExecutionOptions executionOptions, string contentType);

    void SetResponseBodyText(GlobalState owner, ExecutionOptions executionOptions, string content);

    void AppendToResponseBodyText(GlobalState owner, ExecutionOptions executionOptions, string content);

    /// <summary>
    /// Unlike the text setters, the binary body may be given as null.
    /// </summary>
    void SetResponseBodyBinary(GlobalState owner, ExecutionOptions executionOptions, byte[]? content);

    void SetResponseUseTemplate(GlobalState owner, ExecutionOptions executionOptions, bool useTemplate);

    void SetTemplateStepName(GlobalState owner, ExecutionOptions executionOptions, string? stepName);

    /// <summary>
    /// Ends the request with an error; never returns.
    /// </summary>
    void RaiseApplicationError(GlobalState owner, ExecutionOptions executionOptions, int? statusCode, string messageCode, string? messageTxt, string? kindRequest, string? naturalKey);

    /// <summary>
    /// Takes the current execution step and a TOTP verification code and returns nothing, so a
    /// rejection cannot come back as a return value.
    /// </summary>
    void ValidateDraritixAdminUser(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string adminTotpVerificationCode);

    /// <summary>
    /// The ten trailing string parameters are optional and default to null, so a caller names only
    /// those it fills.
    /// </summary>
    void RegisterSecurityEventWithAudit(GlobalState owner, ExecutionOptions executionOptions, bool success, string messageCode, string messageText, string messageDetails, string deduplicationKey, int? deduplicationLifeTimeSec, string? parameter1 = null, string? parameter2 = null, string? parameter3 = null, string? parameter4 = null, string? parameter5 = null, string? parameter6 = null, string? parameter7 = null, string? parameter8 = null, string? parameter9 = null, string? parameter10 = null);
}
