/*
 * Holds the download error retry settings of the Exact Online XML provider, where each method
 * either reads or writes one HttpWorkerConfig member or returns one HttpWorkerConfig constant. The
 * error kinds are server unavailable, bad gateway, bad request, unprocessable entity, gateway
 * timeout, 590, network connect timeout, request timeout, plain timeout, unauthorized and not
 * implemented. Each kind has some of four settings: a try count (int), a first pause and a longest
 * pause (long milliseconds), and a growth factor (double). Most settings also have a default
 * getter. No method calls another, so they can be called in any order, and the only state between
 * calls is the HttpWorkerConfig member behind each pair.
 */
using System.Data.Common;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Web;
using System.Xml.XPath;

using Draritix.Basics;
using Draritix.Data;


using Npgsql;

using Draritix.Data.Providers;
using Draritix.Data.Providers.ExactOnline;

namespace Draritix.Data.Providers.ExactOnline;

public partial class ExactOnlineXmlProvider
   : XmlProviderFromHttpBase
{
    /// <summary>
    /// Each setting is one field per provider instance. The owner, options and step arguments are
    /// never read, so a value set during one step stays in force for every later step on the same
    /// instance.
    /// </summary>
    private long GetDownloadErrorServerUnavailableSleepInitialMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns whatever the last call to the matching setter stored. Before any Set, it returns
        // whatever value HttpWorkerConfig starts this member with.
        return HttpWorkerConfig.downloadErrorServerUnavailableSleepInitialMs;
    }

    /// <summary>
    /// The value is stored exactly as passed, with no range check, so zero, negative or very large
    /// pauses are kept unchanged.
    /// </summary>
    private void SetDownloadErrorServerUnavailableSleepInitialMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, long value)
    {
        // This is the only method here that writes this member, so the first pause for server
        // unavailable changes only through this setter or through direct access to
        // HttpWorkerConfig.
        HttpWorkerConfig.downloadErrorServerUnavailableSleepInitialMs = value;
    }

    /// <summary>
    /// Default getters return constants and never read the instance field. They give the same value
    /// after any Set, so passing one to the matching setter puts that setting back to its default.
    /// </summary>
    private long GetDefaultDownloadErrorServerUnavailableSleepMaxMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Server unavailable takes its longest pause and factor defaults from its own
        // DefaultDownloadErrorServerUnavailable constants, not from the shared ones.
        return HttpWorkerConfig.DefaultDownloadErrorServerUnavailableSleepMaxMs;
    }

    /// <summary>
    /// Reads the current longest pause for server unavailable. It pairs with the default getter
    /// above and the setter below, and all three work on the same setting.
    /// </summary>
    private long GetDownloadErrorServerUnavailableSleepMaxMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // This getter and the first pause getter read separate members. A longest pause smaller
        // than the first pause is not rejected or reconciled anywhere in these methods.
        return HttpWorkerConfig.downloadErrorServerUnavailableSleepMaxMs;
    }

    /// <summary>
    /// Writes the longest pause for server unavailable, independent of its first pause and factor.
    /// </summary>
    private void SetDownloadErrorServerUnavailableSleepMaxMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, long value)
    {
        // Setting 500 here while the first pause holds 1000 is accepted, and both members keep
        // those values, because no method compares them.
        HttpWorkerConfig.downloadErrorServerUnavailableSleepMaxMs = value;
    }

    /// <summary>
    /// The factor is a double, so fractional growth such as 1.5 can be stored, while the pauses
    /// themselves are whole milliseconds held as long. If each pause is the previous one times this
    /// factor, a first pause of 1000 ms with factor 2 runs 1000, 2000, 4000 ms until the longest
    /// pause caps it.
    /// </summary>
    private double GetDefaultDownloadErrorServerUnavailableSleepMultiplicator(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns the constant unchanged. Writing a new factor through the setter below never
        // changes what this default getter reports.
        return HttpWorkerConfig.DefaultDownloadErrorServerUnavailableSleepMultiplicator;
    }

    /// <summary>
    /// Reads the current growth factor for server unavailable, which is a double like every factor
    /// in this class.
    /// </summary>
    private double GetDownloadErrorServerUnavailableSleepMultiplicator(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // The value is returned exactly as the setter stored it, with no rounding to whole
        // numbers.
        return HttpWorkerConfig.downloadErrorServerUnavailableSleepMultiplicator;
    }

    /// <summary>
    /// Accepts any double, including fractions below 1, zero, negative numbers, NaN and infinity,
    /// since no check is made before the write.
    /// </summary>
    private void SetDownloadErrorServerUnavailableSleepMultiplicator(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, double value)
    {
        // Passing 2.5 stores 2.5, and the getter above then returns 2.5 until the next Set on this
        // member.
        HttpWorkerConfig.downloadErrorServerUnavailableSleepMultiplicator = value;
    }

    /// <summary>
    /// Try counts are int, while pause settings are long milliseconds. A value written through one
    /// setter is only seen by the getter of the same name and kind.
    /// </summary>
    private int GetDownloadErrorBadGatewayMaxTries(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns the bad gateway try count as an int, exactly as last set.
        return HttpWorkerConfig.downloadErrorBadGatewayMaxTries;
    }

    /// <summary>
    /// Writes the bad gateway try count. There is no default getter for this count beside it, so
    /// restoring a starting value means the caller has to supply the number.
    /// </summary>
    private void SetDownloadErrorBadGatewayMaxTries(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, int value)
    {
        // A count of 0 or a negative count is stored as passed, and the getter above returns that
        // same number afterwards.
        HttpWorkerConfig.downloadErrorBadGatewayMaxTries = value;
    }

    /// <summary>
    /// Bad gateway takes its first pause, longest pause and factor from the shared DefaultError
    /// constants. Changing one of those constants also changes the same default for unprocessable
    /// entity, gateway timeout, network connect timeout, request timeout, unauthorized and not
    /// implemented.
    /// </summary>
    private long GetDefaultDownloadErrorBadGatewaySleepInitialMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // HttpWorkerConfig.DefaultErrorInitialSleepMs is the default first pause for seven kinds
        // here: bad gateway, unprocessable entity, gateway timeout, network connect timeout,
        // request timeout, unauthorized and not implemented.
        return HttpWorkerConfig.DefaultErrorInitialSleepMs;
    }

    /// <summary>
    /// Reads the bad gateway first pause, whose member is separate from every other kind's first
    /// pause member.
    /// </summary>
    private long GetDownloadErrorBadGatewaySleepInitialMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // The value can differ from GetDefaultDownloadErrorBadGatewaySleepInitialMs once the
        // setter below has been called with another number.
        return HttpWorkerConfig.downloadErrorBadGatewaySleepInitialMs;
    }

    /// <summary>
    /// Writes the bad gateway first pause in milliseconds as a long, with no conversion from any
    /// other time unit.
    /// </summary>
    private void SetDownloadErrorBadGatewaySleepInitialMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, long value)
    {
        // Writing here leaves HttpWorkerConfig.DefaultErrorInitialSleepMs unchanged, so the shared
        // default stays the same for the other six kinds.
        HttpWorkerConfig.downloadErrorBadGatewaySleepInitialMs = value;
    }

    /// <summary>
    /// Returns the shared longest pause constant. The same constant serves bad gateway,
    /// unprocessable entity, gateway timeout, network connect timeout, request timeout and
    /// unauthorized.
    /// </summary>
    private long GetDefaultDownloadErrorBadGatewaySleepMaxMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // The longest pause default for bad gateway comes from the same constant as for most other
        // kinds, so tuning it here alone would need a separate constant.
        return HttpWorkerConfig.DefaultErrorMaximumSleepMs;
    }

    /// <summary>
    /// Reads the current bad gateway longest pause.
    /// </summary>
    private long GetDownloadErrorBadGatewaySleepMaxMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns the stored member rather than the constant, so it reflects any earlier Set.
        return HttpWorkerConfig.downloadErrorBadGatewaySleepMaxMs;
    }

    /// <summary>
    /// Writes the bad gateway longest pause with no comparison against its first pause.
    /// </summary>
    private void SetDownloadErrorBadGatewaySleepMaxMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, long value)
    {
        // Only this setter changes the bad gateway longest pause member.
        HttpWorkerConfig.downloadErrorBadGatewaySleepMaxMs = value;
    }

    /// <summary>
    /// Returns HttpWorkerConfig.DefaultErrorMultiplicator, which is also the default factor for
    /// unprocessable entity, gateway timeout, network connect timeout, request timeout, plain
    /// timeout and unauthorized.
    /// </summary>
    private double GetDefaultDownloadErrorBadGatewaySleepMultiplicator(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // The shared factor constant is a double. Its value is the same for all seven kinds that
        // use it.
        return HttpWorkerConfig.DefaultErrorMultiplicator;
    }

    /// <summary>
    /// Reads the current bad gateway growth factor.
    /// </summary>
    private double GetDownloadErrorBadGatewaySleepMultiplicator(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Reflects the last value passed to SetDownloadErrorBadGatewaySleepMultiplicator, and is
        // independent of the other kinds' factors.
        return HttpWorkerConfig.downloadErrorBadGatewaySleepMultiplicator;
    }

    /// <summary>
    /// Writes the bad gateway growth factor with no check on its range.
    /// </summary>
    private void SetDownloadErrorBadGatewaySleepMultiplicator(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, double value)
    {
        // Setting 1.5 here changes only bad gateway, and the shared default constant keeps its
        // value.
        HttpWorkerConfig.downloadErrorBadGatewaySleepMultiplicator = value;
    }

    /// <summary>
    /// Bad request is the only kind here with its own constant behind each of its four defaults, so
    /// none of them follow the shared DefaultError values.
    /// </summary>
    private int GetDefaultDownloadErrorBadRequestMaxTries(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // HttpWorkerConfig.DefaultHttpBadRequestMaximumTries is read only by this default getter
        // in this class.
        return HttpWorkerConfig.DefaultHttpBadRequestMaximumTries;
    }

    /// <summary>
    /// Reads the bad request try count currently in force.
    /// </summary>
    private int GetDownloadErrorBadRequestMaxTries(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns the stored count, which matches GetDefaultDownloadErrorBadRequestMaxTries only
        // while nothing has set it to another number.
        return HttpWorkerConfig.downloadErrorBadRequestMaxTries;
    }

    /// <summary>
    /// Writes the bad request try count as an int, accepting zero and negative numbers unchanged.
    /// </summary>
    private void SetDownloadErrorBadRequestMaxTries(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, int value)
    {
        // To restore the default, pass the result of GetDefaultDownloadErrorBadRequestMaxTries
        // into this setter.
        HttpWorkerConfig.downloadErrorBadRequestMaxTries = value;
    }

    /// <summary>
    /// Returns HttpWorkerConfig.DefaultHttpBadRequestInitialSleepMs, which no other default getter
    /// here reads.
    /// </summary>
    private long GetDefaultDownloadErrorBadRequestSleepInitialMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // The constant is returned as is, so this result does not follow later Sets on the bad
        // request first pause.
        return HttpWorkerConfig.DefaultHttpBadRequestInitialSleepMs;
    }

    /// <summary>
    /// Bad request's stored first pause starts independent of every other kind. Only this setter
    /// changes it.
    /// </summary>
    private long GetDownloadErrorBadRequestSleepInitialMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns the stored first pause in milliseconds.
        return HttpWorkerConfig.downloadErrorBadRequestSleepInitialMs;
    }

    /// <summary>
    /// Writes the bad request first pause. No other kind's setting is touched.
    /// </summary>
    private void SetDownloadErrorBadRequestSleepInitialMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, long value)
    {
        // The new value is visible immediately through GetDownloadErrorBadRequestSleepInitialMs,
        // because both methods use this one member.
        HttpWorkerConfig.downloadErrorBadRequestSleepInitialMs = value;
    }

    /// <summary>
    /// Returns the bad request longest pause constant as a long in milliseconds.
    /// </summary>
    private long GetDefaultDownloadErrorBadRequestSleepMaxMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Bad request's longest pause default is separate from HttpWorkerConfig.DefaultErrorMaximumSleepMs, so the
        // two can differ.
        return HttpWorkerConfig.DefaultHttpBadRequestMaximumSleepMs;
    }

    /// <summary>
    /// Reads the bad request longest pause currently stored.
    /// </summary>
    private long GetDownloadErrorBadRequestSleepMaxMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // The member is separate from the first pause member, so the two can be set in either
        // order.
        return HttpWorkerConfig.downloadErrorBadRequestSleepMaxMs;
    }

    /// <summary>
    /// Writes the bad request longest pause as passed.
    /// </summary>
    private void SetDownloadErrorBadRequestSleepMaxMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, long value)
    {
        // No clamp is applied here. A value below the stored first pause is kept as given.
        HttpWorkerConfig.downloadErrorBadRequestSleepMaxMs = value;
    }

    /// <summary>
    /// Returns HttpWorkerConfig.DefaultHttpBadRequestMultiplicator, a factor constant read only by
    /// this default getter.
    /// </summary>
    private double GetDefaultDownloadErrorBadRequestSleepMultiplicator(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // The constant is returned directly, so this result stays the same however often the
        // setter below is called.
        return HttpWorkerConfig.DefaultHttpBadRequestMultiplicator;
    }

    /// <summary>
    /// Reads the bad request growth factor currently in force.
    /// </summary>
    private double GetDownloadErrorBadRequestSleepMultiplicator(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns exactly the double last stored, with no rounding.
        return HttpWorkerConfig.downloadErrorBadRequestSleepMultiplicator;
    }

    /// <summary>
    /// Writes the bad request growth factor, accepting any double.
    /// </summary>
    private void SetDownloadErrorBadRequestSleepMultiplicator(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, double value)
    {
        // This is the last bad request setting. The next group, unprocessable entity, uses only
        // shared defaults for its pauses.
        HttpWorkerConfig.downloadErrorBadRequestSleepMultiplicator = value;
    }

    /// <summary>
    /// Unprocessable entity keeps its own try count field. Its pause defaults come from the shared
    /// DefaultError constants.
    /// </summary>
    private int GetDownloadErrorUnprocessableEntityMaxTries(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns the unprocessable entity try count as last set.
        return HttpWorkerConfig.downloadErrorUnprocessableEntityMaxTries;
    }

    /// <summary>
    /// Writes the unprocessable entity try count. There is no default getter for this count, so the
    /// caller supplies the number itself.
    /// </summary>
    private void SetDownloadErrorUnprocessableEntityMaxTries(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, int value)
    {
        // A value stored here is read back only through
        // GetDownloadErrorUnprocessableEntityMaxTries.
        HttpWorkerConfig.downloadErrorUnprocessableEntityMaxTries = value;
    }

    /// <summary>
    /// Returns the shared default first pause, the same number bad gateway and the timeout groups
    /// start from, except for plain timeout.
    /// </summary>
    private long GetDefaultDownloadErrorUnprocessableEntitySleepInitialMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // HttpWorkerConfig.DefaultErrorInitialSleepMs is returned unchanged.
        return HttpWorkerConfig.DefaultErrorInitialSleepMs;
    }

    /// <summary>
    /// Reads the unprocessable entity first pause currently stored.
    /// </summary>
    private long GetDownloadErrorUnprocessableEntitySleepInitialMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // The value follows earlier Sets only on this member, and not on bad gateway or any other
        // kind.
        return HttpWorkerConfig.downloadErrorUnprocessableEntitySleepInitialMs;
    }

    /// <summary>
    /// Writes the unprocessable entity first pause in milliseconds.
    /// </summary>
    private void SetDownloadErrorUnprocessableEntitySleepInitialMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, long value)
    {
        // Any long is accepted, including zero and negative numbers.
        HttpWorkerConfig.downloadErrorUnprocessableEntitySleepInitialMs = value;
    }

    /// <summary>
    /// Returns the shared longest pause default.
    /// </summary>
    private long GetDefaultDownloadErrorUnprocessableEntitySleepMaxMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // This value equals GetDefaultDownloadErrorBadGatewaySleepMaxMs, because both return
        // HttpWorkerConfig.DefaultErrorMaximumSleepMs.
        return HttpWorkerConfig.DefaultErrorMaximumSleepMs;
    }

    /// <summary>
    /// Reads the unprocessable entity longest pause.
    /// </summary>
    private long GetDownloadErrorUnprocessableEntitySleepMaxMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns the stored member, not the shared constant.
        return HttpWorkerConfig.downloadErrorUnprocessableEntitySleepMaxMs;
    }

    /// <summary>
    /// Writes the unprocessable entity longest pause.
    /// </summary>
    private void SetDownloadErrorUnprocessableEntitySleepMaxMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, long value)
    {
        // Setting this does not change the longest pause of any other kind.
        HttpWorkerConfig.downloadErrorUnprocessableEntitySleepMaxMs = value;
    }

    /// <summary>
    /// Returns the shared default factor.
    /// </summary>
    private double GetDefaultDownloadErrorUnprocessableEntitySleepMultiplicator(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // HttpWorkerConfig.DefaultErrorMultiplicator is returned, so resetting means passing this
        // value to SetDownloadErrorUnprocessableEntitySleepMultiplicator.
        return HttpWorkerConfig.DefaultErrorMultiplicator;
    }

    /// <summary>
    /// Reads the unprocessable entity growth factor.
    /// </summary>
    private double GetDownloadErrorUnprocessableEntitySleepMultiplicator(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns the double as stored.
        return HttpWorkerConfig.downloadErrorUnprocessableEntitySleepMultiplicator;
    }

    /// <summary>
    /// Writes the unprocessable entity growth factor.
    /// </summary>
    private void SetDownloadErrorUnprocessableEntitySleepMultiplicator(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, double value)
    {
        // The value is kept as passed, so a factor of 1 stays 1 and a factor of 0 stays 0.
        HttpWorkerConfig.downloadErrorUnprocessableEntitySleepMultiplicator = value;
    }

    /// <summary>
    /// Gateway timeout, network connect timeout, request timeout and the plain timeout all draw
    /// their default try count from HttpWorkerConfig.DefaultErrorMaxTries. A change there affects all four.
    /// </summary>
    private int GetDefaultDownloadErrorGatewayTimeoutMaxTries(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // HttpWorkerConfig.DefaultErrorMaxTries is the only shared default try count here. The try
        // count defaults for bad request and 590 come from their own constants.
        return HttpWorkerConfig.DefaultErrorMaxTries;
    }

    /// <summary>
    /// Reads the gateway timeout try count.
    /// </summary>
    private int GetDownloadErrorGatewayTimeoutMaxTries(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns the stored count, which starts apart from the other timeout groups' counts.
        return HttpWorkerConfig.downloadErrorGatewayTimeoutMaxTries;
    }

    /// <summary>
    /// Writes the gateway timeout try count.
    /// </summary>
    private void SetDownloadErrorGatewayTimeoutMaxTries(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, int value)
    {
        // Storing 3 here changes only the gateway timeout count. The network connect, request and
        // plain timeout counts stay as they were.
        HttpWorkerConfig.downloadErrorGatewayTimeoutMaxTries = value;
    }

    /// <summary>
    /// Returns the shared default first pause for gateway timeout.
    /// </summary>
    private long GetDefaultDownloadErrorGatewayTimeoutSleepInitialMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Gateway timeout does not use HttpWorkerConfig.DefaultErrorTimeoutInitialSleepMs. Only
        // the plain timeout group reads that constant.
        return HttpWorkerConfig.DefaultErrorInitialSleepMs;
    }

    /// <summary>
    /// Reads the gateway timeout first pause.
    /// </summary>
    private long GetDownloadErrorGatewayTimeoutSleepInitialMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns the member written by SetDownloadErrorGatewayTimeoutSleepInitialMs.
        return HttpWorkerConfig.downloadErrorGatewayTimeoutSleepInitialMs;
    }

    /// <summary>
    /// Writes the gateway timeout first pause in milliseconds.
    /// </summary>
    private void SetDownloadErrorGatewayTimeoutSleepInitialMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, long value)
    {
        // The value is stored unchanged.
        HttpWorkerConfig.downloadErrorGatewayTimeoutSleepInitialMs = value;
    }

    /// <summary>
    /// Returns the shared longest pause default for gateway timeout.
    /// </summary>
    private long GetDefaultDownloadErrorGatewayTimeoutSleepMaxMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // The plain timeout group reads another constant here, so gateway timeout and plain
        // timeout can start with different longest pauses.
        return HttpWorkerConfig.DefaultErrorMaximumSleepMs;
    }

    /// <summary>
    /// Reads the gateway timeout longest pause.
    /// </summary>
    private long GetDownloadErrorGatewayTimeoutSleepMaxMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns the stored value rather than the default.
        return HttpWorkerConfig.downloadErrorGatewayTimeoutSleepMaxMs;
    }

    /// <summary>
    /// Writes the gateway timeout longest pause.
    /// </summary>
    private void SetDownloadErrorGatewayTimeoutSleepMaxMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, long value)
    {
        // No comparison with the gateway timeout first pause is made.
        HttpWorkerConfig.downloadErrorGatewayTimeoutSleepMaxMs = value;
    }

    /// <summary>
    /// Returns the shared default factor for gateway timeout.
    /// </summary>
    private double GetDefaultDownloadErrorGatewayTimeoutSleepMultiplicator(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // This is the same constant the plain timeout group uses for its factor default.
        return HttpWorkerConfig.DefaultErrorMultiplicator;
    }

    /// <summary>
    /// Reads the gateway timeout growth factor.
    /// </summary>
    private double GetDownloadErrorGatewayTimeoutSleepMultiplicator(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns the double last set.
        return HttpWorkerConfig.downloadErrorGatewayTimeoutSleepMultiplicator;
    }

    /// <summary>
    /// Writes the gateway timeout growth factor.
    /// </summary>
    private void SetDownloadErrorGatewayTimeoutSleepMultiplicator(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, double value)
    {
        // Any double is kept as passed.
        HttpWorkerConfig.downloadErrorGatewayTimeoutSleepMultiplicator = value;
    }

    /// <summary>
    /// Every 590 default comes from its own DefaultHttp590 constant, not from the shared
    /// DefaultError ones.
    /// </summary>
    private int GetDefaultDownloadError590MaxTries(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns HttpWorkerConfig.DefaultHttp590MaximumTries unchanged.
        return HttpWorkerConfig.DefaultHttp590MaximumTries;
    }

    /// <summary>
    /// The stored 590 try count is its own field, so changing it does not touch any other kind.
    /// </summary>
    private int GetDownloadError590MaxTries(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns exactly the int last passed to SetDownloadError590MaxTries.
        return HttpWorkerConfig.downloadError590MaxTries;
    }

    /// <summary>
    /// Writes the 590 try count.
    /// </summary>
    private void SetDownloadError590MaxTries(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, int value)
    {
        // Passing GetDefaultDownloadError590MaxTries here restores the count's default.
        HttpWorkerConfig.downloadError590MaxTries = value;
    }

    /// <summary>
    /// Returns the 590 default first pause in milliseconds.
    /// </summary>
    private long GetDefaultDownloadError590SleepInitialMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // The first pause default for 590 is independent of the other kinds' first pause defaults.
        return HttpWorkerConfig.DefaultHttp590InitialSleepMs;
    }

    /// <summary>
    /// Reads the 590 first pause currently stored.
    /// </summary>
    private long GetDownloadError590SleepInitialMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns the stored member, not HttpWorkerConfig.DefaultHttp590InitialSleepMs.
        return HttpWorkerConfig.downloadError590SleepInitialMs;
    }

    /// <summary>
    /// Writes the 590 first pause.
    /// </summary>
    private void SetDownloadError590SleepInitialMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, long value)
    {
        // The value is stored without a range check.
        HttpWorkerConfig.downloadError590SleepInitialMs = value;
    }

    /// <summary>
    /// Returns the 590 default longest pause.
    /// </summary>
    private long GetDefaultDownloadError590SleepMaxMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // HttpWorkerConfig.DefaultHttp590MaximumSleepMs is read only by this method here.
        return HttpWorkerConfig.DefaultHttp590MaximumSleepMs;
    }

    /// <summary>
    /// Reads the 590 longest pause.
    /// </summary>
    private long GetDownloadError590SleepMaxMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns the value last set for 590.
        return HttpWorkerConfig.downloadError590SleepMaxMs;
    }

    /// <summary>
    /// Writes the 590 longest pause.
    /// </summary>
    private void SetDownloadError590SleepMaxMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, long value)
    {
        // Setting this member does not change the 590 first pause or factor.
        HttpWorkerConfig.downloadError590SleepMaxMs = value;
    }

    /// <summary>
    /// Returns the 590 default factor.
    /// </summary>
    private double GetDefaultDownloadError590SleepMultiplicator(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // HttpWorkerConfig.DefaultHttp590Multiplicator is returned unchanged.
        return HttpWorkerConfig.DefaultHttp590Multiplicator;
    }

    /// <summary>
    /// Reads the 590 growth factor.
    /// </summary>
    private double GetDownloadError590SleepMultiplicator(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns the double as stored.
        return HttpWorkerConfig.downloadError590SleepMultiplicator;
    }

    /// <summary>
    /// Writes the 590 growth factor.
    /// </summary>
    private void SetDownloadError590SleepMultiplicator(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, double value)
    {
        // Any double, including fractional values, is stored unchanged.
        HttpWorkerConfig.downloadError590SleepMultiplicator = value;
    }

    /// <summary>
    /// Network connect timeout is likewise a separate group from both timeout groups, with all four
    /// defaults taken from the shared constants.
    /// </summary>
    private int GetDefaultDownloadErrorNetworkConnectTimeoutMaxTries(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns the shared default try count, the same value as the gateway timeout, request
        // timeout and plain timeout defaults.
        return HttpWorkerConfig.DefaultErrorMaxTries;
    }

    /// <summary>
    /// Reads the network connect timeout try count.
    /// </summary>
    private int GetDownloadErrorNetworkConnectTimeoutMaxTries(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns the member that only SetDownloadErrorNetworkConnectTimeoutMaxTries writes.
        return HttpWorkerConfig.downloadErrorNetworkConnectTimeoutMaxTries;
    }

    /// <summary>
    /// Writes the network connect timeout try count.
    /// </summary>
    private void SetDownloadErrorNetworkConnectTimeoutMaxTries(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, int value)
    {
        // Zero and negative counts are kept as passed.
        HttpWorkerConfig.downloadErrorNetworkConnectTimeoutMaxTries = value;
    }

    /// <summary>
    /// Returns the shared default first pause.
    /// </summary>
    private long GetDefaultDownloadErrorNetworkConnectTimeoutSleepInitialMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // HttpWorkerConfig.DefaultErrorInitialSleepMs is returned unchanged.
        return HttpWorkerConfig.DefaultErrorInitialSleepMs;
    }

    /// <summary>
    /// Reads the network connect timeout first pause.
    /// </summary>
    private long GetDownloadErrorNetworkConnectTimeoutSleepInitialMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns the stored member.
        return HttpWorkerConfig.downloadErrorNetworkConnectTimeoutSleepInitialMs;
    }

    /// <summary>
    /// Writes the network connect timeout first pause.
    /// </summary>
    private void SetDownloadErrorNetworkConnectTimeoutSleepInitialMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, long value)
    {
        // This changes only the network connect timeout member.
        HttpWorkerConfig.downloadErrorNetworkConnectTimeoutSleepInitialMs = value;
    }

    /// <summary>
    /// Returns the shared default longest pause.
    /// </summary>
    private long GetDefaultDownloadErrorNetworkConnectTimeoutSleepMaxMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // HttpWorkerConfig.DefaultErrorMaximumSleepMs is returned unchanged.
        return HttpWorkerConfig.DefaultErrorMaximumSleepMs;
    }

    /// <summary>
    /// Reads the network connect timeout longest pause.
    /// </summary>
    private long GetDownloadErrorNetworkConnectTimeoutSleepMaxMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns the stored member.
        return HttpWorkerConfig.downloadErrorNetworkConnectTimeoutSleepMaxMs;
    }

    /// <summary>
    /// Writes the network connect timeout longest pause.
    /// </summary>
    private void SetDownloadErrorNetworkConnectTimeoutSleepMaxMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, long value)
    {
        // The value is stored without a check against the first pause.
        HttpWorkerConfig.downloadErrorNetworkConnectTimeoutSleepMaxMs = value;
    }

    /// <summary>
    /// Returns the shared default factor.
    /// </summary>
    private double GetDefaultDownloadErrorNetworkConnectTimeoutSleepMultiplicator(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // HttpWorkerConfig.DefaultErrorMultiplicator is returned unchanged.
        return HttpWorkerConfig.DefaultErrorMultiplicator;
    }

    /// <summary>
    /// Reads the network connect timeout growth factor.
    /// </summary>
    private double GetDownloadErrorNetworkConnectTimeoutSleepMultiplicator(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns the stored double.
        return HttpWorkerConfig.downloadErrorNetworkConnectTimeoutSleepMultiplicator;
    }

    /// <summary>
    /// Writes the network connect timeout growth factor.
    /// </summary>
    private void SetDownloadErrorNetworkConnectTimeoutSleepMultiplicator(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, double value)
    {
        // Any double is kept as passed.
        HttpWorkerConfig.downloadErrorNetworkConnectTimeoutSleepMultiplicator = value;
    }

    /// <summary>
    /// Request timeout is a group of its own, apart from the plain timeout group, and starts from
    /// the shared pause defaults rather than the DefaultErrorTimeout ones.
    /// </summary>
    private int GetDefaultDownloadErrorRequestTimeoutMaxTries(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns the shared default try count for request timeout.
        return HttpWorkerConfig.DefaultErrorMaxTries;
    }

    /// <summary>
    /// Reads the request timeout try count.
    /// </summary>
    private int GetDownloadErrorRequestTimeoutMaxTries(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns the member written by SetDownloadErrorRequestTimeoutMaxTries.
        return HttpWorkerConfig.downloadErrorRequestTimeoutMaxTries;
    }

    /// <summary>
    /// Writes the request timeout try count.
    /// </summary>
    private void SetDownloadErrorRequestTimeoutMaxTries(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, int value)
    {
        // This changes only the request timeout count, not the plain timeout count.
        HttpWorkerConfig.downloadErrorRequestTimeoutMaxTries = value;
    }

    /// <summary>
    /// Returns the shared default first pause.
    /// </summary>
    private long GetDefaultDownloadErrorRequestTimeoutSleepInitialMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns HttpWorkerConfig.DefaultErrorInitialSleepMs, not
        // HttpWorkerConfig.DefaultErrorTimeoutInitialSleepMs.
        return HttpWorkerConfig.DefaultErrorInitialSleepMs;
    }

    /// <summary>
    /// Reads the request timeout first pause.
    /// </summary>
    private long GetDownloadErrorRequestTimeoutSleepInitialMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns the stored member.
        return HttpWorkerConfig.downloadErrorRequestTimeoutSleepInitialMs;
    }

    /// <summary>
    /// Writes the request timeout first pause.
    /// </summary>
    private void SetDownloadErrorRequestTimeoutSleepInitialMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, long value)
    {
        // The value is stored unchanged.
        HttpWorkerConfig.downloadErrorRequestTimeoutSleepInitialMs = value;
    }

    /// <summary>
    /// Returns the shared default longest pause.
    /// </summary>
    private long GetDefaultDownloadErrorRequestTimeoutSleepMaxMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns HttpWorkerConfig.DefaultErrorMaximumSleepMs, not
        // HttpWorkerConfig.DefaultErrorTimeoutMaximumSleepMs.
        return HttpWorkerConfig.DefaultErrorMaximumSleepMs;
    }

    /// <summary>
    /// Reads the request timeout longest pause.
    /// </summary>
    private long GetDownloadErrorRequestTimeoutSleepMaxMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns the stored member.
        return HttpWorkerConfig.downloadErrorRequestTimeoutSleepMaxMs;
    }

    /// <summary>
    /// Writes the request timeout longest pause.
    /// </summary>
    private void SetDownloadErrorRequestTimeoutSleepMaxMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, long value)
    {
        // No clamp is applied.
        HttpWorkerConfig.downloadErrorRequestTimeoutSleepMaxMs = value;
    }

    /// <summary>
    /// Returns the shared default factor.
    /// </summary>
    private double GetDefaultDownloadErrorRequestTimeoutSleepMultiplicator(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // HttpWorkerConfig.DefaultErrorMultiplicator is returned unchanged.
        return HttpWorkerConfig.DefaultErrorMultiplicator;
    }

    /// <summary>
    /// Reads the request timeout growth factor.
    /// </summary>
    private double GetDownloadErrorRequestTimeoutSleepMultiplicator(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns the stored double.
        return HttpWorkerConfig.downloadErrorRequestTimeoutSleepMultiplicator;
    }

    /// <summary>
    /// Writes the request timeout growth factor.
    /// </summary>
    private void SetDownloadErrorRequestTimeoutSleepMultiplicator(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, double value)
    {
        // Any double is kept as passed.
        HttpWorkerConfig.downloadErrorRequestTimeoutSleepMultiplicator = value;
    }

    /// <summary>
    /// Returns the shared default try count for the plain timeout group.
    /// </summary>
    private int GetDefaultDownloadErrorTimeoutMaxTries(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // HttpWorkerConfig.DefaultErrorMaxTries is returned unchanged.
        return HttpWorkerConfig.DefaultErrorMaxTries;
    }

    /// <summary>
    /// The plain timeout try count field is separate from the request timeout and network connect
    /// timeout fields, even though all three defaults come from the same constant.
    /// </summary>
    private int GetDownloadErrorTimeoutMaxTries(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns the stored plain timeout count.
        return HttpWorkerConfig.downloadErrorTimeoutMaxTries;
    }

    /// <summary>
    /// Writes the plain timeout try count.
    /// </summary>
    private void SetDownloadErrorTimeoutMaxTries(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, int value)
    {
        // Only this setter changes the plain timeout count member.
        HttpWorkerConfig.downloadErrorTimeoutMaxTries = value;
    }

    /// <summary>
    /// The plain timeout group has its own first and longest pause constants, but its factor still
    /// comes from the shared HttpWorkerConfig.DefaultErrorMultiplicator.
    /// </summary>
    private long GetDefaultDownloadErrorTimeoutSleepInitialMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // HttpWorkerConfig.DefaultErrorTimeoutInitialSleepMs is read only by this default getter
        // here.
        return HttpWorkerConfig.DefaultErrorTimeoutInitialSleepMs;
    }

    /// <summary>
    /// Reads the plain timeout first pause.
    /// </summary>
    private long GetDownloadErrorTimeoutSleepInitialMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns the stored member, which can differ from its default after a Set.
        return HttpWorkerConfig.downloadErrorTimeoutSleepInitialMs;
    }

    /// <summary>
    /// Writes the plain timeout first pause.
    /// </summary>
    private void SetDownloadErrorTimeoutSleepInitialMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, long value)
    {
        // The value is stored unchanged.
        HttpWorkerConfig.downloadErrorTimeoutSleepInitialMs = value;
    }

    /// <summary>
    /// Returns the plain timeout default longest pause.
    /// </summary>
    private long GetDefaultDownloadErrorTimeoutSleepMaxMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // The plain timeout's longest pause default comes from HttpWorkerConfig.DefaultErrorTimeoutMaximumSleepMs,
        // not HttpWorkerConfig.DefaultErrorMaximumSleepMs.
        return HttpWorkerConfig.DefaultErrorTimeoutMaximumSleepMs;
    }

    /// <summary>
    /// Reads the plain timeout longest pause.
    /// </summary>
    private long GetDownloadErrorTimeoutSleepMaxMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns the stored member.
        return HttpWorkerConfig.downloadErrorTimeoutSleepMaxMs;
    }

    /// <summary>
    /// Writes the plain timeout longest pause.
    /// </summary>
    private void SetDownloadErrorTimeoutSleepMaxMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, long value)
    {
        // This is stored without comparing it to the first pause.
        HttpWorkerConfig.downloadErrorTimeoutSleepMaxMs = value;
    }

    /// <summary>
    /// Returns the shared default factor for plain timeout.
    /// </summary>
    private double GetDefaultDownloadErrorTimeoutSleepMultiplicator(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // HttpWorkerConfig.DefaultErrorMultiplicator is returned unchanged.
        return HttpWorkerConfig.DefaultErrorMultiplicator;
    }

    /// <summary>
    /// Reads the plain timeout growth factor.
    /// </summary>
    private double GetDownloadErrorTimeoutSleepMultiplicator(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns the stored double.
        return HttpWorkerConfig.downloadErrorTimeoutSleepMultiplicator;
    }

    /// <summary>
    /// Writes the plain timeout growth factor.
    /// </summary>
    private void SetDownloadErrorTimeoutSleepMultiplicator(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, double value)
    {
        // Any double is kept as passed.
        HttpWorkerConfig.downloadErrorTimeoutSleepMultiplicator = value;
    }

    /// <summary>
    /// Unauthorized keeps its own try count field, read and written only through this getter and
    /// its setter.
    /// </summary>
    private int GetDownloadErrorUnauthorizedMaxTries(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns the unauthorized count exactly as stored.
        return HttpWorkerConfig.downloadErrorUnauthorizedMaxTries;
    }

    /// <summary>
    /// Writes the unauthorized try count. There is no default getter for it, so resetting needs an
    /// explicit number.
    /// </summary>
    private void SetDownloadErrorUnauthorizedMaxTries(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, int value)
    {
        // Zero and negative counts are stored as passed.
        HttpWorkerConfig.downloadErrorUnauthorizedMaxTries = value;
    }

    /// <summary>
    /// Returns the shared default first pause for unauthorized.
    /// </summary>
    private long GetDefaultDownloadErrorUnauthorizedSleepInitialMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // HttpWorkerConfig.DefaultErrorInitialSleepMs is returned unchanged.
        return HttpWorkerConfig.DefaultErrorInitialSleepMs;
    }

    /// <summary>
    /// Reads the unauthorized first pause.
    /// </summary>
    private long GetDownloadErrorUnauthorizedSleepInitialMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns the stored member.
        return HttpWorkerConfig.downloadErrorUnauthorizedSleepInitialMs;
    }

    /// <summary>
    /// Writes the unauthorized first pause.
    /// </summary>
    private void SetDownloadErrorUnauthorizedSleepInitialMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, long value)
    {
        // This changes only the unauthorized member.
        HttpWorkerConfig.downloadErrorUnauthorizedSleepInitialMs = value;
    }

    /// <summary>
    /// Returns the shared default longest pause for unauthorized.
    /// </summary>
    private long GetDefaultDownloadErrorUnauthorizedSleepMaxMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // HttpWorkerConfig.DefaultErrorMaximumSleepMs is returned unchanged.
        return HttpWorkerConfig.DefaultErrorMaximumSleepMs;
    }

    /// <summary>
    /// Reads the unauthorized longest pause.
    /// </summary>
    private long GetDownloadErrorUnauthorizedSleepMaxMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns the stored member.
        return HttpWorkerConfig.downloadErrorUnauthorizedSleepMaxMs;
    }

    /// <summary>
    /// Writes the unauthorized longest pause.
    /// </summary>
    private void SetDownloadErrorUnauthorizedSleepMaxMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, long value)
    {
        // The value is stored without a range check.
        HttpWorkerConfig.downloadErrorUnauthorizedSleepMaxMs = value;
    }

    /// <summary>
    /// Returns the shared default factor for unauthorized.
    /// </summary>
    private double GetDefaultDownloadErrorUnauthorizedSleepMultiplicator(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // HttpWorkerConfig.DefaultErrorMultiplicator is returned unchanged.
        return HttpWorkerConfig.DefaultErrorMultiplicator;
    }

    /// <summary>
    /// Reads the unauthorized growth factor.
    /// </summary>
    private double GetDownloadErrorUnauthorizedSleepMultiplicator(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns the stored double.
        return HttpWorkerConfig.downloadErrorUnauthorizedSleepMultiplicator;
    }

    /// <summary>
    /// Writes the unauthorized growth factor.
    /// </summary>
    private void SetDownloadErrorUnauthorizedSleepMultiplicator(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, double value)
    {
        // Any double is kept as passed.
        HttpWorkerConfig.downloadErrorUnauthorizedSleepMultiplicator = value;
    }

    /// <summary>
    /// Not implemented keeps its own try count field, separate from every other kind's.
    /// </summary>
    private int GetDownloadErrorNotImplementedMaxTries(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns the not implemented count as last set.
        return HttpWorkerConfig.downloadErrorNotImplementedMaxTries;
    }

    /// <summary>
    /// Writes the not implemented try count. There is no default getter for this count.
    /// </summary>
    private void SetDownloadErrorNotImplementedMaxTries(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, int value)
    {
        // Zero and negative values are stored unchanged.
        HttpWorkerConfig.downloadErrorNotImplementedMaxTries = value;
    }

    /// <summary>
    /// Returns the shared default first pause for not implemented.
    /// </summary>
    private long GetDefaultDownloadErrorNotImplementedSleepInitialMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // HttpWorkerConfig.DefaultErrorInitialSleepMs is returned unchanged.
        return HttpWorkerConfig.DefaultErrorInitialSleepMs;
    }

    /// <summary>
    /// The not implemented first pause is held in its own field. Setting it leaves the shared
    /// HttpWorkerConfig.DefaultErrorInitialSleepMs default untouched.
    /// </summary>
    private long GetDownloadErrorNotImplementedSleepInitialMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step)
    {
        // Returns the stored member, which equals the default only until the setter below writes
        // another value.
        return HttpWorkerConfig.downloadErrorNotImplementedSleepInitialMs;
    }

    /// <summary>
    /// Writes the not implemented first pause, the last setting of this group.
    /// </summary>
    private void SetDownloadErrorNotImplementedSleepInitialMs(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, SqlExecutionStep step, long value)
    {
        // The value is stored as passed, with no check on its range.
        HttpWorkerConfig.downloadErrorNotImplementedSleepInitialMs = value;
    }
}
