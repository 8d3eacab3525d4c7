using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// A database access related exception.
/// </summary>
public class DatabaseException : ValidationException
{
	[Obsolete]
	public DatabaseException(SerializationInfo info, StreamingContext context) : base(info, context)
	{
        // Do nothing.
	}

	/// <summary>
	/// Tries to convert the specified exception to a <see cref="DatabaseException"/>.
	/// </summary>
	/// <param name="owner">Owning execution pipeline.</param>
	/// <param name="executionOptions">Valid options during execution.</param>
	/// <param name="provider">The active provider.</param>
	/// <param name="sqlExecutionStep">Step of the current execution pipeline.</param>
	/// <param name="connection">Open connection to the database.</param>
	/// <param name="e">The exception to convert.</param>
	/// <param name="defaultMessageCode">The default message code when not defined inside the exception.</param>
	/// <param name="newException">The converted exception.</param>
	/// <returns>True when successful, false otherwise.</returns>
	public static bool TryConvert(
		GlobalState owner, ExecutionOptions executionOptions,
		AnsiSqlProviderBase provider, SqlExecutionStep sqlExecutionStep, Connection connection,
		Exception e,
		string defaultMessageCode,
		 [NotNullWhen(true)] out DatabaseException newException)
	{
		newException = null;

		// A null exception is reported as not convertible; no exception is thrown.
		if (e == null)
		{
			return false;
		}

		return 
			TryConvertToKnownDatabaseException(
				owner, executionOptions, provider, sqlExecutionStep, connection, 
				e, defaultMessageCode, 
				out newException);
	}

	private static bool TryConvertToKnownDatabaseException(
		GlobalState owner, ExecutionOptions executionOptions,
		AnsiSqlProviderBase provider, SqlExecutionStep sqlExecutionStep, Connection connection,
		Exception source, string defaultMessageCode,
		[NotNullWhen(true)] out DatabaseException newException)
	{
		var originalMessage = source.Message;
		// Only messages matching errormessageRegex are converted. Any other message returns false,
		// and the caller keeps the original exception.
		var match = errormessageRegex.Match(originalMessage);
		if (match.Success)
		{
			var msg = match.Groups["msg"] == null ? "" : match.Groups["msg"].Value;
			var remainder = match.Groups["remainder"] == null ? "" : match.Groups["remainder"].Value;

			string messageCode;
			string errorMessage;
			string kindRequest;
			string diagnosticInformation;
			string diagnosticDocumentation;

			// If GetLastError fails, its failure is appended to the extracted message rather than
			// replacing it. For example, msg "X" and failure "Y" give "X\nY".
			try
			{
				provider
					.GetLastError(
						owner, executionOptions, connection, sqlExecutionStep,
						out messageCode,
						out errorMessage,
						out kindRequest,
						out diagnosticInformation, out diagnosticDocumentation);
			}
			catch (ValidationException e2)
			{
				errorMessage = msg + "\n" + e2.ErrorMessage;
				diagnosticInformation = remainder;
				messageCode = e2.MessageCode;
				kindRequest = e2.KindRequest;
				diagnosticDocumentation = null;
			}
			catch (Exception e3)
			{
				errorMessage = msg + "\n" + e3.Message;
				diagnosticInformation = remainder;
				messageCode = null;
				kindRequest = null;
				diagnosticDocumentation = null;
			}

			// An empty result from the provider falls back to the parts extracted by the regex.
			if (string.IsNullOrEmpty(errorMessage))
			{
				errorMessage = msg;
			}

			if (string.IsNullOrEmpty(diagnosticInformation))
			{
				diagnosticInformation = remainder;
			}

			source.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-message-hide", true, false);

			// Precedence of the message code: the provider's last error, then
			// GetOracleMessageCode, then defaultMessageCode, and finally "itgendex001".
			if (string.IsNullOrEmpty(messageCode))
			{
				messageCode = ErrorConstants.GetOracleMessageCode(source);
			}

			if (string.IsNullOrEmpty(messageCode))
			{
				if (string.IsNullOrEmpty(defaultMessageCode))
				{
					messageCode = "itgendex001";
				}
				else
				{
					messageCode = defaultMessageCode;
				}
			}

			newException = new DatabaseException(
				owner, executionOptions,
				messageCode,
				errorMessage,
				kindRequest,
				diagnosticInformation,
				diagnosticDocumentation,
				source);

			return true;
		}

		newException = null;
		return false;
	}

	/// <summary>
	/// Gets the message code.
	/// </summary>
	public override string TypeCode => "itgenete031";
}
