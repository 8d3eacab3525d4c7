/*
 * Builds the list of tunable settings that every provider derived from HttpBasedProvider exposes,
 * by taking the base class's list and appending one ProviderAttribute per HTTP-related setting.
 * Each entry ties a hyphenated name and a {res:...} description key to three delegates. The first
 * reads the value from the connection's ProviderOptions, the second reads the matching property on
 * this provider, and the third writes that property. The settings fall into families: switches and
 * percentages for simulated HTTP failures, switches that ignore given status codes, retry groups,
 * GET and POST timeouts, and a nullable URL length limit. The read and write delegates capture
 * this provider, so the returned collection reads and changes the instance it was built from.
 */
using Draritix.Basics;
using System;
using System.Data.Common;

namespace Draritix.Data.Providers.Http
{
    /// <summary>
    /// Base capabilities of all Http based providers.
    /// </summary>
    public abstract partial class HttpBasedProvider : GenericConnectionDataProvider
    {
        /// <summary>
        /// Gets the provider attributes.
        /// </summary>
        public override ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // Starts from the attributes the base connection provider returns and appends to that
            // same object, so the inherited entries are added before anything registered here.
            // Without this call the result would hold only the HTTP settings, and every attribute
            // the base class defines would vanish from what callers see.
            ProviderAttributes result = base.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);

            // Uses the static type rather than GetType(), so every entry below is tagged with
            // HttpBasedProvider even when this runs on a derived provider. The tag therefore
            // identifies the class that declares these settings, not the concrete provider that is
            // executing.
            Type t = typeof(HttpBasedProvider);

            // The pattern shown here holds for every registration below. Owner, execution options
            // and SQL step pass straight through, and t tags the entry. Then come the hyphenated
            // name, a null, the {res:...} description key, another null, and three delegates. The
            // first delegate reads the connection-level value from e.Connection.ProviderOptions,
            // the second returns this provider's property, and the third assigns v to it.
            // Discarded parameters play no part. This entry is the bool switch for simulated
            // timeout errors.
            result.Add(owner, executionOptions,
                new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, t,
                    "simulate-http-timeout-errors",
                    null,
                    "{res:fenladex_pae_simulate_http_timeout_errors}.",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.SimulateHttpTimeoutErrors,
                    (_, _, _) => SimulateHttpTimeoutErrors,
                    (_, _, _, v) => SimulateHttpTimeoutErrors = v
                )
            );

            // Percentage that goes with the simulated timeout switch. The ushort type keeps it
            // non-negative, but nothing in this method caps it at 100. The two settings are
            // separate properties, so either can be read or written without the other.
            result.Add(owner, executionOptions,
                new ProviderAttribute<ushort>(owner, executionOptions, sqlExecutionStep, t,
                    "simulate-http-timeout-errors-percentage",
                    null,
                    "{res:fenladex_pae_simulate_http_timeout_errors_percentage}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.SimulateHttpTimeoutErrorsPercentage,
                    (_, _, _) => SimulateHttpTimeoutErrorsPercentage,
                    (_, _, _, v) => SimulateHttpTimeoutErrorsPercentage = v
                )
            );

            // Switch for simulated protocol errors, the second bool and ushort pair after the
            // timeout pair. Its setter writes only SimulateHttpProtocolErrors, so switching it off
            // leaves the stored percentage below unchanged.
            result.Add(owner, executionOptions,
                new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, t,
                    "simulate-http-protocol-errors",
                    null,
                    "{res:fenladex_pae_simulate_http_protocol_errors}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.SimulateHttpProtocolErrors,
                    (_, _, _) => SimulateHttpProtocolErrors,
                    (_, _, _, v) => SimulateHttpProtocolErrors = v
                )
            );

            // Percentage paired with the protocol-error switch. Assigning it changes only
            // SimulateHttpProtocolErrorsPercentage on this instance. The connection's
            // ProviderOptions value is only read by the first delegate, never written here.
            result.Add(owner, executionOptions,
                new ProviderAttribute<ushort>(owner, executionOptions, sqlExecutionStep, t,
                    "simulate-http-protocol-errors-percentage",
                    null,
                    "{res:fenladex_pae_simulate_http_protocol_errors_percentage}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.SimulateHttpProtocolErrorsPercentage,
                    (_, _, _) => SimulateHttpProtocolErrorsPercentage,
                    (_, _, _, v) => SimulateHttpProtocolErrorsPercentage = v
                )
            );

            // Begins the ignore switches, one bool per status code: 400, 401, 402, 403, 404, 422,
            // 429, 500, 502 and 503. Each code is fixed in the attribute name, the description
            // key, the option property and the provider property. Covering another status
            // therefore means a new property on both sides and a new entry here.
            result.Add(owner, executionOptions,
                new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, t,
                    "ignore-http-400-errors",
                    null,
                    "{res:fenladex_pae_ignore_http_400_errors}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.IgnoreHttp400Errors,
                    (_, _, _) => IgnoreHttp400Errors,
                    (_, _, _, v) => IgnoreHttp400Errors = v
                )
            );

            // Ignore switch for 401. The code appears in all four strings and names of the entry,
            // so the name, key and both properties can be checked against one another when
            // editing.
            result.Add(owner, executionOptions,
                new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, t,
                    "ignore-http-401-errors",
                    null,
                    "{res:fenladex_pae_ignore_http_401_errors}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.IgnoreHttp401Errors,
                    (_, _, _) => IgnoreHttp401Errors,
                    (_, _, _, v) => IgnoreHttp401Errors = v
                )
            );

            // Ignore switch for 402. Unlike 400, 401, 403 and 429, this code has no simulate
            // switch and no retry group among the registrations below.
            result.Add(owner, executionOptions,
                new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, t,
                    "ignore-http-402-errors",
                    null,
                    "{res:fenladex_pae_ignore_http_402_errors}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.IgnoreHttp402Errors,
                    (_, _, _) => IgnoreHttp402Errors,
                    (_, _, _, v) => IgnoreHttp402Errors = v
                )
            );

            // Ignore switch for 403. A simulate-http-403-errors entry and its percentage appear
            // further down as separate properties, so ignoring and simulating this code are
            // configured independently.
            result.Add(owner, executionOptions,
                new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, t,
                    "ignore-http-403-errors",
                    null,
                    "{res:fenladex_pae_ignore_http_403_errors}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.IgnoreHttp403Errors,
                    (_, _, _) => IgnoreHttp403Errors,
                    (_, _, _, v) => IgnoreHttp403Errors = v
                )
            );

            // Ignore switch for 404. No simulate entry exists for this code. The retry settings
            // for a not-found response form their own group, download-error-web-not-found, which
            // is keyed by words rather than by the number.
            result.Add(owner, executionOptions,
                new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, t,
                    "ignore-http-404-errors",
                    null,
                    "{res:fenladex_pae_ignore_http_404_errors}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.IgnoreHttp404Errors,
                    (_, _, _) => IgnoreHttp404Errors,
                    (_, _, _, v) => IgnoreHttp404Errors = v
                )
            );

            // Ignore switch for 422. The later retry group for this code is named
            // download-error-422-bad-request and binds DownloadError422 properties, which are
            // entirely separate from this IgnoreHttp422Errors flag.
            result.Add(owner, executionOptions,
                new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, t,
                    "ignore-http-422-errors",
                    null,
                    "{res:fenladex_pae_ignore_http_422_errors}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.IgnoreHttp422Errors,
                    (_, _, _) => IgnoreHttp422Errors,
                    (_, _, _, v) => IgnoreHttp422Errors = v
                )
            );

            // Ignore switch for 429. The same code returns three more times below: a simulate
            // switch, a simulate percentage and a four-value retry group, each backed by its own
            // property.
            result.Add(owner, executionOptions,
                new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, t,
                    "ignore-http-429-errors",
                    null,
                    "{res:fenladex_pae_ignore_http_429_errors}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.IgnoreHttp429Errors,
                    (_, _, _) => IgnoreHttp429Errors,
                    (_, _, _, v) => IgnoreHttp429Errors = v
                )
            );

            // Ignore switch for 500. The retry group for this code binds the long-form
            // DownloadError500InternalServerError properties. Most other numeric groups use the
            // short form, such as DownloadError503.
            result.Add(owner, executionOptions,
                new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, t,
                    "ignore-http-500-errors",
                    null,
                    "{res:fenladex_pae_ignore_http_500_errors}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.IgnoreHttp500Errors,
                    (_, _, _) => IgnoreHttp500Errors,
                    (_, _, _, v) => IgnoreHttp500Errors = v
                )
            );

            // Ignore switch for 502. The retry group for this code uses server-unavailable in its
            // attribute name while binding DownloadError502 properties, so searching by the number
            // finds both sides.
            result.Add(owner, executionOptions,
                new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, t,
                    "ignore-http-502-errors",
                    null,
                    "{res:fenladex_pae_ignore_http_502_errors}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.IgnoreHttp502Errors,
                    (_, _, _) => IgnoreHttp502Errors,
                    (_, _, _, v) => IgnoreHttp502Errors = v
                )
            );

            // Last ignore switch, for 503. This code also has a simulate switch, a percentage and
            // a retry group later on. That retry group's attribute name likewise reads
            // server-unavailable.
            result.Add(owner, executionOptions,
                new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, t,
                    "ignore-http-503-errors",
                    null,
                    "{res:fenladex_pae_ignore_http_503_errors}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.IgnoreHttp503Errors,
                    (_, _, _) => IgnoreHttp503Errors,
                    (_, _, _, v) => IgnoreHttp503Errors = v
                )
            );

            // Starts the per-status simulate switches, bool entries for 400, 401, 403, 408, 429,
            // 500, 502, 503, 504, 522 and 524. Their ushort percentages are registered later as a
            // separate run in the same code order. The switch and percentage for one code
            // therefore sit far apart in this list.
            result.Add(owner, executionOptions,
                new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, t,
                    "simulate-http-400-errors",
                    null,
                    "{res:fenladex_pae_simulate_http_400_errors}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.SimulateHttp400Errors,
                    (_, _, _) => SimulateHttp400Errors,
                    (_, _, _, v) => SimulateHttp400Errors = v
                )
            );

            // Simulate switch for 401. The matching percentage is
            // simulate-http-401-errors-percentage in the ushort run below. The code 402, present
            // among the ignore switches, is skipped in this run.
            result.Add(owner, executionOptions,
                new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, t,
                    "simulate-http-401-errors",
                    null,
                    "{res:fenladex_pae_simulate_http_401_errors}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.SimulateHttp401Errors,
                    (_, _, _) => SimulateHttp401Errors,
                    (_, _, _, v) => SimulateHttp401Errors = v
                )
            );

            // Simulate switch for 403. The set of simulated codes differs from the ignore set: the
            // ignore switches include 402, 404 and 422, but they lack 408, 504, 522 and 524.
            result.Add(owner, executionOptions,
                new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, t,
                    "simulate-http-403-errors",
                    null,
                    "{res:fenladex_pae_simulate_http_403_errors}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.SimulateHttp403Errors,
                    (_, _, _) => SimulateHttp403Errors,
                    (_, _, _, v) => SimulateHttp403Errors = v
                )
            );

            // Simulate switch for 408. This code has no ignore switch, but it has its own retry
            // group, download-error-408-request-timeout, near the end of the method.
            result.Add(owner, executionOptions,
                new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, t,
                    "simulate-http-408-errors",
                    null,
                    "{res:fenladex_pae_simulate_http_408_errors}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.SimulateHttp408Errors,
                    (_, _, _) => SimulateHttp408Errors,
                    (_, _, _, v) => SimulateHttp408Errors = v
                )
            );

            // Simulate switch for 429. It is independent of IgnoreHttp429Errors above: the two
            // flags are separate properties, and this method does not relate them.
            result.Add(owner, executionOptions,
                new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, t,
                    "simulate-http-429-errors",
                    null,
                    "{res:fenladex_pae_simulate_http_429_errors}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.SimulateHttp429Errors,
                    (_, _, _) => SimulateHttp429Errors,
                    (_, _, _, v) => SimulateHttp429Errors = v
                )
            );

            // Simulate switch for 500. The bool reads SimulateHttp500Errors from the connection
            // options and writes the provider property of the same name.
            result.Add(owner, executionOptions,
                new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, t,
                    "simulate-http-500-errors",
                    null,
                    "{res:fenladex_pae_simulate_http_500_errors}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.SimulateHttp500Errors,
                    (_, _, _) => SimulateHttp500Errors,
                    (_, _, _, v) => SimulateHttp500Errors = v
                )
            );

            // Simulate switch for 502. Its percentage is registered later as
            // simulate-http-502-errors-percentage.
            result.Add(owner, executionOptions,
                new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, t,
                    "simulate-http-502-errors",
                    null,
                    "{res:fenladex_pae_simulate_http_502_errors}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.SimulateHttp502Errors,
                    (_, _, _) => SimulateHttp502Errors,
                    (_, _, _, v) => SimulateHttp502Errors = v
                )
            );

            // Simulate switch for 503. This entry, the ignore switch and the retry group for 503
            // each keep their own property.
            result.Add(owner, executionOptions,
                new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, t,
                    "simulate-http-503-errors",
                    null,
                    "{res:fenladex_pae_simulate_http_503_errors}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.SimulateHttp503Errors,
                    (_, _, _) => SimulateHttp503Errors,
                    (_, _, _, v) => SimulateHttp503Errors = v
                )
            );

            // Simulate switch for 504. This code has a retry group named gateway-timeout further
            // down, but no ignore switch.
            result.Add(owner, executionOptions,
                new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, t,
                    "simulate-http-504-errors",
                    null,
                    "{res:fenladex_pae_simulate_http_504_errors}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.SimulateHttp504Errors,
                    (_, _, _) => SimulateHttp504Errors,
                    (_, _, _, v) => SimulateHttp504Errors = v
                )
            );

            // Simulate switch for 522, a status outside the codes defined by the HTTP standard. It
            // has a percentage entry below, but no ignore switch and no retry group.
            result.Add(owner, executionOptions,
                new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, t,
                    "simulate-http-522-errors",
                    null,
                    "{res:fenladex_pae_simulate_http_522_errors}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.SimulateHttp522Errors,
                    (_, _, _) => SimulateHttp522Errors,
                    (_, _, _, v) => SimulateHttp522Errors = v
                )
            );

            // Simulate switch for 524, the last of the bool simulate entries. Like 522, it lies
            // outside the standard HTTP codes and has no ignore or retry counterpart here.
            result.Add(owner, executionOptions,
                new ProviderAttribute<bool>(owner, executionOptions, sqlExecutionStep, t,
                    "simulate-http-524-errors",
                    null,
                    "{res:fenladex_pae_simulate_http_524_errors}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.SimulateHttp524Errors,
                    (_, _, _) => SimulateHttp524Errors,
                    (_, _, _, v) => SimulateHttp524Errors = v
                )
            );

            // Begins the ushort percentages for the per-status simulate switches above, one per
            // switch and in the same code order. Each is typed ushort, so negative values cannot
            // be stored, though no upper limit is applied in this method.
            result.Add(owner, executionOptions,
                new ProviderAttribute<ushort>(owner, executionOptions, sqlExecutionStep, t,
                    "simulate-http-400-errors-percentage",
                    null,
                    "{res:fenladex_pae_simulate_http_400_errors_percentage}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.SimulateHttp400ErrorsPercentage,
                    (_, _, _) => SimulateHttp400ErrorsPercentage,
                    (_, _, _, v) => SimulateHttp400ErrorsPercentage = v
                )
            );

            // Percentage for the 401 simulate switch. It reads SimulateHttp401ErrorsPercentage
            // from the connection options and writes the provider property of the same name.
            result.Add(owner, executionOptions,
                new ProviderAttribute<ushort>(owner, executionOptions, sqlExecutionStep, t,
                    "simulate-http-401-errors-percentage",
                    null,
                    "{res:fenladex_pae_simulate_http_401_errors_percentage}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.SimulateHttp401ErrorsPercentage,
                    (_, _, _) => SimulateHttp401ErrorsPercentage,
                    (_, _, _, v) => SimulateHttp401ErrorsPercentage = v
                )
            );

            // Percentage for the 403 simulate switch. No percentage exists for 402 because no 402
            // simulate switch exists.
            result.Add(owner, executionOptions,
                new ProviderAttribute<ushort>(owner, executionOptions, sqlExecutionStep, t,
                    "simulate-http-403-errors-percentage",
                    null,
                    "{res:fenladex_pae_simulate_http_403_errors_percentage}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.SimulateHttp403ErrorsPercentage,
                    (_, _, _) => SimulateHttp403ErrorsPercentage,
                    (_, _, _, v) => SimulateHttp403ErrorsPercentage = v
                )
            );

            // Percentage for the 408 simulate switch. It follows 403 directly, matching the order
            // of the bool run.
            result.Add(owner, executionOptions,
                new ProviderAttribute<ushort>(owner, executionOptions, sqlExecutionStep, t,
                    "simulate-http-408-errors-percentage",
                    null,
                    "{res:fenladex_pae_simulate_http_408_errors_percentage}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.SimulateHttp408ErrorsPercentage,
                    (_, _, _) => SimulateHttp408ErrorsPercentage,
                    (_, _, _, v) => SimulateHttp408ErrorsPercentage = v
                )
            );

            // Percentage for the 429 simulate switch. It is stored apart from the switch itself,
            // so a non-zero value can remain while the switch is off.
            result.Add(owner, executionOptions,
                new ProviderAttribute<ushort>(owner, executionOptions, sqlExecutionStep, t,
                    "simulate-http-429-errors-percentage",
                    null,
                    "{res:fenladex_pae_simulate_http_429_errors_percentage}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.SimulateHttp429ErrorsPercentage,
                    (_, _, _) => SimulateHttp429ErrorsPercentage,
                    (_, _, _, v) => SimulateHttp429ErrorsPercentage = v
                )
            );

            // Percentage for the 500 simulate switch. It is a ushort like every other simulate
            // percentage.
            result.Add(owner, executionOptions,
                new ProviderAttribute<ushort>(owner, executionOptions, sqlExecutionStep, t,
                    "simulate-http-500-errors-percentage",
                    null,
                    "{res:fenladex_pae_simulate_http_500_errors_percentage}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.SimulateHttp500ErrorsPercentage,
                    (_, _, _) => SimulateHttp500ErrorsPercentage,
                    (_, _, _, v) => SimulateHttp500ErrorsPercentage = v
                )
            );

            // Percentage for the 502 simulate switch. The name, key and both properties all carry
            // 502.
            result.Add(owner, executionOptions,
                new ProviderAttribute<ushort>(owner, executionOptions, sqlExecutionStep, t,
                    "simulate-http-502-errors-percentage",
                    null,
                    "{res:fenladex_pae_simulate_http_502_errors_percentage}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.SimulateHttp502ErrorsPercentage,
                    (_, _, _) => SimulateHttp502ErrorsPercentage,
                    (_, _, _, v) => SimulateHttp502ErrorsPercentage = v
                )
            );

            // Percentage for the 503 simulate switch. Assigning it changes only this provider's
            // SimulateHttp503ErrorsPercentage.
            result.Add(owner, executionOptions,
                new ProviderAttribute<ushort>(owner, executionOptions, sqlExecutionStep, t,
                    "simulate-http-503-errors-percentage",
                    null,
                    "{res:fenladex_pae_simulate_http_503_errors_percentage}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.SimulateHttp503ErrorsPercentage,
                    (_, _, _) => SimulateHttp503ErrorsPercentage,
                    (_, _, _, v) => SimulateHttp503ErrorsPercentage = v
                )
            );

            // Percentage for the 504 simulate switch. It reads SimulateHttp504ErrorsPercentage
            // from the connection's ProviderOptions.
            result.Add(owner, executionOptions,
                new ProviderAttribute<ushort>(owner, executionOptions, sqlExecutionStep, t,
                    "simulate-http-504-errors-percentage",
                    null,
                    "{res:fenladex_pae_simulate_http_504_errors_percentage}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.SimulateHttp504ErrorsPercentage,
                    (_, _, _) => SimulateHttp504ErrorsPercentage,
                    (_, _, _, v) => SimulateHttp504ErrorsPercentage = v
                )
            );

            // Percentage for the 522 simulate switch, one of the two non-standard codes in this
            // run.
            result.Add(owner, executionOptions,
                new ProviderAttribute<ushort>(owner, executionOptions, sqlExecutionStep, t,
                    "simulate-http-522-errors-percentage",
                    null,
                    "{res:fenladex_pae_simulate_http_522_errors_percentage}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.SimulateHttp522ErrorsPercentage,
                    (_, _, _) => SimulateHttp522ErrorsPercentage,
                    (_, _, _, v) => SimulateHttp522ErrorsPercentage = v
                )
            );

            // Last simulate percentage, for 524. It closes the ushort run, which has exactly one
            // entry per simulate switch.
            result.Add(owner, executionOptions,
                new ProviderAttribute<ushort>(owner, executionOptions, sqlExecutionStep, t,
                    "simulate-http-524-errors-percentage",
                    null,
                    "{res:fenladex_pae_simulate_http_524_errors_percentage}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.SimulateHttp524ErrorsPercentage,
                    (_, _, _) => SimulateHttp524ErrorsPercentage,
                    (_, _, _, v) => SimulateHttp524ErrorsPercentage = v
                )
            );

            // Starts the retry-style groups. Each case gets four entries in a fixed order: an int
            // maximum try count, a long initial sleep in milliseconds, a long maximum sleep in
            // milliseconds and a double multiplicator. Every group from here down to the timeout
            // entries keeps this shape and order. This first group covers invalid JSON received on
            // GET.
            result.Add(owner, executionOptions,
                new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, t,
                    "invalid-json-on-get-max-tries",
                    null,
                    "{res:fenladex_pae_invalid_json_on_get_max_tries}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.InvalidJsonOnGetMaxTries,
                    (_, _, _) => InvalidJsonOnGetMaxTries,
                    (_, _, _, v) => InvalidJsonOnGetMaxTries = v
                )
            );

            // Initial sleep for the GET invalid-JSON group, a long millisecond value. It reads
            // InvalidJsonOnGetSleepInitialMs from the options and writes the property of the same
            // name.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "invalid-json-on-get-sleep-initial-ms",
                    null,
                    "{res:fenladex_pae_invalid_json_on_get_sleep_initial_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.InvalidJsonOnGetSleepInitialMs,
                    (_, _, _) => InvalidJsonOnGetSleepInitialMs,
                    (_, _, _, v) => InvalidJsonOnGetSleepInitialMs = v
                )
            );

            // Maximum sleep for the GET invalid-JSON group. It is stored independently of the
            // initial value, and nothing in this method checks that it is at least as large as the
            // initial value.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "invalid-json-on-get-sleep-max-ms",
                    null,
                    "{res:fenladex_pae_invalid_json_on_get_sleep_max_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.InvalidJsonOnGetSleepMaxMs,
                    (_, _, _) => InvalidJsonOnGetSleepMaxMs,
                    (_, _, _, v) => InvalidJsonOnGetSleepMaxMs = v
                )
            );

            // Multiplicator for the GET invalid-JSON group. It is a double, so fractional factors
            // are representable. No range check applies here, so zero or negative values reach the
            // property unchanged.
            result.Add(owner, executionOptions,
                new ProviderAttribute<double>(owner, executionOptions, sqlExecutionStep, t,
                    "invalid-json-on-get-sleep-multiplicator",
                    null,
                    "{res:fenladex_pae_invalid_json_on_get_sleep_multiplicator}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.InvalidJsonOnGetSleepMultiplicator,
                    (_, _, _) => InvalidJsonOnGetSleepMultiplicator,
                    (_, _, _, v) => InvalidJsonOnGetSleepMultiplicator = v
                )
            );

            // Opens the POST counterpart of the invalid-JSON group, with its own four properties.
            // GET and POST settings never share storage.
            result.Add(owner, executionOptions,
                new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, t,
                    "invalid-json-on-post-max-tries",
                    null,
                    "{res:fenladex_pae_invalid_json_on_post_max_tries}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.InvalidJsonOnPostMaxTries,
                    (_, _, _) => InvalidJsonOnPostMaxTries,
                    (_, _, _, v) => InvalidJsonOnPostMaxTries = v
                )
            );

            // Initial sleep in milliseconds for invalid JSON on POST. It is a long, like every
            // sleep value in these groups.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "invalid-json-on-post-sleep-initial-ms",
                    null,
                    "{res:fenladex_pae_invalid_json_on_post_sleep_initial_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.InvalidJsonOnPostSleepInitialMs,
                    (_, _, _) => InvalidJsonOnPostSleepInitialMs,
                    (_, _, _, v) => InvalidJsonOnPostSleepInitialMs = v
                )
            );

            // Maximum sleep in milliseconds for invalid JSON on POST. It is bound to
            // InvalidJsonOnPostSleepMaxMs on both the options and the provider.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "invalid-json-on-post-sleep-max-ms",
                    null,
                    "{res:fenladex_pae_invalid_json_on_post_sleep_max_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.InvalidJsonOnPostSleepMaxMs,
                    (_, _, _) => InvalidJsonOnPostSleepMaxMs,
                    (_, _, _, v) => InvalidJsonOnPostSleepMaxMs = v
                )
            );

            // Multiplicator for invalid JSON on POST. It closes this group before the
            // download-error groups begin.
            result.Add(owner, executionOptions,
                new ProviderAttribute<double>(owner, executionOptions, sqlExecutionStep, t,
                    "invalid-json-on-post-sleep-multiplicator",
                    null,
                    "{res:fenladex_pae_invalid_json_on_post_sleep_multiplicator}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.InvalidJsonOnPostSleepMultiplicator,
                    (_, _, _) => InvalidJsonOnPostSleepMultiplicator,
                    (_, _, _, v) => InvalidJsonOnPostSleepMultiplicator = v
                )
            );

            // Starts the download-error groups, beginning with name-resolution failures. This
            // entry is the int try count, bound to DownloadErrorNameResolutionFailureMaxTries.
            result.Add(owner, executionOptions,
                new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-name-resolution-failure-max-tries",
                    null,
                    "{res:fenladex_pae_download_error_name_resolution_failure_max_tries}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorNameResolutionFailureMaxTries,
                    (_, _, _) => DownloadErrorNameResolutionFailureMaxTries,
                    (_, _, _, v) => DownloadErrorNameResolutionFailureMaxTries = v
                )
            );

            // Initial sleep in milliseconds for name-resolution failures. It is a long read from
            // the connection options.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-name-resolution-failure-sleep-initial-ms",
                    null,
                    "{res:fenladex_pae_download_error_name_resolution_failure_sleep_initial_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorNameResolutionFailureSleepInitialMs,
                    (_, _, _) => DownloadErrorNameResolutionFailureSleepInitialMs,
                    (_, _, _, v) => DownloadErrorNameResolutionFailureSleepInitialMs = v
                )
            );

            // Maximum sleep in milliseconds for name-resolution failures. It is set independently
            // of the initial sleep and of the multiplicator.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-name-resolution-failure-sleep-max-ms",
                    null,
                    "{res:fenladex_pae_download_error_name_resolution_failure_sleep_max_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorNameResolutionFailureSleepMaxMs,
                    (_, _, _) => DownloadErrorNameResolutionFailureSleepMaxMs,
                    (_, _, _, v) => DownloadErrorNameResolutionFailureSleepMaxMs = v
                )
            );

            // Multiplicator for name-resolution failures. Its description key is a separate string
            // from the attribute name, so a change to one is not reflected in the other.
            result.Add(owner, executionOptions,
                new ProviderAttribute<double>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-name-resolution-failure-sleep-multiplicator",
                    null,
                    "{res:fenladex_pae_download_error_iname_resolution_failure_sleep_multiplicator}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorNameResolutionFailureSleepMultiplicator,
                    (_, _, _) => DownloadErrorNameResolutionFailureSleepMultiplicator,
                    (_, _, _, v) => DownloadErrorNameResolutionFailureSleepMultiplicator = v
                )
            );

            // Try count for the internet-down case, bound to DownloadErrorInternetDownMaxTries on
            // both sides.
            result.Add(owner, executionOptions,
                new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-internet-down-max-tries",
                    null,
                    "{res:fenladex_pae_download_error_internet_down_max_tries}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorInternetDownMaxTries,
                    (_, _, _) => DownloadErrorInternetDownMaxTries,
                    (_, _, _, v) => DownloadErrorInternetDownMaxTries = v
                )
            );

            // Initial sleep in milliseconds for the internet-down case.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-internet-down-sleep-initial-ms",
                    null,
                    "{res:fenladex_pae_download_error_internet_down_sleep_initial_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorInternetDownSleepInitialMs,
                    (_, _, _) => DownloadErrorInternetDownSleepInitialMs,
                    (_, _, _, v) => DownloadErrorInternetDownSleepInitialMs = v
                )
            );

            // Maximum sleep in milliseconds for the internet-down case. It is a long, so large
            // waits fit without overflow at the type level.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-internet-down-sleep-max-ms",
                    null,
                    "{res:fenladex_pae_download_error_internet_down_sleep_max_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorInternetDownSleepMaxMs,
                    (_, _, _) => DownloadErrorInternetDownSleepMaxMs,
                    (_, _, _, v) => DownloadErrorInternetDownSleepMaxMs = v
                )
            );

            // Multiplicator for the internet-down case. It is a double with no bounds applied in
            // this method.
            result.Add(owner, executionOptions,
                new ProviderAttribute<double>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-internet-down-sleep-multiplicator",
                    null,
                    "{res:fenladex_pae_download_error_internet_down_sleep_multiplicator}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorInternetDownSleepMultiplicator,
                    (_, _, _) => DownloadErrorInternetDownSleepMultiplicator,
                    (_, _, _, v) => DownloadErrorInternetDownSleepMultiplicator = v
                )
            );

            // Try count for socket exceptions. It opens a group that is separate from the
            // IO-exception and web-exception groups that follow.
            result.Add(owner, executionOptions,
                new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-socket-exception-max-tries",
                    null,
                    "{res:fenladex_pae_download_error_socket_exception_max_tries}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorSocketExceptionMaxTries,
                    (_, _, _) => DownloadErrorSocketExceptionMaxTries,
                    (_, _, _, v) => DownloadErrorSocketExceptionMaxTries = v
                )
            );

            // Initial sleep in milliseconds for socket exceptions.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-socket-exception-sleep-initial-ms",
                    null,
                    "{res:fenladex_pae_download_error_socket_exception_sleep_initial_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorSocketExceptionSleepInitialMs,
                    (_, _, _) => DownloadErrorSocketExceptionSleepInitialMs,
                    (_, _, _, v) => DownloadErrorSocketExceptionSleepInitialMs = v
                )
            );

            // Maximum sleep in milliseconds for socket exceptions, bound to
            // DownloadErrorSocketExceptionSleepMaxMs.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-socket-exception-sleep-max-ms",
                    null,
                    "{res:fenladex_pae_download_error_socket_exception_sleep_max_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorSocketExceptionSleepMaxMs,
                    (_, _, _) => DownloadErrorSocketExceptionSleepMaxMs,
                    (_, _, _, v) => DownloadErrorSocketExceptionSleepMaxMs = v
                )
            );

            // Multiplicator for socket exceptions. It closes this group.
            result.Add(owner, executionOptions,
                new ProviderAttribute<double>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-socket-exception-sleep-multiplicator",
                    null,
                    "{res:fenladex_pae_download_error_socket_exception_sleep_multiplicator}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorSocketExceptionSleepMultiplicator,
                    (_, _, _) => DownloadErrorSocketExceptionSleepMultiplicator,
                    (_, _, _, v) => DownloadErrorSocketExceptionSleepMultiplicator = v
                )
            );

            // Try count for IO exceptions. The properties use the casing Io, as in
            // DownloadErrorIoExceptionMaxTries, which matters when searching for them.
            result.Add(owner, executionOptions,
                new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-io-exception-max-tries",
                    null,
                    "{res:fenladex_pae_download_error_io_exception_max_tries}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorIoExceptionMaxTries,
                    (_, _, _) => DownloadErrorIoExceptionMaxTries,
                    (_, _, _, v) => DownloadErrorIoExceptionMaxTries = v
                )
            );

            // Initial sleep in milliseconds for IO exceptions.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-io-exception-sleep-initial-ms",
                    null,
                    "{res:fenladex_pae_download_error_io_exception_sleep_initial_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorIoExceptionSleepInitialMs,
                    (_, _, _) => DownloadErrorIoExceptionSleepInitialMs,
                    (_, _, _, v) => DownloadErrorIoExceptionSleepInitialMs = v
                )
            );

            // Maximum sleep in milliseconds for IO exceptions.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-io-exception-sleep-max-ms",
                    null,
                    "{res:fenladex_pae_download_error_io_exception_sleep_max_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorIoExceptionSleepMaxMs,
                    (_, _, _) => DownloadErrorIoExceptionSleepMaxMs,
                    (_, _, _, v) => DownloadErrorIoExceptionSleepMaxMs = v
                )
            );

            // Multiplicator for IO exceptions. It is a double, like every multiplicator here.
            result.Add(owner, executionOptions,
                new ProviderAttribute<double>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-io-exception-sleep-multiplicator",
                    null,
                    "{res:fenladex_pae_download_error_io_exception_sleep_multiplicator}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorIoExceptionSleepMultiplicator,
                    (_, _, _) => DownloadErrorIoExceptionSleepMultiplicator,
                    (_, _, _, v) => DownloadErrorIoExceptionSleepMultiplicator = v
                )
            );

            // Try count for web exceptions. The attribute name says web-exception, but the bound
            // properties are named DownloadErrorWebExceptionError..., with an extra Error. A
            // search by attribute name alone will not find them.
            result.Add(owner, executionOptions,
                new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-web-exception-max-tries",
                    null,
                    "{res:fenladex_pae_download_error_web_exception_max_tries}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorWebExceptionErrorMaxTries,
                    (_, _, _) => DownloadErrorWebExceptionErrorMaxTries,
                    (_, _, _, v) => DownloadErrorWebExceptionErrorMaxTries = v
                )
            );

            // Initial sleep in milliseconds for web exceptions, bound to
            // DownloadErrorWebExceptionErrorSleepInitialMs.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-web-exception-sleep-initial-ms",
                    null,
                    "{res:fenladex_pae_download_error_web_exception_sleep_initial_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorWebExceptionErrorSleepInitialMs,
                    (_, _, _) => DownloadErrorWebExceptionErrorSleepInitialMs,
                    (_, _, _, v) => DownloadErrorWebExceptionErrorSleepInitialMs = v
                )
            );

            // Maximum sleep in milliseconds for web exceptions, again using the WebExceptionError
            // property names.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-web-exception-sleep-max-ms",
                    null,
                    "{res:fenladex_pae_download_error_web_exception_sleep_max_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorWebExceptionErrorSleepMaxMs,
                    (_, _, _) => DownloadErrorWebExceptionErrorSleepMaxMs,
                    (_, _, _, v) => DownloadErrorWebExceptionErrorSleepMaxMs = v
                )
            );

            // Multiplicator for web exceptions. This is the last entry whose property names differ
            // from the attribute name in this way.
            result.Add(owner, executionOptions,
                new ProviderAttribute<double>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-web-exception-sleep-multiplicator",
                    null,
                    "{res:fenladex_pae_download_error_web_exception_sleep_multiplicator}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorWebExceptionErrorSleepMultiplicator,
                    (_, _, _) => DownloadErrorWebExceptionErrorSleepMultiplicator,
                    (_, _, _, v) => DownloadErrorWebExceptionErrorSleepMultiplicator = v
                )
            );

            // Try count for JSON exceptions during download. This group is separate from the
            // invalid-json-on-get and invalid-json-on-post groups above and has its own
            // properties.
            result.Add(owner, executionOptions,
                new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-json-exception-max-tries",
                    null,
                    "{res:fenladex_pae_download_error_json_exception_max_tries}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorJsonExceptionMaxTries,
                    (_, _, _) => DownloadErrorJsonExceptionMaxTries,
                    (_, _, _, v) => DownloadErrorJsonExceptionMaxTries = v
                )
            );

            // Initial sleep in milliseconds for JSON exceptions.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-json-exception-sleep-initial-ms",
                    null,
                    "{res:fenladex_pae_download_error_json_exception_sleep_initial_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorJsonExceptionSleepInitialMs,
                    (_, _, _) => DownloadErrorJsonExceptionSleepInitialMs,
                    (_, _, _, v) => DownloadErrorJsonExceptionSleepInitialMs = v
                )
            );

            // Maximum sleep in milliseconds for JSON exceptions.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-json-exception-sleep-max-ms",
                    null,
                    "{res:fenladex_pae_download_error_json_exception_sleep_max_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorJsonExceptionSleepMaxMs,
                    (_, _, _) => DownloadErrorJsonExceptionSleepMaxMs,
                    (_, _, _, v) => DownloadErrorJsonExceptionSleepMaxMs = v
                )
            );

            // Multiplicator for JSON exceptions, bound to
            // DownloadErrorJsonExceptionSleepMultiplicator.
            result.Add(owner, executionOptions,
                new ProviderAttribute<double>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-json-exception-sleep-multiplicator",
                    null,
                    "{res:fenladex_pae_download_error_json_exception_sleep_multiplicator}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorJsonExceptionSleepMultiplicator,
                    (_, _, _) => DownloadErrorJsonExceptionSleepMultiplicator,
                    (_, _, _, v) => DownloadErrorJsonExceptionSleepMultiplicator = v
                )
            );

            // Try count for argument exceptions during download, bound to
            // DownloadErrorArgumentExceptionMaxTries.
            result.Add(owner, executionOptions,
                new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-argument-exception-max-tries",
                    null,
                    "{res:fenladex_pae_download_error_argument_exception_max_tries}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorArgumentExceptionMaxTries,
                    (_, _, _) => DownloadErrorArgumentExceptionMaxTries,
                    (_, _, _, v) => DownloadErrorArgumentExceptionMaxTries = v
                )
            );

            // Initial sleep in milliseconds for argument exceptions.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-argument-exception-sleep-initial-ms",
                    null,
                    "{res:fenladex_pae_download_error_argument_exception_sleep_initial_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorArgumentExceptionSleepInitialMs,
                    (_, _, _) => DownloadErrorArgumentExceptionSleepInitialMs,
                    (_, _, _, v) => DownloadErrorArgumentExceptionSleepInitialMs = v
                )
            );

            // Maximum sleep in milliseconds for argument exceptions.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-argument-exception-sleep-max-ms",
                    null,
                    "{res:fenladex_pae_download_error_argument_exception_sleep_max_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorArgumentExceptionSleepMaxMs,
                    (_, _, _) => DownloadErrorArgumentExceptionSleepMaxMs,
                    (_, _, _, v) => DownloadErrorArgumentExceptionSleepMaxMs = v
                )
            );

            // Multiplicator for argument exceptions. It closes this group.
            result.Add(owner, executionOptions,
                new ProviderAttribute<double>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-argument-exception-sleep-multiplicator",
                    null,
                    "{res:fenladex_pae_download_error_argument_exception_sleep_multiplicator}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorArgumentExceptionSleepMultiplicator,
                    (_, _, _) => DownloadErrorArgumentExceptionSleepMultiplicator,
                    (_, _, _, v) => DownloadErrorArgumentExceptionSleepMultiplicator = v
                )
            );

            // Try count for the other-exception group, the last of the groups keyed by exception
            // kind rather than by status code.
            result.Add(owner, executionOptions,
                new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-other-exception-max-tries",
                    null,
                    "{res:fenladex_pae_download_error_other_exception_max_tries}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorOtherExceptionMaxTries,
                    (_, _, _) => DownloadErrorOtherExceptionMaxTries,
                    (_, _, _, v) => DownloadErrorOtherExceptionMaxTries = v
                )
            );

            // Initial sleep in milliseconds for other exceptions.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-other-exception-sleep-initial-ms",
                    null,
                    "{res:fenladex_pae_download_error_other_exception_sleep_initial_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorOtherExceptionSleepInitialMs,
                    (_, _, _) => DownloadErrorOtherExceptionSleepInitialMs,
                    (_, _, _, v) => DownloadErrorOtherExceptionSleepInitialMs = v
                )
            );

            // Maximum sleep in milliseconds for other exceptions.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-other-exception-sleep-max-ms",
                    null,
                    "{res:fenladex_pae_download_error_other_exception_sleep_max_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorOtherExceptionSleepMaxMs,
                    (_, _, _) => DownloadErrorOtherExceptionSleepMaxMs,
                    (_, _, _, v) => DownloadErrorOtherExceptionSleepMaxMs = v
                )
            );

            // Multiplicator for other exceptions. The groups after this one are keyed by HTTP
            // status code.
            result.Add(owner, executionOptions,
                new ProviderAttribute<double>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-other-exception-sleep-multiplicator",
                    null,
                    "{res:fenladex_pae_download_error_other_exception_sleep_multiplicator}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorOtherExceptionSleepMultiplicator,
                    (_, _, _) => DownloadErrorOtherExceptionSleepMultiplicator,
                    (_, _, _, v) => DownloadErrorOtherExceptionSleepMultiplicator = v
                )
            );

            // Starts the status-code retry groups with 500. Only this group uses the long property
            // form DownloadError500InternalServerError...; the numeric groups after it use short
            // names such as DownloadError503MaxTries.
            result.Add(owner, executionOptions,
                new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-500-internal-server-error-max-tries",
                    null,
                    "{res:fenladex_pae_download_error_500_internal_server_error_max_tries}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError500InternalServerErrorMaxTries,
                    (_, _, _) => DownloadError500InternalServerErrorMaxTries,
                    (_, _, _, v) => DownloadError500InternalServerErrorMaxTries = v
                )
            );

            // Initial sleep in milliseconds for 500 responses.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-500-internal-server-error-sleep-initial-ms",
                    null,
                    "{res:fenladex_pae_download_error_500_internal_server_error_sleep_initial_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError500InternalServerErrorSleepInitialMs,
                    (_, _, _) => DownloadError500InternalServerErrorSleepInitialMs,
                    (_, _, _, v) => DownloadError500InternalServerErrorSleepInitialMs = v
                )
            );

            // Maximum sleep in milliseconds for 500 responses.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-500-internal-server-error-sleep-max-ms",
                    null,
                    "{res:fenladex_pae_download_error_500_internal_server_error_sleep_max_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError500InternalServerErrorSleepMaxMs,
                    (_, _, _) => DownloadError500InternalServerErrorSleepMaxMs,
                    (_, _, _, v) => DownloadError500InternalServerErrorSleepMaxMs = v
                )
            );

            // Multiplicator for 500 responses, bound to
            // DownloadError500InternalServerErrorSleepMultiplicator.
            result.Add(owner, executionOptions,
                new ProviderAttribute<double>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-500-internal-server-error-sleep-multiplicator",
                    null,
                    "{res:fenladex_pae_download_error_500_internal_server_error_sleep_multiplicator}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError500InternalServerErrorSleepMultiplicator,
                    (_, _, _) => DownloadError500InternalServerErrorSleepMultiplicator,
                    (_, _, _, v) => DownloadError500InternalServerErrorSleepMultiplicator = v
                )
            );

            // Try count for 503. The attribute name reads server-unavailable, but the bound
            // properties are the short DownloadError503 set.
            result.Add(owner, executionOptions,
                new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-503-server-unavailable-max-tries",
                    null,
                    "{res:fenladex_pae_download_error_503_server_unavailable_max_tries}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError503MaxTries,
                    (_, _, _) => DownloadError503MaxTries,
                    (_, _, _, v) => DownloadError503MaxTries = v
                )
            );

            // Initial sleep in milliseconds for 503, bound to DownloadError503SleepInitialMs.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-503-server-unavailable-sleep-initial-ms",
                    null,
                    "{res:fenladex_pae_download_error_503_server_unavailable_sleep_initial_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError503SleepInitialMs,
                    (_, _, _) => DownloadError503SleepInitialMs,
                    (_, _, _, v) => DownloadError503SleepInitialMs = v
                )
            );

            // Maximum sleep in milliseconds for 503.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-503-server-unavailable-sleep-max-ms",
                    null,
                    "{res:fenladex_pae_download_error_503_server_unavailable_sleep_max_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError503SleepMaxMs,
                    (_, _, _) => DownloadError503SleepMaxMs,
                    (_, _, _, v) => DownloadError503SleepMaxMs = v
                )
            );

            // Multiplicator for 503. The 502 group follows, so 503 is registered before 502 in
            // this list.
            result.Add(owner, executionOptions,
                new ProviderAttribute<double>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-503-server-unavailable-sleep-multiplicator",
                    null,
                    "{res:fenladex_pae_download_error_503_server_unavailable_sleep_multiplicator}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError503SleepMultiplicator,
                    (_, _, _) => DownloadError503SleepMultiplicator,
                    (_, _, _, v) => DownloadError503SleepMultiplicator = v
                )
            );

            // Try count for 502. Its attribute name also reads server-unavailable, so only the
            // number tells this group apart from the 503 group above.
            result.Add(owner, executionOptions,
                new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-502-server-unavailable-max-tries",
                    null,
                    "{res:fenladex_pae_download_error_502_server_unavailable_max_tries}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError502MaxTries,
                    (_, _, _) => DownloadError502MaxTries,
                    (_, _, _, v) => DownloadError502MaxTries = v
                )
            );

            // Initial sleep in milliseconds for 502, bound to DownloadError502SleepInitialMs.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-502-server-unavailable-sleep-initial-ms",
                    null,
                    "{res:fenladex_pae_download_error_502_server_unavailable_sleep_initial_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError502SleepInitialMs,
                    (_, _, _) => DownloadError502SleepInitialMs,
                    (_, _, _, v) => DownloadError502SleepInitialMs = v
                )
            );

            // Maximum sleep in milliseconds for 502.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-502-server-unavailable-sleep-max-ms",
                    null,
                    "{res:fenladex_pae_download_error_502_server_unavailable_sleep_max_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError502SleepMaxMs,
                    (_, _, _) => DownloadError502SleepMaxMs,
                    (_, _, _, v) => DownloadError502SleepMaxMs = v
                )
            );

            // Multiplicator for 502.
            result.Add(owner, executionOptions,
                new ProviderAttribute<double>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-502-server-unavailable-sleep-multiplicator",
                    null,
                    "{res:fenladex_pae_download_error_502_server_unavailable_sleep_multiplicator}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError502SleepMultiplicator,
                    (_, _, _) => DownloadError502SleepMultiplicator,
                    (_, _, _, v) => DownloadError502SleepMultiplicator = v
                )
            );

            // Try count for 400 bad request, bound to DownloadError400MaxTries. It is separate
            // from the ignore and simulate settings for 400 above.
            result.Add(owner, executionOptions,
                new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-400-bad-request-max-tries",
                    null,
                    "{res:fenladex_pae_download_error_400_bad_request_max_tries}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError400MaxTries,
                    (_, _, _) => DownloadError400MaxTries,
                    (_, _, _, v) => DownloadError400MaxTries = v
                )
            );

            // Initial sleep in milliseconds for 400.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-400-bad-request-sleep-initial-ms",
                    null,
                    "{res:fenladex_pae_download_error_400_bad_request_sleep_initial_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError400SleepInitialMs,
                    (_, _, _) => DownloadError400SleepInitialMs,
                    (_, _, _, v) => DownloadError400SleepInitialMs = v
                )
            );

            // Maximum sleep in milliseconds for 400.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-400-bad-request-sleep-max-ms",
                    null,
                    "{res:fenladex_pae_download_error_400_bad_request_sleep_max_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError400SleepMaxMs,
                    (_, _, _) => DownloadError400SleepMaxMs,
                    (_, _, _, v) => DownloadError400SleepMaxMs = v
                )
            );

            // Multiplicator for 400.
            result.Add(owner, executionOptions,
                new ProviderAttribute<double>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-400-bad-request-sleep-multiplicator",
                    null,
                    "{res:fenladex_pae_download_error_400_bad_request_sleep_multiplicator}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError400SleepMultiplicator,
                    (_, _, _) => DownloadError400SleepMultiplicator,
                    (_, _, _, v) => DownloadError400SleepMultiplicator = v
                )
            );

            // Try count for 422. The attribute name reads bad-request, like the 400 group, so the
            // number is what separates the two. The bound properties are DownloadError422....
            result.Add(owner, executionOptions,
                new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-422-bad-request-max-tries",
                    null,
                    "{res:fenladex_pae_download_error_422_bad_request_max_tries}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError422MaxTries,
                    (_, _, _) => DownloadError422MaxTries,
                    (_, _, _, v) => DownloadError422MaxTries = v
                )
            );

            // Initial sleep in milliseconds for 422.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-422-bad-request-sleep-initial-ms",
                    null,
                    "{res:fenladex_pae_download_error_422_bad_request_sleep_initial_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError422SleepInitialMs,
                    (_, _, _) => DownloadError422SleepInitialMs,
                    (_, _, _, v) => DownloadError422SleepInitialMs = v
                )
            );

            // Maximum sleep in milliseconds for 422.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-422-bad-request-sleep-max-ms",
                    null,
                    "{res:fenladex_pae_download_error_422_bad_request_sleep_max_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError422SleepMaxMs,
                    (_, _, _) => DownloadError422SleepMaxMs,
                    (_, _, _, v) => DownloadError422SleepMaxMs = v
                )
            );

            // Multiplicator for 422.
            result.Add(owner, executionOptions,
                new ProviderAttribute<double>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-422-bad-request-sleep-multiplicator",
                    null,
                    "{res:fenladex_pae_download_error_422_bad_request_sleep_multiplicator}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError422SleepMultiplicator,
                    (_, _, _) => DownloadError422SleepMultiplicator,
                    (_, _, _, v) => DownloadError422SleepMultiplicator = v
                )
            );

            // Try count for 504 gateway timeout, bound to DownloadError504MaxTries.
            result.Add(owner, executionOptions,
                new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-504-gateway-timeout-max-tries",
                    null,
                    "{res:fenladex_pae_download_error_504_gateway_timeout_max_tries}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError504MaxTries,
                    (_, _, _) => DownloadError504MaxTries,
                    (_, _, _, v) => DownloadError504MaxTries = v
                )
            );

            // Initial sleep in milliseconds for 504.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-504-gateway-timeout-sleep-initial-ms",
                    null,
                    "{res:fenladex_pae_download_error_504_gateway_timeout_sleep_initial_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError504SleepInitialMs,
                    (_, _, _) => DownloadError504SleepInitialMs,
                    (_, _, _, v) => DownloadError504SleepInitialMs = v
                )
            );

            // Maximum sleep in milliseconds for 504.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-504-gateway-timeout-sleep-max-ms",
                    null,
                    "{res:fenladex_pae_download_error_504_gateway_timeout_sleep_max_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError504SleepMaxMs,
                    (_, _, _) => DownloadError504SleepMaxMs,
                    (_, _, _, v) => DownloadError504SleepMaxMs = v
                )
            );

            // Multiplicator for 504.
            result.Add(owner, executionOptions,
                new ProviderAttribute<double>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-504-gateway-timeout-sleep-multiplicator",
                    null,
                    "{res:fenladex_pae_download_error_504_gateway_timeout_sleep_multiplicator}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError504SleepMultiplicator,
                    (_, _, _) => DownloadError504SleepMultiplicator,
                    (_, _, _, v) => DownloadError504SleepMultiplicator = v
                )
            );

            // Try count for 590. Like 599 below, this code lies outside the standard HTTP set.
            // Both attribute names call it network-connect-timeout, so the number is what
            // separates the two groups.
            result.Add(owner, executionOptions,
                new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-590-network-connect-timeout-max-tries",
                    null,
                    "{res:fenladex_pae_download_error_590_network_connect_timeout_max_tries}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError590MaxTries,
                    (_, _, _) => DownloadError590MaxTries,
                    (_, _, _, v) => DownloadError590MaxTries = v
                )
            );

            // Initial sleep in milliseconds for 590.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-590-network-connect-timeout-sleep-initial-ms",
                    null,
                    "{res:fenladex_pae_download_error_590_network_connect_timeout_sleep_initial_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError590SleepInitialMs,
                    (_, _, _) => DownloadError590SleepInitialMs,
                    (_, _, _, v) => DownloadError590SleepInitialMs = v
                )
            );

            // Maximum sleep in milliseconds for 590.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-590-network-connect-timeout-sleep-max-ms",
                    null,
                    "{res:fenladex_pae_download_error_590_network_connect_timeout_sleep_max_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError590SleepMaxMs,
                    (_, _, _) => DownloadError590SleepMaxMs,
                    (_, _, _, v) => DownloadError590SleepMaxMs = v
                )
            );

            // Multiplicator for 590.
            result.Add(owner, executionOptions,
                new ProviderAttribute<double>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-590-network-connect-timeout-sleep-multiplicator",
                    null,
                    "{res:fenladex_pae_download_error_590_network_connect_timeout_sleep_multiplicator}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError590SleepMultiplicator,
                    (_, _, _) => DownloadError590SleepMultiplicator,
                    (_, _, _, v) => DownloadError590SleepMultiplicator = v
                )
            );

            // Try count for 599, bound to DownloadError599MaxTries, with its own properties apart
            // from the 590 group.
            result.Add(owner, executionOptions,
                new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-599-network-connect-timeout-max-tries",
                    null,
                    "{res:fenladex_pae_download_error_599_network_connect_timeout_max_tries}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError599MaxTries,
                    (_, _, _) => DownloadError599MaxTries,
                    (_, _, _, v) => DownloadError599MaxTries = v
                )
            );

            // Initial sleep in milliseconds for 599.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-599-network-connect-timeout-sleep-initial-ms",
                    null,
                    "{res:fenladex_pae_download_error_599_network_connect_timeout_sleep_initial_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError599SleepInitialMs,
                    (_, _, _) => DownloadError599SleepInitialMs,
                    (_, _, _, v) => DownloadError599SleepInitialMs = v
                )
            );

            // Maximum sleep in milliseconds for 599.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-599-network-connect-timeout-sleep-max-ms",
                    null,
                    "{res:fenladex_pae_download_error_599_network_connect_timeout_sleep_max_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError599SleepMaxMs,
                    (_, _, _) => DownloadError599SleepMaxMs,
                    (_, _, _, v) => DownloadError599SleepMaxMs = v
                )
            );

            // Multiplicator for 599.
            result.Add(owner, executionOptions,
                new ProviderAttribute<double>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-599-network-connect-timeout-sleep-multiplicator",
                    null,
                    "{res:fenladex_pae_download_error_599_network_connect_timeout_sleep_multiplicator}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError599SleepMultiplicator,
                    (_, _, _) => DownloadError599SleepMultiplicator,
                    (_, _, _, v) => DownloadError599SleepMultiplicator = v
                )
            );

            // Try count for 408 request timeout. It is distinct from the web-timeout group that
            // follows, which is keyed by name and has separate properties.
            result.Add(owner, executionOptions,
                new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-408-request-timeout-max-tries",
                    null,
                    "{res:fenladex_pae_download_error_408_request_timeout_max_tries}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError408MaxTries,
                    (_, _, _) => DownloadError408MaxTries,
                    (_, _, _, v) => DownloadError408MaxTries = v
                )
            );

            // Initial sleep in milliseconds for 408.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-408-request-timeout-sleep-initial-ms",
                    null,
                    "{res:fenladex_pae_download_error_408_request_timeout_sleep_initial_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError408SleepInitialMs,
                    (_, _, _) => DownloadError408SleepInitialMs,
                    (_, _, _, v) => DownloadError408SleepInitialMs = v
                )
            );

            // Maximum sleep in milliseconds for 408.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-408-request-timeout-sleep-max-ms",
                    null,
                    "{res:fenladex_pae_download_error_408_request_timeout_sleep_max_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError408SleepMaxMs,
                    (_, _, _) => DownloadError408SleepMaxMs,
                    (_, _, _, v) => DownloadError408SleepMaxMs = v
                )
            );

            // Multiplicator for 408.
            result.Add(owner, executionOptions,
                new ProviderAttribute<double>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-408-request-timeout-sleep-multiplicator",
                    null,
                    "{res:fenladex_pae_download_error_408_request_timeout_sleep_multiplicator}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError408SleepMultiplicator,
                    (_, _, _) => DownloadError408SleepMultiplicator,
                    (_, _, _, v) => DownloadError408SleepMultiplicator = v
                )
            );

            // Try count for the web-timeout case. It starts the four groups keyed by name rather
            // than by number: timeout, unauthorized, not-implemented and not-found.
            result.Add(owner, executionOptions,
                new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-web-timeout-max-tries",
                    null,
                    "{res:fenladex_pae_download_error_web_timeout_max_tries}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorWebTimeoutMaxTries,
                    (_, _, _) => DownloadErrorWebTimeoutMaxTries,
                    (_, _, _, v) => DownloadErrorWebTimeoutMaxTries = v
                )
            );

            // Initial sleep in milliseconds for web timeouts.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-web-timeout-sleep-initial-ms",
                    null,
                    "{res:fenladex_pae_download_error_web_timeout_sleep_initial_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorWebTimeoutSleepInitialMs,
                    (_, _, _) => DownloadErrorWebTimeoutSleepInitialMs,
                    (_, _, _, v) => DownloadErrorWebTimeoutSleepInitialMs = v
                )
            );

            // Maximum sleep in milliseconds for web timeouts.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-web-timeout-sleep-max-ms",
                    null,
                    "{res:fenladex_pae_download_error_web_timeout_sleep_max_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorWebTimeoutSleepMaxMs,
                    (_, _, _) => DownloadErrorWebTimeoutSleepMaxMs,
                    (_, _, _, v) => DownloadErrorWebTimeoutSleepMaxMs = v
                )
            );

            // Multiplicator for web timeouts.
            result.Add(owner, executionOptions,
                new ProviderAttribute<double>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-web-timeout-sleep-multiplicator",
                    null,
                    "{res:fenladex_pae_download_error_web_timeout_sleep_multiplicator}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorWebTimeoutSleepMultiplicator,
                    (_, _, _) => DownloadErrorWebTimeoutSleepMultiplicator,
                    (_, _, _, v) => DownloadErrorWebTimeoutSleepMultiplicator = v
                )
            );

            // Try count for the web-unauthorized case, bound to
            // DownloadErrorWebUnauthorizedMaxTries. It does not interact with the 401 ignore or
            // simulate switches above.
            result.Add(owner, executionOptions,
                new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-web-unauthorized-max-tries",
                    null,
                    "{res:fenladex_pae_download_error_web_unauthorized_max_tries}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorWebUnauthorizedMaxTries,
                    (_, _, _) => DownloadErrorWebUnauthorizedMaxTries,
                    (_, _, _, v) => DownloadErrorWebUnauthorizedMaxTries = v
                )
            );

            // Initial sleep in milliseconds for web-unauthorized.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-web-unauthorized-sleep-initial-ms",
                    null,
                    "{res:fenladex_pae_download_error_web_unauthorized_sleep_initial_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorWebUnauthorizedSleepInitialMs,
                    (_, _, _) => DownloadErrorWebUnauthorizedSleepInitialMs,
                    (_, _, _, v) => DownloadErrorWebUnauthorizedSleepInitialMs = v
                )
            );

            // Maximum sleep in milliseconds for web-unauthorized.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-web-unauthorized-sleep-max-ms",
                    null,
                    "{res:fenladex_pae_download_error_web_unauthorized_sleep_max_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorWebUnauthorizedSleepMaxMs,
                    (_, _, _) => DownloadErrorWebUnauthorizedSleepMaxMs,
                    (_, _, _, v) => DownloadErrorWebUnauthorizedSleepMaxMs = v
                )
            );

            // Multiplicator for web-unauthorized.
            result.Add(owner, executionOptions,
                new ProviderAttribute<double>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-web-unauthorized-sleep-multiplicator",
                    null,
                    "{res:fenladex_pae_download_error_web_unauthorized_sleep_multiplicator}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorWebUnauthorizedSleepMultiplicator,
                    (_, _, _) => DownloadErrorWebUnauthorizedSleepMultiplicator,
                    (_, _, _, v) => DownloadErrorWebUnauthorizedSleepMultiplicator = v
                )
            );

            // Try count for the web-not-implemented case. No numeric group or switch for a
            // matching status code is registered here.
            result.Add(owner, executionOptions,
                new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-web-not-implemented-max-tries",
                    null,
                    "{res:fenladex_pae_download_error_web_not_implemented_max_tries}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorWebNotImplementedMaxTries,
                    (_, _, _) => DownloadErrorWebNotImplementedMaxTries,
                    (_, _, _, v) => DownloadErrorWebNotImplementedMaxTries = v
                )
            );

            // Initial sleep in milliseconds for web-not-implemented.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-web-not-implemented-sleep-initial-ms",
                    null,
                    "{res:fenladex_pae_download_error_web_not_implemented_sleep_initial_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorWebNotImplementedSleepInitialMs,
                    (_, _, _) => DownloadErrorWebNotImplementedSleepInitialMs,
                    (_, _, _, v) => DownloadErrorWebNotImplementedSleepInitialMs = v
                )
            );

            // Maximum sleep in milliseconds for web-not-implemented.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-web-not-implemented-sleep-max-ms",
                    null,
                    "{res:fenladex_pae_download_error_web_not_implemented_sleep_max_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorWebNotImplementedSleepMaxMs,
                    (_, _, _) => DownloadErrorWebNotImplementedSleepMaxMs,
                    (_, _, _, v) => DownloadErrorWebNotImplementedSleepMaxMs = v
                )
            );

            // Multiplicator for web-not-implemented.
            result.Add(owner, executionOptions,
                new ProviderAttribute<double>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-web-not-implemented-sleep-multiplicator",
                    null,
                    "{res:fenladex_pae_download_error_web_not_implemented_sleep_multiplicator}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorWebNotImplementedSleepMultiplicator,
                    (_, _, _) => DownloadErrorWebNotImplementedSleepMultiplicator,
                    (_, _, _, v) => DownloadErrorWebNotImplementedSleepMultiplicator = v
                )
            );

            // Try count for the web-not-found case. It is separate from IgnoreHttp404Errors, which
            // is the only numeric 404 setting here.
            result.Add(owner, executionOptions,
                new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-web-not-found-max-tries",
                    null,
                    "{res:fenladex_pae_download_error_web_not_found_max_tries}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorWebNotFoundMaxTries,
                    (_, _, _) => DownloadErrorWebNotFoundMaxTries,
                    (_, _, _, v) => DownloadErrorWebNotFoundMaxTries = v
                )
            );

            // Initial sleep in milliseconds for web-not-found.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-web-not-found-sleep-initial-ms",
                    null,
                    "{res:fenladex_pae_download_error_web_not_found_sleep_initial_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorWebNotFoundSleepInitialMs,
                    (_, _, _) => DownloadErrorWebNotFoundSleepInitialMs,
                    (_, _, _, v) => DownloadErrorWebNotFoundSleepInitialMs = v
                )
            );

            // Maximum sleep in milliseconds for web-not-found.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-web-not-found-sleep-max-ms",
                    null,
                    "{res:fenladex_pae_download_error_web_not_found_sleep_max_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorWebNotFoundSleepMaxMs,
                    (_, _, _) => DownloadErrorWebNotFoundSleepMaxMs,
                    (_, _, _, v) => DownloadErrorWebNotFoundSleepMaxMs = v
                )
            );

            // Multiplicator for web-not-found.
            result.Add(owner, executionOptions,
                new ProviderAttribute<double>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-web-not-found-sleep-multiplicator",
                    null,
                    "{res:fenladex_pae_download_error_web_not_found_sleep_multiplicator}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadErrorWebNotFoundSleepMultiplicator,
                    (_, _, _) => DownloadErrorWebNotFoundSleepMultiplicator,
                    (_, _, _, v) => DownloadErrorWebNotFoundSleepMultiplicator = v
                )
            );

            // Try count for 429 too-many-requests, the last retry group. It is bound to
            // DownloadError429MaxTries and is separate from the 429 ignore and simulate settings.
            result.Add(owner, executionOptions,
                new ProviderAttribute<int>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-429-too-many-requests-max-tries",
                    null,
                    "{res:fenladex_pae_download_error_429_too_many_requests_max_tries}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError429MaxTries,
                    (_, _, _) => DownloadError429MaxTries,
                    (_, _, _, v) => DownloadError429MaxTries = v
                )
            );

            // Initial sleep in milliseconds for 429.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-429-too-many-requests-sleep-initial-ms",
                    null,
                    "{res:fenladex_pae_download_error_429_too_many_requests_sleep_initial_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError429SleepInitialMs,
                    (_, _, _) => DownloadError429SleepInitialMs,
                    (_, _, _, v) => DownloadError429SleepInitialMs = v
                )
            );

            // Maximum sleep in milliseconds for 429.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-429-too-many-requests-sleep-max-ms",
                    null,
                    "{res:fenladex_pae_download_error_429_too_many_requests_sleep_max_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError429SleepMaxMs,
                    (_, _, _) => DownloadError429SleepMaxMs,
                    (_, _, _, v) => DownloadError429SleepMaxMs = v
                )
            );

            // Multiplicator for 429. It ends the retry groups.
            result.Add(owner, executionOptions,
                new ProviderAttribute<double>(owner, executionOptions, sqlExecutionStep, t,
                    "download-error-429-too-many-requests-sleep-multiplicator",
                    null,
                    "{res:fenladex_pae_download_error_429_too_many_requests_sleep_multiplicator}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.DownloadError429SleepMultiplicator,
                    (_, _, _) => DownloadError429SleepMultiplicator,
                    (_, _, _, v) => DownloadError429SleepMultiplicator = v
                )
            );

            // GET timeout in milliseconds. Here the two sides use different names: the options
            // property is GetMs while the provider property is HttpGetTimeoutMs. A rename on
            // either side must be matched in this entry.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "http-get-timeout-ms",
                    null,
                    "{res:fenladex_pae_http_get_timeout_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.GetMs,
                    (_, _, _) => HttpGetTimeoutMs,
                    (_, _, _, v) => HttpGetTimeoutMs = v
                )
            );

            // POST timeout in milliseconds. It reads PostMs from the connection options and writes
            // HttpPostTimeoutMs on the provider.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "http-post-timeout-ms",
                    null,
                    "{res:fenladex_pae_http_post_timeout_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.PostMs,
                    (_, _, _) => HttpPostTimeoutMs,
                    (_, _, _, v) => HttpPostTimeoutMs = v
                )
            );

            // Upper GET timeout in milliseconds. It reads GetMaxMs on the options side and writes
            // HttpGetTimeoutMaxMs on the provider. This method does not check it against the plain
            // GET timeout.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep, t,
                    "http-get-timeout-max-ms",
                    null,
                    "{res:fenladex_pae_http_get_timeout_max_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.GetMaxMs,
                    (_, _, _) => HttpGetTimeoutMaxMs,
                    (_, _, _, v) => HttpGetTimeoutMaxMs = v
                )
            );

            // Upper POST timeout in milliseconds, mapping PostMaxMs on the options to
            // HttpPostTimeoutMaxMs on the provider. As with GET, the two POST timeouts are stored
            // independently.
            result.Add(owner, executionOptions,
                new ProviderAttribute<long>(owner, executionOptions, sqlExecutionStep,
                    t,
                    "http-post-timeout-max-ms",
                    null,
                    "{res:fenladex_pae_http_post_timeout_max_ms}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.PostMaxMs,
                    (_, _, _) => HttpPostTimeoutMaxMs,
                    (_, _, _, v) => HttpPostTimeoutMaxMs = v
                )
            );

            // Maximum URL length, typed int? so null passes through both the read and the write
            // delegate unchanged. It is the only registration here that passes a trailing true to
            // the ProviderAttribute constructor. The meaning of that argument is set by
            // ProviderAttribute, not by this method.
            result.Add(owner, executionOptions,
                new ProviderAttribute<int?>(owner, executionOptions, sqlExecutionStep, t,
                    "maximum-url-length",
                    null,
                    "{res:fenladex_pae_max_url_length}",
                    null,
                    (e, _, _) => e.Connection.ProviderOptions.MaxUrlLength,
                    (_, _, _) => MaxUrlLength,
                    (_, _, _, v) => MaxUrlLength = v,
                    true
                )
            );

            // Returns the same collection the base call produced, now holding the inherited
            // entries followed by every HTTP setting added above.
            return result;
        }
    }
}
