/*
 * Implements the ODBC data provider on top of AnsiSqlProviderBase, with OdbcFactory as its factory
 * and OdbcConnection as the native connection. Discover turns the ODBC data sources reported by
 * OdbcDataSources into one database group, and SetConnection checks that a connection string names
 * a DSN or driver, and on Windows that the driver is registered, before a connection is used.
 * RegisterDataContainerMetadata and GetObjectMetadata read tables, views and columns through the
 * ADO.NET schema collections, while BuildActionCommand rewrites named @ parameters into positional
 * markers. The login and close hooks attach and detach an InfoMessage handler that turns driver
 * notices into database messages. Many remaining members return fixed values, such as no
 * partitions, no supported functions, English as user language and a zero session offset.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Odbc;
using System.Linq;
using System.Text;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Odbc;

using Microsoft.Win32;

// ReSharper disable StringLiteralTypo
// ReSharper disable IdentifierTypo
// ReSharper disable CommentTypo
// ReSharper disable UnusedMember.Global
namespace Draritix.Data.Providers.Odbc;


/// <summary>
/// Provider for ODBC using the ADO.NET specification:
/// https://learn.microsoft.com/en-us/dotnet/framework/data/adonet/net-framework-data-providers#data-provider-for-odbc.
/// </summary>
public class OdbcProvider
  : AnsiSqlProviderBase
{
  #region Creation and initialization

  private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2023, 6, 19);
  private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2023, 6, 19);

  /// <summary>
  /// Static state used where no caller state is at hand: the InfoMessage handler and the cached
  /// default execution options below both run under this owner rather than the one passed to the
  /// provider.
  /// </summary>
  private static readonly GlobalState _owner = GlobalState.ForAuto(nameof(OdbcProvider), nameof(_owner));
  private const string DefaultPartitionName = "DEFAULT";

  /// <summary>
  /// Backing store for _executionOptions; it is passed by reference on each read of that property,
  /// so GetDefaultExecutionOptionsWithoutWaiting can fill or reuse it.
  /// </summary>
  private static ExecutionOptions _executionOptionsCache;

  /// <summary>
  /// Creates a new ODBC provider.
  /// </summary>
  /// <param name="owner">Connections made and services used are owned by this global state..</param>
  /// <param name="executionOptions">Options to use during execution.</param>
  /// <param name="sqlExecutionStep">The SQL statement to be executed.</param>
  /// <remarks>
  /// This factory is usually called by the ExecutionPlan class which is used by the RemoteDatabaseProvider class.
  /// </remarks>
  public OdbcProvider(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep
  )
    : base(owner, executionOptions, sqlExecutionStep)
  {
  }

  #endregion Creation and initialization

  /// <summary>
  /// Default execution options without waiting.
  /// </summary>
  private static ExecutionOptions _executionOptions =>
    ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(
      _owner, ref _executionOptionsCache
    );

  public override SessionIOProtocol GetSessionIOProtocol(
    GlobalState owner,
    ExecutionOptions executionOptions,
    string? url
  )
  {
    // All three arguments are ignored; the protocol kind and form stay Unknown and Other, and only
    // the host name is taken from the current connection settings through GetConnectionHostName.
    return
      new SessionIOProtocol(
        SessionIOProtocolKind.Unknown,
        SessionIOProtocolForm.Other,
        GetConnectionHostName()
      );
  }

  #region Discovery

  /// <summary>
  /// The discovery group GUID.
  /// </summary>
  public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupMicrosoftOdbcDefaultId;

  /// <summary>
  /// User-friendly name on the discovery group.
  /// </summary>
  public override string? DiscoveryGroupName => "Microsoft ODBC";

  /// <summary>
  /// Sort value on discovery group.
  /// </summary>
  public override int DiscoveryGroupSortingOrder => 9400;

  /// <summary>
  /// Icon for database group.
  /// </summary>
  public override string DiscoveryGroupIconResourceName16 => "odbc_16.png";

  /// <summary>
  /// Icon for database group.
  /// </summary>
  public override string DiscoveryGroupIconResourceName32 => "odbc_32.png";


  /// <summary>
  /// Sort order used in auto discovery.
  /// </summary>
  public override int DiscoveryDatabaseSortingOrder => 2060;

  /// <summary>
  /// Discovery of ODBC data sources.
  /// </summary>
  /// <remarks>
  /// https://learn.microsoft.com/en-us/dotnet/framework/data/adonet/dsns-and-drivers
  /// </remarks>
  public override SerializableDatabaseGroup[] Discover(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep
  )
  {
    // Any failure is tagged with the provider name "Odbc" in its Data before it is rethrown, both
    // per data source inside the loop and here for everything else, such as a failure in
    // GetOdbcDataSources.
    try
    {
      // Collects one SerializableDatabase per ODBC data source; the collection becomes the member
      // list of the single group returned at the end.
      var result = new ObservableCollection<SerializableDatabase>();

      // Cancellation is checked once before the data source lookup and again before each data
      // source is turned into a database.
      executionOptions.CancellationToken.ThrowIfCancellationRequested();

      // Key holds the data sources found, Value the exceptions met while enumerating them; those
      // exceptions are only logged further down and do not stop discovery.
      var odbcDataSourcesErrors = GetOdbcDataSources(owner, executionOptions);

      // Sorting order of the first discovered database; it grows by 10 per database, so three data
      // sources get 2060, 2070 and 2080 in the order GetOdbcDataSources lists them.
      var priority = DiscoveryDatabaseSortingOrder;
      // Passed to the SerializableDatabase constructor as the setting that hides advanced settings
      // for discovered ODBC databases.
      const bool odbcShowAdvancedSettings = false;

      foreach (var odbcDataSource in odbcDataSourcesErrors.Key)
      {
        executionOptions.CancellationToken.ThrowIfCancellationRequested();

        try
        {
          // Seed for the database id, built from the data source's connection string, so a
          // connection string "DSN=Sales" gives the seed "odbc-DSN=Sales" and the id depends only
          // on that text and the Draritix namespace.
          var odbcConnectionStringSeed = $"odbc-{odbcDataSource.OdbcConnectionString}";

          // No logon code or password hints are offered for discovered databases; the data
          // container below also marks both logon code and password as never editable.
          const string userLogOnCodeHint = null;
          const string passwordHint = null;

          // A data source without a connection name throws here, and the per-item catch rethrows
          // it, so one unnamed data source aborts the whole discovery instead of being skipped.
          var result2 =
            new SerializableDatabase(
              owner,
              executionOptions,
              GuidUtility.Create(owner, executionOptions, GuidUtility.DraritixNamespace, odbcConnectionStringSeed),
              odbcDataSource.ConnectionName ?? throw new DraritixSystemException(
                owner, executionOptions, "itgenode048", "Missing connection name."
              ),
              odbcDataSource.ConnectionDescription,
              null, // parent
              priority,
              AuthenticationMode.Default,
              AuthenticationMode.Default,
              false,
              false,
              new List<DataContainer>
              {
                new SerializableDataContainer(
                  owner,
                  executionOptions,
                  10,
                  Name,
                  odbcDataSource.OdbcConnectionString,
                  true,
                  false,
                  null,
                  null,
                  Editability.Never,
                  Editability.Never,
                  null,
                  userLogOnCodeHint,
                  null,
                  passwordHint
                )
              },
              null,
              null,
              null,
              null,
              IconResourceName16,
              odbcShowAdvancedSettings,
              null,
              null,
              SerializableDefinedDatabases.GetDiscoverySettingsFileNamePath(owner, executionOptions)
            );

          // The sorting order is only advanced after a database was added, so priorities stay
          // consecutive in steps of 10 with no gaps.
          result.Add(result2);

          priority += 10;
        }
        catch (Exception ex)
        {
          // Marks the exception as coming from the ODBC provider before rethrowing, so callers can
          // tell which provider failed during discovery.
          ex.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-exception-over-web-provider-name",
            "Odbc",
            false
          );

          throw;
        }
      }

      // Enumeration errors are reported as warnings only; the databases that were found are still
      // returned.
      var exceptions = odbcDataSourcesErrors.Value;

      // The null check covers a result whose Value list was not set.
      if (exceptions != null && exceptions.Any())
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          "Ignore ODBC discovery exceptions:",
          "itgenode038",
          LoggingLevel.Warning
        );

        // Zero-based index written into each warning, so the first exception logs as "Exception
        // #0", the second as "Exception #1", and so on.
        var exceptionIndex = 0;

        foreach (var exception in exceptions)
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Exception #{exceptionIndex:N0}: {exception}",
            "itgenode039",
            LoggingLevel.Warning,
            null,
            null,
            null,
            exceptionIndex
          );

          exceptionIndex++;
        }
      }

      // Wraps every discovered database in one group carrying the ODBC group id, name, sorting
      // order, description and icons defined by this class.
      var result3 =
        new SerializableDatabaseGroup(
          owner,
          executionOptions,
          DiscoveryGroupId,
          DiscoveryGroupName,
          DiscoveryGroupSortingOrder,
          null,
          null,
          Description,
          DiscoveryGroupIconResourceName16,
          DiscoveryGroupIconResourceName32,
          result
        );

      // Always a single group, even when no data sources were found; the group then holds an empty
      // database list.
      return new SerializableDatabaseGroup[] { result3 };
    }
    catch (Exception ex)
    {
      // Same tagging as in the loop, for failures outside the per-data-source block.
      ex.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-exception-over-web-provider-name",
        "Odbc",
        false
      );

      throw;
    }
  }

  #endregion Discovery

  #region Properties

  /// <summary>
  /// Name of the connector.
  /// </summary>
  public override string Name => "Odbc";

  /// <inheritdoc />
  public override string DisplayName => "ODBC";

  /// <inheritdoc />
  public override string? ShortName => "odbc";

  /// <inheritdoc />
#pragma warning disable

  public override string Abbreviation => "odb";
#pragma warning restore

  /// <inheritdoc />
  public override string? Description => "{res:fenladex_odbc_provider_description_text}";

  /// <inheritdoc />
  public override string? Documentation => null;

  #region URLs

  /// <inheritdoc />
  public override string? PlatformTechnicalDocumentationURL => null;

  /// <inheritdoc />
  public override string? PlatformTechnicalSupportEmailAddress => null;

  /// <inheritdoc />
  public override string? PlatformTechnicalSupportUrl => null;

  /// <inheritdoc />
  public override string? PlatformTechnicalSupportPhoneNumber => null;

  /// <inheritdoc />
  public override string? PlatformTechnicalSupportDiscordCommunity => null;

  /// <inheritdoc />
  public override string? PlatformFunctionalDocumentationURL => null;

  /// <inheritdoc />
  public override string? PlatformFunctionalSupportEmailAddress => null;

  /// <inheritdoc />
  public override string? PlatformFunctionalSupportUrl => null;

  /// <inheritdoc />
  public override string? PlatformFunctionalSupportPhoneNumber => null;

  /// <inheritdoc />
  public override string? PlatformFunctionalSupportDiscordCommunity => null;

  /// <inheritdoc />
  public override string? PlatformMarketplaceUrl => null;

  #endregion URLs

  /// <inheritdoc />
  public override string? DefaultUserLogonCode => null;

  /// <inheritdoc />
  public override string? DefaultPassword => null;

  /// <inheritdoc />
  public override Editability UserLogonCodeMode => Editability.Never;

  /// <inheritdoc />
  public override Editability PasswordMode => Editability.Never;

  /// <inheritdoc />
  public override Guid DefaultConnectionId => Guid.Parse("39214133-649F-4519-A57E-826461D41E4C");

  /// <inheritdoc />
  public override string? UserLogOnCodeLabel => null;

  /// <inheritdoc />
  public override string? PasswordLabel => null;

  /// <inheritdoc />
  public override string? PasswordHint => null;

  /// <inheritdoc />
  public override string? IconResourceName16 => "odbc_16.png";

  /// <inheritdoc />
  public override string? IconResourceName32 => "odbc_32.png";

  /// <inheritdoc />
  public override string? UserLogonCodeHint => null;

  /// <inheritdoc />
  public override string? DocumentationURL => null;

  /// <inheritdoc />
  public override string? DownloadImplementationURL => null;

  /// <inheritdoc />
  public override bool IsProductionUseAllowed => true;

  /// <inheritdoc />
  public override bool IsPublicDataSource => false;

  /// <inheritdoc />
  public override bool IsCommunityEdition => false;

  /// <inheritdoc />
  public override bool IsInfluencerMaximumNumberOfJoins => true;

  /// <inheritdoc />
  protected override string[] AllowedUserLogonCodeConnectionStringAttributes => new[]
  {
    "Uid",
    "User ID"
  };

  /// <inheritdoc />
  protected override string[] AllowedPasswordConnectionStringAttributes => new[]
  {
    "Pwd",
    "Password"
  };

  /// <inheritdoc/>
  protected override int IndexEntryMaxBytes => 768;

  /// <summary>
  /// The parameter prefix character when using ODBC, the @ character.
  /// </summary>
  public override char SqlPrefixParameter => '@';

  /// <summary>
  /// The character that represents the like wildcard for ODBC, the %.
  /// </summary>
  public override char SqlLikeWildcardCharacter => '%';

  /// <summary>
  /// The symbol for the virtual index column, which is bribetra$idx$.
  /// </summary>
  public override string VirtualIndexColumnName => "bribetra$idx$";

  protected override string GetSqlPrefixDelete(
    GlobalState owner,
    ExecutionOptions executionOptions,
    QueryObject queryObject
  )
  {
    // The query object is ignored; every delete statement built for ODBC starts with this fixed
    // prefix.
    return "delete from";
  }

  /// <inheritdoc />
  public override string? ProviderInvariantName => "System.Data.Odbc";

  /// <inheritdoc />
  public override string ProviderFactoryTypeName => "System.Data.OdbcFactory";

  /// <inheritdoc />
  public override string AssemblyFullName => "System.Data, Culture=neutral, PublicKeyToken=b77a5c561934e089";

  /// <inheritdoc />
  public override string AssemblyName => "System.Data";

  /// <inheritdoc />
  public override string ProviderFriendlyName => ".NET Data Provider for ODBC";

  /// <inheritdoc />
  public override string ProviderDescription => ".NET Data Provider for ODBC";

  #endregion Properties

  /// <summary>
  /// Returns the DbProviderFactory.
  /// </summary>
  /// <param name="owner">Provider must belong to.</param>
  /// <param name="executionOptions">Options to use during execution.</param>
  /// <param name="sqlExecutionStep">SQL execution step.</param>
  /// <returns>The ODBC provider factory.</returns>
  protected override System.Data.Common.DbProviderFactory GetDbFactoryUncached(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep
  )
  {
    // All arguments are ignored; the shared OdbcFactory singleton is returned on each call.
    return System.Data.Odbc.OdbcFactory.Instance;
  }

  /// <summary>
  /// Characters stripped from both ends of the driver name, so "{SQL Server}" becomes "SQL Server"
  /// before the registry lookup.
  /// </summary>
  private static readonly char[] DriverNameBraces = { '{', '}' };

  /// <summary>
  /// Sets the connection using the given connection string.
  /// </summary>
  /// <param name="owner">Provider must belong to.</param>
  /// <param name="executionOptions">Options to use during execution.</param>
  /// <param name="database">Database with the connection strings.</param>
  /// <param name="connectionSettings">Specific connection settings to apply, including the database.</param>
  /// <returns>True when the connection string was set.</returns>
  protected override bool SetConnection(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SerializableDatabase database,
    SerializableDataContainer connectionSettings
  )
  {
    // The base class applies the connection settings first; the checks below only validate the
    // ODBC connection string and never change it.
    base.SetConnection(owner, executionOptions, database, connectionSettings);

    // Parses the connection string so DSN and driver can be read by keyword, whatever their order
    // or spacing in the text.
    var csb = new global::System.Data.Odbc.OdbcConnectionStringBuilder(connectionSettings.ConnectionString);

    var dsn = csb.Dsn;
    var driver = csb.Driver.Trim(DriverNameBraces); // The driver name may be enclosed in braces.

    // A connection string needs at least one of DSN or driver; with neither, the validation error
    // names the database by its label.
    if (
      string.IsNullOrEmpty(dsn)
      && string.IsNullOrEmpty(driver)
    )
    {
      throw new ValidationException(
        owner,
        executionOptions,
        "itgenode047",
        ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_ode047_msg"),
        null,
        null,
        database.Label
      );
    }

    // The driver is looked up in the registry, which only Windows has (as in the discovery of
    // OdbcDataSources); elsewhere the driver manager (unixODBC) reports a missing driver on connect.
    if (!OperatingSystem.IsWindows())
    {
      return true;
    }

    // On Windows the driver must be found in the registry; a data source without a registered
    // driver fails here rather than at connect time.
    var dataSources = new OdbcDataSources(Manager);

#pragma warning disable CA1416
    // A 64-bit process looks in the 64-bit registry view first; a 32-bit process skips that view
    // and starts with null.
    var driverInfo =
      Environment.Is64BitProcess
        ? dataSources.GetDriverInfo(owner, executionOptions, driver, RegistryView.Registry64, database.Name, dsn)
        : null;

    // Falls back to the 32-bit registry view when the 64-bit lookup found nothing or was skipped,
    // so a driver registered only for 32-bit processes is still found by a 64-bit process.
    driverInfo ??= dataSources.GetDriverInfo(owner, executionOptions, driver, RegistryView.Registry32, database.Name, dsn);
#pragma warning restore CA1416

    // Only a registered driver is version-checked; an unregistered driver fails in the else branch
    // below.
    if (driverInfo != null)
    {
      // The version check applies only to drivers whose DLL path ends in "odbcjt32.dll"; EndsWith
      // with a string argument is case-sensitive, so only that lowercase spelling matches.
      if (
        !string.IsNullOrEmpty(driverInfo.DsnDllDriver)
        && driverInfo.DsnDllDriver.EndsWith("odbcjt32.dll")
      )
      {
        // Check version
        if (
          driverInfo.DsnDllDriverVersionInfo is { FileMajorPart: < 14 }
        )
        {
          // Raised when the driver DLL's file major version is below 14, e.g. version 12 fails and
          // version 16 passes; when no version info is available the pattern does not match and
          // the check passes.
          throw new ValidationException(
            owner,
            executionOptions,
            "itgenode004",
            StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ode004_user_message_par1"), database.Name),
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ode004_hint")
          );
        }
      }
    }
    else
    {
      // Raised when neither registry view knows the driver, with the database name in the user
      // message and a separate translated hint.
      throw new DraritixSqlException(
        owner,
        executionOptions,
        "itgenode005",
        StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ode005_user_message_par1"), database.Name), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ode005_hint")
      );
    }

    // Reaching this line means every check passed; failures throw instead of returning false.
    return true;
  }

  public override bool OnAfterPooledConnectionLogin(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IConnection connection
  )
  {
    // Only an OdbcConnection gets the handler; any other native connection type is passed to the
    // base unchanged.
    if (GetNativeDatabaseConnection(
          owner,
          executionOptions,
          sqlExecutionStep,
          connection
        ) is OdbcConnection sqlConnection
    )
    {
      // Subscribes this provider's handler so driver info messages become database messages;
      // OnBeforeClose removes the same handler, so both hooks must stay paired when either is
      // changed.
      sqlConnection.InfoMessage += ConnectionOnInfoMessage;
    }

    // The handler is attached before the base login hook runs, so messages raised during that hook
    // are already captured.
    return base.OnAfterPooledConnectionLogin(
      owner,
      executionOptions,
      sqlExecutionStep,
      connection
    );
  }

  public override void OnBeforeClose(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IConnection connection
  )
  {
    // The base close hook runs first, while the handler is still attached, and only then is the
    // handler removed.
    base.OnBeforeClose(owner, executionOptions, sqlExecutionStep, connection);

    if (GetNativeDatabaseConnection(
          owner,
          executionOptions,
          sqlExecutionStep,
          connection
        ) is OdbcConnection sqlConnection
    )
    {
      // Removing the handler drops the connection's delegate reference to this provider instance.
      sqlConnection.InfoMessage -= ConnectionOnInfoMessage;
    }
  }


  /// <summary>
  /// Runs on the driver's InfoMessage event, which carries no caller state, so the static _owner
  /// and the cached default execution options are used for every message.
  /// </summary>
  private void ConnectionOnInfoMessage(
    object sender,
    OdbcInfoMessageEventArgs e
  )
  {
    // Tolerates null event arguments and a null error collection by registering nothing.
    if (
      e?.Errors != null
    )
    {
      // Each error in the collection becomes its own notification, so one event with three errors
      // registers three messages.
      foreach (OdbcError error in e.Errors)
      {
        // Keeps the driver's source, SQL state and message text; every entry is recorded as a
        // notification, whatever its severity in the driver.
        var message =
          new DatabaseMessage(
            _owner,
            _executionOptions,
            DatabaseMessageType.Notification,
            error.Source,
            error.SQLState,
            error.Message
          );

        RegisterDatabaseMessage(
          _owner,
          _executionOptions,
          message
        );
      }
    }
  }

  /// <summary>
  /// Regex for a double-quoted identifier in which a doubled quote stands for one quote character;
  /// compared by value with the base field dataSourceQuotedIdentifierPattern below.
  /// </summary>
  private const string DoubleQuotedIdentifierPattern = "\"(([^\"]|\"\")*)\"";
  /// <summary>
  /// The same double-quote pattern with every quote preceded by a backslash; when the data source
  /// reports this form, identifiers are escaped with square brackets instead of quotes.
  /// </summary>
  private const string EscapedDoubleQuotedIdentifierPattern = "\\\"(([^\\\"]|\\\"\\\")*)\\\"";
  /// <summary>
  /// Regex for a back-tick quoted identifier in which a doubled back-tick stands for one back-tick.
  /// </summary>
  private const string BackTickQuotedIdentifierPattern = "`(([^`]|``)*)`";

  /// <summary>
  /// The underscore is the only non-alphanumeric character allowed in identifiers, both as first
  /// character and elsewhere.
  /// </summary>
  private static readonly char[] ExtraLegalFirstCharacters = { '_' };
  private static readonly char[] ExtraLegalCharacters = { '_' };

  /// <summary>
  /// Picks the opening escape character from the quoted identifier pattern the data source reports;
  /// a pattern other than the three known ones, or none, falls back to "[".
  /// </summary>
  protected override string EscapePrefixText =>
    dataSourceQuotedIdentifierPattern switch
    {
      DoubleQuotedIdentifierPattern => "\"",
      EscapedDoubleQuotedIdentifierPattern => "[",
      BackTickQuotedIdentifierPattern => "`",
#pragma warning disable CA2201
      _ => "["
#pragma warning restore CA2201
    };

  /// <summary>
  /// Closing counterpart of EscapePrefixText; both switches must list the same patterns so each
  /// opening character gets its matching closing one, e.g. "`" with "`" and "[" with "]".
  /// </summary>
  protected override string EscapePostfixText =>
    dataSourceQuotedIdentifierPattern switch
    {
      DoubleQuotedIdentifierPattern => "\"",
      EscapedDoubleQuotedIdentifierPattern => "]",
      BackTickQuotedIdentifierPattern => "`",
#pragma warning disable CA2201
      _ => "]"
#pragma warning restore CA2201
    };

  /// <summary>
  /// Identifier characters after the first: upper and lower case letters, digits and underscore.
  /// </summary>
  private static readonly HashSet<char> LegalSqlCharacters = new(
    GenericProvider.ALL_UPPERCASE_LETTERS
      .Concat(GenericProvider.ALL_LOWERCASE_LETTERS)
      .Concat(GenericProvider.ALL_DIGITS)
      .Concat(ExtraLegalCharacters
      ));

  /// <summary>
  /// Allowed first identifier characters: letters of both cases and underscore, but no digits, so
  /// "1abc" needs escaping while "_abc" does not.
  /// </summary>
  private static readonly HashSet<char> LegalSqlFirstCharacters = new(
    GenericProvider.ALL_UPPERCASE_LETTERS
      .Concat(GenericProvider.ALL_LOWERCASE_LETTERS)
      .Concat(ExtraLegalFirstCharacters
      ));

  private static readonly HashSet<char> LegalLowercaseSqlCharacters = new(
    GenericProvider.ALL_LOWERCASE_LETTERS
      .Concat(GenericProvider.ALL_DIGITS)
      .Concat(ExtraLegalCharacters
      ));

  private static readonly HashSet<char> LegalLowercaseSqlFirstCharacters = new(
    GenericProvider.ALL_LOWERCASE_LETTERS
      .Concat(ExtraLegalFirstCharacters
      ));

  private static readonly HashSet<char> LegalUppercaseSqlCharacters = new(
    GenericProvider.ALL_UPPERCASE_LETTERS
      .Concat(GenericProvider.ALL_LOWERCASE_LETTERS)
      .Concat(GenericProvider.ALL_DIGITS)
      .Concat(ExtraLegalCharacters
      ));

  private static readonly HashSet<char> LegalUppercaseSqlFirstCharacters = new(
    GenericProvider.ALL_UPPERCASE_LETTERS
      .Concat(GenericProvider.ALL_LOWERCASE_LETTERS)
      .Concat(ExtraLegalFirstCharacters
      ));

  /// <summary>
  /// The partition labels come from the translation keys for database and databases, although
  /// SupportsPartitions is false.
  /// </summary>
  public override string GetPartitionsLabelSingular(
    GlobalState owner,
    ExecutionOptions executionOptions
  ) => ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_database");

  public override string GetPartitionsLabelPlural(
    GlobalState owner,
    ExecutionOptions executionOptions
  ) => ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_databases");

  /// <summary>
  /// ODBC connections expose no partitions, and neither an empty nor a multiple partition selection
  /// is supported.
  /// </summary>
  public override bool SupportsPartitions => false;

  public override bool SupportsNoSelectedPartitions => false;

  public override bool SupportsMultipleSelectedPartitions => false;

  public override (ActionResultStatus, PartitionInfo?) GetPartitionsUncached(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    bool failWhenPartitionListNotAvailable
  )
  {
    // Succeeds without a connection and without a query; the partition info carries null for both
    // of its last two values, whatever failWhenPartitionListNotAvailable says.
    return
      (
        ActionResultStatus.Successful,
        new PartitionInfo(
          owner,
          executionOptions,
          Manager,
          this,
          null,
          null
        )
      );
  }

  protected override PartitionInfo GetPartitionsFromConnection(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IConnection connection
  )
  {
    // Unlike GetPartitionsUncached this variant requires a connection, even though the connection
    // is not used to build the result.
    if (connection == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenode017", "Missing connection.");
    }

    return new PartitionInfo(
      owner,
      executionOptions,
      Manager,
      this,
      null,
      null
    );
  }

  protected override void RegisterDataContainerMetadata(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IConnection? connection,
    DataContainerMetadata dataContainerMetadata
  )
  {
    // The base class registers its metadata first; this override adds the tables and views read
    // from the ODBC schema collections.
    base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

    // Without a connection only the base metadata is registered.
    if (connection != null)
    {
      // Row-level failures are collected rather than thrown at once, so one bad row does not stop
      // the remaining tables and views from being registered.
      var exceptions = new List<Exception>();

      // The tables pass runs only when the base metadata collections include "Tables"; its entry
      // gives the number of identifier parts per row.
      if (
        adoNetMetadataCollections.TryGetValue(
          "Tables",
          out var tableMetaData
        )
      )
      {
        // The schema table is disposed at the end of this block.
        using var tablesTable = GetDataDictionaryTablesTable(owner, executionOptions, sqlExecutionStep, connection);

        // Number of leading columns that identify a table row; 3 means catalog, schema and table
        // name, 2 means schema and table, 1 means table only.
        var tableNumberOfIndividualValues = tableMetaData.NumberOfIdentifierParts;

        // The table type column is looked up as "table_type", then "typename"; when neither exists
        // the index becomes null and every row counts as a plain table.
        int? tableTypeColumnIndex = tablesTable.Columns.IndexOf("table_type");

        if (tableTypeColumnIndex == -1)
        {
          tableTypeColumnIndex =
            tablesTable.Columns.IndexOf("typename");

          if (tableTypeColumnIndex == -1)
          {
            tableTypeColumnIndex = null;
          }
        }

        // Each row is handled inside its own try block so its failure is collected and the loop
        // carries on with the next row.
        foreach (DataRow row in tablesTable.Rows)
        {
          try
          {
            // The catalog name ends up null in all three supported layouts; only schema and table
            // names are taken from the row.
            string? tableCatalogName, tableSchemaName, tableName;

            if (tableNumberOfIndividualValues == 3)
            {
              tableCatalogName =
                Convert.ToString(row[0]);
              
              tableCatalogName =
                null;

              tableSchemaName =
                Convert.ToString(row[1]);
              tableName =
                Convert.ToString(row[2]);
            }
            else if (tableNumberOfIndividualValues == 2)
            {
              tableCatalogName =
                null;

              tableSchemaName =
                Convert.ToString(row[0]);
              tableName =
                Convert.ToString(row[1]);
            }
            else if (tableNumberOfIndividualValues == 1)
            {
              tableCatalogName =
                null;

              tableSchemaName =
                null;
              tableName =
                Convert.ToString(row[0]);
            }
            else
            {
              // Thrown per row and caught below, so an unsupported identifier count adds one
              // collected exception for each row of the schema table.
              throw new DraritixSystemException(
                owner, executionOptions, "itgenode008", $"The metadata for tables has an unsupported number of {tableNumberOfIndividualValues:N0} columns for identification."
              );
            }

            string? tableType;

            // The type text is lowercased so the comparisons below are case-insensitive, e.g.
            // "SYSTEM TABLE" becomes "system table".
            if (tableTypeColumnIndex.HasValue)
            {
              tableType = Convert.ToString(row[tableTypeColumnIndex.Value])?.ToLower();
            }
            else
            {
              // Without a type column every row is registered with the type "table".
              tableType = @"table";
            }

            // Synonyms, aliases, temporary tables and the other listed kinds are skipped with a
            // trace message; any other type, including views or system tables returned here, is
            // registered with its lowercased type text.
            if (
              tableType != "synonym"
              && tableType != "global temporary"
              && tableType != "local temporary"
              && tableType != "alias"
              && tableType != "auxiliary table"
              && tableType != "materialized query table"
              && tableType != "accel-only table"
            )
            {
              if (
                tableType == @"table"
              )
              {
                tableType = "table";
              }

              // Key text built from the raw names, e.g. catalog null, schema "dbo" and table
              // "Orders" give "-dbo-Orders".
              var fullQualifiedName = $"{tableCatalogName}-{tableSchemaName}-{tableName}";
              // Callable name: the escaped schema, a dot, then the escaped table name; with no
              // schema only the escaped table name is used.
              var qualifiedName = new StringBuilder(32);

              if (!string.IsNullOrEmpty(tableSchemaName))
              {
                qualifiedName.Append(GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, tableSchemaName, false, false));
                qualifiedName.Append(".");
              }

              qualifiedName.Append(GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, tableName, false, false));

              var qualifiedNameString = qualifiedName.ToString();

              // No remarks, dates, page or row counts are available from this schema collection,
              // so they stay null.
              const string remark = null;
              const string keyName = null;
              const string protocolName = null;
              DateTime? lastModificationTime = null;
              DateTime? createdAt = null;
              long? numberOfDataPages = null;
              long? numberOfRows = null;

              // Every registered table is marked as readable and writable; actual rights are only
              // known once statements run against the driver.
              const bool canSelect = true;
              const bool canInsert = true;
              const bool canUpdate = true;
              const bool canDelete = true;
              const string editChecksum = null;
              const string application = null;
              bool? isPartitioned = null;

              const bool hasDataDefinition = true;

              // The throughput figures are the provider-wide static constants, not values measured
              // for this table.
              var objectDefinition =
                new ObjectDefinition(
                  owner,
                  executionOptions,
                  tableCatalogName,
                  tableSchemaName,
                  tableName,
                  tableType,
                  null,
                  qualifiedNameString,
                  keyName,
                  protocolName,
                  remark,
                  null,
                  createdAt,
                  lastModificationTime,
                  numberOfDataPages,
                  numberOfRows,
                  canSelect,
                  canInsert,
                  canUpdate,
                  canDelete,
                  editChecksum,
                  application,
                  isPartitioned,
                  hasDataDefinition,
                  fullQualifiedName,
                  STATIC_AVG_LATENCY_MS,
                  STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                  STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                  STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                  null
                );

              // The metadata key is the object definition's own full qualified name, not the
              // fullQualifiedName text built above.
              dataContainerMetadata.Add(
                owner,
                executionOptions,
                sqlExecutionStep,
                objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                objectDefinition
              );
            }
            else
            {
              // Skipped rows are traced, not collected as failures.
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Skipped object of type '" + tableType + "' for inclusion in the metadata.",
                "itgenode040"
              );
            }
          }
          catch (Exception ex)
          {
            // Stores the schema table's column labels with the exception, so a layout mismatch can
            // be diagnosed from the error alone.
            ex.Data.AddOrKeepUntyped(
              owner,
              executionOptions,
              "draritix-odbc-tables-columns",
              SqlUtility.GetDataTableColumnLabels(tablesTable)
            );

            exceptions.Add(ex);
          }
        }
      }

      // The views pass runs only when the metadata collections include "Views".
      if (adoNetMetadataCollections.ContainsKey("Views"))
      {
        using var viewsTable = GetDataDictionaryViewsTable(owner, executionOptions, sqlExecutionStep, connection);

        var viewMetaData =
          tableMetaData
          ?? throw new DraritixSystemException(owner, executionOptions, "itgenode049", "Missing metadata collection.");

        var viewNumberOfIndividualValues = viewMetaData.NumberOfIdentifierParts;

        // Same type column lookup as for tables; without a type column every row counts as a view.
        int? viewTypeColumnIndex = viewsTable.Columns.IndexOf("table_type");

        if (viewTypeColumnIndex == -1)
        {
          viewTypeColumnIndex =
            viewsTable.Columns.IndexOf("typename");

          if (viewTypeColumnIndex == -1)
          {
            viewTypeColumnIndex = null;
          }
        }

        // Each view row is handled in its own try block and failures are collected like table
        // rows.
        foreach (DataRow row in viewsTable.Rows)
        {
          try
          {
            string? viewCatalogName,
              viewSchemaName,
              viewName;

            if (viewNumberOfIndividualValues == 3)
            {
              viewCatalogName =
                Convert.ToString(row[0]);

              viewCatalogName =
                null;

              viewSchemaName =
                Convert.ToString(row[1]);

              viewName =
                Convert.ToString(row[2]);
            }
            else if (viewNumberOfIndividualValues == 2)
            {
              viewCatalogName =
                null;

              viewSchemaName =
                Convert.ToString(row[0]);

              viewName =
                Convert.ToString(row[1]);
            }
            else if (viewNumberOfIndividualValues == 1)
            {
              viewCatalogName =
                null;

              viewSchemaName =
                null;

              viewName =
                Convert.ToString(row[0]);
            }
            else
            {
              // Unlike the tables pass, this error carries a translated user message with the
              // unsupported count.
              throw new DraritixSqlException(
                owner, executionOptions, "itgenode009", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ode009_user_message_par1"), viewNumberOfIndividualValues)
              );
            }

            string? viewType;

            // Lowercases the type text, so "VIEW" and "View" both match the "view" case below.
            if (viewTypeColumnIndex.HasValue)
            {
              viewType = Convert.ToString(row[viewTypeColumnIndex.Value])?.ToLower();
            }
            else
            {
              viewType = "view";
            }

            // Decides per row whether the view is registered.
            bool process;

            switch (viewType)
            {
              case "view":
                viewType = "view";
                process = true;
                break;

              // Rows typed "table" are skipped here because the tables pass already registers
              // table rows.
              case "table":
                viewType = "table";
                process = false;
                break;

              // Any other type is registered under its lowercased type text; unlike the tables
              // pass there is no list of excluded kinds.
              default:
                process = true;
                break;
            }
            
            if (process)
            {
              // Same key and callable name scheme as for tables, e.g. "-sales-MonthlyTotals" for
              // schema "sales" and view "MonthlyTotals".
              var fullQualifiedName = $"{viewCatalogName}-{viewSchemaName}-{viewName}";
              var qualifiedName = new StringBuilder(32);

              if (!string.IsNullOrEmpty(viewSchemaName))
              {
                qualifiedName.Append(GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, viewSchemaName, false, false));
                qualifiedName.Append(".");
              }

              qualifiedName.Append(GetEscapedIdentifier(owner, executionOptions, sqlExecutionStep, viewName, false, false));

              // TrimStart removes any leading dot from the callable name.
              var qualifiedNameString = qualifiedName.ToString().TrimStart('.');

              const string remark = null;
              const string keyName = null;
              const string protocolName = null;
              DateTime? lastModificationTime = null;
              DateTime? createdAt = null;
              long? numberOfDataPages = null;
              long? numberOfRows = null;

              const bool canSelect = true;
              const bool canInsert = true;
              const bool canUpdate = true;
              const bool canDelete = true;
              const string? editChecksum = null;
              const string? application = null;
              bool? isPartitioned = null;

              const bool hasDataDefinition = true;
              
              // Views get the same fixed rights and static throughput figures as tables.
              var objectDefinition = new ObjectDefinition(
                owner,
                executionOptions,
                viewCatalogName,
                viewSchemaName,
                viewName,
                viewType,
                null,
                qualifiedNameString,
                keyName,
                protocolName,
                remark,
                null,
                createdAt,
                lastModificationTime,
                numberOfDataPages,
                numberOfRows,
                canSelect,
                canInsert,
                canUpdate,
                canDelete,
                editChecksum,
                application,
                isPartitioned,
                hasDataDefinition,
                fullQualifiedName,
                STATIC_AVG_LATENCY_MS,
                STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                null
              );

              dataContainerMetadata.Add(
                owner,
                executionOptions,
                sqlExecutionStep,
                objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                objectDefinition
              );
            }
          }
          catch (Exception ex)
          {
            ex.Data.AddOrKeepUntyped(
              owner,
              executionOptions,
              "draritix-odbc-tables-columns",
              SqlUtility.GetDataTableColumnLabels(viewsTable)
            );

            exceptions.Add(ex);
          }
        }
      }

      // After both passes, all collected row failures are raised together; rows that succeeded
      // stay registered even though this method then throws.
      if (exceptions.Count != 0)
      {
        // ErrorConstants.SimplifyAggregateExceptions condenses the collected list into the inner
        // error, so two failed rows out of a hundred give one exception describing both.
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenode018",
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_gpr_could_not_load_metadata_dot"),
          null,
          null,
          null,
          ErrorConstants.SimplifyAggregateExceptions(
            owner,
            executionOptions,
            exceptions
          )
        );
      }
    }
  }

  protected override DataContainerColumnMetadata GetObjectMetadata(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    Connection? connection,
    IEnumerable<ObjectSpecification> objectSpecifications,
    bool raiseErrorIfNotFound = true
  )
  {
    // Both the object specifications and the connection are required; either missing throws before
    // any metadata is read.
    if (objectSpecifications == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenode019", "Missing object specifications.");
    }

    if (connection == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenode020", "Missing ODBC connection.");
    }

    // Accumulates the object definitions found; their columns are added to each definition's field
    // list, not to this result directly.
    var result = new DataContainerColumnMetadata();

    if (connection != null)
    {
      // The native connection is needed for GetSchema; a null native connection throws a system
      // exception.
      var connectionSettings =
        GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, connection)
        ?? throw new DraritixSystemException(owner, executionOptions, "itgenode043", "Database connection is null.");

      // Each object specification is resolved on its own; a missing "Columns" collection skips all
      // of them silently.
      foreach (var objectSpecification in objectSpecifications)
      {
        ObjectDefinition? objectDefinition = null;
        
        if (
          adoNetMetadataCollections.TryGetValue(
            "Columns",
            out var columnMetaData
          )
        )
        {
          // Number of identifier parts per column row: 4 means catalog, schema, table and column
          // name, 3 drops the catalog, 2 keeps table and column only.
          var plurality = columnMetaData.NumberOfIdentifierParts;

          // Empty names become null so GetSchema puts no restriction on that part, e.g. a
          // specification without schema matches the table in any schema.
          var catalog =
            string.IsNullOrEmpty(objectSpecification.CatalogName)
              ? null
              : objectSpecification.CatalogName;

          var schema =
            string.IsNullOrEmpty(objectSpecification.SchemaName)
              ? null
              : objectSpecification.SchemaName;

          // Restrictions are catalog, schema, table and column; the column restriction is null so
          // every column of the table is returned.
          using var columnsTable =
            connectionSettings.GetSchema(
              "Columns",
              new[] { catalog, schema, objectSpecification.ObjectName, null }
            );

          // The data type column is looked up as "data_type", then "type"; a driver using neither
          // name throws.
          var colDataType = columnsTable.Columns.IndexOf("data_type");

          if (colDataType == -1)
          {
            colDataType = columnsTable.Columns.IndexOf("type");

            if (colDataType == -1)
            {
              throw new DraritixSystemException(
                owner, executionOptions, "itgenode011", "Can not determine data type column."
              );
            }
          }

          // The type name column is looked up as "type_name", then "typename"; a driver using
          // neither name throws.
          var colTypeName = columnsTable.Columns.IndexOf("type_name");

          if (colTypeName == -1)
          {
            colTypeName = columnsTable.Columns.IndexOf("typename");

            if (colTypeName == -1)
            {
              throw new DraritixSystemException(
                owner, executionOptions, "itgenode012", "Can not determine type name column."
              );
            }
          }

          // The nullable column has no alternative name; without it the lookup fails.
          var colNullable = columnsTable.Columns.IndexOf("nullable");

          if (colNullable == -1)
          {
            throw new DraritixSystemException(
              owner, executionOptions, "itgenode013", "Can not determine nullable column."
            );
          }

          // Prefix of the lock key that serializes metadata retrieval per table.
          const string metadataLockKeyPrefix = "odbc-retrieve-metadata-";

          // No rows means the table was not found; the else branch then raises an error or skips
          // the specification.
          if (
            columnsTable.Rows.Count > 0
          )
          {
            // Schema and table names are read from the first row only; every row of the result is
            // assumed to describe the same table.
            var first = columnsTable.Rows[0];

            string?
              catalogName,
              schemaName,
              tableName;

            // The catalog name stays null for every supported layout, so only schema and table
            // identify the table.
            if (plurality == 4)
            {
              catalogName = null;
              schemaName = DataBasicUtility.ConvertToString(owner, executionOptions, first[1]);
              tableName = DataBasicUtility.ConvertToString(owner, executionOptions, first[2]);
            }
            else if (plurality == 3)
            {
              catalogName = null;
              schemaName = DataBasicUtility.ConvertToString(owner, executionOptions, first[0]);
              tableName = DataBasicUtility.ConvertToString(owner, executionOptions, first[1]);
            }
            else if (plurality == 2)
            {
              catalogName = null;
              schemaName = null;
              tableName = DataBasicUtility.ConvertToString(owner, executionOptions, first[0]);
            }
            else
            {
              throw new DraritixSystemException(
                owner, executionOptions, "itgenode010", $"The metadata for columns has an unsupported number of {plurality:N0} columns for identification."
              );
            }

            // One lock per table name, e.g. schema "dbo" and table "Orders" lock the key
            // "odbc-retrieve-metadata-.dbo.Orders", so concurrent callers do not both create a
            // definition for the same table.
            using (KeyedLock.Enter(metadataLockKeyPrefix + catalogName + "." + schemaName + "." + tableName))
            {
              if (
                objectDefinition == null
              )
              {
                // Specification built from the names returned by the driver rather than those
                // asked for, so name case follows the data source.
                var objSpec = new ObjectSpecification(catalogName, schemaName, tableName);

                // Reuses the definition registered by RegisterDataContainerMetadata when the table
                // is already known.
                objectDefinition =
                  GetDataContainerMetadata(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    connection
                  )
                    .GetObjectDefinitionByObjectSpecification(
                      owner,
                      executionOptions,
                      sqlExecutionStep,
                      objSpec
                    );

                // A table missing from the registered metadata gets a new definition of type
                // "table".
                if (
                  objectDefinition == null
                )
                {
                  // The new definition uses the call-safe name built from the requested
                  // specification and marks the object as readable and writable.
                  objectDefinition =
                    new ObjectDefinition(
                      owner,
                      executionOptions,
                      catalogName,
                      schemaName,
                      tableName,
                      "table",
                      null,
                      GetCallSafeTableName(owner, executionOptions, sqlExecutionStep, objectSpecification, false),
                      null,
                      null,
                      null,
                      null,
                      null,
                      null,
                      null,
                      null,
                      true,
                      true,
                      true,
                      true,
                      null,
                      null,
                      null,
                      false,
                      null,
                      STATIC_AVG_LATENCY_MS,
                      STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                      STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                      STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                      null
                    );

                  // Registers the new definition, so later lookups for the same table find it
                  // instead of creating another one.
                  GetDataContainerMetadata(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    connection
                  )
                    .Add(
                      owner,
                      executionOptions,
                      sqlExecutionStep,
                      objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                      objectDefinition
                    );
                }

                // Adds the definition to the result through AddSafe under its full qualified name.
                result
                  .AddSafe(
                    owner,
                    executionOptions,
                    objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep),
                    objectDefinition
                  );
              }

              // Zero-based column position, incremented per row, so columns keep the order the
              // driver returned them in.
              var colIndexOrder = 0;

              // Every row of the schema result becomes one column of the table's definition.
              foreach (DataRow columnRow in columnsTable.Rows)
              {
                try
                {
                  string columnName;

                  // The column name sits right after the identifier columns: index 3 for four
                  // parts, 2 for three and 1 for two.
                  if (plurality == 4)
                  {
                    columnName = DataBasicUtility.ConvertToString(owner, executionOptions, columnRow[3]);
                  }
                  else if (plurality == 3)
                  {
                    columnName = DataBasicUtility.ConvertToString(owner, executionOptions, columnRow[2]);
                  }
                  else if (plurality == 2)
                  {
                    columnName = DataBasicUtility.ConvertToString(owner, executionOptions, columnRow[1]);
                  }
                  else
                  {
                    throw new DraritixSystemException(
                      owner, executionOptions, "itgenode016", $"The metadata for columns has an unsupported number of {plurality:N0} columns for identification."
                    );
                  }

                  // The data type column holds a numeric code as text; it drives the switch below.
                  var recordNeaderTypeNameAsString = Convert.ToString(columnRow[colDataType]);

                  var recordHeaderTypeName =
                    !string.IsNullOrEmpty(recordNeaderTypeNameAsString)
                      ? recordNeaderTypeNameAsString.ToLower()
                      : null;

                  // The driver's own type name, used when the code is not mapped and kept as the
                  // original data type.
                  var recordHeaderTypeName2 =
                    Convert.ToString(columnRow[colTypeName]);

                  var recordHeaderTypeName2Ca =
                    !string.IsNullOrEmpty(recordHeaderTypeName2)
                      ? recordHeaderTypeName2.ToLower()
                      : null;

                  // A nullable value that cannot be converted counts as nullable.
                  var isNullable =
                    DataUtility.ConvertToBoolean(
                        owner,
                        executionOptions,
                        columnRow[colNullable]
                      )
                      .GetValueOrDefault(true);

                  string databaseDataType;
                  string invariantDataType;
                  string? invariantDataTypeWarning = null;

                  // Each code maps to a database type and an invariant type; e.g. code "4" with
                  // nullable 0 gives int32 / int32 and is not nullable.
                  switch (recordHeaderTypeName)
                  {
                    // String mappings force isNullable to true, whatever the driver reported, e.g.
                    // code "12" with nullable 0 still gives a nullable varchar2 column.
                    case "1":
                      databaseDataType = "char";
                      invariantDataType = "string";
                      isNullable = true;
                      break;

                    case "2":
                      databaseDataType = "number";
                      invariantDataType = "decimal";
                      break;

                    case "3":
                      databaseDataType = "number";
                      invariantDataType = "decimal";
                      break;

                    case "4":
                      databaseDataType = "int32";
                      invariantDataType = "int32";
                      break;

                    case "5":
                      databaseDataType = "int16";
                      invariantDataType = "int16";
                      break;

                    case "6":
                      databaseDataType = "float";
                      invariantDataType = "float";
                      break;

                    case "7":
                      databaseDataType = "float";
                      invariantDataType = "float";
                      break;

                    case "8":
                      databaseDataType = "double";
                      invariantDataType = "double";
                      break;

                    case "9":
                      databaseDataType = "datetime";
                      invariantDataType = "datetime";
                      break;

                    case "10":
                      databaseDataType = @"time";
                      invariantDataType = "datetime";
                      break;

                    case "11":
                      databaseDataType = @"datetime";
                      invariantDataType = "datetime";
                      break;

                    case "91":
                      databaseDataType = @"date";
                      invariantDataType = "datetime";
                      break;

                    // Codes "-1", "12", "95", "96", "97", "-8" and "-9" all map to varchar2 /
                    // string and are forced nullable.
                    case "-1":
                      databaseDataType = "varchar2";
                      invariantDataType = "string";
                      isNullable = true;
                      break;

                    case "12":
                      databaseDataType = "varchar2";
                      invariantDataType = "string";
                      isNullable = true;
                      break;

                    case "92":
                      databaseDataType = @"time";
                      invariantDataType = "datetime";
                      break;

                    case "-2":
                      databaseDataType = @"binary";
                      invariantDataType = "byte[]";
                      break;

                    case "93":
                      databaseDataType = "datetime";
                      invariantDataType = "datetime";
                      break;

                    case "-3":
                      databaseDataType = @"varbinary";
                      invariantDataType = "byte[]";
                      break;

                    case "-4":
                      databaseDataType = @"varbinary";
                      invariantDataType = "byte[]";
                      break;

                    case "95":
                      databaseDataType = @"varchar2";
                      invariantDataType = "string";
                      isNullable = true;
                      break;

                    case "-5":
                      databaseDataType = @"bigint";
                      invariantDataType = "int64";
                      break;

                    case "96":
                      databaseDataType = "varchar2";
                      invariantDataType = "string";
                      isNullable = true;
                      break;

                    case "-6":
                      databaseDataType = @"tinyint";
                      invariantDataType = "int16";
                      break;

                    case "97":
                      databaseDataType = "varchar2";
                      invariantDataType = "string";
                      isNullable = true;
                      break;

                    case "-7":
                      databaseDataType = @"bit";
                      invariantDataType = "boolean";
                      break;

                    case "-8":
                      databaseDataType = "varchar2";
                      invariantDataType = "string";
                      isNullable = true;
                      break;

                    case "-9":
                      databaseDataType = "varchar2";
                      invariantDataType = "string";
                      isNullable = true;
                      break;

                    case "1111":
                      databaseDataType = "blob";
                      invariantDataType = "byte[]";
                      break;

                    case "-150":
                      databaseDataType = "blob";
                      invariantDataType = "byte[]";
                      break;

                    case "-11":
                      databaseDataType = "guid";
                      invariantDataType = "guid";
                      break;

                    // Unmapped codes fall back on the lowercased type name: "logical" gives
                    // boolean and "blob" gives byte[].
                    default:
                      if (recordHeaderTypeName2Ca == "logical")
                      {
                        databaseDataType = @"boolean";
                        invariantDataType = "boolean";
                      }
                      else if (
                        recordHeaderTypeName2Ca == "blob"
                      )
                      {
                        databaseDataType = "blob";
                        invariantDataType = "byte[]";
                      }
                      else
                      {
                        // Any other type becomes a nullable varchar2 / string, and a warning with
                        // the code and type name is traced, e.g. code "2014" with type name "xml"
                        // yields "Mapped ODBC data type '2014', type name 'xml' to 'varchar2'
                        // ('string')."
                        databaseDataType = "varchar2";
                        invariantDataType = "string";
                        invariantDataTypeWarning =
                          $"Mapped ODBC data type '{recordHeaderTypeName}', type name '{recordHeaderTypeName2Ca}' to '{databaseDataType}' ('{invariantDataType}').";
                        isNullable = true;
                      }

                      break;
                  }

                  // Only unmapped types produce a warning.
                  if (
                    invariantDataTypeWarning != null
                  )
                  {
                    DraritixTrace.WriteLine(
                      owner,
                      executionOptions,
                      invariantDataTypeWarning,
                      "itgenode041",
                      LoggingLevel.Warning
                    );

#pragma warning disable CA2201
                    new DraritixSystemException(owner, executionOptions, "itgenode021", invariantDataTypeWarning);
#pragma warning restore CA2201
                  }

                  // AddOrComplete adds the column to the field list of the definition found or
                  // created above.
                  objectDefinition
                    .GetFields(owner, executionOptions, sqlExecutionStep)
                    .AddOrComplete(
                      owner,
                      executionOptions,
                      new DatabaseColumn(
                        owner,
                        executionOptions,
                        colIndexOrder++,
                        columnName,
                        invariantDataType,
                        databaseDataType,
                        null,
                        false,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        isNullable,
                        false,
                        true,
                        true
                      )
                      {
                        OriginalDatabaseDataType =
                          string.IsNullOrEmpty(recordHeaderTypeName2) ? recordNeaderTypeNameAsString : recordHeaderTypeName2
                      }
                    );
                }
                catch (Exception ex)
                {
                  // Column-level failures carry the schema table's column labels and are rethrown
                  // at once, unlike the collected failures of RegisterDataContainerMetadata.
                  ex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odbc-columns-columns",
                    SqlUtility.GetDataTableColumnLabels(
                      columnsTable
                    )
                  );

                  throw;
                }
              }
            }
          }
          else
          {
            // With raiseErrorIfNotFound false, a specification with no columns adds nothing to the
            // result.
            if (raiseErrorIfNotFound)
            {
              // The error names the object by the full qualified name of the requested
              // specification.
              var f = objectSpecification.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

              throw new ValidationException(
                owner,
                executionOptions,
                "itgenode006",
                StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ode006_user_message_par1"), f),
                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ode006_hint"),
                null,
                f
              );
            }
          }
        }
      }
    }

    return result;
  }

  /// <summary>
  /// Rewrites named parameters in actionSql into positional markers and adds the matching
  /// parameters to the command in the order their markers appear; actionSql is passed by reference
  /// and receives the rewritten text.
  /// </summary>
  protected override void BuildActionCommand(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ref string actionSql,
    ParameterList? parameters,
    IDbCommand command
  )
  {
    // Maps the character offset where a parameter name starts in actionSql to the parameter found
    // there.
    Dictionary<int, Parameter> locpar = null;

    // Without parameters, the else branch leaves the map empty and the SQL text unchanged.
    if (parameters != null)
    {
      locpar = new Dictionary<int, Parameter>(parameters.Count);

      // Longest parameter names first, so parameter names contained within other parameter names are matched correctly.
      var parametersList = parameters.ToList();

      // Sorting is descending on name length; parameters of equal length keep no defined order
      // between them.
      parametersList.Sort(
        (Parameter x,
          Parameter y
        )
          => Comparer<int>.Default.Compare(y.Name.Length, x.Name.Length)
      );

      // Careful programming here for performance.
      foreach (var parameter in parametersList)
      {
        // Names without the prefix get one, so the Parameter objects in the list are changed: "id"
        // becomes "@id".
        if (
          !parameter.Name.StartsWith(SqlPrefixParameter)
        )
        {
          parameter.Name = SqlPrefixParameter + parameter.Name;
        }

        var parameterName = parameter.Name;

        // Finds every occurrence, e.g. in "a=@id or b=@id2" the longer "@id2" claims offset 11
        // first, then "@id" finds offsets 2 and 11 and only adds offset 2.
        var locIx = actionSql.IndexOf(parameterName, 0);

        while (locIx >= 0)
        {
          // An offset already claimed by a longer name is not overwritten.
          if (
            !locpar.ContainsKey(locIx)
          )
          {
            locpar.AddSafe(
              owner,
              executionOptions,
              locIx,
              parameter
            );
          }

          // Searches again one character past the last hit, so overlapping occurrences are found
          // too.
          locIx = actionSql.IndexOf(parameterName, locIx + 1);
        }
      }
    }
    else
    {
      // An empty map sends control to the else branch below, where nothing is added because
      // parameters is null.
      locpar = new Dictionary<int, Parameter>(0);
    }

    // The text is rewritten only when at least one parameter name occurs in it.
    if (locpar.Count > 0)
    {
      if (!string.IsNullOrEmpty(actionSql))
      {
        var sqlTextWithParameterMarkers = new StringBuilder(actionSql.Length);

        // Shared by all CreateParameter calls for this command.
        var registeredParameterNames = new HashSet<string>(parameters?.Count ?? 0);

        // Walks the text once, copying characters and replacing each claimed name with the marker.
        for (var locBufIx = 0; locBufIx < actionSql.Length; locBufIx++)
        {
          // Offsets come from the map built above, so only the starts of matched names are
          // replaced.
          if (locpar.TryGetValue(locBufIx, out var locPar))
          {
            // CreateParameter runs once per occurrence, so a parameter used twice in the text is
            // passed twice, in text order.
            sqlTextWithParameterMarkers.Append(ParameterMarker);

                command
                  .Parameters
                  .Add(
                    CreateParameter(
                      owner,
                      executionOptions,
                      command,
                      locPar,
                      ParameterMarker,
                      locPar.Value,
                      registeredParameterNames
                    )
                  );

            // Skips the rest of the name; with the loop's increment the next character read is the
            // one after the name, e.g. "@id" at offset 2 resumes at offset 5.
            locBufIx += locPar.Name.Length - 1;
          }
          else
          {
            sqlTextWithParameterMarkers.Append(actionSql[locBufIx]);
          }
        }

        // The caller sees the rewritten text through the ref parameter.
        actionSql = sqlTextWithParameterMarkers.ToString();
      }
    }
    else
    {
      // Reached when no name occurs in the text; each parameter is still added in list order.
      if (parameters != null)
      {
        // ODBC throws an error when no parameter marker is found with multiple parameters, while we need that for idempotency.
        var registeredParameterNames = new HashSet<string>(parameters.Count);

        foreach (var parameter in parameters)
        {
          command.Parameters.Add(
            CreateParameter(
              owner,
              executionOptions,
              command,
              parameter,
              ParameterMarker,
              parameter.Value,
              registeredParameterNames
            )
          );
        }
      }
    }

    // The command text is set whether or not the text was rewritten.
    command.CommandText = actionSql;
  }

  /// <summary>
  /// Determines whether a function is supported.
  /// </summary>
  /// <param name="owner">Provider must belong to.</param>
  /// <param name="executionOptions">Options to use during execution.</param>
  /// <param name="sqlExecutionStep">The SQL statement to be executed.</param>
  /// <param name="function">The function identifier to verify.</param>
  /// <returns>True when the requested function is supported.</returns>
  public override bool Supports(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string function
  )
  {
    // Every function is reported as unsupported, whatever the name.
    return false;
  }

  public override string? GetFormat(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    string function,
    params object?[] arguments
  )
  {
    // No format is offered for any function; null is returned for every name and argument list.
    return null;
  }

  protected override string? GetCurrentPartition(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    IConnection connection
  )
  {
    if (connection == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenode007", "Missing connection.");
    }

    // A connection is required, yet the same fixed partition name is returned for every
    // connection.
    return "DEFAULT";
  }

  protected override UserInformation? GetClientInfo(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    Connection? connection
  )
  {
    // Chooses the user name in order: the session user, then the configured logon code, then the
    // local domain and user.
    var username = DbSessionUser;

    if (string.IsNullOrEmpty(username))
    {
      username = GetUserLogOnCode(owner, executionOptions);
    }

    if (string.IsNullOrEmpty(username))
    {
      // Both parts are lowercased, e.g. domain "WORKGROUP" and user "Operator" give
      // "workgroup\operator".
      var computer = Environment.UserDomainName.ToLower();
      var user = Environment.UserName.ToLower();

      username = computer + "\\" + user;
    }

    // The language comes from GetUserLanguage, which returns "en" here for every connection.
    return new UserInformation(
      owner,
      executionOptions,
      null,
      username,
      GetUserLanguage(owner, executionOptions, sqlExecutionStep, connection)
    );
  }

  /// <inheritdoc />
  public override ICollection<char> GetLegalSqlCharacters(GlobalState owner, ExecutionOptions executionOptions)
  {
    // When the base value dataSourceIdentifierCase equals 1 the Uppercase sets are returned,
    // otherwise the general sets.
    return dataSourceIdentifierCase == 1 ? LegalUppercaseSqlCharacters : LegalSqlCharacters;
  }

  /// <inheritdoc />
  public override ICollection<char> GetLegalSqlFirstCharacters(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Same choice as GetLegalSqlCharacters, applied to the first character of an identifier.
    return dataSourceIdentifierCase == 1 ? LegalUppercaseSqlFirstCharacters : LegalSqlFirstCharacters;
  }

  protected override void AddProviderPropertiesToException(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    ExecutionStatistics executionStatistics,
    IConnection connection,
    Exception ex
  )
  {
    // The base class adds its properties first; this override adds the ODBC driver name and server
    // version.
    base.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, executionStatistics, connection, ex);

    if (
      connection is not null
    )
    {
      var sqlConnection =
        GetNativeDatabaseConnection(
          owner,
          executionOptions,
          sqlExecutionStep,
          connection
        ) as OdbcConnection;

      if (
        sqlConnection != null
      )
      {
        try
        {
          // The driver name is added whatever the connection state.
          ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-odbc-connection-driver", sqlConnection.Driver);

          // ServerVersion is read only on an open connection, because OdbcConnection throws
          // InvalidOperationException when it is read on a closed one.
          if (
            sqlConnection.State == ConnectionState.Open
          )
          {
            ex.Data.AddOrKeepUntyped(
              owner, executionOptions, "draritix-odbc-connection-serverversion", sqlConnection.ServerVersion);
          }
        }
        catch (Exception e)
        {
          // Errors while collecting properties are traced and not allowed to replace the exception
          // being enriched.
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Silently ignored exception during determination of user-friendly exception: {e}",
            "itgenode042"
          );

          // The collection error text is kept under its own key next to the original exception's
          // data.
          ex.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-odbc-add-properties-error",
            e.ToString()
          );
        }
      }
    }
  }

  /// <summary>
  /// Every connection reports English, whatever the driver or data source.
  /// </summary>
  protected override string GetUserLanguage(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    Connection? connection
  ) =>
    "en";

  /// <summary>
  /// Builds an id from the product name, data source and database; a connection is required.
  /// </summary>
  protected override string GetDataContainerId(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    Connection? connection
  )
  {
    if (connection == null)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgenode014", "Missing connection.");
    }

    var connectionSettings =
      GetNativeDatabaseConnection(
        owner,
        executionOptions,
        sqlExecutionStep,
        connection
      )
      ?? throw new DraritixSystemException(owner, executionOptions, "itgenode050", "Missing native database connection.");

    var odbcConnectionSettings =
      connectionSettings;

    // Produces e.g. "ODBC/Microsoft SQL Server/srv01/Sales"; empty parts leave adjacent slashes,
    // as in "ODBC/Access//".
    var result = new StringBuilder(128);

    // This ODBC connector is a generic connector, so this might be confusion between the use of ODBC to an SQL Server database or the provider using an ODBC connection. The current identifier represents the former, but maybe the later is oneday more valueable.
    result.Append("ODBC/");
    // Product name as reported by the data source through the base class.
    result.Append(DataSourceDataSourceProductName);
    result.Append("/");
    result.Append(odbcConnectionSettings.DataSource);
    result.Append("/");
    result.Append(odbcConnectionSettings.Database);

    return
      result.ToString();
  }

  /// <summary>
  /// Returns the server version text of an open connection; a null native connection throws.
  /// </summary>
  protected override string GetDatabaseVersion(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    Connection? connection
  )
  {
    var connectionSettings =
      GetNativeDatabaseConnection(
        owner,
        executionOptions,
        sqlExecutionStep,
        connection
      )
      ?? throw new DraritixSystemException(owner, executionOptions, "itgenode051", "Missing native database connection.");

    var odbcConnectionSettings =
      connectionSettings;

    // Reading ServerVersion needs an open connection, so a closed one gives the fallback text.
    if (
      odbcConnectionSettings.State == ConnectionState.Open
    )
    {
      return odbcConnectionSettings.ServerVersion;
    }

    // Fixed fallback text used when the connection is not open.
    return "unknown version";
  }

  protected override string? GetDatabaseVersionNumber(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    Connection? connection
  )
  {
    // The native connection is fetched, but null is returned whether or not it is open.
    var connectionSettings =
      GetNativeDatabaseConnection(
        owner,
        executionOptions,
        sqlExecutionStep,
        connection
      );

    var odbcConnectionSettings = connectionSettings;

    if (
      odbcConnectionSettings is { State: ConnectionState.Open }
    )
    {
      return null;
    }

    return null;
  }

  protected override int GetSessionTimeUtcOffsetSeconds(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    Connection? connection
  )
  {
    // The session is treated as UTC for every connection.
    return 0;
  }

  /// <summary>
  /// Lists ODBC data sources through OdbcDataSources, returning the sources found as Key and the
  /// enumeration errors as Value; Discover consumes both.
  /// </summary>
  public KeyValuePair<List<OdbcDataSource>, List<Exception>> GetOdbcDataSources(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    var dataSources = new OdbcDataSources(Manager);

    // A new OdbcDataSources is built over Manager for each call.
    var result =
      dataSources
        .GetOdbcDataSources(
          owner,
          executionOptions
        );

    return result;
  }

  /// <summary>
  /// Throughput figures for ODBC drivers.
  /// </summary>
  public static StaticThroughputTable StaticThroughputOfOdbcProvider =>
    StaticThroughputHolder2.Table;

  /// <summary>
  /// Throughput for a provider as optimized for the common case where a provider either supports MapReduce or not.
  /// </summary>
#pragma warning disable CA1822
  public override StaticThroughputTable StaticThroughput => StaticThroughputOfOdbcProvider;
#pragma warning restore CA1822

  /// <summary>
  /// Holds the throughput table in a nested class, so the table is built once and shared by every
  /// ODBC provider instance.
  /// </summary>
  private static class StaticThroughputHolder2
  {
    /// <summary>
    /// Fixed throughput figures for ODBC drivers, with an empty text as the table's second
    /// argument.
    /// </summary>
    internal static readonly StaticThroughputTable Table =
      new StaticThroughputTable(
        new StaticThroughputFigures(
          17d,
          1110000,
          3529,
          60000
        ),
        ""
      );
  }
}
