/*
 * Describes the ODBC data source to the rest of the library: it reports fixed names, icons, labels
 * and SQL syntax rules, and turns each ODBC data source found on the machine into a discoverable
 * database entry. Discover calls GetOdbcDataSources, which delegates to OdbcDataSources via
 * Manager. Each source becomes a SerializableDatabase with its own sorting order, and all of them
 * go into one SerializableDatabaseGroup. Identifier quoting is chosen at run time from the
 * inherited dataSourceQuotedIdentifierPattern, and the legal identifier characters from
 * dataSourceIdentifierCase. Partition support is switched off, and most connection queries return
 * fixed values rather than values read from the driver.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;

using Draritix.Basics;

namespace Draritix.Data.Windows.Providers.Odbc;

/// <summary>
/// ODBC data provider.
/// </summary>
public class OdbcProvider : AnsiSqlProviderBaseAutoResolve
{
    private const string PREFIX_DEFAULT                           = @"DEFAULT";
    /// <summary>
    /// The EscapePrefixText and EscapePostfixText switches compare these three pattern strings by
    /// value against dataSourceQuotedIdentifierPattern to choose delimiters, so editing a
    /// constant's text changes which case matches.
    /// </summary>
    private const string DATASOURCE_QUOTED_IDENTIFIER_REGEX       = "\"(([^\"]|\"\")*)\"";
    private const string DATASOURCE_QUOTED_IDENTIFIER_REGEX_QUOTE = "\\\"(([^\\\"]|\\\"\\\")*)\\\"";
    private const string DATASOURCE_QUOTED_IDENTIFIER_REGEX_BACK  = "`(([^`]|``)*)`";

    /// <summary>
    /// Each of the two arrays holds only the underscore, so every character set built below allows
    /// '_' both as a first character and inside an identifier.
    /// </summary>
    private static readonly char[] DATASOURCE_IDENTIFIER_CASE_SENSITIVE_LOWERCASE_ALWAYS = new[] { '_' };
    private static readonly char[] DATASOURCE_IDENTIFIER_CASE_SENSITIVE_NONE              = new[] { '_' };

    /// <summary>
    /// Reported to the base class through IndexEntryMaxBytes.
    /// </summary>
    private const int MAXIMUM_INDEX_ENTRY_BYTE_COUNT = 768;

    /// <summary>
    /// Upper- and lowercase letters, digits and underscore; used for non-first characters when
    /// dataSourceIdentifierCase is not 1.
    /// </summary>
    private static readonly HashSet<char> _SQL_LEGAL_CHARACTERS =
        new HashSet<char>(
            GenericProvider.ALL_UPPERCASE_LETTERS.
                Concat(GenericProvider.ALL_LOWERCASE_LETTERS).
                Concat(GenericProvider.ALL_DIGITS).
                Concat(DATASOURCE_IDENTIFIER_CASE_SENSITIVE_NONE));

    /// <summary>
    /// Letters and underscore only, so an identifier such as "1col" fails on its first character
    /// while "_col" passes.
    /// </summary>
    private static readonly HashSet<char> _SQL_LEGAL_FIRST_CHARACTERS =
        new HashSet<char>(
            GenericProvider.ALL_UPPERCASE_LETTERS.
                Concat(GenericProvider.ALL_LOWERCASE_LETTERS).
                Concat(DATASOURCE_IDENTIFIER_CASE_SENSITIVE_LOWERCASE_ALWAYS));

    /// <summary>
    /// Lowercase-only variants: lowercase letters, digits and underscore.
    /// </summary>
    private static readonly HashSet<char> _SQL_LEGAL_LOWERCASE_CHARACTERS =
        new HashSet<char>(
            GenericProvider.ALL_LOWERCASE_LETTERS.
                Concat(GenericProvider.ALL_DIGITS).
                Concat(DATASOURCE_IDENTIFIER_CASE_SENSITIVE_NONE));

    private static readonly HashSet<char> _SQL_LEGAL_LOWERCASE_FIRST_CHARACTERS =
        new HashSet<char>(
            GenericProvider.ALL_LOWERCASE_LETTERS.
                Concat(DATASOURCE_IDENTIFIER_CASE_SENSITIVE_LOWERCASE_ALWAYS));

    /// <summary>
    /// Holds the same characters as _SQL_LEGAL_CHARACTERS; GetLegalSqlCharacters returns this set
    /// when dataSourceIdentifierCase is 1.
    /// </summary>
    private static readonly HashSet<char> _SQL_LEGAL_MIXED_CASE_CHARACTERS =
        new HashSet<char>(
            GenericProvider.ALL_UPPERCASE_LETTERS.
                Concat(GenericProvider.ALL_LOWERCASE_LETTERS).
                Concat(GenericProvider.ALL_DIGITS).
                Concat(DATASOURCE_IDENTIFIER_CASE_SENSITIVE_NONE));

    /// <summary>
    /// Holds the same characters as _SQL_LEGAL_FIRST_CHARACTERS; returned by
    /// GetLegalSqlFirstCharacters when dataSourceIdentifierCase is 1.
    /// </summary>
    private static readonly HashSet<char> _SQL_LEGAL_MIXED_CASE_FIRST_CHARACTERS =
        new HashSet<char>(
            GenericProvider.ALL_UPPERCASE_LETTERS.
                Concat(GenericProvider.ALL_LOWERCASE_LETTERS).
                Concat(DATASOURCE_IDENTIFIER_CASE_SENSITIVE_LOWERCASE_ALWAYS));

    private readonly string _shortName   = $"Microsoft ODBC";
    private readonly string _description = $"Microsoft ODBC drivers to access most modern databases";

    /// <summary>
    /// The empty strings below are returned unchanged by the matching overridden properties, so
    /// these texts and links stay blank for this provider.
    /// </summary>
    private readonly string                 _documentation            = string.Empty;
    private readonly string                 _technicalDocumentationURL = string.Empty;
    private readonly string                 _defaultUserLogOnCode     = string.Empty;
    private readonly string                 _defaultPassword          = string.Empty;
    /// <summary>
    /// Editability.Always on both fields lets the user log-on code and password be edited; Discover
    /// passes these modes into every database it creates.
    /// </summary>
    private readonly Editability _defaultUserLogOnCodeEditMode = Editability. Always;
    private readonly Editability _defaultPasswordEditMode      = Editability. Always;
    /// <summary>
    /// Parsed from the other OdbcProvider type's ProviderConnectionId when each instance is
    /// constructed, and returned by DefaultConnectionId.
    /// </summary>
    private readonly Guid          _defaultConnectionId          = new Guid(XI.Technical.Network.Implementations.ODBC.OdbcProvider.ProviderConnectionId);

    private readonly string                 _userLogOnCodeLabel             = string.Empty;
    private readonly string                 _passwordLabel                  = string.Empty;
    private readonly string                 _passwordHint                   = string.Empty;
    private readonly string                 _iconResourceName16             = @"Draritix.Data.Windows.Images.Database_ODBC.ico";
    private readonly string                 _iconResourceName32             = @"Draritix.Data.Windows.Images.ODBC.ico";

    private readonly string               _userLogOnCodeHint            = string.Empty;
    private readonly string                 _documentationURL               = string.Empty;
    private readonly string                 _downloadImplementationURL        = string.Empty;

    /// <summary>
    /// Holds no state of its own; everything beyond the readonly fields above is passed to and kept
    /// by the base class.
    /// </summary>
    public OdbcProvider(
        GlobalState     owner,
        ExecutionOptions executionOptions)
        : base(owner, executionOptions)
    {
    }

    /// <inheritdoc/>
    public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupMicrosoftOdbcDefaultId;

    /// <inheritdoc/>
    public override string DiscoveryGroupName => "Microsoft ODBC";

    /// <inheritdoc/>
    public override int DiscoveryGroupSortingOrder
    {
        get
        {
            return 9400;
        }
    }

    /// <inheritdoc/>
    public override string DiscoveryGroupIconResourceName16
    {
        get
        {
            return IconResourceName16;
        }
    }

    /// <inheritdoc/>
    public override string DiscoveryGroupIconResourceName32
    {
        get
        {
            return IconResourceName32;
        }
    }

    /// <inheritdoc/>
    public override int DiscoveryDatabaseSortingOrder
    {
        get
        {
            // Starting value for the databases made by Discover; each later data source gets 10
            // more.
            return 2060;
        }
    }

    /// <inheritdoc/>
    public override SerializableDatabaseGroup[] Discover(
        GlobalState     owner,
        ExecutionOptions executionOptions)
    {
        // Any failure, including one rethrown from the per-source loop, reaches the outer catch,
        // which tags it before rethrowing.
        try
        {
            var databases = new ObservableCollection<SerializableDatabase>();

            // Key holds the data sources found and Value holds the exceptions gathered while
            // looking for them; the two lists are handled separately below.
            var odbcDataSources = GetOdbcDataSources(owner, executionOptions);

            var discoveryDatabaseSortingOrder =
                DiscoveryDatabaseSortingOrder;

            // Sorting orders follow the order of Key: with three sources the databases get 2060,
            // 2070 and 2080.
            foreach (var odbcDataSource
                     in
                     odbcDataSources
                         .Key)
            {
                try
                {
                    // The full connection string is the seed for the database GUID, so two sources
                    // with identical connection strings would get the same ID.
                    var databaseId = $"{odbcDataSource.OdbcConnectionString}";

                    // The database ID is a GUID derived from the ODBC connection string through
                    // GuidUtility.Create in the Draritix namespace, so the same data source yields
                    // the same ID on every discovery run; changing the connection string text
                    // changes the ID.
                    var database = new SerializableDatabase(
                        GuidUtility.Create(owner, executionOptions, GuidUtility.DraritixNamespace, databaseId),
                        odbcDataSource.ConnectionName,
                        odbcDataSource.ConnectionDescription,
                        null,
                        UserLogonCodeMode,
                        null,
                        PasswordMode,
                        null,
                        discoveryDatabaseSortingOrder,
                        AuthenticationMode.Default,
                        AuthenticationMode.Default,
                        false,
                        false,
                        new List<DataContainer>(1)
                        {
                            new SerializableDataContainer(
                                10,
                                Name,
                                odbcDataSource.OdbcConnectionString,
                                true,
                                false,
                                null,
                                null,
                                Editability.Always,
                                Editability.Always,
                                null,
                                null,
                                null,
                                string.Empty)
                        },
                        null,
                        null,
                        UserLogOnCodeLabel,
                        PasswordLabel,
                        UserLogonCodeHint,
                        PasswordHint,
                        null,
                        null,
                        IconResourceName16,
                        false,
                        null,
                        null,
                        SerializableDefinedDatabases.GetDiscoverySettingsFileNamePath(owner, executionOptions));

                    // Adding happens only after construction succeeds, and the sorting order rises
                    // only after adding, so a source that throws takes no sorting slot.
                    databases.Add(database);

                    discoveryDatabaseSortingOrder += 10;
                }
                catch (Exception serverDiscoveryException)
                {
                    // Tags the exception under the key "Name" with the provider name and rethrows,
                    // so one bad data source stops discovery of all the others.
                    serverDiscoveryException.
                        Data.
                        AddOrKeepUntyped(owner, executionOptions, nameof(Name), @"MSODBC");

                    throw;
                }
            }

            // Unlike failures inside the loop, these exceptions are only written to the trace and
            // never thrown, so discovery still returns whatever sources were found.
            var discoveryExceptions = odbcDataSources.Value;

            // The null check comes first, so a missing exception list is treated the same as an
            // empty one.
            if (discoveryExceptions != null && discoveryExceptions.Any())
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Found exceptions during discovery of Microsoft ODBC providers:");

                // Numbering starts at 0, so the first traced line reads "Exception 0: ...".
                var exceptionNumber = 0;

                foreach (var discoveryException in discoveryExceptions)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Exception {exceptionNumber}: {discoveryException}");

                    exceptionNumber++;
                }
            }

            // One group holds every discovered database and uses the group-level id, name, order
            // and icons declared above; with no data sources it holds an empty collection.
            var databaseGroup =
                new SerializableDatabaseGroup(
                    DiscoveryGroupId,
                    DiscoveryGroupName,
                    DiscoveryGroupSortingOrder,
                    null,
                    null,
                    Description,
                    DiscoveryGroupIconResourceName16,
                    DiscoveryGroupIconResourceName32,
                    databases);

            // Always returns a one-element array, even when no databases were found.
            return new[] {databaseGroup};
        }
        catch (Exception e)
        {
            // Uses the same key as the inner catch but the display text rather than the short
            // name; what the key holds after both calls depends on AddOrKeepUntyped.
            e.
                Data.
                AddOrKeepUntyped(owner, executionOptions, nameof(Name), @"Microsoft ODBC");

            throw;
        }
    }

    /// <inheritdoc/>
    public override string Name
    {
        get
        {
            // This short name is also the value written into exception data by the inner catch in
            // Discover and the name given to each discovered data container.
            return @"MSODBC";
        }
    }

    /// <inheritdoc/>
    public override string DisplayName
    {
        get
        {
            return "Microsoft ODBC";
        }
    }

    /// <inheritdoc/>
    public override string ShortName
    {
        get
        {
            return _shortName;
        }
    }

    /// <inheritdoc/>
    public override string Abbreviation
    {
        get
        {
            return @"INVODBC";
        }
    }

    /// <inheritdoc/>
    public override string Description
    {
        get
        {
            return _description;
        }
    }

    /// <inheritdoc/>
    public override string Documentation
    {
        get
        {
            return _documentation;
        }
    }

    /// <inheritdoc/>
    public override string TechnicalDocumentationURL
    {
        get
        {
            return _technicalDocumentationURL;
        }
    }

    /// <inheritdoc/>
    public override string DefaultUserLogonCode
    {
        get
        {
            return _defaultUserLogOnCode;
        }
    }

    /// <inheritdoc/>
    public override string DefaultPassword
    {
        get
        {
            return _defaultPassword;
        }
    }

    /// <inheritdoc/>
    public override Editability UserLogonCodeMode
    {
        get
        {
            return _defaultUserLogOnCodeEditMode;
        }
    }

    /// <inheritdoc/>
    public override Editability PasswordMode
    {
        get
        {
            return _defaultPasswordEditMode;
        }
    }

    /// <inheritdoc/>
    public override Guid DefaultConnectionId
    {
        get
        {
            return _defaultConnectionId;
        }
    }

    /// <inheritdoc/>
    public override string UserLogOnCodeLabel
    {
        get
        {
            return _userLogOnCodeLabel;
        }
    }

    /// <inheritdoc/>
    public override string PasswordLabel
    {
        get
        {
            return _passwordLabel;
        }
    }

    /// <inheritdoc/>
    public override string PasswordHint
    {
        get
        {
            return _passwordHint;
        }
    }

    /// <inheritdoc/>
    public override string IconResourceName16
    {
        get
        {
            return _iconResourceName16;
        }
    }

    /// <inheritdoc/>
    public override string IconResourceName32
    {
        get
        {
            return _iconResourceName32;
        }
    }

    /// <inheritdoc/>
    public override string UserLogonCodeHint
    {
        get
        {
            return _userLogOnCodeHint;
        }
    }

    /// <inheritdoc/>
    public override string DocumentationURL
    {
        get
        {
            return _documentationURL;
        }
    }

    /// <inheritdoc/>
    public override string DownloadImplementationURL
    {
        get
        {
            return _downloadImplementationURL;
        }
    }

    /// <inheritdoc/>
    public override bool IsProductionUseAllowed
    {
        // The following flags are fixed for this provider and never depend on a connection or a
        // driver.
        get { return true; }
    }

    /// <inheritdoc/>
    public override bool IsPublicDataSource
    {
        get { return false; }
    }

    /// <inheritdoc/>
    public override bool IsCommunityEdition
    {
        get { return false; }
    }

    /// <inheritdoc/>
    public override bool IsInfluencerMaximumNumberOfJoins
    {
        get { return true; }
    }

    /// <inheritdoc/>
    protected override string[] AllowedUserLogonCodeConnectionStringAttributes
    {
        get
        {
            // Connection string keys treated as the user log-on code; both the short ODBC form and
            // the long form are accepted.
            return new[] { @"UID", @"User ID" };
        }
    }

    /// <inheritdoc/>
    protected override string[] AllowedPasswordConnectionStringAttributes
    {
        get
        {
            // Connection string keys treated as the password, in the same short and long forms as
            // the user keys.
            return new[] { @"PWD", @"Password" };
        }
    }

    /// <inheritdoc/>
    protected override int IndexEntryMaxBytes
    {
        get
        {
            return MAXIMUM_INDEX_ENTRY_BYTE_COUNT;
        }
    }

    /// <inheritdoc/>
    public override string SqlPrefixParameter
    {
        get
        {
            // Parameters are written with a colon prefix, for example ":id".
            return @":";
        }
    }

    /// <inheritdoc/>
    public override char SqlLikeWildcardCharacter
    {
        get
        {
            // Taking element 0 of a one-character literal yields the char '%'.
            return @"%"[0];
        }
    }

    /// <inheritdoc/>
    public override string VirtualIndexColumnName
    {
        get
        {
            // Name reported as the virtual index column.
            return @"RID";
        }
    }

    /// <inheritdoc/>
    public override string ProviderInvariantName
    {
        get
        {
            return @"System.Data.Odbc";
        }
    }

    /// <inheritdoc/>
    public override string ProviderFactoryTypeName
    {
        get
        {
            // The factory type name and both assembly names below are read through reflection from
            // the other OdbcProvider type, so they follow that type if it moves.
            return typeof(XI.Technical.Network.Implementations.ODBC.OdbcProvider).FullName;
        }
    }

    /// <inheritdoc/>
    public override string AssemblyFullName
    {
        get
        {
            return typeof(XI.Technical.Network.Implementations.ODBC.OdbcProvider).Assembly.FullName;
        }
    }

    /// <inheritdoc/>
    public override string AssemblyName
    {
        get
        {
            return typeof(XI.Technical.Network.Implementations.ODBC.OdbcProvider).Assembly.GetName().Name;
        }
    }

    /// <inheritdoc/>
    public override string ProviderFriendlyName
    {
        get
        {
            return @"Draritix Open Data ODBC Provider";
        }
    }

    /// <inheritdoc/>
    public override string ProviderDescription
    {
        get
        {
            return @"Draritix Open Data ODBC Provider";
        }
    }

    /// <inheritdoc/>
    protected override string EscapePrefixText
    {
        get
        {
            // Must stay paired with EscapePostfixText. With the backtick pattern, Order becomes
            // `Order`; with the plain double-quote pattern it becomes "Order"; the escaped-quote
            // pattern and any unmatched value both open with U&".
            switch (dataSourceQuotedIdentifierPattern)
            {
                case DATASOURCE_QUOTED_IDENTIFIER_REGEX:
                    return @"""";

                case DATASOURCE_QUOTED_IDENTIFIER_REGEX_QUOTE:
                    return @"U&""";

                case DATASOURCE_QUOTED_IDENTIFIER_REGEX_BACK:
                    return @"`";

                default:
                    return @"U&""";
            }
        }
    }

    /// <inheritdoc/>
    protected override string EscapePostfixText
    {
        get
        {
            // Closing halves for the prefixes above; the escaped-quote pattern and the default
            // case add an ESCAPE clause with a backslash, giving U&"Order" ESCAPE '\' overall.
            switch (dataSourceQuotedIdentifierPattern)
            {
                case DATASOURCE_QUOTED_IDENTIFIER_REGEX:
                    return @"""";

                case DATASOURCE_QUOTED_IDENTIFIER_REGEX_QUOTE:
                    return @""" ESCAPE '\'";

                case DATASOURCE_QUOTED_IDENTIFIER_REGEX_BACK:
                    return @"`";

                default:
                    return @""" ESCAPE '\'";
            }
        }
    }

    /// <inheritdoc/>
    public override string GetPartitionsLabelSingular(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The null-conditional call makes this return null when Manager is not an
        // IBasicProviderManager, instead of throwing.
        return
            (Manager as IBasicProviderManager)?.GetTranslationOfKey(owner, executionOptions, @"ODBCDataSource_Singular");
    }

    /// <inheritdoc/>
    public override string GetPartitionsLabelPlural(GlobalState owner, ExecutionOptions executionOptions)
    {
        return
            (Manager as IBasicProviderManager)?.GetTranslationOfKey(owner, executionOptions, @"ODBCDataSource_Plural");
    }

    /// <inheritdoc/>
    public override bool SupportsPartitions
    {
        get { return false; }
    }

    /// <inheritdoc/>
    public override bool SupportsNoSelectedPartitions
    {
        get { return false; }
    }

    /// <inheritdoc/>
    public override bool SupportsMultipleSelectedPartitions
    {
        get { return false; }
    }

    /// <inheritdoc/>
    protected override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(
        GlobalState     owner,
        ExecutionOptions executionOptions,
        bool            failWhenPartitionListNotAvailable)
    {
        // Never queries the data source; it always reports success with a PartitionInfo built
        // without a partition list, which matches SupportsPartitions being false.
        return
            (
                ActionResultStatus.Success,
                new PartitionInfo(owner, executionOptions, Manager, this, null));
    }

    /// <inheritdoc/>
    protected override PartitionInfo GetPartitionsFromConnection(
        GlobalState     owner,
        ExecutionOptions executionOptions,
        IConnection     connection)
    {
        // The connection is only checked for null and is not otherwise read; the result is the
        // same PartitionInfo that GetPartitionsUncached returns.
        if (connection == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                @"Connection not supplied for determining connectors.",
                XI.Technical.Network.Implementations.ODBC.OdbcProvider.ProviderConnectionId);
        }

        return new PartitionInfo(owner, executionOptions, Manager, this, null);
    }

    /// <inheritdoc/>
    public override bool Supports(
        GlobalState     owner,
        ExecutionOptions executionOptions,
        string          function)
    {
        // Every function name, including the one named explicitly, returns false, so no optional
        // feature is reported as supported.
        switch (function)
        {
            case @"query-cancellation-two-way":
                return false;

            default:
                return false;
        }
    }

    /// <inheritdoc/>
    public override string GetFormat(
        GlobalState     owner,
        ExecutionOptions executionOptions,
        string          function,
        params          object[] arguments)
    {
        // Returns an empty format for every function and ignores the arguments.
        return string.Empty;
    }

    /// <inheritdoc/>
    protected override string GetCurrentPartition(GlobalState owner, ExecutionOptions executionOptions, IConnection connection)
    {
        // After the null check the partition name is always the fixed text "ODBC", whatever the
        // connection points to.
        if (connection == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                @"Connection not supplied for determining partitions.",
                XI.Technical.Network.Implementations.ODBC.OdbcProvider.ProviderConnectionId);
        }

        return "ODBC";
    }

    /// <inheritdoc/>
    protected override UserInformation GetClientInfo(GlobalState owner, ExecutionOptions executionOptions, Connection connection)
    {
        // Takes the first user name that is neither null nor empty: the database session user,
        // then the configured log-on code, then the Windows account.
        var userCode = DbSessionUser;

        if (string.IsNullOrEmpty(userCode))
        {
            userCode = UserLogOnCode;
        }

        if (string.IsNullOrEmpty(userCode))
        {
            // Fallback built from the process's Windows identity and lowercased with the current
            // culture, for example domain WORKGROUP and user Operator give "workgroup\operator".
            userCode = Environment.UserDomainName.ToLower() + @"\" + Environment.UserName.ToLower();
        }

        var result = new UserInformation(owner, executionOptions, null, userCode, GetUserLanguage(owner, executionOptions, connection));

        return result;
    }

    /// <inheritdoc/>
    public override ICollection<char> GetLegalSqlCharacters(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Both candidate sets hold the same characters, so dataSourceIdentifierCase changes only
        // which set object is returned, not which characters are allowed.
        var result =
            dataSourceIdentifierCase == 1
                ? _SQL_LEGAL_MIXED_CASE_CHARACTERS
                : _SQL_LEGAL_CHARACTERS;

        return result;
    }

    public override ICollection<char> GetLegalSqlFirstCharacters(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Same selection as GetLegalSqlCharacters, applied to the first-character sets, which
        // leave out the digits.
        var result =
            dataSourceIdentifierCase == 1
                ? _SQL_LEGAL_MIXED_CASE_FIRST_CHARACTERS
                : _SQL_LEGAL_FIRST_CHARACTERS;

        return result;
    }

    /// <inheritdoc/>
    protected override string GetUserLanguage(GlobalState owner, ExecutionOptions executionOptions, Connection connection)
    {
        // Fixed language tag returned whatever the connection or the user settings are;
        // GetClientInfo passes it into UserInformation.
        return @"nl-nl";
    }

    /// <inheritdoc/>
    protected override string GetDataContainerId(GlobalState owner, ExecutionOptions executionOptions, Connection connection)
    {
        if (connection == null)
        {
            throw new DraritixSystemException(
                owner, executionOptions, @"Cannot determine ID as connection not supplied.",
                XI.Technical.Network.Implementations.ODBC.OdbcProvider.ProviderConnectionId);
        }

        // Both the wrapper and its underlying database connection must exist; the second check
        // reads DataSource and Database from that inner object below.
        if (connection.DatabaseConnection == null)
        {
            throw new DraritixSystemException(
                owner, executionOptions, @"Cannot determine ID as connection not supplied.",
                @"Database not yet connected.");
        }

        // Builds "/product/data source/database", for example "/Prod/DSN1/sales"; an empty part
        // leaves two slashes next to each other, as in "/Prod//sales".
        var databaseIdSb = new StringBuilder(128);

        databaseIdSb.
            Append(@"/");

        databaseIdSb.
            Append(DataSourceDataSourceProductName);

        databaseIdSb.
            Append(@"/");

        databaseIdSb.
            Append(
                connection.DatabaseConnection.DataSource);

        databaseIdSb.
            Append(@"/");

        databaseIdSb.
            Append(
                connection.DatabaseConnection.Database);

        string result = databaseIdSb.ToString();

        return
            result;
    }

    /// <inheritdoc/>
    protected override string GetDatabaseVersion(GlobalState owner, ExecutionOptions executionOptions, Connection connection)
    {
        // Reads ServerVersion only while the connection is open; in any other state, such as
        // closed or connecting, it returns the fixed text instead.
        if (connection.DatabaseConnection.State == System.Data.ConnectionState.Open)
        {
            return connection.DatabaseConnection.ServerVersion;
        }

        return @"No open connection";
    }

    /// <inheritdoc/>
    protected override string GetDatabaseVersionNumber(GlobalState owner, ExecutionOptions executionOptions, Connection connection)
    {
        // Reads the connection state but returns an empty string whether or not the connection is
        // open.
        if (connection.DatabaseConnection.State == System.Data.ConnectionState.Open)
        {
            return string.Empty;
        }

        return string.Empty;
    }

    /// <inheritdoc/>
    protected override int GetSessionTimeUtcOffsetSeconds(GlobalState owner, ExecutionOptions executionOptions, Connection connection)
    {
        // Reports a zero offset from UTC for every connection, without asking the server.
        return 0;
    }

    public KeyValuePair<List<OdbcDataSource>, List<Exception>> GetOdbcDataSources(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Creates a new OdbcDataSources around Manager on every call, so each discovery lists the
        // sources again rather than reusing an earlier result.
        var providerConfiguration = new OdbcDataSources(Manager);

        return
            providerConfiguration.GetOdbcDataSources(owner, executionOptions);
    }
}
