/*
 * Builds the table specification for cs_pool_identities, which holds Draritix Cloud users, as one
 * static method on the partial CustomerServiceUtility class. The method gets an empty
 * specification from NewTableSpecification and adds columns one at a time through AddColumn. Each
 * column carries its type, documentation text and, where given, its length, precision, scale,
 * nullability and default. It then declares the key and lookup indexes on that same object and,
 * last, hands the result to AddDefaultCentralLoggingMetrics. The owner and executionOptions
 * arguments pass unchanged to every helper, while manager is used only in that final call.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Cloud;
using Microsoft.IdentityModel.Tokens;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Concurrent;
using System.Data.Common;
using System.IO.Compression;
using System.Linq;
using System.Net.Http.Headers;

namespace Draritix.Data
{
    public static partial class CustomerServiceUtility
    {
        #region Methods
        /// <summary>
        /// Returns the metadata for the cs_pool_identities table for Draritix CloudServices compatible with this release.
        /// </summary>
        /// <returns>A table specification.</returns>
        public static TableSpecification GetCsPoolIdentitiesTableSpecificationV9(
            GlobalState owner,
            ExecutionOptions executionOptions,
            IProviderManager manager)
        {
            // Name and code come from class constants. The index names below use the fixed prefix
            // cs_piy rather than either value, so changing these constants does not change the
            // index names.
            var tableName = CsPoolIdentitiesTableName;
            var tableCode = CsPoolIdentitiesTableCode;

            // Every later step changes this one object, so result must stay the same instance
            // until it is returned.
            var result = NewTableSpecification(
                owner,
                executionOptions,
                tableName,
                tableCode);

            // This documentation belongs to the table as a whole; each AddColumn call below adds
            // its own column-level text.
            result.Documentation = "Users of Draritix Cloud, with their contact details, sign-in state, preferences and audit data.";

            // Precision 15 with scale 0 allows whole numbers only, up to 15 digits, so the largest
            // value is 999,999,999,999,999. No nullable argument is passed, so nullability is
            // whatever AddColumn uses by default; the text says the value is normally empty.
            AddColumn(
                owner,
                executionOptions,
                result,
                "seq",
                "decimal",
                documentation: "Sequence number of the row; normally empty.",
                precision: 15,
                scale: 0);

            // Has the same width as seq. The non-unique index cs_piy_pty_fk is on this column, so
            // many users can point at the same party. Rows that are not yet linked leave it empty.
            AddColumn(
                owner,
                executionOptions,
                result,
                "pty_id",
                "decimal",
                documentation: "Identifier of the own party of the user; empty until the user is linked to a party.",
                precision: 15,
                scale: 0);

            // IUID_COLUMN_MAX_LENGTH sets the width of this column and most of the free-text
            // contact columns below, so changing that constant widens or narrows all of them at
            // once.
            AddColumn(
                owner,
                executionOptions,
                result,
                "pty_name",
                "string",
                documentation: "Name of the own party of the user; empty until the user is linked to a party.",
                maxLength: IUID_COLUMN_MAX_LENGTH);

            // The unique natural-key index cs_piy_nk is on this column, yet it stays empty until
            // the first log-on. Many unlinked rows must therefore coexist. The default of
            // date_login_start uses PostgreSQL syntax, and on PostgreSQL null values never collide
            // in a unique index.
            AddColumn(
                owner,
                executionOptions,
                result,
                "subject",
                "string",
                documentation: "Unique identifier of the user at the identity provider; empty until the first log-on.",
                maxLength: 60);

            // This column is non-null and unique through cs_piy_uk_email. The unique check
            // compares stored text, so writers must lower-case the address before saving, as the
            // documentation states. Otherwise two spellings that differ only in case would both be
            // accepted.
            AddColumn(
                owner,
                executionOptions,
                result,
                "email_address",
                "string",
                documentation: "Email address of the user in lower case.",
                maxLength: IUID_COLUMN_MAX_LENGTH,
                nullable: false);

            // This column is non-null, so it must be filled on insert. The documentation says it
            // cannot change once set, but nothing in this specification enforces that, so code
            // that updates rows has to keep that rule itself.
            AddColumn(
                owner,
                executionOptions,
                result,
                "audit_email_address",
                "string",
                documentation: "Email address in lower case to which security audit messages are sent, which cannot be changed once set.",
                maxLength: IUID_COLUMN_MAX_LENGTH,
                nullable: false);

            // The phone and mobile columns are plain text of the shared width, with no format rule
            // or uniqueness declared here.
            AddColumn(
                owner,
                executionOptions,
                result,
                "mobile_number",
                "string",
                documentation: "Mobile phone number of the user.",
                maxLength: IUID_COLUMN_MAX_LENGTH);

            AddColumn(
                owner,
                executionOptions,
                result,
                "phone_number",
                "string",
                documentation: "Phone number of the user.",
                maxLength: IUID_COLUMN_MAX_LENGTH);

            AddColumn(
                owner,
                executionOptions,
                result,
                "given_name",
                "string",
                documentation: "First name of the user.",
                maxLength: IUID_COLUMN_MAX_LENGTH);

            AddColumn(
                owner,
                executionOptions,
                result,
                "family_name",
                "string",
                documentation: "Last name of the user.",
                maxLength: IUID_COLUMN_MAX_LENGTH);

            // The full name is stored on its own and is not computed from given_name and
            // family_name, so the three can disagree unless writers keep them in step.
            AddColumn(
                owner,
                executionOptions,
                result,
                "name",
                "string",
                documentation: "Full name of the user.",
                maxLength: IUID_COLUMN_MAX_LENGTH);

            // A length of 1 fits exactly the single-letter codes the documentation gives: M, F or
            // U.
            AddColumn(
                owner,
                executionOptions,
                result,
                "gender",
                "string",
                documentation: "Gender of the user, such as M for male, F for female or U for unknown.",
                maxLength: 1);

            // Non-null, so every row names its identity provider from insert onward, even while
            // subject is still empty before the first log-on.
            AddColumn(
                owner,
                executionOptions,
                result,
                "provider_type",
                "string",
                documentation: "Identity provider through which the user logs on, such as Cognito, Connect or Facebook.",
                maxLength: 60,
                nullable: false);

            // The picture can be held as a link of up to 4000 characters in this column or as raw
            // bytes in user_icon below. The byte column gets no length limit here, and the two
            // columns are independent of each other.
            AddColumn(
                owner,
                executionOptions,
                result,
                "user_icon_url",
                "string",
                documentation: "Web address of the profile picture of the user.",
                maxLength: 4000);
            AddColumn(
                owner,
                executionOptions,
                result,
                "user_icon",
                "byte[]",
                documentation: "Profile picture of the user.");

            // The default is written as database expression text, so the string literal carries
            // its own single quotes. A row inserted without a language therefore gets en. With a
            // length of 2, two-letter codes such as nl fit, but a three-letter code would not.
            AddColumn(
                owner,
                executionOptions,
                result,
                "language_code",
                "string",
                documentation: "Language code of the user, such as nl or en.",
                maxLength: 2,
                nullable: false,
                defaultValue: "'en'");

            // The column name comes from the CsUnmappedIuidsTableCode constant. The unique index
            // cs_piy_uk_uid below uses the same constant, so the two stay matched if its value
            // changes. The column is non-null, so every row needs a guid on insert.
            AddColumn(
                owner,
                executionOptions,
                result,
                CsUnmappedIuidsTableCode,
                "guid",
                documentation: "Unique identifier.",
                nullable: false);

            AddColumn(
                owner,
                executionOptions,
                result,
                "job_title",
                "string",
                documentation: "Job title of the user.",
                maxLength: IUID_COLUMN_MAX_LENGTH);

            // The default now()::date casts the current timestamp to a date, so a new row may log
            // in from the start of the day it was created. Non-null means every row has a start
            // date.
            AddColumn(
                owner,
                executionOptions,
                result,
                "date_login_start",
                "datetime",
                documentation: "Earliest date at which log in is possible (UTC).",
                nullable: false,
                defaultValue: "now()::date");

            // Read together with date_login_start, log-on is allowed from the start date up to but
            // not including this date. A null value means the window has no end.
            AddColumn(
                owner,
                executionOptions,
                result,
                "date_login_end",
                "datetime",
                documentation: "Earliest date at which log in is no longer possible (UTC).",
                nullable: true);

            // These first and last moments and login_count cover all products together; the
            // per-product columns further down split the same data out for each product.
            AddColumn(
                owner,
                executionOptions,
                result,
                "date_first_login",
                "datetime",
                documentation: "Moment of first login on any Draritix product (UTC).",
                nullable: true);

            AddColumn(
                owner,
                executionOptions,
                result,
                "date_last_login",
                "datetime",
                documentation: "Moment of last login on any Draritix product (UTC).",
                nullable: true);

            // The three TOTP moments (generated, confirmed, reset) are stored independently, with
            // no ordering rule between them. A reader can compare them, for example to see whether
            // the latest generated secret has been confirmed since.
            AddColumn(
                owner,
                executionOptions,
                result,
                "date_last_secret_generated",
                "datetime",
                documentation: "Moment when the secret key for TOTP was last generated (UTC).",
                nullable: true);

            AddColumn(
                owner,
                executionOptions,
                result,
                "date_last_secret_confirmed",
                "datetime",
                documentation: "Moment when the secret key for TOTP was last confirmed (UTC).",
                nullable: true);

            AddColumn(
                owner,
                executionOptions,
                result,
                "date_last_secret_reset",
                "datetime",
                documentation: "Moment when the secret key for TOTP was last reset (UTC).",
                nullable: true);

            // Precision 10 with scale 0 allows up to 9,999,999,999 log-ons. The column is non-null
            // and no defaultValue is passed here, so an insert must supply a value such as 0
            // unless AddColumn fills one in.
            AddColumn(
                owner,
                executionOptions,
                result,
                "login_count",
                "decimal",
                documentation: "Number of logins done on any Draritix product.",
                precision: 10,
                scale: 0,
                nullable: false);

            // From here on, each product has three columns: first log-on moment, last log-on
            // moment and log-on count. The two moments are nullable and the count is non-null with
            // precision 10. Adding a product means adding all three with the same settings.
            AddColumn(
                owner,
                executionOptions,
                result,
                "date_cloud_first_login",
                "datetime",
                documentation: "Moment of first login on Draritix Cloud (UTC).",
                nullable: true);

            AddColumn(
                owner,
                executionOptions,
                result,
                "date_cloud_last_login",
                "datetime",
                documentation: "Moment of last login on Draritix Cloud (UTC).",
                nullable: true);

            AddColumn(
                owner,
                executionOptions,
                result,
                "cloud_login_count",
                "decimal",
                documentation: "Number of logins done on Draritix Cloud.",
                precision: 10,
                scale: 0,
                nullable: false);

            // Same three-column pattern, for Bridge Online.
            AddColumn(
                owner,
                executionOptions,
                result,
                "date_bridge_first_login",
                "datetime",
                documentation: "Moment of first login on Draritix Bridge Online (UTC).",
                nullable: true);

            AddColumn(
                owner,
                executionOptions,
                result,
                "date_bridge_last_login",
                "datetime",
                documentation: "Moment of last login on Draritix Bridge Online (UTC).",
                nullable: true);

            AddColumn(
                owner,
                executionOptions,
                result,
                "bridge_login_count",
                "decimal",
                documentation: "Number of logins done on Draritix Bridge Online.",
                precision: 10,
                scale: 0,
                nullable: false);

            // Same three-column pattern, for App Online.
            AddColumn(
                owner,
                executionOptions,
                result,
                "date_app_first_login",
                "datetime",
                documentation: "Moment of first login on Draritix App Online (UTC).",
                nullable: true);

            AddColumn(
                owner,
                executionOptions,
                result,
                "date_app_last_login",
                "datetime",
                documentation: "Moment of last login on Draritix App Online (UTC).",
                nullable: true);

            AddColumn(
                owner,
                executionOptions,
                result,
                "app_login_count",
                "decimal",
                documentation: "Number of logins done on Draritix App Online.",
                precision: 10,
                scale: 0,
                nullable: false);

            // Same three-column pattern, for MCP Server.
            AddColumn(
                owner,
                executionOptions,
                result,
                "date_mcp_first_login",
                "datetime",
                documentation: "Moment of first login on Draritix MCP Server (UTC).",
                nullable: true);

            AddColumn(
                owner,
                executionOptions,
                result,
                "date_mcp_last_login",
                "datetime",
                documentation: "Moment of last login on Draritix MCP Server (UTC).",
                nullable: true);

            AddColumn(
                owner,
                executionOptions,
                result,
                "mcp_login_count",
                "decimal",
                documentation: "Number of logins done on Draritix MCP Server.",
                precision: 10,
                scale: 0,
                nullable: false);

            // Same three-column pattern, for UniversalSQL Server.
            AddColumn(
                owner,
                executionOptions,
                result,
                "date_uss_first_login",
                "datetime",
                documentation: "Moment of first login on Draritix UniversalSQL Server (UTC).",
                nullable: true);

            AddColumn(
                owner,
                executionOptions,
                result,
                "date_uss_last_login",
                "datetime",
                documentation: "Moment of last login on Draritix UniversalSQL Server (UTC).",
                nullable: true);

            AddColumn(
                owner,
                executionOptions,
                result,
                "uss_login_count",
                "decimal",
                documentation: "Number of logins done on Draritix UniversalSQL Server.",
                precision: 10,
                scale: 0,
                nullable: false);

            // Same three-column pattern, for Credentials Server.
            AddColumn(
                owner,
                executionOptions,
                result,
                "date_crd_first_login",
                "datetime",
                documentation: "Moment of first login on Draritix Credentials Server (UTC).",
                nullable: true);

            AddColumn(
                owner,
                executionOptions,
                result,
                "date_crd_last_login",
                "datetime",
                documentation: "Moment of last login on Draritix Credentials Server (UTC).",
                nullable: true);

            AddColumn(
                owner,
                executionOptions,
                result,
                "crd_login_count",
                "decimal",
                documentation: "Number of logins done on Draritix Credentials Server.",
                precision: 10,
                scale: 0,
                nullable: false);

            // Same three-column pattern, for the product the documentation calls Currency Tools;
            // the column prefix vt stays as written.
            AddColumn(
                owner,
                executionOptions,
                result,
                "date_vt_first_login",
                "datetime",
                documentation: "Moment of first login on Draritix Currency Tools (UTC).",
                nullable: true);

            AddColumn(
                owner,
                executionOptions,
                result,
                "date_vt_last_login",
                "datetime",
                documentation: "Moment of last login on Draritix Currency Tools (UTC).",
                nullable: true);

            AddColumn(
                owner,
                executionOptions,
                result,
                "vt_login_count",
                "decimal",
                documentation: "Number of logins done on Draritix Currency Tools.",
                precision: 10,
                scale: 0,
                nullable: false);

            // Same three-column pattern, for Get My Report; this is the last product triple before
            // the review columns.
            AddColumn(
                owner,
                executionOptions,
                result,
                "date_gmr_first_login",
                "datetime",
                documentation: "Moment of first login on Draritix Get My Report (UTC).",
                nullable: true);

            AddColumn(
                owner,
                executionOptions,
                result,
                "date_gmr_last_login",
                "datetime",
                documentation: "Moment of last login on Draritix Get My Report (UTC).",
                nullable: true);

            AddColumn(
                owner,
                executionOptions,
                result,
                "gmr_login_count",
                "decimal",
                documentation: "Number of logins done on Draritix Get My Report.",
                precision: 10,
                scale: 0,
                nullable: false);

            // This column holds a deadline, while date_last_review and date_approval_change record
            // events. Together with remarks_review they form the review state of a user, and all
            // are nullable, so a user who was never reviewed leaves them empty.
            AddColumn(
                owner,
                executionOptions,
                result,
                "date_approval_required",
                "datetime",
                documentation: "Date by which a review approval is needed by Draritix after a change of the user (UTC).",
                nullable: true);

            AddColumn(
                owner,
                executionOptions,
                result,
                "date_last_review",
                "datetime",
                documentation: "Moment of last successful review by Draritix (UTC).",
                nullable: true);

            AddColumn(
                owner,
                executionOptions,
                result,
                "date_approval_change",
                "datetime",
                documentation: "Moment of last change on pool identity requiring approval.",
                nullable: true);

            AddColumn(
                owner,
                executionOptions,
                result,
                "remarks_review",
                "string",
                documentation: "Remarks by Draritix requiring action for a successful review.",
                maxLength: IUID_COLUMN_MAX_LENGTH);

            // Defaults to true, so a row inserted without this flag gives the user the super user
            // role for its party.
            AddColumn(
                owner,
                executionOptions,
                result,
                "party_superuser_flag",
                "boolean",
                documentation: "Whether the user has super user role for the party.",
                nullable: false,
                defaultValue: "true");

            // The 0 to 7 range is documented only; an int32 column accepts any integer. A null
            // value means no limit, so 0 is the strictest level and does not mean unlimited.
            AddColumn(
                owner,
                executionOptions,
                result,
                "maximum_discretion_level",
                "int32",
                documentation: "Highest discretion level of the values shown to the user, from 0 to 7; empty for no limit. Draritix Data Discretion (BETA) masks values above it.",
                nullable: true);

            // Unique through cs_piy_uk_bubs_gbr_id, so one Vision person can link to at most one
            // user. Users that are not linked leave it empty.
            AddColumn(
                owner,
                executionOptions,
                result,
                "bubs_gbr_id",
                "decimal",
                documentation: "Identifier of the person in Draritix Vision; empty when not linked.",
                precision: 15,
                scale: 0);

            // The non-unique index cs_piy_pty_fk2 is on this column. A null value means the user
            // acts for its own party, which pty_id identifies, so code that resolves the acting
            // party has to fall back to pty_id.
            AddColumn(
                owner,
                executionOptions,
                result,
                "pty_uid_effective",
                "guid",
                documentation: "Unique identifier of the party the user currently acts for; empty when the user acts for the own party.");

            // The pool_ columns record what the user pool held at sign-up and are each capped at
            // 250 characters. They are separate from the editable columns with the same meaning,
            // such as email_address and given_name, so changing one set does not change the other.
            AddColumn(
                owner,
                executionOptions,
                result,
                "pool_sub",
                "string",
                documentation: "Identifier of the user in the user pool at sign-up.",
                maxLength: 250);

            AddColumn(
                owner,
                executionOptions,
                result,
                "pool_email",
                "string",
                documentation: "Email address as registered in the user pool at sign-up.",
                maxLength: 250);

            // This moment comes from the user pool, not from this table, so it says nothing about
            // when the row itself was last written.
            AddColumn(
                owner,
                executionOptions,
                result,
                "pool_updated_at",
                "datetime",
                documentation: "Moment the registration in the user pool was last changed, as reported by the user pool.");

            AddColumn(
                owner,
                executionOptions,
                result,
                "pool_phone",
                "string",
                documentation: "Phone number as registered in the user pool at sign-up.",
                maxLength: 250);

            AddColumn(
                owner,
                executionOptions,
                result,
                "pool_mobile",
                "string",
                documentation: "Mobile phone number as registered in the user pool at sign-up.",
                maxLength: 250);

            AddColumn(
                owner,
                executionOptions,
                result,
                "pool_custom_language",
                "string",
                documentation: "Language entered by the user at sign-up.",
                maxLength: 250);

            AddColumn(
                owner,
                executionOptions,
                result,
                "pool_custom_company",
                "string",
                documentation: "Company name entered by the user at sign-up.",
                maxLength: 250);

            AddColumn(
                owner,
                executionOptions,
                result,
                "pool_family_name",
                "string",
                documentation: "Last name as registered in the user pool at sign-up.",
                maxLength: 250);

            AddColumn(
                owner,
                executionOptions,
                result,
                "pool_given_name",
                "string",
                documentation: "First name as registered in the user pool at sign-up.",
                maxLength: 250);

            // The five pool_utm_ columns together hold the source, campaign, medium, term and
            // content parts of the marketing link from sign-up; any of them may be empty.
            AddColumn(
                owner,
                executionOptions,
                result,
                "pool_utm_source",
                "string",
                documentation: "Source of the marketing link through which the user signed up.",
                maxLength: 250);

            AddColumn(
                owner,
                executionOptions,
                result,
                "pool_utm_campaign",
                "string",
                documentation: "Campaign of the marketing link through which the user signed up.",
                maxLength: 250);

            AddColumn(
                owner,
                executionOptions,
                result,
                "pool_utm_medium",
                "string",
                documentation: "Medium of the marketing link through which the user signed up.",
                maxLength: 250);

            AddColumn(
                owner,
                executionOptions,
                result,
                "pool_utm_term",
                "string",
                documentation: "Search term of the marketing link through which the user signed up.",
                maxLength: 250);

            AddColumn(
                owner,
                executionOptions,
                result,
                "pool_utm_content",
                "string",
                documentation: "Content of the marketing link through which the user signed up.",
                maxLength: 250);

            AddColumn(
                owner,
                executionOptions,
                result,
                "pool_platform",
                "string",
                documentation: "Data platform the user chose at sign-up.",
                maxLength: 250);

            AddColumn(
                owner,
                executionOptions,
                result,
                "pool_tool",
                "string",
                documentation: "Data tool the user chose at sign-up.",
                maxLength: 250);

            // The longest IPv6 text form is 45 characters, so 250 leaves ample room for it.
            AddColumn(
                owner,
                executionOptions,
                result,
                "pool_ip_address",
                "string",
                documentation: "IP address the user signed up from, in IPv6 notation.",
                maxLength: 250);

            // Defaults to false, so a row is an ordinary user unless it is marked as a service
            // account.
            AddColumn(
                owner,
                executionOptions,
                result,
                "service_account_flag",
                "boolean",
                documentation: "Whether the user can be used only as a service account.",
                nullable: false,
                defaultValue: "false");

            // The column name comes from a constant, so other code can refer to this column by the
            // same name. No nullable argument is given, and the documentation allows an empty
            // value, so the flag has three states: true, false or unknown.
            AddColumn(
                owner,
                executionOptions,
                result,
                CsPoolIdentitiesEmailVerifiedFlagColumnName,
                "boolean",
                documentation: "Whether the user has confirmed the email address; empty when not known.");

            // This column sits beside language_code, which is non-null with a default of en. Here
            // an empty value means the user made no choice, so the two columns are read
            // differently.
            AddColumn(
                owner,
                executionOptions,
                result,
                "language_code_override",
                "string",
                documentation: "Language code the user chose for the user interface; empty when not chosen.",
                maxLength: 2);

            // Unique through cs_piy_uk_iwid, yet empty until assigned, so many unassigned rows
            // coexist in the same way as for subject.
            AddColumn(
                owner,
                executionOptions,
                result,
                "iwid",
                "string",
                documentation: "Draritix web identifier of the person; empty until it is assigned.",
                maxLength: 60);

            // Six moments track introduction offers: the first and last offered, accepted and
            // rejected. None of them carries a nullable argument or a rule that ties one moment to
            // another.
            AddColumn(
                owner,
                executionOptions,
                result,
                "date_first_introduction_offered_utc",
                "datetime",
                documentation: "When the introduction was offered first.");

            AddColumn(
                owner,
                executionOptions,
                result,
                "date_first_introduction_accepted_utc",
                "datetime",
                documentation: "When the introduction offer was accepted first.");

            AddColumn(
                owner,
                executionOptions,
                result,
                "date_first_introduction_rejected_utc",
                "datetime",
                documentation: "When the introduction offer was rejected first.");

            AddColumn(
                owner,
                executionOptions,
                result,
                "date_last_introduction_offered_utc",
                "datetime",
                documentation: "When the introduction was offered last.");

            AddColumn(
                owner,
                executionOptions,
                result,
                "date_last_introduction_accepted_utc",
                "datetime",
                documentation: "When the introduction offer was accepted last.");

            AddColumn(
                owner,
                executionOptions,
                result,
                "date_last_introduction_rejected_utc",
                "datetime",
                documentation: "When the introduction offer was rejected last.");

            // This count uses precision 15, unlike the log-on counts, so it can reach
            // 999,999,999,999,999. It is non-null with no defaultValue passed here.
            AddColumn(
                owner,
                executionOptions,
                result,
                "offer_introduction_count",
                "decimal",
                documentation: "Total number of times an introduction was offered.",
                precision: 15,
                scale: 0,
                nullable: false);

            // Stored separately from the TOTP reset moment above, so password and secret resets
            // can be tracked apart, each with its own count below.
            AddColumn(
                owner,
                executionOptions,
                result,
                "date_last_password_reset",
                "datetime",
                documentation: "Moment when the password was last reset (UTC).",
                nullable: true);

            // Precision 10 and non-null, the same as the log-on counts. password_reset_count below
            // follows the same rule.
            AddColumn(
                owner,
                executionOptions,
                result,
                "secret_reset_count",
                "decimal",
                documentation: "Number of TOTP secret resets done.",
                precision: 10,
                scale: 0,
                nullable: false);

            AddColumn(
                owner,
                executionOptions,
                result,
                "password_reset_count",
                "decimal",
                documentation: "Number of password resets done.",
                precision: 10,
                scale: 0,
                nullable: false);

            // Defaults to false, so new users may receive commercial email until this flag is set.
            AddColumn(
                owner,
                executionOptions,
                result,
                "email_block_flag",
                "boolean",
                documentation: "Whether the user must not receive unsolicited commercial email.",
                nullable: false,
                defaultValue: "false");

            // Defaults to false; this flag is independent of the email verified flag, so an
            // address can be verified and later marked invalid.
            AddColumn(
                owner,
                executionOptions,
                result,
                "email_invalid_flag",
                "boolean",
                documentation: "Whether the user email address is no longer working.",
                nullable: false,
                defaultValue: "false");

            // The boolean after each index name is true for the key indexes (pk, uk and nk) and
            // false for the two fk ones. This first entry is the primary key on ID_COLUMN, which
            // is not among the AddColumn calls in this method.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_piy_pk", true, new string[] { ID_COLUMN }));
            // Unique on ORIG_SYSTEM_REFERENCE, which is also not among the AddColumn calls in this
            // method.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_piy_uk_ose", true, new string[] { ORIG_SYSTEM_REFERENCE }));
            // Uses the same constant as the guid column added earlier, so the index follows that
            // column if the constant changes.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_piy_uk_uid", true, new string[] { CsUnmappedIuidsTableCode }));
            // Unique on the lower-case email address, which makes it the main lookup key for users
            // by address.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_piy_uk_email", true, new string[] { "email_address" }));
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_piy_uk_bubs_gbr_id", true, new string[] { "bubs_gbr_id" }));
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_piy_uk_iwid", true, new string[] { "iwid" }));
            // The natural key is on subject, the identifier from the identity provider, rather
            // than on email_address.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_piy_nk", true, new string[] { "subject" }));
            // This index and the next are non-unique, because many users can share one own party
            // or act for the same party.
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_piy_pty_fk", false, new string[] { "pty_id" }));
            result.Indexes.Add(new IndexSpecification(owner, executionOptions, "cs_piy_pty_fk2", false, new string[] { "pty_uid_effective" }));

            // Called last, on the finished list of columns and indexes. manager is passed here and
            // nowhere else, and the two boolean arguments are passed as they stand.
            AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, result, false, true);

            // Returns the same instance that NewTableSpecification created, now holding every
            // column and index added above.
            return result;
        }
        #endregion
    }
}
