/*
 * Makes ODBC data sources usable as databases. Discover asks OdbcDataSources for the configured
 * sources and turns each one into a database entry. SetConnection looks up the driver in the
 * 64-bit and then the 32-bit registry view, and rejects a connection whose driver cannot be found
 * or is too old. RegisterDataContainerMetadata reads tables and views from the ADO.NET schema
 * collections into the shared data container metadata; GetObjectMetadata later looks up and
 * extends that metadata under a lock per object. BuildActionCommand rewrites named parameters into
 * positional markers, and base-class state such as the quoted-identifier pattern and identifier
 * case chooses escape characters and legal character sets.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Linq;
using System.Text;
using Draritix.Basics;
using Microsoft.Win32;

namespace Draritix.Data.Providers.Odbc
{
    /// <summary>
    /// Provider for any ODBC driver, built on the ANSI SQL base. It reports no partitions, treats
    /// every session as English with a zero UTC offset, and takes its schema details from the
    /// ADO.NET metadata collections held by the base class.
    /// </summary>
    public class OdbcProvider : AnsiSqlProviderBase
    {
      /// <summary>
      /// GetCurrentPartition returns this constant for every non-null connection, because this
      /// provider does not support partitions.
      /// </summary>
      private const string DefaultPartition = "DEFAULT";

      /// <summary>
      /// Hands every argument to the base provider unchanged; no ODBC-specific state is set up
      /// until SetConnection runs.
      /// </summary>
      public OdbcProvider(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep
      )
        : base(
            owner,
            executionOptions,
            sqlExecutionStep
          )
      {
      }

      /// <summary>
      /// Identity of the discovery group. Discover places every found ODBC source under this one
      /// group.
      /// </summary>
      public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupMicrosoftOdbcDefaultId;
      public override string DiscoveryGroupName => "Microsoft ODBC";
      /// <summary>
      /// Orders this group among the other providers' discovery groups.
      /// </summary>
      public override int DiscoveryGroupSortingOrder => 9400;
      public override string DiscoveryGroupIconResourceName16 => "odbc_16.png";
      public override string DiscoveryGroupIconResourceName32 => "odbc_32.png";
      /// <summary>
      /// Start value for ordering the discovered databases. Discover adds 10 per source, so three
      /// sources get 2060, 2070 and 2080.
      /// </summary>
      public override int DiscoveryDatabaseSortingOrder => 2060;

      /// <summary>
      /// Builds exactly one discovery group holding a database entry for each ODBC data source that
      /// GetOdbcDataSources returns. Sources that the lookup skipped arrive as exceptions and are
      /// only traced, so a partly broken ODBC setup still yields the sources that did resolve. Any
      /// exception that escapes is tagged with the provider name and rethrown.
      /// </summary>
      public override SerializableDatabaseGroup[] Discover(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep
      )
      {
        // The outer try covers the lookup and the group construction, so failures outside the
        // per-source loop are tagged too.
        try
        {
          // The group stores this collection directly. An empty collection is valid and gives a
          // group with no databases.
          var databases = new ObservableCollection<SerializableDatabase>();

          // The pair holds the usable sources as its key and the exceptions skipped during lookup
          // as its value; the next lines split it.
          var discoveryResult = GetOdbcDataSources(
            owner,
            executionOptions
          );

          // A local copy, so the increments below do not touch the provider's property.
          var databaseSortingOrder = DiscoveryDatabaseSortingOrder;

          var allConnections = discoveryResult.Key;
          var allSkippedExceptions = discoveryResult.Value;

          // Sources are processed in the order the lookup returned them. That order decides the
          // sorting values handed out.
          foreach (var connection
              in allConnections)
          {
            try
            {
              // The identifier text is the connection string with a fixed prefix. Two sources with
              // the same connection string therefore feed the same input into GuidUtility.Create.
              var databaseId =
                  "odbc-" + connection.OdbcConnectionString
                  ;

              // Each database has one editable data container. It carries the source's connection
              // string under this provider's Name, with no default credentials and no
              // authentication mode. The source's own name and description become the database's
              // name and description.
              var database = new SerializableDatabase(
                owner,
                executionOptions,
                GuidUtility.Create(
                  owner,
                  executionOptions,
                  GuidUtility.DraritixNamespace,
                  databaseId
                ),
                connection.ConnectionName,
                connection.ConnectionDescription,
                null,
                UserLogonCodeMode,
                null,
                PasswordMode,
                null,
                databaseSortingOrder,
                AuthenticationMode.None,
                AuthenticationMode.None,
                false,
                false,
                new List<DataContainer>()
                {
                  new SerializableDataContainer(
                  owner,
                  executionOptions,
                  10,
                  Name,
                  connection.OdbcConnectionString,
                  true,
                  false,
                  null,
                  null,
                  Editability.FullyEditable,
                  Editability.FullyEditable
                  )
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
                SerializableDefinedDatabases.GetDiscoverySettingsFileNamePath(owner, executionOptions)
              );

              // The entry is added only after construction succeeds, so a failing source never
              // leaves a partial entry.
              databases.Add(database);

              // Steps by 10 for each source that was added. A source that throws ends the whole
              // discovery, so no value is skipped.
              databaseSortingOrder += 10;
            }
            catch (Exception ex)
            {
              // Tags the exception with the provider name so callers can tell which provider
              // failed; the outer catch applies the same tag again.
              ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-exception-over-web-provider-name",
                "Odbc"
              );

              // A bare throw keeps the original stack trace.
              throw;
            }
          }

          // The null check lets the lookup return no exception list at all.
          if (allSkippedExceptions != null
              && allSkippedExceptions.Any())
          {
            DraritixTrace.WriteLine(
              owner,
              executionOptions,
              "Ignore ODBC discovery exceptions:",
              "itgenode038"
            );

            // Numbers the traced exceptions from 0 in the order they were collected.
            var indexSkippedException = 0;

            foreach (var skippedException
                in allSkippedExceptions)
            {
              // The N0 format gives numbers with group separators, so the twelfth entry reads
              // "Exception #11".
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Exception #{indexSkippedException:N0}: {skippedException}",
                "itgenode039"
              );

              indexSkippedException++;
            }
          }

          // The group takes its id, name, order and icons from the discovery properties above, and
          // its description from Description.
          var databaseGroup = new SerializableDatabaseGroup(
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
            databases
          );

          // An array with exactly one element: this provider always reports a single group.
          return new[]
              {
                databaseGroup
              };
        }
        catch (Exception ex)
        {
          // Tags any failure outside the per-source loop with the provider name before rethrowing
          // it.
          ex.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-exception-over-web-provider-name",
            "Odbc"
          );

          throw;
        }
      }

      /// <summary>
      /// Discover stores this value in each data container, so it must stay in step with how
      /// containers are matched to providers.
      /// </summary>
      public override string Name => "Odbc";
      public override string DisplayName => "ODBC";
      public override string ShortName => "odbc";
      public override string Abbreviation => "odb";

      /// <summary>
      /// A resource-reference token rather than literal text; Discover passes it on unchanged as
      /// the group description.
      /// </summary>
      public override string Description => "{res:fenladex_odbc_provider_description_text}";
      public override string Documentation => null;
      public override string TechnicalDocumentationURL => null;
      public override string DefaultUserLogonCode => null;
      public override string DefaultPassword => null;

      /// <summary>
      /// Both credential fields stay editable, which matches the FullyEditable values Discover
      /// gives each data container.
      /// </summary>
      public override Editability UserLogonCodeMode => Editability.FullyEditable;
      public override Editability PasswordMode => Editability.FullyEditable;

      /// <summary>
      /// Builds a new Guid object on each access, but always with the same value.
      /// </summary>
      public override Guid DefaultConnectionId => new Guid(
        "39214133-649F-4519-A57E-826461D41E4C"
      );

      public override string UserLogOnCodeLabel => null;
      public override string PasswordLabel => null;
      public override string PasswordHint => null;

      public override string IconResourceName16 => "odbc_16.png";
      public override string IconResourceName32 => "odbc_32.png";
      public override string UserLogonCodeHint => null;
      public override string DocumentationURL => null;
      public override string DownloadImplementationURL => null;

      /// <summary>
      /// Marks the provider as permitted for production use and its sources as non-public.
      /// </summary>
      public override bool IsProductionUseAllowed => true;
      public override bool IsPublicDataSource => false;

      public override bool IsCommunityEdition => false;
      public override bool IsInfluencerMaximumNumberOfJoins => true;

      /// <summary>
      /// Connection-string keywords accepted as holding the user logon code. Each access builds a
      /// new array.
      /// </summary>
      protected override string[] AllowedUserLogonCodeConnectionStringAttributes =>
        new string[]
        {
          "Uid",
          "User ID"
        };

      /// <summary>
      /// Connection-string keywords accepted as holding the password, matched in the same way as
      /// the logon-code keywords.
      /// </summary>
      protected override string[] AllowedPasswordConnectionStringAttributes =>
        new string[]
        {
          "Pwd",
          "Password"
        };

      /// <summary>
      /// Static field initializers run in the order they appear, so these arrays must be declared
      /// before the sets below that concatenate them. Otherwise Concat would receive null.
      /// </summary>
      private static char[] DataWarehouseIdentifierFirstSpecial =
        {
            '_'
        };

      private static char[] DataWarehouseIdentifierSpecial =
        {
            '_'
        };

      /// <summary>
      /// Lowercase letters, digits and underscore as a hash set, for fast membership tests.
      /// </summary>
      private static readonly HashSet<char>
        IDENTIFIER_CHARS_DW_LOWER =
          new HashSet<char>(
            ALL_LOWERCASE_LETTERS
              .Concat(ALL_DIGITS)
              .Concat(DataWarehouseIdentifierSpecial)
          );

      /// <summary>
      /// First-character variant: lowercase letters or underscore, no digits.
      /// </summary>
      private static readonly HashSet<char>
        IDENTIFIER_FIRST_CHARS_DW_LOWER =
          new HashSet<char>(
            ALL_LOWERCASE_LETTERS
              .Concat(
                DataWarehouseIdentifierFirstSpecial
              )
          );

      /// <summary>
      /// GetLegalSqlCharacters returns this set when the identifier-case value is anything other
      /// than 1. It holds upper- and lowercase letters, digits and underscore.
      /// </summary>
      private static readonly HashSet<char>
          IDENTIFIER_CHARS_DW_ANY =
            new HashSet<char>(
              ALL_UPPERCASE_LETTERS
                .Concat(ALL_LOWERCASE_LETTERS)
                .Concat(ALL_DIGITS)
                .Concat(DataWarehouseIdentifierSpecial)
            );

      /// <summary>
      /// GetLegalSqlFirstCharacters returns this set for any identifier-case value other than 1. It
      /// holds letters of both cases and underscore.
      /// </summary>
      private static readonly HashSet<char>
        IDENTIFIER_FIRST_CHARS_DW_ANY =
          new HashSet<char>(
            ALL_UPPERCASE_LETTERS
              .Concat(ALL_LOWERCASE_LETTERS)
              .Concat(
                DataWarehouseIdentifierFirstSpecial
              )
          );

      /// <summary>
      /// Byte limit for an index entry, read by the base class.
      /// </summary>
      protected override int IndexEntryMaxBytes => 768;

      /// <summary>
      /// BuildActionCommand adds this same '@' prefix to parameter names that lack it.
      /// </summary>
      public override char SqlPrefixParameter => '@';
      public override char SqlLikeWildcardCharacter => '%';

      public override string VirtualIndexColumnName => "bribetra$idx$";
      /// <summary>
      /// ADO.NET invariant name and factory details for the managed ODBC provider in System.Data.
      /// </summary>
      public override string ProviderInvariantName => "System.Data.Odbc";
      public override string ProviderFactoryTypeName => "System.Data.OdbcFactory";
      public override string AssemblyFullName => "System.Data, Culture=neutral, PublicKeyToken=b77a5c561934e089";
      public override string AssemblyName => "System.Data";
      public override string ProviderFriendlyName => ".NET Data Provider for ODBC";
      public override string ProviderDescription => ".NET Data Provider for ODBC";

      /// <summary>
      /// Returns the shared OdbcFactory singleton, so every call gets the same factory object.
      /// </summary>
      protected override DbProviderFactory GetDbFactoryUncached(
          GlobalState owner,
          ExecutionOptions executionOptions,
          SqlExecutionStep sqlExecutionStep
        )
        => OdbcFactory.Instance;

      /// <summary>
      /// Validates a connection before it is used. The base setup runs first; then the connection
      /// string is parsed, the driver is looked up in the registry, and an exception is thrown if
      /// the driver is unknown or is an odbcjt32.dll below file major version 14. It returns true
      /// whenever no exception is thrown.
      /// </summary>
      protected override bool SetConnection(
          GlobalState owner,
          ExecutionOptions executionOptions,
          SerializableDatabase database,
          SerializableDataContainer connectionSettings
      )
      {
        // The base class must record the connection settings first; the checks below then only add
        // validation on top.
        base.SetConnection(
          owner,
          executionOptions,
          database,
          connectionSettings
        );

        var adoNetConnectionString =
            connectionSettings.ConnectionString;

        // OdbcConnectionStringBuilder parses the keyword=value pairs, which exposes the Driver and
        // Dsn keywords.
        var builder =
            new OdbcConnectionStringBuilder(
              adoNetConnectionString
            );

        // A fresh helper per call. The Manager instance ties it to this provider's state.
        OdbcDataSources odbcDataSources =
           new OdbcDataSources(
             Manager
           );

        // Connection strings often write the driver in braces. Trimming them turns "{My Driver}"
        // into "My Driver", the form the registry lookup expects.
        var driverName = builder.Driver.Trim(
            new char[] { '{', '}' }
          );

        // A 64-bit process looks in the 64-bit registry view first. A 32-bit process skips
        // straight to the 32-bit view.
        var odbcDriverInfo =
          Environment.Is64BitProcess ?
            odbcDataSources.GetDriverInfo(
              owner,
              executionOptions,
              driverName,
              RegistryView.Registry64,
              database.Name,
              builder.Dsn
            ) : null;

        // Falls back to the 32-bit view when the 64-bit lookup found nothing or was not attempted,
        // so drivers installed for either bitness are found.
        if (odbcDriverInfo == null)
        {
          odbcDriverInfo =
            odbcDataSources.GetDriverInfo(
              owner,
              executionOptions,
              driverName,
              RegistryView.Registry32,
              database.Name,
              builder.Dsn
            );
        }

        // A driver found in either view passes on to the version check; a driver found in neither
        // view ends with the exception below.
        if (odbcDriverInfo != null)
        {
          // Rejects only this one driver DLL, and only when its file major version is below 14.
          // Version 14 and above, and every other DLL, are accepted.
          if (!string.IsNullOrEmpty(odbcDriverInfo.DsnDllDriver)
              && odbcDriverInfo.DsnDllDriver.EndsWith(
                   "odbcjt32.dll"
                 )
              && odbcDriverInfo.DsnDllDriverVersionInfo.FileMajorPart < 14)
          {
            // A ValidationException with a translated message naming the database and a translated
            // hint, so the user sees a readable reason.
            throw new ValidationException(
              owner,
              executionOptions,
              "itgenode004",
              StringifyFormat.FormatSafe(
                ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ode004_user_message_par1"),
                database.Name
              ),
              ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ode004_hint")
            );
          }
        }
        else
        {
          // The driver from the connection string is not registered in either registry view. The
          // error names the database so the user can find the entry.
          throw new DraritixSqlException(
            owner,
            executionOptions,
            "itgenode005",
            StringifyFormat.FormatSafe(
              ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ode005_user_message_par1"),
              database.Name
            ),
            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ode005_hint")
          );
        }

        // Reached only when every check passed.
        return true;
      }

      /// <summary>
      /// Opening character for escaped identifiers, chosen by the quoted-identifier pattern the
      /// data source reported. It must always match EscapePostfixText for the same pattern.
      /// </summary>
      protected override string EscapePrefixText
      {
        get
        {
          // Double quotes are often allowed as quoted identifier.
          switch (dataSourceQuotedIdentifierPattern)
          {
            // Pattern for double-quoted identifiers in which a doubled quote escapes a quote.
            // Identifiers are then wrapped in double quotes.
            case @"""(([^""]|"""")*)""":
              {
                return "\"";
              }

            // The verbatim string holds a pattern with backslash-escaped quotes. This case maps to
            // square brackets, not double quotes.
            case @"\""(([^\""]|\""\"")*)\""":
              {
                return "[";
              }

            // Backtick-quoted identifiers in which a doubled backtick escapes a backtick.
            case "`(([^`]|``)*)`":
              {
                return "`";
              }
          }

          // Default is the SQL escape prefix.
          return "[";
        }
      }

      /// <summary>
      /// Closing counterpart of EscapePrefixText. Each case returns the partner of the prefix's
      /// opening character, and an unknown or missing pattern falls back to brackets.
      /// </summary>
      protected override string EscapePostfixText
      {
        get
        {
          // Double quotes are often allowed as quoted identifier.
          switch (dataSourceQuotedIdentifierPattern)
          {
            case @"""(([^""]|"""")*)""":
              {
                return "\"";
              }

            case @"\""(([^\""]|\""\"")*)\""":
              {
                return "]";
              }

            case "`(([^`]|``)*)`":
              {
                return "`";
              }
          }

          return "]";
        }
      }

      /// <summary>
      /// The partition label is the translated word for a database. Partitions stay switched off
      /// here anyway.
      /// </summary>
      public override string GetPartitionsLabelSingular(
          GlobalState owner,
          ExecutionOptions executionOptions
        )
      => ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_database")
        ;

      /// <summary>
      /// Plural form of the partition label, taken from a separate translation key.
      /// </summary>
      public override string GetPartitionsLabelPlural(
          GlobalState owner,
          ExecutionOptions executionOptions
        )
      => ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_databases")
        ;

      /// <summary>
      /// Together these flags tell callers that no partition can be chosen, left unchosen, or
      /// chosen more than once.
      /// </summary>
      public override bool SupportsPartitions => false;
      public override bool SupportsNoSelectedPartitions => false;
      public override bool SupportsMultipleSelectedPartitions => false;

      /// <summary>
      /// Reports success with a PartitionInfo that holds no partitions, whatever
      /// failWhenPartitionListNotAvailable says, because the list is never read from the data
      /// source.
      /// </summary>
      protected override (
        ActionResultStatus result,
        PartitionInfo partitionInfo
      ) GetPartitionsUncached(
          GlobalState owner,
          ExecutionOptions executionOptions,
          SqlExecutionStep sqlExecutionStep,
          bool failWhenPartitionListNotAvailable
        )
      {
        var result = new PartitionInfo(
          owner,
          executionOptions,
          Manager,
          this,
          null,
          null
        );
        return (
          ActionResultStatus.DataReturned,
          result
        );
      }

      /// <summary>
      /// Needs a live connection only as a precondition; the returned PartitionInfo is empty just
      /// like the cached version.
      /// </summary>
      protected override PartitionInfo GetPartitionsFromConnection(
          GlobalState owner,
          ExecutionOptions executionOptions,
          SqlExecutionStep sqlExecutionStep,
          IConnection connection
        )
      {
        // A null connection is a programming error, reported as a system exception rather than a
        // validation message.
        if (connection == null)
        {
          throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgenode017",
            "Missing connection."
          );
        }

        var result =
          new PartitionInfo(
            owner,
            executionOptions,
            Manager,
            this,
            null,
            null
          );

        return result;
      }

      /// <summary>
      /// Adds tables and then views to the data container metadata after the base registration.
      /// Each pass reads an ADO.NET schema table and turns every row into an ObjectDefinition.
      /// Failures in single rows are collected instead of stopping the pass. If any row failed, one
      /// exception wrapping all of them is thrown at the end, after every other row has been
      /// registered.
      /// </summary>
      protected override void RegisterDataContainerMetadata(
          GlobalState owner,
          ExecutionOptions executionOptions,
          SqlExecutionStep sqlExecutionStep,
          IConnection connection,
          DataContainerMetadata dataContainerMetadata
      )
      {
        // The base class registers its own metadata first; ODBC objects are added to the same
        // container afterwards.
        base.RegisterDataContainerMetadata(
             owner,
             executionOptions,
             sqlExecutionStep,
             connection,
             dataContainerMetadata
           );

        // With no connection only the base metadata is registered, and no exception is raised.
        if (connection != null)
        {
          // Shared by both passes, so table and view failures end up in one combined exception.
          var allExceptions = new List<Exception>();

          // Tables
          if (adoNetMetadataCollections.TryGetValue(
                "Tables",
                out var tablesMetadataCollection
              )
          )
          {
            // The using block disposes the schema table once its rows have been read.
            using (var tables = GetDataDictionaryTablesTable(
                                  owner,
                                  executionOptions,
                                  sqlExecutionStep,
                                  connection
                                )
            )
            {
              // Tells how many leading columns of a row identify the object. The switch below
              // reads the schema and table name from them.
              var numberOfParts =
                  tablesMetadataCollection.NumberOfIdentifierParts;

              // Drivers name the type column differently, so "table_type" is tried first and
              // "typename" second. If neither exists, the index stays at -1 and every row is
              // treated as a table.
              var tableTypeName =
                tables.Columns.IndexOf("table_type");

              if (tableTypeName == -1)
              {
                tableTypeName =
                  tables.Columns.IndexOf("typename");

                if (tableTypeName == -1)
                {
                  tableTypeName = -1;
                }
              }

              // Each row is handled on its own, so one bad row does not stop the others.
              foreach (DataRow row in tables.Rows)
              {
                try
                {
                  string databaseName;
                  string schemaName;
                  string tableName;

                  // The database name is never read from the row, whatever the count. With 3 parts
                  // the first column is skipped and the schema and table sit at positions 1 and 2.
                  switch (numberOfParts)
                  {
                    case 3:
                      {
                        databaseName = null;
                        schemaName = Convert.ToString(row[1]);
                        tableName = Convert.ToString(row[2]);
                        break;
                      }
                    // Two parts: the schema is in the first column and the table in the second.
                    case 2:
                      {
                        databaseName = null;
                        schemaName = Convert.ToString(row[0]);
                        tableName = Convert.ToString(row[1]);
                        break;
                      }
                    // A single part carries only the table name; the schema stays null, so no
                    // schema is added to the qualified name later.
                    case 1:
                      {
                        databaseName = null;
                        schemaName = null;
                        tableName = Convert.ToString(row[0]);
                        break;
                      }
                    // Any other count throws inside the row's try. The catch below records one
                    // such exception for every row.
                    default:
                      {
                        throw new DraritixSystemException(
                          owner,
                          executionOptions,
                          "itgenode008",
                          $"The metadata for tables has an unsupported number of {numberOfParts:N0} columns for identification."
                        );
                      }
                  }

                  string tableType;

                  // A DBNull type converts to an empty string. That string falls to the default
                  // case and is registered like a table.
                  if (tableTypeName >= 0)
                  {
                    tableType = Convert.ToString(row[tableTypeName])?.ToLower();
                  }
                  else
                  {
                    tableType = "table";
                  }

                  // Type names are compared in lowercase. The listed object kinds are left out of
                  // the metadata, and everything else, including views, is registered.
                  switch (tableType)
                  {
                    case "synonym":
                    case "global temporary":
                    case "local temporary":
                    case "alias":
                    case "auxiliary table":
                    case "materialized query table":
                    case "accel-only table":
                      {
                        DraritixTrace.WriteLine(
                          owner,
                          executionOptions,
                          "Skipped object of type '" + tableType + "' for inclusion in the metadata.",
                          "itgenode040"
                        );
                        break;
                      }

                    // Covers plain tables and any type not listed above.
                    default:
                      {
                        var cachableDatabaseName = databaseName;
                        var cachableSchemaName = schemaName;
                        var cachableTableName = tableName;

                        // Dash-joined name. With the database always null it starts with a dash:
                        // schema "sales" and table "orders" give "-sales-orders".
                        var fullName =
                          cachableDatabaseName + "-" + cachableSchemaName + "-" + cachableTableName;

                        // Builds the escaped qualified name: the escaped schema and a dot, if
                        // there is a schema, then the escaped table.
                        var ssb =
                          new StringBuilder(32);

                        // Null or empty schemas are left out, so a one-part name gets no leading
                        // dot.
                        if (!string.IsNullOrEmpty(cachableSchemaName))
                        {
                          ssb.Append(
                            GetEscapedIdentifier(
                              owner,
                              executionOptions,
                              sqlExecutionStep,
                              cachableSchemaName,
                              false,
                              false
                            )
                          );
                          ssb.Append(".");
                        }

                        ssb.Append(
                          GetEscapedIdentifier(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            tableName,
                            false,
                            false
                          )
                        );

                        var fullyQualifiedTableName = ssb.ToString();

                        // No specifier, definition, body, dates, object id or row count is
                        // available from this schema table, so these stay null; the object is
                        // marked browsable, filterable, modifiable and streamable.
                        string
                          specifier = null,
                          definition = null,
                          body = null;

                        DateTime? created = null,
                          modified = null;

                        long? objectId = null,
                          numberOfRows = null;

                        bool canContainDML = true,
                          isBrowsable = true,
                          isFilterable = true,
                          isModifiable = true;

                        string
                          databaseContextName = null,
                          storageId = null;

                        bool? resultSetsRowsCountAvailable = null;

                        bool isStreamable = true;

                        // The definition carries the unescaped parts, the type and the escaped
                        // qualified name. The dash-joined name is passed as its full name.
                        var objectDefinition =
                          new ObjectDefinition(
                            owner,
                            executionOptions,
                            cachableDatabaseName,
                            cachableSchemaName,
                            cachableTableName,
                            tableType,
                            null,
                            fullyQualifiedTableName,
                            null,
                            specifier,
                            definition,
                            body,
                            created,
                            modified,
                            objectId,
                            numberOfRows,
                            canContainDML,
                            isBrowsable,
                            isFilterable,
                            isModifiable,
                            databaseContextName,
                            storageId,
                            resultSetsRowsCountAvailable,
                            isStreamable,
                            fullName,
                            null,
                            null,
                            null,
                            null,
                            null,
                            null,
                            true,
                            null,
                            null,
                            null,
                            null
                          );

                        // The qualified name of the definition is the key, so an object listed
                        // twice is added under the same key.
                        dataContainerMetadata.Add(
                          owner,
                          executionOptions,
                          sqlExecutionStep,
                          objectDefinition.GetFullQualifiedName(
                            owner,
                            executionOptions,
                            sqlExecutionStep
                          ),
                          objectDefinition
                        );

                        break;
                      }
                  }
                }
                catch (Exception ex)
                {
                  // Attaches the schema table's column labels to the exception, which helps with a
                  // driver whose column layout was not expected.
                  ex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odbc-tables-columns",
                    SqlUtility.GetDataTableColumnLabels(
                      tables
                    )
                  );

                  // Collected instead of thrown, so the remaining rows and the views pass still
                  // run.
                  allExceptions.Add(
                    ex
                  );
                }
              }
            }
          }

          // Views
          if (adoNetMetadataCollections.ContainsKey("Views"))
          {
            // The views pass runs only when the data source offers a "Views" collection,
            // independently of the tables pass.
            using (var views = GetDataDictionaryViewsTable(
                                 owner,
                                 executionOptions,
                                 sqlExecutionStep,
                                 connection
                               )
            )
            {
              // Takes the identifier part count from the tables collection rather than from a
              // views collection, so table and view rows are split by the same rule.
              var numberOfParts =
                  tablesMetadataCollection.NumberOfIdentifierParts;

              // Same type-column lookup as for tables; with no type column every row is treated as
              // a view.
              var viewTypeName =
                views.Columns.IndexOf("table_type");

              if (viewTypeName == -1)
              {
                viewTypeName =
                  views.Columns.IndexOf("typename");

                if (viewTypeName == -1)
                {
                  viewTypeName = -1;
                }
              }

              // Rows are again handled one by one, with failures collected.
              foreach (DataRow row in views.Rows)
              {
                try
                {
                  string databaseName;
                  string schemaName;
                  string tableName;

                  // Same column positions as the tables pass: with 3 parts schema and view sit at
                  // positions 1 and 2, and the database stays null.
                  switch (numberOfParts)
                  {
                    case 3:
                      {
                        databaseName = null;
                        schemaName = Convert.ToString(row[1]);
                        tableName = Convert.ToString(row[2]);
                        break;
                      }
                    case 2:
                      {
                        databaseName = null;
                        schemaName = Convert.ToString(row[0]);
                        tableName = Convert.ToString(row[1]);
                        break;
                      }
                    case 1:
                      {
                        databaseName = null;
                        schemaName = null;
                        tableName = Convert.ToString(row[0]);
                        break;
                      }
                    default:
                      {
                        // Unlike the tables pass, this throws a translated SQL exception carrying
                        // the part count. It is still caught per row and collected.
                        var exception = new DraritixSqlException(
                          owner,
                          executionOptions,
                          "itgenode009",
                          StringifyFormat.FormatSafe(
                            ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ode009_user_message_par1"),
                            numberOfParts
                          )
                        );

                        throw exception;
                      }
                  }

                  string tableType;

                  // A missing type column means "view". A DBNull value gives an empty string and
                  // is kept as it is.
                  if (viewTypeName >= 0)
                  {
                    tableType = Convert.ToString(row[viewTypeName])?.ToLower();
                  }
                  else
                  {
                    tableType = "view";
                  }

                  // Rows typed "table" are skipped, because the tables pass already registered
                  // them; continue moves on to the next row. Every other type is kept as reported.
                  switch (tableType)
                  {
                    case "view":
                      {
                        tableType = "view";
                        break;
                      }
                    case "table":
                      {
                        continue;
                      }
                  }

                  // Copies of the name parts used for the definition; only the database name is
                  // always null here.
                  var cachableDatabaseName = databaseName;

                  var cachableSchemaName = schemaName;

                  var cachableTableName = tableName;


                  // Same dash-joined form as for tables, for example "-sales-recent_orders".
                  var fullName =
                    cachableDatabaseName + "-" + cachableSchemaName + "-" + cachableTableName;

                  var ssb = new StringBuilder(32);

                  if (!string.IsNullOrEmpty(cachableSchemaName))
                  {
                    ssb.Append(
                      GetEscapedIdentifier(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        cachableSchemaName,
                        false,
                        false
                      )
                    );
                    ssb.Append(".");
                  }

                  ssb.Append(
                    GetEscapedIdentifier(
                      owner,
                      executionOptions,
                      sqlExecutionStep,
                      cachableTableName,
                      false,
                      false
                    )
                  );

                  // TrimStart removes any leading dots from the qualified name.
                  var fullyQualifiedTableName =
                    ssb.ToString().TrimStart('.');

                  string
                    specifier = null,
                    definition = null,
                    body = null;

                  DateTime? created = null,
                    modified = null;

                  long? objectId = null,
                    numberOfRows = null;

                  bool canContainDML = true,
                    isBrowsable = true,
                    isFilterable = true,
                    isModifiable = true;

                  string
                    databaseContextName = null,
                    storageId = null;

                  bool? resultSetsRowsCountAvailable = null;

                  bool isStreamable = true;

                  // Built with the same defaults as a table definition, but with the view's type.
                  var objectDefinition =
                    new ObjectDefinition(
                      owner,
                      executionOptions,
                      cachableDatabaseName,
                      cachableSchemaName,
                      cachableTableName,
                      tableType,
                      null,
                      fullyQualifiedTableName,
                      null,
                      specifier,
                      definition,
                      body,
                      created,
                      modified,
                      objectId,
                      numberOfRows,
                      canContainDML,
                      isBrowsable,
                      isFilterable,
                      isModifiable,
                      databaseContextName,
                      storageId,
                      resultSetsRowsCountAvailable,
                      isStreamable,
                      fullName,
                      null,
                      null,
                      null,
                      null,
                      null,
                      null,
                      true,
                      null,
                      null,
                      null,
                      null
                    );

                  // Keyed by the qualified name, like tables. A view and a table with the same
                  // name therefore share one key.
                  dataContainerMetadata.Add(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    objectDefinition.GetFullQualifiedName(
                      owner,
                      executionOptions,
                      sqlExecutionStep
                    ),
                    objectDefinition
                  );
                }
                catch (Exception ex)
                {
                  // Uses the same data key as the tables pass, with the views table's column
                  // labels.
                  ex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-odbc-tables-columns",
                    SqlUtility.GetDataTableColumnLabels(
                      views
                    )
                  );

                  allExceptions.Add(
                    ex
                  );
                }
              }
            }
          }

          // Thrown only after both passes, so every valid table and view is already registered
          // when the caller gets the error.
          if (allExceptions.Count > 0)
          {
            // The collected exceptions are simplified into one inner exception under a translated
            // "could not load metadata" message.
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
                allExceptions
              )
            );
          }
        }
      }

      /// <summary>
      /// Returns column metadata for each requested object. It reads the "Columns" schema with
      /// catalog, schema and object restrictions, finds or creates the object's cached definition,
      /// and fills its fields with one DatabaseColumn per row. ODBC type codes are mapped to the
      /// program's type names. An object with no column rows causes a validation error only when
      /// raiseErrorIfNotFound is set; otherwise it is left out.
      /// </summary>
      protected override DataContainerColumnMetadata GetObjectMetadata(
          GlobalState owner,
          ExecutionOptions executionOptions,
          SqlExecutionStep sqlExecutionStep,
          Connection connection,
          IEnumerable<ObjectSpecification> objectSpecifications,
          bool raiseErrorIfNotFound
      )
      {
        // A null list is a programming error. An empty list is allowed and gives an empty result.
        if (objectSpecifications == null)
        {
          throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgenode019",
            $"Missing object specifications."
          );
        }

        // Checked before anything is read, so the null check further down always passes.
        if (connection == null)
        {
          throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgenode020",
            "Missing ODBC connection."
          );
        }

        var result = new DataContainerColumnMetadata();

        if (connection != null)
        {
          // Schema reads need the ADO.NET connection under the wrapper.
          var nativeConnection =
            GetNativeDatabaseConnection(
              owner,
              executionOptions,
              sqlExecutionStep,
              connection
            );

          if (nativeConnection == null)
          {
            throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgenode043",
              "Database connection is null."
            );
          }

          // Each specification is resolved on its own. Nothing is shared between iterations except
          // the metadata cache.
          foreach (var objectSpecification in objectSpecifications)
          {
            // Reset per object; the lookup or creation inside the lock sets it before any column
            // is added.
            ObjectDefinition itemToCache = null;

            // Without a "Columns" collection no specification is resolved and the result stays
            // empty, even when raiseErrorIfNotFound is set.
            if (adoNetMetadataCollections.TryGetValue(
                  "Columns",
                  out var metadataCollection
                )
              )
            {
              // The part count of the columns collection, which also counts the column name, so it
              // is one higher than the count of the object alone.
              var numberOfParts =
                  metadataCollection.NumberOfIdentifierParts;

              // The restrictions are positional: catalog, schema, object name, then null for the
              // column, which means all columns. A null restriction applies no filter at that
              // position.
              using (var columns = nativeConnection.GetSchema(
                                     "Columns",
                                     new[]
                                     {
                                       objectSpecification.CatalogName,
                                       objectSpecification.SchemaName,
                                       objectSpecification.ObjectName,
                                       null
                                     }
                                   )
              )
              {
                // The type-code column goes by "data_type" or "type". Without it the type of a
                // column cannot be known, so the method stops.
                var columnDataType = columns.Columns.IndexOf("data_type");

                if (columnDataType == -1)
                {
                  columnDataType = columns.Columns.IndexOf("type");

                  if (columnDataType == -1)
                  {
                    throw new DraritixSystemException(
                      owner,
                      executionOptions,
                      "itgenode011",
                      "Can not determine data type column."
                    );
                  }
                }

                // The type name is needed for the fallback mapping of codes that are not listed;
                // "type_name" is tried before "typename".
                var columnTypeName = columns.Columns.IndexOf("type_name");

                if (columnTypeName == -1)
                {
                  columnTypeName = columns.Columns.IndexOf("typename");

                  if (columnTypeName == -1)
                  {
                    throw new DraritixSystemException(
                      owner,
                      executionOptions,
                      "itgenode012",
                      "Can not determine type name column."
                    );
                  }
                }

                // The nullable column must exist, because it also seeds the Unicode flag passed to
                // each column.
                var columnNameIsNullable = columns.Columns.IndexOf("nullable");

                if (columnNameIsNullable == -1)
                {
                  throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgenode013",
                    "Can not determine nullable column."
                  );
                }

                // No rows means the object was not found with these restrictions.
                if (columns.Rows.Count > 0)
                {
                  // The first row tells how the driver spells the object's catalog, schema and
                  // table. Those spellings, not the request's, become the cache key.
                  var columnsFirstRow = columns.Rows[0];

                  string columnCatalog;
                  string columnSchema;
                  string columnTable;


                  // The column name is the last identifying part, so the object parts are one
                  // fewer: 4 parts give catalog, schema and table at positions 0, 1 and 2, and 2
                  // parts give only the table.
                  switch (numberOfParts)
                  {
                    case 4:
                      {
                        columnCatalog = DataUtility.ConvertToString(
                          owner,
                          executionOptions,
                          columnsFirstRow[0]
                        );
                        columnSchema = DataUtility.ConvertToString(
                          owner,
                          executionOptions,
                          columnsFirstRow[1]
                        );
                        columnTable = DataUtility.ConvertToString(
                          owner,
                          executionOptions,
                          columnsFirstRow[2]
                        );
                        break;
                      }
                    case 3:
                      {
                        columnCatalog = null;
                        columnSchema = DataUtility.ConvertToString(
                          owner,
                          executionOptions,
                          columnsFirstRow[0]
                        );
                        columnTable = DataUtility.ConvertToString(
                          owner,
                          executionOptions,
                          columnsFirstRow[1]
                        );
                        break;
                      }
                    case 2:
                      {
                        columnCatalog = null;
                        columnSchema = null;
                        columnTable = DataUtility.ConvertToString(
                          owner,
                          executionOptions,
                          columnsFirstRow[0]
                        );
                        break;
                      }
                    // Counts other than 2, 3 or 4 are not supported. This exception is not caught
                    // inside the method.
                    default:
                      {
                        throw new DraritixSystemException(
                          owner,
                          executionOptions,
                          "itgenode010",
                          $"The metadata for columns has an unsupported number of {numberOfParts:N0} columns for identification."
                        );
                      }
                  }

                  // string.Intern returns one shared instance for equal text, so every thread
                  // working on the same catalog, schema and table locks the same object. The check
                  // for an existing definition and its creation cannot interleave for one object.
                  lock (
                    string.Intern(
                      $"odbc-retrieve-metadata-{columnCatalog}.{columnSchema}.{columnTable}"
                    )
                  )
                  {
                    if (itemToCache == null)
                    {
                      // The key uses the spellings reported by the driver, matching how the
                      // definition is stored.
                      var cachableKey =
                        new ObjectSpecification(
                          columnCatalog,
                          columnSchema,
                          columnTable
                        );

                      // Looks in the shared data container metadata first, so objects registered
                      // by RegisterDataContainerMetadata are reused and get their fields filled.
                      itemToCache =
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
                          cachableKey
                        );


                      // Objects not found in the metadata are created on the spot as type "table",
                      // with a call-safe name built from the request.
                      if (itemToCache == null)
                      {
                        var cachableTableName =
                             this.GetCallSafeTableName(
                               owner,
                               executionOptions,
                               sqlExecutionStep,
                               objectSpecification,
                               false
                             );

                        // Browsable, filterable and modifiable like the registered objects, but
                        // marked not streamable.
                        itemToCache = new ObjectDefinition(
                          owner,
                          executionOptions,
                          columnCatalog,
                          columnSchema,
                          columnTable,
                          @"table",
                          null,
                          cachableTableName,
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
                          null,
                          null,
                          null,
                          null,
                          null,
                          null,
                          true,
                          null,
                          null,
                          null,
                          null
                        );


                        // Stored in the shared metadata, so later calls for the same object find
                        // this definition instead of creating another.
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
                          itemToCache.GetFullQualifiedName(
                            owner,
                            executionOptions,
                            sqlExecutionStep
                          ),
                          itemToCache
                        );
                      }


                      // Added to the result under its qualified name; the columns below go into
                      // this same definition object.
                      result.AddSafe(
                        owner,
                        executionOptions,
                        itemToCache.GetFullQualifiedName(
                          owner,
                          executionOptions,
                          sqlExecutionStep
                        ),
                        itemToCache
                      );
                    }

                    // Ordinals follow the row order of the schema table, starting at 0.
                    var columnOrdinal = 0;

                    foreach (DataRow row in columns.Rows)
                    {
                      try
                      {
                        string columnName;

                        // The column name is at position parts minus 1: position 3 for 4 parts and
                        // position 1 for 2 parts.
                        switch (numberOfParts)
                        {
                          case 4:
                            {
                              columnName = DataUtility.ConvertToString(
                                owner,
                                executionOptions,
                                row[3]
                              );
                              break;
                            }
                          case 3:
                            {
                              columnName = DataUtility.ConvertToString(
                                owner,
                                executionOptions,
                                row[2]
                              );
                              break;
                            }
                          case 2:
                            {
                              columnName = DataUtility.ConvertToString(
                                owner,
                                executionOptions,
                                row[1]
                              );
                              break;
                            }
                          default:
                            {
                              throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgenode016",
                                $"The metadata for columns has an unsupported number of {numberOfParts:N0} columns for identification."
                              );
                            }
                        }

                        var type = Convert.ToString(row[columnDataType]);

                        // Empty type codes become null and fall to the type-name fallback.
                        // Lowercasing only matters for codes that contain letters.
                        type = !string.IsNullOrEmpty(type) ? type.ToLower() : null;

                        var typeName = Convert.ToString(row[columnTypeName]);

                        typeName = !string.IsNullOrEmpty(typeName) ? typeName.ToLower() : null;

                        // A null result means the nullable value could not be read.
                        var columnIsNullable = DataUtility.ConvertToBoolean(
                          owner,
                          executionOptions,
                          row[columnNameIsNullable]
                        );

                        // The Unicode flag starts from the nullable value, true when that is
                        // unknown, and the string mappings below force it to true.
                        bool columnIsUnicode = columnIsNullable.GetValueOrDefault(true);

                        string columnCallDataType;
                        string columnClrDataType;
                        bool unknownType;

                        // Maps the numeric type code to a call type and a CLR type. For example
                        // code "4" gives "int32" for both, and code "93" gives "datetime".
                        switch (type)
                        {
                          // Code "1" maps to a string "char" column flagged Unicode.
                          case "1":
                            {
                              columnCallDataType =
                                "char";
                              columnClrDataType =
                                "string";
                              unknownType = false;
                              columnIsUnicode = true;
                              break;
                            }
                          // Both codes map to "number" held as decimal.
                          case "2":
                          case "3":
                            {
                              columnCallDataType =
                                "number";
                              columnClrDataType =
                                "decimal";
                              unknownType = false;
                              break;
                            }
                          case "4":
                            {
                              columnCallDataType =
                                "int32";
                              columnClrDataType =
                                "int32";
                              unknownType = false;
                              break;
                            }
                          case "5":
                            {
                              columnCallDataType =
                                "int16";
                              columnClrDataType =
                                "int16";
                              unknownType = false;
                              break;
                            }
                          case "6":
                          case "7":
                            {
                              columnCallDataType =
                                "float";
                              columnClrDataType =
                                "float";
                              unknownType = false;
                              break;
                            }
                          case "8":
                            {
                              columnCallDataType =
                                "double";
                              columnClrDataType =
                                "double";
                              unknownType = false;
                              break;
                            }
                          case "9":
                          case "93":
                            {
                              columnCallDataType =
                                "datetime";
                              columnClrDataType =
                                "datetime";
                              unknownType = false;
                              break;
                            }
                          // These codes are time-only in the call type but use datetime as the CLR
                          // type.
                          case "10":
                          case "11":
                          case "92":
                            {
                              columnCallDataType =
                                "time";
                              columnClrDataType =
                                "datetime";
                              unknownType = false;
                              break;
                            }
                          case "91":
                            {
                              columnCallDataType =
                                "date";
                              columnClrDataType =
                                "datetime";
                              unknownType = false;
                              break;
                            }
                          // All seven codes become "varchar2" strings flagged Unicode.
                          case "12":
                          case "95":
                          case "96":
                          case "97":
                          case "-1":
                          case "-8":
                          case "-9":
                            {
                              columnCallDataType =
                                "varchar2";
                              columnClrDataType =
                                "string";
                              unknownType = false;
                              columnIsUnicode = true;
                              break;
                            }
                          // Code "-2" maps to a bit column read as boolean.
                          case "-2":
                            {
                              columnCallDataType =
                                "bit";
                              columnClrDataType =
                                "boolean";
                              unknownType = false;
                              break;
                            }
                          case "-3":
                          case "-4":
                            {
                              columnCallDataType =
                                "varbinary";
                              columnClrDataType =
                                "byte[]";
                              unknownType = false;
                              break;
                            }
                          // Both codes are read as 64-bit integers.
                          case "-5":
                          case "-7":
                            {
                              columnCallDataType =
                                "bigint";
                              columnClrDataType =
                                "int64";
                              unknownType = false;
                              break;
                            }
                          // A "tinyint" call type held as a 16-bit integer.
                          case "-6":
                            {
                              columnCallDataType =
                                "tinyint";
                              columnClrDataType =
                                "int16";
                              unknownType = false;
                              break;
                            }
                          case "-11":
                            {
                              columnCallDataType =
                                "guid";
                              columnClrDataType =
                                "guid";
                              unknownType = false;
                              break;
                            }
                          // Large binary values, held as byte arrays.
                          case "1111":
                          case "-150":
                            {
                              columnCallDataType =
                                "blob";
                              columnClrDataType =
                                "byte[]";
                              unknownType = false;
                              break;
                            }
                          // Codes that are not listed fall back to the lowercased type name:
                          // "logical" becomes boolean, "blob" becomes a byte array, and anything
                          // else becomes a Unicode string marked as an unknown type.
                          default:
                            {
                              if (typeName == "logical")
                              {
                                columnCallDataType =
                                  "boolean";
                                columnClrDataType =
                                  "boolean";
                                unknownType = false;
                              }
                              else if (typeName == "blob")
                              {
                                columnCallDataType =
                                  "blob";
                                columnClrDataType =
                                  "byte[]";
                                unknownType = false;
                              }
                              else
                              {
                                columnCallDataType =
                                  "varchar2";
                                columnClrDataType =
                                  "string";
                                unknownType = true;
                                columnIsUnicode = true;
                              }

                              break;
                            }
                        }

                        // Only the fallback string mapping is traced, so the log shows which code
                        // and type name were guessed.
                        if (unknownType)
                        {
                          var message =
                            $"Mapped ODBC data type '{type}', type name '{typeName}' to '{columnCallDataType}' ('{columnClrDataType}').";

                          DraritixTrace.WriteLine(
                            owner,
                            executionOptions,
                            message,
                            "itgenode041"
                          );

                          var dummy =
                            new DraritixSystemException(
                              owner,
                              executionOptions,
                              "itgenode021",
                              message
                            );
                        }


                        // The fields collection of the cached definition. Adding to it changes the
                        // shared metadata, not only this call's result.
                        var columnDefinitions =
                          itemToCache.GetFields(
                            owner,
                            executionOptions,
                            sqlExecutionStep
                          );

                        // AddOrComplete lets a column already present be completed rather than
                        // duplicated when an object is read again.
                        columnDefinitions.AddOrComplete(
                          owner,
                          executionOptions,
                          new DatabaseColumn(
                            owner,
                            executionOptions,
                            columnOrdinal++,
                            columnName,
                            columnClrDataType,
                            columnCallDataType,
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
                            columnIsUnicode,
                            false,
                            true,
                            true,
                            null,
                            null,
                            null,
                            null,
                            false,
                            false,
                            false,
                            false,
                            false,
                            false,
                            0,
                            TextPadding.LeftToRight,
                            null,
                            null,
                            null
                          )
                        );
                      }
                      catch (Exception ex)
                      {
                        // Tags the failure with the columns table's labels and rethrows it. Unlike
                        // metadata registration, one bad column ends the whole call.
                        ex.Data.AddOrKeepUntyped(
                          owner,
                          executionOptions,
                          "draritix-odbc-columns-columns",
                          SqlUtility.GetDataTableColumnLabels(
                            columns
                          )
                        );

                        throw;
                      }
                    }
                  }
                }
                else if (raiseErrorIfNotFound)
                {
                  // The error names the object as the caller requested it, because no row exists
                  // to supply the driver's spelling.
                  var tableName =
                    objectSpecification.GetFullQualifiedName(
                      owner,
                      executionOptions,
                      sqlExecutionStep
                    );

                  throw new ValidationException(
                    owner,
                    executionOptions,
                    "itgenode006",
                    StringifyFormat.FormatSafe(
                      ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ode006_user_message_par1"),
                      tableName
                    ),
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_ode006_hint"),
                    null,
                    tableName
                  );
                }
              }
            }
          }
        }

        // Holds one entry per specification that had column rows, keyed by qualified name.
        return result;
      }

      /// <summary>
      /// Character sets used when the identifier-case value is 1. They are built from the same
      /// inputs as the DW_ANY sets, so both branches allow the same characters.
      /// </summary>
      private static readonly HashSet<char>
        IDENTIFIER_CHARS_ANY =
          new HashSet<char>(
            ALL_UPPERCASE_LETTERS
              .Concat(ALL_LOWERCASE_LETTERS)
              .Concat(ALL_DIGITS)
              .Concat(DataWarehouseIdentifierSpecial)
          );

      private static readonly HashSet<char>
        IDENTIFIER_FIRST_CHARS_ANY =
          new HashSet<char>(
            ALL_UPPERCASE_LETTERS
              .Concat(ALL_LOWERCASE_LETTERS)
              .Concat(
                DataWarehouseIdentifierFirstSpecial
              )
          );

      /// <summary>
      /// Converts named parameters into positional markers. Every occurrence of a name is recorded
      /// by its position in the SQL; the text is then rebuilt, with each occurrence swapped for
      /// ParameterMarker and a matching command parameter added in text order. The OdbcCommand
      /// binds parameters by position, so a name used twice adds two parameters. When no name
      /// occurs, the SQL is left unchanged and the parameters are added in list order.
      /// </summary>
      protected override void BuildActionCommand(
          GlobalState owner,
          ExecutionOptions executionOptions,
          ref string actionSql,
          ParameterList parameters,
          IDbCommand command
        )
      {
        // Maps the start index of each occurrence in the SQL to the parameter found there.
        Dictionary<int, Parameter>
            parameterIndexToParameter = null;

        if (parameters != null)
        {
          // The longest names are searched first. A shorter name that is a prefix of a longer one,
          // such as @id inside @idx, finds positions that are already taken and cannot claim them.
          parameterIndexToParameter =
            new Dictionary<int, Parameter>(
              parameters.Count
            );

          // Longest first.
          foreach (var parameter
              in parameters.ToList()
                           .OrderByDescending(
                              r => r.Name.Length
                            )
          )
          {
            // Adds the '@' prefix to the parameter object itself, so callers see the changed name
            // afterwards.
            if (!parameter.Name.StartsWith("@"))
            {
              parameter.Name = "@" + parameter.Name;
            }

            var parameterName = parameter.Name;

            // Determine parameter number at various positions.
            var parameterIndex = actionSql.IndexOf(parameterName, 0);

            // Searches from each hit plus one, so overlapping and repeated uses are all found.
            // Example: in "a=@idx and b=@id", @idx is found at 2, and @id at 2 (already taken) and
            // at 13.
            while (parameterIndex >= 0)
            {
              // The first and longest name to claim a position keeps it.
              if (!parameterIndexToParameter.ContainsKey(parameterIndex))
              {
                parameterIndexToParameter.AddSafe(
                  owner,
                  executionOptions,
                  parameterIndex,
                  parameter
                );
              }

              parameterIndex = actionSql.IndexOf(parameterName, parameterIndex + 1);
            }
          }
        }
        else
        {
          // An empty map leads to the branch that adds nothing.
          parameterIndexToParameter = new Dictionary<int, Parameter>(
            0
          );
        }

        // Positional rewriting happens only when at least one name was found in the SQL.
        if (parameterIndexToParameter.Count > 0)
        {
          if (!string.IsNullOrEmpty(actionSql))
          {
            var sb = new StringBuilder(
              actionSql.Length
            );

            // A fresh set per command, passed to CreateParameter for each parameter created.
            var parameterNamesInUse =
              new HashSet<string>(parameters.Count);

            // Copies the SQL character by character and replaces each recorded occurrence with the
            // marker.
            for (var i = 0; i < actionSql.Length; i++)
            {
              if (parameterIndexToParameter.TryGetValue(i, out var parameter))
              {
                // The marker stands in for the whole name.
                sb.Append(ParameterMarker);

                // Parameters are added in the order their occurrences appear, which is the order
                // positional binding requires.
                command.Parameters.Add(
                  CreateParameter(
                    owner,
                    executionOptions,
                    command,
                    parameter,
                    ParameterMarker,
                    parameter.Value,
                    parameterNamesInUse
                  )
                );

                // Jumps past the rest of the name; the loop's own increment covers the last step.
                // For @idx at 2, i becomes 5 and then 6, just after the name.
                i += parameter.Name.Length
                  - 1
                  ;
              }
              else
              {
                sb.Append(actionSql[i]);
              }
            }

            // Passed back by ref, so the caller receives the rewritten SQL.
            actionSql = sb.ToString();
          }
        }
        else if (parameters != null)
        {
          // No name occurred in the SQL. Every parameter is still added, in list order, and the
          // SQL keeps its text.
          var parameterNamesInUse =
            new HashSet<string>(parameters.Count);

          foreach (var parameter
              in parameters)
          {
            command.Parameters.Add(
              CreateParameter(
                owner,
                executionOptions,
                command,
                parameter,
                ParameterMarker,
                parameter.Value,
                parameterNamesInUse
              )
            );
          }
        }

        // Set in all cases, including when there are no parameters.
        command.CommandText = actionSql;
      }

      /// <summary>
      /// Every function name, including the two listed ones, returns false, so no SQL function is
      /// reported as supported.
      /// </summary>
      public override bool Supports(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string function
      )
        => function switch
        {
          "ANSI_SQL_LOWER"
              => false,
          "ANSI_SQL_UPPER"
              => false,
          _
              => false,
        };

      /// <summary>
      /// Returns no format for any function, consistent with Supports reporting none.
      /// </summary>
      public override string GetFormat(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        string function,
        params object[] arguments
      )
        => null;

      /// <summary>
      /// Checks the connection and then always returns the fixed default partition name.
      /// </summary>
      protected override string GetCurrentPartition(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IConnection connection
      )
      {
        if (connection == null)
        {
          throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgenode007",
            "Missing connection."
          );
        }

        return DefaultPartition;
      }

      /// <summary>
      /// Works out the session user in order: the database session user, then the configured logon
      /// code, then the Windows domain and user.
      /// </summary>
      protected override UserInformation GetClientInfo(
          GlobalState owner,
          ExecutionOptions executionOptions,
          SqlExecutionStep sqlExecutionStep,
          Connection connection
      )
      {
        var user = DbSessionUser;

        if (string.IsNullOrEmpty(user))
        {
          user = this.GetUserLogOnCode(
            owner,
            executionOptions
          );
        }

        // Used only when neither of the first two sources gives a name.
        if (string.IsNullOrEmpty(user))
        {
          var domainNameLower = Environment.UserDomainName.ToLower();
          var userNameLower = Environment.UserName.ToLower();

          user = domainNameLower + @"\" + userNameLower;
        }

        // The language always comes from GetUserLanguage, which returns "en".
        return new UserInformation(
          owner,
          executionOptions,
          null,
          user,
          GetUserLanguage(
            owner,
            executionOptions,
            sqlExecutionStep,
            connection
          )
        );
      }

      /// <summary>
      /// Picks the set of legal identifier characters by the identifier-case value the data source
      /// reported: 1 selects one set, any other value the other.
      /// </summary>
      public override ICollection<char> GetLegalSqlCharacters(
          GlobalState owner,
          ExecutionOptions executionOptions
        )
      {
        switch (dataSourceIdentifierCase)
        {
          case 1:
            return IDENTIFIER_CHARS_ANY;
          default:
            return IDENTIFIER_CHARS_DW_ANY;
        }
      }

      /// <summary>
      /// Same choice for the first character of an identifier. Both sets leave out digits.
      /// </summary>
      public override ICollection<char> GetLegalSqlFirstCharacters(
          GlobalState owner,
          ExecutionOptions executionOptions
        )
      {
        switch (dataSourceIdentifierCase)
        {
          case 1:
            return IDENTIFIER_FIRST_CHARS_ANY;
          default:
            return IDENTIFIER_FIRST_CHARS_DW_ANY;
        }
      }

      /// <summary>
      /// Adds ODBC driver details to an exception, after the base class has added its own
      /// properties.
      /// </summary>
      protected override void AddProviderPropertiesToException(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        IConnection connection,
        Exception ex
      )
      {
        base.AddProviderPropertiesToException(
          owner,
          executionOptions,
          sqlExecutionStep,
          connection,
          ex
        );

        // Without a connection only the base properties are added.
        if (connection != null)
        {
          // The pattern match skips the extras when the native connection is missing or is not an
          // OdbcConnection.
          if (GetNativeDatabaseConnection(
                owner,
                executionOptions,
                sqlExecutionStep,
                connection
              ) is OdbcConnection nativeConnection)
          {
            // Reading these properties may itself fail. The catch keeps that failure from
            // replacing the exception being enriched.
            try
            {
              ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-odbc-connection-driver",
                nativeConnection.Driver
              );

              // The server version is read only from an open connection; the driver name is
              // recorded regardless of state.
              if (nativeConnection.State == ConnectionState.Open)
              {
                ex.Data.AddOrKeepUntyped(
                  owner,
                  executionOptions,
                  "draritix-odbc-connection-serverversion",
                  nativeConnection.ServerVersion
                );
              }
            }
            catch (Exception silentlyIgnored)
            {
              // The secondary failure is traced and stored as text on the original exception, and
              // it is not rethrown.
              DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Silently ignored exception during determination of user-friendly exception: {silentlyIgnored}",
                "itgenode042"
              );

              ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-odbc-add-properties-error",
                silentlyIgnored.ToString()
              );
            }
          }
        }
      }

      /// <summary>
      /// Always English, whatever the connection.
      /// </summary>
      protected override string GetUserLanguage(
          GlobalState owner,
          ExecutionOptions executionOptions,
          SqlExecutionStep sqlExecutionStep,
          Connection connection
      )
      {
        return "en";
      }

      /// <summary>
      /// Builds an identifier in the form "ODBC/product/data source/database", for example
      /// "ODBC/X/srv/sales" for product "X", data source "srv" and database "sales".
      /// </summary>
      protected override string GetDataContainerId(
          GlobalState owner,
          ExecutionOptions executionOptions,
          SqlExecutionStep sqlExecutionStep,
          Connection connection
      )
      {
        // A missing connection stops the build before the native connection is needed.
        if (connection == null)
        {
          throw new DraritixSystemException(
            owner,
            executionOptions,
            "itgenode014",
            "Missing connection."
          );
        }

        DbConnection nativeConnection =
          GetNativeDatabaseConnection(
            owner,
            executionOptions,
            sqlExecutionStep,
            connection
          );

        var id = new StringBuilder(128);

        id.Append(
          "ODBC/"
        );
        // The product name comes from base-class state, not from this connection.
        id.Append(
          DataSourceDataSourceProductName
        );
        id.Append(
          "/"
        );
        id.Append(
          nativeConnection.DataSource
        );
        id.Append(
          "/"
        );
        id.Append(
          nativeConnection.Database
        );

        return id.ToString();
      }

      /// <summary>
      /// Returns the driver's server version string for an open connection, otherwise the fixed
      /// text "unknown version".
      /// </summary>
      protected override string GetDatabaseVersion(
          GlobalState owner,
          ExecutionOptions executionOptions,
          SqlExecutionStep sqlExecutionStep,
          Connection connection
      )
      {
        var nativeConnection =
          GetNativeDatabaseConnection(
            owner,
            executionOptions,
            sqlExecutionStep,
            connection
          );

        return
          nativeConnection.State == ConnectionState.Open ?
              nativeConnection.ServerVersion :
              "unknown version"
          ;
      }

      /// <summary>
      /// Always returns null, so no numeric version is offered.
      /// </summary>
      protected override string GetDatabaseVersionNumber(
          GlobalState owner,
          ExecutionOptions executionOptions,
          SqlExecutionStep sqlExecutionStep,
          Connection connection
      )
      {
        var nativeConnection =
          GetNativeDatabaseConnection(
            owner,
            executionOptions,
            sqlExecutionStep,
            connection
          );

        return null;
      }

      /// <summary>
      /// Always reports a zero offset, so session times are treated as UTC.
      /// </summary>
      protected override int GetSessionTimeUtcOffsetSeconds(
          GlobalState owner,
          ExecutionOptions executionOptions,
          SqlExecutionStep sqlExecutionStep,
          Connection connection
      )
      {
        return
          0;
      }

      /// <summary>
      /// Public entry point that Discover also uses. The key holds the data sources that were found
      /// and the value holds the exceptions skipped while finding them.
      /// </summary>
      public KeyValuePair<List<OdbcDataSource>, List<Exception>> GetOdbcDataSources(
        GlobalState owner,
        ExecutionOptions executionOptions
      )
      {
        // A new helper per call, bound to this provider's Manager, with the same construction as
        // in SetConnection.
        OdbcDataSources sources =
          new OdbcDataSources(
            Manager
          );

        return sources.GetOdbcDataSources(
          owner,
          executionOptions
        );
      }
    }
}
