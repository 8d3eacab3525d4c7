using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Web
{
  /// <summary>
  /// Authenticator for the login, logoff and administration of authorizations per logged on user.
  /// </summary>
  public class DraritixAuthenticator
  {
    #region Private constructor

    /// <summary>
    /// Private constructor to enforce the static factory.
    /// </summary>
    private DraritixAuthenticator()
    {
    }

    #endregion

    private static String Id => "Draritix.Producer.Web.DraritixAuthenticator";

    /// <summary>
    /// Retrieves the singleton instance.
    /// </summary>
    public static DraritixAuthenticator Current
    {
      get
      {
        GlobalState owner = GlobalState.ForProperty(nameof(Current));
        ExecutionOptions? executionOptions = null;
        SqlExecutionStep step = null;

        // One authenticator lives per session: it is stored in the connection manager's session
        // variables under Id, and the factory runs only when that session has none yet.
        return DataContext.Current.ConnectionManager.SessionVariables.GetOrSet<DraritixAuthenticator>(
          owner,
          executionOptions,
          step,
          Id,
          null,
          null,
          null,
          null,
          null,
          null,
          () => new DraritixAuthenticator(),
          null
        );
      }
    }

    /// <summary>
    /// Sets the session state on the web application.
    /// </summary>
    /// <param name="userLogonCode">Log on code for the user to register in the session.</param>
    /// <param name="password">Password for the user to register in the session.</param>
    private void SetSessionState(string userLogonCode, string password)
    {
      UserLogonCode = userLogonCode;
      Password      = password;
    }

    /// <summary>
    /// Logoff the user by clearing the session.
    /// </summary>
    /// <param name="owner">Owner for the authentication operations.</param>
    /// <param name="executionOptions">Options influencing execution such as timeout and tracking.</param>
    public void Logoff(
      GlobalState       owner,
      ExecutionOptions? executionOptions)
    {
      try
      {
        // Session credentials, rights, menu and user are cleared before the caches and the
        // connection, so nothing read later in this session sees the old user's state.
        SetSessionState(null, null);
        DatabasePrivilegesR = null;
        DatabaseFunctionsR = null;
        MenuItems = null;
        CurrentUser = null;

        // The user logo cache is cleared here too, so the next user on this session fetches their
        // own thumbnail.
        DynamicContentCache.Current.Clear();
        DatabaseCache.Current.Clear();

        DataContext.Current.ActionProcedures.
          RemoveLogOnInfo(
            owner,
            executionOptions);

        // The connection is closed last, after the log on info has been removed through it.
        DataContext.Current.ConnectionManager.Close(owner, executionOptions, true, true);
      }
      catch (Exception ex)
      {
        // Failures are reported, not rethrown, so Logoff never throws to its caller.
        Utility.Current.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    /// <summary>
    /// Logs on using a token.
    /// </summary>
    /// <param name="owner">Owner for the authentication operations.</param>
    /// <param name="executionOptions">Options influencing execution such as timeout and tracking.</param>
    /// <param name="code">Token to register with.</param>
    /// <param name="clientId">Client ID to register with.</param>
    /// <param name="clientSecret">Client secret to register token with.</param>
    /// <param name="authorizationUrl">URL to retrieve authorization token from.</param>
    /// <param name="requestUrl">URL specified in the request.</param>
    public bool LoginUsingToken(
      GlobalState       owner,
      ExecutionOptions? executionOptions,
      string            code,
      string            clientId,
      string            clientSecret,
      string            authorizationUrl,
      string            requestUrl
    )
    {
      string userLogonCode = null;

      try
      {
        try
        {
          // A token log on needs at least one of the two OAuth properties allowed. A null answer
          // counts as not allowed.
          if
          (
            !KnownProviders.GetPropertyIsAllowed(owner, executionOptions, "OAuthUI").
                            GetValueOrDefault()
            &&
            !KnownProviders.GetPropertyIsAllowed(owner, executionOptions, "OAuthHeadless").
                            GetValueOrDefault()
          )
          {
            throw new DraritixLicenseException(
              owner,
              executionOptions,
              "itgenlic243",
              DataContext.Current.Translations.fenladex_lic243_user_message,
              Draritix.Producer.Data.DataContext.Current.Translations.fenladex_lic243_hint
            );
          }

          // The authorization code is wrapped as a token that expires one year from now (UTC).
          OAuthToken token =
            new OAuthToken(
              owner,
              executionOptions,
              code,
              OAuthTokenType.AuthorizationCode,
              DateTime.UtcNow.AddYears(1),
              clientId,
              clientSecret,
              authorizationUrl,
              null
            );

          Credentials oAuthCredentials = new Credentials(
            owner,
            executionOptions,
            token,
            null
          );

          CredentialsContainer credentials = new CredentialsContainer();
          credentials.Add(
            owner,
            executionOptions,
            null,
            oAuthCredentials
          );

          // The code is only exchanged when the connection opens. Any failure from here on is
          // traced as a failed logon and rethrown.
          DataContext.Current.ConnectionManager.Open(
            owner,
            executionOptions,
            credentials,
            false,
            out _
          );

          // userLogonCode is still null at this point, so the code is always read from the
          // database after the connection opens.
          userLogonCode = userLogonCode ??DataContext.Current.ActionProcedures.GetCurrentUserLogonCode(
            owner,
            executionOptions
          );

          string userDescription = DataContext.Current.ConnectionManager.GetUserDescription();

          // The description falls back to the logon code when the provider gives none.
          if (String.IsNullOrEmpty(userDescription))
          {
            userDescription = userLogonCode;
          }

          IProviderManager providerManager = DataContext.Current.ConnectionManager;
          IConnectionDataProvider provider = providerManager?.ActiveConnectionProvider;
          // Both the provider and the user information may be null. The message then holds only
          // the fixed parts.
          UserInformation userInformation = provider?.GetUserInformation(owner, executionOptions);

          // This builds the message for a successful token log on, for example "Registered on
          // <container> a user <name> with email <mail> (<lang>, phone <nr>), organization
          // <company> [IP <address>]."
          StringBuilder loginMessage = new StringBuilder(240);

          loginMessage.Append("Registered on ");
          loginMessage.Append(provider?.DataContainerId);
          loginMessage.Append(" a user ");

          if (userInformation != null)
          {
            if (!String.IsNullOrEmpty(userInformation.FullName))
            {
              loginMessage.Append(userInformation.FullName);
            }

            if (!String.IsNullOrEmpty(userInformation.EmailAddress))
            {
              loginMessage.Append(" with email ");
              loginMessage.Append(userInformation.EmailAddress);
            }

            loginMessage.Append(" (");
            loginMessage.Append(userInformation.Language);

            if (!String.IsNullOrEmpty(userInformation.PhoneNumber))
            {
              loginMessage.Append(", phone ");
              loginMessage.Append(userInformation.PhoneNumber);
            }

            if (!String.IsNullOrEmpty(userInformation.MobileNumber))
            {
              loginMessage.Append(", phone ");
              loginMessage.Append(userInformation.MobileNumber);
            }

            loginMessage.Append(")");

            if (!String.IsNullOrEmpty(userInformation.CompanyName))
            {
              loginMessage.Append(", organization ");
              loginMessage.Append(userInformation.CompanyName);

              if (!String.IsNullOrEmpty(userInformation.CompanyPhone))
              {
                loginMessage.Append(", phone ");
                loginMessage.Append(userInformation.CompanyPhone);
              }

              if (!String.IsNullOrEmpty(userInformation.CompanyVatNumber))
              {
                loginMessage.Append(", VAT ");
                loginMessage.Append(userInformation.CompanyVatNumber);
              }

              if (!String.IsNullOrEmpty(userInformation.CompanyWebSite))
              {
                loginMessage.Append(", ");
                loginMessage.Append(userInformation.CompanyWebSite);
              }
            }
          }

          string draretro = Draritix.Basics.DraretroUtility.GetDraretro(owner, executionOptions);

          string iuid = IuidUtility.GetIuid(
            owner,
            executionOptions,
            null,
            DataContext.Current.ConnectionManager,
            draretro
          );

          loginMessage.Append(" [IP ");

          loginMessage.Append(
            BaseSystemHelper.GetIpV6AddressUserExternal(
              owner,
              executionOptions,
              DataContext.Current.ConnectionManager,
              draretro,
              iuid
            )
          );

          loginMessage.Append("].");

          string message = loginMessage.ToString();

          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            message,
            "itgeniau003");

          // Success is recorded by passing a license exception, code itgenlic181, to the handler
          // without throwing it. Its natural key is the logon code.
          DraritixLicenseException allowLogonActionException = new DraritixLicenseException(
            owner,
            executionOptions,
            "itgenlic181", message);

          allowLogonActionException.SetNaturalKey(owner, executionOptions, userLogonCode);

          Utility.Current.HandleUnexpectedException(
            owner,
            executionOptions,
            null,
            allowLogonActionException
          );
        }
        catch (Exception ex)
        {
          string message = "Logon attempt failed.";

          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            message,
            "itgeniau004");

          DraritixLicenseException allowLogonActionException = new DraritixLicenseException(
            owner,
            executionOptions,
            "itgenlic117",
            message,
            null,
            innerException: ex
          );

          allowLogonActionException.SetNaturalKey(owner, executionOptions, userLogonCode);

          Utility.Current.HandleUnexpectedException(
            owner,
            executionOptions,
            null,
            allowLogonActionException
          );

          // The rethrow lets the outer catch attach the logon code and request URL.
          throw;
        }

        // Token log ons keep no password in the session.
        SetSessionState(userLogonCode, null);

        Initialize(owner, executionOptions, userLogonCode);
      }
      catch (Exception ex)
      {
        // The logon code is still null here when the connection failed to open.
        ex.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-producer-web-auth-user-log-on-code",
          userLogonCode);

        ex.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-producer-web-auth-request-url",
          requestUrl);

        // A validation failure with code dalpre159 makes the method return false. Every other
        // exception is reported and rethrown.
        if (ex is ValidationException)
        {
          ValidationException ve = ex as ValidationException;

          if (ve.MessageCode == "dalpre159")
          {
            return false;
          }
        }

        Utility.Current.HandleUnexpectedException(owner, executionOptions, null, ex);
        throw;
      }

      return true;
    }

    /// <summary>
    /// Logs in a user by specifying user log on code and password.
    /// </summary>
    /// <param name="owner">Owner for the authentication operations.</param>
    /// <param name="executionOptions">Options influencing execution such as timeout and tracking.</param>
    /// <param name="userLogOnCode">User log on code for the Draritix Control database.</param>
    /// <param name="password">Password for the Draritix Control database.</param>
    /// <param name="requestUrl">URL specified in the request.</param>
    public bool Login(
      GlobalState       owner,
      ExecutionOptions? executionOptions,
      string            userLogOnCode,
      string            password,
      string            requestUrl)
    {
      try
      {
        // The credentials go into the session state before the connection is opened. They are set
        // again at line 500 once the logon has succeeded.
        UserLogonCode = userLogOnCode;
        Password      = password;

        try
        {
          Credentials credentials =
            new Credentials(owner, executionOptions, userLogOnCode, password, null);

          CredentialsContainer container = new CredentialsContainer();
          container.Add(owner, executionOptions, null, credentials);

          DataContext.Current.ConnectionManager.Open(owner,
                  executionOptions,
                  container,
                  false,
                  out _);

          // When no code was passed, it is taken from the database after the connection opens.
          userLogOnCode = userLogOnCode ?? DataContext.Current.ActionProcedures.GetCurrentUserLogonCode(owner,
                                                                                                         executionOptions);

          string userDescription = DataContext.Current.ConnectionManager.GetUserDescription();
          
          if (String.IsNullOrEmpty(userDescription))
          {
            userDescription = userLogOnCode;
          }
          
          string draretro = Draritix.Basics.DraretroUtility.GetDraretro(owner, executionOptions);

          string iuid = IuidUtility.GetIuid(
            owner,
            executionOptions,
            null,
            DataContext.Current.ConnectionManager,
            draretro
          );
          
          StringBuilder loginMessage = new StringBuilder();
          loginMessage.Append("Logon succeeded by ");

          loginMessage.Append(userDescription);

          loginMessage.Append(" from ");

          loginMessage.Append(
            BaseSystemHelper.GetIpV6AddressUserExternal(
              owner,
              executionOptions,
              DataContext.Current.ConnectionManager,
              draretro,
              iuid
            )
          );

          loginMessage.Append(" using ");
          loginMessage.Append(DataContext.Current.ConnectionManager.ActiveConnectionProvider.Name);
          loginMessage.Append(". Connection '");
          loginMessage.Append(DataContext.Current.ConnectionManager.GetActiveDatabaseLabel(owner, executionOptions));
          loginMessage.Append("', URL '");
          // Only the first 60 characters of the request URL go into the trace, with "..." added
          // when it is cut.
          loginMessage.Append(requestUrl.TruncateWithEllipsis(60, "..."));
          loginMessage.Append("'.");
          
          string message = loginMessage.ToString();

          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            message,
            "itgeniau005");

          // Success is recorded through a license exception, code itgenlic118, that goes to the
          // handler and is never thrown.
          DraritixLicenseException allowLogonActionException = new DraritixLicenseException(owner,
                  executionOptions,
                  "itgenlic118",
                  message);

          allowLogonActionException.SetNaturalKey(owner, executionOptions, userLogOnCode);

          Utility.Current.HandleUnexpectedException(owner,
                                                     executionOptions,
                                                     null,
                                                     allowLogonActionException);

        }
        catch (Exception e)
        {
          // The same message ID goes into the trace text and to the handler, so the two entries
          // can be matched.
          Guid messageId = e.GetUid();

          string message = $"Logon attempt failed by '{userLogOnCode}' on {requestUrl}, message ID '{messageId}'.";

          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            message,
            "itgeniau006");

          Utility.Current.HandleUnexpectedException(owner,
                                                     executionOptions,
                                                     messageId,
                                                     new DraritixLicenseException(owner,
                                                                                    executionOptions,
                                                                                    "itgenlic117",
                                                                                    message,
                                                                                    null,
                                                                                    innerException: e));

          throw;
        }

        // Only a successful open reaches this line, and the password is kept in the session from
        // here on.
        SetSessionState(userLogOnCode, password);
        // Initialize handles its own failures. A user that cannot be loaded is logged off there
        // instead of failing the log on.
        Initialize(owner, executionOptions, userLogOnCode);
      }
      catch (Exception ex)
      {
        ex.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-producer-web-auth-user-log-on-code",
          userLogOnCode);

        ex.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-producer-web-auth-request-url",
          requestUrl);

        if (ex is ValidationException)
        {
          ValidationException ve = ex as ValidationException;

          if (ve.MessageCode == "dalpre159")
          {
            return false;
          }
        }

        Utility.Current.HandleUnexpectedException(owner, executionOptions, null, ex);
        throw;
      }

      return true;
    }

    /// <summary>
    /// Initializes the authenticator by setting the session state variables.
    /// </summary>
    /// <param name="owner">Owner for the authentication operations.</param>
    /// <param name="executionOptions">Options influencing execution such as timeout and tracking.</param>
    /// <param name="userLogonCode">Logon code for the Draritix Control database.</param>
    private void Initialize(
      GlobalState       owner,
      ExecutionOptions? executionOptions,
      string            userLogonCode)
    {
      try
      {
        // With no logon code there is no user record, and the second step below then logs off.
        if (String.IsNullOrEmpty(userLogonCode))
        {
          CurrentUser = null;
        }
        else
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Retrieve user object for '" + userLogonCode + "'.",
            "itgeniau007");

          CurrentUser = DataContext.Current.FenladexUsersVFactory.
                          FetchUsingUkLogonCode(
                            userLogonCode
                          );
        }

        // The language is set before the licenses are loaded, so everything loaded afterwards uses
        // the user's language.
        SetUserLanguage(
          owner,
          executionOptions,
          DataContext.Current.ActionProcedures.
             GetCurrentUserLanguage(
               owner,
               executionOptions
             )
        );

        SetFunctionLicenseDictionary(
          owner,
          executionOptions
        );

      }
      catch (Exception ex)
      {
        ex.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-producer-web-auth-initialize",
          userLogonCode);

        Utility.Current.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          ex);

        // Any failure in this first step leaves no user, which forces a Logoff below.
        CurrentUser = null;
      }

      try
      {
        if (CurrentUser == null)
        {
          // Rights and menu are loaded only for a known user. Otherwise the whole session state is
          // cleared.
          Logoff(owner, executionOptions);
        }
        else
        {
          RetrieveDatabaseFunctionsAndPrivileges(
            owner,
            executionOptions);

          BuildMenuItems(
            owner,
            executionOptions);
        }
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          ex);
      }
    }

    /// <summary>
    /// Sets the function license dictionary.
    /// </summary>
    /// <param name="owner">Owner for the authentication operations.</param>
    /// <param name="executionOptions">Options influencing execution such as timeout and tracking.</param>
    private void SetFunctionLicenseDictionary(
      GlobalState       owner,
      ExecutionOptions? executionOptions)
    {
      FenladexMyFunctionsRCollection rights =
        DataContext.Current.FenladexMyFunctionsRFactory.
          FetchMulti(owner, executionOptions);

      // Functions are keyed by ftn_code. This first fill is replaced when the rights are loaded
      // under the lock.
      DatabaseFunctionsR = new Dictionary<string, FenladexMyFunctionsREntity>(rights.Count);

      foreach (FenladexMyFunctionsREntity entity in rights)
      {
        DatabaseFunctionsR.AddSafe(
          owner,
          executionOptions,
          entity.ftn_code,
          entity);
      }
    }

    #region Retrieve web menu items

    /// <summary>
    /// Retrieves the translation specification based on the language specific information.
    /// </summary>
    /// <param name="language">Language indication, typically 2-letters or 2-letters + region like 'en' or 'en-us'.</param>
    private String GetRawTranslationsForLanguage(String language)
    {
      Trace.Assert(
        !String.IsNullOrEmpty(language),
        "You should always specify for what language the translations mus be loaded.");

      // The match is case-insensitive, but only on the exact code. A regional code such as "en-us"
      // or an unknown code falls back to English.
      if (!String.IsNullOrEmpty(language))
      {
        language = language.ToLower();
      }

      switch (language)
      {
        case "ar":
          return DefaultTranslationFiles.translations_ar;
        case "de":
          return DefaultTranslationFiles.translations_de;
        case "en":
          return DefaultTranslationFiles.translations_en;
        case "es":
          return DefaultTranslationFiles.translations_es;
        case "fr":
          return DefaultTranslationFiles.translations_fr;
        case "hi":
          return DefaultTranslationFiles.translations_hi;
        case "it":
          return DefaultTranslationFiles.translations_it;
        case "ja":
          return DefaultTranslationFiles.translations_ja;
        case "nl":
          return DefaultTranslationFiles.translations_nl;
        case "pt":
          return DefaultTranslationFiles.translations_pt;
        case "ru":
          return DefaultTranslationFiles.translations_ru;
        case "zh":
          return DefaultTranslationFiles.translations_zh;
        default:
          return DefaultTranslationFiles.translations_en;
      }
    }

    /// <summary>
    /// The logon code "system" bypasses the per-function authorization and all module checks.
    /// </summary>
    public Boolean IsCurrentUserSystemUser =>
      CurrentUser != null && CurrentUser.usr_logon_code == "system";

    /// <summary>
    /// Checks whether user is authorized for a specific function of an application.
    /// </summary>
    /// <param name="owner">Owner for the authentication operations.</param>
    /// <param name="executionOptions">Options influencing execution such as timeout and tracking.</param>
    /// <param name="function">GUI function to check on authorization.</param>
    public Boolean IsUserPrivilegedForFunction(
      GlobalState       owner,
      ExecutionOptions? executionOptions,
      String function)
    {
      try
      {
        // This overload never throws. Failures are reported and the answer is false.
        return IsUserPrivilegedForFunction(
          owner,
          executionOptions,
          function,
          out _);
      }
      catch (Exception ex)
      {
        ex.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-producer-web-privileged-function",
          function);

        ex.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-exception-gui-module",
          function);

        Utility.Current.HandleUnexpectedException(owner, executionOptions, null, ex);
      }

      return false;
    }

    /// <summary>
    /// Checks whether user is authorized for a specific function of an application.
    /// </summary>
    /// <param name="owner">Owner for the authentication operations.</param>
    /// <param name="executionOptions">Options influencing execution such as timeout and tracking.</param>
    /// <param name="functionCode">GUI function to check on authorization.</param>
    /// <param name="allowEdit">Output parameter set to true when the user can edit the function.</param>
    public Boolean IsUserPrivilegedForFunction(
      GlobalState       owner,
      ExecutionOptions? executionOptions,
      String            functionCode,
      out Boolean allowEdit)
    {
      // Set this to true to trace each authorization decision.
      Boolean debug = false;

      try
      {
        // An empty or null code is never privileged.
        if (String.IsNullOrEmpty(functionCode))
        {
          allowEdit = false;
          return false;
        }

        // Before the rights are loaded, only the pre-authorization license decides. Edit is never
        // granted in that state.
        if (DatabaseFunctionsR == null)
        {
          bool isLicensedBeforeInitialization =
            IsLicensedBeforeAuthorizationsLoaded(
              owner,
              executionOptions,
              functionCode,
              out Boolean changesAllowed);

          if (!isLicensedBeforeInitialization)
          {
            if (debug)
            {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "The function '" + functionCode + "' is not licensed before initialization.",
                "itgeniau008");
            }

            allowEdit = false;
            return false;
          }
          else
          {
            if (debug)
            {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "The function '" + functionCode + "' is licensed before initialization.",
                "itgeniau009");
            }

            // Licensed before initialization means read-only access.
            allowEdit = false;
            return true;
          }
        }
        else
        {
          bool isLicensed =
            IsLicensed(
              owner,
              executionOptions,
              functionCode,
              out Boolean changesAllowed);

          if (!isLicensed)
          {
            if (debug)
            {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "The function " + functionCode + " is not licensed.",
                "itgeniau010");
            }

            allowEdit = false;
            return false;
          }

          // The system user skips the authorization table, but edit rights still follow the
          // license.
          if (IsCurrentUserSystemUser)
          {
            allowEdit = changesAllowed;
            return true;
          }

          // For any other user, the function must be in their authorized set.
          if (!DatabaseFunctionsR.TryGetValue(functionCode, out FenladexMyFunctionsREntity entity))
          {
            if (debug)
            {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                StringifyFormat.FormatSafe(
                  "Authorization: access has been denied to functionality '{0}'.",
                  functionCode),
                "itgeniau021",
                null,
                functionCode
              );
            }

            allowEdit = false;
            return false;
          }

          // Edit needs both the authorization flag and the license. A null flag throws here, and
          // the catch below rethrows it with the code attached.
          allowEdit = entity.rfn_changes_allowed_flag.Value;

          if (allowEdit)
          {
            if (!changesAllowed)
            {
              if (debug)
              {
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  "Function '" + functionCode + "' is licensed read-only and authorized for changes, but not licensed for changes.",
                  "itgeniau011");
              }

              // When authorized for changes but licensed read-only, access stays but edit is
              // removed.
              allowEdit = false;
              return true;
            }
            else
            {
              if (debug)
              {
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  "Function '" + functionCode + "' is licensed and authorized both for changes.",
                  "itgeniau012");
              }

              return true;
            }
          }
          else
          {
            if (debug)
            {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Function '" + functionCode + "' is licensed and authorized read-only.",
                "itgeniau013");
            }

            return true;
          }
        }
      }
      catch (Exception ex)
      {
        ex.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-producer-privileged-function-code",
          functionCode);

        throw;
      }
    }

    /// <summary>
    /// Retrieves whether the function license requirements are met.
    /// </summary>
    /// <param name="owner">Owner for the authentication operations.</param>
    /// <param name="executionOptions">Options influencing execution such as timeout and tracking.</param>
    /// <param name="functionCode">Code identifier for the function to check against the license requirements.</param>
    /// <param name="changesAllowedByLicense">Changes are allowed by license.</param>
    /// <returns>True when the function is authorized.</returns>
    private Boolean IsLicensed(
      GlobalState       owner,
      ExecutionOptions? executionOptions,
      String            functionCode,
      out Boolean       changesAllowedByLicense)
    {
      return
        FunctionLicenseRequirements.
          GetCurrent(
            owner,
            executionOptions
          ).
          IsLicensed(
            owner,
            executionOptions,
            Application.GetMyApp(owner, executionOptions),
            functionCode,
            out changesAllowedByLicense
          );
    }

    /// <summary>
    /// Retrieves whether the function license requirements are met.
    /// </summary>
    /// <param name="owner">Owner for the authentication operations.</param>
    /// <param name="executionOptions">Options influencing execution such as timeout and tracking.</param>
    /// <param name="functionCode">Code identifier for the function to check against the license requirements.</param>
    /// <param name="changesAllowedByLicense">Changes are allowed by license.</param>
    /// <returns>True when the function is authorized.</returns>
    private Boolean IsLicensedBeforeAuthorizationsLoaded(
      GlobalState       owner,
      ExecutionOptions? executionOptions,
      String            functionCode,
      out Boolean changesAllowedByLicense)
    {
      return
        FunctionLicenseRequirements.
          GetCurrent(
            owner,
            executionOptions).
          IsLicensedBeforeAuthorizationsLoaded(
            owner,
            executionOptions,
            functionCode,
            out changesAllowedByLicense
          );
    }

    /// <summary>
    /// Checks whether user is authorized for a specific module of an application.
    /// </summary>
    /// <param name="owner">Owner for the authentication operations.</param>
    /// <param name="executionOptions">Options influencing execution such as timeout and tracking.</param>
    /// <param name="application">The application as prefix as stored in the control database.</param>
    /// <param name="module">GUI module to check on authorization.</param>
    public Boolean IsUserPrivilegedForModule(
      GlobalState       owner,
      ExecutionOptions? executionOptions,
      String            application,
      String module
    )
    {
      try
      {
        // This overload never throws. Failures are reported and the answer is false.
        return IsUserPrivilegedForModule(
          owner,
          executionOptions,
          application,
          module,
          out _);
      }
      catch (Exception ex)
      {
        ex.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-producer-web-privileged-application",
          application);

        ex.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-producer-web-privileged-module",
          module);

        Utility.Current.HandleUnexpectedException(owner, executionOptions, null, ex);
      }

      return false;
    }

    /// <summary>
    /// Checks whether user is authorized for a specific module of an application.
    /// </summary>
    /// <param name="owner">Owner for the authentication operations.</param>
    /// <param name="executionOptions">Options influencing execution such as timeout and tracking.</param>
    /// <param name="application">The application subject of the checks, see also <see cref="Application.GetMyApp" />.</param>
    /// <param name="module">GUI module to check on authorization.</param>
    /// <param name="allowEdit">Output parameter set to true when the user can edit the module.</param>
    public Boolean IsUserPrivilegedForModule(
      GlobalState       owner,
      ExecutionOptions? executionOptions,
      String            application,
      String            module,
      out Boolean allowEdit)
    {
      try
      {
        allowEdit = false;

        // The system user may show and edit every module.
        if (IsCurrentUserSystemUser)
        {
          allowEdit = true;
          return true;
        }

        // No privileges are loaded, or the module is unknown: the module is denied. All module rows
        // are stored under the application key "?".
        if (DatabasePrivilegesR == null || !DatabasePrivilegesR.TryGetValue("?", out Dictionary<string, PrivilegeInfo> privs) ||
            privs == null || !privs.TryGetValue(module, out PrivilegeInfo privilegeInfo))
        {
          return false;
        }

        allowEdit = privilegeInfo.AllowEdit;

        return true;
      }
      catch (Exception ex)
      {
        ex.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-producer-web-privileged-application",
          application);

        ex.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-producer-web-privileged-module",
          module);

        Utility.Current.HandleUnexpectedException(owner, executionOptions, null, ex);
      }

      allowEdit = false;
      return false;
    }

    /// <summary>
    /// Retrieves the privileges applicable of the current user.
    /// </summary>
    private void RetrieveDatabaseFunctionsAndPrivileges(
      GlobalState       owner,
      ExecutionOptions? executionOptions)
    {
      // The lock is static, so privilege loads are serialized across all sessions, not only within
      // this one.
      lock (DatabasePrivilegesWriteLock)
      {
        try
        {
          FenladexWebMyFunctionsRCollection webRights =
            DataContext.Current.FenladexWebMyFunctionsRFactory.
            FetchMulti(
              owner,
              executionOptions);

          DatabasePrivilegesR =
            new Dictionary<string, Dictionary<string, PrivilegeInfo>>(webRights.Count);

          foreach (FenladexWebMyFunctionsREntity documentR in webRights)
          {
            // Every returned row counts as visible. Edit defaults to false when the flag is null.
            PrivilegeInfo privilegeInfo = new PrivilegeInfo();
            privilegeInfo.PrivilegeName = documentR.mde_code;
            privilegeInfo.AllowShow = true;
            privilegeInfo.AllowEdit =
              documentR.rme_changes_allowed_flag.GetValueOrDefault(false);

            // All module rows are grouped under the application key "?", so module lookups only
            // match that key.
            if (!DatabasePrivilegesR.TryGetValue("?", out Dictionary<string, PrivilegeInfo> privs))
            {
              privs =
                new Dictionary<string, PrivilegeInfo>();

              DatabasePrivilegesR.
                AddSafe(
                  owner,
                  executionOptions,
                  "?",
                  privs);
            }

            privs.AddSafe(
              owner,
              executionOptions,
              privilegeInfo.PrivilegeName,
              privilegeInfo);
          }

          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Retrieve user privileges.",
            "itgeniau014");

          // Only these columns are loaded. Other fields of the entities in DatabaseFunctionsR are
          // not filled.
          FenladexMyFunctionsRCollection rights =
            DataContext.Current.FenladexMyFunctionsRFactory.
            FetchMulti(
              owner,
              executionOptions,
              new QueryObject(
                null,
                null,
                new DatabaseColumnList()
                {
                  FenladexMyFunctionsRFields.Current.id,
                  FenladexMyFunctionsRFields.Current.ftn_code,
                  FenladexMyFunctionsRFields.Current.rfn_changes_allowed_flag,
                  FenladexMyFunctionsRFields.Current.ftn_icon_url,
                  FenladexMyFunctionsRFields.Current.ftn_description,
                  FenladexMyFunctionsRFields.Current.ftn_description_i18n
                },
                true
              )
            );

          // This replaces the dictionary filled in SetFunctionLicenseDictionary.
          DatabaseFunctionsR =
            new Dictionary<string, FenladexMyFunctionsREntity>(rights.Count);

          // First 10...
          Int32 i = 0;

          foreach (FenladexMyFunctionsREntity f in rights)
          {
            // Only the first 10 functions are traced one by one, and the 11th adds a "Rest not
            // printed" marker. For 25 functions, that gives 11 lines plus the total of 25.
            if (i < 10)
            {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Register authorized function '" + f.ftn_code + "'.",
                "itgeniau015");
            }
            else if (i == 10)
            {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Register authorized function '" + f.ftn_code + "'... Rest not printed.",
                "itgeniau016");
            }

            DatabaseFunctionsR.
              AddSafe(
                owner,
                executionOptions,
                f.ftn_code,
                f);

            i++;
          }

          // i equals the number of rows processed.
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            String.Format(
              "Registered {0} authorized functions.",
              i),
            "itgeniau017");
        }
        catch (Exception ex)
        {
          // A failure is reported but not rethrown. Fields assigned before the failure stay in
          // place.
          Utility.Current.HandleUnexpectedException(owner, executionOptions, null, ex);
        }
      }
    }

    /// <summary>
    /// Create the menu items, used by the Web UI.
    /// </summary>
    private void BuildMenuItems(
      GlobalState       owner,
      ExecutionOptions? executionOptions)
    {
      try
      {
        // The tree is replaced even when the fetch fails, so a failed build leaves an empty menu.
        MenuItems = new Tree<String, MenuItem>();

        Dictionary<String, Tree<String, MenuItem>> stack = new Dictionary<String, Tree<String, MenuItem>>();

        FenladexWebMenuFunctionsRCollection items = DataContext.Current.FenladexWebMenuFunctionsRFactory.
          FetchMulti(
            owner,
            executionOptions);

        // Fewer than two rows leave the menu empty.
        if (items != null && items.Count > 1)
        {
          foreach (FenladexWebMenuFunctionsREntity i in items)
          {
            // The rows are processed in fetched order. A parent must come before its children, or
            // the children are attached to the root.
            Tree<String, MenuItem> t = new Tree<String, MenuItem>();
            t.Value = new MenuItem();
            t.Value.Function = i.fte_code;
            t.Value.Label = i.mim_label_menu;

            String ikoon = i.fte_ikoon_url;

            if (!String.IsNullOrEmpty(ikoon))
            {
              // The icon path is made application-relative, for example "img/a.png" becomes
              // "~/img/a.png".
              t.Value.IconUrl = StringifyFormat.FormatSafe("~/{0}", ikoon);
            }

            t.Value.Application = i.apn_prefix;
            t.Value.Module = i.mde_code;

            // Register as a possible parent.
            if (!String.IsNullOrEmpty(i.mnu_sub_code))
            {
              stack.AddSafe(
                owner,
                executionOptions,
                i.mnu_sub_code,
                t);
            }

            // Attach to the parent when known, otherwise to the root.
            if (!String.IsNullOrEmpty(i.mnu_code) && stack.TryGetValue(i.mnu_code, out Tree<String, MenuItem> p))
            {
              // A child is keyed by its function code, or by its own submenu code when it has
              // none.
              if (!String.IsNullOrEmpty(i.fte_code))
              {
                p.Add(owner, executionOptions, i.fte_code, t);
              }
              else
              {
                p.Add(owner, executionOptions, i.mnu_sub_code, t);
              }
            }
            else
            {
              // Root entries are keyed by their submenu code.
              MenuItems.Add(owner, executionOptions, i.mnu_sub_code, t);
            }
          }

          // The root entry "BS" is removed from the menu after the build.
          MenuItems.Remove(owner, executionOptions, "BS");
        }
      }
      catch (Exception ex)
      {
        Utility.Current.HandleUnexpectedException(owner, executionOptions, null, ex);
      }
    }

    #endregion

    #region Authentication

    /// <summary>
    /// Lines of business administration with the authorization details.
    /// </summary>
    private Dictionary<String, Dictionary<String, PrivilegeInfo>> DatabasePrivilegesR;

    /// <summary>
    /// Database functions and optional privileges, including authorization details.
    /// </summary>
    private Dictionary<String, FenladexMyFunctionsREntity> DatabaseFunctionsR;

    /// <summary>
    /// User details for the logged on user, including roles.
    /// </summary>
    private FenladexUsersVEntity currentUser;

    /// <summary>
    /// User details for the logged on user, including roles.
    /// </summary>
    public FenladexUsersVEntity CurrentUser
    {
      get
      {
        return currentUser;
      }

      private set
      {
        currentUser = value;
      }
    }

    /// <summary>
    /// Current logged-on user.
    /// </summary>
    public String CurrentUserFullName => CurrentUser?.usr_name;

    /// <summary>
    /// Menu items.
    /// </summary>
    private Tree<String, MenuItem> menuItems;

    /// <summary>
    /// Menu items.
    /// </summary>
    public Tree<String, MenuItem> MenuItems
    {
      get
      {
        return menuItems;
      }

      private set
      {
        menuItems = value;
      }
    }

    /// <summary>
    /// Determines the logo for the user.
    /// </summary>
    /// <param name="owner">Owner for the authentication operations.</param>
    /// <param name="executionOptions">Options influencing execution such as timeout and tracking.</param>
    /// <param name="size">Size in pixels for width and height.</param>
    /// <returns>Logo </returns>
    public byte[] GetUserLogo(
      GlobalState       owner,
      ExecutionOptions? executionOptions,
      Int32             size = 32)
    {
      // The unsized logo and each size are cached separately. Size 32 uses the key "user-logo-32".
      String generalCache = "user-logo";

      String sizedCache = "user-logo-" + size;

      if (!DynamicContentCache.Current.TryGetValue(sizedCache, out byte[] logoIcon))
      {
        if (!DynamicContentCache.Current.TryGetValue(generalCache, out logoIcon))
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Determine user logo before resizing and cache it.",
            "itgeniau018");

          if
          (
            !DataContext.Current.ActionProcedures.GetUserThumbnail(
              owner,
              executionOptions,
              out _,
              out logoIcon,
              out _)
          )
          {
            // A missing thumbnail is cached as null, so it is not fetched again until the cache is
            // cleared, for example at Logoff.
            logoIcon = null;
          }

          DynamicContentCache.Current[generalCache] = logoIcon;
        }

        if (logoIcon != null)
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            String.Format("Determine user logo after resizing to {0}x{1} and cache it.", size, size),
            "itgeniau019");
        }

        // The sized key is filled even when the logo is null.
        DynamicContentCache.Current[sizedCache] = logoIcon;
      }

      return logoIcon;
    }

    /// <summary>
    /// User log on code for the Draritix Control database.
    /// </summary>
    private String userLogon;

    /// <summary>
    /// User log on code for the Draritix Control database.
    /// </summary>
    public String UserLogonCode
    {
      get
      {
        return userLogon;
      }

      set
      {
        userLogon = value;
      }
    }

    /// <summary>
    /// Retrieve the user language for the current logon account.
    /// </summary>
    /// <param name="owner">Owner for the authentication operations.</param>
    /// <param name="executionOptions">Options influencing execution such as timeout and tracking.</param>
    /// <returns>Current ISO language code.</returns>
    public String GetUserLanguage(
      GlobalState       owner,
      ExecutionOptions? executionOptions)
    {
      return
        DataContext.Current.ConnectionManager.GetLanguageCode(
          owner,
          executionOptions
        );
    }

    /// <summary>
    /// Sets the language for the current user logon account.
    /// </summary>
    /// <param name="owner">Owner for the authentication operations.</param>
    /// <param name="executionOptions">Options influencing execution such as timeout and tracking.</param>
    /// <param name="culture">The culture to set as the default language.</param>
    private void SetUserLanguage(
      GlobalState       owner,
      ExecutionOptions? executionOptions,
      String            culture)
    {
      string currentLanguageCode =
        DataContext.Current.ConnectionManager.
          GetLanguageCode(
            owner,
            executionOptions
          );

      // Translations and thread cultures are only changed when the language actually differs.
      if (currentLanguageCode != culture)
      {
        DataContext.Current.ConnectionManager.SetLanguageCode(
          owner,
          executionOptions,
          culture,
          "SetUserLanguage");

        SetUserLanguageRaw(owner, executionOptions);
      }
    }

    /// <summary>
    /// Sets both language on database level and translations.
    /// </summary>
    /// <param name="owner">Owner for the authentication operations.</param>
    /// <param name="executionOptions">Options influencing execution such as timeout and tracking.</param>
    private void SetUserLanguageRaw(
      GlobalState       owner,
      ExecutionOptions? executionOptions)
    {
      string whichLanguageCode = GetUserLanguage(owner, executionOptions);
      // The time is measured in a finally block, so it is traced even when loading throws.
      DateTime started = DateTime.UtcNow;

      String text;

      try
      {
        if (String.IsNullOrEmpty(whichLanguageCode))
        {
          throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgeniau001",
            "Language code missing for loading translations.",
            "Specify the language for which translations must be loaded.");
        }

        // The translation text is loaded and timed but not used further here.
        text = GetRawTranslationsForLanguage(whichLanguageCode);
      }
      finally
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          StringifyFormat.FormatSafe(
            "Getting default translations from resources took {0:N0} ms.",
            (DateTime.UtcNow - started).TotalMilliseconds),
          "itgeniau020");
      }

      // Otherwise differences occur between calls using a different thread, for instance by execution plan or a scheduled task.
      Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo(whichLanguageCode);
      // CultureInfo.GetCultureInfo throws for a name .NET does not recognize.
      Thread.CurrentThread.CurrentUICulture = CultureInfo.GetCultureInfo(whichLanguageCode);
    }

    /// <summary>
    /// Password for the Draritix Control database.
    /// </summary>
    private String password;

    /// <summary>
    /// Password for the Draritix Control database.
    /// </summary>
    public String Password
    {
      get
      {
        return password;
      }

      private set
      {
        password = value;
      }
    }

    /// <summary>
    /// Current session ID.
    /// </summary>
    public String SessionId
    {
      get
      {
        GlobalState owner = GlobalState.FromAspNetFramework(Draritix.Basics.Helpers.State.SessionId, nameof(SessionId));
        ExecutionOptions executionOptions = null;

        string draretro = Draritix.Basics.DraretroUtility.GetDraretro(owner, executionOptions);

        string iuid = IuidUtility.GetIuid(
            owner,
            executionOptions,
            null,
            DataContext.Current.ConnectionManager,
            draretro
          );

        var userExternalAddress =
          BaseSystemHelper.GetIpV6AddressUserExternal(
            owner,
            executionOptions,
            DataContext.Current.ConnectionManager,
            draretro,
            iuid
          );

        // The external address is only checked for presence. The session ID itself comes from the
        // connection manager.
        if (userExternalAddress == null)
        {
          throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgeniau002",
            "Could not establish session ID due to missing address information.");
        }

        return DataContext.Current.ConnectionManager.SessionId;
      }
    }

    /// <summary>
    /// Lock so only one thread updates the privileges on logon.
    /// </summary>
    private static readonly object DatabasePrivilegesWriteLock = new object();

    #endregion
  }
}
