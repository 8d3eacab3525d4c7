/*
 * Looks up database metadata and composes the SQL word lists for an ANSI-style provider, splits
 * dotted object names into catalog, schema and object parts, and prepares ADO.NET commands and
 * parameters. Schema lookups go through GetSchema on the native connection, either directly or
 * with a retry in the other identifier casing when the first attempt returns no rows. The
 * vocabulary layers the ANSI SQL words, then the dialect hooks, then the reserved words and data
 * types reported by the driver. CreateCommand takes a pooled connection, logs on again when its
 * native connection is not open, and picks the timeout and transaction that BuildActionCommand and
 * CreateParameter build on.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;

using ArgumentAccess;

using Draritix.Basics;


namespace Draritix.Data;

/// <summary>
/// Provides services to source systems.
/// </summary>
public abstract partial class AnsiSqlProviderBase : GenericConnectionDataProvider, IDdlProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider, IDdlLockProvider, IDdlStreamingProvider, ISlowStatementProbes
{
  #region CasingFallback

  /// <summary>
  /// Retrieves a schema collection from <paramref name="databaseConnection" />, first with one identifier casing of the
  /// restriction values and, when that yields no rows and standardization changed a value, with the other casing.
  ///
  /// Restriction values in mixed case are used as given first; otherwise the values with standardized casing are used
  /// first.
  /// </summary>
  protected DataTable GetSchemaWithIdentifierCasingFallback(
    GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
    DbConnection databaseConnection, string collectionName, string[] restrictionValues)
  {
    // Parallel to restrictionValues, this array holds each value with standardized casing; it
    // becomes either the first attempt or the retry, depending on anyNotStandardized.
    var restrictionValuesOpposite = new string[restrictionValues.Length];

    // anyNotStandardized marks a value in mixed case, which is probably spelled on purpose;
    // anyChanged shows whether a retry could give a different result at all.
    bool anyNotStandardized = false;
    bool anyChanged = false;

    for (int restrictionValueIdx = 0; restrictionValueIdx < restrictionValues.Length; restrictionValueIdx++)
    {
      string restrictionValue = restrictionValues[restrictionValueIdx];

      restrictionValuesOpposite[restrictionValueIdx] =
        GetIdentifierWithStandardizedCasing(owner, executionOptions, restrictionValue);

      if (!String.Equals(restrictionValue, restrictionValuesOpposite[restrictionValueIdx], StringComparison.Ordinal))
      {
        anyChanged = true;
      }

      // A value counts as mixed only when it differs from both its upper and lower invariant
      // forms, so "Orders" is mixed and "ORDERS" or "orders" are not; null values are skipped.
      if (restrictionValue is not null
          && !String.Equals(restrictionValue, restrictionValue.ToUpperInvariant(), StringComparison.Ordinal)
          && !String.Equals(restrictionValue, restrictionValue.ToLowerInvariant(), StringComparison.Ordinal))
      {
        anyNotStandardized = true;
      }
    }

    // Example: ["MyTable"] is mixed, so "MyTable" goes first and the standardized form is the
    // retry. If ["orders"] standardizes to "ORDERS", "ORDERS" goes first and "orders" is the
    // retry.
    string[] restrictionValuesToUse =
      anyNotStandardized
        ? restrictionValues
        : restrictionValuesOpposite;

    string[] restrictionValuesAlternative =
      anyNotStandardized
        ? restrictionValuesOpposite
        : restrictionValues;

    DataTable tableSchema = databaseConnection.GetSchema(collectionName, restrictionValuesToUse);

    // The retry runs only on an empty result and only when standardization changed at least one
    // value; otherwise both attempts would send identical restrictions.
    if (tableSchema.Rows.Count == 0 & anyChanged)
    {
      DraritixTrace.WriteLine(owner, executionOptions,
        $"Schema collection '{collectionName}' holds no rows for '{String.Join(".", restrictionValuesToUse.WhereNotNullOrEmpty())}'; retrying with the other casing '{String.Join(".", restrictionValuesAlternative.WhereNotNullOrEmpty())}'.",
        "itgenase525", LoggingLevel.Debug);

      // The empty first table is disposed before its variable is replaced, because the caller only
      // receives and disposes the returned table.
      tableSchema.Dispose();

      tableSchema = databaseConnection.GetSchema(collectionName, restrictionValuesAlternative);
    }

    return tableSchema;
  }

  /// <summary>
  /// Evaluates <see cref="GenericConnectionDataProvider.OnOpenSqlCheckStatement" /> over the native
  /// <paramref name="databaseConnection" />, or null when that statement is undefined.
  /// </summary>
  /// <remarks>
  /// Used to distinguish "the application is not logged on" - the value of the log on check statement is absent - from
  /// "the application is logged on, but the dictionary still yields nothing" - the value is present, so the native
  /// connection is the thing that is wrong. A statement that can not be run is reported as undefined, since it may
  /// depend on a schema element that is exactly what is missing.
  /// </remarks>
  /// <param name="owner">The engine; drives cancellation.</param>
  /// <param name="executionOptions">The options of the call.</param>
  /// <param name="sqlExecutionStep">The execution step for plan accounting, or null.</param>
  /// <param name="databaseConnection">The open native connection under diagnosis.</param>
  protected (bool IsDefined, string Value) GetApplicationLogOnCheckValue(
    GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
    DbConnection databaseConnection)
  {
    // An empty or null statement means no check is configured, which is reported as (false, null)
    // rather than as a logged-off state.
    string sql = OnOpenSqlCheckStatement;

    if (String.IsNullOrEmpty(sql))
    {
      return (false, null);
    }

    // The outer try turns any failure, including creating the command or the session IO scope,
    // into the undefined result.
    try
    {
      using DbCommand result = databaseConnection.CreateCommand();

      result.CommandText = sql;

      if (CommandTimeoutSec.HasValue)
      {
        result.CommandTimeout = CommandTimeoutSec.Value;
      }

      sqlExecutionStep?.IncrementApiCallsActual(owner, executionOptions);

      using SessionIOScope io = BeginSessionIO(
        owner, executionOptions, sqlExecutionStep,
        "READ", sql, null, null, "Log on check", null);

      object value;

      // The inner catch records the failed call on the IO scope and rethrows, so the outer catch
      // still logs it and reports the value as undefined.
      try
      {
        value = result.ExecuteScalar();
      } catch (Exception exception)
      {
        io.Complete(
          owner, executionOptions,
          false, exception.GetAllMessages(owner, executionOptions),
          exception.GetMessageCode(owner, executionOptions, "itgenase537"), 0L);

        throw;
      }

      // The row count passed to the IO scope is 1 when the scalar holds a value and 0 for null or
      // DBNull.
      io.Complete(
        owner, executionOptions,
        true, null, null,
        value == null || value == DBNull.Value
          ? 0L
          : 1L);

      // A null or DBNull scalar gives (true, null): the statement ran but returned nothing, which
      // callers can tell apart from (false, null).
      return (true, value == null || value == DBNull.Value
        ? null
        : DataBasicUtility.ConvertToString(owner, executionOptions, value));
    } catch (Exception exception)
    {
      // The diagnosis must not mask the failure it explains; when the statement itself can not be run, the value is
      // reported as undefined and the dictionary failure stands.
      DraritixTrace.WriteLine(owner, executionOptions,
        "The application-level log on check statement could not be run for diagnosis: " + exception.Message,
        "itgenase619", LoggingLevel.Debug);

      return (false, null);
    }
  }

  #endregion

  #region Catalog

  /// <inheritdoc />
  protected override HashSet<string> GetReservedWordsInternal(
    GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    // The base list is the fallback both when the provider is closed and when the driver returns
    // no reserved words.
    var baseList = base.GetReservedWordsInternal(owner, executionOptions, sqlExecutionStep);

    if (IsOpened)
    {
      // GetReservedWords may need the manager open, so it is opened here when auto-open is
      // enabled; its out value is discarded.
      if (!Manager.IsOpened && Manager.AutoOpen)
      {
        Manager.Open(owner, executionOptions, sqlExecutionStep, null, false, out _);
      }

      var result = GetReservedWords(owner, executionOptions, sqlExecutionStep, (HashSet<string>)null) ?? baseList;

      return result;
    }

    // With the provider closed, no query is attempted and only the base list is returned.
    DraritixTrace.WriteLine(owner, executionOptions, "Pass-through SQL action not possible since provider not open.",
      "itgenase467", LoggingLevel.Debug);

    return baseList;
  }

  /// <summary>
  /// Additional keywords of the SQL dialect of the provider; null when none.
  /// </summary>
  protected virtual IEnumerable<string> DialectKeywords => null;

  /// <summary>
  /// Additional functions of the SQL dialect of the provider; null when none.
  /// </summary>
  protected virtual IEnumerable<string> DialectFunctions => null;

  /// <summary>
  /// Additional data types of the SQL dialect of the provider; null when none.
  /// </summary>
  protected virtual IEnumerable<string> DialectDataTypes => null;

  /// <summary>
  /// Additional constants of the SQL dialect of the provider; null when none.
  /// </summary>
  protected virtual IEnumerable<string> DialectConstants => null;

  /// <summary>
  /// The SQL syntax of the provider, composed of the ANSI SQL words, the dialect words, and the reserved words and data
  /// types reported by the driver.
  /// </summary>
  protected override SqlVocabulary GetSqlVocabularyInternal(
    GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    // The dialect name falls back to the provider Name when the data source reports no product
    // name.
    var vocabulary = new SqlVocabulary
    {
      Dialect = DataSourceDataSourceProductName ?? Name,

      IsUniversalSql = false,
    };

    // The ANSI SQL word lists form the base layer; dialect words and driver-reported words are
    // only added, never removed.
    vocabulary.Keywords.UnionWith(SqlReservedWords.ReservedKeywords);
    vocabulary.Functions.UnionWith(SqlReservedWords.BuiltinFunctionNames);
    vocabulary.DataTypes.UnionWith(SqlReservedWords.DataTypeNames);
    vocabulary.Constants.UnionWith(SqlReservedWords.SpecialValueNames);

    var dialectKeywords = DialectKeywords;
    var dialectFunctions = DialectFunctions;
    var dialectDataTypes = DialectDataTypes;
    var dialectConstants = DialectConstants;

    if (dialectKeywords != null)
    {
      vocabulary.Keywords.UnionWith(dialectKeywords);
    }

    if (dialectFunctions != null)
    {
      vocabulary.Functions.UnionWith(dialectFunctions);
    }

    if (dialectDataTypes != null)
    {
      vocabulary.DataTypes.UnionWith(dialectDataTypes);
    }

    if (dialectConstants != null)
    {
      vocabulary.Constants.UnionWith(dialectConstants);
    }

    // Reserved words subset.

    var reservedWordsFromDatabase = base.GetReservedWords(owner, executionOptions, sqlExecutionStep);

    // The property pattern matches only a non-null set with at least one entry, so both null and
    // empty driver results leave ReservedWordsReportedByDriver false.
    if (reservedWordsFromDatabase is
      {
        Count: > 0,
      })
    {
      vocabulary.ReservedWordsReportedByDriver = true;

      foreach (var rw in reservedWordsFromDatabase)
      {
        AddVocabularyPhrase(vocabulary.ReservedWords, rw);
        // Each driver reserved word is also added as a keyword, so the keyword list always holds
        // every reserved word.
        AddVocabularyPhrase(vocabulary.Keywords, rw);
      }
    }

    // Only the keys of adoNetDataTypes are used, passed through AddVocabularyPhrase so that a type
    // name with parameters such as "DECIMAL(p,s)" is added as "DECIMAL".
    if (adoNetDataTypes.Count > 0)
    {
      vocabulary.DataTypesReportedByDriver = true;

      foreach (var kvp in adoNetDataTypes)
      {
        AddVocabularyPhrase(vocabulary.DataTypes, kvp.Key);
      }
    }

    // Without a driver list, the ANSI reserved keywords serve as reserved words, so ReservedWords
    // is filled either way.
    if (!vocabulary.ReservedWordsReportedByDriver)
    {
      vocabulary.ReservedWords.UnionWith(SqlReservedWords.ReservedKeywords);
    }

    DraritixTrace.WriteLine(owner, executionOptions,
      $"Composed SQL vocabulary of '{Name}': {vocabulary}. Reserved words from driver: {vocabulary.ReservedWordsReportedByDriver}. Data types from driver: {vocabulary.DataTypesReportedByDriver}.",
      "itgenase521", LoggingLevel.Debug, null, null, null, null, null, Name);

    return vocabulary;
  }

  /// <summary>
  /// Adds the words of a phrase, omitting a parameter list so that functions keep their name form.
  /// </summary>
  private static void AddVocabularyPhrase(HashSet<string> languageElements, string phrase)
  {
    // Null, empty and whitespace-only phrases add nothing.
    if (String.IsNullOrWhiteSpace(phrase))
    {
      return;
    }

    string elementName = phrase;
    // Everything from the first "(" on is dropped, so "VARCHAR(n)" yields "VARCHAR".
    int parenthesisIndex = elementName.IndexOf('(');

    if (parenthesisIndex >= 0)
    {
      elementName = elementName.Substring(0, parenthesisIndex);
    }

    // A phrase of several words adds each word on its own: "DOUBLE PRECISION" yields "DOUBLE" and
    // "PRECISION".
    foreach (string s in elementName.Split(Draritix.Basics.ExtensionMethods.WhiteSpacesArray, StringSplitOptions.RemoveEmptyEntries))
    {
      languageElements.Add(s);
    }
  }

  /// <inheritdoc />
  public override bool IsReservedWord(
    GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string word)
  {
    // The lookup uses the base reserved-word list and DataSourceIdentifierComparer, so matching
    // follows the data source's identifier comparison instead of ordinal equality.
    var reservedWords = base.GetReservedWords(owner, executionOptions, sqlExecutionStep);

    if (reservedWords == null)
      return false;

    return reservedWords.Contains(word, DataSourceIdentifierComparer);
  }

  protected ObjectSpecification SplitObjectName(GlobalState owner, ExecutionOptions executionOptions, string name)
  {
    // Wraps a bare name as the object part only, so any dots in it are split by SplitObjectName
    // into catalog or schema parts.
    return SplitObjectSpecification(owner, executionOptions, new ObjectSpecification(null, null, name));
  }

  /// <summary>
  /// See <see cref="SplitObjectName(GlobalState,ExecutionOptions,String)" />.
  /// </summary>
  protected ObjectSpecification SplitObjectSpecification(
    GlobalState owner, ExecutionOptions executionOptions, ObjectSpecification objectSpecification)
  {
    // The tuple overload does the splitting and unescaping; this overload only packs its result
    // into a new ObjectSpecification.
    var splitted = SplitObjectName(owner, executionOptions, objectSpecification);

    return new ObjectSpecification(splitted.catalogName, splitted.schemaName, splitted.objectName);
  }

  /// <summary>
  /// Split object name. Suitable for:
  /// database.table.column
  /// database.table
  /// schema.databasename
  /// schema.databasename.column
  /// </summary>
  protected (string catalogName, string schemaName, string objectName) SplitObjectName(
    GlobalState owner, ExecutionOptions executionOptions, ObjectSpecification objectSpecification)
  {
    // A null specification is an error, but null or empty parts within it are allowed and pass
    // through.
    if (objectSpecification is null)
      throw new DraritixSystemException(owner, executionOptions, "itgenase086", "Missing object specification.");

    var catalogName = objectSpecification.CatalogName;
    var schemaName = objectSpecification.SchemaName;
    var objectName = objectSpecification.ObjectName;

    // The prefix and postfix lengths are used both by the quote-aware scanner and by the
    // unescaping of each part below.
    int lowerPrefixLength = EscapePrefixText.Length;
    int lowerPostfixLength = EscapePostfixText.Length;

    // Only use when first or last part.

    if (String.IsNullOrEmpty(catalogName) || String.IsNullOrEmpty(schemaName))
    {
      // Splitting happens only when the object name contains the separator and catalog or schema
      // is still empty; a specification with both filled keeps its object name as given.
      if (!String.IsNullOrEmpty(objectName) && objectName.Contains(CompositeIdentifierSeparator))
      {
        // Dotted. Take escape characters into account when one or more are present.

        string[] split;

        // The character scan runs only when both escape markers occur in the name; otherwise a
        // plain split on '.' is used.
        if (objectName.Contains(EscapePrefixText) && objectName.Contains(EscapePostfixText))
        {
          var parts = new List<string>();

          int currentIdx = 0;

          StringBuilder current = new StringBuilder(32);

          bool takeItem = true;
          bool insideSecurelyQuoted = false;
          bool endOfItem = false;

          // The scanner compares single characters, so it requires one-character escape markers
          // and throws for longer ones.
          if (lowerPrefixLength != 1
              || lowerPostfixLength != 1)
          {
            throw new DraritixSystemException(owner, executionOptions,
              "itgenase130", $"Unsupported prefix/postfix length for '{EscapePrefixText}' and '{EscapePostfixText}'.");
          }

          // Example with "[" and "]": "[db].[dbo].[my.table]" gives "db", "dbo" and "my.table".
          // The markers are dropped, and the dot inside the quotes stays part of the name.
          foreach (var c in objectName)
          {
            // Opening and closing markers toggle insideSecurelyQuoted and are not appended; a dot
            // outside quotes ends the current part.
            if (c == EscapePrefixText[0] && !insideSecurelyQuoted)
            {
              takeItem = false;

              insideSecurelyQuoted = true;
            } else if (c == EscapePostfixText[0]
                       && insideSecurelyQuoted)
            {
              takeItem = false;

              insideSecurelyQuoted = false;
            } else if (c == '.'
                       && !insideSecurelyQuoted)
            {
              takeItem = false;

              endOfItem = true;
            } else
            {
              takeItem = true;
            }

            if (takeItem)
            {
              current.Append(c);
            }

            // The last character also closes a part, so the final part is added without a trailing
            // dot.
            if (endOfItem || currentIdx == objectName.Length - 1)
            {
              parts.Add(current.ToString());

              current = new StringBuilder(32);

              endOfItem = false;
            }

            ++currentIdx;
          }

          split = parts.ToArray();
        } else
        {
          // Without escape markers, "a.b.c" splits into three parts; an empty part such as in
          // "a..b" is kept as an empty string.
          split = objectName.Split('.');
        }

        // More than three parts can not map onto catalog, schema and object, so this throws.
        if (split.Length > 3)
        {
          throw new DraritixSystemException(owner, executionOptions,
            "itgenase129", "Can not split the name '" + objectName + "' into at most three elements.");
        }

        // Three parts overwrite all three names. A single part, such as from "[a.b]", leaves all
        // names as they are, and "[a.b]" is unescaped below to "a.b".
        if (split.Length == 3)
        {
          catalogName = split[0];
          schemaName = split[1];
          objectName = split[2];
        } else if (split.Length == 2)
        {
          // For two parts, IsCatalogUsedInFullQualifiedName decides whether the first part is a
          // catalog or a schema, and the other one is set to null.
          if (IsCatalogUsedInFullQualifiedName)
          {
            catalogName = split[0];
            schemaName = null;
          } else
          {
            catalogName = null;
            schemaName = split[0];
          }

          objectName = split[1];
        }
      }
    }

    string unescapedCatalogName;

    // Each part loses one prefix and one postfix only when it both starts and ends with them:
    // "[Orders]" becomes "Orders", while "[Orders" stays as given.
    if (!String.IsNullOrEmpty(catalogName)
        && catalogName.StartsWith(EscapePrefixText)
        && catalogName.EndsWith(EscapePostfixText))
    {
      unescapedCatalogName = catalogName.Substring(
        lowerPrefixLength, catalogName.Length - lowerPrefixLength - lowerPostfixLength);
    } else
    {
      unescapedCatalogName = catalogName;
    }

    string unescapedSchemaName;

    if (!String.IsNullOrEmpty(schemaName)
        && schemaName.StartsWith(EscapePrefixText)
        && schemaName.EndsWith(EscapePostfixText))
    {
      unescapedSchemaName = schemaName.Substring(
        lowerPrefixLength, schemaName.Length - lowerPrefixLength - lowerPostfixLength);
    } else
    {
      unescapedSchemaName = schemaName;
    }

    string unescapedObjectName;

    if (!String.IsNullOrEmpty(objectName)
        && objectName.StartsWith(EscapePrefixText)
        && objectName.EndsWith(EscapePostfixText))
    {
      unescapedObjectName = objectName.Substring(
        lowerPrefixLength, objectName.Length - lowerPrefixLength - lowerPostfixLength);
    } else
    {
      unescapedObjectName = objectName;
    }

    return (unescapedCatalogName, unescapedSchemaName, unescapedObjectName);
  }

  /// <summary>
  /// Replaces the field list of the named object definition with an empty collection; a name that
  /// is not found gives null, so nothing happens.
  /// </summary>
  protected void ClearFieldsCache(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string objectName)
  {
    var objectDefinition = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, objectName);

    objectDefinition?.SetFields(owner, executionOptions, new DatabaseColumnDefinitionCollection());
  }

  /// <summary>
  /// Fills an existing command with the SQL text, the converted parameters and the active
  /// transaction; actionSql is passed by reference so that derived providers can rewrite it.
  /// </summary>
  protected virtual void BuildActionCommand(
    GlobalState owner, ExecutionOptions executionOptions, ref string actionSql, ParameterList parameters, IDbCommand command)
  {
    try
    {
      if (command == null)
        throw new DraritixSystemException(owner, executionOptions,
          "itgenase362", "Missing command.");

      command.CommandText = actionSql;

      if (parameters != null)
      {
        // The same name set goes to each CreateParameter call, so name normalization sees the
        // names already used within this command.
        HashSet<string> existingParameterNames = new HashSet<string>(parameters.Count);

        foreach (var parameter in parameters)
        {
          command.Parameters.Add(
            CreateParameter(
              owner, executionOptions, command, parameter,
              parameter.Name, parameter.Value, existingParameterNames));
        }
      }

      // The command joins the active transaction only while the manager reports one, so it does
      // not run outside a transaction that is in progress.
      if (Manager.IsTransactionActive)
      {
        command.Transaction = ActiveTransaction;
      }
    } catch (Exception exception)
    {
      // On failure the SQL text and the parameter list are attached to the exception data before
      // the rethrow; the original exception and stack trace are kept.
      exception
        .Data
        .AddOrKeepUntyped(
          owner, executionOptions, "draritix-ansi-build-acmd-sql", actionSql);

      exception
        .Data
        .AddOrKeepUntyped(
          owner, executionOptions, "draritix-ansi-build-acmd-parameters", parameters == null ? null : parameters.ToString());

      throw;
    }
  }

  /// <summary>
  /// Null restriction values select the unrestricted GetSchema overload, which returns the whole
  /// collection.
  /// </summary>
  protected virtual DataTable GetDataDictionaryTable(
    GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, 
    IConnection pooledConnection, string collectionName, string[] restrictionValues = null)
  {
    var nativeConnection = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, pooledConnection);

    if (nativeConnection is null)
      throw new DraritixSystemException(owner, executionOptions,
        "itgenase471", "Database connection could not be retrieved.");

    return restrictionValues is null
      ? nativeConnection.GetSchema(collectionName)
      : nativeConnection.GetSchema(collectionName, restrictionValues);
  }

  /// <summary>
  /// The Columns, Tables and Views helpers differ only in the collection name; only Columns passes
  /// restriction values.
  /// </summary>
  protected virtual DataTable GetDataDictionaryColumnsTable(
    GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, 
    IConnection pooledConnection, string[] restrictionValues = null)
  {
    return GetDataDictionaryTable(
      owner, executionOptions, sqlExecutionStep, pooledConnection, "Columns", restrictionValues);
  }

  protected virtual DataTable GetDataDictionaryTablesTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection pooledConnection)
  {
    return GetDataDictionaryTable(
      owner, executionOptions, sqlExecutionStep, pooledConnection, "Tables", null);
  }

  protected virtual DataTable GetDataDictionaryViewsTable(
    GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection pooledConnection)
  {
    return GetDataDictionaryTable(
      owner, executionOptions, sqlExecutionStep, pooledConnection, "Views", null);
  }

  /// <summary>
  /// Builds a command on the native connection behind a pooled connection, logging on again if
  /// needed, then sets cancellation, transaction and timeout.
  /// </summary>
  protected virtual DbCommand CreateCommand(
    GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection pooledConnection, int? statementSpecificTimeoutSec)
  {
    if (pooledConnection is null)
      throw new DraritixSystemException(owner, executionOptions,
        "itgenase052", "No connection.");

    // A connection held by a different managed thread is only reported as a warning; the command
    // is still built.
    if (pooledConnection is Connection contextConnection
        && contextConnection.AcquiredByManagedThreadId != Environment.CurrentManagedThreadId)
    {
      DraritixTrace.WriteLine(
        owner, executionOptions,
        $"A statement is being built on database connection ID #{contextConnection.Id:N0} by thread {Environment.CurrentManagedThreadId:N0}, while the connection is held by thread {contextConnection.AcquiredByManagedThreadId?.ToString("N0") ?? "none"}: {contextConnection.GetLabel(owner, executionOptions, sqlExecutionStep)}",
        "itgenase538", LoggingLevel.Warning, null, null, null, null, null, Name, null, null, DataContainerAlias);
    }

    var nativeConnection = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, pooledConnection);

    // A missing or not-open native connection leads to a new log-on with the current credentials,
    // after which the native connection is fetched again.
    if (nativeConnection is not { State: ConnectionState.Open })
    {
      if (Database is null)
      {
        throw new DraritixSystemException(owner, executionOptions,
          "itgenase475", "Database is missing.");
      }

      PooledConnectionLogin(owner, executionOptions, sqlExecutionStep, pooledConnection,
        new Credentials(owner, executionOptions, GetUserLogOnCode(owner, executionOptions), Password, Database.SourceFileLastModifiedUtc));

      nativeConnection = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, pooledConnection);
    }

    if (nativeConnection == null)
      throw new DraritixSystemException(owner, executionOptions,
        "itgenase439", "Database connection is null.");

    var result = nativeConnection.CreateCommand();

    // The command is registered with DbCommandCancellation, so the owner can cancel it while it
    // runs.
    DbCommandCancellation.Register(owner, executionOptions, result);

    if (ActiveTransaction != null)
    {
      result.Transaction = ActiveTransaction;
    }

    // Timeout order: the statement-specific value wins, then the configured CommandTimeoutSec, and
    // otherwise the driver default stays.
    if (statementSpecificTimeoutSec.HasValue)
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"Using one-time SQL command-specific timeout of {statementSpecificTimeoutSec.Value:N0} sec.",
        "itgenase275", LoggingLevel.Debug);

      result.CommandTimeout = statementSpecificTimeoutSec.Value;
    }
    else if (CommandTimeoutSec.HasValue)
    {
      // isSchemaLoaded serves here only as a flag so that the configured-timeout message is
      // written once per instance.
      if (!isSchemaLoaded)
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"Using configured SQL command-specific timeout of {CommandTimeoutSec.Value:N0} sec for all statements. Message printed only once.",
          "itgenase276", LoggingLevel.Debug);

        isSchemaLoaded = true;
      }

      result.CommandTimeout = CommandTimeoutSec.Value;
    }
    else
    {
      result.CommandTimeout = result.CommandTimeout;
    }

    // The chosen timeout is raised to at least CommandTimeoutSecMinimum. Example: a
    // statement-specific 5 with a minimum of 30 gives 30.
    if (result.CommandTimeout < CommandTimeoutSecMinimum)
    {
      result.CommandTimeout = CommandTimeoutSecMinimum;
    }

    return result;
  }

  /// <summary>
  /// Default parameter create implementation.
  /// </summary>
  ///
  /// <param name="owner">The engine.</param>
  /// <param name="executionOptions">The execution options.</param>
  /// <param name="entityField">Name of the entity field.</param>
  /// <param name="command">       The command.</param>
  /// <param name="counter">       The counter.</param>
  /// <param name="val">           The value.</param>
  /// <param name="parameterPostfix">     The parameterPostfix.</param>
  /// <param name="existingObjectNames">The reserved names.</param>
  /// <returns>An System.Data.IDbDataParameter.</returns>
  protected virtual IDbDataParameter CreateParameter(
    GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn entityField, IDbCommand command, string counter, object val,
    string parameterPostfix, HashSet<string> existingObjectNames)
  {
    // The raw name joins prefix, postfix and counter; with prefix "@", postfix "p" and counter "3"
    // it is "@p3" before normalization.
    var name = SqlPrefixParameter + parameterPostfix + counter;

    var parameter = command.CreateParameter();

    // The value is assigned as given here, while the other overload maps null to DBNull.Value.
    parameter.Value = val;
    parameter.ParameterName = DataUtility.NormalizeParameterName(owner, executionOptions, name, existingObjectNames, SqlPrefixParameter);
    return parameter;
  }

  /// <summary>
  /// Default parameter create implementation.
  /// </summary>
  ///
  /// <param name="owner">The engine.</param>
  /// <param name="executionOptions">The execution options.</param>
  /// <param name="command">The command</param>
  /// <param name="originalParameter">The parameter providing the data type.</param>
  /// <param name="parameterName">The parameter name.</param>
  /// <param name="val">The value.</param>
  /// <param name="existingObjectNames">The reserved names.</param>
  /// <returns>An System.Data.IDbDataParameter.</returns> 
  protected virtual IDbDataParameter CreateParameter(
    GlobalState owner, ExecutionOptions executionOptions, IDbCommand command, Parameter originalParameter,
    string parameterName, object val, HashSet<string> existingObjectNames)
  {
    var parameter = command.CreateParameter();

    // The DbType comes from the parameter's .NET data type and then passes through RewriteDbType,
    // so derived providers can replace types their driver does not accept.
    var dbType = DotnetDataType.GetAdoNetTypeFromDotnetDataType(owner, executionOptions, originalParameter.DotnetDataType);

    dbType = RewriteDbType(owner, executionOptions, dbType);

    parameter.DbType = dbType;

    // A null value becomes DBNull.Value, the value ADO.NET parameters use for SQL NULL.
    if (val == null)
    {
      parameter.Value = DBNull.Value;
    }
    else
    {
      parameter.Value = val;
    }

    parameter.ParameterName = DataUtility.NormalizeParameterName(owner, executionOptions, parameterName, existingObjectNames, SqlPrefixParameter);

    return parameter;
  }

  /// <summary>
  /// Identity mapping; overrides may return a different DbType for a given input.
  /// </summary>
  protected virtual DbType RewriteDbType(GlobalState owner, ExecutionOptions executionOptions, DbType dbType)
  {
    // Can be different in derived classes.

    return dbType;
  }

  /// <summary>
  /// Only the four LIKE-wildcard and case-conversion functions listed first are reported as
  /// supported; every other name returns false.
  /// </summary>
  public override bool Supports(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string function)
  {
    switch (function)
    {
      case "ANSI_SQL_SURROUND_WITH_LIKE_WILDCARD":
      case "ANSI_SQL_POSTFIX_WITH_LIKE_WILDCARD":
      case "ANSI_SQL_LOWER":
      case "ANSI_SQL_UPPER":
        return true;
      // ANSI_SQL_TO_CHARACTER is listed with the default case, so it is reported as unsupported,
      // like any unknown name.
      case "ANSI_SQL_TO_CHARACTER":
      default:
        return false;
    }
  }

  #endregion
}
