/*
 * Reads named arguments out of string-keyed dictionaries and turns them into typed values for
 * callers with optional or required parameters. Lookup goes through GetArgument, which treats a
 * null dictionary like a missing key and either returns null or raises a DraritixSqlException.
 * ConvertValue and ConvertReference pass the raw object to DataUtility.ConvertTo. When asked to
 * enforce presence, they raise a ValidationException with a translated message naming the key. The
 * Optional and Required wrappers only fix that flag, split by whether the target is a struct or a
 * class.
 */
using Draritix.Basics;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Draritix.Data;
using System.Linq.Expressions;

namespace ArgumentAccess
{
    /// <summary>
    /// Each error text is built the same way: a translated template is fetched from
    /// Helpers.Translations by its key, and the argument name is put into it with
    /// StringifyFormat.FormatSafe.
    /// </summary>
    internal static class ArgumentHelpers
    {
        /// <summary>
        /// Obtains the argument with the specified name from the dictionary.
        /// </summary>
        /// <param name="expressions">Dictionary with named expressions.</param>
        /// <param name="key">Key name.</param>
        /// <param name="throwIfNotFound">When <c>true</c>, throw an exception when the key is not present.</param>
        /// <returns>The value of the key or <c>null</c> when the key is not present and <paramref name="throwIfNotFound"/> is not been set to <c>true</c>.</returns>
        public static Expression GetArgument(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, Expression> expressions, string key, [DoesNotReturnIf(true)] bool throwIfNotFound)
        {
            // A null dictionary short-circuits the lookup, so it behaves as if the key were
            // absent; with a non-null dictionary, a null key makes TryGetValue throw
            // ArgumentNullException. A key stored with a null value comes back as null, which a
            // caller passing false for throwIfNotFound cannot tell apart from a missing key.
            if (expressions != null && expressions.TryGetValue(key, out Expression result))
            {
                return result;
            }

            if (throwIfNotFound)
            {
                throw new DraritixSqlException(owner, executionOptions, "itgeneuy053", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_euy053_msg_par1"), key));
            }

            return null;
        }

        /// <summary>
        /// Obtains the argument with the specified name from the dictionary.
        /// </summary>
        /// <param name="arguments">Arguments containing the value.</param>
        /// <param name="key">Key name.</param>
        /// <param name="throwIfNotFound">When <c>true</c>, throw an exception when the key is not present.</param>
        /// <returns>The value of the key or <c>null</c> when the key is not present and <paramref name="throwIfNotFound"/> is not been set to <c>true</c>.</returns>
        public static object GetArgument(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, object> arguments, string key, bool throwIfNotFound)
        {
            // Same lookup rules as the Expression overload: a null dictionary counts as missing,
            // and stored null values are returned as null.
            if (arguments != null && arguments.TryGetValue(key, out object result))
            {
                return result;
            }

            if (throwIfNotFound)
            {
                throw new DraritixSqlException(owner, executionOptions, "itgeneuy054", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_euy054_msg_par1"), key));
            }

            return null;
        }

        internal static T GetOptionalReference<T>(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, object> arguments, string key) where T : class
        {
            // Passes false for enforceRequired, so no ValidationException is raised here; a
            // missing key hands null to DataUtility.ConvertTo, and whatever that returns is passed
            // back.
            return ConvertReference<T>(owner, executionOptions, arguments, key, false);
        }

        internal static T? GetOptionalValue<T>(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, object> arguments, string key) where T : struct
        {
            // The conversion targets T?, so an absent value can come back as null instead of a
            // default T.
            return ConvertValue<T>(owner, executionOptions, arguments, key, false);
        }

        internal static T GetRequiredReference<T>(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, object> arguments, string key) where T : class
        {
            // With enforceRequired true, ConvertReference already throws for a null result and,
            // when T is string, for an empty one.
            T result = ConvertReference<T>(owner, executionOptions, arguments, key, true);

            if (result == null)
            {
                throw new ValidationException(owner, executionOptions, "itgenpse270", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse_req_message_par1"), key), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse_req_hint"));
            }

            return result;
        }

        internal static T GetRequiredValue<T>(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, object> arguments, string key) where T : struct
        {
            // ConvertValue with enforceRequired true throws when the converted T? has no value, so
            // result.Value is reached only with a value present.
            T? result = ConvertValue<T>(owner, executionOptions, arguments, key, true);

            if (result == null)
            {
                throw new ValidationException(owner, executionOptions, "itgenpse267", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse_req_message_par1"), key), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse_req_hint"));
            }

            return result.Value;
        }

        internal static T? ConvertValue<T>(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, object> arguments, string key, bool enforceRequired) where T : struct
        {
            // GetArgument does not report missing keys here because throwIfNotFound is false.
            // Absence reaches the conversion as null and is reported, if at all, as a
            // ValidationException below rather than a DraritixSqlException.
            object val = GetArgument(owner, executionOptions, arguments, key, false);
            // Converting to the nullable form lets "no value" be expressed. For example, with T as
            // int and the key absent, a result without a value throws itgenpse250 when
            // enforceRequired is true and returns null otherwise.
            T? result = DataUtility.ConvertTo<T?>(owner, executionOptions, val);

            if (enforceRequired && !result.HasValue)
            {
                throw new ValidationException(owner, executionOptions, "itgenpse250", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse_req_message_par1"), key), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse_req_hint"));
            }

            return result;
        }

        internal static T ConvertReference<T>(GlobalState owner, ExecutionOptions executionOptions, Dictionary<string, object> arguments, string key, bool enforceRequired) where T : class
        {
            object val = GetArgument(owner, executionOptions, arguments, key, false);
            T result = DataUtility.ConvertTo<T>(owner, executionOptions, val);

            if (enforceRequired)
            {
                // For strings, an empty value counts as missing: a required argument that converts
                // to "" throws itgenpse344 just as null does, while "abc" passes. The pattern test
                // also fails for null, so one check covers both cases.
                if (typeof(T) == typeof(string))
                {
                    if (!(result is string s) || String.IsNullOrEmpty(s))
                    {
                        throw new ValidationException(owner, executionOptions, "itgenpse344", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse_req_message_par1"), key), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse_req_hint"));
                    }
                }
                else
                {
                    // Other reference types fail only on null; any non-null converted object is
                    // accepted.
                    if (result == null)
                    {
                        throw new ValidationException(owner, executionOptions, "itgenpse345", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse_req_message_par1"), key), ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pse_req_hint"));
                    }
                }
            }

            return result;
        }
    }
}
