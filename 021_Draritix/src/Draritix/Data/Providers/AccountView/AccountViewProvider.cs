/*
 * Works out a cached identifier for the AccountView data store, closes the provider with its
 * backing Foxpro connectors, and builds the partition list from the ADM_LIST table. The identifier
 * is computed once under a double-checked lock. It comes from a checksum of serial.dat in the
 * system databases folder, or from the machine name when that file is absent or does not match.
 * Closing shuts the base connection, then the data dictionary provider, then each cached partition
 * provider, logging and swallowing errors so later steps still run. Partition retrieval needs an
 * opened provider. It reads ADM_LIST rows through the default data dictionary, resolves each row's
 * folder against the system path and the search directories, and collects the rows whose folder
 * counts as present.
 */
using Draritix.Basics;
using Draritix.Data.Providers.Foxpro;

namespace Draritix.Data.Providers.AccountView;

/// <summary>
///   Data provider for AccountView.
/// </summary>
public partial class AccountViewProvider : GenericConnectionDataProvider
{
  /// <summary>
  /// Double-checked locking: the outer test skips the lock once an ID is resolved, and the inner
  /// test stops a second thread that waited on the lock from resolving the ID again.
  /// </summary>
  private string DetermineDataContainerId(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    if (!dataContainerIdResolved)
      lock (initLock)
        if (!dataContainerIdResolved)
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Determine AccountView data container ID.",
            "itgenave022",
            LoggingLevel.Debug
          );

          // A null or empty system databases path skips the license lookup entirely and uses the
          // machine-based ID.
          string? databaseFolder = SystemDatabasesLocationPath;

          // Fallback ID, used whenever serial.dat is missing, unreadable or fails the format
          // checks below.
          string computerId =
            $"AccountView/pc-{DeviceInfoUtility.MachineNameFullLower}";

          if (string.IsNullOrEmpty(databaseFolder))
            dataContainerId = computerId;
          else
          {
            string fileName =
              Path.Combine(databaseFolder, "serial.dat");

            // Inclusive byte bounds on the size of serial.dat; a file outside 100 to 1000 bytes is
            // treated as unusable.
            const int minimumLength = 100;
            const int maximumLength = 1000;

            if (!FileBasicUtility.CheckFileExists(owner, executionOptions, fileName, false))
              dataContainerId = computerId;
            else
            {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Extract data container ID from license.",
                "itgenave023",
                LoggingLevel.Debug
              );

              // The share flags let the read proceed while other processes keep the file open for
              // writing or deletion.
              byte[]? contents =
                FileBasicUtility.ReadAllBytesFromFile(
                  owner,
                  executionOptions,
                  fileName,
                  FileShare.ReadWrite
                    | FileShare.Delete,
                  false
                );

              // The length tests run first and short-circuit, so indexing bytes 1 to 3 only
              // happens on files of at least 100 bytes. Those bytes must read "Enc"; byte 0 is not
              // checked. A null result from the read also falls back to the machine ID.
              if (contents == null || contents.Length < minimumLength
                || contents.Length > maximumLength
                || contents[1] != (byte)'E'
                || contents[2] != (byte)'n'
                || contents[3] != (byte)'c')
                dataContainerId = computerId;
              else
              {
                // The checksum covers the whole file, so the ID follows the license file's bytes
                // rather than the machine it is read on.
                string checksum = Encryption.DetermineChecksum(
                  owner, executionOptions, contents
                );

                dataContainerId =
                  $"AccountView/{checksum}";
              }
            }
          }

          // Set only after an ID has been assigned. An exception thrown earlier leaves the flag
          // false, so the next call tries again.
          dataContainerIdResolved = true;
        }

    // Later calls return the stored value even if serial.dat changes afterwards.
    return dataContainerId;
  }

  /// <summary>
  ///   Closes the connection.
  /// </summary>
  public override void Close(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep
  )
  {
    // Each teardown step has its own try block, so a failure closing the base connection does not
    // stop the data dictionary or partition connectors from being closed.
    try
    {
      base.Close(owner, executionOptions, sqlExecutionStep);
    }
    catch (Exception ex)
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Ignoring error when closing AccountView base: {ex}",
        "itgenave024",
        LoggingLevel.Warning
      );
    }

    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      "Close backing Foxpro connector for AccountView Data Dictionary.",
      "itgenave025",
      LoggingLevel.Debug
    );

    try
    {
      // The null-conditional call covers the case where no data dictionary provider was ever
      // created.
      dataDictionaryProvider?.Close(owner, executionOptions, sqlExecutionStep);
    }
    catch (Exception ex)
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Ignoring error when closing backing Foxpro database: {ex}",
        "itgenave026",
        LoggingLevel.Warning
      );
    }

    // Handles and logs its own errors, so Close does not throw from this step.
    ClosePartitionProviders(owner, executionOptions, sqlExecutionStep);
  }

  /// <summary>
  ///   Closes all cached data dictionaries.
  /// </summary>
  private void ClosePartitionProviders(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep? sqlExecutionStep)
  {
    // The outer try catches failures while enumerating the collection itself. The inner try per
    // entry lets one failing partition connector be logged without stopping the rest.
    try
    {
      // Null when no partition connectors were cached; nothing is closed or logged then.
      if (partitionProviders != null)
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Close {partitionProviders.Count:N0} backing Foxpro connectors " +
          "for AccountView partitions.",
          "itgenave027",
          LoggingLevel.Debug,
          count: partitionProviders.Count
        );

        foreach (KeyValuePair<string, FoxproProvider> partitionDataDictionary
                 in partitionProviders)
        {
          string partitionCode = partitionDataDictionary.Key;
          FoxproProvider value = partitionDataDictionary.Value;

          try
          {
            // Entries with a null connector are skipped silently.
            value?.Close(owner, executionOptions, sqlExecutionStep);
          }
          catch (Exception ex)
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Ignoring error when closing backing Foxpro database for partition '{partitionCode}': " +
              $"{ex}",
              "itgenave028",
              LoggingLevel.Warning,
              partitionCode: partitionCode
            );
          }
        }
      }
    }
    catch (Exception ex)
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        $"Ignoring error when closing backing Foxpro database for partitions: {ex}",
        "itgenave029",
        LoggingLevel.Warning
      );
    }
  }

  /// <summary>
  ///   Singular name of the partition in the database.
  /// </summary>
  public override string GetPartitionsLabelSingular(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    // The label comes from the translation table, not from the AccountView data.
    return Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_partition");
  }

  /// <summary>
  ///   Plural name of the partition in the database.
  /// </summary>
  public override string GetPartitionsLabelPlural(
    GlobalState owner,
    ExecutionOptions executionOptions
  )
  {
    return Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_partitions");
  }

  /// <summary>
  /// Indicates if the database supports partitions/organizations/companies/divisions/clients.
  /// </summary>
  public override bool SupportsPartitions => true;

  /// <summary>
  /// Indicates if the database supports having no partitions/organizations/companies/divisions/clients selected.
  /// </summary>
  public override bool SupportsNoSelectedPartitions => false;

  /// <summary>
  /// Indicates if the database supports having multiple partitions/organizations/companies/divisions/clients selected.
  /// </summary>
  public override bool SupportsMultipleSelectedPartitions => true;

  /// <summary>
  ///   Returns the a list of partitions/databases available. 
  /// </summary>
  public override (ActionResultStatus, PartitionInfo?) GetPartitionsUncached(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep? sqlExecutionStep,
    bool failWhenPartitionListNotAvailable
  )
  {
    DraritixTrace.WriteLine(
      owner,
      executionOptions,
      "Retrieve partitions.",
      "itgenave030",
      LoggingLevel.Debug
    );

    ActionResultStatus actionResultStatus;
    PartitionInfo? partitionInfo;

    // A provider that is not open returns Error with null partition info instead of throwing.
    if (IsOpened)
    {
      // ADM_LIST is read through the default data dictionary connector, not through a partition
      // connector.
      FoxproProvider dataDictionary = AccountViewDefaultDataDictionary(owner, executionOptions);
      {
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          "Retrieve ADM_LIST.",
          "itgenave047",
          LoggingLevel.Debug
        );

        var admEntities =
          new DynamicEntityFieldCollection(
            owner,
            executionOptions,
            "ADM_LIST"
          );

        QueryObject? dummyQueryObject = null;

        (ActionResultStatus actionResultStatus, ResultSet resultSet, long) resultTuple =
          dataDictionary.Fetch(
            owner,
            executionOptions,
            sqlExecutionStep,
            admEntities,
            dummyQueryObject,
            null,
            false, false, 0, false
          );

        // A failed fetch or missing result set raises a ValidationException carrying a translated
        // user message. A result set without fields is treated as a system error below.
        if (!resultTuple.actionResultStatus.IsSuccessState() || resultTuple.resultSet is null)
          throw new ValidationException(
            owner,
            executionOptions,
            "itgenacw019",
            Translations.GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sql_acw019_user_message"
            )
          );

        // The pattern matches both a null Fields collection and an empty one.
        if (resultTuple.resultSet.Fields?.Count is null or 0)
          throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgenacw059",
            "There are no fields defined for ADM_LIST."
          );

        ObjectDefinition? objectDefinition = null;

        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Found {resultTuple.resultSet.Data.Count:N0} rows in ADM_LIST.",
          "itgenave046",
          LoggingLevel.Debug,
          count: resultTuple.resultSet.Data.Count
        );

        // Rows are mapped onto ADM_LIST objects using the same field collection the fetch used,
        // with no object definition.
        IEnumerable<ADM_LIST> rows =
          resultTuple.resultSet.MapTo<ADM_LIST>(
            owner,
            executionOptions,
            sqlExecutionStep,
            objectDefinition,
            admEntities
          );


        // Stays null until the first accepted row. After that it holds only that row's code,
        // because ??= assigns once. If no row is accepted, PartitionInfo receives null.
        string[]? copySelectedPartitionCodes = null;

        var partitionCollection = new PartitionCollection();

        // Counts only rows dropped because their folder was judged missing. Incomplete rows
        // skipped with both code and directory empty are not counted.
        long errors = 0;

        foreach (ADM_LIST row in rows)
        {
          // When no codes are selected (null), every partition is flagged as selected; the
          // initial-partitions flag below follows the same rule.
          bool partitionInSelectedPartitionCodes =
            SelectedPartitionCodes == null || SelectedPartitionCodes.Contains(row.ADM_CODE);
          bool partitionInUserInitialPartitions =
            UserInitialPartitions == null || UserInitialPartitions.Contains(row.ADM_CODE);

          // A row with neither directory nor code is skipped with a warning. A row with a code but
          // no directory throws below and aborts the whole retrieval.
          if (string.IsNullOrEmpty(row.ADM_DIR) && string.IsNullOrEmpty(row.ADM_CODE))
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              $"Ignore incomplete company '{row.DBC_NAME}'.",
              "itgenave031",
              LoggingLevel.Warning
            );
          }
          else
          {
            if (string.IsNullOrEmpty(row.ADM_DIR))
              throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenacw052",
                "Account view partition directory missing."
              );

            string databaseDirectory;

            // A relative ADM_DIR is joined onto the system databases path. For example, "DATA1"
            // under "C:\AV\SYS" becomes "C:\AV\SYS\DATA1".
            if (!FileUtility.IsPathRooted(owner, executionOptions, row.ADM_DIR))
            {
              // Not an absolute path.
              if (string.IsNullOrEmpty(SystemDatabasesLocationPath))
                throw new DraritixSystemException(
                  owner,
                  executionOptions,
                  "itgenacw053",
                  "Account view system tables location path missing."
                );

              databaseDirectory =
                Path.Combine(
                  SystemDatabasesLocationPath,
                  row.ADM_DIR
                );
            }
            else
              databaseDirectory = row.ADM_DIR;

            // For a missing folder, its last path segment is tried under each search directory in
            // list order, and the first one that exists replaces the path. For example, a missing
            // "C:\AV\SYS\DATA1" with search list "D:\Backup" becomes "D:\Backup\DATA1".
            if (!Directory.Exists(databaseDirectory))
            {
              if (DatabaseSearchDirectoryList != null)
              {
                // DirectoryInfo.Name yields only the final segment, so the nesting of the original
                // path is not kept in the candidate.
                string lastDirectoryName = new DirectoryInfo(databaseDirectory).Name;

                bool found = false;

                foreach (string? searchDirectory in DatabaseSearchDirectoryList)
                {
                  string candidateDirectoryName =
                    Path.Combine(searchDirectory, lastDirectoryName);

                  if (Directory.Exists(candidateDirectoryName))
                  {
                    found = true;
                    databaseDirectory = candidateDirectoryName;

                    DraritixTrace.WriteLine(
                      owner,
                      executionOptions,
                      $"Found alternative folder '{databaseDirectory}' for partition '{row.ADM_CODE}'.",
                      "itgenave032",
                      LoggingLevel.Debug
                    );
                    break;
                  }
                }

                // A failed search is only traced. Whether the partition is excluded is decided by
                // the directoryExists check that follows.
                if (!found)
                  DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Either the folder listed in AccountView's ADM_LIST for partition " +
                    $"'{row.ADM_CODE}' must exist or a identical named subfolder within the " +
                    $"search directories. Folder is '{databaseDirectory}'.",
                    "itgenave033",
                    LoggingLevel.Debug
                  );
              }
              else
              {
                DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  $"The folder listed in AccountView's ADM_LIST for partition '{row.ADM_CODE}' " +
                  $"must exist or a search path must be specified that contains an " +
                  $"identical named subfolder. Folder is '{databaseDirectory}'.",
                  "itgenave034",
                  LoggingLevel.Debug
                );
              }
            }
            else
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"No folder {databaseDirectory} to scan.'.",
                "itgenave045",
                LoggingLevel.Debug
              );


            bool directoryExists;

            // With IgnoreInaccessibleDatabases set, any non-empty path counts as present, so
            // partitions whose folder cannot be found are still listed with their unresolved path.
            if (string.IsNullOrEmpty(databaseDirectory))
              directoryExists = false;
            else if (IgnoreInaccessibleDatabases)
              directoryExists = true;
            else
              directoryExists = Directory.Exists(databaseDirectory);

            if (directoryExists)
            {
              // Code and description are required only for rows that are kept; a missing value
              // throws and aborts the whole call, not just this row.
              if (string.IsNullOrEmpty(row.ADM_CODE))
                throw new DraritixSystemException(
                  owner,
                  executionOptions,
                  "itgenacw054",
                  $"Account view partition code missing for folder '{databaseDirectory}'."
                );

              if (string.IsNullOrEmpty(row.ADM_DESC))
                throw new DraritixSystemException(
                  owner,
                  executionOptions,
                  "itgenacw061",
                  $"Account view partition name missing for folder '{databaseDirectory}'."
                );

              copySelectedPartitionCodes ??= new string[] { row.ADM_CODE };

              // ADM_CODE fills both code arguments and ADM_DESC both name arguments. The resolved
              // directory travels with the partition as the AV_DATABASE_DIRECTORY_PATH tag.
              partitionCollection.Add(
                owner,
                executionOptions,
                new Partition(
                  owner,
                  executionOptions,
                  row.ADM_CODE,
                  row.ADM_CODE,
                  row.ADM_DESC,
                  row.ADM_DESC,
                  false,
                  partitionInSelectedPartitionCodes,
                  partitionInUserInitialPartitions,
                  null,
                  row.ADM_HOLD,
                  row.ADM_HOLD2,
                  row.ADM_DESC,
                  null, null, null, null, null, null,
                  null, null, null, null, null,
                  [
                    new PartitionTag(
                      owner,
                      executionOptions,
                      "AV_DATABASE_DIRECTORY_PATH",
                      databaseDirectory!, false
                    )
                  ],
                  null, null, null,
                  row.INP_DATE,
                  row.CNG_DATE,
                  row.ATS_CODE,
                  row.ATS_DESC,
                  true,
                  row.ADM_ARCH,
                  null,
                  row.ATS_CODE,
                  null,
                  null,
                  null, null, null, null, null, null, null,
                  null, null, null, null, null, null,
                  null,
                  null, null, null, null, null, null, null, null,
                  null, null, null, null, null, null, null, null
                )
              );
            }
            else
            {
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Exclude partition '{row.ADM_CODE}: {row.ADM_DESC}'.",
                "itgenave035",
                LoggingLevel.Debug
              );
              // The row is left out of the collection, and processing continues with the next row.
              errors++;
            }
          }
        }

        // The default selection is the first usable partition in ADM_LIST order, or null when none
        // was usable.
        partitionInfo = new PartitionInfo(
          owner,
          executionOptions,
          Manager,
          this,
          partitionCollection,
          copySelectedPartitionCodes
        );
        // Reported as successful even when rows were excluded or no partition was found; only
        // fetch or data problems throw.
        actionResultStatus = ActionResultStatus.Successful;

        // The skipped count here covers missing folders only, not incomplete rows.
        DraritixTrace.WriteLine(
          owner,
          executionOptions,
          $"Found {partitionInfo.Partitions.Count:N0} AccountView partitions and skipped {errors:N0} " +
          $"unusable partitions.",
          "itgenave036",
          LoggingLevel.Debug,
          count: partitionInfo.Partitions.Count
        );
      }
    }
    else
    {
      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        "Get partitions uncached not possible since provider not open.",
        "itgenacw039",
        LoggingLevel.Debug
      );

      // Callers must check the status, since no exception signals the closed state.
      partitionInfo = null;
      actionResultStatus = ActionResultStatus.Error;
    }

    return (
      actionResultStatus,
      partitionInfo
    );
  }
}
