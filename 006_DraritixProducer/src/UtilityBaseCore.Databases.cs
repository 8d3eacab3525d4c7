/*
 * Loads the database connection definitions used for discovery, picks icon names for databases and
 * their groups, and opens or checks the connection on the shared connection manager. All
 * connection work goes through the manager returned by DataContext.Current.GetConnectionManager.
 * CheckConnection checks the license and then either opens the chosen database without a dialog
 * through OpenDatabase, or shows the log-on dialog. After each successful log-on through the
 * dialog or OpenDatabase, it records the database as a used favorite. OpenDatabase turns failures
 * into a ValidationException with a message code and adds connection details to every exception
 * that leaves it. RegisterSupportPerson passes a support person's details to the central error
 * handler inside a ValidationException that it does not throw.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using IOPath = System.IO.Path;
using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer
{
  public abstract partial class UtilityBaseCore
  {
    /// <summary>
    /// Sends a support person's details to the error handler at Debug level. It builds a
    /// ValidationException and hands it over, so the method returns normally instead of throwing.
    /// </summary>
    private void RegisterSupportPerson(GlobalState owner, ExecutionOptions executionOptions, string emailAddress, string firstName, string lastName, string gender, string phoneWork, string originDescription, string languageCode)
    {
      AssemblyInfo.FromAssembly(owner, executionOptions, typeof(UtilityBaseCore).Assembly);
      
      // The message code depends on the application brand: two known brands get their own codes
      // and every other brand gets the generic one. The formatted message takes gender, first
      // name, last name, email address and work phone, in that order.
      ValidationException validationException =
        new ValidationException(owner, executionOptions,
          (ProductBrand.GetApplicationBrand(owner, executionOptions).KnownProductBrand) switch
          {
            KnownProductBrand.Zipowl              => "itgenuty546",
            KnownProductBrand.DataAssistInsurance => "itgenuty547",
            _                                     => "itgenuty371"
          },
          DataContext.Current.Translations.fenladex_uty371_user_message_par5.FormatSafe(
            gender, firstName, lastName, emailAddress, phoneWork));
      
      // Each detail is stored under its own data key, apart from the formatted message, so the
      // handler can read the fields one by one. The step value is a fixed 2.
      validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-support-person-step", 2);
      validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-support-person-email-address", emailAddress);
      validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-support-person-language-code", languageCode);
      validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-support-person-origin", originDescription);
      validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-support-person-first-name", firstName);
      validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-support-person-last-name", lastName);
      validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-support-person-phone-work", phoneWork);
      validationException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-support-person-gender", gender);
      // The email address is the natural key of this exception.
      ValidationException.SetNaturalKey(owner, executionOptions, validationException, emailAddress);

      // The exception is only passed to the handler here and never thrown, so control returns to
      // the caller afterwards.
      ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions,
        null, validationException, false, null, false, null, LoggingLevel.Debug, null, null);
    }

    /// <summary>
    /// Gets all definitions of database connections in the known settings files; the discovery versions.
    ///
    /// Settings files whose name starts with 'settings-discovery' are skipped.
    /// </summary>
    /// <returns>Enumeration of definitions of data connections; the discovery versions without rights filtering.</returns>
    public SerializableDatabaseGroup[] GetExistingConnectionsForDiscovery(GlobalState owner, ExecutionOptions executionOptions)
    {
      // Start time for the total duration written in the closing trace.
      DateTime start = DateTime.UtcNow;
      List<SerializableDatabaseGroup> result = new List<SerializableDatabaseGroup>();

      SettingsFilesConfiguration settingsFilesConfiguration = SerializableDefinedDatabases.SearchSettingsFiles(owner, executionOptions);
      
      DraritixTrace.WriteLine(owner, executionOptions,
        $"Start GetExistingConnectionsForDiscovery over {settingsFilesConfiguration.SettingsFilesCount:N0} settings file(s).",
        "itgenutz210", LoggingLevel.Info, null, null, null, settingsFilesConfiguration.SettingsFilesCount);

      foreach (SettingsFile settingsFile in settingsFilesConfiguration.SettingsFiles)
      {
        string fileNamePath = settingsFile.FileNamePath;

        // Files whose name starts with "settings-discovery" are skipped, ignoring case, so
        // "Settings-Discovery-A.json" is skipped too. Only files that exist are read.
        if (!IOPath.GetFileName(fileNamePath).StartsWith("settings-discovery",
              StringComparison.OrdinalIgnoreCase)
            &&
            FileBasicUtility.CheckFileExists(owner, executionOptions, fileNamePath, false))
        {
          string fileContents = FileBasicUtility.ReadAllTextFromFile(owner, executionOptions, fileNamePath,
            FileShare.Read, null, false);

          // A file with null or empty content is passed over without any message.
          if (!string.IsNullOrEmpty(fileContents))
          {
            // Errors are caught per file, so a file that fails to parse is reported and the loop
            // moves on to the next file. Groups already added from earlier files stay in the
            // result.
            try
            {
              // IsJsonFile decides from the path whether the content is read as JSON or as XML.
              SerializableDefinedDatabases definedDatabases = SerializableDefinedDatabases.IsJsonFile(fileNamePath)
                ? fileContents.FromJson<SerializableDefinedDatabases>(
                  owner, executionOptions)
                : fileContents.FromXml<SerializableDefinedDatabases>(
                  owner, executionOptions);

              // Records which file the definitions came from.
              definedDatabases.SourceFileNamePath = fileNamePath;

              foreach (SerializableDatabaseGroup databaseGroup in definedDatabases
                         .DatabaseGroups)
              {
                // Keeps only the databases whose IsUseLicensed returns true. For example, a group
                // with three databases of which one is licensed is returned holding only that one
                // database. A group with none left is dropped.
                ObservableCollection<SerializableDatabase> licensedDatabases =
                  new ObservableCollection<
                    SerializableDatabase>(databaseGroup
                      .Databases.Where(f => f.IsUseLicensed(owner, executionOptions)));

                if (licensedDatabases.Count > 0)
                {
                  // Replaces the list on the parsed group object itself before adding it to the
                  // result.
                  databaseGroup.Databases = licensedDatabases;
                  result.Add(databaseGroup);
                }
              }
            }
            catch (Exception ex)
            {
              // The handler call is timed on its own, so its duration is traced apart from the
              // total.
              DateTime handleStart = DateTime.UtcNow;
              
              DraritixTrace.WriteLine(owner, executionOptions,
                $"Start HandleUnexpectedException for settings file '{fileNamePath}'.",
                "itgenutz212", LoggingLevel.Info);

              ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions,
                null, ex);
              
              double handleDurationMs = (DateTime.UtcNow - handleStart).TotalMilliseconds;
              DraritixTrace.WriteLine(owner, executionOptions,
                $"Done HandleUnexpectedException for settings file '{fileNamePath}' in {handleDurationMs:N0} ms.",
                "itgenutz213", LoggingLevel.Info, null, null, handleDurationMs);
            }
          }
        }
      }

      double durationMs = (DateTime.UtcNow - start).TotalMilliseconds;
      DraritixTrace.WriteLine(owner, executionOptions,
        $"Done GetExistingConnectionsForDiscovery in {durationMs:N0} ms; returning {result.Count:N0} group(s).",
        "itgenutz211", LoggingLevel.Info, null, null, durationMs, result.Count);
      
      
      // Groups appear in settings-file order, then in the order they have within each file.
      return result.ToArray();
    }

    /// <summary>
    /// Version of the discovery.
    /// </summary>
    public int DiscoveryVersion
    {
      get
      {
        // A constant; every call returns 4.
        return 4;
      }
    }

    /// <summary>
    /// Determines whether database use is allowed; limited based upon for example license grants.
    /// </summary>
    /// <returns><c>true</c> is database use is allowed; <c>false</c> otherwise.</returns>
    public virtual bool IsDatabaseUseAllowed(GlobalState owner, ExecutionOptions executionOptions,
      SerializableDatabase serializableConnection)
    {
      // This base version allows every database. Subclasses can override it to restrict use.
      return true;
    }

    /// <summary>
    /// Gets the name of the .png file to be used for a group.
    /// </summary>
    /// <param name="group">Database group.</param>
    /// <param name="useSmallIcon">Use the small icon of size 16 instead of the big icon of size 32.</param>
    /// <returns>Name of the .png image file to be used for the databasegroup.</returns>
    public static string GetImageResourceNameForDatabaseGroup(SerializableDatabaseGroup group, bool useSmallIcon = false)
    {
      // A null group gives a null name, not a default.
      if (group == null)
      {
        return null;
      }

      string result;
      
      // For the small icon, the group's 16 name is used first. If it is empty, the name is derived
      // from the 32 name by replacing "_32.png" with "_16.png", so "sql_32.png" becomes
      // "sql_16.png". A 32 name without that suffix is returned unchanged.
      if (useSmallIcon)
      {
        result = group.IconResourceName16;
        if (string.IsNullOrEmpty(result))
        {
          result = group.IconResourceName32;
          if (!string.IsNullOrEmpty(result))
          {
            result = result.Replace("_32.png", "_16.png");
          }
          else
          {
            // Used only when both icon names of the group are empty.
            result = "database_group_16.png";
          }
        }
      }
      else
      {
        // The large icon never falls back to the 16 name; it goes straight to the default.
        result = group.IconResourceName32;
        if (string.IsNullOrEmpty(result))
        {
          result = "database_group_32.png";
        }
      }

      return result;
    }

    /// <summary>
    /// Gets the name of the .png file to be used for a database.
    /// </summary>
    /// <param name="database">Database.</param>
    /// <param name="group">Owning group of the database.</param>
    /// <returns>Name of the .png image file to be used for the database.</returns>
    public static string GetImageResourceNameForDatabase(SerializableDatabase database,
      SerializableDatabaseGroup group)
    {
      if (database == null)
      {
        return null;
      }

      // The database's own 16 icon comes first, then the group's small icon. The group lookup
      // always returns a non-empty name, so the database default below is reached only when the
      // group is null.
      string image = database.IconResourceName16;

      if (!string.IsNullOrEmpty(image))
      {
        return image;
      }
      
      if (group != null)
      {
        return GetImageResourceNameForDatabaseGroup(group, true);
      }
      
      return "database_16.png";
    }

    /// <summary>
    /// Opens a database.
    /// </summary>
    /// <param name="databaseFullName">Full name.</param>
    /// <param name="credentialsContainer">Predefined credentials to login.</param>
    /// <param name="decryptionErrorsOccurred">Whether an error in decryption of credentials occurred.</param>
    public void OpenDatabase(GlobalState owner, ExecutionOptions executionOptions, string databaseFullName,
      CredentialsContainer credentialsContainer, bool ignoreDecryptionErrors, out bool decryptionErrorsOccurred)
    {
      try
      {
        // The manager is shared through DataContext.Current. Its full name must be set before
        // Open, because Open is given no name.
        ConnectionManager connectionManagerX =
          DataContext.Current.GetConnectionManager(owner, executionOptions);

        connectionManagerX.SetDatabaseFullName(owner, executionOptions, databaseFullName);
      
        try
        {
          // Open assigns decryptionErrorsOccurred; when it throws, the method exits through the
          // exception instead.
          connectionManagerX.Open(owner, executionOptions,
            credentialsContainer,
            ignoreDecryptionErrors, out decryptionErrorsOccurred);
        }
        catch (Exception xx)
        {
          // The exception is simplified first, so the type checks below see the simplified one.
          xx = ErrorConstants.SimplifyException(owner, executionOptions, xx);

          string code = null;

          // The code is chosen in this order: a ValidationException's own code, then a fixed code
          // for MissingMethodException, then for NotImplementedException one of two codes
          // depending on its message.
          if (xx is ValidationException xxvE)
          {
            code = xxvE.MessageCode;
          }
          else if (xx is MissingMethodException)
          {
            code = "itgenutz173";
          }
          else if (xx is NotImplementedException)
          {
            if (xx.Message.Contains("System.Windows.Markup.StaticResourceHolder"))
            {
              code = "itgenutz203";
            }
            else
            {
              code = "itgenutz204";
            }
          }

          // If there is still no code, the first ValidationException inside an AggregateException
          // supplies it.
          if (string.IsNullOrEmpty(code) && xx is AggregateException aggE && aggE.InnerExceptions != null)
          {
            code = aggE.InnerExceptions.OfType<ValidationException>().FirstOrDefault()?.MessageCode;
          }
          
          // Last fallback: GetMessageCode, with a default code.
          if (String.IsNullOrEmpty(code))
          {
            code = xx.GetMessageCode(owner, executionOptions, "itgenuty726");
          }

          // The original exception is kept as the inner exception of the new one.
          throw new ValidationException(owner, executionOptions, code,
            DataContext.Current.Translations.fenladex_could_not_connect_db_par1.FormatSafe(
              databaseFullName),
            innerException: xx);
        }

        // The last used database is recorded only after a successful log-on. It prefers the active
        // database's full name and id, and falls back to the requested name with a null id.
        if (connectionManagerX.IsLoggedOn)
        {
            SerializableDatabase database = connectionManagerX.GetActiveDatabase(owner, executionOptions);
            UserSettings.RegisterLastUsedDatabase(owner, executionOptions, 
              databaseFullName: database?.FullName ?? databaseFullName,
                                                  databaseId: database?.Id);
          }
        }
        catch (Exception x)
        {
          // The outer catch also catches the ValidationException thrown above. Each exception gets
          // the connection name, the application name and version, and the last provider tried.
          x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-connection", databaseFullName);
          x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-application-name", ApplicationHelper.GetApplicationName(owner, executionOptions));
          x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-producer-application-version", Application.GetApplicationVersion(owner, executionOptions, false, null));
      x.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-over-web-provider-name",
        DataContext.Current.GetConnectionManager(owner, executionOptions).NameLastTriedProvider);

          // A bare throw rethrows the same exception object, so its stack trace stays as it was.
          throw;
        }
      }

    /// <summary>
    /// Ensures the connection with the default data provider is established.
    ///
    /// It will execute, when possible, a log on without any user interaction, for example
    /// using previously logged on sessions.
    /// </summary>
    /// <returns><c>true</c> is successful; <c>false</c> otherwise.</returns>
    public bool CheckConnection(GlobalState owner, ExecutionOptions executionOptions, 
      bool forceReconnect = false, bool silent = false,
      string databaseName = null,
      CredentialsContainer credentialsContainer = null)
    {
      // Later calls in this method receive a copy of the execution options tagged with a GUI
      // action for the log-on.
      executionOptions =
        executionOptions.CloneWithGuiAction(owner, executionOptions, "fenladex-logon", "CheckConnection");

      // An existing session is reused unless a reconnect is forced, and then nothing else runs,
      // including the license check.
      bool alreadyCompletedSuccessfully =
        (DataContext.Current.GetConnectionManager(owner, executionOptions).IsLoggedOn && !forceReconnect);

      if (alreadyCompletedSuccessfully)
      {
        DraritixTrace.WriteLine(owner, executionOptions, "Already logged on and re-connect not forced. Connection check completed.", "itgenube277", LoggingLevel.Info);
        return true;
      }

      // Get name of last used database.
      string lastUsedDatabaseFullName =
        UserSettings.GetLastUsedDatabaseFullName(owner, executionOptions);
      DraritixTrace.WriteLine(owner, executionOptions,
        $"Check connection to database '{databaseName}', forced: {forceReconnect}, silent: {silent}. Last used database of this product installation is '{lastUsedDatabaseFullName}'.",
        "itgenube278", LoggingLevel.Info);
      
      // Holding the left Ctrl key turns off the automatic log-on below.
      bool userWantsToResetLogOn = GenericUIHelper.UserInteraction.IsLeftCtrlKeyDown(owner, executionOptions);

      // An explicit databaseName takes precedence over the last used database.
      string databaseFullNameToOpen = databaseName.IfNullOrEmpty(lastUsedDatabaseFullName);

      // The default favorite is looked up only when no name is known yet and the interface is not
      // headless.
      if (String.IsNullOrEmpty(databaseFullNameToOpen) && !GenericUIHelper.UserInteraction.HeadlessUserInterface)
      {
        databaseFullNameToOpen =
          FavoriteDatabases.GetDefaultDatabaseFullName(
            owner,
            executionOptions,
            DataContext.Current.GetConnectionManager(owner, executionOptions).DefinedDatabases,
            null);

        if (!string.IsNullOrEmpty(databaseFullNameToOpen))
        {
          DraritixTrace.WriteLine(owner, executionOptions,
            $"No database requested and none remembered. Using the only favorite database '{databaseFullNameToOpen}'.",
            "itgenube364", LoggingLevel.Info);
        }
      }

      // Without a valid license the method returns false before any connection is tried.
      if (!LicenseHelper.CheckLicense(owner, executionOptions, false))
      {
        DraritixTrace.WriteLine(owner, executionOptions,
          $"No valid license available.", "itgenube352", LoggingLevel.Error);
        return false;
      }

      // Auto log-on requires the user setting to be on, no Ctrl key held and no forced reconnect.
      bool doAutoLogOnWithoutDialog =
        UserSettings.GetAutoLogOn(owner, executionOptions) &&
        !userWantsToResetLogOn &&
        !forceReconnect;

      if (doAutoLogOnWithoutDialog)
      {
        DraritixTrace.WriteLine(owner, executionOptions,
          $"Auto log-on, no CTRL pressed and no forced reconnect for '{databaseFullNameToOpen}'.",
          "itgenube279", LoggingLevel.Info);
      }
      
      // A credentials object is created when none is given, so OpenDatabase and the dialog always
      // receive one.
      if (credentialsContainer == null)
      {
        credentialsContainer = new CredentialsContainer();
      }

      // The dialog-free path needs a database name. With auto log-on or silent but no name, the
      // dialog branch below runs instead.
      if ((doAutoLogOnWithoutDialog || silent) && !string.IsNullOrEmpty(databaseFullNameToOpen))
      {
        try
        {
          // Load the configuration that might not have been loaded.
          DataContext.Current.GetConnectionManager(owner, executionOptions).ReadSettingsFromFiles(owner, executionOptions, SerializableDefinedDatabases.SearchSettingsFiles(owner, executionOptions), false, true, true, true);
          
        // Decryption errors are ignored here; if the open leaves the manager logged off, the
        // dialog is offered next.
        OpenDatabase(owner, executionOptions, databaseFullNameToOpen, credentialsContainer, true,
          out bool decryptionErrorsOccurredX);

          // Initialize runs before the log-on state is checked, so it runs even when the open did
          // not log on.
          Initialize(owner, executionOptions);

          // Check the connection status.
          if (!DataContext.Current.GetConnectionManager(owner, executionOptions).IsLoggedOn)
          {
            // If the user cancels this dialog, control falls through to the failure trace and
            // false is returned.
            if (ShowLogOnDialog(owner, executionOptions, databaseFullNameToOpen, credentialsContainer, "fenladex_connect"))
            {
              // SSO can now execute.
              ApplicationHelper.HasLoggedOnBefore = true;

              DraritixTrace.WriteLine(owner, executionOptions,
                $"Successfully opened and logged on to database after user completed logon dialog.",
                "itgenube349", LoggingLevel.Info);

              RegisterCurrentAsFavoriteAndUse(owner, executionOptions);
              return true;
            }
          }
          else
          {
            // The active provider is read and the value discarded.
            _ = DataContext.Current.GetConnectionManager(owner, executionOptions).ActiveConnectionProvider;

              // SSO can now execute.
              ApplicationHelper.HasLoggedOnBefore = true;

            DraritixTrace.WriteLine(owner, executionOptions,
              $"Successfully opened and logged on to database.", "itgenube350", LoggingLevel.Info);

            RegisterCurrentAsFavoriteAndUse(owner, executionOptions);
            return true;
          }
        }
        catch (Exception jjj)
        {
          // Any failure on the dialog-free path is logged and handled, and then the user still
          // gets the log-on dialog.
          DraritixTrace.WriteLine(owner, executionOptions,
            $"Processing connection failed with message {jjj.ToString()}", "itgenube280", LoggingLevel.Warning);

          ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions,
            null, jjj, false, null, true, null, LoggingLevel.Error, null, null);

          if (ShowLogOnDialog(owner, executionOptions, databaseFullNameToOpen, credentialsContainer,
                "fenladex_connect"))
          {
            // SSO can now execute.
            ApplicationHelper.HasLoggedOnBefore = true;

            DraritixTrace.WriteLine(owner, executionOptions,
              $"Successfully opened and logged on to database after exception and user completing logon dialog.",
              "itgenube351", LoggingLevel.Info);

            RegisterCurrentAsFavoriteAndUse(owner, executionOptions);
            return true;
          }
        }
      }
      else
      {
        // Interactive path; it is also used when silent is set but no database name is known.
        if (ShowLogOnDialog(owner, executionOptions, databaseFullNameToOpen, credentialsContainer, "fenladex_connect"))
        {
          // Here Initialize runs only after the dialog succeeds.
          Initialize(owner, executionOptions);

          DraritixTrace.WriteLine(owner, executionOptions,
            $"Interactive log on to '{databaseFullNameToOpen}' succeeded.", "itgenube281", LoggingLevel.Info);

          // SSO can now execute.
          ApplicationHelper.HasLoggedOnBefore = true;

          RegisterCurrentAsFavoriteAndUse(owner, executionOptions);
          return true;
        }

        // If the dialog reports failure while the manager is logged on anyway, this still counts
        // as success, but no favorite use is recorded.
        if (DataContext.Current.GetConnectionManager(owner, executionOptions).IsLoggedOn)
        {
          DraritixTrace.WriteLine(owner, executionOptions,
            $"Recovered log on to '{databaseFullNameToOpen}'.", "itgenube282", LoggingLevel.Info);
          
          // SSO can now execute.
          ApplicationHelper.HasLoggedOnBefore = true;

          return true;
        }
      }

      // Reached when the dialog is cancelled on any path or the log-on fails without recovery.
      DraritixTrace.WriteLine(owner, executionOptions,
        $"Check connection to '{databaseFullNameToOpen}' failed.", "itgenube283", LoggingLevel.Error);
      return false;
    }

    private void RegisterCurrentAsFavoriteAndUse(GlobalState owner, ExecutionOptions executionOptions)
    {
      // The name is taken from the manager, which may hold a different name than the one
      // requested.
      string databaseFullName = DataContext.Current.GetConnectionManager(owner, executionOptions).GetDatabaseFullName(owner, executionOptions);
      
      FavoriteDatabases.RegisterUse(owner, executionOptions, databaseFullName);
    }
  }
}
