/*
 * Builds one static table of data container facts to display, and gathers those facts from a data
 * provider. Each Properties entry pairs a kind (heading, text, number, boolean or UTC moment), a
 * resource key and a caption with an accessor over DataContainerFacts; some also carry a second
 * predicate over the facts. Most accessors use ?. so that missing user, partition or rate limit
 * data yields null. Daily Used subtracts two nullable values: a limit of 5000 with 1200 remaining
 * gives 3800, and null on either side gives null. GatherFacts fills the facts once,
 * GetDisplayOrder orders rows, and GetOwnerPartition feeds the owner accessors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer
{
    /// <summary>
    /// General metadata constants for a data container (provider instance) shared by the
    /// data dictionary and SYSTEM."data_container" so that they cannot diverge.
    /// </summary>
    public static class DataContainerGeneral
    {
        /// <summary>
        /// The general property set in display order.
        /// </summary>
        public static readonly IReadOnlyList<DataContainerProperty> Properties = new[]
                                                                                 {
                                                                                     new DataContainerProperty(DataContainerPropertyKind.Heading, "{res:fenladex_data_container}", "Data Container")
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_alias}", "Alias", f => f.Provider.DataContainerAlias)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_id}", "ID", f => f.Provider.DataContainerId)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_provider_instance_uid}", "Provider Instance UID", f => f.Provider.ObjectId)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Boolean, "{res:fenladex_is_default}", "Default", f => f.IsDefault)

                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Boolean, "{res:fenladex_is_service_provider}", "Service Provider", f => f.Provider.IsServiceProvider)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_provider_name}", "Provider Name", f => f.Provider.Name)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_provider_short_name}", "Provider Short Name", f => f.Provider.ShortName)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_display_name}", "Display Name", f => f.Provider.DisplayName)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_commercial_name}", "Commercial Name", f => f.Provider.CommercialName)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_provider_description}", "Provider Description", f => f.Provider.Description)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_main_category}", "Main Category", f => f.Provider.MainCategory)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Number, "{res:fenladex_objects}", "Objects", f => f.Metadata.ObjectCount)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_documentation}", "Documentation", f => f.Provider.DocumentationURL ?? f.Provider.PlatformTechnicalDocumentationURL)

                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Heading, "{res:fenladex_database}", "Database")
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_provider_database_version}", "Database Version", f => f.DatabaseVersion)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_provider_database_version_number}", "Database Version Number", f => f.DatabaseVersionNumber)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_provider_database_service_tier}", "Database Service Tier", f => f.Provider.DatabaseServiceTier)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_provider_database_pricing_tier}", "Database Pricing Tier", f => f.Provider.DatabasePricingTier)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_provider_database_pool_description}", "Database Pool Description", f => f.Provider.DatabasePoolDescription)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_ui_language_code}", "User Interface Language Code", f => f.UiLanguageCode)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Number, "{res:fenladex_session_time_utc_offset_seconds}", "Session Time UTC Offset (s)", f => f.SessionTimeUtcOffsetSeconds)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Boolean, "{res:fenladex_supports_native_sql}", "Supports Native SQL", f => f.Provider.SupportsNativeSql)

                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Heading, "{res:fenladex_partitions}", "Partitions", null, f => f.Provider.SupportsPartitions)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Number, "{res:fenladex_partitions_count}", "Number of Partitions", f => f.PartitionCount, f => f.Provider.SupportsPartitions)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Number, "{res:fenladex_selected_partitions_count}", "Number of Selected Partitions", f => f.SelectedPartitionCount, f => f.Provider.SupportsPartitions)

                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Heading, "{res:fenladex_user}", "User")
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_log_on_code}", "User Log On Code", f => f.UserInformation?.LogOnCode)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_id}", "User ID", f => f.UserInformation?.Id)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_name}", "User Name", f => f.UserInformation?.FullName)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_first_name}", "User First Name", f => f.UserInformation?.FirstName)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_middle_name}", "User Middle Name", f => f.UserInformation?.MiddleName)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_last_name}", "User Last Name", f => f.UserInformation?.LastName)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_name_and_company}", "User Name and Company", f => f.UserInformation?.FullNameAndCompany)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_title}", "User Title", f => f.UserInformation?.Title)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_gender}", "User Gender", f => f.UserInformation?.Gender)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_nationality}", "User Nationality", f => f.UserInformation?.Nationality)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_language}", "User Language", f => f.UserInformation?.Language)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_language_code}", "User Language Code", f => f.UserLanguageCode)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_email_address}", "User Email Address", f => f.UserInformation?.EmailAddress)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_phone_number}", "User Phone Number", f => f.UserInformation?.PhoneNumber)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_mobile_number}", "User Mobile Number", f => f.UserInformation?.MobileNumber)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_website}", "User Website", f => f.UserInformation?.WebSite)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_linked_in_account}", "User LinkedIn Account", f => f.UserInformation?.LinkedIn)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_skype_account}", "User Skype Account", f => f.UserInformation?.Skype)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_twitter_account}", "User Twitter Account", f => f.UserInformation?.Twitter)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.MomentUtc, "{res:fenladex_user_last_logon}", "User Last Log On", f => f.UserInformation?.LastLogonUtc)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_picture_url}", "User Picture URL", f => f.UserInformation?.PictureUrl)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_picture_mime_type}", "User Picture MIME Type", f => f.UserInformation?.PictureMimeType)

                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Heading, "{res:fenladex_data_owner}", "Data Owner", null, f => f.HasOwner)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_subscription_owner_id}", "Subscription Owner ID", f => f.Provider.SubscriptionOwnerId, f => f.HasOwner)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_owner_company_code}", "Owner Company Code", f => f.OwnerPartition?.OwnerCompanyCode, f => f.HasOwner)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_owner_company_name}", "Owner Company Name", f => f.OwnerPartition?.OwnerCompanyName, f => f.HasOwner)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_owner_company_id}", "Owner Company ID", f => f.OwnerPartition?.OwnerCompanyId, f => f.HasOwner)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_owner_company_guid}", "Owner Company GUID", f => f.OwnerPartition?.OwnerCompanyGuid, f => f.HasOwner)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_owner_company_legal_form}", "Owner Company Legal Form", f => f.OwnerPartition?.OwnerCompanyLegalForm, f => f.HasOwner)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_owner_company_email_address}", "Owner Company Email Address", f => f.OwnerPartition?.OwnerCompanyEmailAddress, f => f.HasOwner)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_owner_company_phone}", "Owner Company Phone", f => f.OwnerPartition?.OwnerCompanyPhone, f => f.HasOwner)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_owner_company_website}", "Owner Company Website", f => f.OwnerPartition?.OwnerCompanyWebSite, f => f.HasOwner)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_owner_company_address_line_1}", "Owner Company Address Line 1", f => f.OwnerPartition?.OwnerCompanyAddressLine1, f => f.HasOwner)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_owner_company_address_line_2}", "Owner Company Address Line 2", f => f.OwnerPartition?.OwnerCompanyAddressLine2, f => f.HasOwner)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_owner_company_address_line_3}", "Owner Company Address Line 3", f => f.OwnerPartition?.OwnerCompanyAddressLine3, f => f.HasOwner)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_owner_company_zip_code}", "Owner Company Postal Code", f => f.OwnerPartition?.OwnerCompanyPostalCode, f => f.HasOwner)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_owner_company_city}", "Owner Company City", f => f.OwnerPartition?.OwnerCompanyCity, f => f.HasOwner)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_owner_company_country}", "Owner Company Country", f => f.OwnerPartition?.OwnerCompanyCountry, f => f.HasOwner)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_owner_company_coc_number}", "Owner Company CoC Number", f => f.OwnerPartition?.OwnerCompanyCocNumber, f => f.HasOwner)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_owner_company_vat_number}", "Owner Company VAT Number", f => f.OwnerPartition?.OwnerCompanyVatNumber, f => f.HasOwner)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_owner_company_sbi_code}", "Owner Company SBI Code", f => f.OwnerPartition?.OwnerCompanySbiCode, f => f.HasOwner)

                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Heading, "{res:fenladex_company}", "Company", null, null, true)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_company_id}", "Company ID", f => f.UserInformation?.CompanyId)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_company_name}", "Company Name", f => f.UserInformation?.CompanyName)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_company_tradenames}", "Company Tradenames", f => f.UserInformation?.CompanyTradenames)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_company_legal_structure}", "Company Legal Structure", f => f.UserInformation?.CompanyLegalForm)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.MomentUtc, "{res:fenladex_user_company_date_established}", "Company Date Established", f => f.UserInformation?.CompanyDateEstablished)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Number, "{res:fenladex_user_company_employees}", "Company Employees", f => f.UserInformation?.CompanyFullTimeEmployees)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_company_email_address}", "Company Email Address", f => f.UserInformation?.CompanyEmailAddress)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_company_phone}", "Company Phone", f => f.UserInformation?.CompanyPhone)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_company_web_site}", "Company Web Site", f => f.UserInformation?.CompanyWebSite)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_company_address_line_1}", "Company Address Line 1", f => f.UserInformation?.CompanyAddressLine1)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_company_address_line_2}", "Company Address Line 2", f => f.UserInformation?.CompanyAddressLine2)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_company_zip_code}", "Company Postal Code", f => f.UserInformation?.CompanyPostalCode)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_company_city}", "Company City", f => f.UserInformation?.CompanyCity)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_company_state}", "Company State", f => f.UserInformation?.CompanyState)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_company_country}", "Company Country", f => f.UserInformation?.CompanyCountry)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_company_currency_code}", "Company Currency Code", f => f.UserInformation?.CompanyCurrencyCode)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_company_coc_number}", "Company CoC Number", f => f.UserInformation?.CompanyCoCNumber)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_company_vat_number}", "Company VAT Number", f => f.UserInformation?.CompanyVatNumber)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_company_rsin_number}", "Company RSIN Number", f => f.UserInformation?.CompanyRsinNumber)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_company_siret_number}", "Company SIRET Number", f => f.UserInformation?.CompanySiretNumber)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_company_wage_tax_number}", "Company Wage Tax Number", f => f.UserInformation?.CompanyWageTaxNumber)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_company_gln_number}", "Company GLN Number", f => f.UserInformation?.CompanyGlnNumber)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_company_iban}", "Company IBAN", f => f.UserInformation?.CompanyIban)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_company_bic}", "Company BIC", f => f.UserInformation?.CompanyBic)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Text, "{res:fenladex_user_company_paypal_identifier}", "Company PayPal Identifier", f => f.UserInformation?.CompanyPaypalIdentifier)

                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Heading, "{res:fenladex_rate_limits}", "Rate Limits")
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Number, "{res:fenladex_consumption_last_call}", "Consumption Last Call", f => f.RateLimitInfo?.ConsumptionLastCall)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Number, "{res:fenladex_secondly_limit}", "Secondly Limit", f => f.RateLimitInfo?.SecondlyLimit)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Number, "{res:fenladex_secondly_remaining}", "Secondly Remaining", f => f.RateLimitInfo?.SecondlyLastRemaining)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.MomentUtc, "{res:fenladex_secondly_reset_date_utc}", "Secondly Reset Date", f => f.RateLimitInfo?.SecondlyResetDateUtc)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Number, "{res:fenladex_minutely_limit}", "Minutely Limit", f => f.RateLimitInfo?.MinutelyLimit)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Number, "{res:fenladex_minutely_remaining}", "Minutely Remaining", f => f.RateLimitInfo?.MinutelyLastRemaining)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.MomentUtc, "{res:fenladex_minutely_reset_date_utc}", "Minutely Reset Date", f => f.RateLimitInfo?.MinutelyResetDateUtc)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Number, "{res:fenladex_hourly_limit}", "Hourly Limit", f => f.RateLimitInfo?.HourlyLimit)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Number, "{res:fenladex_hourly_remaining}", "Hourly Remaining", f => f.RateLimitInfo?.HourlyLastRemaining)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.MomentUtc, "{res:fenladex_hourly_reset_date_utc}", "Hourly Reset Date", f => f.RateLimitInfo?.HourlyResetDateUtc)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Number, "{res:fenladex_daily_limit}", "Daily Limit", f => f.RateLimitInfo?.DailyLimit)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Number, "{res:fenladex_daily_used}", "Daily Used", f => (f.RateLimitInfo?.DailyLimit) - (f.RateLimitInfo?.DailyLastRemaining))
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.Number, "{res:fenladex_daily_remaining}", "Daily Remaining", f => f.RateLimitInfo?.DailyLastRemaining)
                                                                                     , new DataContainerProperty(DataContainerPropertyKind.MomentUtc, "{res:fenladex_daily_reset_date_utc}", "Daily Reset Date", f => f.RateLimitInfo?.DailyResetDateUtc)
                                                                                 };

        /// <summary>
        /// The display order of <paramref name="labels"/>: original order, except that the
        /// property block following a property with
        /// <see cref="DataContainerProperty.SortsRowsByLabel"/> up to the next section heading
        /// is sorted alphabetically (case-insensitive).
        /// </summary>
        public static int[] GetDisplayOrder(string[] labels)
        {
            // Collects property indexes in display order. The result is a permutation of
            // 0..Count-1, because each index is added exactly once, either by the loop itself or
            // inside one sorted block. That is why the table size is used as the capacity.
            List<int> columnIndexes = new List<int>(Properties.Count);

            // The body advances i itself whenever it consumes a sorted block. Indexes inside such
            // a block never reach the top of the loop and are never checked for the flag
            // themselves.
            for (int i = 0; i < Properties.Count; i++)
            {
                // The current property always keeps its own position, including a property that
                // triggers sorting. Only the rows after it are reordered.
                columnIndexes.Add(i);

                // A property without the flag adds nothing beyond its own index, so unflagged
                // stretches of the table come out in table order.
                if (!Properties[i].SortsRowsByLabel)
                {
                    // Moves to the next property. Nothing else needs to happen for an unflagged
                    // property.
                    continue;
                }

                // The block starts at the property right after the flagged one. If the flagged
                // property is the last entry, blockStart equals Count and the block is empty.
                int blockStart = i + 1;
                // The block ends before the next Heading, or at the end of the table. If a heading
                // directly follows the flagged property, blockEnd stays at blockStart and no rows
                // are sorted.
                int blockEnd   = blockStart;

                // The scan stops at the first Heading, so sorting never crosses into another
                // section and headings never move. The bounds check comes first so the loop does
                // not read past the table when no further heading exists.
                while (blockEnd < Properties.Count && Properties[blockEnd].Kind != DataContainerPropertyKind.Heading)
                {
                    // Widens the block by one non-heading property.
                    blockEnd++;
                }

                // Sorts the block's indexes by labels[index]. The caller's labels must therefore
                // line up with Properties index for index, and must have an entry for every index
                // in a sorted block; labels outside sorted blocks are never read. The comparison
                // uses the current culture and ignores case, so the order can depend on the thread
                // culture. OrderBy is stable, so labels that are equal apart from case keep table
                // order. Example: labels "city", "Bank", "Apple" at indexes 6, 7, 8 are added as
                // 8, 7, 6.
                columnIndexes.AddRange(Enumerable.Range(blockStart, blockEnd - blockStart).OrderBy(index => labels[index], StringComparer.CurrentCultureIgnoreCase));

                // Skips past the consumed block. After the loop's increment, i lands on blockEnd,
                // which is either the next heading (added and checked as usual) or Count, which
                // ends the loop. Example: a flagged property at 5 with the next heading at 9 adds
                // 6..8 sorted, sets i to 8, and the next pass handles 9.
                i = blockEnd - 1;
            }

            // The array holds property indexes, not labels, so callers use it to reorder their own
            // per-property data.
            return columnIndexes.ToArray();
        }

        /// <summary>
        /// Gathers the facts for one provider, so that the provider calls are performed only once
        /// for both consumers.
        /// </summary>
        public static DataContainerFacts GatherFacts(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, IDataProvider provider, bool isDefault)
        {
            // The facts object holds the provider and the metadata, so the accessors in Properties
            // can read f.Provider and f.Metadata directly. Only the values below are fetched here.
            DataContainerFacts facts = new DataContainerFacts(provider, dataContainerMetadata);

            // Whether this container is the default is decided by the caller and only stored here.
            facts.IsDefault                  = isDefault;
            // User information is fetched once and reused both for UserLanguageCode below and by
            // every user and company accessor. It may be null; those accessors cope with that
            // through ?.
            facts.UserInformation            = provider.GetUserInformation(owner, executionOptions);
            // Each provider call in this method runs once per gathering. Every consumer of the
            // facts then reads the same stored values rather than calling the provider again.
            facts.DatabaseVersion            = provider.GetDatabaseVersion(owner, executionOptions);
            facts.DatabaseVersionNumber      = provider.GetDatabaseVersionNumber(owner, executionOptions);
            // UiLanguageCode comes from the provider's GetUserLanguageCode. UserLanguageCode comes
            // from the user information's Language. They are kept as two separate facts, each
            // shown in its own row.
            facts.UiLanguageCode             = provider.GetUserLanguageCode(owner, executionOptions);
            // Null whenever the provider returned no user information, so the User Language Code
            // row is then empty.
            facts.UserLanguageCode           = facts.UserInformation?.Language;
            // Stored as returned. The Session Time UTC Offset row shows this number of seconds.
            facts.SessionTimeUtcOffsetSeconds = provider.GetSessionTimeUtcOffsetSeconds(owner, executionOptions);

            (ActionResultStatus resultStatus, PartitionInfo partitionInfo) = provider.GetPartitionsCached(owner, executionOptions, null, false, false);

            // The partition counts are assigned only when the call succeeded and returned
            // partition info. Otherwise they keep whatever values the facts object was constructed
            // with.
            if (resultStatus.IsSuccessState() && partitionInfo != null)
            {
                // Partitions is read through its Count property.
                facts.PartitionCount        = partitionInfo.Partitions.Count;
                // SelectedPartitions is counted with LINQ Count(), which enumerates the sequence
                // when it exposes no count of its own.
                facts.SelectedPartitionCount = partitionInfo.SelectedPartitions.Count();
            }

            // Rate limit info is gathered even when the partition call failed. partitionInfo is
            // passed as is, including null.
            facts.RateLimitInfo   = DataDictionaryProvider.GetRateLimitInfoOfDataContainer(provider, partitionInfo);
            // The owner partition is looked up even without partition info. In that case only the
            // provider's default partition can supply it.
            facts.OwnerPartition  = GetOwnerPartition(provider, partitionInfo);

            // The filled facts are returned to the caller for use by the consumers of this table.
            return facts;
        }

        /// <summary>
        /// The partition which describes the owner of the data in this data container: the
        /// default partition for rate limits if it has owner data, otherwise the first
        /// partition with owner data.
        /// </summary>
        private static Partition GetOwnerPartition(IDataProvider provider, PartitionInfo partitions)
        {
            // The provider's default partition for rate limits is checked first. If it has owner
            // data, it wins over any partition in the list, even one that comes earlier.
            Partition defaultPartition = provider.DefaultPartitionForRateLimits;

            // Uses the same owner test as the list scan, so a null default partition simply falls
            // through to the list.
            if (HasOwner(defaultPartition))
            {
                return defaultPartition;
            }

            // Without partition info or without a partition list there is nothing more to search,
            // so no owner partition is found.
            if (partitions?.Partitions == null)
            {
                // The owner accessors then read OwnerPartition?. fields and yield null.
                return null;
            }

            // Locks the list object while enumerating it. This only keeps out other code that
            // locks the same object; returning from inside the lock still releases it.
            lock (partitions.Partitions)
            {
                // Partitions are checked in list order, so the first one with owner data is
                // chosen.
                foreach (Partition partition in partitions.Partitions)
                {
                    // Applies the same test used for the default partition.
                    if (HasOwner(partition))
                    {
                        // Returning ends the scan at the first match; later partitions with owner
                        // data are ignored.
                        return partition;
                    }
                }
            }

            // No partition has an owner company code or name, so the owner fields stay null.
            return null;
        }

        /// <summary>
        /// Decides whether a partition carries owner data. Both the default partition and every
        /// listed partition are judged by this test.
        /// </summary>
        private static bool HasOwner(Partition partition)
        {
            // Null counts as no owner. Otherwise either a non-empty code or a non-empty name is
            // enough: code "" with name "A" passes, while both null or empty fail. Whitespace-only
            // text counts as present, since only null and empty are rejected.
            return partition != null && (!string.IsNullOrEmpty(partition.OwnerCompanyCode) || !string.IsNullOrEmpty(partition.OwnerCompanyName));
        }
    }
}
