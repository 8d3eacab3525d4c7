using System.Data;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;

namespace Draritix.Data.Windows.Providers.OracleManaged
{
  /// <summary>
  /// Offers access to specific Oracle data access methods and types.
  /// </summary>
  public static class OracleAssemblyFacade
  {
    /// <summary>
    /// Sets the fetch size for the provider command.
    /// </summary>
    /// <param name="dataReader">To set fetch size for.</param>
    /// <param name="value">Size of fetch.</param>
    public static void SetFetchSize
    (this IDataReader dataReader
    , int value
    )
    {
      // Readers from other providers are left unchanged, so callers can use this helper with any
      // provider.
      if (dataReader is OracleDataReader specificDataReader)
      {
        specificDataReader.FetchSize = value;
      }
    }

    /// <summary>
    /// Gets the decimal value of a field.
    /// </summary>
    /// <param name="dataReader">Dataset to get the value from.</param>
    /// <param name="i">Index of the field.</param>
    /// <returns>Decimal value or null when null.</returns>
    public static decimal? GetOracleDecimal(this IDataReader dataReader, int i)
    {
      if(dataReader is OracleDataReader specificDataReader)
      {
        OracleDecimal? loOracleDecimalNullable = specificDataReader.GetOracleDecimal(i);

        // A database NULL can arrive as an OracleDecimal whose IsNull is set, not only as a
        // missing nullable value.
        if (!loOracleDecimalNullable.HasValue 
            || loOracleDecimalNullable.Value.IsNull)
        {
          return null;
        }

        // Zero is returned directly, skipping the magnitude calculation.
        if (loOracleDecimalNullable == OracleDecimal.Zero)
        {
          return 0;
        }

        // Magnitude is taken from the rounded absolute value, so the sign and the fractional part
        // do not change the digit count.
        OracleDecimal loRoundedOracleDecimal = OracleDecimal.Abs(OracleDecimal.Round(loOracleDecimalNullable.Value, 0));
        OracleDecimal loOverflow = new OracleDecimal(decimal.MaxValue);
        int liMagnitude;

        if (loRoundedOracleDecimal != OracleDecimal.Zero)
        {
          if (loRoundedOracleDecimal <= loOverflow)
          {
            liMagnitude = 0;
            // Counts the digits left of the decimal point minus one: 12345 gives 4, 9 gives 0.
            for (decimal ldValue = decimal.Floor(loRoundedOracleDecimal.Value / 10); ldValue != 0; ldValue = decimal.Floor(ldValue / 10))
            {
              ++liMagnitude;
            }
          }
          else
          {
            // Beyond decimal.MaxValue the value cannot be converted, so the base-10 logarithm
            // gives the magnitude instead.
            loRoundedOracleDecimal = OracleDecimal.Round(OracleDecimal.Log(loRoundedOracleDecimal,10),0);
            liMagnitude = System.Convert.ToInt32(loRoundedOracleDecimal.Value);
          }
        }
        else
        {
          liMagnitude = 0;
        }

        // The clamp keeps the rounding precision within 0 to 26 decimal places.
        if (liMagnitude < 0)
        {
          liMagnitude = 0;
        }
        else if (26 < liMagnitude)
        {
          liMagnitude = 26;
        }

        // System.Decimal holds about 28-29 significant digits, so the value is rounded to 26 -
        // magnitude decimal places to keep it convertible without overflow. For 12345.678 the
        // magnitude is 4, leaving 22 decimal places.
        loOracleDecimalNullable = OracleDecimal.Round(loOracleDecimalNullable.Value, 26 - liMagnitude);

        if (loOracleDecimalNullable.Value.IsNull)
        {
          return null;
        }
        return loOracleDecimalNullable.Value.Value;
      }
      else
      {
        // Readers from other providers return their own decimal value without the rounding.
        if (dataReader.IsDBNull(i))
        {
          return null;
        }
        return dataReader.GetDecimal(i);
      }
    }

    /// <summary>
    /// Sets the type of a command parameter to Oracle Character Large Object.
    /// </summary>
    /// <param name="parameter">Parameter to set the type of.</param>
    public static void SetOracleTypeClob
    (this IDbDataParameter parameter)
    {
      if (parameter is OracleParameter specificParameter)
      {
        specificParameter.OracleDbType = OracleDbType.Clob;
      }
    }

    /// <summary>
    /// Sets the type of a command parameter to Oracle Binary Large Object.
    /// </summary>
    /// <param name="parameter">Parameter to set the type of.</param>
    public static void SetOracleTypeBlob
    (this IDbDataParameter parameter)
    {
      if (parameter is OracleParameter specificParameter)
      {
        specificParameter.OracleDbType = OracleDbType.Blob;
      }
    }

    /// <summary>
    /// Sets the initial LOB fetch size for the provider command.
    /// </summary>
    /// <param name="command">To set initial LOB fetch size for.</param>
    /// <param name="value">Size of fetch.</param>
    public static void SetInitialLOBFetchSize
    (this IDbCommand command
    , int value
    )
    {
      // Commands from other providers are ignored.
      if (command is OracleCommand specificCommand)
      {
        specificCommand.InitialLOBFetchSize = value;
      }
    }

    /// <summary>
    /// Sets the parameter bind name property of a provider specific command.
    /// </summary>
    /// <param name="command">Provider command.</param>
    /// <param name="value">BindByName flag value.</param>
    public static void SetParameterBindByName
      (this IDbCommand command
      , bool value
      )
    {
      if (command is OracleCommand specificCommand)
      {
        specificCommand.BindByName = value;
      }
    }

  }
}
