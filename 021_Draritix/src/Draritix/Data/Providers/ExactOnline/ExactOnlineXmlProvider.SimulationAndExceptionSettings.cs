using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline
{
/**
 * Retrieves data from an Xml resource via HTTP.
 */
public partial class ExactOnlineXmlProvider : XmlProviderFromHttpBase
{
  #region Http error response simulation settings

    /**
     * Whether HTTP 500 ('internal server error') is simulated sometimes.
     */
    private bool GetSimulateHttp500Errors(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      // The owner, options and step arguments are never read in any accessor of this class. Every
      // setting lives on this provider instance, so executions that share the instance also share
      // the settings.
      return HttpWorkerConfig.SimulateHttp500Errors;
    }


    private void SetSimulateHttp500Errors(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, bool value)
    {
      // Writing through base calls the base class member directly. If this class ever declared its
      // own SimulateHttp500Errors, both this setter and the getter above would still skip it.
      HttpWorkerConfig.SimulateHttp500Errors = value;
    }

    /**
     * Whether HTTP 502 ('bad gateway') is simulated sometimes.
     */
    private bool GetSimulateHttp502Errors(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.SimulateHttp502Errors;
    }
    private void SetSimulateHttp502Errors(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, bool value)
    {
      HttpWorkerConfig.SimulateHttp502Errors = value;
    }
    /**
     * Whether HTTP 503 ('service unavailable') is simulated sometimes.
     */
    private bool GetSimulateHttp503Errors(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.SimulateHttp503Errors;
    }

    private void SetSimulateHttp503Errors(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, bool value)
    {
      HttpWorkerConfig.SimulateHttp503Errors = value;
    }
    /**
     * Whether HTTP 504 ('gateway timeout') is simulated sometimes.
     */
    private bool GetSimulateHttp504Errors(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.SimulateHttp504Errors;
    }

    private void SetSimulateHttp504Errors(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, bool value)
    {
      HttpWorkerConfig.SimulateHttp504Errors = value;
    }
    /**
     * Whether HTTP 522 ('connection timed out') is simulated sometimes.
     */
    private bool GetSimulateHttp522Errors(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.SimulateHttp522Errors;
    }


    private void SetSimulateHttp522Errors(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, bool value)
    {
      HttpWorkerConfig.SimulateHttp522Errors = value;
    }

    /**
     * Whether HTTP 524 ('timed out') is simulated sometimes.
     */
    private bool GetSimulateHttp524Errors(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.SimulateHttp524Errors;
    }


    private void SetSimulateHttp524Errors(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, bool value)
    {
      HttpWorkerConfig.SimulateHttp524Errors = value;
    }


    private ushort GetSimulateHttp400Percentage(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.SimulateHttp400Percentage;
    }


    private void SetSimulateHttp400Percentage(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, ushort value)
    {
      // The value is passed on unchanged. ushort rules out negative values, but nothing here caps
      // it at 100, so anything from 0 to 65535 reaches the base property.
      HttpWorkerConfig.SimulateHttp400Percentage = value;
    }


    private ushort GetSimulateHttp401Percentage(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.SimulateHttp401Percentage;
    }

    private void SetSimulateHttp401Percentage(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, ushort value)
    {
      HttpWorkerConfig.SimulateHttp401Percentage = value;
    }


    private ushort GetSimulateHttp403Percentage(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.SimulateHttp403Percentage;
    }


    private void SetSimulateHttp403Percentage(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, ushort value)
    {
      HttpWorkerConfig.SimulateHttp403Percentage = value;
    }


    private ushort GetSimulateHttp408Percentage(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.SimulateHttp408Percentage;
    }

    private void SetSimulateHttp408Percentage(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, ushort value)
    {
      HttpWorkerConfig.SimulateHttp408Percentage = value;
    }

    /**
     * Percentage of simulated HTTP 429 ('too many requests').
     */
    private ushort GetSimulateHttp429Percentage(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.SimulateHttp429Percentage;
    }


    private void SetSimulateHttp429Percentage(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, ushort value)
    {
      HttpWorkerConfig.SimulateHttp429Percentage = value;
    }


    /**
     * Percentage of simulated HTTP 500 ('internal server error').
     */
    private ushort GetSimulateHttp500Percentage(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.SimulateHttp500Percentage;
    }


    private void SetSimulateHttp500Percentage(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, ushort value)
    {
      // The percentage for HTTP 500 and the flag for HTTP 500 are separate base properties.
      // Setting one here never changes the other.
      HttpWorkerConfig.SimulateHttp500Percentage = value;
    }

    /**
     * Percentage of simulated HTTP 502 ('bad gateway').
     */
    private ushort GetSimulateHttp502Percentage(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.SimulateHttp502Percentage;
    }


    private void SetSimulateHttp502Percentage(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, ushort value)
    {
      HttpWorkerConfig.SimulateHttp502Percentage = value;
    }


    /**
     * Percentage of simulated HTTP 503 ('service unavailable').
     */
    private ushort GetSimulateHttp503Percentage(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.SimulateHttp503Percentage;
    }


    private void SetSimulateHttp503Percentage(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, ushort value)
    {
      HttpWorkerConfig.SimulateHttp503Percentage = value;
    }


    /**
     * Percentage of simulated HTTP 504 ('gateway timeout').
     */
    private ushort GetSimulateHttp504Percentage(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.SimulateHttp504Percentage;
    }


    private void SetSimulateHttp504Percentage(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, ushort value)
    {
      HttpWorkerConfig.SimulateHttp504Percentage = value;
    }


    /**
     * Percentage of simulated HTTP 522 ('connection timed out').
     */
    private ushort GetSimulateHttp522Percentage(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.SimulateHttp522Percentage;
    }


    private void SetSimulateHttp522Percentage(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, ushort value)
    {
      HttpWorkerConfig.SimulateHttp522Percentage = value;
    }


    /**
     * Percentage of simulated HTTP 524 ('timed out').
     */
    private ushort GetSimulateHttp524Percentage(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.SimulateHttp524Percentage;
    }


    private void SetSimulateHttp524Percentage(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, ushort value)
    {
      HttpWorkerConfig.SimulateHttp524Percentage = value;
    }

  #endregion Http error response simulation settings

  #region Internet failed connection settings

    /**
     * Default 'internet down' maximum tries.
     */
    private int GetDefaultInternetDownOnDownloadMaxTries(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      // This reads the default member, not HttpWorkerConfig.internetDownOnDownloadMaxTries. The result is the same
      // before and after SetInternetDownOnDownloadMaxTries runs.
      return HttpWorkerConfig.DefaultInternetDownOnDownloadMaxTries;
    }

    /**
     * 'Internet down' maximum number of tries.
     */
    private int GetInternetDownOnDownloadMaxTries(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      // This returns whatever the setter last stored, including zero or a negative count, because
      // no check runs on the way in.
      return HttpWorkerConfig.internetDownOnDownloadMaxTries;
    }


    /**
     * 'Internet down' maximum number of tries.
     */
    private void SetInternetDownOnDownloadMaxTries(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, int value)
    {
      // No bound is checked, so zero or a negative count is stored as given.
      HttpWorkerConfig.internetDownOnDownloadMaxTries = value;
    }


    /**
     * Default 'internet down' initial sleeping time.
     */
    private long GetDefaultInternetDownOnDownloadSleepInitialMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      // This reads the default member, not the current field, so
      // SetInternetDownOnDownloadSleepInitialMs never affects it.
      return HttpWorkerConfig.DefaultInternetDownOnDownloadSleepInitialMs;
    }

    /**
     * 'Internet down' initial sleeping time.
     */
    private long GetInternetDownOnDownloadSleepInitialMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.internetDownOnDownloadSleepInitialMs;
    }


    /**
     * 'Internet down' initial sleeping time.
     */
    private void SetInternetDownOnDownloadSleepInitialMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, long value)
    {
      // This value is not compared with HttpWorkerConfig.internetDownOnDownloadSleepMaxMs. An initial sleep larger
      // than the maximum is accepted here.
      HttpWorkerConfig.internetDownOnDownloadSleepInitialMs = value;
    }

    /**
     * Default 'internet down' maximum sleeping time.
     */
    private long GetDefaultInternetDownOnDownloadSleepMaxMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      // This reads the default member, so SetInternetDownOnDownloadSleepMaxMs never affects it.
      return HttpWorkerConfig.DefaultInternetDownOnDownloadSleepMaxMs;
    }

    /**
     * 'Internet down' maximum sleeping time.
     */
    private long GetInternetDownOnDownloadSleepMaxMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.internetDownOnDownloadSleepMaxMs;
    }

    /**
     * 'Internet down' maximum sleeping time.
     */
    private void SetInternetDownOnDownloadSleepMaxMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, long value)
    {
      // This value is not compared with the initial sleep, and zero or a negative value is stored
      // as given.
      HttpWorkerConfig.internetDownOnDownloadSleepMaxMs = value;
    }

    /**
     * Default 'internet down' sleep multiplicator.
     */
    private double GetDefaultInternetDownOnDownloadSleepMultiplicator(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      // This reads the default member, so SetInternetDownOnDownloadSleepMultiplicator never
      // affects it.
      return HttpWorkerConfig.DefaultInternetDownOnDownloadSleepMultiplicator;
    }

    /**
     * 'Internet down' sleep multiplicator.
     */
    private double GetInternetDownOnDownloadSleepMultiplicator(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.internetDownOnDownloadSleepMultiplicator;
    }

    /**
     * 'Internet down' sleep multiplicator.
     */
    private void SetInternetDownOnDownloadSleepMultiplicator(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, double value)
    {
      // A double setting accepts zero, negative values, NaN and infinity. None of these is
      // rejected here.
      HttpWorkerConfig.internetDownOnDownloadSleepMultiplicator = value;
    }

  #endregion Internet failed connection settings

  #region Socket exception settings

    /**
     * The default maximum socket connection error tries.
     */
    private int GetDefaultDownloadErrorSocketExceptionMaxTries(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      // Socket, IO, Web and Argument errors all take their default tries from
      // HttpWorkerConfig.DefaultErrorMaxTries. Changing that one member moves the default for all four error kinds
      // at once.
      return HttpWorkerConfig.DefaultErrorMaxTries;
    }

    /**
     * The maximum socket connection error tries.
     */
    private int GetDownloadErrorSocketExceptionMaxTries(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.downloadErrorSocketExceptionMaxTries;
    }

    /**
     * The maximum socket connection error tries.
     */
    private void SetDownloadErrorSocketExceptionMaxTries(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, int value)
    {
      // Each error kind keeps its own field. Setting socket tries leaves the IO, Web, Json and
      // Argument tries untouched.
      HttpWorkerConfig.downloadErrorSocketExceptionMaxTries = value;
    }


    /**
     * The default initial socket connection error sleep time in milliseconds.
     */
    private long GetDefaultDownloadErrorSocketExceptionSleepInitialMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      // Socket, IO, Web and Argument errors share HttpWorkerConfig.DefaultErrorInitialSleepMs, so their default
      // initial sleep is always identical.
      return HttpWorkerConfig.DefaultErrorInitialSleepMs;
    }

    /**
     * The initial socket connection error sleep time in milliseconds.
     */
    private long GetDownloadErrorSocketExceptionSleepInitialMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.downloadErrorSocketExceptionSleepInitialMs;
    }

    /**
     * The initial socket connection error sleep time in milliseconds.
     */
    private void SetDownloadErrorSocketExceptionSleepInitialMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, long value)
    {
      // This value is not compared with HttpWorkerConfig.downloadErrorSocketExceptionSleepMaxMs, so an initial
      // sleep above the maximum is stored as given.
      HttpWorkerConfig.downloadErrorSocketExceptionSleepInitialMs = value;
    }

    /**
     * The default maximum sleep time in milliseconds for socket connection errors.
     */
    private long GetDefaultDownloadErrorSocketExceptionSleepMaxMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      // Socket, IO, Web and Argument errors share HttpWorkerConfig.DefaultErrorMaximumSleepMs, so their default
      // maximum sleep is always identical.
      return HttpWorkerConfig.DefaultErrorMaximumSleepMs;
    }


    /**
     * The maximum sleep time in milliseconds for socket connection errors.
     */
    private long GetDownloadErrorSocketExceptionSleepMaxMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.downloadErrorSocketExceptionSleepMaxMs;
    }

    /**
     * The maximum sleep time in milliseconds for socket connection errors.
     */
    private void SetDownloadErrorSocketExceptionSleepMaxMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, long value)
    {
      // No check against the socket initial sleep happens here, and zero or a negative value is
      // accepted.
      HttpWorkerConfig.downloadErrorSocketExceptionSleepMaxMs = value;
    }


    /**
     * The default socket exception retry sleeping time multiplicator.
     */
    private double GetDefaultDownloadErrorSocketExceptionSleepMultiplicator(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      // Socket, IO, Web, Json and Argument errors share HttpWorkerConfig.DefaultErrorMultiplicator as their default
      // multiplicator.
      return HttpWorkerConfig.DefaultErrorMultiplicator;
    }

    /**
     * The socket exception retry sleeping time multiplicator.
     */
    private double GetDownloadErrorSocketExceptionSleepMultiplicator(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.downloadErrorSocketExceptionSleepMultiplicator;
    }

    /**
     * The socket exception retry sleeping time multiplicator.
     */
    private void SetDownloadErrorSocketExceptionSleepMultiplicator(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, double value)
    {
      // Any double is stored, including zero, negative values and NaN.
      HttpWorkerConfig.downloadErrorSocketExceptionSleepMultiplicator = value;
    }

  #endregion Socket exception settings

  #region Input/output exception settings

    /**
     * The default maximum input/output (IO) error tries.
     */
    private int GetDefaultDownloadErrorIoExceptionMaxTries(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      // This is the same shared default as socket errors use, so the IO and socket defaults can
      // never differ.
      return HttpWorkerConfig.DefaultErrorMaxTries;
    }

    /**
     * The maximum input/output (IO) error tries.
     */
    private int GetDownloadErrorIoExceptionMaxTries(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.downloadErrorIoExceptionMaxTries;
    }

    /**
     * The maximum input/output (IO) error tries.
     */
    private void SetDownloadErrorIoExceptionMaxTries(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, int value)
    {
      // No bound is checked, so zero or a negative count is stored as given.
      HttpWorkerConfig.downloadErrorIoExceptionMaxTries = value;
    }


    /**
     * The default initial input/output (IO) error sleep time in milliseconds.
     */
    private long GetDefaultDownloadErrorIoExceptionSleepInitialMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.DefaultErrorInitialSleepMs;
    }

    /**
     * The initial input/output (IO) error sleep time in milliseconds.
     */
    private long GetDownloadErrorIoExceptionSleepInitialMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.downloadErrorIoExceptionSleepInitialMs;
    }

    /**
     * The initial input/output (IO) error sleep time in milliseconds.
     */
    private void SetDownloadErrorIoExceptionSleepInitialMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, long value)
    {
      // This value is not compared with HttpWorkerConfig.downloadErrorIoExceptionSleepMaxMs. An initial sleep above
      // the maximum is accepted.
      HttpWorkerConfig.downloadErrorIoExceptionSleepInitialMs = value;
    }

    /**
     * The default maximum sleep time in milliseconds for input/output (IO) errors.
     */
    private long GetDefaultDownloadErrorIoExceptionSleepMaxMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.DefaultErrorMaximumSleepMs;
    }

    /**
     * The maximum sleep time in milliseconds for input/output (IO) errors.
     */
    private long GetDownloadErrorIoExceptionSleepMaxMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.downloadErrorIoExceptionSleepMaxMs;
    }

    /**
     * The maximum sleep time in milliseconds for input/output (IO) errors.
     */
    private void SetDownloadErrorIoExceptionSleepMaxMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, long value)
    {
      // No check against the IO initial sleep happens here.
      HttpWorkerConfig.downloadErrorIoExceptionSleepMaxMs = value;
    }


    /**
     * The default input/output (IO) exception retry sleeping time multiplicator.
     */
    private double GetDefaultDownloadErrorIoExceptionSleepMultiplicator(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.DefaultErrorMultiplicator;
    }

    /**
     * The input/output (IO) exception retry sleeping time multiplicator.
     */
    private double GetDownloadErrorIoExceptionSleepMultiplicator(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.downloadErrorIoExceptionSleepMultiplicator;
    }

    /**
     * The input/output (IO) exception retry sleeping time multiplicator.
     */
    private void SetDownloadErrorIoExceptionSleepMultiplicator(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, double value)
    {
      // Any double is stored, including zero, negative values and NaN.
      HttpWorkerConfig.downloadErrorIoExceptionSleepMultiplicator = value;
    }

  #endregion Input/output exception settings

  #region Web exception settings

    /**
     * The default maximum (Web) connection error tries.
     */
    private int GetDefaultDownloadErrorWebExceptionMaxTries(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      // This is the same shared default as socket and IO errors use.
      return HttpWorkerConfig.DefaultErrorMaxTries;
    }

    /**
     * The maximum (Web) connection error tries.
     */
    private int GetDownloadErrorWebExceptionMaxTries(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.downloadErrorWebExceptionMaxTries;
    }

    /**
     * The maximum (Web) connection error tries.
     */
    private void SetDownloadErrorWebExceptionMaxTries(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, int value)
    {
      // No bound is checked, so zero or a negative count is stored as given.
      HttpWorkerConfig.downloadErrorWebExceptionMaxTries = value;
    }


    /**
     * The default initial (Web) connection error sleep time in milliseconds.
     */
    private long GetDefaultDownloadErrorWebExceptionSleepInitialMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.DefaultErrorInitialSleepMs;
    }

    /**
     * The initial (Web) connection error sleep time in milliseconds.
     */
    private long GetDownloadErrorWebExceptionSleepInitialMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.downloadErrorWebExceptionSleepInitialMs;
    }

    /**
     * The initial (Web) connection error sleep time in milliseconds.
     */
    private void SetDownloadErrorWebExceptionSleepInitialMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, long value)
    {
      // This value is not compared with HttpWorkerConfig.downloadErrorWebExceptionSleepMaxMs. An initial sleep
      // above the maximum is accepted.
      HttpWorkerConfig.downloadErrorWebExceptionSleepInitialMs = value;
    }

    /**
     * The default maximum sleep time in milliseconds for (Web) connection errors.
     */
    private long GetDefaultDownloadErrorWebExceptionSleepMaxMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.DefaultErrorMaximumSleepMs;
    }

    /**
     * The maximum sleep time in milliseconds for (Web) connection errors.
     */
    private long GetDownloadErrorWebExceptionSleepMaxMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.downloadErrorWebExceptionSleepMaxMs;
    }

    /**
     * The maximum sleep time in milliseconds for (Web) connection errors.
     */
    private void SetDownloadErrorWebExceptionSleepMaxMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, long value)
    {
      // No check against the Web initial sleep happens here.
      HttpWorkerConfig.downloadErrorWebExceptionSleepMaxMs = value;
    }


    /**
     * The default (Web) exception retry sleeping time multiplicator.
     */
    private double GetDefaultDownloadErrorWebExceptionSleepMultiplicator(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.DefaultErrorMultiplicator;
    }

    /**
     * The (Web) exception retry sleeping time multiplicator.
     */
    private double GetDownloadErrorWebExceptionSleepMultiplicator(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.downloadErrorWebExceptionSleepMultiplicator;
    }

    /**
     * The (Web) connection exception retry sleeping time multiplicator.
     */
    private void SetDownloadErrorWebExceptionSleepMultiplicator(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, double value)
    {
      // Any double is stored, including zero, negative values and NaN.
      HttpWorkerConfig.downloadErrorWebExceptionSleepMultiplicator = value;
    }

  #endregion Web exception settings

  #region Json exception settings

    /**
     * The maximum Json error tries.
     */
    private int GetDownloadErrorJsonExceptionMaxTries(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.downloadErrorJsonExceptionMaxTries;
    }

    /**
     * The maximum Json error tries.
     */
    private void SetDownloadErrorJsonExceptionMaxTries(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, int value)
    {
      // No bound is checked, so zero or a negative count is stored as given.
      HttpWorkerConfig.downloadErrorJsonExceptionMaxTries = value;
    }

    /**
     * The initial Json error sleep time in milliseconds.
     */
    private long GetDownloadErrorJsonExceptionSleepInitialMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.downloadErrorJsonExceptionSleepInitialMs;
    }

    /**
     * The initial Json error sleep time in milliseconds.
     */
    private void SetDownloadErrorJsonExceptionSleepInitialMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, long value)
    {
      // This value is not compared with HttpWorkerConfig.downloadErrorJsonExceptionSleepMaxMs.
      HttpWorkerConfig.downloadErrorJsonExceptionSleepInitialMs = value;
    }

    /**
     * The maximum sleep time in milliseconds for Json errors.
     */
    private long GetDownloadErrorJsonExceptionSleepMaxMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.downloadErrorJsonExceptionSleepMaxMs;
    }

    /**
     * The maximum sleep time in milliseconds for Json errors.
     */
    private void SetDownloadErrorJsonExceptionSleepMaxMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, long value)
    {
      // No check against the Json initial sleep happens here.
      HttpWorkerConfig.downloadErrorJsonExceptionSleepMaxMs = value;
    }

    /**
     * The default Json exception retry sleeping time multiplicator.
     */
    private double GetDefaultDownloadErrorJsonExceptionSleepMultiplicator(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      // Json shares HttpWorkerConfig.DefaultErrorMultiplicator with the socket, IO, Web and Argument errors.
      return HttpWorkerConfig.DefaultErrorMultiplicator;
    }

    /**
     * The Json exception retry sleeping time multiplicator.
     */
    private double GetDownloadErrorJsonExceptionSleepMultiplicator(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.downloadErrorJsonExceptionSleepMultiplicator;
    }

    /**
     * The Json exception retry sleeping time multiplicator.
     */
    private void SetDownloadErrorJsonExceptionSleepMultiplicator(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, double value)
    {
      // Any double is stored, including zero, negative values and NaN.
      HttpWorkerConfig.downloadErrorJsonExceptionSleepMultiplicator = value;
    }

  #endregion Json exception settings

  #region Argument exception settings

    /**
     * The default maximum argument error tries.
     */
    private int GetDefaultDownloadErrorArgumentExceptionMaxTries(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      // This is the same shared default as socket, IO and Web errors use.
      return HttpWorkerConfig.DefaultErrorMaxTries;
    }

    /**
     * The maximum argument error tries.
     */
    private int GetDownloadErrorArgumentExceptionMaxTries(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.downloadErrorArgumentExceptionMaxTries;
    }

    /**
     * The maximum argument error tries.
     */
    private void SetDownloadErrorArgumentExceptionMaxTries(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, int value)
    {
      // No bound is checked, so zero or a negative count is stored as given.
      HttpWorkerConfig.downloadErrorArgumentExceptionMaxTries = value;
    }


    /**
     * The default initial argument error sleep time in milliseconds.
     */
    private long GetDefaultDownloadErrorArgumentExceptionSleepInitialMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.DefaultErrorInitialSleepMs;
    }

    /**
     * The initial argument error sleep time in milliseconds.
     */
    private long GetDownloadErrorArgumentExceptionSleepInitialMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.downloadErrorArgumentExceptionSleepInitialMs;
    }

    /**
     * The initial argument error sleep time in milliseconds.
     */
    private void SetDownloadErrorArgumentExceptionSleepInitialMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, long value)
    {
      // This value is not compared with HttpWorkerConfig.downloadErrorArgumentExceptionSleepMaxMs.
      HttpWorkerConfig.downloadErrorArgumentExceptionSleepInitialMs = value;
    }


    /**
     * The default maximum sleep time in milliseconds for argument errors.
     */
    private long GetDefaultDownloadErrorArgumentExceptionSleepMaxMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.DefaultErrorMaximumSleepMs;
    }

    /**
     * The maximum sleep time in milliseconds for argument errors.
     */
    private long GetDownloadErrorArgumentExceptionSleepMaxMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.downloadErrorArgumentExceptionSleepMaxMs;
    }


    /**
     * The maximum sleep time in milliseconds for argument errors.
     */
    private void SetDownloadErrorArgumentExceptionSleepMaxMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, long value)
    {
      // No check against the Argument initial sleep happens here.
      HttpWorkerConfig.downloadErrorArgumentExceptionSleepMaxMs = value;
    }


    /**
     * The default (Argument) exception retry sleeping time multiplicator.
     */
    private double GetDefaultDownloadErrorArgumentExceptionSleepMultiplicator(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.DefaultErrorMultiplicator;
    }

    /**
     * The (Argument) exception retry sleeping time multiplicator.
     */
    private double GetDownloadErrorArgumentExceptionSleepMultiplicator(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.downloadErrorArgumentExceptionSleepMultiplicator;
    }

    /**
     * The (Argument) exception retry sleeping time multiplicator.
     */
    private void SetDownloadErrorArgumentExceptionSleepMultiplicator(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, double value)
    {
      // Any double is stored, including zero, negative values and NaN.
      HttpWorkerConfig.downloadErrorArgumentExceptionSleepMultiplicator = value;
    }

  #endregion Argument exception settings

  #region Http exception settings

    /**
     * The default maximum number of tries for internal server errors (HTTP 500).
     */
    private int GetDefaultDownloadErrorInternalServerErrorMaxTries(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      // HTTP 500 draws its tries from HttpWorkerConfig.DefaultInternalServerErrorMaxTries rather than the shared
      // HttpWorkerConfig.DefaultErrorMaxTries. Its default can therefore differ from the socket, IO, Web and
      // Argument defaults.
      return HttpWorkerConfig.DefaultInternalServerErrorMaxTries;
    }

    /**
     * The maximum number of tries for internal server errors (HTTP 500).
     */
    private int GetDownloadErrorInternalServerErrorMaxTries(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.downloadErrorInternalServerErrorMaxTries;
    }

    /**
     * The maximum number of tries for internal server errors (HTTP 500).
     */
    private void SetDownloadErrorInternalServerErrorMaxTries(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, int value)
    {
      // No bound is checked, so zero or a negative count is stored as given.
      HttpWorkerConfig.downloadErrorInternalServerErrorMaxTries = value;
    }


    /**
     * The default initial internal server error sleep time in milliseconds.
     */
    private long GetDefaultDownloadErrorInternalServerErrorSleepInitialMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      // The HTTP 500 initial sleep default comes from HttpWorkerConfig.DefaultInternalErrorSleepInitialMs, not from
      // the shared HttpWorkerConfig.DefaultErrorInitialSleepMs.
      return HttpWorkerConfig.DefaultInternalErrorSleepInitialMs;
    }

    /**
     * The initial internal server error sleep time in milliseconds.
     */
    private long GetDownloadErrorInternalServerErrorSleepInitialMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.downloadErrorInternalServerErrorSleepInitialMs;
    }

    /**
     * The initial internal server error sleep time in milliseconds.
     */
    private void SetDownloadErrorInternalServerErrorSleepInitialMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, long value)
    {
      // This value is not compared with HttpWorkerConfig.downloadErrorInternalServerErrorSleepMaxMs.
      HttpWorkerConfig.downloadErrorInternalServerErrorSleepInitialMs = value;
    }

    /**
     * The default maximum sleep time in milliseconds for internal server errors (HTTP 500).
     */
    private long GetDefaultDownloadErrorInternalServerErrorSleepMaxMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      // The HTTP 500 maximum sleep default comes from HttpWorkerConfig.DefaultInternalErrorSleepMaxMs, separate
      // from the shared HttpWorkerConfig.DefaultErrorMaximumSleepMs.
      return HttpWorkerConfig.DefaultInternalErrorSleepMaxMs;
    }

    /**
     * The maximum sleep time in milliseconds for internal server errors (HTTP 500).
     */
    private long GetDownloadErrorInternalServerErrorSleepMaxMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.downloadErrorInternalServerErrorSleepMaxMs;
    }

    /**
     * The maximum sleep time in milliseconds for internal server errors (HTTP 500).
     */
    private void SetDownloadErrorInternalServerErrorSleepMaxMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, long value)
    {
      // No check against the HTTP 500 initial sleep happens here.
      HttpWorkerConfig.downloadErrorInternalServerErrorSleepMaxMs = value;
    }


    /**
     * The default internal server  (HTTP 500) error retry sleeping time multiplicator.
     */
    private double GetDefaultDownloadErrorInternalServerErrorSleepMultiplicator(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      // The HTTP 500 multiplicator default comes from HttpWorkerConfig.DefaultInternalErrorSleepMultiplicator,
      // separate from the shared HttpWorkerConfig.DefaultErrorMultiplicator.
      return HttpWorkerConfig.DefaultInternalErrorSleepMultiplicator;
    }

    /**
     * The internal server  (HTTP 500) error retry sleeping time multiplicator.
     */
    private double GetDownloadErrorInternalServerErrorSleepMultiplicator(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.downloadErrorInternalServerErrorSleepMultiplicator;
    }

    /**
     * The internal server  (HTTP 500) error retry sleeping time multiplicator.
     */
    private void SetDownloadErrorInternalServerErrorSleepMultiplicator(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, double value)
    {
      // Any double is stored, including zero, negative values and NaN.
      HttpWorkerConfig.downloadErrorInternalServerErrorSleepMultiplicator = value;
    }


    /**
     * The default maximum number of tries for infrastructure/web server errors (HTTP 502).
     */
    private int GetDefaultDownloadErrorServerUnavailableMaxTries(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      // Server-unavailable tries use HttpWorkerConfig.DefaultDownloadErrorServerUnavailableMaxTries. This is
      // distinct from both the shared error defaults and the HTTP 500 defaults.
      return HttpWorkerConfig.DefaultDownloadErrorServerUnavailableMaxTries;
    }

    /**
     * The maximum number of tries for infrastructure/web server errors (HTTP 502).
     */
    private int GetDownloadErrorServerUnavailableMaxTries(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      return HttpWorkerConfig.downloadErrorServerUnavailableMaxTries;
    }

    /**
     * The maximum number of tries for infrastructure/web server errors (HTTP 502).
     */
    private void SetDownloadErrorServerUnavailableMaxTries(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses, int value)
    {
      // No bound is checked, so zero or a negative count is stored as given.
      HttpWorkerConfig.downloadErrorServerUnavailableMaxTries = value;
    }


    /**
     * The default initial infrastructure/web server error sleep time in milliseconds.
     */
    private long GetDefaultDownloadErrorServerUnavailableSleepInitialMs(
      Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions ueo, SqlExecutionStep ses)
    {
      // The server-unavailable initial sleep default is its own member,
      // HttpWorkerConfig.DefaultDownloadErrorServerUnavailableSleepInitialMs.
      return HttpWorkerConfig.DefaultDownloadErrorServerUnavailableSleepInitialMs;
    }

  #endregion Http exception settings
  }
}
