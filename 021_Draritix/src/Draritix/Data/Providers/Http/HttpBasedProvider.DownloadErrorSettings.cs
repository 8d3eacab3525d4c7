/*
 * Holds the HTTP provider's retry settings for each kind of download error, as accessor methods
 * over instance fields. Each error kind has four settings: a maximum try count, an initial sleep
 * in milliseconds, a maximum sleep in milliseconds and a sleep multiplicator. Most settings have
 * three accessors: a default getter that returns a class constant, a getter that reads the current
 * field, and a setter that overwrites that field. Every accessor takes the same global-state,
 * execution-options and execution-step arguments, but each result depends only on a field or a
 * constant. Several error kinds return the same shared default constants, so editing one of those
 * constants moves the defaults of all of them together.
 */
using Draritix.Basics;

namespace Draritix.Data.Providers.Http;

public abstract partial class HttpBasedProvider : GenericConnectionDataProvider
{
    #region Base Implementation
    /// <summary>
    /// Stores the internal-server-error try count exactly as passed. There is no clamp, so 0, -1 or
    /// int.MaxValue is kept unchanged and is what any later reader of
    /// downloadErrorInternalServerErrorMaxTries sees.
    /// </summary>
    private void SetDownloadErrorInternalServerErrorMaxTries(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, int value)
    {
        downloadErrorInternalServerErrorMaxTries = value;
    }

    /// <summary>
    /// Returns DefaultInternalErrorSleepInitialMs. Internal server errors have their own constants
    /// for initial sleep, maximum sleep and multiplicator, apart from the generic DefaultError*
    /// values. Tuning those generic constants therefore leaves this category's defaults untouched.
    /// </summary>
    private long GetDefaultDownloadErrorInternalServerErrorSleepInitialMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return DefaultInternalErrorSleepInitialMs;
    }

    /// <summary>
    /// Reads the live field, not the default. For example, after
    /// SetDownloadErrorInternalServerErrorSleepInitialMs(…, 250) this returns 250, while the
    /// default getter above still returns its constant.
    /// </summary>
    private long GetDownloadErrorInternalServerErrorSleepInitialMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadErrorInternalServerErrorSleepInitialMs;
    }

    /// <summary>
    /// Assigns the millisecond value as a long without comparing it to the matching maximum sleep.
    /// An initial sleep larger than the stored maximum can therefore be held here.
    /// </summary>
    private void SetDownloadErrorInternalServerErrorSleepInitialMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, long value)
    {
        downloadErrorInternalServerErrorSleepInitialMs = value;
    }

    /// <summary>
    /// Default upper sleep bound for internal server errors, taken from
    /// DefaultInternalErrorSleepMaxMs rather than the shared DefaultErrorMaximumSleepMs that five
    /// other categories return.
    /// </summary>
    private long GetDefaultDownloadErrorInternalServerErrorSleepMaxMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return DefaultInternalErrorSleepMaxMs;
    }

    /// <summary>
    /// Returns the stored maximum sleep in milliseconds, as last written by
    /// SetDownloadErrorInternalServerErrorSleepMaxMs.
    /// </summary>
    private long GetDownloadErrorInternalServerErrorSleepMaxMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadErrorInternalServerErrorSleepMaxMs;
    }

    /// <summary>
    /// Overwrites only the field. A later call to
    /// GetDefaultDownloadErrorInternalServerErrorSleepMaxMs still returns the constant, so the
    /// default and the current value can differ after any write.
    /// </summary>
    private void SetDownloadErrorInternalServerErrorSleepMaxMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, long value)
    {
        downloadErrorInternalServerErrorSleepMaxMs = value;
    }

    /// <summary>
    /// Default multiplicator for internal server errors, a double read from the category's
    /// dedicated DefaultInternalErrorSleepMultiplicator constant.
    /// </summary>
    private double GetDefaultDownloadErrorInternalServerErrorSleepMultiplicator(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return DefaultInternalErrorSleepMultiplicator;
    }

    /// <summary>
    /// Returns the stored multiplicator. Being a double, it can hold fractional values such as 1.5,
    /// and also values at or below 1, because its setter does not filter anything.
    /// </summary>
    private double GetDownloadErrorInternalServerErrorSleepMultiplicator(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadErrorInternalServerErrorSleepMultiplicator;
    }

    /// <summary>
    /// Stores the double as given, so NaN, infinity, zero or a negative value is kept exactly as
    /// passed.
    /// </summary>
    private void SetDownloadErrorInternalServerErrorSleepMultiplicator(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, double value)
    {
        downloadErrorInternalServerErrorSleepMultiplicator = value;
    }

    /// <summary>
    /// Server-unavailable errors expose a default for the try count as well as for the three sleep
    /// settings. All four of these defaults come from DefaultDownloadErrorServerUnavailable*
    /// constants used by no other category.
    /// </summary>
    private int GetDefaultDownloadErrorServerUnavailableMaxTries(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return DefaultDownloadErrorServerUnavailableMaxTries;
    }

    /// <summary>
    /// Returns the server-unavailable try count straight from its int field, independent of the
    /// default above.
    /// </summary>
    private int GetDownloadErrorServerUnavailableMaxTries(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadErrorServerUnavailableMaxTries;
    }

    /// <summary>
    /// Plain assignment. The next GetDownloadErrorServerUnavailableMaxTries call returns this value
    /// unchanged, whatever its sign.
    /// </summary>
    private void SetDownloadErrorServerUnavailableMaxTries(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, int value)
    {
        downloadErrorServerUnavailableMaxTries = value;
    }

    /// <summary>
    /// Default initial sleep in milliseconds for server-unavailable errors, from the category's own
    /// constant.
    /// </summary>
    private long GetDefaultDownloadErrorServerUnavailableSleepInitialMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return DefaultDownloadErrorServerUnavailableSleepInitialMs;
    }

    /// <summary>
    /// Returns the current initial sleep for this category, as last set, rather than the default.
    /// </summary>
    private long GetDownloadErrorServerUnavailableSleepInitialMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadErrorServerUnavailableSleepInitialMs;
    }

    /// <summary>
    /// Writes the long field directly. Nothing here keeps it at or below the server-unavailable
    /// maximum sleep.
    /// </summary>
    private void SetDownloadErrorServerUnavailableSleepInitialMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, long value)
    {
        downloadErrorServerUnavailableSleepInitialMs = value;
    }

    /// <summary>
    /// Default maximum sleep for server-unavailable errors. This constant and the initial-sleep
    /// default are returned independently, with no check relating them.
    /// </summary>
    private long GetDefaultDownloadErrorServerUnavailableSleepMaxMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return DefaultDownloadErrorServerUnavailableSleepMaxMs;
    }

    /// <summary>
    /// Reads the stored server-unavailable maximum sleep in milliseconds.
    /// </summary>
    private long GetDownloadErrorServerUnavailableSleepMaxMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadErrorServerUnavailableSleepMaxMs;
    }

    /// <summary>
    /// Replaces the stored maximum sleep for this category. The default constant is not affected.
    /// </summary>
    private void SetDownloadErrorServerUnavailableSleepMaxMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, long value)
    {
        downloadErrorServerUnavailableSleepMaxMs = value;
    }

    /// <summary>
    /// Default server-unavailable multiplicator, from this category's dedicated constant rather
    /// than the shared DefaultErrorMultiplicator.
    /// </summary>
    private double GetDefaultDownloadErrorServerUnavailableSleepMultiplicator(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return DefaultDownloadErrorServerUnavailableSleepMultiplicator;
    }

    /// <summary>
    /// Returns the current server-unavailable multiplicator field.
    /// </summary>
    private double GetDownloadErrorServerUnavailableSleepMultiplicator(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadErrorServerUnavailableSleepMultiplicator;
    }

    /// <summary>
    /// Stores the multiplicator unchanged. It is read back only through
    /// GetDownloadErrorServerUnavailableSleepMultiplicator.
    /// </summary>
    private void SetDownloadErrorServerUnavailableSleepMultiplicator(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, double value)
    {
        downloadErrorServerUnavailableSleepMultiplicator = value;
    }

    /// <summary>
    /// Returns the bad-gateway try count from its field. The three bad-gateway sleep settings that
    /// follow also have default getters, each returning a shared DefaultError* constant.
    /// </summary>
    private int GetDownloadErrorBadGatewayMaxTries(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadErrorBadGatewayMaxTries;
    }

    /// <summary>
    /// Stores the bad-gateway try count as passed, with no range check.
    /// </summary>
    private void SetDownloadErrorBadGatewayMaxTries(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, int value)
    {
        downloadErrorBadGatewayMaxTries = value;
    }

    /// <summary>
    /// Returns the shared DefaultErrorInitialSleepMs. Unprocessable-entity, gateway-timeout,
    /// network-connect-timeout and request-timeout errors return the same constant, so changing it
    /// shifts the default initial sleep of all five categories at once.
    /// </summary>
    private long GetDefaultDownloadErrorBadGatewaySleepInitialMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return DefaultErrorInitialSleepMs;
    }

    /// <summary>
    /// Reads the live bad-gateway initial sleep. It is separate from the shared default, so writing
    /// it affects only this category.
    /// </summary>
    private long GetDownloadErrorBadGatewaySleepInitialMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadErrorBadGatewaySleepInitialMs;
    }

    /// <summary>
    /// Assigns the bad-gateway initial sleep in milliseconds without validation.
    /// </summary>
    private void SetDownloadErrorBadGatewaySleepInitialMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, long value)
    {
        downloadErrorBadGatewaySleepInitialMs = value;
    }

    /// <summary>
    /// Returns the shared DefaultErrorMaximumSleepMs, used by the same five categories that share
    /// the initial-sleep default. The plain timeout category returns a different maximum constant.
    /// </summary>
    private long GetDefaultDownloadErrorBadGatewaySleepMaxMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return DefaultErrorMaximumSleepMs;
    }

    /// <summary>
    /// Returns the bad-gateway maximum sleep as last stored.
    /// </summary>
    private long GetDownloadErrorBadGatewaySleepMaxMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadErrorBadGatewaySleepMaxMs;
    }

    /// <summary>
    /// Overwrites the bad-gateway maximum sleep. The shared default constant stays as it is for
    /// every category.
    /// </summary>
    private void SetDownloadErrorBadGatewaySleepMaxMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, long value)
    {
        downloadErrorBadGatewaySleepMaxMs = value;
    }

    /// <summary>
    /// DefaultErrorMultiplicator is shared more widely than the sleep constants. Bad gateway,
    /// unprocessable entity, gateway timeout, network connect timeout, request timeout and timeout
    /// all return it.
    /// </summary>
    private double GetDefaultDownloadErrorBadGatewaySleepMultiplicator(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return DefaultErrorMultiplicator;
    }

    /// <summary>
    /// Reads the current bad-gateway multiplicator.
    /// </summary>
    private double GetDownloadErrorBadGatewaySleepMultiplicator(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadErrorBadGatewaySleepMultiplicator;
    }

    /// <summary>
    /// Stores the bad-gateway multiplicator exactly as passed.
    /// </summary>
    private void SetDownloadErrorBadGatewaySleepMultiplicator(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, double value)
    {
        downloadErrorBadGatewaySleepMultiplicator = value;
    }

    /// <summary>
    /// Bad-request defaults come from dedicated DefaultHttpBadRequest* constants for all four
    /// settings, including the try count. They are tuned separately from the shared DefaultError*
    /// values.
    /// </summary>
    private int GetDefaultDownloadErrorBadRequestMaxTries(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return DefaultHttpBadRequestMaximumTries;
    }

    /// <summary>
    /// Returns the live bad-request try count rather than DefaultHttpBadRequestMaximumTries.
    /// </summary>
    private int GetDownloadErrorBadRequestMaxTries(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadErrorBadRequestMaxTries;
    }

    /// <summary>
    /// Stores the bad-request try count. A later read returns it as given, even zero or negative.
    /// </summary>
    private void SetDownloadErrorBadRequestMaxTries(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, int value)
    {
        downloadErrorBadRequestMaxTries = value;
    }

    /// <summary>
    /// Default initial sleep for bad-request errors, from DefaultHttpBadRequestInitialSleepMs.
    /// </summary>
    private long GetDefaultDownloadErrorBadRequestSleepInitialMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return DefaultHttpBadRequestInitialSleepMs;
    }

    /// <summary>
    /// Reads the stored bad-request initial sleep in milliseconds.
    /// </summary>
    private long GetDownloadErrorBadRequestSleepInitialMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadErrorBadRequestSleepInitialMs;
    }

    /// <summary>
    /// Assigns the bad-request initial sleep unchanged.
    /// </summary>
    private void SetDownloadErrorBadRequestSleepInitialMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, long value)
    {
        downloadErrorBadRequestSleepInitialMs = value;
    }

    /// <summary>
    /// Default bad-request maximum sleep, from DefaultHttpBadRequestMaximumSleepMs.
    /// </summary>
    private long GetDefaultDownloadErrorBadRequestSleepMaxMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return DefaultHttpBadRequestMaximumSleepMs;
    }

    /// <summary>
    /// Returns the current bad-request maximum sleep.
    /// </summary>
    private long GetDownloadErrorBadRequestSleepMaxMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadErrorBadRequestSleepMaxMs;
    }

    /// <summary>
    /// Stores the bad-request maximum sleep without comparing it to the initial sleep.
    /// </summary>
    private void SetDownloadErrorBadRequestSleepMaxMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, long value)
    {
        downloadErrorBadRequestSleepMaxMs = value;
    }

    /// <summary>
    /// Default bad-request multiplicator, from DefaultHttpBadRequestMultiplicator.
    /// </summary>
    private double GetDefaultDownloadErrorBadRequestSleepMultiplicator(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return DefaultHttpBadRequestMultiplicator;
    }

    /// <summary>
    /// Reads the current bad-request multiplicator.
    /// </summary>
    private double GetDownloadErrorBadRequestSleepMultiplicator(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadErrorBadRequestSleepMultiplicator;
    }

    /// <summary>
    /// Writes the bad-request multiplicator as given.
    /// </summary>
    private void SetDownloadErrorBadRequestSleepMultiplicator(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, double value)
    {
        downloadErrorBadRequestSleepMultiplicator = value;
    }

    /// <summary>
    /// Returns the unprocessable-entity try count from its field. As with bad gateway, this
    /// category's sleep settings default to the shared DefaultError* constants.
    /// </summary>
    private int GetDownloadErrorUnprocessableEntityMaxTries(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadErrorUnprocessableEntityMaxTries;
    }

    /// <summary>
    /// Stores the unprocessable-entity try count as passed.
    /// </summary>
    private void SetDownloadErrorUnprocessableEntityMaxTries(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, int value)
    {
        downloadErrorUnprocessableEntityMaxTries = value;
    }

    /// <summary>
    /// Gives the same result as GetDefaultDownloadErrorBadGatewaySleepInitialMs, because both
    /// return DefaultErrorInitialSleepMs.
    /// </summary>
    private long GetDefaultDownloadErrorUnprocessableEntitySleepInitialMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return DefaultErrorInitialSleepMs;
    }

    /// <summary>
    /// Reads the unprocessable-entity initial sleep currently held.
    /// </summary>
    private long GetDownloadErrorUnprocessableEntitySleepInitialMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadErrorUnprocessableEntitySleepInitialMs;
    }

    /// <summary>
    /// Assigns the unprocessable-entity initial sleep in milliseconds.
    /// </summary>
    private void SetDownloadErrorUnprocessableEntitySleepInitialMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, long value)
    {
        downloadErrorUnprocessableEntitySleepInitialMs = value;
    }

    /// <summary>
    /// Returns the shared DefaultErrorMaximumSleepMs, matching the bad-gateway maximum-sleep
    /// default.
    /// </summary>
    private long GetDefaultDownloadErrorUnprocessableEntitySleepMaxMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return DefaultErrorMaximumSleepMs;
    }

    /// <summary>
    /// Returns the stored unprocessable-entity maximum sleep.
    /// </summary>
    private long GetDownloadErrorUnprocessableEntitySleepMaxMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadErrorUnprocessableEntitySleepMaxMs;
    }

    /// <summary>
    /// Overwrites the unprocessable-entity maximum sleep field.
    /// </summary>
    private void SetDownloadErrorUnprocessableEntitySleepMaxMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, long value)
    {
        downloadErrorUnprocessableEntitySleepMaxMs = value;
    }

    /// <summary>
    /// Returns the shared DefaultErrorMultiplicator.
    /// </summary>
    private double GetDefaultDownloadErrorUnprocessableEntitySleepMultiplicator(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return DefaultErrorMultiplicator;
    }

    /// <summary>
    /// Reads the current unprocessable-entity multiplicator.
    /// </summary>
    private double GetDownloadErrorUnprocessableEntitySleepMultiplicator(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadErrorUnprocessableEntitySleepMultiplicator;
    }

    /// <summary>
    /// Stores the unprocessable-entity multiplicator unchanged.
    /// </summary>
    private void SetDownloadErrorUnprocessableEntitySleepMultiplicator(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, double value)
    {
        downloadErrorUnprocessableEntitySleepMultiplicator = value;
    }

    /// <summary>
    /// Gateway-timeout tries default to DefaultErrorMaxTries. Network-connect-timeout,
    /// request-timeout and timeout errors return the same constant, so these four categories start
    /// from the same try count.
    /// </summary>
    private int GetDefaultDownloadErrorGatewayTimeoutMaxTries(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return DefaultErrorMaxTries;
    }

    /// <summary>
    /// Returns the live gateway-timeout try count. For example, after
    /// SetDownloadErrorGatewayTimeoutMaxTries(…, 7) this returns 7, while the default getter keeps
    /// returning DefaultErrorMaxTries.
    /// </summary>
    private int GetDownloadErrorGatewayTimeoutMaxTries(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadErrorGatewayTimeoutMaxTries;
    }

    /// <summary>
    /// Stores the gateway-timeout try count with no range check.
    /// </summary>
    private void SetDownloadErrorGatewayTimeoutMaxTries(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, int value)
    {
        downloadErrorGatewayTimeoutMaxTries = value;
    }

    /// <summary>
    /// Shared DefaultErrorInitialSleepMs, the same constant the bad-gateway default returns.
    /// </summary>
    private long GetDefaultDownloadErrorGatewayTimeoutSleepInitialMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return DefaultErrorInitialSleepMs;
    }

    /// <summary>
    /// Reads the gateway-timeout initial sleep as last set.
    /// </summary>
    private long GetDownloadErrorGatewayTimeoutSleepInitialMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadErrorGatewayTimeoutSleepInitialMs;
    }

    /// <summary>
    /// Assigns the gateway-timeout initial sleep in milliseconds.
    /// </summary>
    private void SetDownloadErrorGatewayTimeoutSleepInitialMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, long value)
    {
        downloadErrorGatewayTimeoutSleepInitialMs = value;
    }

    /// <summary>
    /// Shared DefaultErrorMaximumSleepMs for gateway timeouts.
    /// </summary>
    private long GetDefaultDownloadErrorGatewayTimeoutSleepMaxMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return DefaultErrorMaximumSleepMs;
    }

    /// <summary>
    /// Returns the stored gateway-timeout maximum sleep.
    /// </summary>
    private long GetDownloadErrorGatewayTimeoutSleepMaxMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadErrorGatewayTimeoutSleepMaxMs;
    }

    /// <summary>
    /// Overwrites the gateway-timeout maximum sleep only. The shared constant is unchanged for the
    /// other categories.
    /// </summary>
    private void SetDownloadErrorGatewayTimeoutSleepMaxMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, long value)
    {
        downloadErrorGatewayTimeoutSleepMaxMs = value;
    }

    /// <summary>
    /// Shared DefaultErrorMultiplicator for gateway timeouts.
    /// </summary>
    private double GetDefaultDownloadErrorGatewayTimeoutSleepMultiplicator(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return DefaultErrorMultiplicator;
    }

    /// <summary>
    /// Reads the current gateway-timeout multiplicator.
    /// </summary>
    private double GetDownloadErrorGatewayTimeoutSleepMultiplicator(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadErrorGatewayTimeoutSleepMultiplicator;
    }

    /// <summary>
    /// Stores the gateway-timeout multiplicator as passed.
    /// </summary>
    private void SetDownloadErrorGatewayTimeoutSleepMultiplicator(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, double value)
    {
        downloadErrorGatewayTimeoutSleepMultiplicator = value;
    }

    /// <summary>
    /// The 590 category has its own DefaultHttp590* constants for all four defaults, so none of
    /// them moves when the shared DefaultError* values change.
    /// </summary>
    private int GetDefaultDownloadError590MaxTries(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return DefaultHttp590MaximumTries;
    }

    /// <summary>
    /// Returns the live 590 try count from downloadError590MaxTries.
    /// </summary>
    private int GetDownloadError590MaxTries(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadError590MaxTries;
    }

    /// <summary>
    /// Stores the 590 try count unchanged.
    /// </summary>
    private void SetDownloadError590MaxTries(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, int value)
    {
        downloadError590MaxTries = value;
    }

    /// <summary>
    /// Default 590 initial sleep, from DefaultHttp590InitialSleepMs.
    /// </summary>
    private long GetDefaultDownloadError590SleepInitialMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return DefaultHttp590InitialSleepMs;
    }

    /// <summary>
    /// Reads the stored 590 initial sleep.
    /// </summary>
    private long GetDownloadError590SleepInitialMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadError590SleepInitialMs;
    }

    /// <summary>
    /// Assigns the 590 initial sleep in milliseconds.
    /// </summary>
    private void SetDownloadError590SleepInitialMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, long value)
    {
        downloadError590SleepInitialMs = value;
    }

    /// <summary>
    /// Default 590 maximum sleep, from DefaultHttp590MaximumSleepMs.
    /// </summary>
    private long GetDefaultDownloadError590SleepMaxMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return DefaultHttp590MaximumSleepMs;
    }

    /// <summary>
    /// Returns the current 590 maximum sleep.
    /// </summary>
    private long GetDownloadError590SleepMaxMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadError590SleepMaxMs;
    }

    /// <summary>
    /// Overwrites the 590 maximum sleep.
    /// </summary>
    private void SetDownloadError590SleepMaxMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, long value)
    {
        downloadError590SleepMaxMs = value;
    }

    /// <summary>
    /// Default 590 multiplicator, from DefaultHttp590Multiplicator.
    /// </summary>
    private double GetDefaultDownloadError590SleepMultiplicator(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return DefaultHttp590Multiplicator;
    }

    /// <summary>
    /// Reads the 590 multiplicator currently held.
    /// </summary>
    private double GetDownloadError590SleepMultiplicator(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadError590SleepMultiplicator;
    }

    /// <summary>
    /// Stores the 590 multiplicator exactly as given.
    /// </summary>
    private void SetDownloadError590SleepMultiplicator(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, double value)
    {
        downloadError590SleepMultiplicator = value;
    }

    /// <summary>
    /// Network-connect-timeout errors use only the generic defaults: DefaultErrorMaxTries,
    /// DefaultErrorInitialSleepMs, DefaultErrorMaximumSleepMs and DefaultErrorMultiplicator.
    /// Gateway-timeout and request-timeout errors do the same, so all three have identical default
    /// values until their fields are set.
    /// </summary>
    private int GetDefaultDownloadErrorNetworkConnectTimeoutMaxTries(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return DefaultErrorMaxTries;
    }

    /// <summary>
    /// Returns the live network-connect-timeout try count.
    /// </summary>
    private int GetDownloadErrorNetworkConnectTimeoutMaxTries(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadErrorNetworkConnectTimeoutMaxTries;
    }

    /// <summary>
    /// Stores the network-connect-timeout try count as passed.
    /// </summary>
    private void SetDownloadErrorNetworkConnectTimeoutMaxTries(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, int value)
    {
        downloadErrorNetworkConnectTimeoutMaxTries = value;
    }

    /// <summary>
    /// Shared DefaultErrorInitialSleepMs for network connect timeouts.
    /// </summary>
    private long GetDefaultDownloadErrorNetworkConnectTimeoutSleepInitialMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return DefaultErrorInitialSleepMs;
    }

    /// <summary>
    /// Reads the current network-connect-timeout initial sleep.
    /// </summary>
    private long GetDownloadErrorNetworkConnectTimeoutSleepInitialMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadErrorNetworkConnectTimeoutSleepInitialMs;
    }

    /// <summary>
    /// Assigns the network-connect-timeout initial sleep.
    /// </summary>
    private void SetDownloadErrorNetworkConnectTimeoutSleepInitialMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, long value)
    {
        downloadErrorNetworkConnectTimeoutSleepInitialMs = value;
    }

    /// <summary>
    /// Shared DefaultErrorMaximumSleepMs for network connect timeouts.
    /// </summary>
    private long GetDefaultDownloadErrorNetworkConnectTimeoutSleepMaxMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return DefaultErrorMaximumSleepMs;
    }

    /// <summary>
    /// Returns the stored network-connect-timeout maximum sleep.
    /// </summary>
    private long GetDownloadErrorNetworkConnectTimeoutSleepMaxMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadErrorNetworkConnectTimeoutSleepMaxMs;
    }

    /// <summary>
    /// Overwrites the network-connect-timeout maximum sleep.
    /// </summary>
    private void SetDownloadErrorNetworkConnectTimeoutSleepMaxMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, long value)
    {
        downloadErrorNetworkConnectTimeoutSleepMaxMs = value;
    }

    /// <summary>
    /// Shared DefaultErrorMultiplicator for network connect timeouts.
    /// </summary>
    private double GetDefaultDownloadErrorNetworkConnectTimeoutSleepMultiplicator(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return DefaultErrorMultiplicator;
    }

    /// <summary>
    /// Reads the network-connect-timeout multiplicator.
    /// </summary>
    private double GetDownloadErrorNetworkConnectTimeoutSleepMultiplicator(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadErrorNetworkConnectTimeoutSleepMultiplicator;
    }

    /// <summary>
    /// Stores the network-connect-timeout multiplicator unchanged.
    /// </summary>
    private void SetDownloadErrorNetworkConnectTimeoutSleepMultiplicator(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, double value)
    {
        downloadErrorNetworkConnectTimeoutSleepMultiplicator = value;
    }

    /// <summary>
    /// Request-timeout tries default to the shared DefaultErrorMaxTries, like gateway and
    /// network-connect timeouts.
    /// </summary>
    private int GetDefaultDownloadErrorRequestTimeoutMaxTries(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return DefaultErrorMaxTries;
    }

    /// <summary>
    /// Returns the live request-timeout try count.
    /// </summary>
    private int GetDownloadErrorRequestTimeoutMaxTries(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadErrorRequestTimeoutMaxTries;
    }

    /// <summary>
    /// Stores the request-timeout try count without a range check.
    /// </summary>
    private void SetDownloadErrorRequestTimeoutMaxTries(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, int value)
    {
        downloadErrorRequestTimeoutMaxTries = value;
    }

    /// <summary>
    /// Shared DefaultErrorInitialSleepMs for request timeouts.
    /// </summary>
    private long GetDefaultDownloadErrorRequestTimeoutSleepInitialMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return DefaultErrorInitialSleepMs;
    }

    /// <summary>
    /// Reads the request-timeout initial sleep as last set.
    /// </summary>
    private long GetDownloadErrorRequestTimeoutSleepInitialMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadErrorRequestTimeoutSleepInitialMs;
    }

    /// <summary>
    /// Assigns the request-timeout initial sleep in milliseconds.
    /// </summary>
    private void SetDownloadErrorRequestTimeoutSleepInitialMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, long value)
    {
        downloadErrorRequestTimeoutSleepInitialMs = value;
    }

    /// <summary>
    /// Shared DefaultErrorMaximumSleepMs for request timeouts.
    /// </summary>
    private long GetDefaultDownloadErrorRequestTimeoutSleepMaxMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return DefaultErrorMaximumSleepMs;
    }

    /// <summary>
    /// Returns the stored request-timeout maximum sleep.
    /// </summary>
    private long GetDownloadErrorRequestTimeoutSleepMaxMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadErrorRequestTimeoutSleepMaxMs;
    }

    /// <summary>
    /// Overwrites the request-timeout maximum sleep.
    /// </summary>
    private void SetDownloadErrorRequestTimeoutSleepMaxMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, long value)
    {
        downloadErrorRequestTimeoutSleepMaxMs = value;
    }

    /// <summary>
    /// Shared DefaultErrorMultiplicator for request timeouts.
    /// </summary>
    private double GetDefaultDownloadErrorRequestTimeoutSleepMultiplicator(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return DefaultErrorMultiplicator;
    }

    /// <summary>
    /// Reads the request-timeout multiplicator.
    /// </summary>
    private double GetDownloadErrorRequestTimeoutSleepMultiplicator(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadErrorRequestTimeoutSleepMultiplicator;
    }

    /// <summary>
    /// Stores the request-timeout multiplicator as passed.
    /// </summary>
    private void SetDownloadErrorRequestTimeoutSleepMultiplicator(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, double value)
    {
        downloadErrorRequestTimeoutSleepMultiplicator = value;
    }

    /// <summary>
    /// The plain timeout category shares DefaultErrorMaxTries and DefaultErrorMultiplicator with
    /// other categories, but takes its two sleep defaults from dedicated DefaultErrorTimeout*
    /// constants.
    /// </summary>
    private int GetDefaultDownloadErrorTimeoutMaxTries(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return DefaultErrorMaxTries;
    }

    /// <summary>
    /// Returns the live timeout try count.
    /// </summary>
    private int GetDownloadErrorTimeoutMaxTries(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadErrorTimeoutMaxTries;
    }

    /// <summary>
    /// Stores the timeout try count unchanged.
    /// </summary>
    private void SetDownloadErrorTimeoutMaxTries(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, int value)
    {
        downloadErrorTimeoutMaxTries = value;
    }

    /// <summary>
    /// Returns DefaultErrorTimeoutInitialSleepMs, which is distinct from the
    /// DefaultErrorInitialSleepMs used by the other timeout-like categories. Changing either
    /// constant leaves the other group alone.
    /// </summary>
    private long GetDefaultDownloadErrorTimeoutSleepInitialMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return DefaultErrorTimeoutInitialSleepMs;
    }

    /// <summary>
    /// Reads the timeout initial sleep currently stored.
    /// </summary>
    private long GetDownloadErrorTimeoutSleepInitialMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadErrorTimeoutSleepInitialMs;
    }

    /// <summary>
    /// Assigns the timeout initial sleep in milliseconds.
    /// </summary>
    private void SetDownloadErrorTimeoutSleepInitialMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, long value)
    {
        downloadErrorTimeoutSleepInitialMs = value;
    }

    /// <summary>
    /// Returns DefaultErrorTimeoutMaximumSleepMs, the timeout category's own upper sleep default.
    /// </summary>
    private long GetDefaultDownloadErrorTimeoutSleepMaxMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return DefaultErrorTimeoutMaximumSleepMs;
    }

    /// <summary>
    /// Returns the stored timeout maximum sleep.
    /// </summary>
    private long GetDownloadErrorTimeoutSleepMaxMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadErrorTimeoutSleepMaxMs;
    }

    /// <summary>
    /// Overwrites the timeout maximum sleep.
    /// </summary>
    private void SetDownloadErrorTimeoutSleepMaxMs(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, long value)
    {
        downloadErrorTimeoutSleepMaxMs = value;
    }

    /// <summary>
    /// Returns the shared DefaultErrorMultiplicator. This default therefore moves together with
    /// five other categories, even though the timeout sleep bounds do not.
    /// </summary>
    private double GetDefaultDownloadErrorTimeoutSleepMultiplicator(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return DefaultErrorMultiplicator;
    }

    /// <summary>
    /// Reads the current timeout multiplicator.
    /// </summary>
    private double GetDownloadErrorTimeoutSleepMultiplicator(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadErrorTimeoutSleepMultiplicator;
    }

    /// <summary>
    /// Stores the timeout multiplicator exactly as given.
    /// </summary>
    private void SetDownloadErrorTimeoutSleepMultiplicator(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, double value)
    {
        downloadErrorTimeoutSleepMultiplicator = value;
    }

    /// <summary>
    /// Returns the unauthorized try count straight from its field.
    /// </summary>
    private int GetDownloadErrorUnauthorizedMaxTries(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep)
    {
        return downloadErrorUnauthorizedMaxTries;
    }

    /// <summary>
    /// Stores the unauthorized try count as passed. Like every setter here, it is a single field
    /// assignment with no validation.
    /// </summary>
    private void SetDownloadErrorUnauthorizedMaxTries(Draritix.Basics.GlobalState _owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep executionStep, int value)
    {
        downloadErrorUnauthorizedMaxTries = value;
    }
    #endregion
}
