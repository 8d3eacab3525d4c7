/*
 * Reads licensed limits, allow-lists, contract details and usage counters from the current
 * CryptoLicensing license and exposes them as static accessors of SoftLicenseValidation. Most
 * accessors call GetCurrentLicense and then read one named user-data field, so a missing license
 * gives null, false or a default rather than an exception. Numeric and date fields go through
 * three private parse helpers that use the invariant culture and attach the offending text to a
 * FormatException before rethrowing it. Edition and payment forms are cached in static fields
 * keyed on the license object they were computed from, with a lock around each rebuild. The
 * Is...Allowed checks compare a value against an allow-list and turn DraritixLicenceException into
 * a denial.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Principal;
using System.Text;

using LogicNP.CryptoLicensing;

namespace Draritix.Basics
{
    /// <summary>
    /// Soft license validation using CryptoLicensing.
    /// </summary>
    public static partial class SoftLicenseValidation
    {
        /// <summary>
        /// List of Windows domains names allowed by the license.
        /// </summary>
        public static string? GetWindowsDomains(GlobalState owner, ExecutionOptions executionOptions)
        {
            // GetUserDataFieldValue reads one named field from the license's user data, with "#"
            // passed as the field separator. The null-conditional makes the result null when no
            // license is current. The string is returned as stored and is not split into separate
            // domains here.
            return
                 GetCurrentLicense(
                     owner,
                     executionOptions
                 )
                    ?.GetUserDataFieldValue(
                         "WindowsDomains",
                         "#"
                     );
        }

        /// <summary>
        /// List of Windows users allowed by the license.
        /// </summary>
        public static string? GetWindowsUsers(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Same lookup as the domain list, but on the "WindowsUsers" field. The raw string is
            // returned unsplit, and null covers both a missing license and a missing field.
            return
                GetCurrentLicense(
                    owner,
                    executionOptions
                )
                   ?.GetUserDataFieldValue(
                        "WindowsUsers",
                        "#"
                    );
        }

        /// <summary>
        /// List of data container IDs allowed by the license.
        /// </summary>
        public static string? GetDataContainerIds(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Data container IDs are stored under the "SiteIDs" key, so the method name and the
            // license key differ. Keep that key when the license content changes.
            return
                GetCurrentLicense(
                    owner,
                    executionOptions
                )
                   ?.GetUserDataFieldValue(
                        "SiteIDs",
                        "#"
                    );
        }

        /// <summary>
        /// List of application users allowed by the license.
        /// </summary>
        public static string? GetApplicationUsers(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Returns the raw "ApplicationUsers" text. IsApplicationUserAllowed checks against the
            // array from GetApplicationUsersArray, not against this string directly.
            return
                GetCurrentLicense(
                    owner,
                    executionOptions
                )
                   ?.GetUserDataFieldValue(
                        "ApplicationUsers",
                        "#"
                    );
        }

        /// <summary>
        /// Maximum number of available partitions allowed by the license.
        /// </summary>
        public static int? GetMaxAvailablePartitions(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The field text is fetched first and parsed separately, so a missing license and a
            // missing field both reach the parser as null.
            var userFieldValue =
                GetCurrentLicense(
                    owner,
                    executionOptions
                )
                   ?.GetUserDataFieldValue(
                        "MaxAvailablePartitions",
                        "#"
                    );

            // GetLicenseIndicatedInt32 returns null for null input. It throws a FormatException,
            // with the text attached, when the value is not an integer.
            var numberOfPartitions = GetLicenseIndicatedInt32(owner, executionOptions, userFieldValue);

            // The pattern `is < 1` never matches null, so an absent field returns null while 0 or
            // a negative value is rejected. For example, a field "0" parses to 0 and throws with
            // code itgenlic660.
            if ( numberOfPartitions is < 1)
            {
                // The N0 format shows the rejected value with group separators in the current
                // culture, e.g. -1500 appears as -1,500 under an English culture.
                throw new DraritixSystemException(
                        owner, executionOptions,
                        "itgenlic660",
                        $"The licensed maximum number of available partitions must be at least 1 instead of {numberOfPartitions:N0}."
                    );
            }

            // Only null or a value of at least 1 reaches this return.
            return numberOfPartitions;
        }

        /// <summary>
        /// Maximum number of usable partitions allowed by the license.
        /// </summary>
        public static int? GetMaxUsablePartitions(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Same steps as GetMaxAvailablePartitions, but on the "MaxUsablePartitions" field and
            // with error code itgenlic661.
            var userFieldValue =
                GetCurrentLicense(
                    owner,
                    executionOptions
                )
                   ?.GetUserDataFieldValue(
                        "MaxUsablePartitions",
                        "#"
                    );

            // A non-numeric field such as "many" throws a FormatException from the parser before
            // the range check runs.
            var numberOfPartitions = GetLicenseIndicatedInt32(owner, executionOptions, userFieldValue);

            // Null passes through as "no limit stated in the license"; any value below 1 throws.
            if (numberOfPartitions is < 1)
            {
                throw new DraritixSystemException(
                        owner, executionOptions,
                        "itgenlic661",
                        $"The licensed maximum number usable partitions must be at least 1 instead of {numberOfPartitions:N0}."
                    );
            }

            return numberOfPartitions;
        }

        /// <summary>
        /// Maximum number of parallel requests allowed by the license.
        /// </summary>
        public static int? GetMaxParallelRequests(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The parallel request limit uses the same fetch, parse and lower-bound check as the
            // partition limits, on the "MaxParallelRequests" field.
            var userFieldValue =
                GetCurrentLicense(
                    owner,
                    executionOptions
                )
                   ?.GetUserDataFieldValue(
                        "MaxParallelRequests",
                        "#"
                    );

            // The parsed count is nullable. A missing license or field leaves it null, and the
            // range check below then lets it through.
            var numberOfWorkers = GetLicenseIndicatedInt32(owner, executionOptions, userFieldValue);

            // For a field "-3" the parsed value is -3 and the exception below is thrown with code
            // itgenlic659.
            if (numberOfWorkers is < 1)
            {
                throw new DraritixSystemException(
                        owner, executionOptions,
                        "itgenlic659",
                        $"The licensed maximum number of parallel requests must be at least 1 instead of {numberOfWorkers:N0}."
                    );
            }

            return numberOfWorkers;
        }

        /// <summary>
        /// List of partition codes allowed by the license.
        /// </summary>
        public static string? GetPartitionCodes(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Raw "PartitionCodes" text. IsPartitionCodeAllowed matches against the array from
            // GetPartitionCodesArray.
            return
                GetCurrentLicense(
                    owner,
                    executionOptions
                )
                   ?.GetUserDataFieldValue(
                        "PartitionCodes",
                        "#"
                    );
        }

        /// <summary>
        /// Which types of users are allowed by the current license.
        /// </summary>
        public static string UserTypesAllowed
        {
            // Each enabled flag appends a comma-prefixed name, and the leading comma is trimmed at
            // the end. With the designer and user flags set the result is "designer,user"; with no
            // flag set it is an empty string.
            get
            {
                // The capacity of 36 only presizes the buffer. All three names together,
                // ",draritix,designer,user", take 23 characters.
                var result = new StringBuilder(36);

                if (AllowUserTypeDraritix)
                {
                    result.Append(",draritix");
                }

                if (AllowUserTypeDesigner)
                {
                    result.Append(",designer");
                }

                if (AllowUserTypeUser)
                {
                    result.Append(",user");
                }

                // TrimStart removes only leading commas, and the builder produces a comma solely
                // in front of each name.
                return result.ToString().TrimStart(',');
            }
        }

        /// <summary>
        /// Edition of the current license.
        /// </summary>
        public static LicenseEdition GetEdition(GlobalState owner, ExecutionOptions executionOptions)
        {
            // GetEdition caches its answer in bop and keeps in bon the license object that answer
            // was parsed from. Repeated calls for the same license object then skip the field
            // lookup and parsing.
            var currentLicense =
                  GetCurrentLicense(
                      owner,
                      executionOptions
                  );

            // This reference comparison runs outside the lock as a fast path. A different license
            // object falls through to recompute.
            if (currentLicense == bon)
            {
                return bop;
            }

            // Under boo the field is read and both bop and bon are written, so concurrent callers
            // that recompute for a new license do not interleave those writes.
            lock (boo)
            {
                var productName =
                    currentLicense
                        ?.GetUserDataFieldValue(
                             "Edition",
                             "#"
                         );

                // A null license or an absent or empty "Edition" field yields Runtime. This path
                // returns without touching bon or bop, so the next call goes through the lock
                // again.
                if (string.IsNullOrEmpty(productName))
                {
                    return LicenseEdition.Runtime;
                }

                // Enum.TryParse is called without ignoreCase, so "runtime" in lower case fails and
                // the edition becomes None. TryParse also accepts numeric strings.
                if (Enum.TryParse(productName, out LicenseEdition licenseEdition))
                {
                    bop = licenseEdition;
                }
                else
                {
                    bop = LicenseEdition.None;
                }

                // The license object becomes the cache key for the edition just stored in bop.
                bon = currentLicense;

                return bop;
            }
        }


        /// <summary>
        /// Which payment forms are allowed by the current license.
        /// </summary>
        public static LicensePaymentForm[] GetPaymentForms(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Payment forms are cached like the edition: bos holds the array and boq the license
            // object it was built from.
            var currentLicense =
                GetCurrentLicense(
                    owner,
                    executionOptions
                );

            // Reference equality with boq returns the cached array without taking the lock.
            if (currentLicense == boq)
            {
                return bos;
            }

            // Locking bor keeps the rebuild of bos and the update of boq together among callers
            // that rebuild at the same time.
            lock (bor)
            {
                var result = new List<LicensePaymentForm>();

                // IsFeaturePresentEx is queried with feature index 77. The `== true` comparison
                // treats a null license like an absent feature, which selects Paid.
                if (currentLicense?.IsFeaturePresentEx(77, false) == true)
                {
                    result.Add(LicensePaymentForm.Freemium);
                }
                else
                {
                    // Either paid, unpaid or enterprise support.
                    result.Add(LicensePaymentForm.Paid);
                }

                // Feature index 196 adds Unpaid after the first entry, so the array holds one or
                // two items. For example, it is [Freemium, Unpaid] when both features are present
                // and [Paid] when neither is.
                if (currentLicense?.IsFeaturePresentEx(196, false) == true)
                {
                    result.Add(LicensePaymentForm.Unpaid);
                }

                // bos gets a fresh array on each rebuild. Every caller receives that same instance
                // until the license object changes.
                bos = result.ToArray();
                // Storing the license reference makes the next call with the same license hit the
                // fast path above.
                boq = currentLicense;
            }

            // No need for lock, as internal array is immediately replaced when required.
            return bos;
        }

        /// <summary>
        /// Versions allowed by the license.
        /// </summary>
        public static string? GetVersions(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Raw "Versions" text; null without a license or without the field.
            return
                 GetCurrentLicense(
                     owner,
                     executionOptions
                 )
                    ?.GetUserDataFieldValue(
                        "Versions",
                        "#"
                    );
        }


        /// <summary>
        /// License product code.
        /// </summary>
        public static string? GetLicenseProductCode(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Reads "LicenseProductCode" unparsed.
            return
                 GetCurrentLicense(
                     owner,
                     executionOptions
                 )
                    ?.GetUserDataFieldValue(
                        "LicenseProductCode",
                        "#"
                    );
        }

        /// <summary>
        /// Database names allowed by the license.
        /// </summary>
        public static string? GetDatabaseNames(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The database name list is stored under the "ConnectionNames" key.
            // IsDatabaseNameAllowed works from GetDatabaseNamesArray instead of this string.
            return
                GetCurrentLicense(
                    owner,
                    executionOptions
                )
                   ?.GetUserDataFieldValue(
                        "ConnectionNames",
                        "#"
                    );
        }

        /// <summary>
        /// Contract code.
        /// </summary>
        public static string? GetLicenseContractCode(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The contract code comes from the "LicenseCode" field.
            // AddLicensePropertiesToException also copies it onto exceptions.
            return
                GetCurrentLicense(
                    owner,
                    executionOptions
                )
                   ?.GetUserDataFieldValue(
                        "LicenseCode",
                        "#"
                    );
        }

        /// <summary>
        /// License model version.
        /// </summary>
        public static int? GetLicenseModelVersion(GlobalState owner, ExecutionOptions executionOptions)
        {
            // soft is null when no license is current. The null-conditional below then hands null
            // to the parser, which returns null.
            var soft = GetCurrentLicense(owner, executionOptions);

            // No range check is applied here, unlike the partition and request limits, so 0 or a
            // negative model version is returned as parsed.
            return GetLicenseIndicatedInt32(
                    owner,
                    executionOptions,
                    soft?.GetUserDataFieldValue(
                         "LicenseModelVersion",
                         "#"
                     )
                );
        }

        /// <summary>
        /// Contract start date, in UTC.
        /// </summary>
        public static DateTime? GetLicenseStartDate(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Start date text is read from "LicenseStartDate" and parsed with the invariant
            // culture.
            var soft = GetCurrentLicense(owner, executionOptions);

            // DateTime.Parse gets no DateTimeStyles, so text without zone information comes back
            // with Kind Unspecified. Its UTC meaning rests on how the value was written into the
            // license.
            var licenseStartDateUtc = GetLicenseIndicatedDateTime(
                    owner,
                    executionOptions,
                    soft?.GetUserDataFieldValue(
                         "LicenseStartDate",
                         "#"
                     )
                );

            return licenseStartDateUtc;
        }

        /// <summary>
        /// License process code.
        /// </summary>
        public static string? GetLicenseProcessCode(GlobalState owner, ExecutionOptions executionOptions)
        {
            // crypto2 holds the current license or null. The contract getters that follow use this
            // same fetch-then-read pattern, each on its own field key.
            var crypto2 = GetCurrentLicense(owner, executionOptions);
            return
                crypto2
                    ?.GetUserDataFieldValue(
                         "LicenseProcessCode",
                         "#"
                     );
        }

        /// <summary>
        /// License variant code
        /// </summary>
        public static string? GetLicenseVariantCode(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Reads "LicenseVariantCode" as stored.
            var crypto2 = GetCurrentLicense(owner, executionOptions);

            return
                crypto2
                    ?.GetUserDataFieldValue(
                         "LicenseVariantCode",
                         "#"
                     );
        }

        /// <summary>
        /// License description.
        /// </summary>
        public static string? GetLicenseDescription(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Reads "LicenseDescription" as stored.
            var crypto2 = GetCurrentLicense(owner, executionOptions);

            return
                crypto2
                    ?.GetUserDataFieldValue(
                         "LicenseDescription",
                         "#"
                     );
        }

        /// <summary>
        /// Licensee name (organisation) used in contract.
        /// </summary>
        public static string? GetLicenseeName(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The licensee name is read from "LicenseeName"; no trimming or case change is
            // applied.
            var crypto2 = GetCurrentLicense(owner, executionOptions);

            return
                crypto2
                    ?.GetUserDataFieldValue(
                         "LicenseeName",
                         "#"
                     );
        }

        /// <summary>
        /// Licensor name used in contract.
        /// </summary>
        public static string? GetLicensorName(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The licensor name is read from "LicensorName", unmodified.
            var crypto2 = GetCurrentLicense(owner, executionOptions);

            return
                crypto2
                    ?.GetUserDataFieldValue(
                         "LicensorName",
                         "#"
                     );
        }

        /// <summary>
        /// Licensee city used in contract.
        /// </summary>
        public static string? GetLicenseeCity(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Reads "LicenseeCity" as stored.
            var crypto2 = GetCurrentLicense(owner, executionOptions);

            return
                crypto2
                    ?.GetUserDataFieldValue(
                         "LicenseeCity",
                         "#"
                     );
        }

        /// <summary>
        /// Licensor city used in contract.
        /// </summary>
        public static string? GetLicensorCity(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Reads "LicensorCity" as stored.
            var crypto2 = GetCurrentLicense(owner, executionOptions);

            return
                crypto2?.GetUserDataFieldValue(
                         "LicensorCity",
                         "#"
                     );
        }

        /// <summary>
        /// Licensee address used in contract.
        /// </summary>
        public static string? GetLicenseeAddress(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Reads "LicenseeAddress"; the text is returned as one string.
            var crypto2 = GetCurrentLicense(owner, executionOptions);

            return
                crypto2?.GetUserDataFieldValue(
                         "LicenseeAddress",
                         "#"
                     );
        }

        /// <summary>
        /// Licensor address used in contract.
        /// </summary>
        public static string? GetLicensorAddress(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Reads "LicensorAddress" as stored.
            var crypto2 = GetCurrentLicense(owner, executionOptions);

            return
                crypto2?.GetUserDataFieldValue(
                         "LicensorAddress",
                         "#"
                     );
        }

        /// <summary>
        /// Licensee postal code used in contract.
        /// </summary>
        public static string? GetLicenseePostalCode(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Postal codes are stored under "LicenseeZipCode", so the key differs from the method
            // name.
            var crypto2 = GetCurrentLicense(owner, executionOptions);

            return
                crypto2?.GetUserDataFieldValue(
                         "LicenseeZipCode",
                         "#"
                     );
        }

        /// <summary>
        /// Licensor postal code used in contract.
        /// </summary>
        public static string? GetLicensorPostalCode(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The licensor postal code likewise uses the "LicensorZipCode" key.
            var crypto2 = GetCurrentLicense(owner, executionOptions);

            return
                crypto2?.GetUserDataFieldValue(
                         "LicensorZipCode",
                         "#"
                     );
        }

        /// <summary>
        /// Licensee country used in contract.
        /// </summary>
        public static string? GetLicenseeCountry(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Reads "LicenseeCountry" as stored.
            var crypto2 = GetCurrentLicense(owner, executionOptions);

            return
                crypto2?.GetUserDataFieldValue(
                         "LicenseeCountry",
                         "#"
                     );
        }

        /// <summary>
        /// Licensor country used in contract.
        /// </summary>
        public static string? GetLicensorCountry(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Reads "LicensorCountry" as stored.
            var crypto2 = GetCurrentLicense(owner, executionOptions);

            return
                crypto2?.GetUserDataFieldValue(
                         "LicensorCountry",
                         "#"
                     );
        }

        /// <summary>
        /// Licensee Chamber of Commerce number used in contract.
        /// </summary>
        public static string? GetLicenseeCoCNumber(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Reads "LicenseeCoCNumber" as text, so leading zeros are kept.
            var crypto2 = GetCurrentLicense(owner, executionOptions);

            return
                crypto2?.GetUserDataFieldValue(
                         "LicenseeCoCNumber",
                         "#"
                     );
        }

        /// <summary>
        /// Licensor Chamber of Commerce number used in contract.
        /// </summary>
        public static string? GetLicensorCoCNumber(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Reads "LicensorCoCNumber" as text, keeping leading zeros.
            var crypto2 = GetCurrentLicense(owner, executionOptions);

            return
                crypto2?.GetUserDataFieldValue(
                         "LicensorCoCNumber",
                         "#"
                     );
        }

        /// <summary>
        /// Licensee website used in contract.
        /// </summary>
        public static string? GetLicenseeWebsite(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Reads "LicenseeWebsite" as stored.
            var crypto2 = GetCurrentLicense(owner, executionOptions);

            return
                crypto2?.GetUserDataFieldValue(
                         "LicenseeWebsite",
                         "#"
                     );
        }

        /// <summary>
        /// Licensor website used in contract.
        /// </summary>
        public static string? GetLicensorWebsite(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Reads "LicensorWebsite" as stored.
            var crypto2 = GetCurrentLicense(owner, executionOptions);

            return
                crypto2?.GetUserDataFieldValue(
                         "LicensorWebsite",
                         "#"
                     );
        }

        /// <summary>
        /// Licensee email address used in contract.
        /// </summary>
        public static string? GetLicenseeEmail(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The licensee e-mail is returned as stored. Only the supporter e-mail is lowered and
            // trimmed.
            var crypto2 = GetCurrentLicense(owner, executionOptions);

            return
                crypto2?.GetUserDataFieldValue(
                         "LicenseeEmail",
                         "#"
                     );
        }

        /// <summary>
        /// Licensor email address used in contract.
        /// </summary>
        public static string? GetLicensorEmail(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Reads "LicensorEmail" without normalisation.
            var crypto2 = GetCurrentLicense(owner, executionOptions);

            return
                crypto2?.GetUserDataFieldValue(
                         "LicensorEmail",
                         "#"
                     );
        }

        /// <summary>
        /// Licensee phone number used in contract.
        /// </summary>
        public static string? GetLicenseePhone(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Reads "LicenseePhone" as stored.
            var crypto2 = GetCurrentLicense(owner, executionOptions);

            return
                crypto2?.GetUserDataFieldValue(
                         "LicenseePhone",
                         "#"
                     );
        }

        /// <summary>
        /// Licensor phone number used in contract.
        /// </summary>
        public static string? GetLicensorPhone(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Reads "LicensorPhone" as stored.
            var crypto2 = GetCurrentLicense(owner, executionOptions);

            return
                crypto2?.GetUserDataFieldValue(
                         "LicensorPhone",
                         "#"
                     );
        }

        /// <summary>
        /// Support supporter phone number used in the license.
        /// </summary>
        public static string? GetSupporterPhone(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The supporter phone is returned exactly as stored, unlike the supporter e-mail,
            // which is normalised.
            var soft = GetCurrentLicense(owner, executionOptions);

            return
                soft?.GetUserDataFieldValue(
                         "SupporterPhone",
                         "#"
                     );
        }

        /// <summary>
        /// Support supporter email address used in the license.
        /// </summary>
        public static string? GetSupporterEmail(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The supporter e-mail is fetched first and normalised below.
            var soft = GetCurrentLicense(owner, executionOptions);

            var supportEmail =
                soft
                    ?.GetUserDataFieldValue(
                         "SupporterEmail",
                         "#"
                     );

            // The e-mail is lowered with the current culture's rules and then trimmed, so "  ABC "
            // becomes "abc". A null value stays null through the null-conditional.
            return
                supportEmail
                    ?.ToLower()
                    .Trim();
        }

        /// <summary>
        /// Communty forums URL.
        /// </summary>
        public static string GetCurrentCommunityForumsUrl(GlobalState owner, ExecutionOptions executionOptions, string? productSpecificParam = null)
        {
            // Neither owner, executionOptions nor the license is consulted; the result depends
            // only on productSpecificParam.
            if (!string.IsNullOrEmpty(productSpecificParam))
            {
                // The parameter is appended as the last path segment exactly as given, without URL
                // escaping.
                return "https://forums.example/tag/" + productSpecificParam;
            }

            // A null or empty parameter gives the base forums address.
            return "https://forums.example";
        }

        /// <summary>
        /// Sales email.
        /// </summary>
        public static string GetCurrentSalesEmail(GlobalState owner, ExecutionOptions executionOptions)
        {
            // A fixed value, independent of the license and of the parameters.
            return "sales@company.example";
        }

        /// <summary>
        /// Support supporter website used in contract.
        /// </summary>
        public static string? GetSupporterWebsite(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The supporter website comes from the license's "SupporterWebsite" field, unlike the
            // fixed forums and sales values above.
            var soft = GetCurrentLicense(owner, executionOptions);

            return
                soft?.GetUserDataFieldValue(
                         "SupporterWebsite",
                         "#"
                     );
        }

        /// <summary>
        /// The name of the contact person at the licensee used in contract.
        /// </summary>
        public static string? GetLicenseeContactPersonName(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The field key is "LicenseeCPName", not the method name.
            var crypto2 = GetCurrentLicense(owner, executionOptions);

            return
                crypto2
                    ?.GetUserDataFieldValue(
                         "LicenseeCPName",
                         "#"
                     );
        }

        /// <summary>
        /// The e-mail of the contact person at the licensee used in contract.
        /// </summary>
        public static string? GetLicenseeContactPersonEmail(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Reads the "LicenseeCPEmail" key, returned without lowering or trimming.
            var crypto2 = GetCurrentLicense(owner, executionOptions);

            return
                crypto2
                    ?.GetUserDataFieldValue(
                         "LicenseeCPEmail",
                         "#"
                     );
        }

        /// <summary>
        /// The name of the contact person at the licensor used in contract.
        /// </summary>
        public static string? GetLicensorContactPersonName(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Reads the "LicensorCPName" key as stored.
            var crypto2 = GetCurrentLicense(owner, executionOptions);

            return
                crypto2
                    ?.GetUserDataFieldValue(
                         "LicensorCPName",
                         "#"
                     );
        }

        /// <summary>
        /// The name of the signatory at the licensee used in contract.
        /// </summary>
        public static string? GetLicenseeSignatoryName(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Signatory names use keys ending in "SigName", here "LicenseeSigName".
            var crypto2 = GetCurrentLicense(owner, executionOptions);

            return
                crypto2
                    ?.GetUserDataFieldValue(
                         "LicenseeSigName",
                         "#"
                     );
        }

        /// <summary>
        /// The name of the signatory at the licensor used in contract.
        /// </summary>
        public static string? GetLicensorSignatoryName(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Reads "LicensorSigName" as stored.
            var crypto2 = GetCurrentLicense(owner, executionOptions);

            return
                crypto2
                    ?.GetUserDataFieldValue(
                         "LicensorSigName",
                         "#"
                     );
        }

        /// <summary>
        /// The title of the signatory at the licensee used in contract.
        /// </summary>
        public static string? GetLicenseeSignatoryTitle(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Reads "LicenseeSigTitle" as stored.
            var crypto2 = GetCurrentLicense(owner, executionOptions);

            return
                crypto2
                    ?.GetUserDataFieldValue(
                         "LicenseeSigTitle",
                         "#"
                     );
        }

        /// <summary>
        /// The title of the signatory at the licensor used in contract.
        /// </summary>
        public static string? GetLicensorSignatoryTitle(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Reads "LicensorSigTitle" as stored.
            var crypto2 = GetCurrentLicense(owner, executionOptions);

            return
                crypto2
                    ?.GetUserDataFieldValue(
                         "LicensorSigTitle",
                         "#"
                     );
        }

        /// <summary>
        /// Host.
        /// </summary>
        public static string? GetHostName(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The host name is read from the "HostName" field and returned unchanged.
            var soft = GetCurrentLicense(owner, executionOptions);
            return
                soft
                    ?.GetUserDataFieldValue(
                         "HostName",
                         "#"
                     );
        }

        /// <summary>
        /// License signing location.
        /// </summary>
        public static string? GetLicenseSigningLocation(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The signing location is stored under the "LicenseSigningLoc" key.
            var soft = GetCurrentLicense(owner, executionOptions);

            return
                soft
                    ?.GetUserDataFieldValue(
                         "LicenseSigningLoc",
                         "#"
                     );
        }

        /// <summary>
        /// License signing date, in UTC.
        /// </summary>
        public static DateTime? GetLicenseSigningDate(GlobalState owner, ExecutionOptions executionOptions)
        {
            var soft = GetCurrentLicense(owner, executionOptions);

            // Signing date text goes through GetLicenseIndicatedDateTime, so an unparsable value
            // throws a FormatException carrying that text.
            return
                GetLicenseIndicatedDateTime(
                    owner,
                    executionOptions,
                    soft?.GetUserDataFieldValue(
                         "LicenseSigningDate",
                         "#"
                     )
                );
        }
        
        /// <summary>
        /// Maintenance start date, in UTC.
        /// </summary>
        public static DateTime? GetMaintenanceStartDateUtc(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Maintenance start is read from the "MaintStartDate" field.
            var soft = GetCurrentLicense(owner, executionOptions);

            // Parsed with the invariant culture and the same Kind rules as the license start date.
            var maintenanceStartDateUtc = GetLicenseIndicatedDateTime(
                    owner,
                    executionOptions,
                    soft?.GetUserDataFieldValue(
                         "MaintStartDate",
                         "#"
                     )
                );

            return maintenanceStartDateUtc;
        }

        /// <summary>
        /// Rate indexation base year.
        /// </summary>
        public static int GetRateIndexationBaseYear(GlobalState owner, ExecutionOptions executionOptions)
        {
            var soft = GetCurrentLicense(owner, executionOptions);

            // A missing license or field gives null from the parser, which is replaced by 2020. An
            // unparsable field still throws instead of falling back.
            return
                GetLicenseIndicatedInt32(
                    owner,
                    executionOptions,
                    soft?.GetUserDataFieldValue(
                         "RateIndexationBaseYear",
                         "#"
                     )
                ) ?? 2020;
        }

        /// <summary>
        /// Daily rate technical consultant.
        /// </summary>
        public static decimal? GetDailyRateTechnicalConsultant(GlobalState owner, ExecutionOptions executionOptions)
        {
            var soft = GetCurrentLicense(owner, executionOptions);

            // Daily rates are decimals parsed with the invariant culture. The "DailyRateTcEur"
            // value is returned as stored, with no conversion.
            return
                GetLicenseIndicatedDecimal(
                    owner,
                    executionOptions,
                    soft?.GetUserDataFieldValue(
                         "DailyRateTcEur",
                         "#"
                     )
                );
        }

        /// <summary>
        /// Daily rate senior consultant.
        /// </summary>
        public static decimal? GetDailyRateSeniorConsultant(GlobalState owner, ExecutionOptions executionOptions)
        {
            var soft = GetCurrentLicense(owner, executionOptions);

            // Same as the technical consultant rate, on the "DailyRateScEur" field.
            return
                GetLicenseIndicatedDecimal(
                    owner,
                    executionOptions,
                    soft?.GetUserDataFieldValue(
                         "DailyRateScEur",
                         "#"
                     )
                );
        }

        /// <summary>
        /// Parses a license date field. Null in gives null out, and a parse failure is rethrown
        /// after the text is attached to the exception's Data.
        /// </summary>
        private static DateTime? GetLicenseIndicatedDateTime(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            string?          userFieldValue
            )
        {
            // Null covers both "no license" and "no field", because callers pass the
            // null-conditional result straight in.
            if (userFieldValue == null)
            {
                return null;
            }

            try
            {
                // The invariant culture fixes month and day order and the separators, independent
                // of the machine's regional settings.
                var licenseDateTime =
                    DateTime.Parse(
                        userFieldValue,
                        CultureInfo.InvariantCulture
                    );

                return licenseDateTime;
            }
            catch (FormatException fe)
            {
                // The raw text is stored under "draritix-crypto-string2date-value" so logs show
                // which value failed. The trailing false is passed on to AddOrKeepUntyped
                // unchanged.
                fe.Data.AddOrKeepUntyped(
                    owner, executionOptions,
                    "draritix-crypto-string2date-value",
                    userFieldValue,
                    false
                );

                // A bare throw keeps the original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Decimal counterpart of the date parser, with the same null and error handling.
        /// </summary>
        private static decimal? GetLicenseIndicatedDecimal(
            GlobalState  owner,
            ExecutionOptions executionOptions,
            string?           userFieldValue
            )
        {
            if (userFieldValue == null)
            {
                return null;
            }

            try
            {
                // decimal.Parse with the invariant culture takes a dot as the decimal point and a
                // comma as the group separator, so "1,250.50" gives 1250.50.
                var licensedValue =
                    decimal.Parse(
                        userFieldValue,
                        CultureInfo.InvariantCulture
                    );
                return licensedValue;
            }
            catch (FormatException fe)
            {
                // Only FormatException is tagged. An OverflowException for a value beyond decimal
                // range propagates without the text.
                fe.Data.AddOrKeepUntyped(
                    owner, executionOptions,
                    "draritix-crypto-string2decimal-value",
                    userFieldValue,
                    false
                );

                throw;
            }
        }

        /// <summary>
        /// Integer counterpart, used by the partition, parallel request, model version and base
        /// year getters.
        /// </summary>
        private static int? GetLicenseIndicatedInt32(
            GlobalState      owner,
            ExecutionOptions executionOptions,
            string?          userFieldValue
            )
        {
            if (userFieldValue == null)
            {
                return null;
            }

            try
            {
                // int.Parse with the invariant culture allows surrounding white space and a
                // leading sign, so " -5 " gives -5. Text like "1,000" or "2.0" fails with a
                // FormatException.
                var licensedValue =
                    int.Parse(
                        userFieldValue,
                        CultureInfo.InvariantCulture
                    );

                return licensedValue;
            }
            catch (FormatException fe)
            {
                // Only FormatException gets the text attached. A value such as "3000000000"
                // exceeds Int32 and raises an OverflowException, which passes through untagged.
                fe.Data.AddOrKeepUntyped(
                    owner, executionOptions,
                    "draritix-crypto-string2int32-value",
                    userFieldValue,
                    false
                );

                throw;
            }
        }

        /// <summary>
        /// Must be called to cleanup open/left-over objects.
        /// </summary>
        /// <param name="owner">As usual.</param>
        /// <param name="executionOptions">As usual.</param>
        public static void Cleanup(GlobalState owner, ExecutionOptions executionOptions)
        {
            // An exception from Dispose is caught and logged as a warning under itgensln086, so it
            // does not propagate out of Cleanup.
            try
            {
                // When currentLicense is not set, disposal is skipped.
                if (currentLicense != null)
                {
                    currentLicense.Dispose();
                }
            }
            catch (Exception ex)
            {
                DraritixTrace.WriteLine(
                    owner, executionOptions,
                    $"During license monitor dispose: {ex}.",
                    "itgensln086",
                    null,
                    null,
                    null,
                    null,
                    LoggingLevel.Warning,
                    LoggingTags.License
                );
            }
        }

        /// <summary>
        /// Whether user information is required.
        /// </summary>
        public static bool RequiresUserInformation => true;

        /// <summary>
        /// Returns the public static constant fields of a type, including inherited ones.
        /// </summary>
        /// <param name="owner">As usual.</param>
        /// <param name="executionOptions">As usual.</param>
        /// <param name="type">As usual.</param>
        /// <returns>As usual.</returns>
        public static System.Reflection.FieldInfo[] GetConstants(GlobalState owner, ExecutionOptions executionOptions, System.Type type)
        {
            // FlattenHierarchy adds public static fields declared in base classes to those of the
            // type itself.
            FieldInfo[] fieldInfos =
                type.GetFields(
                        BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy
                    );

            // Capacity is the count of public static fields, an upper bound for the constants
            // kept.
            var constantsList = new List<FieldInfo>(fieldInfos.Length);

#pragma warning disable IDE0002
            foreach (var field in fieldInfos)
#pragma warning restore IDE0002
            {
                // IsLiteral with IsInitOnly false selects const fields. Static readonly fields
                // have IsInitOnly set and are left out, so for `const int A` and `static readonly
                // int B` only A is returned.
                if (field.IsLiteral && !field.IsInitOnly)
                {
                    constantsList.Add(field);
                }
            }
            
            return constantsList.ToArray();
        }

        /// <summary>
        /// Adds interesting license properties to exception.
        /// </summary>
        /// <param name="owner">As usual.</param>
        /// <param name="executionOptions">As usual.</param>
        /// <param name="ex">As usual.</param>
        public static void AddLicensePropertiesToException(GlobalState owner, ExecutionOptions executionOptions, Exception ex)
        {
            // The license is fetched once and its properties are written onto ex.Data, so
            // exception logs show which license was active.
            var license =
                GetCurrentLicense(
                    owner,
                    executionOptions
                );

            // License known?
            if (license != null)
            {
                // ID and Status come directly from the license object. The contract code makes a
                // further GetCurrentLicense call through GetLicenseContractCode.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-id"                    , license.ID                                   , false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-status-code"           , license.Status                               , false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-contract-code"         , GetLicenseContractCode(owner, executionOptions)      , false);
                // LastLicenseKeyFileOrigin records where the key file was loaded from.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-file-origin"           , LastLicenseKeyFileOrigin                     , false);
                // Timestamps use the pattern yyyyMMddHHmmssfff, a 17-digit string. Each is null
                // when the matching time was never recorded.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-last-validation-start" , LastLicenseValidationStartUtc?.ToString("yyyyMMddHHmmssfff"), false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-first-validation-start", FirstLicenseValidationStartUtc?.ToString("yyyyMMddHHmmssfff"), false);
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-last-validation-end"  , LastLicenseValidationEndUtc?.ToString("yyyyMMddHHmmssfff"), false);
                // The validation count shows how many validations ran before this exception.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-validation-count"      , NumberOfLicenseValidations           , false);
            }
            else
            {
                // Without a license, the single marker "NOT-PRESENT" is added in place of the
                // detail keys.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license", "NOT-PRESENT", false);
            }

            // Captured exception?
            if (LastValidationException != null)
            {
                // The last validation exception is recorded in both branches, as its full ToString
                // text including the stack trace.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-license-exception", LastValidationException.ToString(), false);
            }
        }

        /// <summary>
        /// Whether the current license only allows for evaluation.
        /// </summary>
        public static bool GetCurrentIsEvaluationLicense(GlobalState owner, ExecutionOptions executionOptions)
        {
            // With no license, ?? false turns the null result into false.
            return
                GetCurrentLicense(
                    owner,
                    executionOptions
                )?.IsEvaluationLicense() ?? false;
        }

        /// <summary>
        /// Whether the current license has a limit on definition executions.
        /// </summary>
        public static bool GetCurrentHasMaxExecutions(GlobalState owner, ExecutionOptions executionOptions)
        {
            // `== true` maps a null license to false; the other Has... getters below use the same
            // form.
            return
                GetCurrentLicense(
                    owner,
                    executionOptions
                )?.HasMaxExecutions == true;
        }

        /// <summary>
        /// Whether the current license has a limit on cumulative runtimes.
        /// </summary>
        public static bool GetCurrentHasMaxCumulativeRuntime(GlobalState owner, ExecutionOptions executionOptions)
        {
            return
                 GetCurrentLicense(
                     owner,
                     executionOptions
                 )?.HasMaxCumulativeRuntime == true;
        }

        /// <summary>
        /// Whether the current license has a limit on the number of running instances.
        /// </summary>
        public static bool GetCurrentHasMaxInstances(GlobalState owner, ExecutionOptions executionOptions)
        {
            return
                 GetCurrentLicense(
                     owner,
                     executionOptions
                 )?.HasMaxInstances == true;
        }

        /// <summary>
        /// Whether the current license has an expiration date.
        /// </summary>
        public static bool GetCurrentHasDateExpires(GlobalState owner, ExecutionOptions executionOptions)
        {
            return
                 GetCurrentLicense(
                     owner,
                     executionOptions
                 )?.HasDateExpires == true;
        }

        /// <summary>
        /// Whether the current license has a limit on usage, counted in days.
        /// </summary>
        public static bool GetCurrentHasMaxUsageDays(GlobalState owner, ExecutionOptions executionOptions)
        {
            return
                 GetCurrentLicense(
                     owner,
                     executionOptions
                 )?.HasMaxUsageDays == true;
        }

        /// <summary>
        /// Whether the current license has a limit on unique usage, counted in days.
        /// </summary>
        public static bool GetCurrentHasMaxUniqueUsageDays(GlobalState owner, ExecutionOptions executionOptions)
        {
            return
                 GetCurrentLicense(
                     owner,
                     executionOptions
                 )?.HasMaxUniqueUsageDays == true;
        }

        /// <summary>
        /// Earliest expiration date / time in UTC, from:
        /// - Date expires.
        /// - Usage days.
        /// - Unique usage days.
        /// </summary>
        /// <param name="owner">As usual.</param>
        /// <param name="executionOptions">As usual.</param>
        /// <returns>As usual.</returns>
        public static DateTime? GetCurrentEarliestExpiryDateTimeUtc(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The license is read once here, while each Has... check below calls GetCurrentLicense
            // again.
            var license =
                GetCurrentLicense(
                    owner,
                    executionOptions
                );

            // result starts null, and each enabled limit below either sets it or keeps the earlier
            // value. With no limit enabled, the method returns null.
            DateTime? result   = null;

            if (GetCurrentHasDateExpires(owner, executionOptions))
            {
                // DateExpires is read from the license fetched above and is null when that license
                // is null.
                var currentDateExpires = license?.DateExpires;

                if (result == null || DateTime.UtcNow <= currentDateExpires)
                {
                    result = currentDateExpires;
                }
                else
                {
                    DraritixTrace.WriteLine(
                        owner, executionOptions,
                        $"The current license has expired on '{currentDateExpires}' (UTC).",
                        "itgenlic807",
                        null,
                        null,
                        null,
                        null,
                        LoggingLevel.Warning,
                        LoggingTags.License
                    );
                }
            }

            if (GetCurrentHasMaxUsageDays(owner, executionOptions))
            {
                // Remaining usage days become a date by adding them to the current UTC time, and a
                // null license counts as 0 days, i.e. now. With 10 days left the candidate is now
                // plus 10 days.
                var days = DateTime.UtcNow.AddDays(license?.RemainingUsageDays ?? 0);

                // The candidate replaces result when nothing was set yet or when it is earlier.
                // For example, expiry in 5 days with 10 usage days left keeps the expiry date and
                // logs itgenlic808 below.
                if (result == null || result > days)
                {
                    result = days;
                }
                else
                {
                    // This warning is written whenever the usage-day date does not come before the
                    // result already chosen.
                    DraritixTrace.WriteLine(
                        owner, executionOptions,
                        $"The current license has no remaining usage days on '{days}' (UTC).",
                        "itgenlic808",
                        null,
                        null,
                        null,
                        null,
                        LoggingLevel.Warning,
                        LoggingTags.License
                    );
                }
            }

            if (GetCurrentHasMaxUniqueUsageDays(owner, executionOptions))
            {
                // Unique usage days are combined the same way, so the final result is the earliest
                // of the enabled candidates.
                var days = DateTime.UtcNow.AddDays(license?.RemainingUniqueUsageDays ?? 0);

                if (result == null || result > days)
                {
                    result = days;
                }
                else
                {
                    DraritixTrace.WriteLine(
                        owner, executionOptions,
                        $"The current license has no remaining unique usage days on '{days}' (UTC).",
                        "itgenlic809",
                        null,
                        null,
                        null,
                        null,
                        LoggingLevel.Warning,
                        LoggingTags.License
                    );
                }
            }

            return result;
        }

        /// <summary>
        /// Number of remaining unique usage days.
        /// </summary>
        /// <param name="owner">As usual.</param>
        /// <param name="executionOptions">As usual.</param>
        /// <returns>As usual.</returns>
        public static short? GetRemainingUniqueUsageDays(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The library value is a short. Null here means there is no current license.
            return
                GetCurrentLicense(
                    owner,
                    executionOptions
                )?.RemainingUniqueUsageDays;
        }
        
        /// <summary>
        /// Number of remaining usage days.
        /// </summary>
        /// <param name="owner">As usual.</param>
        /// <param name="executionOptions">As usual.</param>
        /// <returns>As usual.</returns>
        public static short? GetRemainingUsageDays(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Null without a license; otherwise the library's remaining usage day count.
            return
                GetCurrentLicense(
                    owner,
                    executionOptions
                )?.RemainingUsageDays;
        }

        /// <summary>
        /// Number of remaining executions.
        /// </summary>
        /// <param name="owner">As usual.</param>
        /// <param name="executionOptions">As usual.</param>
        /// <returns>As usual.</returns>
        
        public static short? GetRemainingExecutions(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Null without a license; otherwise the library's remaining execution count.
            return
                GetCurrentLicense(
                    owner,
                    executionOptions
                )?.RemainingExecutions;
        }

        /// <summary>
        /// Number of remaining runtime.
        /// </summary>
        /// <param name="owner">As usual.</param>
        /// <param name="executionOptions">As usual.</param>
        /// <returns>As usual.</returns>
        public static short? GetRemainingCumulativeRuntime(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Null without a license; otherwise the library's remaining cumulative runtime.
            return
                GetCurrentLicense(
                    owner,
                    executionOptions
                )?.RemainingCumulativeRuntime;
        }

        /// <summary>
        /// Number of remaining instances.
        /// </summary>
        /// <param name="owner">As usual.</param>
        /// <param name="executionOptions">As usual.</param>
        /// <returns>As usual.</returns>
        public static short? GetRemainingInstances(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Null without a license; otherwise the library's remaining instance count.
            return
                GetCurrentLicense(
                    owner,
                    executionOptions
                )?.RemainingInstances;
        }

        /// <summary>
        /// Whether a database name is allowed by the license.
        /// The reserved value * means all are allowed.
        /// </summary>
        /// <param name="owner">session owner</param>
        /// <param name="executionOptions">state of the current session</param>
        /// <param name="databaseName">name of the database to check</param>
        /// <returns>true if allowed, false otherwise</returns>
        public static bool IsDatabaseNameAllowed(GlobalState owner, ExecutionOptions executionOptions, string? databaseName)
        {
            // The try turns a DraritixLicenceException raised while building the list into false;
            // other exception types propagate.
            try
            {
                // GetDatabaseNamesArray supplies the allow-list compared below.
                var databaseNames = GetDatabaseNamesArray(owner, executionOptions);

                // Three cases allow: a null or empty allow-list, a null or empty name, or a
                // case-insensitive invariant match. With the list [Sales], "SALES" gives true and
                // "Hr" gives false.
                if ((databaseNames == null || databaseNames.Length == 0) ||
                    (string.IsNullOrEmpty(databaseName))                 ||
                    databaseNames.Contains(
                         databaseName,
                         StringComparer.InvariantCultureIgnoreCase
                     )
                    )
                {
                    return true;
                }

                return false;
            }
            catch (DraritixLicenceException) // never return true on license related errors
            {
                return false;
            }
        }

        /// <summary>
        /// Returns whether a data container name is allowed by the license.
        /// The reserved value * means all are allowed.
        /// </summary>
        /// <param name="owner">session owner.</param>
        /// <param name="executionOptions">state of the current session</param>
        /// <param name="dataContainerId">ID of the data container to check</param>
        /// <returns>true if allowed, false otherwise</returns>
        public static bool IsDataContainerIdAllowed(GlobalState owner, ExecutionOptions executionOptions, string? dataContainerId)
        {
            try
            {
                // Data container IDs come from GetDataContainerIdsArray, under the same rules as
                // database names.
                var dataContainerIds = GetDataContainerIdsArray(owner, executionOptions);

                // An empty list or an empty ID allows; otherwise the ID must match an entry
                // ignoring case, e.g. "s01" matches "S01".
                if ((dataContainerIds == null || dataContainerIds.Length == 0) ||
                    (string.IsNullOrEmpty(dataContainerId))                     ||
                    dataContainerIds.Contains(
                         dataContainerId,
                         StringComparer.InvariantCultureIgnoreCase
                     )
                    )
                {
                    return true;
                }

                return false;
            }
            catch (DraritixLicenceException) // never return true on license related errors
            {
                return false;
            }
        }

        /// <summary>
        /// Whether the application user is allowed by the license.
        /// The reserved value * means all are allowed.
        /// </summary>
        /// <param name="owner">session owner</param>
        /// <param name="executionOptions">state of the current session</param>
        /// <param name="applicationUser">name of the application user to check</param>
        /// <returns>true if allowed, false otherwise</returns>
        public static bool IsApplicationUserAllowed(GlobalState owner, ExecutionOptions executionOptions, string? applicationUser)
        {
            try
            {
                // The application user allow-list comes from GetApplicationUsersArray.
                var applicationUsers = GetApplicationUsersArray(owner, executionOptions);

                // A null or empty list or user name allows; otherwise a case-insensitive match is
                // required.
                if ((applicationUsers == null || applicationUsers.Length == 0) ||
                    (string.IsNullOrEmpty(applicationUser))                     ||
                    applicationUsers.Contains(
                         applicationUser,
                         StringComparer.InvariantCultureIgnoreCase
                     )
                    )
                {
                    return true;
                }

                return false;
            }
            catch (DraritixLicenceException) // never return true on license related errors
            {
                return false;
            }
        }

        /// <summary>
        /// Returns whether the partition code is allowed by the license.
        /// The reserved value * means all are allowed.
        /// </summary>
        /// <param name="owner">session owner</param>
        /// <param name="executionOptions">state of the current session</param>
        /// <param name="partitionCode">partition code to use</param>
        /// <returns>true if allowed, false otherwise</returns>
        public static bool IsPartitionCodeAllowed(GlobalState owner, ExecutionOptions executionOptions, string? partitionCode)
        {
            try
            {
                // The partition code allow-list comes from GetPartitionCodesArray.
                var partitionCodes = GetPartitionCodesArray(owner, executionOptions);

                // Same three allowing cases as the other checks. For list [A1, B2], "b2" is
                // allowed and "C3" is denied.
                if ((partitionCodes == null || partitionCodes.Length == 0) ||
                    (string.IsNullOrEmpty(partitionCode))                  ||
                    partitionCodes.Contains(
                         partitionCode,
                         StringComparer.InvariantCultureIgnoreCase
                     )
                    )
                {
                    return true;
                }

                return false;
            }
            catch (DraritixLicenceException) // never return true on license related errors
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the language code to use when no license is available.
        /// </summary>
        /// <returns>Language code.</returns>
        public static string NoLicenseAvailableLanguage => KnownLanguages.DefaultLanguageCode;
    }
}
