/*
 * Checks, once per assembly file location, that a built assembly's embedded restrictions are met
 * on the current machine, and throws DraritixLicenceException for the first one broken. The
 * restrictions are an expiry moment, allowed domains, allowed users and a host name. Locations
 * that pass are kept in a static list, so later calls for them return at once. Validation runs
 * under a write lock from a lazily created NamedRWLock, and the list is checked both before and
 * after that lock is taken. A message describing the restrictions is built first and traced with
 * each outcome. Static counters track total and failed validations, and GetMeasurements reports
 * them together with the number of validated locations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Draritix.Basics;

/// <summary>
/// Validator for assembly builds.
/// </summary>
public static class BuildValidator
{
    /// <summary>
    /// Holds locations of assemblies that passed every check. Entries are added only after success,
    /// so an assembly that failed is validated again on each call. The capacity of 10 is only an
    /// initial size.
    /// </summary>
    private static List<string> _locationValidated = new List<string>(10);

    private static readonly bool _simulateCrashHardWired = false;

    /// <summary>
    /// Incremented in the finally block, so it counts every call that reaches the lock, including
    /// calls that throw and calls that find the location already validated once inside. Calls that
    /// return early for a null assembly or a cached location are not counted.
    /// </summary>
    private static long _validationsCounter = 0;
    /// <summary>
    /// Incremented before rethrowing any exception from the locked section, so each failure is also
    /// included in the total count.
    /// </summary>
    private static long _failedValidationsCounter = 0;

    /// <summary>
    /// Separator for the restriction lists. Entries are not trimmed, so "a, b" yields " b", which
    /// will not match "b".
    /// </summary>
    private static readonly char[] _commaSeparator = new char[] { ',' };

    /// <summary>
    /// Whether this software is a debugging build: its assembly was built with the JIT optimizer switched off.
    /// </summary>
    public static bool IsDebuggingSoftware { get; } =
        typeof(BuildValidator).Assembly.GetCustomAttributes(typeof(System.Diagnostics.DebuggableAttribute), false)
            .OfType<System.Diagnostics.DebuggableAttribute>()
            .Any(debuggable => debuggable.IsJITOptimizerDisabled);

    private static NamedRWLock _locationValidatedLock = null;
    private static object _locationValidatedLockLock = new object();

    /// <summary>
    /// Creates the shared NamedRWLock on first use with double-checked locking. The outer null test
    /// skips the monitor once the lock exists, and the inner test stops two threads that both saw
    /// null from each creating one. Only the first caller's owner and options reach the
    /// constructor.
    /// </summary>
    private static NamedRWLock LocationValidatedLock(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (_locationValidatedLock == null)
        {
            lock (_locationValidatedLockLock)
            {
                if (_locationValidatedLock == null)
                {
                    _locationValidatedLock
                        = new NamedRWLock(
                            owner,
                            executionOptions,
                            "itgenbvr009",
                            "AssemblyLocation");
                }
            }
        }

        return _locationValidatedLock;
    }

    /// <summary>
    /// Validate the assembly build status.
    /// </summary>
    /// <param name="owner">Owner of the execution.</param>
    /// <param name="executionOptions">Options used during the execution.</param>
    /// <param name="assembly">Assembly to validate.</param>
    /// <exception cref="DraritixLicenceException">
    /// if the assembly is not proper deployed.
    /// </exception>
    public static void ValidateAssemblyBuildStatus(
        GlobalState owner,
        ExecutionOptions executionOptions,
        System.Reflection.Assembly assembly
    )
    {
        // A null assembly is only traced at debug level; it is neither validated nor counted.
        if (assembly == null)
        {
            DraritixTrace.WriteLine(owner, executionOptions, "No assembly provided to validate.", "itgenbvr008", LoggingLevel.Debug);

            return;
        }

        var location = assembly.Location;

        // Quick check without the lock. A location already validated returns before any counter or
        // lock is touched.
        if (_locationValidated.Contains(location))
        {
            return;
        }

        string issueMessage;

        // The location is passed to GetLock, and the write lock is held for the whole check
        // sequence.
        var lck = LocationValidatedLock(owner, executionOptions).GetLock(owner, executionOptions, null, "Static", location, null, null, null, null, null, null);

        try
        {
            lck.EnterWriteLock(owner, executionOptions);

            // Rechecked under the write lock because another caller may have validated the same
            // location while this one waited.
            if (_locationValidated.Contains(location))
            {
                return;
            }

            var assemblyInfo = AssemblyInfo.FromAssembly(owner, executionOptions, assembly);

            StringBuilder issueBuilder = new StringBuilder(64);

            // Lists the product, the build status and each restriction present. This text is used
            // for tracing on failure and success, not as the exception message.
            issueBuilder.Append(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_validateasm_hardwired_limitations_of"));
            issueBuilder.Append(" '");
            issueBuilder.Append(assemblyInfo.Product);
            issueBuilder.Append("'");

            if (!string.IsNullOrEmpty(assemblyInfo.BuildStatus))
            {
                issueBuilder.Append(" ");
                issueBuilder.Append(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_validateasm_status"));
                issueBuilder.Append(" '"); issueBuilder.Append(assemblyInfo.BuildStatus); issueBuilder.Append("' ");
            }

            issueBuilder.Append(".");

            // Set when any restriction exists, and decides which of two message forms is used.
            var anyLimitationAllowed = false;

            if (assemblyInfo.ExpirationDateUtc != null)
            {
                issueBuilder.Append(", ");
                issueBuilder.Append(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_validateasm_expiry_date"));
                issueBuilder.Append(" ");
                // Formatted with literal separators as day-month-year followed by
                // hour:minute:second.
                issueBuilder.Append(assemblyInfo.ExpirationDateUtc.Value.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss"));
                issueBuilder.Append(" ("); issueBuilder.Append(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_validateasm_utc")); issueBuilder.Append(")");
                anyLimitationAllowed = true;
            }

            if (!string.IsNullOrEmpty(assemblyInfo.WindowsDomains))
            {
                issueBuilder.Append(", ");
                issueBuilder.Append(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_validateasm_windows_domains"));
                issueBuilder.Append(" '");
                issueBuilder.Append(assemblyInfo.WindowsDomains);
                issueBuilder.Append("'");
                anyLimitationAllowed = true;
            }

            if (!string.IsNullOrEmpty(assemblyInfo.WindowsUsers))
            {
                issueBuilder.Append(", ");
                issueBuilder.Append(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_validateasm_windows_users"));
                issueBuilder.Append(" '");
                issueBuilder.Append(assemblyInfo.WindowsUsers);
                issueBuilder.Append("'");
                anyLimitationAllowed = true;
            }

            if (!string.IsNullOrEmpty(assemblyInfo.HostName))
            {
                issueBuilder.Append(", ");
                issueBuilder.Append(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_validateasm_host_name"));
                issueBuilder.Append(" '");
                issueBuilder.Append(assemblyInfo.HostName);
                issueBuilder.Append("'");
                anyLimitationAllowed = true;
            }

            // With no restrictions, the message comes from a translated template filled with the
            // location and the product name. When the product is null or empty, the assembly's
            // simple name is used instead.
            if (!anyLimitationAllowed)
            {
                var prod = assemblyInfo.Product;

                if (string.IsNullOrEmpty(prod))
                {
                    prod = assembly.GetName().Name;
                }

                issueMessage
                    = StringifyFormat.FormatSafe(
                        TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_validateasm_has_no_hardwired_limitations_par2"),
                        prod,
                        location
                    );
            }
            else
            {
                // With restrictions, the location is appended in parentheses to the built text.
                issueBuilder.Append("(");
                issueBuilder.Append(assembly.Location);
                issueBuilder.Append(")");
                issueMessage = issueBuilder.ToString();
            }

            // The checks run in a fixed order: expiry, domain presence, domain membership, users,
            // then host name. The first one broken traces the issue message at info level under
            // its own code and then throws.
            if (assemblyInfo.ExpirationDateUtc != null)
            {
                // Compared with the current UTC time, so an expiry moment already passed throws.
                if (assemblyInfo.ExpirationDateUtc < DateTime.UtcNow)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, issueMessage, "itgenbvr002", LoggingLevel.Info);

                    throw new DraritixLicenceException(
                        owner,
                        executionOptions,
                        "itgenlic047",
                        StringifyFormat.FormatSafe(
                            TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_basics_lic047_message_par3"),
                            assemblyInfo.BuildStatus,
                            assemblyInfo.Product,
                            assemblyInfo.ExpirationDateUtc
                        ),
                        TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_basics_lic047_hint")
                    );
                }
            }

            var loggedInUserDomain = DeviceInfoUtility.UserDomainName;

            // When domains are restricted but the current user's domain name is null or empty,
            // validation fails rather than skipping the domain check.
            if (!string.IsNullOrEmpty(assemblyInfo.WindowsDomains) && string.IsNullOrEmpty(loggedInUserDomain))
            {
                DraritixTrace.WriteLine(owner, executionOptions, issueMessage, "itgenbvr003", LoggingLevel.Info);

                throw new DraritixLicenceException(
                    owner,
                    executionOptions,
                    "itgenlic048",
                    StringifyFormat.FormatSafe(
                        TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_basics_lic048_message_par3"),
                        assemblyInfo.BuildStatus,
                        assemblyInfo.Product,
                        assemblyInfo.WindowsDomains
                    ),
                    TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_basics_lic048_hint")
                );
            }

            if (!string.IsNullOrEmpty(assemblyInfo.WindowsDomains))
            {
                // For example, with WindowsDomains "CORP,LAB", a user domain "lab" passes because
                // the comparison ignores case, while "TEST" throws. The empty-domain case has
                // already thrown above, so only membership is decided here.
                var possibleDomains = assemblyInfo.WindowsDomains.Split(_commaSeparator);

                if (!string.IsNullOrEmpty(loggedInUserDomain) && !possibleDomains.Contains(loggedInUserDomain, StringComparer.InvariantCultureIgnoreCase))
                {
                    DraritixTrace.WriteLine(owner, executionOptions, issueMessage, "itgenbvr004", LoggingLevel.Info);

                    throw new DraritixLicenceException(
                        owner,
                        executionOptions,
                        "itgenlic049",
                        StringifyFormat.FormatSafe(
                            TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_basics_lic049_message_par4"),
                            assemblyInfo.BuildStatus,
                            assemblyInfo.Product,
                            assemblyInfo.WindowsDomains,
                            loggedInUserDomain
                        ),
                        TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_basics_lic049_hint")
                    );
                }
            }

            if (!string.IsNullOrEmpty(assemblyInfo.WindowsUsers))
            {
                var possibleUsers = assemblyInfo.WindowsUsers.Split(_commaSeparator);

                // An entry must equal the domain-qualified logon code from DeviceInfoUtility,
                // ignoring case; a bare user name without the domain will not match.
                if (!possibleUsers.Contains(DeviceInfoUtility.UserLogonCodeWithDomain, StringComparer.InvariantCultureIgnoreCase))
                {
                    DraritixTrace.WriteLine(owner, executionOptions, issueMessage, "itgenbvr005", LoggingLevel.Info);

                    throw new DraritixLicenceException(
                        owner,
                        executionOptions,
                        "itgenlic050",
                        StringifyFormat.FormatSafe(
                            TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_basics_lic050_message_par4"),
                            assemblyInfo.BuildStatus,
                            assemblyInfo.Product,
                            assemblyInfo.WindowsUsers,
                            DeviceInfoUtility.UserLogonCodeWithDomain
                        ),
                        TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_basics_lic050_hint")
                    );
                }
            }


            if (_simulateCrashHardWired)
            {
                if (assembly.Location.Contains("Producer.Windows.Forms") || assembly.Location.Contains("Producer.QueryEngine"))
                {
                    throw new DraritixLicenceException(
                        owner,
                        executionOptions,
                        "itgenbvr001",
                        TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_basics_bvr001_message")
                    );
                }
            }

            // The host name is compared with the full machine name, ignoring case under the
            // current culture. An empty restriction skips this check.
            if (!string.IsNullOrEmpty(assemblyInfo.HostName) && !string.Equals(assemblyInfo.HostName, DeviceInfoUtility.MachineNameFull, StringComparison.CurrentCultureIgnoreCase))
            {
                DraritixTrace.WriteLine(owner, executionOptions, issueMessage, "itgenbvr006", LoggingLevel.Info);

                throw new DraritixLicenceException(
                    owner,
                    executionOptions,
                    "itgenlic051",
                    StringifyFormat.FormatSafe(
                        TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_basics_lic051_message_par4"),
                        assemblyInfo.BuildStatus,
                        assemblyInfo.Product,
                        assemblyInfo.HostName,
                        DeviceInfoUtility.MachineNameFull
                    ),
                    TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_basics_lic051_hint")
                );
            }

            DraritixTrace.WriteLine(owner, executionOptions, "Successfully validated: " + issueMessage, "itgenbvr007", LoggingLevel.Debug);

            // Reached only when no check threw. The location is cached so later calls return at
            // the first Contains check.
            _locationValidated.Add(location);
        }
        catch (System.Exception)
        {
            // The lock is released in the finally block on every exit path from this try.
            _failedValidationsCounter++;
            throw;
        }
        finally
        {
            // Runs on success, on the inner early return and on exceptions alike.
            lck.ExitWriteLock(owner, executionOptions); _validationsCounter++;
        }
    }

    /// <summary>
    /// Gets measurements for eventually performance statistics.
    /// </summary>
    public static IEnumerable<ClassMeasurement> GetMeasurements(
        GlobalState owner,
        ExecutionOptions executionOptions
    )
    {
        // This is an iterator, so nothing runs until the result is enumerated, and the permission
        // check and counter values reflect that moment. Without permission the sequence is empty;
        // with it, four measurements are yielded.
        if (LicenseUtility.AllowAccessToOsProperties(owner, executionOptions))
        {
            yield return new ClassBooleanMeasurement("BuildValidator", "simulate-crash-hard-wired", "Simulate a crash on hard-wired license.", _simulateCrashHardWired);
            yield return new ClassDecimalMeasurement("BuildValidator", "count-unique-assemblies-validated", "Number of different assemblies validated.", _locationValidated.Count);
            yield return new ClassDecimalMeasurement("BuildValidator", "count-assemblies-validations", "Number of validations.", _validationsCounter);
            yield return new ClassDecimalMeasurement("BuildValidator", "count-assemblies-validations-failed", "Number of failed validations.", _failedValidationsCounter);
        }
    }
}
