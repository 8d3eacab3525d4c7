/*
 * Holds get and set accessors for per-error-kind settings kept on a `config` object. The kinds are
 * unprocessable entity, gateway timeout, 590, network connect timeout, forbidden, request timeout,
 * timeout, unknown, unauthorized, not implemented, not found and too many requests, and the
 * settings are named as maximum tries, initial sleep in milliseconds, maximum sleep in
 * milliseconds and a sleep multiplicator. Every accessor takes GlobalState, ExecutionOptions and
 * SqlExecutionStep first, but no body reads them, so a result depends only on `config`. Each
 * setter writes a downloadError-prefixed member that its matching getter reads back. The "Default"
 * getters read separate members that no setter here writes, and no call order between any of these
 * methods is required.
 */
using Draritix.Basics;

namespace Draritix.Data.Providers.Http
{
    public static partial class HttpWorker
    {
        private sealed partial class AttributeHandlers
        {
            /// <summary>
            /// Reads the unprocessable-entity maximum sleep straight from config. None of the three
            /// leading parameters is read, so passing null for any of them does not change the
            /// result.
            /// </summary>
            internal long GetUnprocessableEntitySleepMaxMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorUnprocessableEntitySleepMaxMs;
            }

            /// <summary>
            /// Writes the value with no range check, so zero, negative or very large millisecond
            /// values all reach config as given. GetUnprocessableEntitySleepMaxMs reads the same
            /// member back.
            /// </summary>
            internal void SetUnprocessableEntitySleepMaxMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, long value)
            {
                config.downloadErrorUnprocessableEntitySleepMaxMs = value;
            }

            /// <summary>
            /// Returns the shared DefaultErrorMultiplicator. The gateway timeout, network connect,
            /// request timeout, timeout, unknown, unauthorized, not implemented and not found
            /// default-multiplicator getters read this same member, so all of them return one
            /// number.
            /// </summary>
            internal double GetDefaultErrorMultiplicator2(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultErrorMultiplicator;
            }

            /// <summary>
            /// Unprocessable-entity multiplicator as a double, so fractional factors such as 1.5
            /// can be held. Only the maximum sleep and this multiplicator have accessors for this
            /// kind here.
            /// </summary>
            internal double GetUnprocessableEntitySleepMultiplicator(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorUnprocessableEntitySleepMultiplicator;
            }

            /// <summary>
            /// Stores the multiplicator without validation; this method does not reject a value of
            /// zero, one, below one or NaN.
            /// </summary>
            internal void SetUnprocessableEntitySleepMultiplicator(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, double value)
            {
                config.downloadErrorUnprocessableEntitySleepMultiplicator = value;
            }

            /// <summary>
            /// Returns DefaultErrorMaxTries. Get590DefaultMaxTries, GetForbiddenDefaultMaxTries,
            /// GetTimeoutDefaultMaxTries and GetUnknownDefaultMaxTries read this same member too.
            /// </summary>
            internal int GetDefaultErrorMaxTries2(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultErrorMaxTries;
            }

            /// <summary>
            /// Starts the gateway-timeout group. Like most kinds below, it has a get and set pair
            /// for tries, initial sleep, maximum sleep and multiplicator, each backed by its own
            /// downloadError-prefixed member of config.
            /// </summary>
            internal int GetGatewayTimeoutMaxTries(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorGatewayTimeoutMaxTries;
            }

            /// <summary>
            /// Stores the gateway-timeout try count as an int without a range check, so zero or a
            /// negative count is written as given.
            /// </summary>
            internal void SetGatewayTimeoutMaxTries(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value)
            {
                config.downloadErrorGatewayTimeoutMaxTries = value;
            }

            /// <summary>
            /// Returns DefaultErrorInitialSleepMs, which the network connect, request timeout,
            /// unauthorized, not implemented and not found default initial-sleep getters also
            /// return. The timeout and unknown kinds read their own default members instead.
            /// </summary>
            internal long GetDefaultErrorInitialSleepMs2(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultErrorInitialSleepMs;
            }

            /// <summary>
            /// Reads the gateway-timeout initial sleep as a long. A millisecond value past the int
            /// range, for example 3,000,000,000, fits without overflow.
            /// </summary>
            internal long GetGatewayTimeoutSleepInitialMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorGatewayTimeoutSleepInitialMs;
            }

            /// <summary>
            /// Writes the gateway-timeout initial sleep unchecked. Nothing here compares it with
            /// the gateway-timeout maximum sleep, so an initial value larger than the maximum can
            /// be stored.
            /// </summary>
            internal void SetGatewayTimeoutSleepInitialMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, long value)
            {
                config.downloadErrorGatewayTimeoutSleepInitialMs = value;
            }

            /// <summary>
            /// Returns DefaultErrorMaximumSleepMs. The network connect, request timeout,
            /// unauthorized, not implemented and not found default maximum-sleep getters return
            /// this same member.
            /// </summary>
            internal long GetDefaultErrorMaximumSleepMs2(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultErrorMaximumSleepMs;
            }

            /// <summary>
            /// Reads the gateway-timeout maximum sleep in milliseconds from the member that
            /// SetGatewayTimeoutSleepMaxMs writes.
            /// </summary>
            internal long GetGatewayTimeoutSleepMaxMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorGatewayTimeoutSleepMaxMs;
            }

            /// <summary>
            /// Writes the gateway-timeout maximum sleep with no check against its initial sleep,
            /// zero or negative values.
            /// </summary>
            internal void SetGatewayTimeoutSleepMaxMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, long value)
            {
                config.downloadErrorGatewayTimeoutSleepMaxMs = value;
            }

            /// <summary>
            /// Reads the same DefaultErrorMultiplicator member as GetDefaultErrorMultiplicator2, so
            /// the two methods return the same value.
            /// </summary>
            internal double GetGatewayTimeoutDefaultMultiplicator(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultErrorMultiplicator;
            }

            /// <summary>
            /// Reads the gateway-timeout multiplicator. After a call to
            /// SetGatewayTimeoutSleepMultiplicator with 2.0, this returns the member that call
            /// wrote, while GetGatewayTimeoutDefaultMultiplicator still reads
            /// DefaultErrorMultiplicator.
            /// </summary>
            internal double GetGatewayTimeoutSleepMultiplicator(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorGatewayTimeoutSleepMultiplicator;
            }

            /// <summary>
            /// Stores the gateway-timeout multiplicator unchecked.
            /// </summary>
            internal void SetGatewayTimeoutSleepMultiplicator(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, double value)
            {
                config.downloadErrorGatewayTimeoutSleepMultiplicator = value;
            }

            /// <summary>
            /// Starts the 590 group. Its default tries, initial sleep, maximum sleep and
            /// multiplicator come from DefaultHttp590-named members, not from the DefaultError ones
            /// shared by several other kinds.
            /// </summary>
            internal int GetDefaultHttp590MaximumTries(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultHttp590MaximumTries;
            }

            /// <summary>
            /// Reads the 590 try count from the member that Set590MaxTries writes.
            /// </summary>
            internal int Get590MaxTries(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadError590MaxTries;
            }

            /// <summary>
            /// Writes the 590 try count as an int, with no range check.
            /// </summary>
            internal void Set590MaxTries(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value)
            {
                config.downloadError590MaxTries = value;
            }

            /// <summary>
            /// Default 590 initial sleep, read from DefaultHttp590InitialSleepMs and not from
            /// DefaultErrorInitialSleepMs.
            /// </summary>
            internal long GetDefaultHttp590InitialSleepMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultHttp590InitialSleepMs;
            }

            /// <summary>
            /// Reads the 590 initial sleep in milliseconds, held as a long.
            /// </summary>
            internal long Get590SleepInitialMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadError590SleepInitialMs;
            }

            /// <summary>
            /// Writes the 590 initial sleep without comparing it with the 590 maximum sleep.
            /// </summary>
            internal void Set590SleepInitialMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, long value)
            {
                config.downloadError590SleepInitialMs = value;
            }

            /// <summary>
            /// Default 590 maximum sleep, read from DefaultHttp590MaximumSleepMs.
            /// </summary>
            internal long GetDefaultHttp590MaximumSleepMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultHttp590MaximumSleepMs;
            }

            /// <summary>
            /// Reads the 590 maximum sleep from the member that Set590SleepMaxMs writes.
            /// </summary>
            internal long Get590SleepMaxMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadError590SleepMaxMs;
            }

            /// <summary>
            /// Writes the 590 maximum sleep unchecked.
            /// </summary>
            internal void Set590SleepMaxMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, long value)
            {
                config.downloadError590SleepMaxMs = value;
            }

            /// <summary>
            /// Default 590 multiplicator, read from DefaultHttp590Multiplicator, a member separate
            /// from DefaultErrorMultiplicator.
            /// </summary>
            internal double GetDefaultHttp590Multiplicator(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultHttp590Multiplicator;
            }

            /// <summary>
            /// Reads the 590 multiplicator as a double.
            /// </summary>
            internal double Get590SleepMultiplicator(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadError590SleepMultiplicator;
            }

            /// <summary>
            /// Writes the 590 multiplicator with no check for values below one, zero or NaN.
            /// </summary>
            internal void Set590SleepMultiplicator(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, double value)
            {
                config.downloadError590SleepMultiplicator = value;
            }

            /// <summary>
            /// Returns DefaultErrorMaxTries, while GetDefaultHttp590MaximumTries returns
            /// DefaultHttp590MaximumTries. The two 590 default try getters therefore read different
            /// members and can return different counts.
            /// </summary>
            internal int Get590DefaultMaxTries(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultErrorMaxTries;
            }

            /// <summary>
            /// Starts the network-connect-timeout group. All four of its default getters read the
            /// shared DefaultError members.
            /// </summary>
            internal int GetNetworkConnectTimeoutMaxTries(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorNetworkConnectTimeoutMaxTries;
            }

            /// <summary>
            /// Writes the network-connect try count unchecked.
            /// </summary>
            internal void SetNetworkConnectTimeoutMaxTries(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value)
            {
                config.downloadErrorNetworkConnectTimeoutMaxTries = value;
            }

            /// <summary>
            /// Returns DefaultErrorInitialSleepMs, the same member that
            /// GetDefaultErrorInitialSleepMs2 reads.
            /// </summary>
            internal long GetNetworkConnectDefaultInitialSleepMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultErrorInitialSleepMs;
            }

            /// <summary>
            /// Reads the network-connect initial sleep in milliseconds.
            /// </summary>
            internal long GetNetworkConnectTimeoutSleepInitialMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorNetworkConnectTimeoutSleepInitialMs;
            }

            /// <summary>
            /// Writes the network-connect initial sleep with no comparison against its maximum.
            /// </summary>
            internal void SetNetworkConnectTimeoutSleepInitialMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, long value)
            {
                config.downloadErrorNetworkConnectTimeoutSleepInitialMs = value;
            }

            /// <summary>
            /// Returns DefaultErrorMaximumSleepMs, the same member that
            /// GetDefaultErrorMaximumSleepMs2 reads.
            /// </summary>
            internal long GetNetworkConnectDefaultMaximumSleepMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultErrorMaximumSleepMs;
            }

            /// <summary>
            /// Reads the network-connect maximum sleep from the member that
            /// SetNetworkConnectTimeoutSleepMaxMs writes.
            /// </summary>
            internal long GetNetworkConnectTimeoutSleepMaxMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorNetworkConnectTimeoutSleepMaxMs;
            }

            /// <summary>
            /// Writes the network-connect maximum sleep unchecked.
            /// </summary>
            internal void SetNetworkConnectTimeoutSleepMaxMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, long value)
            {
                config.downloadErrorNetworkConnectTimeoutSleepMaxMs = value;
            }

            /// <summary>
            /// Returns the shared DefaultErrorMultiplicator.
            /// </summary>
            internal double GetNetworkConnectDefaultMultiplicator(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultErrorMultiplicator;
            }

            /// <summary>
            /// Reads the network-connect multiplicator as a double.
            /// </summary>
            internal double GetNetworkConnectTimeoutSleepMultiplicator(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorNetworkConnectTimeoutSleepMultiplicator;
            }

            /// <summary>
            /// Writes the network-connect multiplicator unchecked.
            /// </summary>
            internal void SetNetworkConnectTimeoutSleepMultiplicator(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, double value)
            {
                config.downloadErrorNetworkConnectTimeoutSleepMultiplicator = value;
            }

            /// <summary>
            /// Starts the forbidden group. Its default tries, initial sleep, maximum sleep and
            /// multiplicator come from DefaultHttp403-named members.
            /// </summary>
            internal int GetDefaultHttp403MaximumTries(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultHttp403MaximumTries;
            }

            /// <summary>
            /// Reads the forbidden try count from the member that SetForbiddenMaxTries writes.
            /// </summary>
            internal int GetForbiddenMaxTries(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorForbiddenMaxTries;
            }

            /// <summary>
            /// Writes the forbidden try count as an int, without a range check.
            /// </summary>
            internal void SetForbiddenMaxTries(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value)
            {
                config.downloadErrorForbiddenMaxTries = value;
            }

            /// <summary>
            /// Default forbidden initial sleep, read from DefaultHttp403InitialSleepMs.
            /// </summary>
            internal long GetDefaultHttp403InitialSleepMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultHttp403InitialSleepMs;
            }

            /// <summary>
            /// Reads the forbidden initial sleep in milliseconds.
            /// </summary>
            internal long GetForbiddenSleepInitialMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorForbiddenSleepInitialMs;
            }

            /// <summary>
            /// Writes the forbidden initial sleep unchecked.
            /// </summary>
            internal void SetForbiddenSleepInitialMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, long value)
            {
                config.downloadErrorForbiddenSleepInitialMs = value;
            }

            /// <summary>
            /// Default forbidden maximum sleep, read from DefaultHttp403MaximumSleepMs.
            /// </summary>
            internal long GetDefaultHttp403MaximumSleepMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultHttp403MaximumSleepMs;
            }

            /// <summary>
            /// Reads the forbidden maximum sleep. If SetForbiddenSleepMaxMs stores 60000, this
            /// reads that member, while GetDefaultHttp403MaximumSleepMs keeps reading
            /// DefaultHttp403MaximumSleepMs.
            /// </summary>
            internal long GetForbiddenSleepMaxMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorForbiddenSleepMaxMs;
            }

            /// <summary>
            /// Writes the forbidden maximum sleep with no comparison against its initial sleep.
            /// </summary>
            internal void SetForbiddenSleepMaxMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, long value)
            {
                config.downloadErrorForbiddenSleepMaxMs = value;
            }

            /// <summary>
            /// Default forbidden multiplicator, read from DefaultHttp403Multiplicator.
            /// </summary>
            internal double GetDefaultHttp403Multiplicator(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultHttp403Multiplicator;
            }

            /// <summary>
            /// Reads the forbidden multiplicator as a double.
            /// </summary>
            internal double GetForbiddenSleepMultiplicator(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorForbiddenSleepMultiplicator;
            }

            /// <summary>
            /// Writes the forbidden multiplicator unchecked.
            /// </summary>
            internal void SetForbiddenSleepMultiplicator(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, double value)
            {
                config.downloadErrorForbiddenSleepMultiplicator = value;
            }

            /// <summary>
            /// Returns DefaultErrorMaxTries, not the DefaultHttp403MaximumTries that
            /// GetDefaultHttp403MaximumTries returns, so the two forbidden default try getters can
            /// differ.
            /// </summary>
            internal int GetForbiddenDefaultMaxTries(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultErrorMaxTries;
            }

            /// <summary>
            /// Starts the request-timeout group. Its default getters all read the shared
            /// DefaultError members.
            /// </summary>
            internal int GetRequestTimeoutMaxTries(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorRequestTimeoutMaxTries;
            }

            /// <summary>
            /// Writes the request-timeout try count unchecked.
            /// </summary>
            internal void SetRequestTimeoutMaxTries(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value)
            {
                config.downloadErrorRequestTimeoutMaxTries = value;
            }

            /// <summary>
            /// Returns the shared DefaultErrorInitialSleepMs.
            /// </summary>
            internal long GetRequestTimeoutDefaultInitialSleepMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultErrorInitialSleepMs;
            }

            /// <summary>
            /// Reads the request-timeout initial sleep in milliseconds.
            /// </summary>
            internal long GetRequestTimeoutSleepInitialMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorRequestTimeoutSleepInitialMs;
            }

            /// <summary>
            /// Writes the request-timeout initial sleep unchecked.
            /// </summary>
            internal void SetRequestTimeoutSleepInitialMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, long value)
            {
                config.downloadErrorRequestTimeoutSleepInitialMs = value;
            }

            /// <summary>
            /// Returns the shared DefaultErrorMaximumSleepMs.
            /// </summary>
            internal long GetRequestTimeoutDefaultMaximumSleepMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultErrorMaximumSleepMs;
            }

            /// <summary>
            /// Reads the request-timeout maximum sleep from the member that
            /// SetRequestTimeoutSleepMaxMs writes.
            /// </summary>
            internal long GetRequestTimeoutSleepMaxMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorRequestTimeoutSleepMaxMs;
            }

            /// <summary>
            /// Writes the request-timeout maximum sleep unchecked.
            /// </summary>
            internal void SetRequestTimeoutSleepMaxMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, long value)
            {
                config.downloadErrorRequestTimeoutSleepMaxMs = value;
            }

            /// <summary>
            /// Returns the shared DefaultErrorMultiplicator.
            /// </summary>
            internal double GetRequestTimeoutDefaultMultiplicator(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultErrorMultiplicator;
            }

            /// <summary>
            /// Reads the request-timeout multiplicator as a double.
            /// </summary>
            internal double GetRequestTimeoutSleepMultiplicator(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorRequestTimeoutSleepMultiplicator;
            }

            /// <summary>
            /// Writes the request-timeout multiplicator unchecked.
            /// </summary>
            internal void SetRequestTimeoutSleepMultiplicator(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, double value)
            {
                config.downloadErrorRequestTimeoutSleepMultiplicator = value;
            }

            /// <summary>
            /// Starts the timeout group. Its default tries and multiplicator come from the shared
            /// DefaultError members, but its default sleeps read DefaultErrorTimeout members.
            /// </summary>
            internal int GetTimeoutDefaultMaxTries(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultErrorMaxTries;
            }

            /// <summary>
            /// Reads the timeout try count from the member that SetTimeoutMaxTries writes.
            /// </summary>
            internal int GetTimeoutMaxTries(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorTimeoutMaxTries;
            }

            /// <summary>
            /// Writes the timeout try count unchecked.
            /// </summary>
            internal void SetTimeoutMaxTries(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value)
            {
                config.downloadErrorTimeoutMaxTries = value;
            }

            /// <summary>
            /// Default timeout initial sleep, read from DefaultErrorTimeoutInitialSleepMs rather
            /// than the shared DefaultErrorInitialSleepMs.
            /// </summary>
            internal long GetDefaultErrorTimeoutInitialSleepMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultErrorTimeoutInitialSleepMs;
            }

            /// <summary>
            /// Reads the timeout initial sleep in milliseconds.
            /// </summary>
            internal long GetTimeoutSleepInitialMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorTimeoutSleepInitialMs;
            }

            /// <summary>
            /// Writes the timeout initial sleep unchecked.
            /// </summary>
            internal void SetTimeoutSleepInitialMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, long value)
            {
                config.downloadErrorTimeoutSleepInitialMs = value;
            }

            /// <summary>
            /// Default timeout maximum sleep, read from DefaultErrorTimeoutMaximumSleepMs rather
            /// than the shared DefaultErrorMaximumSleepMs.
            /// </summary>
            internal long GetDefaultErrorTimeoutMaximumSleepMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultErrorTimeoutMaximumSleepMs;
            }

            /// <summary>
            /// Reads the timeout maximum sleep from the member that SetTimeoutSleepMaxMs writes.
            /// </summary>
            internal long GetTimeoutSleepMaxMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorTimeoutSleepMaxMs;
            }

            /// <summary>
            /// Writes the timeout maximum sleep unchecked.
            /// </summary>
            internal void SetTimeoutSleepMaxMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, long value)
            {
                config.downloadErrorTimeoutSleepMaxMs = value;
            }

            /// <summary>
            /// Returns the shared DefaultErrorMultiplicator.
            /// </summary>
            internal double GetTimeoutDefaultMultiplicator(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultErrorMultiplicator;
            }

            /// <summary>
            /// Reads the timeout multiplicator as a double.
            /// </summary>
            internal double GetTimeoutSleepMultiplicator(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorTimeoutSleepMultiplicator;
            }

            /// <summary>
            /// Writes the timeout multiplicator unchecked.
            /// </summary>
            internal void SetTimeoutSleepMultiplicator(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, double value)
            {
                config.downloadErrorTimeoutSleepMultiplicator = value;
            }

            /// <summary>
            /// Starts the unknown group. It has the same split as the timeout group: default tries
            /// and multiplicator are shared, and default sleeps come from DefaultErrorUnknown
            /// members.
            /// </summary>
            internal int GetUnknownDefaultMaxTries(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultErrorMaxTries;
            }

            /// <summary>
            /// Reads the unknown-error try count.
            /// </summary>
            internal int GetUnknownMaxTries(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorUnknownMaxTries;
            }

            /// <summary>
            /// Writes the unknown-error try count unchecked.
            /// </summary>
            internal void SetUnknownMaxTries(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value)
            {
                config.downloadErrorUnknownMaxTries = value;
            }

            /// <summary>
            /// Default unknown initial sleep, read from DefaultErrorUnknownInitialSleepMs.
            /// </summary>
            internal long GetDefaultErrorUnknownInitialSleepMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultErrorUnknownInitialSleepMs;
            }

            /// <summary>
            /// Reads the unknown-error initial sleep in milliseconds.
            /// </summary>
            internal long GetUnknownSleepInitialMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorUnknownSleepInitialMs;
            }

            /// <summary>
            /// Writes the unknown-error initial sleep unchecked.
            /// </summary>
            internal void SetUnknownSleepInitialMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, long value)
            {
                config.downloadErrorUnknownSleepInitialMs = value;
            }

            /// <summary>
            /// Default unknown maximum sleep, read from DefaultErrorUnknownMaximumSleepMs.
            /// </summary>
            internal long GetDefaultErrorUnknownMaximumSleepMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultErrorUnknownMaximumSleepMs;
            }

            /// <summary>
            /// Reads the unknown-error maximum sleep from the member that SetUnknownSleepMaxMs
            /// writes.
            /// </summary>
            internal long GetUnknownSleepMaxMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorUnknownSleepMaxMs;
            }

            /// <summary>
            /// Writes the unknown-error maximum sleep unchecked.
            /// </summary>
            internal void SetUnknownSleepMaxMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, long value)
            {
                config.downloadErrorUnknownSleepMaxMs = value;
            }

            /// <summary>
            /// Returns the shared DefaultErrorMultiplicator.
            /// </summary>
            internal double GetUnknownDefaultMultiplicator(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultErrorMultiplicator;
            }

            /// <summary>
            /// Reads the unknown-error multiplicator as a double.
            /// </summary>
            internal double GetUnknownSleepMultiplicator(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorUnknownSleepMultiplicator;
            }

            /// <summary>
            /// Writes the unknown-error multiplicator unchecked.
            /// </summary>
            internal void SetUnknownSleepMultiplicator(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, double value)
            {
                config.downloadErrorUnknownSleepMultiplicator = value;
            }

            /// <summary>
            /// Starts the unauthorized group. Only its default try count has its own member,
            /// DefaultHttp401MaximumTries; its default sleeps and multiplicator read the shared
            /// DefaultError members.
            /// </summary>
            internal int GetDefaultHttp401MaximumTries(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultHttp401MaximumTries;
            }

            /// <summary>
            /// Reads the unauthorized try count.
            /// </summary>
            internal int GetUnauthorizedMaxTries(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorUnauthorizedMaxTries;
            }

            /// <summary>
            /// Writes the unauthorized try count unchecked.
            /// </summary>
            internal void SetUnauthorizedMaxTries(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value)
            {
                config.downloadErrorUnauthorizedMaxTries = value;
            }

            /// <summary>
            /// Returns the shared DefaultErrorInitialSleepMs.
            /// </summary>
            internal long GetUnauthorizedDefaultInitialSleepMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultErrorInitialSleepMs;
            }

            /// <summary>
            /// Reads the unauthorized initial sleep in milliseconds.
            /// </summary>
            internal long GetUnauthorizedSleepInitialMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorUnauthorizedSleepInitialMs;
            }

            /// <summary>
            /// Writes the unauthorized initial sleep unchecked.
            /// </summary>
            internal void SetUnauthorizedSleepInitialMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, long value)
            {
                config.downloadErrorUnauthorizedSleepInitialMs = value;
            }

            /// <summary>
            /// Returns the shared DefaultErrorMaximumSleepMs.
            /// </summary>
            internal long GetUnauthorizedDefaultMaximumSleepMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultErrorMaximumSleepMs;
            }

            /// <summary>
            /// Reads the unauthorized maximum sleep from the member that SetUnauthorizedSleepMaxMs
            /// writes.
            /// </summary>
            internal long GetUnauthorizedSleepMaxMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorUnauthorizedSleepMaxMs;
            }

            /// <summary>
            /// Writes the unauthorized maximum sleep unchecked.
            /// </summary>
            internal void SetUnauthorizedSleepMaxMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, long value)
            {
                config.downloadErrorUnauthorizedSleepMaxMs = value;
            }

            /// <summary>
            /// Returns the shared DefaultErrorMultiplicator.
            /// </summary>
            internal double GetUnauthorizedDefaultMultiplicator(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultErrorMultiplicator;
            }

            /// <summary>
            /// Reads the unauthorized multiplicator as a double.
            /// </summary>
            internal double GetUnauthorizedSleepMultiplicator(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorUnauthorizedSleepMultiplicator;
            }

            /// <summary>
            /// Writes the unauthorized multiplicator unchecked.
            /// </summary>
            internal void SetUnauthorizedSleepMultiplicator(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, double value)
            {
                config.downloadErrorUnauthorizedSleepMultiplicator = value;
            }

            /// <summary>
            /// Starts the not-implemented group, which follows the unauthorized layout: only the
            /// default try count comes from its own member, DefaultHttp501MaximumTries.
            /// </summary>
            internal int GetDefaultHttp501MaximumTries(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultHttp501MaximumTries;
            }

            /// <summary>
            /// Reads the not-implemented try count.
            /// </summary>
            internal int GetNotImplementedMaxTries(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorNotImplementedMaxTries;
            }

            /// <summary>
            /// Writes the not-implemented try count unchecked.
            /// </summary>
            internal void SetNotImplementedMaxTries(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value)
            {
                config.downloadErrorNotImplementedMaxTries = value;
            }

            /// <summary>
            /// Returns the shared DefaultErrorInitialSleepMs.
            /// </summary>
            internal long GetNotImplementedDefaultInitialSleepMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultErrorInitialSleepMs;
            }

            /// <summary>
            /// Reads the not-implemented initial sleep in milliseconds.
            /// </summary>
            internal long GetNotImplementedSleepInitialMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorNotImplementedSleepInitialMs;
            }

            /// <summary>
            /// Writes the not-implemented initial sleep unchecked.
            /// </summary>
            internal void SetNotImplementedSleepInitialMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, long value)
            {
                config.downloadErrorNotImplementedSleepInitialMs = value;
            }

            /// <summary>
            /// Returns the shared DefaultErrorMaximumSleepMs.
            /// </summary>
            internal long GetNotImplementedDefaultMaximumSleepMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultErrorMaximumSleepMs;
            }

            /// <summary>
            /// Reads the not-implemented maximum sleep from the member that
            /// SetNotImplementedSleepMaxMs writes.
            /// </summary>
            internal long GetNotImplementedSleepMaxMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorNotImplementedSleepMaxMs;
            }

            /// <summary>
            /// Writes the not-implemented maximum sleep unchecked.
            /// </summary>
            internal void SetNotImplementedSleepMaxMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, long value)
            {
                config.downloadErrorNotImplementedSleepMaxMs = value;
            }

            /// <summary>
            /// Returns the shared DefaultErrorMultiplicator.
            /// </summary>
            internal double GetNotImplementedDefaultMultiplicator(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultErrorMultiplicator;
            }

            /// <summary>
            /// Reads the not-implemented multiplicator as a double.
            /// </summary>
            internal double GetNotImplementedSleepMultiplicator(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorNotImplementedSleepMultiplicator;
            }

            /// <summary>
            /// Writes the not-implemented multiplicator unchecked.
            /// </summary>
            internal void SetNotImplementedSleepMultiplicator(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, double value)
            {
                config.downloadErrorNotImplementedSleepMultiplicator = value;
            }

            /// <summary>
            /// Starts the not-found group. Its default try count reads
            /// DefaultNotFoundErrorMaxTries, and its other defaults come from the shared
            /// DefaultError members.
            /// </summary>
            internal int GetDefaultNotFoundMaxTries(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultNotFoundErrorMaxTries;
            }

            /// <summary>
            /// Reads the not-found try count.
            /// </summary>
            internal int GetNotFoundMaxTries(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorNotFoundMaxTries;
            }

            /// <summary>
            /// Writes the not-found try count unchecked.
            /// </summary>
            internal void SetNotFoundMaxTries(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value)
            {
                config.downloadErrorNotFoundMaxTries = value;
            }

            /// <summary>
            /// Returns the shared DefaultErrorInitialSleepMs.
            /// </summary>
            internal long GetNotFoundDefaultInitialSleepMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultErrorInitialSleepMs;
            }

            /// <summary>
            /// Reads the not-found initial sleep in milliseconds.
            /// </summary>
            internal long GetNotFoundSleepInitialMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorNotFoundSleepInitialMs;
            }

            /// <summary>
            /// Writes the not-found initial sleep unchecked.
            /// </summary>
            internal void SetNotFoundSleepInitialMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, long value)
            {
                config.downloadErrorNotFoundSleepInitialMs = value;
            }

            /// <summary>
            /// Returns the shared DefaultErrorMaximumSleepMs.
            /// </summary>
            internal long GetNotFoundDefaultMaximumSleepMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultErrorMaximumSleepMs;
            }

            /// <summary>
            /// Reads the not-found maximum sleep from the member that SetNotFoundSleepMaxMs writes.
            /// </summary>
            internal long GetNotFoundSleepMaxMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorNotFoundSleepMaxMs;
            }

            /// <summary>
            /// Writes the not-found maximum sleep unchecked.
            /// </summary>
            internal void SetNotFoundSleepMaxMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, long value)
            {
                config.downloadErrorNotFoundSleepMaxMs = value;
            }

            /// <summary>
            /// Returns the shared DefaultErrorMultiplicator.
            /// </summary>
            internal double GetNotFoundDefaultMultiplicator(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultErrorMultiplicator;
            }

            /// <summary>
            /// Reads the not-found multiplicator as a double.
            /// </summary>
            internal double GetNotFoundSleepMultiplicator(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorNotFoundSleepMultiplicator;
            }

            /// <summary>
            /// Writes the not-found multiplicator unchecked.
            /// </summary>
            internal void SetNotFoundSleepMultiplicator(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, double value)
            {
                config.downloadErrorNotFoundSleepMultiplicator = value;
            }

            /// <summary>
            /// Starts the too-many-requests group. Its default try count reads
            /// DefaultTooManyRequestsErrorMaxTries, separate from DefaultErrorMaxTries.
            /// </summary>
            internal int GetDefaultTooManyRequestsMaxTries(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultTooManyRequestsErrorMaxTries;
            }

            /// <summary>
            /// Reads the too-many-requests try count from the member that
            /// SetTooManyRequestsMaxTries writes.
            /// </summary>
            internal int GetTooManyRequestsMaxTries(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.downloadErrorTooManyRequestsMaxTries;
            }

            /// <summary>
            /// Writes the too-many-requests try count as an int, without a range check.
            /// </summary>
            internal void SetTooManyRequestsMaxTries(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, int value)
            {
                config.downloadErrorTooManyRequestsMaxTries = value;
            }

            /// <summary>
            /// Default too-many-requests initial sleep, read from
            /// DefaultTooManyRequestsErrorInitialSleepMs. This is the only initial-sleep accessor
            /// for this kind in the class.
            /// </summary>
            internal long GetDefaultTooManyRequestsInitialSleepMs(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
            {
                return config.DefaultTooManyRequestsErrorInitialSleepMs;
            }
        }
    }
}
