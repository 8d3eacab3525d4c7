using System;
using System.DirectoryServices;
using System.Text;

using Draritix.Basics;
using Draritix.Data.Messages;
using Draritix.Data.Providers;
using MessageCodes = Draritix.Data.Windows.Messages.MessageCodes;

namespace Draritix.Data.Windows.Providers.Ldap
{
  /// <summary>
  /// Data provider that validates a logon name and password against an LDAP directory, keeps the
  /// user's common name and mail address, and serves the signed-in user as a one-row "usr" table;
  /// other tables go to the base provider.
  /// </summary>
  public class LdapProvider : GenericServiceDataProvider
  {
    private        string ldapServer;
    private const  string MainCatalogName = "LDAP";

    private readonly string documentation;
    private readonly string platformTechnicalDocumentationUrl;

    private readonly string defaultPassword;
    private readonly string defaultUserLogonCode;

    private readonly Editability userLogonCodeMode;
    private readonly Editability passwordMode;

    private readonly string passwordLabel;
    private readonly string userLogonCodeLabel;

    private readonly string iconResourceName16;
    private readonly string passwordHint;
    private readonly string userLogonCodeHint;
    private readonly string iconResourceName32;
    private readonly string downloadImplementationUrl;

    #region Constructor.

    /// <summary>
    ///   Initializes an instance of the LDAP database provider.
    /// </summary>
    /// <param name="owner">
    ///   Owning state.
    /// </param>
    /// <param name="executionOptions">
    ///   Execution options for the current execution.
    /// </param>
    /// <param name="sqlExecutionStep"/>
    public LdapProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
      : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    #endregion Constructor.

    /// <summary>
    ///   Main catalog.
    /// </summary>
    protected override string MainCatalog => MainCatalogName;

    /// <summary>
    ///   Categories the provider belongs to.
    /// </summary>
    public override string MainCategory => "Cloud";

    /// <summary>
    /// Gets or sets the LDAP server.
    /// </summary>
    /// <value>
    /// The LDAP server.
    /// </value>
    public string LdapServer
    {
      get => ldapServer;

      private set
      {
        ldapServer = value;

        // Normalize a lower case ldap prefix.

        if (!string.IsNullOrEmpty(ldapServer)
            && ldapServer.StartsWith("ldap"))
        {
          // ReSharper disable once StringLiteralTypo
          ldapServer = "LDAP" + ldapServer.Substring(4);
        }
      }
    }

    /// <summary>
    /// LDAP account used in place of the logon code "system"; empty or null disables that
    /// replacement.
    /// </summary>
    private string SystemUser { get; set; }

    #region Overrides of DataProvider

    /// <summary>
    ///   The possible attributes of this data provider.
    /// </summary>
    /// <returns>
    ///   Enumeration with possible attributes.
    /// </returns>
    public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
      ProviderAttributes result = new ProviderAttributes();

      // Both attributes are read and written through the getter and setter delegates below, so the
      // values live in this instance and not in the attribute object.
      result.Add(
        owner,
        executionOptions,
        new ProviderAttribute<string>(
          owner,
          executionOptions,
          sqlExecutionStep,
          typeof(LdapProvider),
          "server",
          null,
          "{res:fenladex_pae_ldap_server_desc}",
          null,
          null,
          GetLdapServer,
          SetLdapServer,
          false,
          true,
          true,
          false,
          ProviderAttributeValueDisplaySecurityLevel.Show));

      result.Add(
        owner,
        executionOptions,
        new ProviderAttribute<string>(
          owner,
          executionOptions,
          sqlExecutionStep,
          typeof(LdapProvider),
          "system-user",
          null,
          "{res:fenladex_pae_ldap_system_user_desc}",
          null,
          null,
          GetSystemUser,
          SetSystemUser,
          false,
          true,
          true,
          false,
          ProviderAttributeValueDisplaySecurityLevel.Show));

      return result;
    }

    /// <summary>
    ///   Gets information about the current user in the owning state.
    /// </summary>
    /// <param name="owner">
    ///   Global options state for the owner.
    /// </param>
    /// <param name="executionOptions">
    ///   Execution options for the current execution.
    /// </param>
    /// <returns>
    ///   User information.
    /// </returns>
    public override UserInformation GetUserInformation(GlobalState owner, ExecutionOptions executionOptions)
    {
      return userInfo;
    }

    /// <summary>
    ///   Name of the provider.
    /// </summary>
    public override string Name => "Ldap";

    /// <summary>
    ///   Display name of the provider.
    /// </summary>
    public override string DisplayName => "{res:fenladex_ldap}";

    /// <summary>
    ///   Short name of the provider.
    /// </summary>
    public override string ShortName => shortName;
    private readonly string shortName = "ldap";

    /// <summary>
    ///   Abbreviation for the provider.
    /// </summary>
    public override string Abbreviation => "ldp";

    /// <summary>
    ///   Description of the provider.
    /// </summary>
    public override string Description => "{res:fenladex_ldap_provider_description_text}";

    /// <summary>
    ///   Documentation of the provider.
    /// </summary>
    public override string Documentation => documentation;

    /// <summary>
    ///   Technical documentation of the platform.
    /// </summary>
    public override string PlatformTechnicalDocumentationURL => platformTechnicalDocumentationUrl;

    /// <summary>
    ///   Default constant for user logon code which may be been overruled.
    /// </summary>
    public override string DefaultUserLogonCode => defaultUserLogonCode;

    /// <summary>
    ///   Default constant for user password which may be been overruled.
    /// </summary>
    public override string DefaultPassword => defaultPassword;

    /// <summary>
    ///   Editability of user logon code.
    /// </summary>
    public override Editability UserLogonCodeMode => userLogonCodeMode;

    /// <summary>
    ///   Editability of password.
    /// </summary>
    public override Editability PasswordMode => passwordMode;

    /// <summary>
    ///   Default ID to use for this provider if no connection ID is set.
    /// </summary>
    public override Guid DefaultConnectionId => defaultConnectionId;
    private readonly Guid defaultConnectionId = new Guid("08B90EE3-A54D-4F0E-B13B-85DF8387CF62");

    /// <summary>
    ///   Discovery group ID to use for this provider.
    /// </summary>
    // ReSharper disable once StaticMemberInGenericType
    public static Guid DiscoveryGroupId => discoveryGroupId;
    private static readonly Guid discoveryGroupId = new Guid("0BF056D0-F9EE-4B3E-8812-13138530F37E");

    /// <summary>
    ///   Label of the user logon code.
    /// </summary>
    public override string UserLogOnCodeLabel => userLogonCodeLabel;

    /// <summary>
    ///   Label of the password.
    /// </summary>
    public override string PasswordLabel => passwordLabel;

    /// <summary>
    ///   Default hint to use for a password.
    /// </summary>
    public override string PasswordHint => passwordHint;

    /// <summary>
    ///   Name of the icon resource to use for this provider.
    /// </summary>
    public override string IconResourceName16 => iconResourceName16;

    /// <summary>
    ///   Name of the 32x32-pixel icon resource to use for this provider.
    /// </summary>
    public override string IconResourceName32 => iconResourceName32;

    /// <summary>
    ///   Default hint for user logon code.
    /// </summary>
    public override string UserLogonCodeHint => userLogonCodeHint;

    /// <summary>
    ///   Default documentation to use for this provider.
    /// </summary>
    public override string DocumentationURL => documentationUrl;
    private readonly string documentationUrl;

    /// <summary>
    ///   Developer documentation for implementing this provider.
    /// </summary>
    public override string DownloadImplementationURL => downloadImplementationUrl;

    /// <summary>
    ///   May this provider be used in a production situation?
    /// </summary>
    public override bool IsProductionUseAllowed => true;

    /// <summary>
    ///   Is this provider a public data source?
    /// </summary>
    public override bool IsPublicDataSource => false;

    /// <summary>
    ///   Is the current configuration open source and world-visible?
    /// </summary>
    public override bool IsCommunityEdition => false;

    /// <summary>
    ///   Is the amount of joins required for the amount of sources when at least two have influence to be counted?
    /// </summary>
    public override bool IsInfluencerMaximumNumberOfJoins => true;

    /// <summary>
    /// Gets a value indicating whether data model is static.
    /// </summary>
    /// <value>
    /// <c>true</c> if data model is static; otherwise, <c>false</c>.
    /// </value>
    public override bool IsDataModelStatic => true;

    /// <summary>
    ///   Executes an action.
    /// </summary>
    /// <param name="owner">
    ///   Global options state for the owner.
    /// </param>
    /// <param name="executionOptions">
    ///   Execution options for the current execution.
    /// </param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="action">
    ///   Action to execute.
    /// </param>
    /// <param name="parameters">
    ///   To use as parameters.
    /// </param>
    /// <param name="callSafeNameOverrule"></param>
    /// <returns>
    ///   Action execution results.
    /// </returns>
    public override (ActionResultStatus, long) ExecuteAction(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string action, ParameterList parameters, string callSafeNameOverrule = null)
    {
      // Only this action name is handled; any other action falls through and reports Incapable
      // with -1 updates.
      if (action == "RestrictedAccessLogOn")
      {
        string useCode = null;
        string password = null;

        // The logon code and the password are read whenever a parameter list is given; a value
        // that is missing stays null and the logon fails in the directory bind.
        if (parameters != null)
        {
          var dbd = parameters.GetValueOrDefault(owner, executionOptions, "USERLOGONCODE");

          useCode = DataBasicUtility.ConvertToString(owner, executionOptions, dbd);
        }

        if (parameters != null)
        {
          var dbd = parameters.GetValueOrDefault(owner, executionOptions, "PASSWORD");

          password = DataBasicUtility.ConvertToString(owner, executionOptions, dbd);
        }

        // A false result means the bind worked but no account matched the logon code, which is
        // reported as a validation error naming the code; a bind failure is raised inside
        // LdapLogOn instead.
        var result = LdapLogOn(owner, executionOptions, useCode, password);

        if (result)
        {
          // ReSharper disable once RedundantArgumentDefaultValue
          return (ActionResultStatus.Successful, 1);
        }
        else
        {
          throw
            new ValidationException(
              owner,
              executionOptions,
              MessageCodes.itgenlpr001,
              $"{((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lpr001_user_message").FormatSafe(useCode)}");
        }
      }

      // ReSharper disable once RedundantArgumentDefaultValue
      return (ActionResultStatus.Incapable, -1);
    }

    /// <summary>
    /// Fetches the internal.
    /// </summary>
    /// <param name="owner">The owner.</param>
    /// <param name="executionOptions"></param>
    /// <param name="sqlExecutionStep"></param>
    /// <param name="entityFields">The entity fields.</param>
    /// <param name="queryObject">The query object.</param>
    /// <param name="parameters">The parameters.</param>
    /// <param name="fetchSingle">if set to <c>true</c> [fetch single].</param>
    /// <param name="fetchCountFirst">if set to <c>true</c> [fetch count first].</param>
    /// <param name="pagingSteps">The paging steps.</param>
    /// <param name="fetchCount"></param>
    /// <returns></returns>
    protected override (ActionResultStatus, ResultSet, long) FetchInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameters, bool fetchSingle, bool fetchCountFirst, int pagingSteps, bool fetchCount)
    {
      if (entityFields == null)
      {
        throw
          new DraritixSystemException(
            owner,
            executionOptions,
            MessageCodes.itgenlpr004,
            "The list of fields to retrieve is missing.");
      }

      // The license check runs before any data is built, so an unlicensed select fails even for
      // the "usr" table.
      if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, LicenseModules.DraritixSqlSelect)
          && LicenseUtility.DoesSelectRequireLicense(owner, executionOptions, entityFields.GetFullQualifiedName(owner, executionOptions)))
      {
        throw
          new DraritixLicenceException(
            owner,
            executionOptions,
            MessageCodes.itgenlic311,
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic311_user_message"),
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic311_hint"));
      }

      if (queryObject == null)
      {
        queryObject = new QueryObject();
      }

      var pool = executionOptions.GetSparseArrayObjectPool();

      // The "usr" table is answered locally: one row, with columns in the requested field order
      // and no query or paging applied.
      if (entityFields is { TableShortKey: not null }
          && entityFields.TableShortKey == "usr")
      {
        ResultSet usr = new ResultSet(owner, executionOptions, Manager, MessageCodes.itgenlpr016, QueryTreeType.InternalProvider, entityFields.Count, 1);

        // The row has room for every requested field; fields not recognised below stay null.
        ISparseArray row = SparseArray.CreateWithPooling(owner, executionOptions, 3, entityFields.Count, pool);

        foreach (DatabaseColumn dbc in entityFields.Values)
        {
          usr.Fields.Add(dbc);

          object value;

          switch (dbc.Name)
          {
            case  "usr_id":
              // The identifier is always 1, since only the signed-in user is ever returned.
              value = decimal.One;
              break;

            case "usr_logon_code":
              value = GetUserLogOnCode(owner, executionOptions);
              break;

            case "usr_name":
              // Null before a successful logon, because userInfo is only set by LdapLogOn.
              value = GetUserInformation(owner, executionOptions)?.FullName;
              break;

            default:
              value = null;
              break;
          }

          // Fields.Count was just incremented by the Add above, so Count - 1 is the index of the
          // current column; with three fields the values land at 0, 1 and 2.
          row[usr.Fields.Count - 1] = value;
        }

        usr.Data.Add(row);

        long recordsAffected = usr.Data.Count;

        // ReSharper disable once RedundantArgumentDefaultValue
        return (ActionResultStatus.Successful, usr, recordsAffected);
      }

      return base.FetchInternal(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, fetchSingle, fetchCountFirst, pagingSteps, fetchCount);
    }

    /// <summary>
    /// Performs an LDAP log on.
    /// </summary>
    /// <param name="owner">The owner.</param>
    /// <param name="executionOptions"></param>
    /// <param name="userLogonCode">The current user logon code.</param>
    /// <param name="password">The current password.</param>
    /// <returns>
    ///   When the current user/password combination is valid, <c>true</c>; otherwise <c>false.</c>
    /// </returns>
    private bool LdapLogOn(GlobalState owner, ExecutionOptions executionOptions, string userLogonCode, string password)
    {
      // The comparison is case sensitive and ordinal, so only the exact lower case "system" is
      // replaced.
      if (string.Equals("system", userLogonCode)
          && !string.IsNullOrEmpty(SystemUser))
      {
        DraritixTrace.WriteLine(owner, executionOptions, "Replacing system user with LDAP user '{0}'.".FormatSafe(SystemUser), MessageCodes.itgenlpr007, null, null, null, null, LoggingLevel.Debug);

        userLogonCode = SystemUser;
      }

      // The directory entry binds with the supplied credentials, so the password check is the bind
      // itself.
      DirectoryEntry entry = new DirectoryEntry(LdapServer, userLogonCode, password);

      try
      {
        // ReSharper disable once UnusedVariable
        object nativeObject = entry.NativeObject;

        DirectorySearcher directorySearcher =
          new DirectorySearcher(entry)
          {
            Filter = "(SAMAccountName=" + EscapeLdapFilterValue(userLogonCode) + ")",
            PropertiesToLoad = {"cn", "mail"}
          };

        SearchResult searchResult = directorySearcher.FindOne();

        if (searchResult == null)
        {
          return false;
        }

        ResultPropertyValueCollection commonNames = searchResult.Properties["cn"];

        string fullName;

        // The logon code is stored only when the account has a common name; otherwise the user
        // information carries whatever logon code was set before.
        if (commonNames != null && commonNames.Count > 0)
        {
          SetUserLogOnCode(owner, executionOptions, userLogonCode);

          fullName = Convert.ToString(commonNames[0]);
        }
        else
        {
          fullName = null;
        }

        ResultPropertyValueCollection mails = searchResult.Properties["mail"];

        // Only the first mail value is kept when the account has several.
        var mail = mails != null
                   && mails.Count > 0
                     ? Convert.ToString(mails[0])
                     : null;

        userInfo =
          new UserInformation(owner, executionOptions, fullName, GetUserLogOnCode(owner, executionOptions), GetUserLanguageCode(owner, executionOptions))
          {
            EmailAddress = mail
          };
      }
      catch (Exception e)
      {
        // Any failure, including one from the search, clears the stored logon code and user
        // information so no earlier user stays signed in.
        SetUserLogOnCode(owner, executionOptions, null);
        userInfo = null;

        throw
          new ValidationException(
            owner,
            executionOptions,
            MessageCodes.itgenlpr002,
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lpr002_user_message"),
            null,
            null,
            null,
            e);
      }

      return true;
    }

    /// <summary>
    /// Escapes a value for use inside an LDAP search filter.
    /// </summary>
    /// <param name="value">The value to escape.</param>
    /// <returns>The escaped value.</returns>
    private static string EscapeLdapFilterValue(string value)
    {
      // Null or empty input is returned unchanged, giving the filter "(SAMAccountName=)".
      if (string.IsNullOrEmpty(value))
      {
        return value;
      }

      // Each special character becomes a backslash and two hex digits, for example "a*b" becomes
      // "a\2ab"; the backslash itself is escaped the same way so existing backslashes are never
      // read as escapes.
      StringBuilder escaped = new StringBuilder(value.Length);

      foreach (char character in value)
      {
        switch (character)
        {
          case '\\':
            escaped.Append("\\5c");
            break;

          case '*':
            escaped.Append("\\2a");
            break;

          case '(':
            escaped.Append("\\28");
            break;

          case ')':
            escaped.Append("\\29");
            break;

          case '\0':
            escaped.Append("\\00");
            break;

          default:
            escaped.Append(character);
            break;
        }
      }

      return escaped.ToString();
    }

    private string GetLdapServer(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
      return LdapServer;
    }

    private void SetLdapServer(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, string value)
    {
      LdapServer = value;
    }

    private string GetSystemUser(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
    {
      return SystemUser;
    }

    private void SetSystemUser(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, string value)
    {
      SystemUser = value;
    }

    /// <summary>
    /// Set only by LdapLogOn: filled on success, cleared on failure, and returned as is by
    /// GetUserInformation.
    /// </summary>
    protected UserInformation userInfo;
    #endregion Overrides of DataProvider
  }
}
