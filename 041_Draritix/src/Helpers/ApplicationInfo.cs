/*
 * Keeps process-wide facts about the running product in static state. The product name and version
 * label are set through SetVersionInfo. The host application is detected lazily when first read:
 * it checks the executable's file name, picks the Power BI bridge inside a mashup host and the
 * developer bridge otherwise, and traces the choice. LogCustomerServiceMessage sends one
 * customer-service message to trace output, the event logs and central logging, in that order. It
 * catches each sink's failure separately and traces it instead of passing it on.
 */
using System;

using Draritix.Basics;

namespace Draritix.AdoNet.Helpers
{
    /// <summary>
    /// Analyseert en bepaalt systeem gegevens.
    /// </summary>
    internal class ApplicationInfo
    {
       /// <summary>
       /// Starts as UnsetApplication. The getter replaces it with one of two detected values, so
       /// detection and its trace line happen at most once per process.
       /// </summary>
       private static Application _application = Application.UnsetApplication;
       private static readonly Object aplicationLock = new Object();

       /// <summary>
       /// The product's application name.
       /// </summary>
       public static String ApplicationName { get; private set; }

       /// <summary>
       /// The application in which we're running.
       /// </summary>
       /// <returns>Type of tool or unset if unknown.</returns>
       public static Application Application
       {
          get
          {
             // The first check skips the lock once detection is done. The second check inside the
             // lock stops a thread that was waiting from detecting and tracing a second time.
             if (_application == Application.UnsetApplication)
             {
                lock (aplicationLock)
                {
                   if (_application == Application.UnsetApplication)
                   {
                      GlobalState owner = GlobalState.ForAuto("B.IBE.Base.Helpers.System.get_k()");
                      ExecutionOptions eo = ExecutionOptionsHolder.Options;
                      String executionLocation = BaseSystemHelper.GetExecutableFileName(owner, eo);

                      // The decision rests only on the executable file name: inside a mashup host
                      // it is the Power BI bridge, and anything else counts as the developer
                      // bridge.
                      if (BaseSystemHelper.RunsWithinMashup(owner, eo, executionLocation))
                      {
                         _application = Application.DraritixBridgeForPowerBi;

                         DraritixTrace
                            .WriteLine(owner, eo, "Application is 'DraritixBridgeForPowerBi'.");
                      }
                      else
                      {
                         _application = Application.DraritixBridgeForDevelopers;

                         DraritixTrace
                            .WriteLine(owner, eo, "Application is 'DraritixBridgeForDevelopers'.");
                      }
                   }
                }
             }

             return _application;
          }
       }

       /// <summary>
       /// The product's current version.
       /// </summary>
       public static String CurrentVersion { get; private set; }

       /// <summary>
       /// Sets the system details.
       /// </summary>
       /// <param name="productName">Name of the product.</param>
       /// <param name="productVersion">The product version.</param>
       public static void SetVersionInfo(string productName, AssemblyInfo productVersion)
       {
          // ApplicationName and CurrentVersion stay null until this method is first called.
          ApplicationName = productName;
          
          // Passing the holder's own AssemblyInfo gives the label "?" instead of a real version.
          if (productVersion == AssemblyInfoHolder.AssemblyInfo)
          {
             CurrentVersion = "?";
          }
          else if (!String.IsNullOrEmpty(productVersion.BuildStatus))
          {
             // A non-empty BuildStatus is joined to VersionLabel with " - "; without one,
             // VersionLabel is used alone.
             CurrentVersion = StringifyFormat.JoinNull(" - ", productVersion.VersionLabel, productVersion.BuildStatus);
          }
          else
          {
             CurrentVersion = productVersion.VersionLabel;
          }
       }

       public static void LogCustomerServiceMessage(GlobalState owner, ExecutionOptions eo, SqlExecutionStep sqlExecutionStep, Draritix.Data.DataContextBase dataContext, Draritix.Data.IProviderManager manager, CustomerServiceLoggingMessage csm)
       {
          try
          {
             // The trace is written first, so the message details are recorded even if both later
             // sinks fail.
             DraritixTrace
                .WriteLine(owner, eo, "Raised in premium version in line with DOC 206213480 EPC 1." +
                Environment.NewLine +
                "CSM:" + Environment.NewLine +
                "Message code: " + csm.MessageCode + Environment.NewLine +
                "Data container: " + csm.DataContainerId + Environment.NewLine +
                "Last NK: " + csm.LastNK + Environment.NewLine +
                "Provider name: " + csm.ProviderName + Environment.NewLine +
                "Client Id: " + csm.ClientId + Environment.NewLine +
                "Application name version: " + csm.ApplicationNameVersion + Environment.NewLine +
                "SQL statement: " + csm.SqlStatement + Environment.NewLine +
                "Parameters:" + Environment.NewLine + csm.Parameters);

             // Event-log failures are caught and traced here, so central logging below still runs.
             try
             {
                Draritix.Data.ErrorUtility.WriteExceptionToEventLog(
                   owner,
                   eo,
                   dataContext.ConnectionManager,
                   csm.ExceptionRaised,
                   csm.Level,
                   csm.ApplicationNameVersion,
                   true);
             }
             catch (Exception e)
             {
                DraritixTrace.WriteLine(owner, eo, "Unable to write to one of the event logs: " + e);
             }

             try
             {
                // Central logging gets the process-wide DataContextBase.Current, not the
                // dataContext argument, which is used only for its connection manager in the
                // event-log call. A false result means nothing was written; it is traced, not
                // raised.
                if (!Draritix.Data.Error.WriteMessageToCentralLoggingInternal(owner, eo, sqlExecutionStep, Draritix.Data.DataContextBase.Current, manager, csm))
                {
                   DraritixTrace.WriteLine(owner, eo, "Nothing written to central logging (InsertInLogging).");
                }
             }
             catch (Exception e)
             {
                DraritixTrace.WriteLine(owner, eo, "Unable to write message to central logging: " + e);
             }
          }
          catch (Exception e)
          {
             // Catches what the inner blocks do not cover, such as reading csm to build the trace
             // text. A logging failure is traced here instead of reaching the caller.
             DraritixTrace.WriteLine(owner, eo, "Unable to write message to central logging: " + e);
          }
       }
    }
}
