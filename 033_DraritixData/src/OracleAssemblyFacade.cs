using System;
using System.Data;
using System.Reflection;

namespace Draritix.Data
{
	/// <summary>
	/// Facade for processing objects from the Oracle .NET provider, of which we don't have the C# classes available.
	/// </summary>
	public static class OracleAssemblyFacade
	{
		#region IDataReader
		/// <summary>
		/// Reflection handles are cached in static properties on first use and shared by every
		/// caller, so they are resolved once for the first reader type seen.
		/// </summary>
		private static MethodInfo GetOracleDecimalMethod { get; set; }
		private static MethodInfo OracleDecimalRoundMethod { get; set; }
		private static MethodInfo OracleDecimalAbsMethod { get; set; }
		private static MethodInfo OracleDecimalLogMethod { get; set; }
		private static PropertyInfo OracleDecimalIsNullProperty { get; set; }
		private static Object OracleDecimalZeroFieldValue { get; set; }
		private static PropertyInfo OracleDecimalValueProperty { get; set; }
		private static PropertyInfo OracleDataReaderFetchSizeProperty { get; set; }

		/// <summary>
		/// Sets the fetch size for the current database reader.
		/// </summary>
		/// <param name="dataReader">Opened reader which contains the current fetch size.</param>
		/// <param name="value">New fetch size.</param>
		public static void SetFetchSize(this IDataReader dataReader, Int32 value)
		{
			// Resolves the reflection handles on first use; without it the property handle below
			// is still null.
			EnsureDataReader(dataReader);

			// Oracle property is read-write (too).
			OracleDataReaderFetchSizeProperty.SetValue(dataReader, value, null);
		}

		/// <summary>
		/// Returns null for a null OracleDecimal, 0 for exactly zero, otherwise the value rounded
		/// to 28 significant digits as a .NET decimal.
		/// </summary>
		public static Object GetOracleDecimal(this IDataReader dataReader, Int32 i)
		{
			EnsureDataReader(dataReader);

			var oracleDecimal = GetOracleDecimalMethod.Invoke(dataReader, new Object[]
			{
				i
			});

			if (oracleDecimal == null)
			{
				return null;
			}

			// A database NULL comes back as an OracleDecimal with IsNull set, not as a null
			// reference, so both checks are needed.
			if (Convert.ToBoolean(OracleDecimalIsNullProperty.GetValue(oracleDecimal, null)))
			{
				return null;
			}

			// Is Zero returns an exception in annoying cases for all providers, like all numbers are incorrrect or something like that.
			// https://support.microsoft.com/en-us/kb/311831

			if (oracleDecimal.Equals(OracleDecimalZeroFieldValue))
			{
				// Zero is returned before the logarithm step below, which has no result for an
				// absolute value of zero.
				return 0;
			}

			// Code below is rounding to remove all the weird precision that comes back default, which isn't always desired.
			// NB: This provider assumes it is used in non-high performance settings.

			var originalValue =
				OracleDecimalValueProperty.GetValue(
					OracleDecimalRoundMethod.Invoke(
						null,
						new Object[]
						{
							OracleDecimalLogMethod.Invoke(
								null,
								new Object[]
								{
									OracleDecimalAbsMethod.Invoke(
										null,
										new Object[]
										{
											oracleDecimal
										}
									),
									10
								}),
							0
						}),
					null
				);

			// https://docs.oracle.com/cd/E16655_01/win.121/e17732/T499121T646273.htm#ODPNT230
			// The .NET decimal data type can represent all Oracle numeric values FROM 0.28 × 10-27 TO 7.9228 ×
			// 1028, and -0.28 × 10-27 TO -7.9228 × 1028, maintaining a precision of 28. Under this circumstance,
			// no exception is thrown.

			var scale = Convert.ToInt32(originalValue);

			// Clamping keeps 28 - scale within 0..56, so Round always gets a non-negative digit
			// count.
			if (scale < -28)
			{
				scale = -28;
			}
			else if (scale > 28)
			{
				scale = 28;
			}

			// Round keeps 28 - scale decimal places, so about 28 significant digits remain.
			// Example: 12345.678 gives Log10 of about 4.09, rounded to 4, so 24 decimal places are
			// kept.
			var rounded =
				OracleDecimalRoundMethod.Invoke(
					null,
					new Object[]
					{
						oracleDecimal,
						(Int32)28 - scale
					});

			return OracleDecimalValueProperty.GetValue(rounded, null);
		}
		#endregion

		#region IDbCommand
		/// <summary>The size, in bytes, of LOB data to return from a SELECT statement.</summary>
		private static PropertyInfo OracleCommandInitialLOBFetchSizeProperty { get; set; }

		/// <summary>A Boolean, which if true, uses positional parameters in the starting sequence in the Parameters collection.</summary>
		private static PropertyInfo OracleCommandBindByNameProperty { get; set; }

		/// <summary>Sets the maximum amount of LOB data returned when the CommandBehavior.SequentialAccess
		/// is specified on the ExecuteReader method call. The default value is 0 (all of the data is returned when the SQL query is fetched).</summary>
		/// <param name="command"></param>
		/// <param name="value">Size in bytes.</param>
		public static void SetInitialLOBFetchSize(this IDbCommand command, Int32 value)
		{
			EnsureCommand(command);

			// Oracle property is read-write (too).
			OracleCommandInitialLOBFetchSizeProperty.SetValue(command, value, null);
		}

		public static void SetParameterBindByName(this IDbCommand command, Boolean value)
		{
			EnsureCommand(command);

			// Oracle property is read-write (too).
			OracleCommandBindByNameProperty.SetValue(command, value, null);
		}

		#endregion

		/// <summary>
		/// Sets the oracle type for this parameter. Used for clobs.
		/// </summary>
		/// <param name="parameter">Oracle parameter, like the clob used in attachments.</param>
		public static void SetOracleTypeClob(this IDbDataParameter parameter)
		{
			EnsureParameter(parameter);

			// Oracle property is read-write (too).
			OracleParameterOracleDbTypeProperty.SetValue(parameter, OracleDbTypeEnumClob);
		}

		/// <summary>
		/// Sets the oracle type for this parameter. Used for blobs.
		/// </summary>
		/// <param name="parameter">Oracle parameter.</param>
		public static void SetOracleTypeBlob(this IDbDataParameter parameter)
		{
			EnsureParameter(parameter);

			// Oracle property is read-write (too).
			OracleParameterOracleDbTypeProperty.SetValue(parameter, OracleDbTypeEnumBlob);
		}

		/// <summary>Represents the Oracle data type used to determine the type of DbParameter objects.</summary>
		private static PropertyInfo OracleParameterOracleDbTypeProperty { get; set; }
		private static Object OracleDbTypeEnumClob { get; set; }
		private static Object OracleDbTypeEnumBlob { get; set; }

		/// <summary>
		/// Only FetchSize is null-checked, so all reader handles below must be assigned together or
		/// none of them.
		/// </summary>
		private static void EnsureDataReader(IDataReader dataReader)
		{
			if (OracleDataReaderFetchSizeProperty == null)
			{
				var dataReaderType = dataReader.GetType();

				OracleDataReaderFetchSizeProperty = dataReaderType.GetProperty("FetchSize");
				GetOracleDecimalMethod = dataReaderType.GetMethod("GetOracleDecimal");
				var decimalType = GetOracleDecimalMethod.ReturnType;

				OracleDecimalRoundMethod = decimalType.GetMethod("Round", (BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod));
				OracleDecimalIsNullProperty = decimalType.GetProperty("IsNull");
				OracleDecimalZeroFieldValue = decimalType.GetField("Zero", (BindingFlags.Static | BindingFlags.Public)).GetValue(null);
				OracleDecimalAbsMethod = decimalType.GetMethod("Abs", (BindingFlags.Static | BindingFlags.Public));
				// Log is looked up by explicit signature (OracleDecimal, Int32) so the base-10
				// overload is chosen over any other Log overloads.
				OracleDecimalLogMethod = decimalType.GetMethod("Log", (BindingFlags.Static | BindingFlags.Public), null, new[] { decimalType, typeof(Int32) }, null);
				OracleDecimalValueProperty = decimalType.GetProperty("Value");
			}
		}

		/// <summary>
		/// Only InitialLOBFetchSize is checked; BindByName is resolved in the same block and relies
		/// on it.
		/// </summary>
		private static void EnsureCommand(IDbCommand command)
		{
			if (OracleCommandInitialLOBFetchSizeProperty == null)
			{
				var commandType = command.GetType();
				OracleCommandInitialLOBFetchSizeProperty = commandType.GetProperty("InitialLOBFetchSize");
				OracleCommandBindByNameProperty = commandType.GetProperty("BindByName");
			}
		}

		private static void EnsureParameter(IDataParameter parameter)
		{
			if (OracleParameterOracleDbTypeProperty == null)
			{
				var parameterType = parameter.GetType();
				OracleParameterOracleDbTypeProperty = parameterType.GetProperty("OracleDbType");
				// Clob and Blob are read from the enum type of the OracleDbType property, so they
				// match the provider assembly actually loaded.
				var paramenterDbType = parameterType.GetProperty("OracleDbType").PropertyType;
				OracleDbTypeEnumBlob = paramenterDbType.GetField("Blob").GetValue(paramenterDbType);
				OracleDbTypeEnumClob = paramenterDbType.GetField("Clob").GetValue(paramenterDbType);
			}
		}
	}
}
