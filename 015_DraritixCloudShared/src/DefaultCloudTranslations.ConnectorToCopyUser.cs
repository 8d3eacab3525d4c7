using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Cloud.Shared
{
    /// <summary>
    /// Default translations as a readable library to get a strongly typed and IntelliSense ready programming environment.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [DebuggerNonUserCode]
    [GeneratedCode("Manual", null)]
    [Localizable(false)]
    public partial class DefaultCloudTranslations : DefaultTranslations
    {

        /// <summary>
        /// "Unable to retrieve your profile. Sorry for the inconvenience. Please try again in {0}."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_connector_dead_body2_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_connector_dead_body2_par1");
        }

        /// <summary>
        /// "Profile could not be retrieved"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_connector_dead_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_connector_dead_par1");
        }

        /// <summary>
        /// "Connectors"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_connector_name(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_connector_name");
        }

        /// <summary>
        /// "You have no connectors available. Please request one at Draritix."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>

        public static System.String fenladex_cloud_connector_runout_body1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_connector_runout_body1");
        }

        /// <summary>
        /// "There is a maximum of {0} connector{1} allowed."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_connector_runout_body2_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_connector_runout_body2_par1");
        }

        /// <summary>
        /// "Connectors"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_connector_runout_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_connector_runout_par1");
        }

        /// <summary>
        /// "Connectors are code modules which can retrieve or send data to systems you administer. The maximum number of connectors available for this one is {0}."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_connector_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_connector_tip");
        }

        /// <summary>
        /// "This is a secret sign of our commitment to earth."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_connectors_list_description_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_connectors_list_description_par2");
        }

        /// <summary>
        /// "This is a secret sign of our commitment to nature."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_connectors_list_description2_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_connectors_list_description2_par2");
        }

        /// <summary>
        /// "Your Connectors"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_connectors_list_head_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_connectors_list_head_par1");
        }

        /// <summary>
        /// "Consecutive Failed Authentication Attempts"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_consecutive_failed_authentication_attempts(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_consecutive_failed_authentication_attempts");
        }

        /// <summary>
        /// "Consecutive Failed Authentication Delay (ms)"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_consecutive_failed_authentication_delay_ms(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_consecutive_failed_authentication_delay_ms");
        }

        /// <summary>
        /// "Contact"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_contact(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_contact");
        }

        /// <summary>
        /// "Message"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_contact_draritix_to_change_your_details_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_contact_draritix_to_change_your_details_message");
        }

        /// <summary>
        /// "Please contact Draritix to change your details."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_contact_draritix_to_change_your_details_request(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_contact_draritix_to_change_your_details_request");
        }

        /// <summary>
        /// "Message"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_contact_draritix_to_change_your_organisation_details_message(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_contact_draritix_to_change_your_organisation_details_message");
        }

        /// <summary>
        /// "Please contact Draritix to change your organization details."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_contact_draritix_to_change_your_organisation_details_request(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_contact_draritix_to_change_your_organisation_details_request");
        }

        /// <summary>
        /// "No subscription active."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_contact_no_subscription_active_dot(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_contact_no_subscription_active_dot");
        }

        /// <summary>
        /// "Please contact the Draritix support team if you want to change your details, have questions about the pricing or any other inquiries."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_contact_seo_description(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_contact_seo_description");
        }

        /// <summary>
        /// "Support is available and supporting you Monday to Friday, 08.00 - 17.00 hours, also during public holidays."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_contact_support_when_having_questions_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_contact_support_when_having_questions_par2");
        }

        /// <summary>
        /// "Please contact our support team with your questions or feedback."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_contact_support_when_having_questions_par5(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_contact_support_when_having_questions_par5");
        }

        /// <summary>
        /// "Contact Us"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_contact_us(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_contact_us");
        }

        /// <summary>
        /// "Settings in JSON format"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_content_settings_json(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_content_settings_json");
        }

        /// <summary>
        /// "Settings in XML format"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_content_settings_xml(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_content_settings_xml");
        }

        /// <summary>
        /// "Continue"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_continue(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_continue");
        }

        /// <summary>
        /// "Continue..."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_continue_ellipsis(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_continue_ellipsis");
        }

        /// <summary>
        /// "Copied link to clipboard."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copied_link_clipboard_dot(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copied_link_clipboard_dot");
        }

        /// <summary>
        /// "Copied OTP link to clipboard."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copied_open_otp_auth_link_clipboard_dot(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copied_open_otp_auth_link_clipboard_dot");
        }

        /// <summary>
        /// "Copied secret key to clipboard."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copied_secret_key_clipboard_dot(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copied_secret_key_clipboard_dot");
        }

        /// <summary>
        /// "Address Line 1"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_address_line_1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_address_line_1");
        }

        /// <summary>
        /// "Street and house number."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_address_line_1_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_address_line_1_tip");
        }

        /// <summary>
        /// "Address Line 2"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_address_line_2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_address_line_2");
        }

        /// <summary>
        /// "Appartment number, room number or another structure element which helps to locate a person or entity."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_address_line_2_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_address_line_2_tip");
        }

        /// <summary>
        /// "Address Line 3"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_address_line_3(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_address_line_3");
        }

        /// <summary>
        /// "PO box and notifications regarding the postal code."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_address_line_3_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_address_line_3_tip");
        }

        /// <summary>
        /// "Official BIC/SWIFT"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_bic(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_bic");
        }

        /// <summary>
        /// "The ISO 9362 Business Identifier Code (BIC) that is registered with the Society for Worldwide Interbank Financial Telecommunication (SWIFT)."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_bic_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_bic_tip");
        }

        /// <summary>
        /// "City"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_city(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_city");
        }

        /// <summary>
        /// "Town, Community, Place etc."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_city_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_city_tip");
        }

        /// <summary>
        /// "KvK number"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_coc_number(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_coc_number");
        }

        /// <summary>
        /// "Official Dutch chamber of commerce (KvK) number."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_coc_number_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_coc_number_tip");
        }

        /// <summary>
        /// "Country"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_country(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_country");
        }

        /// <summary>
        /// "Nation, country, state or region"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_country_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_country_tip");
        }

        /// <summary>
        /// "Currency Code"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_currency_code(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_currency_code");
        }

        /// <summary>
        /// "Standard financial currency code as part of the ISO 4217 standard for currency conversion."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_currency_code_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_currency_code_tip");
        }

        /// <summary>
        /// "E-mail Address"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_email_address(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_email_address");
        }

        /// <summary>
        /// "Generic address on the Internet to use for general information, like 'info@contoso.com'."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_email_address_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_email_address_tip");
        }

        /// <summary>
        /// "Official GLN number"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_gln_number(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_gln_number");
        }

        /// <summary>
        /// "The 13 number which is unique internationally to identify a legal entity or other organization."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_gln_number_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_gln_number_tip");
        }

        /// <summary>
        /// "Official IBAN"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_iban(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_iban");
        }

        /// <summary>
        /// "International Bank Account Number."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_iban_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_iban_tip");
        }

        /// <summary>
        /// "Identification"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_id(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_id");
        }

        /// <summary>
        /// "Unique identifier for the company."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_id_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_id_tip");
        }

        /// <summary>
        /// "Legal Structure"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_legal_structure(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_legal_structure");
        }

        /// <summary>
        /// "Entity recognized by law as its own 'person' separate from the government."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_legal_structure_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_legal_structure_tip");
        }

        /// <summary>
        /// "Legal Entity Name"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_name(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_name");
        }

        /// <summary>
        /// "Name of the legal entity towards the authorities and stakeholders, according to the legal name registered with the chamber of commerce or equivalent body."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_name_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_name_tip");
        }

        /// <summary>
        /// "PayPal identifier"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_paypal_identifier(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_paypal_identifier");
        }

        /// <summary>
        /// "By which the legal entity can be identified."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_paypal_identifier_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_paypal_identifier_tip");
        }

        /// <summary>
        /// "Phone"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_phone(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_phone");
        }

        /// <summary>
        /// "Generic phone number, like the general telephone number of the office."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_phone_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_phone_tip");
        }

        /// <summary>
        /// "Postal Code"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_postal_code(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_postal_code");
        }

        /// <summary>
        /// "Postcode, Pin Code, Zip Code, Eircode, Postlinnan Numero (FN) etc."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_postal_code_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_postal_code_tip");
        }

        /// <summary>
        /// "RSIN number"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_rsin_number(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_rsin_number");
        }

        /// <summary>
        /// "Official Dutch 'Rechtspersonen en Samenwerkingsverbanden Informatienummer' code."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_rsin_number_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_rsin_number_tip");
        }

        /// <summary>
        /// "SIRET number"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_siret_number(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_siret_number");
        }

        /// <summary>
        /// "Official French 'Système d'Identification du Répertoire des Établissements' code."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_siret_number_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_siret_number_tip");
        }

        /// <summary>
        /// "VAT Number"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_vat_number(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_vat_number");
        }

        /// <summary>
        /// "Value Added Tax (VAT) identification number as part of the European Union."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_vat_number_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_vat_number_tip");
        }

        /// <summary>
        /// "Income Tax Number"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_wage_tax_number(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_wage_tax_number");
        }

        /// <summary>
        /// "Income tax identification number, being C.F. in Italy and equivalent to wage tax number in the Netherlands."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_wage_tax_number_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_wage_tax_number_tip");
        }

        /// <summary>
        /// "Website"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_website(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_website");
        }

        /// <summary>
        /// "Main website to find more about the company, like 'www.contoso.com'."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_company_website_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_company_website_tip");
        }

        /// <summary>
        /// "BUBS LVR ID"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_data_owner_bubs_lvr_id(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_data_owner_bubs_lvr_id");
        }

        /// <summary>
        /// "City"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_data_owner_city(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_data_owner_city");
        }

        /// <summary>
        /// "Country"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_data_owner_country(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_data_owner_country");
        }

        /// <summary>
        /// "E-mail Address"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_data_owner_email_address(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_data_owner_email_address");
        }

        /// <summary>
        /// "Name"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_data_owner_name(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_data_owner_name");
        }

        /// <summary>
        /// "Description"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_database_pool_description(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_database_pool_description");
        }

        /// <summary>
        /// "Purpose of the database pool for your reference."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_database_pool_description_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_database_pool_description_tip");
        }

        /// <summary>
        /// "Pricing Tier"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_database_pricing_tier(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_database_pricing_tier");
        }

        /// <summary>
        /// "The combination of resources which are available in the database pool."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_database_pricing_tier_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_database_pricing_tier_tip");
        }

        /// <summary>
        /// "Service Tier"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_database_service_tier(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_database_service_tier");
        }

        /// <summary>
        /// "The priority sharing percentages."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_database_service_tier_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_database_service_tier_tip");
        }

        /// <summary>
        /// "Version"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_database_version(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_database_version");
        }

        /// <summary>
        /// "Version Number"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_database_version_number(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_database_version_number");
        }

        /// <summary>
        /// "Version for your reference."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_database_version_number_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_database_version_number_tip");
        }

        /// <summary>
        /// "Contract being used as a database service for your reference."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_database_version_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_database_version_tip");
        }

        /// <summary>
        /// "We are thankful for the website (https://excelfox.com/forum/threads/944/) leading to the outline of the secret."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_forums_excerpt(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_forums_excerpt");
        }

        /// <summary>
        /// "This is a javascript object."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_json(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_json");
        }

        /// <summary>
        /// "This is a link."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_link(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_link");
        }

        /// <summary>
        /// "Partition Count"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_partition_count(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_partition_count");
        }

        /// <summary>
        /// "Number of registered partitions."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_partition_count_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_partition_count_tip");
        }

        /// <summary>
        /// "Partition Maximum"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_partition_maximum(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_partition_maximum");
        }

        /// <summary>
        /// "Partition Minimum"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_partition_minimum(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_partition_minimum");
        }

        /// <summary>
        /// "Subscription Owner ID"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_subscription_owner_id(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_subscription_owner_id");
        }

        /// <summary>
        /// "Identification for the subscription owner for identification and billing reasons."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_subscription_owner_id_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_subscription_owner_id_tip");
        }

        /// <summary>
        /// "Copy to clipboard"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_to_clipboard(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_to_clipboard");
        }

        /// <summary>
        /// "Update Count"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_update_count(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_update_count");
        }

        /// <summary>
        /// "Number of daily updates based on 200 working days."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_update_count_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_update_count_tip");
        }

        /// <summary>
        /// "User Cognito Identifier"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_user_cognito_id(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_user_cognito_id");
        }

        /// <summary>
        /// "E-mail Address"
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_user_email_address(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_user_email_address");
        }

        /// <summary>
        /// "Personal mailbox address."
        /// </summary>
        /// <param name="owner">Code global state machine.</param>
        /// <param name="executionOptions">Execute options to use.</param>
        public static System.String fenladex_cloud_copy_user_email_address_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_copy_user_email_address_tip");
        }
    }
}
