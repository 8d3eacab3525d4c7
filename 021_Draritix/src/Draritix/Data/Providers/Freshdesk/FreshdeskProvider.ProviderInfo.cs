/*
 * Connects the query engine to the Freshdesk V2 REST API and turns its JSON error bodies into
 * engine errors. The "company" attribute writes CompanyName, and CheckUrls then reduces that value
 * to a bare subdomain and builds the API base URL from it, so the attribute has to be set before
 * CheckUrls runs. Three lazily built partitions (ticket update, ticket list, contact list) each
 * sit behind their own lock. GetErrorFromResponseContent tries two JSON error shapes in turn, uses
 * MapErrorCode to pick an error code and optional extra text, and uses FormatErrorMessage for each
 * error entry. Every outgoing request gets a Basic authorization header built from Password.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.Freshdesk.Errors;
using Draritix.Data.Providers.OData;
using Microsoft.Extensions.ObjectPool;
using Microsoft.Net.Http.Headers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.Freshdesk;

/// <summary>
/// Data provider for Freshdesk.
/// </summary>
/// <remarks>
/// https://developer.freshdesk.com/api/#aggregate_tickets
/// </remarks>
public partial class FreshdeskProvider : JsonProviderFromHttpBase, IFileManagementProvider
{
  private readonly object ViewsLock = new object();

  private readonly object DomainsLock = new object();

  private readonly object attachmentsLock = new object();

  /// <summary>
  /// The initial capacity of 120 only presizes the list; it does not cap the number of entries.
  /// </summary>
  private List<DownloadLogEntry> requestHistory = new List<DownloadLogEntry>(120);

  /// <summary>
  /// Instantiates a new provider to Freshdesk.
  /// </summary>
  public FreshdeskProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    : base(owner, executionOptions, sqlExecutionStep)
  {
  }

  /// <summary>
  /// Normalizes CompanyName and derives the API base URL from it before the base class checks its
  /// own URLs.
  /// </summary>
  public override void CheckUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {

    DraritixTrace.WriteLine(owner, executionOptions, "Configure URLs of Freshdesk provider.", "itgenfpr144", LoggingLevel.Debug); 

    // An empty company would produce a host of just ".freshdesk.com", so it is rejected before any
    // URL is built.
    if (String.IsNullOrEmpty(CompanyName))
    {
      throw new ValidationException(owner, executionOptions, "itgenfpr005", Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_fpr005_msg"), Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_fpr005_hint"));
    }

    // Lowercasing first makes the host match below case-insensitive and keeps the stored company
    // name in one canonical form.
    var companyText = CompanyName!.ToLower();
    // Only text that parses as an absolute URI (for example a pasted browser address) is reduced;
    // a plain name such as "acme" fails the parse and is used as is.
    if (Uri.TryCreate(companyText, UriKind.Absolute, out var uri))
    {
      // Group 2 is greedy, so it captures everything before the last ".freshdesk.com";
      // "a.b.freshdesk.com" yields "a.b".
      var regex = new Regex("(.*\\/\\/)?(.*)\\.freshdesk\\.com.*");

      var m = regex.Match(uri.Host);

      if (m.Success)
      {
        companyText = m.Result("$2");
      }
      else
      {
        // A URI on another host, such as a custom helpdesk domain, keeps its whole host as the
        // company text.
        companyText = uri.Host;
      }
    }

    // The company text is URL-encoded so that characters left in it cannot change the structure of
    // the base URL.
    SetApiBaseUrl(owner, executionOptions, $"https://{WebUtility.UrlEncode(companyText)}.freshdesk.com/api/v2");
    // Writing back the reduced value means a second call finds a plain name, fails the URI parse
    // and leaves the value unchanged.
    CompanyName = companyText;
    
    base.CheckUrls(owner, executionOptions, sqlExecutionStep);
  }

  public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    var providerAttributes = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

    // The getter and setter are bound to CompanyName, so setting this attribute only stores raw
    // user text; it is reduced in CheckUrls.
    providerAttributes.Add(owner, executionOptions,
      new ProviderAttribute<String>(
        owner, executionOptions, sqlExecutionStep,
        typeof(FreshdeskProvider),
        "company",
        "{res:fenladex_freshdesk_company}",
        "{res:fenladex_freshdesk_company_description}",
        null,
        null,
        (owner, executionOptions, sqlExecutionStep) => CompanyName,
        ((owner, executionOptions, sqlExecutionStep, value) => { CompanyName = value; })
      )
    );
    return providerAttributes;
  }

  /// <summary>
  /// Grants access to Freshdesk helpdesk.
  /// </summary>
  private Helpdesk? HelpdeskConnection { get => helpdesk; set => helpdesk = value; }

  /// <summary>
  /// Grants access to Freshdesk account.
  /// </summary>
  private Errors.Account? AccountDetails { get => accountErrors; set => accountErrors = value; }

  /// <summary>
  /// Grants access to the company token.
  /// </summary>
  private string? CompanyName { get => domainName; set => domainName = value; }

  public override string Name => ProviderName;

  public override string DisplayName => "{res:fenladex_freshdesk}";

  public override string ShortName => "freshdesk";

  public override string Abbreviation => "fdk";

  public override string ShortNameResource => "fdk";

  public override string Description => "{res:fenladex_freshdesk_provider_description_text}";

  public override string Documentation => """
                                          Authentication
                                          Authentication can be done using one of the following two alternatives:
                                          1. Using the user log on code, password and company also used on the Freshdesk website.
                                          2. Using an API key and company.
                                          Authentication using user log on code and password is recommended for general use. The company is the name before '.freshdesk.com' in the URL used to log on to Freshdesk in a browser.
                                          The API key can be found in the 'Edit Profile' page in Freshdesk, as described on https://support.freshdesk.com/support/solutions/articles/225435-where-can-i-find-my-api-key.

                                          API Version
                                          The V2 API of Freshdesk is used. V1 APIs can be accessed using NativePlatformScalarRequests.

                                          Usage Limits
                                          Draritix SQL executes API calls to retrieve and upload data. The number of API calls allowed per hour depends on your Freshdesk plan, API version and whether you have chosen for rate limits per minute (most recent) or hour (older). The V1 API default usage limit is 1.000 calls per hour. On V2 the limit is 3.000 (blossom, garden) or 5.000 (estate, forest) calls per hour. The new V2 limits are 100 (blossom), 200 (garden), 400 (estate) or 700 (forest) calls per minute. Increased limits can be purchased. Draritix SQL ensures that within your session the number of calls allowed per hour is not exceeded.
                                          To get an impression of how Draritix SQL translates into API calls, please query the data dictionary view 'sessionios', such as with 'select * from sessionios@datadictionary'.
                                          """;
  public override string? PlatformTechnicalDocumentationURL => "https://developer.freshdesk.com/api/#quick-reference";

  public override string? PlatformTechnicalSupportEmailAddress => null;

  public override string? PlatformTechnicalSupportUrl => null;

  public override string? PlatformTechnicalSupportPhoneNumber => null;

  public override string? PlatformTechnicalSupportDiscordCommunity => null;

  public override string? PlatformFunctionalDocumentationURL => null;

  public override string? PlatformFunctionalSupportEmailAddress => null;

  public override string? PlatformFunctionalSupportUrl => null;

  public override string? PlatformFunctionalSupportPhoneNumber => null;

  public override string? PlatformFunctionalSupportDiscordCommunity => null;

  public override string? PlatformMarketplaceUrl => "https://www.freshworks.com/apps/";

  public override string? DefaultUserLogonCode => null;

  public override string? DefaultPassword => null;

  /// <summary>
  /// Both the logon code and password fields are hidden in the connection settings.
  /// </summary>
  public override Editability UserLogonCodeMode => Editability.Hidden;

  public override Editability PasswordMode => Editability.Hidden;

  public override Guid DefaultConnectionId =>
    new ("ABBADE3C-5216-4F37-9800-2099B9F90C4D");

  public Guid ApiKeyConnectionId =>
    new ("16CD1230-4476-4B20-A9C4-4BAEA7255E24");

  public override string? UserLogOnCodeLabel => null;

  public override string? PasswordLabel => null;

  public override string? PasswordHint => null;

  public override string IconResourceName16 => "freshdesk_16.png";

  public override string IconResourceName32 => "freshdesk_32.png";

  public override string? UserLogonCodeHint => null;

  public override string? DocumentationURL => null;

  public override string? DownloadImplementationURL => null;

  public override Boolean IsProductionUseAllowed => true;

  public override Boolean IsPublicDataSource => false;

  /// <summary>
  /// Data from this source is assessed with the company-financial discretion preset.
  /// </summary>
  public override IReadOnlyDictionary<String, DiscretionType> AssessedDiscretionTypes => EmptyAssessedDiscretionType.CompanyFinancial;

  public override Boolean IsCommunityEdition => false;

  public override Boolean IsInfluencerMaximumNumberOfJoins => true;

  public override int? SupportedEdmVersion => null;

  private readonly
    Object ticketUpdateLock = new object();

  /// <summary>
  /// Returns the "TicketUpdate" partition, creating it on first use with writing disabled and with
  /// neither selected nor selected by default.
  /// </summary>
  protected Partition GetEndPointTicketUpdatePartition(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    // Double-checked locking: the unlocked check skips the lock once the partition exists, and the
    // second check inside the lock stops two threads that both saw null from each creating one.
    if (secondaryPartition == null)
    {
      lock (ticketUpdateLock)
      {
        if (secondaryPartition == null)
        {
          secondaryPartition = new Partition(owner, executionOptions, "TicketUpdate", "TicketUpdate", "TicketUpdate", "TicketUpdate", allowWrite: false, isSelected: false, isSelectedByDefault: false);
        }
      }
    }

    return secondaryPartition;
  }

  private readonly
    Object ticketListLock = new object();

  /// <summary>
  /// Rate-limit slots last 60000 ms, which is one minute, for the partition-based limit, the
  /// general limit and its specification alike.
  /// </summary>
  public override long DefaultPartitionSlotbasedRateLimitLengthMs => 60000L;

  public override long DefaultSlotbasedRateLimitLengthMs => 60000L;

  public override long DefaultSlotbasedRateLimitLengthSpecificationMs => 60000L;

  /// <summary>
  /// Same lazy, double-checked creation as the ticket update partition, but it fills the ticket
  /// list partition under its own lock.
  /// </summary>
  protected Partition GetEndPointTicketListPartition(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    if (tertiaryPartition == null)
    {
      lock (ticketListLock)
      {
        if (tertiaryPartition == null)
        {
          tertiaryPartition = new Partition(owner, executionOptions, "TicketList", "TicketList", "TicketList", "TicketList", allowWrite: false, isSelected: false, isSelectedByDefault: false);
        }
      }
    }

    return tertiaryPartition;
  }

  private readonly
    Object contactListLock = new object();

  /// <summary>
  /// Same lazy, double-checked creation pattern, applied to the "ContactList" partition with its
  /// own lock.
  /// </summary>
  protected Partition GetEndPointContactListPartition(
    GlobalState owner,
    ExecutionOptions executionOptions)
  {
    if (quaternaryPartition == null)
    {
      lock (contactListLock)
      {
        if (quaternaryPartition == null)
        {
          quaternaryPartition = new Partition(owner, executionOptions, "ContactList", "ContactList", "ContactList", "ContactList", allowWrite: false, isSelected: false, isSelectedByDefault: false);
        }
      }
    }

    return quaternaryPartition;
  }

  /// <summary>
  /// Returns instructions carrying a mapped OData3Error, or null when the response text cannot be
  /// read as a known error shape; non-JSON text goes straight to the warning at the end.
  /// </summary>
  public override ODataErrorProcessingInstructions? GetErrorFromResponseContent(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    String? responseText,
    ObjectDefinition? objectDefinition,
    QueryObject? queryObject,
    String? partitionCode,
    HttpWebResponsePayload httpWebResponse,
    ParameterList? parameters,
    String url,
    DateTime occurredUtc)
  {
    if (DataUtility.IsTextPossiblyJson(responseText))
    {
      var fullyQualifiedName = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);
      
      Message? message;

      // A deserialization failure is not swallowed: up to 4096 characters of the response are
      // attached to the exception's Data and it is rethrown.
      try
      {
        message = JsonConvert.DeserializeObject<Message>(responseText, BasicJsonUtility.DefaultJsonSerializerSettings);
      }
      catch (Exception exception)
      {
        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-freshdesk-error-json", responseText?.CutOutWithEllipsis(4096));

        throw;
      }

      // The first shape is a top-level description plus an errors array; an empty or absent array
      // falls through to the second shape.
      if (message != null && message.Errors != null && message.Errors != null && message.Errors.Count > 0)
      {
        var firstErrorDescription = message.Description;
        var firstErrorFieldName = (String?)null;
        // Only the first entry's code and message choose the error code; the other entries still
        // appear in the text through FormatErrorMessage.
        var firstErrorCode = message.Errors.Select(a => a.ErrorCode).FirstOrDefault();
        var firstErrorMessage = message.Errors.Select(a => a.ErrorMessage).FirstOrDefault();

        (var mappedFirstErrorCode, firstErrorFieldName) = MapErrorCode(owner, executionOptions, firstErrorCode, firstErrorDescription, firstErrorMessage);

        var errorBuilder = new StringBuilder(128);

        // The text is laid out as the description, then the extra text from MapErrorCode if any,
        // then an optional "all messages:" label, then every entry joined with ", ".
        errorBuilder.Append(firstErrorDescription);
        errorBuilder.Append(Environment.NewLine);
        if (!string.IsNullOrEmpty(firstErrorFieldName))
        {
          errorBuilder.Append(firstErrorFieldName);
          errorBuilder.Append(Environment.NewLine);
        }

        // The label only appears with two or more entries, so a single error is shown without it.
        if (message.Errors.Count > 1)
        {
          errorBuilder.Append(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_all_messages"));
          errorBuilder.Append(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_colon_as_separator"));
          errorBuilder.Append(" ");
        }


        // Example: entries (missing_field, "query") and (invalid_value, "status", "bad") give the
        // query template text, then ", ", then "invalid_value: status: bad".
        errorBuilder.Append(StringifyFormat.JoinNull(", ", message.Errors.Select(a => FormatErrorMessage(owner, executionOptions, a))));

        var errorResult = new OData3Error(
          owner,
          executionOptions,
          mappedFirstErrorCode,
          errorBuilder.ToString(),
          innerErrorCode: null,
          description: null,
          documentation: null,
          occurredUtc,
          this.Name,
          fullyQualifiedName,
          partitionCode
        );

        // The trace records up to 512 characters of the raw response, together with the
        // description, the mapped code and the first message.
        DraritixTrace.WriteLine(owner, executionOptions, $"Mapped Freshdesk error to {errorResult.Label}, from {responseText?.CutOutWithEllipsis(512)}", "itgenfpr176", LoggingLevel.Warning, null, null, null, null, null, null, null, null, null, null, firstErrorDescription, mappedFirstErrorCode, firstErrorMessage);

        return new ODataErrorProcessingInstructions(errorResult);
      }
      {
        MessageAlt? messageAlt;

        try
        {
          messageAlt = JsonConvert.DeserializeObject<MessageAlt>(responseText, BasicJsonUtility.DefaultJsonSerializerSettings);
        }
        catch (Exception exception)
        {
          exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-freshdesk-error-json", responseText?.CutOutWithEllipsis(4096));

          throw;
        }

        // Either a code or a message is enough to treat the object as an error; if both are empty
        // the text counts as unmapped.
        if (messageAlt != null && (!String.IsNullOrEmpty(messageAlt.Code) || !String.IsNullOrEmpty(messageAlt.Message)))
        {
          // {
          //   "code": "invalid_value",
          //   "message": "The page could not be served by us. The request may have been invalid or could not be served by us."
          // }
          // {
          //   "code" : "require_feature",
          //   "message" : "The Multi Product feature(s) is/are not supported in your plan."
          // }
          // {
          //   "code" : "require_feature",
          //   "message" : "The Surveys feature(s) is/are not supported in your plan."
          // }
          // {
          //   "code" : "access_denied",
          //   "message" : "You are not authorized to perform this action."
          // }


           (var mappedErrorCode, var l2) = MapErrorCode(owner, executionOptions, messageAlt.Code, messageAlt.Message, null);

          var errorBuilder = new StringBuilder(128);

          // The message comes first, and any extra text from MapErrorCode goes on a new line after
          // it.
          errorBuilder.Append(messageAlt.Message);

          if (!string.IsNullOrEmpty(l2))
          {
            errorBuilder.Append(Environment.NewLine);
            errorBuilder.Append(l2);
          }

          var errorResult = new OData3Error(
            owner,
            executionOptions,
            mappedErrorCode,
            errorBuilder.ToString(),
            innerErrorCode: null,
            description: null,
            documentation: null,
            occurredUtc,
            this.Name,
            fullyQualifiedName,
            partitionCode
          );

          DraritixTrace.WriteLine(owner, executionOptions, $"Mapped Freshdesk error to {errorResult.Label}, from {responseText?.CutOutWithEllipsis(512)}", "itgenfpr212", LoggingLevel.Warning);

          return new ODataErrorProcessingInstructions(errorResult);
        }
      }
    }

    {
      // Reached for non-JSON text and for JSON that fits neither shape; empty text is not logged.
      if (!String.IsNullOrEmpty(responseText))
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Could not map text to Freshdesk error: {responseText?.CutOutWithEllipsis(512)}", "itgenfpr178", LoggingLevel.Warning);
      }
    }

    // Null tells the caller that no Freshdesk-specific error could be derived.
    return null;
  }

  /// <summary>
  /// Chooses an error code and optional translated extra text from the service's error code,
  /// refining some codes by matching fixed English text in the description or message.
  /// </summary>
  private (string? mappedErrorCode, string? mappedErrorMessage) MapErrorCode(GlobalState owner, ExecutionOptions executionOptions, string? errorCode, string? description, string? errorMessage)
  {
    string? mappedErrorCode;
    string? mappedErrorMessage = null;

    // A null errorCode matches no case and goes to the default branch, which returns null as the
    // mapped code.
    switch (errorCode)
    {
      case "invalid_field":
        // Example: code "invalid_field" with a description containing "per_page:
        // Unexpected/invalid field in request." maps to itgenfpr120; any other invalid_field maps
        // to itgenfpr116.
        mappedErrorCode = description?.Contains("per_page: Unexpected/invalid field in request.") == true ? "itgenfpr120" : "itgenfpr116";
        break;
      case "invalid_value":
        // For this case the message, not the description, is searched, and the extra text is
        // filled in with IncrementalTicketsResource.
        if (errorMessage?.Contains("You cannot access tickets beyond the 300th page.") == true)
        {
          mappedErrorCode = "itgenfpr117";
          mappedErrorMessage = StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_fpr117_msg_par1"), IncrementalTicketsResource);
        }
        else
        {
          mappedErrorCode = errorMessage?.Contains("It should be a Positive Integer less than or equal to 10") == true ? "itgenfpr125" : "itgenfpr121";
        }
        break;
      // Plan-feature errors are split by the feature named in the description; an unrecognized
      // feature still maps to the general itgenfpr122.
      case "require_feature":
        if (description?.Contains("The Multi Product feature(s) is/are not supported in your plan.") == true)
        {
          mappedErrorCode = "itgenfpr191";
          mappedErrorMessage = Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_fpr191_msg");
        }
        else if (description?.Contains("The Surveys feature(s) is/are not supported in your plan.") == true)
        {
          mappedErrorCode = "itgenfpr123";
          mappedErrorMessage = Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_fpr123_msg");
        }
        else if (description?.Contains("The Custom Objects V2 feature(s) is/are not supported in your plan.") == true)
        {
          mappedErrorCode = "itgenfpr214";
          mappedErrorMessage = Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_fpr214_msg");
        }
        else
        {
          mappedErrorCode = "itgenfpr122";
        }
        break;
      case "access_denied":
        // Only this exact authorization text gets the translated extra message; other
        // access_denied texts map to itgenfpr124 with no extra text.
        if (description?.Contains("You are not authorized to perform this action.") == true)
        {
          mappedErrorCode = "itgenfpr119";
          mappedErrorMessage = Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_fpr119_msg");
        }
        else
        {
          mappedErrorCode = "itgenfpr124";
        }
        break;
      // These codes map one-to-one and never carry extra text.
      case "missing_field": mappedErrorCode = "itgenfpr153"; break;
      case "datatype_mismatch": mappedErrorCode = "itgenfpr279"; break;
      case "duplicate_value": mappedErrorCode = "itgenfpr192"; break;
      case "invalid_json": mappedErrorCode = "itgenfpr193"; break;
      case "invalid_credentials": mappedErrorCode = "itgenfpr194"; break;
      case "account_suspended": mappedErrorCode = "itgenfpr195"; break;
      case "ssl_required": mappedErrorCode = "itgenfpr196"; break;
      case "readonly_field": mappedErrorCode = "itgenfpr197"; break;
      case "inconsistent_state": mappedErrorCode = "itgenfpr198"; break;
      case "max_agents_reached": mappedErrorCode = "itgenfpr199"; break;
      case "password_lockout": mappedErrorCode = "itgenfpr200"; break;
      case "password_expired": mappedErrorCode = "itgenfpr201"; break;
      case "no_content_required": mappedErrorCode = "itgenfpr202"; break;
      case "inaccessible_field": mappedErrorCode = "itgenfpr203"; break;
      case "incompatible_field": mappedErrorCode = "itgenfpr204"; break;
      case "summary_unavailable": mappedErrorCode = "itgenfpr207"; break;
      default:
        // Unknown codes are logged and passed through unchanged, so the caller still gets the
        // service's own code.
        DraritixTrace.WriteLine(owner, executionOptions, $"None-specific Freshdesk first error code {errorCode} left unchanged: {errorMessage}.", "itgenfpr184", LoggingLevel.Warning);
        mappedErrorCode = errorCode;
        break;
    }

    return (mappedErrorCode, mappedErrorMessage);
  }

  /// <summary>
  /// Builds the display text for one error entry; it is called for each entry when the error text
  /// is assembled.
  /// </summary>
  private string FormatErrorMessage(GlobalState owner, ExecutionOptions executionOptions, Errors.Error error)
  {
    // Missing-field errors get translated sentences instead of the raw code; the "query" field
    // uses a one-parameter template, and other fields also include the service message.
    if (error.ErrorCode == "missing_field")
    {
      if (error.FieldName == "query")
      {
        return StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_freshdesk_specify_par_par1"), error.FieldName);
      }
      else
      {
        return StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_freshdesk_req_field_no_value_par2"), error.FieldName, error.ErrorMessage);
      }
    }
    
    // Other errors are rendered as "code: field: message", leaving out empty parts; code
    // "invalid_value", field "status" and message "bad" give "invalid_value: status: bad".
    var errorBuilder = new StringBuilder(128);

    if (!string.IsNullOrEmpty(error.ErrorCode))
    {
      errorBuilder.Append(error.ErrorCode);
      errorBuilder.Append(": ");
    }
    if (!string.IsNullOrEmpty(error.FieldName))
    {
      errorBuilder.Append(error.FieldName);
      errorBuilder.Append(": ");
    }

    errorBuilder.Append(error.ErrorMessage);

    return errorBuilder.ToString();
  }
  
  public override Boolean IsObjectUseLicensed(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ObjectDefinition objectDefinition,
    QueryObject queryObject)
  {
    // Every object is reported as licensed regardless of the definition or query object.
    return true;
  }

  /// <summary>
  /// Provides for login.
  /// </summary>
  protected override bool Login(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    Credentials credentials)
  {
    // No credential exchange happens here; credentials are sent with each request by
    // AddAuthenticationToRequest.
    return true;
  }

  protected override void AddAuthenticationToRequest(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, IDraritixHttpRequest request)
  {
    // The Password value forms the user part of the Basic credential, and the password part is the
    // fixed letter "X".
    var credentialString = $"{Password}:X";

    // The credential is encoded as UTF-8 without a byte-order mark before Base64, so no BOM bytes
    // end up in the encoded value.
    var authenticationValue = Encryption.ToBase64String(EncodingUtility.Utf8NoBom.GetBytes(credentialString));

    // The header is added to every request instead of being cached, so a changed Password takes
    // effect on the next call.
    request.Headers.Add(HeaderNames.Authorization, $"Basic {authenticationValue}");
  }
}
