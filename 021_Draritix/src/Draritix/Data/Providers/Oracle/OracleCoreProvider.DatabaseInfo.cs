/*
 * Adds the Oracle-specific behaviour to a SQL provider. After statements run, lines buffered in
 * DBMS_OUTPUT are read back in one PL/SQL round trip and passed to the manager line by line.
 * Exceptions are classified for retry, enriched with driver and connection details, or turned into
 * validation errors when a connection cannot be made. Small metadata queries run on the caller's
 * connection through RetrieveSimpleScalar and RetrieveSimpleResultSet to get the session language,
 * container id, version banner and time zone offset. Paging, identifier rules, reserved words and
 * function support are mostly passed on to OracleProviderUtility, falling back to the base class
 * where it has no answer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;

using Draritix.Basics;

using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;

namespace Draritix.Data.Providers.Oracle;

/// <summary>
/// Provider for Oracle.
/// </summary>
public partial class OracleCoreProvider : AnsiSqlProviderBase
{
	/// <summary>
	/// Drains unretrieved dbms_output lines.
	/// </summary>
	protected override void DrainDbmsOutput(
		[NotNull]
        GlobalState owner,
		[NotNull]
        ExecutionOptions executionOptions,
		[NotNull]
        DbConnection connection
	)
	{
		// A connection of any other provider type becomes null here and is skipped by the check
		// below.
		OracleConnection? oracleConnection =
			connection as OracleConnection;

		// A missing or unopened connection returns without logging, because the PL/SQL block below
		// needs an open session.
		if (oracleConnection is null || oracleConnection.State != ConnectionState.Open)
		{
			return;
		}

		// Every failure in the drain is caught by the outer handler and only traced as a warning,
		// including the exception rethrown after a failed execute. A drain problem therefore never
		// reaches the caller.
		try
		{
			using OracleCommand drainCommand =
				oracleConnection.CreateCommand();

			// Reads lines with get_line until the status is nonzero, adding each line plus chr(10)
			// to l_text while the byte total stays within 32767. For example, 30000 bytes already
			// held plus a 5000-byte line gives 35001, which is too many, so a temporary CLOB is
			// created. The held text moves into the CLOB and l_text is set to null. That line and
			// all later lines are then appended to the CLOB.
			drainCommand.CommandText =
				"""
                declare
                                l_line   varchar2(32767);
                                l_status integer;
                                l_text   varchar2(32767 byte);
                                l_lines  clob;
                              begin
                                loop
                                  dbms_output.get_line(l_line, l_status);
                                  exit when l_status != 0;

                                  if l_lines is null and nvl(lengthb(l_text), 0) + nvl(lengthb(l_line), 0) + 1 <= 32767
                                  then
                                    l_text := l_text || l_line || chr(10);
                                  else
                                    if l_lines is null
                                    then
                                      dbms_lob.createtemporary(l_lines, true);

                                      if l_text is not null
                                      then
                                        dbms_lob.append(l_lines, l_text);
                                      end if;

                                      l_text := null;
                                    end if;

                                    dbms_lob.append(l_lines, l_line || chr(10));
                                  end if;
                                end loop;

                                :text  := l_text;
                                :lines := l_lines;
                              end;
                """;
			drainCommand.CommandType = CommandType.Text;
			// The block binds :text and :lines by name, so the order in which the parameters are
			// added below does not matter.
			drainCommand.BindByName = true;

			// The size 32767 matches l_text in the block, so the varchar2 output is never
			// truncated.
			OracleParameter textParameter =
				new OracleParameter(
					"text", OracleDbType.Varchar2, 32767, null, ParameterDirection.Output
				);

			// Gets a value only after the block has overflowed into a temporary CLOB, and stays
			// null otherwise.
			OracleParameter linesParameter =
				new OracleParameter(
					"lines", OracleDbType.Clob, ParameterDirection.Output
				);

			drainCommand.Parameters.Add(textParameter);
			drainCommand.Parameters.Add(linesParameter);

			// A copy of the command text that is passed only to BeginSessionIO as the statement to
			// record; the command itself runs CommandText. If one changes and the other does not,
			// the record no longer shows what ran.
			const string dmpsOutputStatement =
				"""
                declare
                                l_line   varchar2(32767);
                                l_status integer;
                                l_text   varchar2(32767 byte);
                                l_lines  clob;
                              begin
                                loop
                                  dbms_output.get_line(l_line, l_status);
                                  exit when l_status != 0;

                                  if l_lines is null and nvl(lengthb(l_text), 0) + nvl(lengthb(l_line), 0) + 1 <= 32767
                                  then
                                    l_text := l_text || l_line || chr(10);
                                  else
                                    if l_lines is null
                                    then
                                      dbms_lob.createtemporary(l_lines, true);

                                      if l_text is not null
                                      then
                                        dbms_lob.append(l_lines, l_text);
                                      end if;

                                      l_text := null;
                                    end if;

                                    dbms_lob.append(l_lines, l_line || chr(10));
                                  end if;
                                end loop;

                                :text  := l_text;
                                :lines := l_lines;
                              end;
                """;

			using SessionIOScope persist =
				BeginSessionIO(
					owner, executionOptions, null,
					"READ", dmpsOutputStatement,
					null, null, "Drain dbms_output"
				);

			try
			{
				drainCommand.ExecuteNonQuery();
			}
			catch (Exception executeException)
			{
				// Records the failed session I/O with the exception messages and a message code,
				// defaulting to itgenora805. The exception is then rethrown, and the outer handler
				// downgrades it to a warning.
				persist.Complete(owner, executionOptions,
					false, executeException.GetAllMessages(
						owner, executionOptions
					), executeException.GetMessageCode(owner, executionOptions, "itgenora805"),
					0L
				);

				throw;
			}

			// Success is recorded with a row count of 0, since the block returns no rows.
			persist.Complete(owner, executionOptions,
				true, null, null, 0L
			);

			string? dbmsOutputText =
				null;

			// An OracleString that IsNull means the block left l_text empty, which happens when
			// there was no output or the output moved to the CLOB.
			if (textParameter.Value is OracleString oracleString && !oracleString.IsNull)
			{
				dbmsOutputText = oracleString.Value;
			}

			// When the CLOB is filled it replaces the varchar2 text. This loses nothing, because
			// the block clears l_text when it switches to the CLOB. The using block disposes the
			// LOB after its Value is read.
			if (linesParameter.Value is OracleClob oracleClob)
			{
				using (oracleClob)
				{
					if (!oracleClob.IsNull)
					{
						dbmsOutputText = oracleClob.Value;
					}
				}
			}

			// Only one trailing newline is cut, so Split gives no extra empty entry at the end.
			// For example, "a\n\nb\n" becomes ["a", "", "b"]. A single empty output line "\n"
			// becomes "" and is split into [""], so one empty line is written.
			if (!string.IsNullOrEmpty(dbmsOutputText))
			{
				if (dbmsOutputText.EndsWith('\n'))
				{
					dbmsOutputText =
						dbmsOutputText[..^1];
				}

				string[] dbmsOutputLines =
					dbmsOutputText.Split(
						'\n'
					);

				// All lines in this batch share one timestamp, taken when they were retrieved
				// rather than when the server wrote them.
				DateTime dbmsOutputLoggedAtUtc =
					DateTime.UtcNow;

				foreach (string dbmsOutputLine in dbmsOutputLines)
				{
					// Lines are forwarded one by one in the order DBMS_OUTPUT returned them.
					Manager.WriteLineToDbmsOutput(owner, executionOptions,
						null,
						dbmsOutputLine,
						dbmsOutputLoggedAtUtc
					);
				}
			}
		}
		catch (Exception drainException)
		{
			DraritixTrace.WriteLine(owner, executionOptions,
				$"Ignore exception while draining dbms_output: {drainException}",
				"itgenora841",
				LoggingLevel.Warning
			);
		}
	}

	/// <summary>
	/// Checks the message of the exception and then, through recursion, each InnerException in
	/// turn. It returns true as soon as any message in the chain matches, and false once the chain
	/// ends.
	/// </summary>
	private static
        bool
        IsConnectionLoss(
        Exception exception
	)
	{
		if (OracleErrorUtility.MessageIndicatesConnectionLoss(exception.Message))
		{
			return true;
		}

		return exception.InnerException != null && IsConnectionLoss(exception.InnerException);
	}

	/// <summary>
	/// Determines whether to retry after an exception on Oracle.
	/// </summary>
	protected override
		bool
		MustRetryOnException(
		[NotNull]
        GlobalState owner,
		[NotNull]
        ExecutionOptions executionOptions,
		[NotNull]
        SqlExecutionStep sqlExecutionStep,
		[AllowNull]
        ref
        Connection connection,
		[NotNull]
        Exception ex,
		string? defaultMessageCode,
		out
		Exception? convertedException
	)
	{
		// The checks run in a fixed order: application logon recovery, then partially installed
		// database, then connection loss, then the base rules. The first check that matches
		// decides the result.
		if (MustRetryToRecoverApplicationLogOn(owner, executionOptions, connection, ex))
		{
			convertedException =
				ex;

			return true;
		}

		// A partially installed database is never retried. For the four listed applications the
		// original exception is passed on unchanged. Every other application gets a
		// DraritixSqlException that wraps the original, with code, title and description from
		// OracleErrorUtility.
		if (OracleErrorUtility.MessageIndicatesPartiallyInstalledDatabase(ex.Message))
		{
			if (Application.GetMyApp(owner, executionOptions)
				== Application.DraritixProducerQueryTool ||
				(Application.GetMyApp(owner, executionOptions)
				 == Application.DraritixProducerDataLoader) ||
				(Application.GetMyApp(owner, executionOptions)
				 == Application.ObtaRelHubWindows) ||
				(Application.GetMyApp(owner, executionOptions)
				 == Application.ObtaRelHubCore)
			)
			{
				convertedException =
					ex;
			}
			else
			{
				(string exceptionMessageCode, string exceptionTitle, string exceptionDescription) = OracleErrorUtility.GetMessageCode(
					owner, executionOptions, ex
				);

				convertedException =
					new
						DraritixSqlException(
							owner, executionOptions,
							exceptionMessageCode, exceptionTitle, exceptionDescription, null,
							null, ex, false
						);
			}

			return false;
		}

		// Because this comes after the partially installed check, a message that matches both
		// checks is not retried.
		if (IsConnectionLoss(ex))
		{
			convertedException =
				ex;

			return true;
		}

		// Neither Oracle rule matched, so the generic retry rules decide and fill
		// convertedException.
		return base.MustRetryOnException(
			owner, executionOptions,
			sqlExecutionStep,
			ref connection,
			ex,
			defaultMessageCode,
			out
				convertedException
		);
	}

	/// <inheritdoc/>
	public override (string sqlStatement, ParameterList parameterList, string addPagingClauseDebugInfo)? BuildPassthroughPagedStatement(
		[NotNull]
        GlobalState owner,
		[NotNull]
        ExecutionOptions executionOptions,
		[NotNull]
        string sqlStatement,
		long startIndex,
		long maxRowCount
	)
	{
		// Paging for passthrough SQL is built by the utility, using this provider's parameter
		// prefix.
		return OracleProviderUtility.BuildPassthroughPagedStatement(
			owner, executionOptions,
			SqlPrefixParameter, sqlStatement,
			startIndex, maxRowCount
		);
	}

	/// <inheritdoc/>
	protected override
		(
			string, ParameterList
			)[]
		BuildSqlStatementWithPaging(
		[NotNull]
        GlobalState owner,
		[NotNull]
        ExecutionOptions executionOptions,
		[NotNull]
        SqlExecutionStep sqlExecutionStep,
		[NotNull]
        EntityFieldCollection entityFields,
		[NotNull]
        QueryObject queryObject,
		string? escapedFullTableName,
		string? sortClause,
		string? fieldsPart,
		bool fetchSingle
	)
	{
		// Oracle uses the row-limit paging strategy from the base class for every query-object
		// select, whether it fetches one row or many.
		return BuildSqlStatementWithRowLimitPaging(
			owner, executionOptions,
			sqlExecutionStep,
			entityFields,
			queryObject,
			escapedFullTableName,
			sortClause,
			fieldsPart,
			fetchSingle
		);
	}

	/// <inheritdoc/>
	protected override void AddProviderPropertiesToException(
		[NotNull]
        GlobalState owner,
		[NotNull]
        ExecutionOptions executionOptions,
		[NotNull]
        SqlExecutionStep sqlExecutionStep,
		[NotNull]
        ExecutionStatistics executionStatistics,
		[AllowNull]
        IConnection? connection,
		[NotNull]
        Exception ex
	)
	{
		// Base properties are added first; the Oracle-specific ones follow.
		base.AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, executionStatistics, connection, ex);

		// The type is matched by its full name, so exceptions from both the unmanaged and the
		// managed Oracle driver are recognised without a compile-time reference to the unmanaged
		// one. Their properties are read dynamically, which is why a binder exception can occur
		// below.
		if (ex.GetType().FullName == "Oracle.DataAccess.Client.OracleException" ||
		    ex.GetType().FullName == "Oracle.ManagedDataAccess.Client.OracleException"
		)
		{
			DraritixTrace.WriteLine(owner, executionOptions,
				"Process OracleException as dynamic.",
				"itgenora727",
				LoggingLevel.Debug
			);

			try
			{
				OracleErrorUtility.AddDynamicOracleExceptionProperties(
					owner, executionOptions, ex
				);
			}
			catch (Microsoft.CSharp.RuntimeBinder.RuntimeBinderException rbe)
			{
				// A failed dynamic member lookup is traced, and its message is stored in ex.Data
				// so the enrichment failure can still be seen.
				DraritixTrace.WriteLine(owner, executionOptions,
					$"Dynamic OracleException failed on {rbe.Message}",
					"itgenora728",
					LoggingLevel.Warning
				);

				ex.Data.AddOrKeepUntyped(
					owner, executionOptions,
					"draritix-oracle-exception-during-adding-properties",
					rbe.Message
				);
			}
		}

		// Connection details are attached only when a connection was supplied; the disconnect path
		// passes null.
		if (connection != null)
		{
			IDbConnection dbConnection =
				connection.GetNativeDatabaseConnection(owner, executionOptions, sqlExecutionStep);

			try
			{
				if (dbConnection != null)
				{
					ex.Data.AddOrKeepUntyped(
						owner, executionOptions,
						"draritix-oracle-connection-timeout",
						dbConnection.ConnectionTimeout
					);

					ex.Data.AddOrKeepUntyped(
						owner, executionOptions,
						"draritix-oracle-connection-state",
						dbConnection.State
					);

					// Will not work in idle/ poor state.
					if (dbConnection.State == ConnectionState.Open)
					{
						ex.Data.AddOrKeepUntyped(
							owner, executionOptions,
							"draritix-oracle-connection-database",
							dbConnection.Database
						);
					}
				}
			}
			catch (Exception innerException)
			{
				// Any failure while reading connection properties is swallowed, because it must
				// not replace the original exception. Its text is stored in ex.Data.
				DraritixTrace.WriteLine(owner, executionOptions,
					$"Silently ignored exception during determination of user-friendly exception: {innerException}",
					"itgenora729",
					LoggingLevel.Warning
				);

				ex.Data.AddOrKeepUntyped(
					owner, executionOptions,
					"draritix-oracle-add-properties-error",
					innerException.ToString()
				);
			}
		}
	}

	/// <inheritdoc/>
	protected override
		Exception?
		GetDisconnectedException(
		GlobalState owner,
		ExecutionOptions executionOptions,
		SqlExecutionStep? sqlExecutionStep,
		Exception ex
	)
	{
		// Oracle properties are attached before the exception is classified; no execution
		// statistics exist at this point.
		AddProviderPropertiesToException(owner, executionOptions, sqlExecutionStep, null, ex);

		// ORA-01017 is matched only at the start of the message. It becomes a validation error
		// carrying the translated text for a wrong user name or password.
		if (ex.Message.StartsWith("ORA-01017"))
		{
			return new ValidationException(
				owner, executionOptions,
				"itgenora730", Helpers.Translations.GetTranslationOfKey(
					owner, executionOptions, "fenladex_incorrect_user_pwd"
				), innerException: ex
			);
		}

		// An ArgumentException is taken to mean the driver is not installed. The message is filled
		// with the provider invariant name, or "(no provider name)" when DataContainer is null,
		// and "OracleManaged".
		if (ex is ArgumentException)
		{
			return new ValidationException(
				owner, executionOptions,
				"itgenora731", Helpers.Translations.GetTranslationOfKey(
						owner, executionOptions, "fenladex_oracle_not_installed_par2"
					)
					.FormatSafe(
						DataContainer == null ? "(no provider name)" : ProviderInvariantName, "OracleManaged"
					), innerException: ex
			);
		}

		return base.GetDisconnectedException(owner, executionOptions, sqlExecutionStep, ex);
	}

	/// <inheritdoc/>
	protected override string GetUserLanguage(
		GlobalState owner,
		ExecutionOptions executionOptions,
		SqlExecutionStep? sqlExecutionStep,
		Connection connection
	)
	{
		// Reads NLS_LANGUAGE for the current session, not the database default.
		string language =
			DataBasicUtility.ConvertToString(owner, executionOptions,
				RetrieveSimpleScalar(owner, executionOptions, sqlExecutionStep, connection, "select /* itgenora732 */ value from nls_session_parameters where parameter = 'NLS_LANGUAGE'", null, "nls_session_parameters")
			);

		// The match is case-sensitive on the upper-case names Oracle returns. Any other value,
		// including null, maps to "en". For example, "NORWEGIAN" gives "nb".
		switch (language)
		{
			case "GERMAN":
				return "de";
			case "DANISH":
				return "da";
			case "FINNISH":
				return "fi";
			case "JAPANESE":
				return "ja";
			case "NORWEGIAN":
				return "nb";
			case "SWEDISH":
				return "sv";
			case "FRENCH":
				return "fr";
			case "SPANISH":
				return "es";
			case "ITALIAN":
				return "it";
			case "DUTCH":
				return "nl";
			case "PORTUGUESE":
				return "pt";
			case "RUSSIAN":
				return "ru";
			case "POLISH":
				return "pl";
			case "KOREAN":
				return "ko";
			case "CZECH":
				return "cs";
			default:
				return "en";
		}
	}

	/// <inheritdoc/>
	protected override string? GetDataContainerId(
		GlobalState owner,
		ExecutionOptions executionOptions,
		SqlExecutionStep? sqlExecutionStep,
		Connection connection
	)
	{
		// Builds "fenladex-<host>-<db unique name>-<user>", with the host cut to 250 characters.
		// Oracle concatenation treats null as empty, so a missing context value leaves its segment
		// empty. Example: "fenladex-dbhost-orcl-SCOTT".
		return DataBasicUtility.ConvertToString(owner, executionOptions,
			RetrieveSimpleScalar(owner, executionOptions, sqlExecutionStep, connection, "select /* itgenora733 */ 'fenladex-' || coalesce(substr(sys_context ('USERENV', 'SERVER_HOST'), 1, 250), '') || '-' || coalesce(sys_context('USERENV', 'DB_UNIQUE_NAME'), '') || '-' || usr.username from user_users usr", null, "user_users")
		);
	}

	/// <inheritdoc/>
	protected override string GetDatabaseVersion(
		GlobalState owner,
		ExecutionOptions executionOptions,
		SqlExecutionStep? sqlExecutionStep,
		Connection connection
	)
	{
		// rownum <= 1 keeps only the first banner line from v$version.
		ResultSet dbres =
			RetrieveSimpleResultSet(owner, executionOptions, sqlExecutionStep, connection, "select /* itgenora734 */ banner from v$version where rownum <= 1", null, "v$version");

		// A missing result set or missing data gives an empty string rather than an exception.
		if (dbres is null ||
		    dbres.Data is null)
		{
			return string.Empty;
		}

		// The capacity guess is 32 characters per row.
		StringBuilder textBuilder =
			new(dbres.Data.Count * 32);

		// Column 0 of each row is read. With rownum <= 1 there is at most one row, so no ", "
		// separator is normally added.
		int columnIndex = 0;

		foreach (ISparseArray versionInformation in dbres.Data)
		{
			string? rowText =
				DataBasicUtility.ConvertToString(
					owner, executionOptions,
					versionInformation[columnIndex]
				);

			textBuilder.AppendSeparated(rowText, ", ");
		}

		return textBuilder.ToString();
	}

	/// <inheritdoc/>
	protected override string GetDatabaseVersionNumber(
		GlobalState owner,
		ExecutionOptions executionOptions,
		SqlExecutionStep? sqlExecutionStep,
		Connection connection
	)
	{
		// Banner pattern:
		// Oracle Database 19c Enterprise Edition Release 19.0.0.0.0 - Production
		const string oracleVersionPattern =
			@".* Release ([0-9.]*).*";

		// The regex is placed inside the SQL string, and regexp_replace keeps capture group 1;
		// "\\1" reaches Oracle as \1. For example, "... Release 19.0.0.0.0 - Production" gives
		// "19.0.0.0.0". A banner without " Release " comes back unchanged.
		ResultSet resultSet =
			RetrieveSimpleResultSet(owner, executionOptions, sqlExecutionStep, connection,
				"select /* itgenora735 */ regexp_replace(banner, '" + oracleVersionPattern + "', '\\1') from v$version where rownum <= 1", null, "v$version"
			);

		// The first cell of the first row is read directly, as the query returns a single value.
		return DataBasicUtility.ConvertToString(owner, executionOptions, resultSet.Data[0][0]);
	}

	/// <inheritdoc/>
	protected override (int Release, int Update)? MinimumSupportedDatabaseVersion =>
		OracleProviderUtility.MINIMUM_SUPPORTED_VERSION;

	/// <inheritdoc/>
	public override bool IsSupportedAsDataCacheBackingDatabase => true;

	/// <inheritdoc/>
	protected override int GetSessionTimeUtcOffsetSeconds(
		GlobalState owner,
		ExecutionOptions executionOptions,
		SqlExecutionStep? sqlExecutionStep,
		Connection connection
	)
	{
		// Neither select sessiontimezone from dual nor select tz_abbr from v$timezone_names where tzname = (select sessiontimezone from dual); will return a numerical offset.
		ResultSet resultSet =
			RetrieveSimpleResultSet(owner, executionOptions, sqlExecutionStep, connection,
				"select /* itgenora736 */ (cast(systimestamp at time zone sessiontimezone as date) - cast(systimestamp at time zone 'UTC' as date))*86400 from dual", null, "tz"
			);

		// Subtracting two DATE values gives a difference in days, and multiplying by 86400 turns
		// it into seconds. For example, a session at +02:00 gives 2/24 × 86400 = 7200. The cast to
		// DATE drops fractional seconds, and a null result becomes 0.
		return DataUtility.ConvertToInt32(owner, executionOptions, resultSet.Data[0][0]) ?? 0;
	}

	/// <inheritdoc/>
	public override int GetSqlIdentifierMaximumLength(
		[NotNull]
        GlobalState owner,
		[NotNull]
        ExecutionOptions executionOptions
	) =>
		OracleProviderUtility.GetSqlIdentifierMaximumLength(GetDataBaseVersionNumber1(owner, executionOptions), GetDataBaseVersionNumber2(owner, executionOptions), SqlIdentifierMaximumLength);

	/// <inheritdoc/>
	public override ICollection<char> GetLegalSqlCharacters(
		[NotNull]
        GlobalState owner,
		[NotNull]
        ExecutionOptions executionOptions
	) =>
		OracleProviderUtility.LEGAL_SQL_CHARACTERS;

	/// <inheritdoc/>
	public override ICollection<char> GetLegalSqlFirstCharacters(
		[NotNull]
        GlobalState owner,
		[NotNull]
        ExecutionOptions executionOptions
	) =>
		OracleProviderUtility.LEGAL_SQL_FIRST_CHARACTERS;

	/// <inheritdoc/>
	public override bool IsCatalogUsedInFullQualifiedName => false;

	/// <inheritdoc/>
	[Localizable(false)]
	[SuppressMessage("Localizability", "CA1309:Use ordinal string comparison", Justification = MessageJustification.LocalizationCodeNotPartOfUserInterface)]
	protected override HashSet<string>
		GetReservedWordsInternal(
		[NotNull]
        GlobalState owner,
		[NotNull]
        ExecutionOptions executionOptions,
		[NotNull]
        SqlExecutionStep sqlExecutionStep
	)
	{
		// The utility builds the Oracle set from the base reserved words.
		return OracleProviderUtility.GetReservedWords(base.GetReservedWordsInternal(owner, executionOptions, sqlExecutionStep));
	}

	#region Permanent context connection information

	/// <inheritdoc/>
	[SuppressMessage("Localizability", "CA1309:Use ordinal string comparison", Justification = MessageJustification.LocalizationCodeNotPartOfUserInterface)]
	public override void CheckPossibleSelectFieldsIssue(
		GlobalState owner,
		ExecutionOptions executionOptions,
		string sqlNow,
		string sqlPrevious
	)
	{
		// A warning is logged only when the statement repeats the previous one exactly. Repeated
		// statements that contain both "select " and " from sys.dual" are exempt. Two null
		// statements count as identical and are warned about.
		if (sqlNow == sqlPrevious)
		{
			if (sqlNow is null || !sqlNow.Contains("select ") ||
			    !sqlNow.Contains(" from sys.dual")
			)
			{
				DraritixTrace.WriteLine(owner, executionOptions,
					$"Query executed identical statements already {LastActionSqlIdenticalCount:N0} times in a row previously. Possible 'select fields' issue with query: {sqlNow}",
					"itgenora737",
					LoggingLevel.Warning,
					null,
					null,
					null,
					LastActionSqlIdenticalCount
				);
			}
		}
	}

	#endregion Permanent context connection information

	/// <inheritdoc/>
	public override bool
		Supports(
		GlobalState owner,
		ExecutionOptions executionOptions,
		SqlExecutionStep? sqlExecutionStep, string function
	)
	{
		// The utility gives a three-way answer: true or false decides for Oracle, and null hands
		// the question to the base class.
		bool? oracleProviderSupport =
			OracleProviderUtility.Supports(function);

		if (oracleProviderSupport is null)
		{
			return base.Supports(owner, executionOptions, sqlExecutionStep, function);
		}

		return oracleProviderSupport.Value;
	}

	/// <inheritdoc/>
	public override string GetFormat(
		GlobalState owner,
		ExecutionOptions executionOptions,
		SqlExecutionStep sqlExecutionStep,
		string function,
		params object[] arguments
	)
	{
		// ANSI_SQL_TO_CHARACTER becomes to_char. Without arguments the {0} placeholder is returned
		// unfilled for the caller to format. With arguments only the first is inserted. Every
		// other function name goes to the base class.
		return function switch
		{
			"ANSI_SQL_TO_CHARACTER" => arguments == null || arguments.Length == 0
				? "to_char({0})"
				: "to_char({0})"
					.FormatSafe(arguments[0]),
			_ => base.GetFormat(
				owner, executionOptions, sqlExecutionStep,
				function, arguments
			),
		};
	}
}
