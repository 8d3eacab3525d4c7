/*
 * Returns the details of the current license and caches them against its license code, so they are
 * computed again only when that code changes. A missing license or an empty code is logged as a
 * warning and yields null. Otherwise the code is compared with the last one seen in bok. On a
 * mismatch, a double-checked lock on bom stores the new code in bok and refills bol from
 * licenseDetails.
 */
using System;
using System.Collections.Generic;

namespace Draritix.Basics
{
    /// <summary>
    /// Soft licensing implementation.
    /// </summary>
    public static partial class SoftLicenseValidation
    {
        /// <summary>
        /// Obtains the license details and effectivities known and validated of the current license.
        /// </summary>
        /// <param name="owner">Owner of the query.</param>
        /// <param name="executionOptions">Options of the execution.</param>
        public static List<LicenseDetailsEntry> GetLicenseDetails(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Taken before any checks, so the duration logged after a refresh covers the whole
            // call.
            var startTime = DateTime.UtcNow;

            DraritixTrace.WriteLine(owner, executionOptions, "Start retrieval of license details.", "itgensln057", logLevel: LoggingLevel.Debug, logTags: LoggingTags.License);

            // Callers get null, not an empty list, when there is no license or no license code.
            if (GetCurrentLicense(owner, executionOptions) == null)
            {
                DraritixTrace.WriteLine(owner, executionOptions, "No license available, so the license details cannot be retrieved.", "itgensln058", logLevel: LoggingLevel.Warning, logTags: LoggingTags.License);

                return null;
            }

            var licenseCode = GetCurrentLicense(owner, executionOptions)
                ?.LicenseCode;

            if (string.IsNullOrEmpty(licenseCode))
            {
                DraritixTrace.WriteLine(owner, executionOptions, "No license code available, so the license details cannot be retrieved.", "itgensln059", logLevel: LoggingLevel.Warning, logTags: LoggingTags.License);

                return null;
            }

            // The static Equals compares the strings by value, so an unchanged code skips the lock
            // and the recompute.
            if (!Equals(bok, licenseCode))
            {
                // License changed.

                lock (bom)
                {
                    // Checked again inside the lock, so threads that waited while another thread
                    // refreshed do not call licenseDetails a second time.
                    if (!Equals(bok, licenseCode))
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, "Retrieving new license details.", "itgensln060", logLevel: LoggingLevel.Debug, logTags: LoggingTags.License);

                        bok = licenseCode;

                        bol = licenseDetails(owner, executionOptions);

                        DraritixTrace.WriteLine(owner, executionOptions, $"Retrieving license details complete (took {(DateTime.UtcNow - startTime).TotalMilliseconds:N0} ms).", "itgensln061", logLevel: LoggingLevel.Debug, logTags: LoggingTags.License);
                    }
                }
            }
            else
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Using cached license details.", "itgensln062", logLevel: LoggingLevel.Debug, logTags: LoggingTags.License);
            }

            // The cached result is static, so every caller shares the same list instance.
            return bol;
        }
    }
}
