/*
 * Connects the program to a Chargebee site as a JSON-over-HTTP source. It supplies catalog and
 * discovery metadata and exposes two editable attributes, the site name and the page size. It also
 * builds the API base URL from the site name, signs each request with HTTP Basic authentication
 * using the API key, and turns Chargebee JSON error bodies into OData3 errors. The site name lives
 * in the inherited pendingQueryString field through SiteName, so the "server" attribute must be
 * set before CheckUrls runs, or CheckUrls throws. Opening does no remote login.
 * OnAfterOpenInternal then records fixed English user information and a data container ID, and
 * partitions are not supported beyond a single implicit one.
 */
using System;
using System.Collections.Generic;

using System.Net;

using System.Net.Http;

using System.Text;
using Newtonsoft.Json;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.OData;
using Microsoft.Data.SqlTypes;
using Microsoft.Net.Http.Headers;

namespace Draritix.Data.Providers.Chargebee;

public partial class ChargebeeProvider
   : JsonProviderFromHttpBase
{
   /// <summary>
   /// The discovery values place the provider in the shared business apps group, identified by a
   /// common constant rather than a provider-specific GUID, and its position comes from the group
   /// and database sorting orders declared here.
   /// </summary>
   public override Guid DiscoveryGroupId =>
       SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

   public override string DiscoveryGroupName =>
      "{res:fenladex_business_apps}";

   public override int DiscoveryGroupSortingOrder =>
      3000;

   public override string DiscoveryGroupIconResourceName16 =>
      "business_apps_16.png";

   public override string DiscoveryGroupIconResourceName32 =>
      "business_apps_32.png";

   public override int DiscoveryDatabaseSortingOrder =>
      2530;

   /// <summary>
   /// Backing field for NumberOfRowsPerPage. It starts at 100, the same value the page-size-rows
   /// attribute reports as its default, and is changed only through that attribute's setter.
   /// </summary>
   private int m_numberOfRowsPerPage = 100;

   public ChargebeeProvider(GlobalState         owner,
                            ExecutionOptions    executionOptions,
                            SqlExecutionStep    sqlExecutionStep)
      : base(owner, executionOptions, sqlExecutionStep)
   {
   }

   #region DataAccessProvider
   public override string Name =>
      "Chargebee";

   public override string DisplayName =>
      "{res:fenladex_chargebee}";

   public override string ShortName =>
      "cbe";

   public override string Abbreviation =>
      "cbe";

   public override string Description =>
      "{res:fenladex_cbe_provider_description_text}";

   /// <summary>
   /// User-facing help text joined with CRLF line breaks. It says the key goes in the password and
   /// the site in the "server" attribute, which match what AddAuthenticationToRequest and CheckUrls
   /// read.
   /// </summary>
   public override string Documentation =>
      "Authentication" + "\r\n" +
      "Authentication is done using an API key. An API key can be found and/or registered on https://SERVER/apikeys_and_webhooks/api. The API key is valid for a specific site." + "\r\n" +
      "The Chargebee API key can be configured in settings.xml as the value of defaultPassword attribute of the database element. The site is derived from the connection string attribute 'server'." + "\r\n" +
      "Beware that after deleting records, Chargebee can still return those records for some time (at least 5 seconds).";

   public override string? PlatformTechnicalDocumentationURL =>
      "https://apidocs.chargebee.com/";

   public override string? PlatformTechnicalSupportEmailAddress =>
      null;

   public override string? PlatformTechnicalSupportUrl =>
      null;

   public override string? PlatformTechnicalSupportPhoneNumber =>
      null;

   public override string? PlatformTechnicalSupportDiscordCommunity =>
      null;

   public override string? PlatformFunctionalDocumentationURL =>
      null;

   public override string? PlatformFunctionalSupportEmailAddress =>
      null;

   public override string? PlatformFunctionalSupportUrl =>
      null;

   public override string? PlatformFunctionalSupportPhoneNumber =>
      null;

   public override string? PlatformFunctionalSupportDiscordCommunity =>
      null;

   public override string? PlatformMarketplaceUrl =>
      null;

   /// <summary>
   /// There is no built-in logon code or key. The key must come from configuration, otherwise
   /// AddAuthenticationToRequest raises itgencbr028 on the first request.
   /// </summary>
   public override string? DefaultUserLogonCode =>
      null;

   public override string? DefaultPassword =>
      null;

   /// <summary>
   /// The logon code is hidden because the Basic header built in AddAuthenticationToRequest carries
   /// only the password. The password stays editable because it holds the API key.
   /// </summary>
   public override Editability UserLogonCodeMode =>
       Editability.Hidden;

   public override Editability PasswordMode =>
       Editability.Editable;

   public override Guid DefaultConnectionId =>
      new Guid("5FDCB0B0-27E9-11EB-ADC1-0242AC120002");

   public override string UserLogOnCodeLabel =>
      null;

   public override string PasswordLabel =>
      "{res:fenladex_chargebee_api_key}";

   public override string PasswordHint =>
      null;

   public override string? IconResourceName16 =>
     "chargebee_16.png";

   public override string? IconResourceName32 =>
     "chargebee_32.png";

   public override string UserLogonCodeHint =>
      null;

   public override string DocumentationURL =>
      "https://www.chargebee.com/";

   public override string DownloadImplementationURL =>
      null;

   /// <summary>
   /// Every object is treated as licensed, whatever the object definition or query object passed
   /// in.
   /// </summary>
   public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject)
   {
      return true;
   }

   public override bool IsProductionUseAllowed =>
      true;

   public override bool IsPublicDataSource =>
      false;

   public override IReadOnlyDictionary<string, DiscretionType> AssessedDiscretionTypes =>
      null;

   public override bool IsCommunityEdition =>
      false;

   public override bool IsInfluencerMaximumNumberOfJoins =>
      true;

   /// <summary>
   /// The site name.
   /// </summary>
   private string? SiteName
   {
      // The site name has no field of its own; it reads and writes the inherited
      // pendingQueryString. Any other code that assigns pendingQueryString therefore changes the
      // site used by CheckUrls.
      get => pendingQueryString;

      set => pendingQueryString = value;
   }

   public override int? SupportedEdmVersion =>
      null;

   #endregion DataAccessProvider

   /// <summary>
   /// Gets the number of rows per page.
   /// </summary>
   public int NumberOfRowsPerPage
   {
      // The setter is private, so outside code changes the page size only through the
      // page-size-rows provider attribute.
      get => m_numberOfRowsPerPage;

      private set => m_numberOfRowsPerPage = value;
   }

   #region DataAccessProviderWithModifiableAttributes
   
   /// <summary>
   /// Extends the base attribute list with the two settings this provider owns. Each attribute
   /// binds getter and setter lambdas to a property here, so assigning the attribute changes
   /// provider state directly.
   /// </summary>
   public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
   {
      var result = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

      // The "server" attribute has a default callback that returns null, so no site is assumed.
      // Its getter and setter go through SiteName, and its value is shown in plain form.
      result.Add(owner, executionOptions, new ProviderAttribute<string>(owner, executionOptions, sqlExecutionStep, typeof(ChargebeeProvider), "server", "{res:fenladex_chargebee_site_name}", "{res:fenladex_pae_cbe_server_desc}", null, (ba, bb, _sqlExecutionStep) => { return null; }, (ba, bb,_sqlExecutionStep) => { return SiteName; }, (ba, bb,_sqlExecutionStep, bc) => SiteName = bc, false, true, true, true, ProviderAttributeValueDisplaySecurityLevel.Show, null, 10, null, true, false, false, false, false, default(ProviderAttributeValueKind), null, true));
      // Page size defaults to 100 and reads and writes NumberOfRowsPerPage. It is listed in the
      // Advanced category.
      result.Add(owner, executionOptions, new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, typeof(ChargebeeProvider), "page-size-rows", null, "{res:fenladex_pae_page_size_rows}", null, (ba, bb,_sqlExecutionStep) => { return 100; }, (ba, bb,_sqlExecutionStep) => { return NumberOfRowsPerPage; }, (ba, bb,_sqlExecutionStep, bc) => NumberOfRowsPerPage = bc, true, true, true, false, ProviderAttributeValueDisplaySecurityLevel.Show, null, 100, ProviderAttributeCategories.Advanced, true));

      return result;
   }

   #endregion DataAccessProviderWithModifiableAttributes
   
   public override void CheckUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep)
   {
      // Derives the API base URL from the site name before the base URL checks run, because the
      // base call comes after SetApiBaseUrl.
      DraritixTrace.WriteLine(owner, executionOptions, $"Configure URLs of Chargebee provider.", "itgencbr030", LoggingLevel.Debug);

      var server = SiteName;

      // A null or empty site stops here with validation code itgencbr001 and translated message
      // and hint texts, before any URL is built.
      if (String.IsNullOrEmpty(server))
      {
         throw new ValidationException(owner, executionOptions, "itgencbr001", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_cbr001_user_message"), Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_cbr001_hint"));
      }

      string apiUrl;

      if (server.StartsWith("https://"))
      {
         apiUrl = $"{server}/api/v2/";
      }
      else if (server.Contains(".chargebee.com"))
      {
         apiUrl = $"https://{server}/api/v2/";
      }
      else
      {
         apiUrl = $"https://{server}.chargebee.com/api/v2/";
      }

      // The API base URL is stored first, so the base CheckUrls that follows runs with it in
      // place.
      SetApiBaseUrl(owner, executionOptions, apiUrl);

      base.CheckUrls(owner, executionOptions, sqlExecutionStep);
   }

   public override ODataErrorProcessingInstructions? GetErrorFromResponseContent(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, string? responseText, ObjectDefinition? objectDefinition, QueryObject? queryObject, string? partitionCode, HttpWebResponsePayload httpWebResponse, ParameterList parameters, string url, DateTime occurredUtc)
   {
      // Returns null, after a warning trace, when the body does not look like JSON or deserializes
      // to null; otherwise it always returns instructions wrapping one OData3Error. The namespace
      // is the object's fully qualified name, or null when no object definition is given.
      if (DataUtility.IsTextPossiblyJson(responseText))
      {
         var ns = objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

         Errors.Error? error = null;

         try
         {
            error =
               JsonConvert.DeserializeObject<Errors.Error>(responseText, BasicJsonUtility.DefaultJsonSerializerSettings);
         }
         catch (Exception ex)
         {
            // A parse failure keeps the original exception and stack through the bare rethrow. The
            // exception's Data also gains at most 4096 characters of the response body under a
            // fixed key for diagnosis.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-chargebee-error-json", responseText?.CutOutWithEllipsis(4096));

            throw;
         }

         if (error != null)
         {
            string messageCode;

            OData3Error oData3Error;

            // Two-level mapping: the outer switch picks the API error group and the inner one the
            // specific error code. An error code that is unknown within a known group still gets
            // that group's fallback message code and a warning trace naming the unmapped code.
            switch (error.ApiErrorCode)
            {
               case "configuration_incompatible":
                  switch (error.ErrorCode)
                  {
                     case "api_restricted":
                        messageCode = "itgencbr047";
                        break;

                     default:
                        DraritixTrace.WriteLine(owner, executionOptions, $"Missing explicit error code mapping for configuration_incompatible error code '{error.ErrorCode}'.", "itgencbr049", LoggingLevel.Warning);

                        messageCode = "itgencbr048"; // configuration_incompatible
                        break;
                  }

                  break;

               case "invalid_request":
                  switch (error.ErrorCode)
                  {
                     case "invoice_filter_required":
                        messageCode = "itgencbr061";
                        break;

                     case "param_required":
                        messageCode = "itgencbr057";
                        break;

                     case "invalid_request":
                        messageCode = "itgencbr060";
                        break;

                     default:
                        DraritixTrace.WriteLine(owner, executionOptions, $"Missing explicit error code mapping for invalid_request error code '{error.ErrorCode}'.", "itgencbr058", LoggingLevel.Warning);

                        messageCode = "itgencbr059"; // invalid_request
                        break;
                  }

                  break;

               case "http_method_not_supported":
                  switch (error.ErrorCode)
                  {
                     case "http_method_not_supported":
                        messageCode = "itgencbr054";
                        break;

                     default:
                        DraritixTrace.WriteLine(owner, executionOptions, $"Missing explicit error code mapping for http_method_not_supported error code '{error.ErrorCode}'.", "itgencbr055", LoggingLevel.Warning);

                        messageCode = "itgencbr056"; // http_method_not_supported
                        break;
                  }

                  break;

               case "resource_not_found":
                  switch (error.ErrorCode)
                  {
                     case "page_not_found":
                        messageCode = "itgencbr051";
                        break;

                     default:
                        DraritixTrace.WriteLine(owner, executionOptions, $"Missing explicit error code mapping for resource_not_found error code '{error.ErrorCode}'.", "itgencbr053", LoggingLevel.Warning);

                        messageCode = "itgencbr052"; // resource_not_found
                        break;
                  }

                  break;

               // An unknown API error group has no fixed message code, so one is composed from the
               // parts present. API code "a", error code "b" and the status give "a: b: " followed
               // by the status text. With both codes empty, the status alone remains.
               default:
                  DraritixTrace.WriteLine(owner, executionOptions, $"Missing explicit error code mapping for '{error.ApiErrorCode}' error code '{error.ErrorCode}'.", "itgencbr050", LoggingLevel.Warning);

                  var message = new StringBuilder(128);

                  if (!String.IsNullOrEmpty(error.ApiErrorCode))
                  {
                     message.Append(error.ApiErrorCode);
                     message.Append(": ");
                  }
                  if (!String.IsNullOrEmpty(error.ErrorCode))
                  {
                     message.Append(error.ErrorCode);
                     message.Append(": ");
                  }

                  message.Append(error.HttpStatusCode);

                  messageCode = message.ToString();
                  break;
            }

            // Chargebee's message and error type are carried over into the OData3 error. The time,
            // provider name, qualified table name and partition code come from the caller.
            oData3Error = new OData3Error(owner, executionOptions, messageCode, error.Message,
               null, error.Type, null,
               occurredUtc, Name, ns, partitionCode);
            

            var result = new ODataErrorProcessingInstructions(oData3Error);

            DraritixTrace.WriteLine(owner, executionOptions, $"Mapped Chargebee error to {oData3Error.Label}, from {responseText?.CutOutWithEllipsis(512)}", "itgencbr045", LoggingLevel.Warning);

            return result;
         }
      }

      // Reached for non-JSON text and for JSON that deserialized to null. Up to 512 characters of
      // the body are traced.
      DraritixTrace.WriteLine(owner, executionOptions, $"Could not map text to Chargebee error: {responseText?.CutOutWithEllipsis(512)}", "itgencbr046", LoggingLevel.Warning);

      return null;
   }

   protected override bool Login(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Credentials credentials)
   {
      // No remote logon happens here. The key is only sent, and therefore only checked by the
      // service, when AddAuthenticationToRequest runs on actual requests.
      return true;
   }

   protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string context)
   {
      base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

      DraritixTrace.WriteLine(owner, executionOptions, $"Retrieve post login info on Chargebee provider.", DraritixProviderShared.MessageCodeTraceToVerifyTheObjectsInTheCurrentSchemaMatchTheRequiredObjects, LoggingLevel.Debug);

      // User information is assembled from the logon code, email address and full name already
      // held by the provider, with the language fixed to "en" both here and in
      // SetUserLanguageCode.
      var login = GetUserLogOnCode(owner, executionOptions);
      var mail = UserEmailAddress;
      var name = UserFullName;

      var userInformation =
         new UserInformation(owner, executionOptions, name, login, "en")
         {
            EmailAddress = mail,
            FullName = name
         };

      SetUserInformation(owner, executionOptions, userInformation);

      // The data container ID is produced lazily from the provider name and logon code, for
      // example "Chargebee/" followed by the logon code.
      SetDataContainerId(owner, executionOptions, () => $"{Name}/{login}");

      SetUserLanguageCode(owner, executionOptions, "en");

      DraritixTrace.WriteLine(owner, executionOptions, $"Data container ID is '{DataContainerId}'.", DraritixProviderShared.MessageCodeTraceToVerifyTheObjectsInTheCurrentSchemaMatchTheRequiredObjects, LoggingLevel.Debug);
   }

   public override Exception CreateAuthenticationException(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string messageCode, Exception? e, string? errorMessage, string kindRequest, string? url, ObjectDefinition? objectDefinition, string? partitionCode)
   {
      // Each empty argument is replaced by a Chargebee-specific default. The message code becomes
      // itgencbr004, the message is a translated text formatted with the provider name, and the
      // hint is a translated text. Arguments the caller supplies are kept unchanged.
      if (String.IsNullOrEmpty(messageCode))
      {
         messageCode = "itgencbr004"; // InvalidCredentialsError
      }

      if (String.IsNullOrEmpty(errorMessage))
      {
         errorMessage = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_chargebee_incorrect_credentials_par1").FormatSafe(Name);
      }

      if (String.IsNullOrEmpty(kindRequest))
      {
         kindRequest = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_chargebee_incorrect_credentials_hint");
      }

      // The table name is filled only when an object definition is given; the caller's exception
      // is kept as the inner exception.
      return new ValidationException(owner, executionOptions, messageCode, errorMessage, kindRequest, url: url, partitionCode: partitionCode, tableName: objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), innerException: e);
   }

   protected override void AddAuthenticationToRequest(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, IDraritixHttpRequest request)
   {
      var password = Password;

      // An empty key stops the request with itgencbr028 before any header is added.
      if (String.IsNullOrEmpty(password))
      {
         throw new ValidationException(owner, executionOptions, "itgencbr028", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_cbr028_user_message"), Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_cbr028_hint"));
      }

      // The API key is sent as the Basic user name with an empty password, hence the trailing
      // colon. Key "abc" becomes "abc:", UTF-8 without BOM, and Base64 "YWJjOg==".
      var apiKey = Encryption.ToBase64String(EncodingUtility.Utf8NoBom.GetBytes($"{password}:"));

      request.Headers.Add(HeaderNames.Authorization, $"Basic {apiKey}");
   }

   /// <summary>
   /// All partition flags are false because a site is a single data domain selected through the
   /// server attribute rather than through partitions.
   /// </summary>
   public override bool SupportsPartitions =>
      false;

   public override bool SupportsNoSelectedPartitions =>
      false;

   public override bool SupportsMultipleSelectedPartitions =>
      false;

   public override bool IsDataModelStatic =>
      true;

   public override (ActionResultStatus, PartitionInfo?) GetPartitionsUncached(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool failWhenPartitionListNotAvailable)
   {
      ActionResultStatus actionResultStatus;
      PartitionInfo? partitionInfo;

      // When open, a single partition info is returned with null values in its last two arguments
      // and the result Successful. When not open, the result is Disconnected with a null partition
      // info and a debug trace, and no exception is thrown.
      if (IsOpened)
      {
         // Chargebee only has one domain to access.
         partitionInfo = new PartitionInfo(owner, executionOptions, Manager, this, null, null);

         actionResultStatus = ActionResultStatus.Successful;
      }
      else
      {
         DraritixTrace.WriteLine(owner, executionOptions, $"Get partitions uncached not possible since provider not open.", "itgencbr044", LoggingLevel.Debug);

         partitionInfo = null;

         actionResultStatus = ActionResultStatus.Disconnected;
      }

      return (actionResultStatus, partitionInfo);
   }
}
