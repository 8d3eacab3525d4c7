/*
 * Adds Crisp-specific behaviour to an OData-based provider: it builds request URLs from
 * parameters, maps JSON error replies to internal codes, switches off partitions, reads
 * correlation ids from response headers and publishes a crp_people package of callable functions.
 * GetServerSideFilters calls GetParametersAsQueryString to append parameters to the base URL,
 * collects filters, then replaces {name} placeholders with parameter values. GetPsqlPackages
 * builds the package set once and keeps it in oow, guarded by a lock on oox, so later calls get
 * the same instance. ptfp_add_people_data and ptfp_add_people_event read their arguments, require
 * the caller to be a CrispProvider and hand off to a Crp method. That method validates the input
 * and sends one uncached HTTP request through the provider's Post. If anything fails, both layers
 * attach their inputs to the exception's Data and rethrow it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Draritix.Basics;
using Draritix.Basics.Expression;
using Draritix.Data.DefaultTranslation.Providers;
using Draritix.Data.Expression;
using Draritix.Data.Interfaces;
using Draritix.Data.Providers.Crisp.Errors;
using Draritix.Data.Providers.OData;
using Draritix.Data.Query;
using Draritix.Data.Query.ExecutionSteps;
using Draritix.Data.Serialization.Json;
using Newtonsoft.Json;
using NJsonSchema;
using A = Draritix.Basics.A;

namespace Draritix.Data.Providers.Crisp;

/// <summary>
/// Provider for Crisp (https://crisp.chat/).
/// </summary>
public partial class CrispProvider : ODataProvider
{
  /// <summary>
  /// Determines the filters for this object.
  /// </summary>              
  protected override void GetServerSideFilters(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep, 
    string dataObject,
    string requestedObject, 
    ODataObjectDefinition objectDefinition,
    JsonDatabaseColumnDefinitionCollection fields,
    QueryObject queryObject,
    ParameterList parameters,
    string baseServiceUrl,                         
    out Dictionary<string, List<SimpleFilter>> clientSideFilters, 
    out string[] serviceUrls)
  {
    // Work on a local copy of the base URL, because both the query-string append and the
    // placeholder replacement below change it.
    var url = baseServiceUrl;

    // Returns null when the parameters, the object definition or its table-function parameter list
    // is null. Returns an empty string when no parameter yields a value. Both cases skip the
    // append below through IsNullOrEmpty.
    var parametersQueryString = GetParametersAsQueryString(owner, executionOptions, objectDefinition, parameters);

    if (!string.IsNullOrEmpty(parametersQueryString))
    {
      // Picks the separator from whether a query already exists. For example, .../people?page=1
      // plus email=x becomes .../people?page=1&email=x, and .../people becomes .../people?email=x.
      if (url.Contains('?'))
      {
        url += "&" + parametersQueryString;
      }
      else 
      {
        url += "?" + parametersQueryString;
      }
    }
    
    // The property pattern also fails when queryObject is null, so a missing query object takes
    // the else branch and returns null filters.
    if (queryObject is
        {
          FilterGroups: not null,
          HasAnyFilter: true
        })
    {
      // The capacity comes from FilterCount. The dictionary is returned even when nothing is added
      // to it.
      clientSideFilters = new Dictionary<string, List<SimpleFilter>>(queryObject.FilterCount);

      // Filter groups are passed to GetServerSideFiltersRecursive only when every filter is
      // AND-combined. If any OR is present, nothing is added here and the returned dictionary
      // stays empty, not null.
      if (queryObject.AreAllFiltersAnd)
      {
        foreach (var filterGroup in queryObject.FilterGroups)
        {
          GetServerSideFiltersRecursive(owner, executionOptions, filterGroup, fields, dataObject, clientSideFilters);
        }
      }
    }
    else
    {
      // With no filters at all, callers get null rather than the empty dictionary of the OR case
      // above.
      clientSideFilters = null;
    }
    
    // Replace in URL all parameters that can be.
    if (parameters is not null)
    {
      // Placeholders are replaced after the query string is appended, so a {name} token anywhere
      // in the URL gets its value.
      foreach (var parameter in parameters)
      {
        string parameterName = parameter.Name;

        // Only parameters whose {name} token occurs are substituted. For example, the base
        // /website/{id}/people with parameter id = 42 becomes /website/42/people.
        if (url.Contains("{" + parameterName + "}"))
        {
          // A null parameter value gives a null string, and string.Replace treats a null
          // replacement as empty, so the placeholder is simply removed from the URL.
          var parameterValueAsString =
            parameter.Value?.ToString();

          url = url.Replace("{" + parameterName + "}", parameterValueAsString);
        }
      }
    }
    
    // The method returns exactly one URL, so the request is never split across several service
    // calls here.
    serviceUrls = new[] { url };
  }
  
  /// <summary>
  /// Builds the query string for the specified parameters.
  /// </summary>
  /// <param name="owner">Evaluation context.</param>
  /// <param name="executionOptions">Options to control the execution.</param> 
  /// <param name="parameters">Specified parameters.</param>
  /// <param name="objectDefinition">Description of the object in Crisp.</param>
  /// <param name="parametersThatMaybeMissing">Parameters which are not passed in the WHERE-clause.</param>
  /// <returns>Query string for the provided parameters.</returns>
  protected override string GetParametersAsQueryString(
    GlobalState owner,                                                 
    ExecutionOptions executionOptions,
    ODataObjectDefinition objectDefinition,
    ParameterList parameters, string[] parametersThatMaybeMissing = null)
  {
    // All three inputs must be present. Otherwise the method returns null instead of an empty
    // string, and GetServerSideFilters treats null and empty the same way.
    if (parameters is not null && objectDefinition is not null && objectDefinition.TableFunctionParameters is not null)
    {
      var sb = new StringBuilder(128);

      // Controls whether an ampersand goes before the next name=value pair, so the result never
      // starts with a separator.
      var isFirst = true;

      foreach(Parameter parameter in parameters)
      {
        // Finds the table-function definition by the parameter's name. Parameters that have no
        // definition are ignored and never reach the query string.
        var tableFunctionParameter = objectDefinition.TableFunctionParameters?[parameter.Name];

        // TableFunctionParameterIsUrlRelevant decides, parameter by parameter, whether the value
        // may appear in the URL.
        if (tableFunctionParameter is not null && TableFunctionParameterIsUrlRelevant(tableFunctionParameter))
        {
          string parameterValueAsString;

          // RFC 3339 parameters accept only DateTime values. Any other value, including null,
          // becomes null and is dropped by the empty check below.
          if (tableFunctionParameter.DataFormat == DataFormat.Rfc3339)
          {
            if (parameter.Value is DateTime dateTime)
            {
              // A literal Z is appended to the formatted date, so the value is sent with the RFC
              // 3339 UTC designator.
              parameterValueAsString = DataUtility.ToRfc3339DateString(owner, executionOptions, dateTime) + "Z";
            }
            else
            {
              parameterValueAsString = null;
            }
          }
          else if (tableFunctionParameter.DotnetDataType == "boolean")
          {
            // Boolean values are lower-cased after conversion, so a value rendered as True is sent
            // as true. A null conversion stays null through the ?. operator.
            parameterValueAsString = DataUtility.ConvertToString(owner, executionOptions, parameter.Value)?.ToLower();
          }
          else
          {
            parameterValueAsString = DataUtility.ConvertToString(owner, executionOptions, parameter.Value);
          }

          // For example: "{instance}" may not be overwritten.
          if (objectDefinition.ServiceUrlForSelect?.Contains("{" + tableFunctionParameter.SourceDefaulted + "}") == true)
          {
            continue;
          }

          // Null or empty values are left out entirely rather than sent as a bare name= pair.
          if (!string.IsNullOrEmpty(parameterValueAsString))
          {
            if (!isFirst) sb.Append('&');
            else isFirst = false;

            sb.Append(parameter.Name);
            sb.Append('=');
            sb.Append(Uri.EscapeDataString(parameterValueAsString));
          }
        }
      }

      // The result is an empty string when parameters existed but none produced a value.
      return sb.ToString();
    }
    else
    {
      return null;
    }
  }

  /// <summary>
  /// Retrieves the best error for the response text.
  /// </summary>
  /// <param name="owner">Evaluation context.</param>
  /// <param name="executionOptions">Options to control the execution.</param>
  /// <param name="sqlExecutionStep">The step to be executed.</param>
  /// <param name="responseText">Text returned as response.</param>
  /// <param name="objectDefinition">Description of the object in Crisp.</param>
  /// <param name="queryObject">Main or sub-query performed.</param>
  /// <param name="partitionCode">The partition subject to the error.</param>
  /// <param name="httpWebResponse">The HTTP web response.</param>
  /// <param name="parameters">Parameters used for the web service.</param>
  /// <param name="url">URL used for the web service.</param>
  /// <param name="occurredUtc">Timestamp of occurrence in UTC.</param>
  /// <returns>A processing instruction with OData 4 error or <c>null</c> if the OData 4 error could not be determined.</returns>
  public override Draritix.Data.Providers.OData.ODataErrorProcessingInstructions GetErrorFromResponseContent(
    GlobalState owner,                                   // Provided by method.
    ExecutionOptions executionOptions, // Provided by method.
    SqlExecutionStep sqlExecutionStep, // Provided by method.
    string responseText, // Provided by method.
    ObjectDefinition objectDefinition, // Provided by method.
    QueryObject queryObject, // Provided by method.
    string partitionCode, // Provided by method.
    HttpWebResponse httpWebResponse, // Provided by method.
    ParameterList parameters, // Provided by method.
    string url, // Provided by method.
    DateTime occurredUtc) // Provided by method.
  {
    // Text that does not look like JSON skips mapping and goes to the warning trace and the null
    // result at the end.
    if (DataUtility.IsTextPossiblyJson(responseText))
    {
      // The qualified object name is resolved first so it can be attached to the mapped error. It
      // stays null when no object definition is supplied.
      var objectFullName = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

      // Deserializes into Root. The code below reads only Error, Reason, Data.Namespace and
      // Data.Message from it.
      var exceptionResponse =
        JsonConvert.DeserializeObject<Root>(responseText);

      // Only replies flagged error true are mapped. A JSON literal null, or a body without that
      // flag, falls through to the unmapped path and returns null.
      if (exceptionResponse is not null && exceptionResponse.Error == true)
      {
        string code;

        // Reason picks the internal code. Two reasons are refined further by a field inside Data.
        switch (exceptionResponse.Reason)
        {
          case "rate_limited":
            // A rate_limited reply in the quota namespace gets itgencrp009. Any other namespace,
            // or a missing Data, gets itgencrp030.
            code = exceptionResponse.Data?.Namespace == "quota" ? "itgencrp009" : "itgencrp030";
            break;
          case "token_scope_forbidden":
            code = "itgencrp017";
            break;
          case "restricted_route_tier":
            code = "itgencrp018";
            break;
          case "unknown_method":
            code = "itgencrp019";
            break;
          case "authenticated_route":
            code = "itgencrp021";
            break;
          case "invalid_data":
            // Only this exact message text selects itgencrp027. Any other invalid_data message,
            // even one worded slightly differently, maps to itgencrp022.
            code = exceptionResponse.Data?.Message == "data.segments should NOT have more than 50 items" ? "itgencrp027" : "itgencrp022";
            break;
          case "people_exists":
            code = "itgencrp025";
            break;
          case "people_not_found":
            code = "itgencrp031";
            break;
          case "not_found":
            code = "itgencrp026";
            break;
          case "not_subscribed":
            code = "itgencrp029";
            break;
          default:
            // Unknown reasons are logged as a warning with at most 512 characters of the reply.
            // They then get a generic code, so the caller still receives an error instead of null.
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              "Unknown Crisp error reason " + exceptionResponse.Reason + " from " + responseText?.CutOutWithEllipsis(512),
              "itgencrp011",
              null,
              null,
              null,
              null,
              LoggingLevel.Warning);
            
            code = "itgencrp010";
            break;
        }

        // The message falls back from Data.Message to the reason string, and then to a translated
        // generic sentence, so an empty message is replaced at each step.
        var message = exceptionResponse.Data?.Message;

        if (string.IsNullOrEmpty(message))
        {
          message = exceptionResponse.Reason;
        }

        if (string.IsNullOrEmpty(message))
        {
          message = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_unknown_error_sentence");
        }

        // The error carries the chosen code, the message, the occurrence time, the provider Name,
        // the object name and the partition code. The Describe-related argument is passed as null.
        var error =
          new OData4Error(
            owner,
            executionOptions,
            code,
            message,
            null /* Describe not supported */,
            null,
            null,
            occurredUtc,
            Name,
            objectFullName, partitionCode
          );

        // Wraps the error in processing instructions with all three flags set to false.
        var result =
          new ODataErrorProcessingInstructions(
            error, false, false, false
          );

        // Logs the mapping at debug level with the resulting label and a shortened reply, to help
        // trace which code a reply produced.
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          "Mapped Crisp error to " + error.Label + ", from " + responseText?.CutOutWithEllipsis(512),
          "itgencrp007",
          null,
          null,
          null,
          null,
          LoggingLevel.Debug);

        return result;
      }
    }

    // Reached for non-JSON text and for JSON without error true. Returning null tells the caller
    // that no Crisp-specific error could be derived.
    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      "Could not map text to Crisp error: " + responseText?.CutOutWithEllipsis(512),
      "itgencrp008",
      null,
      null,
      null,
      null,
      LoggingLevel.Warning);

    return null;
  }

  /// <summary>
  /// Every form of partition support is switched off, which matches GetPartitionsUncached below.
  /// </summary>
  public override bool SupportsPartitions
  {
    get { return false; }
  }

  public override bool SupportsNoSelectedPartitions
  {
    get { return false; }
  }

  public override bool SupportsMultipleSelectedPartitions
  {
    get { return false; }
  }

  /// <summary>
  /// Reports the data model as static.
  /// </summary>
  public override bool IsDataModelStatic
  {
    get { return true; }
  }

  protected override (ActionResultStatus ActionResult, PartitionInfo PartitionInfo) GetPartitionsUncached(GlobalState owner,
                                                                                                          ExecutionOptions executionOptions,
                                                                                                          SqlExecutionStep sqlExecutionStep,
                                                                                                          bool failWhenPartitionListNotAvailable)
  {
    // Makes no request and always reports Completed, with a PartitionInfo built from this provider
    // and two null arguments.
    return (ActionResultStatus.Completed, new PartitionInfo(owner, executionOptions, Manager, this, null, null));
  }
  
  /// <summary>
  /// Retrieves sample SQL statements.
  /// </summary>
  /// <param name="owner">Evaluation context.</param>
  /// <param name="executionOptions">Options to control the execution.</param>
  /// <param name="sqlExecutionStep">The step to be executed.</param>
  /// <param name="productBasedLimit">The maximum number of statements to return; specify null for a product-based limit.</param>
  /// <returns>Sample SQL statements.</returns>
  public override IEnumerable<string> GetSampleSqlStatements(GlobalState owner,
                                                             ExecutionOptions executionOptions,
                                                             SqlExecutionStep sqlExecutionStep,
                                                             long? productBasedLimit)
  {
    // No sample statements are offered, so callers enumerate an empty sequence.
    yield break;
  }

  public override string GetRemoteCorrelationIds(
    GlobalState owner, // Evaluation context.
    ExecutionOptions executionOptions, // Options to control the execution.
    Dictionary<string, string> httpHeaders // The HTTP headers of the response containing remote error.
    )
  {
    string requestId = null;
    string rayId = null;

    // A null header dictionary counts as not found through the ?? false fallback, and requestId
    // stays null.
    var requestIdFound = httpHeaders?.TryGetValue("request-id", out requestId) ?? false;
    // Looks up the CF-RAY header the same way. A missing header leaves rayId null.
    var rayIdFound = httpHeaders?.TryGetValue("CF-RAY", out rayId) ?? false;

    // Returns null only when neither header exists.
    if (!requestIdFound && !rayIdFound)
      return null;

    // If only one header exists, the other is concatenated as an empty string. For example, only
    // CF-RAY abc gives "ray: abc, request: ".
    return "ray: " + rayId + ", request: " + requestId;
  }

  /// <summary>
  /// Gets the (PostgreSQL) packages predefined for this provider.
  /// </summary>
  /// <param name="owner">Evaluation context.</param>
  /// <param name="executionOptions">Options that control the execution.</param> 
  /// <param name="sqlExecutionStep">SQL execution step to execute.</param>
  /// <returns>Predefined packages.</returns>
  public override PredefinedPackages GetPsqlPackages(
    GlobalState owner,                          // Evaluation context. 
    ExecutionOptions executionOptions,        // Options to control the execution.
    SqlExecutionStep sqlExecutionStep // Step to be performed.
  )
  {
    // Fast path without locking, for when the packages have already been built.
    if (oow is not null)
    {
      return oow;
    }

    // Checks oow again inside the lock so that concurrent first callers build the set only once.
    lock (oox)
    {
      if (oow is not null)
      {
        return oow;
      }

      // Starts from the base provider's packages and adds the Crisp package to that collection.
      var packages = base.GetPsqlPackages(owner, executionOptions, sqlExecutionStep);

      // All registered functions go into one function collection, which becomes the crp_people
      // package.
      var crpPeopleFunctions =
        new PredefinedPackageFunctions();

      // Person management. 
      crpPeopleFunctions
        .AddFunction(
          owner,
          executionOptions,
          j,
          "Update/insert a new people profile.",
          null,
          ptfp_maintain_people_profile,
          new TableFunctionParameterList(15)
          {
            new TableFunctionParameter(
              owner, executionOptions, "insert", "boolean", "boolean", true, null,
              "Whether to use insert instead of update.", null, null),
            new TableFunctionParameter(
              owner, executionOptions, "email", "string", "varchar2", true, null,
              "Email for people profile.", null, null),
            new TableFunctionParameter(
              owner, executionOptions, "person_nickname", "string", "varchar2", false, null,
              "Nickname for user (includes first name and last name).", null, null),
            new TableFunctionParameter(
              owner, executionOptions, "person_address", "string", "varchar2", false, null,
              "Address.", null, null),
            new TableFunctionParameter(
              owner, executionOptions, "person_notepad", "string", "varchar2", false, null,
              "Notepad contents.", null, null),
            new TableFunctionParameter(
              owner, executionOptions, "person_employment_name", "string", "varchar2", false, null,
              "Name of employer.", null, null),
            new TableFunctionParameter(
              owner, executionOptions, "person_employment_title", "string", "varchar2", false, null,
              "Job title.", null, null),
            new TableFunctionParameter(
              owner, executionOptions, "person_gender", "string", "varchar2", false, null,
              "Gender.", null, null),
            new TableFunctionParameter(
              owner, executionOptions, "person_avatar", "string", "varchar2", false, null,
              "Avatar.", null, null),
            new TableFunctionParameter(
              owner, executionOptions, "person_phone", "string", "varchar2", false, null,
              "Phone number.", null, null),
            new TableFunctionParameter(
              owner, executionOptions, "person_locales", "string", "varchar2", false, null,
              "Locales (comma-separated list).", null, null),
            new TableFunctionParameter(
              owner, executionOptions, "company_name", "string", "varchar2", false, null,
              "Company name.", null, null),
            new TableFunctionParameter(
              owner, executionOptions, "company_url", "string", "varchar2", false, null,
              "Company URL.", null, null),
            new TableFunctionParameter(
              owner, executionOptions, "company_domain", "string", "varchar2", false, null,
              "Company domain.", null, null),
            new TableFunctionParameter(
              owner, executionOptions, "company_country", "string", "varchar2", false, null,
              "Company country.", null, null),
            new TableFunctionParameter(
              owner, executionOptions, "company_city", "string", "varchar2", false, null,
              "Company city.", null, null),
            new TableFunctionParameter(
              owner, executionOptions, "company_emails", "string", "varchar2", false, null,
              "Company email addresses (comma-separated list).", null, null),
            new TableFunctionParameter(
              owner, executionOptions, "company_phones", "string", "varchar2", false, null,
              "Company phone numbers (comma-separated list).", null, null),
            new TableFunctionParameter(
              owner, executionOptions, "company_metric_employees", "int32", "int32", false, null,
              "Company number of employees.", null, null),
            new TableFunctionParameter(
              owner, executionOptions, "person_segments", "string", "varchar2", false, null,
              "Person segments (comma-separated list).", null, null),
            new TableFunctionParameter(
              owner, executionOptions, "company_tags", "string", "varchar2", false, null,
              "Company tags (comma-separated list).", null, null),
            new TableFunctionParameter(
              owner, executionOptions, "person_geolocation_country", "string", "varchar2", false, null,
              "Geolocation country of person.", null, null),
            new TableFunctionParameter(
              owner, executionOptions, "person_geolocation_region", "string", "varchar2", false, null,
              "Geolocation region of person.", null, null),
            new TableFunctionParameter(
              owner, executionOptions, "person_geolocation_city", "string", "varchar2", false, null,
              "Geolocation city of person.", null, null)
          },
          "varchar2", null
        );

      // The parameter names email, text, color and data_json must match the keys that
      // ptfp_add_people_event reads from arguments.
      crpPeopleFunctions
        .AddFunction(
          owner,
          executionOptions,
          K,
          "Add people event.",
          null,
          ptfp_add_people_event,
          new TableFunctionParameterList(4)
          {
            new TableFunctionParameter(
              owner, executionOptions, "email", "string", "varchar2", true, null,
              "Email for people profile.", null, null),
            new TableFunctionParameter(
              owner, executionOptions, "text", "string", "varchar2", false, null,
              "Text of event.", null, null),
            new TableFunctionParameter(
              owner, executionOptions, "color", "string", "varchar2", false, null,
              "Color; one of red, orange, yellow, green, blue, purple, pink, brown, grey and black.", null, null),
            new TableFunctionParameter(
              owner, executionOptions, "data_json", "string", "varchar2", false, null,
              "JSON with key/value pairs.", null, null)
          },
          "varchar2", null
        );

      // The parameter names replace, email and data_json must match the keys that
      // ptfp_add_people_data reads from arguments.
      crpPeopleFunctions
        .AddFunction(
          owner,
          executionOptions,
          k,
          "Add/set people data.",
          null,
          ptfp_add_people_data,
          new TableFunctionParameterList(4)
          {
            new TableFunctionParameter(
              owner, executionOptions, "replace", "boolean", "boolean", true, null,
              "Whether to use replace instead of update.", null, null),
            new TableFunctionParameter(
              owner, executionOptions, "email", "string", "varchar2", true, null,
              "Email for people profile.", null, null),
            new TableFunctionParameter(
              owner, executionOptions, "data_json", "string", "varchar2", false, null,
              "JSON with key/value pairs.", null, null)
          },
          "varchar2", null
        );
      
      // The package is added under crp_people, the same name that is passed to PredefinedPackage.
      packages
        .Add(
          "crp_people",
          new PredefinedPackage(
            owner, 
            executionOptions,
            "crp_people",
            "Adds a new people profile.",
            null,
            crpPeopleFunctions)
        );

      // oow is assigned only after the package has been added, so the fast path above returns a
      // completed set.
      oow = packages;
    }

    return oow;
  }

  /// <summary>
  /// Package handler: reads replace, email and data_json from the arguments and passes them to
  /// CrpAddPeopleData with the calling provider.
  /// </summary>
  private static object ptfp_add_people_data(GlobalState owner,                                                             // Evaluation context.
                                                    ExecutionOptions executionOptions,                                              // Options to control the execution.
                                                    SqlExecutionStep sqlExecutionStep,                                              // Step to be performed.
                                                    IQueryStatePerExecution queryStatePerExecution,                                 // ADO.NET statement.
                                                    Dictionary<string, object> arguments, // Arguments for processing.
                                                    IDataProvider callingProvider,                                             // Provider calling this.
                                                    object tag                                                                     // True tag to be returned.
  )
  {
    // These locals are declared before the try so the catch can record whatever values were read
    // before the failure.
    string crpEmail = null;
    var replace = false;
    string dataJson = null;

    try
    {
      // The downstream helper needs the caller as a CrispProvider, for its WebsiteId and Post. Any
      // other provider is rejected with itgencrp039.
      if (callingProvider is not CrispProvider provider)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgencrp039",
          "Provider is not Crisp provider."
        );
      }
      
      replace = A.X<bool>(owner, executionOptions, arguments, "replace");
      crpEmail = A.X<string>(owner, executionOptions, arguments, "email");
      dataJson = A.XN<string>(owner, executionOptions, arguments, "data_json");

      return
         CrpAddPeopleData(
            owner,
            executionOptions,
            sqlExecutionStep,
            queryStatePerExecution,
            provider,
            tag,
            replace,
            crpEmail,
            dataJson
          );
    }
    catch (Exception ex)
    {
      // Attaches the inputs to the exception's Data. CrpAddPeopleData adds the same three keys in
      // its own catch first, whenever the exception comes from there.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-crisp-add-people-data-email", crpEmail, false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-crisp-add-people-data-replace", replace, false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-crisp-add-people-data-data-json", dataJson, false);

      // A bare throw keeps the original stack trace.
      throw;
    }
  }

  /// <summary>
  /// Add or set people data.
  /// </summary>
  /// <param name="owner">Evaluation context.</param>
  /// <param name="executionOptions">Options that control the execution.</param>
  /// <param name="sqlExecutionStep">SQL execution step to execute.</param>
  /// <param name="queryStatePerExecution">ADO.NET statement.</param> 
  /// <param name="provider">Crisp provider.</param>
  /// <param name="tag">Tag as it was provided by PostgreSQL function mapping.</param>
  /// <param name="replace">Whether to replace or patch the data.</param>
  /// <param name="email">Email of the person to expose the data for.</param>
  /// <param name="dataJson">JSON with key/value pairs.</param>
  /// <returns>The return value of the function to be consumed in the expression.</returns>
  protected static object CrpAddPeopleData(
    GlobalState owner,                                             // Evaluation context. 
    ExecutionOptions executionOptions,              // Options that control the execution.
    SqlExecutionStep sqlExecutionStep, // SQL execution step to execute.
    IQueryStatePerExecution queryStatePerExecution,             // ADO.NET statement.
    CrispProvider provider,
    object tag,                                        // Tag of the called PostgreSQL mapped function.
    bool replace,
    string email,
    string dataJson
    )
  {
    // Declared outside the try so the catch can attach the URL and response as far as they were
    // set.
    string body = null;
    string url = null;
    string result = null;

    try
    {
      // Email and JSON are both mandatory. Each missing value raises its own code, itgencrp040 or
      // itgencrp041, with a translated message.
      if (string.IsNullOrEmpty(email))
      {
        throw new DraritixSqlException(
          owner, executionOptions, "itgencrp040",
          Helpers.Translations
               .GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_field_required_par1")
               .FormatSafe("EmailPackageTableParameterName"));
      }

      if (string.IsNullOrEmpty(dataJson))
      {
        throw new DraritixSqlException(
          owner, executionOptions, "itgencrp041",
          Helpers.Translations
               .GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_field_required_par1")
               .FormatSafe("DataJsonPackageTableParameterName"));
      }

      // The JSON text is sent exactly as supplied. It is not parsed or checked here, so malformed
      // JSON is left for the service to reject.
      body = dataJson;

      var bodyBytes = Encoding.UTF8.GetBytes(body);
      
      // No caching at all.
      CacheSettings cacheSettings =
        PredefinedCacheSettings.AllDisabledSettings
                               .ClonePredefinedAndMerge(executionOptions, CacheType.Null);

      url = "/website/" + provider.WebsiteId + "/people/data/" + email;

      // replace true sends PUT and false sends PATCH. The request is sent as application/json with
      // basic authentication and useMutex true, and both out values are discarded.
      result = provider.Post(
        owner,
        executionOptions,
        sqlExecutionStep,
        url,
        null,
        bodyBytes,
        null,
        cacheSettings,
        partitionPropertyName: null,
        null,
        useMutex: true,
        null,
        out _,
        out _,
        mimeType: "application/json",
        isODataInvocation: true,
        method: replace ? "PUT" : "PATCH",
        odataResource: "/website/people/events",
        useBasicAuthentication: true
      );

      // The function value is always null. The response kept in result only feeds the diagnostics
      // in the catch.
      return null;
    }
    catch(Exception ex)
    {
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-crisp-add-people-data-email", email, false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-crisp-add-people-data-replace", replace, false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-crisp-add-people-data-data-json", dataJson, false);

      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-crisp-add-people-data-url", url, false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-crisp-add-people-data-result", result, false);

      throw;
    }
  }

  /// <summary>
  /// Package handler: reads email, text, color and data_json from the arguments and passes them to
  /// CrpAddPeopleEvent with the calling provider.
  /// </summary>
  private static object ptfp_add_people_event(GlobalState owner,                                                             // Evaluation context.
                                                    ExecutionOptions executionOptions,                                       // Options to control the execution.
                                                    SqlExecutionStep sqlExecutionStep,                                       // Step to be performed.
                                                    IQueryStatePerExecution queryStatePerExecution,                          // ADO.NET statement.
                                                    Dictionary<string, object> arguments, // Arguments for processing.
                                                    IDataProvider callingProvider,                                      // Provider calling this.
                                                    object tag                                                              // True tag to be returned.
  )
  {
    // These locals are declared before the try so the catch can record the arguments read up to
    // the point of failure.
    string email = null;
    string text = null;
    string color = null;
    string dataJson = null;
    
    try
    {
      // The event helper needs a CrispProvider. Any other provider is rejected with itgencrp028.
      if (callingProvider is not CrispProvider provider)
      {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgencrp028",
          "Provider is not Crisp provider."
        );
      }

      email = A.X<string>(owner, executionOptions, arguments, "email");
      text = A.XN<string>(owner, executionOptions, arguments, "text");
      color = A.XN<string>(owner, executionOptions, arguments, "color");
      dataJson = A.XN<string>(owner, executionOptions, arguments, "data_json");

      return
         CrpAddPeopleEvent(
            owner,
            executionOptions,
            sqlExecutionStep,
            queryStatePerExecution,
            provider,
            tag,
            email,
            text,
            color,
            dataJson
          );
    }
    catch (Exception ex)
    {
      // Records the inputs on the exception. CrpAddPeopleEvent sets the same keys first when the
      // failure starts there.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-crisp-add-people-event-email", email, false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-crisp-add-people-event-text", text, false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-crisp-add-people-event-color", color, false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-crisp-add-people-event-data-json", dataJson, false);

      throw;
    }
  }

  /// <summary>
  /// Add event.
  /// </summary>
  /// <param name="owner">Evaluation context.</param>
  /// <param name="executionOptions">Options that control the execution.</param>
  /// <param name="sqlExecutionStep">SQL execution step to execute.</param>
  /// <param name="queryStatePerExecution">ADO.NET statement.</param> 
  /// <param name="provider">Crisp provider.</param>
  /// <param name="tag">Tag as it was provided by PostgreSQL function mapping.</param>
  /// <param name="email">Email of the person to expose the data for.</param>
  /// <param name="text">Text of event.</param>
  /// <param name="color">Event color.</param>
  /// <param name="dataJson">JSON with key/value pairs.</param>
  /// <returns>The return value of the function to be consumed in the expression.</returns>
  protected static object CrpAddPeopleEvent(
    GlobalState owner,                                             // Evaluation context. 
    ExecutionOptions executionOptions,              // Options that control the execution.
    SqlExecutionStep sqlExecutionStep, // SQL execution step to execute.
    IQueryStatePerExecution queryStatePerExecution,             // ADO.NET statement.
    CrispProvider provider,
    object tag,                                        // Tag of the called PostgreSQL mapped function.
    string email,
    string text,
    string color,
    string dataJson
  )
  {
    // Declared outside the try so the catch can attach the serialized body, URL and response as
    // far as they were set.
    string body = null;
    string url = null;
    string result = null;

    try
    {
      // The email is mandatory, and a missing one raises itgencrp033 before anything is serialized
      // or sent.
      if (string.IsNullOrEmpty(email))
      {
        throw new DraritixSqlException(
          owner, executionOptions, "itgencrp033",
          Helpers.Translations
               .GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_field_required_par1")
               .FormatSafe("EmailPackageTableParameterName"));
      }

      // SubstringAtMost(0, 80) limits the text to 80 characters. Null or empty text becomes "No
      // text", so the event always has text.
      var textForEvent = text?.SubstringAtMost(0, 80);

      if (string.IsNullOrEmpty(textForEvent))
      {
        textForEvent = "No text";
      }

      // The newline check runs on the shortened text, so only line breaks within the first 80
      // characters raise itgencrp037.
      if (textForEvent.ContainsNewLine())
      {
        throw new DraritixSqlException(owner, executionOptions, "itgencrp037", "The event text may not contain any new line character.");
      }

      // Serializes Event.Root with the ooy settings. color and dataJson are passed through
      // unchanged, so how null values are written depends on those settings.
      body = JsonConvert.SerializeObject(
        new Event.Root
        {
          Text = textForEvent,
          Color = color,
          DataJson = dataJson
        }
      , settings: ooy);

      var bodyBytes = Encoding.UTF8.GetBytes(body);

      // No caching at all.
      CacheSettings cacheSettings =
        PredefinedCacheSettings.AllDisabledSettings
                               .ClonePredefinedAndMerge(executionOptions, CacheType.Null);

      url = "/website/" + provider.WebsiteId + "/people/events/" + email;

      // Always uses POST, with caching disabled, useMutex true, basic authentication and a JSON
      // body. Both out values are discarded.
      result = provider.Post(
        owner,
        executionOptions,
        sqlExecutionStep,
        url,
        null,
        bodyBytes,
        null,
        cacheSettings,
        partitionPropertyName: null,
        odataTag: null,
        useMutex: true,
        null,
        out _,
        out _,
        mimeType: "application/json",
        isODataInvocation: true,
        method: "POST",
        odataResource: "/website/people/events",
        useBasicAuthentication: true
      );

      // The function value is always null. The response text only feeds the diagnostics in the
      // catch.
      return null;
    }
    catch (Exception ex)
    {
      // Besides the inputs, the catch also records the serialized body, URL and raw response when
      // the code got that far. Keys that were never set stay null.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-crisp-add-people-event-email", email, false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-crisp-add-people-event-text", text, false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-crisp-add-people-event-color", color, false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-crisp-add-people-event-data-json", dataJson, false);

      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-crisp-add-people-event-post-json", body, false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-crisp-add-people-event-url", url, false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-crisp-add-people-event-result", result, false);

      throw;
    }
  }
}
