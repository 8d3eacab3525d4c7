/*
 * Exposes the contents of a KDBX password database file as seven read-only table functions within
 * the generic service data provider framework. RegisterDataContainerMetadata declares each table
 * function and its parameter list. GetObjectDefinitionFields gives each one a fixed column layout,
 * and FetchInternal opens the file named by the path, password and keyfile parameters and fills
 * rows in that same column order. Each fetch builds a new local KdbxFile, and the provider keeps
 * no file contents between calls. Tables not handled here go to the base provider, and every fetch
 * of one of the seven tables records its timing and size through RegisterSessionIO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Kdbx;
using String = System.String;

namespace Draritix.Data.Providers.Kdbx;

/// <summary>
/// SQL provider for KeePass.
/// </summary>
public class KeePassProvider : GenericServiceDataProvider
{
    /// <summary>
    /// Serves as the main catalog, Name, DisplayName and ShortName, and is passed as the catalog
    /// argument of every AddGenericEntity call. Changing it renames the provider and moves all
    /// seven table functions together.
    /// </summary>
    private const string CatalogGlobal = "KeePass";

    /// <summary>
    /// Table name of the flat entity list. The same literal is the registered name, a switch label
    /// in FetchInternal and a switch label in GetObjectDefinitionFields, so all three only line up
    /// while these constants are shared.
    /// </summary>
    private const string OtTablesMain = "keepass_entities";

    /// <summary>
    /// Table of the key/value string fields of one entry, chosen by the entry_uuid parameter.
    /// </summary>
    private const string OtTablesStringFields = "keepass_entry_string_fields";

    /// <summary>
    /// Table of the attachment names of one entry, returned as a single column.
    /// </summary>
    private const string OtTablesFileAttachments = "keepass_entry_file_attachments";

    /// <summary>
    /// Table of the custom sequence pairs of one entry. An entry whose CustomSequences is null
    /// yields no rows.
    /// </summary>
    private const string OtTablesCustomSequences = "keepass_entry_custom_sequences";

    /// <summary>
    /// Table that describes the opened file itself and always yields exactly one row on success.
    /// </summary>
    private const string OtTablesFileMetadata = "keepass_file_metadata";

    /// <summary>
    /// Table with one row per binary listed in the file metadata.
    /// </summary>
    private const string OtTablesFileMetadataBinaries = "keepass_file_metadata_binaries";

    /// <summary>
    /// Table of the history entries of one entry, using the same 17 columns as the main entity
    /// table.
    /// </summary>
    private const string OtTablesHistory = "keepass_entry_history";

    /// <summary>
    /// Parameter name of the file location. It is declared required in both the file and the entry
    /// parameter lists.
    /// </summary>
    private const string Path = "path";

    /// <summary>
    /// Parameter name of the file password. It is declared optional when registered.
    /// </summary>
    private const string Password = "password";

    /// <summary>
    /// Parameter name of the key file. It is declared optional when registered.
    /// </summary>
    private const string Keyfile = "keyfile";

    /// <summary>
    /// Parameter name of the entry selector, used only by the per-entry tables. Its value is
    /// compared to entity.Id with string equality, which in C# is ordinal and case-sensitive, so an
    /// uppercase UUID does not match a lowercase Id.
    /// </summary>
    private const string EntryUuid = "entry_uuid";

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="owner">Owner of the driver.</param>
    /// <param name="executionOptions">Options for the execution.</param>
    /// <param name="sqlExecutionStep">The SQL execution step to log.</param>
    public KeePassProvider(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep
    )
        :
        base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// Main catalog.
    /// </summary>
    protected override string MainCatalog
    {
        // Used as the catalog argument when every table function is registered in
        // RegisterDataContainerMetadata.
        get
        {
            return CatalogGlobal;
        }
    }

    /// <summary>
    /// Main category.
    /// </summary>
    public override string MainCategory
    {
        get
        {
            // A fixed category string that does not depend on the file being read.
            return "File";
        }
    }

    /// <summary>
    /// Name, DisplayName and ShortName all return the catalog constant, so the three always stay
    /// identical.
    /// </summary>
    public override string Name
    {
        get { return CatalogGlobal; }
    }

    public override string DisplayName
    {
        get { return CatalogGlobal; }
    }

    public override string ShortName
    {
        get { return CatalogGlobal; }
    }

    /// <summary>
    /// Driver abbreviation, usually used as table prefix, i.e. ab in object ab_var$teams.
    /// </summary>
    public override string Abbreviation
    {
        get { return "kp"; }
    }

    /// <summary>
    /// Driver description, shown to the user in the edit connections window.
    /// </summary>
    public override string Description
    {
        // Returns a resource key in the same {res:...} form used for the table labels registered
        // below, not literal text.
        get { return "{res:fenladex_keepass_provider_description_text}"; }
    }

    /// <summary>
    /// Driver documentation, shown to the user in the edit connections window.
    /// </summary>
    public override string Documentation
    {
        // Both documentation properties return the same shared constant.
        get { return Constants.DocumentationMicrosoftDataSqlClient; }
    }

    /// <summary>
    /// Driver technical documentation, shown to the user in the edit connections window.
    /// </summary>
    public override string PlatformTechnicalDocumentationURL
    {
        get { return Constants.DocumentationMicrosoftDataSqlClient; }
    }

    /// <summary>
    /// Default user logon code, i.e. dbo or sa.
    /// </summary>
    public override string DefaultUserLogonCode { get { return null; } }

    /// <summary>
    /// Default password.
    /// </summary>
    public override string DefaultPassword { get { return null; } }

    /// <summary>
    /// Editability of the user logon code property.
    /// </summary>
    public override Editability UserLogonCodeMode
    {
        // The file password is not read from the connection's password property here;
        // FetchInternal takes it from the table parameters of each call instead.
        get { return Editability.Auto; }
    }

    /// <summary>
    /// Editability of the password property.
    /// </summary>
    public override Editability PasswordMode
    {
        get { return Editability.Auto; }
    }

    /// <summary>
    /// Default connection identifier.
    /// </summary>
    public override Guid DefaultConnectionId
    {
        // A new Guid is built from a constant string on every get. The values are always equal, so
        // comparisons across calls hold.
        get { return new Guid("08D47B8B-F8ED-423D-A331-23D4B6713FC4"); }
    }

    /// <summary>
    /// Presentation to the user in the interface. Shall be translated in the future.
    /// </summary>
    public override String UserLogOnCodeLabel { get { return null; } }

    /// <summary>
    /// Presentation to the user in the interface. Shall be translated in the future.
    /// </summary>
    public override String PasswordLabel { get { return null; } }

    public override String PasswordHint { get { return null; } }

    #region Icons

    /// <summary>
    /// Resource name of the small 16x16 icon.
    /// </summary>
    public override String IconResourceName16
    {
        get
        {
            // No icon resource is named for this provider, at either size.
            return null;
        }
    }

    /// <summary>
    /// Resource name of the large 32x32 icon.
    /// </summary>
    public override String IconResourceName32
    {
        get
        {
            return null;
        }
    }

    #endregion

    /// <summary>
    /// Descriptive hint for the user login property.
    /// </summary>
    public override String UserLogonCodeHint
    {
        get
        {
            return null;
        }
    }

    public override string DocumentationURL
    {
        get
        {
            return "https://draritix.com/product/driver/sql";
        }
    }

    public override string DownloadImplementationURL
    {
        get
        {
            return "https://start.draritix.com/packages/";
        }
    }

    /// <summary>
    /// Indication if the data provider can be used for production purposes.
    /// </summary>
    public override bool IsProductionUseAllowed
    {
        get
        {
            // A fixed false; it does not depend on the file or the parameters.
            return false;
        }
    }

    /// <summary>
    /// Indication is the data in this provider is publicly available (free).
    /// </summary>
    public override bool IsPublicDataSource
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Indicates if this provider is specific for the community edition, ignored by enterprise edition.
    /// </summary>
    public override bool IsCommunityEdition
    {
        get
        {
            // A fixed true.
            return true;
        }
    }

    /// <summary>
    /// Indicates if the driver has a limitation on the number of joins in a statement. True: Basic/Professional limited.
    /// </summary>
    public override bool IsInfluencerMaximumNumberOfJoins
    {
        get
        {
            // A fixed false.
            return false;
        }
    }

    /// <summary>
    /// Hook for providers to use for initialization after open of the connection.
    /// </summary>
    /// <param name="owner">Owner for requests made to the provider.</param>
    /// <param name="executionOptions">Options for the execution of requests against the provider.</param>
    /// <param name="sqlExecutionStep">Current step in the execution of a provider.</param>
    protected override void
    OnAfterOpenInternal(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      string? context
    )
    {
      // The base hook runs first, ahead of the trace and the container id assignment below.
      base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

      DraritixTrace.WriteLine(owner, executionOptions, "Retrieve post login info on KeePass provider.", "itgenkpa020");

      // The container id is the fixed string kdbx, given through a delegate. It cannot depend on a
      // file, because the file path only arrives later with each fetch's table parameters.
      base.SetDataContainerId(owner, executionOptions, () => "kdbx");

      // Logs the id read back from the base, so the trace shows the value actually stored after
      // the assignment above.
      DraritixTrace.WriteLine(owner, executionOptions, $"Data container ID is '{base.DataContainerId}'.", "itgenkpa021");
    }

    /// <summary>
    /// Fetches the data belonging to a certain set of entity fields.
    /// </summary>
    /// <param name="owner">Owner for requests made to the provider.</param>
    /// <param name="executionOptions">Options for the execution of requests against the provider.</param>
    /// <param name="sqlExecutionStep">Current step in the execution of a provider.</param>
    /// <param name="entityFields">Fields for which to retrieve results, null to use all fields.</param>
    /// <param name="queryObject">Optional query object to use for fine grained fetch control.</param>
    /// <param name="parameters">Table parameters as lists of name, value, type, required, key and order.</param>
    /// <param name="fetchSingle">Hint to indicate only a single (the first) row should be returned; suppress an exception if more rows are fetched.</param>
    /// <param name="fetchCountFirst">Hint to indicate the number of rows should be retrieved first and possibly a check if it is within execution options MAXIMUMROWSQUERY.</param>
    /// <param name="pagingSteps">Limit the size of the page to the specified number of steps.</param>
    /// <param name="fetchCount">Flag to request the total number of rows respecting any restrictions, stored in the output argument recordCount.</param>
    /// <returns>The returned data as a list of field sets and the total number of rows, of which only a subset can be returned.</returns>
    protected override (ActionResultStatus, ResultSet?, long) FetchInternal(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      EntityFieldCollection? entityFields,
      QueryObject? queryObject,
      ParameterList? parameters,
      bool fetchSingle,
      bool fetchCountFirst,
      int pagingSteps,
      bool fetchCount
    )
    {
      // A null field list is rejected with itgenkpa001 before any license or metadata work,
      // because the license check, the name lookup and the audit call below all read
      // entityFields.FullQualifiedName.
      if (entityFields is null)
      {
        throw
          new DraritixSystemException(owner, executionOptions, "itgenkpa001", "The list of fields to retrieve is missing.");
      }

      // The license check is skipped entirely when the soft validation flag allows selects.
      // Otherwise, the exception is raised only when LicenseUtility reports that this qualified
      // name needs a license; it carries a translated message and hint.
      if (!SoftLicenseValidation.AllowDraritixSqlSelect)
      {
        if (LicenseUtility.DoesSelectRequireLicense(owner, executionOptions, entityFields.FullQualifiedName))
        {
          throw
            new DraritixLicenseException(
              owner, executionOptions,
              "itgenlic304",
              Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic304_user_message"),
              Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic304_hint"),
              entityFields.FullQualifiedName
            );
        }
      }

      // Filled through the out argument of GetObjectDefinitionFields in each provider-handled
      // case. It is declared outside the switch so every case can assign it.
      DatabaseColumnDefinitionCollection sparseFields;
      // Stays null if a failure happens before a case creates its result set, for example when the
      // file cannot be opened. The finally block then reports a size of zero.
      ResultSet? resultSet = null;
      // Stays 0 when a failure comes before a case counts its rows, so a failed fetch is
      // registered with no rows.
      long recordCount = 0;

      // The container metadata is fetched once and used for both definition lookups: by qualified
      // name here and by table name inside each case.
      var metadata = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);

      // May yield null for an unknown name. The null-conditional read of TableName below lets that
      // case reach the default branch instead of throwing here.
      var objectDefinition = metadata.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, entityFields.FullQualifiedName);

      // Runs before the switch, so its check comes before any attempt to open a file.
      CheckRequiredTableParameter(owner, executionOptions, objectDefinition, parameters);

      ActionResultStatus result;

      // Set only by the catch block. An empty or null value marks the registered I/O as
      // successful.
      string? ExceptionMessage = null;
      string? ExceptionNumber = null;

      // Taken before any branch work, so the measured duration includes opening and decoding the
      // whole file.
      DateTime start = DateTime.UtcNow;

      // Set to true only by the seven provider-handled cases. It stays false for the base path, so
      // the finally block registers session I/O only for this provider's own tables.
      bool registerAuditElement = false;

      // When objectDefinition is null, tableName is null. A null string matches none of the
      // constant labels, so the switch goes to default and the base provider handles the request.
      var tableName = objectDefinition?.TableName!;

      try
      {
        // Every case label is one of the table constants. The main and history cases emit 17
        // values per row, the string field and custom sequence cases 2, the attachment case 1, the
        // file metadata case 25 and the binaries case 3.
        switch (tableName)
        {
          case OtTablesMain:
            {
              // Set at the very start of the case, so a failure while opening the file is still
              // registered as a failed read in the finally block.
              registerAuditElement = true;
              // Looked up again by the bare table name instead of the qualified name. A null
              // result is reported with its own code, itgenkpa002.
              var tableDefinition = metadata.GetObjectDefinitionByName(
                owner,
                executionOptions,
                sqlExecutionStep,
                tableName
              );

              // Starting at 0 makes this table's column ids run from 0 to 16, because each column
              // added in GetObjectDefinitionFields advances the counter once.
              var idCounter = 0;
              if (tableDefinition is null)
              {
                throw
                  new DraritixSystemException(owner, executionOptions, "itgenkpa002", "Can't retrieve object metadata for table '" + tableName + "'.");
              }

              // The layout returned here is the one whose order the Add calls below must follow
              // value for value.
              if (!GetObjectDefinitionFields(owner, executionOptions, sqlExecutionStep, tableDefinition, ref idCounter, out sparseFields))
              {
                throw new DraritixSystemException(owner, executionOptions, "itgenkpa003", "Can't retrieve fields for table '" + tableDefinition.TableName + "'.");
              }

              // Add the parameters.
              var path = parameters?.GetValueOrDefault<string>(owner, executionOptions, Path);
              // All three values come from GetValueOrDefault behind a null-conditional, so a
              // missing parameter list or a missing entry leaves the value null. KdbxFile then
              // receives that null.
              var password = parameters?.GetValueOrDefault<string>(owner, executionOptions, Password);
              var keyfile = parameters?.GetValueOrDefault<string>(owner, executionOptions, Keyfile);

              // The whole file is opened and decoded on every fetch, together with the base
              // manager. An exception thrown here goes to the catch block, which records it and
              // rethrows.
              var kdbx = new KdbxFile(owner, executionOptions, base.Manager, path, password, keyfile);

              // Create result set to add to.
              resultSet = new ResultSet(owner, executionOptions, base.Manager, 16);
              // The result set gets its own column collection built from sparseFields, so later
              // changes to that collection do not reach the returned fields.
              resultSet.Fields = new DatabaseColumnDefinitionCollection(owner, executionOptions, sparseFields);

              // Loop through groups to flatten the list
              foreach (var entity in kdbx.Entities)
              {
                // Each row comes from a pool and is filled by position. The Add calls below must
                // keep the same order as the columns declared for this table, from id first to
                // AutoType last.
                var row = SparseArray.CreateWithPooling(owner, executionOptions, 16, 0, null);

                row.Add(owner, executionOptions, entity.Id);
                row.Add(owner, executionOptions, entity.ParentEntryId);
                row.Add(owner, executionOptions, entity.IconId);
                row.Add(owner, executionOptions, entity.Name);
                // The entity type is stored as its enum name so that it fits the string type
                // column.
                row.Add(owner, executionOptions, entity.Type.ToString());
                row.Add(owner, executionOptions, entity.Title);
                row.Add(owner, executionOptions, entity.Username);
                row.Add(owner, executionOptions, entity.Password);
                row.Add(owner, executionOptions, entity.URL);
                row.Add(owner, executionOptions, entity.Notes);
                // Expires and ExpiryTime go into the boolean and datetime columns declared for
                // them.
                row.Add(owner, executionOptions, entity.Expires);
                row.Add(owner, executionOptions, entity.ExpiryTime);
                row.Add(owner, executionOptions, entity.CustomForegroundColor);
                row.Add(owner, executionOptions, entity.CustomBackgroundColor);
                row.Add(owner, executionOptions, entity.Tags);
                row.Add(owner, executionOptions, entity.OverrideUrl);
                row.Add(owner, executionOptions, entity.AutoType);

                // Rows are added in the order the file object lists its entities; no sorting or
                // filtering is applied in this branch.
                resultSet.Data.Add(row);
              }

              // The paging, single-row and count hints are not read in this branch, so the record
              // count is simply the number of entities written. For example, a file with 40
              // entities returns all 40 rows and a count of 40.
              recordCount = resultSet.Data.Count;
              result = ActionResultStatus.Successful;
              break;
            }
          // Same preparation as the main case, with its own error codes, plus the entry selector
          // parameter.
          case OtTablesStringFields:
            {
              registerAuditElement = true;
              var tableDefinition = metadata.GetObjectDefinitionByName(
                owner,
                executionOptions,
                sqlExecutionStep,
                tableName
              );

              var idCounter = 0;
              if (tableDefinition is null)
              {
                throw
                  new DraritixSystemException(owner, executionOptions, "itgenkpa004", "Can't retrieve object metadata for table '" + tableName + "'.");
              }

              if (!GetObjectDefinitionFields(owner, executionOptions, sqlExecutionStep, tableDefinition, ref idCounter, out sparseFields))
              {
                throw new DraritixSystemException(owner, executionOptions, "itgenkpa005", "Can't retrieve fields for table '" + tableDefinition.TableName + "'.");
              }

              // Add the parameters.
              var path = parameters?.GetValueOrDefault<string>(owner, executionOptions, Path);
              var password = parameters?.GetValueOrDefault<string>(owner, executionOptions, Password);
              var keyfile = parameters?.GetValueOrDefault<string>(owner, executionOptions, Keyfile);
              // When entry_uuid is absent this is null, and the equality test below then matches
              // only entities whose Id is also null.
              var uuid = parameters?.GetValueOrDefault<string>(owner, executionOptions, EntryUuid);

              var kdbx = new KdbxFile(owner, executionOptions, base.Manager, path, password, keyfile);

              // Create result set to add to.
              resultSet = new ResultSet(owner, executionOptions, base.Manager, 2);
              resultSet.Fields = new DatabaseColumnDefinitionCollection(owner, executionOptions, sparseFields);

              // Loop through groups to flatten the list
              foreach (var entity in kdbx.Entities)
              {
                // Every entity is scanned instead of stopping at the first match, so two entities
                // with the same Id both add rows. With no match, the empty result set is still
                // returned as successful with a count of 0.
                if (uuid == entity.Id)
                {
                  // Each string field becomes one two-value row, with its key first and its value
                  // second.
                  foreach (KeyValuePair<string, string> kvp in entity.StringFields)
                  {
                    // Two values per row, matching the key and value columns.
                    var row = SparseArray.CreateWithPooling(owner, executionOptions, 2, 0, null);

                    row.Add(owner, executionOptions, kvp.Key);
                    row.Add(owner, executionOptions, kvp.Value);

                    resultSet.Data.Add(row);
                  }
                }
              }

              // The count is the total number of fields written across all matching entities. For
              // example, one match with five fields gives 5.
              recordCount = resultSet.Data.Count;
              result = ActionResultStatus.Successful;
              break;
            }
          // Same preparation and entry match as the string field case, with its own error codes.
          case OtTablesFileAttachments:
            {
              registerAuditElement = true;
              var tableDefinition = metadata.GetObjectDefinitionByName(
                owner,
                executionOptions,
                sqlExecutionStep,
                tableName
              );

              var idCounter = 0;
              if (tableDefinition is null)
              {
                throw
                  new DraritixSystemException(owner, executionOptions, "itgenkpa006", "Can't retrieve object metadata for table '" + tableName + "'.");
              }

              if (!GetObjectDefinitionFields(owner, executionOptions, sqlExecutionStep, tableDefinition, ref idCounter, out sparseFields))
              {
                throw new DraritixSystemException(owner, executionOptions, "itgenkpa007", "Can't retrieve fields for table '" + tableDefinition.TableName + "'.");
              }

              // Add the parameters.
              var path = parameters?.GetValueOrDefault<string>(owner, executionOptions, Path);
              var password = parameters?.GetValueOrDefault<string>(owner, executionOptions, Password);
              var keyfile = parameters?.GetValueOrDefault<string>(owner, executionOptions, Keyfile);
              var uuid = parameters?.GetValueOrDefault<string>(owner, executionOptions, EntryUuid);

              var kdbx = new KdbxFile(owner, executionOptions, base.Manager, path, password, keyfile);

              // Create result set to add to.
              resultSet = new ResultSet(owner, executionOptions, base.Manager, 1);
              resultSet.Fields = new DatabaseColumnDefinitionCollection(owner, executionOptions, sparseFields);

              // Loop through groups to flatten the list
              foreach (var entity in kdbx.Entities)
              {
                if (uuid == entity.Id)
                {
                  // Each attachment entry is a plain string that fills the single file column, one
                  // row per attachment.
                  foreach (String file in entity.FileAttachments)
                  {
                    var row = SparseArray.CreateWithPooling(owner, executionOptions, 1, 0, null);

                    row.Add(owner, executionOptions, file);

                    resultSet.Data.Add(row);
                  }
                }
              }

              // Equals the number of attachments on the matching entries; zero when the UUID
              // matches nothing.
              recordCount = resultSet.Data.Count;
              result = ActionResultStatus.Successful;
              break;
            }
          // Same preparation as the other per-entry tables, with its own error codes.
          case OtTablesCustomSequences:
            {
              registerAuditElement = true;
              var tableDefinition = metadata.GetObjectDefinitionByName(
                owner,
                executionOptions,
                sqlExecutionStep,
                tableName
              );

              var idCounter = 0;
              if (tableDefinition is null)
              {
                throw
                  new DraritixSystemException(owner, executionOptions, "itgenkpa008", "Can't retrieve object metadata for table '" + tableName + "'.");
              }

              if (!GetObjectDefinitionFields(owner, executionOptions, sqlExecutionStep, tableDefinition, ref idCounter, out sparseFields))
              {
                throw new DraritixSystemException(owner, executionOptions, "itgenkpa009", "Can't retrieve fields for table '" + tableDefinition.TableName + "'.");
              }

              // Add the parameters.
              var path = parameters?.GetValueOrDefault<string>(owner, executionOptions, Path);
              var password = parameters?.GetValueOrDefault<string>(owner, executionOptions, Password);
              var keyfile = parameters?.GetValueOrDefault<string>(owner, executionOptions, Keyfile);
              var uuid = parameters?.GetValueOrDefault<string>(owner, executionOptions, EntryUuid);

              var kdbx = new KdbxFile(owner, executionOptions, base.Manager, path, password, keyfile);

              // Create result set to add to.
              resultSet = new ResultSet(owner, executionOptions, base.Manager, 2);
              resultSet.Fields = new DatabaseColumnDefinitionCollection(owner, executionOptions, sparseFields);

              // Loop through groups to flatten the list
              foreach (var entity in kdbx.Entities)
              {
                // The extra null test on CustomSequences means an entry without sequences yields
                // zero rows instead of throwing while enumerating.
                if (uuid == entity.Id && entity.CustomSequences != null)
                {
                  foreach (var kvp in entity.CustomSequences)
                  {
                    var row = SparseArray.CreateWithPooling(owner, executionOptions, 2, 0, null);

                    // The pair's key fills the Target_window column and its value fills the
                    // Sequence column.
                    row.Add(owner, executionOptions, kvp.Key);
                    row.Add(owner, executionOptions, kvp.Value);

                    resultSet.Data.Add(row);
                  }
                }
              }

              recordCount = resultSet.Data.Count;
              result = ActionResultStatus.Successful;
              break;
            }
          // Same preparation as the other per-entry tables, with its own error codes.
          case OtTablesHistory:
            {
              registerAuditElement = true;
              var tableDefinition = metadata.GetObjectDefinitionByName(
                owner,
                executionOptions,
                sqlExecutionStep,
                tableName
              );

              var idCounter = 0;
              if (tableDefinition is null)
              {
                throw
                  new DraritixSystemException(owner, executionOptions, "itgenkpa010", "Can't retrieve object metadata for table '" + tableName + "'.");
              }

              if (!GetObjectDefinitionFields(owner, executionOptions, sqlExecutionStep, tableDefinition, ref idCounter, out sparseFields))
              {
                throw new DraritixSystemException(owner, executionOptions, "itgenkpa011", "Can't retrieve fields for table '" + tableDefinition.TableName + "'.");
              }

              // Add the parameters.
              var path = parameters?.GetValueOrDefault<string>(owner, executionOptions, Path);
              var password = parameters?.GetValueOrDefault<string>(owner, executionOptions, Password);
              var keyfile = parameters?.GetValueOrDefault<string>(owner, executionOptions, Keyfile);
              var uuid = parameters?.GetValueOrDefault<string>(owner, executionOptions, EntryUuid);

              var kdbx = new KdbxFile(owner, executionOptions, base.Manager, path, password, keyfile);

              // Create result set to add to.
              resultSet = new ResultSet(owner, executionOptions, base.Manager, 0);
              resultSet.Fields = new DatabaseColumnDefinitionCollection(owner, executionOptions, sparseFields);

              // Loop through groups to flatten the list
              foreach (var entity in kdbx.Entities)
              {
                if (uuid == entity.Id)
                {
                  // History entries are Entity objects themselves, so each one is written with
                  // exactly the same 17 values, in the same order, as the main entity table.
                  foreach (Entity historyEntry in entity.HistoryEntries)
                  {
                    // The value order below must match the history column layout, which repeats
                    // the main layout column for column.
                    var row = SparseArray.CreateWithPooling(owner, executionOptions, 17, 0, null);

                    row.Add(owner, executionOptions, historyEntry.Id);
                    row.Add(owner, executionOptions, historyEntry.ParentEntryId);
                    row.Add(owner, executionOptions, historyEntry.IconId);
                    row.Add(owner, executionOptions, historyEntry.Name);
                    // The history entry's type is also stored as its enum name.
                    row.Add(owner, executionOptions, historyEntry.Type.ToString());
                    row.Add(owner, executionOptions, historyEntry.Title);
                    row.Add(owner, executionOptions, historyEntry.Username);
                    row.Add(owner, executionOptions, historyEntry.Password);
                    row.Add(owner, executionOptions, historyEntry.URL);
                    row.Add(owner, executionOptions, historyEntry.Notes);
                    row.Add(owner, executionOptions, historyEntry.Expires);
                    row.Add(owner, executionOptions, historyEntry.ExpiryTime);
                    row.Add(owner, executionOptions, historyEntry.CustomForegroundColor);
                    row.Add(owner, executionOptions, historyEntry.CustomBackgroundColor);
                    row.Add(owner, executionOptions, historyEntry.Tags);
                    row.Add(owner, executionOptions, historyEntry.OverrideUrl);
                    row.Add(owner, executionOptions, historyEntry.AutoType);

                    resultSet.Data.Add(row);
                  }
                }
              }

              // Counts the history entries of the matching entries. An entry with three past
              // versions, for example, returns 3.
              recordCount = resultSet.Data.Count;
              result = ActionResultStatus.Successful;
              break;
            }
          // Reads only the file parameters. No entry selector is used, because the row describes
          // the whole file.
          case OtTablesFileMetadata:
            {
              registerAuditElement = true;
              var tableDefinition = metadata.GetObjectDefinitionByName(
                owner,
                executionOptions,
                sqlExecutionStep,
                tableName
              );

              var idCounter = 0;
              if (tableDefinition is null)
              {
                throw
                  new DraritixSystemException(owner, executionOptions, "itgenkpa012", "Can't retrieve object metadata for table '" + tableName + "'.");
              }

              if (!GetObjectDefinitionFields(owner, executionOptions, sqlExecutionStep, tableDefinition, ref idCounter, out sparseFields))
              {
                throw new DraritixSystemException(owner, executionOptions, "itgenkpa013", "Can't retrieve fields for table '" + tableDefinition.TableName + "'.");
              }

              // Add the parameters.
              var path = parameters?.GetValueOrDefault<string>(owner, executionOptions, Path);
              var password = parameters?.GetValueOrDefault<string>(owner, executionOptions, Password);
              var keyfile = parameters?.GetValueOrDefault<string>(owner, executionOptions, Keyfile);

              var kdbx = new KdbxFile(owner, executionOptions, base.Manager, path, password, keyfile);

              // Create result set to add to.
              resultSet = new ResultSet(owner, executionOptions, base.Manager, 25);
              resultSet.Fields = new DatabaseColumnDefinitionCollection(owner, executionOptions, sparseFields);

              // Exactly one row is built from the file metadata, so on success the count for this
              // table is always 1, whatever the file contains.
              var row = SparseArray.CreateWithPooling(owner, executionOptions, 25, 0, null);

              // The 25 values below follow the 25 columns declared for this table, from Generator
              // first to LastTopVisibleGroup last. Inserting or moving one shifts every later
              // column.
              row.Add(owner, executionOptions, kdbx.Metadata.Generator);
              row.Add(owner, executionOptions, kdbx.Metadata.HeaderHash);
              row.Add(owner, executionOptions, kdbx.Metadata.DatabaseName);
              row.Add(owner, executionOptions, kdbx.Metadata.DatabaseNameChanged);
              row.Add(owner, executionOptions, kdbx.Metadata.DatabaseDescription);
              row.Add(owner, executionOptions, kdbx.Metadata.DefaultUserName);
              row.Add(owner, executionOptions, kdbx.Metadata.DefaultUserNameChanged);
              row.Add(owner, executionOptions, kdbx.Metadata.MaintenanceHistoryDays);
              row.Add(owner, executionOptions, kdbx.Metadata.Color);
              row.Add(owner, executionOptions, kdbx.Metadata.MasterKeyChanged);
              row.Add(owner, executionOptions, kdbx.Metadata.MasterKeyChangeRec);
              row.Add(owner, executionOptions, kdbx.Metadata.MasterKeyChangeForce);
              // The four protection flags are read from the nested MemoryProtection object, using
              // its boolean-typed members to fit the boolean columns.
              row.Add(owner, executionOptions, kdbx.Metadata.MemoryProtection.ProtectUserNameBoolean);
              row.Add(owner, executionOptions, kdbx.Metadata.MemoryProtection.ProtectPasswordBoolean);
              row.Add(owner, executionOptions, kdbx.Metadata.MemoryProtection.ProtectURLBoolean);
              row.Add(owner, executionOptions, kdbx.Metadata.MemoryProtection.ProtectNotesBoolean);
              // The recycle bin fields fill three consecutive columns: the enabled flag, then its
              // UUID, then its change time.
              row.Add(owner, executionOptions, kdbx.Metadata.RecycleBinEnabledBoolean);
              row.Add(owner, executionOptions, kdbx.Metadata.RecycleBinUUID);
              row.Add(owner, executionOptions, kdbx.Metadata.RecycleBinChanged);
              row.Add(owner, executionOptions, kdbx.Metadata.EntryTemplatesGroup);
              row.Add(owner, executionOptions, kdbx.Metadata.EntryTemplatesGroupChanged);
              // The history limits fill the two consecutive int32 columns.
              row.Add(owner, executionOptions, kdbx.Metadata.HistoryMaxItems);
              row.Add(owner, executionOptions, kdbx.Metadata.HistoryMaxSize);
              row.Add(owner, executionOptions, kdbx.Metadata.LastSelectedGroup);
              row.Add(owner, executionOptions, kdbx.Metadata.LastTopVisibleGroup);

              resultSet.Data.Add(row);

              recordCount = resultSet.Data.Count;
              result = ActionResultStatus.Successful;
              break;
            }
          // Reads only the file parameters, like the single-row metadata table.
          case OtTablesFileMetadataBinaries:
            {
              registerAuditElement = true;
              var tableDefinition = metadata.GetObjectDefinitionByName(
                owner,
                executionOptions,
                sqlExecutionStep,
                tableName
              );

              var idCounter = 0;
              if (tableDefinition is null)
              {
                throw
                  new DraritixSystemException(owner, executionOptions, "itgenkpa014", "Can't retrieve object metadata for table '" + tableName + "'.");
              }

              if (!GetObjectDefinitionFields(owner, executionOptions, sqlExecutionStep, tableDefinition, ref idCounter, out sparseFields))
              {
                throw new DraritixSystemException(owner, executionOptions, "itgenkpa015", "Can't retrieve fields for table '" + tableDefinition.TableName + "'.");
              }

              // Add the parameters.
              var path = parameters?.GetValueOrDefault<string>(owner, executionOptions, Path);
              var password = parameters?.GetValueOrDefault<string>(owner, executionOptions, Password);
              var keyfile = parameters?.GetValueOrDefault<string>(owner, executionOptions, Keyfile);

              var kdbx = new KdbxFile(owner, executionOptions, base.Manager, path, password, keyfile);

              // Create result set to add to.
              resultSet = new ResultSet(owner, executionOptions, base.Manager, 3);
              resultSet.Fields = new DatabaseColumnDefinitionCollection(owner, executionOptions, sparseFields);

              // Each binary in the file metadata gives one row of its ID, compressed flag and
              // value. An empty list gives an empty, successful result.
              foreach (KeePassFileMeta.Binary binary in kdbx.Metadata.Binaries)
              {
                var row = SparseArray.CreateWithPooling(owner, executionOptions, 3, 0, null);

                row.Add(owner, executionOptions, binary.ID);
                row.Add(owner, executionOptions, binary.CompressedBoolean);
                row.Add(owner, executionOptions, binary.Value);

                resultSet.Data.Add(row);
              }

              // Equals the number of binaries listed in the file metadata.
              recordCount = resultSet.Data.Count;
              result = ActionResultStatus.Successful;
              break;
            }
          default:
            {
              // Leaves the audit flag false, so this provider's finally block does not register
              // session I/O for tables the base provider serves. All paging and count hints are
              // passed through unchanged.
              registerAuditElement = false;
              (result, resultSet, recordCount) = base.FetchInternal(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, parameters, fetchSingle, fetchCountFirst, pagingSteps, fetchCount);
              break;
            }
        }

        // Runs after the switch for both the provider-handled cases and the base path, but only
        // when no exception escaped the switch.
        Manager.CompleteAudit(owner, executionOptions, resultSet, this, null, entityFields.FullQualifiedName, "fetch");

        return (result, resultSet, recordCount);
      }
      catch (Exception ex)
      {
        // The message and code are kept for the finally block, where a non-empty message marks the
        // registered read as failed.
        ExceptionMessage = ex.GetAllMessages(owner, executionOptions);
        ExceptionNumber = ex.GetMessageCode(owner, executionOptions, "itgenkpa022");
        // A bare throw rethrows the same exception with its stack trace intact after the values
        // are recorded.
        throw;
      }
      finally
      {
        // The finally block runs on both success and failure, so every attempt on one of the seven
        // tables is registered, including ones that failed while opening the file.
        if (registerAuditElement)
        {
          // Elapsed wall time in whole milliseconds, truncated by the cast. A 250.9 ms fetch, for
          // example, is recorded as 250.
          long durationTotal = (long)(DateTime.UtcNow - start).TotalMilliseconds;
          // The CPU share is the total scaled by a shared multiplier and truncated. With a
          // multiplier of 0.35, for example, 250 ms gives 87.
          long durationCpu = (long)(durationTotal * BaseSystemHelper.DurationCpuMultiplierCpu);
          // The network share is the remainder, so CPU and network always add up to the total. In
          // the example, 250 - 87 = 163.
          long durationNetwork = durationTotal - durationCpu;
          // No other byte count is tracked. The call below passes one request, the current
          // recordCount, and a success flag that is true only when ExceptionMessage is empty.
          long otherBytes = 0;
          // Zero when no result set or data exists, as after a failed file open. Otherwise it is
          // the estimated uncompressed size of the rows built.
          long sizeInBytes = resultSet is null || resultSet.Data is null ? 0 : resultSet.Data.GetEstimateSizeBytesUncompressed(owner, executionOptions);
          // The metadata size is estimated from the table name string alone, not from the column
          // definitions.
          long sizeOfMetadataInBytes = SizeUtility.GetEstimateSizeBytes(owner, executionOptions, tableName);

          // Register the fetch efforts in the hierarchy.
          base.RegisterSessionIO(
            owner, executionOptions, sqlExecutionStep,
            "READ",
            start,
            durationTotal, durationCpu, durationNetwork,
            otherBytes,
            String.IsNullOrEmpty(ExceptionMessage), "Fetch", ExceptionMessage, ExceptionNumber,
            null,
            sizeInBytes, sizeOfMetadataInBytes,
            1, recordCount,
            null, Manager.ConcurrentActions, tableName,
            parameters
          );
        }
      }
    }

    /// <summary>
    /// Indication the model is static over time, i.e. performance characteristics of provider change over time.
    /// </summary>
    public override bool IsDataModelStatic
    {
        // True here because the table list and the columns come from fixed code in this class, not
        // from the file contents.
        get { return true; }
    }

    /// <summary>
    /// Registers the metadata about the functional data model in the data container in the metadata repository.
    /// </summary>
    /// <param name="owner">Owner for requests made to the provider.</param>
    /// <param name="executionOptions">Options for the execution of requests against the provider.</param>
    /// <param name="sqlExecutionStep">Current step in the execution of a provider.</param>
    /// <param name="connection">Connection used to retrieve metadata.</param>
    /// <param name="dataContainerMetadata">Metadata about the objects and attributes in the data container.</param>
    protected override void RegisterDataContainerMetadata(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      IConnection connection,
      DataContainerMetadata dataContainerMetadata
    )
    {
      // The base registration runs before the seven table functions are added here.
      base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

      new DatabaseCatalogs();

      // The file parameter list, shared by the entity, file metadata and binaries tables. It has a
      // required path plus an optional password and keyfile.
      var fileParameters = new TableFunctionParameterList(3);

      fileParameters.Add(owner, executionOptions, Path, "string", "varchar2", true, null, null, "Full path to the KDBX file with password entries.", null);
      // The rule that either a password or a key file is needed appears only in the description
      // text; nothing in this class checks it.
      fileParameters.Add(owner, executionOptions, Password, "string", "varchar2", false, null, null, "Password for the KDBX file. Either password or key file must be specified.", null);
      fileParameters.Add(owner, executionOptions, Keyfile, "string", "varchar2", false, null, null, "Key file for the KDBX file. Either password or key file must be specified.", null);

      // The entry parameter list, shared by the four per-entry tables. It has the required
      // entry_uuid first, then the same three file parameters.
      var entryParameters = new TableFunctionParameterList(4);

      entryParameters.Add(owner, executionOptions, EntryUuid, "string", "varchar2", true, null, null, "UUID of the entry to query.", null);
      entryParameters.Add(owner, executionOptions, Path, "string", "varchar2", true, null, null, "Full path to the KDBX file with password entries.", null);
      entryParameters.Add(owner, executionOptions, Password, "string", "varchar2", false, null, null, "Password for the KDBX file. Either password or key file must be specified.", null);
      entryParameters.Add(owner, executionOptions, Keyfile, "string", "varchar2", false, null, null, "Key file for the KDBX file. Either password or key file must be specified.", null);

      // Registers the entity list as a table function that takes only the file parameters. The
      // label is a resource key.
      base.AddGenericEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        MainCatalog,
        CatalogGlobal,
        OtTablesMain,
        "tablefunction",
        "{res:fenladex_keepass_entities}",
        null,
        null,
        null,
        false,
        false,
        null,
        0,
        10, 10, 10000,
        null,
        fileParameters,
        true,
        true,
        false,
        false,
        false,
        null,
        null,
        null,
        null,
        false
      );

      // The string fields table takes the entry parameter list, so entry_uuid is declared required
      // for it.
      base.AddGenericEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        MainCatalog,
        CatalogGlobal,
        OtTablesStringFields,
        "tablefunction",
        "{res:fenladex_keepass_entry_string_fields}",
        null,
        null,
        null,
        false,
        false,
        null,
        0,
        10, 10, 10000,
        null,
        entryParameters,
        true,
        true,
        false,
        false,
        false,
        null,
        null,
        null,
        null,
        false
      );

      // The attachments table also takes the entry parameter list.
      base.AddGenericEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        MainCatalog,
        CatalogGlobal,
        OtTablesFileAttachments,
        "tablefunction",
        "{res:fenladex_keepass_entry_file_attachments}",
        null,
        null,
        null,
        false,
        false,
        null,
        0,
        10, 10, 10000,
        null,
        entryParameters,
        true,
        true,
        false,
        false,
        false,
        null,
        null,
        null,
        null,
        false
      );

      // The custom sequences table also takes the entry parameter list.
      base.AddGenericEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        MainCatalog,
        CatalogGlobal,
        OtTablesCustomSequences,
        "tablefunction",
        "{res:fenladex_keepass_entry_custom_sequences}",
        null,
        null,
        null,
        false,
        false,
        null,
        0,
        10, 10, 10000,
        null,
        entryParameters,
        true,
        true,
        false,
        false,
        false,
        null,
        null,
        null,
        null,
        false
      );

      // The history table takes the entry parameter list. Its label key differs in form from its
      // table name.
      base.AddGenericEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        MainCatalog,
        CatalogGlobal,
        OtTablesHistory,
        "tablefunction",
        "{res:fenladex_keepass_entries_history}",
        null,
        null,
        null,
        false,
        false,
        null,
        0,
        10, 10, 10000,
        null,
        entryParameters,
        true,
        true,
        false,
        false,
        false,
        null,
        null,
        null,
        null,
        false
      );

      // The file metadata table takes only the file parameters, matching the single-row fetch that
      // reads no entry selector.
      base.AddGenericEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        MainCatalog,
        CatalogGlobal,
        OtTablesFileMetadata,
        "tablefunction",
        "{res:fenladex_keepass_file_metadata}",
        null,
        null,
        null,
        false,
        false,
        null,
        0,
        10, 10, 10000,
        null,
        fileParameters,
        true,
        true,
        false,
        false,
        false,
        null,
        null,
        null,
        null,
        false
      );

      // The binaries table takes only the file parameters.
      base.AddGenericEntity(
        owner,
        executionOptions,
        sqlExecutionStep,
        dataContainerMetadata,
        MainCatalog,
        CatalogGlobal,
        OtTablesFileMetadataBinaries,
        "tablefunction",
        "{res:fenladex_keepass_file_metadata_binaries}",
        null,
        null,
        null,
        false,
        false,
        null,
        0,
        10, 10, 10000,
        null,
        fileParameters,
        true,
        true,
        false,
        false,
        false,
        null,
        null,
        null,
        null,
        false
      );
    }

    /// <summary>
    /// Retrieves the detailed functional data model from the data container in the metadata repository.
    /// </summary>
    protected override bool GetObjectDefinitionFields(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      ObjectDefinition? objectDefinition,
      ref int idCounter,
      [System.Diagnostics.CodeAnalysis.NotNullWhen(returnValue: true)] out DatabaseColumnDefinitionCollection? result
    )
    {
      // A null definition is rejected with itgenkpa016 before the switch, so the base fallback
      // below is never called with null.
      if (objectDefinition is null)
      {
        throw
          new DraritixSystemException(owner, executionOptions, "itgenkpa016", "The object definition is missing for the system table metadata retrieval.");
      }

      // The labels are the same table constants that FetchInternal switches on. Each case's column
      // order defines the order in which that case must add its row values.
      switch (objectDefinition.TableName)
      {
        case OtTablesMain:
          {
            // Each column takes the current idCounter and then advances it, which also moves the
            // caller's counter through ref. Starting from 0, the ids here run from 0 to 16 and the
            // counter ends at 17.
            result = new DatabaseColumnDefinitionCollection(17);

            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "id", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "parent_entry_id", "string", "varchar2"));
            // IconId is the only integer column of the entity layout; the boolean and datetime
            // columns come further down.
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "IconId", "int32", "int32"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "name", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "type", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "title", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "username", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "password", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "url", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "notes", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "Expires", "boolean", "boolean"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ExpiryTime", "datetime", "datetime"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CustomForeGroundColor", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CustomBackGroundColor", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "Tags", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "OverrideUrl", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "AutoType", "boolean", "boolean"));

            return true;
          }
        case OtTablesStringFields:
          {
            // The key and value columns receive each string field's key and value in that order.
            result = new DatabaseColumnDefinitionCollection(2);

            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "key", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "value", "string", "varchar2"));

            return true;
          }
        case OtTablesFileAttachments:
          {
            // A single column that holds one attachment name per row.
            result = new DatabaseColumnDefinitionCollection(1);

            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "file", "string", "varchar2"));

            return true;
          }
        case OtTablesCustomSequences:
          {
            result = new DatabaseColumnDefinitionCollection(2);

            // The custom sequence key goes to Target_window and its value to Sequence.
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "Target_window", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "Sequence", "string", "varchar2"));

            return true;
          }
        case OtTablesHistory:
          {
            // Repeats the entity layout column for column, because history rows are written with
            // the same 17 values.
            result = new DatabaseColumnDefinitionCollection(17);

            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "id", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "parent_entry_id", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "IconId", "int32", "int32"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "name", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "type", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "title", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "username", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "password", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "url", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "notes", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "Expires", "boolean", "boolean"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ExpiryTime", "datetime", "datetime"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CustomForeGroundColor", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "CustomBackGroundColor", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "Tags", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "OverrideUrl", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "AutoType", "boolean", "boolean"));

            return true;
          }
        case OtTablesFileMetadata:
          {
            // The 25 column definitions must stay in step with the 25 Add calls of the file
            // metadata fetch.
            result = new DatabaseColumnDefinitionCollection(25);

            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "Generator", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "HeaderHash", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "DatabaseName", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "DatabaseNameChanged", "datetime", "datetime"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "DatabaseDescription", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "DefaultUsername", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "DefaultUsernameChanged", "datetime", "datetime"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "MaintenanceHistoryDays", "int32", "int32"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "Color", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "MasterKeyChanged", "datetime", "datetime"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "MasterKeyChangeRec", "int32", "int32"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "MasterKeyChangeForce", "int32", "int32"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ProtectUsername", "boolean", "boolean"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ProtectPassword", "boolean", "boolean"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ProtectURL", "boolean", "boolean"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "ProtectNotes", "boolean", "boolean"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "RecycleBinEnabled", "boolean", "boolean"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "RecycleBinUUID", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "RecycleBinChanged", "datetime", "datetime"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "EntryTemplatesGroup", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "EntryTemplatesGroupChanged", "datetime", "datetime"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "HistoryMaxItems", "int32", "int32"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "HistoryMaxSize", "int32", "int32"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "LastSelectedGroup", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "LastTopVisibleGroup", "string", "varchar2"));

            return true;
          }
        case OtTablesFileMetadataBinaries:
          {
            // The three columns receive each binary's ID, compressed flag and value in that order.
            result = new DatabaseColumnDefinitionCollection(3);

            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "Id", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "Compressed", "string", "varchar2"));
            result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, idCounter++, "Value", "string", "varchar2"));

            return true;
          }
      }

      // Any other table name goes to the base implementation, whose return value and out result
      // pass straight back. NotNullWhen tells callers the result is non-null whenever true is
      // returned.
      return base.GetObjectDefinitionFields(owner, executionOptions, sqlExecutionStep, objectDefinition, ref idCounter, out result);
    }
}
