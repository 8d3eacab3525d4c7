/*
 * Reads PostgreSQL column metadata, sets up each pooled physical session, routes server messages
 * and classifies driver exceptions. GetObjectMetadata queries information_schema.columns for each
 * specification and turns the rows into cached object definitions. OnAfterPooledConnectionLogin
 * attaches the Notice and Notification handlers, then sets DATESTYLE and
 * standard_conforming_strings and checks the latter; OnBeforeClose detaches the handlers. Both
 * read NotificationsEnabled and NoticesEnabled to decide. The handlers feed
 * RegisterDatabaseMessage with provider-wide state, while the exception hooks decide about lost
 * logons, logon failures and retries.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers;

using Npgsql;

namespace Draritix.Data.Providers.PostgreSql;

/// <summary>
/// Provider for PostgreSQL databases.
/// </summary>
public partial class PostgreSqlProvider : AnsiSqlProviderBase
{
	/// <summary>
	/// Retrieve the metadata of a single container.
	/// </summary>
	/// <param name="owner">Thread owner.</param>
	/// <param name="executionOptions">Execution options to stay in control.</param>
	/// <param name="sqlExecutionStep">Step generating SQL statements to receive database messages in.</param>
	/// <param name="connection">Database connection to the provider.</param>
	/// <param name="objectSpecifications">Object specifications of column.</param>
	/// <param name="raiseErrorIfNotFound">If false, return value is truncated if column is not found.</param>
	/// <returns>Metadata of that container.</returns>
	protected override DataContainerColumnMetadata GetObjectMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Connection connection, IEnumerable<ObjectSpecification> objectSpecifications, bool raiseErrorIfNotFound)
	{
		// A null specification list is an error. A null connection is not an error and yields an
		// empty result.
		if (objectSpecifications == null)
		{
			throw new DraritixSystemException(owner, executionOptions,
				"itgenpsr030",
				"Missing object specifications.");
		}

		// Collects one entry per table found, keyed by its full qualified name.
		var result = new DataContainerColumnMetadata();

		// Without a connection the loop is skipped and an empty result is returned, even when
		// raiseErrorIfNotFound is true.
		if (connection != null)
		{
			foreach (var objectSpecification in objectSpecifications)
			{
				// An empty name part gets neither a parameter nor a filter. For example, a
				// specification with only a table name matches that table in every catalog and
				// schema.
				var (catalog, schema, table) = SplitObjectName(owner, executionOptions, objectSpecification);

				var sqlParameterList = new ParameterList();

				// Parameters are added under the same non-empty tests as the where conditions
				// built below, so each :name placeholder in the SQL has a matching parameter.
				if (!string.IsNullOrEmpty(catalog))
				{
					// The value passes through EnsureCompatibleNameCase because the where
					// conditions compare it with the stored catalog names by plain equality.
					sqlParameterList.Add(owner, executionOptions, "catalog_name", "string", EnsureCompatibleNameCase(catalog), null, false, false);
				}

				if (!string.IsNullOrEmpty(schema))
				{
					sqlParameterList.Add(owner, executionOptions, "schema_name", "string", EnsureCompatibleNameCase(schema), null, false, false);
				}

				if (!string.IsNullOrEmpty(table))
				{
					sqlParameterList.Add(owner, executionOptions, "table_name", "string", EnsureCompatibleNameCase(table), null, false, false);
				}

				var sbSql = new StringBuilder(640);

				sbSql.AppendLine("select /* itgenpsr037 */ cln.table_catalog");
				sbSql.AppendLine(",      cln.table_schema");
				sbSql.AppendLine(",      cln.table_name");
				sbSql.AppendLine(",      cln.column_name");
				sbSql.AppendLine(",      cln.ordinal_position");
				sbSql.AppendLine(",      cln.is_nullable");
				sbSql.AppendLine(",      cln.udt_name data_type"); // data_type is too generic.
				sbSql.AppendLine(",      cln.character_maximum_length");
				sbSql.AppendLine(",      cln.numeric_precision");
				sbSql.AppendLine(",      cln.numeric_scale");
				sbSql.AppendLine(",      cln.is_updatable");
				sbSql.AppendLine("from   information_schema.columns cln");
				// The always-true condition lets each optional filter start with "and", whichever
				// parts are present.
				sbSql.AppendLine("where  1=1");

				if (!string.IsNullOrEmpty(catalog))
				{
					sbSql.AppendLine("and    cln.table_catalog = coalesce(:catalog_name, cln.table_catalog)");
				}

				if (!string.IsNullOrEmpty(schema))
				{
					sbSql.AppendLine("and    cln.table_schema = coalesce(:schema_name, cln.table_schema)");
				}

				if (!string.IsNullOrEmpty(table))
				{
					sbSql.AppendLine("and    cln.table_name = coalesce(:table_name, cln.table_name)");
				}

				var sql = sbSql.ToString();

				// Runs the built query with the collected parameters and returns its rows and
				// field list.
				var columnDefinitions = RetrieveSimpleResultSet(owner, executionOptions, sqlExecutionStep, connection, sql, sqlParameterList, "information_schema.columns");

				// Positions are resolved once by column name and reused for every row. The lookup
				// for "data_type" depends on the alias given to udt_name in the select list.
				var columnPositionCatalog = columnDefinitions.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "table_catalog");
				var columnPositionSchema = columnDefinitions.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "table_schema");
				var columnPositionTable = columnDefinitions.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "table_name");
				var columnPositionColumn = columnDefinitions.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "column_name");
				var columnPositionColumnOrder = columnDefinitions.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "ordinal_position");
				var columnPositionNullable = columnDefinitions.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "is_nullable");
				var columnPositionDataType = columnDefinitions.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "data_type");
				var columnPositionCharLength = columnDefinitions.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "character_maximum_length");
				var columnPositionPrecision = columnDefinitions.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "numeric_precision");
				var columnPositionScale = columnDefinitions.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "numeric_scale");
				var columnPositionUpdatable = columnDefinitions.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "is_updatable");

				// Positions are assigned from this zero-based counter in the order the rows are
				// read.
				var positionInTable = 0;
				ObjectDefinition currentObjectDefinition = null;

				// An empty result set means nothing matched, and control goes to the
				// raiseErrorIfNotFound branch.
				if (columnDefinitions.Data.Count > 0)
				{
					// The first row's catalog, schema and table name the single definition that
					// every row of this result is attached to.
					var firstRow = columnDefinitions.Data[0];
					var catalogName = DataBasicUtility.ConvertToString(owner, executionOptions, firstRow[columnPositionCatalog]);
					var schemaName = DataBasicUtility.ConvertToString(owner, executionOptions, firstRow[columnPositionSchema]);
					var tableName = DataBasicUtility.ConvertToString(owner, executionOptions, firstRow[columnPositionTable]);

					// Collect columns of a single table in a single definition. The lock is held for the metadata lookup, creation and registration of this table.
					using (KeyedLock.Enter($"pg-retrieve-metadata-{catalogName}.{schemaName}.{tableName}"))
					{
						// Looks the table up in the shared container metadata by its three names.
						// The keyed lock keeps concurrent callers for the same table from each
						// creating and registering their own definition.
						currentObjectDefinition ??= GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection).GetObjectDefinitionByObjectSpecification(owner, executionOptions, sqlExecutionStep, new ObjectSpecification(catalogName, schemaName, tableName));

						if (currentObjectDefinition == null)
						{
							// Builds a table definition whose call-safe name comes from the
							// requested specification. It uses the GenericProvider static averages
							// for latency and throughput.
							currentObjectDefinition = new ObjectDefinition(
								owner,
								executionOptions,
								catalogName,
								schemaName,
								tableName,
								"table",
								null,
								GetCallSafeTableName(owner, executionOptions, sqlExecutionStep, objectSpecification, false),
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
								GenericProvider.STATIC_AVG_LATENCY_MS,
								GenericProvider.STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
								GenericProvider.STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
								GenericProvider.STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
								null,
								null,
								null,
								true,
								null,
								null,
								null,
								null,
								null);

							// Avoid rebuilding metadata the next time.
							GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep).Add(owner, executionOptions, sqlExecutionStep, currentObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), currentObjectDefinition);
						}

						// Cached and newly created definitions alike go into the result, so the
						// caller sees the table even when it was already known.
						result.AddSafe(owner, executionOptions, currentObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep), currentObjectDefinition);

						foreach (var row in columnDefinitions.Data)
						{
							var columnName = DataBasicUtility.ConvertToString(owner, executionOptions, row[columnPositionColumn]);
							var columnDatabaseDataType = DataBasicUtility.ConvertToString(owner, executionOptions, row[columnPositionDataType]);
							// The lower-cased type name drives the mapping and is stored on the
							// column. The unchanged text is kept in OriginalDatabaseDataType.
							var columnDatabaseDataTypeLowerCase = columnDatabaseDataType?.ToLower();

							try
							{
								// Character length, precision (used as the sub type) and scale are
								// read per row. The last two are nullable shorts.
								var charLength = DataUtility.ConvertToInt32(owner, executionOptions, row[columnPositionCharLength]);
								var subType = DataUtility.ConvertToShort(owner, executionOptions, row[columnPositionPrecision]);
								var scale = DataUtility.ConvertToShort(owner, executionOptions, row[columnPositionScale]);

								string columnDotnetDataType;

								if (!string.IsNullOrEmpty(columnDatabaseDataTypeLowerCase))
								{
									// Maps the PostgreSQL type name, together with its character
									// length, to a .NET type name.
									columnDotnetDataType = DotnetDataType.DatabaseDataTypeToDotnetDataType(owner, executionOptions, columnDatabaseDataTypeLowerCase, charLength, false);

									// Floating-point columns drop precision and scale, so they
									// carry neither even where the catalog reports a precision.
									if (DotnetDataType.IsFloatingPointDataType(columnDotnetDataType))
									{
										subType = null;
										scale = null;
									}
								}
								else
								{
									// A missing type name still produces a column, but with no
									// .NET type.
									columnDotnetDataType = null;
								}

								// Any column mapped to "string" is nullable whatever is_nullable
								// says. Other columns are nullable only when is_nullable is
								// exactly "YES", which is case-sensitive.
								var nullable = columnDotnetDataType == "string" || DataBasicUtility.ConvertToString(owner, executionOptions, row[columnPositionNullable]) == "YES";
								// The same is_updatable value is passed twice to the column
								// constructor.
								var updatable = DataBasicUtility.ConvertToString(owner, executionOptions, row[columnPositionUpdatable]) == "YES";

								// AddOrComplete is used because a cached definition may already
								// hold fields for this table.
								currentObjectDefinition.GetFields(owner, executionOptions, sqlExecutionStep).AddOrComplete(owner, executionOptions, new DatabaseColumn(owner, executionOptions, positionInTable++, columnName, columnDotnetDataType, columnDatabaseDataTypeLowerCase, charLength, false, null, null, null, subType, scale, null, null, null, null, null, null, nullable, false, updatable, updatable, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Right, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null) { OriginalDatabaseDataType = columnDatabaseDataType });
							}
							catch (Exception ex)
							{
								// Attaches the column and table names to the exception before the
								// plain throw rethrows it with its stack intact. The natural key
								// has the form table.column, for example "orders.id".
								ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-postgresql-columns-column-name", columnName, false);
								ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-postgresql-columns-table-name", tableName, false);
								ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-postgresql-columns-schema-name", schemaName, false);
								ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-postgresql-columns-catalog-name", catalogName, false);
								ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-natural-key", tableName + "." + columnName, false);

								throw;
							}
						}
					}
				}
				else if (raiseErrorIfNotFound)
				{
					// Reached only when no row matched. Without raiseErrorIfNotFound the
					// specification silently contributes nothing to the result.
					var fullQualifiedName = objectSpecification.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

					throw new DraritixSystemException(owner, executionOptions,
						"itgenpsr060",
						$"The columns of the table '{fullQualifiedName}' could not be determined.",
						$"Please make sure that a table with exactly this name exists.",
						null,
						fullQualifiedName);
				}
			}
		}

		return result;
	}

	/// <summary>
	/// Invoked directly after login of a pooled physical connection before being used by query requests.
	/// </summary>
	/// <param name="owner">Thread owner.</param>
	/// <param name="executionOptions">Execution options to stay in control.</param>
	/// <param name="sqlExecutionStep">Step generating SQL statements to receive database messages in.</param>
	/// <param name="connection">Database connection containing the session.</param>
	/// <returns>True if login is completely handled by this method, false if to perform normal login afterwards. Never false for pooled sessions.</returns>
	public override bool OnAfterPooledConnectionLogin(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection)
	{
		// The base login step must succeed first. If it returns false, none of the PostgreSQL
		// session setup runs.
		if (!base.OnAfterPooledConnectionLogin(owner, executionOptions, sqlExecutionStep, connection))
		{
			return false;
		}

		// A null native connection skips the handlers and all session settings, yet the method
		// still returns true.
		var dbConn = GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, connection);

		if (dbConn != null)
		{
			// PostgreSQL has two different mechanisms for messages: NpgsqlConnection.Notification is about events and NpgsqlConnection.Notice is about warnings and the like.

			if (dbConn is NpgsqlConnection pgConn)
			{
				// Handlers are attached per physical connection only when enabled. OnBeforeClose
				// reads the same flags to detach them.
				if (NotificationsEnabled)
				{
					DraritixTrace.WriteLine(owner, executionOptions, $"Register PostgreSQL notification handler.", "itgenpsr072");
					pgConn.Notification += OnNotification;
				}
				else
				{
					DraritixTrace.WriteLine(owner, executionOptions, $"Notification PostgreSQL handler is not used.", "itgenpsr073");
				}

				if (NoticesEnabled)
				{
					DraritixTrace.WriteLine(owner, executionOptions, $"Register PostgreSQL notice handler.", "itgenpsr116");
					pgConn.Notice += OnNotice;
				}
				else
				{
					DraritixTrace.WriteLine(owner, executionOptions, $"Notice PostgreSQL handler is not used.", "itgenpsr117");
				}
			}
			else
			{
				// A native connection of another type gets no message handlers but still receives
				// the session settings below.
				DraritixTrace.WriteLine(owner, executionOptions, $"Notification PostgreSQL handling is not available.", "itgenpsr074", LoggingLevel.Warning);
			}

			// DATESTYLE ISO makes the session format and read dates in ISO style. Each setting
			// runs inside its own session IO step, and a failure marks the step failed with the
			// messages and a code, then rethrows so the login fails.
			using (var sql = dbConn.CreateCommand())
			{
				sql.CommandText = $"SET /* itgenpsr175 */ DATESTYLE TO ISO";

				using (var databaseStep = BeginSessionIO(owner, executionOptions, sqlExecutionStep, "READ", sql.CommandText, null, null, "Session environment", null, null, null))
				{
					try
					{
						sql.ExecuteNonQuery();
					}
					catch (Exception ex)
					{
						databaseStep.Complete(owner, executionOptions, false, ex.GetAllMessages(owner, executionOptions), ex.GetMessageCode(owner, executionOptions, "itgenpsr175"), 0);

						throw;
					}

					// SET returns no rows, so the step completes with a row count of 0.
					databaseStep.Complete(owner, executionOptions, true, null, null, 0);
				}
			}

			using (var sql = dbConn.CreateCommand())
			{
				// Treat backslashes in string literals as plain text.
				sql.CommandText = $"SET /* itgenpsr176 */ standard_conforming_strings = on";

				using (var databaseStep = BeginSessionIO(owner, executionOptions, sqlExecutionStep, "READ", sql.CommandText, null, null, "Session environment", null, null, null))
				{
					try
					{
						sql.ExecuteNonQuery();
					}
					catch (Exception ex)
					{
						databaseStep.Complete(owner, executionOptions, false, ex.GetAllMessages(owner, executionOptions), ex.GetMessageCode(owner, executionOptions, "itgenpsr176"), 0);

						throw;
					}

					databaseStep.Complete(owner, executionOptions, true, null, null, 0);
				}
			}

			// Verify that the session actually interprets backslash escapes as plain text.
			using (var sql = dbConn.CreateCommand())
			{
				// SHOW returns the current setting as a single text value, which ExecuteScalar
				// reads.
				sql.CommandText = $"SHOW /* itgenpsr177 */ standard_conforming_strings";

				string actualValue;

				using (var databaseStep = BeginSessionIO(owner, executionOptions, sqlExecutionStep, "READ", sql.CommandText, null, null, "Session environment", null, null, null))
				{
					try
					{
						actualValue = DataBasicUtility.ConvertToString(owner, executionOptions, sql.ExecuteScalar());
					}
					catch (Exception ex)
					{
						databaseStep.Complete(owner, executionOptions, false, ex.GetAllMessages(owner, executionOptions), ex.GetMessageCode(owner, executionOptions, "itgenpsr177"), 0);

						throw;
					}

					// The step is recorded as successful with one row before the value is checked,
					// so a wrong value still leaves a successful step behind.
					databaseStep.Complete(owner, executionOptions, true, null, null, 1);

					// Any value other than "on", ignoring case and including null, rejects the
					// session. The translated message shows the actual value.
					if (!string.Equals(actualValue, "on", StringComparison.OrdinalIgnoreCase))
					{
						throw new ValidationException(owner, executionOptions,
							"itgenpsr174",
							StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_psr174_msg_par1"), actualValue),
							Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_psr174_hint"));
					}
				}
			}
		}

		return true;
	}

	// https://www.postgresql.org/docs/current/plpgsql-errors-and-messages.html
	private void OnNotice(object source, NpgsqlNoticeEventArgs e)
	{
		// Events without a notice payload are ignored.
		if (e != null && e.Notice != null)
		{
			var notice = e.Notice;

			// A notice counts as a statement failure when its SQLSTATE is in
			// failedStatementSqlStates. It counts as a privilege skip when the raising routine is
			// in privilegeSkipRoutines.
			var causesStatementFailure = notice.SqlState != null && failedStatementSqlStates.Contains(notice.SqlState);
			var causesFailureAboutTableNotFound = notice.Routine != null && privilegeSkipRoutines.Contains(notice.Routine);

			var causesFailure = causesStatementFailure || causesFailureAboutTableNotFound;

			// Event handlers have no caller context, so tracing and registration use the
			// provider's globalState and DefaultExecutionOptions.
			DraritixTrace.WriteLine(globalState, DefaultExecutionOptions, $"PostgreSQL notice with severity '{notice.Severity}' (invariant '{notice.InvariantSeverity}'), SQLSTATE '{notice.SqlState}', message '{notice.MessageText}', raised by routine '{notice.Routine}' in file '{notice.File}' line '{notice.Line}'. Fails the statement: {causesFailure}.", "itgenpsr219", LoggingLevel.Info, null, null, null, null, null, Name);

			// Either failure condition turns the notice into an Error message; every other notice
			// is registered as Print.
			var note = new DatabaseMessage(globalState, DefaultExecutionOptions, causesFailure ? DatabaseMessageType.Error : DatabaseMessageType.Print, null, notice.SqlState, notice.MessageText);

			RegisterDatabaseMessage(globalState, DefaultExecutionOptions, note);

			// A reported error is raised only when a source is present. When both conditions hold,
			// the statement-failure error takes precedence.
			if (causesStatementFailure && source != null)
			{
				RegisterReportedError(source, "itgenpsr220", $"PostgreSQL warned that the statement did not do what it was asked ({notice.SqlState}): {notice.MessageText}", null);
			}
			else if (causesFailureAboutTableNotFound && source != null)
			{
				// IsNotIgnoredTableName goes along with the privilege error so that table names
				// can be screened against the ignore pattern.
				RegisterReportedError(source, "itgenpsr221", $"PostgreSQL skipped a table because of missing privileges: {notice.MessageText}", IsNotIgnoredTableName);
			}
		}
	}

	private static bool IsNotIgnoredTableName(string tableName)
	{
		// A null name returns false. Any other name returns true unless it matches
		// ignoredTableNameRegex.
		return tableName != null && !ignoredTableNameRegex.IsMatch(tableName);
	}

	/// <summary>
	/// Actions to perform when the physical connection is going to be closed.
	/// </summary>
	/// <param name="owner">Thread owner.</param>
	/// <param name="executionOptions">Execution options to stay in control.</param>
	/// <param name="sqlExecutionStep">Step generating SQL statements to receive database messages in.</param>
	/// <param name="connection">Database connection to the provider (do not open, do not close).</param>
	public override void OnBeforeClose(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection)
	{
		// Base cleanup runs first, then the PostgreSQL handlers are detached.
		base.OnBeforeClose(owner, executionOptions, sqlExecutionStep, connection);

		// The pattern match combines the null check and the type check, so non-Npgsql connections
		// are left untouched.
		if (GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep, connection) is NpgsqlConnection dbConn)
		{
			if (NotificationsEnabled)
			{
				DraritixTrace.WriteLine(owner, executionOptions, $"Unregister PostgreSQL notification handler.", "itgenpsr075");
				dbConn.Notification -= OnNotification;
			}

			if (NoticesEnabled)
			{
				DraritixTrace.WriteLine(owner, executionOptions, $"Unregister PostgreSQL notice handler.", "itgenpsr118");
				dbConn.Notice -= OnNotice;
			}
		}
	}

	private void OnNotification(object sender, NpgsqlNotificationEventArgs e)
	{
		if (e != null)
		{
			// The backend PID goes into the first text slot, followed by the channel and the
			// payload.
			var notification = new DatabaseMessage(globalState, DefaultExecutionOptions, DatabaseMessageType.Print, $"{e.PID}", e.Channel, e.Payload);

			RegisterDatabaseMessage(globalState, DefaultExecutionOptions, notification);
		}
	}

	/// <summary>
	/// Defines whether the exception is caused by a lost application logon situation.
	/// </summary>
	/// <param name="owner">Thread owner.</param>
	/// <param name="executionOptions">Execution options to stay in control.</param>
	/// <param name="ex">Exception to interpret.</param>
	/// <returns></returns>
	protected override bool ExceptionIndicatesLostApplicationLogOn(GlobalState owner, ExecutionOptions executionOptions, Exception ex)
	{
		// Walks the InnerException chain recursively. The result is true as soon as any
		// PostgresException in the chain has a non-empty SQLSTATE listed in
		// lostConnectionSqlStates, and false once the chain ends.
		if (ex is PostgresException pgEx && !string.IsNullOrEmpty(pgEx.SqlState) && lostConnectionSqlStates.Contains(pgEx.SqlState))
		{
			return true;
		}

		return ex.InnerException != null && ExceptionIndicatesLostApplicationLogOn(owner, executionOptions, ex.InnerException);
	}

	/// <summary>
	/// Tries to classify a logon failure as connection error before login has completed.
	/// </summary>
	/// <param name="owner">Thread owner.</param>
	/// <param name="executionOptions">Execution options to stay in control.</param>
	/// <param name="ex">Exception to classify.</param>
	/// <param name="messageCode">When classified, the corresponding message code for metadata.</param>
	/// <param name="messageText">When classified, the client friendly message.</param>
	/// <returns>True when classified.</returns>
	protected override bool TryClassifyLogOnException(GlobalState owner, ExecutionOptions executionOptions, Exception ex, out string messageCode, out string messageText)
	{
		if (ex is PostgresException pgEx)
		{
			// The SQLSTATE is recorded in the exception data for every PostgresException, even one
			// that remains unclassified.
			ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-postgresql-error-code", pgEx.SqlState, false);

			// Two specific SQLSTATE values get their own message codes, each with the driver's
			// message as text. Other states fall through to the base classification.
			switch (pgEx.SqlState)
			{
				case "42501":
					messageCode = "itgenase649";
					messageText = ex.Message;
					return true;
				case "28P01":
					messageCode = "itgenase650";
					messageText = ex.Message;
					return true;
			}
		}
		else if (ex is NpgsqlException && ex.InnerException == null && ex.Message.Contains("No SSL enabled connection", StringComparison.Ordinal))
		{
			messageCode = "itgenase651";
			messageText = ex.Message;
			return true;
		}

		return base.TryClassifyLogOnException(owner, executionOptions, ex, out messageCode, out messageText);
	}

	/// <summary>
	/// Determines if an retry is such that subsequent exceptions should be supressed.
	/// </summary>
	/// <param name="owner">Thread owner.</param>
	/// <param name="executionOptions">Execution options to stay in control.</param>
	/// <param name="sqlExecutionStep">Step generating SQL statements to receive database messages in.</param>
	/// <param name="connection">Connection possibly to be reset.</param>
	/// <param name="ex">Exception received.</param>
	/// <param name="defaultMessageCode">Default message code if not converted.</param>
	/// <param name="convertedException">Exception replaced due to type.</param>
	/// <returns>True when retry should be performed.</returns>
	protected override bool MustRetryOnException(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ref Connection connection, Exception ex, string defaultMessageCode, out Exception convertedException)
	{
		// Retry on I/O errors.
		if (ex.InnerException is System.IO.IOException)
		{
			// The exception is returned unchanged. Only the immediate inner exception is checked
			// for an IOException.
			convertedException = ex;

			return true;
		}

		// Sometimes a NullReferenceException is raised instead of a connection exception.
		if (ex is NullReferenceException)
		{
			// The exception is again returned unchanged and the operation is retried.
			convertedException = ex;

			return true;
		}

		// All other exceptions are left to the base rules, which also supply convertedException.
		return base.MustRetryOnException(owner, executionOptions, sqlExecutionStep, ref connection, ex, defaultMessageCode, out convertedException);
	}

	private static void AddExceptionDetails(GlobalState owner, ExecutionOptions executionOptions, PostgresException ex, ExceptionMessageInfo errorCondition)
	{
		// Adds a translated description of the kind of failure only when the condition defines a
		// key for it.
		if (errorCondition.KindTranslationKey != null)
		{
			ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-kind-request", Helpers.Translations.GetTranslationOfKey(owner, executionOptions, errorCondition.KindTranslationKey), false);
		}

		var userMessageContent = Helpers.Translations.GetTranslationOfKey(owner, executionOptions, errorCondition.UserMessageTranslationKey);
		// Prefixes the schema when present, giving for example "public.orders". Otherwise it uses
		// the bare table name, or an empty string.
		var tableName = !string.IsNullOrEmpty(ex.SchemaName) ? ex.SchemaName + "." + ex.TableName : ex.TableName ?? string.Empty;

		// Table mode needs a table name, and TableAndColumn needs both a table and a column. When
		// a required part is missing, or the mode is unknown, the message is null.
		string userMessage = errorCondition.UserMessageMode switch
		{
			UserMessageFormat.None => userMessageContent,
			UserMessageFormat.Table => string.IsNullOrEmpty(ex.TableName) ? null : StringifyFormat.FormatSafe(userMessageContent, tableName),
			UserMessageFormat.TableAndColumn => string.IsNullOrEmpty(ex.TableName) || string.IsNullOrEmpty(ex.ColumnName) ? null : StringifyFormat.FormatSafe(userMessageContent, tableName, ex.ColumnName),
			_ => null,
		};

		// A null or empty message leaves the exception data unchanged.
		if (!string.IsNullOrEmpty(userMessage))
		{
			ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-user-message", userMessage, false);
		}
	}
}
