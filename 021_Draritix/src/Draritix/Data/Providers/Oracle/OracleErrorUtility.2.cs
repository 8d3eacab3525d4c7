/*
 * Turns an exception with Oracle-style Errors, Number and Message members, read through dynamic
 * binding, into an indicator code, a message and a multi-line context text, which it also stores
 * in the exception's Data under a fixed key.
 */
using Draritix.Basics;

using System;
using System.Linq;
using System.Text;

namespace Draritix.Data.Providers.Oracle;

public static partial class OracleErrorUtility
{
  public static (string indicator, string message, string context) GetMessageCode(
    GlobalState owner,
    ExecutionOptions executionOptions,
    Exception ex
  )
  {
    dynamic dEx = ex;

    if (dEx != null)
    {
      var builder = new StringBuilder(256);
      UInt32 counter = 0;
      var headerDone = false;

      foreach (dynamic item in dEx.Errors)
      {
        // The first entry of Errors is skipped, but counter still advances, so three errors give
        // lines #1 and #2 only.
        if (!headerDone)
        {
          headerDone = true;
        }
        else
        {
          builder.Append("#");
          builder.Append(counter);
          builder.Append(" ");
          builder.Append(item.Number);
          string errorMessage = (string)item.Message;

          if (errorMessage != null)
          {
            builder.Append(" ");
            builder.Append(errorMessage.TrimEndAllWhitespaces());
          }

          string proc = (string)item.Procedure;
          int arrayIndex = (int)item.ArrayBindIndex;

          if (!String.IsNullOrEmpty(proc))
          {
            builder.AppendFormat(" in {0}", proc);
          }

          // Zero and -1 count as no bind row, so no row suffix is written for them.
          if (arrayIndex != 0 &&
              arrayIndex != -1)
          {
            builder.AppendFormat(", row {0:N0}", arrayIndex);
          }

          builder.AppendLine();
        }

        counter++;
      }

      ex.Data.AddOrKeepUntyped(
        owner,
        executionOptions,
        "draritix-oracle-errors",
        builder.ToString()
      );

      // With a Number, the indicator is the prefix plus that number, e.g. 1017 gives bubsorac1017;
      // otherwise the message picks one of two generic codes.
      if (dEx?.Number != null)
      {
        return (
          "bubsorac" + dEx.Number,
          dEx.Message,
          builder.ToString()
        );
      }
      else
      {
        var exMessage = ex.Message;

        return (
          MessageIndicatesPartiallyInstalledDatabase(exMessage)
            ? "itgenora807"
            : "itgenora806",
          exMessage,
          builder.ToString()
        );
      }
    }
    else
    {
      // A null exception yields no context, and Data is left untouched.
      return (
        "itgenora808",
        ex?.Message,
        null
      );
    }
  }
}
