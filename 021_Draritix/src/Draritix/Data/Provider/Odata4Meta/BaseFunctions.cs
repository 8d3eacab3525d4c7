/*
 * Reads named function arguments and expressions out of dictionaries and checks how many arguments
 * a call received, raising a translated DraritixSqlException or ValidationException on failure.
 * GetRequiredArgument and GetOptionalArgument both go through GetArgumentValue, which looks the
 * name up with GetArgument without throwing, converts the result with DataUtility.ConvertTo, and
 * only then decides whether a missing or null value is an error. Every message text comes from
 * Helpers.Translations by key, with the name or counts filled in by FormatSafe.
 */
using System;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data;
using System.Linq.Expressions;
using System.Linq;
using System.Diagnostics.CodeAnalysis;

namespace Draritix.Data.Provider.Odata4Meta
{
	internal static class BaseFunctions
	{
		/// <summary>
		/// Returns the value stored under name, or null when the dictionary is null or lacks the
		/// key, so a null dictionary behaves like an empty one. With throwIfNotFound set, the
		/// missing case throws instead of returning null.
		/// </summary>
		public static object? GetArgument(GlobalState globalState, ExecutionOptions executionOptions, Dictionary<string, object> arguments, string name, bool throwIfNotFound)
		{
			if (arguments != null) {
				if (arguments.TryGetValue(name, out var value)) {
					return value;
				}
			}
			if (throwIfNotFound) {
				throw new DraritixSqlException(globalState, executionOptions, "itgeneuy054", ((ITranslator)Helpers.Translations).GetTranslationOfKey(globalState, executionOptions, "fenladex_sql_euy054_msg_par1").FormatSafe(name));
			}

			return null;
		}

		/// <summary>
		/// Same lookup as GetArgument over a dictionary of LINQ expressions, with its own message
		/// code when the name is missing and throwing is requested.
		/// </summary>
		public static Expression? GetExpression(GlobalState globalState, ExecutionOptions executionOptions, Dictionary<string, Expression> expressions, string name, [DoesNotReturnIf(true)] bool throwIfNotFound)
		{
			if (expressions != null) {
				if (expressions.TryGetValue(name, out var expression)) {
					return expression;
				}
			}
			if (throwIfNotFound) {
				throw new DraritixSqlException(globalState, executionOptions, "itgeneuy053", ((ITranslator)Helpers.Translations).GetTranslationOfKey(globalState, executionOptions, "fenladex_sql_euy053_msg_par1").FormatSafe(name));
			}

			return null;
		}

		/// <summary>
		/// The allowed range is inclusive on both ends: with minimumCount 1 and maximumCount 3,
		/// lengths 1, 2 and 3 pass while 0 and 4 throw.
		/// </summary>
		public static void ValidateArgumentCount(GlobalState globalState, ExecutionOptions executionOptions, IProviderManager providerManager, string messageCode, object?[]? arguments, int minimumCount, int maximumCount, string functionName)
		{
			// A null array counts as zero arguments, so it passes whenever minimumCount is 0; it
			// uses a message without the actual count.
			if (arguments == null) {
				// No arguments.

				if (minimumCount > 0) {
					throw new ValidationException(globalState, executionOptions, messageCode, ((ITranslator)Helpers.Translations).GetTranslationOfKey(globalState, executionOptions, "fenladex_raise_incorrect_parameter_exception_no_param_par3").FormatSafe(functionName, minimumCount, maximumCount), ((ITranslator)Helpers.Translations).GetTranslationOfKey(globalState, executionOptions, "fenladex_raise_incorrect_parameter_exception"));
				}

				return;
			}

			// An empty array fails the same cases as null but reports its count of 0 through the
			// other message.
			if (arguments.Length < minimumCount || arguments.Length > maximumCount) {
				throw new ValidationException(globalState, executionOptions, messageCode, ((ITranslator)Helpers.Translations).GetTranslationOfKey(globalState, executionOptions, "fenladex_raise_incorrect_parameter_exception_x_param_par3").FormatSafe(functionName, minimumCount, maximumCount, arguments.Length), ((ITranslator)Helpers.Translations).GetTranslationOfKey(globalState, executionOptions, "fenladex_raise_incorrect_parameter_exception"));
			}
		}

		/// <summary>
		/// Dictionary overload with the same rules, counting entries instead of array elements.
		/// </summary>
		public static void ValidateArgumentCount(GlobalState globalState, ExecutionOptions executionOptions, IProviderManager providerManager, string messageCode, Dictionary<string, object?>? arguments, int minimumCount, int maximumCount, string functionName)
		{
			if (arguments == null) {
				// No arguments.

				if (minimumCount > 0) {
					throw new ValidationException(globalState, executionOptions, messageCode, ((ITranslator)Helpers.Translations).GetTranslationOfKey(globalState, executionOptions, "fenladex_raise_incorrect_parameter_exception_no_param_par3").FormatSafe(functionName, minimumCount, maximumCount), ((ITranslator)Helpers.Translations).GetTranslationOfKey(globalState, executionOptions, "fenladex_raise_incorrect_parameter_exception"));
				}

				return;
			}

			if (arguments.Count < minimumCount || arguments.Count > maximumCount) {
				throw new ValidationException(globalState, executionOptions, messageCode, ((ITranslator)Helpers.Translations).GetTranslationOfKey(globalState, executionOptions, "fenladex_raise_incorrect_parameter_exception_x_param_par3").FormatSafe(functionName, minimumCount, maximumCount, arguments.Count), ((ITranslator)Helpers.Translations).GetTranslationOfKey(globalState, executionOptions, "fenladex_raise_incorrect_parameter_exception"));
			}
		}

		/// <summary>
		/// A missing name does not throw here; the result is whatever the conversion makes of the
		/// lookup.
		/// </summary>
		internal static T? GetOptionalArgument<T>(GlobalState globalState, ExecutionOptions executionOptions, Dictionary<string, object?> arguments, string name)
		{
			return GetArgumentValue<T>(globalState, executionOptions, arguments, name, throwIfNotExists: false);
		}

		/// <summary>
		/// GetArgumentValue with throwIfNotExists already throws for a null result, or for strings
		/// also an empty one, before the check below runs.
		/// </summary>
		internal static T GetRequiredArgument<T>(GlobalState globalState, ExecutionOptions executionOptions, Dictionary<string, object?> arguments, string name) {
			var value = GetArgumentValue<T>(globalState, executionOptions, arguments, name, throwIfNotExists: true);
			if (value == null) {
				throw new ValidationException(globalState, executionOptions, "itgenpse270", ((ITranslator)Helpers.Translations).GetTranslationOfKey(globalState, executionOptions, "fenladex_sql_pse_req_message_par1").FormatSafe(name), ((ITranslator)Helpers.Translations).GetTranslationOfKey(globalState, executionOptions, "fenladex_sql_pse_req_hint"));
			}
			return value;
		}

		internal static T? GetArgumentValue<T>(GlobalState globalState, ExecutionOptions executionOptions, Dictionary<string, object?> arguments, string name, bool throwIfNotExists) {
			// Lookup runs with throwing off so a missing name reaches the checks below as null and
			// is reported as a ValidationException, not a DraritixSqlException.
			var value = DataUtility.ConvertTo<T>(globalState, executionOptions, BaseFunctions.GetArgument(globalState, executionOptions, arguments, name, throwIfNotFound: false));

			if (throwIfNotExists) {
				// Strings are stricter: an empty string counts as missing, so "" fails here though
				// it would pass for other types.
				if (typeof(T) == typeof(string)) {
					if (value == null || string.IsNullOrEmpty(value as string)) {
						throw new ValidationException(globalState, executionOptions, "itgenpse246", ((ITranslator)Helpers.Translations).GetTranslationOfKey(globalState, executionOptions, "fenladex_sql_pse_req_message_par1").FormatSafe(name), ((ITranslator)Helpers.Translations).GetTranslationOfKey(globalState, executionOptions, "fenladex_sql_pse_req_hint"));
					}
				}
				else {
					// For a non-nullable value type such as int the value can never be null, so
					// this check does not fire for it.
					if (value == null) {
						throw new ValidationException(globalState, executionOptions, "itgenpse250", ((ITranslator)Helpers.Translations).GetTranslationOfKey(globalState, executionOptions, "fenladex_sql_pse_req_message_par1").FormatSafe(name), ((ITranslator)Helpers.Translations).GetTranslationOfKey(globalState, executionOptions, "fenladex_sql_pse_req_hint"));
					}
				}
			}

			return value;
		}
	}
}
