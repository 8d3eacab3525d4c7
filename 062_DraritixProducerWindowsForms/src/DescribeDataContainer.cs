/*
 * Shows a two-column, read-only table that describes one data container: its provider, database,
 * partitions, signed-in user, data owner, company and rate limits. The static Nodes array defines
 * every row, in order. The constructor builds one label control, and for non-header rows one value
 * control, per node. SetDataSource clears the values and then gathers a FactsNode snapshot on a
 * background task. It marshals that snapshot back to the UI thread, where FillControls uses each
 * node's IsRelevant and Read delegates to show, hide and fill rows. The control and value arrays
 * are indexed by position in Nodes, not by on-screen row, so filling does not depend on the sorted
 * display order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Utility;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Presents information about a data container.
    /// </summary>
    public class DescribeDataContainer
        : AdvancedControl
        , IDocument
    {
        /// <summary>
        /// Row kinds; the kind picks the value control built in CreatePropertyControls and the text
        /// formatting applied in SetValue.
        /// </summary>
        private enum DescribeNodeKind
        {
            /// <summary>
            /// Bold section title spanning both columns, with no value control.
            /// </summary>
            HEADER,
            /// <summary>
            /// Plain text value, passed through LanguageUtil.ProcessControlParameters before
            /// display.
            /// </summary>
            TEXTBOX,
            /// <summary>
            /// Shown as a checkbox that is checked only when the value read is a boxed true.
            /// </summary>
            BOOL,
            /// <summary>
            /// Shown with thousands separators and no decimals in the current culture.
            /// </summary>
            NUMBER,
            /// <summary>
            /// Shown only when the value is a DateTime, formatted with a fixed invariant pattern
            /// and a " UTC" suffix.
            /// </summary>
            DATE_TIME
        }

        /// <summary>
        /// Immutable descriptor for one table row: what to show as the label, how to read its value
        /// from a FactsNode, and when the row applies.
        /// </summary>
        private sealed class DescribeNode
        {
            /// <summary>
            /// sortSection only has an effect on header nodes, where BuildDisplayOrder uses it to
            /// sort the rows that follow the header.
            /// </summary>
            public DescribeNode(
                DescribeNodeKind kind,
                string label,
                string accessibleName,
                Func<FactsNode, object> read,
                Func<FactsNode, bool> isRelevant,
                bool sortSection = false)
            {
                Kind = kind;
                Label = label;
                AccessibleName = accessibleName;
                // Null for headers; FillControls then writes null, which SetValue ignores because
                // headers have no value control.
                Read = read;
                // Null means the row is always visible; otherwise the delegate decides per
                // snapshot, for example hiding the partition rows when the provider does not
                // support partitions.
                IsRelevant = isRelevant;
                SortSection = sortSection;
            }

            public DescribeNodeKind Kind { get; }

            public string Label { get; }

            public string AccessibleName { get; }

            public Func<FactsNode, object> Read { get; }

            public Func<FactsNode, bool> IsRelevant { get; }

            public bool SortSection { get; }
        }

        /// <summary>
        /// Snapshot of everything the Read delegates need, built once per SetDataSource call on a
        /// background thread so the UI thread never calls the provider.
        /// </summary>
        private sealed class FactsNode
        {
            public FactsNode(IDataProvider provider, DataContainerMetadata dataContainer)
            {
                Provider = provider;
                DataContainer = dataContainer;
            }

            public IDataProvider Provider { get; }

            public DataContainerMetadata DataContainer { get; }

            public bool IsDefault { get; set; }

            public UserInformation User { get; set; }

            /// <summary>
            /// Null when partition information could not be fetched successfully; the NUMBER row
            /// then shows blank text.
            /// </summary>
            public int? PartitionCount { get; set; }

            public int? PartitionsSelectedCount { get; set; }

            public RateLimitInfo RateLimitInfo { get; set; }

            /// <summary>
            /// Partition chosen by DeterminePartitionWithOwner; null when no partition carries an
            /// owner code or name.
            /// </summary>
            public Partition PartitionWithOwner { get; set; }

            /// <summary>
            /// True when an owner partition was found or the provider reports a non-empty
            /// subscription owner ID; this drives the visibility of the whole Data Owner section.
            /// </summary>
            public bool IsSubscriptionOwner
            {
                get { return PartitionWithOwner != null || !string.IsNullOrEmpty(Provider.SubscriptionOwnerId); }
            }

            public string DatabaseVersion { get; set; }

            public string DatabaseVersionNumber { get; set; }

            public string UiLanguageCode { get; set; }

            public string UserLanguageCode { get; set; }

            public int SessionTimeUtcOffsetSeconds { get; set; }
        }

        /// <summary>
        /// Created lazily in OnHandleCreated and attached or detached with each handle creation and
        /// destruction.
        /// </summary>
        private MouseWheelRouter _mouseWheelRouter;
        /// <summary>
        /// Most recent snapshot; written by the background task and read by OnHandleCreated so
        /// results that arrive before the handle exists are still shown.
        /// </summary>
        private FactsNode _factsNode;
        /// <summary>
        /// Indexed by position in Nodes; every entry is set in CreatePropertyControls.
        /// </summary>
        private Control[] _labelControls;
        /// <summary>
        /// Indexed by position in Nodes; header entries stay null, and SetValue and
        /// SetNodeVisibility skip those nulls.
        /// </summary>
        private Control[] _valueControls;
        /// <summary>
        /// Latest metadata passed to SetDataSource; the UI callback compares against it by
        /// reference to drop results of an older request.
        /// </summary>
        private DataContainerMetadata _dataContainerMetadata;
        /// <summary>
        /// Cancels the fetch of the previous request; replaced on each SetDataSource call and
        /// cancelled on disposal.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        private IDocumentManager _documentManager;
        private TableLayoutPanel _propertiesLayoutPanel;

        /// <summary>
        /// Row definitions in default display order. A header starts a section that runs until the
        /// next header, and the array index of each entry is the key into _labelControls and
        /// _valueControls. Labels are resource placeholders resolved by LanguageUtil together with
        /// the English AccessibleName. The Daily Used row subtracts two nullable values with lifted
        /// operators, so it is null unless both DailyLimit and DailyLastRemaining are present; for
        /// example, a limit of 5000 and 1200 remaining gives 3800.
        /// </summary>
        private static readonly DescribeNode[] Nodes = new[]
            {
                new DescribeNode(DescribeNodeKind.HEADER, "{res:fenladex_data_container}", "Data Container", null, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_alias}", "Alias", c => c.Provider.DataContainerAlias, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_id}", "ID", c => c.Provider.DataContainerId, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_provider_instance_uid}", "Provider Instance UID", c => c.Provider.ObjectId, null),
                new DescribeNode(DescribeNodeKind.BOOL, "{res:fenladex_is_default}", "Default", c => c.IsDefault, null),
                new DescribeNode(DescribeNodeKind.BOOL, "{res:fenladex_is_service_provider}", "Service Provider", c => c.Provider.IsServiceProvider, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_provider_name}", "Provider Name", c => c.Provider.Name, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_provider_short_name}", "Provider Short Name", c => c.Provider.ShortName, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_display_name}", "Display Name", c => c.Provider.DisplayName, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_commercial_name}", "Commercial Name", c => c.Provider.CommercialName, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_provider_description}", "Provider Description", c => c.Provider.Description, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_main_category}", "Main Category", c => c.Provider.MainCategory, null),
                new DescribeNode(DescribeNodeKind.NUMBER, "{res:fenladex_objects}", "Objects", c => c.DataContainer.ObjectCount, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_documentation}", "Documentation", c => c.Provider.DocumentationURL ?? c.Provider.PlatformTechnicalDocumentationURL, null),
                new DescribeNode(DescribeNodeKind.HEADER, "{res:fenladex_database}", "Database", null, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_provider_database_version}", "Database Version", c => c.DatabaseVersion, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_provider_database_version_number}", "Database Version Number", c => c.DatabaseVersionNumber, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_provider_database_service_tier}", "Database Service Tier", c => c.Provider.DatabaseServiceTier, null), 
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_provider_database_pricing_tier}", "Database Pricing Tier", c => c.Provider.DatabasePricingTier, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_provider_database_pool_description}", "Database Pool Description", c => c.Provider.DatabasePoolDescription, null),
               
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_ui_language_code}", "User Interface Language Code", c => c.UiLanguageCode, null),

                new DescribeNode(DescribeNodeKind.NUMBER, "{res:fenladex_session_time_utc_offset_seconds}", "Session Time UTC Offset (s)", c => c.SessionTimeUtcOffsetSeconds, null),

                new DescribeNode(DescribeNodeKind.BOOL, "{res:fenladex_supports_native_sql}", "Supports Native SQL", c => c.Provider.SupportsNativeSql, null),
                new DescribeNode(DescribeNodeKind.HEADER, "{res:fenladex_partitions}", "Partitions", null, c => c.Provider.SupportsPartitions),
                new DescribeNode(DescribeNodeKind.NUMBER, "{res:fenladex_partitions_count}", "Number of Partitions", c => c.PartitionCount, c => c.Provider.SupportsPartitions),
                new DescribeNode(DescribeNodeKind.NUMBER, "{res:fenladex_selected_partitions_count}", "Number of Selected Partitions", c => c.PartitionsSelectedCount, c => c.Provider.SupportsPartitions),

                new DescribeNode(DescribeNodeKind.HEADER, "{res:fenladex_user}", "User", null, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_log_on_code}", "User Log On Code", c => c.User?.LogOnCode, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_id}", "User ID", c => c.User?.Id, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_name}", "User Name", c => c.User?.FullName, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_first_name}", "User First Name", c => c.User?.FirstName, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_middle_name}", "User Middle Name", c => c.User?.MiddleName, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_last_name}", "User Last Name", c => c.User?.LastName, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_name_and_company}", "User Name and Company", c => c.User?.FullNameAndCompany, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_title}", "User Title", c => c.User?.Title, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_gender}", "User Gender", c => c.User?.Gender, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_nationality}", "User Nationality", c => c.User?.Nationality, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_language}", "User Language", c => c.User?.Language, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_language_code}", "User Language Code", c => c.UserLanguageCode, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_email_address}", "User Email Address", c => c.User?.EmailAddress, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_phone_number}", "User Phone Number", c => c.User?.PhoneNumber, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_mobile_number}", "User Mobile Number", c => c.User?.MobileNumber, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_website}", "User Website", c => c.User?.WebSite, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_linked_in_account}", "User LinkedIn Account", c => c.User?.LinkedIn, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_skype_account}", "User Skype Account", c => c.User?.Skype, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_twitter_account}", "User Twitter Account", c => c.User?.Twitter, null),
                new DescribeNode(DescribeNodeKind.DATE_TIME, "{res:fenladex_user_last_logon}", "User Last Log On", c => c.User?.LastLogonUtc, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_picture_url}", "User Picture URL", c => c.User?.PictureUrl, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_picture_mime_type}", "User Picture MIME Type", c => c.User?.PictureMimeType, null),

                new DescribeNode(DescribeNodeKind.HEADER, "{res:fenladex_data_owner}", "Data Owner", null, c => c.IsSubscriptionOwner),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_subscription_owner_id}", "Subscription Owner ID", c => c.Provider.SubscriptionOwnerId, c => c.IsSubscriptionOwner),

                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_owner_company_code}", "Owner Company Code", c => c.PartitionWithOwner?.OwnerCompanyCode, c => c.IsSubscriptionOwner),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_owner_company_name}", "Owner Company Name", c => c.PartitionWithOwner?.OwnerCompanyName, c => c.IsSubscriptionOwner),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_owner_company_id}", "Owner Company ID", c => c.PartitionWithOwner?.OwnerCompanyId, c => c.IsSubscriptionOwner),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_owner_company_guid}", "Owner Company GUID", c => c.PartitionWithOwner?.OwnerCompanyGuid, c => c.IsSubscriptionOwner),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_owner_company_legal_form}", "Owner Company Legal Form", c => c.PartitionWithOwner?.OwnerCompanyLegalForm, c => c.IsSubscriptionOwner),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_owner_company_email_address}", "Owner Company Email Address", c => c.PartitionWithOwner?.OwnerCompanyEmailAddress, c => c.IsSubscriptionOwner),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_owner_company_phone}", "Owner Company Phone", c => c.PartitionWithOwner?.OwnerCompanyPhone, c => c.IsSubscriptionOwner),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_owner_company_website}", "Owner Company Website", c => c.PartitionWithOwner?.OwnerCompanyWebSite, c => c.IsSubscriptionOwner),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_owner_company_address_line_1}", "Owner Company Address Line 1", c => c.PartitionWithOwner?.OwnerCompanyAddressLine1, c => c.IsSubscriptionOwner),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_owner_company_address_line_2}", "Owner Company Address Line 2", c => c.PartitionWithOwner?.OwnerCompanyAddressLine2, c => c.IsSubscriptionOwner),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_owner_company_address_line_3}", "Owner Company Address Line 3", c => c.PartitionWithOwner?.OwnerCompanyAddressLine3, c => c.IsSubscriptionOwner),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_owner_company_zip_code}", "Owner Company Postal Code", c => c.PartitionWithOwner?.OwnerCompanyPostalCode, c => c.IsSubscriptionOwner),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_owner_company_city}", "Owner Company City", c => c.PartitionWithOwner?.OwnerCompanyCity, c => c.IsSubscriptionOwner),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_owner_company_country}", "Owner Company Country", c => c.PartitionWithOwner?.OwnerCompanyCountry, c => c.IsSubscriptionOwner),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_owner_company_coc_number}", "Owner Company CoC Number", c => c.PartitionWithOwner?.OwnerCompanyCocNumber, c => c.IsSubscriptionOwner),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_owner_company_vat_number}", "Owner Company VAT Number", c => c.PartitionWithOwner?.OwnerCompanyVatNumber, c => c.IsSubscriptionOwner),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_owner_company_sbi_code}", "Owner Company SBI Code", c => c.PartitionWithOwner?.OwnerCompanySbiCode, c => c.IsSubscriptionOwner),

                new DescribeNode(DescribeNodeKind.HEADER, "{res:fenladex_company}", "Company", null, null, true),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_company_id}", "Company ID", c => c.User?.CompanyId, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_company_name}", "Company Name", c => c.User?.CompanyName, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_company_tradenames}", "Company Tradenames", c => c.User?.CompanyTradenames, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_company_legal_structure}", "Company Legal Structure", c => c.User?.CompanyLegalForm, null),
                new DescribeNode(DescribeNodeKind.DATE_TIME, "{res:fenladex_user_company_date_established}", "Company Date Established", c => c.User?.CompanyDateEstablished, null),
                new DescribeNode(DescribeNodeKind.NUMBER, "{res:fenladex_user_company_employees}", "Company Employees", c => c.User?.CompanyFullTimeEmployees, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_company_email_address}", "Company Email Address", c => c.User?.CompanyEmailAddress, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_company_phone}", "Company Phone", c => c.User?.CompanyPhone, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_company_web_site}", "Company Web Site", c => c.User?.CompanyWebSite, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_company_address_line_1}", "Company Address Line 1", c => c.User?.CompanyAddressLine1, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_company_address_line_2}", "Company Address Line 2", c => c.User?.CompanyAddressLine2, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_company_zip_code}", "Company Postal Code", c => c.User?.CompanyPostalCode, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_company_city}", "Company City", c => c.User?.CompanyCity, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_company_state}", "Company State", c => c.User?.CompanyState, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_company_country}", "Company Country", c => c.User?.CompanyCountry, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_company_currency_code}", "Company Currency Code", c => c.User?.CompanyCurrencyCode, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_company_coc_number}", "Company CoC Number", c => c.User?.CompanyCoCNumber, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_company_vat_number}", "Company VAT Number", c => c.User?.CompanyVatNumber, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_company_rsin_number}", "Company RSIN Number", c => c.User?.CompanyRsinNumber, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_company_siret_number}", "Company SIRET Number", c => c.User?.CompanySiretNumber, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_company_wage_tax_number}", "Company Wage Tax Number", c => c.User?.CompanyWageTaxNumber, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_company_gln_number}", "Company GLN Number", c => c.User?.CompanyGlnNumber, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_company_iban}", "Company IBAN", c => c.User?.CompanyIban, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_company_bic}", "Company BIC", c => c.User?.CompanyBic, null),
                new DescribeNode(DescribeNodeKind.TEXTBOX, "{res:fenladex_user_company_paypal_identifier}", "Company PayPal Identifier", c => c.User?.CompanyPaypalIdentifier, null),

                new DescribeNode(DescribeNodeKind.HEADER, "{res:fenladex_rate_limits}", "Rate Limits", null, null),
                new DescribeNode(DescribeNodeKind.NUMBER, "{res:fenladex_consumption_last_call}", "Consumption Last Call", c => c.RateLimitInfo?.ConsumptionLastCall, null),
                new DescribeNode(DescribeNodeKind.NUMBER, "{res:fenladex_secondly_limit}", "Secondly Limit", c => c.RateLimitInfo?.SecondlyLimit, null),
                new DescribeNode(DescribeNodeKind.NUMBER, "{res:fenladex_secondly_remaining}", "Secondly Remaining", c => c.RateLimitInfo?.SecondlyLastRemaining, null),
                new DescribeNode(DescribeNodeKind.DATE_TIME, "{res:fenladex_secondly_reset_date_utc}", "Secondly Reset Date", c => c.RateLimitInfo?.SecondlyResetDateUtc, null),
                new DescribeNode(DescribeNodeKind.NUMBER, "{res:fenladex_minutely_limit}", "Minutely Limit", c => c.RateLimitInfo?.MinutelyLimit, null),
                new DescribeNode(DescribeNodeKind.NUMBER, "{res:fenladex_minutely_remaining}", "Minutely Remaining", c => c.RateLimitInfo?.MinutelyLastRemaining, null),
                new DescribeNode(DescribeNodeKind.DATE_TIME, "{res:fenladex_minutely_reset_date_utc}", "Minutely Reset Date", c => c.RateLimitInfo?.MinutelyResetDateUtc, null),
                new DescribeNode(DescribeNodeKind.NUMBER, "{res:fenladex_hourly_limit}", "Hourly Limit", c => c.RateLimitInfo?.HourlyLimit, null),
                new DescribeNode(DescribeNodeKind.NUMBER, "{res:fenladex_hourly_remaining}", "Hourly Remaining", c => c.RateLimitInfo?.HourlyLastRemaining, null),
                new DescribeNode(DescribeNodeKind.DATE_TIME, "{res:fenladex_hourly_reset_date_utc}", "Hourly Reset Date", c => c.RateLimitInfo?.HourlyResetDateUtc, null),
                new DescribeNode(DescribeNodeKind.NUMBER, "{res:fenladex_daily_limit}", "Daily Limit", c => c.RateLimitInfo?.DailyLimit, null),
                new DescribeNode(DescribeNodeKind.NUMBER, "{res:fenladex_daily_used}", "Daily Used", c => c.RateLimitInfo?.DailyLimit - c.RateLimitInfo?.DailyLastRemaining, null),
                new DescribeNode(DescribeNodeKind.NUMBER, "{res:fenladex_daily_remaining}", "Daily Remaining", c => c.RateLimitInfo?.DailyLastRemaining, null),
                new DescribeNode(DescribeNodeKind.DATE_TIME, "{res:fenladex_daily_reset_date_utc}", "Daily Reset Date", c => c.RateLimitInfo?.DailyResetDateUtc, null),
            };
        /// <summary>
        /// Creates the data container description panel.
        /// </summary>
        public DescribeDataContainer()
        {
            // Must run first because it creates _propertiesLayoutPanel, which
            // CreatePropertyControls fills.
            InitializeComponent();
            CreatePropertyControls();
        }
        /// <summary>
        /// Builds the property table rows and caches associated controls.
        /// </summary>
        private void CreatePropertyControls()
        {
            // Layout is suspended so that adding hundreds of controls does not trigger a relayout
            // per control.
            _propertiesLayoutPanel.SuspendLayout();
            // One table row per node; the display order only permutes nodes, so the count stays
            // the same.
            _propertiesLayoutPanel.RowCount = Nodes.Length;
            _labelControls = new Control[Nodes.Length];
            _valueControls = new Control[Nodes.Length];

            // Labels are localized once up front because BuildDisplayOrder sorts by the localized
            // text, and the same text is reused for the label and the accessible name.
            string[] labels = new string[Nodes.Length];
            for (int i = 0; i < Nodes.Length; i++)
            {
                labels[i] = LanguageUtil.ProcessControlParameters(ownerClass, executionOptionsClass, Nodes[i].Label, Nodes[i].AccessibleName);
            }

            // Maps display row to node index, so displayIndex chooses the table row while
            // nodeIndex chooses the arrays and control names.
            int[] displayOrder = BuildDisplayOrder(labels);

            for (int displayIndex = 0; displayIndex < displayOrder.Length; displayIndex++)
            {
                int nodeIndex = displayOrder[displayIndex];
                DescribeNode node = Nodes[nodeIndex];
                string nodeLabel = labels[nodeIndex];

                AdvancedLabel label = new AdvancedLabel();
                label.AutoSize = true;
                label.Dock = DockStyle.Fill;
                // Named by node index rather than display row, so the names stay stable whatever
                // the sorted order is.
                label.Name = string.Format("label{0}", nodeIndex);
                label.Padding = new Padding(0, 5, 0, 5);
                label.Text = nodeLabel;

                if (node.Kind == DescribeNodeKind.HEADER)
                {
                    // Derives a bold variant of the label's current font, so header rows keep the
                    // inherited family and size.
                    label.Font = new Font(label.Font, FontStyle.Bold);

                    _propertiesLayoutPanel.Controls.Add(label, 0, displayIndex);
                    // The title spans both the label and value columns because headers have no
                    // value.
                    _propertiesLayoutPanel.SetColumnSpan(
                        label,
                        2);

                    _labelControls[nodeIndex] = label;
                    // The null entry is what makes SetValue and SetNodeVisibility treat this row
                    // as having no value control.
                    _valueControls[nodeIndex] = null;
                }
                else
                {
                    Control value;

                    if (node.Kind == DescribeNodeKind.BOOL)
                    {
                        // AutoCheck is off so a user click cannot change the state; only SetValue
                        // changes it.
                        value = new CheckBox
                            {
                                AutoCheck = false,
                                AutoSize = true,
                                UseVisualStyleBackColor = true
                            };
                    }
                    else
                    {
                        // Every non-BOOL kind, including NUMBER and DATE_TIME, uses a read-only
                        // text box; SetValue chooses the formatting by kind.
                        value = new AdvancedTextBoxReadOnly
                            {
                                AutoSize = true,
                                Dock = DockStyle.Fill,
                                Padding = new Padding(0, 5, 0, 5)
                            };
                    }

                    value.Name = string.Format("value{0}", nodeIndex);
                    // The value control announces the localized row label to accessibility
                    // clients.
                    value.AccessibleName = nodeLabel;

                    _propertiesLayoutPanel.Controls.Add(label, 0, displayIndex);
                    _propertiesLayoutPanel.Controls.Add(value, 1, displayIndex);

                    _labelControls[nodeIndex] = label;
                    _valueControls[nodeIndex] = value;
                }

                // RowStyle's default size type is AutoSize, so each row grows to fit its label or
                // value.
                _propertiesLayoutPanel.RowStyles.Add(new RowStyle());
            }

            // Layout is resumed without an immediate pass and then performed once explicitly,
            // after all rows exist.
            _propertiesLayoutPanel.ResumeLayout(false);
            _propertiesLayoutPanel.PerformLayout();
        }

        /// <summary>
        /// Builds the on-screen row order. For every node marked to sort its section, the rows
        /// following it (until the next header) are sorted alphabetically (case-insensitive, current culture).
        /// All other rows keep their order in <see cref="Nodes"/>.
        /// </summary>
        /// <param name="labels">Localized labels indexed by original node index.</param>
        /// <returns>Original node indexes in on-screen display order.</returns>
        private static int[] BuildDisplayOrder(string[] labels)
        {
            // Node indexes are appended in display order; each index appears exactly once, so the
            // result is a permutation of 0..Nodes.Length-1.
            List<int> order = new List<int>(Nodes.Length);

            for (int i = 0; i < Nodes.Length; i++)
            {
                order.Add(i);

                // Only header nodes marked SortSection trigger sorting; every other node is
                // emitted in array order.
                if (!Nodes[i].SortSection)
                    continue;

                // The section is the run of non-header nodes after this header; it ends at the
                // next header or at the end of the array.
                int sectionStart = i + 1;
                int sectionEnd = sectionStart;
                while (sectionEnd < Nodes.Length && Nodes[sectionEnd].Kind != DescribeNodeKind.HEADER)
                {
                    sectionEnd++;
                }

                // OrderBy is a stable sort, so rows with equal labels keep their array order. For
                // example, with nodes [H0 sort, "Zeta"1, "Alpha"2, H3], the result is [0, 2, 1,
                // 3]. An empty section gives a range of length zero and adds nothing.
                IEnumerable<int> sorted = Enumerable.Range(sectionStart, sectionEnd - sectionStart)
                    .OrderBy(
                        idx => labels[idx],
                        StringComparer.CurrentCultureIgnoreCase);

                order.AddRange(sorted);

                // Skips past the rows just added; the loop increment then lands on the next
                // header, or ends the loop at the array end.
                i = sectionEnd - 1;
            }

            return order.ToArray();
        }
        /// <summary>
        /// Binds the data container metadata and refreshes the detail list asynchronously.
        /// </summary>
        public void SetDataSource(
            DataContainerMetadata dataContainerMetadata)
        {
            // All failures are routed to the application error handler instead of propagating out
            // of this public entry point.
            try
            {
                _dataContainerMetadata = dataContainerMetadata;
                // The old snapshot is dropped so that a handle created before the new fetch
                // completes does not redisplay stale data.
                _factsNode = null;

                // Cancels any fetch still running for an earlier data source; its callbacks check
                // this token and do nothing.
                _cancellationTokenSource?.Cancel();
                _cancellationTokenSource?.Dispose();
                _cancellationTokenSource = null;

                // Blanks every value immediately so old values are not shown while loading. Row
                // visibility stays as the previous fill left it.
                RefreshValues();

                IDataProvider provider = dataContainerMetadata?.OriginatingProvider;

                // With no metadata or no originating provider, the panel stays cleared and no
                // background work starts.
                if (dataContainerMetadata == null || provider == null)
                    return;

                // Linked to the application shutdown token, so the fetch result is discarded
                // either on a newer request or on shutdown.
                _cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(BaseSystemHelper.ShutdownToken);

                CancellationToken cancellationToken = _cancellationTokenSource.Token;

                // Default-provider detection and the clone of execution options happen on the
                // calling thread; only the resulting values are captured by the task.
                bool isDefault = DataDictionaryProvider.IsDefaultProvider(DataContext.Current.GetConnectionManager(ownerClass, executionOptionsClass), provider);

                ExecutionOptions executionOptions = executionOptionsClass.Clone(ownerClass, executionOptionsClass, "SetDataSource");

                // Fire-and-forget: errors are handled inside the task, so the returned Task is
                // discarded. If the token is already cancelled, Task.Run does not start the
                // delegate.
                _ = Task.Run(() =>
                    {
                        try
                        {
                            // Every provider call happens here, off the UI thread.
                            FactsNode fetched = FetchFacts(
                                ownerClass,
                                executionOptions,
                                dataContainerMetadata,
                                provider,
                                isDefault);

                            // A cancelled request must not overwrite the snapshot of a newer one.
                            if (cancellationToken.IsCancellationRequested)
                                return;

                            // Cached before the handle check so OnHandleCreated can fill the
                            // controls later if the handle does not exist yet.
                            _factsNode = fetched;

                            if (!IsHandleCreated)
                                return;

                            // Control updates must run on the UI thread, so the fill is marshalled
                            // with BeginInvoke.
                            BeginInvoke((Action)(() =>
                                {
                                    try
                                    {
                                        // Checked again on the UI thread because a new
                                        // SetDataSource or disposal may have happened while the
                                        // callback was queued.
                                        if (cancellationToken.IsCancellationRequested)
                                            return;

                                        // Only fills when this request's metadata is still the one
                                        // bound to the control.
                                        if (!ReferenceEquals(_dataContainerMetadata, dataContainerMetadata))
                                            return;

                                        FillControls(fetched);
                                    }
                                    catch (Exception ex)
                                    {
                                        // Exceptions inside the UI callback are reported here,
                                        // because nothing awaits the task.
                                        ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptions, null, ex, false, null, true);
                                    }
                                }
                            ));
                        }
                        catch (Exception ex)
                        {
                            // Catches failures from the provider calls in FetchFacts.
                            ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptions, null, ex, false, null, true);
                        }
                    },
                    cancellationToken);
            }
            catch (Exception ex)
            {
                // Uses the control's own execution options, because the clone may not exist yet
                // when the failure happens.
                ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, ex, false, null, true);
            }
        }

        /// <summary>
        /// Snapshots all provider and data dictionary metadata needed to populate the UI.
        /// </summary>
        private static FactsNode FetchFacts(
            GlobalState globalState,
            ExecutionOptions executionOptions,
            DataContainerMetadata dataContainerMetadata,
            IDataProvider provider,
            bool isDefault)
        {
            // Each provider call runs in this order. A throw from any of them ends the fetch, and
            // SetDataSource's task reports it.
            FactsNode node = new FactsNode(provider, dataContainerMetadata)
            {
                IsDefault = isDefault,
                User = provider.GetUserInformation(globalState, executionOptions),
                DatabaseVersion = provider.GetDatabaseVersion(globalState, executionOptions),
                DatabaseVersionNumber = provider.GetDatabaseVersionNumber(globalState, executionOptions),
                UiLanguageCode = provider.GetUserLanguageCode(globalState, executionOptions),
                UserLanguageCode = null,
                SessionTimeUtcOffsetSeconds = provider.GetSessionTimeUtcOffsetSeconds(globalState, executionOptions),
            };

            // User language code is taken from the fetched user and stays null when no user
            // information was returned.
            node.UserLanguageCode = node.User?.Language;

            (ActionResultStatus partitionState, PartitionInfo partitionInfo) = provider.GetPartitionsCached(globalState, executionOptions, null, false, false);

            // Partition counts are set only on a successful result with data; otherwise both stay
            // null and show blank.
            if (partitionState.IsSuccessState() && partitionInfo != null)
            {
                node.PartitionCount = partitionInfo.Partitions.Count;
                node.PartitionsSelectedCount = partitionInfo.SelectedPartitions.Count();
            }

            // Called even when partition info is null or the call failed; the shown code does not
            // skip this call in either case.
            node.RateLimitInfo = DataDictionaryProvider.GetRateLimitInfoOfDataContainer(
                provider,
                partitionInfo);

            // Computed from the same partition snapshot used for the counts.
            node.PartitionWithOwner = DeterminePartitionWithOwner(provider, partitionInfo);

            return node;
        }
        /// <summary>
        /// Picks one partition that contains owner details, preferring the provider default partition.
        /// </summary>
        private static Partition DeterminePartitionWithOwner(IDataProvider provider, PartitionInfo partitionInfo)
        {
            // The provider's default partition takes precedence when it carries owner details.
            Partition defaultPartition = provider.DefaultPartitionForRateLimits;
            if (HasOwnerDetails(defaultPartition))
                return defaultPartition;

            // Without a partition list, only the default partition could have qualified, and it
            // did not.
            if (partitionInfo?.Partitions == null)
                return null;

            // Locks the partition collection while enumerating it, and returns the first partition
            // in enumeration order that qualifies.
            lock (partitionInfo.Partitions)
            {
                foreach (Partition partition in partitionInfo.Partitions)
                {
                    if (HasOwnerDetails(partition))
                        return partition;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns true when a partition carries enough owner information to be displayed.
        /// </summary>
        private static bool HasOwnerDetails(Partition partition)
        {
            // Either an owner company code or an owner company name is enough; other owner fields
            // may still be empty.
            return partition != null
                   && (!string.IsNullOrEmpty(partition.OwnerCompanyCode)
                       || !string.IsNullOrEmpty(partition.OwnerCompanyName));
        }
        /// <summary>
        /// Clears every value control before repopulating the panel.
        /// </summary>
        private void RefreshValues()
        {
            // Guards against calls made before CreatePropertyControls has built the arrays.
            if (_valueControls == null)
                return;

            for (int i = 0; i < _valueControls.Length; i++)
            {
                // Passing null unchecks checkboxes and blanks text for every kind; header rows are
                // skipped inside SetValue.
                SetValue(i, null);
            }
        }
        /// <summary>
        /// Applies snapshotted provider metadata to the already-created value controls.
        /// </summary>
        private void FillControls(FactsNode facts)
        {
            // Same guard as RefreshValues, for a fill that arrives before the controls exist.
            if (_valueControls == null)
                return;

            // Suspended so that toggling visibility on many rows causes one layout pass at
            // ResumeLayout(true).
            _propertiesLayoutPanel.SuspendLayout();

            // Walks nodes in array order; display order does not matter here because the control
            // arrays are indexed by node.
            for (int i = 0; i < Nodes.Length; i++)
            {
                DescribeNode node = Nodes[i];

                // A null IsRelevant means always visible; a header and its rows use the same
                // predicate so they hide together.
                bool visible = node.IsRelevant?.Invoke(facts) ?? true;

                SetNodeVisibility(i, visible);

                // Hidden rows are blanked rather than filled, and Read is never called for them.
                SetValue(i, visible ? node.Read?.Invoke(facts) : null);
            }

            _propertiesLayoutPanel.ResumeLayout(true);

            // Runs after layout resumes, so the scroll extent reflects the rows now visible.
            ResetLayoutPanelScroll();
        }

        /// <summary>
        /// Makes the table panel recompute its scroll extent by toggling AutoScroll, then scrolls
        /// back to the top-left.
        /// </summary>
        private void ResetLayoutPanelScroll()
        {
            // Turning AutoScroll off and on forces the panel to recompute its scroll range after
            // rows changed visibility.
            _propertiesLayoutPanel.AutoScroll = false;
            _propertiesLayoutPanel.AutoScroll = true;
            // Returns to the top-left, so each new data source starts at the first section.
            _propertiesLayoutPanel.AutoScrollPosition = new Point(0, 0);
        }
        /// <summary>
        /// Shows or hides the label and value controls for a row.
        /// </summary>
        private void SetNodeVisibility(int index, bool visible)
        {
            // Either entry may be null: the arrays may not exist yet, and header rows have no
            // value control.
            Control label = _labelControls?[index];
            Control value = _valueControls?[index];

            if (label != null)
                label.Visible = visible;

            if (value != null)
                value.Visible = visible;
        }
        /// <summary>
        /// Writes a typed value into the control selected for a property row.
        /// </summary>
        private void SetValue(int index, object value)
        {
            // A null control means a header row or arrays not yet built, and such rows are left
            // untouched.
            Control propertyControl = _valueControls?[index];

            if (propertyControl == null)
                return;

            // Handled by control type before the kind switch; only a boxed true checks the box, so
            // null or false leaves it unchecked.
            if (propertyControl is CheckBox chb)
            {
                chb.Checked = value is true;
                return;
            }

            DescribeNodeKind kind = Nodes[index].Kind;

            switch (kind)
            {
                case DescribeNodeKind.NUMBER:
                    // Formats any boxed numeric with N0; for example, 1234567 becomes "1,234,567"
                    // under an English culture. Null, such as missing rate limit data, gives empty
                    // text.
                    propertyControl.Text = value == null
                        ? null
                        : string.Format(CultureInfo.CurrentCulture, "{0:N0}", value);
                    break;
                case DescribeNodeKind.DATE_TIME:
                    // Values that are not DateTime, including null, give empty text. The invariant
                    // pattern keeps the display independent of the user's culture.
                    propertyControl.Text = value is DateTime dtValue
                        ? string.Concat(dtValue.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), " UTC")
                        : null;
                    break;
                default:
                    // Text values go through the same LanguageUtil processing as labels; a null
                    // value passes null.
                    propertyControl.Text = LanguageUtil.ProcessControlParameters(ownerClass, executionOptionsClass, value?.ToString());
                    break;
            }
        }
        /// <summary>
        /// Attaches the mouse wheel router once the control handle exists.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            // The base handler runs first so the handle is fully set up before the router attaches
            // to the panel.
            base.OnHandleCreated(e);

            // The router is created only once, but it is attached on every handle creation because
            // a handle can be recreated.
            if (_mouseWheelRouter == null)
            {
                _mouseWheelRouter = new MouseWheelRouter(_propertiesLayoutPanel);
            }

            _mouseWheelRouter.Attach();

            // A fetch that finished while no handle existed skipped BeginInvoke, so its cached
            // snapshot is applied here.
            FactsNode facts = _factsNode;
            if (facts != null)
            {
                FillControls(facts);
            }
        }
        /// <summary>
        /// Detaches the mouse wheel router before the control handle is destroyed.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            // Detached before base processing, which mirrors the attach order in OnHandleCreated.
            _mouseWheelRouter?.Detach();
            base.OnHandleDestroyed(e);
        }
        /// <summary>
        /// Cancels background work and releases router and cancellation resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The managed router and the pending fetch are only released when disposing
                // explicitly, not from a finalizer.
                _mouseWheelRouter?.Dispose();
                _mouseWheelRouter = null;
                // Cancelling makes any queued UI callback return without touching the disposed
                // controls.
                _cancellationTokenSource?.Cancel();
                _cancellationTokenSource?.Dispose();
                _cancellationTokenSource = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Document manager for the current dock document.
        /// </summary>
        public IDocumentManager DocumentManager
        {
            get { return _documentManager; }
            private set { _documentManager = value; }
        }

        /// <summary>
        /// Prevents WinForms designer serialization of the document manager.
        /// </summary>
        public bool ShouldSerializeDocumentManager()
        {
            // By the WinForms ShouldSerialize naming convention, returning false keeps the
            // designer from writing this property to code.
            return false;
        }
        /// <summary>
        /// Activates the document content.
        /// </summary>
        public void Activate()
        {
        }
        /// <summary>
        /// Deactivates the document content; describe output has no unsaved interaction state.
        /// </summary>
        public bool Deactivate()
        {
            return true;
        }
        /// <summary>
        /// Stores the document manager supplied by the host.
        /// </summary>
        public void Initialize(IDocumentManager documentManager)
        {
            // Goes through the private setter; nothing else in this control assigns the manager.
            DocumentManager = documentManager;
        }

        /// <summary>
        /// Designer-style setup. The first column has a fixed 300-pixel width for labels and the
        /// second column takes the remaining width. The single initial row is replaced when
        /// CreatePropertyControls sets RowCount.
        /// </summary>
        private void InitializeComponent()
        {
            _propertiesLayoutPanel = new TableLayoutPanel();
            SuspendLayout();
            //
            // _propertiesLayoutPanel
            //
            _propertiesLayoutPanel.AutoScroll = true;
            _propertiesLayoutPanel.ColumnCount = 2;
            _propertiesLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 300F));
            _propertiesLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _propertiesLayoutPanel.Dock = DockStyle.Fill;
            _propertiesLayoutPanel.Location = new Point(0, 0);
            _propertiesLayoutPanel.Name = "propertiesLayoutPanel";
            _propertiesLayoutPanel.RowCount = 1;
            _propertiesLayoutPanel.Size = new Size(600, 600);
            _propertiesLayoutPanel.TabIndex = 0;
            //
            // DescribeDataContainer
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_propertiesLayoutPanel);
            Name = "DescribeDataContainer";
            Size = new Size(600, 600);
            ResumeLayout(false);
        }
    }
}
