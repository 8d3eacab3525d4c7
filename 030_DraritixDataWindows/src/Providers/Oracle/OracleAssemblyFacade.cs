/*
 * Lets callers use Oracle-provider features through plain ADO.NET interfaces by finding the
 * provider's members with reflection on the runtime type of the object passed in. Each public
 * extension method first calls one of three Init methods. On first use, that Init method looks up
 * the needed properties, methods and enum values from the object's actual type and caches them in
 * static fields, and every later call reuses them. GetOracleDecimal reads a column as the
 * provider's decimal type and turns it into a .NET decimal after rounding it to fit. The other
 * methods set provider-only properties on commands, readers and parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace Draritix.Data.Windows.Providers.Oracle
{
  /// <summary>
  /// Facade for all missing Oracle methods.
  /// </summary>
  public static class OracleAssemblyFacade
  {
    /// <summary>
    /// Maps each enum member name to its boxed enum value; InitOracleParameter replaces it with a
    /// fully built map.
    /// </summary>
    private static Dictionary<string, object> oracleDbTypeNameToType = new Dictionary<string, object>();
    /// <summary>
    /// Members of the reader's decimal return type, all filled by InitOracleReader.
    /// </summary>
    private static MethodInfo getOracleDecimal;
    private static MethodInfo decRound;
    private static MethodInfo decAbs;
    private static MethodInfo decLog;
    private static PropertyInfo oracleDecIsNull;
    private static object oracleDecimalZero;
    private static PropertyInfo decVal;


    /// <summary>
    ///   Returns an OracleDecimal (Decimal).
    /// </summary>
    public static object GetOracleDecimal(this IDataReader dataReader,
                                                 int i)
    {
      // Must run first, because the reflected members below are null until then.
      InitOracleReader(dataReader);

      var value = getOracleDecimal.Invoke(dataReader, new object[]
                                               {
                                                 i
                                               });

      if (value == null)
      {
        return null;
      }
      else if (((bool?) oracleDecIsNull.GetValue(value, null)) ?? true)
      {
        // A null result from IsNull is also treated as null, through the ?? true.
        return null;
      }
      else if (value.Equals(oracleDecimalZero))
      {
        // Handled here because the logarithm below is undefined for zero.
        return 0m;
      }
      else
      {
        // Computes Round(Log(Abs(value), 10), 0), the rounded base-10 magnitude; for 12345.678 the
        // log is about 4.09, giving 4.
        var decimalPosition = Convert.ToInt32(decVal.GetValue(decRound.Invoke(null, new[] {decLog.Invoke(null, new[] {decAbs.Invoke(null, new[] {value}), 10}), 0}), null));

        // Values below 1 have a negative log, for example 0.001 gives -3, which is clamped to 0;
        // large values are capped at 26.
        if (decimalPosition < 0)
        {
          decimalPosition = 0;
        }
        else if (decimalPosition > 26)
        {
          decimalPosition = 26;
        }

        // Rounds to 26 minus the magnitude in decimal places, so 12345.678 keeps up to 22
        // fractional digits, which bounds the total digit count before Value is read.
        value = decRound.Invoke(null, new[]
                                 {
                                   value,
                                   26 - decimalPosition
                                 });

        return decVal.GetValue(value, null);
      }
    }

#region Interface bind by setter

    public static void SetOracleTypeClob(this IDbDataParameter parameter)
    {
      InitOracleParameter(parameter);

      // The enum value and property come from the first parameter type seen.
      oracleDbType.SetValue(parameter, clob);
    }

    public static void SetOracleTypeBlob(this IDbDataParameter parameter)
    {
      InitOracleParameter(parameter);

      oracleDbType.SetValue(parameter, blob);
    }

    public static void SetOracleTypeVarchar2(this IDbDataParameter parameter)
    {
      InitOracleParameter(parameter);

      oracleDbType.SetValue(parameter, varchar2);
    }

    public static void SetOracleType(this IDbDataParameter parameter,
                                     string                oracleDbTypeName)
    {
      InitOracleParameter(parameter);

      // Lookup is ordinal and case-sensitive; a name that is not an enum member throws
      // KeyNotFoundException.
      oracleDbType.SetValue(parameter, oracleDbTypeNameToType[oracleDbTypeName]);
    }
#endregion

    public static void SetInitialLOBFetchSize(this IDbCommand command,
                                              int             value)
    {
      InitOracleCommand(command);

      // Uses the setter reflected from the first command's type, whatever type this command is.
      initialLOBFetchSizeSetter.SetValue(command, value, null);
    }

    public static void SetFetchSize(this IDbCommand command,
                                    long            value)
    {
      InitOracleCommand(command);

      // The command overload takes a long and the reader overload an int, matching the two
      // separately reflected FetchSize properties.
      longFetchSizeSetter.SetValue(command, value, null);
    }

    public static void SetFetchSize(this IDataReader dataReader,
                                    int               value)
    {
      InitOracleReader(dataReader);

      intFetchSizeSetter.SetValue(dataReader, value, null);
    }

    public static void AddToStatementCache(this IDbCommand command,
                                           bool            value)
    {
      InitOracleCommand(command);

      addToStatementCacheSetter.SetValue(command, value, null);
    }

    public static void SetParameterBindByName(this IDbCommand command,
                                              bool            value)
    {
      InitOracleCommand(command);

      bindByNameSetter.SetValue(command, value, null);
    }

    private static PropertyInfo initialLOBFetchSizeSetter;
    private static PropertyInfo addToStatementCacheSetter;
    private static PropertyInfo intFetchSizeSetter;
    private static PropertyInfo longFetchSizeSetter;
    private static PropertyInfo bindByNameSetter;
    private static PropertyInfo oracleDbType;
    private static object clob;
    private static object blob;
    private static object varchar2;

    private static void InitOracleReader(IDataReader reader)
    {
      // Because the guard is set last, an exception partway through leaves it null and the whole
      // lookup runs again on the next call.
      if (intFetchSizeSetter == null)
      {
        var readerType = reader.GetType();

        getOracleDecimal = readerType.GetMethod("GetOracleDecimal");

        // Taking the type from the return type avoids naming the provider's decimal type.
        var decimalType = getOracleDecimal.ReturnType;

        decRound = decimalType.GetMethod("Round", BindingFlags.Static
                                        | BindingFlags.Public);
        oracleDecIsNull = decimalType.GetProperty("IsNull");
        oracleDecimalZero = decimalType.GetField("Zero", BindingFlags.Static
                                                    | BindingFlags.Public).GetValue(null);

        decAbs = decimalType.GetMethod("Abs", BindingFlags.Static
                                    | BindingFlags.Public);

        // The exact signature picks the Log overload whose int argument is the base, passed as 10
        // in GetOracleDecimal.
        decLog = decimalType.GetMethod("Log", BindingFlags.Static
                                    | BindingFlags.Public, null, new[]
                                                                  {
                                                                    decimalType,
                                                                    typeof (int)
                                                                  }, null);

        decVal = decimalType.GetProperty("Value");

        // Assigned last because it is the guard for this method.
        intFetchSizeSetter = readerType.GetProperty("FetchSize");
      }
    }

    private static void InitOracleCommand(IDbCommand command)
    {
      if (initialLOBFetchSizeSetter == null)
      {
        var commandType = command.GetType();

        bindByNameSetter = commandType.GetProperty("BindByName");
        addToStatementCacheSetter = commandType.GetProperty("AddToStatementCache");
        longFetchSizeSetter = commandType.GetProperty("FetchSize");

        // Assigned last because it is the guard for this method.
        initialLOBFetchSizeSetter = commandType.GetProperty("InitialLOBFetchSize");
      }
    }

    private static void InitOracleParameter(IDataParameter parameter)
    {
      if (oracleDbType == null)
      {
        var parameterType = parameter.GetType();

        // The property's type is the provider's enum, from which all named values are read.
        var dbTypeEnum = parameterType.GetProperty("OracleDbType").PropertyType;

        // The argument to GetValue is ignored for a static enum field.
        blob = dbTypeEnum.GetField("Blob").GetValue(dbTypeEnum);
        clob = dbTypeEnum.GetField("Clob").GetValue(dbTypeEnum);
        varchar2 = dbTypeEnum.GetField("Varchar2").GetValue(dbTypeEnum);

        // Built in a local and assigned only when complete.
        var nameToType = new Dictionary<string, object>(StringComparer.Ordinal);

        foreach (var name in Enum.GetNames(dbTypeEnum))
        {
          nameToType[name] = Enum.Parse(dbTypeEnum, name);
        }

        oracleDbTypeNameToType = nameToType;

        // Assigned last as this method's guard, so the map and the three values are ready whenever
        // it is non-null.
        oracleDbType = parameterType.GetProperty("OracleDbType");
      }
    }
  }
}
