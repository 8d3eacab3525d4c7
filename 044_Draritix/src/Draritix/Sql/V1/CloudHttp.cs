/*
 * Exposes HTTP request and response handling to SQL scripts as a package of procedures and
 * functions named cloud_http. RegisterPackage declares each routine with its parameters,
 * descriptions and result type, and binds it to a static handler in this class. At run time every
 * handler fetches the provider manager and cloud integration provider for the current execution
 * step. Where the routine takes arguments, the handler then checks the argument count, converts
 * the named arguments and applies its own guards before handing the work to the provider. The
 * class keeps no mutable state; the request and response it reads and changes sit behind the
 * provider. Redirect is the one handler with logic of its own: it validates the status code and
 * resolves the location through ResolveRedirectLocation, and only then sets the status code and
 * the Location header.
 */
namespace Draritix.Sql.V1;

using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Data;
using Draritix.Basics;

/// <summary>
/// Holds no mutable fields. The only static data are constants and the read-only array of redirect
/// status codes declared at the end of the class.
/// </summary>
public static class CloudHttp
{
    /// <summary>
    /// Package name passed once to packages.Add; every routine below is attached to the package
    /// created under this name.
    /// </summary>
    private const string PackageName = "cloud_http";

    /// <summary>
    /// Release labels assigned to the AvailableSince property of some routines. Routines registered
    /// without such an assignment get no label from this code.
    /// </summary>
    private const string AvailableSinceRelease26_0 = "26.0";
    private const string AvailableSinceRelease27_1 = "27.1";

    // Status code used by `redirect` when no status code has been supplied.
    private const int RedirectStatusCodeDefault = 302;

    /// <summary>
    /// Creates the package, then registers each routine on package.Functions. AddProcedure is used
    /// for routines without a result. AddFunction is used for routines with one, and its last
    /// argument is the SQL type name of the result, such as "varchar2", "number", "varbinary" or
    /// "blob". Each handler is passed as a method group, so every handler here must keep the shared
    /// eight-parameter signature, returning void for procedures and object? for functions.
    /// </summary>
    public static void RegisterPackage(GlobalState owner, ExecutionOptions executionOptions, PredefinedPackages packages)
    {
      // The package is created before any routine, because every AddProcedure and AddFunction call
      // below goes through its Functions collection.
      var package =
        packages.Add(
          owner,
          executionOptions,
          PackageName,
          "Cloud HTTP utilities",
          "The cloud_http package provides functions to handle HTTP pages.");

      // Each parameter list is built the same way: a TableFunctionParameterList is created with a
      // number, then TableFunctionParameter entries are added. Each entry gives a parameter name,
      // two type names, a mandatory flag, a null and a description. The handler reads arguments by
      // these names, so a name here and the string in the handler's GetParameterByName call must
      // stay equal.
      TableFunctionParameterList appendLineToResponseBodyTextParameters = new TableFunctionParameterList(1);
          
      // Not marked mandatory. The handler appends a line break even when no text arrives, because
      // concatenating a null string with Environment.NewLine yields just the line break.
      appendLineToResponseBodyTextParameters.Add(
        new TableFunctionParameter(
          owner,
          executionOptions,
          "txt",
          "string",
          "varchar2", 
          false,
          null,
          "Text to append to response body with a linefeed."));

      package.Functions.AddProcedure(
        owner,
        executionOptions,
        "append_line_to_response_body_text",
        "Append text line to body",
        "Append the text supplied as parameter to the HTML body output, followed by a linefeed.",
        AppendLineToResponseBodyText,
        appendLineToResponseBodyTextParameters);
      
      // Same single "txt" parameter as the line variant; its handler passes the converted text on
      // without adding a line break.
      TableFunctionParameterList appendToResponseBodyTextParameters = new TableFunctionParameterList(1);
          
      appendToResponseBodyTextParameters.Add(
        new TableFunctionParameter(
          owner,
          executionOptions,
          "txt",
          "string",
          "varchar2", 
          false,
          null,
          "Text to append to response body."));

      package.Functions.AddProcedure(
        owner,
        executionOptions,
        "append_to_response_body_text",
        "Append text line",
        "Append the text supplied as parameter to the HTML body output.",
        AppendToResponseBodyText,
        appendToResponseBodyTextParameters);
      
      // The key is mandatory at registration, and the handler adds its own guard: a null or empty
      // key returns null without asking the provider.
      TableFunctionParameterList getRequestFormValueParameters = new TableFunctionParameterList(1);
          
      getRequestFormValueParameters.Add(
        new TableFunctionParameter(
          owner,
          executionOptions,
          "key",
          "string",
          "varchar2", 
          true, // mandatory
          null,
          "Name of key."));

      package.Functions.AddFunction(
        owner,
        executionOptions,
        "get_request_form_value",
        "Get value of request form element",
        "Gets the first form value of the key specified as text value parameter.",
        GetRequestFormValue,
        getRequestFormValueParameters,
        "varchar2");
      
      // Same key pattern as the form value. Only the provider method that answers differs:
      // GetRequestQueryParameterValue.
      TableFunctionParameterList getRequestQueryParameterValueParameters = new TableFunctionParameterList(1);
          
      getRequestQueryParameterValueParameters.Add(
        new TableFunctionParameter(
          owner,
          executionOptions,
          "key",
          "string",
          "varchar2", 
          true, // mandatory
          null,
          "Name of key."));

      package.Functions.AddFunction(
        owner,
        executionOptions,
        "get_request_query_parameter_value",
        "Get value of query parameter",
        "Gets the first query string value of the key specified as text value parameter.",
        GetRequestQueryParameterValue,
        getRequestQueryParameterValueParameters,
        "varchar2");
      
      // The five form-file routines that start here share this single mandatory key parameter and
      // the same null-or-empty guard in their handlers. They differ in the provider method called
      // and in the declared result type.
      TableFunctionParameterList getRequestFormFileNameParameters = new TableFunctionParameterList(1);
          
      getRequestFormFileNameParameters.Add(
        new TableFunctionParameter(
          owner,
          executionOptions,
          "key",
          "string",
          "varchar2", 
          true, // mandatory
          null,
          "Name of key."));

      package.Functions.AddFunction(
        owner,
        executionOptions,
        "get_request_form_file_name",
        "Get value of the form file name",
        "Gets the first form file name of the key specified as text value parameter.",
        GetRequestFormFileName,
        getRequestFormFileNameParameters,
        "varchar2");
      
      // Result declared as "varchar2" and filled by the provider's GetRequestFormFileContentType.
      TableFunctionParameterList getRequestFormFileContentTypeParameters = new TableFunctionParameterList(1);
          
      getRequestFormFileContentTypeParameters.Add(
        new TableFunctionParameter(
          owner,
          executionOptions,
          "key",
          "string",
          "varchar2", 
          true, // mandatory
          null,
          "Name of key."));

      package.Functions.AddFunction(
        owner,
        executionOptions,
        "get_request_form_file_content_type",
        "Get value of the form file content type",
        "Gets the first form file content type of the key specified as text value parameter.",
        GetRequestFormFileContentType,
        getRequestFormFileContentTypeParameters,
        "varchar2");
      
      // The handler passes the key to the provider's GetRequestFormFileContentDisposition; an
      // empty key yields null instead.
      TableFunctionParameterList getRequestFormFileContentDispositionParameters = new TableFunctionParameterList(1);
          
      getRequestFormFileContentDispositionParameters.Add(
        new TableFunctionParameter(
          owner,
          executionOptions,
          "key",
          "string",
          "varchar2", 
          true, // mandatory
          null,
          "Name of key."));

      package.Functions.AddFunction(
        owner,
        executionOptions,
        "get_request_form_file_content_disposition",
        "Get value of the form file content disposition",
        "Gets the first form file content disposition of the key specified as text value parameter.",
        GetRequestFormFileContentDisposition,
        getRequestFormFileContentDispositionParameters,
        "varchar2");
      
      // Result declared as "number" rather than text. The handler returns whatever object the
      // provider's GetRequestFormFileLength gives.
      TableFunctionParameterList getRequestFormFileLengthParameters = new TableFunctionParameterList(1);
          
      getRequestFormFileLengthParameters.Add(
        new TableFunctionParameter(
          owner,
          executionOptions,
          "key",
          "string",
          "varchar2", 
          true, // mandatory
          null,
          "Name of key."));

      package.Functions.AddFunction(
        owner,
        executionOptions,
        "get_request_form_file_length",
        "Get value of the form file length",
        "Gets the first form file length of the key specified as text value parameter.",
        GetRequestFormFileLength,
        getRequestFormFileLengthParameters,
        "number");
      
      // Result declared as "varbinary". The description points scripts to to_char for turning
      // UTF-8 contents into text.
      TableFunctionParameterList getRequestFormFileContentsParameters = new TableFunctionParameterList(1);
          
      getRequestFormFileContentsParameters.Add(
        new TableFunctionParameter(
          owner,
          executionOptions,
          "key",
          "string",
          "varchar2", 
          true, // mandatory
          null,
          "Name of key."));

      package.Functions.AddFunction(
        owner,
        executionOptions,
        "get_request_form_file_contents",
        "Get binary value of the form file contents",
        "Gets the first form file contents of the key specified as text value parameter. For UTF-8, use to_char to change to text.",
        GetRequestFormFileContents,
        getRequestFormFileContentsParameters,
        "varbinary");
      
      // Five parameters in this order: the first three are marked mandatory, the last two are not.
      // The handler accepts one to five arguments by count and throws on its own when message_code
      // or message converts to null. A null http_status_code is passed on as null.
      TableFunctionParameterList raiseApplicationErrorParameters = new TableFunctionParameterList(5);

      raiseApplicationErrorParameters.Add(
        new TableFunctionParameter(
          owner,
          executionOptions,
          "http_status_code",
          "int32",
          "int32",
          true,
          null,
          "HTTP status code."));

      raiseApplicationErrorParameters.Add(
        new TableFunctionParameter(
          owner,
          executionOptions,
          "message_code",
          "string",
          "varchar2",
          true,
          null,
          "Message code."));

      raiseApplicationErrorParameters.Add(
        new TableFunctionParameter(
          owner,
          executionOptions,
          "message",
          "string",
          "varchar2",
          true,
          null,
          "Error message."));

      // Optional hint text. The handler forwards whatever the string conversion returns, null
      // included.
      raiseApplicationErrorParameters.Add(
        new TableFunctionParameter(
          owner,
          executionOptions,
          "kind_request",
          "string",
          "varchar2",
          false,
          null,
          "Actionable user hint."));

      // Optional like kind_request; converted to a string and forwarded unchanged.
      raiseApplicationErrorParameters.Add(
        new TableFunctionParameter(
          owner,
          executionOptions,
          "natural_key",
          "string",
          "varchar2",
          false,
          null,
          "Natural key."));

      package.Functions.AddProcedure(
        owner,
        executionOptions,
        "raise_application_error",
        "Raise an error",
        "Raise an application error on HTTP.",
        RaiseApplicationError,
        raiseApplicationErrorParameters);      
      
      // Two mandatory keys: the form file key, and the header key within that form file. The
      // handler looks the second one up under the same camel-case spelling "headerKey".
      TableFunctionParameterList getRequestFormFileHeaderValueParameters = new TableFunctionParameterList(2);
          
      getRequestFormFileHeaderValueParameters.Add(
        new TableFunctionParameter(
          owner,
          executionOptions,
          "key",
          "string",
          "varchar2", 
          true, // mandatory
          null,
          "Name of key."));

      getRequestFormFileHeaderValueParameters.Add(
        new TableFunctionParameter(
          owner,
          executionOptions,
          "headerKey",
          "string",
          "varchar2", 
          true, // mandatory
          null,
          "Name of header key."));

      package.Functions.AddFunction(
        owner,
        executionOptions,
        "get_request_form_file_header_value",
        "Get value of the form file header",
        "Gets the first form file header value of the key and header key specified as text value parameter.",
        GetRequestFormFileHeaderValue,
        getRequestFormFileHeaderValueParameters,
        "varchar2");
      
      // Declared with the .NET type "byte[]" and the SQL type "blob". The handler converts the
      // argument with DataUtility.ConvertToByteArr and hands it to the provider as the new
      // response body.
      TableFunctionParameterList setResponseBodyBinaryParameters = new TableFunctionParameterList(1);
          
      setResponseBodyBinaryParameters.Add(
        new TableFunctionParameter(
          owner,
          executionOptions,
          "bin",
          "byte[]",
          "blob", 
          false,
          null,
          "Contents of response body in binary format."));

      package.Functions.AddProcedure(
        owner,
        executionOptions,
        "set_response_body_binary",
        "Set response body to binary value",
        "Set/replace the body output to the BLOB supplied as parameter.",
        SetResponseBodyBinary,
        setResponseBodyBinaryParameters);
      
      // Text counterpart of set_response_body_binary. Its description states that the body is
      // replaced, while the two append routines add to it.
      TableFunctionParameterList setResponseBodyTextParameters = new TableFunctionParameterList(1);
          
      setResponseBodyTextParameters.Add(
        new TableFunctionParameter(
          owner,
          executionOptions,
          "txt",
          "string",
          "varchar2", 
          false,
          null,
          "Contents of response body in text format."));

      package.Functions.AddProcedure(
        owner,
        executionOptions,
        "set_response_body_text",
        "Set response body to text value",
        "Set/replace the body output by the text supplied as parameter.",
        SetResponseBodyText,
        setResponseBodyTextParameters);
      
      // A null parameter list declares a routine without arguments. The matching handler performs
      // no argument count check and reads nothing from arguments.
      TableFunctionParameterList? getRequestBodyBinaryParameters = null;
          
      package.Functions.AddFunction(
        owner,
        executionOptions,
        "get_request_body_binary",
        "Get request body as binary value",
        "Get the BLOB supplied as body.",
        GetRequestBodyBinary,
        getRequestBodyBinaryParameters,
        "blob");

      // Text form of the request body, declared as "varchar2"; same argument-free pattern as the
      // binary variant.
      TableFunctionParameterList? getRequestBodyTextParameters = null;
          
      package.Functions.AddFunction(
        owner,
        executionOptions,
        "get_request_body_text",
        "Get request body as text value",
        "Get the text supplied as body.",
        GetRequestBodyText,
        getRequestBodyTextParameters,
        "varchar2");
      
      // Mandatory content type string. The handler forwards it to the provider's
      // SetResponseContentType without any format check.
      TableFunctionParameterList setResponseContentTypeParameters = new TableFunctionParameterList(1);
          
      setResponseContentTypeParameters.Add(
        new TableFunctionParameter(
          owner,
          executionOptions,
          "contentType",
          "string",
          "varchar2", 
          true, // mandatory
          null,
          "Content type of output."));

      package.Functions.AddProcedure(
        owner,
        executionOptions,
        "set_response_content_type",
        "Set Content-Type",
        "Sets the Content-Type header to the text value specified.",
        SetResponseContentType,
        setResponseContentTypeParameters);
      
      // The key is mandatory and the value is not. The handler throws a SQL exception for a null
      // or empty key, but forwards a null value unchanged.
      TableFunctionParameterList setResponseHeaderValueParameters = new TableFunctionParameterList(2);
          
      setResponseHeaderValueParameters.Add(
        new TableFunctionParameter(
          owner,
          executionOptions,
          "key",
          "string",
          "varchar2", 
          true, // mandatory
          null,
          "Key to assign a value to."));

      setResponseHeaderValueParameters.Add(
        new TableFunctionParameter(
          owner,
          executionOptions,
          "value",
          "string",
          "varchar2", 
          false,
          null,
          "Value of key."));

      package.Functions.AddProcedure(
        owner,
        executionOptions,
        "set_response_header_value",
        "Set response header value",
        "Sets the first header value of the response to the value provided.",
        SetResponseHeaderValue,
        setResponseHeaderValueParameters);
      
      // Declared as "int16" and "number". The handler converts the argument to a 32-bit integer
      // and casts it to HttpStatusCode without a range check; it throws only when the conversion
      // gives null.
      TableFunctionParameterList setResponseStatusCodeParameters = new TableFunctionParameterList(1);
          
      setResponseStatusCodeParameters.Add(
        new TableFunctionParameter(
          owner,
          executionOptions,
          "statusCode",
          "int16",
          "number", 
          true, // mandatory
          null,
          "HTTP status code for response."));

      package.Functions.AddProcedure(
        owner,
        executionOptions,
        "set_response_status_code",
        "Set response status code",
        "Sets the HTTP response status code.",
        SetResponseStatusCode,
        setResponseStatusCodeParameters);
      
      // Single mandatory name. The handler forwards the converted text to the provider's
      // SetTemplateStepName without checking it.
      TableFunctionParameterList setTemplateStepNameParameters = new TableFunctionParameterList(2);
          
      setTemplateStepNameParameters.Add(
        new TableFunctionParameter(
          owner,
          executionOptions,
          "name",
          "string",
          "varchar2", 
          true, // mandatory
          null,
          "Human-readable name of step."));

      package.Functions.AddProcedure(
        owner,
        executionOptions,
        "set_template_step_name",
        "Set template step name",
        "Sets the step name to the text value supplied as parameter. Only used with Draritix Cloud HTML templates. The step is shown in Draritix Cloud after the module name in the blue title bar.",
        SetTemplateStepName,
        setTemplateStepNameParameters);

      // Boolean flag. The handler rejects a value that converts to null with a
      // ValidationException, and otherwise calls the provider's SetResponseUseTemplate.
      TableFunctionParameterList setUseTemplateParameters = new TableFunctionParameterList(2);
          
      setUseTemplateParameters.Add(
        new TableFunctionParameter(
          owner,
          executionOptions,
          "use",
          "boolean",
          "boolean", 
          true, // mandatory
          null,
          "Whether to use templates."));

      package.Functions.AddProcedure(
        owner,
        executionOptions,
        "set_use_template",
        "Whether to use templates",
        "Sets whether to embed the output in the Draritix Cloud HTML template based upon the boolean supplied as parameter. Defaults to false.",
        SetUseTemplate,
        setUseTemplateParameters);
      
      // No arguments; returns the provider's GetPoolIdentity result, declared as "varchar2".
      TableFunctionParameterList? getPoolIdentityParameters = null;
          
      package.Functions.AddFunction(
        owner,
        executionOptions,
        "get_pool_identity",
        "Get pool identity",
        "Gets the pool identity.",
        GetPoolIdentity,
        getPoolIdentityParameters,
        "varchar2");
      
      // Mandatory key. The handler returns null for a null or empty key instead of querying the
      // provider.
      TableFunctionParameterList getRequestHeaderValueParameters = new TableFunctionParameterList(1);
          
      getRequestHeaderValueParameters.Add(
        new TableFunctionParameter(
          owner,
          executionOptions,
          "key",
          "string",
          "varchar2", 
          true,
          null,
          "Key to get value for."));

      package.Functions.AddFunction(
        owner,
        executionOptions,
        "get_request_header_value",
        "Get value of request header",
        "Gets the first header value of the key specified as text value parameter.",
        GetRequestHeaderValue,
        getRequestHeaderValueParameters,
        "varchar2");

      // The path routines from here on take no arguments, and their handlers return the provider's
      // answer directly.
      TableFunctionParameterList? getRequestRelativePathParameters = null;
          
      package.Functions.AddFunction(
        owner,
        executionOptions,
        "get_request_relative_path",
        "Get relative path of request",
        "Gets the path from the URL relative to the module specification.",
        GetRequestRelativePath,
        getRequestRelativePathParameters,
        "varchar2");
      
      TableFunctionParameterList? getRequestRelativePathToModuleParameters = null;
          
      package.Functions.AddFunction(
        owner,
        executionOptions,
        "get_request_relative_path_to_module",
        "Get relative path to module of request",
        "Gets an URL path for the current page to the root URL of the module.",
        GetRequestRelativePathToModule,
        getRequestRelativePathToModuleParameters,
        "varchar2");
      
      // Scripts reach this routine as get_absolute_path_to_module; its handler is
      // GetAbsolutePathToModule.
      TableFunctionParameterList? getRequestAbsolutePathToModuleParameters = null;
          
      package.Functions.AddFunction(
        owner,
        executionOptions,
        "get_absolute_path_to_module",
        "Get path to module",
        "Gets an URL path for the root URL of the module.",
        GetAbsolutePathToModule,
        getRequestAbsolutePathToModuleParameters,
        "varchar2");
      
      // The handler returns the provider's GetRequestUrl result as text.
      TableFunctionParameterList? getRequestUrlParameters = null;
          
      package.Functions.AddFunction(
        owner,
        executionOptions,
        "get_request_url",
        "Get request URL",
        "Gets the full URL of the request.",
        GetRequestUrl,
        getRequestUrlParameters,
        "varchar2");

      // AddFunction returns the registered entry, and its AvailableSince is set in the same
      // statement. Each routine from here to the end carries such a release label. Redirect
      // resolves relative locations against the same provider value this routine returns.
      TableFunctionParameterList? getPublicModuleUrlParameters = null;

      package.Functions.AddFunction(
        owner,
        executionOptions,
        "get_public_module_url",
        "Get public URL of module",
        "Gets the URL under which the public reaches the root of the module, without trailing slash and without query string. When a trusted reverse proxy publishes the module under another path and announces that path in the header X-Forwarded-Prefix, the result is the scheme and host of the request followed by that prefix; an empty prefix or '/' means the module is the root of the host. Without that header the result equals get_absolute_path_to_module. Use it to build links, canonical URLs and redirects which never reveal the internal module path.",
        GetPublicModuleUrl,
        getPublicModuleUrlParameters,
        "varchar2").AvailableSince = AvailableSinceRelease26_0;

      // Argument-free; the handler forwards to the provider's GetRequestOrigin.
      TableFunctionParameterList? getRequestOriginParameters = null;

      package.Functions.AddFunction(
        owner,
        executionOptions,
        "get_request_origin",
        "Get request origin",
        "Gets the scheme and host of the request, such as 'https://portal.example', without path and without trailing slash. Behind a trusted reverse proxy it is the scheme and host the user requested.",
        GetRequestOrigin,
        getRequestOriginParameters,
        "varchar2").AvailableSince = AvailableSinceRelease26_0;

      // Argument-free. The handler returns the provider's GetRequestQueryString as is, without
      // adding or removing the question mark.
      TableFunctionParameterList? getRequestQueryStringParameters = null;

      package.Functions.AddFunction(
        owner,
        executionOptions,
        "get_request_query_string",
        "Get request query string",
        "Gets the query string of the request including the leading question mark, such as '?q=woo&page=2', or null when the request has none. It can be appended unchanged to a URL without query string.",
        GetRequestQueryString,
        getRequestQueryStringParameters,
        "varchar2").AvailableSince = AvailableSinceRelease26_0;

      // location is mandatory and status_code is optional. The handler accepts one or two
      // arguments and falls back to RedirectStatusCodeDefault when the status code converts to
      // null.
      TableFunctionParameterList redirectParameters = new TableFunctionParameterList(2);

      redirectParameters.Add(
        new TableFunctionParameter(
          owner,
          executionOptions,
          "location",
          "string",
          "varchar2",
          true, // mandatory
          null,
          "Address to redirect to. An address starting with 'https://' or 'http://' is used as is; any other value is a path relative to the root of the module, with or without a leading slash, and may include a query string."));

      // The listed codes match the redirectStatusCodes array. A value outside it, for example 200,
      // makes the handler throw before the response is changed.
      redirectParameters.Add(
        new TableFunctionParameter(
          owner,
          executionOptions,
          "status_code",
          "int32",
          "int32",
          false,
          null,
          "HTTP status code of the redirect: 301, 302, 303, 307 or 308. Defaults to 302."));

      package.Functions.AddProcedure(
        owner,
        executionOptions,
        "redirect",
        "Redirect",
        "Answers the request with a redirect to the location given. A relative location is resolved against get_public_module_url, so the redirect also leads to the right address behind a reverse proxy. Sets the status code and the header Location; the response body is left as it is.",
        Redirect,
        redirectParameters).AvailableSince = AvailableSinceRelease26_0;

      // Argument-free and labelled with the later release; the handler returns the provider's
      // GetAntiforgeryToken as is.
      TableFunctionParameterList? getAntiforgeryTokenParameters = null;

      package.Functions.AddFunction(
        owner,
        executionOptions,
        "get_antiforgery_token",
        "Get antiforgery token",
        "Gets the antiforgery token of the request. A form or fetch with method POST, PUT, PATCH or DELETE to a module that requires it sends the token back in the form field __RequestVerificationToken or the header RequestVerificationToken. Null when the host offers no antiforgery protection.",
        GetAntiforgeryToken,
        getAntiforgeryTokenParameters,
        "varchar2").AvailableSince = AvailableSinceRelease27_1;
    }

    /// <summary>
    /// Reads up to five named arguments and asks the provider to raise an application error. All
    /// conversions run first, then the message code and message are required; nothing reaches the
    /// provider until both are present.
    /// </summary>
    public static void RaiseApplicationError(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object?> arguments, IDataProvider callingProvider, object? tag)
    {
      // Every handler starts with these two lookups: the provider manager for the current
      // execution step and, through it, the cloud integration provider that serves all request and
      // response calls.
      IProviderManager providerManager =
        DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

      ICloudIntegrationProvider cloudIntegrationProvider = DefaultPSqlPackages.GetRemoteDbProvider(owner, executionOptions, sqlExecutionStep, providerManager);

      // Checks only how many arguments arrived, here between one and five, and passes the error
      // code this routine uses for that check. Whether particular names are present is handled by
      // the conversions and checks below.
      ExpressionUtility.CheckParametersMinMaxForFunction(
        owner,
        executionOptions,
        providerManager,
        "itgenpse276",
        arguments,
        1,
        5,
        nameof(RaiseApplicationError));
      
      // Converted to a nullable integer. A null result is not rejected here and reaches the
      // provider as null.
      int? httpStatusCode =
        DataBasicUtility.ConvertToInt32(
          owner,
          executionOptions,
          ExpressionUtility.GetParameterByName(
            owner,
            executionOptions,
            arguments,
            "http_status_code",
            true));

      string? messageCode =
        DataBasicUtility.ConvertToString(
          owner,
          executionOptions,
          ExpressionUtility.GetParameterByName(
            owner,
            executionOptions,
            arguments,
            "message_code",
            true));

      string? message =
        DataBasicUtility.ConvertToString(
          owner,
          executionOptions,
          ExpressionUtility.GetParameterByName(
            owner,
            executionOptions,
            arguments,
            "message",
            true));

      // The two optional arguments are read with false as the last argument, where the required
      // ones use true, and may stay null.
      string? kindRequest =
        DataBasicUtility.ConvertToString(
          owner,
          executionOptions,
          ExpressionUtility.GetParameterByName(
            owner,
            executionOptions,
            arguments,
            "kind_request",
            false));

      string? naturalKey =
        DataBasicUtility.ConvertToString(
          owner,
          executionOptions,
          ExpressionUtility.GetParameterByName(
            owner,
            executionOptions,
            arguments,
            "natural_key",
            false));

      // A null message code or message throws a system exception before the provider is called. An
      // empty string is not null and passes this check.
      if (messageCode == null)
      {
        throw
          new DraritixSystemException(
            owner, executionOptions,
            "itgenpse554",
            "Missing message code.");
      }

      if (message == null)
      {
        throw
          new DraritixSystemException(
            owner, executionOptions,
            "itgenpse555",
            "Missing message text.");
      }

      // Hands all five values to the provider, including the nullable status code and any null
      // optional strings.
      cloudIntegrationProvider.RaiseApplicationError(owner, executionOptions, httpStatusCode, messageCode, message, kindRequest, naturalKey);
    }

    /// <summary>
    /// Appends the text followed by Environment.NewLine, which is "\r\n" on Windows and "\n"
    /// elsewhere, so the line ending depends on the host platform.
    /// </summary>
    public static void AppendLineToResponseBodyText(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object?> arguments, IDataProvider callingProvider, object? tag)
    {
      IProviderManager providerManager =
        DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

      ICloudIntegrationProvider cloudIntegrationProvider = DefaultPSqlPackages.GetRemoteDbProvider(owner, executionOptions, sqlExecutionStep, providerManager);

      ExpressionUtility.CheckParametersMinMaxForFunction(
        owner,
        executionOptions,
        providerManager,
        "itgenpse087",
        arguments,
        1,
        1,
        nameof(AppendLineToResponseBodyText));
      
      string? txt =
        DataBasicUtility.ConvertToString(
          owner,
          executionOptions,
          ExpressionUtility.GetParameterByName(
            owner,
            executionOptions,
            arguments,
            "txt",
            true));

      // String concatenation treats null as empty, so a null txt appends only the line break,
      // while "abc" becomes "abc" plus the line break.
      cloudIntegrationProvider.AppendToResponseBodyText(owner, executionOptions, txt + Environment.NewLine);
    }

    /// <summary>
    /// Appends the converted text as is. Unlike the line variant, a null txt is passed to the
    /// provider unchanged.
    /// </summary>
    public static void AppendToResponseBodyText(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object?> arguments, IDataProvider callingProvider, object? tag)
    {
      IProviderManager providerManager =
        DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

      ICloudIntegrationProvider cloudIntegrationProvider = DefaultPSqlPackages.GetRemoteDbProvider(owner, executionOptions, sqlExecutionStep, providerManager);

      ExpressionUtility.CheckParametersMinMaxForFunction(
        owner,
        executionOptions,
        providerManager,
        "itgenpse336",
        arguments,
        1,
        1,
        nameof(AppendToResponseBodyText));
      
      string? txt =
        DataBasicUtility.ConvertToString(
          owner,
          executionOptions,
          ExpressionUtility.GetParameterByName(
            owner,
            executionOptions,
            arguments,
            "txt",
            true));

      cloudIntegrationProvider.AppendToResponseBodyText(owner, executionOptions, txt);
    }

    /// <summary>
    /// Returns the provider's first form value for the key, or null when the key is null or empty.
    /// </summary>
    public static object? GetRequestFormValue(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object?> arguments, IDataProvider callingProvider, object? tag)
    {
      IProviderManager providerManager =
        DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

      ICloudIntegrationProvider cloudIntegrationProvider = DefaultPSqlPackages.GetRemoteDbProvider(owner, executionOptions, sqlExecutionStep, providerManager);

      ExpressionUtility.CheckParametersMinMaxForFunction(
        owner,
        executionOptions,
        providerManager,
        "itgenpse074",
        arguments,
        1,
        1,
        nameof(GetRequestFormValue));
      
      string? key =
        DataBasicUtility.ConvertToString(
          owner,
          executionOptions,
          ExpressionUtility.GetParameterByName(
            owner,
            executionOptions,
            arguments,
            "key",
            true));

      // Keeps null and empty keys away from the provider. A whitespace-only key such as " " is not
      // empty and is passed on.
      if (string.IsNullOrEmpty(key))
      {
        return null;
      }

      return cloudIntegrationProvider.GetRequestFormValue(owner, executionOptions, key);
    }

    /// <summary>
    /// Same shape as GetRequestFormValue, but asks the provider for a query string parameter of the
    /// request.
    /// </summary>
    public static object? GetRequestQueryParameterValue(
      GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object?> arguments, IDataProvider callingProvider, object? tag)
    {
      IProviderManager providerManager =
        DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

      ICloudIntegrationProvider cloudIntegrationProvider = DefaultPSqlPackages.GetRemoteDbProvider(owner, executionOptions, sqlExecutionStep, providerManager);

      ExpressionUtility.CheckParametersMinMaxForFunction(
        owner,
        executionOptions,
        providerManager,
        "itgenpse333",
        arguments,
        1,
        1,
        nameof(GetRequestQueryParameterValue));
      
      string? key =
        DataBasicUtility.ConvertToString(
          owner,
          executionOptions,
          ExpressionUtility.GetParameterByName(
            owner,
            executionOptions,
            arguments,
            "key",
            true));

      // A null or empty key yields null and no lookup happens.
      if (string.IsNullOrEmpty(key))
      {
        return null;
      }

      return cloudIntegrationProvider.GetRequestQueryParameterValue(owner, executionOptions, key);
    }

    /// <summary>
    /// Returns the provider's file name for the form file of the key, or null for a null or empty
    /// key.
    /// </summary>
    public static object? GetRequestFormFileName(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object?> arguments, IDataProvider callingProvider, object? tag)
    {
      IProviderManager providerManager =
        DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

      ICloudIntegrationProvider cloudIntegrationProvider = DefaultPSqlPackages.GetRemoteDbProvider(owner, executionOptions, sqlExecutionStep, providerManager);

      ExpressionUtility.CheckParametersMinMaxForFunction(
        owner,
        executionOptions,
        providerManager,
        "itgenpse141",
        arguments,
        1,
        1,
        nameof(GetRequestFormFileName));
      
      string? key =
        DataBasicUtility.ConvertToString(
          owner,
          executionOptions,
          ExpressionUtility.GetParameterByName(
            owner,
            executionOptions,
            arguments,
            "key",
            true));

      if (string.IsNullOrEmpty(key))
      {
        return null;
      }

      return cloudIntegrationProvider.GetRequestFormFileName(owner, executionOptions, key);
    }
    
    /// <summary>
    /// Returns the provider's length for the form file of the key. The result is whatever object
    /// the provider gives, registered as "number".
    /// </summary>
    public static object? GetRequestFormFileLength(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object?> arguments, IDataProvider callingProvider, object? tag)
    {
      IProviderManager providerManager =
        DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

      ICloudIntegrationProvider cloudIntegrationProvider = DefaultPSqlPackages.GetRemoteDbProvider(owner, executionOptions, sqlExecutionStep, providerManager);

      ExpressionUtility.CheckParametersMinMaxForFunction(
        owner,
        executionOptions,
        providerManager,
        "itgenpse142",
        arguments,
        1,
        1,
        nameof(GetRequestFormFileLength));
      
      string? key =
        DataBasicUtility.ConvertToString(
          owner,
          executionOptions,
          ExpressionUtility.GetParameterByName(
            owner,
            executionOptions,
            arguments,
            "key",
            true));

      if (string.IsNullOrEmpty(key))
      {
        return null;
      }

      return cloudIntegrationProvider.GetRequestFormFileLength(owner, executionOptions, key);
    }
    
    /// <summary>
    /// Returns the provider's content type for the form file of the key, or null for a null or
    /// empty key.
    /// </summary>
    public static object? GetRequestFormFileContentType(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object?> arguments, IDataProvider callingProvider, object? tag)
    {
      IProviderManager providerManager =
        DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

      ICloudIntegrationProvider cloudIntegrationProvider = DefaultPSqlPackages.GetRemoteDbProvider(owner, executionOptions, sqlExecutionStep, providerManager);

      ExpressionUtility.CheckParametersMinMaxForFunction(
        owner,
        executionOptions,
        providerManager,
        "itgenpse143",
        arguments,
        1,
        1,
        nameof(GetRequestFormFileContentType));
      
      string? key =
        DataBasicUtility.ConvertToString(
          owner,
          executionOptions,
          ExpressionUtility.GetParameterByName(
            owner,
            executionOptions,
            arguments,
            "key",
            true));

      if (string.IsNullOrEmpty(key))
      {
        return null;
      }

      return cloudIntegrationProvider.GetRequestFormFileContentType(owner, executionOptions, key);
    }
    
    /// <summary>
    /// Returns the provider's content disposition for the form file of the key, or null for a null
    /// or empty key.
    /// </summary>
    public static object? GetRequestFormFileContentDisposition(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object?> arguments, IDataProvider callingProvider, object? tag)
    {
      IProviderManager providerManager =
        DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

      ICloudIntegrationProvider cloudIntegrationProvider = DefaultPSqlPackages.GetRemoteDbProvider(owner, executionOptions, sqlExecutionStep, providerManager);

      ExpressionUtility.CheckParametersMinMaxForFunction(
        owner,
        executionOptions,
        providerManager,
        "itgenpse144",
        arguments,
        1,
        1,
        nameof(GetRequestFormFileContentDisposition));
      
      string? key =
        DataBasicUtility.ConvertToString(
          owner,
          executionOptions,
          ExpressionUtility.GetParameterByName(
            owner,
            executionOptions,
            arguments,
            "key",
            true));

      if (string.IsNullOrEmpty(key))
      {
        return null;
      }

      return cloudIntegrationProvider.GetRequestFormFileContentDisposition(owner, executionOptions, key);
    }
    
    /// <summary>
    /// Returns the provider's contents for the form file of the key, registered as "varbinary", or
    /// null for a null or empty key.
    /// </summary>
    public static object? GetRequestFormFileContents(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object?> arguments, IDataProvider callingProvider, object? tag)
    {
      IProviderManager providerManager =
        DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

      ICloudIntegrationProvider cloudIntegrationProvider = DefaultPSqlPackages.GetRemoteDbProvider(owner, executionOptions, sqlExecutionStep, providerManager);

      ExpressionUtility.CheckParametersMinMaxForFunction(
        owner,
        executionOptions,
        providerManager,
        "itgenpse145",
        arguments,
        1,
        1,
        nameof(GetRequestFormFileContents));
      
      string? key =
        DataBasicUtility.ConvertToString(
          owner,
          executionOptions,
          ExpressionUtility.GetParameterByName(
            owner,
            executionOptions,
            arguments,
            "key",
            true));

      if (string.IsNullOrEmpty(key))
      {
        return null;
      }

      return cloudIntegrationProvider.GetRequestFormFileContents(owner, executionOptions, key);
    }
    
    /// <summary>
    /// Needs exactly two arguments. Both keys are converted before either is checked, so both
    /// conversions run even when the first key is empty.
    /// </summary>
    public static object? GetRequestFormFileHeaderValue(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object?> arguments, IDataProvider callingProvider, object? tag)
    {
      IProviderManager providerManager =
        DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

      ICloudIntegrationProvider cloudIntegrationProvider = DefaultPSqlPackages.GetRemoteDbProvider(owner, executionOptions, sqlExecutionStep, providerManager);

      ExpressionUtility.CheckParametersMinMaxForFunction(
        owner,
        executionOptions,
        providerManager,
        "itgenpse146",
        arguments,
        2,
        2,
        nameof(GetRequestFormFileHeaderValue));
      
      string? key =
        DataBasicUtility.ConvertToString(
          owner,
          executionOptions,
          ExpressionUtility.GetParameterByName(
            owner,
            executionOptions,
            arguments,
            "key",
            true));

      string? headerKey =
        DataBasicUtility.ConvertToString(
          owner,
          executionOptions,
          ExpressionUtility.GetParameterByName(
            owner,
            executionOptions,
            arguments,
            "headerKey",
            true));

      // If either key is null or empty, the method returns null and the provider is not called.
      if (string.IsNullOrEmpty(key))
      {
        return null;
      }

      if (string.IsNullOrEmpty(headerKey))
      {
        return null;
      }

      return cloudIntegrationProvider.GetRequestFormFileHeaderValue(owner, executionOptions, key, headerKey);
    }
    
    /// <summary>
    /// Replaces the response body through the provider with the converted bytes.
    /// </summary>
    public static void SetResponseBodyBinary(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object?> arguments, IDataProvider callingProvider, object? tag)
    {
      IProviderManager providerManager =
        DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

      ICloudIntegrationProvider cloudIntegrationProvider = DefaultPSqlPackages.GetRemoteDbProvider(owner, executionOptions, sqlExecutionStep, providerManager);

      ExpressionUtility.CheckParametersMinMaxForFunction(
        owner,
        executionOptions,
        providerManager,
        "itgenpse066",
        arguments,
        1,
        1,
        nameof(SetResponseBodyBinary));
      
      byte[]? bin =
        DataUtility.ConvertToByteArr(
          owner,
          executionOptions,
          ExpressionUtility.GetParameterByName(
            owner,
            executionOptions,
            arguments,
            "bin",
            true));

      // The null-forgiving operator only affects compile-time checks; whatever the conversion
      // yields, null included, is handed over.
      cloudIntegrationProvider.SetResponseBodyBinary(owner, executionOptions, bin!);
    }
    
    /// <summary>
    /// Text counterpart of SetResponseBodyBinary; a null txt is forwarded without a check.
    /// </summary>
    public static void SetResponseBodyText(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object?> arguments, IDataProvider callingProvider, object? tag)
    {
      IProviderManager providerManager =
        DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

      ICloudIntegrationProvider cloudIntegrationProvider = DefaultPSqlPackages.GetRemoteDbProvider(owner, executionOptions, sqlExecutionStep, providerManager);

      ExpressionUtility.CheckParametersMinMaxForFunction(
        owner,
        executionOptions,
        providerManager,
        "itgenpse332",
        arguments,
        1,
        1,
        nameof(SetResponseBodyText));
      
      string? txt =
        DataBasicUtility.ConvertToString(
          owner,
          executionOptions,
          ExpressionUtility.GetParameterByName(
            owner,
            executionOptions,
            arguments,
            "txt",
            true));

      cloudIntegrationProvider.SetResponseBodyText(owner, executionOptions, txt);
    }
    
    /// <summary>
    /// Forwards the content type string as converted; no format or null check happens here.
    /// </summary>
    public static void SetResponseContentType(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object?> arguments, IDataProvider callingProvider, object? tag)
    {
      IProviderManager providerManager =
        DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

      ICloudIntegrationProvider cloudIntegrationProvider = DefaultPSqlPackages.GetRemoteDbProvider(owner, executionOptions, sqlExecutionStep, providerManager);

      ExpressionUtility.CheckParametersMinMaxForFunction(
        owner,
        executionOptions,
        providerManager,
        "itgenpse069",
        arguments,
        1,
        1,
        nameof(SetResponseContentType));
      
      string? contentType =
        DataBasicUtility.ConvertToString(
          owner,
          executionOptions,
          ExpressionUtility.GetParameterByName(
            owner,
            executionOptions,
            arguments,
            "contentType",
            true));

      cloudIntegrationProvider.SetResponseContentType(owner, executionOptions, contentType);
    }
    
    /// <summary>
    /// Unlike the getters, a missing key is an error here: a null or empty key throws, while a null
    /// value is allowed.
    /// </summary>
    public static void SetResponseHeaderValue(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object?> arguments, IDataProvider callingProvider, object? tag)
    {
      IProviderManager providerManager =
        DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

      ICloudIntegrationProvider cloudIntegrationProvider = DefaultPSqlPackages.GetRemoteDbProvider(owner, executionOptions, sqlExecutionStep, providerManager);

      ExpressionUtility.CheckParametersMinMaxForFunction(
        owner,
        executionOptions,
        providerManager,
        "itgenpse080",
        arguments,
        2,
        2,
        nameof(SetResponseHeaderValue));
      
      string? key =
        DataBasicUtility.ConvertToString(
          owner,
          executionOptions,
          ExpressionUtility.GetParameterByName(
            owner,
            executionOptions,
            arguments,
            "key",
            true));

      // Converted like the key; a null value is forwarded to the provider unchanged.
      string? value =
        DataBasicUtility.ConvertToString(
          owner,
          executionOptions,
          ExpressionUtility.GetParameterByName(
            owner,
            executionOptions,
            arguments,
            "value",
            true));

      // Throws a SQL exception whose message is looked up by translation key, before the provider
      // is called.
      if (string.IsNullOrEmpty(key))
      {
        throw
          new DraritixSqlException(
            owner, executionOptions,
            "itgenpse258",
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_pse258_msg"));
      }

      cloudIntegrationProvider.SetResponseHeaderValue(owner, executionOptions, key, value);
    }
    
    /// <summary>
    /// Sets the response status code from an integer argument; only a null conversion is rejected.
    /// </summary>
    public static void SetResponseStatusCode(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object?> arguments, IDataProvider callingProvider, object? tag)
    {
      IProviderManager providerManager =
        DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

      ICloudIntegrationProvider cloudIntegrationProvider = DefaultPSqlPackages.GetRemoteDbProvider(owner, executionOptions, sqlExecutionStep, providerManager);

      ExpressionUtility.CheckParametersMinMaxForFunction(
        owner,
        executionOptions,
        providerManager,
        "itgenpse081",
        arguments,
        1,
        1,
        nameof(SetResponseStatusCode));
      
      // Uses DataUtility.ConvertToInt32, where Redirect and RaiseApplicationError use
      // DataBasicUtility.ConvertToInt32; both yield a nullable integer here.
      int? statusCode =
        DataUtility.ConvertToInt32(
          owner,
          executionOptions,
          ExpressionUtility.GetParameterByName(
            owner,
            executionOptions,
            arguments,
            "statusCode",
            true));

      if (!statusCode.HasValue)
      {
        throw
          new ValidationException(
            owner, executionOptions,
            "itgenpse082",
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse082_user_message"));
      }
      
      // Enum casts in C# do not check membership, so a value such as 299 or 999 reaches the
      // provider as an HttpStatusCode without a named member.
      cloudIntegrationProvider.SetResponseStatusCode(owner, executionOptions, (System.Net.HttpStatusCode)statusCode.Value);
    }
    
    /// <summary>
    /// Forwards the step name to the provider; null is not rejected here.
    /// </summary>
    public static void SetTemplateStepName(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object?> arguments, IDataProvider callingProvider, object? tag)
    {
      IProviderManager providerManager =
        DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

      ICloudIntegrationProvider cloudIntegrationProvider = DefaultPSqlPackages.GetRemoteDbProvider(owner, executionOptions, sqlExecutionStep, providerManager);

      ExpressionUtility.CheckParametersMinMaxForFunction(
        owner,
        executionOptions,
        providerManager,
        "itgenpse075",
        arguments,
        1,
        1,
        nameof(SetTemplateStepName));
      
      string? name =
        DataBasicUtility.ConvertToString(
          owner,
          executionOptions,
          ExpressionUtility.GetParameterByName(
            owner,
            executionOptions,
            arguments,
            "name",
            true));

      cloudIntegrationProvider.SetTemplateStepName(owner, executionOptions, name);
    }
    
    /// <summary>
    /// Sets whether the output is embedded in the template; the routine's description gives false
    /// as the default.
    /// </summary>
    public static void SetUseTemplate(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object?> arguments, IDataProvider callingProvider, object? tag)
    {
      IProviderManager providerManager =
        DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

      ICloudIntegrationProvider cloudIntegrationProvider = DefaultPSqlPackages.GetRemoteDbProvider(owner, executionOptions, sqlExecutionStep, providerManager);

      ExpressionUtility.CheckParametersMinMaxForFunction(
        owner,
        executionOptions,
        providerManager,
        "itgenpse072",
        arguments,
        1,
        1,
        nameof(SetUseTemplate));
      
      bool? use =
        DataUtility.ConvertToBoolean(
          owner,
          executionOptions,
          ExpressionUtility.GetParameterByName(
            owner,
            executionOptions,
            arguments,
            "use",
            true));

      // When the conversion yields null, a ValidationException with a translated message is thrown
      // and the provider is not called.
      if (!use.HasValue)
      {
        throw
          new ValidationException(
            owner, executionOptions,
            "itgenpse073",
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse073_user_message"));
      }
      
      // The provider method called is SetResponseUseTemplate.
      cloudIntegrationProvider.SetResponseUseTemplate(owner, executionOptions, use.Value);
    }
    
    /// <summary>
    /// No argument checks: the routine is registered without parameters, so the handler calls the
    /// provider's GetRequestBodyText directly and returns its result.
    /// </summary>
    public static object? GetRequestBodyText(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object?> arguments, IDataProvider callingProvider, object? tag)
    {
      IProviderManager providerManager =
        DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

      return DefaultPSqlPackages.GetRemoteDbProvider(owner, executionOptions, sqlExecutionStep, providerManager).GetRequestBodyText(owner, executionOptions);
    }

    /// <summary>
    /// Same argument-free pattern; returns the provider's GetRequestBodyBinary result, registered
    /// as "blob".
    /// </summary>
    public static object? GetRequestBodyBinary(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object?> arguments, IDataProvider callingProvider, object? tag)
    {
      IProviderManager providerManager =
        DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

      return DefaultPSqlPackages.GetRemoteDbProvider(owner, executionOptions, sqlExecutionStep, providerManager).GetRequestBodyBinary(owner, executionOptions);
    }

    /// <summary>
    /// Same argument-free pattern; returns the provider's GetPoolIdentity result.
    /// </summary>
    public static object? GetPoolIdentity(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object?> arguments, IDataProvider callingProvider, object? tag)
    {
      IProviderManager providerManager =
        DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

      return DefaultPSqlPackages.GetRemoteDbProvider(owner, executionOptions, sqlExecutionStep, providerManager).GetPoolIdentity(owner, executionOptions);
    }

    /// <summary>
    /// Needs exactly one argument and returns the provider's value for that request header key.
    /// </summary>
    public static object? GetRequestHeaderValue(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object?> arguments, IDataProvider callingProvider, object? tag)
    {
      IProviderManager providerManager =
        DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

      ICloudIntegrationProvider cloudIntegrationProvider = DefaultPSqlPackages.GetRemoteDbProvider(owner, executionOptions, sqlExecutionStep, providerManager);

      ExpressionUtility.CheckParametersMinMaxForFunction(
        owner,
        executionOptions,
        providerManager,
        "itgenpse334",
        arguments,
        1,
        1,
        nameof(GetRequestHeaderValue));

      string? key =
        DataBasicUtility.ConvertToString(
          owner,
          executionOptions,
          ExpressionUtility.GetParameterByName(
            owner,
            executionOptions,
            arguments,
            "key",
            true));

      // A null or empty key returns null without a provider call.
      if (string.IsNullOrEmpty(key))
      {
        return null;
      }

      return cloudIntegrationProvider.GetRequestHeaderValue(owner, executionOptions, key);
    }

    /// <summary>
    /// Argument-free; returns the provider's GetRequestRelativePath result.
    /// </summary>
    public static object? GetRequestRelativePath(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object?> arguments, IDataProvider callingProvider, object? tag)
    {
      IProviderManager providerManager =
        DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

      return DefaultPSqlPackages.GetRemoteDbProvider(owner, executionOptions, sqlExecutionStep, providerManager).GetRequestRelativePath(owner, executionOptions);
    }

    /// <summary>
    /// Argument-free; returns the provider's GetRequestRelativePathToModule result.
    /// </summary>
    public static object? GetRequestRelativePathToModule(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object?> arguments, IDataProvider callingProvider, object? tag)
    {
      IProviderManager providerManager =
        DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

      return DefaultPSqlPackages.GetRemoteDbProvider(owner, executionOptions, sqlExecutionStep, providerManager).GetRequestRelativePathToModule(owner, executionOptions);
    }

    /// <summary>
    /// Argument-free; returns the provider's GetAbsolutePathToModule result.
    /// </summary>
    public static object? GetAbsolutePathToModule(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object?> arguments, IDataProvider callingProvider, object? tag)
    {
      IProviderManager providerManager =
        DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

      return DefaultPSqlPackages.GetRemoteDbProvider(owner, executionOptions, sqlExecutionStep, providerManager).GetAbsolutePathToModule(owner, executionOptions);
    }

    /// <summary>
    /// Argument-free; returns the provider's GetRequestUrl result.
    /// </summary>
    public static object? GetRequestUrl(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object?> arguments, IDataProvider callingProvider, object? tag)
    {
      IProviderManager providerManager =
        DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

      return DefaultPSqlPackages.GetRemoteDbProvider(owner, executionOptions, sqlExecutionStep, providerManager).GetRequestUrl(owner, executionOptions);
    }

    /// <summary>
    /// Argument-free; returns the same GetPublicModuleUrl value that Redirect uses as the base for
    /// relative locations.
    /// </summary>
    public static object? GetPublicModuleUrl(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object?> arguments, IDataProvider callingProvider, object? tag)
    {
      IProviderManager providerManager =
        DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

      return DefaultPSqlPackages.GetRemoteDbProvider(owner, executionOptions, sqlExecutionStep, providerManager).GetPublicModuleUrl(owner, executionOptions);
    }

    /// <summary>
    /// Argument-free; returns the provider's GetRequestOrigin result.
    /// </summary>
    public static object? GetRequestOrigin(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object?> arguments, IDataProvider callingProvider, object? tag)
    {
      IProviderManager providerManager =
        DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

      return DefaultPSqlPackages.GetRemoteDbProvider(owner, executionOptions, sqlExecutionStep, providerManager).GetRequestOrigin(owner, executionOptions);
    }

    /// <summary>
    /// Argument-free; returns the provider's GetAntiforgeryToken result, which may be null.
    /// </summary>
    public static object? GetAntiforgeryToken(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object?> arguments, IDataProvider callingProvider, object? tag)
    {
      IProviderManager providerManager =
        DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

      return DefaultPSqlPackages.GetRemoteDbProvider(owner, executionOptions, sqlExecutionStep, providerManager).GetAntiforgeryToken(owner, executionOptions);
    }

    /// <summary>
    /// Argument-free; returns the provider's GetRequestQueryString result.
    /// </summary>
    public static object? GetRequestQueryString(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object?> arguments, IDataProvider callingProvider, object? tag)
    {
      IProviderManager providerManager =
        DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

      return DefaultPSqlPackages.GetRemoteDbProvider(owner, executionOptions, sqlExecutionStep, providerManager).GetRequestQueryString(owner, executionOptions);
    }

    /// <summary>
    /// Answers the request with a redirect. The steps run in order: count check, conversion of
    /// location and status code, status code validation, location resolution, and only then the
    /// status code and the Location header. A failure before the last two calls leaves the response
    /// as it was, and this method never changes the body.
    /// </summary>
    public static void Redirect(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object?> arguments, IDataProvider callingProvider, object? tag)
    {
      IProviderManager providerManager =
        DefaultPSqlPackages.GetProviderManager_RemoteDb(owner, executionOptions, sqlExecutionStep, queryStatePerExecution);

      ICloudIntegrationProvider cloudIntegrationProvider = DefaultPSqlPackages.GetRemoteDbProvider(owner, executionOptions, sqlExecutionStep, providerManager);

      // Allows one or two arguments, so status_code may be left out.
      ExpressionUtility.CheckParametersMinMaxForFunction(
        owner,
        executionOptions,
        providerManager,
        "itgenpse586",
        arguments,
        1,
        2,
        nameof(Redirect));

      // Location is not checked here; ResolveRedirectLocation rejects blank or unusable values.
      string? location =
        DataBasicUtility.ConvertToString(
          owner,
          executionOptions,
          ExpressionUtility.GetParameterByName(
            owner,
            executionOptions,
            arguments,
            "location",
            true));

      // A missing or null status code becomes 302 through the null-coalescing fallback; a supplied
      // 307 stays 307.
      int statusCode =
        DataBasicUtility.ConvertToInt32(
          owner,
          executionOptions,
          ExpressionUtility.GetParameterByName(
            owner,
            executionOptions,
            arguments,
            "status_code",
            false)) ?? RedirectStatusCodeDefault;

      // Array.IndexOf returns -1 for a code not in the allowed set. For example, 200 or 304 throws
      // here, with the code inserted into the translated message and a translated hint added.
      if (Array.IndexOf(redirectStatusCodes, statusCode) < 0)
      {
        throw
          new ValidationException(
            owner, executionOptions,
            "itgenpse588",
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse588_msg_par1").FormatSafe(statusCode),
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse588_hint"));
      }

      // Resolve first, change the response after that: a request without a module root raises an
      // error here and must not have touched the response at all.
      string? publicModuleUrl = cloudIntegrationProvider.GetPublicModuleUrl(owner, executionOptions);
      // Yields either the trimmed absolute address or the public module URL joined with the
      // relative path.
      string redirectLocation = ResolveRedirectLocation(owner, executionOptions, publicModuleUrl, location);

      // The status code is set before the Location header, and both calls come after every check
      // has passed.
      cloudIntegrationProvider.SetResponseStatusCode(owner, executionOptions, (System.Net.HttpStatusCode)statusCode);
      // Uses the literal header name "Location" through the same provider method that
      // set_response_header_value uses.
      cloudIntegrationProvider.SetResponseHeaderValue(owner, executionOptions, "Location", redirectLocation);
    }

    /// <summary>
    /// This turns the script-supplied location into the value of the Location header. It throws a
    /// ValidationException for a blank location or for an unusable one: another scheme, a
    /// protocol-relative address, a backslash or a control character. It throws a
    /// DraritixSystemException when a relative location has to be resolved but no public module URL
    /// is known.
    /// </summary>
    public static string ResolveRedirectLocation(GlobalState owner, ExecutionOptions executionOptions, string? publicModuleUrl, string? location)
    {
      // Blank means null, empty or whitespace only, such as "   "; each of these throws a
      // ValidationException with a translated message and hint.
      if (string.IsNullOrWhiteSpace(location))
      {
        throw
          new ValidationException(
            owner, executionOptions,
            "itgenpse587",
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse587_msg"),
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse587_hint"));
      }

      // Leading and trailing whitespace is removed before any test, so "  /orders " is handled as
      // "/orders".
      string address = location.Trim();

      // Absolute http and https addresses are returned after trimming and nothing else. One that
      // holds a control character falls through and is rejected below; backslashes are not checked.
      if (IsAbsoluteHttpLocation(address) && !address.Any(char.IsControl))
      {
        return address;
      }

      // Index of the first colon, or -1. It is compared with the first path, query or fragment
      // separator to tell a scheme from a colon inside a path or query.
      int firstSeparator = address.IndexOf(':');
      // For "mailto:x" the colon is at 6 and no separator exists, so it counts as a scheme. For
      // "a?t=10:30" the '?' at 1 comes before the colon at 6, so the address stays relative.
      int firstPathSeparator = address.IndexOfAny(new[] { '/', '?', '#' });

      // A scheme like mailto: cannot be sent as a Location header, nor a protocol relative address,
      // which would leave the module. Control characters let the header be split, for example with
      // a line break.
      if ((firstSeparator >= 0 && (firstPathSeparator < 0 || firstSeparator < firstPathSeparator))
          || address.StartsWith("//", StringComparison.Ordinal)
          || address.IndexOf('\\') >= 0
          || address.Any(char.IsControl))
      {
        // Reached for a scheme-like prefix, a leading "//", any backslash or any control
        // character. It is also reached for an absolute address holding a control character,
        // because its colon comes before its first slash. The message includes the address
        // shortened by CutOutWithEllipsis with 200.
        throw
          new ValidationException(
            owner, executionOptions,
            "itgenpse589",
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse589_msg_par1").FormatSafe(address.CutOutWithEllipsis(200)),
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse589_hint"));
      }

      // Only relative locations need the public module URL. Absolute ones have already returned
      // and never reach this check.
      if (publicModuleUrl == null)
      {
        throw
          new DraritixSystemException(
            owner, executionOptions,
            "itgenpse590",
            "Missing public module URL.");
      }

      // TrimEnd and TrimStart remove every slash on their side, and a leading "//" was rejected
      // above, so exactly one slash joins the parts. For example, "/shop/" and "/orders/7?x=1"
      // give "/shop/orders/7?x=1", and "/" and "cart" give "/cart". A location of "/" with
      // "/shop/" gives "/shop/".
      return $"{publicModuleUrl.TrimEnd('/')}/{address.TrimStart('/')}";
    }

    private static bool IsAbsoluteHttpLocation(string location)
      => location.StartsWith("https://", StringComparison.OrdinalIgnoreCase) ||
         location.StartsWith("http://", StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Allowed redirect codes, checked with Array.IndexOf in Redirect. As a static field
    /// initializer, it is assigned before any read of it, even though it is declared last.
    /// </summary>
    private static readonly int[] redirectStatusCodes = { 301, 302, 303, 307, 308 };
}
