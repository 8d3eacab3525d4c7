using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Cloud.Shared
{
    #region ReSharper
    // ReSharper disable RedundantNameQualifier
    // ReSharper disable InconsistentNaming
    #endregion ReSharper
    #region Code Analysis
    #pragma warning disable 1591
    #endregion Code Analysis
    #region TCL
    // ReSharper disable CheckNamespace
    /// <summary>
    /// <para>Draritix.Cloud</para>
    /// </summary>
    #endregion TCL
    public partial class DefaultCloudTranslations : DefaultTranslations
    {

        #region Resources General

        ///<summary>
        ///Draritix Data Runtime for ...
        ///</summary>
        public static string fenladex_cloud_draritix_runtime(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Every accessor in this class follows the same pattern: it passes owner and
            // executionOptions through unchanged and looks up one fixed key. The key string is the
            // only thing that picks the text, so it must match the entry in the translation store
            // exactly, character for character.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_runtime");
        }

        ///<summary>
        ///Draritix Universal SQL ...
        ///</summary>
        public static string fenladex_cloud_draritix_universal_sql(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The key repeats the method name. Renaming the method alone leaves the lookup
            // unchanged, but editing the literal points the method at a different entry.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_universal_sql");
        }

        ///<summary>
        ///Draritix Support
        ///</summary>
        public static string fenladex_cloud_draritix_support(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_support");
        }

        ///<summary>
        ///Draritix Support Email Address
        ///</summary>
        public static string fenladex_cloud_draritix_support_email_address(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_support_email_address");
        }

        ///<summary>
        ///Draritix Support Phone Number
        ///</summary>
        public static string fenladex_cloud_draritix_support_phone_number(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_draritix_support_phone_number");
        }

        ///<summary>
        ///Known Data Container
        ///</summary>
        public static string fenladex_cloud_known_data_container(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_known_data_container");
        }

        ///<summary>
        ///Known Data Container Partitions
        ///</summary>
        public static string fenladex_cloud_known_data_container_partitions(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_known_data_container_partitions");
        }

        ///<summary>
        ///Partition {0}
        ///</summary>
        public static string fenladex_cloud_known_data_container_partition_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The returned text is not formatted here. The placeholder stays in the string, so the
            // caller has to supply the partition value, for example with string.Format.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_known_data_container_partition_par1");
        }

        ///<summary>
        ///Copied
        ///</summary>
        public static string fenladex_cloud_json_copied(GlobalState owner, ExecutionOptions executionOptions)
        {
            // This short label and the status text below are stored under separate keys, so each
            // can be translated on its own.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_json_copied");
        }

	///<summary>
        ///JSON copied to clipboard
        ///</summary>
        public static string fenladex_cloud_json_copied_status(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_json_copied_status");
        }

        ///<summary>
        ///JSON copy failed
        ///</summary>
        public static string fenladex_cloud_json_copy_failed(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_json_copy_failed");
        }

        ///<summary>
        ///Kadaster
        ///</summary>
        public static string fenladex_cloud_kadaster(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_kadaster");
        }

        ///<summary>
        ///Kernsleutel
        ///</summary>
        public static string fenladex_cloud_key(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_key");
        }

        ///<summary>
        ///Count of Keys Retrieved
        ///</summary>
        public static string fenladex_cloud_key_count(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_key_count");
        }

        ///<summary>
        ///Kilometers of ...
        ///</summary>
        public static string fenladex_cloud_kilometers_of(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_kilometers_of");
        }

        ///<summary>
        ///Knack
        ///</summary>
        public static string fenladex_cloud_knack(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_knack");
        }

        ///<summary>
        ///Access Mode
        ///</summary>
        public static string fenladex_cloud_knack_access_mode(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_knack_access_mode");
        }

        ///<summary>
        ///Isp of Ip Address
        ///</summary>
        public static string fenladex_cloud_isp(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_isp");
        }

        ///<summary>
        ///Item Not Found
        ///</summary>
        public static string fenladex_cloud_item_not_found(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_item_not_found");
        }

        ///<summary>
        ///The item could not be found. <a href="{0}">Go to the dashboard</a>.
        ///</summary>
        public static string fenladex_cloud_item_not_found_go_to_dashboard_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The text holds an HTML link with a placeholder for its target. The caller fills in
            // the address, and the result is meant for markup output, not plain text.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_item_not_found_go_to_dashboard_par1");
        }

        ///<summary>
        ///The item could not be found.
        ///</summary>
        public static string fenladex_cloud_item_not_found_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_item_not_found_message");
        }

        ///<summary>
        ///IUID
        ///</summary>
        public static string fenladex_cloud_iuid(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_iuid");
        }

        ///<summary>
        ///Jira
        ///</summary>
        public static string fenladex_cloud_jira(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_jira");
        }

        ///<summary>
        ///Jira Cloud
        ///</summary>
        public static string fenladex_cloud_jira_cloud(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_jira_cloud");
        }

        ///<summary>
        ///Since 4 years free of charge for Draritix and ...
        ///</summary>
        public static string fenladex_cloud_jira_cloud_four_years_free(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_jira_cloud_four_years_free");
        }

        ///<summary>
        ///Jira Service Management
        ///</summary>
        public static string fenladex_cloud_jira_service_desk(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_jira_service_desk");
        }

        ///<summary>
        ///Job Title
        ///</summary>
        public static string fenladex_cloud_job_title(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_job_title");
        }

        ///<summary>
        ///The job title can be used to impersonize as the ... for auditing.
        ///</summary>
        public static string fenladex_cloud_job_title_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_job_title_tip");
        }

        ///<summary>
        ///Join Count
        ///</summary>
        public static string fenladex_cloud_join_count(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_join_count");
        }

        ///<summary>
        ///Invoice
        ///</summary>
        public static string fenladex_cloud_invoice(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_invoice");
        }

        ///<summary>
        ///Invoice Date
        ///</summary>
        public static string fenladex_cloud_invoice_date(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_invoice_date");
        }

        ///<summary>
        ///Invoice Date in UTC
        ///</summary>
        public static string fenladex_cloud_invoice_date_utc(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_invoice_date_utc");
        }

        ///<summary>
        ///Invoice Email Address
        ///</summary>
        public static string fenladex_cloud_invoice_email_address(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_invoice_email_address");
        }

        ///<summary>
        ///Invoice Line
        ///</summary>
        public static string fenladex_cloud_invoice_line(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_invoice_line");
        }

        ///<summary>
        ///Invoice Line {0}
        ///</summary>
        public static string fenladex_cloud_invoice_line_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The result still contains the placeholder for the line value, and this method does
            // nothing to fill it.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_invoice_line_par1");
        }

        ///<summary>
        ///Invoice Lines
        ///</summary>
        public static string fenladex_cloud_invoice_lines(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_invoice_lines");
        }

        ///<summary>
        ///Invoice Number
        ///</summary>
        public static string fenladex_cloud_invoice_number(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_invoice_number");
        }

        ///<summary>
        ///Invoice Number {0}
        ///</summary>
        public static string fenladex_cloud_invoice_number_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The invoice number placeholder is left for the caller to fill.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_invoice_number_par1");
        }

        ///<summary>
        ///Paid
        ///</summary>
        public static string fenladex_cloud_invoice_paid_description(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_invoice_paid_description");
        }

        ///<summary>
        ///Invoice {0} was paid.
        ///</summary>
        public static string fenladex_cloud_invoice_paid_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The placeholder is left unfilled here, so the caller passes the invoice identifier
            // when formatting.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_invoice_paid_par1");
        }

        ///<summary>
        ///Invoice {0}
        ///</summary>
        public static string fenladex_cloud_invoice_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            // This key differs from fenladex_cloud_invoice only by the placeholder suffix. Keep both,
            // because they are different entries.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_invoice_par1");
        }

        ///<summary>
        ///Invoices
        ///</summary>
        public static string fenladex_cloud_invoices(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_invoices");
        }

        ///<summary>
        ///Overdue
        ///</summary>
        public static string fenladex_cloud_invoices_overdue_mark(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_invoices_overdue_mark");
        }

        ///<summary>
        ///Status
        ///</summary>
        public static string fenladex_cloud_invoices_status(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_invoices_status");
        }

        ///<summary>
        ///Unpaid
        ///</summary>
        public static string fenladex_cloud_invoices_unpaid_mark(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_invoices_unpaid_mark");
        }

        ///<summary>
        ///IonBiz
        ///</summary>
        public static string fenladex_cloud_ionbiz(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ionbiz");
        }

        ///<summary>
        ///IonProject
        ///</summary>
        public static string fenladex_cloud_ionprojects(GlobalState owner, ExecutionOptions executionOptions)
        {
            // This key and fenladex_cloud_ion_projects below differ only by an underscore and a
            // trailing s. They are separate entries and are not interchangeable.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ionprojects");
        }

        ///<summary>
        ///IonProject Projects
        ///</summary>
        public static string fenladex_cloud_ion_projects(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ion_projects");
        }

        ///<summary>
        ///IP address
        ///</summary>
        public static string fenladex_cloud_ip_address(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ip_address");
        }

        ///<summary>
        ///Blocked since a recently suspended host from ... was using this IP address.
        ///</summary>
        public static string fenladex_cloud_ip_address_blocked_region_dot(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ip_address_blocked_region_dot");
        }

        ///<summary>
        ///External sender, eg. WhatsApp
        ///</summary>
        public static string fenladex_cloud_ip_address_external_sender(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ip_address_external_sender");
        }

        ///<summary>
        ///IP address {0}
        ///</summary>
        public static string fenladex_cloud_ip_address_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The placeholder is left in the text for the caller to fill with the address.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ip_address_par1");
        }

        ///<summary>
        ///Tip for the IP address.
        ///</summary>
        public static string fenladex_cloud_ip_address_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ip_address_tip");
        }

        ///<summary>
        ///IP Addresses
        ///</summary>
        public static string fenladex_cloud_ip_addresses(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ip_addresses");
        }

        ///<summary>
        ///IP Port
        ///</summary>
        public static string fenladex_cloud_ip_port(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ip_port");
        }

        ///<summary>
        ///Port of the IP address of the sender.
        ///</summary>
        public static string fenladex_cloud_ip_port_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_ip_port_tip");
        }

        ///<summary>
        ///Is Active?
        ///</summary>
        public static string fenladex_cloud_is_active(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_is_active");
        }

        ///<summary>
        ///Active?
        ///</summary>
        public static string fenladex_cloud_is_active_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_is_active_tip");
        }

        ///<summary>
        ///Controlled by Client
        ///</summary>
        public static string fenladex_cloud_is_controlled_client_id(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_is_controlled_client_id");
        }

        ///<summary>
        ///Is Controlled by Client ID
        ///</summary>
        public static string fenladex_cloud_is_controlled_client_id_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_is_controlled_client_id_tip");
        }

        ///<summary>
        ///Email address invalid.
        ///</summary>
        public static string fenladex_cloud_is_email_invalid(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_is_email_invalid");
        }

        ///<summary>
        ///Email address is in an unsolicited communication exchange (UCE) block.
        ///</summary>
        public static string fenladex_cloud_is_email_uce_block(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_is_email_uce_block");
        }

        /// <summary>
        ///Free?
        /// </summary>
        public static string fenladex_cloud_is_free(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_is_free");
        }

        ///<summary>
        ///Internal Only
        ///</summary>
        public static string fenladex_cloud_is_internal_only(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_is_internal_only");
        }
        ///<summary>
        ///Shared Environment?
        ///</summary>
        public static string fenladex_cloud_is_shared_environment(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_is_shared_environment");
        }

        ///<summary>
        /// ITGENBOE-158: Query parameters for Variant 1 test. {0}
        ///</summary>
        public static string fenladex_cloud_itgenboe158_variant1_par3(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The name ends in par3, but the summary text shows a single placeholder. The number
            // of format arguments depends on the stored translation, not on the suffix.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgenboe158_variant1_par3");
        }

        ///<summary>
        /// ITGENBOE-158: Query parameters for Variant 2 test. {0}
        ///</summary>
        public static string fenladex_cloud_itgenboe158_variant2_par3(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgenboe158_variant2_par3");
        }

        ///<summary>
        /// ITGENBOE-225: Data container '{0}' is not valid.
        ///</summary>
        public static string fenladex_cloud_itgenboe225_message_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The par2 suffix and the one placeholder shown in the summary need not agree. The
            // caller has to match the stored text.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgenboe225_message_par2");
        }

        ///<summary>
        /// ITGENBOE-225: Hint with one parameter.
        ///</summary>
        public static string fenladex_cloud_itgenboe225_hint_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgenboe225_hint_par1");
        }

        ///<summary>
        /// ITGENBOE-226: Hint for selecting the right previous run.
        ///</summary>
        public static string fenladex_cloud_itgenboe226_hint(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgenboe226_hint");
        }

        ///<summary>
        /// FENLADEX-006: Azure Active Directory connection '{0}' for Azure Information Protection not found.
        ///</summary>
        public static string fenladex_cloud_itgendvr006_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The text expects the connection name in its placeholder. Formatting is left to the
            // caller.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgendvr006_message");
        }

        ///<summary>
        /// FENLADEX-013: SharePoint Online connection '{0}' not found.
        ///</summary>
        public static string fenladex_cloud_itgendvr013_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgendvr013_message");
        }

        ///<summary>
        /// FENLADEX-015: Microsoft Exchange connection '{0}' not found.
        ///</summary>
        public static string fenladex_cloud_itgendvr015_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgendvr015_message");
        }

        ///<summary>
        /// FENLADEX-016: Lightspeed Retail connection '{0}' not found.
        ///</summary>
        public static string fenladex_cloud_itgendvr016_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgendvr016_message");
        }

        ///<summary>
        /// ITGENACC-125: Class hierarchy cannot contain duplicates of '{0}'. Could be a generalized property.
        ///</summary>
        public static string fenladex_cloud_itgenacc125_msg(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgenacc125_msg");
        }

        ///<summary>
        /// ITGENACC-125: Class hierarchy cannot contain duplicates of '{0}'. Try '{1}'.
        ///</summary>
        public static string fenladex_cloud_itgeneacc125_hint(GlobalState owner, ExecutionOptions executionOptions)
        {
            // This text has two placeholders, so a caller formatting it must supply both arguments
            // in order. Otherwise string.Format raises a FormatException.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgeneacc125_hint");
        }

        ///<summary>
        /// ITGENACC-126: Partition '{0}' not found in the active controller session.
        ///</summary>
        public static string fenladex_cloud_itgenacc126_msg(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgenacc126_msg");
        }

        ///<summary>
        /// ITGENACC-126: Specific partition is required. Known partitions: {0}
        ///</summary>
        public static string fenladex_cloud_itgeneacc126_hint(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The caller supplies the list of known partitions as one already joined argument.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgeneacc126_hint");
        }
        ///<summary>
        /// ITGENACC-142: Unable to create or access the access cache in temporary files directory '{0}'.
        ///</summary>
        public static string fenladex_cloud_itgenacc142_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgenacc142_message");
        }

        ///<summary>
        /// ITGENSCR-003: No more resources available for the concurrent usage in the desired connection.
        ///</summary>
        public static string fenladex_cloud_itgenscr503_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The method name says 503, but the key literal ends in 003. The literal alone decides
            // the text returned.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgenscr003_message");
        }

        ///<summary>
        /// ITGENSCR-009: Library '{0}' not found or access denied.
        ///</summary>
        public static string fenladex_cloud_itgenscr509_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            // As above, the key literal carries 009 while the method name carries 509. Keep the
            // literal in step with the store, not with the name.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgenscr009_message");
        }

        ///<summary>
        /// ITGENSCR-011: Unable to compile SCRIPT statement code block.
        ///</summary>
        public static string fenladex_cloud_itgenscr511_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The key literal uses 011, independent of the 511 in the method name.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgenscr011_message");
        }

        ///<summary>
        /// ITGENSCR-013: Scripting statement '{0}' not found.
        ///</summary>
        public static string fenladex_cloud_itgenscr513_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The key literal uses 013, independent of the 513 in the method name.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgenscr013_message");
        }

        ///<summary>
        /// ITGENSCR-017 message.
        ///</summary>
        public static string fenladex_cloud_itgenscr017_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgenscr017_message");
        }

        ///<summary>
        /// ITGENSCR-019: Failure occurred in the scripting logic.
        ///</summary>
        public static string fenladex_cloud_itgenscr519_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The key literal uses 019, independent of the 519 in the method name.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgenscr019_message");
        }

        ///<summary>
        /// ITGENSCR-028: Execute code block '{0}' not allowed due to it being '{1}'.
        ///</summary>
        public static string fenladex_cloud_itgenscr528_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The key literal uses 028, while the name reads 528. This is separate from the
            // itgenscr528 keys further down, which are looked up under their own literal names.
            // The text takes two arguments.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgenscr028_message");
        }

        ///<summary>
        /// ITGENSCR-044: Server module for library or code block '{0}' not found.
        ///</summary>
        public static string fenladex_cloud_itgenscr544_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The key literal uses 044 while the name reads 544. This message and the request text
            // below share the 044 number but are different entries.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgenscr044_message");
        }

        ///<summary>
        /// ITGENSCR-044: Check that the scripting framework is added to the published project files and that a namespace is added to access the classes in that file when the request mentions '{0}'.
        ///</summary>
        public static string fenladex_cloud_itgenscr544_request(GlobalState owner, ExecutionOptions executionOptions)
        {
            // This request text is paired with the message above. Both are looked up under 044
            // keys despite the 544 in their method names.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgenscr044_request");
        }

        ///<summary>
        /// ITGENSCR-528: Check the appropriate connection metadata plugin.
        ///</summary>
        public static string fenladex_cloud_itgenscr528_hint_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            // This key is looked up literally as itgenscr528 and is not the same entry as the one
            // used by fenladex_cloud_itgenscr528_message.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgenscr528_hint_par1");
        }

        ///<summary>
        /// ITGENSCR-528: Unable to call class or constructor '{0}' in runtime.
        ///</summary>
        public static string fenladex_cloud_itgenscr528_message_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The method name contains 528, like fenladex_cloud_itgenscr528_message, but the two keys
            // differ. Do not merge them.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgenscr528_message_par2");
        }

        ///<summary>
        /// ITGENSCR-565: Calling '{0}' failed.
        ///</summary>
        public static string fenladex_cloud_itgenscr565_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgenscr565_message");
        }
        ///<summary>
        /// ITGENSCR-565: Provide correct arguments to '{0}'.
        ///</summary>
        public static string fenladex_cloud_itgenscr565_request(GlobalState owner, ExecutionOptions executionOptions)
        {
            // This text is paired with the 565 message above. Each takes the name being called as
            // its single argument.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgenscr565_request");
        }
        ///<summary>
        /// ITGENSCR-564: Program.Main cannot be called.
        ///</summary>
        public static string fenladex_cloud_itgenscr564_hint(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgenscr564_hint");
        }
        ///<summary>
        /// ITGENSCR-564: Program.Main cannot be called due to {0}.
        ///</summary>
        public static string fenladex_cloud_itgenscr564_message_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The placeholder receives the reason text. The par2 suffix does not change how many
            // arguments the stored text expects.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgenscr564_message_par2");
        }
        ///<summary>
        /// ITGENSCR-614: Could not convert value for argument '{0}'.
        ///</summary>
        public static string fenladex_cloud_itgenscr614_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgenscr614_message");
        }

	/// <summary>
        ///ITGENLCR-241: Schematron connection '{0}' not found.
	/// </summary>
        public static string fenladex_cloud_itgenlcr241_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgenlcr241_message");
        }

        /// <summary>
        ///ITGENLCR-251: NORA connection '{0}' not found.
        /// </summary>
        public static string fenladex_cloud_itgenlcr251_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgenlcr251_message");
        }


        /// <summary>
        ///ITGENLCR-253: PEPPOL connection '{0}' not found.
        /// </summary>
        public static string fenladex_cloud_itgenlcr253_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgenlcr253_message");
        }

        /// <summary>
        ///ITGENEUY-041: eAan connection '{0}' not found.
        /// </summary>
        public static string fenladex_cloud_itgeneuy041_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The same connection-not-found wording also appears under the 138 key. They are kept
            // as distinct entries so each can change independently.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgeneuy041_message");
        }

        /// <summary>
        ///ITGENEUY-041: Missing entitlement for '{0}'.
        /// </summary>
        public static string fenladex_cloud_itgeneuy041_kind_request(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgeneuy041_kind_request");
        }

        /// <summary>
        ///ITGENEUY-042: Belastingdienst connection '{0}' not found.
        /// </summary>
        public static string fenladex_cloud_itgeneuy042_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgeneuy042_message");
        }

        /// <summary>
        ///ITGENEUY-042: Missing entitlement for '{0}'.
        /// </summary>
        public static string fenladex_cloud_itgeneuy042_kind_request(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgeneuy042_kind_request");
        }

        /// <summary>
        ///ITGENEUY-043: WorkI connection '{0}' not found.
        /// </summary>
        public static string fenladex_cloud_itgeneuy043_message_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgeneuy043_message_par1");
        }

        /// <summary>
        ///ITGENEUY-043: Missing entitlement for '{0}'. Supported ones are: {1}
        /// </summary>
        public static string fenladex_cloud_itgeneuy043_kind_request(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The text takes two arguments: the requested item and the list of supported ones.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgeneuy043_kind_request");
        }

        /// <summary>
        ///ITGENEUY-138: eAan connection '{0}' not found.
        /// </summary>
        public static string fenladex_cloud_itgeneuy138_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Same wording as the 041 message, but a separate key. Looking up one never returns
            // the other.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgeneuy138_message");
        }

        /// <summary>
        ///ITGENEUY-138: Entitlement '{0}' disabled.
        /// </summary>
        public static string fenladex_cloud_itgeneuy138_kind_request(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_itgeneuy138_kind_request");
        }

        #endregion Resources General

        #region Resources Invoicing

        ///<summary>
        ///Invoicing Product Code
        ///</summary>
        public static string fenladex_cloud_invoicing_product_code(GlobalState owner, ExecutionOptions executionOptions)
        {
            // This is the only entry in the invoicing region. The region grouping does not affect
            // the lookup.
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_invoicing_product_code");
        }

        #endregion Resources Invoicing
    }
}
