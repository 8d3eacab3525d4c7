/*
 * Completes a connection to Exact Online by asking the REST API for the current user and requiring
 * exactly one result row. That row feeds the authenticator (logon code, language, initial
 * partition) and a UserInformation record. The company code and division then give the
 * subscription fields and the data container ID, which is pushed to the REST, XML and Premium
 * providers. License checks follow, and `isConnected` is set from the premium subscription and two
 * licensed modules. A Premium database connection is then attempted without letting it fail the
 * open. Any other failure gets subscription, connection, division, license and user details added
 * to `Exception.Data` and is rethrown.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net.Http;
using System.Linq.Expressions;
using System.Xml.Serialization;
using Microsoft.Extensions.ObjectPool;
using Draritix.Basics;
using Exact.Web.Api.Models.CurrentMe;
using Exact.Web.Api.Models.SystemDivision;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Padi;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Data provider for Exact Online.
/// </summary>
public partial class ExactOnlineProvider : IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider, ISupportsOAuth, IDocumentManagement, IPreemptiveLoadSource, IFileManagementProvider, IFileManagementWebAddressProvider
{
  /// <summary>
  /// Called after connecting to the provider.
  /// </summary>
  /// <param name="owner">Global state object for resource and statistics management.</param>
  /// <param name="executionOptions">Options which influence query execution.</param>
  /// <param name="sqlExecutionStep">Step in which this provider is being opened.</param>
  /// <param name="context">Textual sub context.</param>
  public void OnAfterOpen(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string context)
  {
    // This outer try covers everything below, including the rethrow from the inner catch. Every
    // failure therefore reaches the outer catch, except Premium connection errors, which are
    // swallowed locally.
    try
    {
      DraritixTrace.WriteLine(owner, executionOptions, "Retrieve post login info on Exact Online Combined provider.", "itgeneor488");

      DraritixTrace.WriteLine(owner, executionOptions, $"Data container ID after open is '{DataContainerId}'.", "itgeneor489");

      // These three locals are passed as null to the REST call below.
      ParameterList parameterList = null;
      QueryObject queryObject     = null;
      string additionalSubFolders = null;

      // Cache settings start from the predefined all-user-disabled settings. A clone is merged
      // with the Temporary cache type and the `IsPublicDataSource` flag.
      var cacheSettings = PredefinedCacheSettings.AllUserDisabledSettings
        .ClonePredefinedAndMerge(
         owner,
         executionOptions,
         CacheType.Temporary,
         IsPublicDataSource
        ); // Check login yourself.

      // Deserializes the Me endpoint into `CurrentMe.RootObject` and discards the out value. Null
      // or empty results are rejected by the checks that follow.
      Exact.Web.Api.Models.CurrentMe.RootObject currentMe = RestProvider.GetAndDeserializeJson<Exact.Web.Api.Models.CurrentMe.RootObject>(
        owner,
        executionOptions,
        sqlExecutionStep,
        "/api/v1/current/Me",
        null,
        queryObject,
        null,
        cacheSettings,
        true,
        true,
        parameterList,
        out _,
        "ExactOnlineREST.System.Me",
        additionalSubFolders
      );

      // The four checks run in this order because each later one dereferences what the earlier one
      // proved non-null. Each logs an error and throws an authentication exception with its own
      // code. For example, a response with 3 rows passes the first three checks, fails the last,
      // and logs "3".
      if (currentMe == null)
      {
        DraritixTrace.WriteLine(owner, executionOptions, "Could not retrieve current user information: no me. Authenticate and try again.", "itgeneor490", LoggingLevel.Error);

        throw RestProvider.CreateAuthenticationException(owner, executionOptions, sqlExecutionStep, "itgeneor306", null, null, null, null, null, null);
      }

      if (currentMe.Data?.Results == null)
      {
        DraritixTrace.WriteLine(owner, executionOptions, "Could not retrieve current user information: no data on me. Authenticate and try again.", "itgeneor491", LoggingLevel.Error);

        throw RestProvider.CreateAuthenticationException(owner, executionOptions, sqlExecutionStep, "itgeneor307", null, null, null, null, null, null);
      }

      if (currentMe.Data.Results.Count == 0)
      {
        DraritixTrace.WriteLine(owner, executionOptions, "Could not retrieve current user information: no data row on me. Authenticate and try again.", "itgeneor492", LoggingLevel.Error);

        throw RestProvider.CreateAuthenticationException(owner, executionOptions, sqlExecutionStep, "itgeneor308", null, null, null, null, null, null);
      }

      if (currentMe.Data.Results.Count > 1)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Could not retrieve current user information: too many ({currentMe.Data.Results.Count:N0}) data rows on me. Authenticate and try again.", "itgeneor493", LoggingLevel.Error, null, null, null, currentMe.Data.Results.Count);

        throw RestProvider.CreateAuthenticationException(owner, executionOptions, sqlExecutionStep, "itgeneor309", null, null, null, null, null, null);
      }

      // At this point Results holds exactly one element, but that element may itself be null. A
      // null row is reported as a system error, not an authentication error.
      Result currentUserInfo = currentMe.Data.Results[0];

      if (currentUserInfo == null)
        throw new DraritixSystemException(owner, executionOptions, "itgeneor811", "Missing user object on first row.");

      // Failures inside this block are decorated with the user row in the catch below and then
      // rethrown unchanged to the outer catch.
      try
      {
        // Stored before the other steps and not cleared if a later step throws.
        Authenticator.CurrentMe = currentUserInfo;

        // The REST provider's logon code is preferred. When it is null or empty, the Me row's
        // UserName is used instead.
        string userLogonCode = RestProvider.GetUserLogOnCode(owner, executionOptions);

        if (string.IsNullOrEmpty(userLogonCode))
          userLogonCode = currentUserInfo.UserName;

        Authenticator.SetClientLoginCode(owner, executionOptions, userLogonCode);

        DraritixTrace.WriteLine(owner, executionOptions, $"User: logon code '{userLogonCode}', phone '{currentUserInfo.Phone}', mobile '{currentUserInfo.Mobile}', email '{currentUserInfo.Email}', package '{currentUserInfo.PackageCode}'.", "itgeneor494");

        // LanguageCode is preferred over Language, and the result is normalised with true and "nl"
        // as the last arguments. The authenticator is only given a non-empty code, but
        // UserInformation receives the value as it stands.
        string userLanguage = currentUserInfo.LanguageCode;

        if (string.IsNullOrEmpty(userLanguage))
          userLanguage = currentUserInfo.Language;

        userLanguage = KnownLanguages.ExtractDisplayLanguageCode(owner, executionOptions, userLanguage, true, "nl");

        if (!string.IsNullOrEmpty(userLanguage))
          Authenticator.SetLanguageByCode(owner, executionOptions, userLanguage);

        // Converts server time to UTC by subtracting the offset in seconds and forcing the kind to
        // Utc. For example, ServerTime 10:00 with ServerUtcOffset 3600 gives 09:00 UTC.
        DateTime lastLogOnUtc = DateTime.SpecifyKind(currentUserInfo.ServerTime.AddSeconds(-currentUserInfo.ServerUtcOffset), DateTimeKind.Utc);

        // This code comes from the provider's own GetUserLogOnCode, not from `userLogonCode`
        // above, and it is the one stored in UserInformation.
        string logOnCode = GetUserLogOnCode(owner, executionOptions);

        // Personal fields come straight from the Me row. Company ID and name come from
        // CustomerCode and CustomerName, and every field the row does not supply is set to null
        // explicitly. The user ID is stored as a string. A thumbnail format "png" becomes MIME
        // type "image/png", while an empty format gives null.
        RestProvider.SetUserInformationDirect(
          owner,
          executionOptions,
          new UserInformation(owner, executionOptions, currentUserInfo.FullName, logOnCode, userLanguage)
          {
            Id                      = $"{currentUserInfo.UserID}",
            CognitoUserId           = null,
            CompanyAddressLine1     = null,
            CompanyAddressLine2     = null,
            CompanyAddressLine3     = null,
            CompanyBic              = null,
            CompanyCity             = null,
            CompanyCoCNumber        = null,
            CompanyCountry          = null,
            CompanyCurrencyCode     = null,
            CompanyDateEstablished  = null,
            CompanyEmailAddress     = null,
            CompanyFullTimeEmployees= null,
            CompanyGlnNumber        = null,
            CompanyIban             = null,
            CompanyId               = currentUserInfo.CustomerCode,
            CompanyLegalForm        = null,
            CompanyName             = currentUserInfo.CustomerName,
            CompanyPaypalIdentifier = null,
            CompanyPhone            = null,
            CompanyPostalCode       = null,
            CompanyRsinNumber       = currentUserInfo.CustomerRsinNumber,
            CompanySiretNumber      = currentUserInfo.CustomerSiretNumber,
            CompanyState            = null,
            CompanyTradenames       = null,
            CompanyVatNumber        = currentUserInfo.CustomerVatNumber,
            CompanyWageTaxNumber    = null,
            CompanyWebSite          = null,
            EmailAddress            = currentUserInfo.Email,
            FirstName               = currentUserInfo.FirstName,
            Gender                  = currentUserInfo.Gender,
            Language                = userLanguage,
            LastLogonUtc            = lastLogOnUtc,
            LastName                = currentUserInfo.LastName,
            LinkedIn                = null,
            MiddleName              = currentUserInfo.MiddleName,
            MobileNumber            = currentUserInfo.Mobile,
            Nationality             = currentUserInfo.Nationality,
            PhoneNumber             = currentUserInfo.Phone,
            PictureBlob             = null,
            PictureMimeType         = string.IsNullOrEmpty(currentUserInfo.ThumbnailPictureFormat) ? null : $"image/{currentUserInfo.ThumbnailPictureFormat}",
            PictureUrl              = currentUserInfo.PictureUrl,
            Skype                   = null,
            Title                   = currentUserInfo.Title,
            Twitter                 = null,
            WebSite                 = null,
          }
          );

        // The profile is read back through GetUserInformation rather than taken from the object
        // just built. Its company ID is required because it becomes part of the data container ID.
        UserInformation myProfile = GetUserInformation(owner, executionOptions);

        if (string.IsNullOrEmpty(myProfile?.CompanyId))
        {
          throw new DraritixSystemException(owner, executionOptions, "itgenerr021", "Can not determine data container ID due to missing company ID.");
        }

        DraritixTrace.WriteLine(owner, executionOptions, myProfile?.FullCompanyLabel, "itgeneor495");

        // int.MinValue with no DivisionCustomerId raises error 198. int.MinValue with a
        // DivisionCustomerId falls through to the next check. Any division of 0 or below, such as
        // 0, raises error 134. A positive division without a DivisionCustomerId raises error 135.
        if (currentUserInfo.CurrentDivision == int.MinValue)
        {
          if (!currentUserInfo.DivisionCustomerId.HasValue)
            throw new DraritixSqlException(
              owner,
              executionOptions,
              "itgenerr198",
              Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_err198_msg_par1").FormatSafe(currentUserInfo.UserName),
              Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_err198_hint"),
              parameter1: currentUserInfo.UserID.ToString()
            );
        }

        if (currentUserInfo.CurrentDivision <= 0)
          throw new DraritixSqlException(
            owner,
            executionOptions,
            "itgenerr134",
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_err134_msg_par2").FormatSafe(currentUserInfo.UserName, currentUserInfo.CurrentDivision),
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_err134_hint"),
            parameter1: currentUserInfo.UserID.ToString()
            );

        if (!currentUserInfo.DivisionCustomerId.HasValue)
          throw new DraritixSqlException(
            owner,
            executionOptions,
            "itgenerr135",
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_err135_msg_par2").FormatSafe(currentUserInfo.UserName, currentUserInfo.CurrentDivision),
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_err135_hint"),
            parameter1: currentUserInfo.UserID.ToString()
            );

        // These values are also read by the outer catch. A failure before this point reports
        // whatever the fields held earlier. `.Value` cannot fail here because the check above
        // guarantees a value.
        SubscriptionCustomerCode = myProfile?.CompanyId;
        SubscriptionCustomerId = currentUserInfo.DivisionCustomerId.Value;
        SubscriptionCustomerName = myProfile?.CompanyName;

        // The ID is the trimmed API base URL, a slash, and the customer code. For example, base
        // "B" and code "123" give "B/123".
        string temporaryDataContainerId = $"{RestProvider.GetApiBaseUrlTrimSlash(owner, executionOptions, null)}/{SubscriptionCustomerCode}";

        // The REST provider gets a lambda returning the captured string. The XML and Premium
        // providers get lambdas that read `DataContainerId` each time they are invoked.
        RestProvider.SetDataContainerId(owner, executionOptions, () => temporaryDataContainerId);
        XmlProvider.SetDataContainerId(owner, executionOptions, () => DataContainerId);
        PremiumProvider.SetDataContainerId(owner, executionOptions, () => DataContainerId);

        DraritixTrace.WriteLine(owner, executionOptions, $"Adapted data container ID is '{DataContainerId}'.", "itgeneor366");

        // The current division, as text, becomes the single initial partition.
        string currentDivision = $"{currentUserInfo.CurrentDivision}";

        Authenticator.UserInitialPartitions = new[]
        {
          currentDivision
        };

        DraritixTrace.WriteLine(owner, executionOptions, $"Active division of user '{GetUserLogOnCode(owner, executionOptions)}' is '{StringifyFormat.JoinNull(", ", Authenticator.UserInitialPartitions)}'.", "itgeneor367", LoggingLevel.Info, null, null, null, null, null, null, null, currentDivision);

        if (Authenticator.UserInitialPartitions.Length == 0)
        {
          throw new DraritixSystemException(owner, executionOptions, "itgenerr028", "The initial partition of the user could not be determined.");
        }

        // License checks run before `isConnected` is decided, and any exception they throw goes
        // through the decorating catch.
        this.PerformExactLicenseChecksCached(owner,executionOptions, sqlExecutionStep, true);

        // True only when the subscription is Premium and both modules are licensed. The operands
        // are evaluated left to right and stop at the first false.
        this.isConnected =
          this.GetIsExactOnlinePremiumSubscription(owner, executionOptions)
          && LicenseUtility.IsModuleLicensed(owner, executionOptions, "ConnectToExactOnlineSubscriptionPremium")
          && LicenseUtility.IsModuleLicensed(owner, executionOptions, "ConnectToExactOnlinePremiumAzureDatabase");
      }
      catch (Exception ex)
      {
        // Adds user details to the exception, and `throw;` then preserves the original stack
        // trace.
        currentUserInfo?.DecorateException(
          owner, executionOptions, ex);

        throw;
      }

      // Premium doesn't slow it dramatically.
      try
      {
        // Runs after the decorated block, so Premium is only attempted once the user, container ID
        // and licenses are set. A failure is logged as a warning with the full exception text, and
        // the open still succeeds.
        PremiumProvider.TryConnectToPremiumDatabase(owner, executionOptions, sqlExecutionStep, context, false);
      }
      catch (Exception ex)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Connecting to Premium failed: {ex}.", "itgeneor696", LoggingLevel.Warning);
      }
    }
    catch (Exception ex)
    {
      // Each diagnostic fact is stored in `ex.Data` under its own "draritix-" key before the
      // exception is rethrown.
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-subscription-customer-code", SubscriptionCustomerCode, false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-subscription-customer-name", SubscriptionCustomerName, false);

      // The connection count is always recorded, but the list of summaries only when there are at
      // most 10. For example, 12 connections give a count and no list.
      if (ConnectionsById != null)
      {
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-customer-count", ConnectionsById.Count, false);

        if (ConnectionsById.Count <= 10)
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-customer-list", StringifyFormat.JoinNull(", ", ConnectionsById.Select(u => u.Value.Summary)), false);

      }

      // Divisions follow the same rule, listing labels only when there are 10 or fewer rows.
      if (SystemDivisionRows != null)
      {
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-division-count", SystemDivisionRows.Count, false);

        if (SystemDivisionRows.Count <= 10)
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-division-list", StringifyFormat.JoinNull(", ", SystemDivisionRows.Select(u => u.Label)), false);
      }

      // License info may be null, in which case its fields are recorded as null. The consultant
      // flag is computed separately through IsModuleLicensed.
      LicenseInfo li = LicenseUtility.GetLicenseInfo(owner, executionOptions);

      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-key-id", li?.Id, false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-file-origin", li?.KeyFileOrigin, false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-trial", li?.IsTrialLicense, false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-consultant", LicenseUtility.IsModuleLicensed(owner, executionOptions, "UserTypeConsultant"), false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-freemium", li?.IsFreemiumLicense, false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-mode-open-data", li?.IsOpenDataLicense, false);

      // Reads the current user information again. It may be null or may predate this open if the
      // failure came before `SetUserInformationDirect`.
      UserInformation ui = GetUserInformation(owner, executionOptions);

      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-owner-id", ui?.CompanyId, false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-owner-name", ui?.CompanyName, false);
      ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-owner-logoncode", ui?.LogOnCode, false);

      // Rethrows the original exception with the added data and its stack trace intact.
      throw ;
    }

  }
}
