/*
 * Opens an Odoo session over JSON-RPC after the base open step has run. It logs in with the
 * database name, logon code and password, and stores the returned user ID in NullableLongValue. It
 * then builds the user information and the data container ID, and loads the language list into
 * LanguageMap. Finally it re-applies the context language. Each request goes through PostJson, and
 * each answer is checked before the next step relies on it; later steps read the user ID and
 * language state that earlier steps stored. Any failure gets the database name and logon code
 * attached to its exception data and is rethrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Draritix.Data.Providers.OData;
using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Odoo;

/// <summary>
/// Provider for creating a connection to Odoo.
/// </summary>
 
public partial class OdooProvider : JsonProviderFromHttpBase, IFileManagementProvider, IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
{
  /// <summary>
  /// Just after the provider was opened.
  /// </summary>
 
  protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string context)
  {
    // The whole open sequence sits in one try, so any exception from any step, including the base
    // step, reaches the catch at the end and carries database and user context.
    try
    {

      // The base step runs first, before any request here is posted.
      base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

      DraritixTrace.WriteLine(owner, executionOptions, "Retrieve post login info on Odoo provider.", "itgenodo003");

      #region Create user session

        // The login call uses different predefined cache settings from the languages call further
        // down, which uses a ten-hour enabled preset. Both are merged as temporary and marked
        // public or not from IsPublicDataSource.
        var cacheSettings =
          PredefinedCacheSettings
            .AllUserDisabledSettings
            .ClonePredefinedAndMerge(
              owner
            , executionOptions
            , cacheType: CacheType.Temporary
            , isPublicData: IsPublicDataSource
            );
            
        // This is the JSON-RPC call to the "common" service's "login" method, with arguments
        // database, logon code and password. A non-null Result is read as the numeric user ID.
        var loginRequest =
          new JsonRpc.Request.Root
          {
            Params =
            {
              Service = "common",
              Method = "login",
              Args = new List<object> { this.DatabaseName, this.GetUserLogOnCode(owner, executionOptions), this.Password }
            }
          };
          
        var loginContent = JsonConvert.SerializeObject(loginRequest);
            
        // Unlike the languages call, the login call passes no postDataCacheKey. Its statistics are
        // kept only to pass the logged session IO to EnsureSuccessful.
        string responseMessage =
          PostJson(
            owner
          , executionOptions
          , sqlExecutionStep
          , "READ"
          , string.Empty
          , loginContent
          , cacheSettings
          , null
          , null
          , true
          ,null
          , out var executionStatistics
          , out _
          , mimeType: "application/json"
          , callSafeNameOverrule: "Login"
          , postDataCacheKey: null
          );

        // An empty answer means no session can be built, so it fails at once with a translated
        // message naming the database.
        if (string.IsNullOrEmpty(responseMessage))
        {
          throw new DraritixSqlException(owner, executionOptions, "itgenodo081", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odo081_msg_par1"), this.DatabaseName), null, null, this.GetUserLogOnCode(owner, executionOptions));
        }

        // An HTML answer, instead of JSON, has three outcomes. If an h2 heading and a later p
        // paragraph are found and both are non-empty, their texts become the error and detail
        // (itgenodo037). If they match but one is empty, itgenodo038 is raised. If they don't
        // match, itgenodo039 is raised.
        if (DataUtility.IsTextPossiblyHtml(responseMessage))
        {
          // Singleline lets the lazy groups span line breaks. Only the first h2 and the first p
          // after it are captured.
          var regexObj = new Regex("\\<h2\\>(.*?)\\<\\/h2\\>.*?\\<p\\>(.*?)\\<\\/p\\>", RegexOptions.Singleline);

          Match matchResults = regexObj.Match(responseMessage);

          if (matchResults.Success)
          {
            var error = matchResults.Groups[1].Value.Trim();
            var detail = matchResults.Groups[2].Value.Trim();
            
            if (!string.IsNullOrEmpty(error) && !string.IsNullOrEmpty(detail))
            {
              throw new DraritixSqlException(owner, executionOptions, "itgenodo037", error, detail, null, null);
            }
            throw new DraritixSqlException(owner, executionOptions, "itgenodo038", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odo038_msg_par1"), this.DatabaseName), null, null, this.GetUserLogOnCode(owner, executionOptions));
          }
          throw new DraritixSqlException(owner, executionOptions, "itgenodo039", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odo039_msg_par1"), this.DatabaseName), null, null, this.GetUserLogOnCode(owner, executionOptions));
        }

        JsonRpc.Response.Authenticate.Root responseRoot;
        
        // Only JsonReaderException is turned into itgenodo086 here. Other deserialization
        // exceptions pass unchanged to the outer catch.
        try
        {
          responseRoot = JsonConvert.DeserializeObject<JsonRpc.Response.Authenticate.Root>(responseMessage, SearchReadConverter);
        }
        catch (JsonReaderException)
        {
          var e = new DraritixSqlException(owner, executionOptions, "itgenodo086", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odo086_msg_par1"), this.DatabaseName), null, null, this.GetUserLogOnCode(owner, executionOptions));
          // Up to 4096 characters of the raw answer are attached to the exception for diagnosis.
          e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odoo-json", responseMessage?.CutOutWithEllipsis(4096));
          
          throw e;
        }

        long userId;

        if (responseRoot != null)
        {
          // EnsureSuccessful runs before the Result check, so an error reported in the answer
          // takes precedence over the invalid-credentials message.
          responseRoot.EnsureSuccessful(owner, executionOptions, "itgenodo030", loginRequest, responseMessage, null, false, loggedSessionIO: executionStatistics?.LoggedSessionIO);
          
          // A successful answer with no Result is reported as invalid credentials, with a
          // translated hint.
          if (responseRoot.Result is null)
          {
            throw new DraritixSqlException(owner, executionOptions, "itgenodo015", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odo_invalid_credentials"), Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odo_invalid_credentials_hint"), null, this.GetUserLogOnCode(owner, executionOptions));
          }
          
          if (responseRoot.Result is null)
          {
            throw new DraritixSqlException(owner, executionOptions, "itgenodo016", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odo016_msg_par2"), responseRoot.Result, this.DatabaseName), null, null, this.GetUserLogOnCode(owner, executionOptions));
          }

          userId = (long)responseRoot.Result;

          // The ID is stored because the languages request below passes NullableLongValue as the
          // user ID argument of execute_kw.
          this.NullableLongValue = userId;

          DraritixTrace.WriteLine(owner, executionOptions, $"User: logon code '{this.GetUserLogOnCode(owner, executionOptions)}' has ID {userId:N0}.", "itgenodo017");
        }
        else
        {
          throw new DraritixSystemException(owner, executionOptions, "itgenodo013", $"Could not log on to Odoo database '{this.DatabaseName}'.", null, null, this.GetUserLogOnCode(owner, executionOptions));
        }

        // The user language is set to "en" before the user information is built, so
        // GetUserLanguageCode below returns that value.
        SetUserLanguageCode(owner, executionOptions, "en");
        
      #endregion Create user session

      #region Set user information

        var userLogOnCode = this.GetUserLogOnCode(owner, executionOptions);

        // An empty or null logon code is replaced with "dummy" before it is passed to
        // UserInformation.
        if (string.IsNullOrEmpty(userLogOnCode))
        {
          userLogOnCode = "dummy";
        }

        // Only the logon code, language and ID are filled. The ID is formatted with the invariant
        // culture, so 1234 becomes "1234" with no group separators.
        var userInformation =
          new UserInformation(
            owner
          , executionOptions
          , null
          , userLogOnCode
          , this.GetUserLanguageCode(owner, executionOptions)
          )
          {
            EmailAddress = null,
            CompanyName  = null,
            WebSite      = null,
            PhoneNumber  = null,
            Id           = userId.ToString(CultureInfo.InvariantCulture)
          };

        SetUserInformation(owner, executionOptions, userInformation);

      #endregion Set user information
      
      #region Retrieve data container ID

        // The ID is passed as a lambda; for example, an ApiBaseUrl of "a" and a logon code of "u"
        // give "odoo/a/u". The trace line that follows reads the resulting DataContainerId.
        SetDataContainerId(
          owner
        , executionOptions
        , () => $"odoo/{ApiBaseUrl}/{this.GetUserLogOnCode(owner, executionOptions)}");

        DraritixTrace.WriteLine(owner, executionOptions, $"Data container ID is '{this.DataContainerId}'.", "itgenodo006");

      #endregion Retrieve data container ID

      #region Retrieve languages

      {
        JsonRpc.Response.SearchRead.Root<JsonRpc.Response.SearchRead.ResLang> responseSearchLangsRoot;

        try
        {
          CacheSettings languagesCacheSettings =
            PredefinedCacheSettings
              .AllUserEnabledMax10HoursSettings
              .ClonePredefinedAndMerge(
                owner
                , executionOptions
                , cacheType: CacheType.Temporary
                , isPublicData: IsPublicDataSource
              );

          JsonRpc.Request.Root languagesRequest;

          // The "object" service's execute_kw runs search_read on the res.lang model, with the
          // stored user ID and password. The empty array adds no filter of its own.
          languagesRequest =
            new JsonRpc.Request.Root
            {
              Params =
                {
                  Service = "object",
                  Method = "execute_kw",
                  Args = new List<object> { this.DatabaseName, this.NullableLongValue, this.Password, "res.lang", "search_read", Array.Empty<object>() }
                }
            };

          var content = JsonConvert.SerializeObject(languagesRequest);

          // The cache key is a checksum of the serialized argument list. It therefore changes
          // whenever the database, user ID or password changes, so cached language answers are not
          // shared across these.
          var encryptedTargetDecacheKey =
            Encryption.DetermineChecksum(owner, executionOptions, EncodingUtility.Utf8NoBom.GetBytes(JsonConvert.SerializeObject(languagesRequest.Params.Args)));

          var languagesMessage =
            PostJson(
              owner
            , executionOptions
            , sqlExecutionStep
            , "READ"
            , string.Empty
            , content
            , languagesCacheSettings
            , null
            , null
            , true
            , null
            , out var languagesExecutionStatistics
            , out _
            , mimeType: "application/json"
          , callSafeNameOverrule: "Languages"
          , postDataCacheKey: encryptedTargetDecacheKey
            );

          // An empty answer fails with itgenodo126, before any deserialization is attempted.
          if (string.IsNullOrEmpty(languagesMessage))
          {
            throw new DraritixSqlException(owner, executionOptions, "itgenodo126", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odo126_msg"));
          }

          try
          {
            responseSearchLangsRoot =
              JsonConvert.DeserializeObject<JsonRpc.Response.SearchRead.Root<JsonRpc.Response.SearchRead.ResLang>>(languagesMessage, SearchReadConverter);
          }
          catch (Exception e)
          {
            // The exception is rethrown unchanged, with up to 4096 characters of the answer
            // attached under its own data key.
            e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odoo-search-json", languagesMessage?.CutOutWithEllipsis(4096));

            throw;
          }

          if (responseSearchLangsRoot is null)
          {
            throw new DraritixSystemException(owner, executionOptions, "itgenodo127", "Can't retrieve languages.");
          }
          
          // An unsuccessful answer gets a second chance only when it came from the cache. This
          // covers a stale or bad cached answer: the request is posted again once. A failure from
          // a live answer is rethrown.
          try
          {
            responseSearchLangsRoot.EnsureSuccessful(owner, executionOptions, "itgenodo128", languagesRequest, languagesMessage, null, false, loggedSessionIO: languagesExecutionStatistics?.LoggedSessionIO);
          }
          catch (Exception)
          {
            if (languagesExecutionStatistics != null && languagesExecutionStatistics.FromCache)
            {
              // The retry settings copy every value from the languages settings except the first
              // and fourth constructor arguments, which are forced to false.
              var retryCacheSettings =
                new CacheSettings(
                  false
                  , languagesCacheSettings.StoreAnswerInHttpMemoryCache
                  , languagesCacheSettings.RetrieveFromHttpMemoryCacheMaxAgeSec
                  , false
                  , languagesCacheSettings.StoreAnswerInDiskCache
                  , languagesCacheSettings.RetrieveFromDiskCacheMaxAgeSec
                  , languagesCacheSettings.StoreAnswerInDiskCacheMaxAgeSec
                  , languagesCacheSettings.RequireEncryption
                  , languagesCacheSettings.UserDiskCacheRootDirectory
                  , languagesCacheSettings.DiskCachePrefix
                  , languagesCacheSettings.Compression
                  , languagesCacheSettings.IsPublicData
                );

              // The retry posts the same content with the same cache key. Its answer goes through
              // the same empty, deserialize, null and success checks, each with its own error
              // code.
              languagesMessage =
                PostJson(
                  owner
                  , executionOptions
                  , sqlExecutionStep
                  , "READ"
                  , string.Empty
                  , content
                  , retryCacheSettings
                  , null
                  , null
                  , true
                  , null
                  , out var retryExecutionStatistics
                  , out _
                  , mimeType: "application/json"
          , callSafeNameOverrule: "Languages"
          , postDataCacheKey: encryptedTargetDecacheKey
                );

              if (string.IsNullOrEmpty(languagesMessage))
              {
                throw new DraritixSqlException(owner, executionOptions, "itgenodo129", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odo129_msg"));
              }

              try
              {
                responseSearchLangsRoot =
                  JsonConvert.DeserializeObject<JsonRpc.Response.SearchRead.Root<JsonRpc.Response.SearchRead.ResLang>>(languagesMessage, SearchReadConverter);
              }
              catch (Exception e)
              {
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odoo-search-json", languagesMessage?.CutOutWithEllipsis(4096));

                throw;
              }

              if (responseSearchLangsRoot is null)
              {
                throw new DraritixSystemException(owner, executionOptions, "itgenodo130", "Can't retrieve languages.");
              }

              responseSearchLangsRoot.EnsureSuccessful(owner, executionOptions, "itgenodo131", languagesRequest, languagesMessage, null, false, loggedSessionIO: retryExecutionStatistics?.LoggedSessionIO);
            }
            else
            {
              throw;
            }
          }
        }
        catch (Exception)
        {
          throw;
        }

        // A successful answer with no Result list is still treated as a failure, because
        // LanguageMap must be filled.
        if (responseSearchLangsRoot.Result == null)
        {
          throw new DraritixSystemException(owner, executionOptions, "itgenodo132", "Can't retrieve languages.");
        }
        
        // The dictionary is keyed by language code and ignores case under the invariant culture,
        // so "en_US" and "EN_us" find the same entry. It is sized to the result count.
        var languages =
          new Dictionary<string, JsonRpc.Response.SearchRead.ResLang>(responseSearchLangsRoot.Result.Count, StringComparer.InvariantCultureIgnoreCase);

        foreach (var responseSearch in responseSearchLangsRoot.Result)
        {
          // Every entry must have a code; a single entry without one fails the whole open.
          if (string.IsNullOrEmpty(responseSearch.Code))
          {
            throw new DraritixSqlException(owner, executionOptions, "itgenodo149", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_odo149_msg"));
          }

          languages
            .AddSafe(
              owner
            , executionOptions
            , responseSearch.Code
            , responseSearch
            );
        }

        // LanguageMap is replaced only after every entry has passed the check; an exception
        // earlier leaves it untouched.
        LanguageMap = languages;
      }
      #endregion
      
      #region Set base language

      // The context language is read and, if it is non-empty, written back through
      // SetContextLanguage. This happens after LanguageMap has been filled.
      var defaultLanguage = GetContextLanguage(owner, executionOptions, sqlExecutionStep);

      if (!string.IsNullOrEmpty(defaultLanguage))
      {
        SetContextLanguage(owner, executionOptions, sqlExecutionStep, defaultLanguage);
      }

      #endregion
    }
    catch (Exception e)
    {
      // Both values are added to the exception before the rethrow. Callers therefore see which
      // database and logon code failed, whatever step threw.
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odoo-after-open-database-name", this.DatabaseName);
      e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odoo-after-open-user-name", this.GetUserLogOnCode(owner, executionOptions));

      throw;
    }
  }
  
  /// <summary>
  /// Returns a key in the same form as the keys passed to GetTranslationOfKey in this method, not
  /// the message text.
  /// </summary>
  protected override string GetInvalidPasswordMessage()
  {
    return "fenladex_incorrect_user_pwd";
  }
}
