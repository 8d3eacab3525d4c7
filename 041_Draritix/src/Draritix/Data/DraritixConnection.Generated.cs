/*
 * Implements an ADO.NET DbConnection. Its Open finds a licence key, checks it, and then turns the
 * connection string into either a single database defined in memory or a database chosen from
 * settings files, before it opens the data context's connection manager. The constructors build a
 * DataContext, register providers and load translations; the connection string is only stored, and
 * it is parsed on Open. State comes from one flag that OpenAfterLicenceCheck sets last and Close
 * clears, and the opened-at time follows that flag. Most public members create their own owner and
 * execution options, and they pass failures to ThrowDbException, which adds connection details to
 * the exception before handing it to the shared error handler.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.OAuth;
using ApplicationInfo = Draritix.AdoNet.Helpers.ApplicationInfo;

namespace Draritix.Data
{
  /// <summary>
  /// Represents an open connection to a data source.
  /// </summary>
  public class DraritixConnection : DbConnection
  {
    /// <summary>
    /// The complete <see cref="DataContext">context</see> of this <see cref="DraritixConnection"/>.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly DataContext _dataContext;

    /// <summary>
    /// Indicates if this <see cref="DraritixConnection"/> is open.
    /// </summary>
    private bool _isOpen;

    // User/password.
    private const string KeywordUserId = "User ID";
    private const string KeywordPassword = "Password";

    /// <summary>
    /// Keys read from the parsed connection string in Open and OpenAfterLicenceCheck. Each one that
    /// is found is removed from the attributes, so the recomposed string holds only what remains
    /// for the data container.
    /// </summary>
    private const string KeywordProvider = "provider";
    private const string KeywordLicenseFile = "license-file";
    private const string KeywordDatabase = "database";
    private const string KeywordOnConnect = "on-connect";

    /// <summary>
    /// Keys whose values Redact masks before the connection string is traced; the password key is
    /// the only one listed.
    /// </summary>
    private string[] _sensitiveKeys = new[] { KeywordPassword };

    /// <summary>
    /// Gets or sets the string used to connect to a data source.
    /// </summary>
    /// <exception cref="ArgumentException">The value supplied is invalid.</exception>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _connectionString;

    /// <summary>
    /// Data source.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string _dataSource;

    /// <summary>
    /// Time when the <see cref="Open" /> was called last in UTC; <c>null</c> if never opened.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private DateTime? _connectionOpenedAtUtc;

    /// <summary>
    /// String version of the server. 
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly string _serverVersion;

    /// <summary>
    /// Static constructor for ADO.NET interface.
    /// </summary>
    static DraritixConnection()
    {
      // Runs once, before the type is first used, with the boot state as owner, so the shared
      // helper is initialised before any constructor traces or creates a DataContext.
      var owner = GlobalState.FromBootState();
      var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner);

      InternalHelper.EnsureInitialized(owner, executionOptions);
    }

    /// <summary>
    /// Constructor of the <see cref="DraritixConnection" />.
    /// </summary>
    public DraritixConnection()
    {
      _sensitiveKeys = new[] { KeywordPassword };

      var owner = GlobalState.ForAuto($"{nameof(DraritixConnection)}.ctor");
      var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner);

      try
      {
        string applicationName = ApplicationInfo.ApplicationName;
        string version = ApplicationInfo.CurrentVersion;

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Application {applicationName}, version {version}.");

        // The DataContext is created before provider registration because Register receives its
        // ConnectionManager, and the later steps read from the same context.
        _dataContext = new DataContext(
          owner,
          executionOptions,
          null);

        // The providers by the names that data containers give them, as the programs register them at their start.
        Draritix.Data.Core.Providers.Providers.Register(owner, executionOptions, null, _dataContext.ConnectionManager, false, null);

        // Translations for the last-resort language are loaded into the shared translation store,
        // so the GetTranslationOfKey calls in Open can produce localised error texts.
        string language = LastResortProvider.GetLastResortLanguage(owner, executionOptions);

        DataContext.TranslationStore.LoadTranslationsFromText(
          DefaultTranslationFiles.GetDefaultTranslationsFile(
            owner,
            executionOptions,
            language,
            null).ContentText
        );

        // Each status line is a triple; only its first two items are traced, as "name: value".
        foreach (Tuple<string, string, string> statusLine in TraceUtility.GetStatusLines(owner, executionOptions))
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"{statusLine.Item1}: {statusLine.Item2}");
        }
      }
      catch (Exception ex)
      {
        // ThrowDbException hands the exception to the shared handler; the throw that follows
        // rethrows the original exception with its stack trace if that handler returns.
        ThrowDbException(owner, executionOptions, ex);
        throw;
      }
    }

    /// <summary>
    /// Initializes a new instance of the  <see cref="DraritixConnection" /> with Connection String
    /// </summary>
    /// <param name="connectionString">The connection string String.</param> 
    public DraritixConnection(string connectionString)
      : this()
    {
      // The chained parameterless constructor has already built the context and registered
      // providers; here the string is only stored, and nothing is parsed or checked until Open.
      var owner = GlobalState.ForAuto($"{nameof(DraritixConnection)}.ctor");
      var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner);

      try
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Application {ApplicationInfo.ApplicationName}, version {ApplicationInfo.CurrentVersion}.");

        ConnectionString = connectionString;
      }
      catch (Exception ex)
      {
        ThrowDbException(owner, executionOptions, ex);
        throw;
      }
    }

    /// <summary>
    /// The <see cref="DataContext">data context</see> for this connection.
    /// </summary>
    internal DataContext DataContext
    {
      get
      {
        return _dataContext;
      }
    }

    /// <summary>
    /// Gets or sets the string used to connect to a data source.
    /// </summary>
    /// <exception cref="ArgumentException">The value supplied is invalid.</exception>
    public override string ConnectionString { get => _connectionString; set => _connectionString = value; }

    public override string Database
    {
      get
      {
        var owner = GlobalState.ForAuto($"{nameof(DraritixConnection)}.{nameof(Database)}");
        var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner);

        try
        {
          // Starts empty, so a failed partition read below falls through to the "<>" result
          // instead of failing the property.
          string[] partitions = new string[0];

          try
          {
            // Collects the selected partition codes of every partition entry into one flat array;
            // a null result from GetPartitions also becomes an empty array.
            partitions = DataContext.ConnectionManager.GetPartitions(owner, executionOptions, null)?.SelectMany(p => p.SelectedPartitionCodes).ToArray() ?? new string[0];
          }
          catch (Exception exPartitions)
          {
            // A failure to read partitions is only traced at error level; the getter then reports
            // no partitions rather than throwing.
            InternalTrace.WriteTrace(owner, executionOptions, DraritixTraceLevel.Error, DraritixTraceTag.Error, exPartitions.Message, $"{nameof(DraritixConnection)}.{nameof(Database)}");
          }

          // With no codes the name is the literal "<>"; otherwise the codes are passed to
          // StringifyFormat.JoinNull with "-" as separator.
          return partitions == null || partitions.Length == 0
            ? "<>"
            : StringifyFormat.JoinNull("-", partitions);
        }
        catch (Exception ex)
        {
          ThrowDbException(owner, executionOptions, ex);
          throw;
        }
      }
    }

    public override string DataSource => _dataSource;

    /// <summary>
    /// Time when the <see cref="Open"/> was called last in UTC; <c>null</c> if never opened.
    /// </summary>
    public DateTime? ConnectionOpenedAtUtc { get => _connectionOpenedAtUtc; protected set => _connectionOpenedAtUtc = value; }

    /// <summary>
    /// Returns a string that represents the version of the server to which the object is connected.
    /// </summary>
    public override string ServerVersion => _serverVersion; 

    /// <summary>
    /// Indicates the state of the <see cref="DraritixConnection"/>.
    /// </summary>
    public override ConnectionState State
    {
      get
      {
        // State is derived only from _isOpen, so it is Open or Closed. It stays Closed while Open
        // runs and after any failure in it, because the flag is set only as the last step of
        // OpenAfterLicenceCheck.
        if (_isOpen)
        {
          return ConnectionState.Open;
        }
        else
        {
          return ConnectionState.Closed;
        }
      }
    }

    /// <summary>
    /// Changes the current database for an open <see cref="DraritixConnection"/> to a new point in time or establish.
    /// </summary>
    /// <param name="databaseName">The database valid time.</param>
    public override void ChangeDatabase(string databaseName)
    {
      var owner = GlobalState.ForAuto($"{nameof(DraritixConnection)}.{nameof(ChangeDatabase)}");
      var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner);

      // Entry and exit traces are written only when tracing is on; the exit trace sits in the
      // finally block, so it also appears when the call fails.
      if (InternalTrace.TraceEnabled)
      {
        InternalTrace.WriteTrace(owner, executionOptions, DraritixTraceLevel.Public, DraritixTraceTag.Entry, null, $"{nameof(DraritixConnection)}.{nameof(ChangeDatabase)}");
      }

      try
      {
        try
        {
          // A null or empty name is rejected with error ADO-400020 before any provider is touched.
          if (string.IsNullOrEmpty(databaseName))
          {
            throw new DraritixSystemException(owner, executionOptions, "ADO-400020", "The databaseName argument may not be empty.");
          }

          // Every active provider, in preference order, is switched to a specific list that holds
          // just this one name as its selected partition; the Database getter later reads these
          // selections back.
          foreach (IDataProvider provider in _dataContext.ConnectionManager.GetActiveDataProvidersSortedByPreference(owner, executionOptions))
            provider.SetSelectedPartitions(owner, executionOptions, null, SetPartitionMode.SpecificList, new[] { databaseName });
        }
        catch (Exception ex)
        {
          // Errors, the empty-name error among them, go through HandleAndThrowError at public
          // trace level rather than ThrowDbException, so no connection details are attached here.
          DraritixException.HandleAndThrowError(DraritixTraceLevel.Public, DraritixTraceTag.Error, ex, $"{nameof(DraritixConnection)}.{nameof(ChangeDatabase)}");
          throw;
        }
      }
      finally
      {
        if (InternalTrace.TraceEnabled)
        {
          InternalTrace.WriteTrace(owner, executionOptions, DraritixTraceLevel.Public, DraritixTraceTag.Exit, null, $"{nameof(DraritixConnection)}.{nameof(ChangeDatabase)}");
        }
      }
    }

    /// <summary>
    /// Close the connection.
    /// </summary>
    public override void Close()
    {
      var owner = GlobalState.ForAuto($"{nameof(DraritixConnection)}.{nameof(Close)}");
      var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner);

      try
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"ConnectionOpenedAtUtc = {_connectionOpenedAtUtc}");
        // The flag and the opened-at time are cleared before the connection manager is closed, so
        // State reports Closed even when that close throws.
        _isOpen = false;
        _connectionOpenedAtUtc = null;

        // The null-conditional calls skip closing when the context or its connection manager is
        // null.
        _dataContext?.ConnectionManager?.Close(owner, executionOptions, true, true);
      }
      catch (Exception ex)
      {
        DraritixException.HandleAndThrowError(DraritixTraceLevel.Public, DraritixTraceTag.Error, ex, $"{nameof(DraritixConnection)}.{nameof(Close)}");
        throw;
      }
    }

    /// <summary>
    /// Returns the <paramref name="input"/> with sensitive information hidden.
    /// </summary>
    /// <param name="owner">
    /// Owner for the execution.
    /// </param>
    /// <param name="executionOptions">
    /// Options to influence execution processing.
    /// </param>
    /// <param name="input">
    /// Unredacted information; possibly containing sensitive keys such as <see cref="KeywordPassword"/>.
    /// </param>
    /// <returns>
    /// Redacted information.
    /// </returns>
    private string Redact(
      GlobalState owner,
      ExecutionOptions executionOptions,
      string input)
    {
      // When SecurityUtility reports that sensitive information may not be displayed, the whole
      // input, whatever it holds, is replaced by the redaction marker.
      if (!SecurityUtility.GetDisplaySensitiveInformation(owner, executionOptions))
      {
        return Constants.CHAR_REDACTED;
      }

      string replacement = Constants.CHAR_REDACTED;

      foreach (string sensitiveKey in _sensitiveKeys)
      {
        // A null input, or one that does not contain the key in any casing, skips the regex for
        // that key, and a null input is returned as null.
        if (input == null || input.IndexOf(sensitiveKey, StringComparison.OrdinalIgnoreCase) < 0)
        {
          continue;
        }

        // The lookbehind anchors on the key; group 1 captures the equals sign with any whitespace
        // around it, and group 2 captures the value up to the next semicolon or the end. For "User
        // ID=u;Password = s3;x=1", group 1 is " = " and group 2 is "s3", which gives "User
        // ID=u;Password = " followed by the marker and then ";x=1".
        var r = new System.Text.RegularExpressions.Regex(
          $@"((?<={System.Text.RegularExpressions.Regex.Escape(sensitiveKey)})\s*={{1}}\s*)([^;]+)",
          System.Text.RegularExpressions.RegexOptions.IgnoreCase
        );

        // Keeps group 1, so the key and the equals sign survive and only the value is replaced.
        string formatString = $@"$1{replacement}";

        input = r.Replace(input, formatString);
      }

      return input;
    }

    /// <summary>
    /// Open a connection to the server.
    /// </summary>
    public override void Open()
    {
      var owner = GlobalState.ForAuto($"{nameof(DraritixConnection)}.{nameof(Open)}");
      var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner);

      if (InternalTrace.TraceEnabled)
      {
        InternalTrace.WriteTrace(owner, executionOptions, DraritixTraceLevel.Public, DraritixTraceTag.Entry, null, $"{nameof(DraritixConnection)}.{nameof(Open)}");
      }

      string user = null;

      try
      {
        // The central settings directory is set up before any licence file or settings file is
        // looked up.
        FileUtility.EnsureCentralSettingsDirectoryConfigured(owner, executionOptions);

        DraritixTrace.WriteLine(owner, executionOptions, nameof(Open));

        // The connection string is traced only after Redact has masked it.
        DraritixTrace.WriteLine(owner, executionOptions, $"Connection String: '{Redact(owner, executionOptions, ConnectionString)}'.");

        // Parses the stored connection string into attributes. The Data Source attribute is
        // dropped, so it never reaches the recomposed string handed to a data container.
        var cb = Draritix.Data.ConnectionString.GetConnectionAttributes(owner, executionOptions, null, null, ConnectionString, "DraritixConnection");

        cb.Remove("Data Source");

        string connectionString = ConnectionString;

        // A license-file attribute is removed from the attributes as soon as it is found, so
        // OpenAfterLicenceCheck never sees it.
        if (cb.TryGetValue(owner, executionOptions, KeywordLicenseFile, out string licenseFile))
        {
          cb.Remove(KeywordLicenseFile);

          connectionString = cb.ComposedConnectionString;

          DraritixTrace.WriteLine(owner, executionOptions, $"License file parameter '{licenseFile}' found in connection string.");
        }
        else
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"No license file parameter found in connection string.");
          licenseFile = null;
        }

        // The licence is looked for in stages, each only when the previous one found nothing: the
        // license-file attribute, then the default file from soft licence settings if that file
        // exists, then FileUtility.GetDefaultLicenseKey, then a key generated for the two studio
        // applications, and otherwise an error.
        if (string.IsNullOrEmpty(licenseFile))
        {
          string defaultLicenseFile = LicenseUtility.GetDefaultLicenseFileNamePath(owner, executionOptions).Item1;

          if (!string.IsNullOrEmpty(defaultLicenseFile))
          {
            if(System.IO.File.Exists(defaultLicenseFile))
            {
              licenseFile = defaultLicenseFile;

              DraritixTrace.WriteLine(owner, executionOptions, $"License file '{defaultLicenseFile}' from soft license settings defined.");
            }
            else
            {
              DraritixTrace.WriteLine(owner, executionOptions, $"License file '{defaultLicenseFile}' from soft license settings does not exist.");
            }
          }
          else
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"No soft license settings defined.");
          }

        }

        string licenseKey;

        // A named file that does not exist gives no key and is only traced; the search then moves
        // on to the default licence key.
        if (!string.IsNullOrEmpty(licenseFile))
        {
          if(System.IO.File.Exists(licenseFile))
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"License file '{licenseFile}' defined in connection string with 'license-file' keyword.");

            string content = FileBasicUtility.ReadAllTextFromFile(owner, executionOptions, licenseFile);
  
            licenseKey = LicenseUtility.ExtractLicenseKeyFromText(owner, executionOptions, content);

          }
          else
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"License file '{licenseFile}' defined in connection string with 'license-file' keyword does not exist.");
            licenseKey = null;
          }

        }
        else
        {
          licenseKey = null;
        }

        // The default key search also replaces licenseFile, so the file passed to CheckNewLicense
        // is the one the key came from.
        if (string.IsNullOrEmpty(licenseKey))
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Going to search for a default license file locally.");

          (string defaultLicenseKey, string defaultLicenseKeyFile, _) = FileUtility.GetDefaultLicenseKey(owner, executionOptions);

          licenseKey = defaultLicenseKey;
          licenseFile = defaultLicenseKeyFile;
        }

        // For developers allow access on the fly.
        // For production settings one must login.
        if (string.IsNullOrEmpty(licenseKey))
        {
          // Only the two listed studio applications get an Enterprise agreement key, generated for
          // their bridge application and the current brand. Any other application fails with error
          // AADO-014528, whose text names the application. A null pair leaves the key null for the
          // licence check.
          switch (ApplicationInfo.Application.KnownApplication)
          {
            case KnownApplication.DraritixBridgeStudioForDevelopers:
              DraritixTrace.WriteLine(owner, executionOptions, $"Generating internal license key for Draritix Bridge Studio on the fly.");

              var pair = ApplicationAgreementKeys.GetAgreementKey(
                owner,
                executionOptions,
                Application.DraritixBridgeForDevelopers,
                LicenseEdition.Enterprise,
                ProductBrand.GetApplicationBrand(owner, executionOptions).KnownProductBrand);

              licenseKey = pair?.Key;
              break;
            case KnownApplication.DraritixBridgeStudioForPowerBi:
              DraritixTrace.WriteLine(owner, executionOptions, $"Generating internal license key for Draritix Bridge Studio for PowerBI on the fly.");

              var pairPowerBi = ApplicationAgreementKeys.GetAgreementKey(
                owner,
                executionOptions,
                Application.DraritixBridgeForPowerBi,
                LicenseEdition.Enterprise,
                ProductBrand.GetApplicationBrand(owner, executionOptions).KnownProductBrand);

              licenseKey = pairPowerBi?.Key;
              break;
            default:
              throw new DraritixLicenseException(owner, executionOptions, 
                "AADO-014528",
                _dataContext.ConnectionManager.GetTranslationOfKey(owner, executionOptions, "no-license-key-defined-for-user-application").FormatSafe(ApplicationInfo.Application));
          }
        }

        // The licence is checked with the connection manager of the context that
        // DataContext.GetCurrent returns; the connection opens only if that check returns.
        var dataContext = DataContext.GetCurrent(owner, executionOptions);

        // License check.
        LicenseUtility.CheckNewLicense(
          owner,
          executionOptions,
          dataContext.ConnectionManager,
          licenseKey,
          null,
          false,
          licenseFile);

        // The attributes passed on have had Data Source and license-file removed. The user is
        // passed by reference, so the catch block can trace which user was being opened.
        OpenAfterLicenceCheck(owner, executionOptions, cb, ref user);
      }
      catch (Exception ex)
      {
        if (InternalTrace.TraceEnabled)
        {
          // On failure the user read so far is traced, shown as "<empty>" when none was read.
          InternalTrace.WriteTrace(owner, executionOptions, DraritixTraceLevel.Public, DraritixTraceTag.Entry, $"user: '{user ?? "<empty>"}'", $"{nameof(DraritixConnection)}.{nameof(Open)}");
        }

        ThrowDbException(owner, executionOptions, ex);
        throw;
      }

      if (InternalTrace.TraceEnabled)
      {
        InternalTrace.WriteTrace(owner, executionOptions, DraritixTraceLevel.Public, DraritixTraceTag.Exit, null, $"{nameof(DraritixConnection)}.{nameof(Open)}");
      }
    }

    /// <summary>
    /// The steps of <see cref="Open"/> after its licence check, on the attributes of the connection string that the
    /// check leaves; <paramref name="user"/> is the user it reads.
    /// </summary>
    internal void OpenAfterLicenceCheck(GlobalState owner, ExecutionOptions executionOptions, ConnectionStringAttributes cb, ref string user)
    {
        string password;
        string connectionString;

        // Startup user messages are shown before any connection string attribute is read.
        InternalHelper.ShowUserMessages(owner, executionOptions, UserMessageEventTypes.Startup);

        // Each known attribute is read and removed in turn; an attribute that is absent leaves its
        // variable null.
        if (cb.TryGetValue(owner, executionOptions, KeywordUserId, out user))
        {
          cb.Remove(KeywordUserId);

          DraritixTrace.WriteLine(owner, executionOptions, $"User ID parameter in connection string contains '{user}'.");
        }
        else
        {
          user = null;
        }

        if (cb.TryGetValue(owner, executionOptions, KeywordPassword, out password))
        {
          cb.Remove(KeywordPassword);
          // Only the presence of a password is traced, never its value.
          DraritixTrace.WriteLine(owner, executionOptions, $"Password parameter in connection string contains a value, probably.");
        }
        else
        {
          password = null;
        }

        if (cb.TryGetValue(owner, executionOptions, KeywordProvider, out string pProvider))
        {
          cb.Remove(KeywordProvider);
          DraritixTrace.WriteLine(owner, executionOptions, $"Default provider parameter in connection string is '{pProvider}'.");
        }
        else
        {
          pProvider = null;
        }

        if (cb.TryGetValue(owner, executionOptions, KeywordDatabase, out string database))
        {
          cb.Remove(KeywordDatabase);
          DraritixTrace.WriteLine(owner, executionOptions, $"Database parameter in connection string is '{database}'.");
        }
        else
        {
          database = null;
        }

        if (cb.TryGetValue(owner, executionOptions, KeywordOnConnect, out string onConnect))
        {
          cb.Remove(KeywordOnConnect);
          DraritixTrace.WriteLine(owner, executionOptions, $"On-connect parameter in connection string is '{onConnect}'.");
        }
        else
        {
          onConnect = null;
        }

        // Build the new one to tell what's really used from now on.
        connectionString = cb.ComposedConnectionString;

        // Exactly one of provider and database must be given. Both missing and both present are
        // rejected with a DraritixSqlException that carries translated texts.
        if (string.IsNullOrEmpty(pProvider) && string.IsNullOrEmpty(database))
        {
          throw new DraritixSqlException(
            owner, executionOptions,
            "User-ID and provider not specified.",
            DataContext.ConnectionManager.GetTranslationOfKey(owner, executionOptions, "non-valid-connection-string-for-open-require-provider-and-user"),
            DataContext.ConnectionManager.GetTranslationOfKey(owner, executionOptions, "resubmit-sql-statement-with-user-id-and-provider-defined"));
        }

        if (!string.IsNullOrEmpty(pProvider) && !string.IsNullOrEmpty(database))
        {
          throw new DraritixSqlException(
            owner, executionOptions,
            "Only one of User-ID and provider is allowed to be specified.",
            DataContext.ConnectionManager.GetTranslationOfKey(owner, executionOptions, "non-valid-connection-string-for-open-allow-only-one-of-both-provider-and-user"),
            DataContext.ConnectionManager.GetTranslationOfKey(owner, executionOptions, "resubmit-sql-statement-with-user-id-and-provider-defined"));          
        }

        Guid databaseId;
        Guid databaseGroupId;

        // With a provider and no database, a definition holding one database is built in memory:
        // one read-only container, named after the provider and holding the remaining connection
        // string, inside one database group with fixed identifiers.
        if (string.IsNullOrEmpty(database))
        {
          DraritixTrace.WriteLine(owner, executionOptions, "No user specified; going to add default OAuth provider management.");

          databaseId = new Guid("E63FA590-623F-4CFA-8E2B-C81C6BA351FD");
          databaseGroupId = new Guid("E63FA590-623F-4CFA-8E2B-C81C6BA352FD");

          const string databaseGroupName = "Internal for Connection.Open defaults without user data.";

          var databaseName = pProvider;

          var connectionString2 = connectionString;

          var containers = new List<DataContainer>
          {
              new SerializableDataContainer(owner, executionOptions, 0, pProvider, connectionString2, true, true, null, null, Editability.ReadOnly, Editability.ReadOnly, null, null, null, null)
          };

          var serializableDatabase = new SerializableDatabase(
              owner,
              executionOptions,
              databaseId,
              databaseName,
              null,
              null,
              0,
              AuthenticationMode.Default,
              AuthenticationMode.Default,
              null,
              false,
              dataContainers: containers);

          // All database groups defined before are removed, so the group built here is the only
          // one, and its database is then selected by full name.
          _dataContext.ConnectionManager.DefinedDatabases.DatabaseGroups.Clear();

          _dataContext.ConnectionManager.DefinedDatabases.DatabaseGroups.Add(
            new SerializableDatabaseGroup
              (
                owner,
                executionOptions,
                databaseGroupId,
                databaseGroupName,
                10,
                null, null, null, null, null,
                databases: new ObservableCollection<SerializableDatabase> { serializableDatabase }
              )
           );

          _dataContext.ConnectionManager.SetDatabaseFullName(owner, executionOptions, serializableDatabase.FullName);
        }
        else
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Explicit database '{database}' specified; reading available providers.");

          // With a database name, the defined databases are read from the settings files that
          // SerializableDefinedDatabases finds, and the database is selected by that name.
          var readSettingsResults = _dataContext.ConnectionManager.ReadSettingsFromFiles(
            owner,
            executionOptions,
            SerializableDefinedDatabases.SearchSettingsFiles(owner, executionOptions), false, false, true, false);

          _dataContext.ConnectionManager.SetDatabaseFullName(owner, executionOptions, database);
        }

        // The user and password taken from the string, each possibly null, form the only entry in
        // the credentials container passed to Open.
        var accountData = new Credentials(
          owner,
          executionOptions,
          user,
          password,
          null,
          null,
          null,
          null,
          null);

        var credentialsContainer = new CredentialsContainer();

        credentialsContainer.Add(
          owner,
          executionOptions,
          null,
          accountData
        );

        // The headless OAuth provider is registered before the manager opens. Whether it counts as
        // licensed is decided by the supplied function, which checks the ProviderOAuthHeadless
        // module, and it is registered as not essential.
        var oauthBackgroundProvider = _dataContext.ConnectionManager.RegisterProvider<OAuthBackgroundProvider>(
          owner,
          executionOptions,
          null,
          10010,
          isLicensedFunction: () => LicenseUtility.IsModuleLicensed(owner, executionOptions, LicenseModules.ProviderOAuthHeadless),
          attributeValues: null,
          essential: false);

        // Opens the connection manager with these credentials; the out flag is discarded.
        _dataContext.ConnectionManager.Open(
          owner,
          executionOptions,
          credentialsContainer,
          false,
          out bool _);

        var exc = new DraritixLicenseException(owner, executionOptions, "AADO-014537",
          this.DataContext.ConnectionManager.GetTranslationOfKey(owner, executionOptions, "invalid-user-id-and-or-provider")
          .FormatSafe(user, pProvider));

        exc.SetNaturalKey(owner, executionOptions, user);

        AddConnectionDetailsToException(owner, executionOptions, exc);

        _dataContext.Error.HandleUnexpectedException(
          owner,
          executionOptions,
          null,
          exc);

        // When an on-connect attribute was given, its text is run as a passthrough SQL action
        // after the manager has opened; its result is not used.
        if (!string.IsNullOrEmpty(onConnect))
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Setting ODA password.");

          var result = _dataContext.ConnectionManager.PassthroughSqlAction(
            owner,
            executionOptions,
            onConnect, null, null, null);
        }

        // Marking the connection open is the last step, so any earlier failure leaves State Closed
        // and ConnectionOpenedAtUtc null.
        _isOpen = true;
        _connectionOpenedAtUtc = DateTime.UtcNow;

        InternalHelper.ShowUserMessages(owner, executionOptions, UserMessageEventTypes.AfterLogon);

        DraritixTrace.WriteLine(owner, executionOptions, $"ConnectionOpenedAtUtc = {_connectionOpenedAtUtc}");
    }

    protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
    {
      var owner = GlobalState.ForAuto($"{nameof(DraritixConnection)}.{nameof(BeginDbTransaction)}");
      var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner);

      if (InternalTrace.TraceEnabled)
      {
        InternalTrace.WriteTrace(owner, executionOptions, DraritixTraceLevel.Public, DraritixTraceTag.Entry, null, $"{nameof(DraritixConnection)}.{nameof(BeginDbTransaction)}");
      }

      // Transactions are not supported: after the entry trace, every call throws
      // NotSupportedException.
      throw new NotSupportedException();
    }

    protected override DbCommand CreateDbCommand()
    {
      var owner = GlobalState.ForAuto($"{nameof(DraritixConnection)}.{nameof(CreateDbCommand)}");
      var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner);

      if (InternalTrace.TraceEnabled)
      {
        InternalTrace.WriteTrace(owner, executionOptions, DraritixTraceLevel.Public, DraritixTraceTag.Entry, null, $"{nameof(DraritixConnection)}.{nameof(CreateDbCommand)}");
      }

      // Each call returns a new DraritixCommand bound to this connection.
      return new DraritixCommand(
        this);
    }

    protected override void Dispose(bool disposing)
    {
      var owner = GlobalState.ForAuto($"{nameof(DraritixConnection)}.{nameof(Dispose)}");
      var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner);

      try
      {
        // Close runs after the base disposal, whatever the value of disposing.
        base.Dispose(disposing);

        Close();
      }
      finally
      {
        // The nested finally blocks make both cleanups run even when Close or the first cleanup
        // throws.
        try
        {
          SoftLicenseValidation.Cleanup(owner, executionOptions);
        }
        finally
        {
          BaseSystemHelper.Cleanup(owner, executionOptions);
        }
      }
    }

    public override DataTable GetSchema()
    {
      // An empty collection name is forwarded to the overload that takes one name.
      return GetSchema(string.Empty);
    }

    public override DataTable GetSchema(string collectionName)
    {
      var owner = GlobalState.ForAuto($"{nameof(DraritixConnection)}.{nameof(GetSchema)}");
      var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner);

      try
      {
        // Forwards with an empty restrictions array to the overload with two arguments; any
        // exception from it goes through ThrowDbException.
        return GetSchema(collectionName, new string[0]);
      }
      catch (Exception ex)
      {
        ThrowDbException(owner, executionOptions, ex);
        throw;
      }
    }

    internal void AddConnectionDetailsToException(GlobalState owner, ExecutionOptions executionOptions, Exception ex)
    {
      // Server version, database name and opened-at time are added only while the connection is
      // open; reading Database queries the connection manager's partitions.
      if (this.State == ConnectionState.Open)
      {
        // Failures while adding data are traced and swallowed, so adding details never replaces
        // the exception being reported.
        try
        {
          bool d3 = ex.Data.AddOrKeepUntyped(owner, executionOptions, "ServerVersion", ServerVersion, false);
          bool d4 = ex.Data.AddOrKeepUntyped(owner, executionOptions, "Database", Database, false);
          bool d4a = ex.Data.AddOrKeepUntyped(owner, executionOptions, "ConnectionOpenedAt", ConnectionOpenedAtUtc, false);
        }
        catch (Exception exInside)
        {
          DraritixTrace.WriteLine(owner, executionOptions, $"Exception while setting context: '{exInside}'.");
        }
      }

      try
      {
        // The connection state and the two trace switches are added whether or not the connection
        // is open.
        bool d5 = ex.Data.AddOrKeepUntyped(owner, executionOptions, "DraritixConnectionState", State, false);
        bool d7 = ex.Data.AddOrKeepUntyped(owner, executionOptions, "InternalTraceIsUsed", InternalTrace.DiagnosticsEnabled, false);
        bool d8 = ex.Data.AddOrKeepUntyped(owner, executionOptions, "InternalTraceExit", InternalTrace.TraceEnabled, false);
      }
      catch (Exception exInside)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Exception while setting context: '{exInside}'.");
      }
    }

    /// <summary>
    /// Throws a <see cref="DbException" />
    /// </summary>
    /// <param name="ex">The original exception.</param>
    private void ThrowDbException(
      GlobalState owner,
      ExecutionOptions executionOptions,
      Exception ex)
    {
      // Details are attached first, so the handler receives the exception with them already added.
      AddConnectionDetailsToException(owner, executionOptions, ex);

      DraritixException.HandleAndThrowError(
        DraritixTraceLevel.Error,
        DraritixTraceTag.Error,
        ex,
        $"{nameof(DraritixConnection)}.{nameof(ThrowDbException)}");
    }
  }
}
