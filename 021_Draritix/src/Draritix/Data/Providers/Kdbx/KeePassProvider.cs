/*
 * Serves the contents of a KeePass database file as a set of tables: entities, an entry's string
 * fields, attachments, custom sequences and history, plus the file's metadata and metadata
 * binaries. FetchInternal checks the field list and licensing, resolves the object definition,
 * opens a session I/O scope, then switches on the table name. Each KeePass branch gets its column
 * list from GetObjectDefinitionFields, opens the file with the path, password and key file
 * parameters, and turns each item into a pooled sparse array row whose value order must match that
 * column order. Any other table name goes to the base provider. The finally block completes the
 * scope with timing, size and error details for KeePass branches and discards it for the base
 * branch.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Draritix.Basics;

using Entity = Draritix.Data.Kdbx.Entity;

namespace Draritix.Data.Providers.Kdbx;

/// <summary>
/// Implementation of the data provider for reading KeePass files.
/// </summary>
public partial class KeePassProvider
  : GenericServiceDataProvider
{
  private const string ProviderName = "KeePass";

  private readonly string _textualConstantSyntax;

  private readonly string _lineCommentStart;

  private readonly string _blockCommentStart;

  private readonly string _blockCommentEnd;

  private readonly Editability _lineCommentNestable;

  private readonly Editability _simpleSelectOnly;

  private readonly string _structuredIdentifierStyle;

  private readonly string _quotedIdentifierStyle;

  private readonly string _statementEndOfSql;

  private readonly string _queryEndMarkInExistsAndCursor;

  private readonly string _cancelLinesBeforeEndOfStatement;

  private readonly string _selectPrefixKeyword;

  private readonly string _unionKeywords;

  private readonly string _intersectKeywords;

  /// <summary>
  /// Entities in the KeePass file.
  /// </summary>
  private const String TableKeePassEntities = "keepass_entities";

  /// <summary>
  /// String fields inside the entry.
  /// </summary>
  private const String TableKeePassEntryStringFields = "keepass_entry_string_fields";

  /// <summary>
  /// File attachments of the entry.
  /// </summary>
  private const String TableKeePassEntryFileAttachments = "keepass_entry_file_attachments";

  /// <summary>
  /// Custom sequences per target window of the entry.
  /// </summary>
  private const String TableKeePassEntryCustomSequences = "keepass_entry_custom_sequences";

  /// <summary>
  /// Metrics and settings related to this KeePass file.
  /// </summary>
  private const String TableKeePassFileMetadata = "keepass_file_metadata";

  /// <summary>
  /// Binary items in the file.
  /// </summary>
  private const String TableKeePassFileMetadataBinaries = "keepass_file_metadata_binaries";

  /// <summary>
  /// Historical entries for this entry.
  /// </summary>
  private const String TableKeePassEntryHistory = "keepass_entry_history";

  /// <summary>
  /// Path to the KeePass file.
  /// </summary>
  private const String ParameterPath = "path";

  /// <summary>
  /// Master password to decrypt the file.
  /// </summary>
  private const String ParameterPassword = "password";

  /// <summary>
  /// Path to the key file.
  /// </summary>
  private const String ParameterKeyFile = "keyfile";

  /// <summary>
  /// Specifies the entry to return entries history for.
  /// </summary>
  private const String ParameterEntryUuid = "entry_uuid";

  /// <summary>
  /// Fetches the rows of the KeePass tables.
  /// </summary>
  /// <param name="owner">PARAM_OWNER</param>
  /// <param name="executionOptions">PARAM_EXECUTIONOPTIONS</param>
  /// <param name="sqlExecutionStep">PARAM_STATEMENTEXECUTIONSTEP</param>
  /// <param name="entityFields">PARAM_ENTITYFIELDS</param>
  /// <param name="queryObject">PARAM_QUERYOBJECT</param>
  /// <param name="parameters">PARAM_VALUEPARAMETERS</param>
  /// <param name="fetchSingle">PARAM_FETCHSINGLE</param>
  /// <param name="fetchCountFirst">Whether to count first.</param>
  /// <param name="pagingSteps">Number of paging steps.</param>
  /// <param name="fetchCount">Are we fetching just the number of records in the result.</param>
  /// <returns>PARAM_FETCHRESULT</returns>
  protected override (ActionResultStatus resultStatus, ResultSet resultSet, long rowsModified) FetchInternal
  (
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    EntityFieldCollection entityFields,
    QueryObject queryObject,
    ParameterList parameters,
    bool fetchSingle,
    bool fetchCountFirst,
    int pagingSteps,
    bool fetchCount 
  )
  {
    // Fails before anything else when no field collection is given, because the source entity name
    // used by every later step is derived from it.
    if (entityFields is null)
    {
      throw
        new DraritixSystemException(
          owner,
          executionOptions,
          "itgenkpa001",
          "The list of fields to retrieve is missing."
        );
    }

    // The fully qualified name is used for the license check, the first definition lookup, the
    // session scope and the audit call, while the switch below uses the definition's bare table
    // name.
    string sourceEntityName =
      entityFields.GetFullQualifiedName(owner, executionOptions);

    {
      // The fetch is refused only when both conditions hold: the select module is not licensed and
      // this entity requires a license. A licensed module, or an entity that needs no license,
      // lets the fetch continue.
      if (!LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlSelect")
          &&
          LicenseUtility.DoesSelectRequireLicense(owner, executionOptions, sourceEntityName)
        )
      {
        // The message and hint come from translation keys, so their text follows the active
        // translation while the code and object name stay fixed.
        throw new DraritixLicenceException
        (
          owner: owner,
          executionOptions: executionOptions,
          code: "itgenlic304",
          ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions,
            "fenladex_sql_lic304_user_message"),
          hint: ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions,
            "fenladex_sql_lic304_hint"),
          objectName: sourceEntityName
        );
      }
    }

    // This lookup may return null. The null-conditional read of TableName below then yields a null
    // switch value, which matches no case and lands in the default branch that hands the request
    // to the base provider.
    ObjectDefinition objectDefinition =
      GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
        .GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, sourceEntityName);

    // Runs before the session scope is opened, so a failed parameter check throws without any I/O
    // scope having been started.
    CheckRequiredTableParameter(owner, executionOptions, objectDefinition, parameters);

#pragma warning disable IDISP001
    using SessionIOScope sessionIOScope = BeginSessionIO(owner, executionOptions, sqlExecutionStep, "READ", "Fetch", null, objectDefinition, sourceEntityName, parameters);
#pragma warning restore IDISP001

    // Assigned in every switch branch, which is what lets the final return use it without an
    // initial value.
    ActionResultStatus result;
    // Stays null if an exception is thrown before a branch builds its result set; the size
    // estimate in the finally block then falls back to zero.
    ResultSet resultSet = null;
    long rowsModified = 0;
    // Stays null on success. The finally block treats a null or empty value here as the success
    // flag when completing the scope.
    string sessionIOScopeError = null;
    string sessionIOScopeErrorCode = null;
    // Passed by reference as the column id seed, so in a KeePass branch the columns are numbered
    // from 0. For the entities table the ids run 0 through 16 and the counter ends at 17.
    int rowCount = 0;

    // Decides in the finally block whether the scope is completed with measurements or discarded.
    // Each KeePass branch sets it before doing any work, so even a failure inside such a branch is
    // recorded; the default branch sets it false.
    bool completedSessionIOScope = false;

    // Switching on the bare table name rather than the qualified source name means the qualifier
    // has no effect on which branch runs.
    string objectName = objectDefinition?.TableName;

    // One pool is shared by every row built in this call; rows are obtained through
    // CreateWithPooling with this pool instead of being allocated one by one.
    var sparseArrayPool = executionOptions.GetSparseArrayObjectPool();

    try
    {
      // A string switch matches exactly and case-sensitively, so a table name that differs from a
      // constant only in letter case falls through to the default branch.
      switch (objectName)
        {
        // Entities branch: one row per entity in the file, with no filtering by entry id.
        case TableKeePassEntities:
        {
          completedSessionIOScope = true;

          // The definition is fetched again by its bare table name, and this second definition is
          // the one that drives the column layout below.
          ObjectDefinition objectDefinitionByName = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
            .GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, objectName);

          if (objectDefinitionByName is null)
          {
            throw
              new DraritixSystemException
              (
                owner: owner,
                executionOptions: executionOptions,
                code: "itgenkpa002",
                "Can't retrieve object metadata for table '" + objectName + "'."
              );
          }

          // Builds the seventeen entity columns in a fixed order. The row values further down are
          // listed in that same order, since each value fills the column at its position.
          if (!GetObjectDefinitionFields(owner, executionOptions, sqlExecutionStep, objectDefinitionByName, ref rowCount, out var objectDefinitionColumns))
          {
            throw
              new DraritixSystemException
              (
                owner: owner,
                executionOptions: executionOptions,
                code: "itgenkpa003",
                "Can't retrieve fields for table '" + objectDefinitionByName.TableName + "'."
              );
          }

          // Path, password and key file together select and unlock the file. With a null parameter
          // list the password and key file are both null through the null-conditional reads.
          string parameterPath =
            GetPathParameterValue(owner, executionOptions, parameters);

          string parameterPassword =
            parameters?.GetValueOrDefault<string>(owner, executionOptions, ParameterPassword);

          string parameterKeyFile =
            parameters?.GetValueOrDefault<string>(owner, executionOptions, ParameterKeyFile);

          {
            // Only the Entities list of the opened file is read in this branch.
            var rows = Draritix.Data.Kdbx.KdbxFile.OpenCached(owner, executionOptions, Manager, parameterPath, parameterPassword, parameterKeyFile).Entities;

            resultSet =
              new ResultSet(owner, executionOptions, Manager, "itgenkpa023", QueryTreeType.TableOperation, 16);

            // The columns are attached before any row is added, so every row's values are
            // interpreted against this column list.
            resultSet.Fields = new DatabaseColumnDefinitionCollection(owner, executionOptions, objectDefinitionColumns);

            foreach (var row in rows)
            {
              // Type is converted with ToString to fit the string column declared for "type".
              // Every other value is passed as it is, so its runtime type must agree with the
              // declared column type, for example boolean for Expires and AutoType and datetime
              // for ExpiryTime.
              var sparseArray =
                SparseArray.CreateWithPooling(
                  owner,
                  executionOptions,
                  sparseArrayPool,
                  [
                    row.Id,
                    row.ParentEntryId,
                    row.IconId,
                    row.Name,
                    row.Type.ToString(),
                    row.Title,
                    row.Username,
                    row.Password,
                    row.URL,
                    row.Notes,
                    row.Expires,
                    row.ExpiryTime,
                    row.CustomForegroundColor,
                    row.CustomBackgroundColor,
                    row.Tags,
                    row.OverrideUrl,
                    row.AutoType
                  ]
                );

              resultSet.Data.Add(sparseArray);

              // The only loop in this method that checks for cancellation between rows. A cancel
              // stops the entities fetch part way, and the exception passes through the catch
              // block, which records it before rethrowing.
              executionOptions.CancellationToken.ThrowIfCancellationRequested();
            }

            // For a fetch this holds the number of rows returned; it is later reported to the
            // scope as the row count.
            rowsModified = resultSet.Data.Count;
            result = ActionResultStatus.Completed;
          }

          break;
        }

        // String fields branch: reads the key/value pairs of the single entity named by the
        // entry_uuid parameter.
        case TableKeePassEntryStringFields:
        {
          completedSessionIOScope = true;
          ObjectDefinition objectDefinitionByName = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
            .GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, objectName);

          if (objectDefinitionByName is null)
          {
            throw
              new DraritixSystemException
              (
                owner: owner,
                executionOptions: executionOptions,
                code: "itgenkpa004",
                "Can't retrieve object metadata for table '" + objectName + "'."
              );
          }

          if (!GetObjectDefinitionFields(owner, executionOptions, sqlExecutionStep, objectDefinitionByName, ref rowCount, out var objectDefinitionColumns))
          {
            throw
              new DraritixSystemException
              (
                owner: owner,
                executionOptions: executionOptions,
                code: "itgenkpa005",
                "Can't retrieve fields for table '" + objectDefinitionByName.TableName + "'."
              );
          }

          string parameterPath =
            GetPathParameterValue(owner, executionOptions, parameters);

          string parameterPassword =
            parameters?.GetValueOrDefault<string>(owner, executionOptions, ParameterPassword);

          string parameterKeyFile =
            parameters?.GetValueOrDefault<string>(owner, executionOptions, ParameterKeyFile);

          // Read with the null-conditional operator, so a null parameter list gives a null entry
          // id rather than an exception.
          var entryUuid = parameters?.GetValueOrDefault<string>(owner, executionOptions, ParameterEntryUuid);

          {
            var rows = Draritix.Data.Kdbx.KdbxFile.OpenCached(owner, executionOptions, Manager, parameterPath, parameterPassword, parameterKeyFile).Entities;

            resultSet =
              new ResultSet(owner, executionOptions, Manager, "itgenkpa024", QueryTreeType.TableOperation, 2);

            resultSet.Fields = new DatabaseColumnDefinitionCollection(owner, executionOptions, objectDefinitionColumns);

            // The first match wins, so if several entities shared an id only the first one's
            // fields would be read. When no id equals the parameter, including a missing parameter
            // where no entity has a null id, the result has columns but no rows.
            var found = rows.FirstOrDefault(e => e.Id == entryUuid);
            if (found is not null)
            {
              var stringFields = found.StringFields;

              // A found entity whose field collection is null is reported as an error, which keeps
              // it apart from the not-found case above, where an empty result is returned.
              if (stringFields == null)
              {
                throw new DraritixSystemException
                (
                  owner: owner,
                  executionOptions: executionOptions,
                  code: "itgenkpa031",
                  "Missing string fields."
                );
              }

              // Each pair yields a two-value row, key then value, matching the key and value
              // columns in that order.
              foreach (var sp in stringFields)
              {
                var sparseArray =
                  SparseArray.CreateWithPooling(
                    owner,
                    executionOptions,
                    sparseArrayPool,
                    [
                      sp.Key,
                      sp.Value
                    ]
                  );

                resultSet.Data.Add(sparseArray);
              }
            }

            rowsModified = resultSet.Data.Count;
            result = ActionResultStatus.Completed;
          }

          break;
        }

        // Attachments branch: lists the file attachments of the entity selected by entry_uuid.
        case TableKeePassEntryFileAttachments:
        {
          completedSessionIOScope = true;
          ObjectDefinition objectDefinitionByName = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
            .GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, objectName);

          if (objectDefinitionByName is null)
          {
            throw
              new DraritixSystemException
              (
                owner: owner,
                executionOptions: executionOptions,
                code: "itgenkpa006",
                "Can't retrieve object metadata for table '" + objectName + "'."
              );
          }

          if (!GetObjectDefinitionFields(owner, executionOptions, sqlExecutionStep, objectDefinitionByName, ref rowCount, out var objectDefinitionColumns))
          {
            throw
              new DraritixSystemException
              (
                owner: owner,
                executionOptions: executionOptions,
                code: "itgenkpa007",
                "Can't retrieve fields for table '" + objectDefinitionByName.TableName + "'."
              );
          }

          string parameterPath =
            GetPathParameterValue(owner, executionOptions, parameters);

          string parameterPassword =
            parameters?.GetValueOrDefault<string>(owner, executionOptions, ParameterPassword);

          string parameterKeyFile =
            parameters?.GetValueOrDefault<string>(owner, executionOptions, ParameterKeyFile);

          var entryUuid = parameters?.GetValueOrDefault<string>(owner, executionOptions, ParameterEntryUuid);

          {
            var rows = Draritix.Data.Kdbx.KdbxFile.OpenCached(owner, executionOptions, Manager, parameterPath, parameterPassword, parameterKeyFile).Entities;

            resultSet =
              new ResultSet(owner, executionOptions, Manager, "itgenkpa025", QueryTreeType.TableOperation, 1);

            resultSet.Fields = new DatabaseColumnDefinitionCollection(owner, executionOptions, objectDefinitionColumns);

            // As in the string fields branch, a missing or unmatched entry id gives an empty
            // result, while a matched entity with a null attachment list throws.
            var found = rows.FirstOrDefault(e => e.Id == entryUuid);
            if (found is not null)
            {
              var fileAttachments = found.FileAttachments;

              if (fileAttachments == null)
              {
                throw new DraritixSystemException
                (
                  owner: owner,
                  executionOptions: executionOptions,
                  code: "itgenkpa032",
                  "Missing file attachments."
                );
              }

              // Each attachment item becomes the single value of its row, filling the one "file"
              // column.
              foreach (var sp in fileAttachments)
              {
                var sparseArray =
                  SparseArray.CreateWithPooling(
                    owner,
                    executionOptions,
                    sparseArrayPool,
                    [
                      sp
                    ]
                  );

                resultSet.Data.Add(sparseArray);
              }
            }

            rowsModified = resultSet.Data.Count;
            result = ActionResultStatus.Completed;
          }

          break;
        }

        // Custom sequences branch: lists the target window and sequence pairs of the entity
        // selected by entry_uuid.
        case TableKeePassEntryCustomSequences:
        {
          completedSessionIOScope = true;
          ObjectDefinition objectDefinitionByName = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
            .GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, objectName);

          if (objectDefinitionByName is null)
          {
            throw
              new DraritixSystemException
              (
                owner: owner,
                executionOptions: executionOptions,
                code: "itgenkpa008",
                "Can't retrieve object metadata for table '" + objectName + "'."
              );
          }

          if (!GetObjectDefinitionFields(owner, executionOptions, sqlExecutionStep, objectDefinitionByName, ref rowCount, out var objectDefinitionColumns))
          {
            throw
              new DraritixSystemException
              (
                owner: owner,
                executionOptions: executionOptions,
                code: "itgenkpa009",
                "Can't retrieve fields for table '" + objectDefinitionByName.TableName + "'."
              );
          }

          string parameterPath =
            GetPathParameterValue(owner, executionOptions, parameters);

          string parameterPassword =
            parameters?.GetValueOrDefault<string>(owner, executionOptions, ParameterPassword);

          string parameterKeyFile =
            parameters?.GetValueOrDefault<string>(owner, executionOptions, ParameterKeyFile);

          var entryUuid = parameters?.GetValueOrDefault<string>(owner, executionOptions, ParameterEntryUuid);

          {
            var rows = Draritix.Data.Kdbx.KdbxFile.OpenCached(owner, executionOptions, Manager, parameterPath, parameterPassword, parameterKeyFile).Entities;

            resultSet =
              new ResultSet(owner, executionOptions, Manager, "itgenkpa026", QueryTreeType.TableOperation, 2);

            resultSet.Fields = new DatabaseColumnDefinitionCollection(owner, executionOptions, objectDefinitionColumns);

            var found = rows.FirstOrDefault(e => e.Id == entryUuid);
            // Here a null sequence collection and a missing entity both give an empty result
            // without an error, unlike the string field, attachment and history branches, which
            // throw when a found entity's collection is null.
            if (found?.CustomSequences is not null)
            {
              // Each pair becomes key then value, filling the Target_window and Sequence columns
              // in that order.
              foreach (var sp in found.CustomSequences)
              {
                var sparseArray =
                  SparseArray.CreateWithPooling(
                    owner,
                    executionOptions,
                    sparseArrayPool,
                    [
                      sp.Key,
                      sp.Value
                    ]
                  );

                resultSet.Data.Add(sparseArray);
              }
            }

            rowsModified = resultSet.Data.Count;
            result = ActionResultStatus.Completed;
          }

          break;
        }

        // History branch: lists the stored past versions of the entity selected by entry_uuid.
        case TableKeePassEntryHistory:
        {
          completedSessionIOScope = true;
          ObjectDefinition objectDefinitionByName = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
            .GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, objectName);

          if (objectDefinitionByName is null)
          {
            throw
              new DraritixSystemException
              (
                owner: owner,
                executionOptions: executionOptions,
                code: "itgenkpa010",
                "Can't retrieve object metadata for table '" + objectName + "'."
              );
          }

          if (!GetObjectDefinitionFields(owner, executionOptions, sqlExecutionStep, objectDefinitionByName, ref rowCount, out var objectDefinitionColumns))
          {
            throw
              new DraritixSystemException
              (
                owner: owner,
                executionOptions: executionOptions,
                code: "itgenkpa011",
                "Can't retrieve fields for table '" + objectDefinitionByName.TableName + "'."
              );
          }

          string parameterPath =
            GetPathParameterValue(owner, executionOptions, parameters);

          string parameterPassword =
            parameters?.GetValueOrDefault<string>(owner, executionOptions, ParameterPassword);

          string parameterKeyFile =
            parameters?.GetValueOrDefault<string>(owner, executionOptions, ParameterKeyFile);

          var entryUuid = parameters?.GetValueOrDefault<string>(owner, executionOptions, ParameterEntryUuid);

          {
            var rows = Draritix.Data.Kdbx.KdbxFile.OpenCached(owner, executionOptions, Manager, parameterPath, parameterPassword, parameterKeyFile).Entities;

            resultSet =
              new ResultSet(owner, executionOptions, Manager, "itgenkpa027", QueryTreeType.TableOperation, 0);

            resultSet.Fields = new DatabaseColumnDefinitionCollection(owner, executionOptions, objectDefinitionColumns);

            var found = rows.FirstOrDefault(e => e.Id == entryUuid);
            if (found is not null)
            {
              var historyEntries = found.HistoryEntries;

              // A matched entity with a null history list throws, while an unmatched id returns an
              // empty result with columns.
              if (historyEntries == null)
              {
                throw new DraritixSystemException
                (
                  owner: owner,
                  executionOptions: executionOptions,
                  code: "itgenkpa033",
                  "Missing history entries."
                );
              }

              // Each history entry is written with the same seventeen values in the same order as
              // the entities branch, matching the identical column list built for this table, so
              // the two lists have to be changed together.
              foreach (var e in historyEntries)
              {
                var sparseArray =
                  SparseArray.CreateWithPooling(
                    owner,
                    executionOptions,
                    sparseArrayPool,
                    [
                      e.Id,
                      e.ParentEntryId,
                      e.IconId,
                      e.Name,
                      e.Type.ToString(),
                      e.Title,
                      e.Username,
                      e.Password,
                      e.URL,
                      e.Notes,
                      e.Expires,
                      e.ExpiryTime,
                      e.CustomForegroundColor,
                      e.CustomBackgroundColor,
                      e.Tags,
                      e.OverrideUrl,
                      e.AutoType
                    ]
                  );

                resultSet.Data.Add(sparseArray);
              }
            }

            rowsModified = resultSet.Data.Count;
            result = ActionResultStatus.Completed;
          }

          break;
        }

        // Metadata branch: returns one row describing the file itself, with no entry id involved.
        case TableKeePassFileMetadata:
        {
          completedSessionIOScope = true;
          ObjectDefinition objectDefinitionByName = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
            .GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, objectName);

          if (objectDefinitionByName is null)
          {
            throw
              new DraritixSystemException
              (
                owner: owner,
                executionOptions: executionOptions,
                code: "itgenkpa012",
                "Can't retrieve object metadata for table '" + objectName + "'."
              );
          }

          if (!GetObjectDefinitionFields(owner, executionOptions, sqlExecutionStep, objectDefinitionByName, ref rowCount, out var objectDefinitionColumns))
          {
            throw
              new DraritixSystemException
              (
                owner: owner,
                executionOptions: executionOptions,
                code: "itgenkpa013",
                "Can't retrieve fields for table '" + objectDefinitionByName.TableName + "'."
              );
          }

          string parameterPath =
            GetPathParameterValue(owner, executionOptions, parameters);

          string parameterPassword =
            parameters?.GetValueOrDefault<string>(owner, executionOptions, ParameterPassword);

          string parameterKeyFile =
            parameters?.GetValueOrDefault<string>(owner, executionOptions, ParameterKeyFile);

          {
            // The whole file object is kept here because this branch reads its Metadata instead of
            // its entity list.
            var kpFile = Draritix.Data.Kdbx.KdbxFile.OpenCached(owner, executionOptions, Manager, parameterPath, parameterPassword, parameterKeyFile);

            resultSet =
              new ResultSet(owner, executionOptions, Manager, "itgenkpa028", QueryTreeType.TableOperation, 25);

            resultSet.Fields = new DatabaseColumnDefinitionCollection(owner, executionOptions, objectDefinitionColumns);

            // Exactly one row is produced per file. Its twenty-five values follow the column
            // order: twelve general settings, four memory protection flags, seven recycle bin,
            // template and history settings, then the two last-group values. When MemoryProtection
            // is null the four protection values are null through the null-conditional reads.
            var sparseArray =
              SparseArray.CreateWithPooling(
                owner,
                executionOptions,
                sparseArrayPool,
                [
                  kpFile.Metadata.Generator,
                  kpFile.Metadata.HeaderHash,
                  kpFile.Metadata.DatabaseName,
                  kpFile.Metadata.DatabaseNameChanged,
                  kpFile.Metadata.DatabaseDescription,
                  kpFile.Metadata.DefaultUserName,
                  kpFile.Metadata.DefaultUserNameChanged,
                  kpFile.Metadata.MaintenanceHistoryDays,
                  kpFile.Metadata.Color,
                  kpFile.Metadata.MasterKeyChanged,
                  kpFile.Metadata.MasterKeyChangeRec,
                  kpFile.Metadata.MasterKeyChangeForce,

                  kpFile.Metadata.MemoryProtection?.ProtectUserNameBoolean,
                  kpFile.Metadata.MemoryProtection?.ProtectPasswordBoolean,
                  kpFile.Metadata.MemoryProtection?.ProtectURLBoolean,
                  kpFile.Metadata.MemoryProtection?.ProtectNotesBoolean,

                  kpFile.Metadata.RecycleBinEnabledBoolean,
                  kpFile.Metadata.RecycleBinUUID,
                  kpFile.Metadata.RecycleBinChanged,
                  kpFile.Metadata.EntryTemplatesGroup,
                  kpFile.Metadata.EntryTemplatesGroupChanged,
                  kpFile.Metadata.HistoryMaxItems,
                  kpFile.Metadata.HistoryMaxSize,

                  kpFile.Metadata.LastSelectedGroup,
                  kpFile.Metadata.LastTopVisibleGroup
                ]
              );

            resultSet.Data.Add(sparseArray);

            // Always 1 in this branch, since a single metadata row is added.
            rowsModified = resultSet.Data.Count;
            result = ActionResultStatus.Completed;
          }

          break;
        }

        // Binaries branch: one row for each binary item listed in the file metadata.
        case TableKeePassFileMetadataBinaries:
        {
          completedSessionIOScope = true;
          ObjectDefinition objectDefinitionByName = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
            .GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, objectName);

          if (objectDefinitionByName is null)
          {
            throw
              new DraritixSystemException
              (
                owner: owner,
                executionOptions: executionOptions,
                code: "itgenkpa014",
                "Can't retrieve object metadata for table '" + objectName + "'."
              );
          }

          if (!GetObjectDefinitionFields(owner, executionOptions, sqlExecutionStep, objectDefinitionByName, ref rowCount, out var objectDefinitionColumns))
          {
            throw
              new DraritixSystemException
              (
                owner: owner,
                executionOptions: executionOptions,
                code: "itgenkpa015",
                "Can't retrieve fields for table '" + objectDefinitionByName.TableName + "'."
              );
          }

          string parameterPath =
            GetPathParameterValue(owner, executionOptions, parameters);

          string parameterPassword =
            parameters?.GetValueOrDefault<string>(owner, executionOptions, ParameterPassword);

          string parameterKeyFile =
            parameters?.GetValueOrDefault<string>(owner, executionOptions, ParameterKeyFile);

          {
            var kpFile = Draritix.Data.Kdbx.KdbxFile.OpenCached(owner, executionOptions, Manager, parameterPath, parameterPassword, parameterKeyFile);

            resultSet =
              new ResultSet(owner, executionOptions, Manager, "itgenkpa029", QueryTreeType.TableOperation, 3);

            resultSet.Fields = new DatabaseColumnDefinitionCollection(owner, executionOptions, objectDefinitionColumns);

            // A null Binaries list is replaced by an empty one, so the loop runs zero times and
            // the result has columns but no rows instead of failing.
            foreach (var binary in kpFile.Metadata.Binaries ?? new List<Draritix.Data.Kdbx.KeePassFileMeta.Binary>())
            {
              // Values go in Id, Compressed, Value order; CompressedBoolean fills the Compressed
              // column, which is declared as a string.
              var sparseArray =
                SparseArray.CreateWithPooling(
                  owner,
                  executionOptions,
                  sparseArrayPool,
                  [
                    binary.ID,
                    binary.CompressedBoolean,
                    binary.Value
                  ]
                );

              resultSet.Data.Add(sparseArray);
            }

            rowsModified = resultSet.Data.Count;
            result = ActionResultStatus.Completed;
          }

          break;
        }

        default:
        {
          // Leaving the flag false makes the finally block discard the scope, so the base
          // provider's fetch is not measured through this scope.
          completedSessionIOScope = false;

          (ActionResultStatus tmpResultStatus, ResultSet tmpResultSet, long tmpRowsModified) = base.FetchInternal
            (
              owner,
              executionOptions,
              sqlExecutionStep,
              entityFields,
              queryObject,
              parameters,
              fetchSingle,
              fetchCountFirst,
              pagingSteps,
              fetchCount
            );

          // The base call's tuple is unpacked into the shared locals so the audit and the final
          // return treat both paths the same way.
          result = tmpResultStatus;
          resultSet = tmpResultSet;
          rowsModified = tmpRowsModified;
          break;
        }
      }

      // Reached only when the switch finishes without throwing, so failed fetches are not audited
      // here. The audit names the qualified source entity rather than the bare table name.
      Manager.CompleteAudit(owner, executionOptions, resultSet, this, objectName: sourceEntityName, operation: "fetch");
    }
    catch (Exception exception)
    {
      // The messages and a code are captured before rethrowing so the finally block, which runs
      // next, can report the failure; "itgenkpa022" is the fallback code passed to GetMessageCode.
      sessionIOScopeError = exception.GetAllMessages(owner, executionOptions);

      sessionIOScopeErrorCode =
        exception.GetMessageCode(owner, executionOptions, "itgenkpa022");
      
      // A bare throw rethrows the same exception with its original stack trace.
      throw;
    }
    finally
    {
      // Only a KeePass branch sets this flag, so the measured completion below covers both its
      // success and its failure.
      if (completedSessionIOScope)
      {
        // The duration spans from the scope start, before the table switch, to now, so it includes
        // the second metadata lookup, opening the file and building the rows.
        double durationMilliseconds = (DateTime.UtcNow - sessionIOScope.StartedUtc).TotalMilliseconds;
        // The total is split by a fixed multiplier: with 200 ms in total and a multiplier of 0.25,
        // CPU time is 50 ms and network time is the remaining 150 ms. Locking time is always
        // reported as zero.
        double durationCpuMilliseconds = durationMilliseconds * BaseSystemHelper.DurationCpuMultiplierCpu;
        double durationNetworkMilliseconds = durationMilliseconds - durationCpuMilliseconds;
        double durationLockingMilliseconds = 0;

        // The success argument is true only when no error text was captured. The result size falls
        // back to 0 when no result set was built, and rowsModified carries the number of rows
        // added.
        sessionIOScope.Complete
        (
          owner,
          executionOptions,
          durationMilliseconds,
          durationCpuMilliseconds,
          durationNetworkMilliseconds,
          durationLockingMilliseconds,

          String.IsNullOrEmpty(sessionIOScopeError),

          null,

          sessionIOScopeError,
          sessionIOScopeErrorCode,
          null,

          resultSet?.Data?.GetEstimateSizeBytesUncompressed(owner, executionOptions) ?? 0,
          SizeUtility.GetEstimateSizeBytes(owner, executionOptions, objectName),

          1,
          rowsModified
        );
      }
      else
      {
        // Used for the base provider branch, so this scope leaves no measurement for that fetch.
        sessionIOScope.Discard(owner, executionOptions);
      }
    }
    // On the base path the tuple carries whatever the base fetch returned; on a KeePass path it
    // carries that branch's result set and its row count.
    return (resultStatus: result, resultSet: resultSet, rowsModified: rowsModified);
  }

  /// <summary>
  /// Retrieves all fields for the indicated object, or false when not applicable.
  /// </summary>
  /// <param name="owner">PARAM_OWNER</param>
  /// <param name="executionOptions">PARAM_EXECUTIONOPTIONS</param>
  /// <param name="sqlExecutionStep">PARAM_STATEMENTEXECUTIONSTEP</param>
  /// <param name="objectDefinition">PARAM_OBJECTDEFINITION</param>
  /// <param name="idCounter">PARAM_OBJECTDEFINITIONFIELDSIDCOUNTER</param>
  /// <param name="result">PARAM_OBJECTFIELDS</param>
  /// <returns>Whether successful.</returns>
  protected override bool GetObjectDefinitionFields
  (
    GlobalState owner,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    ObjectDefinition objectDefinition,
    ref int idCounter,
    [NotNullWhen(true)] out DatabaseColumnDefinitionCollection result
  )
  {
    // A null definition throws here instead of returning false, unlike an unrecognised table name,
    // which goes to the base implementation.
    if (objectDefinition is null)
    {
      throw
        new DraritixSystemException
        (
          owner: owner,
          executionOptions: executionOptions,
          code: "itgenkpa016",
          "The object definition is missing for the system table metadata retrieval."
        );
    }

    // Each case creates a collection sized to its column count and takes one id per column from
    // idCounter, so the caller's counter advances by that count. Starting at 10, the metadata
    // table takes ids 10 through 34 and leaves the counter at 35.
    switch (objectDefinition.TableName)
    {
      case TableKeePassEntities:
      {
        // Seventeen columns; this order is the order in which the entities branch of FetchInternal
        // writes its values, so reordering one means reordering the other.
        result = new DatabaseColumnDefinitionCollection(17);

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "id", "string", "varchar2")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "parent_entry_id", "string",
            "varchar2")
        );

        // IconId is the only int32 column in this table; the name keeps its mixed casing exactly
        // as written.
        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "IconId", "int32", "int32")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "name", "string", "varchar2")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "type", "string", "varchar2")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "title", "string", "varchar2")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "username", "string", "varchar2")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "password", "string", "varchar2")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "url", "string", "varchar2")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "notes", "string", "varchar2")
        );

        // Expires and AutoType are the boolean columns and ExpiryTime the datetime column; every
        // other entity column is a string.
        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "Expires", "boolean", "boolean")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "ExpiryTime", "datetime",
            "datetime")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "CustomForeGroundColor",
            "string", "varchar2")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "CustomBackGroundColor",
            "string", "varchar2")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "Tags", "string", "varchar2")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "OverrideUrl", "string",
            "varchar2")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "AutoType", "boolean", "boolean")
        );

        return true;
      }

      // Two string columns, key then value, in the order the string fields branch writes each
      // pair.
      case TableKeePassEntryStringFields:
      {
        result = new DatabaseColumnDefinitionCollection(2);

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "key", "string", "varchar2")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "value", "string", "varchar2")
        );

        return true;
      }

      // A single string column that receives each attachment item as it is.
      case TableKeePassEntryFileAttachments:
      {
        result = new DatabaseColumnDefinitionCollection(1);

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "file", "string", "varchar2")
        );

        return true;
      }

      // Target_window and Sequence receive the key and value of each custom sequence pair
      // respectively.
      case TableKeePassEntryCustomSequences:
      {
        result = new DatabaseColumnDefinitionCollection(2);

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "Target_window", "string",
            "varchar2")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "Sequence", "string", "varchar2")
        );

        return true;
      }

      // The same seventeen columns, names and types as the entities table, because history rows
      // are written with the same value list as entity rows.
      case TableKeePassEntryHistory:
      {
        result = new DatabaseColumnDefinitionCollection(17);

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "id", "string", "varchar2")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "parent_entry_id", "string",
            "varchar2")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "IconId", "int32", "int32")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "name", "string", "varchar2")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "type", "string", "varchar2")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "title", "string", "varchar2")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "username", "string", "varchar2")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "password", "string", "varchar2")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "url", "string", "varchar2")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "notes", "string", "varchar2")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "Expires", "boolean", "boolean")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "ExpiryTime", "datetime",
            "datetime")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "CustomForeGroundColor",
            "string", "varchar2")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "CustomBackGroundColor",
            "string", "varchar2")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "Tags", "string", "varchar2")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "OverrideUrl", "string",
            "varchar2")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "AutoType", "boolean", "boolean")
        );

        return true;
      }

      case TableKeePassFileMetadata:
      {
        // Twenty-five columns, matching the single metadata row built in FetchInternal value for
        // value.
        result = new DatabaseColumnDefinitionCollection(25);

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "Generator", "string", "varchar2")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "HeaderHash", "string", "varchar2")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "DatabaseName", "string", "varchar2")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "DatabaseNameChanged", "datetime", "datetime")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "DatabaseDescription", "string", "varchar2")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "DefaultUsername", "string", "varchar2")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "DefaultUsernameChanged", "datetime", "datetime")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "MaintenanceHistoryDays", "int32", "int32")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "Color", "string", "varchar2")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "MasterKeyChanged", "datetime", "datetime")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "MasterKeyChangeRec", "int32", "int32")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "MasterKeyChangeForce", "int32", "int32")
        );

        // The four Protect columns are booleans fed from the memory protection settings and may
        // hold null when those settings are absent.
        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "ProtectUsername", "boolean", "boolean")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "ProtectPassword", "boolean", "boolean")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "ProtectURL", "boolean", "boolean")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "ProtectNotes", "boolean", "boolean")
        );

        // RecycleBinEnabled is read from RecycleBinEnabledBoolean in FetchInternal, so the column
        // is boolean rather than a string.
        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "RecycleBinEnabled", "boolean", "boolean")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "RecycleBinUUID", "string", "varchar2")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "RecycleBinChanged", "datetime", "datetime")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "EntryTemplatesGroup", "string", "varchar2")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "EntryTemplatesGroupChanged", "datetime", "datetime")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "HistoryMaxItems", "int32", "int32")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "HistoryMaxSize", "int32", "int32")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "LastSelectedGroup", "string", "varchar2")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "LastTopVisibleGroup", "string", "varchar2")
        );

        return true;
      }

      case TableKeePassFileMetadataBinaries:
      {
        // Three string columns in Id, Compressed, Value order, matching the binaries branch.
        result = new DatabaseColumnDefinitionCollection(3);

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "Id", "string", "varchar2")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "Compressed", "string", "varchar2")
        );

        result.Add(
          owner,
          executionOptions,

          new DatabaseColumn(owner, executionOptions, idCounter++, "Value", "string",
            "varchar2")
        );

        return true;
      }
    }

    // Any table name not matched above is delegated to the base implementation with the same
    // counter, so its column ids continue from the current value.
    return base.GetObjectDefinitionFields(owner, executionOptions, sqlExecutionStep, objectDefinition, ref idCounter,
      out result);
  }
}
