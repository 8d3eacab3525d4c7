/*
 * Serves the TDS server's metadata and error needs for a user's session. The explicit
 * ITdsServerHelper members each forward, unchanged, to a class method, and the identity lookups
 * are left abstract for subclasses. Routine lists are read from a DataDictionaryProvider; any
 * failure there is traced and becomes an empty list. TDS error tokens become typed exceptions,
 * tagged with connection statistics, and go to the provider manager or to the global handler.
 * Static helpers work out primary, alternate and foreign keys from an ObjectDefinition, and
 * predicates decide whether tables, views and table functions can be selected.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;

using Antlr4.Runtime;

using Draritix.Basics;
using Draritix.Sql;
using Draritix.Cloud.Shared;
using Draritix.Data;
using Draritix.UniversalSQL.Server.DataModel;
using Draritix.UniversalSQL.Server.Statistics;
using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Error;

using Newtonsoft.Json;


namespace Draritix.UniversalSQL.Server.Integration
{
    /// <summary>
    /// Helps the TDS server with data related to the selected ACS and service container of the user.
    /// </summary>
    public abstract partial class TdsServerHelper : ITdsServerHelper
    {
        /// <summary>
        /// Gets the name of the affected user.
        /// </summary>
        public abstract string? GetUserName
            (
                GlobalState owner
            ,   ExecutionOptions executionOptions
            ,   SqlExecutionStep? sqlExecutionStep
            ,   bool                throwIfNotAuthenticated
            );

        /// <summary>
        /// Left to subclasses, with the same parameter shape as GetUserName; the explicit
        /// ITdsServerHelper.GetPoolIdentityId below forwards here.
        /// </summary>
        public abstract string? GetPoolIdentityId
            (
                GlobalState       owner
            ,   ExecutionOptions  executionOptions
            ,   SqlExecutionStep? sqlExecutionStep
            ,   bool              throwIfNotAuthenticated
            );

        /// <summary>
        /// Maps a table function parameter's .NET type name to a TDS column factory. Nullability
        /// comes from IsPresenceRequired, except for the "null" column, which takes none. Any
        /// unmatched type name raises a ValidationException with code itgentsr043, whose translated
        /// message is formatted with the offending type name.
        /// </summary>
        private ColumnDataInfo? CreateColumn(GlobalState owner, ExecutionOptions executionOptions,
            TdsVersion tdsVersion, TableFunctionParameter parameter)
        {
            // String patterns in a switch compare ordinally and case-sensitively, so "Int32" or
            // "String" fall through to the throwing arm. Unsigned types widen to the next signed
            // size because the same width would overflow: uint16 reaches 65535, which is past the
            // 2-byte limit of 32767, so it becomes Int4. uint32 reaches 4294967295 and becomes
            // Int8. uint64 goes past Int8 and becomes a decimal column.
            return parameter.DotnetDataType switch
            {
                "string" => TdsDataModel.NewNVarCharColumn(owner, executionOptions, tdsVersion,
                    parameter.Name, null, parameter.IsPresenceRequired),
                "int16" => TdsDataModel.NewInt2Column(owner, executionOptions, tdsVersion,
                    parameter.Name, parameter.IsPresenceRequired),
                "int32" => TdsDataModel.NewInt4Column(owner, executionOptions, tdsVersion,
                    parameter.Name, parameter.IsPresenceRequired),
                "int64" => TdsDataModel.NewInt8Column(owner, executionOptions, tdsVersion,
                    parameter.Name, parameter.IsPresenceRequired),
                "float" => TdsDataModel.NewFlt4Column(owner, executionOptions, tdsVersion,
                    parameter.Name, parameter.IsPresenceRequired),
                "double" => TdsDataModel.NewFlt8Column(owner, executionOptions, tdsVersion,
                    parameter.Name, parameter.IsPresenceRequired),
                "decimal" => TdsDataModel.NewDecimalColumn(owner, executionOptions, tdsVersion,
                    parameter.Name, 18, 5, parameter.IsPresenceRequired),
                "datetime" => TdsDataModel.NewDateTime2Column(owner, executionOptions, tdsVersion,
                    parameter.Name, 7, parameter.IsPresenceRequired),
                "datetimeoffset" => TdsDataModel.NewDateTimeOffsetColumn(owner, executionOptions, tdsVersion,
                    parameter.Name, 7, parameter.IsPresenceRequired),
                "guid" => TdsDataModel.NewGuidColumn(owner, executionOptions, tdsVersion,
                    parameter.Name, parameter.IsPresenceRequired),
                "byte[]" => TdsDataModel.NewBigVarBinaryColumn(owner, executionOptions, tdsVersion,
                    parameter.Name, null, parameter.IsPresenceRequired),
                "boolean" => TdsDataModel.NewBitColumn(owner, executionOptions, tdsVersion,
                    parameter.Name, parameter.IsPresenceRequired),
                "char" => TdsDataModel.NewNCharColumn(owner, executionOptions, tdsVersion,
                    parameter.Name, 1, parameter.IsPresenceRequired),
                "null" => TdsDataModel.NewNullColumn(owner, executionOptions, tdsVersion,
                    parameter.Name),
                "uint16" => TdsDataModel.NewInt4Column(owner, executionOptions, tdsVersion,
                    parameter.Name, parameter.IsPresenceRequired),
                "uint32" => TdsDataModel.NewInt8Column(owner, executionOptions, tdsVersion,
                    parameter.Name, parameter.IsPresenceRequired),
                "uint64" => TdsDataModel.NewDecimalColumn(owner, executionOptions, tdsVersion,
                    parameter.Name, 20, 0, parameter.IsPresenceRequired),
                _ => throw new ValidationException(owner, executionOptions, "itgentsr043",
                    Draritix.Basics.StringifyFormat.FormatSafe
                    (
                        Draritix.Basics.Helpers.Translations.GetTranslation
                        (
                            owner
                        ,
                            executionOptions
                        ,
                            "{res:fenladex_uss_tsr043_msg_par1}"
                        )
                    ,
                        parameter.DotnetDataType)
                    )
            };
        }

        /// <summary>
        /// This member and every other explicit ITdsServerHelper member in this class is a single
        /// forwarding call. Callers through the interface and callers of the class methods
        /// therefore share one implementation.
        /// </summary>
        IAsyncEnumerable<TdsServerDatabase> ITdsServerHelper.GetDatabases(
                GlobalState      owner
            ,   ExecutionOptions executionOptions
            ,   SqlExecutionStep sqlExecutionStep
            )
        {
            return GetDatabases(owner, executionOptions, sqlExecutionStep);
        }

        /// <summary>
        /// The interface name GetFunctions maps onto GetFunctionsAsync.
        /// </summary>
        IAsyncEnumerable<TdsServerFunction> ITdsServerHelper.GetFunctions(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string databaseName)
        {
            return GetFunctionsAsync(owner, executionOptions, sqlExecutionStep, databaseName);
        }
        
        /// <summary>
        /// Returns user-created procedures when procedures is true, and functions otherwise. Any
        /// metadata whose originating provider is not a DataDictionaryProvider gives an empty list.
        /// </summary>
        private List<IDmlObjectSpec> GetRoutines(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            DataContainerMetadata? dataContainerMetadata,
            bool procedures)
        {
            // Callers may pass null metadata, as GetFunctions does when no containers exist.
            // A null value yields an empty list, like a provider that is not a data dictionary.
            if ((dataContainerMetadata?.OriginatingProvider as DataDictionaryProvider) is not
                { } dataDictionaryProvider)
            {
                return new List<IDmlObjectSpec>();
            }

            try
            {
                // ToList runs the provider's enumeration inside the try block. Errors raised while
                // iterating are therefore caught here rather than surfacing in the caller.
                return procedures
                    ? dataDictionaryProvider
                        .GetProcedures(owner, executionOptions, sqlExecutionStep).ToList()
                    : dataDictionaryProvider
                        .GetFunctions(owner, executionOptions, sqlExecutionStep).ToList();
            }
            catch (System.Exception e)
            {
                // The failure is traced at Info level and then swallowed. Callers get the same
                // empty list as for a provider that has no routines, so the two cases cannot be
                // told apart.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "The functions and procedures made with create function and create procedure could not be read from " +
                    $"the data dictionary: {e.Message}",
                    "itgensss053",
                    LoggingLevel.Info,
                    tags: LoggingTags.UniversalSqlServerTags);

                return new List<IDmlObjectSpec>();
            }
        }

        IAsyncEnumerable<TdsServerFunctionParameter> ITdsServerHelper.GetFunctionParameters(
                GlobalState      owner
            ,   ExecutionOptions executionOptions
            ,   SqlExecutionStep sqlExecutionStep
            ,   string           databaseName
            ,   string           nameSpace
            ,   string           name
            )
        {
            return GetFunctionParameters(owner, executionOptions, sqlExecutionStep, databaseName, nameSpace, name);
        }

        IAsyncEnumerable<TdsServerStoredProcedure> ITdsServerHelper.GetStoredProcedures(
            GlobalState      owner
            ,   ExecutionOptions executionOptions
            ,   SqlExecutionStep sqlExecutionStep
            ,   string           databaseName)
        {
            return GetStoredProceduresAsync(owner, executionOptions, sqlExecutionStep, databaseName);
        }

        IAsyncEnumerable<TdsServerStoredProcedureParameter> ITdsServerHelper.GetStoredProcedureParameters(
                GlobalState      owner
            ,   ExecutionOptions executionOptions
            ,   SqlExecutionStep sqlExecutionStep
            ,   string databaseName
            ,   string schemaName
            ,   string storedProcedureName
            )
        {
            return GetStoredProcedureParametersAsync(owner, executionOptions, sqlExecutionStep, databaseName,
                schemaName, storedProcedureName);
        }

        IAsyncEnumerable<TdsServerTable> ITdsServerHelper.GetTables(
            GlobalState      owner
            ,   ExecutionOptions executionOptions
            ,   SqlExecutionStep sqlExecutionStep
            ,   string databaseName)
        {
            return GetTablesAsync(owner, executionOptions, sqlExecutionStep, databaseName);
        }

        IAsyncEnumerable<TdsServerView> ITdsServerHelper.GetViews(
            GlobalState      owner
            ,   ExecutionOptions executionOptions
            ,   SqlExecutionStep sqlExecutionStep
            ,   string databaseName)
        {
            // Views are listed by ListViews, which is not named after the interface member.
            return ListViews(owner, executionOptions, sqlExecutionStep, databaseName);
        }

        IAsyncEnumerable<TdsServerDatabaseUser> ITdsServerHelper.GetDatabaseUsers(
            GlobalState      owner
            ,   ExecutionOptions executionOptions
            ,   SqlExecutionStep sqlExecutionStep
            ,   string databaseName)
        {
            return GetDatabaseUsers(owner, executionOptions, sqlExecutionStep, databaseName);
        }

        string ITdsServerHelper.GetRequestId(
                GlobalState      owner
            ,   ExecutionOptions executionOptions
            ,   SqlExecutionStep sqlExecutionStep
            ,   Guid connectionId)
        {
            return GetRequestId(owner, executionOptions, sqlExecutionStep, connectionId);
        }

        /// <summary>
        /// The result depends only on connectionId: "TDS." followed by the Guid in its default
        /// hyphenated 36-character form. That makes 40 characters, well inside the 128-character
        /// initial capacity, and the same connection always gets the same request id.
        /// </summary>
        protected string GetRequestId
            (
                GlobalState      owner
            ,   ExecutionOptions executionOptions
            ,   SqlExecutionStep sqlExecutionStep
            ,   Guid connectionId)
        {
            var sb = new StringBuilder(128);
            sb.Append("TDS.");
            sb.Append(connectionId);
            return sb.ToString();
        }

        string? ITdsServerHelper.GetUserName(
            GlobalState      owner
            ,   ExecutionOptions executionOptions
            ,   SqlExecutionStep sqlExecutionStep
            ,  bool             throwIfNotAuthenticated)
        {
            return GetUserName(owner, executionOptions, sqlExecutionStep, throwIfNotAuthenticated);
        }

        string? ITdsServerHelper.GetPoolIdentityId(
                GlobalState      owner
            ,   ExecutionOptions executionOptions
            ,   SqlExecutionStep sqlExecutionStep
            ,   bool             throwIfNotAuthenticated)
        {
            return GetPoolIdentityId(owner, executionOptions, sqlExecutionStep, throwIfNotAuthenticated);
        }

        /// <summary>
        /// Writes a customer-service message first to the trace at Warning level, with its code,
        /// container, natural key, provider, client, application, SQL and parameters. It then
        /// writes the message to central logging. Exceptions from either step are traced at Info
        /// level and never propagate to the caller.
        /// </summary>
        private static void RegisterExceptionMessage(
            GlobalState                  owner
        ,   ExecutionOptions             executionOptions
        ,   SqlExecutionStep?            sqlExecutionStep
        ,   DataContextBase?             dataContext
        ,   IProviderManager?            manager
        ,   CustomerServiceLoggingMessage? customerServiceLoggingMessage)
        {
            try
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Error code: {customerServiceLoggingMessage.MessageCode}, Data Container ID: {customerServiceLoggingMessage.DataContainerId}, Natural Key: {customerServiceLoggingMessage.LastNK}, provider: {customerServiceLoggingMessage.ProviderName}, client ID: {customerServiceLoggingMessage.ClientId}, application: {customerServiceLoggingMessage.ApplicationNameVersion}, SQL: {customerServiceLoggingMessage.SqlStatement}, parameters: {customerServiceLoggingMessage.Parameters}",
                    "itgentsr009", LoggingLevel.Warning, tags: LoggingTags.UniversalSqlServerTags);

                // The inner try separates a failure of the central logging write (itgentsr011)
                // from a failure of the first trace line (itgentsr012). A false result, rather
                // than an exception, is reported as itgentsr010.
                try
                {
                    bool loggingResult =
                        Draritix.Data.Error.WriteMessageToCentralLoggingInternal(owner, executionOptions, sqlExecutionStep, dataContext,
                            manager, customerServiceLoggingMessage);
                    if (!loggingResult)
                    {
                        DraritixTrace.WriteLine(owner, executionOptions,
                            "Message not logged.",
                            "itgentsr010", LoggingLevel.Info, tags: LoggingTags.UniversalSqlServerTags);
                    }
                }
                catch (System.Exception e1)
                {
                    DraritixTrace.WriteLine(owner, executionOptions,
                        $"Could not register unlogged message due to {e1}.",
                        "itgentsr011", LoggingLevel.Info, tags: LoggingTags.UniversalSqlServerTags);
                }
            }
            catch (System.Exception e)
            {
                DraritixTrace.WriteLine(owner, executionOptions,
                    $"Could not register unlogged message due to {e}.",
                    "itgentsr012", LoggingLevel.Info, tags: LoggingTags.UniversalSqlServerTags);
            }
        }

        /// <summary>
        /// Registers an error for application logging purposes.
        /// </summary>
        void ITdsServerHelper.RegisterError(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IProviderManager? manager,
            ErrorToken error,
            System.Exception? originalException)
        {
            // The interface entry point passes all arguments unchanged to HandleError.
            HandleError(owner, executionOptions, manager, error, originalException);
        }

        /// <summary>
        /// Turns a TDS ErrorToken into a Draritix exception. It chooses a message code from the
        /// error number, picks the exception type by severity, attaches connection context to the
        /// exception's Data, and hands it to an unexpected-exception handler.
        /// </summary>
        private void HandleError(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IProviderManager? manager,
            ErrorToken error,
            System.Exception? originalException)
        {
            // Only error numbers 49000 through 49013 have their own codes. Any other number gives
            // null, so the default code for the severity band is used below.
            string? messageCode = error.Number switch
            {
                49000 => "itgentsr062",
                49001 => "itgentsr063",
                49002 => "itgentsr064",
                49003 => "itgentsr065",
                49004 => "itgentsr066",
                49005 => "itgentsr067",
                49006 => "itgentsr068",
                49007 => "itgentsr069",
                49008 => "itgentsr235",
                49009 => "itgentsr070",
                49010 => "itgentsr236",
                49011 => "itgentsr144",
                49012 => "itgentsr145",
                49013 => "itgentsr146",
                _ => null
            };

            // A supplied originalException is used as is, and the severity switch is skipped.
            // Otherwise severity 0–10 gives ValidationException, 11–16 gives DraritixSqlException,
            // 17–24 gives DraritixSystemException, and anything else gives DraritixSystemException
            // with code itgentsr057. For example, severity 14 with number 49002 yields
            // DraritixSqlException code itgentsr064, and severity 14 with number 50000 yields
            // itgentsr060.
            var raisingException = originalException ?? error.Severity switch
            {
                0 or 1 or 2 or 3 or 4 or 5 or 6 or 7 or 8 or 9 or 10 => new ValidationException(owner,
                    executionOptions, messageCode ?? "itgentsr059", error.Message,
                    innerException: originalException),
                11 or 12 or 13 or 14 or 15 or 16 => new DraritixSqlException(owner, executionOptions, messageCode ?? "itgentsr060",
                    error.Message,
                    innerException: originalException),
                17 or 18 or 19 or 20 or 21 or 22 or 23 or 24 => new DraritixSystemException(owner,
                    executionOptions, messageCode ?? "itgentsr058", error.Message,
                    innerException: originalException),
                _ => new DraritixSystemException(owner, executionOptions, messageCode ?? "itgentsr057", error.Message,
                    innerException: originalException)
            };

            // These entries go on whichever exception was chosen, so a caller-supplied
            // originalException has its own Data dictionary extended. The keys carry the
            // statement, server, error number and the connection statistics for later reporting.
            raisingException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-sql-statement",
                error.SqlStatement);
            raisingException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-host-name",
                error.ServerName);
            raisingException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-error-number",
                error.Number);
            raisingException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-user-name",
                ServerConnectionStatistics.UserName);
            raisingException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-client-host-name",
                ServerConnectionStatistics.ClientHostname);
            raisingException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-version",
                ServerConnectionStatistics.TdsVersion);
            raisingException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-tls",
                ServerConnectionStatistics.TlsConfigured);
            raisingException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-database-name",
                ServerConnectionStatistics.DatabaseName);
            raisingException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-database-server-name",
                ServerConnectionStatistics.DatabaseServerName);
            raisingException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-app-name",
                ServerConnectionStatistics.AppName);
            raisingException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-tds-library-name",
                ServerConnectionStatistics.LibraryName);

            // A provider manager, when given, handles the exception. Otherwise the global
            // Draritix.Data.Error handler is called with null for both of its context arguments.
            // HandleError itself returns normally unless that handler throws.
            if (manager != null)
            {
                manager.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    raisingException);
            }
            else
            {
                Draritix.Data.Error.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    null,
                    raisingException);
            }
        }

        /// <summary>
        /// Explicit PrimaryKeyField or CompositePrimaryKeyFields win, and both are returned as they
        /// stand if either is set. Otherwise the first unique key flagged IsPrimaryKey with Kind
        /// Key is used.
        /// </summary>
        private static (
            string?   PrimaryKeyField,
            string[]? CompositePrimaryKeyFields
        ) GetPrimaryKey(ObjectDefinition definition)
        {
            if (!string.IsNullOrEmpty(definition.PrimaryKeyField)
                || definition.CompositePrimaryKeyFields is { Length: > 0 })
            {
                return (definition.PrimaryKeyField, definition.CompositePrimaryKeyFields);
            }

            var primaryKey = definition.UniqueKeys?.FirstOrDefault(k =>
                k.IsPrimaryKey && k.Kind == UniqueKeyKind.Key);

            // One column goes to PrimaryKeyField and several go to the composite array. For
            // example, a key on ["A","B"] gives (null, ["A","B"]). A key with zero columns gives
            // (null, an empty array), and no matching key gives (null, null).
            return primaryKey is null
                ? (null, null)
                : primaryKey.ColumnNames.Count == 1
                    ? (primaryKey.ColumnNames[0], null)
                    : (null, primaryKey.ColumnNames.ToArray());
        }


        /// <summary>
        /// Lists alternate keys: unique keys of Kind Key that are not flagged primary and whose
        /// column list differs from the primary key.
        /// </summary>
        private static IReadOnlyList<TdsServerKey> GetKeys
        (
            ObjectDefinition definition
        ,   string?          primaryKeyField
        ,   string[]?        compositePrimaryKeyFields
        )
        {
            // A non-empty composite list takes precedence over the single field, so passing both
            // compares against the composite columns only.
            IReadOnlyList<string> primaryKeyColumns =
                compositePrimaryKeyFields is { Length: > 0 } ? compositePrimaryKeyFields :
                !string.IsNullOrEmpty(primaryKeyField) ? [primaryKeyField] : [];

            // Columns are compared in order and ignoring case. With primary key ["Id"], a unique
            // key on ["ID"] is dropped, while keys on ["Code"] or ["Id","Code"] are kept. A null
            // UniqueKeys gives an empty list.
            return (definition.UniqueKeys ?? Array.Empty<UniqueKeyDefinition>())
                .Where(k => k.Kind == UniqueKeyKind.Key)
                .Where(k => !k.IsPrimaryKey)
                .Where(k => !k.ColumnNames.SequenceEqual(primaryKeyColumns, StringComparer.OrdinalIgnoreCase))
                .Select(k => new TdsServerKey(
                    k.Name,
                    k.ColumnNames,
                    k.Guarantee))
                .ToList();
        }

        /// <summary>
        /// Resolves each foreign key of Kind Key to the single table it references, via a lookup
        /// keyed by upper-case schema and table names. Foreign keys whose target cannot be resolved
        /// to exactly one table are skipped without any trace.
        /// </summary>
        private static IReadOnlyList<TdsServerForeignKey> GetForeignKeys
        (
            ObjectDefinition definition
        ,   ILookup<(string NormalizedSchemaName, string NormalizedTableName), (string SchemaName, string TableName)> tablesByDataContainerName
        )
        {
            var result = new List<TdsServerForeignKey>();
            foreach (var foreignKey in definition.ForeignKeys ?? Array.Empty<ForeignKeyDefinition>())
            {
                if (foreignKey.Kind != ForeignKeyKind.Key)
                {
                    continue;
                }

                // The referenced schema falls back to the defining object's schema, and then to an
                // empty string. Upper-casing with the invariant culture matches the normalized
                // keys of the lookup. For example, "sales"/"orders" is looked up as
                // ("SALES","ORDERS").
                var normalizedReferencedSchemaName = (foreignKey.ReferencedSchemaName ?? definition.SchemaName ?? string.Empty).ToUpperInvariant();
                // Take(2) is enough to tell a unique match from an ambiguous one without
                // enumerating the whole group.
                var referencedTables = tablesByDataContainerName[(normalizedReferencedSchemaName, foreignKey.ReferencedTableName.ToUpperInvariant())]
                    .Take(2)
                    .ToList();

                // Zero matches, or two tables that normalize to the same key, produce no foreign
                // key at all.
                if (referencedTables.Count != 1)
                {
                    continue;
                }

                // The schema and table names are taken from the lookup entry, not from the raw
                // referenced names, so the reported casing matches the table listing.
                result.Add(new TdsServerForeignKey(
                    foreignKey.Name,
                    foreignKey.ColumnNames,
                    referencedTables[0].SchemaName,
                    referencedTables[0].TableName,
                    foreignKey.ReferencedColumnNames,
                    foreignKey.Guarantee));
            }

            return result;
        }

        /// <summary>
        /// A table-like object is selectable only when CanSelect is true and TableType is exactly
        /// "table", or exactly "tablefunction" with usable arguments. Every other TableType, "view"
        /// included, returns false.
        /// </summary>
        private bool CanSelectTable(GlobalState owner, ExecutionOptions executionOptions,
            ObjectDefinition objectDefinition)
        {
            if (!objectDefinition.CanSelect)
            {
                return false;
            }

            if (objectDefinition.TableType == "table")
            {
                return true;
            }

            // A table function qualifies when it has no parameter list, or when every parameter is
            // optional or has a default. A required parameter whose DefaultValue is null makes it
            // unselectable.
            if (objectDefinition.TableType == "tablefunction" &&
                (objectDefinition.TableFunctionParameters is null
                || objectDefinition.TableFunctionParameters.All(f => !f.IsPresenceRequired ||
                                                                     f.DefaultValue is not null)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True only when CanSelect is set and TableType equals "view" exactly, case-sensitively.
        /// </summary>
        private bool CanSelectView(GlobalState owner, ExecutionOptions executionOptions,
            ObjectDefinition objectDefinition)
        {
            if (!objectDefinition.CanSelect)
            {
                return false;
            }

            if (objectDefinition.TableType == "view")
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True for a "tablefunction" with a non-null parameter list in which at least one
        /// parameter has IsPresenceRequired set, whether or not it has a default. A required
        /// parameter that has a default therefore counts here while still allowing CanSelectTable
        /// to return true.
        /// </summary>
        private bool HasRequiredTableFunctionParameters(GlobalState owner, ExecutionOptions executionOptions,
            ObjectDefinition objectDefinition)
        {
            if (objectDefinition.TableType == "tablefunction" &&
                objectDefinition.TableFunctionParameters is not null
                && objectDefinition.TableFunctionParameters.Any(f => f.IsPresenceRequired ||
                                                                     f.IsPresenceRequired && f.DefaultValue is null))
            {
                return true;
            }

            return false;
        }
    }
}
