/*
 * Blocks a build or install step while more than one Excel process is running, by counting
 * instances and turning a count above one into a validation exception. CheckOneInstance throws
 * whatever TryCheckOneInstance returns. The try variant returns null when at most one instance is
 * counted, after a debug trace.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using System;
using Exception = System.Exception;

namespace Draritix.Producer.Control
{
  public partial class Utility : UtilityBase
  {
    void CheckOneInstance(
      GlobalState state
    ,  ExecutionOptions executionOptions
    , bool building_not_installing
    )
    {
      // A null result means the count was zero or one, so nothing is thrown.
      Exception e = TryCheckOneInstance(state, executionOptions, building_not_installing);
      if (e != null)
        throw e;
    }

    Exception TryCheckOneInstance(
      GlobalState state
    ,  ExecutionOptions executionOptions
    , bool building_not_installing
    )
    {
      string processIds;
      string sessionIds;

      int nrExcelInstances =
        SystemUtility.GetNumberOfExecutableProcessInstances(
          state
        , executionOptions
        , true
        , null
        , out processIds
        , out sessionIds
        );

      // Only a second or further instance fails the check; the process and session IDs are traced
      // first.
      if (nrExcelInstances > 1)
      {
        DraritixTrace.WriteLine(
          state
        , executionOptions
        , "Process IDs of Excel: " + processIds + "."
        , "itgenuct043"
        );

        DraritixTrace.WriteLine(
          state
        , executionOptions
        , "Session IDs of Excel: " + sessionIds + "."
        , "itgenuct044"
        );


        string diagnosticCode;

        // The code depends on both the count and the mode: three instances while installing give
        // itgenuty707, and four or more fall to the last branch.
        if (nrExcelInstances == 2)
          diagnosticCode = building_not_installing ? "itgenuty510" : "itgenuty706";
        else if (nrExcelInstances == 3)
          diagnosticCode = building_not_installing ? "itgenuty590" : "itgenuty707";
        else
          diagnosticCode = building_not_installing ? "itgenuty591" : "itgenuty708";

        string fullMessage =
          building_not_installing
            ? DataContext.Current.Translations.fenladex_replace_xlam_excel_running_msg
            : DataContext.Current.Translations.fenladex_install_xlam_excel_running_msg;

        // The count is formatted into the hint, so two instances show the number 2.
        string hint =
          DataContext.Current.Translations.fenladex_xlam_excel_running_hint_par1.FormatSafe(nrExcelInstances);

        var result =
          new ValidationException(
            state
          , executionOptions
          , diagnosticCode
          , fullMessage
          , hint
          );

        // Both ID strings go into the exception's Data under fixed keys, so handlers can read them
        // without parsing the message.
        result.Data.AddOrKeepUntyped(
          state
        , executionOptions
        , "draritix-control-check-one-instance-ids"
        , processIds
        );

        result.Data.AddOrKeepUntyped(
          state
        , executionOptions
        , "draritix-control-check-one-instance-session-ids"
        , sessionIds
        );

        return result;
      }

      DraritixTrace.WriteLine(
        state
      , executionOptions
      , "Excel is not running."
      , "itgenuct318"
      , loggingLevel: LoggingLevel.Debug
      );

      return null;
    }
  }
}
