/*
 * Flattens one CryptoLicensing licence and its parsed LicenseInfo into LicenseDetailsEntry rows,
 * each tagged with a section name for a licence details view. The single method runs its sections
 * in a fixed order: the key and contract rows, the licensee, the licensor and the support terms,
 * then usage constraints and "General" module flags gated on a Valid status, CryptoLicensing
 * limits each gated on its own Has flag, country, function, product, provider and SQL rows gated
 * again on validity, and last the local machine code. Three things are shared across these steps:
 * the caller's list, the status flag computed once at the start, and one list of license modules
 * fetched from LicenseConstants and filtered per section. A trace line with its own message code
 * comes before each section.
 */
using Draritix.Basics;
using LogicNP.CryptoLicensing;
using Microsoft.Extensions.Configuration;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;

namespace Draritix.Basics
{
    partial class CryptoLicensingLicenceSystem : ILicenceSystem
    {
        /// <summary>
        /// Appends rows to the caller's list in display order; nothing is cleared or removed, so
        /// repeated calls duplicate rows. Rows land under the sections "General", "Licensee",
        /// "Licensor", "Limitation", "Country", "UDF", "Product", "Provider" and "DraritixSql", and
        /// some sections are filled from more than one place in this method.
        /// </summary>
        private void AddLicenseDetails(GlobalState globalState
        , ExecutionOptions executionOptions
        , CryptoLicense license
        , LicenseInfo licenseInfo
        , List<LicenseDetailsEntry> details
        )
        {
            // Read once at the start so the same value is shown in the "Compiler options" row
            // further down.
            string compilerOptions = NetCompilation.CompilerOptions;

            // Only an exact Valid status counts. Any other status hides the usage constraints, the
            // module flags, the partition and request limits, and the country, function, product,
            // provider and SQL sections. The key, licensee, licensor, support and CryptoLicensing
            // limit rows are shown whatever the status.
            bool isValid = license.Status == LicenseStatus.Valid;

            // Each trace call marks the start of a section and carries its own message code, so a
            // log line can be traced to the step that was running when a later call failed or was
            // slow.
            DraritixTrace.WriteLine
            ( globalState
            , executionOptions
            , "Construct license key details."
            , "itgensln063"
            , LoggingLevel.Info
            , null
            , null
            , null
            , null
            , LoggingTags.License
            );

            // Every row takes a section name, a fixed English label, a resource key for the
            // translated label, the value and a final flag. The flag is true on every row in this
            // method.
            details.Add(new LicenseDetailsEntry("General",
                                                "Type",
                                                "{res:fenladex_type}",
                                                GetTypeName(globalState,
                                                            executionOptions),
                                                true)
                                                );

            // The ID and the other LicenseInfo text fields in this section are passed with no null
            // check and no formatting, so each row is added with whatever value the property
            // holds, empty or null included.
            details.Add(new LicenseDetailsEntry("General",
                                                "ID",
                                                "{res:fenladex_id}",
                                                licenseInfo.Id,
                                                true)
                                                );

            // The quoted dashes make them literal separators, so the date reads as day-month-year,
            // for example 07-03-2025, whatever the current culture's date separator is.
            details.Add(new LicenseDetailsEntry("General",
                                                "Generation Date",
                                                "{res:fenladex_generated}",
                                                license.DateGenerated.ToString("dd'-'MM'-'yyyy"),
                                                true)
                                                );

            // Contract code, variant, model version, process code and product code come from
            // LicenseInfo rather than from the CryptoLicense object, and none of them is gated, so
            // they show what the parsed key states whatever its status.
            details.Add(new LicenseDetailsEntry("General",
                                                "License Contract Code",
                                                "{res:fenladex_license_contract_code}",
                                                licenseInfo.LicenseContractCode,
                                                true)
                                                );

            // The order of these Add calls is the order in which rows reach the caller's list, so
            // a new General row placed here shifts every later General row by one.
            details.Add(new LicenseDetailsEntry("General",
                                                "License Variant",
                                                "{res:fenladex_license_variant}",
                                                licenseInfo.VariantCode,
                                                true)
                                                );

            // Shown for any status, so an invalid key still reports which model version it was
            // built for.
            details.Add(new LicenseDetailsEntry("General",
                                                "License Model Version",
                                                "{res:fenladex_license_model_version}",
                                                licenseInfo.ModelVersion,
                                                true)
                                                );

            details.Add(new LicenseDetailsEntry("General",
                                                "Process Code",
                                                "{res:fenladex_process_code}",
                                                licenseInfo.ProcessCode,
                                                true)
                                                );

            // This single product code is separate from the per-product true or false rows further
            // down, which come from the license modules and appear only for a valid licence.
            details.Add(new LicenseDetailsEntry("General",
                                                "Product Code",
                                                "{res:fenladex_product_code}",
                                                licenseInfo.ProductCode,
                                                true)
                                                );

            // A null signing date gives a null value rather than an exception, because of the
            // null-conditional call. The start and maintenance start dates below work the same
            // way.
            details.Add(new LicenseDetailsEntry("General",
                                                "Signing Date",
                                                "{res:fenladex_signing_date}",
                                                licenseInfo.SigningDateUtc?.ToString("dd'-'MM'-'yyyy"),
                                                true)
                                                );

            // The signing location is passed as a plain value with no date formatting, unlike the
            // signing date just above it.
            details.Add(new LicenseDetailsEntry("General",
                                                "Signing Location",
                                                "{res:fenladex_signing_location}",
                                                licenseInfo.SigningLocation,
                                                true)
                                                );

            // Uses the same day-month-year pattern and null handling as the signing date. A start
            // date in the future is shown as it is, because nothing here compares it with the
            // current date.
            details.Add(new LicenseDetailsEntry("General",
                                                "Start Date",
                                                "{res:fenladex_start_date}",
                                                licenseInfo.StartDateUtc?.ToString("dd'-'MM'-'yyyy"),
                                                true)
                                                );

            // Uses the value captured at the top of the method instead of reading
            // NetCompilation.CompilerOptions a second time.
            details.Add(new LicenseDetailsEntry("General",
                                                "Compiler options",
                                                "{res:fenladex_compiler_options}",
                                                compilerOptions,
                                                true)
                                                );

            // The module name is a literal, so this row is the same for every licence handled by
            // this method.
            details.Add(new LicenseDetailsEntry("General",
                                                "Module",
                                                "{res:fenladex_module}",
                                                "CryptoLicensing",
                                                true)
                                                );

            // Licensee and licensor are dereferenced without a null check, so a LicenseInfo
            // without them throws here and the rows added so far stay in the caller's list.
            LicenseeInfo licensee = licenseInfo.Licensee;

            // This trace runs after licenseInfo.Licensee has been read but before any of its
            // fields are used, so a null licensee still produces this log line and fails only at
            // the first field access below.
            DraritixTrace.WriteLine
            ( globalState
            , executionOptions
            , "Construct licensee details."
            , "itgensln064"
            , LoggingLevel.Info
            , null
            , null
            , null
            , null
            , LoggingTags.License
            );

            // Licensee and licensor rows use the same resource keys, for example
            // "{res:fenladex_name}", and differ only in section name. Keep the two blocks in step
            // when a field is added or renamed.
            details.Add(new LicenseDetailsEntry("Licensee",
                                                "Name",
                                                "{res:fenladex_name}",
                                                licensee.Name,
                                                true)
                                                );
            // Each part of the address is its own row, in the order address, postal code, city,
            // country, so a consumer that wants one postal address has to join them.
            details.Add(new LicenseDetailsEntry("Licensee",
                                                "Address",
                                                "{res:fenladex_address}",
                                                licensee.Address,
                                                true)
                                                );
            details.Add(new LicenseDetailsEntry("Licensee",
                                                "Postal Code",
                                                "{res:fenladex_postal_code}",
                                                licensee.PostalCode,
                                                true)
                                                );
            details.Add(new LicenseDetailsEntry("Licensee",
                                                "City",
                                                "{res:fenladex_city}",
                                                licensee.City,
                                                true)
                                                );
            // This Country row is a licensee field in the Licensee section. It has nothing to do
            // with the "Country" section of module flags added near the end of the method.
            details.Add(new LicenseDetailsEntry("Licensee",
                                                "Country",
                                                "{res:fenladex_country}",
                                                licensee.Country,
                                                true)
                                                );
            // The labels Phone and Email map to the properties PhoneNumber and EmailAddress. The
            // label and the property name differ, so search by property name when renaming either
            // one.
            details.Add(new LicenseDetailsEntry("Licensee",
                                                "Phone",
                                                "{res:fenladex_phone}",
                                                licensee.PhoneNumber,
                                                true)
                                                );
            // Email and website are passed as text with no validation or formatting here.
            details.Add(new LicenseDetailsEntry("Licensee",
                                                "Email",
                                                "{res:fenladex_email}",
                                                licensee.EmailAddress,
                                                true)
                                                );
            details.Add(new LicenseDetailsEntry("Licensee",
                                                "Website",
                                                "{res:fenladex_website}",
                                                licensee.Website,
                                                true)
                                                );
            // The CoC number is passed as it is, and no format check is made on it here.
            details.Add(new LicenseDetailsEntry("Licensee",
                                                "CoC Number",
                                                "{res:fenladex_coc_number}",
                                                licensee.CocNumber,
                                                true)
                                                );

            // In the list, the contact person rows follow the CoC number directly.
            details.Add(new LicenseDetailsEntry("Licensee",
                                                "Contact Person Name",
                                                "{res:fenladex_contact_person_name}",
                                                licensee.ContactPersonName,
                                                true)
                                                );
            // The contact person's email comes from its own property, separate from the
            // organisation email row above.
            details.Add(new LicenseDetailsEntry("Licensee",
                                                "Contact Person Email",
                                                "{res:fenladex_contact_person_email}",
                                                licensee.ContactPersonEmailAddress,
                                                true)
                                                );
            // The signatory name and title close the Licensee block. The Licensor block below
            // repeats the same thirteen fields in the same order.
            details.Add(new LicenseDetailsEntry("Licensee",
                                                "Signatory Name",
                                                "{res:fenladex_signatory_name}",
                                                licensee.SignatoryName,
                                                true)
                                                );
            details.Add(new LicenseDetailsEntry("Licensee",
                                                "Signatory Title",
                                                "{res:fenladex_signatory_title}",
                                                licensee.SignatoryTitle,
                                                true)
                                                );

            // Read before its trace line, like the licensee, so a null licensor fails only at the
            // first field access in this block, after all licensee rows are already in the list.
            LicensorInfo licensor = licenseInfo.Licensor;

            DraritixTrace.WriteLine
            ( globalState
            , executionOptions
            , "Construct licensor details."
            , "itgensln065"
            , LoggingLevel.Info
            , null
            , null
            , null
            , null
            , LoggingTags.License
            );

            // The section name "Licensor" is all that tells these rows apart from the licensee
            // rows for a consumer that groups by section, because labels and resource keys are
            // identical.
            details.Add(new LicenseDetailsEntry("Licensor",
                                                "Name",
                                                "{res:fenladex_name}",
                                                licensor.Name,
                                                true)
                                                );
            details.Add(new LicenseDetailsEntry("Licensor",
                                                "Address",
                                                "{res:fenladex_address}",
                                                licensor.Address,
                                                true)
                                                );
            details.Add(new LicenseDetailsEntry("Licensor",
                                                "Postal Code",
                                                "{res:fenladex_postal_code}",
                                                licensor.PostalCode,
                                                true)
                                                );
            details.Add(new LicenseDetailsEntry("Licensor",
                                                "City",
                                                "{res:fenladex_city}",
                                                licensor.City,
                                                true)
                                                );
            details.Add(new LicenseDetailsEntry("Licensor",
                                                "Country",
                                                "{res:fenladex_country}",
                                                licensor.Country,
                                                true)
                                                );
            details.Add(new LicenseDetailsEntry("Licensor",
                                                "Phone",
                                                "{res:fenladex_phone}",
                                                licensor.PhoneNumber,
                                                true)
                                                );
            details.Add(new LicenseDetailsEntry("Licensor",
                                                "Email",
                                                "{res:fenladex_email}",
                                                licensor.EmailAddress,
                                                true)
                                                );
            details.Add(new LicenseDetailsEntry("Licensor",
                                                "Website",
                                                "{res:fenladex_website}",
                                                licensor.Website,
                                                true)
                                                );
            details.Add(new LicenseDetailsEntry("Licensor",
                                                "CoC Number",
                                                "{res:fenladex_coc_number}",
                                                licensor.CocNumber,
                                                true)
                                                );

            details.Add(new LicenseDetailsEntry("Licensor",
                                                "Contact Person Name",
                                                "{res:fenladex_contact_person_name}",
                                                licensor.ContactPersonName,
                                                true)
                                                );
            details.Add(new LicenseDetailsEntry("Licensor",
                                                "Contact Person Email",
                                                "{res:fenladex_contact_person_email}",
                                                licensor.ContactPersonEmailAddress,
                                                true)
                                                );
            details.Add(new LicenseDetailsEntry("Licensor",
                                                "Signatory Name",
                                                "{res:fenladex_signatory_name}",
                                                licensor.SignatoryName,
                                                true)
                                                );
            // Last licensor row. The module list is fetched after it, before any section that
            // filters that list.
            details.Add(new LicenseDetailsEntry("Licensor",
                                                "Signatory Title",
                                                "{res:fenladex_signatory_title}",
                                                licensor.SignatoryTitle,
                                                true)
                                                );

            // Taken once, because the general, country, function, product and SQL sections all
            // filter this same list by LicenseDetailsType. The filter is an exact, case-sensitive
            // string match. A module whose type matches none of those names is never shown.
            List<LicenseModule> licenseModules = LicenseConstants
                                                 .GetLicenseModules(globalState,
                                                                    executionOptions
                                                                    )
                                                 .Values
                                                 .ToList();

            // The section below is traced as general details, but its rows go to "General", after
            // the key rows and before the licensee and licensor blocks in nothing but list order.
            // Its rows come after the licensee and licensor blocks in the list.
            SupporterInfo supporter = licenseInfo.Supporter;

            // The supporter read just above is dereferenced without a null check in the rows
            // below, so a LicenseInfo without a supporter throws here, after the licensee and
            // licensor rows are already added.
            DraritixTrace.WriteLine
            ( globalState
            , executionOptions
            , "Construct general details."
            , "itgensln066"
            , LoggingLevel.Info
            , null
            , null
            , null
            , null
            , LoggingTags.License
            );

            // MaintenanceStartDateUtc is nullable and formatted like the other dates. A licence
            // without a maintenance start date still gets this row, with a null value.
            details.Add(new LicenseDetailsEntry("General",
                                                "Maintenance Start Date",
                                                "{res:fenladex_maintenance_start_date}",
                                                supporter.MaintenanceStartDateUtc?.ToString("dd'-'MM'-'yyyy"),
                                                true)
                                                );

            // The rate is passed as it is. The label states eight-hour days in EUR, and no
            // conversion or formatting happens here.
            details.Add(new LicenseDetailsEntry("General",
                                                "Daily Rate Senior Consultant (8h) in EUR",
                                                "{res:fenladex_daily_rate_sen_consultant_eur}",
                                                supporter.DailyRateSeniorConsultant,
                                                true)
                                                );
            details.Add(new LicenseDetailsEntry("General",
                                                "Daily Rate Technical Consultant (8h) in EUR",
                                                "{res:fenladex_daily_rate_tech_consultant_eur}",
                                                supporter.DailyRateTechnicalConsultant,
                                                true)
                                                );

            // Both rows come from one flag, so exactly one of them is always true.
            details.Add(new LicenseDetailsEntry("General",
                                                "Is Trial License",
                                                "{res:fenladex_is_trial_license}",
                                                licenseInfo.IsTrialLicense,
                                                true)
                                                );

            // This is only the negation of the trial flag, not a separate property read from the
            // licence.
            details.Add(new LicenseDetailsEntry("General",
                                                "Is Regular License",
                                                "{res:fenladex_is_regular_license}",
                                                !licenseInfo.IsTrialLicense,
                                                true)
                                                );

            // Read outside the validity check but dereferenced only inside it, so a null
            // UsageConstraints fails only when the status is Valid.
            UsageConstraintsInfo usageConstraints = licenseInfo.UsageConstraints;

            // Usage constraints are read unconditionally above but shown only for a valid licence,
            // so an invalid key reveals nothing of where or by whom it may be used.
            if (isValid)
            {
                // Constraint values such as the host names go into the row unchanged. Only the
                // language codes further down are joined into one text.
                details.Add(new LicenseDetailsEntry("General",
                                                    "Allowed Host Name",
                                                    "{res:fenladex_allowed_host_name}",
                                                    usageConstraints.HostNames,
                                                    true));

                details.Add(new LicenseDetailsEntry("General",
                                                    "Allowed Windows Domains",
                                                    "{res:fenladex_allowed_windows_domains}",
                                                    usageConstraints.WindowsDomains,
                                                    true)
                                                    );

                // Windows users and application users are two separate allow-lists, each passed as
                // the constraint property gives it.
                details.Add(new LicenseDetailsEntry("General",
                                                    "Allowed Windows Users",
                                                    "{res:fenladex_allowed_windows_users}",
                                                    usageConstraints.WindowsUsers,
                                                    true));

                details.Add(new LicenseDetailsEntry("General",
                                                    "Allowed Application Users",
                                                    "{res:fenladex_allowed_application_users}",
                                                    usageConstraints.ApplicationUsers,
                                                    true)
                                                    );

                // These are the allowed partition codes. The counts of visible and usable
                // partitions are separate rows in the Limitation section at the end of this gated
                // block.
                details.Add(new LicenseDetailsEntry("General",
                                                    "Allowed Partition Codes",
                                                    "{res:fenladex_allowed_partition_codes}",
                                                    usageConstraints.PartitionCodes,
                                                    true)
                                                    );

                // Allowed versions are shown as stored, and this method does not compare them with
                // the running version.
                details.Add(new LicenseDetailsEntry("General",
                                                    "Allowed Versions",
                                                    "{res:fenladex_allowed_versions}",
                                                    usageConstraints.Versions,
                                                    true)
                                                    );

                details.Add(new LicenseDetailsEntry("General",
                                                    "Allowed Data container IDs",
                                                    "{res:fenladex_allowed_data_container_ids}",
                                                    usageConstraints.DataContainerIds,
                                                    true)
                                                    );

                // The row labelled connections takes its value from DatabaseNames.
                details.Add(new LicenseDetailsEntry("General",
                                                    "Allowed Connections",
                                                    "{res:fenladex_allowed_connections}",
                                                    usageConstraints.DatabaseNames,
                                                    true)
                                                    );

                // The supported language codes are joined with ", " into one text value, while the
                // other constraint rows pass their values as they are.
                details.Add(new LicenseDetailsEntry("General",
                                                    "Supported User Interface Languages",
                                                    "{res:fenladex_supported_user_interface_languages}",
                                                    StringifyFormat
                                                      .JoinNull
                                                      ( ", "
                                                      , usageConstraints.UserInterfaceLanguageCodesSupported
                                                      ),
                                                    true)
                                                    );

                // Edition comes from LicenseInfo, not from UsageConstraints, yet it sits inside
                // the validity gate, so an invalid licence shows no edition row.
                details.Add(new LicenseDetailsEntry("General",
                                                    "Edition",
                                                    "{res:fenladex_edition}",
                                                    licenseInfo.Edition,
                                                    true)
                                                    );

                // Read from the CryptoLicense object rather than LicenseInfo. Like the rows around
                // it, it is shown only when the status is Valid.
                details.Add(new LicenseDetailsEntry("General",
                                                    "License slot activations are floating",
                                                    "{res:fenladex_license_slot_act_floating}",
                                                    license.ActivationsAreFloating,
                                                    true
                                                    )
                                                   );

                // Negated so the row answers "is it possible" and true means a remote session is
                // allowed.
                details.Add(new LicenseDetailsEntry("General",
                                                    "Is remote session possible",
                                                    "{res:fenladex_is_rdp_possible}",
                                                    !license.DisallowInRemoteSession,
                                                    true
                                                    )
                                                   );

                // Only runs when the licence is valid. Each module with type "General" becomes one
                // true or false row saying whether the licence carries its CryptoLicensing
                // feature.
                foreach (LicenseModule module in licenseModules.Where(lm => lm.LicenseDetailsType == "General"))
                {
                    // The section, fixed label and resource key all come from the module
                    // definition, so a module's section and text are set in LicenseConstants, not
                    // here. Rows follow the order of licenseModules.
                    details.Add(new LicenseDetailsEntry(module.LicenseDetailsType,
                                                        module.LabelFixed,
                                                        module.LabelI18n,
                                                        HasLicFeatureHelper(license, module.CryptoLicensingFeature),
                                                        true));
                }

                // These partition and request limits are in the "Limitation" section but stay
                // behind the validity check. The CryptoLicensing limits from the heartbeat onwards
                // are shown for any status.
                details.Add(new LicenseDetailsEntry("Limitation",
                                                    "Maximum Number of Partitions Visible",
                                                    "{res:fenladex_basics_maximum_number_of_partitions_visible}",
                                                    usageConstraints.MaxAvailablePartitions,
                                                    true
                                                    )
                                                    );

                // Both partition counts are passed as read from UsageConstraints, with no
                // comparison between visible and usable.
                details.Add(new LicenseDetailsEntry("Limitation",
                                                    "Maximum Number of Partitions Usable",
                                                    "{res:fenladex_basics_maximum_number_of_partitions_usable}",
                                                    usageConstraints.MaxUsablePartitions,
                                                    true
                                                    )
                                                    );

                // Last row inside the first validity gate. The first rows added after this gate
                // are the CryptoLicensing limits below.
                details.Add(new LicenseDetailsEntry("Limitation",
                                                    "Maximum Number of Parallel Requests",
                                                    "{res:fenladex_basics_maximum_number_of_parallel_requests}",
                                                    usageConstraints.MaxParallelRequests,
                                                    true
                                                    )
                                                   );
            }

            // This one trace covers both the heartbeat check and the lease period check below; the
            // lease expiry has its own trace.
            DraritixTrace.WriteLine
            ( globalState
            , executionOptions
            , "Construct limitation details."
            , "itgensln070"
            , LoggingLevel.Info
            , null
            , null
            , null
            , null
            , LoggingTags.License
            );

            // Each CryptoLicensing limit is shown only when the matching Has flag is set, so a
            // licence without that limit adds no row at all instead of a zero or empty value.
            if (license.HasFloatingHeartBeatInterval)
            {
                // Added only when the Has flag is set. A licence with floating activations but no
                // heartbeat interval shows the floating flag row above, when valid, and no
                // heartbeat row.
                details.Add(new LicenseDetailsEntry("Limitation",
                                                    "Floating heartbeat interval (minutes)",
                                                    "{res:fenladex_floating_hearbeart_interval_minutes}",
                                                    license.FloatingHeartBeatInterval,
                                                    true)
                                                    );
            }

            // The lease period and the heartbeat have independent flags, so a licence may show
            // either row, both or neither.
            if (license.HasFloatingLeasePeriod)
            {
                 // Passed as a TimeSpan and turned into readable text by the helper. The heartbeat
                 // interval above is passed as a raw number of minutes, as its label says.
                 TimeSpan leasePeriod = license.FloatingLeasePeriod;

                 // TotalMilliseconds turns the period into one number of milliseconds for the
                 // helper. For example, a lease period of 2 hours gives 7,200,000.
                 string leasePeriodText = StringifyFormat
                                          .GetHumanReadableDurationMs
                                          ( globalState
                                          , executionOptions
                                          , leasePeriod.TotalMilliseconds
                                          );

                 // The row value is the formatted text, so the entry receives a string here rather
                 // than the TimeSpan.
                 details.Add(new LicenseDetailsEntry("Limitation",
                                                     "Floating lease period",
                                                     "{res:fenladex_floating_lease_period}",
                                                     leasePeriodText,
                                                     true)
                                                     );
            }

            DraritixTrace.WriteLine
            ( globalState
            , executionOptions
            , "Construct lease expiry date."
            , "itgensln071"
            , LoggingLevel.Info
            , null
            , null
            , null
            , null
            , LoggingTags.License
            );

            if (license.HasLeaseExpires)
            {
                // LeaseExpires is passed unformatted, unlike the licence dates above that use the
                // day-month-year pattern, so how it reads depends on how the entry renders the
                // value.
                details.Add(new LicenseDetailsEntry("Limitation",
                                                    "License slot activation expiry date",
                                                    "{res:fenladex_license_slot_act_expiry_date}",
                                                    license.LeaseExpires,
                                                    true)
                                                    );
            }

            // The trace message records that this step is slow, about 300 ms. The activation
            // count, the machine check and the remaining count below are method calls made on
            // every build of these details, while the other limits are read from properties.
            DraritixTrace.WriteLine
            ( globalState
            , executionOptions
            , "Construct maximum activations. Slow (300 ms)."
            , "itgensln072"
            , LoggingLevel.Info
            , null
            , null
            , null
            , null
            , LoggingTags.License
            );

            // The activation calls run only when HasMaxActivations is set. A licence without an
            // activation limit skips the slow step the trace above warns of, though the trace
            // itself is still written.
            if (license.HasMaxActivations)
            {
                // Current, maximum and remaining counts are read separately, so current plus
                // remaining can differ from the maximum if the activation state changes between
                // the calls.
                details.Add(new LicenseDetailsEntry("Limitation",
                                                    "Number of machine license slot activations",
                                                    "{res:fenladex_number_machine_license_slot_activations}",
                                                    license.GetCurrentActivationCount(),
                                                    true)
                                                    );

                // IsCurrentMachineActivated answers for the machine running this code, so the same
                // licence can show different values on different machines.
                details.Add(new LicenseDetailsEntry("Limitation",
                                                    "Is machine using license slot",
                                                    "{res:fenladex_is_machine_using_license_slot}",
                                                    license.IsCurrentMachineActivated(),
                                                    true)
                                                    );

                // The maximum is a property read, unlike the current and remaining counts on each
                // side of it, which are method calls.
                details.Add(new LicenseDetailsEntry("Limitation",
                                                    "Maximum number of license slot activations",
                                                    "{res:fenladex_max_number_license_slot_activations}",
                                                    license.MaxActivations,
                                                    true)
                                                    );

                // With a maximum of 5 and 3 current activations, this row reads 2 only if
                // GetRemainingActivationCount reports 2. This method does no subtraction of its
                // own.
                details.Add(new LicenseDetailsEntry("Limitation",
                                                    "Remaining license slot activations",
                                                    "{res:fenladex_remaining_license_slot_activations}",
                                                    license.GetRemainingActivationCount(),
                                                    true)
                                                    );
            }

            DraritixTrace.WriteLine
            ( globalState
            , executionOptions
            , "Construct maximum cumulative runtime."
            , "itgensln073"
            , LoggingLevel.Info
            , null
            , null
            , null
            , null
            , LoggingTags.License
            );

            // Cumulative runtime, executions, instances, unique usage days and usage days are each
            // shown as current, maximum and remaining values. Maximum runtime below has only a
            // maximum and a remaining value, with no current one.
            if (license.HasMaxCumulativeRuntime)
            {
                // Current, maximum and remaining come from three separate properties. For example,
                // 40 minutes used of 100 shows 60 remaining only because CryptoLicensing reports
                // 60, not because of any arithmetic here.
                details.Add(new LicenseDetailsEntry("Limitation",
                                                    "Cumulative runtime (minutes)",
                                                    "{res:fenladex_cumulative_runtime_minutes}",
                                                    license.CurrentCumulativeRuntime,
                                                    true)
                                                    );

                details.Add(new LicenseDetailsEntry("Limitation",
                                                    "Maximum cumulative runtime (minutes)",
                                                    "{res:fenladex_maximum_cumulative_runtime_minutes}",
                                                    license.MaxCumulativeRuntime,
                                                    true)
                                                    );

                details.Add(new LicenseDetailsEntry("Limitation",
                                                    "Remaining cumulative runtime (minutes)",
                                                    "{res:fenladex_remaining_cumulative_runtime_minutes}",
                                                    license.RemainingCumulativeRuntime,
                                                    true)
                                                    );
            }

            // Each trace in this run is written before its Has check, so the log shows the step
            // even when the licence has no such limit and no rows follow.
            DraritixTrace.WriteLine
            ( globalState
            , executionOptions
            , "Construct maximum executions."
            , "itgensln074"
            , LoggingLevel.Info
            , null
            , null
            , null
            , null
            , LoggingTags.License
            );

            // Executions, instances and both kinds of usage days follow the same three-row pattern
            // as cumulative runtime, each behind its own Has flag.
            if (license.HasMaxExecutions)
            {
                details.Add(new LicenseDetailsEntry("Limitation",
                                                    "Current executions",
                                                    "{res:fenladex_current_executions}",
                                                    license.CurrentExecutions,
                                                    true)
                                                    );
                // Maximum is added between current and remaining, so the three rows read top to
                // bottom as used, limit, left.
                details.Add(new LicenseDetailsEntry("Limitation",
                                                    "Maximum number of executions",
                                                    "{res:fenladex_maximum_number_executions}",
                                                    license.MaxExecutions,
                                                    true)
                                                    );

                details.Add(new LicenseDetailsEntry("Limitation",
                                                    "Remaining number of executions",
                                                    "{res:fenladex_remaining_number_executions}",
                                                    license.RemainingExecutions,
                                                    true)
                                                    );
            }

            DraritixTrace.WriteLine
            ( globalState
            , executionOptions
            , "Construct maximum instances."
            , "itgensln075"
            , LoggingLevel.Info
            , null
            , null
            , null
            , null
            , LoggingTags.License
            );

            if (license.HasMaxInstances)
            {
                // Instance counts are CryptoLicensing properties, so they show what the library
                // tracks for this licence, not a count made in this method.
                details.Add(new LicenseDetailsEntry("Limitation",
                                                    "Current instances",
                                                    "{res:fenladex_current_instances}",
                                                    license.CurrentInstances,
                                                    true)
                                                    );
                details.Add(new LicenseDetailsEntry("Limitation",
                                                    "Maximum number of instances",
                                                    "{res:fenladex_maximum_number_instances}",
                                                    license.MaxInstances,
                                                    true)
                                                    );
                details.Add(new LicenseDetailsEntry("Limitation",
                                                    "Remaining number of instances",
                                                    "{res:fenladex_remaining_number_instances}",
                                                    license.RemainingInstances,
                                                    true)
                                                    );
            }

            DraritixTrace.WriteLine
            ( globalState
            , executionOptions
            , "Construct maximum runtime."
            , "itgensln076"
            , LoggingLevel.Info
            , null
            , null
            , null
            , null
            , LoggingTags.License
            );

            if (license.HasMaxRuntime)
            {
                details.Add(new LicenseDetailsEntry("Limitation",
                                                    "Maximum runtime (minutes)",
                                                    "{res:fenladex_maximum_runtime_minutes}",
                                                    license.MaxRuntime,
                                                    true)
                                                    );
                details.Add(new LicenseDetailsEntry("Limitation",
                                                    "Remaining runtime (minutes)",
                                                    "{res:fenladex_remaining_runtime_minutes}",
                                                    license.RemainingRuntime,
                                                    true)
                                                    );
            }

            DraritixTrace.WriteLine
            ( globalState
            , executionOptions
            , "Construct maximum unique usage days."
            , "itgensln077"
            , LoggingLevel.Info
            , null
            , null
            , null
            , null
            , LoggingTags.License
            );

            // Unique usage days and usage days are separate limits with separate flags, so a
            // licence may set one without the other.
            if (license.HasMaxUniqueUsageDays)
            {
                details.Add(new LicenseDetailsEntry("Limitation",
                                                    "Unique usage days",
                                                    "{res:fenladex_unique_usage_days}",
                                                    license.CurrentUniqueUsageDays,
                                                    true)
                                                    );
                details.Add(new LicenseDetailsEntry("Limitation",
                                                    "Maximum number of unique usage days",
                                                    "{res:fenladex_maximum_unique_usage_days}",
                                                    license.MaxUniqueUsageDays,
                                                    true)
                                                    );
                details.Add(new LicenseDetailsEntry("Limitation",
                                                    "Remaining number of unique usage days",
                                                    "{res:fenladex_remaining_unique_usage_days}",
                                                    license.RemainingUniqueUsageDays,
                                                    true)
                                                    );
            }

            DraritixTrace.WriteLine
            ( globalState
            , executionOptions
            , "Construct maximum usage days."
            , "itgensln078"
            , LoggingLevel.Info
            , null
            , null
            , null
            , null
            , LoggingTags.License
            );

            if (license.HasMaxUsageDays)
            {
                details.Add(new LicenseDetailsEntry("Limitation",
                                                    "Usage days",
                                                    "{res:fenladex_usage_days}",
                                                    license.CurrentUsageDays,
                                                    true)
                                                    );
                details.Add(new LicenseDetailsEntry("Limitation",
                                                    "Maximum number of usage days",
                                                    "{res:fenladex_maximum_usage_days}",
                                                    license.MaxUsageDays,
                                                    true)
                                                    );
                details.Add(new LicenseDetailsEntry("Limitation",
                                                    "Remaining number of usage days",
                                                    "{res:fenladex_remaining_usage_days}",
                                                    license.RemainingUsageDays,
                                                    true)
                                                    );
            }

            DraritixTrace.WriteLine
            ( globalState
            , executionOptions
            , "Construct allowed domains."
            , "itgensln079"
            , LoggingLevel.Info
            , null
            , null
            , null
            , null
            , LoggingTags.License
            );

            // AllowedDomains is a CryptoLicensing limit in the Limitation section. It is separate
            // from the Windows domains constraint shown under General for a valid licence.
            if (license.HasAllowedDomains)
            {
                details.Add(new LicenseDetailsEntry("Limitation",
                                                    "Allowed domains",
                                                    "{res:fenladex_allowed_domains}",
                                                    license.AllowedDomains,
                                                    true)
                                                    );
            }

            DraritixTrace.WriteLine
            ( globalState
            , executionOptions
            , "Construct number of users."
            , "itgensln080"
            , LoggingLevel.Info
            , null
            , null
            , null
            , null
            , LoggingTags.License
            );

            if (license.HasNumberOfUsers)
            {
                // The number of users is passed as reported. It is separate from the allowed
                // Windows and application user lists in the usage constraints.
                details.Add(new LicenseDetailsEntry("Limitation",
                                                    "Number of users",
                                                    "{res:fenladex_number_users}",
                                                    license.NumberOfUsers,
                                                    true)
                                                    );
            }

            // Each of the four gated sections has its own validity check, so one section's gate
            // can change without affecting the others.
            if (isValid)
            {
                // This trace uses an itgenlic message code, while the other traces in this method
                // use itgensln codes.
                DraritixTrace.WriteLine
                ( globalState
                , executionOptions
                , "Construct allowed countries."
                , "itgenlic784"
                , LoggingLevel.Info
                , null
                , null
                , null
                , null
                , LoggingTags.License
                );

                // Each country module becomes one row saying whether the licence carries its
                // feature. The feature is looked up through HasFeature, not HasLicensedModule as
                // for providers.
                foreach (LicenseModule module in licenseModules.Where(lm => lm.LicenseDetailsType == "Country"))
                {
                    // Each row takes its section from the module's own type, which the filter
                    // fixes to "Country", so all these rows land in the Country section.
                    details.Add(new LicenseDetailsEntry(module.LicenseDetailsType,
                                                        module.LabelFixed,
                                                        module.LabelI18n,
                                                        HasLicFeatureHelper(license, module.CryptoLicensingFeature),
                                                        true)
                                                        );
                }
            }

            if (isValid)
            {
                DraritixTrace.WriteLine
                ( globalState
                , executionOptions
                , "Construct allowed Excel functions."
                , "itgensln081"
                , LoggingLevel.Info
                , null
                , null
                , null
                , null
                , LoggingTags.License
                );

                // The UDF modules are the ones traced as Excel functions, and each adds one true
                // or false row to the UDF section.
                foreach (LicenseModule module in licenseModules.Where(lm => lm.LicenseDetailsType == "UDF"))
                {
                    details.Add(new LicenseDetailsEntry(module.LicenseDetailsType,
                                                        module.LabelFixed,
                                                        module.LabelI18n,
                                                        HasLicFeatureHelper(license, module.CryptoLicensingFeature),
                                                        true)
                                                        );
                }
            }

            if (isValid)
            {
                DraritixTrace.WriteLine
                ( globalState
                , executionOptions
                , "Construct allowed products details."
                , "itgensln082"
                , LoggingLevel.Info
                , null
                , null
                , null
                , null
                , LoggingTags.License
                );

                // These per-product rows are separate from the single Product Code row under
                // General, which comes from LicenseInfo.
                foreach (LicenseModule module in licenseModules.Where(lm => lm.LicenseDetailsType == "Product"))
                {
                    details.Add(new LicenseDetailsEntry(module.LicenseDetailsType,
                                                        module.LabelFixed,
                                                        module.LabelI18n,
                                                        HasLicFeatureHelper(license, module.CryptoLicensingFeature),
                                                        true)
                                                        );
                }
            }

            if (isValid)
            {
                DraritixTrace.WriteLine
                ( globalState
                , executionOptions
                , "Construct allowed provider details."
                , "itgensln083"
                , LoggingLevel.Info
                , null
                , null
                , null
                , null
                , LoggingTags.License
                );

                // Every known provider gets a row when the licence is valid, licensed or not, so
                // users see the full list with a true or false value.
                string[] providerNames = KnownProviders.AllProviders;

                // Walks the array from KnownProviders, so provider rows follow that array's order,
                // with one row per entry.
                for (int i = 0; i < providerNames.Length; i++)
                {
                    string providerName = providerNames[i];

                    // Looks up each name. A null result is not skipped; the check below turns it
                    // into an exception.
                    Provider provider = KnownProviders.GetPropertiesForProvider
                                                      (globalState,
                                                       executionOptions,
                                                       providerName
                                                       );

                    // An unknown provider name or a missing short commercial name throws and stops
                    // the whole build, not just this row. Rows already added stay in the caller's
                    // list, and the local machine code row at the end is not added.
                    if (provider == null)
                    {
                        // The message code itgensln103 marks an unknown provider name, and
                        // itgensln104 below marks a missing commercial name, so the log shows
                        // which check stopped the build.
                        throw new DraritixSystemException(globalState,
                                                           executionOptions,
                                                           "itgensln103",
                                                           "Unknown provider '" + providerName + "'.");
                    }

                    // The short commercial name is also the row's fixed label, so an empty name
                    // would leave a row with no visible text.
                    if (string.IsNullOrEmpty(provider.CommercialNameShort))
                    {
                        throw new DraritixSystemException(globalState,
                                                           executionOptions,
                                                           "itgensln104",
                                                           "Commercial name missing for '" + providerName + "'.");
                    }

                    // A provider counts as licensed only when its license module is licensed and
                    // its product phase is Production or RunOut. A licensed provider in any other
                    // phase still shows false.
                    bool isLicensed = HasLicFeatureHelper
                                      (globalState,
                                       executionOptions,
                                       license,
                                       provider.LicenseModule
                                      ) &&
                                      (provider.ProductPhase == ProductPhase.Production ||
                                       provider.ProductPhase == ProductPhase.RunOut);

                    // Provider rows pass null for the resource key, so the commercial name is
                    // shown untranslated in every language.
                    details.Add(new LicenseDetailsEntry("Provider",
                                                        provider.CommercialNameShort,
                                                        null,
                                                        isLicensed,
                                                        true)
                                                        );
                }

                // SQL feature rows fall inside the provider gate and are added after all provider
                // rows, so they need a valid licence too.
                foreach (LicenseModule module in licenseModules.Where(lm => lm.LicenseDetailsType == "DraritixSql"))
                {
                    // SQL rows use the same two-argument feature check as the other module loops.
                    // The provider rows above use the four-argument form, which also takes
                    // globalState and executionOptions.
                    details.Add(new LicenseDetailsEntry(module.LicenseDetailsType,
                                                        module.LabelFixed,
                                                        module.LabelI18n,
                                                        HasLicFeatureHelper(license, module.CryptoLicensingFeature),
                                                        true)
                                                        );
                }
            }

            // Added last and outside every gate, so the local machine code is shown even when the
            // licence is not valid. It is not added if a provider check above throws.
            details.Add(new LicenseDetailsEntry("General",
                                                "Local Machine Code",
                                                "{res:fenladex_local_machine_code}",
                                                licenseInfo.LocalMachineCode,
                                                true)
                                                );
        }
    }
}
