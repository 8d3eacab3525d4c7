/*
 * Redirects loading of a provider's client assembly to the highest version installed in the global
 * assembly cache, and opens connections through that version. GetHighestClientVersion first tries
 * an exact load of AssemblyFullName and otherwise scans the GAC folders, caching the scan result
 * until ResetCachesWithSystemData clears it. Before the first open, OnOpen rewrites the provider's
 * row in the system.data configuration section so that DbProviderFactories.GetFactory, called from
 * GetDbFactoryUncached, points at that version. While that rewrite runs, and while
 * CreateNativeDatabaseConnectionAndAttach creates a connection, appDomain_AssemblyResolve is
 * attached to the AppDomain under a static lock, so failing loads of the client assembly are
 * answered with the highest version. Failures along the way are decorated through
 * AddProviderPropertiesToException, which also adds the found version.
 */
namespace Draritix.Data.Windows.Providers;

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using Draritix.Basics;

/// <summary>
/// Abstract base class for all providers with automatic assembly resolution.
/// </summary>
public abstract class AnsiSqlProviderBaseAutoResolve : AnsiSqlProviderBase {
    /// <summary>
    /// Guards the one-time registration in OnOpen for this instance, together with
    /// _didResolveEventHookup.
    /// </summary>
    private readonly object _lockAssemblyResolve = new();

    /// <summary>
    /// Set only after AddToSystemSectionIfNeeded returns; if that call throws, the flag stays false
    /// and the next OnOpen tries again. It is read once outside the lock and once inside it, so
    /// only the first opener does the work.
    /// </summary>
    private bool _didResolveEventHookup;

    /// <summary>
    /// Serializes the version scan in GetHighestClientVersion and its reset.
    /// AddProviderPropertiesToException also checks whether the current thread already holds it.
    /// </summary>
    private readonly object _lockGetHighestClientVersion = new();
    /// <summary>
    /// Volatile so the unlocked first check in GetHighestClientVersion sees the write made inside
    /// the lock.
    /// </summary>
    private volatile bool _getHighestClientVersionIsDetermined;
    /// <summary>
    /// Static, so the windows in which appDomain_AssemblyResolve is attached are serialized across
    /// all instances in the process, not just within one provider.
    /// </summary>
    private static readonly object _lockAssemblyLoad;
    private static Regex _assemblyRegexInstantClientUB4;
    private static Regex _assemblyRegexInstantClientUB22;
    /// <summary>
    /// Set while appDomain_AssemblyResolve runs its own Assembly.Load, so a nested resolve request
    /// for the same name is refused instead of recursing.
    /// </summary>
    private bool _isResolveActive;
    /// <summary>
    /// Holds the scan result, null included; it is only meaningful while
    /// _getHighestClientVersionIsDetermined is true.
    /// </summary>
    private Version? _cachedHighestClientVersion;

    /// <summary>
    /// Builds both folder-name patterns once for all instances; afterwards they are only read.
    /// </summary>
    static AnsiSqlProviderBaseAutoResolve() {
      _lockAssemblyLoad = new object();
      _assemblyRegexInstantClientUB4 = new Regex(@"(.*)__(.*)", RegexOptions.Compiled);
      _assemblyRegexInstantClientUB22 = new Regex(@"(.*)_(.*)__(.*)", RegexOptions.Compiled);
    }

    /// <summary>
    /// Constructor for a provider with automatic assembly resolution.
    /// </summary>
    /// <param name="owner">Global state object.</param>
    /// <param name="executionOptions">Execution options for the execution of (non)queries/statements/procedures using the provider.</param>
    /// <param name="sqlExecutionStep"/>
    public AnsiSqlProviderBaseAutoResolve(
      GlobalState owner,
      ExecutionOptions? executionOptions,
      SqlExecutionStep? sqlExecutionStep)
      : base(
        owner,
        executionOptions,
        sqlExecutionStep) {
    }


    /// <summary>
    /// Resets the caches when the system data is expected to be different from the cached version.
    /// For example after a login attempt.
    /// </summary>
    /// <param name="owner">Global state object.</param>
    /// <param name="executionOptions">Execution options for the execution of (non)queries/statements/procedures using the provider.</param>
    protected override void ResetCachesWithSystemData(
      GlobalState owner,
      ExecutionOptions executionOptions) {
      // Base caches are cleared first; then the version cache is dropped so the next
      // GetHighestClientVersion call repeats the exact load or the GAC scan.
      base.ResetCachesWithSystemData(
        owner,
        executionOptions);
      
      // Taking the lock makes a reset wait for a scan in progress, so that scan cannot store its
      // result after the reset and have it survive.
      lock (_lockGetHighestClientVersion) {
        _getHighestClientVersionIsDetermined = false;
        _cachedHighestClientVersion = null;
      }
    }

    /// <summary>
    /// Called just before the opening of a connection with the database.
    /// After this base method assembly load reconfiguration is active.
    /// </summary>
    /// <param of="owner">Global state object.</param>
    /// <param of="executionOptions">Execution options for the execution of (non)queries/statements/procedures using the provider.</param>
    /// <param of="sqlExecutionStep"/>
    /// <param of="database">Database to which to open the connection.</param>
    /// <param of="dataContainer">Encrypted form of the user name, password and other sensitive attributes of the connection.</param>
    /// <param of="credentials">Credentials to use for connection.</param>
    public override void OnOpen(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      SerializableDatabase database,
      DataContainer dataContainer,
      Credentials credentials) {
      // Stays null throughout this method; it only fills the connection argument of the decorating
      // calls in the catch block.
      Connection? connection = null;

      try {
        // A missing database, or a data container that is not a SerializableDataContainer, ends in
        // the itgenase319 exception below, which the catch block then decorates like any other
        // failure.
        if (database is not null
            && dataContainer is not null
            && dataContainer is SerializableDataContainer serializableDataContainer) {
          // Double-checked: the unlocked test skips the lock once registration is done, and the
          // inner test stops a second thread that waited on the lock from repeating it.
          if (!_didResolveEventHookup) {
            lock (_lockAssemblyResolve) {
              if (!_didResolveEventHookup) {

                // The handler is attached here because the version lookup inside
                // AddToSystemSectionIfNeeded loads the client assembly, and a failing load of it
                // should be answered with the highest version.
                lock (_lockAssemblyLoad) {
                  AppDomain.CurrentDomain.AssemblyResolve += appDomain_AssemblyResolve;

                  try {
                    AddToSystemSectionIfNeeded(
                      owner,
                      executionOptions,
                      sqlExecutionStep);
                  }
                  finally {
                    // Detached in finally so the handler is not left on the AppDomain after an
                    // exception in the registration.
                    AppDomain.CurrentDomain.AssemblyResolve -= appDomain_AssemblyResolve;
                  }
                }

                _didResolveEventHookup = true;
              }
            }
          }

          // Runs after the registration, so a provider factory looked up from here on reads the
          // rewritten system.data row.
          base.OnOpen(
            owner,
            executionOptions,
            sqlExecutionStep,
            database,
            dataContainer,
            credentials);
        } else {
          throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgenase319",
            "Could not use data container.");
        }
      } catch (Exception exception) {
        // The exception first gets the provider properties; then both open flags are reset so the
        // provider is not left marked as opened after a failed open.
        AddProviderPropertiesToException(
          owner,
          executionOptions,
          sqlExecutionStep,
          null,
          connection,
          exception);
        IsOpened = false;
        IsAfterOpened = false;

        // A new pattern variable is needed because the one from the try block is out of scope
        // here; the connection string and provider name are attached only for the serializable
        // container type.
        if (dataContainer is SerializableDataContainer serializableDataContainer) {
          exception.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-ansia-sql-open-connection-string",
            AnonymizedConnectionString);
          exception.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-ansia-sql-open-provider-name",
            serializableDataContainer.ProviderName);
        }

        AddProviderPropertiesToException(
          owner,
          executionOptions,
          sqlExecutionStep,
          null,
          connection,
          exception);

        Exception newException;

        // GetDisconnectedException may hand back the same exception or a different one describing
        // the same failure.
        newException = GetDisconnectedException(
          owner,
          executionOptions,
          sqlExecutionStep,
          exception);

        // Comparing by reference chooses between "throw;", which keeps the original stack trace,
        // and throwing the replacement.
        if (ReferenceEquals(newException, exception)) {
          throw;
        } else {
          throw newException;
        }
      }
    }

    /// <summary>
    /// Create native database connection using factory.
    /// </summary>
    /// <param name="owner">Global state object.</param>
    /// <param name="executionOptions">Execution options for the execution of (non)queries/statements/procedures using the provider.</param>
    /// <param name="sqlExecutionStep"/>
    /// <param name="pooledConnection">Previously created connection.</param>
    /// <returns></returns>
    protected override DbConnection CreateNativeDatabaseConnectionAndAttach(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        Connection pooledConnection) {
      var factory = GetDbFactory(
        owner,
        executionOptions,
        sqlExecutionStep);

      // A null factory is reported as a validation error whose translated message carries
      // ProviderInvariantName; it is decorated before being thrown.
      if (factory is null) {
        Exception exception = new ValidationException(
          owner,
          executionOptions,
          "itgenase099",
          Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_factory_can_not_create_par1").FormatSafe(ProviderInvariantName));

        AddProviderPropertiesToException(
          owner,
          executionOptions,
          sqlExecutionStep,
          null,
          exception);

        throw exception;
      }

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        "Create native database connection using factory with auto resolution.",
        "itgenase390");

      DbConnection result;

      // CreateConnection instantiates the provider's connection type, which can make the runtime
      // load the client assembly; with the handler attached, a failing load of it is redirected to
      // the highest version found. The static lock keeps this window from overlapping another
      // instance's attach and detach.
      lock (_lockAssemblyLoad) {
        AppDomain.CurrentDomain.AssemblyResolve += appDomain_AssemblyResolve;

        try {
          result = factory.CreateConnection();
        }
        finally {
          AppDomain.CurrentDomain.AssemblyResolve -= appDomain_AssemblyResolve;
        }
      }
      
      // A factory may return null from CreateConnection; that case becomes itgenase350 instead of
      // reaching the pooled connection.
      if (result is null) {
        throw new DraritixSystemException(
          owner,
          executionOptions,
          "itgenase350",
          "Could not create a native database connection.");
      }

      // The new native connection is attached to the pooled connection before being returned, so
      // both refer to the same object.
      pooledConnection.SetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, result);

      return result;
    }

    /// <summary>
    /// Loads an assembly. Used for automatic resolution.
    /// </summary>
    /// <param name="sender">Source of the event.</param>
    /// <param name="args">Requested assembly.</param>
    /// <returns>The resolved assembly or null.</returns>
    private Assembly? appDomain_AssemblyResolve(
      object sender,
      ResolveEventArgs args) {
      // Only used in trace messages, to tell which name was requested and, when known, by which
      // assembly.
      string resolveAssemblyHistory;

      if (args.RequestingAssembly is null) {
        resolveAssemblyHistory = $" (resolution of assembly {args.Name})";
      } else {
        resolveAssemblyHistory = $" (resolution of assembly {args.Name} within app domain requested by {args.RequestingAssembly.CodeBase})";
      }

      var name = new AssemblyName(args.Name);

      if (name.Name?.Equals(AssemblyName) ?? false) {
        // The event carries no caller context, so the handler builds its own global state and
        // default execution options.
        GlobalState owner = GlobalState.ForAuto();
        ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner);

        // A request that arrives while the Assembly.Load below is still running is refused with a
        // warning, so that inner load fails rather than re-entering this branch.
        if (!_isResolveActive) {
          SqlExecutionStep? sqlExecutionStepResolve = null;

          Version? highestVersion;

          // Resolve to the highest possible.
          //
          try {
            // An InvalidOperationException from the lookup counts as "no version found"; other
            // exceptions propagate to whoever triggered the load.
            highestVersion = GetHighestClientVersion(
              owner,
              executionOptions,
              sqlExecutionStepResolve);
          }
          catch (InvalidOperationException) {
            highestVersion = null;
          }

          if (highestVersion is not null) {
            string newName = $"{AssemblyFullName}, Version={highestVersion}";
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Load {newName}{resolveAssemblyHistory}",
              "itgenase391");

            try {
              // Set before Load so that, if Load itself raises AssemblyResolve for this name, the
              // nested call returns null; finally resets it on both success and failure.
              _isResolveActive = true;
              Assembly result;

              result = Assembly.Load(newName);

              // Records on the instance which exact version was loaded.
              AssemblyLoadedFullNameWithVersion = newName;

              AssemblyInfo.InfoToTrace(
                owner,
                executionOptions,
                result);

              return result;
            }
            catch (Exception ex) {
              // An exception thrown from an AssemblyResolve handler reaches the code whose load
              // triggered it, so it is decorated with both the requested name and the redirected
              // name before being rethrown.
              AddProviderPropertiesToException(
                owner,
                executionOptions,
                sqlExecutionStepResolve,
                null,
                ex);
              ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-ansi-sql-assembly-resolve-name",
                name);
              ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-ansi-sql-assembly-resolve-newname",
                newName);

              throw;
            }
            finally {
              _isResolveActive = false;
            }
          }

          // Reached when no version was found; the method then returns null, so the original load
          // fails.
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Highest version of assembly requested is null. Assembly not loaded.{resolveAssemblyHistory}",
            "itgenase392",
            loggingLevel: LoggingLevel.Warning);
        }
        else {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Assembly resolution prevention enabled of resolve data client. Assembly not loaded.{resolveAssemblyHistory}",
            "itgenase393",
            loggingLevel: LoggingLevel.Warning);
        }
      }

      // Null tells the runtime this handler did not resolve the request.
      return null;
    }


    /// <summary>
    /// Uses the highest version of the assembly, as far as known by the GAC.
    /// </summary>
    /// <param name="owner"/>
    /// <param name="executionOptions"/>
    /// <param name="sqlExecutionStep"/>
    /// <returns>The highest version of the client assembly, or null when none is found.</returns>
    public Version? GetHighestClientVersion(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep? sqlExecutionStep) {
      // Double-checked: once a scan result is cached, callers return it without taking the lock.
      if (!_getHighestClientVersionIsDetermined) {
        lock (_lockGetHighestClientVersion) {
          if (!_getHighestClientVersionIsDetermined) {
            Assembly? assembly;

            try {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Get highest version of assembly '{AssemblyFullName}'.",
                "itgenase394");

              // ReflectionOnlyLoad looks for AssemblyFullName exactly as written without running
              // its code. FileNotFoundException means no exact match and leads to the folder scan;
              // any other failure returns null without caching, so the next call tries again.
              assembly = Assembly.ReflectionOnlyLoad(
                AssemblyFullName);
            }
            catch (FileNotFoundException) {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Can not load an assembly for {AssemblyFullName}. Ignoring this assembly.",
                "itgenase395",
                loggingLevel: LoggingLevel.Warning);
              assembly = null;
            }
            catch (Exception) {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Can not load an assembly for {AssemblyFullName}. Ignoring this assembly.",
                "itgenase396",
                loggingLevel: LoggingLevel.Warning);
              return null;
            }

            // Exact match found: the assembly is loaded for execution and its version returned.
            // This path returns before the cache is filled, so each call repeats the load.
            if (assembly is not null) {
              // When the assembly has a fixed version, it is returned.

              try {
                var before = DateTime.UtcNow;

                assembly = Assembly.Load(
                  AssemblyFullName);

                var assemblyAssemblyLocation = assembly.Location;
                AssemblyInfo.InfoToTrace(
                  owner,
                  executionOptions,
                  assembly);

                AssemblyInfo loadedAssemblyInfo = AssemblyInfo.FromAssembly(
                    owner,
                    executionOptions,
                    assembly);

                // The file version description is read only when the file at Location exists;
                // otherwise null appears in the trace message.
                var assemblyAssemblyLocationVersionDescription = FileBasicUtility.CheckFileExists(
                    owner,
                    executionOptions,
                    assemblyAssemblyLocation,
                    false
                  )
                  ? FileBasicUtility.GetFileVersionDescription(
                    owner,
                    executionOptions,
                    assemblyAssemblyLocation)
                  : null;

                var msDone = (DateTime.UtcNow - before).TotalMilliseconds;

                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  string.Format(
                    "Loaded client driver {0} directly by exact name match in {1:N0} ms. Version is {2} ({3}).",
                    AssemblyName,
                    msDone,
                    loadedAssemblyInfo.GetVersionFourDigits(owner, executionOptions),
                    assemblyAssemblyLocationVersionDescription).FormatSafe(),
                  "itgenase397",
                  durationMilliseconds: msDone);

                return new Version(
                  loadedAssemblyInfo.GetVersionFourDigits(owner,
                    executionOptions));
              }
              catch (Exception exception) {
                // Load failures are decorated and rethrown. This runs under
                // _lockGetHighestClientVersion, so AddProviderPropertiesToException skips its own
                // version lookup here.
                AddProviderPropertiesToException(
                  owner,
                  executionOptions,
                  sqlExecutionStep,
                  null,
                  exception);
                exception.Data.AddOrKeepUntyped(
                  owner,
                  executionOptions,
                  "draritix-ansi-sql-assembly-full-load-name",
                  AssemblyFullName);

                throw;
              }
            }

            // Try to find the latest version explicitly.

            var is64Bit = Is64Bit();

            // Search roots: the MSIL folders of the pre-.NET 4 GAC and the .NET 4 GAC, plus the
            // two folders for the process bitness, four in all.
            var rootDirectories = new List<string>(3);
            rootDirectories.Add(
              Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.Windows),
                "assembly",
                "GAC_MSIL",
                AssemblyName));
            rootDirectories.Add(
              Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.Windows),
                "Microsoft.NET",
                "assembly",
                "GAC_MSIL",
                AssemblyName));

            // Is64Bit reflects the process, so a 32-bit process on 64-bit Windows searches GAC_32.
            if (is64Bit) {
              rootDirectories.Add(
                Path.Combine(
                  Environment.GetFolderPath(Environment.SpecialFolder.Windows),
                  "assembly",
                  "GAC_64",
                  AssemblyName));
              rootDirectories.Add(
                Path.Combine(
                  Environment.GetFolderPath(Environment.SpecialFolder.Windows),
                  "Microsoft.NET",
                  "assembly",
                  "GAC_64",
                  AssemblyName));
            }
            else {
              rootDirectories.Add(
                Path.Combine(
                  Environment.GetFolderPath(Environment.SpecialFolder.Windows),
                  "assembly",
                  "GAC_32",
                  AssemblyName));
              rootDirectories.Add(
                Path.Combine(
                  Environment.GetFolderPath(Environment.SpecialFolder.Windows),
                  "Microsoft.NET",
                  "assembly",
                  "GAC_32",
                  AssemblyName));
            }

            // Stays null if no folder yields a match; that null is cached like any found version.
            Version? highestClientVersion = null;

            foreach (var gacDir in rootDirectories) {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Search GAC folder {gacDir} for the highest version of client driver {AssemblyName}.",
                "itgenase398");

              // A missing root is only traced and the next root is searched.
              if (Directory.Exists(gacDir)) {
                // A subfolder counts only if it contains AssemblyName + ".dll"; its folder name,
                // not the file, supplies the version.
                foreach (var dirVersion in Directory.GetDirectories(gacDir)) {
                  var expectedVersionedDllLocation = Path.Combine(
                    dirVersion,
                    AssemblyName + ".dll"
                  );
                  if (FileBasicUtility.CheckFileExists(
                        owner,
                        executionOptions,
                        expectedVersionedDllLocation,
                        false
                      )
                  ) {
                    var fileVersionDescription = FileBasicUtility.GetFileVersionDescription(
                      owner,
                      executionOptions,
                      expectedVersionedDllLocation);

                    // The prefixed form is tried first; the field comments show which group holds
                    // the version in each form.
                    var result = _assemblyRegexInstantClientUB22.Match(
                      new DirectoryInfo(dirVersion).Name);
                    if (result.Success) {
                      // A group that is not a valid version string makes the Version constructor
                      // throw, which ends the scan with that exception.
                      var foundVersion = new Version(
                        result.Groups[2].Captures[0].Value);
                      if (highestClientVersion is null) {
                        DraritixTrace.WriteLine(
                          owner,
                          executionOptions,
                          $"Found a version '{foundVersion}' of client driver {AssemblyName} in {dirVersion} ({fileVersionDescription}). Now preferred candidate.",
                          "itgenase399");
                        highestClientVersion = foundVersion;
                      }
                      else {
                        if (highestClientVersion < foundVersion) {
                          DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Found higher and hopefully better version '{foundVersion}' of client driver {AssemblyName} in {dirVersion} ({fileVersionDescription}). Now preferred candidate.",
                            "itgenase400");
                          highestClientVersion = foundVersion;
                        }
                        else if (highestClientVersion == foundVersion) {
                          DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Found identical version '{foundVersion}' of client driver {AssemblyName} in {dirVersion} ({fileVersionDescription}). Ignored as candidate.",
                            "itgenase401");
                        }
                        else {
                          // Must be a lower version as a previous version was already accepted.

                          DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Found lower and probably worse version '{foundVersion}' of client driver {AssemblyName} in {dirVersion} ({fileVersionDescription}). Ignored as candidate.",
                            "itgenase402");
                        }
                      }
                    }
                    else {
                      // Falls back to version__token names, where group 1 holds the version.
                      result = _assemblyRegexInstantClientUB4.Match(
                        new DirectoryInfo(dirVersion).Name);
                      if (result.Success) {
                        var foundVersion = new Version(
                          result.Groups[1].Captures[0].Value);
                        if (highestClientVersion is null) {
                          DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            $"Found a version '{foundVersion}' of client driver {AssemblyName} in {dirVersion} ({fileVersionDescription}). Now preferred candidate.",
                            "itgenase403");
                          highestClientVersion = foundVersion;
                        }
                        else {
                          if (highestClientVersion < foundVersion) {
                            DraritixTrace.WriteLine(
                              owner,
                              executionOptions,
                              $"Found higher and hopefully better version '{foundVersion}' of client driver {AssemblyName} in {dirVersion} ({fileVersionDescription}). Now preferred candidate.",
                              "itgenase404");
                            highestClientVersion = foundVersion;
                          }
                          else if (highestClientVersion == foundVersion) {
                            DraritixTrace.WriteLine(
                              owner,
                              executionOptions,
                              $"Found identical version '{foundVersion}' of client driver {AssemblyName} in {dirVersion} ({fileVersionDescription}). Ignored as candidate.",
                              "itgenase405");
                          }
                          else {
                            // Must be a lower version as a previous version was already accepted.

                            DraritixTrace.WriteLine(
                              owner,
                              executionOptions,
                              $"Found lower and probably worse version '{foundVersion}' of client driver {AssemblyName} in {dirVersion} ({fileVersionDescription}). Ignored as candidate.",
                              "itgenase406");
                          }
                        }
                      }
                    }
                  }
                }
              }
              else {
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $"Can not find GAC folder {gacDir} to search for the highest version of a client driver.",
                  "itgenase407");
              }
            }

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Determined highest version of assembly '{AssemblyName}' is '{highestClientVersion}'.",
              "itgenase408");

            // The value is stored before the volatile flag is written, so a reader that sees the
            // flag without locking also sees this value.
            _cachedHighestClientVersion = highestClientVersion;
            _getHighestClientVersionIsDetermined = true;
          }
        }
      }

      return _cachedHighestClientVersion;
    }

    /// <summary>
    /// Is the container 64 bit hosted?
    /// </summary>
    /// <returns>True if 64bit, false otherwise.</returns>
    private bool Is64Bit() {
      // IntPtr is 8 bytes only in a 64-bit process.
      return IntPtr.Size == 8;
    }

    /// <summary>
    /// Retrieve provider factory from the internal operating system configured registered providers.
    /// </summary>
    /// <param of="owner">Global state object.</param>
    /// <param of="executionOptions">Execution options for the execution of (non)queries/statements/procedures using the provider.</param>
    /// <param of="sqlExecutionStep"/>
    /// <returns>Database provider factory for provider with current provider invariant name.</returns>
    protected override DbProviderFactory GetDbFactoryUncached(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep) {
      try {
        // GetFactory looks the invariant name up among the registered providers, which include the
        // row AddToSystemSectionIfNeeded may have rewritten.
        return DbProviderFactories.GetFactory(ProviderInvariantName);
      }
      catch (Exception exception) {
        // The original exception is decorated before being wrapped, and becomes the inner
        // exception of the result built below.
        AddProviderPropertiesToException(
          owner,
          executionOptions,
          sqlExecutionStep,
          null,
          exception);
        exception.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-provider-ansi-get-factory-provider-invariant-name",
          ProviderInvariantName);
        ValidationException.SetNaturalKey(owner, executionOptions, exception, ProviderInvariantName, true);

        // When DownloadImplementationURL is empty this stays null, and the interpolations below
        // add nothing.
        var additionalDownload = !string.IsNullOrEmpty(DownloadImplementationURL) ? $" For more information consult '{DownloadImplementationURL}'." : null;

        Exception result;

        // GetFactory throws ArgumentException for an invariant name that is not registered; the
        // registered providers are then listed into the exception data to show what was available.
        if (exception is ArgumentException) {
          var dataTable = DbProviderFactories.GetFactoryClasses();
          var row = 0;
          if (dataTable is not null) {
            foreach (DataRow rawProviderFactory in dataTable.Rows) {
              // Only rows with exactly four columns are listed. The keys are numbered from 0 in
              // the order of the listed rows, for example
              // "draritix-provider-ansi-get-factory-provider-list-0".
              if (dataTable.Columns.Count == 4) {
                var name = DataBasicUtility.ConvertToString(owner, executionOptions, rawProviderFactory[0]);
                var description = DataBasicUtility.ConvertToString(owner, executionOptions, rawProviderFactory[1]);
                var invariant = DataBasicUtility.ConvertToString(owner, executionOptions, rawProviderFactory[2]);
                var assemblyQualifiedName =
                  DataBasicUtility.ConvertToString(owner, executionOptions, rawProviderFactory[3]);
                var entry = "Provider {0} ({1}), invariant {2} has assembly qualified name '{3}'.".FormatSafe(name, description, invariant, assemblyQualifiedName);
                exception.Data.AddOrKeepUntyped(
                  owner,
                  executionOptions,
                  "draritix-provider-ansi-get-factory-provider-list-{0:N0}".FormatSafe(row),
                  entry);

                row++;
              }
            }
          }

          // Whether a GAC version exists selects the advice: none found points at the process
          // bitness, e.g. "installed in a 64-bit version" in a 64-bit process, while a found
          // version points at installation and configuration instead.
          Version? highestVersion;

          try {
            highestVersion = GetHighestClientVersion(
              owner,
              executionOptions,
              sqlExecutionStep);
          }
          catch (InvalidOperationException) {
            highestVersion = null;
          }

          if (highestVersion is null) {
            result = new DraritixSystemException(
              owner,
              executionOptions,
              "itgenase019",
              $"Can not load the provider with name '{ProviderInvariantName}'.",
              $"Please make sure that the provider is installed in a {(Environment.Is64BitProcess ? 64 : 32)}-bit version.{additionalDownload}",
              null, null,
              exception);
          }
          else {
            result = new DraritixSystemException(
              owner,
              executionOptions,
              "itgenase018",
              $"Can not load the provider with name '{ProviderInvariantName}'.",
              $"Please make sure that the provider is installed and configured correctly.{additionalDownload}",
              null,
              null,
              exception);
          }
        }
        else if (exception is ConstraintException) {
          result = new DraritixSystemException(
            owner,
            executionOptions,
            "itgenase031",
            $"The provider with name '{ProviderInvariantName}' has been loaded multiple times.",
            "Please make sure that the provider is defined in exactly one of machine.config, app.config or web.config.",
            null,
            null,
            exception);
        }
        else {
          // Any other exception gets the generic itgenase007 message.
          result = new DraritixSystemException(
            owner,
            executionOptions,
            "itgenase007",
            $"Can not load the provider with name '{ProviderInvariantName}'.",
            $"Please make sure that the provider is installed and configured correctly.{additionalDownload}",
            null,
            null,
            exception);
        }

        // The catch always throws, so the method only ever returns the factory from GetFactory.
        throw result;
      }
    }

    private void AddToSystemSectionIfNeeded(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep? sqlExecutionStep) {
      var newVersion = GetHighestClientVersion(
        owner,
        executionOptions,
        sqlExecutionStep);

      if (newVersion is not null) {
        var newName =
          $"{AssemblyFullName}, Version={newVersion}";
        var assemblyQualifiedName =
          $"{ProviderFactoryTypeName}, {newName}".FormatSafe();

        try {
          // The section is read as a DataSet whose first table holds the registered providers, and
          // Rows.Find searches its primary key for the invariant name. A missing section, or one
          // of another type, leaves dataSet null and sends the access into the catch below.
          var dataSet = System.Configuration.ConfigurationManager.GetSection("system.data") as DataSet;
          var dataRowView = dataSet.Tables[0].Rows.Find(ProviderInvariantName);

          // An existing row is removed first, so the Add below does not collide on the same key.
          if (dataRowView is not null) {
            var beforeRowRemove = DateTime.UtcNow;

            dataSet.Tables[0].Rows.Remove(dataRowView);

            var msRowRemove = (DateTime.UtcNow - beforeRowRemove).TotalMilliseconds;

            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              string.Format("Remove the existing entry in ADO.NET system.data classes for the provider '{0}' in {1:N0} ms.", ProviderInvariantName, msRowRemove),
              "itgenase409",
              durationMilliseconds: msRowRemove);
          }

          var beforeRowAdd = DateTime.UtcNow;

          // Column order is friendly name, description, invariant name, assembly-qualified name,
          // the same four-column layout GetDbFactoryUncached reads. AcceptChanges then commits
          // both the removal and the addition.
          dataSet.Tables[0].Rows.Add(
            ProviderFriendlyName,
            ProviderDescription,
            ProviderInvariantName,
            assemblyQualifiedName);
          dataSet.AcceptChanges();

          var msRowAdd = (DateTime.UtcNow - beforeRowAdd).TotalMilliseconds;

          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            string.Format("ADO.NET registration of {0}: '{1}' as '{2}' ({3:N0} ms).", ProviderInvariantName, ProviderFriendlyName, assemblyQualifiedName, msRowAdd),
            "itgenase410",
            durationMilliseconds: msRowAdd);
        }
        catch (Exception exception) {
          // Any failure here is only logged as a warning; the open continues with whatever
          // registration is already in place.
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Ignored exception during CreateDataProviderSection: " + exception.Message, "itgenase411",
            loggingLevel: LoggingLevel.Warning);
        }
      }
      else {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          "No assembly found that can act as provider.",
          "itgenase412");
      }
    }

    /// <summary>
    /// Adds extra properties to the exception.
    /// For example the started SQL statement.
    /// </summary>
    /// <param of="owner">Global state object.</param>
    /// <param of="executionOptions">Execution options for the execution of (non)queries/statements/procedures using the provider.</param>
    /// <param of="sqlExecutionStep"/>
    /// <param of="executionStatistics"/>
    /// <param of="pooledConnection">The active connection when the exception was encountered.</param>
    /// <param of="ex"></param>
    protected override void AddProviderPropertiesToException(
      GlobalState owner,
      ExecutionOptions
        executionOptions,
      SqlExecutionStep? sqlExecutionStep,
      ExecutionStatistics? executionStatistics,
      IConnection pooledConnection,
      Exception ex) {
      // Base properties come first; the highest client version is added on top when one can be
      // found.
      base.AddProviderPropertiesToException(
        owner,
        executionOptions,
        sqlExecutionStep,
        executionStatistics,
        pooledConnection,
        ex);
      
      Version? highestVersion;

      try {
        // Looking up the version while an exception is being handled can itself run the GAC scan
        // on the first call. Any exception there is ignored so the original exception is not
        // replaced, and no lookup is started while this thread is already inside one.
        highestVersion = Monitor.IsEntered(_lockGetHighestClientVersion)
          ? null
          : GetHighestClientVersion(
            owner,
            executionOptions,
            sqlExecutionStep);
      }
      catch (Exception) {
        highestVersion = null;
      }

      if (highestVersion is not null) {
        ex.Data.AddOrKeepUntyped(
          owner,
          executionOptions,
          "draritix-ansi-sql-db-highest-client-version",
          highestVersion.ToString());

      }
    }
  }
