/*
 * Adapts the SOAP-with-OAuth base provider to Twinfield: fixed metadata, partition licensing
 * rules, SOAP fault translation, configurable attributes and the OAuth login check. The two static
 * client-ID and partition-code sets are the shared state, read by both the partition validation
 * and the partition limit, so a client ID in the extended set gets the highest limit yet is
 * refused a new partition unless that partition is otherwise allowed. Fault handling parses
 * Twinfield's own message XML into internal error codes and hands anything else to the base class.
 * Login checks the database and data container first and only then looks at the token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

using App.Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.Soap;

namespace Draritix.Data.Providers.Twinfield;

public partial class TwinfieldProvider: SoapWithOAuthProvider
{
   /// <summary>
   /// Client IDs that raise the partition limit to 370; in ValidateNewPartitionUseForBillingId they
   /// are treated like an empty client ID and lead to the licence exception.
   /// </summary>
   private static readonly HashSet<string> extendedLimitClientIds;
   /// <summary>
   /// Partition codes that skip every Twinfield-specific check in
   /// ValidateNewPartitionUseForBillingId, so only the base validation applies to them.
   /// </summary>
   private static readonly HashSet<string> unrestrictedPartitionCodes;

   /// <summary>
   /// Runs the base validation, then applies Twinfield rules only to partition codes outside
   /// unrestrictedPartitionCodes. A code found in UniqueValues is accepted with an info trace.
   /// Otherwise an empty client ID or one from extendedLimitClientIds raises a licence exception,
   /// while any other client ID is accepted with a debug trace.
   /// </summary>
   public override string ValidateNewPartitionUseForBillingId(
      GlobalState                owner,
      ExecutionOptions           executionOptions,
      SqlExecutionStep?          sqlExecutionStep,
      Partition?                 partition,
      string?                    partitionCode,
      string?                    billingId,
      string?                    billingReference,
      string?                    dataContainerId,
      string?                    billingName,
      IProviderManager           manager,
      ObjectDefinition?          objectDefinition,
      QueryObject?               queryObject,
      ParameterList?             parameters,
      string?                    clientId,
      string?                    redirectUri)
   {
      // The base check comes first, so its own failures surface before any Twinfield rule, and its
      // result is what every accepting path returns.
      var result =
         base.ValidateNewPartitionUseForBillingId(owner, executionOptions, sqlExecutionStep, partition, partitionCode, billingId, billingReference, dataContainerId, billingName, manager, objectDefinition, queryObject, parameters, clientId, redirectUri);

      if (!unrestrictedPartitionCodes.Contains(partitionCode))
      {
         // UniqueValues may be null, in which case this shortcut is skipped and the client-ID
         // check decides.
         if (UniqueValues != null && UniqueValues.Contains(partitionCode))
         {
            DraritixTrace.WriteLine(owner, executionOptions, $"Use of the partition '{partitionCode}' is allowed.", "itgentfr292",
               loggingLevel: LoggingLevel.Info);
            return result;
         }

         // Example: partition "A" not unrestricted, not in UniqueValues, clientId null gives the
         // licence exception; clientId "x" outside the extended set gives the debug trace and a
         // normal return.
         if (string.IsNullOrEmpty(clientId) || extendedLimitClientIds.Contains(clientId))
         {
            // The message text comes from a translation key with the partition code formatted in,
            // and the object's qualified name is attached only when an object definition was
            // passed.
            throw new DraritixLicenceException(owner, executionOptions, "itgentfr280",
               StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_tfr280_msg_par1"), partitionCode),
               Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_tfr280_hint"),
               partitionCode: partitionCode,
               naturalKey: objectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));
         }

         DraritixTrace.WriteLine(owner, executionOptions, $"Use of the partition '{partitionCode}' is not allowed with an Draritix client ID, but a different client ID '{clientId}' is used.", "itgentfr281",
            loggingLevel: LoggingLevel.Debug);
      }

      return result;
   }

   /// <summary>
   /// The limit depends only on clientId; every other parameter is ignored.
   /// </summary>
   public override int? GetMaximumNumberOfUsablePartitions(
      GlobalState                owner,
      ExecutionOptions           executionOptions,
      SqlExecutionStep?          sqlExecutionStep,
      string                     partitionCode,
      string?                    billingId,
      string?                    dataContainerId,
      IProviderManager           manager,
      ObjectDefinition?          objectDefinition,
      string?                    clientId,
      string?                    redirectUrl)
   {
      // Empty or null client ID yields 27, a client ID in extendedLimitClientIds yields 370, and
      // any other client ID yields 279.
      return
         string.IsNullOrEmpty(clientId)
         ? 27
         : extendedLimitClientIds.Contains(clientId)
            ? 370
            : 279;
   }

   /// <summary>
   /// Turns a Twinfield fault detail into a DraritixSqlException, mapping Twinfield message codes
   /// to internal codes; details not in Twinfield's message format go to the base implementation.
   /// </summary>
   protected override DraritixSqlException GetSoapErrorFromFaultDetail(
      GlobalState              owner,
      ExecutionOptions         executionOptions,
      SqlExecutionStep?        sqlExecutionStep,
      ObjectDefinition?        objectDefinition,
      string?                  partitionCode,
      string?                  faultCode,
      string?                  faultDetail)
   {
      // The object's qualified name is needed for the warning trace below, so a missing definition
      // is a system error even when the detail would have gone to the base class.
      if (objectDefinition == null)
      {
         throw new DraritixSystemException(owner, executionOptions, "itgentfr023", "Missing object definition.");
      }

      var objectName = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

      // Only a detail whose text starts exactly with "<message" is parsed here; leading whitespace
      // or any other root sends it to the base class.
      if (faultDetail == null || !faultDetail.StartsWith("<message"))
      {
         return base.GetSoapErrorFromFaultDetail(owner, executionOptions, sqlExecutionStep, objectDefinition, partitionCode, faultCode, faultDetail);
      }

      // A document fragment is used because the detail can hold several sibling top-level
      // elements, such as message and code, which a full XmlDocument with a single root would
      // reject.
      var xmlDocumentFragment = new XmlDocument().CreateDocumentFragment();
      // Setting InnerXml parses the text, so malformed XML throws here rather than producing an
      // error object.
      xmlDocumentFragment.InnerXml = faultDetail;

      // local-name() matches the elements whatever namespace they carry; a missing element gives
      // null and flows through the null-conditional reads below.
      var xmlMessage = xmlDocumentFragment.SelectSingleNode("*[local-name() = 'message']") as XmlElement;
      var xmlCode    = xmlDocumentFragment.SelectSingleNode("*[local-name() = 'code']"   ) as XmlElement;
      xmlDocumentFragment.SelectSingleNode("*[local-name() = 'source']");

      var message    = xmlMessage?.InnerText;
      var code       = DataUtility.ConvertToInt32(owner, executionOptions, xmlCode?.InnerText);
      
      string invanticeCode;

      // Example: Twinfield code 103 maps to "itgentfr088" and 354 to "itgentfr089"; codes 100 to
      // 110 otherwise map to the consecutive range "itgentfr183" to "itgentfr192", skipping 103.
      switch (code)
      {
         case 100: invanticeCode = "itgentfr183"; break;
         case 101: invanticeCode = "itgentfr184"; break;
         case 102: invanticeCode = "itgentfr185"; break;
         case 103: invanticeCode = "itgentfr088"; break;
         case 104: invanticeCode = "itgentfr186"; break;
         case 105: invanticeCode = "itgentfr187"; break;
         case 106: invanticeCode = "itgentfr188"; break;
         case 107: invanticeCode = "itgentfr189"; break;
         case 108: invanticeCode = "itgentfr190"; break;
         case 109: invanticeCode = "itgentfr191"; break;
         case 110: invanticeCode = "itgentfr192"; break;

         case 354: invanticeCode = "itgentfr089"; break;
         case 359: invanticeCode = "itgentfr095"; break;

         default:
            // Unknown codes are traced as a warning with object, partition and code so new
            // Twinfield codes can be spotted, then the SOAP fault code itself becomes the error
            // code.
            DraritixTrace.WriteLine(owner, executionOptions, $"Unhandled Twinfield message code '{code}'.", "itgentfr114", LoggingLevel.Warning,
               objectName: objectName,
               partition: partitionCode,
               numberValue: $"{code}");
            invanticeCode = faultCode;
            break;
      }

      // When the message element is absent or empty, the raw fault detail text is used as the
      // error message.
      return new DraritixSqlException(owner, executionOptions, invanticeCode, string.IsNullOrEmpty(message) ? faultDetail : message);
   }

   /// <summary>
   /// The same namespace is returned for every service URL.
   /// </summary>
   public override string GetNamespaceUrl(GlobalState owner, ExecutionOptions executionOptions, string? serviceUrl)
   {
      return "http://www.twinfield.com/";
   }

   /// <summary>
   /// Name and DisplayName are both ProviderName; Login translates DisplayName for its
   /// authentication messages.
   /// </summary>
   public override string Name => ProviderName;

   public override string DisplayName => ProviderName;

   public override string ShortName => ServiceNameKey;

   public override string Abbreviation => "tfd";

   public override string Description => "{res:fenladex_twinfield_provider_description_text}";

   public override string? Documentation => null;

   public override string? PlatformTechnicalDocumentationURL => "https://developers.twinfield.com/documentation/";

   public override string? PlatformTechnicalSupportEmailAddress => null;

   public override string? PlatformTechnicalSupportUrl => null;

   public override string? PlatformTechnicalSupportPhoneNumber => null;

   public override string? PlatformTechnicalSupportDiscordCommunity => null;

   public override string? PlatformFunctionalDocumentationURL => null;

   public override string? PlatformFunctionalSupportEmailAddress => null;

   public override string? PlatformFunctionalSupportUrl => null;

   public override string? PlatformFunctionalSupportPhoneNumber => null;

   public override string? PlatformFunctionalSupportDiscordCommunity => null;

   public override string? PlatformMarketplaceUrl => "https://www.wolterskluwer.com/nl-nl/solutions/twinfield-accounting/functies/koppelingen/koppelingen-per-categorie";

   public override string? DefaultUserLogonCode => null;

   public override string? DefaultPassword => null;

   /// <summary>
   /// Logon code and password fields are hidden, matching the OAuth token login below rather than
   /// user-entered credentials.
   /// </summary>
   public override Editability UserLogonCodeMode => Editability.Hidden;

   public override Editability PasswordMode => Editability.Hidden;

   /// <summary>
   /// A new Guid is built on each read but always from the same constant string, so the value is
   /// stable.
   /// </summary>
   public override Guid DefaultConnectionId => new Guid("1DEAC4F2-1C91-5C0A-BA9D-50ED452F2D4F");

   public override string? UserLogOnCodeLabel => null;

   public override string? PasswordLabel => null;

   public override string? PasswordHint => null;

   public override string IconResourceName16 => "twinfield_16.png";

   public override string IconResourceName32 => "twinfield_32.png";

   public override string? UserLogonCodeHint => null;

   public override string? DocumentationURL => null;

   public override string? DownloadImplementationURL => null;

   /// <summary>
   /// Every object use is licensed whatever object or query is passed.
   /// </summary>
   public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition? objectDefinition, QueryObject? queryObject)
   {
      return true;
   }

   /// <summary>
   /// Appends eight Twinfield attributes to the base attribute list and returns that same list.
   /// </summary>
   public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep)
   {
      var attributes = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

      // The environment attribute has no value lambda, so its value comes only from GetEnvironment
      // and SetEnvironment.
      attributes.Add(owner, executionOptions, new ProviderAttribute<string>(owner, executionOptions, sqlExecutionStep, typeof(TwinfieldProvider),
         "environment", "{res:fenladex_twinfield_environment}", "{res:fenladex_twinfield_environment_description}", null,
         null, GetEnvironment, SetEnvironment,
         false, true, true, true, ProviderAttributeValueDisplaySecurityLevel.Show, null, 10, null, true, false, false, false, false, ProviderAttributeValueKind.Text, null, false));

      attributes.Add(owner, executionOptions, new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, typeof(TwinfieldProvider),
         "include-inaccessible-companies", "{res:fenladex_include_inaccessible_companies}", "{res:fenladex_pae_include_inaccessible_companies_desc}", null,
         (_, _, _) => false, GetIncludeInaccessibleCompanies, SetIncludeInaccessibleCompanies,
         false, true, true, true, ProviderAttributeValueDisplaySecurityLevel.Show, null, 15, null, true, false, false, false, false, ProviderAttributeValueKind.Text, null, false));

      // Unlike the boolean attributes, this one passes no label resource, and its lambda supplies
      // the constant 5.
      attributes.Add(owner, executionOptions, new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, typeof(TwinfieldProvider),
         "reauthenticate-max-tries", null, "{res:fenladex_pae_reauthenticate_max_tries_desc}", null,
         (_, _, _) => 5, GetReauthenticateMaxTries, SetReauthenticateMaxTries,
         false, true, true, false, ProviderAttributeValueDisplaySecurityLevel.Show, null, 20, null, true, false, false, false, false, ProviderAttributeValueKind.Text, null, false));

      attributes.Add(owner, executionOptions, new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, typeof(TwinfieldProvider),
         "trace-uncompressed-xml", "{res:fenladex_twinfield_trace_xml}", "{res:fenladex_pae_trace_uncompressed_xml_desc}", null,
         (_, _, _) => false, GetTraceUncompressedXml, SetTraceUncompressedXml,
         true, true, true, false, ProviderAttributeValueDisplaySecurityLevel.Show, null, 60, null, true, false, false, false, false, ProviderAttributeValueKind.Text, null, false));

      attributes.Add(owner, executionOptions, new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, typeof(TwinfieldProvider),
         "trace-uncompressed-xml-cumulative", "{res:fenladex_twinfield_trace_xml_cumulative}", "{res:fenladex_pae_trace_uncompressed_xml_desc_cumulative}", null,
         (_, _, _) => false, GetTraceUncompressedXmlCumulative, SetTraceUncompressedXmlCumulative,
         true, true, true, false, ProviderAttributeValueDisplaySecurityLevel.Show, null, 70, null, true, false, false, false, false, ProviderAttributeValueKind.Text, null, false));

      // The two debug-old-transaction attributes are the only ones whose lambda returns true
      // instead of false.
      attributes.Add(owner, executionOptions, new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, typeof(TwinfieldProvider),
         "debug-old-transaction-number-as-string", null, "{res:fenladex_pae_debug_old_transaction_number_as_string_desc}", null,
         (_, _, _) => true, GetDebugOldTransactionNumberAsString, SetDebugOldTransactionNumberAsString,
         false, true, true, false, ProviderAttributeValueDisplaySecurityLevel.Show, null, 500, null, true, false, false, false, false, ProviderAttributeValueKind.Text, null, false));

      attributes.Add(owner, executionOptions, new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, typeof(TwinfieldProvider),
         "debug-old-transaction-fields-nullable", null, "{res:fenladex_pae_debug_old_transaction_fields_nullable_desc}", null,
         (_, _, _) => true, GetDebugOldTransactionFieldsNullable, SetDebugOldTransactionFieldsNullable,
         false, true, true, false, ProviderAttributeValueDisplaySecurityLevel.Show, null, 510, null, true, false, false, false, false, ProviderAttributeValueKind.Text, null, false));

      // This attribute alone uses the Hide display level, clears the first four flags and passes
      // null where the others pass a number.
      attributes.Add(owner, executionOptions, new ProviderAttribute<string>(owner, executionOptions, sqlExecutionStep, typeof(TwinfieldProvider),
         "additional-allowed-offices", "{res:fenladex_twinfield_additional_allowed_offices}", "{res:fenladex_twinfield_additional_allowed_offices_description}", null,
         null, GetAdditionalAllowedOffices, SetAdditionalAllowedOffices,
         false, false, false, false, ProviderAttributeValueDisplaySecurityLevel.Hide, null, null, null, true, false, false, false, false, ProviderAttributeValueKind.Text, null, false));

      return attributes;
   }

   public override bool IsProductionUseAllowed => true;

   public override bool IsPublicDataSource => false;

   public override IReadOnlyDictionary<string, DiscretionType> AssessedDiscretionTypes => DiscretionLookup2.DiscretionTypeByName;

   public override bool IsCommunityEdition => false;

   public override bool IsInfluencerMaximumNumberOfJoins => true;

   /// <summary>
   /// Returns true unless it throws; token handling runs only when UseOAuthToken approves the
   /// current database and data container.
   /// </summary>
   protected override bool Login(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep, Credentials? credentials)
   {
      // Both checks run before UseOAuthToken, which takes the database and data container as
      // arguments.
      if (base.Database == null)
      {
         throw new DraritixSystemException(owner, executionOptions, "itgentfr272", "Database missing.");
      }

      if (base.DataContainer == null)
      {
         throw new DraritixSystemException(owner, executionOptions, "itgentfr273", "Data container missing.");
      }

      if (UseOAuthToken(owner, executionOptions, sqlExecutionStep, base.Database, base.DataContainer))
      {
         var oauthToken = credentials?.OAuthToken;

         // Only a token with a non-empty value is stored through SetOAuthToken.
         if (oauthToken != null && !string.IsNullOrEmpty(oauthToken.TokenValue))
         {
            DraritixTrace.WriteLine(owner, executionOptions, "There is a token with a value.", "itgentfr115",
               loggingLevel: LoggingLevel.Debug);

            SetOAuthToken(owner, executionOptions, sqlExecutionStep, oauthToken);
         }
         else
         {
            // A token object with an empty value lands here but is not null, so it skips the
            // exception below and reaches the final trace and a true result.
            DraritixTrace.WriteLine(owner, executionOptions, "No token provided and neither a token for next connect.", "itgentfr116",
               loggingLevel: LoggingLevel.Debug);
         }

         // A null token, from null credentials or credentials without a token, fails the login so
         // authentication is forced.
         if (oauthToken == null)
         {
            DraritixTrace.WriteLine(owner, executionOptions, "OAuth token is not present. Trigger exception to force authentication.", "itgentfr117",
               loggingLevel: LoggingLevel.Warning);

            string errorCode;
            string message;
            string hint;

            var translatedDisplayName = Helpers.Translations.GetTranslation(owner, executionOptions, DisplayName);

            // Zero token updates selects the on-logon message and code "itgentfr057"; any earlier
            // update selects the after-logon variant "itgentfr058".
            if (OAuthTokenUpdates == 0)
            {
               errorCode = "itgentfr057";
               message   = HttpHelperExtended.GetOAuthCredentialsInvalidMessageOnLogOn(owner, executionOptions, base.Manager, translatedDisplayName, IsUsingCodeGrantFlow);
               hint      = HttpHelperExtended.GetOAuthCredentialsInvalidTipOnLogOn(owner, executionOptions, base.Manager, translatedDisplayName, IsUsingCodeGrantFlow);
            }
            else
            {
               errorCode = "itgentfr058";
               message   = HttpHelperExtended.GetOAuthCredentialsInvalidMessageAfterLogOn(owner, executionOptions, base.Manager, translatedDisplayName, IsUsingCodeGrantFlow);
               hint      = HttpHelperExtended.GetOAuthCredentialsInvalidTipAfterLogOn(owner, executionOptions, base.Manager, translatedDisplayName, IsUsingCodeGrantFlow);
            }

            var exception = CreateAuthenticationException(owner, executionOptions, sqlExecutionStep, errorCode, null, message, hint, null, null, null);
            // The update count travels in the exception's Data under a fixed key, so callers can
            // read it from the thrown exception.
            exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-twinfield-oauth-token-updates", OAuthTokenUpdates, false);

            throw exception;
         }

         DraritixTrace.WriteLine(owner, executionOptions, "Possibly valid OAuth token is present.", "itgentfr118",
            loggingLevel: LoggingLevel.Debug);
      }

      return true;
   }
}
