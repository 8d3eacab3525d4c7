/*
 * Builds the ordered list of license rows that GetLicenseDetails stores and reuses for as long as
 * the license code stays the same. Each row holds a section, an English label, a display text with
 * an optional resource token, and a value. The compiler options and the current license are read
 * once into locals, and rows are then appended section by section. Key and party rows are always
 * added, entitlements only for a license whose status is exactly Valid, diagnostics only when the
 * development-workstation check passes, and limits only where the license declares them. Any
 * exception, such as those thrown by the provider checks, ends the build with no list returned.
 */
using LogicNP.CryptoLicensing;
using NodaTime;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Microsoft.Extensions.Configuration;
using System.IO;

namespace Draritix.Basics;

public static partial class SoftLicenseValidation
{
    /// <summary>
    /// Returns the details about the license.
    /// </summary>
    /// <param name="globalState">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <returns>Stringifyable collection of license details.</returns>
    private static List<LicenseDetailsEntry> licenseDetails(GlobalState globalState, ExecutionOptions executionOptions)
    {
        // This is read into a local before the license is looked up. It does not depend on the
        // license, so the Compiler options row is filled even when no license exists, while the
        // rows read from the license object are null in that case.
        var backendCompilerOptions
            = NetCompilation.CompilerOptions;

        // The license can be null. Every member access below uses ?. or an explicit null check so
        // that the whole list can still be built without a license.
        var cryptoLicense
            = GetCurrentLicense(globalState, executionOptions);

        // Status is compared for equality, not tested as a flag, so any extra status bit makes the
        // license count as not valid. A null license also counts as not valid.
        var isValidLicense
            = cryptoLicense?.Status == LicenseStatus.Valid;

        // The capacity of 150 only presizes the list. A valid license adds more rows than that,
        // and the list simply grows.
        var result  
            = new List<LicenseDetailsEntry>(150);

        // Each section opens with a trace line under the License tag, with its own code. Several
        // later steps can throw, so the last of these lines in the log shows which section was
        // being built when the list failed.
        DraritixTrace.WriteLine(globalState, executionOptions, "Construct license key details.", "itgensln063", loggingTags: LoggingTags.License);

        // Rows are added even when the license is null, with a null value. The General, Licensee
        // and Licensor sections therefore always keep the same shape.
        result.Add(new LicenseDetailsEntry("General", "ID", "{res:fenladex_id}", cryptoLicense?.ID));

        // The dashes are quoted literals, so the current culture's date separator cannot replace
        // them. Day 5 of month 3 always prints as "05-03-" followed by the four-digit year.
        result.Add(new LicenseDetailsEntry("General", "Generation Date", "{res:fenladex_generated}", cryptoLicense?.DateGenerated.ToString("dd'-'MM'-'yyyy")));

        // Every row takes the same four arguments: section, English label, display text with an
        // optional resource token, and value. The value keeps whatever type its source returns. A
        // consumer must therefore handle strings, bools, numbers, enum values and null in the same
        // column, and must not assume one type per section.
        result.Add(new LicenseDetailsEntry("General", "License Contract Code", "{res:fenladex_license_contract_code}", GetLicenseContractCode(globalState, executionOptions)));

        // The contract code, variant, model version, process code and product code come from
        // getters of this class, not from the license object. Each is stored exactly as returned,
        // and nothing here formats, trims or checks them.
        result.Add(new LicenseDetailsEntry("General", "License Variant", "{res:fenladex_license_variant}", GetLicenseVariantCode(globalState, executionOptions)));

        result.Add(new LicenseDetailsEntry("General", "License Model Version", "{res:fenladex_license_model_version}", GetLicenseModelVersion(globalState, executionOptions)));

        result.Add(new LicenseDetailsEntry("General", "Process Code", "{res:fenladex_process_code}", GetLicenseProcessCode(globalState, executionOptions)));

        result.Add(new LicenseDetailsEntry("General", "Product Code", "{res:fenladex_product_code}", GetLicenseProductCode(globalState, executionOptions)));

        // The signing date is nullable. ?.ToString keeps the value null instead of formatting a
        // default date.
        result.Add(new LicenseDetailsEntry("General", "Signing Date", "{res:fenladex_signing_date}", GetLicenseSigningDate(globalState, executionOptions)?.ToString("dd'-'MM'-'yyyy")));

        // The signing location is passed through unchanged. The two dates on either side of it are
        // turned into text here with the fixed day-month-year pattern.
        result.Add(new LicenseDetailsEntry("General", "Signing Location", "{res:fenladex_signing_location}", GetLicenseSigningLocation(globalState, executionOptions)));

        result.Add(new LicenseDetailsEntry("General", "Start Date", "{res:fenladex_start_date}", GetLicenseStartDate(globalState, executionOptions)?.ToString("dd'-'MM'-'yyyy")));

        // These are the compiler options read at the start of the method. The row shows them
        // whether or not a license was found.
        result.Add(new LicenseDetailsEntry("General", "Compiler options", "{res:fenladex_compiler_options}", backendCompilerOptions));

        // Licensee and Licensor use the same thirteen labels and resource keys in the same order,
        // so only the section name tells the two blocks apart. A consumer that looks a row up by
        // label must also match the section, or it will pick up the first party's value.
        DraritixTrace.WriteLine(globalState, executionOptions, "Construct licensee details.", "itgensln064", loggingTags: LoggingTags.License);

        result.Add(new LicenseDetailsEntry("Licensee", "Name", "{res:fenladex_name}", GetLicenseeName(globalState, executionOptions)));

        // Address, postal code, city and country are separate rows with separate getters rather
        // than one formatted address. Each part can therefore be null or empty on its own without
        // affecting the others.
        result.Add(new LicenseDetailsEntry("Licensee", "Address", "{res:fenladex_address}", GetLicenseeAddress(globalState, executionOptions)));

        result.Add(new LicenseDetailsEntry("Licensee", "Postal Code", "{res:fenladex_postal_code}", GetLicenseePostalCode(globalState, executionOptions)));

        result.Add(new LicenseDetailsEntry("Licensee", "City", "{res:fenladex_city}", GetLicenseeCity(globalState, executionOptions)));

        result.Add(new LicenseDetailsEntry("Licensee", "Country", "{res:fenladex_country}", GetLicenseeCountry(globalState, executionOptions)));

        result.Add(new LicenseDetailsEntry("Licensee", "Phone", "{res:fenladex_phone}", GetLicenseePhone(globalState, executionOptions)));

        result.Add(new LicenseDetailsEntry("Licensee", "Email", "{res:fenladex_email}", GetLicenseeEmail(globalState, executionOptions)));

        result.Add(new LicenseDetailsEntry("Licensee", "Website", "{res:fenladex_website}", GetLicenseeWebsite(globalState, executionOptions)));

        result.Add(new LicenseDetailsEntry("Licensee", "CoC Number", "{res:fenladex_coc_number}", GetLicenseeCoCNumber(globalState, executionOptions)));

        // Contact person and signatory are separate roles with their own name rows. The contact
        // person also gets an email row, and the signatory gets a title row instead.
        result.Add(new LicenseDetailsEntry("Licensee", "Contact Person Name", "{res:fenladex_contact_person_name}", GetLicenseeContactPersonName(globalState, executionOptions)));

        result.Add(new LicenseDetailsEntry("Licensee", "Contact Person Email", "{res:fenladex_contact_person_email}", GetLicenseeContactPersonEmail(globalState, executionOptions)));

        result.Add(new LicenseDetailsEntry("Licensee", "Signatory Name", "{res:fenladex_signatory_name}", GetLicenseeSignatoryName(globalState, executionOptions)));

        result.Add(new LicenseDetailsEntry("Licensee", "Signatory Title", "{res:fenladex_signatory_title}", GetLicenseeSignatoryTitle(globalState, executionOptions)));

        // The Licensor block mirrors the Licensee block row for row. When a field is added to one
        // party, adding it to the other at the same position keeps the two sections aligned for
        // readers that compare them side by side.
        DraritixTrace.WriteLine(globalState, executionOptions, "Construct licensor details.", "itgensln065", loggingTags: LoggingTags.License);

        result.Add(new LicenseDetailsEntry("Licensor", "Name", "{res:fenladex_name}", GetLicensorName(globalState, executionOptions)));

        result.Add(new LicenseDetailsEntry("Licensor", "Address", "{res:fenladex_address}", GetLicensorAddress(globalState, executionOptions)));

        result.Add(new LicenseDetailsEntry("Licensor", "Postal Code", "{res:fenladex_postal_code}", GetLicensorPostalCode(globalState, executionOptions)));

        result.Add(new LicenseDetailsEntry("Licensor", "City", "{res:fenladex_city}", GetLicensorCity(globalState, executionOptions)));

        result.Add(new LicenseDetailsEntry("Licensor", "Country", "{res:fenladex_country}", GetLicensorCountry(globalState, executionOptions)));

        result.Add(new LicenseDetailsEntry("Licensor", "Phone", "{res:fenladex_phone}", GetLicensorPhone(globalState, executionOptions)));

        result.Add(new LicenseDetailsEntry("Licensor", "Email", "{res:fenladex_email}", GetLicensorEmail(globalState, executionOptions)));

        result.Add(new LicenseDetailsEntry("Licensor", "Website", "{res:fenladex_website}", GetLicensorWebsite(globalState, executionOptions)));

        result.Add(new LicenseDetailsEntry("Licensor", "CoC Number", "{res:fenladex_coc_number}", GetLicensorCoCNumber(globalState, executionOptions)));

        result.Add(new LicenseDetailsEntry("Licensor", "Contact Person Name", "{res:fenladex_contact_person_name}", GetLicensorContactPersonName(globalState, executionOptions)));

        result.Add(new LicenseDetailsEntry("Licensor", "Contact Person Email", "{res:fenladex_contact_person_email}", GetLicenseeContactPersonEmail(globalState, executionOptions)));

        result.Add(new LicenseDetailsEntry("Licensor", "Signatory Name", "{res:fenladex_signatory_name}", GetLicensorSignatoryName(globalState, executionOptions)));

        result.Add(new LicenseDetailsEntry("Licensor", "Signatory Title", "{res:fenladex_signatory_title}", GetLicensorSignatoryTitle(globalState, executionOptions)));

        // General rows are added again from here on, after both party sections. Rows of one
        // category are therefore not contiguous in the list, so a consumer that shows sections
        // must group by category rather than rely on adjacent rows.
        DraritixTrace.WriteLine(globalState, executionOptions, "Construct general details.", "itgensln066", loggingTags: LoggingTags.License);

        // The maintenance start date uses the same fixed dd-MM-yyyy format as the other dates, so
        // date rows stay comparable across cultures.
        result.Add(new LicenseDetailsEntry("General", "Maintenance Start Date", "{res:fenladex_maintenance_start_date}", GetMaintenanceStartDateUtc(globalState, executionOptions)?.ToString("dd'-'MM'-'yyyy")));

        // The daily rates are passed through from their getters. The currency and the eight-hour
        // day appear only in the label text, and nothing in this method converts, rounds or
        // formats the value.
        result.Add(new LicenseDetailsEntry("General", "Daily Rate Senior Consultant (8h) in EUR", "{res:fenladex_daily_rate_sen_consultant_eur}", GetDailyRateSeniorConsultant(globalState, executionOptions)));

        result.Add(new LicenseDetailsEntry("General", "Daily Rate Technical Consultant (8h) in EUR", "{res:fenladex_daily_rate_tech_consultant_eur}", GetDailyRateTechnicalConsultant(globalState, executionOptions)));

        // This is null when there is no license, rather than false, so a missing license is not
        // shown as a regular one.
        result.Add(new LicenseDetailsEntry("General", "Is Evaluation License", "{res:fenladex_is_evaluation_license}", cryptoLicense?.IsEvaluationLicense()));

        // The explicit null test keeps three states. Applying ! to a null-conditional result would
        // not compile, and a plain default would report false for a missing license.
        result.Add(new LicenseDetailsEntry("General", "Is Regular License", "{res:fenladex_is_regular_license}", cryptoLicense == null ? null : !cryptoLicense.IsEvaluationLicense()));

        // Usage rights are listed only for a license whose status is exactly Valid. An invalid or
        // missing license shows key, party and limit data, but no entitlements.
        if (isValidLicense)
        {
            // Allowed host, domains, users, partition codes, versions, data container IDs and
            // connections each come from their own getter and are stored as returned. The
            // supported languages row below is different: its list is joined into one text within
            // this method.
            result.Add(new LicenseDetailsEntry("General", "Allowed Host Name", "{res:fenladex_allowed_host_name}", GetHostName(globalState, executionOptions)));

            result.Add(new LicenseDetailsEntry("General", "Allowed Windows Domains", "{res:fenladex_allowed_windows_domains}", GetWindowsDomains(globalState, executionOptions)));

            result.Add(new LicenseDetailsEntry("General", "Allowed Windows Users", "{res:fenladex_allowed_windows_users}", GetWindowsUsers(globalState, executionOptions)));

            // Windows users and application users are separate lists with separate getters, so a
            // restriction in one says nothing about the other.
            result.Add(new LicenseDetailsEntry("General", "Allowed Application Users", "{res:fenladex_allowed_application_users}", GetApplicationUsers(globalState, executionOptions)));

            result.Add(new LicenseDetailsEntry("General", "Allowed Partition Codes", "{res:fenladex_allowed_partition_codes}", GetPartitionCodes(globalState, executionOptions)));

            result.Add(new LicenseDetailsEntry("General", "Allowed Versions", "{res:fenladex_allowed_versions}", GetVersions(globalState, executionOptions)));

            result.Add(new LicenseDetailsEntry("General", "Allowed Data container IDs", "{res:fenladex_allowed_data_container_ids}", GetDataContainerIds(globalState, executionOptions)));

            result.Add(new LicenseDetailsEntry("General", "Allowed Connections", "{res:fenladex_allowed_connections}", GetDatabaseNames(globalState, executionOptions)));

            // JoinNull builds a ", "-separated list of the supported interface language codes.
            result.Add(new LicenseDetailsEntry("General", "Supported User Interface Languages", "{res:fenladex_supported_user_interface_languages}", StringifyFormat.JoinNull(", ", UserInterfaceLanguageCodesSupported)));

            // Edition is the last value before the limitation rows that comes through a getter
            // taking globalState and executionOptions. The rows in between read static flags of
            // this class or properties of the license directly.
            result.Add(new LicenseDetailsEntry("General", "Edition", "{res:fenladex_edition}", GetEdition(globalState, executionOptions)));

            // These user-type flags are read as they stand when the list is built.
            // GetLicenseDetails reuses the list while the license code stays the same, so a later
            // change to any of these flags shows up only once the code changes.
            result.Add(new LicenseDetailsEntry("General", "Is Developer or Manufacturer", "{res:fenladex_is_developer_manufacturer}", AllowUserTypeDraritix));

            result.Add(new LicenseDetailsEntry("General", "Is Designer User", "{res:fenladex_is_designer_user}", AllowUserTypeDesigner));

            result.Add(new LicenseDetailsEntry("General", "Is Regular User", "{res:fenladex_is_regular_user}", AllowUserTypeUser));

            // isValidLicense is true only for a non-null license, so inside this block these ?.
            // reads always give the license's own value. They still yield a nullable value, the
            // same shape as the license-based rows outside the block.
            result.Add(new LicenseDetailsEntry("General", "License slot activations are floating", "{res:fenladex_license_slot_act_floating}", cryptoLicense?.ActivationsAreFloating));

            result.Add(new LicenseDetailsEntry("General", "Is remote session possible", "{res:fenladex_is_rdp_possible}", cryptoLicense?.DisallowInRemoteSession));

            // Trial, freemium and unpaid are three separate flags, each on its own row. The list
            // does not combine them or choose between them, so more than one can show as true if
            // the flags are set that way.
            result.Add(new LicenseDetailsEntry("General", "Is Trial", "{res:fenladex_is_trial}", IsTrial));

            result.Add(new LicenseDetailsEntry("General", "Is Freemium", "{res:fenladex_is_free}", IsFreemium));

            result.Add(new LicenseDetailsEntry("General", "Is Unpaid", "{res:fenladex_is_unpaid}", IsUnpaid));

            result.Add(new LicenseDetailsEntry("General", "Is Consultant", "{res:fenladex_is_consultant}", AllowUserTypeConsultant));

            // Public data is one more independent flag. Nothing in this method links it to the
            // trial, freemium or unpaid rows above.
            result.Add(new LicenseDetailsEntry("General", "Is Public Data", "{res:fenladex_is_open_data}", IsPublicData));

            // The hosting and industry rows each read their own static flag, so each use case in
            // this run is shown as granted or refused independently of the others.
            result.Add(new LicenseDetailsEntry("General", "Allow Use for Hosting", "{res:fenladex_allow_use_for_hosting}", AllowUserTypeHosting));
            
            result.Add(new LicenseDetailsEntry("General", "Allow Use by Entrepreneur", "{res:fenladex_allow_use_by_entrepreneur}", AllowUserTypeIndustryEntrepreneur));

            result.Add(new LicenseDetailsEntry("General", "Allow Use by Small Accountant", "{res:fenladex_allow_use_by_small_accountant}", AllowUserTypeIndustryAccountantSmall));

            result.Add(new LicenseDetailsEntry("General", "Allow Use by Large Accountant", "{res:fenladex_allow_use_by_large_accountant}", AllowUserTypeIndustryAccountantLarge));

            result.Add(new LicenseDetailsEntry("General", "Allow Use by Accountant also for read-access on associated independent companies", "{res:fenladex_allow_use_by_accountant_read_access_associated_independent_company}", AllowUserTypeAccountantReadAccessAssociatedIndependentCompany));

            result.Add(new LicenseDetailsEntry("General", "Allow Use by Accountant also for read/write-access on associated independent companies", "{res:fenladex_allow_use_by_accountant_read_write_access_associated_independent_company}", AllowUserTypeAccountantReadAccessAssociatedIndependentCompany));

            // The four subscription and database connection rows read four separate flags. One of
            // them being true says nothing about the other three.
            result.Add(new LicenseDetailsEntry("General", "Allow connect to Exact Online subscription for Accountant", "{res:fenladex_allow_connect_eolsub_accountant}", AllowConnectToExactOnlineSubscriptionAccountant));

            result.Add(new LicenseDetailsEntry("General", "Allow connect to Exact Online subscription for Entrepreneur", "{res:fenladex_allow_connect_eolsub_entrepreneur}", AllowConnectToExactOnlineSubscriptionEntrepreneur));

            result.Add(new LicenseDetailsEntry("General", "Allow connect to Exact Online Premium subscription", "{res:fenladex_allow_connect_eolsub_premium}", AllowConnectToExactOnlineSubscriptionPremium));

            result.Add(new LicenseDetailsEntry("General", "Allow connect to Exact Online Premium Azure database", "{res:fenladex_allow_connect_eolsub_premdb}", AllowConnectToExactOnlinePremiumAzureDatabase));

            // The partition and request limits are added only inside the valid-license block. They
            // therefore never appear in the Limitation section of an invalid license.
            result.Add(new LicenseDetailsEntry("Limitation", "Maximum Number of Partitions Visible", "{res:fenladex_basics_maximum_number_of_partitions_visible}", GetMaxAvailablePartitions(globalState, executionOptions)));

            // Visible and usable partition maxima come from separate getters and fill separate
            // rows, so the two numbers can differ and both are shown.
            result.Add(new LicenseDetailsEntry("Limitation", "Maximum Number of Partitions Usable", "{res:fenladex_basics_maximum_number_of_partitions_usable}", GetMaxUsablePartitions(globalState, executionOptions)));

            // These Limitation rows come before the workstation-only General rows, while the
            // Has*-guarded Limitation rows follow after them. On a development workstation the
            // Limitation section is therefore split in two within the list.
            result.Add(new LicenseDetailsEntry("Limitation", "Maximum Number of Parallel Requests", "{res:fenladex_basics_maximum_number_of_parallel_requests}", GetMaxParallelRequests(globalState, executionOptions)));
        }

        // Storage paths, protection settings and raw status flags are shown only on the vendor's
        // own development workstations. Everywhere else these rows are left out entirely.
        if (LicenseUtility.RunsOnDraritixDevelopmentWorkstation(globalState, executionOptions))
        {
            // Status is added as the raw LicenseStatus value, which may combine several flags. The
            // Problem rows further down split that same value into one row per flag that is set.
            result.Add(new LicenseDetailsEntry("General", "Status", "{res:fenladex_status}", cryptoLicense?.Status));

            // These protection settings are read straight from the license object. Each shows
            // whether the setting is on, and each is null when there is no license.
            result.Add(new LicenseDetailsEntry("General", "Notifies service on validation", "{res:fenladex_notifies_service_on_validation}", cryptoLicense?.NotifyServiceOnValidation));

            // Date rollback detection and local time verification are separate settings with
            // separate rows, so either can be on without the other.
            result.Add(new LicenseDetailsEntry("General", "Has date rollback detection", "{res:fenladex_has_date_rollback_detection}", cryptoLicense?.DetectDateRollback));

            result.Add(new LicenseDetailsEntry("General", "Verifies local time with service", "{res:fenladex_verifies_local_time_with_service}", cryptoLicense?.VerifyLocalTimeWithService));

            // The debugger and tamper rows show only whether those protections are switched on.
            // Whether a debugger or tampering was actually found appears separately, as a Problem
            // row further down.
            result.Add(new LicenseDetailsEntry("General", "Has debugger protection", "{res:fenladex_has_debugger_protection}", cryptoLicense?.EnableAntiDebuggerProtection));

            result.Add(new LicenseDetailsEntry("General", "Has tamper checking", "{res:fenladex_has_tamper_checking}", cryptoLicense?.EnableTamperChecking));

            // The storage mode and all three storage paths are listed regardless of one another.
            // Nothing here filters the paths by the mode that is shown.
            result.Add(new LicenseDetailsEntry("General", "Storage mode", "{res:fenladex_basics_storage_mode}", cryptoLicense?.StorageMode));

            result.Add(new LicenseDetailsEntry("General", "Registry storage path", "{res:fenladex_basics_registry_storage_path}", cryptoLicense?.RegistryStoragePath));

            result.Add(new LicenseDetailsEntry("General", "File storage path", "{res:fenladex_basics_file_storage_path}", cryptoLicense?.FileStoragePath));

            result.Add(new LicenseDetailsEntry("General", "Isolated storage path", "{res:fenladex_basics_isolated_storage_path}", cryptoLicense?.IsolatedStoragePath));

            // The value is read once, so the same nullable bool feeds both the row and the trace
            // check below.
            var performHostAssemblyStrongNameVerification = cryptoLicense?.PerformHostAssemblyStrongNameVerification;
            result.Add(new LicenseDetailsEntry("General", "Perform assembly strong name verification", "{res:fenladex_basics_perform_assembly_strong_name_verification}", performHostAssemblyStrongNameVerification));

            // This only writes a trace line. Nothing in the list changes because of it.
            if (performHostAssemblyStrongNameVerification == true)
            {
                DraritixTrace.WriteLine(globalState, executionOptions, "Using assembly strong name verification is no problem on .NET Framework.", "itgensln067", loggingTags: LoggingTags.License);
            }

            // Status is nullable because the license may be null. It is cast back to LicenseStatus
            // before each HasFlag call.
            var status = cryptoLicense?.Status;

            // The host assembly rows have no resource key, so they carry only their English label.
            if (cryptoLicense?.HasHostAssemblyName == true)
            {
                // Host and Problem rows hold the string YES rather than true, and they are added
                // only when their condition holds. A missing row means no, and none of these rows
                // ever carries a negative value.
                result.Add(new LicenseDetailsEntry("General", "Has host assembly", null, "YES"));

                // HostAssembly and HostAssemblyName are checked separately. Either one can be
                // present without the other.
                if (cryptoLicense?.HostAssembly != null)
                {
                    // Location and FullName both come from the same HostAssembly object. The inner
                    // ?. does not change the result, because the surrounding checks already ruled
                    // out both a null license and a null HostAssembly.
                    result.Add(new LicenseDetailsEntry("General", "Host assembly location", null, cryptoLicense?.HostAssembly?.Location));

                    result.Add(new LicenseDetailsEntry("General", "Host assembly full name", null, cryptoLicense?.HostAssembly?.FullName));
                }

                if (cryptoLicense?.HostAssemblyName != null)
                {
                    // The label adds "name" to set this row apart from the full name of the loaded
                    // assembly above. Both rows can appear together, one from each property.
                    result.Add(new LicenseDetailsEntry("General", "Host assembly name full name", null, cryptoLicense?.HostAssemblyName?.FullName));
                }
            }

            // Each flag is tested on its own, so a single status can produce several "Problem"
            // rows at once. Their order follows the order of the checks here.
            if (status != null)
            {
                // LicenseStatus is a flags enum, so HasFlag is used rather than equality. One
                // status value can carry several problems.
                if (((LicenseStatus)status).HasFlag(LicenseStatus.ServiceNotificationFailed))

                {
                    // Worked example: a status with both SignatureInvalid and Expired set gives
                    // two rows. "Signature invalid" comes first and "Expired" second, because
                    // SignatureInvalid is tested earlier in this chain.
                    result.Add(new LicenseDetailsEntry("General", "Problem: Service notification failed", null, "YES"));
                }

                if (((LicenseStatus)status).HasFlag(LicenseStatus.HostAssemblyDifferent))
                {
                    result.Add(new LicenseDetailsEntry("General", "Problem: Host assembly different", null, "YES"));
                }

                if (((LicenseStatus)status).HasFlag(LicenseStatus.StrongNameVerificationFailed))
                {
                    result.Add(new LicenseDetailsEntry("General", "Problem: Strong name verification failed", null, "YES"));
                }

                if (((LicenseStatus)status).HasFlag(LicenseStatus.Deactivated))
                {
                    result.Add(new LicenseDetailsEntry("General", "Problem: Deactivated license key", null, "YES"));
                }

                if (((LicenseStatus)status).HasFlag(LicenseStatus.DebuggerDetected))
                {
                    result.Add(new LicenseDetailsEntry("General", "Problem: Debugger detected", null, "YES"));
                }

                if (((LicenseStatus)status).HasFlag(LicenseStatus.DomainInvalid))
                {
                    result.Add(new LicenseDetailsEntry("General", "Problem: Domain invalid", null, "YES"));
                }

                if (((LicenseStatus)status).HasFlag(LicenseStatus.DateRollbackDetected))
                {
                    result.Add(new LicenseDetailsEntry("General", "Problem: Date rollback detected", null, "YES"));
                }

                if (((LicenseStatus)status).HasFlag(LicenseStatus.LocalTimeInvalid))
                {
                    result.Add(new LicenseDetailsEntry("General", "Problem: Local time invalid", null, "YES"));
                }

                if (((LicenseStatus)status).HasFlag(LicenseStatus.CryptoLicensingModuleTampered))
                {
                    result.Add(new LicenseDetailsEntry("General", "Problem: Crypto module tampering", null, "YES"));
                }

                if (((LicenseStatus)status).HasFlag(LicenseStatus.SignatureInvalid))
                {
                    result.Add(new LicenseDetailsEntry("General", "Problem: Signature invalid", null, "YES"));
                }

                if (((LicenseStatus)status).HasFlag(LicenseStatus.SerialCodeInvalid))
                {
                    result.Add(new LicenseDetailsEntry("General", "Problem: Serial code invalid", null, "YES"));
                }

                if (((LicenseStatus)status).HasFlag(LicenseStatus.EvaluationlTampered))
                {
                    result.Add(new LicenseDetailsEntry("General", "Problem: Evaluation time tampered", null, "YES"));
                }

                if (((LicenseStatus)status).HasFlag(LicenseStatus.EvaluationDataLoadSaveFailed))
                {
                    result.Add(new LicenseDetailsEntry("General", "Problem: Evaluation data load/save failed", null, "YES"));
                }

                // Executions, instances and run-time problems each have a matching limit group
                // further down, guarded by its Has* flag. On a development workstation, the
                // problem row and the numbers behind it can therefore both appear in the list.
                if (((LicenseStatus)status).HasFlag(LicenseStatus.ExecutionsExceeded))
                {
                    result.Add(new LicenseDetailsEntry("General", "Problem: Executions exceeded", null, "YES"));
                }

                if (((LicenseStatus)status).HasFlag(LicenseStatus.MachineCodeInvalid))
                {
                    result.Add(new LicenseDetailsEntry("General", "Problem: Invalid machine code", null, "YES"));
                }

                if (((LicenseStatus)status).HasFlag(LicenseStatus.ActivationFailed))
                {
                    result.Add(new LicenseDetailsEntry("General", "Problem: Activation failed", null, "YES"));
                }

                if (((LicenseStatus)status).HasFlag(LicenseStatus.InstancesExceeded))
                {
                    result.Add(new LicenseDetailsEntry("General", "Problem: Instances exceeded", null, "YES"));
                }

                if (((LicenseStatus)status).HasFlag(LicenseStatus.RunTimeExceeded))
                {
                    result.Add(new LicenseDetailsEntry("General", "Problem: Run-time exceeded", null, "YES"));
                }

                if (((LicenseStatus)status).HasFlag(LicenseStatus.CumulativeRunTimeExceeded))
                {
                    result.Add(new LicenseDetailsEntry("General", "Problem: Cumulative run-time exceeded", null, "YES"));
                }

                if (((LicenseStatus)status).HasFlag(LicenseStatus.EvaluationExpired))
                {
                    result.Add(new LicenseDetailsEntry("General", "Problem: Evaluation expired", null, "YES"));
                }

                if (((LicenseStatus)status).HasFlag(LicenseStatus.UsageDaysExceeded))
                {
                    result.Add(new LicenseDetailsEntry("General", "Problem: Usage days exceeded", null, "YES"));
                }

                if (((LicenseStatus)status).HasFlag(LicenseStatus.UniqueUsageDaysExceeded))
                {
                    result.Add(new LicenseDetailsEntry("General", "Problem: Unique usage days exceeded", null, "YES"));
                }

                // Expired is tested separately from EvaluationExpired above. A status with both
                // flags set produces both rows.
                if (((LicenseStatus)status).HasFlag(LicenseStatus.Expired))
                {
                    result.Add(new LicenseDetailsEntry("General", "Problem: Expired", null, "YES"));
                }

                if (((LicenseStatus)status).HasFlag(LicenseStatus.UsageModeInvalid))
                {
                    result.Add(new LicenseDetailsEntry("General", "Problem: Invalid usage mode", null, "YES"));
                }

                if (((LicenseStatus)status).HasFlag(LicenseStatus.LicenseServerMachineCodeInvalid))
                {
                    result.Add(new LicenseDetailsEntry("General", "Problem: License server machien code invalid", null, "YES"));
                }

                // NotValidated and RemoteSessionDetected are tested near the end. Their rows
                // follow any rows for expiry or usage limits found in the same status.
                if (((LicenseStatus)status).HasFlag(LicenseStatus.NotValidated))
                {
                    result.Add(new LicenseDetailsEntry("General", "Problem: Not validated", null, "YES"));
                }

                if (((LicenseStatus)status).HasFlag(LicenseStatus.RemoteSessionDetected))
                {
                    result.Add(new LicenseDetailsEntry("General", "Problem: Remote session detected.", null, "YES"));
                }

                // The broad InValid and GenericFailure flags are tested last. Their rows therefore
                // come after every specific problem row for the same status.
                if (((LicenseStatus)status).HasFlag(LicenseStatus.InValid))
                {
                    result.Add(new LicenseDetailsEntry("General", "Problem: General invalid.", null, "YES"));
                }

                if (((LicenseStatus)status).HasFlag(LicenseStatus.GenericFailure))
                {
                    result.Add(new LicenseDetailsEntry("General", "Problem: General failure.", null, "YES"));
                }
            }
        }

        // Each limit below gets rows only when the license declares that limit through its Has*
        // property. An unlimited dimension therefore shows no rows at all, and no zero or empty
        // value.
        DraritixTrace.WriteLine(globalState, executionOptions, "Construct limitation details.", "itgensln070", loggingTags: LoggingTags.License);

        // Comparing with == true treats a null license the same as a license without this limit.
        if (cryptoLicense?.HasFloatingHeartBeatInterval == true)
        {
            // The heartbeat interval is shown as the raw number of minutes, while the lease period
            // just below is turned into readable text. The two values therefore differ in type
            // within the same section.
            result.Add(new LicenseDetailsEntry("Limitation", "Floating heartbeat interval (minutes)", "{res:fenladex_floating_hearbeart_interval_minutes}", cryptoLicense?.FloatingHeartBeatInterval));
        }

        if (cryptoLicense?.HasFloatingLeasePeriod == true)
        {
            // Here cryptoLicense cannot be null, because the check above is true only for an
            // existing license. That is why no ?. is needed. The lease period is turned into a
            // readable duration text.
            var human = StringifyFormat.GetHumanReadableDurationMs(globalState, executionOptions, cryptoLicense.FloatingLeasePeriod.TotalMilliseconds);

            // The value is the text produced by GetHumanReadableDurationMs, not a TimeSpan.
            // Consumers therefore cannot sort or compare this row as a duration.
            result.Add(new LicenseDetailsEntry("Limitation", "Floating lease period", "{res:fenladex_floating_lease_period}", human));
        }

        // From here on, each limit dimension has its own trace line before its guard. The trace
        // shows every step even when the guard adds no rows.
        DraritixTrace.WriteLine(globalState, executionOptions, "Construct lease expiry date.", "itgensln071", loggingTags: LoggingTags.License);

        // The lease expiry is shown as the raw value, without the fixed date format used
        // elsewhere.
        if (cryptoLicense?.HasLeaseExpires == true)
        {
            result.Add(new LicenseDetailsEntry("Limitation", "License slot activation expiry date", "{res:fenladex_license_slot_act_expiry_date}", cryptoLicense?.LeaseExpires));
        }

        // The trace text records that this step takes about 300 ms. Keep the HasMaxActivations
        // guard, so that licenses without an activation limit skip the cost.
        DraritixTrace.WriteLine(globalState, executionOptions, "Construct maximum activations. Slow (300 ms).", "itgensln072", loggingTags: LoggingTags.License);

        if (cryptoLicense?.HasMaxActivations == true)
        {
            // Current count, whether this machine is activated, maximum and remaining count are
            // shown together. A reader can then check that current plus remaining matches the
            // maximum.
            result.Add(new LicenseDetailsEntry("Limitation", "Number of machine license slot activations", "{res:fenladex_number_machine_license_slot_activations}", cryptoLicense?.GetCurrentActivationCount()));

            // IsCurrentMachineActivated is asked only when an activation limit exists. Without
            // one, the list has no row saying whether this machine holds a slot.
            result.Add(new LicenseDetailsEntry("Limitation", "Is machine using license slot", "{res:fenladex_is_machine_using_license_slot}", cryptoLicense?.IsCurrentMachineActivated()));

            // MaxActivations is read as a property, while the current and remaining counts around
            // it come from method calls made while the list is built.
            result.Add(new LicenseDetailsEntry("Limitation", "Maximum number of license slot activations", "{res:fenladex_max_number_license_slot_activations}", cryptoLicense?.MaxActivations));

            result.Add(new LicenseDetailsEntry("Limitation", "Remaining license slot activations", "{res:fenladex_remaining_license_slot_activations}", cryptoLicense?.GetRemainingActivationCount()));
        }

        DraritixTrace.WriteLine(globalState, executionOptions, "Construct maximum cumulative runtime.", "itgensln073", loggingTags: LoggingTags.License);

        // Cumulative runtime values are in minutes, as the labels state.
        if (cryptoLicense?.HasMaxCumulativeRuntime == true)
        {
            // Current, maximum and remaining cumulative runtime are each read from the license.
            // This method does not compute remaining as maximum minus current, so the three rows
            // show the values exactly as the license reports them.
            result.Add(new LicenseDetailsEntry("Limitation", "Cumulative runtime (minutes)", "{res:fenladex_cumulative_runtime_minutes}", cryptoLicense?.CurrentCumulativeRuntime));

            result.Add(new LicenseDetailsEntry("Limitation", "Maximum cumulative runtime (minutes)", "{res:fenladex_maximum_cumulative_runtime_minutes}", cryptoLicense?.MaxCumulativeRuntime));

            result.Add(new LicenseDetailsEntry("Limitation", "Remaining cumulative runtime (minutes)", "{res:fenladex_remaining_cumulative_runtime_minutes}", cryptoLicense?.RemainingCumulativeRuntime));
        }

        DraritixTrace.WriteLine(globalState, executionOptions, "Construct maximum executions.", "itgensln074", loggingTags: LoggingTags.License);

        if (cryptoLicense?.HasMaxExecutions == true)
        {
            // Current counts such as executions are captured when the list is built.
            // GetLicenseDetails reuses the list for the same license code, so later calls show
            // these numbers as they were at that moment, not as they are now.
            result.Add(new LicenseDetailsEntry("Limitation", "Current executions", "{res:fenladex_current_executions}", cryptoLicense?.CurrentExecutions));

            result.Add(new LicenseDetailsEntry("Limitation", "Maximum number of executions", "{res:fenladex_maximum_number_executions}", cryptoLicense?.MaxExecutions));

            result.Add(new LicenseDetailsEntry("Limitation", "Remaining number of executions", "{res:fenladex_remaining_number_executions}", cryptoLicense?.RemainingExecutions));
        }

        DraritixTrace.WriteLine(globalState, executionOptions, "Construct maximum instances.", "itgensln075", loggingTags: LoggingTags.License);

        // Current, maximum and remaining instances follow the same pattern of three rows as
        // executions and usage days.
        if (cryptoLicense?.HasMaxInstances == true)
        {
            result.Add(new LicenseDetailsEntry("Limitation", "Current instances", "{res:fenladex_current_instances}", cryptoLicense?.CurrentInstances));

            result.Add(new LicenseDetailsEntry("Limitation", "Maximum number of instances", "{res:fenladex_maximum_number_instances}", cryptoLicense?.MaxInstances));

            result.Add(new LicenseDetailsEntry("Limitation", "Remaining number of instances", "{res:fenladex_remaining_number_instances}", cryptoLicense?.RemainingInstances));
        }

        DraritixTrace.WriteLine(globalState, executionOptions, "Construct maximum runtime.", "itgensln076", loggingTags: LoggingTags.License);

        if (cryptoLicense?.HasMaxRuntime == true)
        {
            // Plain runtime has only a maximum and a remaining row, unlike cumulative runtime,
            // which has three. No current runtime value is shown.
            result.Add(new LicenseDetailsEntry("Limitation", "Maximum runtime (minutes)", "{res:fenladex_maximum_runtime_minutes}", cryptoLicense?.MaxRuntime));

            result.Add(new LicenseDetailsEntry("Limitation", "Remaining runtime (minutes)", "{res:fenladex_remaining_runtime_minutes}", cryptoLicense?.RemainingRuntime));
        }

        DraritixTrace.WriteLine(globalState, executionOptions, "Construct maximum unique usage days.", "itgensln077", loggingTags: LoggingTags.License);

        if (cryptoLicense?.HasMaxUniqueUsageDays == true)
        {
            // Unique usage days and usage days are separate limits with separate Has* guards, so a
            // license can show either group, both or neither.
            result.Add(new LicenseDetailsEntry("Limitation", "Unique usage days", "{res:fenladex_unique_usage_days}", cryptoLicense?.CurrentUniqueUsageDays));

            result.Add(new LicenseDetailsEntry("Limitation", "Maximum number of unique usage days", "{res:fenladex_maximum_unique_usage_days}", cryptoLicense?.MaxUniqueUsageDays));

            result.Add(new LicenseDetailsEntry("Limitation", "Remaining number of unique usage days", "{res:fenladex_remaining_unique_usage_days}", cryptoLicense?.RemainingUniqueUsageDays));
        }

        DraritixTrace.WriteLine(globalState, executionOptions, "Construct maximum usage days.", "itgensln078", loggingTags: LoggingTags.License);

        if (cryptoLicense?.HasMaxUsageDays == true)
        {
            result.Add(new LicenseDetailsEntry("Limitation", "Usage days", "{res:fenladex_usage_days}", cryptoLicense?.CurrentUsageDays));

            result.Add(new LicenseDetailsEntry("Limitation", "Maximum number of usage days", "{res:fenladex_maximum_usage_days}", cryptoLicense?.MaxUsageDays));

            result.Add(new LicenseDetailsEntry("Limitation", "Remaining number of usage days", "{res:fenladex_remaining_usage_days}", cryptoLicense?.RemainingUsageDays));
        }

        DraritixTrace.WriteLine(globalState, executionOptions, "Construct allowed domains.", "itgensln079", loggingTags: LoggingTags.License);

        if (cryptoLicense?.HasAllowedDomains == true)
        {
            // AllowedDomains is stored as the license returns it. Unlike the supported languages
            // row, it is not joined into a text here.
            result.Add(new LicenseDetailsEntry("Limitation", "Allowed domains", "{res:fenladex_allowed_domains}", cryptoLicense?.AllowedDomains));
        }

        // The expiry date is shown only on development workstations. Other machines never get this
        // row, even when the license carries an expiry date.
        if (LicenseUtility.RunsOnDraritixDevelopmentWorkstation(globalState, executionOptions))
        {
            // The expiry date needs both a passing workstation check and a declared expiry. It
            // uses the fixed day-month-year pattern, while the lease expiry above keeps its raw
            // value.
            if (cryptoLicense?.HasDateExpires == true)
            {
                // The ?. has no effect here, because HasDateExpires == true already proves that
                // the license exists. It is harmless.
                result.Add(new LicenseDetailsEntry("Limitation", "Expiry date", "{res:fenladex_expiry_date}", cryptoLicense?.DateExpires.ToString("dd'-'MM'-'yyyy")));
            }
        }

        DraritixTrace.WriteLine(globalState, executionOptions, "Construct number of users.", "itgensln080", loggingTags: LoggingTags.License);

        // The user count appears whenever the license declares it, whether the license is valid or
        // not.
        if (cryptoLicense?.HasNumberOfUsers == true)
        {
            // NumberOfUsers is shown whenever it is declared, while the user-type rows above
            // appear only for a valid license. A consumer can therefore see a user count without
            // seeing which user types are allowed.
            result.Add(new LicenseDetailsEntry("Limitation", "Number of users", "{res:fenladex_number_users}", cryptoLicense?.NumberOfUsers));
        }

        // The remaining entitlement groups each repeat the validity check. Any group can therefore
        // be moved or removed without affecting the others.
        if (isValidLicense)
        {
            // The Country section has eight rows: seven countries, each read from its own flag,
            // and a Premium row. Granting one country has no effect on the rows for the others.
            DraritixTrace.WriteLine(globalState, executionOptions, "Construct allowed countries.", "itgenlic784", loggingTags: LoggingTags.License);

            // The display text joins a resource token with literal text around " - ". Only the
            // token part gets translated.
            result.Add(new LicenseDetailsEntry("Country", "Belgium - Exact Online", "{res:fenladex_country_belgium}" + " - " + "Exact Online", AllowCountryBeExactOnline));

            result.Add(new LicenseDetailsEntry("Country", "Germany - Exact Online", "{res:fenladex_country_germany}" + " - " + "Exact Online", AllowCountryDeExactOnline));

            result.Add(new LicenseDetailsEntry("Country", "Spain - Exact Online", "{res:fenladex_country_spain}" + " - " + "Exact Online", AllowCountryEsExactOnline));

            result.Add(new LicenseDetailsEntry("Country", "France - Exact Online", "{res:fenladex_country_france}" + " - " + "Exact Online", AllowCountryFrExactOnline));

            result.Add(new LicenseDetailsEntry("Country", "United Kingdom - Exact Online", "{res:fenladex_country_united_kingdom}" + " - " + "Exact Online", AllowCountryGbExactOnline));

            result.Add(new LicenseDetailsEntry("Country", "the Netherlands - Exact Online", "{res:fenladex_country_the_netherlands}" + " - " + "Exact Online", AllowCountryNlExactOnline));

            result.Add(new LicenseDetailsEntry("Country", "United States - Exact Online", "{res:fenladex_country_united_states}" + " - " + "Exact Online", AllowCountryUsExactOnline));

            // "Premium" has no resource key, so it is shown untranslated in every language.
            result.Add(new LicenseDetailsEntry("Country", "Premium - Exact Online", "Premium" + " - " + "Exact Online", AllowCountryPremiumExactOnline));
        }

        if (isValidLicense)
        {
            // UDF rows put the fixed name first and the resource token after the separator, the
            // reverse of the Country rows. Here the leading name stays as written and only the
            // trailing area is translated.
            DraritixTrace.WriteLine(globalState, executionOptions, "Construct allowed Excel functions.", "itgensln081", loggingTags: LoggingTags.License);

            // UDF rows list the spreadsheet functions the license enables, one row per data source
            // or function family.
            result.Add(new LicenseDetailsEntry("UDF", "Exact Online - Account Payables", "Exact Online" + " - " + "{res:fenladex_eol_account_payables}", AllowUdfEolAccountPayables));

            result.Add(new LicenseDetailsEntry("UDF", "Exact Online - Account Receivables", "Exact Online" + " - " + "{res:fenladex_eol_account_receivables}", AllowUdfEolAccountReceivables));

            result.Add(new LicenseDetailsEntry("UDF", "Exact Online - Assets", "Exact Online" + " - " + "{res:fenladex_eol_assets}", AllowUdfEolAssets));

            result.Add(new LicenseDetailsEntry("UDF", "Exact Online - General Ledger", "Exact Online" + " - " + "{res:fenladex_eol_general_ledger}", AllowUdfEolGeneralLedger));

            result.Add(new LicenseDetailsEntry("UDF", "Exact Online - Items", "Exact Online" + " - " + "{res:fenladex_eol_items}", AllowUdfEolItems));

            result.Add(new LicenseDetailsEntry("UDF", "Exact Online - Manufacturing", "Exact Online" + " - " + "{res:fenladex_eol_manufacturing}", AllowUdfEolManufacturing));

            result.Add(new LicenseDetailsEntry("UDF", "Exact Online - Projects", "Exact Online" + " - " + "{res:fenladex_eol_projects}", AllowUdfEolProjects));

            result.Add(new LicenseDetailsEntry("UDF", "Exact Online - Payroll", "Exact Online" + " - " + "{res:fenladex_eol_payroll}", AllowUdfEolSalaries));

            // The same standard resource key is also used by the plain Standard row further down.
            // Both rows show the same translated word and differ only in their labels and flags.
            result.Add(new LicenseDetailsEntry("UDF", "Exact Online - Standard", "Exact Online" + " - " + "{res:fenladex_standard}", AllowUdfEolStandard));

            result.Add(new LicenseDetailsEntry("UDF", "Exact Online - Trade", "Exact Online" + " - " + "{res:fenladex_trade}", AllowUdfEolTrade));

            result.Add(new LicenseDetailsEntry("UDF", "Exact Online - Upload", "Exact Online" + " - " + "{res:fenladex_upload}", AllowUdfEolUpload));

            // A null resource key means the row has no translated text. This is used for proper
            // names that stay the same in every language.
            result.Add(new LicenseDetailsEntry("UDF", "Company.info", null, AllowUdfCyteMex));

            result.Add(new LicenseDetailsEntry("UDF", "Odoo", null, AllowUdfOdoo));

            result.Add(new LicenseDetailsEntry("UDF", "Jira Cloud", null, AllowUdfJiraCloud));

            // Model, and further down Standard and Synchronisation, are the only rows in this run
            // after the prefixed ones that carry a resource key, so only these are translated.
            result.Add(new LicenseDetailsEntry("UDF", "Model", "{res:fenladex_model}", AllowUdfModel));

            result.Add(new LicenseDetailsEntry("UDF", "Nmbrs", null, AllowUdfNmbrs));

            result.Add(new LicenseDetailsEntry("UDF", "Kadaster", null, AllowUdfKadaster));

            result.Add(new LicenseDetailsEntry("UDF", "Salesforce", null, AllowUdfSalesforce));

            result.Add(new LicenseDetailsEntry("UDF", "Freshdesk", null, AllowUdfFreshdesk));

            result.Add(new LicenseDetailsEntry("UDF", "Wikipedia", null, AllowUdfWikipedia));

            result.Add(new LicenseDetailsEntry("UDF", "Loket.nl (SOAP)", null, AllowUdfLoketNlSoap));

            result.Add(new LicenseDetailsEntry("UDF", "Rdw.nl", null, AllowUdfRdwNl));

            result.Add(new LicenseDetailsEntry("UDF", "Open Exchange Rates", null, AllowUdfOpenExchangeRates));
            
            result.Add(new LicenseDetailsEntry("UDF", "Teamleader Focus", null, AllowUdfTeamleaderFocus));

            result.Add(new LicenseDetailsEntry("UDF", "Visma.NET Financials", null, AllowUdfVismaNetFinancials));
            
            result.Add(new LicenseDetailsEntry("UDF", "Visma Severa", null, AllowUdfVismaSevera));

            result.Add(new LicenseDetailsEntry("UDF", "ECB Exchange Rates", null, AllowUdfEcbExchangeRates));

            // This label also appears in the Product section, where a separate flag sets its
            // value. The two rows can therefore disagree.
            result.Add(new LicenseDetailsEntry("UDF", "Draritix Producer", null, AllowUdfProducer));

            result.Add(new LicenseDetailsEntry("UDF", "SQL", null, AllowUdfSql));

            result.Add(new LicenseDetailsEntry("UDF", "Standard", "{res:fenladex_standard}", AllowUdfStandard));

            result.Add(new LicenseDetailsEntry("UDF", "Synchronisation", "{res:fenladex_synchronisation}", AllowUdfSync));

            result.Add(new LicenseDetailsEntry("UDF", "Draritix Estate/Vision", null, AllowUdfVision));
        }

        if (isValidLicense)
        {
            DraritixTrace.WriteLine(globalState, executionOptions, "Construct allowed products details.", "itgensln082", loggingTags: LoggingTags.License);

            // The product rows run in near-alphabetical order of label. The list keeps insertion
            // order, so a new product placed by name keeps the section easy to scan.
            result.Add(new LicenseDetailsEntry("Product", "Draritix Bridge for Developers", null, AllowProdDraritixBridge));

            result.Add(new LicenseDetailsEntry("Product", "Draritix Business for Outlook", null, AllowProdDraritixBusinessForOutlook));

            result.Add(new LicenseDetailsEntry("Product", "Draritix Business for Windows", null, AllowProdDraritixBusinessForWindows));

            result.Add(new LicenseDetailsEntry("Product", "Draritix Business Server", null, AllowProdDraritixBusinessServer));

            result.Add(new LicenseDetailsEntry("Product", "Draritix Composition for PowerPoint", null, AllowProdDraritixCompositionForPowerPoint));

            result.Add(new LicenseDetailsEntry("Product", "Draritix Composition for Word", null, AllowProdDraritixCompositionForWord));

            result.Add(new LicenseDetailsEntry("Product", "Draritix Control for Excel", null, AllowProdDraritixControlForExcel));

            result.Add(new LicenseDetailsEntry("Product", "Draritix Customer Service", null, AllowProdDraritixCustomerService));

            result.Add(new LicenseDetailsEntry("Product", "Draritix Daemon", null, AllowProdDraritixDaemon));

            result.Add(new LicenseDetailsEntry("Product", "Draritix Data Access Point", null, AllowProdObtaRelAccessPoint));

            result.Add(new LicenseDetailsEntry("Product", "Draritix Data Hub for Windows", null, AllowProdObtaRelHubWindows));

            result.Add(new LicenseDetailsEntry("Product", "Draritix Data Hub (multi-platform)", null, AllowProdObtaRelHubCore));

            result.Add(new LicenseDetailsEntry("Product", "Draritix Drive", null, AllowProdDraritixBusinessDrive));

            result.Add(new LicenseDetailsEntry("Product", "Draritix Estate", null, AllowProdDraritixEstate));

            result.Add(new LicenseDetailsEntry("Product", "Draritix Online SQL Editor", null, AllowProdOnlineSqlEditor));

            result.Add(new LicenseDetailsEntry("Product", "Draritix Optimizer", null, AllowProdDraritixDotnetOptimizer));

            result.Add(new LicenseDetailsEntry("Product", "Draritix Producer", null, AllowProdDraritixProducer));

            result.Add(new LicenseDetailsEntry("Product", "Draritix Proxy", null, AllowProdDraritixProxy));

            result.Add(new LicenseDetailsEntry("Product", "Draritix Query Tool", null, AllowProdDraritixQueryTool));

            result.Add(new LicenseDetailsEntry("Product", "Draritix Scheduler", null, AllowProdDraritixScheduler));

            result.Add(new LicenseDetailsEntry("Product", "Draritix Studio", null, AllowProdDraritixStudio));

            result.Add(new LicenseDetailsEntry("Product", "Draritix UniversalSQL Server", null, AllowProdDraritixUniversalSqlServer));

            result.Add(new LicenseDetailsEntry("Product", "Draritix Vision", null, AllowProdDraritixVision));

            result.Add(new LicenseDetailsEntry("Product", "Draritix Webhook Receiver", null, AllowProdDraritixWebhookReceiver));

            result.Add(new LicenseDetailsEntry("Product", "Draritix Web Service", null, AllowProdDraritixWebService));
        }

        if (isValidLicense)
        {
            // Provider rows are built only for a valid license, like the other entitlement groups.
            // The provider lookups and the checks that throw run only inside this block, so an
            // invalid or missing license never reaches them.
            DraritixTrace.WriteLine(globalState, executionOptions, "Construct allowed provider details.", "itgensln083", loggingTags: LoggingTags.License);

            // One row is added per known provider, in the order of AllProviders. Adding a provider
            // there adds a row here with no change to this method.
            var allProviders = KnownProviders.AllProviders;

            // Provider rows use the short commercial name as the label and have no resource key.
            // Duplicates are not checked here, so two providers with the same short name would
            // give two rows with the same label.
            foreach (var providerCode in allProviders)
            {
                // Each code from AllProviders is looked up here. The two checks below run before
                // the row for that provider is added, so a failed check never leaves a half-built
                // provider row.
                var provider = KnownProviders.GetPropertiesForProvider(globalState, executionOptions, providerCode);

                // An unknown code throws and aborts the whole details list, not just this row. A
                // provider list that does not match the properties lookup is treated as a system
                // error.
                if (provider == null)
                {
                    // The message carries the provider code. GetLicenseDetails calls this method
                    // under its lock, so the exception leaves that method as well, and this call
                    // stores no new list.
                    throw new DraritixSystemException(globalState, executionOptions, "itgensln103", "Unknown provider '" + providerCode + "'.");
                }

                // The short commercial name is the row label, so an empty name would give an
                // unlabeled row. Such a provider throws instead.
                if (string.IsNullOrEmpty(provider.CommercialNameShort))
                {
                    // A null or empty short name throws with its own code, so the log tells a
                    // missing provider apart from a missing name.
                    throw new DraritixSystemException(globalState, executionOptions, "itgensln104", "Commercial name missing for '" + providerCode + "'.");
                }

                // Access requires the license right and a released phase. A provider in any phase
                // other than Production or RunOut shows false, even when the license allows it.
                var allowAccess = provider.IsAllowed && (provider.ProductPhase == ProductPhase.Production || provider.ProductPhase == ProductPhase.RunOut);

                // The value is a plain bool, never null. With IsAllowed true and ProductPhase
                // RunOut the row is true, and with IsAllowed false it is false in every phase.
                result.Add(new LicenseDetailsEntry("Provider", provider.CommercialNameShort, null, allowAccess));
            }

            // These product rows follow the provider rows, so they sit apart from the earlier
            // Product group in the output order.
            result.Add(new LicenseDetailsEntry("Product", "Draritix Data Comparer", null, AllowProdObtaRelComparer));

            result.Add(new LicenseDetailsEntry("Product", "Draritix Data Loader", null, AllowProdObtaRelLoader));

            result.Add(new LicenseDetailsEntry("Product", "Draritix Runtime", null, AllowProdDraritixProducerRuntime));

            result.Add(new LicenseDetailsEntry("Product", "Draritix Master Data Management", null, AllowProdDraritixMasterDataManagement));

            result.Add(new LicenseDetailsEntry("Product", "Draritix Cloud", null, AllowProdDraritixCloud));

            // The rows in the DraritixSql category list query-language features one flag at a
            // time. Their order here is the display order.
            result.Add(new LicenseDetailsEntry("DraritixSql", "ANSI SQL Connection Pooling", "{res:fenladex_ansi_sql_connection_pooling}", AllowAnsiSqlConnectionPooling));

            // Select, Insert, Update and Delete each read their own flag. A true Select row says
            // nothing about the three writing rows.
            result.Add(new LicenseDetailsEntry("DraritixSql", "Select", "{res:fenladex_select_clause}", AllowDraritixSqlSelect));

            result.Add(new LicenseDetailsEntry("DraritixSql", "Insert", "{res:fenladex_insert}", AllowDraritixSqlInsert));

            result.Add(new LicenseDetailsEntry("DraritixSql", "Update", "{res:fenladex_update}", AllowDraritixSqlUpdate));

            result.Add(new LicenseDetailsEntry("DraritixSql", "Delete", "{res:fenladex_delete}", AllowDraritixSqlDelete));

            result.Add(new LicenseDetailsEntry("DraritixSql", "Cloud Data Pack", "{res:fenladex_cloud_data_pack}", AllowDraritixSqlDataPack));

            result.Add(new LicenseDetailsEntry("DraritixSql", "Cloud Datawarehouse Pack", "{res:fenladex_cloud_datawarehouse_pack}", AllowDraritixSqlDataWarehousePack));

            result.Add(new LicenseDetailsEntry("DraritixSql", "Distributed", "{res:fenladex_distributed}", AllowDraritixSqlDistributed));

            result.Add(new LicenseDetailsEntry("DraritixSql", "Database Views", "{res:fenladex_database_views}", AllowDraritixSqlDatabaseViews));

            result.Add(new LicenseDetailsEntry("DraritixSql", "Inline select from", "{res:fenladex_inline_select_from}", AllowDraritixSqlInlineSelectFrom));

            result.Add(new LicenseDetailsEntry("DraritixSql", "Inline select use", "{res:fenladex_inline_select_use}", AllowDraritixSqlInlineSelectUse));

            result.Add(new LicenseDetailsEntry("DraritixSql", "Message feeds", "{res:fenladex_message_feeds}", AllowDraritixSqlMessageFeeds));

            result.Add(new LicenseDetailsEntry("DraritixSql", "Procedural", "{res:fenladex_procedural}", AllowDraritixSqlProcedural));

            result.Add(new LicenseDetailsEntry("DraritixSql", "Parallel", "{res:fenladex_draritix_sql_parallel}", AllowDraritixSqlParallel));

            result.Add(new LicenseDetailsEntry("DraritixSql", "Standard functions", "{res:fenladex_standard_functions}", AllowDraritixSqlFuncStandard));

            result.Add(new LicenseDetailsEntry("DraritixSql", "Advanced functions", "{res:fenladex_advanced_functions}", AllowDraritixSqlFuncAdvanced));

            result.Add(new LicenseDetailsEntry("DraritixSql", "XML/HTTP functions", "{res:fenladex_xml_http_functions}", AllowDraritixSqlFuncXmlHttp));

            result.Add(new LicenseDetailsEntry("DraritixSql", "Hints", "{res:fenladex_sql_hints}", AllowDraritixSqlHints));

            result.Add(new LicenseDetailsEntry("DraritixSql", "Group functions", "{res:fenladex_group_functions}", AllowDraritixSqlFuncGroup));

            // Plain and advanced variants, such as group functions and advanced group functions,
            // read separate flags. An advanced row can be true or false whatever its plain
            // counterpart shows.
            result.Add(new LicenseDetailsEntry("DraritixSql", "Advanced group functions", "{res:fenladex_advanced_group_functions}", AllowDraritixSqlFuncAdvancedGroup));

            result.Add(new LicenseDetailsEntry("DraritixSql", "Set iterators (minus, union)", "{res:fenladex_set_iterator_min_un}", AllowDraritixSqlSetIterator));

            result.Add(new LicenseDetailsEntry("DraritixSql", "Advanced set iterators", "{res:fenladex_advanced_set_iterators}", AllowDraritixSqlAdvancedSetIterator));

            // The three data cache rows share a prefix in their labels, but each reads its own
            // flag.
            result.Add(new LicenseDetailsEntry("DraritixSql", "Data Cache Logical View", "{res:fenladex_data_cache_logical_view}", AllowDraritixSqlDCLogicalView));

            result.Add(new LicenseDetailsEntry("DraritixSql", "Data Cache Time Travel", "{res:fenladex_data_cache_time_travel}", AllowDraritixSqlDCTimeTravel));

            result.Add(new LicenseDetailsEntry("DraritixSql", "Data Cache Trickle Loader", "{res:fenladex_data_cache_trickle_loader}", AllowDraritixSqlDCTrickleLoader));

            // The table source rows list one source per flag. Adding a source means adding its
            // flag and one row here, placed among these rows so that the display order keeps them
            // together.
            result.Add(new LicenseDetailsEntry("DraritixSql", "CSV table", "{res:fenladex_csv_table}", AllowDraritixSqlCsvTable));

            result.Add(new LicenseDetailsEntry("DraritixSql", "JSON table", "{res:fenladex_json_table}", AllowDraritixSqlJsonTable));

            result.Add(new LicenseDetailsEntry("DraritixSql", "XML table", "{res:fenladex_xml_table}", AllowDraritixSqlXmlTable));

            result.Add(new LicenseDetailsEntry("DraritixSql", "Internet table", "{res:fenladex_internet_table}", AllowDraritixSqlInternetTable));

            result.Add(new LicenseDetailsEntry("DraritixSql", "Excel table", "{res:fenladex_excel_table}", AllowDraritixSqlExcelTable));

            result.Add(new LicenseDetailsEntry("DraritixSql", "Execute file", "{res:fenladex_execute_file}", AllowDraritixSqlExecuteFile));

            result.Add(new LicenseDetailsEntry("DraritixSql", "Synchronize", "{res:fenladex_synchronize}", AllowDraritixSqlSynchronize));

            result.Add(new LicenseDetailsEntry("DraritixSql", "Pipelined table functions", "{res:fenladex_pipelined_table_functions}", AllowDraritixSqlPipelinedTableFunctions));

            // These two rows are filed under Product even though they sit among the query-language
            // rows. A consumer that groups by category collects them with the other Product rows.
            result.Add(new LicenseDetailsEntry("Product", "DMS Open File", "{res:fenladex_dms_open_file}", AllowDmsOpenFile));

            result.Add(new LicenseDetailsEntry("Product", "DMS Save File", "{res:fenladex_dms_save_file}", AllowDmsSaveFile));

            // The category and display text are both built as "Control - ..." so that the label
            // and the translated text keep the same prefix.
            result.Add(new LicenseDetailsEntry("Product", "Control" + " - " + "Model view blocks", "Control" + " - " + "{res:fenladex_model_view_blocks}", AllowProdDraritixControlModelViewBlocks));

            // Control has eight model view rows, and the Composition group below has six. The two
            // groups share the extensions, revisions, parameters and blocks names, but each row
            // has its own flag.
            result.Add(new LicenseDetailsEntry("Product", "Control" + " - " + "Model view extensions", "Control" + " - " + "{res:fenladex_model_view_extensions}", AllowProdDraritixControlModelViewExtensions));

            result.Add(new LicenseDetailsEntry("Product", "Control" + " - " + "Model view license", "Control" + " - " + "{res:fenladex_model_view_license}", AllowProdDraritixControlModelViewLicense));

            result.Add(new LicenseDetailsEntry("Product", "Control" + " - " + "Model view parameters", "Control" + " - " + "{res:fenladex_model_view_parameters}", AllowProdDraritixControlModelViewParameters));

            result.Add(new LicenseDetailsEntry("Product", "Control" + " - " + "Model view pending changes", "Control" + " - " + "{res:fenladex_model_view_pending_changes}", AllowProdDraritixControlModelViewPendingChanges));

            result.Add(new LicenseDetailsEntry("Product", "Control" + " - " + "Model view revisions", "Control" + " - " + "{res:fenladex_model_view_revisions}", AllowProdDraritixControlModelViewRevisions));

            result.Add(new LicenseDetailsEntry("Product", "Control" + " - " + "Model view statistics", "Control" + " - " + "{res:fenladex_model_view_statistics}", AllowProdDraritixControlModelViewStatistics));

            result.Add(new LicenseDetailsEntry("Product", "Control" + " - " + "Model view triggers", "Control" + " - " + "{res:fenladex_model_view_triggers}", AllowProdDraritixControlModelViewTriggers));

            // The Composition model view rows mirror the Control ones, each with its own license
            // flag.
            result.Add(new LicenseDetailsEntry("Product", "Composition" + " - " + "Model view extensions", "Composition" + " - " + "{res:fenladex_model_view_extensions}", AllowProdDraritixCompositionModelViewExtensions));

            // Resource keys such as the model view revisions key are shared by Control and
            // Composition. Changing the translation for one therefore changes it in both groups.
            result.Add(new LicenseDetailsEntry("Product", "Composition" + " - " + "Model view resources", "Composition" + " - " + "{res:fenladex_model_view_resources}", AllowProdDraritixCompositionModelViewResources));

            result.Add(new LicenseDetailsEntry("Product", "Composition" + " - " + "Model view revisions", "Composition" + " - " + "{res:fenladex_model_view_revisions}", AllowProdDraritixCompositionModelViewRevisions));

            result.Add(new LicenseDetailsEntry("Product", "Composition" + " - " + "Model view document properties", "Composition" + " - " + "{res:fenladex_model_view_document_properties}", AllowProdDraritixCompositionModelViewDocumentProperties));

            result.Add(new LicenseDetailsEntry("Product", "Composition" + " - " + "Model view parameters", "Composition" + " - " + "{res:fenladex_model_view_parameters}", AllowProdDraritixCompositionModelViewParameters));

            // After this last entitlement row only the machine code row remains. For a valid
            // license the list therefore ends with the Composition rows, followed by the machine
            // code.
            result.Add(new LicenseDetailsEntry("Product", "Composition" + " - " + "Model view blocks", "Composition" + " - " + "{res:fenladex_model_view_blocks}", AllowProdDraritixCompositionModelViewBlocks));
        }

        // The local machine code is always added last, whatever the license state. Without a
        // license it is still available, for example to request a license key.
        result.Add(new LicenseDetailsEntry("General", "Local Machine Code", "{res:fenladex_local_machine_code}", GetLocalMachineCode(globalState, executionOptions)));

        // The list is returned in insertion order. Callers that group by category see sections in
        // the order the rows were added.
        return result;
    }
}
